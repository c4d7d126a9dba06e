// Stand-in for the app's servers: the learning portal's REST service (learning-portal.example/
// smart-training/mobileappservice), the articles service (articles.example: news, app version,
// notification tokens), the video host (videos.example), the photo upload hosts and the course
// content the training plan points at. The app reaches it through http_proxy, so requests come in
// absolute-form; the paths are unique across those hosts, so routing goes by path.
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--data DIR] [--AppVersion X]
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http.Features;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var store = new Store(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data"), builder.Configuration["AppVersion"]);
var app = builder.Build();
const string Rest = "/smart-training/mobileappservice";

app.Use(async (ctx, next) =>
{
    var target = ctx.Features.Get<IHttpRequestFeature>()!.RawTarget;   // as sent: absolute-form through the proxy
    var line = $"{ctx.Request.Method} {(target.StartsWith('/') ? "http://" + ctx.Request.Host + target : target)}";
    try { await next(); }
    catch (Exception e) { ctx.Response.StatusCode = 500; Console.WriteLine($"server: {line}: {e}"); }
    store.Note($"{line} -> {ctx.Response.StatusCode}");
    Console.WriteLine($"server: {line} -> {ctx.Response.StatusCode}");
});

IResult Json((int status, JsonNode body) a) =>
    Results.Text(a.body.ToJsonString(Store.Json), "application/json; charset=utf-8", Encoding.UTF8, a.status);
IResult Locked(Func<(int, JsonNode)> f) { lock (store.Gate) return Json(f()); }
async Task<JsonObject?> Body(HttpRequest r)
{
    try { return JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync()) as JsonObject; } catch { return null; }
}

// ---- learning portal REST service: Name(arg,...) calls, arguments bare or in braces ----
var calls = new Dictionary<string, (int n, Func<string[], (int, JsonNode)> f)>(StringComparer.OrdinalIgnoreCase)
{
    ["ValidateUser"] = (3, a => store.ValidateUser(a[0], a[1])),
    ["RecoverPassword"] = (2, a => store.RecoverPassword(a[0])),
    ["GetUserDetails"] = (1, a => store.UserDetails(a[0])),
    ["GetTrainingPlan"] = (1, a => store.TrainingPlan(a[0])),
    ["GetProgress"] = (2, a => store.GetProgress(a[0], a[1])),
    ["GetCourseDetails"] = (1, a => store.CourseDetails(a[0])),
    ["GetCourseContents"] = (1, a => store.CourseContents(a[0])),
    ["GetVideos"] = (1, a => store.Videos(a[0])),
    ["UpdateScorm"] = (4, a => store.UpdateScorm(a[0], a[1], a[2], a[3], [])),
    ["UpdateScormnew"] = (-5, a => store.UpdateScorm(a[0], a[1], a[2], a[3], a[4..].Where(v => v.Trim() != ""))),
    ["GetUserScoresHistory"] = (2, a => store.ScoresHistory(a[0], a[1])),
    ["getnotes"] = (2, a => store.GetNote(a[0], a[1])),
    ["SetNotes"] = (-4, a => store.SetNote(a[0], a[1], string.Join(",", a[2..^1]))),
    ["SupportMsg"] = (-5, a => store.Support(a[0], a[1], a[2], string.Join(",", a[3..^1]))),
    ["GetEnquiry"] = (0, _ => store.List("enquiries")),
    ["GetCountries"] = (0, _ => store.List("countries")),
    ["GetJobTitles"] = (0, _ => store.List("jobTitles")),
    ["GetTitles"] = (0, _ => store.List("titles")),
    ["GetDepartments"] = (0, _ => store.List("departments")),
    ["GetQutes"] = (0, _ => store.Quote()),
};

// "{a},{b}" splits on "},{" (so text may hold commas); bare "a,b" on commas. n < 0: at least -n.
static string[] Args(string s)
{
    s = s.Trim();
    if (s == "") return [];
    if (s.StartsWith('{') && s.EndsWith('}')) return Regex.Split(s[1..^1], @"\}\s*,\s*\{");
    return s.Split(',');   // ids are trimmed where they are looked up; free text keeps its spaces
}

app.MapMethods(Rest + "/{**call}", ["GET", "POST"], async (HttpContext ctx, string call) =>
{
    var post = ctx.Request.Method == "POST";
    if (call.Equals("UserRegisterationPost", StringComparison.OrdinalIgnoreCase) || call.Equals("UpdateUserInfoPost", StringComparison.OrdinalIgnoreCase))
    {
        if (!post) return Results.StatusCode(405);
        var body = await Body(ctx.Request);
        if (body == null) return Json((400, Store.Fail("The request body must be a JSON object")));
        return Locked(() => call.StartsWith("UserReg", StringComparison.OrdinalIgnoreCase) ? store.Register(body) : store.UpdateUser(body));
    }
    var m = Regex.Match(call, @"^(\w+)\((.*)\)\s*$", RegexOptions.Singleline);
    if (!m.Success || !calls.TryGetValue(m.Groups[1].Value, out var op)) return Json((404, Store.Fail($"Unknown operation '{call}'")));
    if (post) return Results.StatusCode(405);
    var a = Args(m.Groups[2].Value);
    if (op.n >= 0 ? a.Length != op.n : a.Length < -op.n)
        return Json((400, Store.Fail($"{m.Groups[1].Value} takes {Math.Abs(op.n)}{(op.n < 0 ? " or more" : "")} arguments, got {a.Length}")));
    return Locked(() => op.f(a));
});

