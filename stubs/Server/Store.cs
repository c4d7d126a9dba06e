// Stand-in for the app's servers (see Program.cs): the state they keep, held in memory and seeded
// from data/, and the work each call does on it. Answers use the field names the app parses.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

sealed record Score(int UserId, int CourseId, int Value, DateTime At);

sealed class Track { public SortedSet<int> Visited = new(); public int Last; }

sealed class Course
{
    public string Id = "", Screens = "", Glossary = "";
    public JsonObject Info = new(), Programme = new();
    public HashSet<int> Tracked = new(), ScoreScreens = new();           // 1-based screen indices
    public HashSet<string> Media = new(StringComparer.OrdinalIgnoreCase); // file names the data names
    public JsonArray Videos => Info["Videos"] as JsonArray ?? new JsonArray();
}

sealed class Store
{
    public const string Portal = "http://learning-portal.example";
    public const string VideoHost = "http://videos.example/smart-training/Data/MobileCourses/commonvideos/";
    public static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly string[] Questions = { "true-false", "fillintheblanks", "mmcq-scenario", "mcq-scenario" };
    static readonly string[] Slides = { "content table", "tableofcontents", "pre assessment", "post assessment", "lo list",
        "audionarator", "video", "expertsintro", "flash card", "loexpert_v2", "textwithmedia", "full animation", "comparision", "conversation" };

    public readonly object Gate = new();
    public string AppVersion;
    public readonly List<JsonObject> Users, News, Programmes;
    public readonly JsonObject Lists;
    public readonly Dictionary<string, Course> Courses = new();
    readonly Dictionary<(int, int), Track> progress = new();
    readonly List<Score> scores = new();
    readonly Dictionary<(int, int), string> notes = new();
    readonly List<JsonObject> support = new(), tokens = new(), mails = new();
    readonly Dictionary<string, byte[]> uploads = new(StringComparer.OrdinalIgnoreCase);
    readonly LinkedList<string> received = new();

    static JsonNode Read(string dir, string file) => JsonNode.Parse(File.ReadAllText(Path.Combine(dir, file)))!;
    static List<JsonObject> Objects(JsonNode? n) => n?.AsArray().Select(x => x!.AsObject()).ToList() ?? new();
    static string S(JsonNode? n) => n is JsonValue v ? v.ToString() : "";
    static JsonObject Ok(string msg) => new() { ["Result"] = "success", ["successMsg"] = msg };
    public static JsonObject Fail(string msg) => new() { ["Result"] = "failure", ["errorMsg"] = msg };

    public Store(string dir, string? appVersion)
    {
        Users = Objects(Read(dir, "users.json"));
        Lists = Read(dir, "lists.json").AsObject();
        News = Objects(Read(dir, "news.json"));
        AppVersion = appVersion ?? S(Read(dir, "settings.json")["AppVersion"]);
        Programmes = Objects(Read(dir, "programmes.json"));
        foreach (var p in Programmes)
            foreach (var info in Objects(p["Courses"]))
            {
                var c = new Course { Id = S(info["courseid"]), Info = info, Programme = p };
                var folder = Path.Combine(dir, "courses", c.Id);
                c.Screens = File.ReadAllText(Path.Combine(folder, "screens.json"));
                c.Glossary = File.ReadAllText(Path.Combine(folder, "glossary.json"));
                Analyse(c);
                Courses[c.Id] = c;
            }
        var seed = Read(dir, "state.json");
        foreach (var t in Objects(seed["progress"]))
        {
            var track = TrackOf((int)t["UserId"]!, (int)t["CourseId"]!);
            foreach (var v in t["Visited"]!.AsArray()) track.Visited.Add((int)v!);
            track.Last = track.Visited.LastOrDefault();
        }
        foreach (var s in Objects(seed["scores"]))
            scores.Add(new((int)s["UserId"]!, (int)s["CourseId"]!, (int)s["Score"]!, DateTime.Parse(S(s["Date"]))));
        foreach (var n in Objects(seed["notes"])) notes[((int)n["UserId"]!, (int)n["CourseId"]!)] = S(n["Note"]);
    }

