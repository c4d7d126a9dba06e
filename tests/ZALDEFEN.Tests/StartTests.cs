// Start job: the splash copies the bundled database once and opens the sign-in screen
// for the device's size.
using Xunit;

namespace ZALDEFEN.Tests;

public class StartTests : AppTest
{
	public StartTests(ServerFixture server) : base(server) { }

	[Fact]
	public void PhoneStartEndsOnLogInWithItsFields()
	{
		Start();
		Assert.Equal("LogInActivity", Top);
		Assert.Contains("edittxtusername EditText", Screen);
		Assert.Contains("edittxtpassword EditText", Screen);
		Assert.Contains("loginbtn Button", Screen);
	}

	[Fact]
	public void TabletStartEndsOnTabLogIn()
	{
		Start(tablet: true);
		Assert.Equal("TabLogInActivity", Top);
		Assert.Contains("BtnLoginTab Button", Screen);
	}

	[Fact]
	public void SecondStartKeepsTheCopiedDatabase()
	{
		Start();
		// Assert.Single fails unless exactly one matching database file exists after the first
		// start.
		var db = Assert.Single(Directory.GetFiles(Data, "ZALDEFEN_*.sqlite", SearchOption.AllDirectories));
		// Adds a marker table straight to the copied file; a second copy from the bundle would
		// remove it.
		using (var c = new SQLite.SQLiteConnection(db)) c.Execute("CREATE TABLE StartMarker (X INTEGER)");
		Start();
		Assert.Equal("LogInActivity", Top);
		using (var c = new SQLite.SQLiteConnection(db))
			Assert.Equal(1, c.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE name = 'StartMarker'"));
	}
}
