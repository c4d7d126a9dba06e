// Programme and course jobs, through the app's own activities against the server
// replacement: programmes and their refresh, course detail (phone and tablet), download into the
// table of contents, videos, results, notes, glossary, booklet; then the content parser's branches.
using System.Reflection;
using Android.Host;
using ZALDEFEN.Core;
using Xunit;

namespace ZALDEFEN.Tests;

public class CourseTests : AppTest
{
	public CourseTests(ServerFixture server) : base(server) { }

	/// <summary>Phone, English, logged in, through the side menu to the programme's course list.</summary>
	void OpenCourseList(string user = "user1", string password = "pass1")
	{
		LogInPhone(user, password);
		// txtDissmiss closes the quote, and row 1 of the side menu opens the programmes.
		Run("tap txtDissmiss", "tap LayoutDashboardmenu", "item listView1 1");
		Assert.True(Top == "ProgrammsActivity", Log);
		Run("item ListProgramms 0");
		Assert.Equal("PeresonalDevlopActivity", Top);
	}

	/// <summary>Opens course row N of the list on the phone's course detail.</summary>
	void OpenCourse(int row)
	{
		// Rows are 0-based in list order.
		Run($"item prgresslist {row}");
		Assert.True(Top == "CourseDetailsActivity", Log);
	}

	[Fact]
	public void ProgrammesListCoursesWithProgressAndRefreshReloadsThePlan()
	{
		// user2 is used because the Professional Driver Programme is on its plan.
		OpenCourseList("user2", "pass2");
		var screen = Screen;
		Assert.Contains("perdevtitle TextView \"Professional Driver Programme\"", screen);
		// This re-reads the screen on each call, so it sees the row as it is after the refresh.
		string Row() => Screen.Split('\n').First(l => l.Contains("\"Vehicle Care\""));
		string before = Row();

		// The progress is sent from the test, not from the screen. The row can only change if the
		// pull below reloads the plan from the server, and Wait blocks until the call is done.
		APIClient.getInstance().UpdateScormNew(2, 103, 0, 4, new List<int> { 1, 2, 3, 4 }).Wait();   // progress made elsewhere
		Run("pull prgresslist");
		WaitFor(() => Row() != before);
		Assert.NotEqual(before, Row());

		Run("back");
		Assert.Equal("ProgrammsActivity", Top);
		Run("pull ListProgramms");
		// The pull clears and reloads the programme list, so the test waits for the title to come
		// back.
		WaitFor(() => Screen.Contains("Professional Driver Programme"));
		Assert.Contains("\"Professional Driver Programme\"", Screen);
	}

	[Fact]
	public void PhoneCourseDetailDownloadsThenOpensContentsAtOnce()
	{
		OpenCourseList();
		OpenCourse(0);
		var screen = Screen;
		Assert.Contains("txtbasicevol TextView \"Safe Driving Basics\"", screen);
		Assert.Contains("txt_description TextView \"Distance, speed, hazards and the checks before every trip.\"", screen);
		Assert.Contains("txt_profileProgress TextView \"17%\"", screen);
		Assert.Contains("ImgBasicTop ImageView src http://learning-portal.example/content/101/images/thumb-101.jpg", screen);

		// The first open downloads screens and media behind VideoActivity, which acts as the
		// progress screen, and then moves on to the contents.
		Run("tap LayoutVideoThmubnail");
		WaitFor(() => Top == "TblofContentActivity");
		Assert.True(Top == "TblofContentActivity", Log);
		Assert.Contains("started VideoActivity", Log);
		// The narration lands under this test's own data folder.
		Assert.True(File.Exists(Path.Combine(Data, "Documents", "101", "narrator-101.mp3")));
		var info = Util.GetCourseInfo(101);
		Assert.True(info.IsScreensDownloaded && info.IsMediaDownloaded);
		Assert.Contains("[0] \"Pre assessment\"", Screen);

		Run("tap LayoutTblCrossBack");
		Assert.Equal("CourseDetailsActivity", Top);
		// Split gives one more part than the number of "screensData :" lines, and the same count
		// is compared after the second open.
		int downloads = Log.Split("screensData :").Length;
		Run("tap LayoutVideoThmubnail");
		WaitFor(() => Top == "TblofContentActivity");
		Assert.Equal("TblofContentActivity", Top);
		Assert.Equal(downloads, Log.Split("screensData :").Length);   // not downloaded again
	}

