using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The build list: what Unity's build settings and scene files give the game. Each scene's builder creates the
// scene's root objects with their scripts and sets the values the scene file would set: references between the
// scene's own objects where the code needs the same object, objects that start inactive, array lengths, positions,
// and the texts a screen shows. Every other serialized field the code only uses gets a placeholder from the engine.
public static class BuildList
{
    public static void Register()
    {
        Engine.RegisterScene("Splash", 0, Splash);
        Engine.RegisterScene("Tutorial_0", 1, () => Tutorial(0));
        Engine.RegisterScene("Tutorial_1", 2, () => Tutorial(1));
        Engine.RegisterScene("Tutorial_2", 3, () => Tutorial(2));
        Engine.RegisterScene("MenuScene", 4, MenuScene);
        // No code names build index 5.
        for (int map = 0; map < 4; map++)
        {
            int mapId = map;
            Engine.RegisterScene("PlayScene_" + mapId, 6 + mapId, () => PlayScene(mapId));
        }
    }

    // ---------------------------------------------------------------- Splash

    static void Splash()
    {
        // Kept across scenes: each one DontDestroyOnLoads itself in Awake (a second copy removes itself).
        Add<CommunicationScript>("CommunicationScript").menuScript = None<MenuSceneScript>(); // the menu registers itself
        Add<WebCommunication>("WebCommunication");
        Add<AudioManager>("AudioManager").clips = new AudioClip[Enum.GetValues(typeof(Sounds)).Length];
        Add<FacebookManager>("FacebookManager");

        MainCamera(6f);
        var canvas = Canvas();
        var splash = Add<SplashScript>("SplashScript");
        // The intro: the drone appears, then the rocket flies from its start at it.
        splash.drone = Obj("drone", null, false);
        splash.target = splash.drone.transform;
        splash.startPosition = Obj("rocketStart").transform;
        splash.startPosition.position = new Vector3(-14f, 3f, 0f);
        splash.rocketPrefab = Add<RocketScript>("Rocket", null, false);

        splash.splashScreen = Obj("splashScreen", canvas, false);
        splash.splashScreeniPad = Obj("splashScreeniPad", canvas, false);
        splash.updateScreen = Obj("updateScreen", canvas, false);
        Label(splash.updateScreen, "txtMustUpdate", "A new version of the game is out. Please update to play.").gameObject
            .AddComponent<UI_Translator>().key = "key_must_update";
        splash.errorScreen = Obj("errorScreen", canvas, false);
        Label(splash.errorScreen, "txtError", "No connection to the game server. Check your internet connection and start again.");
        splash.chooseAccountScreen = Obj("chooseAccountScreen", canvas, false);
        Label(splash.chooseAccountScreen, "txtChooseAccount", "Choose an account");
        splash.inputName = Add<InputField>("inputName", splash.chooseAccountScreen);
    }

    // ---------------------------------------------------------------- MenuScene

