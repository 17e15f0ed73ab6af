using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu scene: the tutorial menu, scene loading, the confirmation / notification / not-enough popups
/// and the back button, settings and language, the battery window and header, the launch popups, the
/// rewarded video and the Facebook friends window with its challenges.
/// </summary>
public partial class MenuSceneScript : MonoBehaviour
{
    /// <summary>
    /// The countdown on the decline button of the challenged popup; it declines when it runs out.
    /// </summary>
    Coroutine challengePopupCoroutine;

    /// <summary>
    /// The ad unit of the rewarded video, kept for the static ad handlers that load the next video.
    /// </summary>
    static string videoAdUnitId;

    #region Tutorial

    /// <summary>
    /// The menu during the tutorial (TutorialState below 4): only the power-ups step runs. The hand
    /// leads to the power-ups, UpdateStunTutorialStep moves the state to 3 after the stun upgrade, and
    /// once the player is back on the main window the tutorial is over and the menu starts again
    /// normally (state 4: register, then the menu tutorial).
    /// </summary>
    public IEnumerator InitTutorialStates()
    {
        ShowMainWindow();
        // Nothing is loaded from the server in the tutorial, so the splash screen ends at once.
        splashScreenPercent = 100;

        if (PlayerData.TutorialState < 3)
        {
            tutorialPowerUpHandOne.SetActive(true);
            powerUpTutorialHintOne.SetActive(true);
            Mixpanel.SendEvent("Tutorial Power Ups Step");
        }

        while (PlayerData.TutorialState < 3 || !mainWindow.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(0.25f);
        }

        tutorialPowerUpHandThree.SetActive(false);
        PlayerData.TutorialState = 4;
        Mixpanel.SendEvent("Tutorial Finished");
        LoadScene("MenuScene");
    }

    /// <summary>
    /// After the stun upgrade of the tutorial: the step is done (state 3); after the upgrade's pulse
    /// the hint and the hand show the way back to the main window.
    /// </summary>
    public IEnumerator UpdateStunTutorialStep()
    {
        tutorialPowerUpHandOne.SetActive(false);
        tutorialPowerUpHandTwo.SetActive(false);
        PlayerData.TutorialState = 3;
        Mixpanel.SendEvent("Tutorial Stun Upgraded");

        yield return new WaitForSeconds(1f);

        // A player already back on the main window needs no way back.
        if (!mainWindow.gameObject.activeSelf)
        {
            powerUpTutorialHintTwo.SetActive(true);
            tutorialPowerUpHandThree.SetActive(true);
        }
    }

    #endregion

