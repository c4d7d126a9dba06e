/*
 * A Glossary row, plus GlossaryContent rows holding a word and its description, each carrying a
 * GlossaryId as a plain int.
 */
using System.Collections.Generic;
using SQLite;

namespace ZALDEFEN.Models
{
	public class Glossary
	{
		public Glossary()
		{
		}

		[PrimaryKey, AutoIncrement]
		public int GlossaryId { get; set; }

		public string Title { get; set; }

		public int CourseId { get; set; }

		/// <summary>
		/// sqlite-net skips this property, so it is not stored; with no initializer it stays null
		/// until code sets it.
		/// </summary>
		[Ignore]
		public List<GlossaryContent> Contents { get; set; }
	}

	public class GlossaryContent
	{
		public GlossaryContent()
		{
		}

		[PrimaryKey, AutoIncrement]
		public int GlossaryContentId { get; set; }

		public string Word { get; set; }

		public string Description { get; set; }

		public int GlossaryId { get; set; }
	}
}
