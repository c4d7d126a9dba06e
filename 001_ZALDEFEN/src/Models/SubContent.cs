/*
 * Same shape as MainContent with an added AssessmentType string; sqlite-net assigns SubContentId
 * on insert.
 */
using System;
using SQLite;

namespace ZALDEFEN.Models
{
	public class SubContent
	{
		public SubContent ()
		{
		}

		[PrimaryKey, AutoIncrement]
		public int SubContentId { get; set; }

		public int IndexId { get; set; }

		public string Type { get; set; }

		public string AssessmentType { get; set;}

		public int courseId { get; set; }
	}
}