    /// <summary>
    /// Loads a scene (the duel "PlayScene_N", or the menu again) behind the loading screen with a tip,
    /// or at once when the scene has no TipsManager.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        isWaitingOpponent = false;
        if (TipsManager.instance != null)
        {
            TipsManager.instance.ShowTipThenLoadScene(2, sceneName);
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    #region Popups

    /// <summary>
    /// Yes/no window: the message, the price next to it when given (coins in the first child of the
    /// price parent, diamonds in the second), onConfirm on OK and onCancel on deny. Either button
    /// closes the window first.
    /// </summary>
    public void ShowConfirmationWindow(string message, Action onConfirm, Price price = null, Action onCancel = null)
    {
        txtConfirmationWindowMessage.text = message;

        confirmationPriceParent.gameObject.SetActive(price != null);
        if (price != null)
        {
            SetConfirmationPrice(confirmationPriceParent.GetChild(0), price.points);
            SetConfirmationPrice(confirmationPriceParent.GetChild(1), price.diamonds);
        }

        // The listeners of the last question are replaced, so only this question's action runs.
        btnConfirmationOK.onClick.RemoveAllListeners();
        btnConfirmationOK.onClick.AddListener(() =>
        {
            confirmationWindow.gameObject.SetActive(false);
            if (onConfirm != null)
                onConfirm();
        });
        btnConfirmationDeny.onClick.RemoveAllListeners();
        btnConfirmationDeny.onClick.AddListener(() =>
        {
            confirmationWindow.gameObject.SetActive(false);
            if (onCancel != null)
                onCancel();
        });

        confirmationWindow.gameObject.SetActive(true);
        confirmationWindow.Factor = 0f;
        confirmationWindow.PlayForward();
    }

    void SetConfirmationPrice(Transform item, uint amount)
    {
        item.gameObject.SetActive(amount > 0);
        item.GetComponentInChildren<Text>(true).text = amount.ToString();
    }

    /// <summary>
    /// The notification bubble slides in with the message; a tap on it slides it out and runs
    /// onClose. With a delay (seconds) it comes after the windows opened with it have settled.
    /// </summary>
    public void ShowNotification(string message, Action onClose, float delay = 0f)
    {
        if (delay > 0f)
        {
            StartCoroutine(ShowNotificationLater(message, onClose, delay));
            return;
        }

        txtNotifications.text = message;

        Button bubble = bpNotificationWindow.GetComponent<Button>();
        bubble.onClick.RemoveAllListeners();
        bubble.onClick.AddListener(() =>
        {
            HideNotification();
            if (onClose != null)
                onClose();
        });

        bpNotificationWindow.DeactivateOn = BetweenBase.Deactivate.Never;
        bpNotificationWindow.gameObject.SetActive(true);
        bpNotificationWindow.Factor = 0f;
        bpNotificationWindow.PlayForward();
    }

    IEnumerator ShowNotificationLater(string message, Action onClose, float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowNotification(message, onClose);
    }

    void HideNotification()
    {
        // Slides back out and switches itself off at the end.
        bpNotificationWindow.DeactivateOn = BetweenBase.Deactivate.Finish;
        bpNotificationWindow.Factor = 1f;
        bpNotificationWindow.PlayReverse();
    }

    /// <summary>
    /// The "not enough" window: diamonds when diamonds are missing, otherwise coins.
    /// </summary>
    public void ShowNothEnoughResourcesWindow(bool diamonds = false)
    {
        txtNotEnoughTitle.text = TranslationsManager.Translate(diamonds ? "key_not_enough_diamonds_title" : "key_not_enough_coins_title");
        txtNotEnoughMessage.text = TranslationsManager.Translate(diamonds ? "key_not_enough_diamonds_message" : "key_not_enough_coins_message");

        bsNotEnoughResourcesScreen.gameObject.SetActive(true);
        bsNotEnoughResourcesScreen.Factor = 0f;
        bsNotEnoughResourcesScreen.PlayForward();

        Mixpanel.SendEvent(diamonds ? "Not Enough Diamonds" : "Not Enough Coins");
    }

    /// <summary>
    /// Back button: closes the top-most open popup and tells whether there was one. The order goes
    /// from the popups shown over everything to the ones inside a window.
    /// </summary>
    public bool CloseActivePopupIfSuch()
    {
        // A question is answered "no", so its cancel action runs.
        if (confirmationWindow.gameObject.activeSelf)
        {
            btnConfirmationDeny.onClick.Invoke();
            return true;
        }
        if (challengePopupCoroutine != null)
        {
            DeclineChallenge();
            return true;
        }
        if (bpNotificationWindow.gameObject.activeSelf)
        {
            HideNotification();
            return true;
        }

        GameObject[] popups = new GameObject[]
        {
            bsNotEnoughResourcesScreen.gameObject,
            bsLanguageDialog.gameObject,
            rateUsScreen,
            feedbackPopup,
            customPowerUpsWindow.gameObject,
            mapInfoPopup,
            mapsDroneInfoPopup.gameObject,
            profileWindow.gameObject,
            dailyRewardLeaderboardWonWindow,
            newMapRewardWindow,
            friendsHintScreen,
            customizationScreen,
            finalTutorialMessage
        };
        for (int i = 0; i < popups.Length; i++)
        {
            if (popups[i].activeInHierarchy)
            {
                popups[i].SetActive(false);
                // As OnConfirmCustomPowerUpClicked does, the selector goes back to the "none" button.
                if (popups[i] == customPowerUpsWindow.gameObject)
                    imgPowerUpSelector.transform.SetParent(customPowerUpsParent.GetChild(0));
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Settings and language

    /// <summary>
    /// Settings: the volume sliders (effects, music, and the settings volume for both), the Facebook
    /// button and the current language. The sliders change the settings as they move.
    /// </summary>
    public void PopulateSettingsWindow()
    {
        // The old listeners go first, so setting the stored values does not write them back.
        soundsSlider.onValueChanged.RemoveAllListeners();
        musicSlider.onValueChanged.RemoveAllListeners();
        sldSettingsVolume.onValueChanged.RemoveAllListeners();

        soundsSlider.value = PlayerData.SoundsVolume;
        musicSlider.value = PlayerData.MusicVolume;
        sldSettingsVolume.value = Mathf.Max(PlayerData.SoundsVolume, PlayerData.MusicVolume);

        soundsSlider.onValueChanged.AddListener(OnSoundsVolumeChanged);
        musicSlider.onValueChanged.AddListener(OnMusicVolumeChanged);
        sldSettingsVolume.onValueChanged.AddListener(OnSettingsVolumeChanged);

        bool isLoggedInFacebook = FB.IsInitialized && FB.IsLoggedIn;
        txtSettingsFacebookButton.text = TranslationsManager.Translate(isLoggedInFacebook ? "key_facebook_connected" : "key_facebook_connect");
        Button btnFacebook = txtSettingsFacebookButton.GetComponentInParent<Button>();
        btnFacebook.onClick.RemoveAllListeners();
        btnFacebook.interactable = !isLoggedInFacebook;
        if (!isLoggedInFacebook)
        {
            btnFacebook.onClick.AddListener(() => FacebookManager.Login(PopulateSettingsWindow));
        }

        txtSettingsCurrentLanguage.text = TranslationsManager.Language;
    }

    public void OnSoundsVolumeChanged(float value)
    {
        PlayerData.SoundsVolume = value;
        UpdateEnvironmentSoundsVolume();
    }

    public void OnMusicVolumeChanged(float value)
    {
        PlayerData.MusicVolume = value;
        AudioManager.RefreshMusicVolume();
    }

    /// <summary>The settings volume moves the effects and the music together.</summary>
    public void OnSettingsVolumeChanged(float value)
    {
        OnSoundsVolumeChanged(value);
        OnMusicVolumeChanged(value);
    }

    /// <summary>
    /// One button per language of TranslationsManager, in its order, under languageButtonsParent:
    /// copies of the first button where the parent has fewer, further children hidden. Picking
    /// another language asks first, then switches to it.
    /// </summary>
    public void PopulateLanguageButtons()
    {
        int index = 0;
        foreach (KeyValuePair<string, string> language in TranslationsManager.allLanguages)
        {
            string code = language.Key;
            Transform item;
            if (index == 0 || index < languageButtonsParent.childCount)
            {
                item = languageButtonsParent.GetChild(index);
            }
            else
            {
                item = Instantiate(languageButtonsParent.GetChild(0).gameObject).transform;
                item.SetParent(languageButtonsParent);
                item.localScale = Vector3.one;
            }
            item.gameObject.SetActive(true);
            item.GetComponentInChildren<Text>(true).text = language.Value;

            Button button = item.GetComponent<Button>();
            button.interactable = code != TranslationsManager.LanguageCode;
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => OnLanguagePicked(code));
            index++;
        }
        for (int count = languageButtonsParent.childCount; index < count; index++)
        {
            languageButtonsParent.GetChild(index).gameObject.SetActive(false);
        }

        txtSettingsCurrentLanguage.text = TranslationsManager.Language;
    }

    void OnLanguagePicked(string code)
    {
        if (code == TranslationsManager.LanguageCode)
            return;

        newLangCode = code;
        ShowConfirmationWindow(string.Format(TranslationsManager.Translate("key_change_language"), TranslationsManager.allLanguages[code]),
                               () => StartCoroutine(SwitchLanguage()));
    }

    /// <summary>
    /// The language dialog shows while the new language is fetched (TranslationsManager.InitLanguage
    /// falls back to English when the server has none), then every text is translated again.
    /// </summary>
    IEnumerator SwitchLanguage()
    {
        bsLanguageDialog.gameObject.SetActive(true);
        bsLanguageDialog.Factor = 0f;
        bsLanguageDialog.PlayForward();

        TranslationsManager.LanguageCode = newLangCode;
        yield return StartCoroutine(TranslationsManager.InitLanguage());
        TranslationsManager.ReloadUI();

        bsLanguageDialog.gameObject.SetActive(false);
        PopulateLanguageButtons();

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Language", TranslationsManager.LanguageCode);
        Mixpanel.SendEvent("Language Changed", data);
    }

    /// <summary>
    /// The effects volume of the settings for the sounds of the map shown behind the menu.
    /// </summary>
    public void UpdateEnvironmentSoundsVolume()
    {
        // The tutorial backdrop has no environment sounds.
        if (environmentAudioSources == null)
            return;

        for (int i = 0; i < environmentAudioSources.Length; i++)
        {
            environmentAudioSources[i].volume = PlayerData.SoundsVolume;
        }
    }

    #endregion

    #region Battery

    /// <summary>
    /// Battery window: the title (not enough battery when the battle button sent the player here), the
    /// cells, the time to the next cell and to a full battery.
    /// </summary>
    public void PopulateBatteryWindow()
    {
        PlayerData.CheckRefreshBatteryStatus();

        if (showNotEnoughBattery)
        {
            txtBatteryHeader.text = string.Format(TranslationsManager.Translate("key_not_enough_battery"), PlayerData.SelectedDrone.batteryChargePerBattle);
        }
        else
        {
            txtBatteryHeader.text = TranslationsManager.Translate("key_battery_manager");
        }

        RefreshBatteryHeader();
        UpdateBatteryWindowTexts();
    }

    /// <summary>
    /// Each fixed step: a cell that comes due is charged (header pulse, the window's drone glows) and
    /// the open battery window counts down.
    /// </summary>
    public void UpdateBatteryWindow()
    {
        if (PlayerData.ChargedCells < PlayerData.MaxChargedCells && PlayerData.NextCellRechargeRemainingTime <= 0f)
        {
            PlayerData.CheckRefreshBatteryStatus();
            RefreshBatteryHeader();
            if (batteryWindow.gameObject.activeInHierarchy)
            {
                StartCoroutine(StartSinglePulse(imgBatteryWindowGrayScale.transform, 0.05f, 1.3f));
            }
        }

        if (batteryWindow.gameObject.activeInHierarchy)
        {
            UpdateBatteryWindowTexts();
        }
    }

    void UpdateBatteryWindowTexts()
    {
        int cells = PlayerData.ChargedCells;
        bool isFull = cells >= PlayerData.MaxChargedCells;

        txtBatteryWindowCurrentCells.text = string.Format("{0}/{1}", cells, PlayerData.MaxChargedCells);
        // The black part covers the empty share of the battery, from the charged share to the end.
        batteryWindowBlackPart.anchorMin = new Vector2((float)Mathf.Min(cells, PlayerData.MaxChargedCells) / PlayerData.MaxChargedCells, 0f);
        batteryWindowBlackPart.anchorMax = Vector2.one;

        batteryWindowNextCellTimerParent.gameObject.SetActive(!isFull);
        if (isFull)
        {
            txtBatteryWindowFullRecharge.text = TranslationsManager.Translate("key_battery_full");
            txtButtonBatteryCharge.text = TranslationsManager.Translate("key_full");
            return;
        }

        // For example 754 s show as 12:34; the full recharge is shown in whole minutes, rounded up.
        TimeSpan nextCell = TimeSpan.FromSeconds(PlayerData.NextCellRechargeRemainingTime);
        txtBatteryWindowNextCellTimer.text = string.Format("{0:00}:{1:00}", (int)nextCell.TotalMinutes, nextCell.Seconds);
        txtBatteryWindowFullRecharge.text = string.Format(TranslationsManager.Translate("key_full_recharge_in"), Mathf.CeilToInt(PlayerData.FullRechargeRemainingTime / 60f));
        txtButtonBatteryCharge.text = TranslationsManager.Translate("key_recharge");
    }

    /// <summary>
    /// Header battery: the charge, the sign when a battle needs more cells, and a pulse when a cell
    /// came in. Enough cells clear the low battery notification and the not-enough state.
    /// </summary>
    public void RefreshBatteryHeader()
    {
        int cells = PlayerData.ChargedCells;
        imgBatteryPad.fillAmount = (float)cells / PlayerData.MaxChargedCells;

        bool isEnough = cells >= PlayerData.SelectedDrone.batteryChargePerBattle;
        notEnoughtBatteSign.SetActive(!isEnough);
        if (isEnough)
        {
            showNotEnoughBattery = false;
            lowBatteryNotification.SetActive(false);
        }

        if (lastChargedCellsHeader >= 0 && cells > lastChargedCellsHeader)
        {
            StartCoroutine(StartSinglePulse(imgBatteryPad.transform, 0.1f, 1.5f));
        }
        lastChargedCellsHeader = cells;
    }

    /// <summary>
    /// Launch popup: with fewer cells than a battle of the selected drone takes, the low battery
    /// notification stays on the header until the battery has enough again.
    /// </summary>
    public bool CheckLowBattery()
    {
        if (PlayerData.ChargedCells >= PlayerData.SelectedDrone.batteryChargePerBattle)
            return false;

        lowBatteryNotification.SetActive(true);
        Mixpanel.SendEvent("Low Battery Notification");
        return true;
    }

    #endregion

    /// <summary>
    /// Launch popup: the rate-us screen, once, to a player who came back a few times and wins more
    /// than loses.
    /// </summary>
    public bool CheckRateUS()
    {
        if (PlayerPrefs.GetInt("RateUsShown", 0) != 0 || PlayerData.LaunchCount < 3 || PlayerData.Wins <= PlayerData.Losses)
            return false;

        PlayerPrefs.SetInt("RateUsShown", 1);
        rateUsScreen.SetActive(true);
        Mixpanel.SendEvent("Show Rate Us");
        return true;
    }

    /// <summary>
    /// Tells the game server to watch (or stop watching) this client's keep-alive messages.
    /// </summary>
    public void SendSetHeartbeat(bool enable)
    {
        if (!PlayerData.IsConnectedToTCP)
            return;

        CommunicationScript.instance.SendMessage(enable ? NetworkCommand.EnableHeartbeatCheck : NetworkCommand.DisableHearbeatCheck, null, true);
    }

    #region Video ad

    /// <summary>
    /// Loads the AdMob rewarded video. The handlers are static, so a menu loaded again does not add
    /// them twice; a closed video loads the next one.
    /// </summary>
    public void RequestGoogleVideoAd()
    {
        videoAdUnitId = adUnitId;

        RewardBasedVideoAd video = RewardBasedVideoAd.Instance;
        video.OnAdRewarded -= OnGoogleVideoRewarded;
        video.OnAdRewarded += OnGoogleVideoRewarded;
        video.OnAdClosed -= OnGoogleVideoClosed;
        video.OnAdClosed += OnGoogleVideoClosed;
        video.OnAdFailedToLoad -= OnGoogleVideoFailedToLoad;
        video.OnAdFailedToLoad += OnGoogleVideoFailedToLoad;

        if (!video.IsLoaded())
        {
            video.LoadAd(new AdRequest.Builder().Build(), videoAdUnitId);
        }
    }

    /// <summary>
    /// Plays the rewarded video for the green toolbox. The reward comes when the app resumes after a
    /// video watched to its end (CommunicationScript.OnApplicationPause → ProcessRewardAfterVideo);
    /// without a video ready nothing is shown and nothing is given.
    /// </summary>
    public void PlayVideoAd()
    {
        RewardBasedVideoAd video = RewardBasedVideoAd.Instance;
        if (!video.IsLoaded())
        {
            UI_Helper.ShowScreenMessage(TranslationsManager.Translate("key_no_video_ad"), Screen.height / 2, 4.0f, freeTimerToolboxWindow.transform.root);
            Mixpanel.SendEvent("Video Ad Not Available");
            RequestGoogleVideoAd();
            return;
        }

        // The pause of the video must not count as leaving the app.
        isInDroneBattlesVideo = false;
        isInAdVideo = true;
        Mixpanel.SendEvent("Play Video Ad");
        video.Show();
    }

    static void OnGoogleVideoRewarded(object sender, Reward reward)
    {
        isInDroneBattlesVideo = true;
    }

    static void OnGoogleVideoClosed(object sender, EventArgs args)
    {
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), videoAdUnitId);
    }

    static void OnGoogleVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Video ad failed to load : " + args.Message);
    }

