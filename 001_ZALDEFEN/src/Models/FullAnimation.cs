/*
 * sqlite-net row for a FullAnimation: file and asset names, slide position fields and a course ID.
 * The database assigns FullAnimationId on insert.
 */
using SQLite;

namespace ZALDEFEN.Models
{
	public class FullAnimation
	{
		public FullAnimation ()
		{
		}

		[PrimaryKey, AutoIncrement]
		public int FullAnimationId { get; set; }

		public string Name { get; set; }

		public int TemplateId { get; set; }

		public int PathLabel { get; set; }

		public string FileName { get; set; }

		public string AssetFileName { get; set; }

		public string AssetType { get; set; }

		public int currentSlideNumber { get; set; }

		public int nextSlideNumber { get; set; }

		public int currentIndex { get; set; }

		public int CourseId { get; set; }
	}
}
