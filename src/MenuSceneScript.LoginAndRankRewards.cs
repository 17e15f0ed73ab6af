/*
 * Tracks the player's session from start-up through login or registration, then collects daily and
 * weekly leaderboard prizes and switches between the menu windows. InitScene checks the version,
 * then either shows registration, logs in automatically, or asks the server about rank rewards.
 * Login and registration replies fill PlayerData, queue reward popups as coroutines, start the TCP
 * connection chain and refresh the header. The two countdown fields, remainingTime and
 * weeklyRemainingTime, are shared by the update methods, the callbacks and LoginCallback, and use
 * -256 to mean that a request is pending. Each step adds to splashScreenPercent.
 */
using CielaSpike;
using DG.Tweening;
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.Security.Cryptography.X509Certificates;

public partial class MenuSceneScript : MonoBehaviour
{
    /// <summary>
    /// Counts the daily leaderboard period down and, shortly after it expires, asks the server for
    /// the next period and any prize. It subtracts the fixed timestep once per call, so its pace
    /// depends on being called once per physics step.
    /// </summary>
    private void UpdateDailyRemainingTime()
    {
        // -256 is written after a request is sent, so this guard freezes the countdown until
        // CheckDailyRankRewardCallback stores a fresh value. An ignored reply leaves it frozen for
        // good.
        if (remainingTime <= -255f)
            return;
        remainingTime -= Time.fixedDeltaTime;
        // The label is only refreshed while the daily tab is visible, but the countdown keeps
        // running while it is hidden.
        if (leaderBoardWindow.gameObject.activeSelf && dailyLeaderBoardParent.gameObject.activeSelf)
        {
            // Between zero and the -2 trigger below, the label shows the loading text instead of a
            // negative time. The comparison avoids rewriting the same text every step.
            if (remainingTime <= 0)
            {
                if (txtDailyRemainingTime.text != TranslationsManager.Translate("key_loading"))
                {
                    txtDailyRemainingTime.text = TranslationsManager.Translate("key_loading");
                }
            }
            else
            {
                // Example: 3725.4 seconds gives 1 h 2 min 5 s, which is shown as "01:02:05". Days
                // are not shown, so a period over 24 hours would wrap.
                dailyRanklistRemainingSpan = TimeSpan.FromSeconds(remainingTime);
                txtDailyRemainingTime.text = string.Format("{0:00}:{1:00}:{2:00}", dailyRanklistRemainingSpan.Hours, dailyRanklistRemainingSpan.Minutes, dailyRanklistRemainingSpan.Seconds);
            }
        }
        // The request waits until two seconds past zero, which gives the server time to close the
        // period. Setting -256 at once makes sure only one request is sent.
        if (remainingTime <= -2f)
        {
            WebCommunication.instance.Call(WebCommunication.instance.checkDailyRankReward, new Dictionary<string, string>() { { "name", PlayerData.MyName } }, CheckDailyRankRewardCallback);
            remainingTime = -256f;
        }
    }

    /// <summary>
    /// Expects a reply of the form "prize_seconds", for example "500_3600.5", which means a
    /// 500-point prize and 3600.5 seconds until the next reset.
    /// </summary>
    private void CheckDailyRankRewardCallback(string text)
    {
        var parts = text.Split('_');
        // "-2" and malformed replies are dropped without touching remainingTime, so the countdown
        // stays frozen at -256. Non-numeric parts would make the Parse calls below throw.
        if (text == "-2" || parts.Length != 2)
            return;

        var holdDailyRankPrize = int.Parse(parts[0]);
        remainingTime = float.Parse(parts[1]);

        // A non-zero prize means the last day's rank was paid out. The rank is cleared locally,
        // and ShowDailyReward shows the popup and adds the points.
        if (holdDailyRankPrize != 0)
        {
            PlayerData.DailyRank = 0;
            StartCoroutine(ShowDailyReward(holdDailyRankPrize));
        }

        splashScreenPercent += 8;
        // Only the daily reply continues into the chest timer request, so at start-up this
        // callback is what starts that next step.
        CallGetChestRewardRemainingTime();
    }

