// Stand-in for the game's Mixpanel analytics wrapper (a global static class Mixpanel, community-style API plus
// profile helpers). Nothing is sent: every event and profile call is recorded in Mixpanel.Calls (for tests),
// whether or not the game set Token/Active first (the game calls it either way). Event properties are the
// super properties overlaid with the event's own; each call is also written to the log.
using System.Collections.Generic;
using UnityEngine;

public static class Mixpanel
{
    public sealed class Call
    {
        /// <summary>"event", "profile" (set the profile's name), "profile_add", "profile_set", "purchase" or "push_init".</summary>
        public string Kind;
        public string Name;
        public Dictionary<string, object> Properties;
    }

    public static readonly List<Call> Calls = new List<Call>();

    public static string Token { get; set; }
    public static bool EnableLogging { get; set; }
    public static bool Active { get; set; }
    public static IDictionary<string, object> SuperProperties { get; } = new Dictionary<string, object>();

    public static void SendEvent(string eventName) => SendEvent(eventName, null);

    public static void SendEvent(string eventName, IDictionary<string, object> properties)
    {
        var all = new Dictionary<string, object>(SuperProperties);
        if (properties != null)
            foreach (var p in properties) all[p.Key] = p.Value;
        Record("event", eventName, all);
    }

    public static void SetProfile(string name) => Record("profile", name, new Dictionary<string, object> { ["$name"] = name });

    public static void SetProfileADD(string key, int delta) => Record("profile_add", key, new Dictionary<string, object> { [key] = delta });

    public static void SetProfileCustomParam(string key, object value) => Record("profile_set", key, new Dictionary<string, object> { [key] = value });

    public static void SetProfilePurchase(float amount, string productId) =>
        Record("purchase", productId, new Dictionary<string, object> { ["$amount"] = amount, ["product"] = productId });

    public static void InitPushNotifications() => Record("push_init", null, new Dictionary<string, object>());

    static void Record(string kind, string name, Dictionary<string, object> properties)
    {
        Calls.Add(new Call { Kind = kind, Name = name, Properties = properties });
        Debug.Log("Mixpanel " + kind + " " + name + " (recorded, not sent)");
    }
}
