using System;

namespace ZALDEFEN
{
	/// <summary>
	/// One course video as listed in the review screen; the fields mirror the columns named in the
	/// comment below.
	/// </summary>
	public class CourseVideo
	{
		//ID , VideoName, Duration,StreamPath, Thumbpath, EN_subtitle, Ar_subtitle, Subtitle, CourseId (this field is added)
		public int ID { get; set;}
		public string VidName{ get; set;}
        public string VidNameAr{ get; set; }
        public string Duration{ get; set;}
		public string StreamPath{ get; set;}
		public string Thumbpath{ get; set;}
		public Object EN_subtitle{ get; set;}
		public Object Ar_subtitle{ get; set;}
		public Object Subtitle{ get; set;}
		public Object CourseID{ get; set;}
	}
}