    static void MenuScene()
    {
        MainCamera(6f);
        var canvas = Canvas();
        var m = Add<MenuSceneScript>("MenuSceneScript", canvas);
        // Diamonds are bought with real money, through the Purchaser.
        m.isUsingRealPayments = true;
        var purchaser = Add<Purchaser>("Purchaser");
        purchaser.menuScript = m;
        purchaser.loadingScreen = Obj("purchaseLoadingScreen", canvas, false);

        // The loading screen over the menu while it starts: child 0 holds the iPad and the wide image.
        m.splashScreen = Obj("splashScreen", canvas);
        var splashImages = Obj("splashImages", m.splashScreen);
        Obj("splashImageiPad", splashImages);
        Obj("splashImage", splashImages);
        Parts(m, m.splashScreen, "txtSplashScreenProgress", "imgSplashScreenProgressBar");
        m.fadeScript = Add<FadeOutScript>("fadeScreen", canvas, false);
        m.fadeScript.time = 1f;
        // The loading screen of a duel, with a tip.
        var tips = Add<TipsManager>("TipsManager", canvas);
        tips.txtTarget = Label(Obj("tipScreen", tips, false), "txtTip", "");

        // Header; the tutorial popups sit in it, and the tutorial switches its buttons off.
        m.headerBetweenPos = Add<BetweenPosition>("header", canvas);
        var header = m.headerBetweenPos;
        m.txtHeaderName = Label(header, "txtHeaderName", "");
        m.txtHeaderRank = Rolling(header, "txtHeaderRank");
        m.txtHeaderPoints = Rolling(header, "txtHeaderPoints");
        m.txtPlayerDiamonds = Rolling(header, "txtPlayerDiamonds");
        m.tutorialPopups = Obj("tutorialPopups", header, false);
        foreach (string button in new[] { "btnShop", "btnDroneShop", "btnGarage", "btnSettings" })
            Add<Button>(button, header);
        m.lowBatteryNotification = Obj("lowBatteryNotification", header, false);
        m.notEnoughtBatteSign = Obj("notEnoughtBatteSign", header, false);
        Parts(m, header, "imgBatteryPad");

        // Windows: the main window is up, the others open through the Show* methods.
        m.mainWindow = Add<BetweenScale>("mainWindow", canvas);
        m.multiplayerWindow = Window(canvas, "multiplayerWindow");
        m.leaderBoardWindow = Window(canvas, "leaderBoardWindow");
        m.registerWindow = Window(canvas, "registerWindow");
        m.powerUpsWindow = Window(canvas, "powerUpsWindow");
        m.dronesShopWindow = Window(canvas, "dronesShopWindow");
        m.dronesGarageWindow = Window(canvas, "dronesGarageWindow");
        m.shopWindow = Window(canvas, "shopWindow");
        m.achievementsWindow = Window(canvas, "achievementsWindow");
        m.mapsWindow = Obj("mapsWindow", canvas, false);
        m.friendsWindow = Window(canvas, "friendsWindow");
        m.settingsWindow = Window(canvas, "settingsWindow");
        m.batteryWindow = Add<BetweenScale>("batteryWindow", Obj("batteryWindowParent", canvas, false));

        // Main window: the chests and the maps button.
        Parts(m, m.mainWindow, "txtChestRemainingTime", "txtCratesChestText", "txtMapsButtonProgress", "imgMapsButtonImage");
        m.imgMapsButtonProgress = Add<Image>("imgMapsButtonProgress", Obj("mapsButtonProgress", m.mainWindow));
        m.newMapUnlockedNotification = Obj("newMapUnlockedNotification", m.mainWindow, false);
        m.newDroneUnlockedNotification = Obj("newDroneUnlockedNotification", m.mainWindow, false);
        m.newDroneUnlockedNotificationMiddleMenu = Obj("newDroneUnlockedNotificationMiddleMenu", m.mainWindow, false);
        m.unclaimedAchievement = Obj("unclaimedAchievement", m.mainWindow, false);
        m.mainButtonAnimations = new Animator[4];

        // Register window.
        Parts(m, m.registerWindow, "txtRegisterNickname", "txtRegisterPassword", "txtRegisterButtonText", "btnRegister", "txtStatus");

        // Multiplayer window: status, the opponent found and his drone.
        Parts(m, m.multiplayerWindow, "txtMultiplayerStatus", "txtMultiplayerEstimatedTime", "txtMulitplayerMapName",
              "imgMultplayerMap", "btnCloseMultiplayer", "magnifyingGlass");
        m.multiplayerOpponentInfoParent = Obj("opponentInfo", m.multiplayerWindow, false);
        Parts(m, m.multiplayerOpponentInfoParent, "txtMultiplayerOpponentName", "txtMultiplayerOpponentRank",
              "txtMultiplayerOpponentWins", "txtMultiplayerOpponentLosses");
        m.multiplayerDroneImagesParent = DroneImages(Obj("opponentDrone", m.multiplayerWindow, false), "droneImages");
        m.multiplayerTutorialBubble = Obj("multiplayerTutorialBubble", Obj("multiplayerTutorialBubbleParent", canvas, false));

        // Leaderboards: overall, daily and weekly, each a scroller; the weekly prize is normal or special.
        var boards = m.leaderBoardWindow;
        Parts(m, boards, "txtOverallLeaderboard", "txtDailyLeaderboard", "txtWeeklyLeaderboard", "txtLeaderBoardLoading",
              "txtDailyBoardLoading", "txtWeeklyBoardLoading", "ipfSearchPlayer", "btnSearchPlayer", "imgGlobalLeaderboardButton",
              "imgLocalLeadeboardButton", "leaderboardSpecialWeekNotificationIcon", "weeklyNormalButtonParent", "weeklySpecialButtonParent");
        m.btnOverallLeaderboard = Add<Button>("btnOverallLeaderboard", boards);
        m.btnOverallLeaderboard.onClick.AddPersistentListener(m.ShowLeaderBoard);
        m.btnShowWeeklyRules = Add<Button>("btnShowWeeklyRules", Obj("weeklyRules", boards));
        m.overallLeaderBoardParent = Obj("overallLeaderBoard", boards);
        m.leaderBoardController = Add<LeaderBoardScrollerController>("leaderBoardScrollview", m.overallLeaderBoardParent);
        m.leaderBoardScrollview = m.leaderBoardController.gameObject;
        m.leaderBoardScrollview.AddComponent<ScrollRect>();
        m.dailyLeaderBoardParent = Obj("dailyLeaderBoard", boards, false);
        Parts(m, m.dailyLeaderBoardParent, "txtDailyRemainingTime", "txtMyDailyRank");
        m.dailyRanklistPrizes = Labels(m.dailyLeaderBoardParent, "dailyPrize", 3);
        m.dailyLeaderBoardController = Add<LeaderBoardScrollerController>("dailyLeaderBoardScrollview", m.dailyLeaderBoardParent);
        m.dailyLeaderBoardScrollview = m.dailyLeaderBoardController.gameObject;
        m.dailyLeaderBoardScrollview.AddComponent<ScrollRect>();
        m.weeklyLeaderBoardParent = Obj("weeklyLeaderBoard", boards, false);
        Parts(m, m.weeklyLeaderBoardParent, "txtWeeklyRemainingTime", "txtMyWeeklyRank");
        m.weeklyLeaderBoardController = Add<LeaderBoardScrollerController>("weeklyLeaderBoardScrollview", m.weeklyLeaderBoardParent);
        m.weeklyLeaderBoardScrollview = m.weeklyLeaderBoardController.gameObject;
        m.weeklyLeaderBoardScrollview.AddComponent<ScrollRect>();
        m.weeklyRewardNormalParent = Obj("weeklyRewardNormal", m.weeklyLeaderBoardParent);
        m.weeklyRanklistPrizes = Labels(m.weeklyRewardNormalParent, "weeklyPrize", 3);
        m.weeklyRewardSpecialParent = Obj("weeklyRewardSpecial", m.weeklyLeaderBoardParent, false);
        Parts(m, m.weeklyRewardSpecialParent, "txtWeeklyRewardSpecialTitle", "txtWeeklyRewardSpecialDescription",
              "imgWeeklyRewardBig", "weeklySpecialRewardInfoLoadingText");
        m.weeklyRewardSmallImages = new Image[4];
        // Rank prizes won: the daily and weekly prize windows, and the special weekly prize with the winner's address.
        m.dailyRewardLeaderboardWonWindow = Obj("dailyRewardLeaderboardWonWindow", canvas, false);
        Parts(m, m.dailyRewardLeaderboardWonWindow, "txtYouGotDailyReward", "rlnDailyRewardLeaderboard", "dailyRankRewardBackground");
        m.bsWeeklyNormalReward = Add<BetweenScale>("weeklyNormalReward", Obj("weeklyNormalRewardParent", canvas, false));
        Parts(m, m.bsWeeklyNormalReward, "txtYouGotWeeklyReward", "rlnWeeklyRewardLeaderboard");
        m.bsSpecialWeeklyRewardWindow = Add<BetweenScale>("specialWeeklyRewardWindow", Obj("specialWeeklyRewardParent", canvas, false));
        Parts(m, m.bsSpecialWeeklyRewardWindow, "txtWeeklySpecialWindowTitle", "txtWeeklySpecialWindowtRewardName",
              "imgWeeklySpecialWindowRewardMain", "weeklySpecialWindowInputAddress", "weeklySpecialWindowInputName",
              "weeklySpecialWindowInputEmail", "weeklySpecialWindowInputPhone", "txtSpeciaWeeklyFinal");
        m.specialWeeklyRewardWindowLoading = Obj("specialWeeklyRewardWindowLoading", m.bsSpecialWeeklyRewardWindow, false);
        m.weeklySpecialWindowSmallImages = new Image[4];

        // Power-ups window: one row per power-up (16), each with its parts.
        m.powerUpItems = new PowerUpItem[16];
        for (int i = 0; i < m.powerUpItems.Length; i++)
        {
            var item = Add<PowerUpItem>("powerUpItem " + i, m.powerUpsWindow);
            item.menuScript = m;
            Parts(item, item, "txtInfo", "txtUpgrade", "txtName", "txtLevelInfo", "txtSupported", "btnUpgrade");
            item.txtPriceNextUpgrade = Label(Obj("nextUpgrade", item), "txtPriceNextUpgrade", "");
            m.powerUpItems[i] = item;
        }
        Parts(m, m.powerUpsWindow, "txtChoosePowerUps");
        m.powerUpButtons = new ButtonStateManager[6];
        m.helpPopups = new GameObject[4];
        m.allPowerUpsSprites = new Sprite[16];
        m.powerUpsHelp = Obj("powerUpsHelp", m.powerUpsWindow, false);
        m.powerUpPopupScript = Add<PowerUpPopupScript>("powerUpPopup", canvas, false);
        m.powerUpPopupScript.menuScript = m;
        Parts(m.powerUpPopupScript, m.powerUpPopupScript, "txtPowerUpName", "txtPowerUpDescription");

        // Drone shop: drones 1 to 15.
        var shop = m.dronesShopWindow;
        Add<Button>("btnClose", shop);
        Add<Button>("btnBack", shop);
        m.droneShopScrollerSnap = Scroller(shop, "droneShopScroller", 15, true);
        Parts(m, shop, "txtDroneShopDroneName", "txtDroneShopPriceCoins", "txtDroneShopArena", "txtDroneChargePerBattle",
              "txtEarlyUnlockPrice", "btnDroneShopBuy", "btnDroneShopSelect", "btnEarlyUnlockDrone", "btnSellDrone",
              "droneShopArenaText");
        m.imgDroneShopSkills = new Image[7];
        m.newlyUnlockedDroneSign = Obj("newlyUnlockedDroneSign", shop, false);

        // Drone garage (every drone bought), its tabs (stats, bodies, bases, upgrades) and the part pickers.
        var garage = m.dronesGarageWindow;
        m.droneGarageScrollerSnap = Scroller(garage, "droneGarageScroller", 16, true);
        m.smallBodiesScrollerSnap = Scroller(garage, "smallBodiesScroller", 21, false);
        m.smallBasesScrollerSnap = Scroller(garage, "smallBasesScroller", 21, false);
        m.imgDroneGarageSkills = new Image[7];
        Parts(m, garage, "txtDroneGarageDroneName", "txtLevelPowerStats", "txtLevelSpeedStats", "txtDroneGarageChargePerBattle",
              "txtStatsTab", "txtBodyTab", "txtBaseTab", "txtUpgradeTab", "txtUpgradePowerLevel", "txtUpgradePowerNextLevelGain",
              "txtUpgradePowerLevelNextPrice", "txtUpgradeSpeedLevel", "txtUpgradeSpeedNextLevelGain", "txtUpgradeSpeedLevelNextPrice",
              "btnSmallBodyInstall", "btnSmallBaseInstall", "btnUpgradePower", "btnUpgradeSpeed");
        m.txtDroneGarageSelectButton = Label(Add<Button>("btnDroneGarageSelect", garage), "txtSelect", "");
        m.btnDroneGarageStatsTab = Add<ButtonStateManager>("btnStatsTab", garage);
        m.btnDroneGarageStatsTab.OnClickDown = Click(() => m.OnDroneGarageChangeTab(0));
        m.wingsTabButton = Add<ButtonStateManager>("btnBodyTab", garage);
        m.wingsTabButton.OnClickDown = Click(() => m.OnDroneGarageChangeTab(1));
        m.upgradeTabsButton = Add<ButtonStateManager>("btnUpgradeTab", garage);
        m.upgradeTabsButton.OnClickDown = Click(() => m.OnDroneGarageChangeTab(3));
        // A body's price: coins, and diamonds in a row of their own that hides for coin-only bodies.
        m.smallBodyBuyParent = Obj("smallBodyBuy", garage, false);
        Label(m.smallBodyBuyParent, "txtCoins", "");
        Label(Obj("diamonds", m.smallBodyBuyParent), "txtDiamonds", "");
        m.smallBaseBuyParent = Obj("smallBaseBuy", garage, false);
        Label(Add<Button>("btnBuyBase", m.smallBaseBuyParent), "txtCoins", "");
        // The upgrade rows: the next level's label sits in a row, the button's label in the button, whose row holds
        // the price as child 1.
        m.txtUpgradePowerLevelNext = Label(Obj("powerNextLevel", garage), "txtUpgradePowerLevelNext", "");
        m.txtUpgradeSpeedLevelNext = Label(Obj("speedNextLevel", garage), "txtUpgradeSpeedLevelNext", "");
        m.txtUpgradePowerLevelNextBtn = UpgradeButton(garage, "Power");
        m.txtUpgradeSpeedLevelNextBtn = UpgradeButton(garage, "Speed");
        m.customPowerUpsWindow = Add<RectTransform>("customPowerUpsWindow", canvas, false);
        Parts(m, m.customPowerUpsWindow, "txtCustomPowerUpInfo", "txtSutomPowerUpInfoTitle");

        // Shop: toolboxes paid with diamonds and diamond packs paid with money.
        var shopScroll = Add<ScrollRect>("shopScrollView", m.shopWindow);
        m.shopToolboxes = new ShopItemsScript[3];
        for (int i = 0; i < m.shopToolboxes.Length; i++)
        {
            // The price label's grandparent is the buy button: with enough diamonds it buys, otherwise it scrolls to
            // the diamond packs.
            int type = i;
            var toolbox = Add<ShopItemsScript>("toolbox " + i, shopScroll);
            var button = toolbox.gameObject.AddComponent<Button>();
            button.onClick.AddPersistentListener(() => m.OnToolboxClicked(type));
            button.onClick.AddPersistentListener(m.OnMoveToDiamondsClicked);
            toolbox.txtPrice = Label(Obj("price", toolbox), "txtPrice", "");
            toolbox.txtGain = Label(toolbox, "txtGain", "");
            m.shopToolboxes[i] = toolbox;
        }
        m.shopBatteryPacks = new ShopItemsScript[6];
        for (int i = 0; i < m.shopBatteryPacks.Length; i++)
        {
            var pack = Add<ShopItemsScript>("diamondPack " + i, shopScroll);
            Parts(pack, pack, "txtPrice", "txtGain");
            m.shopBatteryPacks[i] = pack;
        }

        // Toolbox reward windows: free (every 4 h), green (video), crates, double.
        m.freeTimerToolboxWindow = Toolbox(canvas, "freeTimerToolboxWindow", 1);
        m.greenTimerToolboxWindow = Toolbox(canvas, "greenTimerToolboxWindow", 3);
        m.cratesToolboxWindow = Toolbox(canvas, "cratesToolboxWindow", 0);
        m.doubleToolboxWindow = Toolbox(canvas, "doubleToolboxWindow", 2);

        // Achievements, one row each.
        var achievementsScroll = Add<ScrollRect>("achievementsScrollView", m.achievementsWindow);
        for (int i = 0; i < 12; i++)
        {
            var row = Add<AchievementUIItem>("achievement " + i, achievementsScroll);
            row.gameObject.AddComponent<VerticalLayoutGroup>();
            Parts(row, row, "txtName", "txtDescription", "txtRankReward", "txtBatteryReward", "txtProgress", "btnClaim");
        }

        // Maps window: its scroller (one page per map and the tutorial's), the progress and thresholds of the maps,
        // the drones (16) and power-ups of each map.
        var maps = m.mapsWindow;
        m.mapsScrollerSnap = Scroller(maps, "mapsScroller", 5, false);
        m.mapsWindowSubParent = Obj("mapsWindowSubParent", maps);
        m.mapsWindowLoadingText = Label(maps, "txtMapsLoading", "").gameObject;
        Parts(m, maps, "txtMapsPowerUpsMapsPreview", "txtMapsPowerUpsRespawnMapsPreview", "txtMapsCratesMapsPreview",
              "txtMapsCratesRespawnMapsPreview", "mapPreviewImage");
        m.allMapsProgressImages = new Image[4];
        m.txtsMapsThresholds = new Text[4];
        m.txtsMapsUnlockBonuses = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // The progress image's grandparent is the map's name label, hidden while the progress shows.
            m.allMapsProgressImages[i] = Add<Image>("imgProgress", Obj("progress", Label(maps, "mapName " + i, "")));
            // The threshold's parent holds the "current map" marker as child 0.
            var threshold = Obj("threshold " + i, maps);
            Obj("currentMapMarker", threshold, false);
            m.txtsMapsThresholds[i] = Label(threshold, "txtThreshold", "");
            m.txtsMapsUnlockBonuses[i] = Label(maps, "txtUnlockBonus " + i, "");
        }
        m.mapDronesParents = new Transform[16];
        for (int i = 0; i < m.mapDronesParents.Length; i++)
            m.mapDronesParents[i] = DroneImages(maps, "mapDrone " + i);
        m.mapPowerUpsParents = new Transform[4];
        m.arenaDroneItemPopup = Add<ArenaDroneItemScript>("arenaDroneItemPopup", maps);
        m.arenaDroneItemPopup.droneImagesParent = DroneImages(m.arenaDroneItemPopup, "droneImages");
        Parts(m.arenaDroneItemPopup, m.arenaDroneItemPopup, "txtDroneName");
        m.mapsDroneInfoPopup = Add<BetweenPosition>("mapsDroneInfoPopup", maps, false);
        m.mapInfoPopup = Obj("mapInfoPopup", maps, false);
        m.newMapRewardWindow = Obj("newMapRewardWindow", canvas, false);
        Parts(m, m.newMapRewardWindow, "rlnNewMapRewardRollingText", "newMapRewardBackground");