    // Which screens count for progress (the app's main slides and the splash), which report a score,
    // and which file names the course's data mentions (only those are served as media).
    static void Analyse(Course c)
    {
        var screens = JsonNode.Parse(c.Screens)!["screens"]!["screen"]!.AsArray();
        bool block = false;
        for (int i = 0; i < screens.Count; i++)
        {
            var name = S(screens[i]!["@name"]).Trim().ToLowerInvariant();
            if (name is "pre assessment" or "post assessment") block = true;
            if (name == "score") { block = false; c.ScoreScreens.Add(i + 1); }
            else if (name == "splash" || Slides.Contains(name)) c.Tracked.Add(i + 1);
            else if (Questions.Contains(name) && (!block || screens[i]!.ToJsonString().ToLowerInvariant().Contains("selfevaluation")))
                c.Tracked.Add(i + 1);
        }
        void Walk(JsonNode? n)
        {
            if (n is JsonObject o) foreach (var kv in o) Walk(kv.Value);
            else if (n is JsonArray a) foreach (var x in a) Walk(x);
            else if (n is JsonValue v && v.ToString() is { Length: < 200 } s) { c.Media.Add(s); c.Media.Add(s.Split('/')[^1]); }
        }
        Walk(JsonNode.Parse(c.Screens)); Walk(c.Info);
    }

    public void Note(string line) { lock (Gate) { received.AddLast(line); if (received.Count > 200) received.RemoveFirst(); } }

    JsonObject? User(string id) => Users.FirstOrDefault(u => S(u["_UserId"]) == id.Trim());
    JsonObject? UserByLogin(string login) => Users.FirstOrDefault(u =>
        string.Equals(S(u["_LoginName"]), login.Trim(), StringComparison.OrdinalIgnoreCase));
    Track TrackOf(int user, int course) =>
        progress.TryGetValue((user, course), out var t) ? t : progress[(user, course)] = new Track();
    bool Enrolled(JsonObject p, int user) => p["Users"]!.AsArray().Any(u => (int)u! == user);
    IEnumerable<Course> CoursesOf(int user) => Courses.Values.Where(c => Enrolled(c.Programme, user));

    int Progress(int user, Course c) => c.Tracked.Count == 0 || !progress.TryGetValue((user, int.Parse(c.Id)), out var t) ? 0 :
        (int)Math.Round(100.0 * t.Visited.Count(c.Tracked.Contains) / c.Tracked.Count);

    // The user's fields as strings; the login answer carries the password too (the app keeps it
    // for its profile form), other answers don't.
    static JsonObject Public(JsonObject user, bool withPassword = false)
    {
        var o = user.DeepClone().AsObject();
        foreach (var k in o.Select(kv => kv.Key).Where(k => k is "_Enabled" or "_Deleted" || k == "_Password" && !withPassword).ToList()) o.Remove(k);
        foreach (var k in o.Select(kv => kv.Key).ToList()) if (o[k] is JsonValue v) o[k] = v.ToString();
        return o;
    }

    // ---- users ----
    public (int, JsonNode) ValidateUser(string login, string password)
    {
        var u = UserByLogin(login);
        if (u == null || S(u["_Password"]) != password) return (200, Fail("Invalid user name or password"));
        var now = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
        u["_LastLogin"] = now; u["_LastAccess"] = now;
        var o = Public(u, withPassword: true);
        o["Result"] = "success";
        o["token"] = Guid.NewGuid().ToString("N");
        return (200, o);
    }

    public (int, JsonNode) Register(JsonObject body)
    {
        string login = S(body["_LoginName"]), mail = S(body["_Email"]), pw = S(body["_Password"]);
        if (login.Trim() == "" || mail.Trim() == "" || pw == "" || S(body["_FirstName"]).Trim() == "")
            return (200, Fail("Name, e-mail and password are required"));
        if (UserByLogin(login) != null || Users.Any(u => string.Equals(S(u["_Email"]), mail, StringComparison.OrdinalIgnoreCase)))
            return (200, Fail("This e-mail address is already registered"));
        var id = Users.Max(u => (int)u["_UserId"]!) + 1;
        var user = new JsonObject { ["_UserId"] = id };
        foreach (var kv in body) if (kv.Key is not ("Result" or "_UserId")) user[kv.Key] = kv.Value?.DeepClone();
        Users.Add(user);
        foreach (var p in Programmes.Where(p => (bool?)p["Default"] == true)) p["Users"]!.AsArray().Add(id);
        var ok = Ok("Your account has been created");
        ok["_UserId"] = id.ToString();
        return (200, ok);
    }

    public (int, JsonNode) UpdateUser(JsonObject body)
    {
        var u = User(S(body["_UserId"]));
        if (u == null) return (200, Fail("User not found"));
        var login = S(body["_LoginName"]);
        if (login != "" && UserByLogin(login) is { } other && other != u) return (200, Fail("This login name is taken"));
        foreach (var kv in body)
            if (kv.Key is not ("Result" or "_UserId") && !(kv.Key is "_Password" or "_LoginName" && S(kv.Value) == ""))
                u[kv.Key] = kv.Value?.DeepClone();
        return (200, Ok("Your profile has been updated"));
    }

