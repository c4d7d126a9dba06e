// Profile and support jobs, through the app's own activities against the server
// replacement: the phone profile (view, edit, date, job title, country, photo, quote toggle, save,
// cancel, language), the tablet profile, driver information, quotations, help and support, FAQs;
// then the profile's validation branches and a failed save. Saves go to user2, whom no other test
// reads back by name.
using System.Text.Json.Nodes;
using Android.Host;
using Xunit;

namespace ZALDEFEN.Tests;

/// <summary>
/// Each test drives the app with Run command strings and checks Top, Screen and Log from AppTest;
/// server data is read back as JSON through Server.State.
/// </summary>
public class ProfileTests : AppTest
{
	/// <summary>
	/// Every test in the class uses the same server fixture, so saved data stays visible to later
	/// tests. This is why counts are taken before and after a step rather than from zero.
	/// </summary>
	public ProfileTests(ServerFixture server) : base(server) { }

	/// <summary>Fresh process, phone, English; signs in and opens the profile from the side menu's header.</summary>
	void OpenPhoneProfile(string user, string password)
	{
		LogInPhone(user, password);
		// Dismisses the dialog shown after sign-in, opens the side menu, then taps its header to
		// reach the profile.
		Run("tap txtDissmiss", "tap LayoutDashboardmenu", "tap LayoutSidemenuTop");
		// Log is passed as the failure message, so a wrong screen reports the whole command trace.
		Assert.True(Top == "EditProfileActivity", Log);
	}

	/// <summary>A small GIF in the data folder, as a picture the camera or gallery gives.</summary>
	string Gif(string name)
	{
		var photo = Path.Combine(Data, name);
		// The folder is created first because File.WriteAllBytes does not create missing
		// directories; an existing folder is left as it is.
		Directory.CreateDirectory(Data);
		// Each call rewrites the file of that name, replacing whatever an earlier test left there.
		File.WriteAllBytes(photo, [.. "GIF89a"u8, 64, 0, 48, 0, 0, 0, 0, 0]);
		return photo;
	}

	/// <summary>
	/// Parses the whole server state on every call and returns the first user whose _UserId equals
	/// id. First throws when no user matches, which fails the test.
	/// </summary>
	JsonNode ServerUser(int id) => JsonNode.Parse(Server.State())!["users"]!.AsArray().First(u => (int)u!["_UserId"]! == id)!;