        // Friends (Facebook): the connect button, the loading bar, the friends' rows, and the popup of a challenge.
        var friends = m.friendsWindow;
        Parts(m, friends, "btnFBConnect", "txtFacebookLoading", "barFacebookLoading", "btnFriendsWindowRefresh",
              "btnFriendsWindowInvite", "noFriendsText", "txtFriendsAutoRefresh");
        m.btnFBConnect.AddComponent<Button>();
        m.btnFriendsWindowRefresh.AddComponent<Button>();
        m.friendsScroller = Obj("friendsScroller", friends);
        m.facebookItems = new UIFacebookFriendItem[10];
        for (int i = 0; i < m.facebookItems.Length; i++)
        {
            var row = Add<UIFacebookFriendItem>("friend " + i, m.friendsScroller, false);
            Parts(row, row, "txtPosition", "txtRank", "txtName", "txtNickname", "btnBattle");
            row.txtButton = row.btnBattle.GetComponentInChildren<Text>(true);
            m.facebookItems[i] = row;
        }
        m.challengedPopup = Add<Animator>("challengedPopup", canvas, false);
        Parts(m, m.challengedPopup, "txtChallengePopup", "txtChallengePopupDeclineButton");

        // Profile of a player.
        var profile = Add<PlayerProfileWindow>("profileWindow", canvas, false);
        m.profileWindow = profile;
        profile.menuScript = m;
        Parts(profile, profile, "txtPlayerName", "txtRank", "txtBattleButton", "btnBattle", "txtMapName", "txtWins", "txtLosses",
              "txtSuddenWins", "txtSuddenLosses", "txtWinLooseRatio", "txtOverallFights", "txtHighestRank", "txtDroneName",
              "loadingText", "windowSubParent");
        profile.imgSupportedPowerUps = new Image[7];
        profile.droneParent = DroneImages(profile, "droneImages");

