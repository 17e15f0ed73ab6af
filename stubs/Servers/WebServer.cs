// Stand-in for the game's web service (https://games.example/dronewars/..., which the engine
// stand-in's WWW sends to GAME_WEB_URL): plain HTTP on 127.0.0.1 (setting GAME_WEB_PORT, default
// 8080). Every endpoint the client calls (WebCommunication's URLs, the splash's version.php and
// TranslationsManager's translations) answers in the format the client parses, computed from the
// player table. Parameters are read from the query string and from urlencoded or multipart forms.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

namespace Servers;

public sealed class WebServer
{
    const int PowerUpSlots = 16;          // login fields 6..21
    const int MaxRows = 100;              // the ids of a list go out in one 512-byte TCP packet (126 at most)
    const long FreeChestSeconds = 4 * 60 * 60; // the client's own free chest cycle (MenuSceneScript.ChestsMapsAndShop.cs)
    const string DefaultDroneRecord = "1-0-0-0-0"; // drone 0: bought, body 0, base 0 (DroneData.InitDrones)

    readonly HttpListener listener = new();
    readonly PlayerTable table;
    readonly string version, translationsDir, imagesDir, serverHosts, country, adsWeights;
    readonly int[] dailyPrizes;
    readonly string[] weeklyPrizes;
    readonly int startCells;

    public int Port { get; }

