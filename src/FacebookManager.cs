/*
 * Wraps the Facebook Unity SDK for login, profile and friends lookups, score posting and reading,
 * feed sharing, app invites and analytics events. A scene object registers itself as the static
 * fbManager, and the static entry points forward to its private Call* methods. Each Call* method
 * stores its callback and arguments in fields, then either starts FB.Init, triggers a login whose
 * continuation re-enters the same method, or sends the Graph API request. OnInitComplete resumes
 * whichever request is pending, and the read callbacks fill the static profile, friends and
 * leaderboard data before invoking the stored callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using System.Linq;
using System;

public class FacebookManager : MonoBehaviour {

	/// <summary>
	/// Filled by ReadMyInfo with id, name and picture URL; ReadScores later sets its position and
	/// adds it to the leaderboard.
	/// </summary>
	public static FacebookProfileInfo myFacebookProfile;
	/// <summary>
	/// Keyed by friend fbId, so lookups by the user id returned in score entries are direct and
	/// values come out ordered by that key.
	/// </summary>
	public static SortedList<string,FacebookProfileInfo> myFacebookFriends;
	/// <summary>
	/// Rebuilt by each ReadScores call from the friends and the player, sorted by score with
	/// 1-based ranks.
	/// </summary>
	public static List<FacebookProfileInfo> facebookLeaderBoard;

	/// <summary>
	/// Single instance set in Awake; every static entry point only logs a message when it is null.
	/// </summary>
	public static FacebookManager fbManager;

	//fb, score callback
	private Action succesLoginCallback;
	/// <summary>
	/// Each pending-request callback stays non-null while its request waits for init or login,
	/// which is what OnInitComplete uses to pick the request to resume.
	/// </summary>
	private Action successMyProfileInfoCallback;
	private Action successGetFriendsCallback;
	private Action sucessSaveMyScoreCallback;
	/// <summary>
	/// Kept in a field so the score survives the detour through FB.Init or login before SaveScore
	/// sends it.
	/// </summary>
	private int scoreToPost;

	//fb,  score board returning callback
	private Action successGetScoreBoardCallback;
	/// <summary>
	/// Receives the parsed callback_id from the invite result; set by AppInvite before the invite
	/// dialog starts.
	/// </summary>
	private Action<int> onInviteCallback;

	/// <summary>
	/// Needs a FacebookManager instance in the scene; without it no login is attempted and
	/// onSuccessLoginCallback is never called.
	/// </summary>
	public static void Login(Action onSuccessLoginCallback)
	{
		if(fbManager!=null)
			fbManager.CallLogin(onSuccessLoginCallback);
		else 
			Debug.Log ("Facebook game object is not added to scene. Create GameObject with attached FacebookManager.cs");
	}

	public static void GetMyProfileInfo(Action onSuccessGetMyInfoCallback)
	{
		if(fbManager!=null)
			fbManager.CallGetMyProfileInfo(onSuccessGetMyInfoCallback);
		else 
			Debug.Log ("Facebook game object is not added to scene. Create GameObject with attached FacebookManager.cs");
	}

    /// <summary>
    /// Reports app activation when analytics is enabled, initializing the SDK first if needed.
    /// </summary>
    public static void ActivateAppCheck()
	{
        if (!PlayerData.useFBAnalytics)
            return;

        // FB.Init here is given only the activation lambda, so it does not run OnInitComplete and
        // resumes no pending request.
        if (FB.IsInitialized)
            FB.ActivateApp();
        else
            FB.Init(() =>FB.ActivateApp());
    }

    /// <summary>
    /// Same gating as ActivateAppCheck, but logs the activation through the generic app event call.
    /// </summary>
    public static void SendActivateApp()
    {
        if (!PlayerData.useFBAnalytics)
            return;

        if (FB.IsInitialized)
            FB.LogAppEvent("fb_mobile_activate_app");
        else
            FB.Init(() => FB.LogAppEvent("fb_mobile_activate_app"));
    }

    public static void SendCompleteTutorial()
    {
        if (!PlayerData.useFBAnalytics)
            return;

        // Parameters identify the tutorial finished without registration; the Success value is
        // sent as the string "1".
        Dictionary<string, object> tutParams = new Dictionary<string, object>();
        tutParams[AppEventParameterName.ContentID] = "whole_tutorial_no_registration";
        tutParams[AppEventParameterName.Description] = "Final Step of the tutorial no registration";
        tutParams[AppEventParameterName.Success] = "1";

        if (FB.IsInitialized)
            FB.LogAppEvent(AppEventName.CompletedTutorial, null, tutParams);
        else
            FB.Init(() => FB.LogAppEvent(AppEventName.CompletedTutorial, null, tutParams));
    }

    /// <summary>
    /// Same shape as SendCompleteTutorial but logs the completed-registration event with
    /// registration content parameters.
    /// </summary>
    public static void SendRegister()
    {
        if (!PlayerData.useFBAnalytics)
            return;

        Dictionary<string, object> tutParams = new Dictionary<string, object>();
        tutParams[AppEventParameterName.ContentID] = "whole_tutorial_registration";
        tutParams[AppEventParameterName.Description] = "Final Step of the tutorial plus registration";
        tutParams[AppEventParameterName.Success] = "1";

        if (FB.IsInitialized)
            FB.LogAppEvent(AppEventName.CompletedRegistration, null, tutParams);
        else
            FB.Init(() => FB.LogAppEvent(AppEventName.CompletedRegistration, null, tutParams));
    }

	public static void GetMyFriends(Action onSuccessGetFriendsCallback)
	{
		if(fbManager!=null)
			fbManager.CallGetMyFriendsInfo(onSuccessGetFriendsCallback);
		else 
			Debug.Log ("Facebook game object is not added to scene. Create GameObject with attached FacebookManager.cs");
	}

	/// <summary>
	/// The score is stored and posted to the player's app scores once init and login succeed.
	/// </summary>
	public static void SaveHighScore(Action onSuccesSaveHighScore,int score)
	{
		if(fbManager!=null)
			fbManager.CallPostScore(onSuccesSaveHighScore,score);
		else 
			Debug.Log ("Facebook game object is not added to scene. Create GameObject with attached FacebookManager.cs");
	}

	/// <summary>
	/// Reads the app's score list and builds facebookLeaderBoard; ReadScores reads the player
	/// profile and friends list, so GetMyProfileInfo and GetMyFriends must have completed first.
	/// </summary>
	public static void GetScore(Action successGetScoreBoardCallback)
	{
		if(fbManager!=null)
			fbManager.CallGetScore(successGetScoreBoardCallback);
		else 
			Debug.Log ("Facebook game object is not added to scene. Create GameObject with attached FacebookManager.cs");
	}

	//Post on Facebook feed
	private string gameLink;
	/// <summary>
	/// Share arguments are held in fields so OnInitComplete and the login continuation can replay
	/// CallPostInFacebook with the same values.
	/// </summary>
	private string linkName;
	private string postCaption;
	private string postMessage;
	private string pictureLink;
	private Action successPostInFacebookCallback;


	 //gameLink - link to be shared
	 //linkName - title
	 //postCaption - caption to the title/name
	 //postMessage - the post message
	 //pictureLink - Picture to be posted
	public static void PostInFacebook(string gameLink,string linkName, string postCaption, string postMessage, string pictureLink,Action successPostInFacebook)
	{
		if(fbManager!=null)
			fbManager.CallPostInFacebook(gameLink,linkName, postCaption, postMessage, pictureLink,successPostInFacebook);
		else 
			Debug.Log ("Facebook game object is not added to scene. Create GameObject with attached FacebookManager.cs");
	}

	/// <summary>
	/// The callback is stored before the dialog opens because AppInviteCallback reads it from the
	/// field.
	/// </summary>
	public static void AppInvite(string appLink, string imageLink, Action<int> inviteCallback)
	{
		if (fbManager != null)
		{
			fbManager.onInviteCallback = inviteCallback;
			fbManager.CallFriendsInvite (appLink, imageLink);
		}
		else
			Debug.Log ("Facebook game object is not added to scene. Create GameObject with attached FacebookManager.cs");
	}

    #region MonoBehaviour Methods

    /// <summary>
    /// Keeps one persistent manager across scene loads; a later copy destroys its own object, yet
    /// the activation check below still runs for it.
    /// </summary>
    void Awake()
    {
        if (fbManager == null)
        {
            fbManager = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (fbManager != this)
        {
            Destroy(gameObject);
        }

        ActivateAppCheck();
    }
    #endregion

    /// <summary>
    /// Logs in with read permissions, or calls the callback at once if already logged in; before
    /// init it starts FB.Init and continues in OnInitComplete.
    /// </summary>
    private void CallLogin(Action successCallback)
	{
		succesLoginCallback = successCallback;

		if (FB.IsInitialized) {
			if (FB.IsLoggedIn) {
				if (succesLoginCallback != null) {
					succesLoginCallback ();
					// Cleared after firing so OnInitComplete does not treat the login as still
					// pending.
					succesLoginCallback = null;
				}
			} else {
				List<string> perms = new List<string> ();
				perms.Add ("public_profile");
				perms.Add ("email");
				perms.Add ("user_friends");
				// LoginCallback invokes the stored callback only when the login really succeeded.
				FB.LogInWithReadPermissions (perms, LoginCallback);
			}
		} else {
			FB.Init (this.OnInitComplete, this.OnHideUnity);
		}
	}

	/// <summary>
	/// Follows the same init, login, request sequence as the other Call* methods; the lambda reads
	/// the field when login finishes, so the latest stored callback is used.
	/// </summary>
	private void CallGetMyProfileInfo(Action successCallback)
	{
		successMyProfileInfoCallback = successCallback;

		if (!FB.IsInitialized) 
		{
			FB.Init (this.OnInitComplete, this.OnHideUnity);
		} 
		else 
		{
			if (FB.IsLoggedIn) 
			{
				RequestPersonalInfo ();
			}
			else 
			{
				// After a successful login this re-enters CallGetMyProfileInfo, which now sees
				// IsLoggedIn and sends the request.
				CallLogin (() =>
					{
						CallGetMyProfileInfo (successMyProfileInfoCallback);
					});
			}
		}
	}

	private void CallGetMyFriendsInfo(Action successCallback)
	{
		successGetFriendsCallback = successCallback;

		if (!FB.IsInitialized) 
		{
			FB.Init (this.OnInitComplete, this.OnHideUnity);
		} 
		else 
		{
			if (FB.IsLoggedIn) 
				RequestMyFriendsInfo ();
			else 
			{
				CallLogin (() =>
					{
						CallGetMyFriendsInfo (successGetFriendsCallback);
					});
			}
		}
	}

	/// <summary>
	/// Both callback and score are saved before any branch so a retry through init or login posts
	/// the same score.
	/// </summary>
	private void CallPostScore(Action onSuccesSaveHighScore,int score)
	{
		sucessSaveMyScoreCallback = onSuccesSaveHighScore;
		scoreToPost = score;

		if (!FB.IsInitialized) 
		{
			FB.Init (this.OnInitComplete, this.OnHideUnity);
		} 
		else 
		{
			if (FB.IsLoggedIn) 
				SaveScore (scoreToPost);
			else 
			{
				CallLogin (() =>
					{
						CallPostScore (sucessSaveMyScoreCallback, scoreToPost);
					});
			}
		}
	}

	private void CallGetScore(Action successCallback)
	{
		successGetScoreBoardCallback = successCallback;

		if (!FB.IsInitialized) 
		{
			FB.Init (this.OnInitComplete, this.OnHideUnity);
		} 
		else 
		{
			if (FB.IsLoggedIn) 
				GetScore ();
			else 
			{
				CallLogin (() =>
					{
						CallGetScore (successGetScoreBoardCallback);
					});
			}
		}
	}

	/// <summary>
	/// All share values are copied into fields before branching so PostToFacebook and any replay
	/// can read them.
	/// </summary>
	private void CallPostInFacebook(string gameLink,string linkName, string postCaption, string postMessage, string pictureLink,Action successCallback)
	{
		successPostInFacebookCallback = successCallback;
		this.gameLink = gameLink;
		this.linkName = linkName; 
		this.postCaption = postCaption;
		this.postMessage = postMessage;
		this.pictureLink = pictureLink;

		if (!FB.IsInitialized) 
		{
			FB.Init (this.OnInitComplete, this.OnHideUnity);
		} 
		else 
		{
			if (FB.IsLoggedIn) 
				PostToFacebook ();
			else 
			{
				CallLogin (() =>
					{
						CallPostInFacebook (gameLink,linkName, postCaption, postMessage, pictureLink ,successPostInFacebookCallback);
					});
			}
		}
	}

	/// <summary>
	/// Passed to FB.Init as the hide-Unity handler; it only logs the visibility flag.
	/// </summary>
	private void OnHideUnity (bool isGameShown)
	{
		Debug.Log ("Is game showing? " + isGameShown);
	}

	/// <summary>
	/// Resumes at most one pending request, checked in a fixed order: login, profile, friends,
	/// score post, score read, feed post. If both a login and a profile request are pending, only
	/// the login branch runs here; the profile request continues through the login lambda.
	/// </summary>
	private void OnInitComplete ()
	{
		Debug.Log ("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

		if (succesLoginCallback != null)
			CallLogin (succesLoginCallback);
		else if (successMyProfileInfoCallback != null)
			CallGetMyProfileInfo (successMyProfileInfoCallback);
		else if (successGetFriendsCallback != null)
			CallGetMyFriendsInfo (successGetFriendsCallback);
		else if (sucessSaveMyScoreCallback != null)
			CallPostScore (sucessSaveMyScoreCallback, scoreToPost);
		else if (successGetScoreBoardCallback != null)
			CallGetScore (successGetScoreBoardCallback);
		else if (successPostInFacebookCallback != null)
			CallPostInFacebook (gameLink, linkName, postCaption, postMessage, pictureLink ,successPostInFacebookCallback);
	}

	/// <summary>
	/// An error or a cancelled login leaves the stored callback in place and only logs.
	/// </summary>
	private void LoginCallback (IResult result)
	{
		if (result.Error != null)
		{
			Debug.Log ("Error Response:\n" + result.Error);
		}
		else if (!FB.IsLoggedIn)
		{
			Debug.Log ("Login cancelled by Player");
		}
		else
		{
			if (succesLoginCallback != null) 
			{
				succesLoginCallback ();
				succesLoginCallback = null;
			}
		}
	}

	private void RequestPersonalInfo()
	{
		// Asks for id, name and a 40 by 40 square picture; ReadMyInfo parses the nested
		// picture.data.url.
		string queryMine = "me?fields=id,name,picture.type(square).height(40).width(40)";
		FB.API (queryMine, HttpMethod.GET, ReadMyInfo, null);
	}

	private void RequestMyFriendsInfo()
	{
		// Requests at most 30 friends with picture, id and name; ReadMyFriendsInfo parses the
		// result.
		string queryFriends = "me?fields=friends.limit(30).fields(picture,id,name)";
		FB.API (queryFriends, HttpMethod.GET, ReadMyFriendsInfo, null);
	}

	/// <summary>
	/// Builds a fresh profile on each success, leaving fields unset when their keys are missing; on
	/// error the callback is not invoked.
	/// </summary>
	private void ReadMyInfo(IResult result)
	{
		if (string.IsNullOrEmpty (result.Error)) 
		{
			myFacebookProfile = new FacebookProfileInfo ();

			Dictionary<string, object> dict = result.ResultDictionary as Dictionary<string, object>;
			if (dict.ContainsKey ("id"))
			{
				myFacebookProfile.fbId = dict ["id"].ToString ();
			}
			if (dict.ContainsKey ("name")) 
			{
				myFacebookProfile.name = dict["name"].ToString ();
			}
			if (dict.ContainsKey ("picture")) 
			{
				// The picture URL sits two levels deep, under picture and then data, so each level
				// is checked before reading url.
				Dictionary<string, object> pictureData = dict["picture"] as Dictionary<string, object>;
				if (pictureData != null) 
				{
					Dictionary<string, object> readyToDownload = pictureData["data"] as Dictionary<string, object>;
					if (readyToDownload != null)
					{
						if (readyToDownload.ContainsKey ("url")) 
						{
							myFacebookProfile.pictureUrl = readyToDownload["url"].ToString ();
						}
					}
				}
			}

			if(successMyProfileInfoCallback != null)
				successMyProfileInfoCallback();
		} 
		else 
		{
			Debug.Log ("Facebook error on receiving my data : " + result.Error);
		}
	}

	private void ReadMyFriendsInfo(IResult result)
	{
		if (string.IsNullOrEmpty (result.Error)) 
		{
			// Created before the key checks, so a response without friends data leaves an empty
			// list and no callback.
			myFacebookFriends = new SortedList<string,FacebookProfileInfo>();
			Dictionary<string, object> dict = result.ResultDictionary as Dictionary<string, object>;
			if (!dict.ContainsKey ("friends")) 
			{
				Debug.Log ("no friends key found");
				return;
			}
			Dictionary<string, object> friendsDict = dict["friends"] as Dictionary<string, object>;
			if (!friendsDict.ContainsKey ("data")) 
			{
				Debug.Log ("no 'data' key found at the friends object");
				return;
			}

			List<object> friendsDataList = friendsDict ["data"] as List<object>;
			int totalFriends = friendsDataList.Count;
			// Any friend lacking a picture URL, id or name is skipped with a log line rather than
			// stored partially.
			for (int i = 0; i < totalFriends; i++) 
			{
				Dictionary<string, object> currentPlayer = friendsDataList[i] as Dictionary<string, object>;
				if (currentPlayer == null) 
				{
					Debug.Log ("current player info is corrupted.Index : " + i);
					continue;
				}
				if (!currentPlayer.ContainsKey ("picture")) 
				{
					Debug.Log ("picture key at the current player from friends list");
					continue;
				}
				Dictionary<string, object> playerPictureDict = currentPlayer["picture"] as Dictionary<string, object>;
				if (playerPictureDict == null || !playerPictureDict.ContainsKey ("data")) 
				{
					Debug.Log ("data (from picture dictionary) key at the current player from friends list");
					continue;
				}
				Dictionary<string, object> playerPictureData = playerPictureDict["data"] as Dictionary<string, object>; 
				if (playerPictureData == null || !playerPictureData.ContainsKey ("url")) 
				{
					Debug.Log ("url from data (from picture dictionary) key at the current player from friends list");
					continue;
				}
				string playerPictureUrl = playerPictureData["url"].ToString ();

				if (!currentPlayer.ContainsKey ("id")) 
				{
					Debug.Log ("id key at the current player from friends list not found");
					continue;
				}
				string playerFbId = currentPlayer["id"].ToString ();

				if (!currentPlayer.ContainsKey ("name")) 
				{
					Debug.Log ("name key at the current player from friends list not found");
					continue;
				}
				string playerName = currentPlayer["name"].ToString ();

				FacebookProfileInfo newInfo = new FacebookProfileInfo ();
				newInfo.name = playerName;
				newInfo.fbId = playerFbId;
				newInfo.pictureUrl = playerPictureUrl;
				// SortedList.Add throws on a repeated key, so a friend id already present is
				// skipped.
				if(!myFacebookFriends.ContainsKey(newInfo.fbId))
					myFacebookFriends.Add (newInfo.fbId, newInfo);
			}

			if(successGetFriendsCallback != null)
			{
				successGetFriendsCallback();
				successGetFriendsCallback = null;
			}
		}
		else 
		{
			Debug.Log ("Facebook error on receiving my data : " + result.Error);
		}
	}

	/// <summary>
	/// Copies each score onto the matching profile's position, then ranks the player and friends
	/// together by that score.
	/// </summary>
	private void ReadScores(IResult result)
	{
		Debug.Log (result.Error);
		Dictionary<string, object> dict = result.ResultDictionary as Dictionary<string, object>;
		if (dict != null && dict.ContainsKey ("data"))
		{
			List<object> scoreEntries = dict["data"] as List<object>;
			// A score is only applied once the entry also has a user id; entries missing score,
			// user or id are skipped.
			int playerScore = -1;
			string playerIdFromResult = "-1";
			foreach (var item in scoreEntries)
			{
				var itemDict = item as Dictionary<string, object>;
				if(!itemDict.Keys.Contains("score"))
				{
					Debug.Log ("score not there");
					continue;
				}

				// int.Parse requires the score text to be a plain integer.
				playerScore = int.Parse (itemDict["score"].ToString ());
				if(!itemDict.Keys.Contains("user"))
				{
					Debug.Log ("user not there");
					continue;
				}

				Dictionary<string, object> userData = itemDict["user"] as Dictionary<string, object>;
				if(userData == null || !userData.ContainsKey("id"))
				{
					Debug.Log ("no id key or userData is null");
					continue;
				}

				playerIdFromResult = userData["id"].ToString();
				// Negative scores are never applied, so that profile keeps its previous position.
				if(playerScore < 0)
				{
					Debug.Log ("playerScore not exctracted");
					continue;
				}

				// A single entry can update both the player and a friend only if their ids match;
				// normally exactly one applies.
				if(playerIdFromResult == myFacebookProfile.fbId)
					myFacebookProfile.position = playerScore;

				if(myFacebookFriends.ContainsKey(playerIdFromResult))
				{
					myFacebookFriends[playerIdFromResult].position = playerScore;
				}
			}

			// Friends come out in key order and the player is appended last; OrderByDescending is
			// stable, so equal scores keep that order.
			facebookLeaderBoard = myFacebookFriends.Values.ToList();
			facebookLeaderBoard.Add(myFacebookProfile);
			facebookLeaderBoard = facebookLeaderBoard.OrderByDescending(p => p.position).ToList();
			// Example: friend scores 80 and 50 with the player at 70 give order 80, 70, 50 and
			// ranks 1, 2, 3.
			for(int i=0;i<facebookLeaderBoard.Count;i++)
				facebookLeaderBoard[i].rank = i+1;

			if(successGetScoreBoardCallback != null)
			{
				successGetScoreBoardCallback();
				successGetScoreBoardCallback = null;
			}
		}
	}

	/// <summary>
	/// Coroutine that waits for the WWW download to finish, logs when no texture arrived, and then
	/// calls the callback in either case.
	/// </summary>
	IEnumerator DownloadFacebookProfilePicture(FacebookProfileInfo item,string url,Action callback = null)
	{
		WWW www = new WWW (url);
		yield return www;

		if (www.texture == null) 
		{
			Debug.Log ("Unable to download picture for fb friend : " + item.name);
			Debug.Log (string.Format ("FB returned - text {0} error {1}", www.text, www.error));
		}

		if (callback != null) 
		{
			callback ();
			callback = null;
		}
	}

	/// <summary>
	/// The score is sent as a string form value to /me/scores with POST.
	/// </summary>
	private void SaveScore(int _score)
	{
		Dictionary<string, string> score = new Dictionary<string, string>();
		score["score"] = _score.ToString();
		FB.API ("/me/scores", HttpMethod.POST, SaveScoreCallback, score);
	}

	/// <summary>
	/// The stored callback runs after the error is logged, whether or not r.Error is set, and is
	/// then cleared.
	/// </summary>
	private void SaveScoreCallback(IResult r)
	{
		Debug.Log ("result error  : " + r.Error);
		if (sucessSaveMyScoreCallback != null) 
		{
			sucessSaveMyScoreCallback ();
			sucessSaveMyScoreCallback = null;
		}

	}

	private void GetScore()
	{
		// Reads up to 20 score entries for the app; ReadScores handles the result.
		string queryScore = "app/scores?limit=20";
		FB.API(queryScore,HttpMethod.GET,ReadScores);
	}

	private void PostToFacebook()
	{
		// gameLink and pictureLink must be absolute URI strings, since the Uri constructor throws
		// for null or malformed input.
		System.Uri linkUri = new System.Uri(gameLink);
		FB.FeedShare(
			string.Empty,
			linkUri,
			linkName,
			postCaption,
			postMessage,
			new System.Uri(pictureLink),
			string.Empty,
			PostToFacebookCallback);
	}

	/// <summary>
	/// Invokes and clears the stored post callback regardless of response.Error, which is only
	/// logged.
	/// </summary>
	private void PostToFacebookCallback(IResult response)
	{
		Debug.Log ("PostToFacebookCallback Error : " + response.Error);
		if (successPostInFacebookCallback != null) 
		{
			successPostInFacebookCallback ();
			successPostInFacebookCallback = null;
		}
	}

	private void CallFriendsInvite(string appLink, string picLink)
	{
		FB.Mobile.AppInvite(new System.Uri(appLink), new System.Uri(picLink), AppInviteCallback);
	}

	/// <summary>
	/// Logs the raw result and every key pair, then passes callback_id to onInviteCallback only
	/// when the key exists and its value parses as an int.
	/// </summary>
	private void AppInviteCallback(IAppInviteResult result)
	{
		Debug.Log ("AppInviteCallback : " + result.RawResult);
		foreach(var item in result.ResultDictionary)
			Debug.LogFormat ("pair key : {0} , value : {1}", item.Key, item.Value);
		int callback_id = 0;
		if (onInviteCallback != null && result.ResultDictionary.ContainsKey ("callback_id") && 
			int.TryParse((string)result.ResultDictionary["callback_id"], out callback_id))
			onInviteCallback (callback_id);
	}
}

/// <summary>
/// Shared record for the player and friends; ReadScores stores the fetched score in position and
/// the leaderboard order in rank.
/// </summary>
public class FacebookProfileInfo
{
	public string pictureUrl;
	public string name;
	public string nickname;
	public int position;
	public int rank;
	public string fbId;
	public uint gameID;
	public bool isOnline;

	public FacebookProfileInfo()
	{}
}
