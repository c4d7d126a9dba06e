// Home jobs, through the app's own activities against the server replacement: phone home
// (programme pager, course grid with progress, quote of the day), tablet home (tiles, pager, news
// and its article), the side menu, the information pages, back to log out; then the branches the
// jobs rest on (news service down; no programmes).
using System.Reflection;
using Android.Host;
using Xunit;

namespace ZALDEFEN.Tests;

/// <summary>
/// Each test drives the app with Run commands and then reads the top activity's name (Top), the
/// screen dump (Screen) and the event log (Log). The login, the cached values and the SQLite user
/// that one step leaves behind are read by the steps after it.
/// </summary>
public class HomeTests : AppTest
{
	public HomeTests(ServerFixture server) : base(server) { }

	[Fact]
	public void PhoneHomeShowsProgrammeCoursesWithProgressAndQuoteOnce()
	{
		// LogInPhone leaves the quote of the day open over the home screen, so txtDissmiss must be
		// tapped before the home views can be checked.
		LogInPhone();
		var screen = Screen;
		// The expected quote text is taken from the server replacement's own data, so the test
		// does not hard-code it.
		Assert.Contains(Server.Quote("QuoteText"), screen);
		Run("tap txtDissmiss");
		screen = Screen;
		Assert.DoesNotContain("dialogBody", screen);
		Assert.Contains("pagerDashboard1 ViewPager", screen);
		// There is one programme, so the pager has a single page.
		Assert.Contains("page 0 of 1", screen);
		Assert.Contains("tvfragment_slider TextView \"Professional Driver Programme\"", screen);
		// The "(3)" count must agree with the three course titles and the three progress bars
		// checked below.
		Assert.Contains("TxtDashboardCourseCount TextView \"(3)\"", screen);
		foreach (var course in new[] { "Safe Driving Basics", "Customer Care", "Vehicle Care" })
			Assert.Contains("TxtCoursesSummaryHeader TextView \"" + course + "\"", screen);
		// Splitting on a marker gives one more piece than the marker has occurrences. Four pieces
		// therefore mean three progress bars.
		Assert.Equal(3, screen.Split("progressCourseDashboard ProgressBar").Length - 1);

		// Paging to the page already shown must leave the course count unchanged.
		Run("page pagerDashboard1 0");
		Assert.Contains("TxtDashboardCourseCount TextView \"(3)\"", Screen);

		// No login is typed here: Start reads the stored login and goes straight home.
		Start();   // second start goes home; the quote was seen
		Assert.Equal("HomePageActivity", Top);
		Assert.DoesNotContain("dialogBody", Screen);
	}

	[Fact]
	public void PhoneCourseOpensCourseDetails()
	{
		LogInPhone();
		// The first course row is tapped, and course details read the selected id from the static
		// Util.selectedCourseID, which the tap leaves at "101".
		Run("tap txtDissmiss", "tap LayoutCoursesSummaryLayout");
		Assert.Contains("started CourseDetailsActivity", Log);
		Assert.Equal("101", ZALDEFEN.Core.Util.selectedCourseID);
	}

	[Fact]
	public void PhoneProgrammeImageOpensItsCourseList()
	{
		LogInPhone();
		// The programme picture on the pager opens that programme's course list, titled with the
		// programme's name.
		Run("tap txtDissmiss", "tap imgfragment_slider");
		Assert.Equal("PeresonalDevlopActivity", Top);
		var screen = Screen;
		Assert.Contains("perdevtitle TextView \"Professional Driver Programme\"", screen);
		Assert.Contains("Safe Driving Basics", screen);
		Assert.Contains("Vehicle Care", screen);
	}

	[Fact]
	public void SideMenuOpensProgrammesInformationHelpAndProfile()
	{
		LogInPhone();
		// The menu's list rows are addressed by index below: 1 programmes, 2 information, 3 help,
		// 6 log out.
		Run("tap txtDissmiss", "tap LayoutDashboardmenu");
		var screen = Screen;
		Assert.Contains("listView1 ListView", screen);
		Assert.Contains("[6] \"Log Out\"", screen);
		Run("item listView1 1");
		Assert.Equal("ProgrammsActivity", Top);
		Assert.Contains("Professional Driver Programme", Screen);
		Run("back", "tap LayoutDashboardmenu", "item listView1 2");
		Assert.Equal("InformationActivity", Top);
		Run("tap side_menu", "item listView1 3");   // back does nothing on the information screen
		// Assert.True takes the log as its message, so a failure prints what happened.
		Assert.True(Top == "HelpSupportActivity", Log);
		Run("back");
		Assert.Equal("InformationActivity", Top);
		// Reflection reads the private static ProfileRefresh delegate; the null-forgiving
		// operators assume the field exists and holds at least one handler.
		var refresh = (Action)typeof(EditProfileActivity).GetField("ProfileRefresh", BindingFlags.Static | BindingFlags.NonPublic)!.GetValue(null)!;
		// If two SideMenuClass screens remain on the stack, the delegate must hold exactly two
		// handlers.
		Assert.Equal(Device.Stack.Count(a => a is SideMenuClass), refresh.GetInvocationList().Length);   // the closed screens' are gone
		// The top of the side menu opens the profile editor.
		Run("tap side_menu", "tap LayoutSidemenuTop");
		Assert.Contains("started EditProfileActivity", Log);
	}