    static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) is { Length: > 0 } v ? v : fallback;

    public WebServer(int port)
    {
        Port = port;
        table = new PlayerTable(PlayerTable.SettingPath);
        version = Env("GAME_VERSION", PlayerData.version.ToString(CultureInfo.InvariantCulture));
        translationsDir = Environment.GetEnvironmentVariable("GAME_TRANSLATIONS_DIR");
        imagesDir = Environment.GetEnvironmentVariable("GAME_WEEKLY_IMAGES_DIR");
        serverHosts = Env("GAME_SERVER_HOST", "127.0.0.1");
        country = Env("GAME_COUNTRY", "US").ToUpperInvariant();
        adsWeights = Env("GAME_VIDEO_ADS_WEIGHTS", "1_1");
        dailyPrizes = Env("GAME_DAILY_PRIZES", "2500_1500_1000").Split('_').Select(int.Parse).ToArray();
        weeklyPrizes = Env("GAME_WEEKLY_PRIZES", "10000_5000_2500").Split('_');
        startCells = int.Parse(Env("GAME_START_CELLS", PlayerData.MaxChargedCells.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    }

    public void Start()
    {
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                _ = Task.Run(() => Serve(ctx));
            }
        });
    }

    public void Stop() => listener.Close();

    void Serve(HttpListenerContext ctx)
    {
        int status = 200;
        byte[] body;
        string type = "text/plain; charset=utf-8";
        try
        {
            var args = ReadParameters(ctx.Request);
            string path = ctx.Request.Url!.AbsolutePath.TrimStart('/');
            if (path.StartsWith("dronewars/", StringComparison.Ordinal)) path = path.Substring("dronewars/".Length);
            byte[] file = ServeFile(path, args, ref type);
            if (file != null) body = file;
            else
            {
                string text;
                lock (table) text = Answer(path, args);
                if (text == null) { status = 404; text = "Not Found"; }
                body = Encoding.UTF8.GetBytes(text);
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("web: " + e);
            status = 500;
            body = Encoding.UTF8.GetBytes("Internal Server Error");
        }
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = type;
        ctx.Response.ContentLength64 = body.Length;
        ctx.Response.OutputStream.Write(body, 0, body.Length);
        ctx.Response.Close();
    }

    // ---- files: translations and weekly prize pictures, from folders given in the settings ----

    byte[] ServeFile(string path, NameValueCollection args, ref string type)
    {
        if (path == "language_version.php")
        {
            string file = TranslationFile(args["language"]);
            return file == null ? null : Encoding.UTF8.GetBytes(((int)new DateTimeOffset(File.GetLastWriteTimeUtc(file)).ToUnixTimeSeconds()).ToString(CultureInfo.InvariantCulture));
        }
        var m = Regex.Match(path, @"^translations/([a-z]+)\.txt$");
        if (m.Success)
        {
            string file = TranslationFile(m.Groups[1].Value);
            return file == null ? null : File.ReadAllBytes(file);
        }
        m = Regex.Match(path, @"^weekly_special/(\d+)_(\d+)\.(png|jpg)$");
        if (m.Success && imagesDir != null)
        {
            string file = Path.Combine(imagesDir, $"{m.Groups[1].Value}_{m.Groups[2].Value}.{m.Groups[3].Value}");
            if (!File.Exists(file)) return null;
            type = m.Groups[3].Value == "png" ? "image/png" : "image/jpeg";
            return File.ReadAllBytes(file);
        }
        return null;
    }

    string TranslationFile(string code)
    {
        if (translationsDir == null || code == null || !Regex.IsMatch(code, "^[a-z]+$")) return null;
        string file = Path.Combine(translationsDir, code + ".txt");
        return File.Exists(file) ? file : null;
    }

    // ---- the game's endpoints ----

    string Answer(string path, NameValueCollection a)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        RollPeriods(now);
        PlayerRecord me = table.Find(a["name"]);
        switch (path)
        {
            case "version.php": return version;
            case "server_hosts.php": return serverHosts.Replace(',', '\n');
            case "video_ads_weights.php": return adsWeights;
            case "country.php":
                if (Authorized(me, a)) { me.Country = country; table.Save(); }
                return country;

            case "register.php":
                {
                    string name = a["name"]?.Trim();
                    if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(a["password"]) || me != null) return "-1";
                    var p = table.Add(name, a["password"], now);
                    p.Rank = p.HighestRank = U(a["rank"]);
                    p.Points = U(a["points"]);
                    p.Diamonds = U(a["bolts"]);
                    p.Wins = U(a["wins"]);
                    p.Losses = U(a["losses"]);
                    p.PowerUps = a["powerups"] ?? "";
                    p.DailyRank = p.WeeklyRank = U(a["dailyrank"]);
                    p.MapId = (byte)Math.Min(U(a["map_id"]), 3);
                    p.ChargedCells = startCells;
                    table.Save();
                    return p.Id.ToString(CultureInfo.InvariantCulture);
                }

            case "login.php":
                {
                    if (me == null) return "2";
                    if (!Authorized(me, a)) return "1";
                    var f = new List<object> { me.Rank, me.Points, me.Diamonds, me.Wins, me.Losses, me.Id };
                    f.AddRange(PowerUpLevels(me.PowerUps).Cast<object>());
                    f.AddRange(new object[] { me.DailyRank, TakeDailyPrize(me), DailySecondsLeft(now), ChestSecondsLeft(me, now),
                        me.SuddenWins, me.SuddenLosses, me.HighestRank, me.ChargedCells, me.NextCellRechargeTime, me.MapId,
                        me.WeeklyRank, TakeWeeklyPrize(me), WeeklySecondsLeft(now) });
                    table.Save();
                    return string.Join("_", f.Select(o => Convert.ToString(o, CultureInfo.InvariantCulture)));
                }

            case "send_stats.php":
                {
                    if (me == null) return "2";
                    if (!Authorized(me, a)) return "1";
                    if (uint.TryParse(a["rank"], out uint rank))
                    {
                        long gain = (long)rank - me.Rank;
                        me.DailyRank = (uint)Math.Max(0, me.DailyRank + gain);
                        me.WeeklyRank = (uint)Math.Max(0, me.WeeklyRank + gain);
                        me.Rank = rank;
                        me.HighestRank = Math.Max(me.HighestRank, rank);
                    }
                    me.Points = U(a["points"], me.Points);
                    me.Diamonds = U(a["bolts"], me.Diamonds);
                    me.Wins = U(a["wins"], me.Wins);
                    me.Losses = U(a["losses"], me.Losses);
                    me.SuddenWins = U(a["sudden_wins"], me.SuddenWins);
                    me.SuddenLosses = U(a["sudden_losses"], me.SuddenLosses);
                    me.MapId = (byte)Math.Min(U(a["map_id"], me.MapId), 3);
                    if (a["powerups"] != null) me.PowerUps = a["powerups"];
                    if (int.TryParse(a["cells"], out int cells)) me.ChargedCells = cells;
                    if (long.TryParse(a["cell_recharge_time"], out long recharge)) me.NextCellRechargeTime = recharge;
                    if (!string.IsNullOrEmpty(a["country_code"])) me.Country = a["country_code"].ToUpperInvariant();
                    table.Save();
                    return me.Id.ToString(CultureInfo.InvariantCulture);
                }

            case "save_drone_progress.php":
                {
                    if (me == null) return "2";
                    if (!Authorized(me, a)) return "1";
                    if (a["drones"] != null) me.Drones = a["drones"];
                    if (a["bodies"] != null) me.BoughtBodies = a["bodies"];
                    if (a["bases"] != null) me.BoughtBases = a["bases"];
                    if (int.TryParse(a["selected_drone"], out int selected)) me.SelectedDrone = selected;
                    table.Save();
                    return me.Id.ToString(CultureInfo.InvariantCulture);
                }

            case "drone_progress.php":
                if (me == null) return "2";
                if (!Authorized(me, a)) return "1";
                return me.Drones.Length == 0 ? "" : $"{me.SelectedDrone}_{me.Drones}_{me.BoughtBodies}_{me.BoughtBases}";

            case "check_daily_rank_reward.php":
                {
                    if (me == null) return "-2";
                    string reply = $"{TakeDailyPrize(me)}_{DailySecondsLeft(now)}";
                    table.Save();
                    return reply;
                }

            case "check_weekly_rank_reward.php":
                {
                    if (me == null) return "-2";
                    string reply = $"{TakeWeeklyPrize(me)}_{WeeklySecondsLeft(now)}";
                    table.Save();
                    return reply;
                }

            case "highscores.php":
                return Lines(ByRank(table.Players));
            case "local_highscores.php":
                {
                    string code = a["country_code"] ?? "";
                    return Lines(ByRank(table.Players.Where(p => string.Equals(p.Country, code, StringComparison.OrdinalIgnoreCase))));
                }
            case "search_player.php":
                {
                    string query = a["name"]?.Trim();
                    if (string.IsNullOrEmpty(query)) return "";
                    return Lines(ByRank(table.Players.Where(p => p.Name.Contains(query, StringComparison.OrdinalIgnoreCase))));
                }
            case "daily_ranklist.php":
                return string.Join("\n", table.Players.Where(p => p.DailyRank > 0).OrderByDescending(p => p.DailyRank).ThenBy(p => p.Id)
                    .Take(MaxRows).Select(p => $"{p.Name}\t{p.DailyRank}\t{p.Id}"));
            case "weekly_ranklist.php":
                return string.Join("\n", table.Players.Where(p => p.WeeklyRank > 0).OrderByDescending(p => p.WeeklyRank).ThenBy(p => p.Id)
                    .Take(MaxRows).Select(p => $"{p.Name}\t{p.WeeklyRank}\t{p.Id}"));
            case "daily_ranklist_prizes.php":
                return string.Join("_", dailyPrizes);
            case "weekly_ranklist_prizes.php":
                return string.Join("_", weeklyPrizes);
            case "weekly_reward_type.php":
                return IsSpecialWeek ? "1" : "0";

            case "player_profile.php":
                {
                    PlayerRecord p = table.Find(a["player_name"]);
                    if (p == null) return "2";
                    string[] drones = p.Drones.Length == 0 ? Array.Empty<string>() : p.Drones.Split(',');
                    int selected = p.SelectedDrone >= 0 && p.SelectedDrone < 16 && p.SelectedDrone < drones.Length ? p.SelectedDrone : 0;
                    string record = selected < drones.Length && drones[selected].Split('-').Length >= 3 ? drones[selected] : DefaultDroneRecord;
                    return string.Join("_", p.Id, p.Rank, Math.Max(p.HighestRank, p.Rank), p.Wins, p.Losses, p.SuddenWins, p.SuddenLosses,
                        p.IsAI ? 1 : 0, p.MapId, selected, record);
                }

            case "chest_remaining_time.php":
                return me == null ? "2" : ChestSecondsLeft(me, now).ToString(CultureInfo.InvariantCulture);
            case "update_chest_time.php":
                if (me == null) return "2";
                me.ChestReadyAt = now + FreeChestSeconds;
                table.Save();
                return FreeChestSeconds.ToString(CultureInfo.InvariantCulture);

            case "weekly_special_address.php":
                {
                    PlayerRecord p = table.Find(a["user"]);
                    if (p == null) return "2";
                    p.PrizeAddress = $"place {a["place"]}: {a["name"]}, {a["address"]}, {a["email"]}, {a["phone"]}";
                    table.Save();
                    return p.Id.ToString(CultureInfo.InvariantCulture);
                }

            case "facebook_friends.php":
                {
                    // Keeps the player's Facebook id; answers the friends who have an account.
                    if (me == null) return "2";
                    if (!string.IsNullOrEmpty(a["fb_id"])) { me.FacebookId = a["fb_id"]; table.Save(); }
                    var friends = new HashSet<string>((a["friends"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries));
                    return string.Join("\n", table.Players.Where(p => p.FacebookId != null && friends.Contains(p.FacebookId))
                        .Select(p => $"{p.FacebookId}\t{p.Name}\t{p.Rank}\t{p.Id}"));
                }
        }
        return null;
    }

    static bool Authorized(PlayerRecord p, NameValueCollection a) =>
        p != null && string.Equals(p.Password, a["password"], StringComparison.OrdinalIgnoreCase);

    static uint U(string s, uint fallback = 0) => uint.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out uint v) ? v : fallback;

    /// <summary>The 16 power-up levels of the login reply from the stored PowerUpsString: separated values, or one digit each.</summary>
    static IEnumerable<int> PowerUpLevels(string s)
    {
        string[] parts = s.IndexOfAny(new[] { '_', ',', '-', ' ' }) >= 0
            ? s.Split(new[] { '_', ',', '-', ' ' }, StringSplitOptions.RemoveEmptyEntries)
            : s.Select(c => c.ToString()).ToArray();
        return Enumerable.Range(0, PowerUpSlots).Select(i => i < parts.Length && int.TryParse(parts[i], out int v) && v >= 0 ? v : 0);
    }

    static IEnumerable<PlayerRecord> ByRank(IEnumerable<PlayerRecord> players) =>
        players.OrderByDescending(p => p.Rank).ThenByDescending(p => p.Wins).ThenBy(p => p.Id).Take(MaxRows);

    static string Lines(IEnumerable<PlayerRecord> players) =>
        string.Join("\n", players.Select(p => $"{p.Name}\t{p.Wins}\t{p.Losses}\t{p.Rank}\t{p.Id}"));

    bool IsSpecialWeek => !int.TryParse(weeklyPrizes[0], out _);

    // ---- leaderboard periods: a day (UTC) and a week starting Monday 00:00 UTC ----

    static long Day(long now) => now / 86400;
    static long Week(long now) => (Day(now) + 3) / 7; // 1970-01-01 was a Thursday
    static long DailySecondsLeft(long now) => (Day(now) + 1) * 86400 - now;
    static long WeeklySecondsLeft(long now) => ((Week(now) + 1) * 7 - 3) * 86400 - now;
    static long ChestSecondsLeft(PlayerRecord p, long now) => Math.Max(0, p.ChestReadyAt - now);

    static int TakeDailyPrize(PlayerRecord p) { int v = p.PendingDailyPrize; p.PendingDailyPrize = 0; return v; }
    static int TakeWeeklyPrize(PlayerRecord p) { int v = p.PendingWeeklyPrize; p.PendingWeeklyPrize = 0; return v; }

    /// <summary>When a day or week is over, its best three get their prize (paid at their next login or
    /// reward check) and the scores start again from 0.</summary>
    void RollPeriods(long now)
    {
        var s = table.Store;
        bool changed = false;
        if (s.DailyPeriod != Day(now))
        {
            if (s.DailyPeriod >= 0)
            {
                var best = table.Players.Where(p => p.DailyRank > 0).OrderByDescending(p => p.DailyRank).ThenBy(p => p.Id).Take(3).ToList();
                for (int i = 0; i < best.Count; i++) best[i].PendingDailyPrize = dailyPrizes[i];
                table.Players.ForEach(p => p.DailyRank = 0);
            }
            s.DailyPeriod = Day(now);
            changed = true;
        }
        if (s.WeeklyPeriod != Week(now))
        {
            if (s.WeeklyPeriod >= 0)
            {
                var best = table.Players.Where(p => p.WeeklyRank > 0).OrderByDescending(p => p.WeeklyRank).ThenBy(p => p.Id).Take(3).ToList();
                // A special week's prize goes out as -(place): the client shows the special prize window for it.
                for (int i = 0; i < best.Count; i++) best[i].PendingWeeklyPrize = IsSpecialWeek ? -(i + 1) : int.Parse(weeklyPrizes[i]);
                table.Players.ForEach(p => p.WeeklyRank = 0);
            }
            s.WeeklyPeriod = Week(now);
            changed = true;
        }
        if (changed) table.Save();
    }

    // ---- request parameters: query string, urlencoded form, multipart form ----

    static NameValueCollection ReadParameters(HttpListenerRequest request)
    {
        var result = HttpUtility.ParseQueryString(request.Url!.Query);
        if (!request.HasEntityBody) return result;
        string body;
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
        string contentType = request.ContentType ?? "";
        var boundary = Regex.Match(contentType, @"boundary=""?([^"";]+)""?");
        if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && boundary.Success)
        {
            foreach (string part in body.Split("--" + boundary.Groups[1].Value))
            {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0) continue;
                var name = Regex.Match(part.Substring(0, split), @"name=""([^""]*)""");
                if (!name.Success) continue;
                string value = part.Substring(split + 4);
                result[name.Groups[1].Value] = value.EndsWith("\r\n", StringComparison.Ordinal) ? value[..^2] : value;
            }
        }
        else
        {
            var form = HttpUtility.ParseQueryString(body);
            foreach (string key in form.AllKeys.Where(k => k != null)) result[key] = form[key];
        }
        return result;
    }
}
