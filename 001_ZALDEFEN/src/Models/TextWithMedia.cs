/*
 * sqlite-net row for a text-with-media entry: section and header text, a description, audio and
 * image file names, previous and next target indexes, slide position fields and a course ID.
 */
using SQLite;

namespace ZALDEFEN.Models
{
	public class TextWithMedia
	{
		public TextWithMedia ()
		{
		}

		/// <summary>
		/// AutoIncrement makes the database assign this key when the row is inserted.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int TextWithMediaId { get; set; }

		public string Name { get; set; }

		public int TemplateId { get; set; }

		public int PathLabel { get; set; }

		public string SectionName { get; set; }

		public string MainHeader { get; set; }

		public string Description { get; set; }

		public string AudioFileName { get; set; }

		public string ImageFileName { get; set; }

		public int NextTargetIndex { get; set; }

		public int PrevTargetIndex { get; set; }

		public int currentSlideNumber { get; set; }

		public int nextSlideNumber { get; set; }

		public int currentIndex { get; set; }

		public int CourseId { get; set; }
	}
}