    /// <summary>
    /// Weekly version of the daily countdown, with the same -255 and -256 sentinels and the same
    /// two-second grace period before a request.
    /// </summary>
    private void UpdateWeeklyRemainingTime()
    {
        if (weeklyRemainingTime <= -255f)
            return;
        weeklyRemainingTime -= Time.fixedDeltaTime;
        if (leaderBoardWindow.gameObject.activeSelf && weeklyLeaderBoardParent.gameObject.activeSelf)
        {
            if (weeklyRemainingTime <= 0)
            {
                if (txtWeeklyRemainingTime.text != TranslationsManager.Translate("key_loading"))
                {
                    txtWeeklyRemainingTime.text = TranslationsManager.Translate("key_loading");
                }
            }
            else
            {
                // Example: 183900 seconds gives 2 days, 3 hours and 5 minutes, shown as "2d 3h
                // 05min". The unit letters are drawn smaller using currentTimerFontSize.
                weeklyRanklistRemainingSpan = TimeSpan.FromSeconds(weeklyRemainingTime);
                txtWeeklyRemainingTime.text = string.Format("{0:0}<size={1}>d</size> {2:0}<size={3}>h</size> {4:00}<size={5}>min</size>", weeklyRanklistRemainingSpan.Days, currentTimerFontSize, weeklyRanklistRemainingSpan.Hours, currentTimerFontSize, weeklyRanklistRemainingSpan.Minutes, currentTimerFontSize);
            }
        }
        if (weeklyRemainingTime <= -2f)
        {
            WebCommunication.instance.Call(WebCommunication.instance.checkWeeklyRankReward, new Dictionary<string, string>() { { "name", PlayerData.MyName } }, CheckWeeklyRankRewardCallback);
            weeklyRemainingTime = -256f;
        }
    }

    /// <summary>
    /// Same "prize_seconds" format as the daily reply. A non-zero prize only clears WeeklyRank
    /// here; no popup is started and no points are added.
    /// </summary>
    private void CheckWeeklyRankRewardCallback(string text)
    {
        var parts = text.Split('_');
        if (text == "-2" || parts.Length != 2)
            return;

        var holdWeeklyRankPrize = int.Parse(parts[0]);
        weeklyRemainingTime = float.Parse(parts[1]);

        if (holdWeeklyRankPrize != 0)
        {
            PlayerData.WeeklyRank = 0;
        }

        splashScreenPercent += 3;
    }

    /// <summary>
    /// Entry point once the server's version string arrives. byte.Parse throws on text that is not
    /// a number from 0 to 255.
    /// </summary>
    private void InitScene(string versionResult)
    {
        // The app only continues if its PlayerData.version matches the server's. Otherwise it
        // hides the main window and shows the mismatch dialog.
        if (PlayerData.version == byte.Parse(versionResult))
        {
            splashScreenPercent += 8;
            Debug.Log("InitScene : " + splashScreenPercent);

            Application.targetFrameRate = 60;
            Debug.Log("PlayerData.IsRegistere : " + PlayerData.IsRegistered);
            SetRegisterButton(true);
            // An unregistered player goes to the register window, and Init is skipped, so the
            // sliders are not set from PlayerData here.
            if (!(PlayerData.IsRegistered))
            {
                FacebookManager.SendCompleteTutorial();
                ShowRegisterWindow();
                return;
            }

            // The auto-login uses the stored name and hashed password. A session already marked
            // logged in skips login and only asks for pending daily and weekly rank rewards.
            if (!(PlayerData.isLoggedIn))
            {
                Login(true);
            }
            else
            {
                WebCommunication.instance.Call(WebCommunication.instance.checkDailyRankReward, new Dictionary<string, string>() { { "name", PlayerData.MyName } }, CheckDailyRankRewardCallback);
                WebCommunication.instance.Call(WebCommunication.instance.checkWeeklyRankReward, new Dictionary<string, string>() { { "name", PlayerData.MyName } }, CheckWeeklyRankRewardCallback);
            }

            Init();
        }
        else
        {
            mainWindow.gameObject.SetActive(false);
            splashScreenPercent = 100;
            versionMissmatchDialog.SetActive(true);
        }
    }

    /// <summary>
    /// Copies the saved volume settings into the settings sliders.
    /// </summary>
    private void Init()
    {
        soundsSlider.value = PlayerData.SoundsVolume;
        musicSlider.value = PlayerData.MusicVolume;
    }
    
