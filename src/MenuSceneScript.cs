using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Menu scene management.
/// </summary>
public partial class MenuSceneScript : MonoBehaviour
{
    /// <summary>
    /// Are real payments used or not.
    /// </summary>
    public bool isUsingRealPayments;

    /// <summary>
    /// Purchase script.
    /// </summary>
    [NonSerialized]
    public Purchaser purchaseScript;

    /// <summary>
    /// Main window.
    /// </summary>
    public BetweenScale mainWindow;

    /// <summary>
    /// Multiplayer window.
    /// </summary>
    public BetweenScale multiplayerWindow;

    /// <summary>
    /// Leader board window.
    /// </summary>
    public BetweenScale leaderBoardWindow;

    /// <summary>
    /// Register window.
    /// </summary>
    public BetweenScale registerWindow;

    /// <summary>
    /// Power ups window.
    /// </summary>
    public BetweenScale powerUpsWindow;

    /// <summary>
    /// The drones shop window.
    /// </summary>
    public BetweenScale dronesShopWindow;

    /// <summary>
    /// The drones gatage window.
    /// </summary>
    public BetweenScale dronesGarageWindow;

    /// <summary>
    /// Shop window.
    /// </summary>
    public BetweenScale shopWindow;

    /// <summary>
    /// The achievements window.
    /// </summary>
    public BetweenScale achievementsWindow;

    /// <summary>
    /// Maps window.
    /// </summary>
    public GameObject mapsWindow;

    /// <summary>
    /// The friends window.
    /// </summary>
    public BetweenScale friendsWindow;

    /// <summary>
    /// Settings window.
    /// </summary>
    public BetweenScale settingsWindow;

    /// <summary>
    /// Battery window.
    /// </summary>
    public BetweenScale batteryWindow;

#region Sidemenu

    /// <summary>
    /// The player rank text.
    /// </summary>
    public Text txtHeaderRank;
    /// <summary>
    /// The rank icon transform.
    /// </summary>
    public Transform hdrRankIcon;
    /// <summary>
    /// The player points text.
    /// </summary>
    public Text txtHeaderPoints;
    /// <summary>
    /// The points icon transform.
    /// </summary>
    public Transform hdrPointIcon;
    /// <summary>
    /// The player name text.
    /// </summary>
    public Text txtHeaderName;
    /// <summary>
    /// The diamond icon transform.
    /// </summary>
    public Transform hdrDiamondIcon;
    /// <summary>
    /// The diamonds text.
    /// </summary>
    public Text txtPlayerDiamonds;
#endregion

    /// <summary>
    /// Header buttons.
    /// </summary>
    UnityEngine.UI.Button[] headerButtons;

#region Register
    /// <summary>
    /// The nickname text box on register window.
    /// </summary>
    public UnityEngine.UI.InputField txtRegisterNickname;
    /// <summary>
    /// The password text box on register window.
    /// </summary>
    public UnityEngine.UI.InputField txtRegisterPassword;
    /// <summary>
    /// The loading text on register window.
    /// </summary>
    public Text txtRegisterButtonText;
    /// <summary>
    /// The register button.
    /// </summary>
    public UnityEngine.UI.Button btnRegister;
#endregion

#region Multiplayer
    /// <summary>
    /// The multiplayer window status text.
    /// </summary>
    public UnityEngine.UI.Text txtStatus;
    /// <summary>
    /// The multiplayer status text.
    /// </summary>
    public UnityEngine.UI.Text txtMultiplayerStatus;
    /// <summary>
    /// The multiplayer estimated time text.
    /// </summary>
    public UnityEngine.UI.Text txtMultiplayerEstimatedTime;
    /// <summary>
    /// The close button on multiplayer window.
    /// </summary>
    public UnityEngine.UI.Button btnCloseMultiplayer;
    /// <summary>
    /// Opponent name.
    /// </summary>
    public Text txtMultiplayerOpponentName;
    /// <summary>
    /// Opponent rank.
    /// </summary>
    public Text txtMultiplayerOpponentRank;
    /// <summary>
    /// Opponent wins.
    /// </summary>
    public Text txtMultiplayerOpponentWins;
    /// <summary>
    /// Opponent losses
    /// </summary>
    public Text txtMultiplayerOpponentLosses;
    /// <summary>
    /// Multiplayer map name.
    /// </summary>
    public Text txtMulitplayerMapName;
    /// <summary>
    /// Multiplayer drone image parent.
    /// </summary>
    public Transform multiplayerDroneImagesParent;
    /// <summary>
    /// Opponent texts parent GameObjecct.
    /// </summary>
    public UnityEngine.GameObject multiplayerOpponentInfoParent;
    /// <summary>
    /// Map image.
    /// </summary>
    public UnityEngine.UI.Image imgMultplayerMap;
    /// <summary>
    /// The maginifying glass image.
    /// </summary>
    public GameObject magnifyingGlass;
    /// <summary>
    /// Is the player waits an another player.
    /// </summary>
    [NonSerialized]
    public bool isWaitingOpponent;
    /// <summary>
    /// The moment the multiplayer window was opened.
    /// </summary>
    private float openMultiplayerTimeStamp;

    /// <summary>
    /// The multiplayer tutorial bubble.
    /// </summary>
    public UnityEngine.GameObject multiplayerTutorialBubble;
#endregion

#region Leaderboard
    /// <summary>
    /// Overall leaderboard.
    /// </summary>
    public Text txtOverallLeaderboard;
    /// <summary>
    /// Daily leaderboard.
    /// </summary>
    public Text txtDailyLeaderboard;
    /// <summary>
    /// Weekly leaderboard.
    /// </summary>
    public Text txtWeeklyLeaderboard;
    /// <summary>
    /// Loading info text.
    /// </summary>
    public Text txtLeaderBoardLoading;
    /// <summary>
    /// Loading info text for daily leaderboard.
    /// </summary>
    public Text txtDailyBoardLoading;
    /// <summary>
    /// Loading info text for weekly leaderboard.
    /// </summary>
    public Text txtWeeklyBoardLoading;
    /// <summary>
    /// The button for switching between to daily and weekly ranklists.
    /// </summary>
    public Button btnOverallLeaderboard;
    /// <summary>
    /// Leaderboard scrollers.
    /// </summary>
    public GameObject leaderBoardScrollview;
    /// <summary>
    /// The leader board controller.
    /// </summary>
    public LeaderBoardScrollerController leaderBoardController;
    /// <summary>
    /// The daily leader board controller.
    /// </summary>
    public LeaderBoardScrollerController dailyLeaderBoardController;
    /// <summary>
    /// The weekly leader board controller.
    /// </summary>
    public LeaderBoardScrollerController weeklyLeaderBoardController;
    /// <summary>
    /// The main leader board window.
    /// </summary>
    public GameObject overallLeaderBoardParent;
    /// <summary>
    /// The daily leader board window.
    /// </summary>
    public GameObject dailyLeaderBoardParent;
    /// <summary>
    /// The leader board scroll view parent.
    /// </summary>
    public GameObject dailyLeaderBoardScrollview;
    /// <summary>
    /// The weekly leaderboard scrolview.
    /// </summary>
    public GameObject weeklyLeaderBoardScrollview;
    /// <summary>
    /// Search user input field.
    /// </summary>
    public UnityEngine.UI.InputField ipfSearchPlayer;
    /// <summary>
    /// Search user button.
    /// </summary>
    public UnityEngine.UI.Button btnSearchPlayer;
#endregion

#region Daily leaderboard reward

    /// <summary>
    /// The result window GameObject.
    /// </summary>
    public UnityEngine.GameObject dailyRewardLeaderboardWonWindow;