    /// <summary>
    /// The reward of a watched video: the coins of the green toolbox for free, in the green toolbox
    /// window (OnGreenChestRewardDone closes it and refreshes the header). Given once per video.
    /// </summary>
    public void ProcessRewardAfterVideo()
    {
        isInDroneBattlesVideo = false;

        Price reward = new Price();
        reward.points = (uint)PlayerData.toolboxPacks[0].y;

        HideSideMenu();
        AudioManager.PlaySound(Sounds.OpenToolbox);
        // Type -1 takes no diamonds for the pack.
        ProcessToolboxReward(reward, -1, true);

        greenTimerToolboxWindow.rewardItemOne = (int)reward.points;
        greenTimerToolboxWindow.rewardItemTwo = (int)reward.diamonds;
        greenTimerToolboxWindow.gameObject.SetActive(true);

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Coins", reward.points);
        data.Add("Daily Green Toolboxes", PlayerData.DailyGreenToolboxesUsedCounter);
        Mixpanel.SendEvent("Video Ad Reward", data);
    }

    #endregion

    #region Friends

    /// <summary>
    /// Friends window: without Facebook the connect button; otherwise the friends who play, loaded
    /// once per scene (Facebook profile and friends, then their game accounts from the web service),
    /// and their online state from the game server.
    /// </summary>
    public void PopulateFriendsWindow()
    {
        Button btnConnect = btnFBConnect.GetComponent<Button>();
        btnConnect.onClick.RemoveAllListeners();
        btnConnect.onClick.AddListener(OnFacebookConnectClicked);

        Button btnRefresh = btnFriendsWindowRefresh.GetComponent<Button>();
        btnRefresh.onClick.RemoveAllListeners();
        btnRefresh.onClick.AddListener(CheckFacebookFriendsOnlineStatus);

        if (!FB.IsInitialized || !FB.IsLoggedIn)
        {
            btnFBConnect.SetActive(true);
            txtFacebookLoading.gameObject.SetActive(false);
            barFacebookLoading.gameObject.SetActive(false);
            friendsScroller.SetActive(false);
            noFriendsText.SetActive(false);
            btnFriendsWindowRefresh.SetActive(false);
            btnFriendsWindowInvite.SetActive(false);
            txtFriendsAutoRefresh.gameObject.SetActive(false);
            return;
        }

        if (receivedFacebookFriends.Count == 0)
        {
            LoadFacebookFriends();
        }
        else
        {
            ShowFriendsList();
            CheckFacebookFriendsOnlineStatus();
        }
    }

