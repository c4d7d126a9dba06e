/*
 * Adds to SQLClient the methods that save, find, change and delete rows in a SQLite connection.
 * They cover titles, text-with-media slides, true/false questions, users and user info, videos and
 * quotes, plus course-scoped lists for three question types. Every method wraps its work in lock
 * (conn), so calls from several threads on the shared connection run one at a time. The
 * read-then-write methods, UpdateContentIndex and UpdateUserData, find and save a row inside one
 * lock. Single-row lookups load all matches into a list and return the first one or null, and
 * DeleteUserInfo clears most tables in one locked pass.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ZALDEFEN.Models;
using SQLite;

namespace ZALDEFEN.Core
{
    public partial class SQLClient
    {
        /// <summary>
        /// Finds the ContentIndex row for a course and position number, sets its Type and
        /// currentSlideNumber, and saves it through the overload. For example, courseId 5 and
        /// number 2 with no row return 0 and insert nothing.
        /// </summary>
        public int UpdateContentIndex(int courseId, int number, string type, int currentSlideNumber)
        {
            List<ContentIndex> tableContentIndex;
            // The read and the write below run under one lock, so another thread cannot change or
            // delete the row in between.
            lock (conn)
            {
                tableContentIndex = conn.Table<ContentIndex>().Where(c => c.CourseId == courseId && c.number == number).ToList();

                // If several rows share the same course and number, only the first one the query
                // returns is changed. No OrderBy is applied, so this code does not decide which
                // row that is.
                if (tableContentIndex.Count > 0)
                {
                    var objContentIndex = tableContentIndex.First();
                    objContentIndex.Type = type;
                    objContentIndex.currentSlideNumber = currentSlideNumber;
                    // Calls the UpdateContentIndex(ContentIndex) overload, which takes the lock again;
                    // the lock is re-entrant on the same thread.
                    return UpdateContentIndex(objContentIndex);
                }
            }
            // Reached only when no row matched; the success path returns from inside the lock.
            return 0;
        }

        public int SaveTitle(Title title)
        {
            lock (conn)
            {
                // Returns the count that conn.Insert reports, not the new row's key.
                return conn.Insert(title);
            }
        }

        public Title GetTitle(string id)
        {
            lock (conn)
            {
                // Loads every match into memory before taking the first, so the lock is held for
                // the whole read.
                var tableTitle = conn.Table<Title>().Where(c => c.Id == id).ToList();
                if (tableTitle.Count > 0)
                {
                    return tableTitle.First();
                }
                return null;
            }
        }

        public int SaveTextWithMedia(TextWithMedia textWithMedia)
        {
            lock (conn)
            {
                return conn.Insert(textWithMedia);
            }
        }

        public int UpdateTextWithMedia(TextWithMedia textWithMedia)
        {
            lock (conn)
            {
                // Update matches the row by the object's primary key and returns how many rows
                // changed; 0 means no stored row had that key.
                return conn.Update(textWithMedia);
            }
        }

        public List<TextWithMedia> GetAllTextWithMediaList()
        {
            lock (conn)
            {
                return conn.Table<TextWithMedia>().ToList();
            }
        }

        public TextWithMedia GetTextWithMediaDetail(int courseId, int currentSlideNumber)
        {
            lock (conn)
            {
                // A slide is found by course plus slide number, so the same slide number in two
                // courses gives two different rows.
                var tableTextWithMedia = conn.Table<TextWithMedia>().Where(c => c.CourseId == courseId && c.currentSlideNumber == currentSlideNumber).ToList();
                if (tableTextWithMedia.Count > 0)
                {
                    return tableTextWithMedia.First();
                }
                return null;
            }
        }

		/// <summary>
		/// Returns the same instance that was passed in rather than Insert's row count. Any key
		/// that Insert writes back onto the object is therefore visible to the caller.
		/// </summary>
		public TrueFalse SaveTrueFalse(TrueFalse trueFalse)
        {
            lock (conn)
            {
                conn.Insert(trueFalse);
                return trueFalse;
            }
        }

        public int UpdateTrueFalse(TrueFalse trueFalse)
        {
            lock (conn)
            {
                return conn.Update(trueFalse);
            }
        }

        public List<TrueFalse> GetAllTrueFalseList()
        {
            lock (conn)
            {
                return conn.Table<TrueFalse>().ToList();
            }
        }

        public TrueFalse GetNextAudioTrueFalse()
        {
            lock (conn)
            {
                // Picks one row whose audio is not yet marked downloaded. Repeated calls return
                // the same row until its isAudioDownloaded is set to true and saved, for example
                // through UpdateTrueFalse. Returns null once no such row is left.
                var trueFalse = conn.Table<TrueFalse>().Where(t => t.isAudioDownloaded == false).ToList();
                if (trueFalse.Count > 0)
                {
                    return trueFalse.First();
                }
                return null;
            }
        }

        public TrueFalse GetTrueFalse(int id)
        {
            lock (conn)
            {
                // Looks up by TrueFalseId; the null branch covers an id with no stored row.
                var trueFalse = conn.Table<TrueFalse>().Where(t => t.TrueFalseId == id).ToList();
                if (trueFalse.Count > 0)
                {
                    return trueFalse.First();
                }
                return null;
            }
        }

        public TrueFalse GetTrueFalseMainList(int id)
        {
            lock (conn)
            {
                // Filters on slide number only, across all courses. If courses 1 and 2 both have a
                // slide 3, passing 3 returns whichever row comes first.
                var trueFalse = conn.Table<TrueFalse>().Where(t => t.currentSlideNumber == id).ToList();
                if (trueFalse.Count > 0)
                {
                    return trueFalse.First();
                }
                return null;
            }
        }
        public TrueFalse GetTrueFalseMainList(int courseId, int id)
        {
            lock (conn)
            {
                // This overload adds the course to the filter, so a slide number shared between
                // courses resolves to one course's row.
                var trueFalse = conn.Table<TrueFalse>().Where(t => t.currentSlideNumber == id && t.CourseId == courseId).ToList();
                if (trueFalse.Count > 0)
                {
                    return trueFalse.First();
                }
                return null;
            }
        }

        public TrueFalse GetTrueFalseDetail(string questionText, string assessment, int courseId)
        {
            lock (conn)
            {
                // All three values must match exactly, and the assessment argument is compared
                // with TemplateMode. A question text that differs only in letter case or spacing
                // finds nothing.
                var trueFalse = conn.Table<TrueFalse>().Where(t => t.QuestionText == questionText && t.TemplateMode == assessment && t.CourseId == courseId).ToList();
                if (trueFalse.Count > 0)
                {
                    return trueFalse.First();
                }
                return null;
            }
        }

        public int SaveUser(User user)
        {
            lock (conn)
            {
                // As with the other Save methods, returns the Insert count.
                return conn.Insert(user);
            }
        }

        public int UpdatUser(User user)
        {
            lock (conn)
            {
                return conn.Update(user);
            }
        }

        public List<User> GetAllUserList()
        {
            lock (conn)
            {
                return conn.Table<User>().ToList();
            }
        }

        public int SaveUserInfo(UserInfo user)
        {
            lock (conn)
            {
                return conn.Insert(user);
            }
        }

        public int UpdateUserInfo(UserInfo user)
        {
            lock (conn)
            {
                return conn.Update(user);
            }
        }

        public UserInfo GetAllUserInfo()
        {
            lock (conn)
            {
                // Returns just the first UserInfo row, or null if the table is empty.
                var user = conn.Table<UserInfo>().ToList();
                if (user.Count > 0)
                    return user[0];
                return null;
            }
        }

        public UserInfo GetUserDetail(int userID)
        {
            lock (conn)
            {
                // Looks up the single user-info row for the given UserId, returning null when
                // there is none.
                var user = conn.Table<UserInfo>().Where(v => v.UserId == userID).ToList();

                if (user.Count > 0)
                {
                    return user[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Overwrites every listed field of the stored UserInfo with the arguments, including null
        /// or empty values, so a caller must pass the current value for any field it wants kept.
        /// </summary>
        public int UpdateUserData(int userID, string LoginName, string Password, string FirstName, string LastName, string Email, string ValidFrom, string ValidTo, string MiddleName, string LastAccess, string FirstNameAR, string LastNameAR, string MiddleNameAR, string PreferedLang, string LastLogin, string Title, string BirthDate, string StreetAddress, string City, string CountryRef, string POBox, string Mobile, string OfficePhone, string WorkPhone, string Fax, string NationalityRef, string Gender, string LanguageRef, string Thumbnail, string DepartmentId, string JobTitleId, string CompanyName, string StateName, bool enabled)
        {
            lock (conn)
            {
                var user = conn.Table<UserInfo>().Where(v => v.UserId == userID).ToList();
               
                // With no row for userID the method returns 0 and does not insert one; otherwise
                // it returns conn.Update's count.
                if (user.Count > 0)
                {
                   
                    UserInfo objUser = user[0];
                    
                    objUser.LoginName = LoginName;
                    objUser.Password = Password;
                    objUser.FirstName = FirstName;
                    objUser.LastName = LastName;
                    objUser.Email = Email;
                    objUser.ValidFrom = ValidFrom;
                    objUser.ValidTo = ValidTo;
                    objUser.MiddleName = MiddleName;
                    objUser.LastAccess = LastAccess;
                    objUser.FirstNameAR = FirstNameAR;
                    objUser.LastNameAR = LastNameAR;
                    objUser.MiddleNameAR = MiddleNameAR;
                    objUser.PreferedLang = PreferedLang;
                    objUser.LastLogin = LastLogin;
                    objUser.Title = Title;
                    objUser.BirthDate = BirthDate;
                    objUser.StreetAddress = StreetAddress;

                    objUser.City = City;
                    objUser.CountryRef = CountryRef;
                    objUser.POBox = POBox;
                    objUser.Mobile = Mobile;
                    objUser.OfficePhone = OfficePhone;
                    objUser.WorkPhone = WorkPhone;
                    objUser.Fax = Fax;
                    objUser.NationalityRef = NationalityRef;
                    objUser.Gender = Gender;
                    objUser.LanguageRef = LanguageRef;
                    objUser.Thumbnail = Thumbnail;
                    objUser.DepartmentId = DepartmentId;
                    objUser.JobTitleId = JobTitleId;
                    objUser.CompanyName = CompanyName;                    
                    objUser.StateName = StateName;
                    // The enabled argument is stored in quoteEnabled.
                    objUser.quoteEnabled = enabled;

                    return conn.Update(objUser);
                }
                return 0;
            }
        }

        /// <summary>
        /// Clears the UserInfo table and 31 other content, score and user tables in a single lock,
        /// so no other locked call runs in the middle.
        /// </summary>
        public void DeleteUserInfo()
        {
            lock (conn)
            {
			    // The deletions run one by one with no transaction. If one throws, the tables
			    // cleared before it stay empty and the rest keep their rows.
			    conn.DeleteAll<UserInfo>();
                conn.DeleteAll<Programms>();
                conn.DeleteAll<AudioNarator>();
                conn.DeleteAll<ExpertsIntro>();
                conn.DeleteAll<LOSlides>();
                conn.DeleteAll<FillInBlanks>();
                conn.DeleteAll<FlashCard>();
                conn.DeleteAll<FlashCardContent>();
                conn.DeleteAll<FullAnimation>();
                conn.DeleteAll<Glossary>();
                conn.DeleteAll<GlossaryContent>();
                conn.DeleteAll<LOExpert>();
                conn.DeleteAll<Slides>();
                conn.DeleteAll<Contents>();
                conn.DeleteAll<LOList>();
                conn.DeleteAll<BulletPoint>();
                conn.DeleteAll<MainContent>();
			    conn.DeleteAll<MCQ>();
                conn.DeleteAll<MMCQ>();
                conn.DeleteAll<PostAssessment>();
                conn.DeleteAll<PreAssessment>();
                conn.DeleteAll<Score>();
                conn.DeleteAll<ScoreResult>();
                conn.DeleteAll<ScoreResultHistory>();
                conn.DeleteAll<Splash>();
                conn.DeleteAll<SubContent>();
                conn.DeleteAll<TableOfContents>();
                conn.DeleteAll<ContentIndex>();
                conn.DeleteAll<TrueFalse>();
                conn.DeleteAll<User>();
                conn.DeleteAll<Videos>();
                // The Title, TextWithMedia and Quotes tables are not in this list, so their rows
                // survive this call.
                conn.DeleteAll<CourseInfo>();
            }
        }

        public void DeleteCourseResultDetail()
        {
            lock (conn)
            {
                // Clears only ScoreResult; Score and ScoreResultHistory are left as they are.
                conn.DeleteAll<ScoreResult>();
            }
        }
        
        public int SaveVideos(Videos videos)
        {
            lock (conn)
            {
                return conn.Insert(videos);
            }
        }

        public int UpdatVideos(Videos videos)
        {
            lock (conn)
            {
                return conn.Update(videos);
            }
        }

        public List<Videos> GetAllVideosList()
        {
            lock (conn)
            {
                return conn.Table<Videos>().ToList();
            }
        }

        /// <summary>
        /// Returns every video for the course, or an empty list; the overload below narrows to one
        /// slide.
        /// </summary>
        public List<Videos> GetVideosDetail(int courseId)
        {
            lock (conn)
            {
                return conn.Table<Videos>().Where(c => c.CourseId == courseId).ToList();
            }
        }

        public Videos GetVideosDetail(int courseId, int currentSlideNumber)
        {
            lock (conn)
            {
                // Returns the first video on that course slide or null; other videos on the same
                // slide are not returned.
                var videos = conn.Table<Videos>().Where(c => c.CourseId == courseId && c.currentSlideNumber == currentSlideNumber).ToList();
                if (videos.Count > 0)
                    return videos.First();
                return null;
            }
        }

        public int SaveQuotes(Quotes quote)
        {
            lock (conn)
            {
                return conn.Insert(quote);
            }
        }

        public int UpdatQuotes(Quotes quote)
        {
            lock (conn)
            {
                return conn.Update(quote);
            }
        }

        public Quotes GetQuote()
        {
            lock (conn)
            {
                // Loads all quotes but hands back only the first; the null return below the lock
                // covers an empty table.
                var quote = conn.Table<Quotes>().ToList();
                if (quote.Count > 0)
                    return quote[0];
            }
            return null;
        }

        public List<Quotes> GetAllQuotes()
        {
            lock (conn)
            {
                // Returns the whole Quotes table, or an empty list when it has no rows.
                return conn.Table<Quotes>().ToList();
            }
        }

        public List<TrueFalse> GetTrueFalseByCourseID(int CourseID)
        {
            lock (conn)
            {
                // Returns an empty list when the course has no true/false rows, not null.
                return conn.Table<TrueFalse>().Where(t => t.CourseId == CourseID).ToList();
            }
        }

        /// <summary>
        /// Returns an empty list when the course has no fill-in-the-blanks rows.
        /// </summary>
        public List<FillInBlanks> GetFillInBlanksByCourseID(int CourseID)
        {
            lock (conn)
            {
                return conn.Table<FillInBlanks>().Where(t => t.CourseId == CourseID).ToList();
            }
        }

        /// <summary>
        /// Returns an empty list when the course has no MMCQ rows.
        /// </summary>
        public List<MMCQ> GetMMCQByCourseID(int CourseID)
        {
            lock (conn)
            {
                return conn.Table<MMCQ>().Where(t => t.CourseId == CourseID).ToList();
            }
        }
    }
}