    public Transform dailyRankRewardBackground;

    /// <summary>
    /// Rolling number effect for daily leaderboard reward window.
    /// </summary>
    public RollingNumberEffect rlnDailyRewardLeaderboard;

    /// <summary>
    /// Title text on daily reward window.
    /// </summary>
    public Text txtYouGotDailyReward;

    /// <summary>
    /// Daily remaining time text.
    /// </summary>
    public Text txtDailyRemainingTime;

    /// <summary>
    /// My daily rank text.
    /// </summary>
    public Text txtMyDailyRank;

    /// <summary>
    /// Prize text arrays.
    /// </summary>
    public Text[] dailyRanklistPrizes;

    /// <summary>
    /// Remaining time span.
    /// </summary>
    private TimeSpan dailyRanklistRemainingSpan;

    /// <summary>
    ///  Remaining time text for weekly leaderboard.
    /// </summary>
    public Text txtWeeklyRemainingTime;

    /// <summary>
    /// My rank text for weekly rankboard.
    /// </summary>
    public Text txtMyWeeklyRank;

    /// <summary>
    /// Prize text arrays for wekkly ranklist rewards.
    /// </summary>
    public Text[] weeklyRanklistPrizes;

    /// <summary>
    /// Remaining time span for weekly ranklist.
    /// </summary>
    private TimeSpan weeklyRanklistRemainingSpan;

    /// <summary>
    /// Remaining time of the daily ranklist.
    /// </summary>
    private float remainingTime = -256f;

    /// <summary>
    /// Remaining time of the weekly ranklist.
    /// </summary>
    private float weeklyRemainingTime = -256f;

    /// <summary>
    /// Current font size of the timer texts.
    /// </summary>
    private int currentTimerFontSize = 25;

#endregion

#region Weekly leaderboard reward

    /// <summary>
    /// The weekly leaderboard parent.
    /// </summary>
    public GameObject weeklyLeaderBoardParent;

    /// <summary>
    /// The button which shows the global leaderboard.
    /// </summary>
    public Image imgGlobalLeaderboardButton;

    /// <summary>
    /// The button which shows local leaderboard.
    /// </summary>
    public Image imgLocalLeadeboardButton;

    /// <summary>
    /// The parent of weekly normal reward text.
    /// </summary>
    public GameObject weeklyRewardNormalParent;

    /// <summary>
    /// The parent of weekly special reward text.
    /// </summary>
    public GameObject weeklyRewardSpecialParent;

    /// <summary>
    /// The image of weekly big reward image in the weekly special reward pane.
    /// </summary>
    public Image imgWeeklyRewardBig;

    /// <summary>
    /// The images of weekly small rewqard images in weekly special reward pane.
    /// </summary>
    public Image[] weeklyRewardSmallImages;

    /// <summary>
    /// The wwekly special reward texts of after new rewards assigned.
    /// </summary>
    public Text txtWeeklyRewardSpecialTitle;
    
    /// <summary>
    /// The wwekly special reward description texts of after new rewards assigned.
    /// </summary>
    public Text txtWeeklyRewardSpecialDescription;

    /// <summary>
    /// The loading text of getting special rewards info.
    /// </summary>
    public GameObject weeklySpecialRewardInfoLoadingText;

    /// <summary>
    /// The weekly rewards counter for special week to track loading of small prize  images.
    /// </summary>
    private byte weeklySpecialImagesCounter;

    /// <summary>
    ///  The new weekly special reward notification sign, which is seen near leaderboard button in main window.
    /// </summary>
    public GameObject leaderboardSpecialWeekNotificationIcon;

    /// <summary>
    /// Weekly normal reward notification sign.
    /// </summary>
    public GameObject weeklyNormalButtonParent;

    /// <summary>
    /// New weekly special reward notification sign, which is seen in the weekly rank reward button.
    /// </summary>
    public GameObject weeklySpecialButtonParent;

    /// <summary>
    /// The button for showing special rewards rules.
    /// </summary>
    public Button btnShowWeeklyRules;

    /// <summary>
    /// The special weekly reward window.
    /// </summary>
    public BetweenScale bsSpecialWeeklyRewardWindow;

    /// <summary>
    /// The title text of the special reward window.
    /// </summary>
    public Text txtWeeklySpecialWindowTitle;

    /// <summary>
    /// The name text of the reward.
    /// </summary>
    public Text txtWeeklySpecialWindowtRewardName;

    /// <summary>
    /// Special reward main prize image.
    /// </summary>
    public Image imgWeeklySpecialWindowRewardMain;

    /// <summary>
    /// Special reward window small image in the middle section.
    /// </summary>
    public Image[] weeklySpecialWindowSmallImages;

    /// <summary>
    /// The input field of the address information in the special rewards window.
    /// </summary>
    public InputField weeklySpecialWindowInputAddress;

    /// <summary>
    /// The input field of the name information in the special rewards window.
    /// </summary>
    public InputField weeklySpecialWindowInputName;

    /// <summary>
    /// The input field of the email information in the special rewards window.
    /// </summary>
    public InputField weeklySpecialWindowInputEmail;

    /// <summary>
    /// The input field of the phone information in the special rewards window.
    /// </summary>
    public InputField weeklySpecialWindowInputPhone;

    /// <summary>
    /// The loading icon of the inputfields of special rewards window.
    /// </summary>
    public GameObject specialWeeklyRewardWindowLoading;

    /// <summary>
    /// The info loading counter for special weekly rewards, in order to manage the loading icon while the images are loading.
    /// </summary>
    private int specialWeeklyRewardWindowLoadingCounter;

    /// <summary>
    /// The each last weekly rank reward is held for the big prize image to be clicked and the inforamtion of the special rewards to be shown.
    /// </summary>
    private int specialWeeklyRewardIndex;

    /// <summary>
    /// The text for possible final prize in the special reward window.
    /// </summary>
    public Text txtSpeciaWeeklyFinal;

    /// <summary>
    /// After the weekly rewards are checked, this rolling number effect makes the gained weekly leaderboard rank show up step by step in the reward window.
    /// </summary>
    public RollingNumberEffect rlnWeeklyRewardLeaderboard;

    /// <summary>
    /// The title text of the weekly reward window.
    /// </summary>
    public Text txtYouGotWeeklyReward;

    /// <summary>
    /// The sprite scaler for the weekly normal reward window.
    /// </summary>
    public BetweenScale bsWeeklyNormalReward;

    /// <summary>
    /// Is the reward of this week a normal one.
    /// </summary>
    private bool isNormalRewardThisWeek = true;

#endregion

    /// <summary>
    /// Tutorial popups screens.
    /// </summary>
    public UnityEngine.GameObject tutorialPopups;

    /// <summary>
    /// Chooser for server.
    /// </summary>
    public UnityEngine.GameObject chooseServer;    

#region Powerups

    /// <summary>
    /// The ordered used powerups list. Custom powerup first, then plane's selected powerup.
    /// </summary>
    private List<PowerUpType> menuOrderPowerUps;

    /// <summary>
    /// PowerUp items. 0 is custom and 4 is plane.
    /// </summary>
    public PowerUpItem[] powerUpItems;

    /// <summary>
    /// Powerups help parent.
    /// </summary>
    public UnityEngine.GameObject powerUpsHelp;

    /// <summary>
    /// Choose 2 powerups text.
    /// </summary>
    public Text txtChoosePowerUps;

    /// <summary>
    /// The choose power up dummy button.
    /// </summary>
    public GameObject choosePowerUpDummyButton;

    /// <summary>
    /// PowerUp buttons.
    /// </summary>
    public ButtonStateManager[] powerUpButtons;

