/*
 * Reads and writes course-related rows through the shared SQLite connection `conn`: full
 * animations, glossaries and their contents, inquiries, job titles, learning-object experts with
 * slides and contents, LO lists, and bullet points. Every database call runs inside `lock (conn)`,
 * so callers on different threads take turns on the one connection. The detail methods build
 * object graphs by chaining queries: a glossary gets its content rows, and an expert gets its
 * slides, each with its content rows. The GetNextAudio methods return the first row whose
 * `isAudioDownloaded` is false; the same row keeps coming back until the flag is saved as true
 * through the matching Update method.
 */
using System.Collections.Generic;
using SQLite;
using System.Linq;
using ZALDEFEN.Models;


namespace ZALDEFEN.Core
{
	public partial class SQLClient
	{

		#region FullAnimation

		/// <summary>
		/// Both the course and the slide number must match; the result is an empty list, never
		/// null, when no row does.
		/// </summary>
		public List<FullAnimation> GetFullAnimationDetail(int courseId, int currentSlideNumber)
		{
			lock (conn)
			{
				return conn.Table<FullAnimation>().Where(c => c.CourseId == courseId && c.currentSlideNumber == currentSlideNumber).ToList();
			}
		}
		#endregion

		#region Glossary

		/// <summary>
		/// Returns the same instance that was passed in, not the count from `Insert`, so the caller
		/// keeps working with the object that was stored.
		/// </summary>
		public Glossary SaveGlossary(Glossary glossary)
		{
			lock (conn)
			{
				conn.Insert(glossary);
				return glossary;
			}
		}

		/// <summary>
		/// `Update` finds the row by primary key and returns the number of rows changed, so 0 means
		/// no stored glossary had that key.
		/// </summary>
		public int UpdatGlossary(Glossary glossary)
		{
			lock (conn)
			{
				return conn.Update(glossary);
			}
		}

		public List<Glossary> GetAllGlossaryList(int courseID)
		{
			lock (conn)
			{
				return conn.Table<Glossary>().Where(g => g.CourseId == courseID).ToList();
			}
		}
		/// <summary>
		/// Returns the inserted row count from `Insert`, not the new row's id.
		/// </summary>
		public int SaveGlossaryContent(GlossaryContent glossaryContent)
		{

			lock (conn)
			{
				return conn.Insert(glossaryContent);
			}
		}
		public List<GlossaryContent> GetAllGlossaryContentList(int glossaryId)
		{

			lock (conn)
			{
				return conn.Table<GlossaryContent>().Where(fc => fc.GlossaryId == glossaryId).ToList();
			}
		}

		/// <summary>
		/// Returns the first glossary with this id, with `Contents` filled from a second query, or
		/// null if none exists.
		/// </summary>
		public Glossary GetGlossaryDetail(int glossaryId)
		{
			List<Glossary> GlossaryList = new List<Glossary>();
			lock (conn)
			{
				GlossaryList = conn.Table<Glossary>().Where(c => c.GlossaryId == glossaryId).ToList();

			}
			if (GlossaryList.Count > 0)
			{
				Glossary glossaryObj = GlossaryList[0];
				// Runs after the first lock is released; `GetAllGlossaryContentList` takes the
				// lock again for its own query.
				glossaryObj.Contents = GetAllGlossaryContentList(glossaryObj.GlossaryId);
				return glossaryObj;
			}

			return null;
		}

		#endregion

		#region Inquiry
		public int SaveInquiry(Inquiry Inquiry)
		{

			lock (conn)
			{
				return conn.Insert(Inquiry);

			}
		}
		public List<Inquiry> GetAllInquiry()
		{
			lock (conn)
			{
				return conn.Table<Inquiry>().ToList();
			}
		}

		/// <summary>
		/// If several inquiries share the id, only the first one returned by the query is used.
		/// </summary>
		public Inquiry GetInquiry(string id)
		{
			lock (conn)
			{
				var records = conn.Table<Inquiry>().Where(c => c.InquiryId == id).ToList();
				if (records.Count > 0)
				{
					return records[0];
				}
			}

			return null;
		}
		#endregion

		#region JobTitle

		public int SaveJobTitle(JobTitle jobTitle)
		{
			lock (conn)
			{
				return conn.Insert(jobTitle);
			}
		}
		public int UpdateJobTitle(JobTitle jobTitle)
		{
			lock (conn)
			{
				return conn.Update(jobTitle);
			}
		}

