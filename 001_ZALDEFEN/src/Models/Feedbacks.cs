/*
 * Turns a JSON array of feedback objects into Feedback rows and looks them up by type. Parse hands
 * each element's text to ParseItem, which reads the type, file name and text and stamps on the
 * caller's object type, object ID and course ID. ParseItem returns null on any failure, and Parse
 * drops that element. Each Get_ method on a wrapping Feedbacks returns the first entry of its
 * type, or null.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;
using SQLite;

namespace ZALDEFEN.Models
{

	public class Feedbacks
	{
		List<Feedback> m_Feedbacks = new List<Feedback>();
		public Feedbacks ()
		{
		}

		public Feedbacks(List<Feedback> feedbacks)
		{
			m_Feedbacks = feedbacks;
		}

		public static List<Feedback> Parse(string Feedbacksjson,string objectType,int ObjectID,int CourseId)
		{
			var feedbacks = new List<Feedback>();
			// This call is outside any try, so text that is not a JSON array throws out of Parse;
			// only failures in single elements are skipped.
			var objects = JArray.Parse (Feedbacksjson);
			foreach (JToken item in objects) {
				var feedback = ParseItem (item.ToString (),objectType,ObjectID,CourseId);
				if (feedback!=null) {
					feedbacks.Add (feedback);
				}
			}
			return feedbacks;
		}

		public static Feedback ParseItem(string Feedbackjson,string objectType,int ObjectID,int CourseId)
		{
			Feedback f = new Feedback();
			try {
				var 
				item = JObject.Parse (Feedbackjson);			

				// A missing -type or #cdata-section key gives a null token, ToString on it throws,
				// and the catch returns null. For example, given two elements where one lacks
				// #cdata-section, Parse returns one Feedback.
				var type = item ["-type"].ToString ();
				f.Audiofile = item ["-FileName"]==null?string.Empty:item ["-FileName"].ToString ();
				f.Text = item ["#cdata-section"].ToString ();
				f.ObjectType = objectType;
				f.ObjectID = ObjectID;
				f.CourseID = CourseId;
				switch (type) {
				case "correct":
					f.Type = FeedBackType.correct;
					break;
				case "wrong":
					f.Type = FeedBackType.wrong;
					break;
				case "expired":
					f.Type = FeedBackType.expired;
					break;
				case "showCorrectAnswer":
					f.Type = FeedBackType.showCorrectAnswer;
					break;
				default:
					f.Type = FeedBackType.Unknown;
					break;
				}
			} catch (Exception) {
				return null;
			}

			return f;
		}


		public Feedback Get_correct ()
		{
			return m_Feedbacks.Find (X => X.Type == FeedBackType.correct);
		}

		public Feedback Get_expired()
		{
			return m_Feedbacks.Find (X => X.Type == FeedBackType.expired);
		}

		public Feedback Get_showCorrectAnswer()
		{
			return m_Feedbacks.Find (X => X.Type == FeedBackType.showCorrectAnswer);
		}

		public Feedback Get_wrong ()
		{
			return m_Feedbacks.Find (X => X.Type == FeedBackType.wrong);
		}
	}

	public class Feedback
	{

		public Feedback ()
		{
		}

		[PrimaryKey, AutoIncrement]
		public int ID { get; set; }
		public string ObjectType { get; set; }
		public int ObjectID { get; set; }
		public int CourseID { get; set; }

		public FeedBackType Type { get; set; }
		public string Audiofile { get; set; }
		public string Text { get; set; }
	}
}