    /// <summary>
    /// The count of the powerups that are still to be chosen.
    /// </summary>
    private byte remainingPowerUps = 2;

#endregion

    /// <summary>
    /// Help popups.
    /// </summary>
    public UnityEngine.GameObject[] helpPopups;

    /// <summary>
    /// Power up tutorial hint.
    /// </summary>
    public GameObject powerUpTutorialHintOne;

    /// <summary>
    /// Power up tutorial hint.
    /// </summary>
    public GameObject powerUpTutorialHintTwo;

    /// <summary>
    /// Sounds slider.
    /// </summary>
    public Slider soundsSlider;

    /// <summary>
    /// Music slider.
    /// </summary>
    public Slider musicSlider;

    /// <summary>
    /// Version mismatch dialog.
    /// </summary>
    public GameObject versionMissmatchDialog;

    /// <summary>
    /// Check for if made a new rank or not.
    /// </summary>
    public static bool newRank;
    /// <summary>
    /// Check for if made a new coin or not.
    /// </summary>
    public static bool newCoins;

    /// <summary>
    /// Check for if made a new diamond or not.
    /// </summary>
    public static bool newDiamonds;
    /// <summary>
    /// Set while a video ad is playing.
    /// </summary>
    public static bool isInAdVideo;
    public static bool isInDroneBattlesVideo;

    /// <summary>
    /// Scroller snap game object for broneshop.
    /// </summary>
    public ScrollerSnap droneShopScrollerSnap;
    /// <summary>
    /// Drone name text for drone shop.
    /// </summary>
    public UnityEngine.UI.Text txtDroneShopDroneName;
    /// <summary>
    /// Health bar image for drone shop.
    /// </summary>
    public UnityEngine.UI.Image imgDroneShopHealthBar;
    /// <summary>
    /// Power bar image for drone shop.
    /// </summary>
    public UnityEngine.UI.Image imgDroneShopPowerBar;
    /// <summary>
    /// Speed bar image for drone shop.
    /// </summary>
    public UnityEngine.UI.Image imgDroneShopSpeedBar;
    /// <summary>
    /// Mass bar image for drone shop.
    /// </summary>
    public UnityEngine.UI.Image imgDroneShopMassBar;
    /// <summary>
    /// Drone skills images for drone shop.
    /// </summary>
    public UnityEngine.UI.Image[] imgDroneShopSkills;
    /// <summary>
    /// The button buy for drone shop.
    /// </summary>
    public UnityEngine.UI.Button btnDroneShopBuy;
    /// <summary>
    /// The button select for drone shop.
    /// </summary>
    public UnityEngine.UI.Button btnDroneShopSelect;
    /// <summary>
    /// The price that shows in buy button on drone shop.
    /// </summary>
    public UnityEngine.UI.Text txtDroneShopPriceCoins;
    /// <summary>
    /// The arena text in drone shop.
    /// </summary>
    public UnityEngine.UI.Text txtDroneShopArena;
    /// <summary>
    /// The drone charge per battle text in drone shop.
    /// </summary>
    public UnityEngine.UI.Text txtDroneChargePerBattle;
    /// <summary>
    /// The drone shop arena text.
    /// </summary>
    public GameObject droneShopArenaText;
    /// <summary>
    /// The newly unlocked drone sign for drone shop.
    /// </summary>
    public GameObject newlyUnlockedDroneSign;
    /// <summary>
    /// All powerups sprites.
    /// </summary>
    public Sprite[] allPowerUpsSprites;
    /// <summary>
    /// Drone shop next drone image.
    /// </summary>
    public GameObject btnDroneShopNextDrone;
    /// <summary>
    /// Drone shop previous drone image.
    /// </summary>
    public GameObject btnDroneShopPreviousDrone;
    /// <summary>
    /// The button to sell the drone.
    /// </summary>
    public GameObject btnSellDrone;
    /// <summary>
    /// The drone shop stars parent.
    /// </summary>
    public Transform droneShopStarsParent;

    /// <summary>
    /// Set after the drone shop scroller is filled, so it is not filled again.
    /// </summary>
    bool isDroneShopPopulated;
    [HideInInspector]
    public int currentSelectedDroneIndex;
    int boughtDrones;
    List<int> boughtDronesIndexes = new List<int>();
    /// <summary>
    /// Button to unlock the plane with diamonds early.
    /// </summary>
    public UnityEngine.UI.Button btnEarlyUnlockDrone;
    /// <summary>
    /// The diamond value text on the option "unlock early".
    /// </summary>
    public UnityEngine.UI.Text txtEarlyUnlockPrice;

    bool isInDroneShopTutorial;

    
    /// <summary>
    /// The swipe hint while in tutorial.
    /// </summary>
    public GameObject droneShopSwipeHint;

    UnityEngine.UI.Button btnDroneShopClose;

    UnityEngine.UI.Button btnDroneShopBack;

    /// <summary>
    /// Go menu tutorial hand.
    /// </summary>
    public GameObject droneShopCloseTutorialHand;

    /// <summary>
    /// The shop toolbox objects that holds only the component of toolboxes.
    /// </summary>
    public ShopItemsScript[] shopToolboxes;

    /// <summary>
    /// The shop battery packs.
    /// </summary>
    public ShopItemsScript[] shopBatteryPacks;

    #region GarageWindow
    /// <summary>
    /// Scroller snap game object for dronegarage.
    /// </summary>
    public ScrollerSnap droneGarageScrollerSnap;
    /// <summary>
    /// Next button for drone garage swipe.
    /// </summary>
    public GameObject btnDroneGarageNextDrone;
    /// <summary>
    /// Previous button for drone garage swipe.
    /// </summary>
    public GameObject btnDroneGaragePreviousDrone;
    /// <summary>
    /// The select text in drone garage.
    /// </summary>
    public UnityEngine.UI.Text txtDroneGarageSelectButton;
    /// <summary>
    /// Set after the garage scroller is filled, so it is not filled again.
    /// </summary>
    bool isDroneGaragePopulated;
    /// <summary>
    /// Drone name text for garage window.
    /// </summary>
    public UnityEngine.UI.Text txtDroneGarageDroneName;
    /// <summary>
    /// Health bar image for garage window.
    /// </summary>
    public UnityEngine.UI.Image imgDroneGarageHealthBar;
    /// <summary>
    /// Power bar image for garage window.
    /// </summary>
    public UnityEngine.UI.Image imgDroneGaragePowerBar;
    /// <summary>
    /// Speed bar image for garage window.
    /// </summary>
    public UnityEngine.UI.Image imgDroneGarageSpeedBar;
    /// <summary>
    /// Mass bar image for garage window.
    /// </summary>
    public UnityEngine.UI.Image imgDroneGarageMassBar;
    /// <summary>
    /// Drone skill images for garage window.
    /// </summary>
    public UnityEngine.UI.Image[] imgDroneGarageSkills;
    /// <summary>
    /// Stats tab text for garage window.
    /// </summary>
    public UnityEngine.UI.Text txtStatsTab;
    /// <summary>
    /// Body tab text for garage window.
    /// </summary>
    public UnityEngine.UI.Text txtBodyTab;
    /// <summary>
    /// Base tab text for garage window.
    /// </summary>
    public UnityEngine.UI.Text txtBaseTab;
    /// <summary>
    /// Upgrade tab text for garage window.
    /// </summary>
    public UnityEngine.UI.Text txtUpgradeTab;
    /// <summary>
    /// Stats related component for garage window.
    /// </summary>
    public ButtonStateManager btnDroneGarageStatsTab;
    /// <summary>
    /// The powerup selector image.
    /// </summary>
    public Image imgPowerUpSelector;
    /// <summary>
    /// The custom power ups parent.
    /// </summary>
    public Transform customPowerUpsParent;
    /// <summary>
    /// Custom powerup transform in order to move on easing transition.
    /// </summary>
    public RectTransform customPowerUpsWindow;
    /// <summary>
    /// Custom powerup selection button. When clicked shows up the helper gameobject and closes the item menu.
    /// </summary>
    public ButtonStateManager btnSelectCustomPowerUp;
    /// <summary>
    /// Custom powerup info text to be shown while poweruppopup window is open (only while custom powerup is in focus).
    /// </summary>
    public Text txtCustomPowerUpInfo;
    /// <summary>
    /// Custom powerup info title text to be shown while poweruppopup window is open (only while custom powerup is in focus).
    /// </summary>
    public Text txtSutomPowerUpInfoTitle;
    /// <summary>
    /// The powerup slot id of the custom powerups, since it can a value value 0-4.
    /// </summary>
    int choosedCustomPowerUpSlotID;

