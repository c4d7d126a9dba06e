/*
 * Stores one row per course; CourseID has no AutoIncrement, so the caller must supply it.
 */
using System;
using SQLite;

namespace ZALDEFEN.Models
{
	public class CourseInfo
	{
		public CourseInfo ()
		{
		}
		[PrimaryKey]
		public int CourseID { get; set; }
		public DateTime? DownloadDate { get; set; }
		public bool IsScreensDownloaded { get; set; }

		public string Version { get; set; }

		public bool IsMediaDownloaded { get; set; }
	}
}
