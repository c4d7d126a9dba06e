// Course player jobs, through the app's own activities against the server replacement
// with course 101 downloaded: table of contents, each slide type moving on, progress, the bottom
// bar, the tutorial overlay; then the routing rules they rest on (contentTablePush).
using System.Reflection;
using Android.Host;
using ZALDEFEN.Core;
using Xunit;

namespace ZALDEFEN.Tests;

/// <summary>
/// Each test opens a course's contents through OpenContents, then moves across slide screens by
/// tapping their next arrows. It checks the top activity, the screen dump, and the audio and video
/// lines in the log.
/// </summary>
public class PlayerTests : AppTest
{
	public PlayerTests(ServerFixture server) : base(server) { }

	/// <summary>Phone, English, a user registered here (user1's progress stays as other tests read
	/// it), the side menu's switches turned on as asked, course N of the programme downloaded, its
	/// contents open. Returns the user's id.</summary>
	int OpenContents(int row = 0, bool tutorial = false, bool autoPlay = false)
	{
		// Server.Register returns the new login name and user id, and the login below uses the
		// password "pw1".
		var (login, id) = Server.Register(new System.Text.Json.Nodes.JsonObject { ["_FirstName"] = "Rami", ["_LastName"] = "Aziz",
			["_ValidFrom"] = "2025-01-01", ["_ValidTo"] = "2027-12-31", ["Gender"] = "M" });
		LogInPhone(login, "pw1");
		Run("tap txtDissmiss", "tap LayoutDashboardmenu");
		if (tutorial) Run("tap imgTutorial 0");   // the switches of the menu's last two rows
		if (autoPlay) Run("tap imgTutorial 1");
		// Menu row 1 opens the programmes, and the programme's first entry opens its course list.
		// Row 0 of that list is course 101 and row 2 is course 103; the video thumbnail then opens
		// the contents.
		Run("item listView1 1", "item ListProgramms 0", $"item prgresslist {row}", "tap LayoutVideoThmubnail");
		// The contents screen is waited for, and the assert after it prints the log if it never
		// came.
		WaitFor(() => Top == "TblofContentActivity");
		Assert.True(Top == "TblofContentActivity", Log);
		return id;
	}

	[Fact]
	public void ContentsRowOpensItsSlideAndNextStartsAtTheFirst()
	{
		OpenContents();
		// Contents row 1 is the learning objectives slide, numbered 3 / 17. The contents' own next
		// arrow then opens the pre-assessment cover at 2 / 17.
		Run("item ListTblOfContent 1");
		Assert.Equal("LearningObjActivity", Top);
		Assert.Contains("TxtSlidingPageno TextView \"3 / 17\"", Screen);
		Run("back", "tap LayoutLearningObjNextArrow");
		Assert.Equal("CoverPageActivity", Top);
		var screen = Screen;
		Assert.Contains("TxtPageSliderno TextView \"2 / 17\"", screen);
		Assert.Contains("TxtPostveEnergyTitle TextView \"Answer three questions before you start.\"", screen);
		// The last "audio: " line is the most recent sound, here the pre-assessment's recording
		// for course 101.
		Assert.EndsWith("Documents/101/Pre-101.mp3", Log.Split('\n').Last(l => l.StartsWith("audio: ")));
		Assert.Contains("btnpre Button \"Skip Pre-Assessment\"", screen);
		Run("tap btnpre");   // past the pre-assessment
		Assert.Equal("LearningObjActivity", Top);
	}

