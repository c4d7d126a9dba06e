/*
 * sqlite-net row keeping a score and a date, both as strings, per course; ScoreHistoryId is
 * assigned on insert.
 */
using SQLite;

namespace ZALDEFEN.Models
{
	public class ScoreResultHistory
	{
		public ScoreResultHistory()
		{
		}

		[PrimaryKey, AutoIncrement]
		public int ScoreHistoryId { get; set; }

		public string ScoreValue { get; set; }

		public string Date { get; set; }

		public int CourseId { get; set; }
	}
}
