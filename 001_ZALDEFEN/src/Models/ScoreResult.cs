/*
 * sqlite-net row storing a question's text, its answer and the user's answer as strings, tagged
 * with course and user IDs.
 */
using System;
using SQLite;

namespace ZALDEFEN.Models
{
	public class ScoreResult
	{
		public ScoreResult ()
		{
		}

		[PrimaryKey, AutoIncrement]
		public int Id {get;set;}

		public string QuestionAnswer {get;set;}

		public string UserAnswer {get;set;}

		public string QuestionText {get;set;}

		public string AssessmentType {get;set;}

		public string Type {get;set;}

		public int courseId { get; set; }

		public int userId { get; set; }
	}
}
