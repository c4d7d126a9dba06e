/*
 * Stores and reads course material in SQLite through the partial class's shared connection conn:
 * flash cards and their content rows, full animations, comparisons with items, conversations with
 * persons, course info, feedback and contents lists. Inserts, updates, deletes and several reads
 * lock conn, so those calls from different threads run one at a time. Child rows point to their
 * parent by id (FlashCardId, ComparisionID, ConversationID), and the matching Get method reads
 * them back by that id. Slide lookups select by CourseId together with currentSlideNumber.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Android.OS;
using SQLite;
using ZALDEFEN.Models;

namespace ZALDEFEN.Core
{
	public partial class SQLClient
	{
		public int SaveFlashCardContent (FlashCardContent flashCardContent)
		{
			lock (conn) {
				return conn.Insert (flashCardContent);
			}
		}

		public int UpdatFlashCardContent (FlashCardContent flashCardContent)
		{
			lock (conn) {
				return conn.Update (flashCardContent);
			}
		}

		public List<FlashCardContent> GetAllFlashCardContentList (int flashCardId)
		{
			lock (conn) {
				return conn.Table<FlashCardContent> ().Where (fc => fc.FlashCardId == flashCardId).ToList ();
			}
		}

		/// <summary>
		/// Returns the first flash card stored for the course, with Contents filled by a second
		/// query on its FlashCardId, or null when the course has none; any further cards for the
		/// course are left out.
		/// </summary>
		public FlashCard GetFlashCardDetail (int courseId)
		{
			var list = new List<FlashCard> ();
			lock (conn) {
				list = conn.Table<FlashCard> ().Where (c => c.CourseId == courseId).ToList ();
			}
			// The lock is already released here, and the content query below takes the lock on
			// conn again by itself.
			if (list.Count > 0) {
				var flashCard = list [0];
				flashCard.Contents = GetAllFlashCardContentList (flashCard.FlashCardId);
				return flashCard;
			}
			return null;
		}

		/// <summary>
		/// Works like the course-only overload, but the card must also match currentSlideNumber, so
		/// it picks the card for one slide of the course.
		/// </summary>
		public FlashCard GetFlashCardDetail (int courseId, int currentSlideNumber)
		{
			var list = new List<FlashCard> ();
			lock (conn) {
				list = conn.Table<FlashCard> ().Where (c => c.CourseId == courseId && c.currentSlideNumber == currentSlideNumber).ToList ();
			}
			if (list.Count > 0) {
				var flashCard = list [0];
				flashCard.Contents = GetAllFlashCardContentList (flashCard.FlashCardId);
				return flashCard;
			}
			return null;
		}

		/// <summary>
		/// Merges the content rows of every flash card of the course into one new FlashCard built
		/// with only Contents set, in card order and then content order; for example, cards with 3
		/// and 2 content rows give one FlashCard with 5. Returns null when the course has no cards,
		/// and a FlashCard with an empty Contents list when its cards have no content rows.
		/// </summary>
		public FlashCard GetAllFlashCard (int courseId)
		{
			var list = new List<FlashCard> ();
			lock (conn) {
				list = conn.Table<FlashCard> ().Where (c => c.CourseId == courseId).ToList ();
			}
			if (list.Count > 0) {
				var lstContent = new List<FlashCardContent> ();
				foreach (var flashCard in list) {
					var cardContents = GetAllFlashCardContentList (flashCard.FlashCardId);
					if (cardContents != null && cardContents.Count > 0) {
						foreach (var content in cardContents) {
							lstContent.Add (content);
						}
					}
				}
				return new FlashCard () {
					Contents = lstContent
				};
			}
			return null;
		}

		public int SaveFullAnimation (FullAnimation fullAnimation)
		{
			lock (conn) {
				return conn.Insert (fullAnimation);
			}
		}

		public List<TextWithMedia> GetTextWithMediaByCourseID (int courseId)
		{
			return conn.Table<TextWithMedia> ().Where (c => c.CourseId == courseId).ToList ();
		}


		public int SaveComparision (Comparision comparision)
		{
			lock (conn) {
				return conn.Insert (comparision);
			}
		}

		public int SaveComparisionItem (ComparisionItem comparisionItem)
		{
			lock (conn) {
				return conn.Insert (comparisionItem);
			}
		}


		public int SaveConversation (Conversation conversation)
		{
			lock (conn) {
				return conn.Insert (conversation);
			}
		}

		public int UpdateConversation (Conversation conversation)
		{
			lock (conn) {
				return conn.Update (conversation);
			}
		}

		public int SaveConversationPerson (ConversationPerson conversationPerson)
		{
			lock (conn) {
				return conn.Insert (conversationPerson);
			}
		}

		public int UpdateComparision (Comparision comparision)
		{
			lock (conn) {
				return conn.Update (comparision);
			}
		}

		public Comparision GetComparision (int courseId, int currentSlideNumber)
		{
			return conn.Table<Comparision> ().Where (c => c.CourseId == courseId && c.currentSlideNumber == currentSlideNumber).FirstOrDefault ();
		}

		public List<Comparision> GetComparisions (int courseId)
		{
			return conn.Table<Comparision> ().Where (c => c.CourseId == courseId).ToList ();
		}

		public List<ComparisionItem> GetComparisionItems (int ComparisionId)
		{
			return conn.Table<ComparisionItem> ().Where (c => c.ComparisionID == ComparisionId).ToList ();
		}

		public Conversation GetConversation (int courseId, int currentSlideNumber)
		{
			return conn.Table<Conversation> ().Where (c => c.CourseId == courseId && c.currentSlideNumber == currentSlideNumber).FirstOrDefault ();
		}

		public List<Conversation> GetConversations (int courseId)
		{
			return conn.Table<Conversation> ().Where (c => c.CourseId == courseId).ToList ();
		}

		public List<ConversationPerson> GetConversationPersons (int ConversationID)
		{
			return conn.Table<ConversationPerson> ().Where (c => c.ConversationID == ConversationID).ToList ();
		}


		public CourseInfo GetCourseInfo (int CourseID)
		{
			return conn.Table<CourseInfo> ().Where (c => c.CourseID == CourseID).FirstOrDefault ();
		}

		/// <summary>
		/// Inserts the course info when no row with its CourseID exists yet and updates it
		/// otherwise; it returns true on both paths.
		/// </summary>
		public bool SaveCourseInfo (CourseInfo courseInfo)
		{
			var output = GetCourseInfo (courseInfo.CourseID);
			if (output == null) {
				lock (conn) {
					conn.Insert (courseInfo);
				}
			} else {
				lock (conn) {
					conn.Update (courseInfo);
				}

			}
			return true;
		}

		public bool SaveFeedback(Feedback feedback)
		{
			lock (conn) {
				conn.Insert (feedback);
			}
			return true;
		}

		public List<Feedback> GetFeedbacksByCourseID(int CourseID)
		{
			return conn.Table<Feedback> ().Where (c => c.CourseID == CourseID).ToList ();
		}

		/// <summary>
		/// Both the object id and the type string must match exactly.
		/// </summary>
		public List<Feedback> GetFeedbacksByObjectIDAndType(int objectID, string ObjctType)
		{
			return conn.Table<Feedback> ().Where (c => c.ObjectID == objectID && c.ObjectType == ObjctType).ToList ();
		}
			
		public List<TableOfContents> GetAllTableOfContentsBycourseID(int CourseID)
		{
			return conn.Table<TableOfContents> ().Where (c =>c.CourseId == CourseID).ToList ();
		}
		public List<Contents> GetAllContentsBycourseID(int CourseID)
		{
			return conn.Table<Contents> ().Where (c => c.CourseId == CourseID).ToList ();
		}

		public List<ContentIndex> GetAllContentIndexBycourseID(int CourseID)
		{
			return conn.Table<ContentIndex> ().Where (c => c.CourseId == CourseID).ToList ();
		}

		public List<FlashCard> GetAllFlashCardBycourseID(int CourseID)
		{
			return conn.Table<FlashCard> ().Where (c => c.CourseId == CourseID).ToList ();
		}

		public List<Splash> GetAllSplashBycourseID(int CourseID)
		{
			return conn.Table<Splash> ().Where (c => c.CourseId == CourseID).ToList ();
		}

		/// <summary>
		/// Runs the delete on a thread-pool task and locks conn inside that task, so callers await
		/// it; the result is the deleted row count, with SQLite-net deleting by the object's
		/// primary key.
		/// </summary>
		public Task<int> DeleteObject(object itemtoDelete)
		{
			return Task.Run (()=>{
				lock (conn) {
					return conn.Delete (itemtoDelete);
				}
			});
		}
		public int UpdatFullAnimation (FullAnimation fullAnimation)
		{
			lock (conn) {
				return conn.Update (fullAnimation);
			}
		}

		public List<FullAnimation> GetAllFullAnimationList ()
		{
			lock (conn) {
				return conn.Table<FullAnimation> ().ToList ();
			}
		}

		/// <summary>
		/// Builds the list of matching rows inside the lock and returns its first element, or null
		/// when the course has no full animation.
		/// </summary>
		public FullAnimation GetFullAnimationDetail (int courseID)
		{
			lock (conn) {
				var vContents = conn.Table<FullAnimation> ().Where (v => v.CourseId == courseID).ToList ();
				if (vContents.Count > 0) {
					return vContents [0];
				}
				return null;
			}
		}
	}
}