	[Fact]
	public void EverySlideOpensWithItsContentAndMovesOn()
	{
		OpenContents();
		Run("item ListTblOfContent 1");
		Assert.Contains("- TextView \"Keep a safe following distance\"", Screen);
		Assert.Contains("#0 ImageView src @drawable/VideoIcon", Screen);   // the first objective's video
		// The objective's video icon opens the generic video player.
		Run("tap #0");
		Assert.Equal("GenericVideoActivity", Top);
		Assert.Contains("video: http", Log);
		// From the objectives list the chain runs: narrator, video, experts' intro, expert start,
		// expert pages, text with media, full animation, comparison, conversation, flash cards,
		// then the MCQ assessment screen.
		Run("back", "tap LayoutLearningObjNextArrow");
		Assert.Equal("AudioNarratorActivity", Top);
		Assert.Contains("TxtAudioNarratorQue TextView \"Every trip starts with a walk around the vehicle.\"", Screen);
		Assert.Contains("Documents/101/narrator-101.mp3", Log);
		Run("tap LayoutLoListNextArrow");
		Assert.Equal("EnergyVideoActivity", Top);
		Assert.Contains("video: http://learning-portal.example/content/101/videos/mirror-checks.mp4", Log);
		Run("tap LayoutEnergyVideoNextArrow");
		Assert.Equal("LoIntroActivity", Top);
		// Entry [1] is the second expert, checked with both its picture and its caption.
		Assert.Contains("[1] src http://learning-portal.example/content/101/images/expert-2.jpg \"Hana, examiner\"", Screen);
		Run("tap LayoutLoIntroNextArrow");
		Assert.Equal("LoExpertStartActivity", Top);
		Assert.Contains("txttitle TextView \"Why it matters\"", Screen);
		Run("tap Layoutloexpertnextarrow");
		Assert.Equal("LoExpertActivity", Top);
		Assert.Contains("ivImage ImageView src http://learning-portal.example/content/101/images/item-three-seconds.jpg", Screen);
		Assert.Contains("TxtLoExpertDescription TextView \"Count three seconds behind the car in front.\"", Screen);   // the first page, as laid out
		// Tapping an expert page's picture opens that item's video.
		Run("tap ivImage");
		Assert.Equal("LoExpertVideoActivity", Top);
		Run("back", "tap LayoutLoExpertNextArrow");
		Assert.Equal("TextWithMediaActivity", Top);
		Assert.Contains("TxtTextMediaMsg TextView \"Speed and stopping distance\"", Screen);
		Run("tap LayoutTextMediaForword");
		Assert.Equal("FullAnimationActivitiy", Top);
		Assert.Contains("video: http://learning-portal.example/content/101/videos/braking-animation.mp4", Log);
		Run("tap linearLayoutFullAnimationnext");
		Assert.Equal("ComparisionActivity", Top);
		Assert.Contains("textviewcomparisonHeader TextView \"Dry road or wet road\"", Screen);   // its sounds have ended
		Assert.Contains("textviewComparisionTopItem1 TextView \"About 25 metres at 50 km/h\"", Screen);
		Assert.Contains("imageviewComparisionTopItem2 ImageView src http://learning-portal.example/content/101/images//cmp-101-1.jpg", Screen);   // the "Image" bullet
		Assert.Contains("GET http://learning-portal.example/content/101/images//cmp-101-1.jpg -> 200", Server.State());
		Run("swipe left");   // one pair only: it stays
		Assert.Contains("textviewCompareLayoutTop_Image2 TextView \"Dry road\"", Screen);
		Run("tap LayoutLearningObjNextArrow");
		Assert.Equal("ConversationActivity", Top);
		Assert.Contains("Title TextView \"A passenger in a hurry\"", Screen);
		Assert.Contains("conv-intro-101.mp3\naudio: " + Data + "/Documents/101/conv-101-1.mp3", Log);   // each sound ends: the chat, then the summary
		Assert.Contains("conv-101-2.mp3\naudio: " + Data + "/Documents/101/conv-summary-101.mp3", Log);
		Assert.Contains("PageContainer_Conversatin_Paragraph TextView \"Stay polite and keep to the limit.\"", Screen);
		Run("tap NextArrow");
		Assert.Equal("FlashCardActivity", Top);
		Assert.Contains("page 0 of", Screen);
		// Tapping the card's container brings up the flash screen layout.
		Run("tap flash_fragmentContainer");
		Assert.Contains("flashscreen_container LinearLayout", Screen);
		Run("tap LayoutFlashCardNextArrow");
		// After the flash cards the MCQ screen opens, matching the MCQ route in the routing test
		// below.
		Assert.Equal("CommanAssesmentClass", Top);
	}

	[Fact]
	public void ComparisonShowsEachPairsFirstPictureAndASwipeAfterAReturnGoesBackOnePair()
	{
		OpenContents(row: 2);   // course 103: its comparison's last two pairs are pictures
		// Row 4 of course 103's contents is its comparison slide, which plays through its pairs by
		// itself.
		Run("item ListTblOfContent 4");
		Assert.Contains("imageviewComparisionTopItem2 ImageView src http://learning-portal.example/content/103/images//cmp-103-5.jpg", Screen);   // played to the last pair
		Run("tap imageNotes", "back");   // the slide plays again from its start
		// The log length is noted so that only the sounds played after the swipe are compared.
		int from = Device.Log.Count;
		Run("swipe left");   // back one pair, which plays on to the last again
		// After the swipe exactly these four sounds play, in this order, with nothing before
		// cmp-103-3.
		Assert.Equal(new[] { "cmp-103-3", "cmp-103-4", "cmp-103-5", "cmp-103-6" },
			Device.Log.Skip(from).Where(l => l.StartsWith("audio: ")).Select(Path.GetFileNameWithoutExtension));
	}