    /// <summary>
    /// Refreshes rank, points, diamonds and name in the header. The new* flags choose an animated
    /// roll with a pulse; without them the text is set directly.
    /// </summary>
    public void PopulateHeader()
    {
        if (newRank)
        {
            StartCoroutine(StartSinglePulse(hdrRankIcon, 0.1f, 2f));
            txtHeaderRank.GetComponent<RollingNumberEffect>().UpdateNumber(PlayerData.Rank, 1f, string.Empty, string.Empty, true);
        }
        else
        {
            txtHeaderRank.text = PlayerData.NumberFormat((int)PlayerData.Rank);
            // Syncing currentNumber makes the next animated roll start from the value shown, not
            // from an old one.
            txtHeaderRank.GetComponent<RollingNumberEffect>().currentNumber = PlayerData.Rank;
        }

        if (newCoins)
        {
            RefreshAllPowerUpItems();
            StartCoroutine(StartSinglePulse(hdrPointIcon, 0.1f, 2f));
            txtHeaderPoints.GetComponent<RollingNumberEffect>().UpdateNumber(PlayerData.Points, 1f, string.Empty, string.Empty, true);
        }
        else
        {
            txtHeaderPoints.text = PlayerData.NumberFormat((int)PlayerData.Points);
            txtHeaderPoints.GetComponent<RollingNumberEffect>().currentNumber = PlayerData.Points;
        }

        // Names containing "Tier_" are shown under a fixed display name. OnRegister stops players
        // from choosing such names.
        txtHeaderName.text = PlayerData.MyName.Contains("Tier_") ? "Josh" : PlayerData.MyName;

        if (newDiamonds)
        {
            StartCoroutine(StartSinglePulse(txtPlayerDiamonds.transform, 0.1f, 2f));
            txtPlayerDiamonds.GetComponent<RollingNumberEffect>().UpdateNumber(PlayerData.Diamonds, 1f, string.Empty, string.Empty, true);
        }
        else
        {
            txtPlayerDiamonds.text = PlayerData.NumberFormat((int)PlayerData.Diamonds);
            txtPlayerDiamonds.GetComponent<RollingNumberEffect>().currentNumber = PlayerData.Diamonds;
        }

        // The flags are one-shot: each change animates once, and later refreshes draw the value
        // directly.
        newRank = false;
        newCoins = false;
        newDiamonds = false;



        // Notifications and map bars are only filled in after the tutorial reaches state 4.
        if (PlayerData.TutorialState >= 4)
        {
            SetNotifications();
            PopulateMapsBars();
        }

        RefreshBatteryHeader();
    }

    /// <summary>
    /// One button serves both register and login. The mode is read from its label, which
    /// ShowRegisterWindow sets from its login argument.
    /// </summary>
    public void OnRegister()
    {
        if (txtRegisterButtonText.text == TranslationsManager.Translate("key_login"))
        {
            Login();
        }
        else
        {
            // Nicknames must be 3 to 12 characters long. "ab" is refused as too short, and a
            // 13-character name as too long.
            if (string.IsNullOrEmpty(txtRegisterNickname.text) || txtRegisterNickname.text.Length <= 2)
            {
                txtStatus.text = TranslationsManager.Translate("key_nickname_short");
                return;
            }
            if (txtRegisterNickname.text.Length > 12)
            {
                txtStatus.text = TranslationsManager.Translate("key_nickname_long");
                return;
            }
            // The check ignores case, so "TIER", "Tier" and "frontier" are all refused.
            if (txtRegisterNickname.text.ToLower().Contains("tier"))
            {
                txtStatus.text = "Sorry, that nickname is taken";
                StartCoroutine(StartSinglePulse(txtStatus.transform, 0.1f, 2f));
                return;
            }

            // The button stays off until RegisterCallback turns it back on. The password is kept
            // only as its Md5Sum hash, which is what gets sent.
            SetRegisterButton(false);
            txtStatus.text = string.Empty;
            PlayerData.MyName = txtRegisterNickname.text;
            PlayerData.Password = WebCommunication.Md5Sum(txtRegisterPassword.text);

            var sendData = new Dictionary<string, string>() {
                { "name", PlayerData.MyName }, // string
                { "password", PlayerData.Password }, // md5 string
                { "rank", PlayerData.Rank.ToString() }, //int -- 0
                { "points", PlayerData.Points.ToString() }, //int -- 0
                { "bolts", PlayerData.Diamonds.ToString() }, //int -- 0
                { "nuts", "0" }, //int -- 0
                { "propellers", "0" }, //int -- 0
                { "wins", PlayerData.Wins.ToString() }, //int -- 0
                { "losses", PlayerData.Losses.ToString() }, //int -- 0
                { "powerups", PlayerData.PowerUpsString.ToString() },  //string -- 00000
                { "dailyrank", PlayerData.DailyRank.ToString() }, //int -- 0
                { "map_id", PlayerData.UnlockedMapId.ToString() }, //int -- 0
            };

            // The analytics events below are sent right away, without waiting for the server's
            // reply, so they are also sent when registration fails.
            WebCommunication.instance.Call(WebCommunication.instance.registerURL, sendData, RegisterCallback);

            Mixpanel.SendEvent("Register");
            Mixpanel.SetProfile(PlayerData.MyName);
            Mixpanel.SetProfileCustomParam("Register Date", DateTime.Now.ToShortDateString());
        }
    }