    /// <summary>
    /// Power up popup script.
    /// </summary>
    public PowerUpPopupScript powerUpPopupScript;
    

    /// <summary>
    /// Power stat's level text of selected drone.
    /// </summary>
    public Text txtLevelPowerStats;
    /// <summary>
    /// Speed stat's level text of selected drone.
    /// </summary>
    public Text txtLevelSpeedStats;
    /// <summary>
    /// Drone charge per battle text.
    /// </summary>
    public Text txtDroneGarageChargePerBattle;
    /// <summary>
    /// The drone garage stars parent.
    /// </summary>
    public Transform droneGarageStarsParent;
    /// <summary>
    /// Zero level body image at very left.
    /// </summary>
    public Image imgZeroSmallBody;
    /// <summary>
    /// Scroller snap for the body images.
    /// </summary>
    public ScrollerSnap smallBodiesScrollerSnap;
    /// <summary>
    /// The drone body install button.
    /// </summary>
    public UnityEngine.UI.Button btnSmallBodyInstall;
    /// <summary>
    /// The small body buy parent.
    /// </summary>
    public GameObject smallBodyBuyParent;
    int currentDroneGarageBodyIndex;
    List<int> smallBodiesIndexes = new List<int>();
    /// <summary>
    /// Next image button in the body tab.
    /// </summary>
    public GameObject btnDroneGarageBodyNext;
    /// <summary>
    /// Previous image button in the body tab.
    /// </summary>
    public GameObject btnDroneGarageBodyPrevious;
    /// <summary>
    /// Zero level base image at very left.
    /// </summary>
    public Image imgZeroSmallBase;
    /// <summary>
    /// Scroller snap for base image .
    /// </summary>
    public ScrollerSnap smallBasesScrollerSnap;
    /// <summary>
    /// The drone base install button.
    /// </summary>
    public UnityEngine.UI.Button btnSmallBaseInstall;
    /// <summary>
    /// The small base buy parent.
    /// </summary>
    public GameObject smallBaseBuyParent;
    int currentDroneGarageBaseIndex;
    List<int> smallBasesIndexes = new List<int>();
    /// <summary>
    /// Next image button in the base tab.
    /// </summary>
    public GameObject btnDroneGarageBaseNext;
    /// <summary>
    /// Previous image button in the base tab.
    /// </summary>
    public GameObject btnDroneGarageBasePrevious;
    /// <summary>
    /// Power bar image for power upgrade tab.
    /// </summary>
    public UnityEngine.UI.Image upgradesPowerBar;
    /// <summary>
    /// Power bar next level image for power upgrade tab.
    /// </summary>
    public UnityEngine.UI.Image upgradesPowerBarNextLevel;
    /// <summary>
    /// Power bar level text for power upgrade tab.
    /// </summary>
    public UnityEngine.UI.Text txtUpgradePowerLevel;
    /// <summary>
    /// Power bar next level text for power upgrade tab.
    /// </summary>
    public UnityEngine.UI.Text txtUpgradePowerLevelNext;
    /// <summary>
    /// Power bar level gain text for power upgrade tab.
    /// </summary>
    public UnityEngine.UI.Text txtUpgradePowerNextLevelGain;
    /// <summary>
    /// Power level text on upgrade button for power upgrade tab.
    /// </summary>
    public UnityEngine.UI.Text txtUpgradePowerLevelNextBtn;
    /// <summary>
    /// Required diamond amount for upgrading level to given level for power upgrade tab.
    /// </summary>
    public UnityEngine.UI.Text txtUpgradePowerLevelNextPrice;
    /// <summary>
    /// The power upgrade button.
    /// </summary>
    public UnityEngine.UI.Button btnUpgradePower;
    /// <summary>
    /// Speed bar image for speed upgrade tab.
    /// </summary>
    public UnityEngine.UI.Image upgradesSpeedBar;
    /// <summary>
    /// Speed bar next level image for speed upgrade tab.
    /// </summary>
    public UnityEngine.UI.Image upgradesSpeedBarNextLevel;
    /// <summary>
    /// Speed bar level text for speed upgrade tab.
    /// </summary>
    public UnityEngine.UI.Text txtUpgradeSpeedLevel;
    /// <summary>
    /// Speed bar next level text for speed upgrade tab.
    /// </summary>
    public UnityEngine.UI.Text txtUpgradeSpeedLevelNext;
    /// <summary>
    /// Speed bar level gain text for speed upgrade tab.
    /// </summary>
    public UnityEngine.UI.Text txtUpgradeSpeedNextLevelGain;
    /// <summary>
    /// Speed level text on upgrade button for speed upgrade tab.
    /// </summary>
    public UnityEngine.UI.Text txtUpgradeSpeedLevelNextBtn;
    /// <summary>
    /// Required diamond amount for upgrading level to given level for speed upgrade tab.
    /// </summary>
    public UnityEngine.UI.Text txtUpgradeSpeedLevelNextPrice;
    /// <summary>
    /// The speed upgrade button.
    /// </summary>
    public UnityEngine.UI.Button btnUpgradeSpeed;
    #endregion

    #region Anim-Coroutines
    /// <summary>
    /// Health bar animation coroutine.
    /// </summary>
    Coroutine healthCoroutine;
    /// <summary>
    /// Power bar animation coroutine.
    /// </summary>
    Coroutine powerCoroutine;
    /// <summary>
    /// Speed bar animation coroutine.
    /// </summary>
    Coroutine speedCoroutine;
    /// <summary>
    /// Mass bar animation coroutine.
    /// </summary>
    Coroutine massCoroutine;
    /// <summary>
    /// The power upgrade coroutine.
    /// </summary>
    Coroutine powerUpgradeCoroutine;
    /// <summary>
    /// The speed upgrade coroutine.
    /// </summary>
    Coroutine speedUpgradeCoroutine;
    /// <summary>
    /// The power upgrade default coroutine.
    /// </summary>
    Coroutine powerUpgradeDefaultCoroutine;
    /// <summary>
    /// The speed upgrade default coroutine.
    /// </summary>
    Coroutine speedUpgradeDefaultCoroutine;
    #endregion
    /// <summary>
    /// The index of the current garage tab.
    /// </summary>
    int currentGarageTab;

    #region MenuSideMenus
    /// <summary>
    /// The left (power-ups) side menu parent.
    /// </summary>
    public RectTransform leftSideMenuParent;
    /// <summary>
    /// The right (other) side menu parent.
    /// </summary>
    public RectTransform rightSideMenuParent;
    /// <summary>
    /// The header between position for sliding animation between two different positions.
    /// </summary>
    public BetweenPosition headerBetweenPos;
    #endregion

