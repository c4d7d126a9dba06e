/*
 * Holds app-wide state in static members, most of them persisted. Each such getter calls
 * GetCachedItemValue and each setter the generic PutCachedItemValue, which together keep the
 * in-memory CachedItems dictionary in step with the private SharedPreferences file "MyPref". A key
 * is read from preferences the first time it is asked for and is then served from memory. A write
 * reaches preferences only when the value changed, and is then read back into the cache.
 * Preference access goes through the activity reported by CrossCurrentActivity, so one must be
 * current. Database prepares the versioned SQLite file, ServicesData pulls reference lists through
 * APIClient, and GetCourseInfo returns stored or default course download state.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALDEFEN.Models;
using SQLite;
using System.Net.Http;

namespace ZALDEFEN.Core
{
    public class Util
    {
        /// <summary>
        /// Database builds the SQLite file name from this number.
        /// </summary>
        public static int DBVersion = 15;
        public static string db_file
        {
            // Persisted through the cache; returns null until a value has been stored, and
            // Database sets this and dbPath each time it runs.
            get { return GetCachedItemValue<string>("db_file"); }
            set { PutCachedItemValue<string>("db_file", value); }
        }
        public static string dbPath
        {
            get { return GetCachedItemValue<string>("dbPath"); }
            set { PutCachedItemValue<string>("dbPath", value); }
        }
        public static string profileImgPath
        {
            get { return GetCachedItemValue<string>("profileImgPath"); }
            set { PutCachedItemValue<string>("profileImgPath", value); }
        }

        public static string selectedProgramRefID
        {
            get { return GetCachedItemValue<string>("selectedProgramRefID"); }
            set { PutCachedItemValue<string>("selectedProgramRefID", value); }
        }
        public static string selectedLoExpertVideoURL
        {
            get { return GetCachedItemValue<string>("selectedLoExpertVideoURL"); }
            set { PutCachedItemValue<string>("selectedLoExpertVideoURL", value); }
        }
        public static string selectedLoExpertVideoTitle
        {
            get { return GetCachedItemValue<string>("selectedLoExpertVideoTitle"); }
            set { PutCachedItemValue<string>("selectedLoExpertVideoTitle", value); }
        }
        public static string selectedProgramName
        {
            get { return GetCachedItemValue<string>("selectedProgramName"); }
            set { PutCachedItemValue<string>("selectedProgramName", value); }
        }
        public static string selectedCourseName
        {
            get { return GetCachedItemValue<string>("selectedCourseName"); }
            set { PutCachedItemValue<string>("selectedCourseName", value); }
        }
        public static string selectedCourseID
        {
            get { return GetCachedItemValue<string>("selectedCourseID"); }
            set { PutCachedItemValue<string>("selectedCourseID", value); }
        }
        public static string courseNoteMsg
        {
            get { return GetCachedItemValue<string>("courseNoteMsg"); }
            set { PutCachedItemValue<string>("courseNoteMsg", value); }
        }
        public static string selectedPDFUrl
        {
            get { return GetCachedItemValue<string>("selectedPDFUrl"); }
            set { PutCachedItemValue<string>("selectedPDFUrl", value); }
        }
        public static string selectedVideoUrl
        {
            get { return GetCachedItemValue<string>("selectedVideoUrl"); }
            set { PutCachedItemValue<string>("selectedVideoUrl", value); }
        }
        public static string selectedCourseTab
        {
            get { return GetCachedItemValue<string>("selectedCourseTab"); }
            set { PutCachedItemValue<string>("selectedCourseTab", value); }
        }
        public static string selectedMenuTab
        {
            get { return GetCachedItemValue<string>("selectedMenuTab"); }
            set { PutCachedItemValue<string>("selectedMenuTab", value); }
        }
        public static string selectedCountry
        {
            get { return GetCachedItemValue<string>("selectedCountry"); }
            set { PutCachedItemValue<string>("selectedCountry", value); }
        }
        public static string selectedCountryId
        {
            get { return GetCachedItemValue<string>("selectedCountryId"); }
            set { PutCachedItemValue<string>("selectedCountryId", value); }
        }
        public static string selectedJobTitle
        {
            get { return GetCachedItemValue<string>("selectedJobTitle"); }
            set { PutCachedItemValue<string>("selectedJobTitle", value); }
        }
        public static string selectedJobTitleId
        {
            get { return GetCachedItemValue<string>("selectedJobTitleId"); }
            set { PutCachedItemValue<string>("selectedJobTitleId", value); }
        }
        public static string selectedFAQque
        {
            get { return GetCachedItemValue<string>("selectedFAQque"); }
            set { PutCachedItemValue<string>("selectedFAQque", value); }
        }
        public static string selectedFAQans
        {
            get { return GetCachedItemValue<string>("selectedFAQans"); }
            set { PutCachedItemValue<string>("selectedFAQans", value); }
        }
        public static string loginUserID
        {
            // Kept as text; RegistrationIntentService parses it to an int, which throws while it
            // is unset (null).
            get { return GetCachedItemValue<string>("loginUserID"); }
            set { PutCachedItemValue<string>("loginUserID", value); }
        }
        public static bool submitScore
        {
            // Bool properties read false for a key never stored, because GetApplicationProperty
            // yields default(bool) and that value is what gets cached.
            get { return GetCachedItemValue<bool>("submitScore"); }
            set { PutCachedItemValue<bool>("submitScore", value); }
        }
        public static bool action_playSound
        {
            get { return GetCachedItemValue<bool>("action_playSound"); }
            set { PutCachedItemValue<bool>("action_playSound", value); }
        }

        public static bool inCourseScreen
        {
            get { return GetCachedItemValue<bool>("inCourseScreen"); }
            set { PutCachedItemValue<bool>("inCourseScreen", value); }
        }

        //pagerscreen
        public static int selectedScreenCount
        {
            // Int properties read 0 when unset; the cached boxed 0 is not null, so
            // GetCachedItemValue returns it through the cast rather than the default branch.
            get { return GetCachedItemValue<int>("selectedScreenCount"); }
            set { PutCachedItemValue<int>("selectedScreenCount", value); }
        }

        public static int answeredScreenCount
        {
            get { return GetCachedItemValue<int>("answeredScreenCount"); }
            set { PutCachedItemValue<int>("answeredScreenCount", value); }
        }

        public static int selectedMainScreenCount
        {
            get { return GetCachedItemValue<int>("selectedMainScreenCount"); }
            set { PutCachedItemValue<int>("selectedMainScreenCount", value); }
        }

        public static int mainScreenTotalCount
        {
            get { return GetCachedItemValue<int>("mainScreenTotalCount"); }
            set { PutCachedItemValue<int>("mainScreenTotalCount", value); }
        }

        public static int selectedInformationTag
        {
            get { return GetCachedItemValue<int>("selectedInformationTag"); }
            set { PutCachedItemValue<int>("selectedInformationTag", value); }
        }


        /// <summary>
        /// From here down, auto-properties and plain fields live only in memory and start from
        /// their initializer or empty at each process start, unlike the persisted properties above.
        /// </summary>
        public static string selectLang { get; set; }
        public static JObject selectedScreenData { get; set; }
        public static JArray screensData { get; set; }
        public static Dictionary<string, List<object>> dictionary { get; set; }
        public static List<Object> selected_ScreensData { get; set; }
        public static List<ZALDEFEN.Models.MainContent> MainContentList { get; set; }
        public static List<ZALDEFEN.Models.SubContent> GetAllSubContentList { get; set; }

        public static ScoreResult srSelected { get; set; }

        public static string imagePath = string.Empty;
        public static string audioPath = string.Empty;
        public static string imageExtension = ".jpg";
        public static string audioExtension = ".mp3";

        public static bool fromPostAssessment= false;
        public static string selectedInquiryTag = "Choose";
        public static  string selectedProgramTag = "Choose";
        public static  string selectedJobTitleTag = "Choose";
        public static  string _selectLang = "ar";
        public const string SelfEvaluationTemplateMode = "SelfEvaluation";
        public static List<int> lstVisitSlideNumber = new List<int>();
        /// <summary>
        /// Backs every persisted property, keyed by property name, and is created lazily by
        /// RefreshCachedItem or PutCachedItemValue&lt;T&gt;. It is never cleared here, so a value
        /// cached once is not re-read from preferences even if the file is changed by another path.
        /// </summary>
        private static Dictionary<string, object> CachedItems;

        //News
        public static News selectedRSSFeed { get; set; }
        public static List<Programms> SelectedCourseList = new List<Programms>();
        public static int IntervelTime = 500;

        public static string RegistrationVideoURL = "http://www.sample-videos.com/video/mp4/720/big_buck_bunny_720p_10mb.mp4";


        public Util()
        {
        }


        /// <summary>
        /// Sets db_file and dbPath as a side effect; both are persisted, so before this runs they
        /// may still hold a previous run's path.
        /// </summary>
        public static void Database()
        {
            // The file name carries DBVersion, so raising DBVersion (15 gives "ZALDEFEN_15.sqlite")
            // points the app at a fresh file and creates an empty schema there; the old file is
            // left on disk untouched.
            Util.db_file = string.Format("ZALDEFEN_{0}.sqlite", DBVersion);
            // Personal resolves on Android to the app's private files directory.
            Util.dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Util.db_file);
            // File.Exists is true when the file is already there, so the tables are created only
            // when the file is missing.
            bool databaseExists = File.Exists(Util.dbPath);
            // Logged on every call, whether or not the file is new.
            Console.WriteLine("Created the dbFile: {0}", Util.dbPath);
            if (!databaseExists)
            {
                // Opening the connection creates the missing file, each CreateTable builds a table
                // from its mapped model class, and the using block closes the connection
                // afterwards. Because existing files skip this block, a table added here reaches a
                // device only when DBVersion changes.
                using (SQLiteConnection db = new SQLiteConnection(Util.dbPath))
                {
                    db.CreateTable<AudioNarator>();
                    db.CreateTable<BulletPoint>();
                    db.CreateTable<ContentIndex>();
                    db.CreateTable<Contents>();
                    db.CreateTable<Country>();
                    db.CreateTable<Department>();
                    db.CreateTable<ExpertsIntro>();
                    db.CreateTable<FillInBlanks>();
                    db.CreateTable<FlashCard>();
                    db.CreateTable<FlashCardContent>();
                    db.CreateTable<Inquiry>();
                    db.CreateTable<JobTitle>();
                    db.CreateTable<LOExpert>();
                    db.CreateTable<LOList>();
                    db.CreateTable<MCQ>();
                    db.CreateTable<MMCQ>();
                    db.CreateTable<PostAssessment>();
                    db.CreateTable<PreAssessment>();
                    db.CreateTable<Programms>();
                    db.CreateTable<Quotes>();
                    db.CreateTable<Score>();
                    db.CreateTable<Slides>();
                    db.CreateTable<Splash>();
                    db.CreateTable<Models.TableOfContents>();
                    db.CreateTable<Title>();
                    db.CreateTable<TrueFalse>();
                    db.CreateTable<User>();
                    db.CreateTable<UserInfo>();
                    db.CreateTable<Videos>();
                    db.CreateTable<MainContent>();
                    db.CreateTable<SubContent>();
                    db.CreateTable<ScoreResult>();
                    db.CreateTable<LOSlides>();
                    db.CreateTable<Glossary>();
                    db.CreateTable<GlossaryContent>();
                    db.CreateTable<ScoreResultHistory>();
                    db.CreateTable<FullAnimation>();
                    db.CreateTable<TextWithMedia>();
                    db.CreateTable<Comparision>();
                }

            }
        }


        /// <summary>
        /// Returns the cached value for a key, loading it from preferences on first use. After
        /// RefreshCachedItem the key is present even when the preference is missing (it then holds
        /// default(T)), so that absence is cached too and not re-read. Exceptions such as an
        /// invalid cast are written to the console and answered with default(T).
        /// </summary>
        public static T GetCachedItemValue<T>(string Propertykey)
        {
            try
            {
                if (CachedItems == null || CachedItems.ContainsKey(Propertykey) == false)
                    RefreshCachedItem<T>(Propertykey);
                if (CachedItems.ContainsKey(Propertykey))
                {
                    object objectValue = CachedItems[Propertykey];
                    // default(object) is null, so this branch covers unset strings; a boxed 0 or
                    // false passes on to the cast.
                    if (objectValue == default(object))
                    {
                        return default(T);
                    }
                    else
                    {
                        // Converts a stored int when a string is requested, e.g. 42 becomes "42",
                        // since casting a boxed int to string would throw.
                        if (objectValue.GetType() == typeof(int) && typeof(T) == typeof(string))
                        {
                            objectValue = objectValue + "";
                        }

                        // Any other type mismatch, such as a stored string read as int, throws
                        // InvalidCastException and lands in the catch below.
                        return (T)objectValue;
                    }
                }
                else
                {
                    return default(T);
                }

            }
            catch (Exception ex)
            {
                System.Console.Write(ex.ToString());
            }
            return default(T);
        }

        /// <summary>
        /// Entry point for callers holding an untyped value: the generic writer is chosen from the
        /// runtime type, e.g. a boxed 3 takes the int branch and ends in PutInt. Types other than
        /// bool, string, int, long and float fall to the string path.
        /// </summary>
        public static void PutCachedItemValue(string Propertykey, object ObjectValue)
        {
            Type type = ObjectValue.GetType();
            if (type == typeof(bool))
                PutCachedItemValue<bool>(Propertykey, (bool)ObjectValue);

            else if (type == typeof(string))
            {
                PutCachedItemValue<string>(Propertykey, (string)ObjectValue);
            }
            else if (type == typeof(int))
            {
                PutCachedItemValue<int>(Propertykey, (int)ObjectValue);
            }
            else if (type == typeof(long))
            {
                PutCachedItemValue<long>(Propertykey, (long)ObjectValue);
            }
            else if (type == typeof(float))
            {
                PutCachedItemValue<float>(Propertykey, (float)ObjectValue);

            }
            else
            {
                PutCachedItemValue<string>(Propertykey, ObjectValue);
            }
        }

        /// <summary>
        /// Writes only when the key is new, the cached value or Value is null, or the hash codes
        /// differ, so storing the same value again skips the disk write.
        /// </summary>
        private static void PutCachedItemValue<T>(string Propertykey, object Value)
        {
            if (CachedItems == null)
                CachedItems = new Dictionary<string, object>();
            if (CachedItems.ContainsKey(Propertykey))
            {
                // Hash code equality stands in for value equality, so writing the string "abc"
                // twice stores nothing on the second call.
                if (CachedItems[Propertykey] == null || Value == null || CachedItems[Propertykey].GetHashCode() != Value.GetHashCode())
                {
                    PutApplicationProperty<T>(Propertykey, Value);
                }
            }
            else
            {
                PutApplicationProperty<T>(Propertykey, Value);
            }
        }

        /// <summary>
        /// Reloads one key from preferences into CachedItems, adding or overwriting the entry. It
        /// runs on a cache miss and after every write, so the cache holds whatever preferences
        /// returns.
        /// </summary>
        private static void RefreshCachedItem<T>(string Propertykey)
        {
            if (CachedItems == null)
                CachedItems = new Dictionary<string, object>();
            if (CachedItems.ContainsKey(Propertykey))
            {
                CachedItems[Propertykey] = GetApplicationProperty<T>(Propertykey);
            }
            else
                CachedItems.Add(Propertykey, GetApplicationProperty<T>(Propertykey));
        }

        /// <summary>
        /// Writes with the editor method matching T, then refreshes the cache. The preference type
        /// chosen here decides what GetApplicationProperty later casts back to T.
        /// </summary>
        private static void PutApplicationProperty<T>(string Propertykey, Object value)
        {
            using (var sharedPref = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetSharedPreferences("MyPref", FileCreationMode.Private))
            {
                using (ISharedPreferencesEditor editor = sharedPref.Edit())
                {
                    if (typeof(T) == typeof(bool))
                        editor.PutBoolean(Propertykey, (bool)value);
                    else if (typeof(T) == typeof(string))
                        editor.PutString(Propertykey, (String)value);
                    else if (typeof(T) == typeof(int))
                        editor.PutInt(Propertykey, (int)value);
                    else if (typeof(T) == typeof(long))
                        editor.PutLong(Propertykey, (long)value);
                    else if (typeof(T) == typeof(float))
                        editor.PutFloat(Propertykey, (float)value);
                    else
                        editor.PutString(Propertykey, (String)value);

                    // Commit writes synchronously, so the RefreshCachedItem below reads the new
                    // value.
                    editor.Commit();
                }
            }
            RefreshCachedItem<T>(Propertykey);
        }


        /// <summary>
        /// Missing keys give default(T). The stored object is cast straight to T, so a key saved as
        /// one type and read as another throws; through a getter that exception is caught, but on
        /// the setter path nothing catches it.
        /// </summary>
        private static T GetApplicationProperty<T>(string Propertykey)
        {
            using (var sharedPref = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetSharedPreferences("MyPref", FileCreationMode.Private))
            {
                if (sharedPref.Contains(Propertykey))
                    return (T)sharedPref.All[Propertykey];
                else
                    return default(T);
            }

        }

        /// <summary>
        /// Being async void, callers cannot await it or observe its exceptions. The five requests
        /// run one after another, each awaited before the next starts.
        /// </summary>
        public static async void ServicesData()
        {
            await APIClient.getInstance().GetAllCountries();
            await APIClient.getInstance().GetAllJobTitles();
            await APIClient.getInstance().GetAllTitles();
            await APIClient.getInstance().GetAllDepartments();
            await APIClient.getInstance().GetAllQuotes();
        }

        /// <summary>
        /// Without an argument the course comes from selectedCourseID, which int.Parse rejects when
        /// it is null or not numeric. When SQLClient finds no row, a new unsaved CourseInfo is
        /// returned; e.g. GetCourseInfo(7) yields CourseID 7, both downloaded flags false and an
        /// empty Version.
        /// </summary>
        public static CourseInfo GetCourseInfo(int? CourseID = null)
        {
            int courseID = -1;
            if (CourseID != null)
            {
                courseID = (int)CourseID;
            }
            else
            {
                courseID = int.Parse(Util.selectedCourseID);
            }

            CourseInfo courseInfo = SQLClient.getInstance().GetCourseInfo(courseID);

            if (courseInfo == null)
            {
                courseInfo = new CourseInfo()
                {
                    CourseID = courseID,
                    DownloadDate = null,
                    IsScreensDownloaded = false,
                    IsMediaDownloaded = false,
                    Version = string.Empty
                };
            }
            return courseInfo;
        }
    }

}