    /// <summary>Connect button of the friends window: the friends load once Facebook is logged in.</summary>
    public void OnFacebookConnectClicked()
    {
        FacebookManager.Login(LoadFacebookFriends);
    }

    /// <summary>The game's store page, opened by OnUpdateClicked and sent with an invite.</summary>
    const string storePageURL = "market://details?id=com.example.dronewars";

    /// <summary>
    /// Invite button of the friends window: Facebook's invite dialog with the store page that
    /// OnUpdateClicked opens (the game has no preview picture of its own, so the page stands for it).
    /// </summary>
    public void OnFriendsInviteClicked()
    {
        FacebookManager.AppInvite(storePageURL, storePageURL, null);
    }

    void LoadFacebookFriends()
    {
        btnFBConnect.SetActive(false);
        friendsScroller.SetActive(false);
        noFriendsText.SetActive(false);
        SetFacebookLoading(10);

        FacebookManager.GetMyProfileInfo(() =>
        {
            SetFacebookLoading(40);
            FacebookManager.GetMyFriends(() =>
            {
                SetFacebookLoading(70);
                RequestFriendsAccounts();
            });
        });
    }

    void SetFacebookLoading(int percent)
    {
        facebookLoadingPercent = percent;
        txtFacebookLoading.gameObject.SetActive(percent < 100);
        barFacebookLoading.gameObject.SetActive(percent < 100);
        txtFacebookLoading.text = string.Format("{0} {1}%", TranslationsManager.Translate("key_loading"), facebookLoadingPercent);
        barFacebookLoading.fillAmount = facebookLoadingPercent / 100f;
    }