	[Fact]
	public void FailedScreensDownloadStaysOnTheProgressScreenAndTheNextOpenDownloads()
	{
		OpenCourseList();
		OpenCourse(0);
		// Offline points the proxy at port 9, where nothing listens, so the download fails.
		Offline(() =>
		{
			Run("tap LayoutVideoThmubnail", "wait 300");
			Assert.True(Top == "VideoActivity", Log);   // not an empty table of contents
		});
		// The proxy is restored here, so leaving the progress screen and opening again downloads
		// the course.
		Run("tap backLayout", "tap LayoutVideoThmubnail");
		WaitFor(() => Top == "TblofContentActivity");
		Assert.True(Top == "TblofContentActivity", Log);
		Assert.Contains("[0] \"Pre assessment\"", Screen);
	}

	[Fact]
	public void VideosTabPlaysAVideoAndACourseWithoutVideosSaysSo()
	{
		OpenCourseList();
		OpenCourse(0);
		// Page 1 is the videos tab.
		Run("page pager 1");
		WaitFor(() => Screen.Contains("ntvdothumbnail"));
		Run("tap ntvdothumbnail");   // the row takes the tap
		Assert.Equal("CourseDetailVideoActivity", Top);
		Assert.Contains("video: http://videos.example/smart-training/Data/MobileCourses/commonvideos/mirror-checks.mp4", Log);

		Run("back", "back");
		// Course row 2 has no videos.
		OpenCourse(2);
		Run("page pager 1");
		WaitFor(() => Screen.Contains("No video available."));
		Assert.Contains("txt_novideo TextView \"No video available.\"", Screen);
	}

	[Fact]
	public void ResultsTabShowsHistoryAndTheStoredOneWhenTheServerIsDown()
	{
		OpenCourseList();
		OpenCourse(0);
		// Page 2 is the results tab.
		Run("page pager 2");
		WaitFor(() => Screen.Contains("\"40 %\""));
		Assert.Contains("- TextView \"40 %\"", Screen);
		Assert.Contains("- TextView \"2025-03-02\"", Screen);

		Offline(() =>
		{
			// The second visit fetches again with the server out of reach, so the 40 % shown comes
			// from what the first visit stored.
			Run("back");
			OpenCourse(0);
			Run("page pager 2", "wait 300");
			Assert.Contains("- TextView \"40 %\"", Screen);
		});
	}

	[Fact]
	public void NotesAreFetchedEditedSavedAndThereOnTheNextVisit()
	{
		OpenCourseList();
		OpenCourse(1);
		Run("tap LayoutBasicBookArrow");
		Assert.Equal("NotesDetailActivity", Top);
		Run("tap LayoutNotesdetailEditicon", "type EditTxtNotesDetail Smile at every passenger", "tap LayoutNotesdetailDone");
		// Done sends the note to the server, so the test waits until the server state holds the
		// text.
		WaitFor(() => Server.State().Contains("Smile at every passenger"));
		Assert.Contains("Smile at every passenger", Server.State());

		Run("back", "back");
		Run("tap imgMoveNotes");   // the row shortcut of the first course
		// The shortcut shows the first course's own note, not the one just edited for row 1.
		WaitFor(() => Screen.Contains("Keep three seconds"));
		Assert.Equal("NotesDetailActivity", Top);
		Assert.Contains("EditTxtNotesDetail EditText \"Keep three seconds behind the car in front.\"", Screen);
		Run("back");
		Assert.Equal("CourseDetailsActivity", Top);
		Run("back");
		OpenCourse(1);
		Run("tap LayoutBasicBookArrow");
		WaitFor(() => Screen.Contains("Smile at every passenger"));
		// Opening row 1 again reads the note back from the server.
		Assert.Contains("EditTxtNotesDetail EditText \"Smile at every passenger\"", Screen);
	}