	[Fact]
	public void PhoneProfileEditsPhotoAndSaves()
	{
		OpenPhoneProfile("user2", "pass2");
		var screen = Screen;
		// The trailing "disabled" shows that fields stay read-only until the edit icon is tapped.
		Assert.Contains("TxtEditFirstName EditText \"Lina\" disabled", screen);
		Assert.Contains("TxtEditJobProfile TextView \"Dispatcher\"", screen);
		Assert.Contains("TxtEditNationality TextView \"Southland\"", screen);
		Assert.Contains("ImgGenderToggle ImageView src @drawable/Toggle_ToggleF", screen);

		Run("tap Layoutprofileediticon", "type TxtEditFirstName Leena", "type TxtEditAddress 9 Bay Street");
		Run("tap Layoutprofiledob", "date 1990-05-17", "dialog 0");
		// The expected text uses the current culture's short date pattern "d", the same string
		// later compared with the server's BirthDate. For example, en-US gives 5/17/1990.
		var born = new DateTime(1990, 5, 17).ToString("d");
		Assert.Contains("TxtEditDOB TextView \"" + born + "\"", Screen);
		// Row index 1 of the job list is "Bus Driver", which the server later stores as JobTitleID
		// "2".
		Run("tap Layoutprofilejobprofile", "item jobtitlelistview 1");
		// The list is filtered by "east" first, so index 0 is the first filtered row, "Eastmark",
		// saved as CountryRef "3".
		Run("tap Layoutprofilecountry", "type editsearch east", "item countryList 0");
		// The quotation toggle is not checked on screen; it is checked afterwards through the
		// local database's quoteEnabled.
		Run("tap ImgToggleQuotation");
		var photo = Gif("me.gif");
		// Opens the photo chooser and hands it the GIF's path as the picked picture.
		Run("tap ImgvwJobProfile", "tap btnDialogTwo", "pick " + photo);
		screen = Screen;
		Assert.Contains("TxtEditJobProfile TextView \"Bus Driver\"", screen);
		Assert.Contains("TxtEditNationality TextView \"Eastmark\"", screen);
		// Before saving, the image shows the local file path; after saving, the server's thumbnail
		// path is used instead.
		Assert.Contains("ImgvwJobProfile ImageView src " + photo, screen);

		Run("tap Layoutrofiledonemark");
		// Until waits for the success toast in Log, so the server has answered before its state is
		// read.
		Until("toast: Your profile has been updated");
		var user = ServerUser(2);
		Assert.Equal("Leena", (string)user["_FirstName"]);
		Assert.Equal("لينا", (string)user["_FirstNameAR"]);
		Assert.Equal("9 Bay Street", (string)user["StreetAddress"]);
		Assert.Equal(born, (string)user["BirthDate"]);
		// Gender "F" matches the Toggle_ToggleF image seen before editing and was not changed
		// here.
		Assert.Equal("F", (string)user["Gender"]);
		Assert.Equal("2", (string)user["JobTitleID"]);
		Assert.Equal("3", (string)user["CountryRef"]);
		// City and _ValidTo were neither shown nor edited, so these checks show that the save
		// sends the existing values back unchanged.
		Assert.Equal("Hill Town", (string)user["City"]);
		Assert.Equal("2027-12-31", (string)user["_ValidTo"]);
		var thumb = (string)user["Thumbnail"];
		Assert.Contains("/usersImages/", thumb);
		Assert.Contains(Path.GetFileName(thumb), Server.State());   // the upload is stored under that name
		// Reads the app's local SQLite record through its singleton client; the save must have
		// updated local storage as well as the server.
		var stored = ZALDEFEN.Core.SQLClient.getInstance().GetUserDetail(2);
		Assert.True(stored.quoteEnabled);
		Assert.Equal(thumb, stored.Thumbnail);
		screen = Screen;
		Assert.Contains("TxtEditFirstName EditText \"Leena\" disabled", screen);
		// The header joins the saved first name with the last name.
		Assert.Contains("TxtProfileName TextView \"Leena Farah\"", screen);
		Run("tap LayoutProfileMenu");
		Assert.Contains("ImgSidePicture ImageView src " + thumb, Screen);   // the side menu's picture loads from it
		Run("tap LayoutProfileMenu");

		Run("tap Layoutprofileediticon", "type TxtEditFirstName Nobody", "tap Layoutprofilecancelmark");
		// Cancel drops the typed "Nobody" and shows the saved name again in read-only form.
		Assert.Contains("TxtEditFirstName EditText \"Leena\" disabled", Screen);

		Run("tap Layoutprofileediticon", "tap ImgLanguageToggle");   // restarts the screen in Arabic
		Assert.Equal("EditProfileActivity", Top);
		// In Arabic the first-name field shows _FirstNameAR instead of _FirstName.
		Assert.Contains("TxtEditFirstName EditText \"لينا\"", Screen);
		Run("type TxtEditFirstName لينة", "tap Layoutrofiledonemark");
		// Splitting Log on the toast gives one more part than there are toasts, so fewer than 3
		// parts means the second toast has not appeared yet. This waits at most 50 × 100 ms.
		for (int i = 0; i < 50 && Log.Split("toast: Your profile has been updated").Length < 3; i++) Run("wait 100");
		user = ServerUser(2);
		Assert.Equal("Leena", (string)user["_FirstName"]);
		Assert.Equal("لينة", (string)user["_FirstNameAR"]);
		// A save made in the Arabic session stores _PreferedLang "2"; the English save below
		// stores "1".
		Assert.Equal("2", (string)user["_PreferedLang"]);
		Run("tap Layoutprofileediticon", "tap ImgLanguageToggle", "tap Layoutrofiledonemark");   // back to English for other tests
		// Waits for the third success toast, that is, 4 parts.
		for (int i = 0; i < 50 && Log.Split("toast: Your profile has been updated").Length < 4; i++) Run("wait 100");
		Assert.Equal("1", (string)ServerUser(2)["_PreferedLang"]);
	}