    public (int, JsonNode) RecoverPassword(string email)
    {
        var u = Users.FirstOrDefault(u => string.Equals(S(u["_Email"]), email.Trim(), StringComparison.OrdinalIgnoreCase));
        if (u == null) return (200, Fail("No account uses this e-mail address"));
        mails.Add(new JsonObject { ["To"] = S(u["_Email"]), ["UserId"] = S(u["_UserId"]), ["At"] = DateTime.UtcNow.ToString("o") });
        return (200, Ok(" to " + S(u["_Email"])));
    }

    public (int, JsonNode) UserDetails(string id) =>
        User(id) is { } u ? (200, Public(u).Also(o => o["Result"] = "success")) : (404, Fail("User not found"));

    // ---- courses and progress ----
    JsonObject PlanItem(Course c, int user)
    {
        var p = c.Programme;
        var o = new JsonObject();
        foreach (var k in new[] { "ProgramRef", "ProgramName", "ProgramName_En", "ProgramLanguage", "ValidFrom", "ValidTo" }) o[k] = S(p[k]);
        foreach (var kv in c.Info) if (kv.Value is JsonValue v && kv.Key != "Thumbnail") o[kv.Key] = v.ToString();
        var root = $"{Portal}/content/{c.Id}/";
        o["UserId"] = user.ToString();
        o["ThumbnailPath"] = root + "images/" + S(c.Info["Thumbnail"]);
        foreach (var kv in c.Info["Docs"]!.AsObject()) o[kv.Key] = root + "docs/" + S(kv.Value);
        o["JsonPath"] = root + "screens.json";
        o["Glossary"] = root + "glossary.json";
        o["AudiosPath"] = root + "audios/";
        o["ImagesPath"] = root + "images/";
        o["VideoPath"] = root + "videos/";
        o["Progress"] = Progress(user, c).ToString();
        return o;
    }

    public (int, JsonNode) TrainingPlan(string user) => User(user) is { } u
        ? (200, new JsonArray(CoursesOf((int)u["_UserId"]!).Select(c => (JsonNode)PlanItem(c, (int)u["_UserId"]!)).ToArray()))
        : (404, new JsonArray());

    (JsonObject? err, Course? c, int u) Check(string user, string course)
    {
        var u = User(user);
        if (u == null) return (Fail("User not found"), null, 0);
        if (!Courses.TryGetValue(course.Trim(), out var c) || !Enrolled(c.Programme, (int)u["_UserId"]!))
            return (Fail("The user is not enrolled in this course"), null, 0);
        return (null, c, (int)u["_UserId"]!);
    }

    // UpdateScorm / UpdateScormnew: slides are the 1-based screen positions the app reports; a report
    // from a score screen (or with a score) goes into the score history.
    public (int, JsonNode) UpdateScorm(string user, string course, string score, string slide, IEnumerable<string> visited)
    {
        var (err, c, u) = Check(user, course);
        if (err != null) return (200, err);
        if (!int.TryParse(score, out var sc) || !int.TryParse(slide, out var sl)) return (400, Fail("Score and slide must be numbers"));
        var t = TrackOf(u, int.Parse(c!.Id));
        if (c.ScoreScreens.Contains(sl) || sc > 0) scores.Add(new(u, int.Parse(c.Id), sc, DateTime.UtcNow));
        foreach (var v in visited.Append(slide)) if (int.TryParse(v, out var n) && c.Tracked.Contains(n)) t.Visited.Add(n);
        t.Last = sl;
        return (200, new JsonObject { ["Result"] = "success", ["ProgressValue"] = Progress(u, c).ToString() });
    }

    public (int, JsonNode) GetProgress(string user, string course)
    {
        var (err, c, u) = Check(user, course);
        if (err != null) return (200, err);
        var t = TrackOf(u, int.Parse(c!.Id));
        return (200, new JsonObject { ["Result"] = "success", ["ProgressValue"] = Progress(u, c).ToString(),
            ["CurrentSlide"] = t.Last.ToString(), ["VisitedSlides"] = string.Join(",", t.Visited) });
    }