        // Settings: volumes, Facebook, language (one button per language).
        var settings = m.settingsWindow;
        Parts(m, settings, "soundsSlider", "musicSlider", "sldSettingsVolume", "txtSettingsCurrentLanguage", "txtSettingsVibrationsButton",
              "inputFieldFeedbackMessage", "inputFieldEmail");
        m.txtSettingsFacebookButton = Label(Add<Button>("btnFacebook", settings), "txtSettingsFacebookButton", "");
        m.languageButtonsParent = Obj("languageButtons", settings).transform;
        for (int i = 0; i < TranslationsManager.allLanguages.Count; i++)
            Label(Add<Button>("language " + i, m.languageButtonsParent), "txtLanguage", "");

        // Battery window.
        Parts(m, m.batteryWindow, "txtBatteryHeader", "txtBatteryWindowCurrentCells", "txtBatteryWindowFullRecharge",
              "txtButtonBatteryCharge", "batteryWindowBlackPart", "imgBatteryWindowGrayScale", "freeRechargeVideoParent");
        m.batteryWindowNextCellTimerParent = Add<RectTransform>("nextCellTimer", m.batteryWindow);
        m.txtBatteryWindowNextCellTimer = Label(m.batteryWindowNextCellTimerParent, "txtNextCellTimer", "");