	[Fact]
	public void SideMenuLogOutGoesToSignIn()
	{
		LogInPhone();
		// Row 6 of the menu is Log Out.
		Run("tap txtDissmiss", "tap LayoutDashboardmenu", "item listView1 6");
		Assert.Equal("LogInActivity", Top);
		// Log out must clear both the cached Login flag and the SQLite user row. The next Start
		// reads these and opens sign-in instead of home.
		Assert.False(ZALDEFEN.Core.Util.GetCachedItemValue<bool>("Login"));
		Assert.Null(ZALDEFEN.Core.SQLClient.getInstance().GetAllUserInfo());
		Start();
		Assert.Contains("started LogInActivity", Log);
		Assert.DoesNotContain("started HomePageActivity", Log);
	}

	[Fact]
	public void InformationRowsShowTheirTexts()
	{
		LogInPhone();
		Run("tap txtDissmiss", "tap LayoutDashboardmenu", "item listView1 2");
		Assert.Equal("InformationActivity", Top);
		// Information rows 0 to 3 open About Us, Vision, Values and Goals, and back returns to the
		// list between them.
		Run("item ListInformation 0");
		Assert.Equal("AboutUsDetailActivity", Top);
		Assert.Contains("About Us", Screen);
		Run("back", "item ListInformation 1");
		Assert.Equal("VisionMissionActivity", Top);
		Assert.Contains("Our Vision", Screen);
		Run("back", "item ListInformation 2");
		Assert.Equal("ValuesActivity", Top);
		Assert.Contains("Our values", Screen);
		Run("back", "item ListInformation 3");
		Assert.Equal("GoalsActivtiy", Top);
		Assert.Contains("Our goals", Screen);
	}

	[Fact]
	public void BackAsksCancelStaysExitLogsOut()
	{
		LogInPhone();
		// Back on the home screen asks with two buttons. Index 1 (Cancel) keeps the user; index 0
		// (Exit) logs out just as the menu's Log Out does.
		Run("tap txtDissmiss", "back");
		Assert.Contains("[0: Exit] [1: Cancel]", Screen);
		Run("dialog 1");
		Assert.Equal("HomePageActivity", Top);
		Assert.NotNull(ZALDEFEN.Core.SQLClient.getInstance().GetAllUserInfo());
		Run("back", "dialog 0");
		Assert.Equal("LogInActivity", Top);
		Assert.Null(ZALDEFEN.Core.SQLClient.getInstance().GetAllUserInfo());
		Assert.False(ZALDEFEN.Core.Util.GetCachedItemValue<bool>("Login"));
	}

	[Fact]
	public void TabletHomeShowsTilesPagerNewsAndOpensArticleAndCourse()
	{
		LogInTablet();
		// On the tablet the quote dialog also comes up after login.
		Assert.Contains("dialogBody", Screen);   // quote of the day, "PopUp" stored as a bool
		Run("tap txtDissmiss");
		var screen = Screen;
		Assert.Contains("Tabhomecrssq TextView \"(3)\"", screen);
		Assert.Contains("pager1 ViewPager", screen);
		Assert.Contains("indicator1 CirclePageIndicator", screen);
		// News rows [0] through [4] mean at least five news items are listed.
		Assert.Contains("[0] \"Final assessments in May.\"", screen);
		Assert.Contains("[4] \"Courses for the new season are open.\"", screen);

		// The article's body is checked in the log rather than on the screen dump.
		Run("item listView1 0");
		Assert.Equal("NewsEventDetailActivity", Top);
		Assert.Contains("Final assessments take place in May", Log);

		Run("back");
		Assert.Equal("HomeTabActivity", Top);
		Run("tap tabscrheardersub 1");   // the second tile takes the tap on its title
		Assert.Contains("started CourseDetailTabActivity", Log);
		// The second tile selects course 102.
		Assert.Equal("102", ZALDEFEN.Core.Util.selectedCourseID);
		Run("back", "tap menu", "item listView1 2");   // the open menu's list, not the news under it
		Assert.Equal("InformationActivity", Top);
	}

	[Fact]
	public void TabletHomeWithNewsServiceDownShowsNoNews()
	{
		LogInTablet();
		Run("tap txtDissmiss");
		Offline(() =>   // every service is down
		{
			// The restart uses the stored login. The course count still shows while every service
			// is down, and the news is simply left out, with no crash recorded.
			Start(tablet: true);
			Assert.Equal("HomeTabActivity", Top);
			var screen = Screen;
			Assert.Contains("Tabhomecrssq TextView \"(3)\"", screen);
			Assert.DoesNotContain("Final assessments in May.", screen);
			Assert.Empty(Device.Crashes);
		});
	}

	[Fact]
	public void PhoneHomeWithoutProgrammesLogsOut()
	{
		// user3 has no programmes at the server: login shows the no-data toast, stays on sign-in
		// and leaves the Login flag false.
		Start();
		Run("type edittxtusername user3", "type edittxtpassword pass3", "tap loginbtn");
		Assert.Contains("toast: No Data Available- Please Try Again", Log);
		Assert.Equal("LogInActivity", Top);
		Assert.False(ZALDEFEN.Core.Util.GetCachedItemValue<bool>("Login"));
	}
}
