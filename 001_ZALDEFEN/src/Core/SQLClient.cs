/*
 * Keeps one SQLite connection to a database file named by version in the user's personal folder,
 * and offers insert, update, list and lookup calls for several model types, one region per type.
 * The constructor opens or creates the file and creates each table it checks for when that table
 * is absent. getInstance hands out one cached instance, so callers share the same connection.
 * Every data call locks on the connection object, so calls from different threads run one at a
 * time. Single-row lookups load all matching rows and return the first one, or null when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;
using ZALDEFEN.Models;

namespace ZALDEFEN.Core
{
    public partial class SQLClient
    {
        /// <summary>
        /// The shared connection, also used as the lock object for every query. If the
        /// constructor's try block throws before this is assigned, it stays null, and lock(conn) in
        /// any later call throws ArgumentNullException.
        /// </summary>
        protected SQLiteConnection conn;
        /// <summary>
        /// Set on the first getInstance call and returned by every later call.
        /// </summary>
        static SQLClient Instance;

        public SQLClient()
        {
            try
            {
                // The file name carries Util.DBVersion, so changing that version opens a new,
                // empty database file and leaves rows in the old file unread. For example, version
                // 3 gives "ZALDEFEN_3.sqlite".
                Util.db_file = string.Format("ZALDEFEN_{0}.sqlite", Util.DBVersion);
                // SpecialFolder.Personal resolves to the app's per-user documents folder, so the
                // file path differs by platform but stays fixed for one install.
                Util.dbPath = Path.Combine(System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.Personal), Util.db_file);
                // ReadWrite with Create opens an existing file or makes a new one. FullMutex puts
                // SQLite in serialized threading mode. The final true is sqlite-net's
                // storeDateTimeAsTicks, so DateTime columns are stored as tick counts.
                conn = new SQLiteConnection(Util.dbPath, (SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex), true);

                // Each check compares against the class name, which is sqlite-net's default table
                // name, so a table is created only once per database file.
                if (!TableExists<ConversationPerson>(conn))
                {
                    conn.CreateTable<ConversationPerson>();
                }
                if (!TableExists<Conversation>(conn))
                {
                    conn.CreateTable<Conversation>();
                }
                if (!TableExists<ComparisionItem>(conn))
                {
                    conn.CreateTable<ComparisionItem>();
                }
                if (!TableExists<Comparision>(conn))
                {
                    conn.CreateTable<Comparision>();
                }
                if (!TableExists<TextWithMedia>(conn))
                {
                    conn.CreateTable<TextWithMedia>();
                }

                if (!TableExists<CourseInfo>(conn))
                {
                    conn.CreateTable<CourseInfo>();
                }
                if (!TableExists<BulletPointVideo>(conn))
                    conn.CreateTable<BulletPointVideo>();
                if (!TableExists<Feedback>(conn))
                    conn.CreateTable<Feedback>();
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the constructor still completes and getInstance
                // returns the instance even when opening or table creation failed.
                Console.WriteLine("SQlClient Error : " + ex.Message);
            }
        }

        public static bool TableExists<T>(SQLiteConnection connection)
        {
            // The table name is bound as a parameter. ExecuteScalar<string> yields null when
            // sqlite_master has no matching row, which makes the result false.
            return connection.CreateCommand("SELECT name FROM sqlite_master WHERE type='table' AND name=?", typeof(T).Name).ExecuteScalar<string>() != null;
        }

        public static SQLClient getInstance()
        {
            // Created lazily on first use, so the database file is not opened until something asks
            // for the client.
            if (Instance == null)
            {
                Instance = new SQLClient();
            }
            return Instance;
        }

        #region AudioNarator

        /// <summary>
        /// sqlite-net's Insert returns the number of rows added, so a successful call returns 1.
        /// </summary>
        public int SaveAudioNarator(AudioNarator audioNarator)
        {
            lock (conn)
            {
                return conn.Insert(audioNarator);
            }
        }

        /// <summary>
        /// Update finds the row by the model's primary key and returns how many rows changed, so 0
        /// means no stored row had that key.
        /// </summary>
        public int UpdateAudioNarator(AudioNarator audioNarator)
        {
            lock (conn)
            {
                return conn.Update(audioNarator);
            }
        }

        public List<AudioNarator> GetAllAudioNaratorList()
        {
            lock (conn)
            {
                return conn.Table<AudioNarator>().ToList();
            }
        }

        /// <summary>
        /// Picks the first row whose audio is not yet downloaded. With no ORDER BY, which pending
        /// row comes first is up to SQLite. Returns null once every row is marked downloaded.
        /// </summary>
        public AudioNarator GetNextAudioAudioNarator()
        {
            lock (conn)
            {
                var temp = conn.Table<AudioNarator>().Where(t => t.isAudioDownloaded == false).ToList(); 
                if (temp.Count > 0)
                {
                    return temp[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Matches on course only. If a course has rows for several slides, the first one SQLite
        /// returns is chosen.
        /// </summary>
        public AudioNarator GetAudioNaratorDetail(int courseId)
        {
            lock (conn)
            {
                var temp = conn.Table<AudioNarator>().Where(c => c.CourseId == courseId).ToList();
                if (temp.Count > 0)
                {
                    return temp[0];
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Narrows the match to one course and one slide number. Returns null when that pair has no
        /// row.
        /// </summary>
        public AudioNarator GetAudioNaratorDetail(int courseId, int currentSlideNumber)
        {
            lock (conn)
            {
                var temp = conn.Table<AudioNarator>().Where(c => c.CourseId == courseId && c.currentSlideNumber == currentSlideNumber).ToList();
                if (temp.Count > 0)
                {
                    return temp[0];
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region Country

        public int SaveCountry(Country country)
        {
            lock (conn)
            {
                return conn.Insert(country);
            }
        }

        public int UpdatCountry(Country country)
        {
            lock (conn)
            {
                return conn.Update(country);
            }
        }

        public List<Country> GetAllCountriesList()
        {
            lock (conn)
            {
                return conn.Table<Country>().ToList();
            }
        }

        /// <summary>
        /// env "1" selects Name. Any other value, including null, selects NameAr. An unknown
        /// countryID returns null rather than an empty string.
        /// </summary>
        public string GetCountry(string countryID,string env)
        {
            lock (conn)
            {
                var temp = conn.Table<Country>().Where(v => v.CountryId == countryID).ToList();
                if (temp.Count > 0)
                {
                    if (env == "1")
                        return temp[0].Name;
                    else
                        return temp[0].NameAr;
                }
                else
                {
                    return null;
                }
            }
        }

        public Country GetCountry(string countryID)
        {
            lock (conn)
            {
                var temp = conn.Table<Country>().Where(v => v.CountryId == countryID).ToList();
                if (temp.Count > 0)
                {
                    return temp[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// An empty searchStr returns every country. Otherwise the text is wrapped in wildcards and
        /// bound as a parameter: "ab" becomes "%ab%" and matches names containing "ab". A null
        /// searchStr is not equal to "", so it becomes "%%" and matches every non-null Name.
        /// strConction is only tested for emptiness, and its text never reaches the query.
        /// </summary>
        public List<Country> GetSearchCountry(string searchStr)
        {
            string strConction = "";
            if (searchStr != "")
            {
                strConction = "Name like  \"%" + searchStr + "%\"";
            }
            string query = "SELECT * FROM Country";
            object[] args = new object[0];
            if (strConction != "")
            {
                query = query + " where " + "Name like ?";
                args = new object[] { "%" + searchStr + "%" };
            }

            try
            {
                lock (conn)
                {
                    return conn.Query<Country>(query, args);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error : " + ex.Message);
                // On any failure of the filtered query, the error is logged and the unfiltered
                // query runs instead. The caller then gets all countries, with no signal that the
                // filter was dropped.
                query = "SELECT * FROM Country";
                lock (conn)
                {
                    return conn.Query<Country>(query);
                }
            }
        }
        #endregion

        #region Department

        public int SaveDepartment(Department department)
        {
            lock (conn)
            {
                return conn.Insert(department);
            }
        }

        public int UpdateDepartment(Department department)
        {
            lock (conn)
            {
                return conn.Update(department);
            }
        }

        public List<Department> GetAllDepartments()
        {
            lock (conn)
            {
                return conn.Table<Department>().ToList();
            }
        }

        public Department GetDepartment(string id)
        {
            lock (conn)
            {
                var temp = conn.Table<Department>().Where(c => c.DepartmentId == id).ToList();
                if (temp.Count > 0)
                {
                    return temp[0];
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        #region ExpertsIntro

        public int SaveExpertsIntro(ExpertsIntro expertsIntro)
        {
            lock (conn)
            {
                return conn.Insert(expertsIntro);
            }
        }

        /// <summary>
        /// Slide rows saved here are linked by ExpertsIntroId and read back by
        /// GetAllLOSlidesContentList.
        /// </summary>
        public int SaveLOSlides(LOSlides slide)
        {
            lock (conn)
            {
                return  conn.Insert(slide);
            }
        }
        public int UpdateExpertsIntro(ExpertsIntro expertsIntro)
        {
            lock (conn)
            {
                return conn.Update(expertsIntro);
            }
        }

        public List<ExpertsIntro> GetAllExpertsIntroList()
        {
            lock (conn)
            {
                return conn.Table<ExpertsIntro>().ToList();
            }
        }

        public ExpertsIntro GetNextAudioExpertsIntro()
        {
            lock (conn)
            {
                var temp = conn.Table<ExpertsIntro>().Where(t => t.isAudioDownloaded == false).ToList();
                if (temp.Count > 0)
                {
                    return temp[0];
                }
                else
                {
                    return null;
                }
            }
        }
     
        /// <summary>
        /// Returns every row for the course, possibly empty but never null. Slides are not attached
        /// here.
        /// </summary>
        public List<ExpertsIntro> GetExpertsIntroDetail(int courseId)
        {
            lock (conn)
            {
                return conn.Table<ExpertsIntro>().Where(c => c.CourseId == courseId).ToList();
            }
        }

        public List<LOSlides> GetAllLOSlidesContentList(int expertsIntroId)
        {
            lock (conn)
            {
                return conn.Table<LOSlides>().Where(fc => fc.ExpertsIntroId == expertsIntroId).ToList();
            }
        }

        /// <summary>
        /// The lock is released before fetching slides. GetAllLOSlidesContentList takes the lock
        /// itself, so the intro and its slides are read in two separate locked steps. Only the
        /// first intro for the course gets its Slides filled.
        /// </summary>
        public ExpertsIntro GetAllExpertsIntroDetail(int courseId)
        {
            List<ExpertsIntro> temp = new List<ExpertsIntro>();
            lock (conn)
            {
                temp = conn.Table<ExpertsIntro>().Where(c => c.CourseId == courseId).ToList();
            }
            if (temp.Count > 0)
            {
                ExpertsIntro expertsIntro = temp[0];

                 expertsIntro.Slides = GetAllLOSlidesContentList(expertsIntro.ExpertsIntroId);
                return expertsIntro;
            }
            else
                return null;
        }

        /// <summary>
        /// Same as the one-argument overload, but matches both course and slide number before
        /// attaching the slides.
        /// </summary>
        public ExpertsIntro GetAllExpertsIntroDetail(int courseId,int currentSlideNumber)
        {
            List<ExpertsIntro> temp = new List<ExpertsIntro>();
            lock (conn)
            {
                temp = conn.Table<ExpertsIntro>().Where(c => c.CourseId == courseId && c.currentSlideNumber==currentSlideNumber).ToList();
            }
            if (temp.Count > 0)
            {
                ExpertsIntro expertsIntro = temp[0];

                expertsIntro.Slides = GetAllLOSlidesContentList(expertsIntro.ExpertsIntroId);
                return expertsIntro;
            }
            else
                return null;
        }

        #endregion

        #region FillInBlanks

        /// <summary>
        /// Returns the object it was given instead of the row count from Insert, so callers can
        /// keep using the saved instance.
        /// </summary>
        public FillInBlanks SaveFillInBlanks(FillInBlanks fillInBlank)
        {
            lock(conn)
            {
                conn.Insert(fillInBlank);
                return fillInBlank;
            }
        }

        public int UpdateFillInBlanks(FillInBlanks fillInBlank)
        {
            lock (conn)
            {
                return conn.Update(fillInBlank);
            }
        }

        public List<FillInBlanks> GetAllFillInBlanksList()
        {
            lock (conn)
            {
                return conn.Table<FillInBlanks>().ToList();
            }
        }

        /// <summary>
        /// Works like GetNextAudioAudioNarator: the first row not yet downloaded, or null once all
        /// are done.
        /// </summary>
        public FillInBlanks GetNextAudioFillInBlanks()
        {
            lock (conn)
            {
                var temp = conn.Table<FillInBlanks>().Where(t => t.isAudioDownloaded == false).ToList();
                if (temp.Count > 0)
                {
                    return temp[0];
                }
                else
                {
                    return null;
                }
            }
        }

        public FillInBlanks GetFillInBlanks(int id)
        {
            lock (conn)
            {
                var temp = conn.Table<FillInBlanks>().Where(f => f.FillInBlanksId == id).ToList();
                if (temp.Count > 0)
                {
                    return temp[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The parameter is compared with currentSlideNumber, not with FillInBlanksId, and no
        /// course filter applies. A slide number used by several courses returns whichever row
        /// comes first.
        /// </summary>
        public FillInBlanks GetFillInBlanksMainList(int id)
        {
            lock (conn)
            {
                var temp = conn.Table<FillInBlanks>().Where(f => f.currentSlideNumber == id).ToList();
                if (temp.Count > 0)
                {
                    return temp[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Adds a course filter to the slide-number match, so slide 2 of course 5 and slide 2 of
        /// course 7 are told apart.
        /// </summary>
        public FillInBlanks GetFillInBlanksMainList(int courseId,int id)
        {
            lock (conn)
            {
                var temp = conn.Table<FillInBlanks>().Where(f => f.currentSlideNumber == id && f.CourseId == courseId).ToList();
                if (temp.Count > 0)
                {
                    return temp[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// All three values must match exactly, and assessment is compared with TemplateMode. A row
        /// is found only when its question text is identical, including case and spacing.
        /// </summary>
        public FillInBlanks GetFillInBlanksDetail(string questionText,string assessment,int courseId)
        {
            lock (conn)
            {
                var temp = conn.Table<FillInBlanks>().Where(t => t.QuestionText == questionText && t.TemplateMode == assessment && t.CourseId == courseId).ToList();
                if (temp.Count > 0)
                {
                    return temp[0];

                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region FlashCard

        /// <summary>
        /// Like the other Save calls, this returns the inserted-row count rather than the saved
        /// object.
        /// </summary>
        public int SaveFlashCard(FlashCard flashCard)
        {
            lock (conn)
            {
                return conn.Insert(flashCard);
            }
        }

        public int UpdatFlashCard(FlashCard flashCard)
        {
            lock (conn)
            {
                return conn.Update(flashCard);
            }
        }

        public List<FlashCard> GetAllFlashCardList()
        {
            lock (conn)
            {
                // Loads the whole FlashCard table into memory with no filter or ordering.
                return conn.Table<FlashCard>().ToList();
            }
        }

        #endregion
    }
}
