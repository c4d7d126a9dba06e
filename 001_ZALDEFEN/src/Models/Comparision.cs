/*
 * Two sqlite-net row types: a Comparision holding header and paragraph text with audio file names
 * and slide position fields, and ComparisionItem rows that each carry an int ComparisionID. For
 * both, the database assigns ID when the row is inserted.
 */
using System;
using SQLite;

namespace ZALDEFEN.Models
{
	public class Comparision
	{
		public Comparision ()
		{
		}

		[PrimaryKey, AutoIncrement]
		public int ID { get; set; }

		public string Name { get; set; }

		public int TemplateId { get; set; }

		public int currentSlideNumber { get; set; }

		public int nextSlideNumber { get; set; }

		public bool isAudioDownloaded { get; set; }

		public int currentIndex { get; set; }

		public int CourseId { get; set; }

        public string HeaderText { get; set; }

        public string HeaderAudioFile { get; set; }

        public string ParagraphText { get; set; }

        public string ParagraphAudioFile { get; set; }
    }

    public class ComparisionItem
	{
		public ComparisionItem ()
		{
		}

		[PrimaryKey,AutoIncrement]
		public int ID { get; set; }

		/// <summary>
		/// A plain int with no foreign-key attribute, so any link to a Comparision exists only
		/// through the value stored here.
		/// </summary>
		public int ComparisionID { get; set; }

		public string Lable { get; set; }

		public string Header { get; set; }

		public string Audio { get; set; }

		public string Type { get; set; }

		public string Color { get; set; }

        public string ComparisionImage { get; set; }
    }
}
