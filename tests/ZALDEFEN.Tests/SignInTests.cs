// Sign-in jobs, through the app's own activities against the server replacement: log in
// (phone and tablet), register with the country list, recover a password, forced update, switch
// language; then the error paths the code checks itself.
using System.Reflection;
using Android.Host;
using Xunit;

namespace ZALDEFEN.Tests;

/// <summary>
/// Every test begins with Start from AppTest; the phone variants switch to English first.
/// </summary>
public class SignInTests : AppTest
{
	public SignInTests(ServerFixture server) : base(server) { }

	/// <summary>Phone start, switched to English so the messages read in English.</summary>
	void StartPhoneInEnglish()
	{
		Start();
		// The sign-in screen opens in Arabic, as the language test shows, so English is chosen
		// before any English toast is checked.
		Run("tap txtEnglish");
	}

	[Fact]
	public void PhoneLoginStoresUserAndPlanThenOpensHomeAndSecondStartGoesHome()
	{
		StartPhoneInEnglish();
		Run("type edittxtusername user1", "type edittxtpassword pass1", "tap loginbtn");
		Until("started HomePageActivity");
		// The signed-in user is read back from the app's local SQLite data.
		var user = ZALDEFEN.Core.SQLClient.getInstance().GetAllUserInfo();
		Assert.Equal("user1", user.LoginName);
		// A non-empty GetProgramms shows that sign-in also stored the user's courses.
		Assert.NotEmpty(ZALDEFEN.Core.SQLClient.getInstance().GetProgramms());

		Start();
		// The second Start must go straight to the home page without showing sign-in.
		Assert.Contains("started HomePageActivity", Log);
		Assert.DoesNotContain("started LogInActivity", Log);
	}

	[Fact]
	public void SecondUserLogsInAfterFirstLogsOutAndKeepsOwnCourses()
	{
		StartPhoneInEnglish();
		Run("type edittxtusername user1", "type edittxtpassword pass1", "tap loginbtn");
		WaitFor(() => Top == "HomePageActivity");
		Run("tap txtDissmiss", "back", "dialog 0");   // log out
		Assert.Equal("LogInActivity", Top);
		Run("type edittxtusername user2", "type edittxtpassword pass2", "tap loginbtn");
		// Waits for a second "started HomePageActivity", which gives more than 2 parts.
		WaitFor(() => Log.Split("started HomePageActivity").Length > 2);
		Assert.Equal("HomePageActivity", Top);
		Assert.DoesNotContain("toast: No Data Available", Log);
		Assert.Equal("user2", ZALDEFEN.Core.SQLClient.getInstance().GetAllUserInfo().LoginName);
		// Every stored programme must belong to user 2.
		Assert.All(ZALDEFEN.Core.SQLClient.getInstance().GetProgramms(), p => Assert.Equal("2", p.UserId));
	}

	[Fact]
	public void PhoneWrongPasswordStaysWithMessage()
	{
		StartPhoneInEnglish();
		Run("type edittxtusername user1", "type edittxtpassword nope", "tap loginbtn");
		Until("toast: Wrong user name or password.");
		Assert.Equal("LogInActivity", Top);
		Assert.DoesNotContain("started HomePageActivity", Log);
	}

	[Fact]
	public void PhoneEmptyPasswordSendsNothing()
	{
		StartPhoneInEnglish();
		// Counts ValidateUser before and after to show that no sign-in request was sent.
		int before = Server.State().Split("ValidateUser").Length;
		Run("type edittxtusername user1", "tap loginbtn");
		Assert.Contains("toast: Please enter user name and password.", Log);
		Assert.Equal(before, Server.State().Split("ValidateUser").Length);
		Assert.Equal("LogInActivity", Top);
	}

	[Fact]
	public void TabletLoginOpensHomeTabAndFaqListsQuestions()
	{
		Start(tablet: true);
		Assert.Equal("TabLogInActivity", Top);
		Run("tap LayoutLoginFaqClick");
		Assert.Contains("كيف أسجل الدخول؟", Screen);
		Assert.DoesNotContain("LayoutQAList", Screen);   // the answer panel opens with a question
		Run("type EditTxtLoginUsername user2", "type EditTxtLoginPasswrd pass2", "tap BtnLoginTab");
		Until("started HomeTabActivity");
		// Util.loginUserID holds the stored user's id as a string.
		Assert.Equal(ZALDEFEN.Core.SQLClient.getInstance().GetAllUserInfo().UserId.ToString(), ZALDEFEN.Core.Util.loginUserID);
	}

