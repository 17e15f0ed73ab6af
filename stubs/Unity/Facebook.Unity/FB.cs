// Stand-in for the Facebook SDK for Unity's FB class (Facebook.Unity.FB): init, login, Graph API, feed share,
// app invite and app events, answered in-process at once. Nobody is logged in unless a test's own call
// (FB.TestLogIn), or the start's GAME_FACEBOOK_ACCOUNT through it, put a Facebook account on the device: then the
// login dialog accepts it, and the Graph API answers the game's queries (me?fields=..., friends, scores) from that
// account's data. Without login the login dialog ends cancelled (Error null, IsLoggedIn false), Graph calls fail with
// "not logged in", share and invite dialogs end cancelled. App events are recorded in FB.LoggedAppEvents and sent
// nowhere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>A Facebook account for tests: its id, name, picture, friends and game score.</summary>
        public sealed class TestUser
        {
            public TestUser(string id, string name, int? score = null, string pictureUrl = null)
            {
                Id = id;
                Name = name;
                Score = score;
                PictureUrl = pictureUrl ?? "https://graph.facebook.com/" + id + "/picture?type=square";
            }

            public string Id { get; }
            public string Name { get; }
            public string PictureUrl { get; }
            public int? Score { get; set; }
            public List<TestUser> Friends { get; } = new List<TestUser>();
        }

        public sealed class AppEvent
        {
            public string Name;
            public float? ValueToSum;
            public Dictionary<string, object> Parameters;
        }

        /// <summary>Every ActivateApp/LogAppEvent call, in order (for tests).</summary>
        public static readonly List<AppEvent> LoggedAppEvents = new List<AppEvent>();

        static TestUser account; // the account on the device (set only through TestLogIn)
        static TestUser user;    // the logged-in user
        static int callbackId;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => user != null;

        /// <summary>Test and start hook: puts a Facebook account (with its friends) on the device; the next login accepts it.</summary>
        public static void TestLogIn(TestUser me, params TestUser[] friends)
        {
            me.Friends.AddRange(friends);
            account = me;
        }

        /// <summary>Test hook: back to a fresh SDK (not initialized, no account, no events).</summary>
        public static void TestReset()
        {
            IsInitialized = false;
            account = user = null;
            LoggedAppEvents.Clear();
        }

        /// <summary>Initializes at once (again if called again): IsInitialized is true before the callback runs.</summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => LogAppEvent(AppEventName.ActivatedApp);

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            CheckInit();
            LoggedAppEvents.Add(new AppEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            CheckInit();
            var data = new Dictionary<string, object> { ["callback_id"] = NextCallbackId() };
            if (account == null) data["cancelled"] = true;
            else
            {
                user = account;
                data["user_id"] = user.Id;
                data["access_token"] = "stand-in-token-" + user.Id;
                data["granted_permissions"] = (permissions ?? Enumerable.Empty<string>()).Cast<object>().ToList();
            }
            callback?.Invoke(new Result(data));
        }

        public static void LogOut() => user = null;

        /// <summary>Graph API: me?fields=... (id, name, picture, friends with .limit/.fields), me/friends,
        /// me/scores (GET, POST with "score") and app/scores?limit=N, from the logged-in account's data.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            CheckInit();
            callback?.Invoke(Graph(query, method, formData));
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            CheckInit();
            var data = new Dictionary<string, object> { ["callback_id"] = NextCallbackId() };
            if (user == null) data["cancelled"] = true;
            else data["postId"] = user.Id + "_" + data["callback_id"];
            callback?.Invoke(new Result(data));
        }

        public static class Mobile
        {
            /// <summary>The invite dialog: sent by a logged-in player, otherwise closed (cancelled).</summary>
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                CheckInit();
                var data = new Dictionary<string, object>();
                if (user == null) data["cancelled"] = true;
                else { data["didComplete"] = true; data["callback_id"] = NextCallbackId(); }
                callback?.Invoke(new Result(data));
            }
        }

        static void CheckInit()
        {
            if (!IsInitialized) throw new InvalidOperationException("Facebook object is not yet loaded.  Did you call FB.Init()?");
        }

        static string NextCallbackId() => (++callbackId).ToString();

        static Result Fail(string message, int code) => new Result(new Dictionary<string, object>
        {
            ["error"] = new Dictionary<string, object> { ["message"] = message, ["type"] = "OAuthException", ["code"] = code }
        }, message);

        static Result Graph(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            if (user == null) return Fail("not logged in", 2500);
            string path = query.TrimStart('/'), args = "";
            int q = path.IndexOf('?');
            if (q >= 0) { args = path.Substring(q + 1); path = path.Substring(0, q); }
            var parameters = args.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
            parameters.TryGetValue("limit", out string limitText);
            int limit = int.TryParse(limitText, out int l) ? l : int.MaxValue;

            switch (path.TrimEnd('/'))
            {
                case "me" when method == HttpMethod.GET:
                    return new Result(Fields(user, parameters.TryGetValue("fields", out var f) ? f : "id,name"));
                case "me/friends" when method == HttpMethod.GET:
                    return new Result(Friends(user, "id,name", limit));
                case "me/scores" when method == HttpMethod.POST:
                    if (formData == null || !formData.TryGetValue("score", out var s) || !int.TryParse(s, out int score))
                        return Fail("(#100) Param score must be an integer", 100);
                    user.Score = score;
                    return new Result(new Dictionary<string, object> { ["success"] = true });
                case "me/scores" when method == HttpMethod.GET:
                    return new Result(Scores(new[] { user }, limit));
                case "app/scores" when method == HttpMethod.GET:
                    return new Result(Scores(user.Friends.Prepend(user), limit));
                default:
                    return Fail("(#803) Unknown path or method: " + method + " " + path, 803);
            }
        }

        static Dictionary<string, object> Scores(IEnumerable<TestUser> users, int limit) => new Dictionary<string, object>
        {
            ["data"] = users.Where(u => u.Score.HasValue).OrderByDescending(u => u.Score.Value).Take(limit)
                .Select(u => (object)new Dictionary<string, object>
                {
                    ["score"] = (long)u.Score.Value,
                    ["user"] = new Dictionary<string, object> { ["id"] = u.Id, ["name"] = u.Name }
                }).ToList()
        };

        static Dictionary<string, object> Friends(TestUser u, string fields, int limit) => new Dictionary<string, object>
        {
            ["data"] = u.Friends.Take(limit).Select(f => (object)Fields(f, fields)).ToList(),
            ["summary"] = new Dictionary<string, object> { ["total_count"] = (long)u.Friends.Count }
        };

        // Graph field syntax: a,b.mod(x).mod(y),c{d,e} — each field with its modifiers (fields(...) or {...} = sub-fields).
        static Dictionary<string, object> Fields(TestUser u, string spec)
        {
            var result = new Dictionary<string, object>();
            foreach (var (name, mods) in ParseFields(spec))
            {
                switch (name)
                {
                    case "id": result["id"] = u.Id; break;
                    case "name": result["name"] = u.Name; break;
                    case "picture":
                        result["picture"] = new Dictionary<string, object>
                        {
                            ["data"] = new Dictionary<string, object> { ["url"] = u.PictureUrl, ["is_silhouette"] = false }
                        };
                        break;
                    case "friends":
                        int limit = mods.TryGetValue("limit", out var l) && int.TryParse(l, out int n) ? n : int.MaxValue;
                        result["friends"] = Friends(u, mods.TryGetValue("fields", out var sub) ? sub : "id,name", limit);
                        break;
                }
            }
            if (!result.ContainsKey("id")) result["id"] = u.Id; // the Graph API always returns the node's id
            return result;
        }

        static List<(string, Dictionary<string, string>)> ParseFields(string spec)
        {
            var list = new List<(string, Dictionary<string, string>)>();
            int i = 0;
            while (i < spec.Length)
            {
                int start = i;
                while (i < spec.Length && spec[i] != '.' && spec[i] != '{' && spec[i] != ',') i++;
                string name = spec.Substring(start, i - start).Trim();
                var mods = new Dictionary<string, string>();
                while (i < spec.Length && spec[i] != ',')
                {
                    if (spec[i] == '{') { mods["fields"] = Group(spec, ref i, '{', '}'); continue; }
                    start = ++i; // after '.'
                    while (i < spec.Length && spec[i] != '(' && spec[i] != '.' && spec[i] != ',') i++;
                    string mod = spec.Substring(start, i - start);
                    mods[mod] = i < spec.Length && spec[i] == '(' ? Group(spec, ref i, '(', ')') : "";
                }
                i++; // past ','
                if (name.Length > 0) list.Add((name, mods));
            }
            return list;
        }

        // Text inside the bracket pair starting at spec[i] (nested pairs kept); i ends past the closing bracket.
        static string Group(string spec, ref int i, char open, char close)
        {
            int depth = 0, start = i + 1;
            for (; i < spec.Length; i++)
            {
                if (spec[i] == open) depth++;
                else if (spec[i] == close && --depth == 0) break;
            }
            string inner = spec.Substring(start, Math.Min(i, spec.Length) - start);
            i++;
            return inner;
        }
    }
}