    #region Chest
    /// <summary>
    /// Is the chest reward button glowing.
    /// </summary>
    private bool timerChestGlow;
    /// <summary>
    /// The remaining time for timerchest timer.
    /// </summary>
    public Text txtChestRemainingTime;
    /// <summary>
    /// The between alpha for timerchest transition.
    /// </summary>
    public BetweenAlpha baTimerChest;
    /// <summary>
    /// The timer chest timespan which is calculated on timerchest opening.
    /// </summary>
    private TimeSpan chestRemainingTimeSpan;
    /// <summary>
    /// Timer chest animator for indicating that the chest timespan is up.
    /// </summary>
    public Animator animatorTimerChest;
    /// <summary>
    /// Free timer chest open window
    /// </summary>
    public ToolboxRewardWindow freeTimerToolboxWindow;
    /// <summary>
    /// Green timer chest open window
    /// </summary>
    public ToolboxRewardWindow greenTimerToolboxWindow;
    /// <summary>
    /// The time stamp of the last reward.
    /// </summary>
    private long lastRewardTimeStamp = -1L;
    #endregion

    #region CratesChest
    /// <summary>
    /// Is the crates chest reward button glowing.
    /// </summary>
    bool cratesChestGlow;
    /// <summary>
    /// The between alpha for crates chest transition.
    /// </summary>
    public BetweenAlpha baCratesChest;
    /// <summary>
    /// When chest is ready this says ready text instead of remaining time.
    /// </summary>
    public Text txtCratesChestText;
    /// <summary>
    /// The icon of the chest to be stopped while chest animation.
    /// </summary>
    public GameObject cratesChestIcon;
    /// <summary>
    /// The animator for crates chest glow animator.
    /// </summary>
    public Animator animatorCratesChest;
    /// <summary>
    /// The timer crates chest remaining time calculated on every timerchest opening.
    /// </summary>
    TimeSpan cratesRewardChestTimeSpan;
    /// <summary>
    /// The crates toolbox window script.
    /// </summary>
    public ToolboxRewardWindow cratesToolboxWindow;
    /// <summary>
    /// The double toobox reward.
    /// </summary>
    public ToolboxRewardWindow doubleToolboxWindow;
    /// <summary>
    /// The remaining time of the crates chest.
    /// </summary>
    private float cratesChestRemainingTime = -1f;
    #endregion
    /// <summary>
    /// The refrence value for side chest parent smoothtransform
    /// </summary>
    Vector2 refSideSpeedChestParent;
    /// <summary>
    /// The refrence value for side chest menu smoothtransform
    /// </summary>
    Vector2 refSideSpeedSideMenuParent;
    /// <summary>
    /// Side elements animation coroutine.
    /// </summary>
    Coroutine sideMovingEnumerator;
    /// <summary>
    /// Damp time for side elements of animation.
    /// </summary>
    private float sideElementsDampTime = 0.2f;

    #region MenuButtonsNotificationManagement
    /// <summary>
    /// Not got achievement sign.
    /// </summary>
    public GameObject unclaimedAchievement;
    /// <summary>
    /// Not used unlocked map in maps.
    /// </summary>
    public GameObject newMapUnlockedNotification;
    /// <summary>
    /// Not watched drone battle arenas video sign.
    /// </summary>
    public GameObject newDroneUnlockedNotification;
    /// <summary>
    /// Not selected and newly unlocked drone sign.
    /// </summary>
    public GameObject newDroneUnlockedNotificationMiddleMenu;
    #endregion

    /// <summary>
    /// The main button (first from up to down) animations and animators. This animation should be only text and image alpha animation.
    /// </summary>
    public Animator[] mainButtonAnimations;
    /// <summary>
    /// The countdown until the next main button animation, reset between the minimum and maximum
    /// below.
    /// </summary>
    private float mainButtonAnimationsTimer;
    private float mainButtonAnimationsTimerMin = 1.5f;
    private float mainButtonAnimationsTimerMax = 3.5f;

    #region MapScroller
    /// <summary>
    /// The image progress of the map button map progress progress bar.
    /// </summary>
    public UnityEngine.UI.Image imgMapsButtonProgress;
    /// <summary>
    /// Map preview image of the map window.
    /// </summary>
    public UnityEngine.UI.Image imgMapsButtonImage;
    /// <summary>
    /// The maps button map progress text of the maps button.
    /// </summary>
    public UnityEngine.UI.Text txtMapsButtonProgress;
    /// <summary>
    /// The map image previews shown right side of the left side menu in the multiplayer battle window.
    /// </summary>
    public UnityEngine.UI.Image imgMultiplayerMapImage;
    /// <summary>
    /// The map window all maps information otb progress bar images.
    /// </summary>
    public UnityEngine.UI.Image[] allMapsProgressImages;
    /// <summary>
    /// The text thresholds of the maps in map window.
    /// </summary>
    public UnityEngine.UI.Text[] txtsMapsThresholds;
    /// <summary>
    /// The text unlock bonuses of the maps in map window.
    /// </summary>
    public UnityEngine.UI.Text[] txtsMapsUnlockBonuses;
    /// <summary>
    /// The scroller snap holder of the maps in the map window.
    /// </summary>
    public ScrollerSnap mapsScrollerSnap;
    /// <summary>
    /// The new map reward window when map unlocks.
    /// </summary>
    public UnityEngine.GameObject newMapRewardWindow;
    /// <summary>
    /// The new map reward background is pulled to a random position order on reward window popup.
    /// </summary>
    public Transform newMapRewardBackground;
    /// <summary>
    /// New map reward window final amount text is rolling with rolling number effect in the reward window.
    /// </summary>
    public RollingNumberEffect rlnNewMapRewardRollingText;
    /// <summary>
    /// The current map environment is generated in the maps window according to which map is viewed.
    /// </summary>
    public Transform mapEnvironmentParent;
    /// <summary>
    /// The current map preview image is set here in map window according to which map is viewed.
    /// </summary>
    public UnityEngine.UI.Image mapPreviewImage;
    /// <summary>
    /// The current map drone images parent is set here in the map window.
    /// </summary>
    public Transform[] mapDronesParents;
    /// <summary>
    /// The maps window loading text which is shown while maps window is loading.
    /// </summary>
    public UnityEngine.GameObject mapsWindowLoadingText;
    /// <summary>
    /// The maps window sub parent.
    /// </summary>
    public UnityEngine.GameObject mapsWindowSubParent;
    /// <summary>
    /// The current map power ups images parent is set here in the map window.
    /// </summary>
    public Transform[] mapPowerUpsParents;
    /// <summary>
    /// The drone items crates powerups and stuff in the maps arena.
    /// </summary>
    public ArenaDroneItemScript arenaDroneItemPopup;
    /// <summary>
    /// The power ups text in the crates powerups pane.
    /// </summary>
    public UnityEngine.UI.Text txtMapsPowerUpsMapsPreview;
    /// <summary>
    /// The power ups respawn text in the crates powerups pane.
    /// </summary>
    public UnityEngine.UI.Text txtMapsPowerUpsRespawnMapsPreview;
    /// <summary>
    /// The crates text in the crates powerups pane.
    /// </summary>
    public UnityEngine.UI.Text txtMapsCratesMapsPreview;
    /// <summary>
    /// The crates respawn text in the crates powerups pane.
    /// </summary>
    public UnityEngine.UI.Text txtMapsCratesRespawnMapsPreview;
    /// <summary>
    /// The maps drone info popup
    /// </summary>
    public BetweenPosition mapsDroneInfoPopup;
    /// <summary>
    /// The subparents of the maps car parents. It is used when a drone image of a map is clicked, the other map drone images will be closed.
    /// </summary>
    private GameObject[] mapsSubParents;