// ---- photo upload hosts: UploadFile/NAME.jpg stores the posted bytes, data/usersImages serves them ----
app.MapPost(Rest + "/UploadFile/{name}", async (HttpContext ctx, string name) =>
{
    var ms = new MemoryStream();
    await ctx.Request.Body.CopyToAsync(ms);
    if (ms.Length == 0) return Json((400, Store.Fail("Empty upload")));
    lock (store.Gate) store.Upload(name, ms.ToArray());
    return Json((200, new JsonObject { ["Result"] = "success", ["FileName"] = name }));
});
app.MapGet(Rest + "/data/usersImages/{name}", (string name) =>
{
    byte[]? b; lock (store.Gate) b = store.Photo(name);
    return b == null ? Results.NotFound() : Results.Bytes(b, Media.TypeOf(name));
});

// ---- course content named by the training plan: screens, glossary, and the media they name ----
app.MapGet("/content/{course}/{**file}", (string course, string file) =>
{
    if (!store.Courses.TryGetValue(course, out var c)) return Results.NotFound();
    if (file == "screens.json") return Results.Text(c.Screens, "application/json; charset=utf-8");
    if (file == "glossary.json") return Results.Text(c.Glossary, "application/json; charset=utf-8");
    var parts = file.Split('/', StringSplitOptions.RemoveEmptyEntries);   // ImagesPath + "/" + name gives "//"
    if (parts.Length != 2 || parts[0] is not ("audios" or "images" or "videos" or "docs") || !store.Names(c, parts[1])) return Results.NotFound();
    return Media.For(parts[1]) is { } bytes ? Results.Bytes(bytes, Media.TypeOf(parts[1])) : Results.NotFound();
});

// ---- video host: the stream of each course video by file name ----
app.MapGet("/smart-training/Data/MobileCourses/commonvideos/{file}", (string file) =>
    store.IsCommonVideo(file) ? Results.Bytes(Media.For(file)!, "video/mp4") : Results.NotFound());

// ---- articles service ----
app.MapGet("/api/AppSupport/getapplicationversion", () => Locked(() => (200, new JsonObject { ["AppVersion"] = store.AppVersion })));
app.MapGet("/odata/newsarticles", (HttpRequest r) => Locked(() => store.NewsList(r.Query)));
app.MapGet("/odata/newsarticles({id})", (string id, HttpRequest r) =>
    int.TryParse(id, out var n) ? Locked(() => store.NewsItem(n, r.Query)) : Json((400, Store.ODataError($"Bad key '{id}'"))));
app.MapGet("/images/{file}", (string file) =>
    store.IsNewsImage(file) && Media.For(file) is { } b ? Results.Bytes(b, Media.TypeOf(file)) : Results.NotFound());
app.MapGet("/odata/subscribertokens", () => Locked(() => (200, store.Tokens())));
app.MapPost("/odata/subscribertokens", async (HttpRequest r) =>
    await Body(r) is { } body ? Locked(() => store.AddToken(body)) : Json((400, Store.ODataError("The body must be a JSON object"))));

// ---- for tests: what the server holds and received; the app version can be changed ----
app.MapGet("/_state", () => Locked(() => (200, store.State())));
app.MapPut("/_state/appversion", async (HttpRequest r) =>
{
    var v = (await new StreamReader(r.Body).ReadToEndAsync()).Trim().Trim('"');
    return Locked(() => { store.AppVersion = v; return (200, new JsonObject { ["AppVersion"] = v }); });
});

app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine($"server: listening on {string.Join(", ", app.Urls)}"));
app.Run();

// Tiny placeholder media, made by file type: a silent MP3 frame, a 1x1 grey JPEG, an MP4 header,
// a one-page PDF, an empty subtitle file.
static class Media
{
    static readonly Dictionary<string, (string type, byte[] bytes)> kinds = new()
    {
        [".mp3"] = ("audio/mpeg", [.. "ID3"u8, 3, 0, 0, 0, 0, 0, 0, 0xFF, 0xFB, 0x90, 0x64, .. new byte[413]]),
        [".jpg"] = ("image/jpeg", Convert.FromHexString(
            "FFD8FFDB004300" + string.Concat(Enumerable.Repeat("01", 64)) + "FFC0000B080001000101011100" +
            "FFC4001400" + "01" + new string('0', 30) + "00" + "FFC4001410" + "01" + new string('0', 30) + "00" +
            "FFDA0008010100003F00" + "3F" + "FFD9")),
        [".mp4"] = ("video/mp4", [0, 0, 0, 0x18, .. "ftypisom"u8, 0, 0, 2, 0, .. "isommp41"u8]),
        [".pdf"] = ("application/pdf", Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n" +
            "2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 200 200]>>endobj\n" +
            "trailer<</Root 1 0 R>>\n%%EOF\n")),
        [".vtt"] = ("text/vtt", Encoding.ASCII.GetBytes("WEBVTT\n")),
    };
    public static string TypeOf(string name) => kinds.TryGetValue(Path.GetExtension(name).ToLowerInvariant(), out var k) ? k.type : "application/octet-stream";
    public static byte[]? For(string name) => kinds.TryGetValue(Path.GetExtension(name).ToLowerInvariant(), out var k) ? k.bytes : null;
}