    /// <summary>
    /// Asks the web service which of the Facebook friends play, sending this player's Facebook id
    /// with it so friends find this account too.
    /// </summary>
    void RequestFriendsAccounts()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("name", PlayerData.MyName);
        parameters.Add("fb_id", FacebookManager.myFacebookProfile != null ? FacebookManager.myFacebookProfile.fbId : string.Empty);
        parameters.Add("friends", FacebookManager.myFacebookFriends != null ? string.Join(",", FacebookManager.myFacebookFriends.Keys) : string.Empty);
        WebCommunication.instance.Call(WebCommunication.instance.facebookFriendsURL, parameters, OnFriendsAccountsReceived, true);
    }

    /// <summary>
    /// Lines "fbId\tnickname\trank\tgameId", one per friend with a game account. The list holds this
    /// player and those friends by rank, highest first; its order is the order of the online check.
    /// </summary>
    void OnFriendsAccountsReceived(string text)
    {
        receivedFacebookFriends.Clear();

        FacebookProfileInfo me = FacebookManager.myFacebookProfile;
        if (me != null)
        {
            me.nickname = PlayerData.MyName;
            me.rank = (int)PlayerData.Rank;
            me.gameID = PlayerData.ID;
            me.isOnline = true;
            receivedFacebookFriends.Add(me);
        }

        string[] lines = text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < lines.Length; i++)
        {
            string[] account = lines[i].Split('\t');
            int rank;
            uint gameId;
            FacebookProfileInfo friend;
            if (account.Length != 4 || !int.TryParse(account[2], out rank) || !uint.TryParse(account[3], out gameId)
                || FacebookManager.myFacebookFriends == null || !FacebookManager.myFacebookFriends.TryGetValue(account[0], out friend))
            {
                Debug.Log("Wrong friend line : " + lines[i]);
                continue;
            }
            friend.nickname = account[1];
            friend.rank = rank;
            friend.gameID = gameId;
            friend.isOnline = false;
            if (!receivedFacebookFriends.Contains(friend))
                receivedFacebookFriends.Add(friend);
        }

        receivedFacebookFriends.Sort((a, b) => b.rank.CompareTo(a.rank));
        for (int i = 0; i < receivedFacebookFriends.Count; i++)
        {
            receivedFacebookFriends[i].position = i + 1;
        }

        SetFacebookLoading(100);
        ShowFriendsList();
        CheckFacebookFriendsOnlineStatus();
    }

    void ShowFriendsList()
    {
        // Only this player in the list means no friend plays yet.
        noFriends = receivedFacebookFriends.Count <= 1;
        btnFBConnect.SetActive(false);
        noFriendsText.SetActive(noFriends);
        friendsScroller.SetActive(true);
        btnFriendsWindowInvite.SetActive(true);
        RefreshFriendItems();
    }

    void RefreshFriendItems()
    {
        for (int i = 0; i < facebookItems.Length; i++)
        {
            if (i < receivedFacebookFriends.Count)
                facebookItems[i].Populate(receivedFacebookFriends[i], this);
            else
                facebookItems[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Asks the game server which friends are online (the reply comes to OnFacebookOnlineCheckReceived
    /// while the friends window is open). Without a connection the list is shown as it is.
    /// </summary>
    public void CheckFacebookFriendsOnlineStatus()
    {
        SwitchFriendsRefreshIcon(true);
        if (receivedFacebookFriends.Count == 0)
            return;

        if (!PlayerData.IsConnectedToTCP)
        {
            RefreshFriendItems();
            return;
        }

        uint[] ids = new uint[receivedFacebookFriends.Count];
        for (int i = 0; i < ids.Length; i++)
        {
            ids[i] = receivedFacebookFriends[i].gameID;
        }
        CommunicationScript.instance.SendMessage(NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo { gameIds = ids }, false);
    }

    /// <summary>
    /// The online state of the friends, in the order they were asked for; the rows are filled again
    /// unless a challenge is running on them.
    /// </summary>
    public void OnFacebookOnlineCheckReceived(bool[] results)
    {
        if (results == null || isWaitingChallengeResponse)
            return;

        for (int i = 0; i < results.Length && i < receivedFacebookFriends.Count; i++)
        {
            receivedFacebookFriends[i].isOnline = results[i];
        }
        RefreshFriendItems();
    }

    public void OnProfileOnlineCheckReceived(bool isOnline)
    {
        profileWindow.SetPlayerState(isOnline);
    }

    /// <summary>
    /// While a challenge waits for its answer no other friend can be challenged; the challenged row
    /// (exceptGameId) shows its own countdown and this player's row has no button.
    /// </summary>
    public void DisableBattleButtonsAllFriends(uint exceptGameId)
    {
        for (int i = 0; i < facebookItems.Length; i++)
        {
            UIFacebookFriendItem item = facebookItems[i];
            if (!item.gameObject.activeSelf || item.fbProfile == null || item.fbProfile.gameID == exceptGameId || item.fbProfile.gameID == PlayerData.ID)
                continue;
            item.DisableBattleButton(TranslationsManager.Translate("key_battle"));
        }
    }

    /// <summary>
    /// The refresh button (true) or, during a countdown, the auto refresh text (false).
    /// </summary>
    public void SwitchFriendsRefreshIcon(bool refreshing)
    {
        btnFriendsWindowRefresh.SetActive(refreshing);
        txtFriendsAutoRefresh.gameObject.SetActive(!refreshing);
    }

    #endregion

    #region Challenges

    /// <summary>
    /// A friend or player challenges this one (info: the challenger's game id and name). The popup
    /// counts down on its decline button and declines when time runs out; a player already busy
    /// with a challenge declines at once.
    /// </summary>
    public void OnChallengeReceived(ChallengeInfo info)
    {
        if (isWaitingChallengeResponse || challengePopupCoroutine != null)
        {
            SendChallengeAnswer(NetworkCommand.DeclineChallengePlayer, info.playerId);
            return;
        }

        challengerGameID = info.playerId;
        txtChallengePopup.text = string.Format(TranslationsManager.Translate("key_challenged_by"), info.playerName);
        challengedPopup.gameObject.SetActive(true);
        challengedPopup.enabled = true;
        AudioManager.PlaySound(Sounds.OpponentFound);

        challengePopupCoroutine = StartCoroutine(ChallengePopupCountdown());
    }

    IEnumerator ChallengePopupCountdown()
    {
        // 10 down to 0, so the answer reaches the challenger before its 12 second wait ends.
        for (int seconds = 10; seconds >= 0; seconds--)
        {
            txtChallengePopupDeclineButton.text = string.Format("{0} ({1})", TranslationsManager.Translate("key_decline"), seconds);
            yield return new WaitForSeconds(1f);
        }
        challengePopupCoroutine = null;
        DeclineChallenge();
    }

    /// <summary>
    /// Accept button of the challenged popup: the server starts the friendly duel (StartDuel). With
    /// too few cells the challenge is declined and the battery window opens.
    /// </summary>
    public void AcceptChallenge()
    {
        CloseChallengePopup();
        if (PlayerData.ChargedCells < PlayerData.SelectedDrone.batteryChargePerBattle)
        {
            SendChallengeAnswer(NetworkCommand.DeclineChallengePlayer, challengerGameID);
            showNotEnoughBattery = true;
            ShowBatteryWindow();
            return;
        }
        SendChallengeAnswer(NetworkCommand.ConfirmChallengePlayer, challengerGameID);
        Mixpanel.SendEvent("Challenge Accepted");
    }

    /// <summary>Decline button of the challenged popup (and its countdown).</summary>
    public void DeclineChallenge()
    {
        CloseChallengePopup();
        SendChallengeAnswer(NetworkCommand.DeclineChallengePlayer, challengerGameID);
    }

    void CloseChallengePopup()
    {
        if (challengePopupCoroutine != null)
        {
            StopCoroutine(challengePopupCoroutine);
            challengePopupCoroutine = null;
        }
        challengedPopup.gameObject.SetActive(false);
    }

    void SendChallengeAnswer(NetworkCommand answer, uint challengerId)
    {
        CommunicationScript.instance.SendMessage(answer, new ChallengeInfo()
        {
            playerId = challengerId,
            playerName = PlayerData.MyName
        });
    }

    public void OnChallengeNotOnlineReceived(uint playerId)
    {
        ChallengeNotHappening(playerId, TranslationsManager.Translate("key_offline"));
    }

    public void OnChallengeOccupiedReceived(uint playerId)
    {
        ChallengeNotHappening(playerId, TranslationsManager.Translate("key_player_busy"));
    }

    public void OnChallengeDeclinedReceived(ChallengeInfo info)
    {
        ChallengeNotHappening(info.playerId, TranslationsManager.Translate("key_challenge_declined"));
    }

    /// <summary>
    /// The challenge to playerId ended without a duel: the friend's row or the open profile shows
    /// why, and input is free again.
    /// </summary>
    void ChallengeNotHappening(uint playerId, string message)
    {
        isWaitingChallengeResponse = false;
        blockRaycastGroup.SetActive(false);

        if (friendsWindow.gameObject.activeSelf)
        {
            for (int i = 0; i < facebookItems.Length; i++)
            {
                UIFacebookFriendItem item = facebookItems[i];
                if (item.gameObject.activeSelf && item.fbProfile != null && item.fbProfile.gameID == playerId)
                {
                    item.BattleNotHappening(message);
                    return;
                }
            }
        }
        if (profileWindow.gameObject.activeSelf)
        {
            profileWindow.BattleNotHappening(message);
        }
    }

    #endregion
}
