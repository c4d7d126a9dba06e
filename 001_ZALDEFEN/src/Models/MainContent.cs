/*
 * sqlite-net row holding an index ID and a type string per course; MainContentId is assigned on
 * insert.
 */
using System;
using SQLite;

namespace ZALDEFEN.Models
{
	public class MainContent
	{
		public MainContent ()
		{
		}

		[PrimaryKey, AutoIncrement]
		public int MainContentId { get; set; }

		public int IndexId { get; set; }

		public string Type { get; set; }

		public int courseId { get; set; }
	}
}