        // Popups over everything: they open when needed.
        m.confirmationWindow = Window(canvas, "confirmationWindow");
        Parts(m, m.confirmationWindow, "txtConfirmationWindowMessage", "btnConfirmationOK", "btnConfirmationDeny");
        // The price asked: coins (child 0) and diamonds (child 1).
        m.confirmationPriceParent = Obj("price", m.confirmationWindow).transform;
        Label(Obj("coins", m.confirmationPriceParent), "txtCoins", "");
        Label(Obj("diamonds", m.confirmationPriceParent), "txtDiamonds", "");
        m.bpNotificationWindow = Add<BetweenPosition>("notificationWindow", canvas, false);
        m.bpNotificationWindow.gameObject.AddComponent<Button>();
        Parts(m, m.bpNotificationWindow, "txtNotifications");
        m.bsNotEnoughResourcesScreen = Window(canvas, "notEnoughResourcesScreen");
        Parts(m, m.bsNotEnoughResourcesScreen, "txtNotEnoughTitle", "txtNotEnoughMessage");
        m.bsLanguageDialog = Window(canvas, "languageDialog");
        m.rateUsScreen = Obj("rateUsScreen", canvas, false);
        m.feedbackPopup = Obj("feedbackPopup", canvas, false);
        m.friendsHintScreen = Obj("friendsHintScreen", canvas, false);
        m.customizationScreen = Obj("customizationScreen", canvas, false);
        m.finalTutorialMessage = Obj("finalTutorialMessage", canvas, false);
        m.versionMissmatchDialog = Obj("versionMissmatchDialog", canvas, false);
        Label(m.versionMissmatchDialog, "txtMustUpdate", "A new version of the game is out. Please update to play.").gameObject
            .AddComponent<UI_Translator>().key = "key_must_update";
        m.serverMaintenanceScreen = Obj("serverMaintenanceScreen", canvas, false);
        Label(m.serverMaintenanceScreen, "txtMaintenance", "The game server is under maintenance. Please try again later.");
        m.reconnectingScreen = Obj("reconnectingScreen", canvas, false);
        Label(m.reconnectingScreen, "txtReconnecting", "Reconnecting...");
        m.noConnectionScreen = Obj("noConnectionScreen", canvas, false);
        Label(m.noConnectionScreen, "txtNoConnection", "No connection to the game server.");
        m.loadingAdScreen = Obj("loadingAdScreen", canvas, false);
        m.chooseServer = Obj("chooseServer", canvas, false);
        m.blockRaycastGroup = Obj("blockRaycastGroup", canvas, false);