    #endregion

    #region Splash screen

    /// <summary>
    /// Splash screen progres.
    /// </summary>
    [NonSerialized]
    public int splashScreenPercent;
    /// <summary>
    /// The progress text on splash screen.
    /// </summary>
    public Text txtSplashScreenProgress;
    /// <summary>
    /// The loading progress bar on splash screen which gets fill based on splashScreenPercent.
    /// </summary>
    public Image imgSplashScreenProgressBar;
    /// <summary>
    /// The splash screen itself.
    /// </summary>
    public GameObject splashScreen;
    /// <summary>
    /// The splash screen between alpha transition script for first showing up transition on scene enable.
    /// </summary>
    public BetweenAlpha baSplashScreen;
    /// <summary>
    /// The fade out object.
    /// </summary>
    public FadeOutScript fadeScript;
    /// <summary>
    /// The splash screen transition child index which is given by the ratio of the screen width and height.
    /// </summary>
    int splashChildIndex;
    /// <summary>
    /// The image parent of ipad and iphone splash images of the splash screen.
    /// </summary>
    Transform splashImageParent;

    #endregion

    #region HintManagement

    /// <summary>
    /// First power up tutorial hand.
    /// </summary>
    public GameObject tutorialPowerUpHandOne;

    /// <summary>
    /// Second power up tutorial hand.
    /// </summary>
    public GameObject tutorialPowerUpHandTwo;

    /// <summary>
    /// Third power up tutorial hand.
    /// </summary>
    public GameObject tutorialPowerUpHandThree;

    /// <summary>
    /// The multiplayer hint hand.
    /// </summary>
    public GameObject multiplayerHand;

    /// <summary>
    /// The maps tutorial hand.
    /// </summary>
    public GameObject mapTutorialHand;

    /// <summary>
    /// Raycast blocker of the maps button.
    /// </summary>
    public GameObject blockRaycastMapsButton;

    /// <summary>
    /// The unlocked chest hint hand.
    /// </summary>
    public GameObject unlockedChestHand;

    /// <summary>
    /// Raycast blocker of the timer chest image.
    /// </summary>
    public GameObject blockRaycastImageChestTimer;

    #endregion

    #region MapInformation

    /// <summary>
    /// The maps information popup which holds map thresholds and unlock bonuses.
    /// </summary>
    public GameObject mapInfoPopup;

    #endregion

    #region CustomisationScreen

    /// <summary>
    /// After the first battle, customisation hand is shown and the additional screen is filled with the customisation menu with wings and upgrade parts.
    /// </summary>
    public GameObject customizationScreen;
    /// <summary>
    /// Wings tab game object button.
    /// </summary>
    public ButtonStateManager wingsTabButton;
    /// <summary>
    /// If the upgrade was opened oce.
    /// </summary>
    bool upgradeTabOpened;
    /// <summary>
    /// The final tutorial message
    /// </summary>
    public GameObject finalTutorialMessage;

    /// <summary>
    /// Upgrade tab button.
    /// </summary>
    public ButtonStateManager upgradeTabsButton;

    #endregion

    #region Promotion

    /// <summary>
    /// Plain video ad screen.
    /// </summary>
    public GameObject loadingAdScreen;

    #endregion

    #region FacebookFriendsWindow

    /// <summary>
    /// The facebook connection button
    /// </summary>
    public GameObject btnFBConnect;

    /// <summary>
    /// Loading info on facebook window
    /// </summary>
    public Text txtFacebookLoading;

    /// <summary>
    /// Loading percentage bar for facebook window
    /// </summary>
    public Image barFacebookLoading;

    /// <summary>
    /// Manual refresh button for facebook window
    /// </summary>
    public GameObject btnFriendsWindowRefresh;

    /// <summary>
    /// Invite button for facebook window
    /// </summary>
    public GameObject btnFriendsWindowInvite;

    /// <summary>
    /// All facebook items that shown on facebook window received from facebook.
    /// </summary>
    public UIFacebookFriendItem[] facebookItems;

    public GameObject friendsScroller;

    /// <summary>
    /// In case that there is no facebook friends 
    /// </summary>
    public GameObject noFriendsText;

    /// <summary>
    /// In case that there is no friends.
    /// </summary>
    bool noFriends;

    /// <summary>
    /// Text that called before autorating.
    /// </summary>
    public Text txtFriendsAutoRefresh;

    /// <summary>
    /// Challenged popup animator.
    /// </summary>
    public Animator challengedPopup;

    /// <summary>
    /// Challenged popup text.
    /// </summary>
    public Text txtChallengePopup;

    /// <summary>
    /// The challenged popup decline button text.
    /// </summary>
    public Text txtChallengePopupDeclineButton;

    /// <summary>
    /// The challenged popup game id that came in via server.
    /// </summary>
    uint challengerGameID;


    /// <summary>
    /// The progress from 0 to 100 shown on the Facebook loading bar.
    /// </summary>
    int facebookLoadingPercent;


    List<FacebookProfileInfo> receivedFacebookFriends = new List<FacebookProfileInfo>();


    public GameObject friendsHintScreen;


    [HideInInspector]
    public bool isWaitingChallengeResponse;

    #endregion

    #region Settings

    public GameObject blockRaycastGroup;
    public Text txtSettingsFacebookButton;

    public Slider sldSettingsVolume;

    public Text txtSettingsVibrationsButton;

    AudioSource[] environmentAudioSources;

    #endregion

    #region CountrySelect

    /// <summary>
    /// The language code that was picked, held until the language dialog is confirmed.
    /// </summary>
    string newLangCode;

    /// <summary>
    /// The parent of the buttons inside the settings window.
    /// </summary>
    public Transform languageButtonsParent;
    
    /// <summary>
    /// The dialog dialog which shows up when user changes the app language to used language.
    /// </summary>
    public BetweenScale bsLanguageDialog;

    public Text txtSettingsCurrentLanguage;
    #endregion

    #region Feedback
    /// <summary>
    /// Feedback message field.
    /// </summary>
    public UnityEngine.UI.InputField inputFieldFeedbackMessage;
    /// <summary>
    /// Feedback email field.
    /// </summary>
    public UnityEngine.UI.InputField inputFieldEmail;
    /// <summary>
    /// Feedback popup.
    /// </summary>
    public GameObject feedbackPopup;
    #endregion


    /// <summary>
    /// Service maintenance screen.
    /// </summary>
    public GameObject serverMaintenanceScreen;

    /// <summary>
    /// Reconnecting screen.
    /// </summary>
    public GameObject reconnectingScreen;

    #region ProfileWindow

    /// <summary>
    /// Profile window.
    /// </summary>
    public PlayerProfileWindow profileWindow;

    #endregion

    #region BatteryManager