	[Fact]
	public void ExpertSlideKeepsItsPageOverAReturn()
	{
		OpenContents();
		// Row 5 is the expert start slide. Its next arrow leads to the expert pages, where the
		// pager is moved to page 1 before notes are opened and closed.
		Run("item ListTblOfContent 5", "tap Layoutloexpertnextarrow", "page loExpertPager 1", "tap imageNotes", "back");
		var screen = Screen;
		// The pager is still on its second page, showing that page's text.
		Assert.Contains("page 1 of 2", screen);
		Assert.Contains("TxtLoExpertDescription TextView \"Wet roads need twice the gap.\"", screen);
	}

	[Fact]
	public void BackThenNextKeepsTheSlideCount()
	{
		OpenContents();
		// Row 6 is text with media, which leads forward through the animation and the comparison
		// to the conversation.
		Run("item ListTblOfContent 6", "tap LayoutTextMediaForword", "tap linearLayoutFullAnimationnext", "tap LayoutLearningObjNextArrow");
		Assert.Equal("ConversationActivity", Top);
		// Three backs unwind the three forward steps.
		Run("back", "back", "back");
		Assert.Equal("TextWithMediaActivity", Top);
		Run("tap LayoutTextMediaForword");
		// Going forward again, the animation slide must still read 9 / 17.
		Assert.Contains("tvFullAnimationSlideCount TextView \"9 / 17\"", Screen);
	}

	[Fact]
	public void MovingOnReportsProgressTheCourseListShowsItAndPastTheLastSlideTheCourseIsDone()
	{
		var id = OpenContents();
		Run("item ListTblOfContent 1", "tap LayoutLearningObjNextArrow");   // the LO list slide, the 8th screen
		// The server records each progress call. The last argument is the screen number the app
		// reports, here 8.
		WaitFor(() => Server.State().Contains($"UpdateScorm({id},101,0,8)"));
		// The progress value is read from the server state for this user and course 101, and the
		// app's SQLite course row must come to hold the same number as a string.
		var track = System.Text.Json.Nodes.JsonNode.Parse(Server.State())!["progress"]!.AsArray().First(t => (int)t!["UserId"]! == id && (int)t["CourseId"]! == 101)!;
		var progress = ((int)track["Progress"]!).ToString();
		WaitFor(() => SQLClient.getInstance().GetCourse("101").Progress == progress);
		Assert.Equal(progress, SQLClient.getInstance().GetCourse("101").Progress);
		Run("back", "back", "back", "back", "back", "item ListProgramms 0");   // the list is built anew from SQLite
		Assert.Equal("PeresonalDevlopActivity", Top);
		// The course row shows the title, the validity range, the hint and the percentage.
		Assert.Contains($"\"Safe Driving Basics\" \"2025-01-01 to 2027-12-31\" \"Tap to see more\" \"{progress}%\"", Screen);
		Run("item prgresslist 2", "tap LayoutVideoThmubnail");   // course 103 ends on its comparison slide
		WaitFor(() => Top == "TblofContentActivity");
		Assert.True(Top == "TblofContentActivity", Log);
		Run("item ListTblOfContent 4");
		Assert.Equal("ComparisionActivity", Top);
		// The next arrow on course 103's last slide goes to course details with the completion
		// toast.
		Run("tap LayoutLearningObjNextArrow");
		Assert.Equal("CourseDetailsActivity", Top);
		Assert.Contains("toast: you have completed the course successfully.", Log);
	}

	[Fact]
	public void BottomBarOpensNotesGlossaryFlashCardsHomeAndRemembersSound()
	{
		OpenContents();
		Run("item ListTblOfContent 1", "tap imageNotes");
		Assert.Equal("NotesDetailActivity", Top);
		Run("back", "tap imageGlossary");
		Assert.Equal("GlossaryActivity", Top);
		Run("back", "tap imageFlashcard");
		Assert.Equal("FlashCardActivity", Top);
		// The sound button stores "Stop" or "Play" under the cached "Sound" key and swaps its icon
		// to match.
		Run("back", "tap imageSound");
		Assert.Equal("Stop", Util.GetCachedItemValue<string>("Sound"));
		Assert.Contains("imageSound ImageView src @drawable/AppSoundDisable", Screen);
		Run("tap imageSound");
		Assert.Equal("Play", Util.GetCachedItemValue<string>("Sound"));
		// The home icon leaves the player for course details.
		Run("tap imageHome");
		Assert.Equal("CourseDetailsActivity", Top);
	}