    /// <summary>
    /// The server replies with the new integer ID, -1 if the name is taken, or something that is
    /// not a number if it failed.
    /// </summary>
    private void RegisterCallback(string text)
    {
        SetRegisterButton(true);
        Debug.Log("Register callback : " + text);
        var id = -2;
        if (int.TryParse(text, out id))
        {
            if (id != -1)
            {
                // The starting stats are set locally after success and replace the values sent in
                // the request. newCoins and newDiamonds make PopulateHeader animate them.
                PlayerData.Rank = 10;
                PlayerData.DailyRank = 10;
                PlayerData.WeeklyRank = 10;
                PlayerData.Points = 5000;
                PlayerData.Diamonds = 10;
                PlayerData.Wins = 1;
                PlayerData.Losses = 0;

                PlayerData.IsRegistered = true;
                PlayerData.ID = (uint)id;
                PlayerData.isLoggedIn = true;
                newDiamonds = true;
                newCoins = true;
                // The main window is shown first, then the header is filled, and then tutorial
                // state 0 is started, which resets drones and points once more.
                ShowMainWindow();
                PopulateHeader();
                Init();
                FacebookManager.SendRegister();
                PlayerData.MenuTutorialState = 0;
                ShowMenuTutorialState(0);
                WebCommunication.instance.SendStats();

                // For a new player the connection chain is GetCountry, then GetServerHosts, then
                // ConnectTCPCallback.
                if (!PlayerData.IsConnectedToTCP)
                {
                    WebCommunication.instance.GetCountry();
                    WebCommunication.instance.GetServerHosts(ConnectTCPCallback);
                }
            }
            else
            {
                txtStatus.text = TranslationsManager.Translate("key_nickname_taken");
            }
        }
        else
        {
            txtStatus.text = TranslationsManager.Translate("key_server_not_reachable_later");
        }
    }

    /// <summary>
    /// The buttons are gathered once from the parent of tutorialPopups and cached. Buttons added
    /// under it later are not affected.
    /// </summary>
    private void SetHeaderButtons(bool interactable)
    {
        if (headerButtons == null)
        {
            headerButtons = tutorialPopups.transform.parent.GetComponentsInChildren<Button>();
        }

        for (int i = 0, count = headerButtons.Length; i < count; i++)
        {
            headerButtons[i].interactable = interactable;
        }
    }

    /// <summary>
    /// A manual login takes the name and password from the register fields. An auto-login reuses
    /// the values already stored in PlayerData.
    /// </summary>
    private void Login(bool autoLogin = false)
    {
        if (!autoLogin)
        {
            if (string.IsNullOrEmpty(txtRegisterNickname.text) || txtRegisterNickname.text.Length <= 2)
            {
                txtStatus.text = TranslationsManager.Translate("key_nickname_short");
                return;
            }

            SetRegisterButton(false);
            PlayerData.MyName = txtRegisterNickname.text;
            PlayerData.Password = WebCommunication.Md5Sum(txtRegisterPassword.text);
        }

        txtStatus.text = string.Empty;

        // The pin is a random whole number from 50 to 4999 (Random.Range with ints excludes the
        // maximum). It is kept in PlayerData and sent with the login request.
        PlayerData.pin = UnityEngine.Random.Range(50, 5000);

        var sendData = new Dictionary<string, string>() {
            { "name", PlayerData.MyName }, // string
            { "password", PlayerData.Password }, // md5 string
            { "pin", PlayerData.pin + "" }
        };

        WebCommunication.instance.Call(WebCommunication.instance.loginURL, sendData, LoginCallback);
    }