    /// <summary>
    /// The battery pad on top header of the menu scene.
    /// </summary>
    public Image imgBatteryPad;
    /// <summary>
    /// The header text of the battery manager window.
    /// </summary>
    public Text txtBatteryHeader;
    /// <summary>
    /// The black part which is pulled to table while altering the battery manager window.
    /// </summary>
    public RectTransform batteryWindowBlackPart;
    /// <summary>
    /// Whenever battery is recharged and timer resets, the regaining battery drone is glowing in the battery manager window.
    /// </summary>
    public Image imgBatteryWindowGrayScale;
    /// <summary>
    /// The next cell timer parent which can be shown or hidden.
    /// </summary>
    public RectTransform batteryWindowNextCellTimerParent;
    /// <summary>
    /// The next cell time remaining text.
    /// </summary>
    public Text txtBatteryWindowNextCellTimer;
    /// <summary>
    /// Current player cells not timer.
    /// </summary>
    public Text txtBatteryWindowCurrentCells;
    /// <summary>
    /// Recharge from zero shows the remaninging time to fully recharge the battery which is computed from formula (15 min * lackinig cell amount) in minutes.
    /// </summary>
    public Text txtBatteryWindowFullRecharge;
    /// <summary>
    /// Parent of free recharge content in the battery manager window.
    /// </summary>
    public GameObject freeRechargeVideoParent;
    /// <summary>
    /// Low battery prolonged notification on the header.
    /// </summary>
    public GameObject lowBatteryNotification;
    /// <summary>
    /// Not enought battery sign which shows up near battery icon on the header.
    /// </summary>
    public GameObject notEnoughtBatteSign;
    /// <summary>
    /// Whether the low battery sign near the header battery icon should be shown.
    /// </summary>
    private bool showNotEnoughBattery;
    /// <summary>
    /// The text of the charge button in the battery manager window.
    /// </summary>
    public Text txtButtonBatteryCharge;
    /// <summary>
    /// Some multiplayer actions requires the an advertisement playing and after the advertisement a multiplayer battle is sent as an callback.
    /// </summary>
    bool playAfterAd;
    /// <summary>
    /// The last charged cells count shown on the header.
    /// </summary>
    private int lastChargedCellsHeader = -1;
    #endregion

    /// <summary>
    /// The no connection screen on top of the menu scene.
    /// </summary>
    public GameObject noConnectionScreen;

    #region ConfirmationDialog

    /// <summary>
    /// Confirmation window ok button.
    /// </summary>
    public UnityEngine.UI.Button btnConfirmationOK;
    /// <summary>
    /// Confirmation window cancel button.
    /// </summary>
    public UnityEngine.UI.Button btnConfirmationDeny;
    /// <summary>
    /// The BetweenScale for confirmation window.
    /// </summary>
    public BetweenScale confirmationWindow;
    /// <summary>
    /// Message inside the confirmation window
    /// </summary>
    public UnityEngine.UI.Text txtConfirmationWindowMessage;
    /// <summary>
    /// Parent Inside the confirmation window for showing the price.
    /// </summary>
    public Transform confirmationPriceParent;

    #endregion

    #region Notification

    /// <summary>
    /// Notification window text.
    /// </summary>
    public UnityEngine.UI.Text txtNotifications;
    /// <summary>
    /// Notification window bp.
    /// </summary>
    public BetweenPosition bpNotificationWindow;

    #endregion

    #region RateUs
    /// <summary>
    /// The rate us popup window
    /// </summary>
    public UnityEngine.GameObject rateUsScreen;
    #endregion

    /// <summary>
    /// Feedback info screen after battery is completely drained.
    /// </summary>
    public BetweenScale bsNotEnoughResourcesScreen;
    /// <summary>
    /// Not enought screen info title.
    /// </summary>
    public Text txtNotEnoughTitle;
    /// <summary>
    /// Not enough screen info message.
    /// </summary>
    public Text txtNotEnoughMessage;

    #region Ads

    private GoogleMobileAds.Api.InterstitialAd googleInterstitialAd;
    private GoogleMobileAds.Api.InterstitialAd googleStaticInterstitialAd;

    #endregion
    /// <summary>
    ///  At start this function is called to loand some classes that wont be loaded by themselves
    /// </summary>
    void Awake()
    {
        // Translations and player data are loaded here if no earlier scene set them up, because
        // the splash and Start read them.
        if (!TranslationsManager.isInitialized)
        {
            print("Load EN local language");
            TranslationsManager.LoadLocalENLanguage();
        }
        if (!PlayerData.isInitialized)
        {
            PlayerData.InitStaticData();
        }

        // The splash's first child holds two images. Child 0 is used for the iPad ratio and child
        // 1 otherwise; SetSplashScreenState shows one and hides the other.
        splashImageParent = splashScreen.transform.GetChild(0);
        splashChildIndex = PlayerData.iPadRatio ? 0 : 1;

        // The splash coroutine starts in Awake, so it is already running before Start.
        StartCoroutine(SplashScreenLogic());
    }

    string adUnitId = "YOUR_AD_UNIT_ID";
    string adUnitIdStatic = "YOUR_STATIC_AD_UNIT_ID";

    private int OpeningShopDroneIndex {
        get {
            // With a selected drone from an earlier map, the shop opens on the first drone of the
            // unlocked map at index UnlockedMapId * 4. This assumes four drones per map, so map 2
            // opens at index 8. Otherwise it opens on the selected drone.
            return PlayerData.SelectedDrone.map_id < PlayerData.UnlockedMapId ? PlayerData.UnlockedMapId * 4
                                                                              : PlayerData.SelectedDroneIndex;
        }
    }

    // Use this for initialization
    void Start()
    {
        // The raycast blocker is turned off at start so it does not block menu input.
        blockRaycastGroup.SetActive(false);

        AudioManager.PlayMusic(Sounds.MenuTheme);

        InitPowerUpsOrderList();

        // A tutorial state below 4 runs only the tutorial setup. Everything in the else branch,
        // including the version call and the menuScript registration, is skipped until the
        // tutorial is done.
        if (PlayerData.TutorialState < 4)
        {
            StartCoroutine(InitTutorialStates());
        }
        else
        {
            SetNotifications();
            InitCratesChestReward();
            StartCoroutine(PopulateMapsWindow());
            PopulateLanguageButtons();
            PopulateMapsBars();
            RePopulateAllDronesShopScroller();
            ShowMainWindow();
            // Only the first menu instance is registered with CommunicationScript; a later one
            // leaves the existing reference and status text in place.
            if (CommunicationScript.instance.menuScript == null)
            {
                CommunicationScript.instance.menuScript = this;
                CommunicationScript.instance.txtStatus = txtMultiplayerStatus;
            }
            // The version request passes InitScene as its callback, so scene initialisation waits
            // for that web reply.
            WebCommunication.instance.Call(WebCommunication.instance.versionURL, new Dictionary<string, string>(), InitScene, false);
            WebCommunication.instance.GetVideoAdsWeights();
            ResetMainButtonTimer();


            // The halfway events are checked in tier order and at most one is sent per launch.
            // Each branch assigns true to a flag it has already read as true.
            if (PlayerData.PlayerTier_1_Halfway)
            {
                PlayerData.PlayerTier_1_Halfway = true;
                Mixpanel.SendEvent("Map 1 Halfway", PlayerData.PlayerStateSnapshot);
            }
            else if (PlayerData.PlayerTier_2_Halfway)
            {
                PlayerData.PlayerTier_2_Halfway = true;
                Mixpanel.SendEvent("Map 2 Halfway", PlayerData.PlayerStateSnapshot);
            }
            else if (PlayerData.PlayerTier_3_Halfway)
            {
                PlayerData.PlayerTier_3_Halfway = true;
                Mixpanel.SendEvent("Map 3 Halfway", PlayerData.PlayerStateSnapshot);
            }
        }
    }

    /// <summary>
    /// In a menu scene all these values are computed in on fixed update for perfomance.
    /// </summary>
    void FixedUpdate()
    {
        // Every timer and animation update runs at the fixed timestep, not every frame, so its
        // cost does not grow with frame rate.
        UpdateDailyRemainingTime();
        UpdateWeeklyRemainingTime();
        UpdateChestRewardTimer();
        UpdateMainButtonAnimations();
        UpdateCratesChestRewardTimer();
        UpdateBatteryWindow();
    }

