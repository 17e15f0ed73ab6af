// Stand-in for the Facebook SDK for Unity (Facebook.Unity): result interfaces, delegates and constants.
// A result's ResultDictionary is a real Dictionary<string, object> with nested Dictionary<string, object> and
// List<object> (the shape the SDK's MiniJSON parser gives); RawResult is the same data as JSON.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        /// <summary>null when the call succeeded (also when the player cancelled).</summary>
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppInviteResult : IResult { }

    internal sealed class Result : ILoginResult, IGraphResult, IShareResult, IAppInviteResult
    {
        public Result(Dictionary<string, object> data, string error = null)
        {
            ResultDictionary = data;
            Error = error;
            RawResult = JsonSerializer.Serialize(data);
            Cancelled = data.TryGetValue("cancelled", out var c) && c is bool b && b;
        }

        public string Error { get; }
        public IDictionary<string, object> ResultDictionary { get; }
        public string RawResult { get; }
        public bool Cancelled { get; }
    }

    public static class AppEventName
    {
        public const string ActivatedApp = "fb_mobile_activate_app";
        public const string CompletedTutorial = "fb_mobile_tutorial_completion";
        public const string CompletedRegistration = "fb_mobile_complete_registration";
    }

    public static class AppEventParameterName
    {
        public const string ContentID = "fb_content_id";
        public const string Description = "fb_description";
        public const string Success = "fb_success";
    }
}
