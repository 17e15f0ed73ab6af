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
    // The project's layers beside the engine's named ones: the AI's border sensors, and the crates' hook ring and
    // bottom. The sensors do not see ropes or the crates' rings (the project's collision matrix).
    const int SensorLayer = 10, CratePartsLayer = 9;

    public static void Register()
    {
        Physics2D.IgnoreLayerCollision(SensorLayer, CratePartsLayer);
        Physics2D.IgnoreLayerCollision(SensorLayer, LayerMask.NameToLayer("Rope"));
        // The portals of the map view are only for taps: nothing runs into them.
        for (int layer = 0; layer < 32; layer++)
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PortalLayer"), layer);
        Engine.RegisterScene("Splash", 0, Splash);
        Engine.RegisterScene("Tutorial_0", 1, () => Tutorial(0));
        Engine.RegisterScene("Tutorial_1", 2, () => Tutorial(1));
        Engine.RegisterScene("Tutorial_2", 3, () => Tutorial(2));
        Engine.RegisterScene("MenuScene", 4, MenuScene);
        // No code names build index 5. The four arenas share one plain layout (the level takes its arena from the
        // scene's name).
        for (int map = 0; map < 4; map++)
            Engine.RegisterScene("PlayScene_" + map, 6 + map, PlayScene);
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
        // One button per account (the n-th: 0 wipes, 1-4 the tier accounts, 5 the typed name).
        for (int i = 0; i <= 5; i++)
        {
            int type = i;
            var account = Add<Button>("btnAccount", splash.chooseAccountScreen);
            account.onClick.AddPersistentListener(() => splash.OnAccountClicked(type));
            Label(account, "text", i == 0 ? "Wipe" : i == 5 ? "Typed name" : "Tier_" + i);
        }
    }

    // ---------------------------------------------------------------- MenuScene

    static void MenuScene()
    {
        // The connection object, for a menu reached without one (Trainer Carl's end destroys it before it loads the
        // menu); when the splash's is alive, this one removes itself.
        Add<CommunicationScript>("CommunicationScript").menuScript = None<MenuSceneScript>();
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
        // The crates count rolls up after duels (MenuSceneScript.SetCratesChestCounterOn).
        m.txtCratesChestText.gameObject.AddComponent<RollingNumberEffect>().textComponent = m.txtCratesChestText;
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
        m.leaderBoardController = Board("leaderBoardScrollview", m.overallLeaderBoardParent);
        m.leaderBoardScrollview = m.leaderBoardController.gameObject;
        m.leaderBoardScrollview.AddComponent<ScrollRect>();
        m.dailyLeaderBoardParent = Obj("dailyLeaderBoard", boards, false);
        Parts(m, m.dailyLeaderBoardParent, "txtDailyRemainingTime", "txtMyDailyRank");
        m.dailyRanklistPrizes = Labels(m.dailyLeaderBoardParent, "dailyPrize", 3);
        m.dailyLeaderBoardController = Board("dailyLeaderBoardScrollview", m.dailyLeaderBoardParent);
        m.dailyLeaderBoardScrollview = m.dailyLeaderBoardController.gameObject;
        m.dailyLeaderBoardScrollview.AddComponent<ScrollRect>();
        m.weeklyLeaderBoardParent = Obj("weeklyLeaderBoard", boards, false);
        Parts(m, m.weeklyLeaderBoardParent, "txtWeeklyRemainingTime", "txtMyWeeklyRank");
        m.weeklyLeaderBoardController = Board("weeklyLeaderBoardScrollview", m.weeklyLeaderBoardParent);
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
        PrizeClose(m, m.dailyRewardLeaderboardWonWindow, "btnDailyRewardClose");
        PrizeClose(m, m.bsWeeklyNormalReward.transform.parent.gameObject, "btnWeeklyRewardClose");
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
            item.btnUpgrade.onClick.AddPersistentListener(item.Upgrade);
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
        // Its picker: "none", then a button per power-up (the window orders them by arena as it opens), each with
        // its level stars (child 0, the fill inside), its lock (child 1) and its status (child 2).
        m.customPowerUpsParent = Obj("customPowerUps", m.customPowerUpsWindow).transform;
        for (int i = 0; i <= 16; i++)
        {
            var choice = Add<ButtonStateManager>("customPowerUp " + i, m.customPowerUpsParent);
            choice.gameObject.AddComponent<Image>();
            Add<Image>("fill", Obj("stars", choice));
            Obj("lock", choice, false);
            Label(choice, "txtStatus", "");
        }

        // Shop: toolboxes paid with diamonds and diamond packs paid with money.
        var shopScroll = Add<ScrollRect>("shopScrollView", m.shopWindow);
        m.shopToolboxes = new ShopItemsScript[3];
        for (int i = 0; i < m.shopToolboxes.Length; i++)
        {
            // The price label's grandparent is the buy button: with enough diamonds it buys, otherwise it scrolls to
            // the diamond packs.
            int type = i;
            var toolbox = Add<ShopItemsScript>("toolbox", shopScroll);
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
            row.btnClaim.onClick.AddPersistentListener(row.ClaimAchievement);
        }

        // Maps window: its scroller (one page per map and the tutorial's), the progress and thresholds of the maps,
        // the drones (16) and power-ups of each map.
        var maps = m.mapsWindow;
        m.mapsScrollerSnap = Scroller(maps, "mapsScroller", 5, false);
        m.mapsWindowSubParent = Obj("mapsWindowSubParent", maps);
        m.mapsWindowLoadingText = Label(maps, "txtMapsLoading", "").gameObject;
        Parts(m, maps, "txtMapsPowerUpsMapsPreview", "txtMapsPowerUpsRespawnMapsPreview", "txtMapsCratesMapsPreview",
              "txtMapsCratesRespawnMapsPreview", "mapPreviewImage");
        m.mapPreviewImage.gameObject.AddComponent<BetweenScale>(); // the preview grows when a map is tapped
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
        PrizeClose(m, m.newMapRewardWindow, "btnNewMapRewardClose");

        // Friends (Facebook): the connect button, the loading bar, the friends' rows, and the popup of a challenge.
        var friends = m.friendsWindow;
        Parts(m, friends, "btnFBConnect", "txtFacebookLoading", "barFacebookLoading", "btnFriendsWindowRefresh",
              "btnFriendsWindowInvite", "noFriendsText", "txtFriendsAutoRefresh");
        m.btnFBConnect.AddComponent<Button>();
        Label(m.btnFBConnect, "txtFBConnect", "Connect").gameObject.AddComponent<UI_Translator>().key = "key_facebook_connect";
        Label(m.noFriendsText, "txtNoFriends", "None of your friends plays yet: invite them!");
        m.btnFriendsWindowRefresh.AddComponent<Button>();
        m.btnFriendsWindowInvite.AddComponent<Button>().onClick.AddPersistentListener(m.OnFriendsInviteClicked);
        m.friendsScroller = Obj("friendsScroller", friends);
        m.facebookItems = new UIFacebookFriendItem[10];
        for (int i = 0; i < m.facebookItems.Length; i++)
        {
            var row = Add<UIFacebookFriendItem>("friend " + i, m.friendsScroller, false);
            Parts(row, row, "txtPosition", "txtRank", "txtName", "txtNickname", "btnBattle");
            row.txtButton = row.btnBattle.GetComponentInChildren<Text>(true);
            row.btnBattle.onClick.AddPersistentListener(row.OnChallengeClicked);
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
              "batteryWindowBlackPart", "imgBatteryWindowGrayScale", "freeRechargeVideoParent");
        // The charge button: batteries in the shop.
        var charge = Add<Button>("btnBatteryCharge", m.batteryWindow);
        charge.onClick.AddPersistentListener(m.OnShopBatteriesClicked);
        m.txtButtonBatteryCharge = Label(charge, "txtButtonBatteryCharge", "");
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
        var rate = Add<Button>("btnRateUs", m.rateUsScreen);
        rate.onClick.AddPersistentListener(m.OnUpdateClicked);
        Label(rate, "text", "Rate us");
        var later = Add<Button>("btnRateUsClose", m.rateUsScreen);
        later.onClick.AddPersistentListener(() => m.rateUsScreen.SetActive(false));
        Label(later, "text", "Not now");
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
        // The chest hand: the hand and (child 1) the "tap" hint that hides once the chest is tapped.
        Obj("hand", m.unlockedChestHand);
        Obj("tapHint", m.unlockedChestHand);
    }

    // ---------------------------------------------------------------- Tutorials and duels

    // The arena: a floor (its top at y 0) between two walls (x -8 and 24) under a ceiling (y 18). My drone stands on
    // the left (side 0) near its zone by the wall, the opponent on the right near its own; the crates stand on the floor
    // between them, the batteries float above them; a power-up pickup waits under the ceiling, one above each start.
    static readonly Vector2 leftStart = new Vector2(0f, DroneOnFloor), rightStart = new Vector2(16f, DroneOnFloor);
    static readonly Vector2 leftZone = new Vector2(-5f, 0.5f), rightZone = new Vector2(21f, 0.5f);
    static readonly Vector2[] crateSpawns = { new Vector2(4f, 0.4f), new Vector2(8f, 0.4f), new Vector2(12f, 0.4f) };
    static readonly Vector2[] powerUpSpawns = { new Vector2(8f, 17f), new Vector2(0f, 5f), new Vector2(16f, 5f) };
    const float DroneOnFloor = 1.4f;

    /// <summary>The floor, the walls and the ceiling (colliders without a body: they stop the drones).</summary>
    static void Arena()
    {
        var arena = Obj("arena");
        foreach (var (name, center, size) in new[] { ("floor", new Vector2(8f, -1f), new Vector2(40f, 2f)),
                                                     ("ceiling", new Vector2(8f, 19f), new Vector2(40f, 2f)),
                                                     ("wallLeft", new Vector2(-9f, 9f), new Vector2(2f, 22f)),
                                                     ("wallRight", new Vector2(25f, 9f), new Vector2(2f, 22f)) })
        {
            var box = Add<BoxCollider2D>(name, arena);
            box.transform.position = center;
            box.size = size;
        }
    }

    /// <summary>Tutorial_0: the player's drone alone (hover, steer, hook and deliver a crate). Tutorial_1 and _2: a
    /// duel against Trainer Carl / Trainer Joe with the tutorial's hints.</summary>
    static void Tutorial(int stage)
    {
        var canvas = Canvas();
        if (stage > 0)
        {
            var duel = Battle(canvas);
            // The trainers' matches have one pickup: the lesson's, under the ceiling.
            duel.powerUpSpawnPoints = new[] { duel.powerUpSpawnPoints[0] };
            var hints = Add<TutorialScript>("TutorialScript");
            hints.tutorialStage = stage;
            hints.playerScript = duel.myDrone;
            hints.hookScript = duel.myDrone.hookScript;
            duel.myDrone.isUsingFlyingPoints = true;
            TutorialScreens(hints, canvas);
            if (stage == 1)
            {
                // Trainer Carl: the arrows to the crate, then to the zone.
                hints.carlTutorialArrow_one = Obj("carlTutorialArrow_one", canvas);
                Label(hints.carlTutorialArrow_one, "txtHint", "Hook a crate");
                hints.carlTutorialArrow_two = Obj("carlTutorialArrow_two", canvas, false);
                Label(hints.carlTutorialArrow_two, "txtHint", "Bring it to your zone");
                hints.bubble_0 = hints.bubble_1 = hints.bubble_2 = hints.rocketHint = None<GameObject>();
                // Beside Next (to the menu), the end screen offers the power-ups lesson against Trainer Joe.
                var lesson = Add<Button>("btnPowerUpsLesson", hints.endScreen);
                lesson.onClick.AddPersistentListener(hints.LoadTutorial_2);
                Label(lesson, "text", "Learn the power-ups");
            }
            else
            {
                // Trainer Joe: the stun and rocket hints over him, and where the lesson's pickup appears.
                hints.carlTutorialArrow_one = hints.carlTutorialArrow_two = None<GameObject>();
                hints.bubble_0 = Obj("bubble_0", duel.opponentDrone, false);
                Label(hints.bubble_0, "txtHint", "Tap Joe to stun him");
                hints.bubble_1 = Obj("bubble_1", duel.opponentDrone, false);
                Label(hints.bubble_1, "txtHint", "Stunned!");
                hints.bubble_2 = Obj("bubble_2", duel.opponentDrone, false);
                Label(hints.bubble_2, "txtHint", "Stunned again!");
                hints.rocketHint = Obj("rocketHint", canvas, false);
                Label(hints.rocketHint, "txtHint", "Tap the rocket to fire it at Joe");
                hints.powerUpSpawnPosition = powerUpSpawns[0];
            }
            return;
        }

        Arena();
        var prefabs = Prefabs();
        var drone = Drone("helicopterPlayer", leftStart, 0, prefabs);
        drone.isUsingFlyingPoints = true;
        Hud(canvas, "HUD", drone);
        var level = Add<LevelManagerScript>("LevelManager");
        level.myDrone = drone;
        level.opponentDrone = None<ControlScript>();
        LevelScreens(level, canvas);
        FollowingCamera(drone);

        // The lesson: hover in the circle (trigger 0) while the digits count down, then fly to the side (trigger 1),
        // then the crate and its zone appear.
        var t = Add<TutorialScript>("TutorialScript");
        t.tutorialStage = 0;
        t.playerScript = drone;
        t.hookScript = drone.hookScript;
        var landmark = t.gameObject.AddComponent<CircleCollider2D>();
        landmark.isTrigger = true;
        landmark.offset = new Vector2(0f, 6f);
        landmark.radius = 2f;
        landmark.enabled = false;
        var side = t.gameObject.AddComponent<BoxCollider2D>();
        side.isTrigger = true;
        side.offset = new Vector2(10f, 6f);
        side.size = new Vector2(2f, 4f);
        side.enabled = false;
        t.digits = new Sprite[4];
        t.circleLandmark = Obj("circleLandmark", t, false);
        t.tapAndHold = Obj("tapAndHold", canvas, false);
        Label(t.tapAndHold, "txtHint", "Tap and hold to fly up to the circle");
        t.arrowUp = Obj("arrowUp", canvas, false);
        t.xSign = Add<SpriteRenderer>("xSign", t.circleLandmark);
        t.sprAccelerometer = Obj("sprAccelerometer", canvas, false);
        Label(t.sprAccelerometer, "txtHint", "Tilt the phone to steer");
        t.sideArrow = Obj("sideArrow", canvas, false);
        Label(t.sideArrow, "txtHint", "Fly to the side");
        t.batteries = Obj("batteries", null, false);
        for (int i = 0; i < 4; i++)
            Battery(t.batteries, i, new Vector2(3f + 2f * i, 6f));
        t.zoomIcon = Obj("zoomIcon", canvas);
        t.bigArrow = Obj("bigArrow", canvas);
        Label(t.bigArrow, "txtHint", "Hook the crate and bring it to the zone");
        t.crate = Crate(new Vector2(14f, 0.4f)).gameObject;
        t.crate.name = "crate_0";
        t.crateZone = Zone(0, leftZone).gameObject;
        TutorialScreens(t, canvas);
    }

    /// <summary>The end screen of a tutorial (its numbers roll, its Next button goes on) and the loading screens.</summary>
    static void TutorialScreens(TutorialScript t, RectTransform canvas)
    {
        t.endScreen = Obj("endScreen", canvas, false);
        Label(t.endScreen, "txtWellDone", "Well done!");
        var next = Add<Button>("btnNext", t.endScreen);
        next.onClick.AddPersistentListener(t.OnNextLevelClicked);
        Label(next, "text", "Next");
        t.txtBatteries = Rolling(t.endScreen, "txtBatteries").GetComponent<RollingNumberEffect>();
        t.txtCrates = Rolling(t.endScreen, "txtCrates").GetComponent<RollingNumberEffect>();
        t.loadingScreen = Obj("loadingScreen", canvas, false);
        Label(t.loadingScreen, "txtLoading", "Loading...");
        t.loadingScreenIpad = Obj("loadingScreenIpad", canvas, false);
        // Flying points and crates of the tutorials, from the delivery to the HUD.
        var flying = Add<TutorialCollectables>("TutorialCollectables");
        flying.batteries = new Transform[5];
        flying.crates = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            flying.batteries[i] = Obj("flyingBattery " + i, flying, false).transform;
            flying.crates[i] = Obj("flyingCrate " + i, flying, false).transform;
        }
    }

    /// <summary>PlayScene_0..3: a duel, online or against the AI (the AI drone is destroyed for online duels).</summary>
    static void PlayScene()
    {
        Battle(Canvas());
    }

    /// <summary>
    /// A duel arena: the two drones with their HUDs, the level (crates, batteries, pickups, end and pause menus),
    /// the intro, the power-ups with their HUD slots and effects, the AI pilot of the opponent, the two zones.
    /// </summary>
    static LevelManagerScript Battle(RectTransform canvas)
    {
        Arena();
        var prefabs = Prefabs();
        var me = Drone("helicopterLeft", leftStart, 0, prefabs);
        var opponent = Drone("helicopterRight", rightStart, 1, prefabs);
        var leftHud = Hud(canvas, "leftHUD", me);
        var rightHud = Hud(canvas, "rightHUD", opponent);
        var camera = FollowingCamera(me);
        Zone(0, leftZone);
        Zone(1, rightZone);

        var level = Add<LevelManagerScript>("LevelManager");
        level.myDrone = me;
        level.opponentDrone = opponent;
        LevelScreens(level, canvas);
        level.cratePrefab = Crate(Vector2.zero, prefabs).gameObject;
        level.crateSpawnPoints = new Transform[crateSpawns.Length];
        for (int i = 0; i < crateSpawns.Length; i++)
            level.crateSpawnPoints[i] = Point("crateSpawn " + i, crateSpawns[i]);
        level.powerUpPrefab = PowerUpPickup(prefabs);
        level.powerUpSpawnPoints = new Transform[powerUpSpawns.Length];
        for (int i = 0; i < powerUpSpawns.Length; i++)
            level.powerUpSpawnPoints[i] = Point("powerUpSpawn " + i, powerUpSpawns[i]);
        var batteries = Obj("batteries");
        level.levelCollectables = new GameObject[6];
        for (int i = 0; i < level.levelCollectables.Length; i++)
            level.levelCollectables[i] = Battery(batteries, i, new Vector2(2f + 2.4f * i, 14f));
        level.rotatingPlatform = None<Transform>();

        // The intro: names slide in, the countdown, then the HUDs fade in and the match starts.
        var intro = Add<IntroBattleScript>("IntroBattle", canvas, false);
        intro.levelManagerScript = level;
        intro.baParent = Tween<BetweenAlpha>(intro.gameObject);
        intro.rectLeft = (RectTransform)Obj("leftName", intro).transform;
        intro.rectRight = (RectTransform)Obj("rightName", intro).transform;
        intro.bpLeftName = Tween<BetweenPosition>(intro.rectLeft.gameObject);
        intro.bpRightName = Tween<BetweenPosition>(intro.rectRight.gameObject);
        intro.txtLeftName = Label(intro.rectLeft, "txtLeftName", "");
        intro.txtLeftRank = Label(intro.rectLeft, "txtLeftRank", "");
        intro.txtRightName = Label(intro.rectRight, "txtRightName", "");
        intro.txtRightRank = Label(intro.rectRight, "txtRightRank", "");
        intro.txtFlooredTime = Label(intro, "txtFlooredTime", "");
        intro.baFlooredText = Tween<BetweenAlpha>(intro.txtFlooredTime.gameObject);
        intro.bsFlooredText = Tween<BetweenScale>(intro.txtFlooredTime.gameObject);
        intro.leftHUDCanvasGroup = leftHud.gameObject.AddComponent<CanvasGroup>();
        intro.rightHUDCanvasGroup = rightHud.gameObject.AddComponent<CanvasGroup>();
        intro.baLeftHUD = Tween<BetweenAlpha>(leftHud.gameObject);
        intro.baRightHUD = Tween<BetweenAlpha>(rightHud.gameObject);

        var manager = PowerUps(canvas, camera, leftHud, rightHud, prefabs);

        // The AI pilot of the opponent: its sensors on the four sides, the portals it may jump to.
        var ai = opponent.gameObject.AddComponent<AI_Navigation>();
        ai.controlScript = opponent;
        ai.attachedRigidbody = opponent.attachedRigidbody;
        ai.crateZoneCoordinates = rightZone;
        ai.ignoredAvoidColliders = new System.Collections.Generic.List<Collider2D>();
        ai.borderColliders = Obj("borderColliders", opponent);
        foreach (BorderCollision border in Enum.GetValues(typeof(BorderCollision)))
        {
            var sensor = Add<ColliderNotifier>("border" + border, ai.borderColliders);
            sensor.gameObject.layer = SensorLayer;
            sensor.navScipt = ai;
            sensor.borderType = border;
            var box = sensor.gameObject.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            bool vertical = border == BorderCollision.Top || border == BorderCollision.Bottom;
            box.size = vertical ? new Vector2(2f, 0.4f) : new Vector2(0.4f, 2f);
            box.offset = border == BorderCollision.Top ? new Vector2(0f, 1.2f) : border == BorderCollision.Bottom ? new Vector2(0f, -1.2f)
                       : border == BorderCollision.Left ? new Vector2(-1.4f, 0f) : new Vector2(1.4f, 0f);
        }
        ai.portalJumps = Children(manager.myPortalsParent);
        ai.enemyPortalJumps = Children(manager.enemyPortalsParent);
        Add<PolyNav2D>("PolyNav2D");
        return level;
    }

    /// <summary>The level's timer, messages, game-over menu (with its result) and pause menu.</summary>
    static void LevelScreens(LevelManagerScript level, RectTransform canvas)
    {
        level.txtTimer = Label(canvas, "txtTimer", "");
        level.messagesParent = Add<RectTransform>("messages", canvas);
        level.GameOveMenu = Obj("GameOverMenu", canvas, false);
        level.txtResolution = Label(Obj("resolution", level.GameOveMenu), "txtResolution", "");
        level.confetti = Obj("confetti", level.GameOveMenu, false);
        level.pauseMenu = Obj("pauseMenu", canvas, false);
        Label(level.pauseMenu, "txtPaused", "Paused");
    }

    /// <summary>The main camera following the player's drone inside the arena, with two parallax layers.</summary>
    static CameraScript FollowingCamera(ControlScript drone)
    {
        var cam = MainCamera(6f);
        var follow = cam.gameObject.AddComponent<CameraScript>();
        follow.helicopter = drone.transform;
        follow.openSpaceZoomBehaviour = true;
        follow.minCameraClamp = new Vector2(-8f + 6f * 16f / 9f, 6f);
        follow.maxCameraClamp = new Vector2(24f - 6f * 16f / 9f, 12f);
        follow.transform.position = new Vector3(drone.transform.position.x, drone.transform.position.y, -10f);
        follow.layerOne = Obj("layerOne");
        follow.layerTwo = Obj("layerTwo");
        follow.movingLayers = new System.Collections.Generic.List<PralaxLayerScript>();
        foreach (var layer in new[] { follow.layerOne, follow.layerTwo })
        {
            var parallax = layer.AddComponent<PralaxLayerScript>();
            parallax.layerToMove = layer.transform;
            parallax.speedRatio = layer == follow.layerOne ? 0.5f : 0.25f;
            follow.movingLayers.Add(parallax);
        }
        return follow;
    }

    /// <summary>
    /// A drone: its body, the four parts the drone profile is drawn with ("helicopter": core, Body, base, landing),
    /// the stun target and hand, its health bar, the rope with the hook at its end, and the prefabs of its
    /// propellers, jets and rockets.
    /// </summary>
    static ControlScript Drone(string name, Vector2 position, byte zone, Transform prefabs)
    {
        var drone = Add<ControlScript>(name);
        drone.tag = "Player";
        drone.transform.position = position;
        drone.zoneID = zone;
        drone.attachedRigidbody = drone.gameObject.AddComponent<Rigidbody2D>();
        drone.attachedAudioSource = drone.gameObject.AddComponent<AudioSource>();
        drone.droneSpritesParent = Obj("helicopter", drone).transform;
        foreach (string part in new[] { "helicopterCore", "Body", "helicopterBase" })
        {
            var go = Obj(part, drone.droneSpritesParent);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<PolygonCollider2D>();
        }
        Obj("helicopterLanding", drone.droneSpritesParent).AddComponent<BoxCollider2D>();
        drone.propellerPrefab = Prefab("propellerPrefab", prefabs);
        drone.propellerPrefab.AddComponent<Animator>();
        Add<SpriteRenderer>("blades", drone.propellerPrefab);
        Add<SpriteRenderer>("hub", drone.propellerPrefab);
        drone.jetEngineCollPrefab = Prefab("jetEngineCollPrefab", prefabs);
        for (int i = 0; i < 2; i++)
            Add<PolygonCollider2D>("propellerJet " + i, drone.jetEngineCollPrefab);
        drone.jetEnginePrefab = Prefab("jetEnginePrefab", prefabs);
        drone.jetEnginePrefab.AddComponent<ParticleSystem>();

        // The tap target over the drone (its body hangs below its origin) for the stun.
        var stunTarget = Add<CircleCollider2D>("StuntTarget", drone, false);
        stunTarget.gameObject.layer = LayerMask.NameToLayer("StuntCollider");
        stunTarget.isTrigger = true;
        stunTarget.offset = new Vector2(0f, -0.7f);
        stunTarget.radius = 1.5f;
        Obj("StunHand", drone, false);
        drone.stunEffect = Obj("stunEffect", drone, false);
        drone.turretGun = Obj("turretGun", drone, false);
        drone.txtTurretAmmo = Add<TextMesh>("txtTurretAmmo", drone.turretGun);
        drone.droneHUD = Obj("droneHUD", drone);
        drone.healthBarImage = Add<Image>("healthBar", drone.droneHUD);
        drone.shieldBarImage = Add<Image>("shieldBar", drone.droneHUD);

        // The rope: links hanging from the drone, the hook last; its colliders grow while a crate hangs on it.
        var rope = Add<RopeScript>("rope", drone);
        rope.helicopter = drone.attachedRigidbody;
        rope.ropeElements = new Transform[5];
        for (int i = 0; i < rope.ropeElements.Length; i++)
        {
            var link = Obj(i < rope.ropeElements.Length - 1 ? "chain " + i : "hook", rope);
            link.layer = LayerMask.NameToLayer("Rope");
            link.transform.position = position + new Vector2(0f, -0.3f - 0.26f * i);
            link.AddComponent<Rigidbody2D>();
            link.AddComponent<HingeJoint2D>();
            rope.ropeElements[i] = link.transform;
        }
        var hookObject = rope.ropeElements[rope.ropeElements.Length - 1].gameObject;
        hookObject.AddComponent<SpriteRenderer>();
        var hookCollider = hookObject.AddComponent<CircleCollider2D>();
        hookCollider.isTrigger = true;
        hookCollider.radius = 0.12f;
        rope.colliders = new[] { hookCollider };
        var hook = hookObject.AddComponent<HookScript>();
        hook.rs = rope;
        hook.controlScript = drone;
        hook.attachedRigidbody = hookObject.GetComponent<Rigidbody2D>();
        Obj("hookTarget", hook);
        drone.hookScript = hook;
        return drone;
    }

    /// <summary>A drone's HUD: its crates and points during the duel, its end-of-duel panel.</summary>
    static PlayerHUDScript Hud(RectTransform canvas, string name, ControlScript drone)
    {
        var hud = Add<PlayerHUDScript>(name, canvas);
        hud.controlScript = drone;
        hud.inGameHUDParent = Add<RectTransform>("inGameHUD", hud);
        drone.txtDeliveredCrates = Label(hud.inGameHUDParent, "txtDeliveredCrates", "");
        drone.txtPoints = Label(hud.inGameHUDParent, "txtPoints", "");

        var end = Obj("endGameHUD", hud, false);
        hud.endGameHUD = end;
        hud.endGameParentOne = end;
        hud.txtEndGameName = Label(end, "txtEndGameName", "");
        hud.endGameDeathsIcon = Obj("deathsIcon", end, false);
        hud.txtEndGameDeaths = Rolling(end, "txtEndGameDeaths");
        hud.txtEndGameDeaths.gameObject.SetActive(false);
        hud.rlnEndGameDeaths = hud.txtEndGameDeaths.GetComponent<RollingNumberEffect>();
        hud.endGameCratesIcon = Obj("cratesIcon", end, false);
        hud.txtEndGameDeliveredCrates = Rolling(end, "txtEndGameDeliveredCrates");
        hud.txtEndGameDeliveredCrates.gameObject.SetActive(false);
        hud.rlnEndGameDeliveredCrates = hud.txtEndGameDeliveredCrates.GetComponent<RollingNumberEffect>();
        hud.imgWinnerCrates = Add<Image>("imgWinnerCrates", end, false);
        hud.endGameRankIcon = Obj("rankIcon", end, false);
        var rank = Rolling(end, "txtEndGameGainedRank");
        rank.gameObject.SetActive(false);
        hud.rlnEndGameGainedRank = rank.GetComponent<RollingNumberEffect>();
        hud.rlnWinnerRewardAmount = Rolling(Obj("winnerReward", end, false), "txtWinnerReward").GetComponent<RollingNumberEffect>();
        hud.menuButton = Obj("menuButton", end, false);
        hud.skipButton = Obj("skipButton", end);
        return hud;
    }

    /// <summary>
    /// The power-ups: two HUD slots on each side (image, fill, tap sign, cooldown), the pickups' effects (particles,
    /// force fields, bullets, TNT), the rocket and gun locks, and the portals of the map view.
    /// </summary>
    static PowerUpsManager PowerUps(RectTransform canvas, CameraScript camera, PlayerHUDScript leftHud, PlayerHUDScript rightHud, Transform prefabs)
    {
        var manager = Add<PowerUpsManager>("PowerUpsManager");
        manager.cameraScript = camera;
        manager.allPowerUpSprites = new Sprite[16];
        manager.leftPowerUpImages = Slots(leftHud.inGameHUDParent, out manager.leftButtonStateManagers);
        manager.rightPowerUpImages = Slots(rightHud.inGameHUDParent, out manager.rightButtonStateManagers);

        manager.rocketLock = Obj("rocketLock", null, false).transform;
        manager.machineGunLock = Obj("machineGunLock", null, false).transform;
        manager.reverseControlIcon = Obj("reverseControlIcon", null, false).transform;
        manager.opponentRocketHand = Obj("opponentRocketHand", canvas, false).transform;
        manager.portalJumpMapCenter = Point("portalJumpMapCenter", new Vector2(8f, 12f));
        manager.myPortalsParent = Portals("myPortals", "Portal");
        manager.enemyPortalsParent = Portals("enemyPortals", "EnemyPortal");
        manager.mapPortalHand = Obj("mapPortalHand", canvas, false);
        manager.enemyMapPortalHand = Obj("enemyMapPortalHand", canvas, false);

        // TNT: the countdown on it, then its explosion (child 1).
        manager.tntPrefab = Prefab("tntPrefab", prefabs);
        manager.tntPrefab.AddComponent<SpriteRenderer>();
        Add<TextMesh>("txtCountdown", manager.tntPrefab);
        var blast = Add<BombScript>("explosion", manager.tntPrefab, false);
        blast.makeDamage = true;
        blast.gameObject.AddComponent<AudioSource>();

        manager.forceFields = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            manager.forceFields[i] = Obj("ForceField " + i, null, false);
            manager.forceFields[i].tag = "ForceField";
            manager.forceFields[i].AddComponent<SpriteRenderer>();
        }
        manager.bulletsParent = Obj("bullets").transform;
        for (int i = 0; i < 10; i++)
        {
            var bullet = Add<Rigidbody2D>("Bullet " + i, manager.bulletsParent, false);
            bullet.gravityScale = 0f;
            bullet.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        }
        // Each effect's pool: its particles wait inactive.
        foreach (string pool in new[] { "healthPowerUps", "camouflagePowerUps", "magnetPowerUps", "portalJumpPowerUps", "overclockPowerUps",
                                        "slowDownPowerUps", "reparDronesPowerUps", "damageDronesPowerUps", "enemTeleportPowerUps", "radarRingsPowerUps" })
        {
            var particles = new ParticleSystem[2];
            for (int i = 0; i < particles.Length; i++)
                particles[i] = Add<ParticleSystem>(pool + " " + i, null, false);
            typeof(PowerUpsManager).GetField(pool).SetValue(manager, particles);
        }
        manager.camouflageParticle = Add<ParticleSystem>("camouflageParticle", null, false);

        // The tutorial hands over the HUD.
        var hands = Add<UIHelpScript>("UIHelp", canvas);
        hands.onScreenHands = new RectTransform[4];
        for (int i = 0; i < hands.onScreenHands.Length; i++)
            hands.onScreenHands[i] = Add<RectTransform>("hand " + i, hands, false);
        return manager;
    }

    /// <summary>Two power-up slots of a HUD: child 0 the fill, child 1 the tap sign, child 2 the cooldown, and its
    /// frame (the code destroys the tap sign of the other side's slots and the cooldown of its own, and still asks
    /// for child 2).</summary>
    static Image[] Slots(RectTransform hud, out ButtonStateManager[] buttons)
    {
        var images = new Image[2];
        buttons = new ButtonStateManager[2];
        for (int i = 0; i < 2; i++)
        {
            images[i] = Add<Image>("powerUpSlot " + i, hud, false);
            images[i].gameObject.AddComponent<Animator>();
            buttons[i] = images[i].gameObject.AddComponent<ButtonStateManager>();
            buttons[i].OnClickDown = new UnityEngine.Events.UnityEvent();
            Add<Image>("fill", images[i]);
            Obj("tapSign", images[i]);
            Label(Obj("cooldown", images[i], false), "txtCooldown", "");
            Add<Image>("frame", images[i]);
        }
        return images;
    }

    /// <summary>The portals of the map view (hidden until it opens).</summary>
    static GameObject Portals(string name, string portal)
    {
        var parent = Obj(name, null, false);
        for (int i = 0; i < 3; i++)
        {
            var p = Add<CircleCollider2D>(portal + " " + i, parent);
            p.gameObject.layer = LayerMask.NameToLayer("PortalLayer");
            p.transform.position = new Vector3(2f + 6f * i, 16f - 4f * (i % 2), 0f);
        }
        return parent;
    }

    static Transform[] Children(GameObject parent)
    {
        var children = new Transform[parent.transform.childCount];
        for (int i = 0; i < children.Length; i++) children[i] = parent.transform.GetChild(i);
        return children;
    }

    /// <summary>A crate zone on the floor: the zone's id is the number in its name; it takes a crate lowered into it
    /// (a crate on a hook hangs through the floor).</summary>
    static CrateZoneScript Zone(int id, Vector2 position)
    {
        var zone = Add<CrateZoneScript>("zone_" + id);
        zone.tag = "CollectableZone";
        zone.transform.position = position;
        var box = zone.gameObject.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(2.5f, 3f);
        return zone;
    }

    /// <summary>
    /// A crate resting where it is: its body, the ring the hook grabs (child 0), its bottom that a zone takes
    /// (child 1) and its countdown text.
    /// </summary>
    static Rigidbody2D Crate(Vector2 position, Transform parent = null)
    {
        var crate = Add<Rigidbody2D>(parent != null ? "cratePrefab" : "crate", parent);
        crate.tag = "Collectable";
        crate.transform.position = position;
        crate.gameObject.AddComponent<SpriteRenderer>();
        crate.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        var ring = Add<CircleCollider2D>("crateTop", crate);
        ring.gameObject.layer = CratePartsLayer;
        ring.tag = "CollectableHook";
        ring.isTrigger = true;
        ring.radius = 0.3f;
        ring.offset = new Vector2(0f, 0.4f);
        var bottom = Add<BoxCollider2D>("crateBottom", crate);
        bottom.gameObject.layer = CratePartsLayer;
        bottom.isTrigger = true;
        bottom.size = new Vector2(0.6f, 0.2f);
        bottom.offset = new Vector2(0f, -0.4f);
        Add<TextMesh>("txtCountdown", crate);
        crate.Sleep();
        return crate;
    }

    /// <summary>A battery to collect (Point_N).</summary>
    static GameObject Battery(GameObject parent, int id, Vector2 position)
    {
        var battery = Add<CircleCollider2D>("Point_" + id, parent);
        battery.isTrigger = true;
        battery.radius = 0.3f;
        battery.transform.position = position;
        battery.gameObject.AddComponent<SpriteRenderer>();
        return battery.gameObject;
    }

    static GameObject PowerUpPickup(Transform prefabs)
    {
        var pickup = Prefab("powerUpPrefab", prefabs);
        pickup.tag = "RandomPowerUP";
        pickup.AddComponent<SpriteRenderer>();
        var circle = pickup.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.radius = 0.4f;
        return pickup;
    }

    static Transform Point(string name, Vector2 position)
    {
        var point = Obj(name).transform;
        point.position = position;
        return point;
    }

    /// <summary>Prefabs wait under an inactive holder: out of play until the code instantiates them.</summary>
    static Transform Prefabs() => Obj("Prefabs", null, false).transform;

    static GameObject Prefab(string name, Transform prefabs) => Obj(name, prefabs);

    /// <summary>A tween that waits (disabled) until the code plays it.</summary>
    static T Tween<T>(GameObject go) where T : BetweenBase
    {
        var tween = go.AddComponent<T>();
        tween.enabled = false;
        return tween;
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
    static T None<T>() where T : Object
    {
        var go = new GameObject("None");
        Object none = typeof(T) == typeof(GameObject) ? (Object)go : go.AddComponent(typeof(T));
        Object.DestroyImmediate(go);
        return (T)none;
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

    static Camera MainCamera(float size)
    {
        var cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.orthographicSize = size;
        cam.transform.position = new Vector3(0f, 0f, -10f);
        return cam;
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

    /// <summary>A prize window's close button: the prize was added as the window opened, so the header shows it now.</summary>
    static void PrizeClose(MenuSceneScript m, GameObject window, string name)
    {
        var close = Add<Button>(name, window);
        close.onClick.AddPersistentListener(() => { window.SetActive(false); m.PopulateHeader(); });
        Label(close, "text", "OK");
    }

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
        snap.Screens = count; // the code sets it only for the drone shop and the garage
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

    /// <summary>A leaderboard list: its scroller is on the scroll view itself, so the rows show and hide with it.</summary>
    static LeaderBoardScrollerController Board(string name, Object parent)
    {
        var board = Add<LeaderBoardScrollerController>(name, parent);
        board.scroller = board.gameObject.AddComponent<EnhancedUI.EnhancedScroller.EnhancedScroller>();
        return board;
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
