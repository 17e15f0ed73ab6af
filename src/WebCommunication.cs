using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The game's link to its web service: one object kept across scenes. Every request is a WWW call to
/// one of the URLs below (a POST of the given fields, a GET when there are none); the reply text goes
/// to the callback.
/// </summary>
public class WebCommunication : MonoBehaviour
{
    public static WebCommunication instance;

    const string baseURL = "https://games.example/dronewars/";

    public string versionURL = baseURL + "version.php";
    public string registerURL = baseURL + "register.php";
    public string loginURL = baseURL + "login.php";
    public string newHighScore = baseURL + "highscores.php";
    public string localHighScore = baseURL + "local_highscores.php";
    public string getDailyRanklist = baseURL + "daily_ranklist.php";
    public string weeklyHighscore = baseURL + "weekly_ranklist.php";
    public string checkDailyRankReward = baseURL + "check_daily_rank_reward.php";
    public string checkWeeklyRankReward = baseURL + "check_weekly_rank_reward.php";
    public string getDailyRanklistPrizes = baseURL + "daily_ranklist_prizes.php";
    public string getWeeklyRanklistPrizes = baseURL + "weekly_ranklist_prizes.php";
    public string getWeeklyRewardType = baseURL + "weekly_reward_type.php";
    public string searchPlayer = baseURL + "search_player.php";
    public string getPlayerProfile = baseURL + "player_profile.php";
    public string checkChestRewardRemainingTIme = baseURL + "chest_remaining_time.php";
    public string updateFreeChestRemainingTime = baseURL + "update_chest_time.php";
    public string sendAdressWeeklySpecial = baseURL + "weekly_special_address.php";
    // {0} = prize place (0..2), {1} = picture (0..3)
    public string weeklySpecialRewardImageBaseURL = baseURL + "weekly_special/{0}_{1}.png";

    public string sendStatsURL = baseURL + "send_stats.php";
    public string saveDroneProgressURL = baseURL + "save_drone_progress.php";
    public string droneProgressURL = baseURL + "drone_progress.php";
    public string serverHostsURL = baseURL + "server_hosts.php";
    public string countryURL = baseURL + "country.php";
    public string videoAdsWeightsURL = baseURL + "video_ads_weights.php";
    public string facebookFriendsURL = baseURL + "facebook_friends.php";

    // TCP game server host, from GetServerHosts
    public string ServerHost;

    // Share of rewarded videos shown through Unity Ads and through AdMob, from GetVideoAdsWeights
    public int unityAdsWeight = 1;
    public int googleAdsWeight = 1;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Sends the fields to url and hands the reply text to callback (may be null). When the request
    /// fails the callback still runs: with an empty text when emptyOnError is set (lists, search,
    /// profile and chest read an empty reply as "nothing"), otherwise with the error text, which
    /// the register/login/reward checks show as "server not reachable" or ignore.
    /// </summary>
    public void Call(string url, Dictionary<string, string> fields, Action<string> callback, bool emptyOnError = false)
    {
        StartCoroutine(Send(url, fields, callback, emptyOnError));
    }