    public (int, JsonNode) ScoresHistory(string user, string course)
    {
        var (err, c, u) = Check(user, course);
        if (err != null) return (200, new JsonArray());
        return (200, new JsonArray(scores.Where(s => s.UserId == u && s.CourseId == int.Parse(c!.Id)).OrderByDescending(s => s.At)
            .Select(s => (JsonNode)new JsonObject { ["ScorValue"] = s.Value.ToString(), ["ScoreDate"] = s.At.ToString("yyyy-MM-dd") }).ToArray()));
    }

    public (int, JsonNode) CourseDetails(string course) => Courses.TryGetValue(course.Trim(), out var c)
        ? (200, PlanItem(c, 0).Also(o => { o.Remove("UserId"); o.Remove("Progress"); }))
        : (404, Fail("Course not found"));

    public (int, JsonNode) CourseContents(string course)
    {
        if (!Courses.TryGetValue(course.Trim(), out var c)) return (404, Fail("Course not found"));
        var screens = JsonNode.Parse(c.Screens)!["screens"]!["screen"]!.AsArray();
        return (200, new JsonArray(screens.Select((s, i) => (JsonNode)new JsonObject
            { ["ScreenIndex"] = (i + 1).ToString(), ["Name"] = S(s!["@name"]), ["TemplateID"] = S(s["@TemplateID"]) }).ToArray()));
    }

    public (int, JsonNode) Videos(string course)
    {
        if (!Courses.TryGetValue(course.Trim(), out var c) || c.Videos.Count == 0)
            return (200, new JsonArray(new JsonObject { ["Result"] = "failure", ["errorMsg"] = "No videos for this course" }));
        return (200, new JsonArray(c.Videos.Select(v => (JsonNode)new JsonObject
        {
            ["Result"] = "success", ["ID"] = S(v!["ID"]), ["CourseId"] = c.Id, ["vidname"] = S(v["vidname"]),
            ["VideoName"] = S(v["Title"]), ["Duration"] = S(v["Duration"]),
            ["thumbpath"] = $"{Portal}/content/{c.Id}/images/{S(v["vidname"])}.jpg",
            ["StreamPath"] = VideoHost + S(v["vidname"]) + ".mp4",
        }).ToArray()));
    }

    public bool IsNewsImage(string file) => News.Any(n => S(n["ThumbnailUrl"]).EndsWith("/" + file));

    public bool IsCommonVideo(string file) => Courses.Values.Any(c => c.Videos.Any(v => S(v!["vidname"]) + ".mp4" == file));

    public bool Names(Course c, string file) => c.Media.Contains(file) || c.Media.Contains(Path.GetFileNameWithoutExtension(file))
        || c.Videos.Any(v => S(v!["vidname"]) == Path.GetFileNameWithoutExtension(file));

    // ---- notes, support, lists ----
    public (int, JsonNode) GetNote(string course, string user)
    {
        var (err, c, u) = Check(user, course);
        if (err != null) return (200, err);
        var n = notes.GetValueOrDefault((u, int.Parse(c!.Id)), "");
        return (200, new JsonObject { ["Result"] = "success", ["Note"] = n == "" ? " " : n });
    }

    public (int, JsonNode) SetNote(string course, string user, string note)
    {
        var (err, c, u) = Check(user, course);
        if (err != null) return (200, err);
        notes[(u, int.Parse(c!.Id))] = note.Trim();
        return (200, Ok("Note saved"));
    }

    public (int, JsonNode) Support(string user, string subject, string type, string message)
    {
        if (User(user) == null) return (200, Fail("User not found"));
        if (message.Trim() == "") return (200, Fail("The message is empty"));
        var id = support.Count + 1;
        support.Add(new JsonObject { ["Id"] = id, ["UserId"] = user.Trim(), ["Subject"] = subject, ["EnquiryType"] = type,
            ["Message"] = message, ["At"] = DateTime.UtcNow.ToString("o") });
        return (200, Ok("Your message has been sent").Also(o => o["TicketId"] = id.ToString()));
    }

    public (int, JsonNode) List(string name) => (200, Lists[name]!.DeepClone());

    public (int, JsonNode) Quote()
    {
        var q = Lists["quotes"]!.AsArray();
        return (200, q[DateTime.UtcNow.DayOfYear % q.Count]!.DeepClone());
    }