	[Fact]
	public void BookletOpensEachDocumentAndTheShortcutOpensThatTab()
	{
		OpenCourseList();
		// The shortcut opens the course detail on its booklet page.
		Run("tap imgMovePdf");
		Assert.Equal("CourseDetailsActivity", Top);
		Assert.Contains("page 3 of 4", Screen);
		foreach (var (id, doc) in new[] { ("layoutslides", "brochure"), ("layoutmedia", "jobaid"), ("layoutworkbook", "workbook"), ("layoutcertificate", "certificate") })
		{
			Run("tap " + id);
			Assert.Equal("BookletPdfActivity", Top);
			// Each PDF is opened in a web view through the Google Docs viewer, with the course's
			// document URL.
			Assert.Contains($"web: https://docs.google.com/gview?embedded=true&url=http://learning-portal.example/content/101/docs/{doc}-101.pdf", Log);
			Run("back");
		}
		Run("back");
		// This shortcut opens the results page, the second of four.
		Run("tap imgMoveResult");
		Assert.Contains("page 2 of 4", Screen);
	}

	[Fact]
	public void AfterAnAssessmentScoreTheCertificateOpensOnce()
	{
		OpenCourseList();
		OpenCourse(0);
		Run("tap LayoutVideoThmubnail");
		WaitFor(() => Top == "TblofContentActivity");
		// the pre assessment answered: its score raises DataUpdated to the course's tabs
		Run("item ListTblOfContent 0", "tap btnpost", "tap imgTrueFalsePagerFalse", "tap #1", "tap Btn_Fillblankspager", "tap #1", "tap btnMCQPager_Submit", "dialog 0", "wait 300");
		Assert.True(Top == "FinalScoreActivity", Log);
		// page pager 3 is the booklet tab.
		Run("back", "tap LayoutTblCrossBack", "page pager 3", "tap layoutcertificate");
		// Exactly one start is logged, so the certificate opens once even after the score update.
		Assert.Single(Log.Split('\n'), l => l == "started BookletPdfActivity");
	}

	[Fact]
	public void TabletCourseDetailShowsCourseVideosAndBooklet()
	{
		LogInTablet();
		// On the tablet, the slider image opens the programme's course list directly.
		Run("tap txtDissmiss", "tap imgfragment_slider");
		Assert.Equal("PeresonalDevlopActivity", Top);
		// Row 1 is course 102 on the tablet.
		Run("item prgresslist 1");
		Assert.Equal("CourseDetailTabActivity", Top);
		WaitFor(() => Screen.Contains("imgTKThumnailImagePath"));
		var screen = Screen;
		Assert.Contains("txtCourseProgress TextView \"0%\"", screen);
		Assert.Contains("imgCourseDetail ImageView src http://learning-portal.example/content/102/images/thumb-102.jpg", screen);
		Assert.Contains("TxtCourseDetailCount TextView \"(1)\"", screen);
		// The tablet is in Arabic, so it shows the course's Ar_Description.
		Assert.Contains("txt_description TextView \"" + SQLClient.getInstance().GetCourse("102").Ar_Description + "\"", screen);

		Run("tap imgTKThumnailImagePath");
		Assert.Contains("video: http://learning-portal.example/content/102/videos/greeting-passengers.mp4", Log);
		// The tablet's pager is named pager1, and its page 3 holds the certificate.
		Run("back", "page pager1 3", "tap layoutcertificate");
		Assert.Contains("url=http://learning-portal.example/content/102/docs/certificate-102.pdf", Log);
	}

	// ---- the content parser (GetScreens, InsertGlossary) ----