    IEnumerator Send(string url, Dictionary<string, string> fields, Action<string> callback, bool emptyOnError)
    {
        WWW www;
        if (fields == null || fields.Count == 0)
        {
            www = new WWW(url);
        }
        else
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> field in fields)
                form.AddField(field.Key, field.Value ?? string.Empty);
            www = new WWW(url, form);
        }

        yield return www;

        string result;
        if (string.IsNullOrEmpty(www.error))
        {
            result = www.text;
        }
        else
        {
            Debug.Log("WWW error " + url + " : " + www.error);
            result = emptyOnError ? string.Empty : www.error;
        }
        www.Dispose();

        if (callback != null)
            callback(result);
    }

    Dictionary<string, string> Account()
    {
        return new Dictionary<string, string>() {
            { "name", PlayerData.MyName },
            { "password", PlayerData.Password }
        };
    }

    bool HasAccount
    {
        get { return PlayerData.IsRegistered && !string.IsNullOrEmpty(PlayerData.MyName); }
    }

    /// <summary>Asks for the game server hosts (one a line), picks one into ServerHost, then calls back.</summary>
    public void GetServerHosts(Action callback)
    {
        Call(serverHostsURL, null, text =>
        {
            List<string> hosts = new List<string>();
            foreach (string line in text.Split('\n'))
            {
                if (line.Trim().Length > 0)
                    hosts.Add(line.Trim());
            }
            if (hosts.Count > 0)
                ServerHost = hosts[UnityEngine.Random.Range(0, hosts.Count)];
            Debug.Log("ServerHost : " + ServerHost);

            if (callback != null)
                callback();
        }, true);
    }

    /// <summary>Asks the service which country the player is in (two letters) into PlayerData.CountryCode.</summary>
    public void GetCountry(Action callback = null)
    {
        Call(countryURL, HasAccount ? Account() : null, text =>
        {
            string code = text.Trim();
            if (code.Length == 2)
                PlayerData.CountryCode = code.ToUpper();
            Debug.Log("Country : " + PlayerData.CountryCode);

            if (callback != null)
                callback();
        }, true);
    }

    /// <summary>Uploads the player's stats; the service keeps the leaderboards from them.</summary>
    public void SendStats()
    {
        if (!HasAccount)
            return;

        Dictionary<string, string> fields = Account();
        fields.Add("rank", PlayerData.Rank.ToString());
        fields.Add("points", PlayerData.Points.ToString());
        fields.Add("bolts", PlayerData.Diamonds.ToString());
        fields.Add("wins", PlayerData.Wins.ToString());
        fields.Add("losses", PlayerData.Losses.ToString());
        fields.Add("sudden_wins", PlayerData.SuddenWins.ToString());
        fields.Add("sudden_losses", PlayerData.SuddenLosses.ToString());
        fields.Add("powerups", PlayerData.PowerUpsString);
        fields.Add("map_id", PlayerData.UnlockedMapId.ToString());
        fields.Add("cells", PlayerData.ChargedCells.ToString());
        fields.Add("cell_recharge_time", PlayerData.NextCellRechargeTime.ToString());
        if (!string.IsNullOrEmpty(PlayerData.CountryCode))
            fields.Add("country_code", PlayerData.CountryCode);

        Call(sendStatsURL, fields, null);
    }

    /// <summary>Uploads every drone's record, the bought bodies and bases and the selected drone.</summary>
    public void CallSaveDroneProgress()
    {
        if (!HasAccount || DroneData.allDrones == null)
            return;

        StringBuilder drones = new StringBuilder();
        for (int i = 0; i < DroneData.allDrones.Length; i++)
        {
            if (i > 0)
                drones.Append(',');
            if (DroneData.allDrones[i] != null)
                drones.Append(DroneData.allDrones[i].SaveString);
        }

        Dictionary<string, string> fields = Account();
        fields.Add("drones", drones.ToString());
        fields.Add("bodies", DroneData.allDroneBodies == null ? string.Empty : DroneData.GetBoughtDronesPartsString(DroneData.allDroneBodies));
        fields.Add("bases", DroneData.allDroneBases == null ? string.Empty : DroneData.GetBoughtDronesPartsString(DroneData.allDroneBases));
        fields.Add("selected_drone", PlayerData.SelectedDroneIndex.ToString());

        Call(saveDroneProgressURL, fields, null);
    }

    /// <summary>
    /// Reads the drone progress kept by the service ("selected_drones_bodies_bases") into DroneData
    /// and PlayerPrefs, then calls back. When the service has none yet (empty reply), the local progress
    /// is uploaded; an error reply changes nothing.
    /// </summary>
    public void RequestDroneProgressInfo(Action callback)
    {
        Call(droneProgressURL, HasAccount ? Account() : null, text =>
        {
            string[] parts = text.Split('_');
            if (parts.Length == 4 && DroneData.allDrones != null)
            {
                string[] drones = parts[1].Split(',');
                for (int i = 0; i < drones.Length && i < DroneData.allDrones.Length; i++)
                {
                    Drone drone = DroneData.allDrones[i];
                    if (drone == null || drones[i].Length == 0)
                        continue;
                    drone.ReadDroneDataFromString(drones[i]);
                    drone.SaveToPlayerPrefsDroneData();
                }
                if (DroneData.allDroneBodies != null)
                {
                    DroneData.ReadBoughtDroneBody(parts[2], ref DroneData.allDroneBodies);
                    DroneData.SaveToPlayerPrefsBoughtDroneBodies();
                }
                if (DroneData.allDroneBases != null)
                {
                    DroneData.ReadBoughtDroneParts(parts[3], ref DroneData.allDroneBases);
                    DroneData.SaveToPlayerPrefsBoughtDroneBases();
                }
                int selected;
                if (int.TryParse(parts[0], out selected) && selected >= 0 && selected < DroneData.allDrones.Length
                    && DroneData.allDrones[selected] != null && DroneData.allDrones[selected].isBought)
                {
                    PlayerData.SelectedDroneIndex = selected;
                }
            }
            else if (text.Length == 0 && HasAccount)
            {
                CallSaveDroneProgress();
            }

            if (callback != null)
                callback();
        });
    }

    /// <summary>Reads how rewarded videos are shared between the ad networks ("unity_google").</summary>
    public void GetVideoAdsWeights()
    {
        Call(videoAdsWeightsURL, null, text =>
        {
            string[] weights = text.Split('_');
            int unity, google;
            if (weights.Length == 2 && int.TryParse(weights[0], out unity) && int.TryParse(weights[1], out google) && unity >= 0 && google >= 0)
            {
                unityAdsWeight = unity;
                googleAdsWeight = google;
            }
        }, true);
    }

    /// <summary>Lower-case hex MD5 of the UTF-8 text.</summary>
    public static string Md5Sum(string input)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