    /// <summary>
    /// A successful reply has exactly 35 fields joined by '_'. Any other count is treated as an
    /// error code or a server failure, and the register window opens in login mode.
    /// </summary>
    private void LoginCallback(string text)
    {
        SetRegisterButton(true);
        var splitText = text.Split('_');
        if (splitText.Length != 35)
        {
            ShowRegisterWindow(true);
            // "1" means a wrong password and "2" means an unknown name. Any other short reply is
            // logged and shown as the server being unreachable.
            if (text == "1")
            {
                txtStatus.text = TranslationsManager.Translate("key_wrong_pass");
            }
            else if (text == "2")
            {
                txtStatus.text = TranslationsManager.Translate("key_wrong_name");
            }
            else
            {
                Debug.Log("Server error : " + text);
                txtStatus.text = TranslationsManager.Translate("key_server_not_reachable_later");
            }
            return;
        }
        PlayerData.isLoggedIn = true;
        // Fields 0 to 5 are rank, points, diamonds, wins, losses and ID. Fields 6 to 21 are not
        // read here and are left to UpdatePowerUps.
        PlayerData.Rank = uint.Parse(splitText[0]);
        PlayerData.Points = uint.Parse(splitText[1]);
        PlayerData.Diamonds = uint.Parse(splitText[2]);
        PlayerData.Wins = uint.Parse(splitText[3]);
        PlayerData.Losses = uint.Parse(splitText[4]);
        PlayerData.ID = uint.Parse(splitText[5]);
        PlayerData.UpdatePowerUps(splitText, 6);
        PlayerData.DailyRank = uint.Parse(splitText[22]);
        Debug.Log(" PlayerData.DailyRank : " + PlayerData.DailyRank);
        Debug.Log("Coins : " + PlayerData.Points);

        // Field 23 is a pending daily prize and field 24 is the seconds left in the daily period,
        // which restarts the countdown in UpdateDailyRemainingTime.
        var holdDailyRankPrize = int.Parse(splitText[23]);
        if (holdDailyRankPrize != 0) 
        {
            PlayerData.DailyRank = 0;
            StartCoroutine(ShowDailyReward(holdDailyRankPrize));
        }

        remainingTime = float.Parse(splitText[24]);
        PlayerData.RemainingTimeUntillFreeChest = long.Parse(splitText[25]);
        PlayerData.SuddenWins = uint.Parse(splitText[26]);
        PlayerData.SuddenLosses = uint.Parse(splitText[27]);
        PlayerData.HighestRank = uint.Parse(splitText[28]);

        // Fields 29 to 31 hold the charged battery cells, the next recharge time and the highest
        // unlocked map.
        PlayerData.ChargedCells = int.Parse(splitText[29]);
        PlayerData.NextCellRechargeTime = long.Parse(splitText[30]);
        PlayerData.UnlockedMapId = byte.Parse(splitText[31]);

        PlayerData.WeeklyRank = uint.Parse(splitText[32]);
        var holdWeeklyRankReward = int.Parse(splitText[33]);
        weeklyRemainingTime = float.Parse(splitText[34]);
        Debug.Log("weeklyReward : " + holdWeeklyRankReward);
        // The sign of field 33 chooses the reward type. A positive value is a point prize; a
        // negative value is an encoded place for a special prize (-1 first, -2 second, -3 third).
        if (holdWeeklyRankReward != 0)
        {
            PlayerData.WeeklyRank = 0;
            if(holdWeeklyRankReward < 0)
            {
                StartCoroutine(ShowWeeklyRewardSpecial(holdWeeklyRankReward));
            }
            else
            {
                StartCoroutine(ShowWeeklyReward(holdWeeklyRankReward));
            }
        }

        // A chest timer of zero or less means the free chest can be claimed right away.
        if (PlayerData.RemainingTimeUntillFreeChest <= 0)
        {
            EnableChestReward();
        }

        splashScreenPercent += 12;

        // Without a TCP link the chain runs GetCountry, then GetServerHosts, then
        // RequestDroneProgressInfo, then ConnectTCPCallback. With a link it jumps straight to the
        // progress request.
        if (!PlayerData.IsConnectedToTCP)
        {
            WebCommunication.instance.GetCountry(GetCountryMenuCallback);
        }
        else
        {
            WebCommunication.instance.RequestDroneProgressInfo(ConnectTCPCallback);
        }

        // The battery status is checked before the map bars and header are drawn, so the header
        // shows up-to-date cells.
        PlayerData.CheckRefreshBatteryStatus();
        PopulateMapsBars();
        ShowMainWindow();
        PopulateHeader();
    }

    private void GetCountryMenuCallback()
    {
        WebCommunication.instance.GetServerHosts(GetServerHostsCallbackMenu);
    }

    private void GetServerHostsCallbackMenu()
    {
        WebCommunication.instance.RequestDroneProgressInfo(ConnectTCPCallback);
    }

    /// <summary>
    /// Last step of both connection chains. Splash progress and the main window are only handled
    /// while the splash is still up; the automatic TCP connect always starts.
    /// </summary>
    private void ConnectTCPCallback()
    {
        Debug.Log("ConnectTCPCallback");
        if (splashScreen.activeSelf)
        {
            splashScreenPercent += 30;
            ShowMainWindow();
        }
        StartCoroutine(AutoConnectTCP(false));
    }

    /// <summary>
    /// The achievement is counted at once. The popup waits 1.5 seconds after asking for the daily
    /// prize table.
    /// </summary>
    private IEnumerator ShowDailyReward(int amount)
    {
        PlayerData.IncrementAchievement(AchievementToFill.DailyReward, 1);

        GetDailyRanklistPrizes();
        yield return new WaitForSeconds(1.5f);
        ShowMainWindow();
        AudioManager.PlaySound(Sounds.Reward);
        // The place is found by comparing the amount with the first two prize values. Any other
        // amount, including one matching neither, is shown as "third".
        var place = amount == PlayerData.DailyRewards[0] ? "first" : amount == PlayerData.DailyRewards[1] ? "second" : "third";
        txtYouGotDailyReward.text = string.Format(TranslationsManager.Translate("key_daily_reward_won"), Environment.NewLine, place);
        dailyRewardLeaderboardWonWindow.SetActive(true);
        dailyRankRewardBackground.localScale = Vector3.zero;
        StartCoroutine(StartSinglePulse(dailyRankRewardBackground, 0.1f, 1.2f, true));
        rlnDailyRewardLeaderboard.UpdateNumber(amount, 1f);
        newCoins = true;
        // Points are added locally first and then sent with SendStats. newCoins makes the next
        // header refresh roll the new total.
        PlayerData.IncrementPoints(amount);
        WebCommunication.instance.SendStats();
    }

