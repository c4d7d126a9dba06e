/*
 * sqlite-net row types for a Conversation and for ConversationPerson rows that carry a
 * ConversationID. The Conversation holds slide position fields and an intro and a summary, each as
 * paragraph, image and audio. On both types, AutoIncrement makes the database assign ID on insert.
 */
using SQLite;

namespace ZALDEFEN.Models
{
	public class Conversation
	{
		public Conversation ()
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

        public string title { get; set; }

		public string intro_paragraph { get; set; }
		public string intro_Image { get; set; }
        public string intro_Audio { get; set; }

        public string summary_paragraph { get; set; }
        public string summary_Image { get; set; }
        public string summary_Audio { get; set; }

    }

    public class ConversationPerson
	{
		public ConversationPerson ()
		{
		}

		[PrimaryKey, AutoIncrement]
		public int ID { get; set; }

		/// <summary>
		/// A plain int column, so the attributes don't require it to match an existing Conversation
		/// ID.
		/// </summary>
		public int ConversationID { get; set; }

		public string Audio { get; set; }

		public string Image { get; set; }

		public string Name { get; set; }

		public string paragraph { get; set; }
	}
}
