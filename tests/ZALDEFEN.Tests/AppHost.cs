// Starts the server replacement once for the test run and points the app's HttpClient at it; each
// test boots the device on a fresh data folder and drives the app's own activities.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Android.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALDEFEN.Tests;

public sealed class ServerFixture : IDisposable
{
	readonly Process server;
	public string Url { get; }

	public ServerFixture()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		Url = "http://127.0.0.1:" + port;
		var dll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/Server/bin", Config, "net10.0/Server.dll"));
		server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url}") { RedirectStandardOutput = true, RedirectStandardError = true })!;
		server.OutputDataReceived += (s, e) => { };
		server.BeginOutputReadLine();
		server.BeginErrorReadLine();
		Environment.SetEnvironmentVariable("http_proxy", Url);
		Environment.SetEnvironmentVariable("no_proxy", "");
		using var http = new HttpClient(new HttpClientHandler { UseProxy = false });
		for (int i = 0; i < 200; i++)
		{
			try { http.GetAsync(Url + "/_state").Result.EnsureSuccessStatusCode(); return; }
			catch { Thread.Sleep(100); }
		}
		throw new InvalidOperationException("the server replacement did not start");
	}

#if DEBUG
	const string Config = "Debug";
#else
	const string Config = "Release";
#endif

	/// <summary>What the server holds and received, as JSON.</summary>
	public string State()
	{
		using var http = new HttpClient(new HttpClientHandler { UseProxy = false });
		return http.GetStringAsync(Url + "/_state").Result;
	}

	/// <summary>The quote of the day the server answers today: its text in this field.</summary>
	public string Quote(string field)
	{
		using var http = new HttpClient(new HttpClientHandler { UseProxy = false });
		return (string)System.Text.Json.Nodes.JsonNode.Parse(http.GetStringAsync(Url + "/smart-training/mobileappservice/GetQutes()").Result)![field]!;
	}

	/// <summary>Registers a new user at the server, password pw1, with these other fields; its login name and id.</summary>
	public (string Login, int Id) Register(System.Text.Json.Nodes.JsonObject fields)
	{
		var login = "u" + Guid.NewGuid().ToString("N")[..8];
		fields["_LoginName"] = login;
		fields["_Password"] = "pw1";
		fields["_Email"] = login + "@mail.example";
		using var http = new HttpClient(new HttpClientHandler { UseProxy = false });
		var reply = http.PostAsync(Url + "/smart-training/mobileappservice/UserRegisterationPost", new StringContent(fields.ToJsonString())).Result.Content.ReadAsStringAsync().Result;
		return (login, int.Parse((string)System.Text.Json.Nodes.JsonNode.Parse(reply)!["_UserId"]!));
	}

	public void Dispose() { try { server.Kill(true); } catch { } }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<ServerFixture> { }

/// <summary>Base of the app's tests: a device booted on a fresh data folder.</summary>
[Collection("app")]
public abstract class AppTest : IDisposable
{
	protected readonly ServerFixture Server;
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "zaldefen-" + Guid.NewGuid().ToString("N"));

	protected AppTest(ServerFixture server) { Server = server; }

	protected void Start(bool tablet = false) => Commands.Start(Data, tablet);

	/// <summary>Fresh process, phone, English: this user signs in and the home screen opens (its quote left open).</summary>
	protected void LogInPhone(string user = "user1", string password = "pass1")
	{
		Start();
		Run("tap txtEnglish", $"type edittxtusername {user}", $"type edittxtpassword {password}", "tap loginbtn");
		WaitFor(() => Top == "HomePageActivity");
		Assert.True(Top == "HomePageActivity", Log);
	}

	/// <summary>Fresh process, tablet (Arabic): this user signs in and the home screen opens (its quote left open).</summary>
	protected void LogInTablet(string user = "user1", string password = "pass1")
	{
		Start(tablet: true);
		Run($"type EditTxtLoginUsername {user}", $"type EditTxtLoginPasswrd {password}", "tap BtnLoginTab");
		WaitFor(() => Top == "HomeTabActivity");
		Assert.True(Top == "HomeTabActivity", Log);
	}

	/// <summary>Runs these steps with the server out of reach: nothing listens where the proxy points.</summary>
	protected static void Offline(Action steps)
	{
		var proxy = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
		try { steps(); }
		finally { HttpClient.DefaultProxy = proxy; }
	}

	protected static void Run(params string[] lines)
	{
		foreach (var l in lines) Commands.Run(l);
	}

	/// <summary>Lets device time pass until done holds (the server answers on other threads), 30 s at most.</summary>
	protected static void WaitFor(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++) Run("wait 100");
	}

	/// <summary>Waits until the device has shown this line.</summary>
	protected static void Until(string logged)
	{
		WaitFor(() => Log.Contains(logged));
		Assert.Contains(logged, Log);
	}

	protected static string Screen => Commands.Screen();
	protected static string Top => Device.Top?.GetType().Name;
	protected static string Log => string.Join("\n", Device.Log);

	public void Dispose()
	{
		try { Directory.Delete(Data, true); } catch { }
	}
}