    /// <summary>
    /// Undoes the negative encoding: -1 becomes index 0, -2 becomes 1 and -3 becomes 2. That index
    /// selects the prize text and its pictures.
    /// </summary>
    IEnumerator ShowWeeklyRewardSpecial(int index)
    {
        GetWeeklyRanklistPrizes();
        yield return new WaitForSeconds(1.5f);
        ShowMainWindow();
        AudioManager.PlaySound(Sounds.Reward);

        int newIndex = -index - 1;

        // An index outside WeeklySpecialRewards only logs and stops, after the main window and
        // sound have already run.
        if (newIndex < 0  || newIndex >= PlayerData.WeeklySpecialRewards.Length)
        {
            Debug.Log("Weekly reward Index is wrong : " + newIndex);
            yield break;
        }

        specialWeeklyRewardIndex = newIndex;

        Debug.Log("Place in leaderboard : " + newIndex);
        var place = newIndex == 0 ? "first" : newIndex == 1 ? "second" : "third";
        txtWeeklySpecialWindowTitle.text = string.Format("Congratulations! \nYou finished <color=lime>{0}</color> in the weekly leader board.", place);
        // Only the text before the first '^' in the prize entry is used as its display name.
        txtWeeklySpecialWindowtRewardName.text = PlayerData.WeeklySpecialRewards[newIndex].Split('^')[0];
        // The contact fields start empty each time the window opens.
        weeklySpecialWindowInputAddress.text = string.Empty;
        weeklySpecialWindowInputName.text = string.Empty;
        weeklySpecialWindowInputEmail.text = string.Empty;
        weeklySpecialWindowInputPhone.text = string.Empty;

        bsSpecialWeeklyRewardWindow.transform.parent.gameObject.SetActive(true);
        bsSpecialWeeklyRewardWindow.ResetToBeginning();
        bsSpecialWeeklyRewardWindow.PlayForward();

        specialWeeklyRewardWindowLoading.SetActive(true);
        // The loading overlay and its counter are reset before the five picture downloads start.
        specialWeeklyRewardWindowLoadingCounter = 0;

        // The URL template takes the prize index and a picture number. The main picture uses
        // number 0, and the four thumbnails use 0 to 3, so picture 0 is fetched twice.
        StartCoroutine(DownloadSpecialRewardPicture(string.Format(WebCommunication.instance.weeklySpecialRewardImageBaseURL, newIndex, 0), imgWeeklySpecialWindowRewardMain));
        for (int i = 0; i < 4; i++)
        {
            StartCoroutine(DownloadSpecialRewardPicture(string.Format(WebCommunication.instance.weeklySpecialRewardImageBaseURL, newIndex, i), weeklySpecialWindowSmallImages[i]));
        }

        WebCommunication.instance.SendStats();
    }

    /// <summary>
    /// Point-prize version of the weekly popup. The place is worked out from WeeklyRewards in the
    /// same way as the daily one.
    /// </summary>
    IEnumerator ShowWeeklyReward(int amount)
    {
        GetWeeklyRanklistPrizes();
        yield return new WaitForSeconds(1.5f);
        ShowMainWindow();
        AudioManager.PlaySound(Sounds.Reward);
        var place = amount == PlayerData.WeeklyRewards[0] ? "first" : amount == PlayerData.WeeklyRewards[1] ? "second" : "third";
        txtYouGotWeeklyReward.text = string.Format("Congratulations!{0}You finished {1} in the weekly leaderboard", Environment.NewLine, place);

        bsWeeklyNormalReward.transform.parent.gameObject.SetActive(true);
        bsWeeklyNormalReward.ResetToBeginning();
        bsWeeklyNormalReward.PlayForward();

        rlnWeeklyRewardLeaderboard.UpdateNumber(amount, 1f);
        newCoins = true;
        PlayerData.IncrementPoints(amount);
        WebCommunication.instance.SendStats();
    }