	[Fact]
	public void DownloadedCourseStoresEveryScreenType()
	{
		OpenCourseList();
		OpenCourse(0);
		Run("tap LayoutVideoThmubnail");
		WaitFor(() => Top == "TblofContentActivity");
		// Each getter reads a different screen type from the stored course, so every one must be
		// non-empty after a single download.
		var db = SQLClient.getInstance();
		Assert.NotEmpty(db.GetSplashDetail(101));
		Assert.NotEmpty(db.GetAllContentIndexList(101));
		Assert.NotNull(db.GetPreAssessmentDetail(101));
		Assert.NotNull(db.GetPostAssessmentDetail(101));
		Assert.NotEmpty(db.GetTrueFalseByCourseID(101));
		Assert.NotEmpty(db.GetFillInBlanksByCourseID(101));
		Assert.NotEmpty(db.GetMMCQByCourseID(101));
		Assert.NotEmpty(db.GetMCQByCourseID(101));
		Assert.NotEmpty(db.GetLOListByCourseID(101));
		Assert.NotEmpty(db.GetAudioNaratorByCourseID(101));
		Assert.NotEmpty(db.GetVideosDetail(101));
		Assert.NotEmpty(db.GetExpertsIntroByCourseID(101));
		Assert.NotEmpty(db.GetLOExpertByCourseID(101));
		Assert.NotEmpty(db.GetTextWithMediaByCourseID(101));
		Assert.NotNull(db.GetFullAnimationDetail(101));
		Assert.NotEmpty(db.GetComparisions(101));
		Assert.NotEmpty(db.GetConversations(101));
		Assert.NotEmpty(db.GetFlashCardDetail(101).Contents);
		Assert.Contains("Conversation", db.GetAllMainContentList(101).Select(m => m.Type));
	}

	[Fact]
	public void MalformedScreensFileStoresNothingAndReturnsNull()
	{
		OpenCourseList();
		// The course id is set by hand for the direct GetScreens calls; the checks below read
		// course 103.
		Util.selectedCourseID = "103";
		// a body that is JSON but no screens file: the course's glossary
		Assert.Null(APIClient.getInstance().GetScreens("http://learning-portal.example/content/103/glossary.json").Result);
		// A file the server does not have also gives null.
		Assert.Null(APIClient.getInstance().GetScreens("http://learning-portal.example/content/103/missing.json").Result);
		Assert.Empty(SQLClient.getInstance().GetAllMainContentList(103));
		// A failed parse leaves no course info row at all.
		Assert.Null(SQLClient.getInstance().GetCourseInfo(103));
	}

	[Fact]
	public void GlossaryGroupsByLetterWithOneWordOrMany()
	{
		OpenCourseList();
		OpenCourse(0);   // fetches the glossary, not stored yet
		// The glossary is stored on other threads after the detail opens, so the test waits for
		// all three letters.
		WaitFor(() => SQLClient.getInstance().GetAllGlossaryList(101).Count == 3);
		var letters = SQLClient.getInstance().GetAllGlossaryList(101);
		// The letters come back in alphabetical order.
		Assert.Equal(new[] { "B", "H", "S" }, letters.Select(g => g.Title));
		Assert.Single(SQLClient.getInstance().GetGlossaryDetail(letters[0].GlossaryId).Contents);
		// H groups two words, while B holds only one.
		Assert.Equal(2, SQLClient.getInstance().GetGlossaryDetail(letters[1].GlossaryId).Contents.Count);

		Device.Do(() => Device.Top.StartActivity(typeof(GlossaryActivity)));   // the lessons' bottom bar opens it
		var screen = Screen;
		// Letter headers and words share one list: B sits at 0 with its word at 1, and H sits at 2
		// with its words at 3 and 4.
		Assert.Contains("[2] \"H\"\n", screen);
		Assert.Contains("[4] \"Headway\" \"The time gap to the vehicle in front.\"", screen);
		Assert.Contains("[1] \"Blind spot\" \"The area around the vehicle that the mirrors do not show.\"", screen);
	}
}