	[Fact]
	public void DriverInfoHelpSupportAndFaqs()
	{
		OpenPhoneProfile("user1", "pass1");
		Run("tap lnrViewMoreInfo");
		Assert.Equal("DriverInfoActivity", Top);
		var screen = Screen;
		Assert.Contains("DP-1001", screen);
		Assert.Contains("L-448120", screen);
		// Goes back from driver information, then row index 3 of the side menu opens help and
		// support.
		Run("tap LayoutDriverBack", "tap LayoutProfileMenu", "item listView1 3");
		Assert.Equal("HelpSupportActivity", Top);
		// The message contains '?', '%', '/' and '#' so the test can check that they reach the
		// server exactly as typed.
		const string message = "The video stops, then starts? 50% / #2";
		Run("type TxtEditHelpThread Video", "type TxteditHelpMsg " + message, "tap ButtonNext");   // no inquiry type chosen yet
		Assert.Contains("toast: Please enter a subject and a message.\nPlease choose an inquiry type.", Log);
		Run("tap LayoutInquiry");
		// WaitFor polls until the inquiry-type list is the top activity.
		WaitFor(() => Top == "InquiryTypeActivity");
		Run("item lvInquiryList 1");
		Assert.Contains("txtChooseLabel TextView \"Technical problem\"", Screen);
		Run("tap ButtonNext");
		// Polls the server state, up to 50 times, until the message text arrives.
		for (int i = 0; i < 50 && !Server.State().Contains("The video stops"); i++) Run("wait 100");
		var support = JsonNode.Parse(Server.State())!["support"]!.ToJsonString(new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		Assert.Contains("Technical problem", support);
		Assert.Contains("\"Message\":\"" + message + "\"", support);

		// Opens the FAQ list directly from the current top activity through Device.Do, because no
		// tap path is used to reach it.
		Device.Do(() => Device.Top.StartActivity(new Android.Content.Intent(Device.Top, typeof(FAQsActivity))));
		Assert.Equal("FAQsActivity", Top);
		// Row 0 is a section heading, so tapping it must leave the list on top.
		Run("item Listofferfaqs 0");
		Assert.Equal("FAQsActivity", Top);   // a section opens nothing
		Run("item Listofferfaqs 1");
		// Row 1 is a question and opens its detail screen.
		Assert.Equal("FaqDetailActivity", Top);
		Assert.Contains("How do I sign in?", Screen);
	}

	[Fact]
	public void ProfileValidationAndFailedSave()
	{
		OpenPhoneProfile("user1", "pass1");
		// The split length is the occurrence count plus one; only the difference between before
		// and after matters.
		var posts = Server.State().Split("UpdateUserInfoPost").Length;   // other tests' saves go to the same server
		Run("tap Layoutprofileediticon");
		foreach (var (field, message) in new[] { ("TxtEditEmail", "Email cannot be empty."), ("TxtEditPassword", "Password cannot be empty."),
			("TxtEditConfirmPassword", "Confirm password cannot be empty."), ("TxtEditMobileNumber", "Mobile number cannot be empty.") })
		{
			// Reads the field's current text straight from the view so it can be restored after
			// the check.
			var before = ((Android.Widget.TextView)Commands.Find<Android.Views.View>(field)).Text;
			// "type" with no text empties the field and save is tapped; the old text is then put
			// back so each field is tested on its own.
			Run("type " + field, "tap Layoutrofiledonemark", "type " + field + " " + before);
			Assert.Contains("toast: Service not available.\n" + message, Log);
		}
		Run("type TxtEditConfirmPassword other", "tap Layoutrofiledonemark", "type TxtEditConfirmPassword pass1");
		Assert.Contains("toast: Service not available.\nPasswords do not match.", Log);
		// An unchanged count shows that none of the refused saves reached the server.
		Assert.Equal(posts, Server.State().Split("UpdateUserInfoPost").Length);

		// Offline runs the block while the server cannot be reached, so the save fails.
		Offline(() =>
		{
			Run("type TxtEditFirstName Nobody", "tap Layoutrofiledonemark");
			for (int i = 0; i < 100 && !Log.Split('\n').Contains("toast: Service not available."); i++) Run("wait 100");
		});
		Assert.Contains("toast: Service not available.", Log.Split('\n'));
		// After the failed save, the local record still has the first name "Sami".
		Assert.Equal("Sami", ZALDEFEN.Core.SQLClient.getInstance().GetUserDetail(1).FirstName);
	}

	[Fact]
	public void PhoneProfileOfUserInAppsDefaultCountrySaves()
	{
		var (login, id) = Server.Register(new JsonObject { ["_FirstName"] = "Ann", ["_LastName"] = "Lee", ["Mobile"] = "0501234567",
			["CountryRef"] = "198" });   // the country the app's registration sends by default
		OpenPhoneProfile(login, "pw1");
		// The app shows CountryRef 198 as "UAE".
		Assert.Contains("TxtEditNationality TextView \"UAE\"", Screen);
		// Saves without editing anything; the server must still hold 198 afterwards.
		Run("tap Layoutprofileediticon", "tap Layoutrofiledonemark");
		Until("toast: Your profile has been updated");
		Assert.Equal("198", (string)ServerUser(id)["CountryRef"]);
	}

	/// <summary>Fresh process, tablet (Arabic); a new user registered on the server signs in and opens the profile from the side menu's header.</summary>
	int OpenTabletProfile()
	{
		// Each call registers a new user, so tablet tests never share a record; every field
		// checked after a tablet save is filled in.
		var (login, id) = Server.Register(new JsonObject { ["_FirstName"] = "Omar", ["_LastName"] = "Saleh", ["_FirstNameAR"] = "عمر",
			["_LastNameAR"] = "صالح", ["_ValidFrom"] = "2025-01-01", ["_ValidTo"] = "2027-12-31", ["BirthDate"] = "1990-01-01", ["Mobile"] = "0501112222",
			["CountryRef"] = "1", ["JobTitleID"] = "1", ["Gender"] = "M", ["Thumbnail"] = "", ["City"] = "Port Town" });
		LogInTablet(login, "pw1");
		Run("tap txtDissmiss", "tap menu", "tap LayoutSidemenuTop");
		// On the tablet the side-menu header opens ProfileTabActivity.
		Assert.True(Top == "ProfileTabActivity", Log);
		return id;
	}

	[Fact]
	public void TabletProfileEditsPhotoAndSaves()
	{
		var id = OpenTabletProfile();
		var screen = Screen;
		// The tablet runs in Arabic, so the Arabic name and the Arabic job and country labels are
		// shown.
		Assert.Contains("txtfirstNameedit EditText \"عمر\" disabled", screen);
		Assert.Contains("txteditjobprofile TextView \"سائق أجرة\" disabled", screen);
		Assert.Contains("txtnationalityedit TextView \"نورثلاند\" disabled", screen);

		// Tapping gender flips the registered "M"; the server later holds "F".
		Run("tap profileediticon", "type txtfirstNameedit عمرو", "type txtaddressedit 3 Dock Lane", "tap gender");
		Run("tap txtDOBedit", "date 1988-11-02", "dialog 0");
		Assert.Contains("txtDOBedit TextView \"" + new DateTime(1988, 11, 2).ToString("d") + "\"", Screen);
		// profilefirstname opens the job list: row 3 is saved as JobTitleID "4", and country row 3
		// as CountryRef "4".
		Run("tap profilefirstname", "item jobtitlelistview 3", "tap profilecountry", "item countryList 3");
		var photo = Gif("tab.gif");
		// bankaccountadd is the image view that opens the photo chooser.
		Run("tap bankaccountadd", "tap btnchoosephoto", "pick " + photo);
		screen = Screen;
		Assert.Contains("txteditjobprofile TextView \"متدرب\"", screen);
		Assert.Contains("txtnationalityedit TextView \"وستفيل\"", screen);
		Assert.Contains("bankaccountadd ImageView src " + photo, screen);

		// After the refused save, the email is restored from the server's own _Email value.
		Run("type txtLoginemailedit", "tap profiledonemark", "type txtLoginemailedit " + ServerUser(id)["_Email"]);   // the code's own check
		Assert.Contains("toast: Please fill in the mandatory fields.\nPasswords do not match.", Log);
		Run("type txtconfirmpasswordedit pw2", "tap profiledonemark", "type txtconfirmpasswordedit pw1");
		// Two refused saves have now produced two such toasts, giving 3 parts.
		Assert.Equal(3, Log.Split("toast: Please fill in the mandatory fields.\nPasswords do not match.").Length);
		Run("tap profiledonemark");
		// The tablet's success toast has "Success" directly in front of the message.
		Until("toast: SuccessYour profile has been updated");
		var user = ServerUser(id);
		// Only the Arabic name was edited in the Arabic session, so _FirstName stays "Omar".
		Assert.Equal("Omar", (string)user["_FirstName"]);
		Assert.Equal("عمرو", (string)user["_FirstNameAR"]);
		Assert.Equal("3 Dock Lane", (string)user["StreetAddress"]);
		Assert.Equal("F", (string)user["Gender"]);
		Assert.Equal("4", (string)user["JobTitleID"]);
		Assert.Equal("4", (string)user["CountryRef"]);
		Assert.Equal("Port Town", (string)user["City"]);
		var thumb = (string)user["Thumbnail"];
		Assert.Contains("/usersImages/", thumb);
		Assert.Equal(thumb, ZALDEFEN.Core.SQLClient.getInstance().GetUserDetail(id).Thumbnail);
		screen = Screen;
		Assert.Contains("txtfirstNameedit EditText \"عمرو\" disabled", screen);
		Assert.Contains("txtName TextView \"عمرو صالح\"", screen);
		Run("tap profilemenu");
		Assert.Contains("ImgSidePicture ImageView src " + thumb, Screen);
		Run("tap profilemenu");

		Run("tap profileediticon", "tap profiledonemark");   // a later save keeps the uploaded picture
		// Waits for the second tablet success toast before checking the thumbnail.
		for (int i = 0; i < 50 && Log.Split("toast: SuccessYour profile has been updated").Length < 3; i++) Run("wait 100");
		Assert.Equal(thumb, (string)ServerUser(id)["Thumbnail"]);
		Run("tap profileediticon", "type txtfirstNameedit لا أحد", "tap profilecancelmark");
		Assert.Contains("txtfirstNameedit EditText \"عمرو\" disabled", Screen);
	}

	[Fact]
	public void TabletLanguageToggleSwitchesToEnglishAndSaves()
	{
		var id = OpenTabletProfile();
		Run("tap profileediticon", "tap imgtoggleButton");
		// After the toggle, the field shows the English first name.
		Assert.Contains("txtfirstNameedit EditText \"Omar\"", Screen);
		Run("type txtfirstNameedit Omer", "tap profiledonemark");
		Until("toast: SuccessYour profile has been updated");
		var user = ServerUser(id);
		Assert.Equal("Omer", (string)user["_FirstName"]);
		// The Arabic name set at registration is kept when the English one is saved.
		Assert.Equal("عمر", (string)user["_FirstNameAR"]);
		Assert.Equal("1", (string)user["_PreferedLang"]);
	}

	[Fact]
	public void TabletQuotationsListAndQuoteToggleSaved()
	{
		var id = OpenTabletProfile();
		Run("tap profileediticon");
		// A newly registered user starts with the quotation box unchecked.
		Assert.DoesNotContain("quotation CheckBox checked", Screen);
		Run("tap quotation", "tap profiledonemark");
		Until("toast: SuccessYour profile has been updated");
		Assert.True(ZALDEFEN.Core.SQLClient.getInstance().GetUserDetail(id).quoteEnabled);
		Run("tap profileediticon");
		Assert.Contains("quotation CheckBox checked", Screen);
		Run("tap profilecancelmark", "tap LayoutProfileViewquatation");
		Assert.Equal("QuotationActivity", Top);
		// Server.Quote returns a quote field from the server; the Arabic text is expected because
		// the tablet runs in Arabic.
		Assert.Contains("[0] \"" + Server.Quote("QuoteTextAr") + "\"", Screen);
		Run("item quotelist_view 0");
		// The dialog joins the quote text and its author with " - ".
		Assert.Contains("dialogBody TextView \"" + Server.Quote("QuoteTextAr") + " - " + Server.Quote("QuoteAuthorAr") + "\"", Screen);
		Run("tap txtDissmiss", "tap linearLayoutBack");
		Assert.Equal("ProfileTabActivity", Top);
	}
}