    // ---- articles service ----
    public (int, JsonNode) NewsList(IQueryCollection q)
    {
        IEnumerable<JsonObject> items = News;
        var order = q["$orderby"].ToString().Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (order.Length > 0)
        {
            Func<JsonObject, string> key = o => o[order[0]] is JsonValue v ? (v.TryGetValue<int>(out var i) ? i.ToString("D10") : v.ToString()) : "";
            items = order.Length > 1 && order[1].Equals("desc", StringComparison.OrdinalIgnoreCase)
                ? items.OrderByDescending(key, StringComparer.Ordinal) : items.OrderBy(key, StringComparer.Ordinal);
        }
        if (int.TryParse(q["$skip"], out var skip)) items = items.Skip(skip);
        if (q.ContainsKey("$top")) { if (!int.TryParse(q["$top"], out var top) || top < 0) return (400, ODataError("Invalid $top")); items = items.Take(top); }
        return (200, new JsonObject { ["@odata.context"] = "http://articles.example/odata/$metadata#newsarticles",
            ["value"] = new JsonArray(items.Select(i => (JsonNode)Select(i, q["$select"])).ToArray()) });
    }

    public (int, JsonNode) NewsItem(int id, IQueryCollection q) => News.FirstOrDefault(n => (int)n["NewsArticleId"]! == id) is { } n
        ? (200, Select(n, q["$select"]).Also(o => o.Insert(0, "@odata.context", "http://articles.example/odata/$metadata#newsarticles/$entity")))
        : (404, ODataError($"No news article with key {id}"));

    static JsonObject Select(JsonObject item, string? select)
    {
        var fields = (select ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var o = new JsonObject();
        foreach (var kv in item) if (fields.Length == 0 || fields.Contains(kv.Key)) o[kv.Key] = kv.Value?.DeepClone();
        return o;
    }

    public static JsonObject ODataError(string msg) => new() { ["error"] = new JsonObject { ["code"] = "", ["message"] = msg } };

    public (int, JsonNode) AddToken(JsonObject body)
    {
        if (S(body["Token"]).Trim() == "") return (400, ODataError("Token is required"));
        var o = body.DeepClone().AsObject();
        o["SubscriberTokenId"] = tokens.Count + 1;
        tokens.RemoveAll(t => S(t["Token"]) == S(body["Token"]));
        tokens.Add(o);
        return (201, o.DeepClone());
    }

    public JsonNode Tokens() => new JsonObject { ["@odata.context"] = "http://articles.example/odata/$metadata#subscribertokens",
        ["value"] = new JsonArray(tokens.Select(t => t.DeepClone()).ToArray()) };

    // ---- photos ----
    public void Upload(string name, byte[] bytes) => uploads[name] = bytes;
    public byte[]? Photo(string name) => uploads.GetValueOrDefault(name);

    // ---- what the server holds, for tests ----
    public JsonNode State() => new JsonObject
    {
        ["appVersion"] = AppVersion,
        ["users"] = new JsonArray(Users.Select(u => u.DeepClone()).ToArray()),
        ["enrolments"] = new JsonObject(Programmes.Select(p => KeyValuePair.Create(S(p["ProgramRef"]), p["Users"]!.DeepClone()))!),
        ["progress"] = new JsonArray(progress.Select(kv => (JsonNode)new JsonObject { ["UserId"] = kv.Key.Item1, ["CourseId"] = kv.Key.Item2,
            ["Visited"] = new JsonArray(kv.Value.Visited.Select(v => (JsonNode)v).ToArray()), ["Last"] = kv.Value.Last,
            ["Progress"] = Courses.TryGetValue(kv.Key.Item2.ToString(), out var c) ? Progress(kv.Key.Item1, c) : 0 }).ToArray()),
        ["scores"] = new JsonArray(scores.Select(s => (JsonNode)new JsonObject { ["UserId"] = s.UserId, ["CourseId"] = s.CourseId,
            ["Score"] = s.Value, ["At"] = s.At.ToString("o") }).ToArray()),
        ["notes"] = new JsonArray(notes.Select(kv => (JsonNode)new JsonObject { ["UserId"] = kv.Key.Item1, ["CourseId"] = kv.Key.Item2, ["Note"] = kv.Value }).ToArray()),
        ["support"] = new JsonArray(support.Select(s => s.DeepClone()).ToArray()),
        ["passwordMails"] = new JsonArray(mails.Select(s => s.DeepClone()).ToArray()),
        ["tokens"] = new JsonArray(tokens.Select(s => s.DeepClone()).ToArray()),
        ["uploads"] = new JsonObject(uploads.Select(kv => KeyValuePair.Create(kv.Key, (JsonNode?)kv.Value.Length))),
        ["received"] = new JsonArray(received.Select(r => (JsonNode)r).ToArray()),
    };
}

static class Ext
{
    public static T Also<T>(this T x, Action<T> f) { f(x); return x; }
}