    /// <summary>
    /// Opens the register window and hides the others. The login flag sets the button label that
    /// OnRegister uses to choose between login and registration.
    /// </summary>
    public void ShowRegisterWindow(bool login = false)
    {
        registerWindow.gameObject.SetActive(true);
        registerWindow.Factor = 0f;
        registerWindow.PlayForward();

        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        batteryWindow.transform.parent.gameObject.SetActive(false);

        txtRegisterButtonText.text = login ? TranslationsManager.Translate("key_login") : TranslationsManager.Translate("key_done");

        HideSideMenu();
        // Splash progress is forced to full, and the header buttons are turned off so they stay
        // locked while the form is open.
        splashScreenPercent = 100;

        SetHeaderButtons(false);
        Debug.Log("ShowRegisterWindow : " + splashScreenPercent);
    }

    /// <summary>
    /// Returns to the main menu from any window and resumes tutorial steps that were left open.
    /// </summary>
    public void ShowMainWindow()
    {
        // Checked before the multiplayer window is closed below, because the leave event is only
        // sent while it is still active.
        if (multiplayerWindow.gameObject.activeSelf)
        {
            SendMixpanelLeaveMultiplayer();
        }

        mainWindow.gameObject.SetActive(true);
        mainWindow.Factor = 0f;
        mainWindow.PlayForward();

        mapsWindow.gameObject.SetActive(false);
        achievementsWindow.gameObject.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        chooseServer.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        dronesShopWindow.gameObject.SetActive(false);
        dronesGarageWindow.gameObject.SetActive(false);
        shopWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        batteryWindow.transform.parent.gameObject.SetActive(false);
        if (droneShopCloseTutorialHand != null && droneShopCloseTutorialHand.activeSelf)
        {
            droneShopCloseTutorialHand.SetActive(false);
        }
        // Leaving the drone shop during its tutorial continues at state 1. Leaving the maps screen
        // while its hint hand shows continues at state 3.
        if (isInDroneShopTutorial)
        {
            ShowMenuTutorialState(1);
        }
        else if (mapTutorialHand.activeSelf)
        {
            ShowMenuTutorialState(3);
        }

        if (tutorialPowerUpHandThree.activeSelf && powerUpTutorialHintTwo.activeSelf)
        {
            powerUpTutorialHintTwo.SetActive(false);
        }

        // A connected player is marked as available for challenges again when back on the main
        // menu.
        if (PlayerData.IsConnectedToTCP)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.SetAvailableToChallenge, null);
        }

        // The side menu and header slide back only after the tutorial reaches state 4, and only if
        // they are not already in place.
        if (PlayerData.TutorialState >= 4)
        {
            if (rightSideMenuParent.anchoredPosition != Vector2.zero)
            {
                ShowSideMenu();
            }
            if (headerBetweenPos.Factor < 1)
            {
                ShowHeader();
            }
        }

        // A one-shot flag: the final tutorial message shows once, on the first return after the
        // upgrade tab was opened.
        if (upgradeTabOpened)
        {
            upgradeTabOpened = false;
            finalTutorialMessage.SetActive(true);
        }
        mapEnvironmentParent.gameObject.SetActive(true);
        StartCoroutine(ResetAllAnimatedButtons());
    }

    /// <summary>
    /// Moves the menu tutorial to the next step. Each state turns on its own hint hands and raycast
    /// blockers and turns off the previous ones.
    /// </summary>
    void ShowMenuTutorialState(int state)
    {
        Debug.Log("Show tutorial state : " + state);
        Mixpanel.SendEvent("Show Menu Tutorial State " + state);
        if (state == (int)MenuTutorialStateList.Showing)
        {
            // The first step resets the account to one owned drone and 5000 points, makes the
            // chest free at once and locks the header buttons.
            PlayerData.BattlesCounter = 0;
            DroneData.allDrones[0].isBought = true;
            DroneData.allDrones[1].isBought = false;
            DroneData.allDrones[2].isBought = false;
            DroneData.allDrones[3].isBought = false;
            PlayerData.Points = 5000;
            PlayerData.HasUnlockedNewMap = true;
            SetHeaderButtons(false);
            tutorialPopups.SetActive(true);
            SetNotifications();
            PlayerData.RemainingTimeUntillFreeChest = 0;
            EnableChestReward();
            newCoins = true;
            PopulateHeader();
            // Changing sibling indexes changes draw order and touch handling between the header
            // and the left side menu. State 1 swaps them back.
            headerBetweenPos.transform.SetSiblingIndex(leftSideMenuParent.GetSiblingIndex());
        }
        else if (state == (int)MenuTutorialStateList.WonRegularBattle)
        {
            isInDroneShopTutorial = false;
            SetHeaderButtons(true);
            unlockedChestHand.SetActive(true);
            blockRaycastImageChestTimer.SetActive(true);
            EnableChestReward();
            leftSideMenuParent.transform.SetSiblingIndex(headerBetweenPos.transform.GetSiblingIndex());
        }
        else if (state == (int)MenuTutorialStateList.OpenedFirstChest)
        {
            unlockedChestHand.SetActive(false);
            blockRaycastImageChestTimer.SetActive(false);
            mapTutorialHand.SetActive(true);
            blockRaycastMapsButton.SetActive(true);
            // The blocker is placed just after the left side menu, so it sits above it and only
            // the tutorial target can be used.
            blockRaycastMapsButton.transform.SetSiblingIndex(leftSideMenuParent.GetSiblingIndex() + 1);
        }
        else if (state == (int)MenuTutorialStateList.UnlockedFirstMap)
        {
            mapTutorialHand.SetActive(false);
            blockRaycastMapsButton.SetActive(false);
            multiplayerHand.SetActive(true);
            StartCoroutine(ShowLastTutorialBubble());
        }
    }

    /// <summary>
    /// Entry to matchmaking. It needs at least the selected drone's per-battle battery charge;
    /// otherwise it opens the battery window with the not-enough flag set.
    /// </summary>
    public void ShowMultiPlayerWindow()
    {
        if (PlayerData.ChargedCells < PlayerData.SelectedDrone.batteryChargePerBattle)
        {
            showNotEnoughBattery = true;
            ShowBatteryWindow();
            return;
        }

        Mixpanel.SendEvent("Open Multiplayer");
        openMultiplayerTimeStamp = Time.time;
        multiplayerWindow.gameObject.SetActive(true);
        multiplayerWindow.Factor = 0f;
        multiplayerWindow.PlayForward();

        mapsWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        batteryWindow.transform.parent.gameObject.SetActive(false);

        SetMultiplayerButtons(true);

        ClearMultiplayerWindow();

        // This menu registers itself with CommunicationScript once, so network replies can reach
        // it and update txtMultiplayerStatus.
        if (CommunicationScript.instance.menuScript == null)
        {
            CommunicationScript.instance.menuScript = this;
            CommunicationScript.instance.txtStatus = txtMultiplayerStatus;
        }
        // A connected player starts searching at once. Otherwise AutoConnectTCP(true) connects
        // first.
        if (PlayerData.IsConnectedToTCP)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.SetLookingForOpponent, null);
            StartLookingForOpponent();
        }
        else
        {
            StartCoroutine(AutoConnectTCP(true));
        }

        magnifyingGlass.SetActive(true);
        txtMultiplayerEstimatedTime.gameObject.SetActive(true);
        txtMultiplayerStatus.color = PlayerData.GameOrangeColor;

        multiplayerOpponentInfoParent.SetActive(false);
        multiplayerDroneImagesParent.parent.gameObject.SetActive(false);
        HideSideMenu();
        multiplayerHand.SetActive(false);
        PlayerData.ShowMultiplayerHand = false;
        if (multiplayerTutorialBubble.transform.parent.gameObject.activeSelf)
        {
            multiplayerTutorialBubble.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the leaderboard window. Invoking the overall tab's onClick selects that tab exactly as
    /// a tap would.
    /// </summary>
    public void ShowAllLeaderBoards()
    {
        leaderBoardWindow.gameObject.SetActive(true);
        leaderBoardWindow.Factor = 0f;
        leaderBoardWindow.PlayForward();

        mapsWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        batteryWindow.transform.parent.gameObject.SetActive(false);

        btnOverallLeaderboard.onClick.Invoke();

        HideSideMenu();
    }

    /// <summary>
    /// Selects the overall tab. It hides the other lists, shows the loading text until
    /// OnGlobalLeaderboardClicked fills the list, and marks the active tab in gold with the others
    /// in grey.
    /// </summary>
    public void ShowLeaderBoard()
    {
        dailyLeaderBoardParent.SetActive(false);
        txtLeaderBoardLoading.gameObject.SetActive(true);
        weeklyLeaderBoardParent.SetActive(false);
        leaderBoardScrollview.SetActive(false);
        txtLeaderBoardLoading.gameObject.SetActive(true);
        txtLeaderBoardLoading.text = TranslationsManager.Translate("key_loading");
        overallLeaderBoardParent.SetActive(true);
        txtDailyBoardLoading.gameObject.SetActive(false);
        txtOverallLeaderboard.color = new Color(240f / 255f, 194f / 255f, 54f / 255f, 1);
        txtDailyLeaderboard.color = new Color(178f / 255f, 178f / 255f, 178f / 255f, 1);
        txtWeeklyLeaderboard.color = new Color(178f / 255f, 178f / 255f, 178f / 255f, 1);
        OnGlobalLeaderboardClicked();
        ipfSearchPlayer.text = string.Empty;

        Mixpanel.SendEvent("Open Leaderboard");
    }
}
