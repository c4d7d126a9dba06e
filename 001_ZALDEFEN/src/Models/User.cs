/*
 * Declares the record types the app keeps in a local SQLite database, mapped through the
 * sqlite-net attributes PrimaryKey, AutoIncrement and Ignore. The lookup records Country,
 * JobTitle, Title, Department and Inquiry use a string key that the caller sets. User, UserInfo
 * and NewsDetail use an int key that the caller also sets. The course and screen records use an
 * int key that the database assigns on insert, and most carry a CourseId. Child records point back
 * to a parent through an int field named like the parent's key, while a parent's list of children
 * is marked Ignore and so is neither stored nor loaded. News is the one class with no key
 * attribute.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace ZALDEFEN.Models
{
    /// <summary>
    /// UserId has no AutoIncrement, so it is never generated: each row needs a distinct value set
    /// before insert, and an unset key stays 0, so a second unset row would clash with the first on
    /// the same primary key.
    /// </summary>
    public class User
    {
        public User()
        {

        }

        [PrimaryKey]
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
       
    }

    /// <summary>
    /// Keyed by a string the caller sets, the same pattern as JobTitle, Title and Department below;
    /// inserting a second row whose CountryId already exists breaks the key's uniqueness.
    /// </summary>
    public class Country
    {
        public Country()
        { }

        [PrimaryKey]
        public string CountryId { get; set; }
        public string Name { get; set; }
        public string NameAr { get; set; }

    }
    /// <summary>
    /// Same shape as Country: a caller-set string key plus the two name columns Name and NameAr.
    /// </summary>
    public class JobTitle
    {
        public JobTitle()
        { }
        [PrimaryKey]
        public string JobId { get; set; }
        public string Name { get; set; }
        public string NameAr { get; set; }

    }
    public class Title
    {
        public Title()
        { }
        [PrimaryKey]
        public string Id { get; set; }
        public string Name { get; set; }
        public string NameAr { get; set; }

    }
    public class Department
    {
        public Department()
        { }
        [PrimaryKey]
        public string DepartmentId { get; set; }
        public string Name { get; set; }
        public string NameAr { get; set; }
    }
    /// <summary>
    /// Follows the lookup pattern, but the name columns are InquiryName and InquiryNameAR rather
    /// than Name and NameAr, so code that treats the lookup types alike cannot read a Name property
    /// here.
    /// </summary>
    public class Inquiry
    {
        public Inquiry()
        { }
        [PrimaryKey]
        public string InquiryId { get; set; }
        public string InquiryName { get; set; }
        public string InquiryNameAR { get; set; }

    }
    /// <summary>
    /// Apart from the int key and the bool quoteEnabled, every column is a string, including those
    /// named as dates such as ValidFrom, BirthDate, PERMIT_EXPIRY_DATE and LICENSE_EXP_DATE;
    /// nothing here parses or checks them, and sorting or comparing them works on the text.
    /// </summary>
    public class UserInfo
    {
        public UserInfo()
        {

        }

        /// <summary>
        /// As in User, the key must be set by the caller; without AutoIncrement, a UserInfo left
        /// with the default 0 collides with any other row left at 0.
        /// </summary>
        [PrimaryKey]
        public int UserId { get; set; }
        public string LoginName { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
        public string MiddleName { get; set; }
        public string LastAccess { get; set; }
        public string FirstNameAR { get; set; }
        public string LastNameAR { get; set; }
        public string MiddleNameAR { get; set; }
        public string PreferedLang { get; set; }
        public string LastLogin { get; set; }
        public string Title { get; set; }
        public string BirthDate { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        /// <summary>
        /// CountryRef, NationalityRef and LanguageRef are strings, the same type as
        /// Country.CountryId, so they can be matched against that key without conversion.
        /// </summary>
        public string CountryRef { get; set; }
        public string POBox { get; set; }
        public string Mobile { get; set; }
        public string OfficePhone { get; set; }
        public string WorkPhone { get; set; }
        public string Fax { get; set; }
        public string NationalityRef { get; set; }
        public string Gender { get; set; }
        public string LanguageRef { get; set; }
        public string Thumbnail { get; set; }
        public string DepartmentId { get; set; }
        public string JobTitleId { get; set; }
        public string CompanyName { get; set; }
        public string StateName { get; set; }
        /// <summary>
        /// Reads back false when never set, since that is the bool default.
        /// </summary>
        public bool quoteEnabled { get; set; }
        public string DriverProfileID { get; set; }
        public string DriverPermitID { get; set; }
        public string CERT_DRIVER_ID { get; set; }
        public string Operator { get; set; }
        public string PERMIT_ISSUE_DATE { get; set; }
        public string PERMIT_LAST_RENEW_DATE { get; set; }
        public string PERMIT_EXPIRY_DATE { get; set; }
        public string LICENSE_SOURCE_ID { get; set; }
        public string LICENSE_NO { get; set; }
        public string LICENSE_EXP_DATE { get; set; }
        public string TCF_NUMBER { get; set; }
        public string PROFILE_STATUS { get; set; }
        public string DRIVER_STATUS_ID { get; set; }
        public string PERMIT_STATUS_ID { get; set; }
        public string FRANCHISE_NAME_ID { get; set; }
        public string FRANCHISE_TYPE_ID { get; set; }
        public string PROFILE_CREATED_DATE { get; set; }
        public string PROFILE_MODIFY_DATE { get; set; }
        public string EMIRATES_ID_NO { get; set; }
        public string EMIRATES_ID_EXP_DATE { get; set; }
        public string DRIVER_PHOTO { get; set; }
        public string OPERATING_REGION_ID { get; set; }
        public string NATIONALITY_EN { get; set; }
        public string NATIONALITY_AR { get; set; }
        public string RELIGION_EN { get; set; }
        public string RELIGION_AR { get; set; }

    }
    /// <summary>
    /// Id is caller-set like User's key. Link is a System.Uri and PubDate a DateTime, not strings,
    /// unlike the date-named fields in UserInfo.
    /// </summary>
    public class NewsDetail
    {
        public NewsDetail()
        {
        }

        [PrimaryKey]
        public int Id { get; set; }
        public string NewsSource { get; set; }
        public string Title { get; set; }
        public string Header { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public Uri Link { get; set; }
        public DateTime PubDate { get; set; }
    }


    /// <summary>
    /// Has no PrimaryKey attribute, unlike every other class in this file, so NewsArticleId is an
    /// ordinary property with no uniqueness rule attached.
    /// </summary>
    public class News
    {
        public News() { }

        public int NewsArticleId { get; set; }
        public string Title { get; set; }
        public DateTime PublishedOn { get; set; }
        public string Article { get; set; }
        public string Description { get; set; }
        public string ThumbnailUrl { get; set; }
    }

    /// <summary>
    /// The key is generated on insert. Price, MaxScore, MinScore, Progress, courseid and UserId are
    /// all strings, so any arithmetic on them needs parsing first, and matching UserId against the
    /// int User.UserId needs a conversion.
    /// </summary>
    public class Programms
    {
        public Programms() { }

        /// <summary>
        /// With AutoIncrement on an int key, sqlite-net leaves the value to the database on insert
        /// and writes the new id back into this property, so a value set beforehand does not carry
        /// over.
        /// </summary>
        [AutoIncrement, PrimaryKey]
        public int ProgramID { get; set; }
        public string ProgramRef { get; set; }
        public string ProgramName { get; set; }
        public string ProgramName_En { get; set; }
        public string ProgramLanguage { get; set; }
        public string courseid { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }

        public string UserId { get; set; }
        public string ParentCourseID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Ar_Title { get; set; }
        public string Ar_Description { get; set; }
        public string Duration { get; set; }
        public string ThumbnailPath { get; set; }
        public string BrochuresPth { get; set; }
        public string JobaidsPath { get; set; }
        public string WorkbookPath { get; set; }
        public string CertificatePath { get; set; }
        public string CourseLang { get; set; }
        public string Price { get; set; }
        public string MaxScore { get; set; }
        public string MinScore { get; set; }
        public string Progress { get; set; }
        public string JsonPath { get; set; }
        public string AudiosPath { get; set; }
        public string ImagesPath { get; set; }
        public string VideoPath { get; set; }
        public string Tag { get; set; }
        public string FlashCard { get; set; }
        public string Glossary { get; set; }
        public string Notes { get; set; }

    }

    /// <summary>
    /// CourseId is an int here, while Programms keeps its courseid as a string, so joining the two
    /// needs a conversion.
    /// </summary>
    public class Splash
    {
        public Splash()
        {
        }
        [PrimaryKey, AutoIncrement]
        public int SplashId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string FileName { get; set; }
        public string AssetFileName { get; set; }
        public string AssetType { get; set; }
        public int currentIndex { get; set; }
        public int CourseId { get; set; }
    }

    /// <summary>
    /// Like most screen types below, it has TemplateId, PathLabel, SectionName, the navigation ints
    /// NextTargetIndex, PrevTargetIndex and currentIndex, and CourseId. These are plain ints, and
    /// nothing in these classes checks that a target index points at an existing row.
    /// </summary>
    public class TableOfContents
    {
        public TableOfContents()
        {
        }
        [PrimaryKey, AutoIncrement]
        public int ContentsId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string BgColor { get; set; }
        public string PointColor { get; set; }
        public string PointOverColor { get; set; }
        public string PointHeaderBgColor { get; set; }
        public string HeadingText { get; set; }
        public string ImageFileName { get; set; }
        public string AudioFileName { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int totalCount { get; set; }
        public int currentSlideNumber { get; set; }
        public int nextSlideNumber { get; set; }
        public int currentIndex { get; set; }
        public int CourseId { get; set; }
        /// <summary>
        /// Held as one text column; unlike LOList, which BulletPoint rows point back to, this class
        /// links to no child table.
        /// </summary>
        public string BulletPointArr { get; set; }
    }

    /// <summary>
    /// ParentIndexId is the only nullable int in the file: an unset parent is stored as SQL NULL
    /// and reads back as null, so a row without a parent stays distinct from one whose parent id is
    /// 0.
    /// </summary>
    public class ContentIndex
    {
        public ContentIndex()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int IndexId { get; set; }
        public string LabelName { get; set; }
        public string Type { get; set; }
        public int number { get; set; }
        public int currentSlideNumber { get; set; }
        public int CourseId { get; set; }
        public int? ParentIndexId { get; set; }
    }

    /// <summary>
    /// Setting isAudioDownloaded in the constructor only repeats the bool default; for rows read
    /// from the table, the stored column value replaces it.
    /// </summary>
    public class PreAssessment
    {
        public PreAssessment()
        {
            isAudioDownloaded = false;
        }
        [PrimaryKey, AutoIncrement]
        public int PreAssessmentId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public int SubScreenShowSlideNumber { get; set; }
        public int SubScreenTotalSubSlide { get; set; }
        public string MainHeader { get; set; }
        public string SubTitle { get; set; }
        public string AudioFileName { get; set; }
        public string NavigationPrevSlideName { get; set; }
        public string NavigationNextSlideName { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int currentSlideNumber { get; set; }
        public int nextSlideNumber { get; set; }
        public int currentIndex { get; set; }

        /// <summary>
        /// Target1Screen and Target2Screen are ints beside NextTargetIndex and PrevTargetIndex;
        /// nothing here ties any of them to a key.
        /// </summary>
        public int Target1Screen { get; set; }
        public int Target2Screen { get; set; }

        public int CourseId { get; set; }
        public Boolean isAudioDownloaded { get; set; }
    }

    /// <summary>
    /// QuestionAnswer is an int here, while FillInBlanks, MMCQ and MCQ hold it as a string; Option1
    /// and Option2 are separate columns beside the single Options string.
    /// </summary>
    public class TrueFalse
    {
        public TrueFalse()
        {
            isAudioDownloaded = false;
        }
        [PrimaryKey, AutoIncrement]
        public int TrueFalseId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string MainHeader { get; set; }
        public string TemplatePara { get; set; }
        public string QuestionText { get; set; }
        public string TemplateMode { get; set; }
        public string AudioFileName { get; set; }
        public int TimerValue { get; set; }
        public string Feedback { get; set; }
        public string Options { get; set; }
        public string Option1 { get; set; }
        public string Option2 { get; set; }
        public int QuestionAnswer { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int currentSlideNumber { get; set; }
        public int ParentIndex { get; set; }
        public int index { get; set; }
        public int currentIndex { get; set; }
        public int CourseId { get; set; }
        public Boolean isAudioDownloaded { get; set; }
    }

    /// <summary>
    /// MaxTries and TimerValue are ints, while OptionsTitle, OptionsNumber, DragItem and
    /// QuestionAnswer are strings, so any value inside those options is kept only as text.
    /// </summary>
    public class FillInBlanks
    {
        public FillInBlanks()
        {
            isAudioDownloaded = false;
        }
        [PrimaryKey, AutoIncrement]
        public int FillInBlanksId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string MainHeader { get; set; }
        public string QuestionText { get; set; }
        public string AudioFileName { get; set; }
        public string QuestionAnswer { get; set; }
        public int MaxTries { get; set; }
        public string OptionsTitle { get; set; }
        public string OptionsNumber { get; set; }
        public string Feedback { get; set; }
        public string DragItem { get; set; }
        public string TemplateMode { get; set; }
        public int TimerValue { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int currentSlideNumber { get; set; }
        public int ParentIndex { get; set; }
        public int index { get; set; }
        public int currentIndex { get; set; }
        public int CourseId { get; set; }
        public Boolean isAudioDownloaded { get; set; }
    }

    /// <summary>
    /// FinalScoreValue is a string while scoreOfSuccess is an int, so the two cannot be compared
    /// without converting one. This class has no audio file or audio flag.
    /// </summary>
    public class Score
    {
        public Score()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int ScoreId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string TemplateMode { get; set; }
        public string FinalScoreText { get; set; }
        public string FinalScoreValue { get; set; }
        public string SuccessStatement { get; set; }
        public string FailedStatement { get; set; }
        public string ReviewParagraph { get; set; }
        public string TableColumnsTitles { get; set; }
        public int scoreOfSuccess { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int ParentIndex { get; set; }
        public int index { get; set; }
        public int currentIndex { get; set; }
        public int CourseId { get; set; }
    }

    /// <summary>
    /// Carries isAudioDownloaded like the other audio-bearing screens but sets nothing in its
    /// constructor; the flag still starts false as the bool default.
    /// </summary>
    public class LOList
    {
        public LOList()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int LOListId { get; set; }
        public String Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string BulletPoint { get; set; }
        public string MainHeader { get; set; }
        public string AudioFileName { get; set; }
        public int currentSlideNumber { get; set; }
        public int nextSlideNumber { get; set; }
        public int currentIndex { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int CourseId { get; set; }
        public Boolean isAudioDownloaded { get; set; }
    }

    /// <summary>
    /// LOListId is an int named like LOList's key. No navigation property links the two classes, so
    /// the points for a list are found by querying on that value.
    /// </summary>
    public class BulletPoint
    {
        public BulletPoint()
        {
            isAudioDownloaded = false;
        }

        [PrimaryKey, AutoIncrement]
        public int BulletPointId { get; set; }
        public string label { get; set; }
        public string AudioFileName { get; set; }
        public Boolean isAudioDownloaded { get; set; }
        public int LOListId { get; set; }
    }

    /// <summary>
    /// BulletPointId is named like BulletPoint's key. Nothing marks it unique, so one bullet point
    /// can have several video rows.
    /// </summary>
    public class BulletPointVideo
    {
        public BulletPointVideo()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int BulletPointId { get; set; }
        public string VideoURL { get; set; }
    }

    /// <summary>
    /// Same navigation ints as the other screens; SubScreenShowSlide and SubScreenTotalSlide are
    /// both ints here.
    /// </summary>
    public class AudioNarator
    {
        public AudioNarator()
        {
            isAudioDownloaded = false;
        }

        [PrimaryKey, AutoIncrement]
        public int AudioNaratorId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string MainHeader { get; set; }
        public string AudioFileName { get; set; }
        public int currentSlideNumber { get; set; }
        public int nextSlideNumber { get; set; }
        public int currentIndex { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int SubScreenShowSlide { get; set; }
        public int SubScreenTotalSlide { get; set; }
        public int CourseId { get; set; }
        public Boolean isAudioDownloaded { get; set; }
    }

    /// <summary>
    /// Has no audio flag. VideoPath and VideoLink, and SubTitlePath and VideoSubTitleFile, are
    /// separate string columns, each pair set on its own.
    /// </summary>
    public class Videos
    {
        public Videos()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int VideosId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string StreamType { get; set; }
        public string VideoPath { get; set; }
        public string SubTitlePath { get; set; }
        public string Type { get; set; }
        public int currentSlideNumber { get; set; }
        public int nextSlideNumber { get; set; }
        public int currentIndex { get; set; }
        public string VideoLink { get; set; }
        public string VideoSubTitleFile { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int CourseId { get; set; }
    }

    /// <summary>
    /// Slides is marked Ignore and not set by the constructor, so it is null after construction and
    /// after a read. LOSlides rows carry an ExpertsIntroId int named like this key.
    /// </summary>
    public class ExpertsIntro
    {
        public ExpertsIntro()
        {
            isAudioDownloaded = false;
        }

        [PrimaryKey, AutoIncrement]
        public int ExpertsIntroId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string AudioFilePath { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int currentSlideNumber { get; set; }
        public int nextSlideNumber { get; set; }
        public int currentIndex { get; set; }

        [Ignore]
        public List<LOSlides> Slides { get; set; }
        public int CourseId { get; set; }
        public Boolean isAudioDownloaded { get; set; }

    }

    /// <summary>
    /// ExpertsIntroId is an int field named like ExpertsIntro's key; nothing here enforces that the
    /// parent row exists.
    /// </summary>
    public class LOSlides
    {
        public LOSlides()
        {
        }
        [PrimaryKey, AutoIncrement]
        public int SlidesId { get; set; }
        public string ImagePath { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int ExpertsIntroId { get; set; }

    }


    /// <summary>
    /// Same Ignore pattern as ExpertsIntro, but the element type is the Slides class, whose rows
    /// carry LOExpertId and CourseId ints.
    /// </summary>
    public class LOExpert
    {
        public LOExpert()
        {
            // Unlike ExpertsIntro, the list starts empty rather than null, so callers can add to
            // it or loop over it at once. As it is Ignored, an object read from the table also
            // starts with this empty list, not its stored slides.
            Slides = new List<Slides>();
            isAudioDownloaded = false;
        }

        [PrimaryKey, AutoIncrement]
        public int LOExpertsId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string BgColor { get; set; }
        public string IntroHeaderBgColor { get; set; }
        public string ParaBGColor { get; set; }
        public string ParaTextColor { get; set; }
        public Boolean ParaVisisble { get; set; }
        public Boolean IntroSkip { get; set; }
        public int currentSlideNumber { get; set; }
        public int nextSlideNumber { get; set; }
        public int currentIndex { get; set; }
        public string PointsIntroDesc { get; set; }
        public string PointsIntroImagePath { get; set; }
        public string PointsIntroTranscript { get; set; }
        public string PointsIntroTitle { get; set; }
        public string PointsIntroAudioPath { get; set; }
        public string InfoTitle { get; set; }
        public string InfoDescription { get; set; }
        public string Global { get; set; }
        public int CourseId { get; set; }
        public Boolean isAudioDownloaded { get; set; }

        [Ignore]
        public List<Slides> Slides { get; set; }

    }

    /// <summary>
    /// Contents is Ignored and left null by the constructor, so it stays null until a caller fills
    /// it. Contents rows carry SlidesId and CourseId ints.
    /// </summary>
    public class Slides
    {
        public Slides()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int SlidesId { get; set; }
        public string Header { get; set; }
        public string ThumbnailPath { get; set; }
        public Boolean ShowAlphabatical { get; set; }
        public int CourseId { get; set; }
        public int LOExpertId { get; set; }

        [Ignore]
        public List<Contents> Contents { get; set; }
    }

    /// <summary>
    /// The constructor gives VideoFileName an empty string, so a new object reads back an empty
    /// text rather than null; AudioFileName and the other strings still start null.
    /// </summary>
    public class Contents
    {
        public Contents()
        {
            isAudioDownloaded = false;
            VideoFileName = string.Empty;
        }

        [PrimaryKey, AutoIncrement]
        public int ContentsId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ThumbnailPath { get; set; }

        public Boolean ShowAlphabatical { get; set; }

        public string AudioFileName { get; set; }

        public string VideoFileName { get; set; }
        public int SlidesId { get; set; }
        public int CourseId { get; set; }
        public Boolean isAudioDownloaded { get; set; }
    }

    /// <summary>
    /// Mostly mirrors PreAssessment's fields. All navigation values are ints except
    /// SubScreenTotalSubSlide, which is a string here.
    /// </summary>
    public class PostAssessment
    {
        public PostAssessment()
        {
            isAudioDownloaded = false;
        }
        [PrimaryKey, AutoIncrement]
        public int PostAssessmentId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string MainHeader { get; set; }
        public string SubTitle { get; set; }
        public string AudioFileName { get; set; }
        public string NavigationPrevSlideName { get; set; }
        public string NavigationNextSlideName { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int currentSlideNumber { get; set; }
        public int nextSlideNumber { get; set; }
        public int currentIndex { get; set; }
        public int Target1Screen { get; set; }
        public int Target2Screen { get; set; }
        public int SubScreenShowSlideNumber { get; set; }
        public string SubScreenTotalSubSlide { get; set; }
        public int CourseId { get; set; }
        public Boolean isAudioDownloaded { get; set; }
    }

    /// <summary>
    /// Same question columns as MCQ except PictureFileName, which only MCQ has. QuestionAnswer is a
    /// string, and MaxTries and TimerValue are ints.
    /// </summary>
    public class MMCQ
    {
        public MMCQ()
        {
            isAudioDownloaded = false;
        }
        [PrimaryKey, AutoIncrement]
        public int MMCQId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string MainHeader { get; set; }
        public string TemplatePara { get; set; }
        public string QuestionText { get; set; }
        public string AudioFileName { get; set; }
        public string QuestionAnswer { get; set; }
        public int MaxTries { get; set; }
        public string OptionsTitle { get; set; }
        public string OptionsNumber { get; set; }
        public string Feedback { get; set; }
        public string TemplateMode { get; set; }
        public int TimerValue { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int currentSlideNumber { get; set; }
        public int ParentIndex { get; set; }
        public int index { get; set; }
        public int currentIndex { get; set; }
        public int CourseId { get; set; }
        public Boolean isAudioDownloaded { get; set; }

    }

    /// <summary>
    /// Contents is Ignored and not set by the constructor, so it is null until filled.
    /// FlashCardContent rows carry a FlashCardId int named like this key, and SelectedCard and
    /// DelayPosition are plain ints.
    /// </summary>
    public class FlashCard
    {
        public FlashCard()
        {
        }
        [PrimaryKey, AutoIncrement]
        public int FlashCardId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public int SelectedCard { get; set; }
        public int DelayPosition { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int currentSlideNumber { get; set; }
        public int nextSlideNumber { get; set; }
        public int currentIndex { get; set; }
        public int CourseId { get; set; }

        [Ignore]
        public List<FlashCardContent> Contents { get; set; }
    }
    /// <summary>
    /// FrontImagePath and BackImage are both string columns, and FlashCardId is an int; no
    /// attribute checks it against a FlashCard row.
    /// </summary>
    public class FlashCardContent
    {
        public FlashCardContent()
        {
        }
        [PrimaryKey, AutoIncrement]
        public int FlashCardContentId { get; set; }
        public string FrontText { get; set; }
        public string FrontImagePath { get; set; }
        public string BackText { get; set; }
        public string BackImage { get; set; }
        public int FlashCardId { get; set; }
    }

    /// <summary>
    /// The only question type with PictureFileName. QuestionAnswer is a string, as in FillInBlanks
    /// and MMCQ, while TrueFalse keeps it as an int.
    /// </summary>
    public class MCQ
    {
        public MCQ()
        {
            isAudioDownloaded = false;
        }
        [PrimaryKey, AutoIncrement]
        public int MCQId { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int PathLabel { get; set; }
        public string SectionName { get; set; }
        public string MainHeader { get; set; }
        public string TemplatePara { get; set; }
        public string QuestionText { get; set; }
        public string AudioFileName { get; set; }
        public string PictureFileName { get; set; }
        public string QuestionAnswer { get; set; }
        public int MaxTries { get; set; }
        public string OptionsTitle { get; set; }
        public string OptionsNumber { get; set; }
        public string Feedback { get; set; }
        public string TemplateMode { get; set; }
        public int TimerValue { get; set; }
        public int NextTargetIndex { get; set; }
        public int PrevTargetIndex { get; set; }
        public int currentSlideNumber { get; set; }
        public int ParentIndex { get; set; }
        public int index { get; set; }
        public int currentIndex { get; set; }
        public int CourseId { get; set; }
        public Boolean isAudioDownloaded { get; set; }
    }


}