	[Fact]
	public void RegisterWithPickedCountryThenLogIn()
	{
		StartPhoneInEnglish();
		// Eight hex characters from a new Guid make the address unique, because registrations stay
		// on the shared server.
		var mail = "reg" + Guid.NewGuid().ToString("N")[..8] + "@mail.example";
		// Waits 500 ms after opening registration before tapping the country field.
		Run("tap panellayoutregister", "wait 500", "tap Verticalbackground");
		Assert.Equal("GetCountryListActivity", Top);
		Run("type editsearch south");
		Assert.Contains("[0] \"Southland\"", Screen);
		Assert.DoesNotContain("Northland", Screen);
		Run("item countryList 0");
		// Picking a country returns to registration with that country filled in.
		Assert.Equal("RegisterationActivity", Top);
		Assert.Contains("Txtcountry TextView \"Southland\"", Screen);
		Run("type EditTxtFirstname Ann", "type EditTxtLastname Lee", "type EditTxtemail " + mail, "type EditTxtpassword pw#9",
			"type EditTxtConfirmpassword pw#9", "type EditTxtmobilenumber 0501234567", "tap regbtnlayout");
		// Success is reported in a dialog rather than a toast.
		Until("dialog: Your account has been created");
		Assert.Contains(mail, Server.State());
		Run("dialog 0");
		Assert.Equal("LogInActivity", Top);
		Run("type edittxtusername " + mail, "type edittxtpassword pw#9", "tap loginbtn");
		Until("started HomePageActivity");
	}

	[Fact]
	public void RegisterWithEmptyFieldIsRefused()
	{
		StartPhoneInEnglish();
		// With only two fields filled, the app refuses before sending, so the address never
		// reaches the server.
		Run("tap panellayoutregister", "type EditTxtFirstname Ann", "type EditTxtemail x@mail.example", "tap regbtnlayout");
		Assert.Contains("toast: Please fill in all fields.", Log);
		Assert.Equal("RegisterationActivity", Top);
		Assert.DoesNotContain("x@mail.example", Server.State());
		Run("type EditTxtLastname Lee", "type EditTxtpassword pw9", "type EditTxtConfirmpassword pw9", "type EditTxtmobilenumber 0501234567");
		// With all fields filled but the server unreachable, a retry dialog appears and the screen
		// stays.
		Offline(() => { Run("tap regbtnlayout"); Until("dialog: Please try again."); });
		Assert.Equal("RegisterationActivity", Top);
	}

	[Fact]
	public void ForgotPasswordMailsKnownAddress()
	{
		StartPhoneInEnglish();
		Run("tap forgotpassword", "type TxtEditMail user1@mail.example", "tap BtnResendPasswrd");
		Until("toast: Mail Sent");
		// Only the text after the passwordMails key is searched, so the address must appear in the
		// sent mails and not just in the user list.
		Assert.Contains("user1@mail.example", Server.State().Split("\"passwordMails\"")[1]);
	}

	[Fact]
	public void ForgotPasswordUnknownOrEmptyMail()
	{
		StartPhoneInEnglish();
		Run("tap forgotpassword", "tap BtnResendPasswrd");
		Assert.Contains("toast: Please fill in all fields.", Log);
		Run("type TxtEditMail nobody@mail.example", "tap BtnResendPasswrd");
		// An address the server does not know gives the "Oops..." toast.
		Until("toast: Oops...");
		Offline(() => { Run("tap BtnResendPasswrd"); Until("toast: Please try after some time"); });
		Assert.Equal("ForgotpasswordActivity", Top);
	}

	[Fact]
	public void ForcedUpdateStopsOnSplashAndOpensStore()
	{
		// UseProxy is off so the PUT goes straight to the server replacement.
		using var http = new HttpClient(new HttpClientHandler { UseProxy = false });
		// Raises the server's app version to 2.4 so the app asks for an update; .Result blocks
		// until the server answers.
		http.PutAsync(Server.Url + "/_state/appversion", new StringContent("2.4")).Result.EnsureSuccessStatusCode();
		try
		{
			Start();
			Assert.Equal("SplashActivity", Top);
			Assert.DoesNotContain("started LogInActivity", Log);
			Run("tap txtDissmiss");
			Assert.Contains("view: market://details?id=com.elmetra.zaldefen", Log);
		}
		finally
		{
			// The finally block puts 2.3 back even when an assert fails, because later tests start
			// against the same server.
			http.PutAsync(Server.Url + "/_state/appversion", new StringContent("2.3")).Result.EnsureSuccessStatusCode();
		}
	}

	[Fact]
	public void LanguageSwitchRestartsSignInInOtherLanguage()
	{
		Start();
		// The first start shows the Arabic hint.
		Assert.Contains("hint \"اسم المستخدم\"", Screen);
		Run("tap txtEnglish");
		Assert.Equal("LogInActivity", Top);
		Assert.Contains("hint \"User Name\"", Screen);
		Run("tap txtArabic");
		Assert.Contains("loginbtn Button \"تسجيل الدخول\"", Screen);
	}
}
