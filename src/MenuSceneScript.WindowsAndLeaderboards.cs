/*
 * Drives the menu's window switching, leaderboards and multiplayer matchmaking screen. Each Show
 * method activates one window, restarts its tween from the start, deactivates the other windows,
 * fills the window's content and sends an analytics event. The leaderboard methods send web
 * requests whose callbacks parse tab-separated lines into the list controllers' data. They then
 * send the game ids, in list order, in an online check, so the bool array that comes back through
 * ManagePlayersOnlineResult lines up index by index with the rows. Matchmaking connects first,
 * then polls for an opponent until the time runs out or the estimated-time label is hidden.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Major script that deals with all menu scene activities.
/// </summary>

public partial class MenuSceneScript : MonoBehaviour
{
    #region Public functions for buttons

    /// <summary>
    /// Switches the leaderboard to the daily tab. It hides the overall and weekly parents and shows
    /// the loading text until GetDailyHighscoreCallback swaps it for the list or the "nobody
    /// played" message. The selected tab label gets the 240/194/54 colour and the other two get the
    /// 178 grey.
    /// </summary>
    public void ShowDailyLeaderboard()
    {
        dailyLeaderBoardParent.SetActive(true);
        overallLeaderBoardParent.SetActive(false);
        weeklyLeaderBoardParent.SetActive(false);
        leaderBoardScrollview.SetActive(false);
        txtLeaderBoardLoading.gameObject.SetActive(false);
        txtDailyBoardLoading.gameObject.SetActive(true);
        txtDailyBoardLoading.text = TranslationsManager.Translate("key_loading");
        dailyLeaderBoardScrollview.SetActive(false);

        // The score list and the prize labels are two separate requests, so their callbacks may
        // arrive in either order.
        GetDailyHighScore();
        GetDailyRanklistPrizes();

        txtOverallLeaderboard.color = new Color(178f / 255f, 178f / 255f, 178f / 255f, 1);
        txtDailyLeaderboard.color = new Color(240f / 255f, 194f / 255f, 54f / 255f, 1);
        txtWeeklyLeaderboard.color = new Color(178f / 255f, 178f / 255f, 178f / 255f, 1);
        txtMyDailyRank.text = PlayerData.DailyRank.ToString();

        Mixpanel.SendEvent("Open Daily Leaderboard");
    }

    /// <summary>
    /// Weekly counterpart of ShowDailyLeaderboard, with the same hiding, loading and tab-tinting
    /// steps.
    /// </summary>
    public void ShowWeeklyLeaderboard()
    {
        weeklyLeaderBoardParent.SetActive(true);
        overallLeaderBoardParent.SetActive(false);
        dailyLeaderBoardParent.SetActive(false);
        leaderBoardScrollview.SetActive(false);
        txtLeaderBoardLoading.gameObject.SetActive(false);
        txtWeeklyBoardLoading.gameObject.SetActive(true);
        txtWeeklyBoardLoading.text = TranslationsManager.Translate("key_loading");
        weeklyLeaderBoardScrollview.SetActive(false);

        GetWeeklyHighscore();
        GetWeeklyRanklistPrizes();

        txtOverallLeaderboard.color = new Color(178f / 255f, 178f / 255f, 178f / 255f, 1);
        txtDailyLeaderboard.color = new Color(178f / 255f, 178f / 255f, 178f / 255f, 1);
        txtWeeklyLeaderboard.color = new Color(240f / 255f, 194f / 255f, 54f / 255f, 1);
        txtMyWeeklyRank.text = PlayerData.WeeklyRank.ToString();

        Mixpanel.SendEvent("Open Weekly Leaderboard");

        // In a special-reward week the rules popup opens once, by invoking its button. The
        // PlayerData flag then stops it from opening again on later visits that week.
        // isNormalRewardThisWeek is set by GetWeeklyRewardTypeCallback, so it keeps its current
        // value if that reply has not arrived yet.
        if (!isNormalRewardThisWeek && !PlayerData.IsThisWeekSpecialShown)
        {
            btnShowWeeklyRules.onClick.Invoke();
            PlayerData.IsThisWeekSpecialShown = true;
        }

        // Opening the weekly tab counts as seeing the special-week notice, so its icon is cleared.
        if (leaderboardSpecialWeekNotificationIcon.activeSelf)
        {
            leaderboardSpecialWeekNotificationIcon.SetActive(false);
        }
    }

    public void ShowPowerUps()
    {
        // Setting Factor to 0 before PlayForward replays the open animation from the beginning
        // even if the window was left mid-tween or fully open. The other Show methods follow the
        // same pattern.
        powerUpsWindow.gameObject.SetActive(true);
        powerUpsWindow.Factor = 0f;
        powerUpsWindow.PlayForward();
        mapsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        // The battery window is hidden through its parent, because ShowBatteryWindow shows that
        // parent as well as the window.
        batteryWindow.transform.parent.gameObject.SetActive(false);

        Mixpanel.SendEvent("Open Power Ups");

        // In tutorial state 2 the second hand hint is shown and the stun power-up level is reset
        // to 0. This happens before PopulatePowerUps, so the list is built with that level.
        if (PlayerData.TutorialState == 2)
        {
            tutorialPowerUpHandTwo.SetActive(true);
            powerUpTutorialHintOne.SetActive(false);
            PlayerData.StunPowerUp.currentLevel = 0;
        }

        PopulatePowerUps();
        HideSideMenu();
    }

    /// <summary>
    /// The maps window is not tweened here. EnableMapsWindow shows it over two frames and the
    /// header is hidden as well.
    /// </summary>
    public void ShowMapsWindow()
    {
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        batteryWindow.transform.parent.gameObject.SetActive(false);

        Mixpanel.SendEvent("Open Maps Window");

        StartCoroutine(EnableMapsWindow());
        HideSideMenu();
        HideHeader();
    }

    /// <summary>
    /// Activates the maps window with its content hidden and a loading text shown, then waits one
    /// frame before revealing the content and snapping the scroller. Waits use real time, so they
    /// are not affected by Time.timeScale.
    /// </summary>
    private IEnumerator EnableMapsWindow()
    {
        blockRaycastMapsButton.SetActive(false);
        mapsWindowSubParent.gameObject.SetActive(false);
        mapEnvironmentParent.gameObject.SetActive(false);
        mapsWindow.SetActive(true);
        mapsWindowLoadingText.gameObject.SetActive(true);

        // Opening the maps window moves the menu tutorial to at least state 4. A later state is
        // never lowered.
        if (PlayerData.MenuTutorialState < 4)
        {
            PlayerData.MenuTutorialState = 4;
        }

        yield return new WaitForEndOfFrame();

        mapsWindowSubParent.gameObject.SetActive(true);
        mapsWindowLoadingText.gameObject.SetActive(false);

        // The snap screen is UnlockedMapId + 2 below 3, so id 0 goes to screen 2 and id 2 to
        // screen 4. Any higher id is capped at screen 5.
        if (PlayerData.UnlockedMapId < 3)
        {
            mapsScrollerSnap.SetScreen(PlayerData.UnlockedMapId + 2);
        }
        else
        {
            mapsScrollerSnap.SetScreen(5);
        }

        yield return new WaitForSecondsRealtime(0.5f);

        // A pending new-map reward is shown half a second after the snap, and the flag and
        // notification are then cleared so it is shown only once.
        if (PlayerData.HasUnlockedNewMap)
        {
            StartCoroutine(ShowNewMapReward(PlayerData.NewMapUnlockReward));
            PlayerData.HasUnlockedNewMap = false;
            newMapUnlockedNotification.SetActive(false);
        }

        // While the map tutorial hand is visible, the info popup appears after 5.5 seconds and
        // closes itself 6 seconds later.
        if (mapTutorialHand.activeSelf)
        {
            yield return new WaitForSecondsRealtime(5.5f);

            mapInfoPopup.SetActive(true);

            yield return new WaitForSecondsRealtime(6f);

            mapInfoPopup.SetActive(false);
        }
    }

    public void ShowDroneShop()
    {
        dronesShopWindow.gameObject.SetActive(true);
        dronesShopWindow.Factor = 0f;
        dronesShopWindow.PlayForward();
        mapsWindow.gameObject.SetActive(false);
        dronesGarageWindow.gameObject.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        batteryWindow.transform.parent.gameObject.SetActive(false);

        // Opening the shop clears the new-drone notifications in both places and resets the
        // PlayerData flag.
        PopulateDroneShop();
        Mixpanel.SendEvent("Open Drone Shop");

        HideSideMenu();

        newDroneUnlockedNotificationMiddleMenu.SetActive(false);
        newDroneUnlockedNotification.gameObject.SetActive(false);
        PlayerData.HasUnlockedNewDrones = false;
    }

    public void ShowDroneGarage()
    {
        dronesGarageWindow.gameObject.SetActive(true);
        dronesGarageWindow.Factor = 0f;
        dronesGarageWindow.PlayForward();
        mapsWindow.gameObject.SetActive(false);
        dronesShopWindow.gameObject.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        batteryWindow.transform.parent.gameObject.SetActive(false);

        PopulateDroneGarage();
        Mixpanel.SendEvent("Open Drone Garage");

        HideSideMenu();
    }

    public void ShowDroneGarageWingsTab()
    {
        StartCoroutine(ShowWingsTab());
    }

    /// <summary>
    /// Opens the garage, then waits 0.4 seconds of scaled time, presumably for the open tween,
    /// before pressing the wings tab. This wait stalls if Time.timeScale is 0.
    /// </summary>
    IEnumerator ShowWingsTab()
    {
        ShowDroneGarage();
        yield return new WaitForSeconds(0.4f);
        wingsTabButton.OnClickDown.Invoke();
    }

    public void ShowDroneGarageUpgradeTab()
    {
        StartCoroutine(ShowUpgradeTab());
    }

    /// <summary>
    /// Same as ShowWingsTab with a 0.1 second wait. upgradeTabOpened is set before the tab's click
    /// handler runs, so that handler sees it already true.
    /// </summary>
    IEnumerator ShowUpgradeTab()
    {
        ShowDroneGarage();
        yield return new WaitForSeconds(0.1f);
        upgradeTabOpened = true;
        upgradeTabsButton.OnClickDown.Invoke();
    }

    public void ShowDroneGarageChoosePowerUp(int slotId)
    {
        StartCoroutine(ShowDroneGarageChangePowerUp(slotId));
    }

    /// <summary>
    /// Opens the garage and, after 0.4 seconds, the power-up picker for the given slot.
    /// </summary>
    IEnumerator ShowDroneGarageChangePowerUp(int slotId)
    {
        ShowDroneGarage();
        yield return new WaitForSeconds(0.4f);
        ShowCustomPowerUpPopup(slotId);
    }

    public void ShowShopWindow()
    {
        shopWindow.gameObject.SetActive(true);
        shopWindow.Factor = 0f;
        shopWindow.PlayForward();
        // A normalized vertical position of 1 scrolls the shop list back to the top on every open.
        shopWindow.GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1f;
        dronesGarageWindow.gameObject.SetActive(false);
        dronesShopWindow.gameObject.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        batteryWindow.transform.parent.gameObject.SetActive(false);

        PopulateShopWindow();
        Mixpanel.SendEvent("Open Shop Window");

        HideSideMenu();
    }

    public void ShowAchievementsWindow()
    {
        achievementsWindow.gameObject.SetActive(true);
        achievementsWindow.Factor = 0f;
        achievementsWindow.PlayForward();
        shopWindow.gameObject.SetActive(false);
        dronesGarageWindow.gameObject.SetActive(false);
        dronesShopWindow.gameObject.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        batteryWindow.transform.parent.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);

        PopulateAchievementsWindow();
        Mixpanel.SendEvent("Open Achievements Window");

        HideSideMenu();
    }

    public void ShowFriendsWindow()
    {
        friendsWindow.gameObject.SetActive(true);
        friendsWindow.Factor = 0f;
        friendsWindow.PlayForward();
        achievementsWindow.gameObject.SetActive(false);
        shopWindow.gameObject.SetActive(false);
        dronesGarageWindow.gameObject.SetActive(false);
        dronesShopWindow.gameObject.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);
        batteryWindow.transform.parent.gameObject.SetActive(false);

        PopulateFriendsWindow();
        Mixpanel.SendEvent("Open Friends Window");

        HideSideMenu();
    }

    public void ShowSettingsWindow()
    {
        settingsWindow.gameObject.SetActive(true);
        settingsWindow.Factor = 0f;
        settingsWindow.PlayForward();
        friendsWindow.gameObject.SetActive(false);
        achievementsWindow.gameObject.SetActive(false);
        shopWindow.gameObject.SetActive(false);
        dronesGarageWindow.gameObject.SetActive(false);
        dronesShopWindow.gameObject.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);

        PopulateSettingsWindow();
        Mixpanel.SendEvent("Open Settings Window");

        HideSideMenu();
    }

    public void ShowBatteryWindow()
    {
        // The parent must be active first, because every other Show method hides the battery
        // window by deactivating that parent.
        batteryWindow.transform.parent.gameObject.SetActive(true);
        batteryWindow.gameObject.SetActive(true);
        batteryWindow.Factor = 0f;
        batteryWindow.PlayForward();
        shopWindow.gameObject.SetActive(false);
        dronesGarageWindow.gameObject.SetActive(false);
        dronesShopWindow.gameObject.SetActive(false);
        powerUpsWindow.gameObject.SetActive(false);
        leaderBoardWindow.gameObject.SetActive(false);
        mainWindow.gameObject.SetActive(false);
        multiplayerWindow.gameObject.SetActive(false);
        registerWindow.gameObject.SetActive(false);
        friendsWindow.gameObject.SetActive(false);
        achievementsWindow.gameObject.SetActive(false);
        settingsWindow.gameObject.SetActive(false);

        PopulateBatteryWindow();

        HideSideMenu();
    }

    /// <summary>
    /// Only the close button of the multiplayer window is affected. Its interactable state and the
    /// grayscale look are always changed together.
    /// </summary>
    public void SetMultiplayerButtons(bool enabledState)
    {
        if (enabledState)
        {
            btnCloseMultiplayer.interactable = true;
            UI_Helper.RemoveGrayscale(btnCloseMultiplayer.gameObject, true);
        }
        else
        {
            btnCloseMultiplayer.interactable = false;
            UI_Helper.MakeGrayScale(btnCloseMultiplayer.gameObject, true);
        }
    }

    public void SetRegisterButton(bool enabledState)
    {
        if (enabledState)
        {
            btnRegister.interactable = true;
            UI_Helper.RemoveGrayscale(btnRegister.gameObject, true);
        }
        else
        {
            btnRegister.interactable = false;
            UI_Helper.MakeGrayScale(btnRegister.gameObject, true);
        }
    }

    public void ClearMultiplayerWindow()
    {
        txtMultiplayerStatus.text = String.Empty;
        txtMultiplayerOpponentName.text = String.Empty;
        txtMultiplayerOpponentRank.text = String.Empty;
        txtMultiplayerOpponentWins.text = String.Empty;
        txtMultiplayerOpponentLosses.text = String.Empty;
    }

    /// <summary>
    /// Fills the opponent panel once a match is found. It disables the close button so the player
    /// cannot leave. It also hides the estimated-time label, which ends the LookForOpponent loop
    /// because that loop checks whether the label is active.
    /// </summary>
    public void PopulateMultiplayerOpponent(string opponentName, uint opponentRank, uint opponentWins, uint opponentLosses, Drone droneProfile)
    {
        Mixpanel.SendEvent("Start Duel");

        txtMultiplayerOpponentName.text = opponentName;
        txtMultiplayerOpponentRank.text = opponentRank.ToString();
        txtMultiplayerOpponentWins.text = opponentWins.ToString();
        txtMultiplayerOpponentLosses.text = opponentLosses.ToString();
        SetMultiplayerButtons(false);
        txtMultiplayerEstimatedTime.gameObject.SetActive(false);
        magnifyingGlass.SetActive(false);
        multiplayerOpponentInfoParent.SetActive(true);
        multiplayerDroneImagesParent.parent.gameObject.SetActive(true);
        // droneProfile must be non-null, since its indices are read to build the opponent's drone
        // images.
        PopulateSingleDroneImages(droneProfile.droneIndex, droneProfile.currentBodyIndex, droneProfile.currentBaseIndex, multiplayerDroneImagesParent);
    }

    /// <summary>
    /// Connects to the server one frame after disabling the close button. The callback passed to
    /// OnConnect decides what follows: matchmaking when lookForOpponent is true, or the login stats
    /// update otherwise.
    /// </summary>
    IEnumerator AutoConnectTCP(bool lookForOpponent = true)
    {
        SetMultiplayerButtons(false);
        yield return new WaitForEndOfFrame();

        Action callback = null;

        if (lookForOpponent)
        {
            callback = StartLookingForOpponent;
        }
        else
        {
            callback = ConnectCallbackLogin;
        }

        Debug.Log("AutoConnectTCP");
        CommunicationScript.instance.OnConnect(WebCommunication.instance.ServerHost, callback);
    }

    public void StartLookingForOpponent()
    {
        Debug.Log("StartLookingForOpponent");

        // The close button is re-enabled only when the connection is running. Otherwise the
        // reconnecting screen is shown and the app is reset.
        if (CommunicationScript.instance.isRunning)
        {
            SetMultiplayerButtons(true);
            StartCoroutine(LookForOpponent(PlayerData.LookForOpponentTime));
        }
        else
        {
            Debug.Log("Not running communication");
            StartCoroutine(ShowReconnecting());
        }
    }

    /// <summary>
    /// Shows the reconnecting screen for 0.85 seconds of real time before ResetApp, so the screen
    /// is visible before the reset.
    /// </summary>
    IEnumerator ShowReconnecting()
    {
        reconnectingScreen.SetActive(true);
        yield return new WaitForSecondsRealtime(0.85f);
        CommunicationScript.instance.ResetApp();
    }

    /// <summary>
    /// Polls the server every checkForOpponentFrequency seconds until the time runs out or the
    /// estimated-time label is hidden. For example, 10 seconds with a frequency of 2 polls five
    /// times, showing 10, 8, 6, 4 and 2. The label text is set before each wait, so it shows the
    /// time at the start of that interval.
    /// </summary>
    IEnumerator LookForOpponent(float seconds)
    {
        Mixpanel.SendEvent("Search for opponent");
        isWaitingOpponent = true;
        CommunicationScript.instance.txtStatus.text = TranslationsManager.Translate("key_looking_opponent");
        yield return new WaitForEndOfFrame();
        while (seconds > 0 && txtMultiplayerEstimatedTime.gameObject.activeInHierarchy)
        {
            CommunicationScript.instance.OnFindMatch(false);
            txtMultiplayerEstimatedTime.text = string.Format(TranslationsManager.Translate("key_estimated_time_left"), Mathf.RoundToInt(seconds));
            yield return new WaitForSeconds(PlayerData.checkForOpponentFrequency);
            seconds -= PlayerData.checkForOpponentFrequency;
        }
        // The final OnFindMatch(true) is sent only if the multiplayer window is still open, so
        // closing the window skips it and leaves isWaitingOpponent true.
        if (multiplayerWindow.gameObject.activeSelf)
        {
            isWaitingOpponent = false;
            CommunicationScript.instance.OnFindMatch(true);
        }
    }

    /// <summary>
    /// Runs after the login-time connection. If the connection failed, the maintenance screen is
    /// shown; otherwise player stats are updated. In both cases splashScreenPercent is set to 100.
    /// </summary>
    private void ConnectCallbackLogin()
    {
        Debug.Log("ConnectCallbackLogin");

        if (!CommunicationScript.instance.isRunning)
        {
            serverMaintenanceScreen.SetActive(true);
        }
        else
        {
            CommunicationScript.UpdatePlayerStats();
        }
        splashScreenPercent = 100;
    }

    /// <summary>
    /// Routes an online-check reply to whichever open window asked for it. The order matters:
    /// friends, then profile, then the daily and weekly tabs, and only then the overall list,
    /// because all three lists share leaderBoardWindow. The profile uses only the first result, so
    /// an empty array would throw there.
    /// </summary>
    public void ManagePlayersOnlineResult(bool[] results)
    {
        if (friendsWindow.gameObject.activeSelf)
        {
            OnFacebookOnlineCheckReceived(results);
        }
        else if (profileWindow.gameObject.activeSelf)
        {
            OnProfileOnlineCheckReceived(results[0]);
        }
        else if (leaderBoardWindow.gameObject.activeSelf && dailyLeaderBoardParent.gameObject.activeSelf)
        {
            PopulateDailyRankListOnlinePlayers(results);
        }
        else if (leaderBoardWindow.gameObject.activeSelf && weeklyLeaderBoardParent.gameObject.activeSelf)
        {
            PopulateWeeklyRankListOnlinePlayers(results);
        }
        else if (leaderBoardWindow.gameObject.activeSelf)
        {
            PopulateRankListOnlinePlayers(results);
        }
    }

    public void GetHighScore()
    {
        Debug.Log("GetHighScore");

        // The data is cleared here, before the request, and again in the callback, so of two
        // quick calls the later reply alone fills the list.
        leaderBoardController.data.Clear();
        // The scroller's delegate is set again on each request, so the scroller reads its cells
        // from this controller.
        leaderBoardController.scroller.Delegate = leaderBoardController;

        WebCommunication.instance.Call(WebCommunication.instance.newHighScore, null, GetHighscoreCallback, true);
    }

    public void GetLocalHighScore()
    {
        Debug.Log("local highscore for : " + PlayerData.CountryCode);

        leaderBoardController.data.Clear();
        leaderBoardController.scroller.Delegate = leaderBoardController;

        // The country code is sent upper-cased, so a lowercase stored code still matches.
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("country_code", PlayerData.CountryCode.ToUpper());
        WebCommunication.instance.Call(WebCommunication.instance.localHighScore, postData, GetHighscoreCallback, true);
    }

    public void GetDailyHighScore()
    {
        // The daily data is not cleared here, only in the callback, so the previous rows remain
        // until the reply arrives.
        dailyLeaderBoardController.scroller.Delegate = dailyLeaderBoardController;

        WebCommunication.instance.Call(WebCommunication.instance.getDailyRanklist, null, GetDailyHighscoreCallback, true);
    }

    /// <summary>
    /// Each line must be name, rank and game id, separated by tabs. There is no field-count check,
    /// so a line with fewer than three fields or a non-numeric id throws. Positions are 1-based and
    /// ids are collected in the same order as the rows, so online results line up with them by
    /// index.
    /// </summary>
    private void GetDailyHighscoreCallback(string text)
    {
        dailyLeaderBoardController.data.Clear();
        dailyLeaderBoardScrollview.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        List<uint> ids = new List<uint>();

        int position = 0;

        using (StringReader stringReader = new StringReader(text))
        {
            string line;
            while ((line = stringReader.ReadLine()) != null)
            {
                string[] parsedInfo = line.Split('\t');

                dailyLeaderBoardController.data.Add(new LeaderBoardItemInfo
                {
                    playerName = parsedInfo[0],
                    playerRank = parsedInfo[1],
                    position = position + 1,
                    menuScript = this
                });

                ids.Add(uint.Parse(parsedInfo[2]));
                position++;
            }
        }

        // An empty reply counts as no players: the list stays hidden and the loading text changes
        // to the "nobody played yet" message. No online check is sent in that case.
        if (position == 0)
        {
            dailyLeaderBoardScrollview.SetActive(false);
            txtDailyBoardLoading.gameObject.SetActive(true);
            txtDailyBoardLoading.text = TranslationsManager.Translate("key_nobody_played_yet");
        }
        else
        {
            txtLeaderBoardLoading.gameObject.SetActive(false);
            txtDailyBoardLoading.gameObject.SetActive(false);
            dailyLeaderBoardScrollview.SetActive(true);
            dailyLeaderBoardController.scroller.ReloadData();
            CommunicationScript.instance.SendMessage(NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo { gameIds = ids.ToArray() }, false);
        }
    }

    void PopulateDailyRankListOnlinePlayers(bool[] results)
    {
        int count = results.Length;
        for (int i = 0; i < count; i++)
        {
            // The daily list can be shorter than the results (a reply for another list), so extra
            // results are skipped, as in the weekly version.
            if (i >= dailyLeaderBoardController.data.Count)
            {
                continue;
            }
            dailyLeaderBoardController.data[i].isOnline = results[i];
        }
        // Only the visible cells are redrawn, because the row count is unchanged.
        dailyLeaderBoardController.scroller.RefreshActiveCellViews();
    }

    void PopulateWeeklyRankListOnlinePlayers(bool[] results)
    {
        int count = results.Length;
        for (int i = 0; i < count; i++)
        {
            if (i >= weeklyLeaderBoardController.data.Count)
            {
                continue;
            }
            weeklyLeaderBoardController.data[i].isOnline = results[i];
        }
        weeklyLeaderBoardController.scroller.RefreshActiveCellViews();
    }

    /// <summary>
    /// Each overall line must have exactly five tab-separated fields: name, wins, losses, rank and
    /// game id. Other lines are skipped without using up a position number, so the numbering stays
    /// 1, 2, 3 among the kept rows.
    /// </summary>
    private void GetHighscoreCallback(string text)
    {
        leaderBoardController.data.Clear();
        leaderBoardScrollview.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        List<uint> ids = new List<uint>();

        int position = 0;

        using (StringReader stringReader = new StringReader(text))
        {
            string line;
            while ((line = stringReader.ReadLine()) != null)
            {
                string[] parsedInfo = line.Split('\t');

                if (parsedInfo.Length != 5)
                    continue;

                leaderBoardController.data.Add(new LeaderBoardItemInfo
                {
                    playerName = parsedInfo[0],
                    playerWins = parsedInfo[1],
                    playerLosses = parsedInfo[2],
                    playerRank = parsedInfo[3],
                    position = position + 1,
                    menuScript = this
                });

                ids.Add(uint.Parse(parsedInfo[4]));
                position++;
            }
        }

        // With no rows the loading label is kept and shows a fixed English message. Unlike the
        // daily and weekly lists, the scroll view is still activated and an online check with an
        // empty id array is sent.
        if (position == 0)
            txtLeaderBoardLoading.text = "Nobody of your country had played yet";
        else
            txtLeaderBoardLoading.gameObject.SetActive(false);

        leaderBoardScrollview.SetActive(true);
        CommunicationScript.instance.SendMessage(NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo { gameIds = ids.ToArray() }, false);
        // The scroller is refreshed through a coroutine rather than by calling ReloadData
        // directly.
        StartCoroutine(RefreshEnhancedScroller());
    }

    void PopulateRankListOnlinePlayers(bool[] results)
    {
        int count = results.Length;
        for (int i = 0; i < count; i++)
        {
            // Extra results (a reply for a longer list) are skipped, as in the daily and weekly
            // versions.
            if (i >= leaderBoardController.data.Count)
            {
                continue;
            }
            leaderBoardController.data[i].isOnline = results[i];
        }
        leaderBoardController.scroller.RefreshActiveCellViews();
    }

    public void GetWeeklyHighscore()
    {
        weeklyLeaderBoardController.scroller.Delegate = weeklyLeaderBoardController;
        WebCommunication.instance.Call(WebCommunication.instance.weeklyHighscore, null, GetWeeklyHighscoreCallback, true);
    }

    /// <summary>
    /// Parses name, rank and game id per line, the same way as GetDailyHighscoreCallback, and fails
    /// the same way on short lines or non-numeric ids.
    /// </summary>
    private void GetWeeklyHighscoreCallback(string text)
    {
        weeklyLeaderBoardController.data.Clear();
        weeklyLeaderBoardScrollview.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        List<uint> ids = new List<uint>();

        int position = 0;

        using (StringReader stringReader = new StringReader(text))
        {
            string line;
            while ((line = stringReader.ReadLine()) != null)
            {
                string[] parsedInfo = line.Split('\t');

                weeklyLeaderBoardController.data.Add(new LeaderBoardItemInfo
                {
                    playerName = parsedInfo[0],
                    playerRank = parsedInfo[1],
                    position = position + 1,
                    menuScript = this
                });

                ids.Add(uint.Parse(parsedInfo[2]));
                position++;
            }
        }

        if (position == 0)
        {
            weeklyLeaderBoardScrollview.SetActive(false);
            txtWeeklyBoardLoading.gameObject.SetActive(true);
            txtWeeklyBoardLoading.text = TranslationsManager.Translate("key_nobody_played_yet");
        }
        else
        {
            txtLeaderBoardLoading.gameObject.SetActive(false);
            txtWeeklyBoardLoading.gameObject.SetActive(false);
            weeklyLeaderBoardScrollview.SetActive(true);
            weeklyLeaderBoardController.scroller.ReloadData();
            CommunicationScript.instance.SendMessage(NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo { gameIds = ids.ToArray() }, false);
        }

        // The timer font size is derived from the size that best-fit chose for the weekly
        // remaining-time text. For example, 40 times 0.47 gives 18.8, which the int cast truncates
        // to 18. Here it is computed on every weekly reply, including an empty one.
        currentTimerFontSize = (int)(txtWeeklyRemainingTime.cachedTextGenerator.fontSizeUsedForBestFit * 0.47f);
    }

    private void GetWeeklyRewardType()
    {
        WebCommunication.instance.Call(WebCommunication.instance.getWeeklyRewardType, null, GetWeeklyRewardTypeCallback, false);
    }

    /// <summary>
    /// A reply of "0" means a normal week and any other integer a special one. A non-integer reply
    /// makes int.Parse throw before SetWeeklyStuff runs.
    /// </summary>
    private void GetWeeklyRewardTypeCallback(string text)
    {
        isNormalRewardThisWeek = int.Parse(text) == 0;
        SetWeeklyStuff(isNormalRewardThisWeek);
    }

    /// <summary>
    /// Shows either the normal or the special weekly button and, for special weeks, the
    /// notification icon and the rules button's parent.
    /// </summary>
    private void SetWeeklyStuff(bool isNormalReward)
    {
        leaderboardSpecialWeekNotificationIcon.SetActive(!isNormalReward);
        weeklyNormalButtonParent.SetActive(isNormalReward);
        weeklySpecialButtonParent.SetActive(!isNormalReward);
        btnShowWeeklyRules.transform.parent.gameObject.SetActive(!isNormalReward);
    }

    private void GetDailyRanklistPrizes()
    {
        // Exactly three prize labels are assumed; dailyRanklistPrizes must hold at least three
        // entries.
        for (int i = 0; i < 3; i++)
        {
            dailyRanklistPrizes[i].text = TranslationsManager.Translate("key_loading");
        }

        WebCommunication.instance.Call(WebCommunication.instance.getDailyRanklistPrizes, new Dictionary<string, string>(), GetDailyRanklistPrizesCallback, false);
    }

    /// <summary>
    /// Expects three underscore-separated prize amounts. Any other count is logged and ignored, so
    /// the labels keep their loading text.
    /// </summary>
    private void GetDailyRanklistPrizesCallback(string text)
    {
        string[] parsedResult = text.Split('_');

        if (parsedResult.Length != 3)
        {
            Debug.Log("result length wrong!");
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            // The inner loop prefixes label i with i + 1 copies of "I". For example, "100_50_25"
            // gives "I. 100", "II. 50" and "III. 25".
            dailyRanklistPrizes[i].text = ". " + parsedResult[i];
            for (int j = 1; j < i + 2; ++j)
            {
                dailyRanklistPrizes[i].text = dailyRanklistPrizes[i].text.Insert(0, "I");
            }
            // The amounts are also stored in PlayerData.DailyRewards. A non-numeric part makes
            // int.Parse throw after that label's text has already been set, leaving the later
            // labels unchanged.
            PlayerData.DailyRewards[i] = int.Parse(parsedResult[i]);
        }
    }

    /// <summary>
    /// Resets the three weekly prize labels to the loading text before requesting them, as the
    /// daily version does.
    /// </summary>
    private void GetWeeklyRanklistPrizes()
    {
        for (int i = 0; i < 3; i++)
        {
            weeklyRanklistPrizes[i].text = TranslationsManager.Translate("key_loading");
        }

        WebCommunication.instance.Call(WebCommunication.instance.getWeeklyRanklistPrizes, new Dictionary<string, string>(), GetWeeklyRanklistPrizesCallback, false);
    }
    #endregion
}