    /// <summary>
    /// Update is used for sending hartbeat while switching between scenes.
    /// </summary>
    void Update()
    {
        // A keep-alive message is sent every frame once the splash is gone, the client is running
        // and TCP is connected; during the splash none is sent.
        if (CommunicationScript.instance.isRunning && PlayerData.IsConnectedToTCP && !splashScreen.activeSelf)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.ClientToServerIsAlive, null, true);
        }
    }

    /// <summary>
    /// Sets the state of the splash screen.
    /// </summary>
    /// <returns>The splash screen state.</returns>
    /// <param name="active"></param>
    /// <param name="progress"></param>
    void SetSplashScreenState(bool active, int progress)
    {
        // The alpha transition is stopped on the first state change, so it cannot fight the direct
        // SetActive calls that follow.
        if (baSplashScreen.enabled)
        {
            baSplashScreen.enabled = false;
        }
        splashScreen.SetActive(active);
        if (active)
        {
            splashImageParent.GetChild(splashChildIndex).gameObject.SetActive(active);
            // With splashChildIndex either 0 or 1, 1 - splashChildIndex is always the other image.
            splashImageParent.GetChild(1 - splashChildIndex).gameObject.SetActive(!active);
        }
        if (active)
        {
            txtSplashScreenProgress.text = progress + "%";
            // The progress runs from 0 to 100 and becomes a fill of 0 to 1; for example, 42 gives
            // a fill of 0.42.
            imgSplashScreenProgressBar.fillAmount = progress / 100.0f;
        }
    }

    /// <summary>
    /// Logic of the menu screen is initiated and before that intro screens and video ad preload is initiated.
    /// </summary>
    IEnumerator SplashScreenLogic()
    {
        // The Google video ad is requested only on devices, never in the editor.
        if (!Application.isEditor)
        {
            RequestGoogleVideoAd();
        }


        // The bar opens at a random 10 to 14 percent (Random.Range with ints excludes the upper
        // bound), so it never starts at zero.
        SetSplashScreenState(true, UnityEngine.Random.Range(10, 15));
        // The map environment's first child stays hidden while the splash loads.
        mapEnvironmentParent.GetChild(0).gameObject.SetActive(false);

        yield return new WaitForEndOfFrame();

        // Loops once per frame until splashScreenPercent reaches 100; other code advances it, this
        // loop only redraws the bar and applies the timeout below.
        while (splashScreenPercent < 100)
        {
            // After 20 seconds since level load, and only once the tutorial is finished, the
            // splash stops waiting. If the communication client is running the maintenance screen
            // is hidden, otherwise it is shown; either way percent is forced to 100 so the loop
            // ends.
            if (Time.timeSinceLevelLoad > 20.0f && PlayerData.TutorialState >= 4)
            {
                if (CommunicationScript.instance.isRunning)
                {
                    print("Workaround");
                    splashScreenPercent = 100;
                    serverMaintenanceScreen.SetActive(false);
                }
                else
                {
                    print("Server maintenance workaround");
                    splashScreenPercent = 100;
                    serverMaintenanceScreen.SetActive(true);
                }
            }
            SetSplashScreenState(true, splashScreenPercent);

            yield return new WaitForEndOfFrame();
        }

        ShowHeader();

        // The side elements stay hidden during the tutorial or while the register window is open;
        // otherwise the side menu slides in.
        if (PlayerData.TutorialState < 4 || registerWindow.gameObject.activeSelf)
        {
            HideSideElements();
        }
        else
        {
            ShowSideMenu();
        }

        SetSplashScreenState(true, splashScreenPercent);

        // Keeps the splash up for at least 1.2 seconds from level load. For example, after 0.5
        // seconds it waits another 0.7 seconds; past 1.2 seconds it does not wait.
        if (Time.timeSinceLevelLoad < 1.2f)
        {
            yield return new WaitForSeconds(1.2f - Time.timeSinceLevelLoad);
        }


        // The environment is enabled and its sound volume set while the splash still covers the
        // screen. One frame is yielded before hiding the splash so the scene is drawn underneath.
        EnableEnvironment();
        UpdateEnvironmentSoundsVolume();
        yield return new WaitForEndOfFrame();

        // The splash is hidden first and then the fade-out starts over the revealed menu.
        SetSplashScreenState(false, 100);
        fadeScript.gameObject.SetActive(true);
        fadeScript.StartFadeOut();
        PopulateHeader();
        // Finished players request the weekly reward type. Tutorial players get the weekly
        // defaults passed as true.
        if (PlayerData.TutorialState >= 4)
        {
            GetWeeklyRewardType();
        }
        else
        {
            SetWeeklyStuff(true);   
        }

        // Players of rank 40 or more skip the menu tutorial; state 4 is treated as finished
        // throughout this file.
        if (PlayerData.Rank >= 40 && PlayerData.MenuTutorialState < 4)
        {
            PlayerData.MenuTutorialState = 4;
        }

        // Hints and rewards are offered only while logged in and the communication client is
        // running. At most one branch of the chain runs per launch, checked in this order.
        if (CommunicationScript.instance.isLoggedIn && CommunicationScript.instance.isRunning)
        {
            if (PlayerData.MenuTutorialState < 4)
            {
                ShowMenuTutorialState(PlayerData.MenuTutorialState);
            }
            else if (!CheckForZeroDroneSell() && PlayerData.LaunchCount >= 1 && PlayerData.ShowMultiplayerHand)
            {
                PlayerData.ShowMultiplayerHand = false;
                multiplayerHand.SetActive(true);
            }
            else if (PlayerData.BattlesCounter == 1 && PlayerData.ShowCustomization)
            {
                PlayerData.ShowCustomization = false;
                customizationScreen.SetActive(true);
            }
            else if (PlayerData.ShowFacebookFeature)
            {
                PlayerData.ShowFacebookFeature = false;
                friendsHintScreen.SetActive(true);
            }
            else if (PlayerData.SelectedDrone.map_id < PlayerData.UnlockedMapId && UnityEngine.Random.Range(0, 100) < 21)
            {
                ShowNotification(TranslationsManager.Translate("key_faster_drones"), ShowDroneShop);
            }
            else if (PlayerData.IsLastAppLaunchBiggerThan(4))
            {
                ShowNotification(string.Format(TranslationsManager.Translate("key_coins_reward"), 2000), PopulateHeader);
                newCoins = true;
                PlayerData.IncrementPoints(2000);
                WebCommunication.instance.SendStats();
                PlayerData.AppClosedTimeStamp = PlayerData.ToUnixTime(System.DateTime.Now);
            }
            else if (CheckRateUS())
            {

            }
            else if (CheckLowBattery())
            {

            }
            
            // The heartbeat is set to on once, after any hint or reward has been chosen.
            SendSetHeartbeat(true);
            

            // Real-time wait, so a changed Time.timeScale does not change this delay before the
            // chest glows begin.
            yield return new WaitForSecondsRealtime(0.85f);

            // Chests glow only after the menu tutorial, so the glow does not compete with the
            // tutorial hands.
            if (cratesChestGlow && PlayerData.MenuTutorialState >= 4)
            {
                GlowChest(baCratesChest);
            }
            if (timerChestGlow && PlayerData.MenuTutorialState >= 4)
            {
                GlowChest(baTimerChest);
            }
        }

        // The app activation and the player level type are reported on every launch, whether or
        // not the player is logged in.
        FacebookManager.SendActivateApp();
        Mixpanel.SetProfileCustomParam("Player Level Type", PlayerData.PlayerLevelType);
    }
}
