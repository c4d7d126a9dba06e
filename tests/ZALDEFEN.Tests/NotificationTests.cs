// Push and crash jobs, through the app's own classes against the server replacement: the home screens
// start push registration, which saves the token at the server (phone, and the tablet's user on a
// token refresh); a push message shows a notification that opens the older home screen; the crash
// handler restarts the phone home after an unhandled exception on the main thread.
using System.Reflection;
using System.Text.Json.Nodes;
using Android.Host;
using Xunit;

namespace ZALDEFEN.Tests;

public class NotificationTests : AppTest
{
	public NotificationTests(ServerFixture server) : base(server) { }

	static string Token() => Android.Gms.Gcm.Iid.InstanceID.GetInstance(null).GetToken("YOUR_SENDER_ID", Android.Gms.Gcm.GoogleCloudMessaging.InstanceIdScope, null);

	/// <summary>The subscriber token the server holds for this token, waited for (the service posts it from its worker thread).</summary>
	JsonNode SavedToken(string token)
	{
		for (int i = 0; i < 50; i++)
		{
			var tokens = JsonNode.Parse(Server.State())!.AsObject().Select(kv => kv.Value).OfType<JsonArray>()
				.SelectMany(a => a).OfType<JsonObject>().Where(o => o["Token"]?.ToString() == token);
			if (tokens.Any()) return tokens.First();
			Run("wait 100");
		}
		throw new Xunit.Sdk.XunitException("no token " + token + " at the server:\n" + Server.State());
	}

	[Fact]
	public void PhoneHomeRegistersTokenForLoggedInUser()
	{
		LogInPhone();
		Run("tap txtDissmiss");
		Assert.Contains("service RegistrationIntentService", Log);
		var saved = SavedToken(Token());
		Assert.Equal(ZALDEFEN.Core.SQLClient.getInstance().GetAllUserInfo().UserId, (int)saved["UserId"]!);
		Assert.Equal((int)ZALDEFEN.Models.PlatformType.Android, (int)saved["PlatformType"]!);
		Assert.Contains("/topics/global", Android.Gms.Gcm.GcmPubSub.Topics);
	}

	[Fact]
	public void TabletTokenRefreshRegistersTabletUser()
	{
		LogInTablet("user2", "pass2");
		Device.Do(Android.Gms.Gcm.Iid.InstanceID.Refresh);
		Assert.Contains("service RegistrationIntentService", Log);
		var saved = SavedToken(Token());
		Assert.Equal(ZALDEFEN.Core.SQLClient.getInstance().GetAllUserInfo().UserId, (int)saved["UserId"]!);
	}

	[Fact]
	public void PushMessageNotifiesAndOpensWorkingHome()
	{
		LogInPhone();   // its quote left open
		Run("push Exams open on Monday", "push Exams open on Tuesday");   // the same id: the later one takes its place
		Assert.Contains("notification 0: Learning Portal | Exams open on Monday\nnotification 0: Learning Portal | Exams open on Tuesday", Log);
		Run("notification 0");
		Assert.Equal("HomeActivity", Top);
		var screen = Screen;
		Assert.Single(screen.Split('\n'), l => l.StartsWith("dialog:"));   // its own quote; the one left open stays with the home screen below
		Run("tap txtDissmiss");
		Run("notification 0");   // opened, so gone
		Assert.EndsWith("error: no notification 0", Log);
		Assert.Contains("homePager2 ViewPager", screen);
		Assert.Contains("page 0 of 1", screen);
		Assert.Contains("TxtCoursesCount TextView \"(3)\"", screen);
		foreach (var course in new[] { "Safe Driving Basics", "Customer Care", "Vehicle Care" })
			Assert.Contains("Title TextView \"" + course + "\"", screen);

		Run("tap TemplateImageClick");
		Assert.Contains("started CourseDetailsActivity", Log);
		Assert.Equal("101", ZALDEFEN.Core.Util.selectedCourseID);
		Run("back");
		Assert.Equal("HomeActivity", Top);

		Run("tap LayoutDashboardMenu", "item listView1 1");
		Assert.Equal("ProgrammsActivity", Top);
		Run("back");
		Assert.Equal("HomeActivity", Top);

		Run("back");
		Assert.Contains("[0: OK] [1: Cancel]", Screen);
		Run("dialog 1");
		Assert.Equal("HomeActivity", Top);
		Assert.NotNull(ZALDEFEN.Core.SQLClient.getInstance().GetAllUserInfo());
		Run("back", "dialog 0");
		Assert.Equal("LogInActivity", Top);
		Assert.Null(ZALDEFEN.Core.SQLClient.getInstance().GetAllUserInfo());
	}

	[Fact]
	public void CrashOnMainThreadRestartsHome()
	{
		LogInPhone();
		Run("tap txtDissmiss", "tap LayoutDashboardmenu", "item listView1 1");
		Assert.Equal("ProgrammsActivity", Top);
		Device.Post(() => throw new InvalidOperationException("boom"));
		Run("wait 100");
		Assert.Contains("exception: InvalidOperationException: boom", Log);
		Assert.Empty(Device.Crashes);
		Assert.Equal("HomePageActivity", Top);
		Assert.EndsWith("started HomePageActivity", Log.Split("boom")[1].Trim().Split('\n')[0]);
	}
}