		/// <summary>
		/// Any `env` other than "1", including null, returns the Arabic-named field: `env` "1"
		/// gives `Name`, while "2" gives `NameAr`. Returns null when no job matches.
		/// </summary>
		public string GetJobProfile(string jobID, string env)
		{
			lock (conn)
			{
				var records = conn.Table<JobTitle>().Where(v => v.JobId == jobID).ToList();
				if (records.Count > 0)
				{
					if (env == "1")
					{
						return records[0].Name;

					}
					else
					{
						return records[0].NameAr;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Overload that returns the whole first matching row instead of one name field.
		/// </summary>
		public JobTitle GetJobProfile(string jobID)
		{
			lock (conn)
			{
				var records = conn.Table<JobTitle>().Where(v => v.JobId == jobID).ToList();
				if (records.Count > 0)
				{
					return records[0];
				}
			}

			return null;
		}



		public List<JobTitle> GetSearchJobTitle(string searchStr)
		{
			string searchTerm = "";
			object[] args = new object[0];


			// An empty `searchStr` leaves out the WHERE clause and returns every job title. A null
			// `searchStr` passes this test and becomes "%%", which matches every non-null Name.
			if (searchStr != "")
			{
				searchTerm = "Name like ?";
				// Wrapping the text in % makes a substring match: "eng" becomes "%eng%" and
				// matches "Engineer", because SQLite LIKE ignores ASCII case by default. The value
				// is bound to the ? placeholder rather than joined into the SQL text.
				args = new object[] { "%" + searchStr + "%" };
			}
			string query = "SELECT * FROM JobTitle";

			if (searchTerm != "")
			{
				query = query + " where " + searchTerm;
			}
			lock (conn)
			{
				return conn.Query<JobTitle>(query, args);
			}
		}


		public List<JobTitle> GetAllJobTitles()
		{
			lock (conn)
			{
				return conn.Table<JobTitle>().ToList();
			}
		}

		public JobTitle GetJobTitle(string id)
		{
			lock (conn)
			{
				var records = conn.Table<JobTitle>().Where(c => c.JobId == id).ToList();
				if (records.Count > 0)
				{
					return records[0];
				}
			}

			return null;
		}
		#endregion

		#region LOExpert

		public LOExpert SaveLOExpert(LOExpert LOExpert)
		{
			lock (conn)
			{
				conn.Insert(LOExpert);
			}
			return LOExpert;
		}

		public int UpdateLOExpert(LOExpert LOExpert)
		{
			lock (conn)
			{
				return conn.Update(LOExpert);
			}
		}

		public List<LOExpert> GetAllLOExpertList()
		{
			lock (conn)
			{
				return conn.Table<LOExpert>().ToList();
			}
		}

		/// <summary>
		/// Returns the first expert whose audio is still pending, or null when all are downloaded.
		/// </summary>
		public LOExpert GetNextAudioLOExpert()
		{
			lock (conn)
			{
				List<LOExpert> LOExpertList = conn.Table<LOExpert>().Where(t => t.isAudioDownloaded == false).ToList();

				if (LOExpertList.Count > 0)
				{
					return LOExpertList[0];
				}
			}

			return null;
		}

		#endregion

		#region Contents

		public int SaveContents(Contents contents)
		{

			lock (conn)
			{
				return conn.Insert(contents);

			}
		}

		public int UpdateContents(Contents contents)
		{
			lock (conn)
			{
				return conn.Update(contents);

			}
		}

		public List<Contents> GetAllContentsList(int SlidesId)
		{
			lock (conn)
			{
				return conn.Table<Contents>().Where(c => c.SlidesId == SlidesId).ToList();
			}
		}

		/// <summary>
		/// Same pending-audio search as for experts, but limited to one course.
		/// </summary>
		public Contents GetNextAudioContents(int courseId)
		{
			lock (conn)
			{
				List<Contents> ContentsList = conn.Table<Contents>().Where(t => t.isAudioDownloaded == false && t.CourseId == courseId).ToList();

				if (ContentsList.Count > 0)
				{
					return ContentsList[0];
				}
			}

			return null;
		}

		#endregion

		#region Slides

		public int SaveSlides(Slides slide)
		{

			lock (conn)
			{
				return conn.Insert(slide);

			}
		}

		public int UpdatSlides(Slides slide)
		{
			lock (conn)
			{
				return conn.Update(slide);

			}
		}

		public List<Slides> GetAllSlidesList(int LOExpertsId)
		{
			lock (conn)
			{
				return conn.Table<Slides>().Where(s => s.LOExpertId == LOExpertsId).ToList();
			}
		}



		/// <summary>
		/// `num` is a zero-based position within this expert's slides in query order, not a slide
		/// id. A value past the end throws `ArgumentOutOfRangeException`.
		/// </summary>
		public Slides GetSlides(int LOExpertsId, int num)
		{
			lock (conn)
			{
				return conn.Table<Slides>().Where(s => s.LOExpertId == LOExpertsId).ToList()[num];
			}
		}

		/// <summary>
		/// Uses only the first expert of the course. It runs one query for the slides and then one
		/// more query per slide for its contents, so a slide count of 10 means 12 queries in all.
		/// </summary>
		public LOExpert GetLOExpertDetail(int courseId)
		{
			List<LOExpert> LOExpertList = new List<LOExpert>();

			lock (conn)
			{
				LOExpertList = conn.Table<LOExpert>().Where(c => c.CourseId == courseId).ToList();

			}
			if (LOExpertList.Count > 0)
			{
				LOExpert LOExpertObj = LOExpertList[0];

				List<Slides> SlidesTemp = GetAllSlidesList(LOExpertObj.LOExpertsId);
				List<Slides> SlidesTempList = new List<Slides>();

				foreach (Slides Slide in SlidesTemp)
				{
					List<Contents> ContentsList = GetAllContentsList(Slide.SlidesId);
					// Sets `Contents` on the loaded slide object itself, so the slides in the new
					// list are the same objects that were read.
					Slide.Contents = ContentsList;
					SlidesTempList.Add(Slide);
				}



				LOExpertObj.Slides = SlidesTempList;

				return LOExpertObj;
			}

			return null;
		}

		/// <summary>
		/// Same graph build as the single-argument overload, but the expert must also match
		/// `currentSlideNumber`.
		/// </summary>
		public LOExpert GetLOExpertDetail(int courseId, int currentSlideNumber)
		{
			List<LOExpert> LOExpertList = new List<LOExpert>();

			lock (conn)
			{
				LOExpertList = conn.Table<LOExpert>().Where(c => c.CourseId == courseId && c.currentSlideNumber == currentSlideNumber).ToList();

			}
			if (LOExpertList.Count > 0)
			{
				LOExpert LOExpertObj = LOExpertList[0];

				List<Slides> SlidesTemp = GetAllSlidesList(LOExpertObj.LOExpertsId);
				List<Slides> SlidesTempList = new List<Slides>();

				foreach (Slides Slide in SlidesTemp)
				{
					List<Contents> ContentsList = GetAllContentsList(Slide.SlidesId);
					Slide.Contents = ContentsList;
					SlidesTempList.Add(Slide);
				}



				LOExpertObj.Slides = SlidesTempList;

				return LOExpertObj;
			}

			return null;
		}
		#endregion

		#region LOList

		public LOList SaveLOList(LOList LOList)
		{
			lock (conn)
			{
				conn.Insert(LOList);
				return LOList;
			}
		}

		public int UpdateLOList(LOList LOList)
		{
			lock (conn)
			{
				return conn.Update(LOList);
			}
		}

		public List<LOList> GetAllLOListList()
		{
			lock (conn)
			{
				return conn.Table<LOList>().ToList();
			}
		}

		/// <summary>
		/// Returns the first LO list with pending audio across all courses, or null.
		/// </summary>
		public LOList GetNextAudioLOList()
		{
			lock (conn)
			{
				List<LOList> LOListList = conn.Table<LOList>().Where(t => t.isAudioDownloaded == false).ToList();

				if (LOListList.Count > 0)
				{
					return LOListList[0];
				}
			}

			return null;
		}

		/// <summary>
		/// Returns only the first LO list for the course, with no child rows attached.
		/// </summary>
		public LOList GetLOListDetail(int courseId)
		{
			lock (conn)
			{
				var records = conn.Table<LOList>().Where(c => c.CourseId == courseId).ToList();
				if (records.Count > 0)
				{
					return records[0];
				}

			}

			return null;
		}

		public LOList GetLOListDetail(int courseId, int currentSlideNumber)
		{

			lock (conn)
			{
				var records = conn.Table<LOList>().Where(c => c.CourseId == courseId && c.currentSlideNumber == currentSlideNumber).ToList();
				if (records.Count > 0)
				{
					return records[0];
				}
			}

			return null;

		}

		#endregion
		/// <summary>
		/// Returns the row count from `Insert`; `SaveBulletPointVideo` below works the same way for
		/// its own table.
		/// </summary>
		public int SaveBulletPoint(BulletPoint bulletPoint)
		{
			lock (conn)
			{
				return conn.Insert(bulletPoint);
			}
		}

		public int SaveBulletPointVideo(BulletPointVideo bulletPointVideo)
		{
			lock (conn)
			{
				return conn.Insert(bulletPointVideo);
			}
		}
	}
}