        // Hints and tutorial hands start hidden.
        foreach (string hint in new[] { "multiplayerHand", "mapTutorialHand", "unlockedChestHand", "blockRaycastImageChestTimer",
                                        "blockRaycastMapsButton", "droneShopCloseTutorialHand", "droneShopSwipeHint",
                                        "tutorialPowerUpHandOne", "tutorialPowerUpHandTwo", "tutorialPowerUpHandThree",
                                        "powerUpTutorialHintOne", "powerUpTutorialHintTwo" })
            typeof(MenuSceneScript).GetField(hint).SetValue(m, Obj(hint, canvas, false));
    }

    // ---------------------------------------------------------------- Tutorials and duels

    static void Tutorial(int stage)
    {
        MainCamera(6f);
    }

    static void PlayScene(int map)
    {
        MainCamera(6f);
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>A GameObject under parent (a GameObject or a component's object; a root without one), active or
    /// not as the scene starts it.</summary>
    static GameObject Obj(string name, Object parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(Tr(parent), false);
        if (!active) go.SetActive(false);
        return go;
    }

    static Transform Tr(Object o) => o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;

    /// <summary>A component on a new GameObject (or, with a null name, on parent itself).</summary>
    static T Add<T>(string name, Object parent = null, bool active = true) where T : Component =>
        name == null ? Tr(parent).gameObject.AddComponent<T>() : Obj(name, parent, active).AddComponent<T>();

    /// <summary>A reference the scene file leaves empty (None): a destroyed object, which the code sees as null
    /// and the engine leaves unfilled.</summary>
    static T None<T>() where T : Component
    {
        var c = new GameObject("None").AddComponent<T>();
        Object.DestroyImmediate(c.gameObject);
        return c;
    }

    /// <summary>A UI label with the text the scene gives it.</summary>
    static Text Label(Object parent, string name, string text)
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Text[] Labels(Object parent, string name, int count)
    {
        var labels = new Text[count];
        for (int i = 0; i < count; i++) labels[i] = Label(parent, name + " " + i, "");
        return labels;
    }

    /// <summary>A label whose number rolls (RollingNumberEffect writing into the same label).</summary>
    static Text Rolling(Object parent, string name)
    {
        var label = Label(parent, name, "");
        label.gameObject.AddComponent<RollingNumberEffect>().textComponent = label;
        return label;
    }

    /// <summary>The named fields of a script, made as objects under parent (so they show and hide with it): labels,
    /// rolling numbers, buttons with a label, or an object with the field's component.</summary>
    static void Parts(Component script, Object parent, params string[] fields)
    {
        foreach (string field in fields)
        {
            var f = script.GetType().GetField(field);
            f.SetValue(script, Part(f.FieldType, field, parent));
        }
    }

    static Object Part(Type type, string name, Object parent)
    {
        if (type == typeof(GameObject)) return Obj(name, parent);
        if (type == typeof(Text)) return Label(parent, name, "");
        if (type == typeof(RollingNumberEffect)) return Rolling(parent, name).GetComponent<RollingNumberEffect>();
        if (type == typeof(Button))
        {
            var button = Add<Button>(name, parent);
            button.gameObject.AddComponent<Image>();
            Label(button, "text", "");
            return button;
        }
        return Obj(name, parent).AddComponent(type);
    }

    static UnityEngine.Events.UnityEvent Click(UnityEngine.Events.UnityAction call)
    {
        var e = new UnityEngine.Events.UnityEvent();
        e.AddPersistentListener(call);
        return e;
    }

    static void MainCamera(float size)
    {
        var cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.orthographicSize = size;
        cam.transform.position = new Vector3(0f, 0f, -10f);
    }

    /// <summary>The UI root, stretched over the screen.</summary>
    static RectTransform Canvas()
    {
        var canvas = (RectTransform)Obj("Canvas").transform;
        canvas.anchorMin = Vector2.zero;
        canvas.anchorMax = Vector2.one;
        canvas.sizeDelta = Vector2.zero;
        return canvas;
    }

    /// <summary>A window (scale tween) that starts closed.</summary>
    static BetweenScale Window(Object parent, string name) => Add<BetweenScale>(name, parent, false);

    /// <summary>A drone drawn in the UI: four images, base, body, core and propeller.</summary>
    static Transform DroneImages(Object parent, string name)
    {
        var images = Obj(name, parent).transform;
        foreach (string part in new[] { "base", "body", "core", "propeller" })
            Add<Image>(part, images);
        return images;
    }

    /// <summary>A snapping scroller; its content holds count pages (drone images when drones).</summary>
    static ScrollerSnap Scroller(Object parent, string name, int count, bool drones)
    {
        var snap = Add<ScrollerSnap>(name, parent);
        snap.gameObject.AddComponent<ScrollRect>();
        snap.MainScrollRect = Obj("content", snap);
        snap.MainScrollRect.AddComponent<ContentSizeFitter>();
        snap.MainScrollRect.AddComponent<HorizontalLayoutGroup>();
        for (int i = 0; i < count; i++)
        {
            var page = drones ? DroneImages(snap.MainScrollRect, "page " + i) : Obj("page " + i, snap.MainScrollRect).transform;
            page.gameObject.AddComponent<LayoutElement>();
            if (!drones) Add<Image>("image", page);
        }
        return snap;
    }

    /// <summary>An upgrade button: its label, the button, and beside it (child 1 of their parent) the price row.</summary>
    static Text UpgradeButton(Object parent, string stat)
    {
        var row = Obj("upgrade" + stat, parent);
        var button = Add<Button>("btnUpgrade" + stat, row);
        Obj("price", row);
        return Label(button, "txtUpgrade" + stat + "LevelNextBtn", "");
    }

    static ToolboxRewardWindow Toolbox(Object parent, string name, int type)
    {
        var window = Add<ToolboxRewardWindow>(name, parent, false);
        window.toolboxType = type;
        var rewards = Obj("rewards", window);
        window.rlnItemOne = Rolling(rewards, "rewardOne").GetComponent<RollingNumberEffect>();
        window.rlnItemTwo = Rolling(rewards, "rewardTwo").GetComponent<RollingNumberEffect>();
        return window;
    }
}