	[Fact]
	public void TutorialShowsOnTheFirstSlideVisitOnly()
	{
		// With the tutorial switch on, the overlay shows on the first slide opened and is closed
		// by a tap. The next slide does not show it again.
		OpenContents(tutorial: true);
		Run("item ListTblOfContent 1");
		Assert.Contains("lnr_tutorialtab LinearLayout", Screen);
		Run("tap lnr_tutorialtab");
		Assert.DoesNotContain("lnr_tutorialtab", Screen);
		Run("tap LayoutLearningObjNextArrow");
		Assert.Equal("AudioNarratorActivity", Top);
		Assert.DoesNotContain("lnr_tutorialtab", Screen);
	}

	[Fact]
	public void AutoPlayMovesOnWhenTheSoundEndsAndTheSwitchesSurviveARestart()
	{
		OpenContents(tutorial: true, autoPlay: true);
		Run("item ListTblOfContent 2", "tap lnr_tutorialtab");   // the narration, once its overlay is closed
		// The log line after the narration's file is the next screen starting, so the slide moved
		// on by itself when the sound ended.
		Assert.Contains("Documents/101/narrator-101.mp3\nstarted EnergyVideoActivity", Log);
		Assert.Equal("EnergyVideoActivity", Top);
		Start();
		Run("tap LayoutDashboardmenu");
		// After a restart, the menu's rows 7 and 8 still show both switches on.
		Assert.Contains("[7] \"Tutorial\" src @drawable/toggleon\n    [8] \"Auto Play Slides\" src @drawable/toggleon", Screen);
	}

	// ---- routing (CommanAndroidClass.contentTablePush) ----

	[Fact]
	public void ContentTypesRouteToTheirScreensTheLastSlideToTheCourseAndAnEmptyIndexToTheFirstSlide()
	{
		OpenContents();
		// Each content type string maps to the screen it must open. Both spellings of comparison
		// go to the same screen.
		var routes = new Dictionary<string, string>
		{
			["Pre Assessment"] = "CoverPageActivity", ["LO List"] = "LearningObjActivity", ["AudioNarator"] = "AudioNarratorActivity",
			["Video"] = "EnergyVideoActivity", ["ExpertsIntro"] = "LoIntroActivity", ["Post Assessment"] = "PostAssestActivity",
			["Flash Card"] = "FlashCardActivity", ["LOExpert_v2"] = "LoExpertStartActivity", ["Full Animation"] = "FullAnimationActivitiy",
			["MCQ"] = "CommanAssesmentClass", ["Comparision"] = "ComparisionActivity", ["Comparison"] = "ComparisionActivity",
			["Conversation"] = "ConversationActivity", ["TextWithMedia"] = "TextWithMediaActivity",
		};
		var slides = SQLClient.getInstance().GetAllMainContentList(101);
		foreach (var (type, screen) in routes)
		{
			// This is the 1-based position of the first slide of the type in course 101's list, or
			// 1 when there is none (FindIndex gives -1, plus one is 0, and Math.Max makes it 1).
			// For example, a type found at index 4 gives 5. The lookup uses the stored spelling
			// "Comparision".
			int number = Math.Max(1, slides.FindIndex(m => m.Type == type.Replace("Comparison", "Comparision")) + 1);
			// The slide number must be set before contentTablePush, and both run on the device's
			// thread through Device.Do.
			Device.Do(() => { Util.selectedMainScreenCount = number; CommanAndroidClass.contentTablePush(Device.Top, type); });
			Assert.Equal(screen, Top);
			// Finishing the opened screen brings the contents back on top for the next type.
			Device.Do(() => Device.Top.Finish());
		}
		Device.Do(() => CommanAndroidClass.contentTablePush(Device.Top, "content table"));   // the contents screen (102's "tableofcontents" is stored so too): stays
		Assert.Equal("TblofContentActivity", Top);
		// Reflection replaces the private tableContentData with an empty list.
		Device.Do(() => Device.Top.GetType().GetField("tableContentData", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(Device.Top, new List<ZALDEFEN.Models.ContentIndex>()));
		Run("tap LayoutLearningObjNextArrow");   // an empty index: slide 1 as a video; 101's first slide is none, so it closes
		// The three lines must come in this order: the video starts, the toast shows, and the
		// video screen finishes.
		Assert.Contains("started EnergyVideoActivity\ntoast: Unable to process the request.\nfinished EnergyVideoActivity", Log);
		Assert.Equal("TblofContentActivity", Top);
	}
}
