using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Assets.SimpleAndroidNotifications;
using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 9, the menu's other jobs from the start: J6 (menu tutorial), J23 (arenas), J26 (video ad), J27 (no cells),
// J35 (friends), J37/J38 (volumes, language kept), J39 (rate us), J40 (reminders), J41 (back key), J42 (analytics).
// The online marks of the friends come from the game server (helper "network"); the battery window's display and the
// language switch itself are MenuSceneTests'.
public class MenuMiscTests : MenuWebTest
{

    public MenuMiscTests()
    {
        FB.TestReset();
        NotificationManager.Scheduled.Clear();
    }

    public override void Dispose()
    {
        base.Dispose();
        FB.TestReset();
        // No video stays loaded for the next test.
        RewardBasedVideoAd.FillForTests = false;
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), "none");
    }

    /// <summary>A player who has been through the menu tutorial starts the game again.</summary>
    static MenuSceneScript ReturningPlayer(string name)
    {
        Register(name);
        PlayerData.MenuTutorialState = 4;
        return Restart();
    }

    /// <summary>The next start on the same device: the saved data read again from its file.</summary>
    static MenuSceneScript Restart()
    {
        Engine.Reset();
        PlayerPrefs.Reload();
        return StartGame();
    }

    static string[] Events(string prefix)
    {
        return Mixpanel.Calls.Where(c => c.Kind == "event" && c.Name.StartsWith(prefix)).Select(c => c.Name).ToArray();
    }

    // ---------------------------------------------------------------- J6

    [Fact]
    public void TheGuidedMenuTutorialStepsThroughItsStates()
    {
        // Back from the duel tutorials (Tutorial_1 leaves state 2 and 1200 coins): the power-ups step.
        NewDevice();
        PlayerData.TutorialState = 2;
        PlayerData.Points = 1200;
        Load("Splash");
        Run(6f);
        Assert.True(RunUntil(() => Menu != null && Menu.tutorialPowerUpHandOne.activeSelf));
        var menu = Menu;
        menu.ShowPowerUps();
        menu.powerUpItems.First(i => i.powerUp == PlayerData.StunPowerUp).Upgrade();
        Assert.Equal(3, PlayerData.TutorialState);
        Assert.Equal(1, PlayerData.StunPowerUp.currentLevel);
        Run(1.1f);
        Assert.True(menu.tutorialPowerUpHandThree.activeSelf);

        // Back on the main window the menu starts again for good: register, then the menu tutorial.
        var tutorialMenu = menu;
        menu.ShowMainWindow();
        Assert.True(RunUntil(() => Menu != null && Menu != tutorialMenu));
        Settle();
        menu = Menu;
        Assert.Equal(4, PlayerData.TutorialState);
        Mixpanel.Calls.Clear();
        Submit("Tutee");
        Assert.True(RunUntil(() => PlayerData.IsRegistered));
        Assert.True(menu.tutorialPopups.activeSelf);
        // (Without a game server to reach, the app starts again once: the menu is a new one.)
        Settle();
        menu = Menu;
        Assert.Equal(0, PlayerData.MenuTutorialState);

        menu.ShowDroneShopTutorial();
        Assert.True(RunUntil(() => menu.dronesShopWindow.gameObject.activeSelf && !menu.droneShopScrollerSnap.isAutosliding));
        menu.BuyDrone();
        Assert.Equal(1, PlayerData.MenuTutorialState);
        Assert.False(DroneData.allDrones[0].isBought);
        menu.ShowMainWindow();
        Assert.True(menu.unlockedChestHand.activeSelf);

        menu.OnFreeChestRewardClicked();
        menu.OnFreeChestRewardDone();
        Assert.Equal(2, PlayerData.MenuTutorialState);
        Assert.True(menu.mapTutorialHand.activeSelf);

        menu.ShowMapsWindow();
        Run(0.1f);
        Assert.Equal(4, PlayerData.MenuTutorialState);
        menu.ShowMainWindow();
        Assert.True(menu.multiplayerHand.activeSelf);
        Assert.False(menu.mapTutorialHand.activeSelf);
        Assert.Equal(new[] { "Show Menu Tutorial State 0", "Show Menu Tutorial State 1", "Show Menu Tutorial State 2",
                             "Show Menu Tutorial State 3" }, Events("Show Menu Tutorial State"));
    }

    [Fact]
    public void APlayerOfRankFortyOrMoreSkipsTheMenuTutorial()
    {
        var menu = Register("Vet");
        Assert.Equal(0, PlayerData.MenuTutorialState);
        WinDuels(45, 5);

        menu = Restart();
        Assert.Equal(45u, PlayerData.Rank);
        Assert.Equal(4, PlayerData.MenuTutorialState);
        Assert.False(menu.tutorialPopups.activeSelf);
    }

    // ---------------------------------------------------------------- J23

    [Fact]
    public void TheArenasWindowShowsTheProgressAndANewArenasRewardIsGivenOnce()
    {
        // Registering starts the menu tutorial, which marks the first arena as newly unlocked.
        var menu = Register("Ann");
        Assert.True(PlayerData.HasUnlockedNewMap);
        Assert.Equal("3%", menu.txtMapsButtonProgress.text); // rank 10 of the 300 of the next arena
        uint coins = PlayerData.Points;

        menu.ShowMapsWindow();
        Run(1f);
        Assert.Contains("300+", menu.txtsMapsThresholds[1].text);
        Assert.True(menu.newMapRewardWindow.activeSelf);
        Assert.Equal(coins + 500, PlayerData.Points);
        Assert.False(PlayerData.HasUnlockedNewMap);

        menu.newMapRewardWindow.GetComponentInChildren<Button>().OnPointerClick(null);
        Assert.False(menu.newMapRewardWindow.activeSelf);
        Run(1.5f);
        Assert.Equal(PlayerData.NumberFormat((int)(coins + 500), true), menu.txtHeaderPoints.text);
        menu.ShowMainWindow();
        menu.ShowMapsWindow();
        Run(1f);
        Assert.False(menu.newMapRewardWindow.activeSelf);
        Assert.Equal(coins + 500, PlayerData.Points);
    }

    [Fact]
    public void ReachingTheNextArenasRankUnlocksItAndItsBonusComesWithTheArenasWindow()
    {
        var menu = ReturningPlayer("Ann");
        PlayerData.HasUnlockedNewMap = false;
        PlayerData.IncrementRank(290);
        Assert.Equal(1, PlayerData.UnlockedMapId);
        Assert.True(PlayerData.HasUnlockedNewMap);
        menu.PopulateHeader();
        Assert.Equal("0%", menu.txtMapsButtonProgress.text); // 300 of 300..900 toward the third arena
        uint coins = PlayerData.Points;

        menu.ShowMapsWindow();
        Run(1f);
        Assert.Equal(coins + 1000, PlayerData.Points);
        Assert.False(PlayerData.HasUnlockedNewMap);
    }

    // ---------------------------------------------------------------- J26

    [Fact]
    public void AVideoAdGivesItsRewardOnlyWhenOneWasReadyAndOnceWhenThePlayerComesBack()
    {
        var menu = ReturningPlayer("Ann");
        uint coins = PlayerData.Points;

        // The ad stand-in has no video: a message, no reward, and a pause and resume give none either.
        menu.ShowGreenToolboxVideoAd();
        Engine.ApplicationPause(true);
        Engine.ApplicationPause(false);
        Run(0.1f);
        Assert.Equal(coins, PlayerData.Points);
        Assert.False(menu.greenTimerToolboxWindow.gameObject.activeSelf);
        Assert.Equal(1, PlayerData.DailyGreenToolboxesUsedCounter);

        // A video made ready: nothing is given while it plays (up to its close), the reward comes on the way back.
        RewardBasedVideoAd.FillForTests = true;
        menu.RequestGoogleVideoAd();
        uint atClose = 0;
        EventHandler<EventArgs> closed = (s, e) => atClose = PlayerData.Points;
        RewardBasedVideoAd.Instance.OnAdClosed += closed;
        menu.ShowGreenToolboxVideoAd();
        RewardBasedVideoAd.Instance.OnAdClosed -= closed;
        Assert.Equal(coins, atClose);
        Assert.Equal(coins + (uint)PlayerData.toolboxPacks[0].y, PlayerData.Points);
        Assert.True(menu.greenTimerToolboxWindow.gameObject.activeSelf);
        // The ad's own pause schedules no reminders.
        Assert.Empty(NotificationManager.Scheduled);

        Engine.ApplicationPause(true);
        Engine.ApplicationPause(false);
        Assert.Equal(coins + (uint)PlayerData.toolboxPacks[0].y, PlayerData.Points);
    }

    [Fact]
    public void OnceTheDailyQuotaIsReachedNoVideoIsPlayed()
    {
        var menu = ReturningPlayer("Ann");
        RewardBasedVideoAd.FillForTests = true;
        menu.RequestGoogleVideoAd();
        PlayerData.DailyGreenToolboxesUsedCounter = 5;
        uint coins = PlayerData.Points;

        menu.ShowGreenToolboxVideoAd();
        Assert.Equal(coins, PlayerData.Points);
        Assert.Equal(5, PlayerData.DailyGreenToolboxesUsedCounter);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
    }

    // ---------------------------------------------------------------- J27

    [Fact]
    public void ABattleWithoutEnoughCellsIsRefusedWithTheBatteryWindow()
    {
        var menu = ReturningPlayer("Ann");
        PlayerData.ChargedCells = 0;

        menu.ShowMultiPlayerWindow();
        Assert.False(menu.multiplayerWindow.gameObject.activeSelf);
        Assert.True(menu.batteryWindow.gameObject.activeInHierarchy);
        Assert.Equal(string.Format(TranslationsManager.Translate("key_not_enough_battery"), PlayerData.SelectedDrone.batteryChargePerBattle),
                     menu.txtBatteryHeader.text);
        Assert.True(menu.notEnoughtBatteSign.activeSelf);
        Assert.Equal(0, PlayerData.ChargedCells);

        // Its charge button opens the shop at the batteries.
        menu.txtButtonBatteryCharge.GetComponentInParent<Button>().OnPointerClick(null);
        Assert.True(menu.shopWindow.gameObject.activeSelf);
        Assert.False(menu.batteryWindow.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AChallengeAcceptedWithoutEnoughCellsIsDeclinedWithTheBatteryWindow()
    {
        var menu = ReturningPlayer("Ann");
        PlayerData.ChargedCells = 0;
        menu.OnChallengeReceived(new ChallengeInfo { playerId = 77, playerName = "Bob" });
        Assert.True(menu.challengedPopup.gameObject.activeSelf);

        menu.AcceptChallenge();
        Assert.False(menu.challengedPopup.gameObject.activeSelf);
        Assert.True(menu.batteryWindow.gameObject.activeInHierarchy);
        Assert.DoesNotContain(Mixpanel.Calls, c => c.Name == "Challenge Accepted");
    }

    // ---------------------------------------------------------------- J35

    [Fact]
    public void TheFriendsWindowAsksForFacebookThenListsTheFriendsWhoPlay()
    {
        // Their pictures are at an address the web service answers.
        const string picture = "https://games.example/dronewars/version.php";
        var bob = new FB.TestUser("1001", "Bob Builder", pictureUrl: picture);
        var ann = new FB.TestUser("1002", "Ann Smith", pictureUrl: picture);
        var carl = new FB.TestUser("1003", "Carl Nogame");

        // Bob: no Facebook account on the device, so the login is refused and the window keeps asking.
        var menu = Register("Bob");
        WinDuels(57, 4);
        menu.ShowFriendsWindow();
        Assert.True(menu.btnFBConnect.activeSelf);
        Assert.False(menu.friendsScroller.activeSelf);
        menu.btnFBConnect.GetComponent<Button>().onClick.Invoke();
        Assert.False(FB.IsLoggedIn);
        Assert.True(menu.btnFBConnect.activeSelf);
        // With his account on the device the login goes through and his Facebook id is kept by the web service.
        FB.TestLogIn(bob, ann, carl);
        menu.btnFBConnect.GetComponent<Button>().onClick.Invoke();
        Assert.True(RunUntil(() => menu.friendsScroller.activeSelf));
        Assert.True(menu.noFriendsText.activeSelf);

        // Ann on her own device: Bob plays, Carl does not; the rows are by rank, hers without a battle button.
        FB.TestReset();
        menu = Register("Ann");
        FB.TestLogIn(ann, bob, carl);
        menu.ShowFriendsWindow();
        Sprite[] blank = menu.facebookItems.Select(r => r.imgProfile.sprite).ToArray();
        Assert.True(menu.btnFBConnect.activeSelf);
        menu.btnFBConnect.GetComponent<Button>().onClick.Invoke();
        Assert.True(RunUntil(() => menu.friendsScroller.activeSelf));
        Assert.False(menu.btnFBConnect.activeSelf);
        Assert.False(menu.noFriendsText.activeSelf);
        var rows = menu.facebookItems.Where(r => r.gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { "1. Bob Bob Builder 57", "2. Ann Ann Smith 10" },
                     rows.Select(r => r.txtPosition.text + " " + r.txtNickname.text + " " + r.txtName.text + " " + r.txtRank.text));
        Assert.False(rows[1].btnBattle.gameObject.activeSelf);
        // Each row gets its picture, though the rows were filled once more as their online marks came.
        Assert.True(RunUntil(() => rows[0].imgProfile.sprite != blank[0] && rows[1].imgProfile.sprite != blank[1]));

        // Her invite goes to Facebook's invite dialog, which sends it.
        Assert.Contains(Logged(menu.btnFriendsWindowInvite.GetComponent<Button>()), l => l.StartsWith("AppInviteCallback : {\"didComplete\":true"));
    }

    // ---------------------------------------------------------------- J39

    [Fact]
    public void TheRateUsScreenOpensTheStorePageOrCloses()
    {
        var menu = ReturningPlayer("Ann");
        PlayerData.Wins = 1;
        PlayerData.LaunchCount = 3;
        Assert.True(menu.CheckRateUS());
        var buttons = menu.rateUsScreen.GetComponentsInChildren<Button>();
        Assert.Contains("OpenURL: market://details?id=com.example.dronewars", Logged(buttons[0]));
        buttons[1].OnPointerClick(null);
        Assert.False(menu.rateUsScreen.activeSelf);
    }

    /// <summary>What the game logs while the button is clicked.</summary>
    static List<string> Logged(Button button)
    {
        var log = new List<string>();
        Engine.Log = log.Add;
        try { button.OnPointerClick(null); }
        finally { Engine.Log = Console.WriteLine; }
        return log;
    }

    // ---------------------------------------------------------------- J37, J38

    [Fact]
    public void TheVolumesSetInTheSettingsAreKeptForTheNextStart()
    {
        var menu = ReturningPlayer("Ann");
        menu.ShowSettingsWindow();
        menu.soundsSlider.value = 0.25f;
        menu.musicSlider.value = 0.5f;
        Assert.Equal(0.25f, PlayerData.SoundsVolume);
        Assert.Equal(0.5f, AudioManager.instance.GetComponents<AudioSource>()[0].volume);

        menu = Restart();
        menu.ShowSettingsWindow();
        Assert.Equal(0.25f, menu.soundsSlider.value);
        Assert.Equal(0.5f, menu.musicSlider.value);
        Assert.Equal(0.5f, AudioManager.instance.GetComponents<AudioSource>()[0].volume);
    }

    [Fact]
    public void TheSettingsVolumeMovesTheSoundsAndTheMusicTogether()
    {
        var menu = ReturningPlayer("Ann");
        menu.ShowSettingsWindow();
        menu.sldSettingsVolume.value = 0.4f;
        Assert.Equal(0.4f, PlayerData.SoundsVolume);
        Assert.Equal(0.4f, PlayerData.MusicVolume);
    }

    [Fact]
    public void TheLanguageChosenIsKeptForTheNextStart()
    {
        StartWebService("key_facebook_connect|Connexion\nkey_change_language|Passer en {0} ?\nkey_battery_manager|Batterie\n");

        var menu = ReturningPlayer("Ann");
        menu.ShowSettingsWindow();
        menu.languageButtonsParent.GetChild(TranslationsManager.allLanguages.Keys.ToList().IndexOf("fr")).GetComponent<Button>().onClick.Invoke();
        menu.btnConfirmationOK.onClick.Invoke();
        Assert.True(RunUntil(() => TranslationsManager.Translate("key_battery_manager") == "Batterie"));

        // The next start asks for the kept language (same version: the saved file is read), French from the start.
        // (The splash's 5.5 s give the web service time to answer; here game time runs faster, so wait for it.)
        TranslationsManager.isInitialized = false;
        Engine.Reset();
        PlayerPrefs.Reload();
        PlayerData.isLoggedIn = false;
        Load("Splash");
        Assert.True(RunUntil(() => TranslationsManager.isInitialized));
        Run(6f);
        Settle();
        menu = Menu;
        Assert.Equal("fr", TranslationsManager.LanguageCode);
        Assert.Equal("Batterie", TranslationsManager.Translate("key_battery_manager"));
        menu.ShowSettingsWindow();
        Assert.Equal("Français", menu.txtSettingsCurrentLanguage.text);
        menu.ShowFriendsWindow();
        Engine.Step(0.02f);
        Assert.Equal("Connexion", menu.btnFBConnect.GetComponentInChildren<Text>().text);

        // A start with the web service out of reach reads the saved French file too.
        Environment.SetEnvironmentVariable("GAME_WEB_URL", "http://127.0.0.1:" + FreePort() + "/");
        TranslationsManager.isInitialized = false;
        Engine.Reset();
        Load("Splash");
        Assert.True(RunUntil(() => TranslationsManager.isInitialized));
        Assert.Equal("fr", TranslationsManager.LanguageCode);
        Assert.Equal("Batterie", TranslationsManager.Translate("key_battery_manager"));
    }

    // ---------------------------------------------------------------- J40

    [Fact]
    public void PausingSchedulesTheRemindersAndResumingClearsThem()
    {
        ReturningPlayer("Ann");
        Engine.ApplicationPause(true);
        Assert.Equal(3, NotificationManager.Scheduled.Count); // the day 1, 5 and 10 reminders
        Assert.All(NotificationManager.Scheduled, n => Assert.Equal(12, n.DueTime.AddSeconds(30).Hour));

        Engine.ApplicationPause(false);
        Assert.Empty(NotificationManager.Scheduled);

        // Paused again: scheduled again, once.
        Engine.ApplicationPause(true);
        Assert.Equal(3, NotificationManager.Scheduled.Count);
    }

    [Fact]
    public void AToolboxAndABatteryDueLaterGetTheirOwnReminders()
    {
        ReturningPlayer("Ann");
        PlayerData.RemainingTimeUntillFreeChest = 4 * 3600;
        for (int i = 0; i < 5; i++) PlayerData.DecrementBatteryChargeOnBattle(); // full again in 75 minutes

        Engine.ApplicationPause(true);
        Assert.Equal(5, NotificationManager.Scheduled.Count);
        Assert.Contains(NotificationManager.Scheduled, n => n.Message == "Toolbox of coins and diamonds is unlocked now!");
        Assert.Contains(NotificationManager.Scheduled, n => n.Message == "Your drone is fully charged!" && n.Delay >= TimeSpan.FromMinutes(74));
    }

    // ---------------------------------------------------------------- J41

    [Fact]
    public void TheBackKeyOnTheMainWindowAsksToLeaveAndYesRecordsTheClose()
    {
        var menu = ReturningPlayer("Ann");
        Assert.True(menu.mainWindow.gameObject.activeSelf);
        Back();
        Assert.True(menu.confirmationWindow.gameObject.activeSelf);
        Assert.Equal(TranslationsManager.Translate("key_confirm_exit_game"), menu.txtConfirmationWindowMessage.text);

        menu.btnConfirmationOK.onClick.Invoke();
        Assert.False(menu.confirmationWindow.gameObject.activeSelf);
        Assert.True(Engine.QuitRequested);
        Engine.ApplicationQuit(); // the start ends the game as the engine does
        Assert.InRange(PlayerData.ToUnixTime(DateTime.Now) - PlayerData.AppClosedTimeStamp, 0, 2);
        Assert.False(CommunicationScript.instance.isRunning);
    }

    [Fact]
    public void TheBackKeyClosesAPopupBeforeItsWindow()
    {
        var menu = ReturningPlayer("Ann");
        menu.ShowPowerUps();
        menu.ShowNothEnoughResourcesWindow();
        Back();
        Assert.False(menu.bsNotEnoughResourcesScreen.gameObject.activeSelf);
        Assert.True(menu.powerUpsWindow.gameObject.activeSelf);
        Back();
        Assert.True(menu.mainWindow.gameObject.activeSelf);

        // A popup inside a closed window (the arenas' tip, shown by the tutorial's timer) is not taken for an open one.
        menu.mapInfoPopup.SetActive(true);
        menu.ShowSettingsWindow();
        Back();
        Assert.True(menu.mainWindow.gameObject.activeSelf);
    }

    [Fact]
    public void TheBackKeyDoesNothingDuringTheMenuTutorial()
    {
        var menu = Register("Ann");
        Assert.Equal(0, PlayerData.MenuTutorialState);
        menu.ShowSettingsWindow();
        Back();
        Assert.True(menu.settingsWindow.gameObject.activeSelf);
        Assert.False(menu.confirmationWindow.gameObject.activeSelf);
    }

    // ---------------------------------------------------------------- J42

    [Fact]
    public void TheAnalyticsEventsOfAStartAreRecorded()
    {
        // A fresh app: its Mixpanel set-up runs again.
        Mixpanel.Token = null;
        Mixpanel.SuperProperties.Clear();
        Mixpanel.Calls.Clear();
        var menu = Register("Ann");
        menu.ShowSettingsWindow();

        Assert.Equal("Game Started", Mixpanel.Calls.First(c => c.Kind == "event").Name);
        Assert.Equal("Android", Mixpanel.Calls.First().Properties["platform"].ToString());
        Assert.Contains(Mixpanel.Calls, c => c.Kind == "profile_add" && c.Name == "Launches");
        Assert.Contains(Mixpanel.Calls, c => c.Kind == "profile" && c.Name == "Ann");
        string[] events = Mixpanel.Calls.Where(c => c.Kind == "event").Select(c => c.Name).ToArray();
        Assert.True(Array.IndexOf(events, "Register") < Array.IndexOf(events, "Show Menu Tutorial State 0"));
        Assert.Equal("Open Settings Window", events.Last());

        string[] appEvents = FB.LoggedAppEvents.Select(e => e.Name).ToArray();
        Assert.Contains(AppEventName.ActivatedApp, appEvents);
        Assert.Contains(AppEventName.CompletedTutorial, appEvents);
        Assert.Contains(AppEventName.CompletedRegistration, appEvents);
    }
}
