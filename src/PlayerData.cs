using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The player: account, stats, local progress and one-shot hints, kept in PlayerPrefs under keys
/// of their own (each property reads and writes its key, so PlayerPrefs.DeleteAll brings back a
/// new player at once); the current opponent and connection for the running game; the static
/// tables (power-ups, achievements, maps, shop packs) built by InitStaticData.
/// </summary>
public static class PlayerData
{
    #region Tuning constants

    /// <summary>Client version; version.php and versionURL must answer the same number.</summary>
    public static byte version = 1;
    public static bool useMixpanel = true;
    public static bool useFBAnalytics = true;
    /// <summary>Debug switch: the splash shows the choose-account (tier) screen.</summary>
    public static bool useMultiAccounts = false;
    /// <summary>Seconds between two FindMatch polls while looking for an opponent.</summary>
    public static float checkForOpponentFrequency = 5f;
    /// <summary>Seconds of sudden-death countdown on the last crate.</summary>
    public static int crateSuddenDeathTimer = 10;
    /// <summary>Seconds the app may stay suspended before the duel is forfeited and the app reset.</summary>
    public static long reconnectThreshold = 60;

    /// <summary>Seconds to look for a human opponent before asking for an AI.</summary>
    public static float LookForOpponentTime { get { return 30f; } }
    /// <summary>World units within which a rocket can lock on the other drone.</summary>
    public static float RocketRange { get { return 15f; } }
    /// <summary>The AI uses a power-up when Random.Range(0, 100) rolls above this (so higher = rarer).</summary>
    public static int PowerUpUseChanceNoob { get { return 90; } }
    public static int PowerUpUseChanceNormal { get { return 70; } }
    /// <summary>An AI drone comes from the next map when Random.Range(0, 100) rolls above this.</summary>
    public static int NextMapAIDroneMatchChance { get { return 80; } }
    /// <summary>Rank change for quitting a running battle.</summary>
    public static int GainedRankLoose { get { return -10; } }
    /// <summary>Battery capacity in cells; a cell recharges in CellRechargeSeconds (15 min, as the battery window says).</summary>
    public static int MaxChargedCells { get { return 10; } }
    const long CellRechargeSeconds = 15 * 60;
    /// <summary>Crates to deliver to open the crates chest.</summary>
    public static int CratesChestTargetAmount { get { return 10; } }
    /// <summary>A crates chest cycle lasts 2 hours (the "cannot collect" message says 2).</summary>
    const long CratesChestCycleSeconds = 2 * 3600;
    /// <summary>Green (video-ad) toolboxes a day.</summary>
    const int DailyAdQuota = 5;
    /// <summary>Below this rank the player is a beginner and the AI plays softer.</summary>
    const uint NoobRank = 100;
    /// <summary>Losses beyond wins from which the AI holds back.</summary>
    const uint LosingMargin = 5;

    public static Color GameOrangeColor = new Color(240f / 255f, 194f / 255f, 54f / 255f, 1f);
    public static Color GameGreenColor = new Color(29f / 255f, 219f / 255f, 22f / 255f, 1f);
    public static Color GameGreenLightColor = new Color(140f / 255f, 1f, 120f / 255f, 1f);
    public static Color GameRedLightColor = new Color(1f, 110f / 255f, 110f / 255f, 1f);
    public static Color GameBlueColor = new Color(0f, 0.6f, 1f, 1f);

    #endregion

    #region Tables

    /// <summary>Rank needed for each map (Tier accounts: 100 is map 0, 400 map 1, 1000 map 2, 2000 map 3).</summary>
    public static int[] mapsThresholds = new int[] { 0, 300, 900, 1800 };
    /// <summary>Coins granted when a map is unlocked.</summary>
    static readonly int[] mapUnlockRewards = new int[] { 500, 1000, 2000, 3000 };
    /// <summary>Power-ups available on each map (filled by InitStaticData from the power-ups' required maps).</summary>
    public static int[] mapPowerUps = new int[4];
    public static int[] mapCrates = new int[] { 3, 4, 5, 6 };
    public static Vector2[] mapPowerUpRespawnTime = new Vector2[] { new Vector2(10, 15), new Vector2(9, 14), new Vector2(8, 12), new Vector2(6, 10) };
    public static Vector2[] mapCratesRespawnTime = new Vector2[] { new Vector2(5, 8), new Vector2(4, 7), new Vector2(4, 6), new Vector2(3, 5) };

    /// <summary>Shop toolboxes: x = diamond price, y = coins granted.</summary>
    public static Vector2[] toolboxPacks = new Vector2[] { new Vector2(20, 1000), new Vector2(90, 5000), new Vector2(160, 10000) };
    /// <summary>The six diamond packs sold for money (Unity IAP).</summary>
    public static BatteryPack[] diamondPacks = new BatteryPack[]
    {
        DiamondPack(1, 0.99f, 50),
        DiamondPack(2, 4.99f, 275),
        DiamondPack(3, 9.99f, 600),
        DiamondPack(4, 19.99f, 1300),
        DiamondPack(5, 49.99f, 3500),
        DiamondPack(6, 99.99f, 7500)
    };

    /// <summary>Daily and weekly leaderboard prizes of places 1..3, filled from the server.</summary>
    public static int[] DailyRewards = new int[3];
    public static int[] WeeklyRewards = new int[3];
    public static string[] WeeklySpecialRewards = new string[] { string.Empty, string.Empty, string.Empty };

    /// <summary>AI opponents by name: {droneIndex, bodyIndex, baseIndex}, so an AI keeps its drone.</summary>
    public static Dictionary<string, byte[]> cachedAIs = new Dictionary<string, byte[]>();

    /// <summary>The player's power-ups, indexed by (int)PowerUpType.</summary>
    public static List<PowerUp> AllPowerUps;
    public static Achievement[] allAchievements;
    public static bool isInitialized;

    static readonly string[] powerUpNames = new string[]
    {
        "Health", "Camouflage", "Stun", "Magnet", "Radar", "Portal Jump", "Overclock", "Bomb",
        "Force Field", "Rocket", "Slow Down", "Repair Drones", "Enemy Teleport", "Reverse Control",
        "Damage Drones", "Machine Gun"
    };
    /// <summary>First map of each power-up, by PowerUpType: the first map whose drones carry it
    /// (SlowDown and RepairDrones, carried by no drone, open with maps 2 and 3).</summary>
    static readonly byte[] powerUpRequiredMaps = new byte[] { 0, 0, 0, 1, 0, 2, 2, 1, 3, 0, 2, 3, 3, 1, 1, 3 };
    /// <summary>Coins for levels 2..6 of every power-up.</summary>
    static readonly int[] powerUpLevelPrices = new int[] { 400, 800, 1600, 3200, 6400 };

    /// <summary>Power-up types of the selected drone for the current duel (GetSetMyActivatedPowerUps).</summary>
    static List<PowerUpType> myDuelPowerUps = new List<PowerUpType>();

    #endregion

    #region Account (PlayerPrefs)

    public static string MyName { get { return PlayerPrefs.GetString("MyName", string.Empty); } set { PlayerPrefs.SetString("MyName", value ?? string.Empty); } }
    public static string Password { get { return PlayerPrefs.GetString("Password", string.Empty); } set { PlayerPrefs.SetString("Password", value ?? string.Empty); } }
    public static uint ID { get { return GetUInt("ID"); } set { SetUInt("ID", value); } }
    public static bool IsRegistered { get { return GetBool("IsRegistered", false); } set { SetBool("IsRegistered", value); } }
    public static string CountryCode { get { return PlayerPrefs.GetString("CountryCode", string.Empty); } set { PlayerPrefs.SetString("CountryCode", value ?? string.Empty); } }

    /// <summary>True after the register or login reply of this session.</summary>
    public static bool isLoggedIn;
    /// <summary>Random number sent with the login request.</summary>
    public static int pin;

    #endregion

    #region Server stats (PlayerPrefs, refreshed by the login reply)

    public static uint Rank { get { return GetUInt("Rank"); } set { SetUInt("Rank", value); } }
    public static uint HighestRank { get { return GetUInt("HighestRank"); } set { SetUInt("HighestRank", value); } }
    /// <summary>Coins.</summary>
    public static uint Points { get { return GetUInt("Points"); } set { SetUInt("Points", value); } }
    public static uint Diamonds { get { return GetUInt("Diamonds"); } set { SetUInt("Diamonds", value); } }
    public static uint Wins { get { return GetUInt("Wins"); } set { SetUInt("Wins", value); } }
    public static uint Losses { get { return GetUInt("Losses"); } set { SetUInt("Losses", value); } }
    public static uint SuddenWins { get { return GetUInt("SuddenWins"); } set { SetUInt("SuddenWins", value); } }
    public static uint SuddenLosses { get { return GetUInt("SuddenLosses"); } set { SetUInt("SuddenLosses", value); } }
    /// <summary>Rank gained today / this week (leaderboard scores).</summary>
    public static uint DailyRank { get { return GetUInt("DailyRank"); } set { SetUInt("DailyRank", value); } }
    public static uint WeeklyRank { get { return GetUInt("WeeklyRank"); } set { SetUInt("WeeklyRank", value); } }
    public static byte UnlockedMapId { get { return (byte)PlayerPrefs.GetInt("UnlockedMapId", 0); } set { PlayerPrefs.SetInt("UnlockedMapId", value); } }
    /// <summary>Battery cells; a new player starts full.</summary>
    public static int ChargedCells { get { return PlayerPrefs.GetInt("ChargedCells", MaxChargedCells); } set { PlayerPrefs.SetInt("ChargedCells", value); } }
    /// <summary>Unix time at which the next cell is charged; 0 when the battery is full.</summary>
    public static long NextCellRechargeTime { get { return GetLong("NextCellRechargeTime"); } set { SetLong("NextCellRechargeTime", value); } }

    /// <summary>Seconds until the free chest opens; &lt;= 0 means open (-1: opened, from the server).</summary>
    public static float RemainingTimeUntillFreeChest = -1;

    #endregion

    #region Local progress and hints (PlayerPrefs)

    /// <summary>In-game tutorial stage: 0..2 tutorial scenes, 4 and above finished.</summary>
    public static int TutorialState { get { return PlayerPrefs.GetInt("TutorialState", 0); } set { PlayerPrefs.SetInt("TutorialState", value); } }
    /// <summary>MenuTutorialStateList value, 4 when the menu tutorial is finished.</summary>
    public static int MenuTutorialState { get { return PlayerPrefs.GetInt("MenuTutorialState", 0); } set { PlayerPrefs.SetInt("MenuTutorialState", value); } }
    public static int SelectedDroneIndex { get { return PlayerPrefs.GetInt("SelectedDroneIndex", 0); } set { PlayerPrefs.SetInt("SelectedDroneIndex", value); } }
    public static int BattlesCounter { get { return PlayerPrefs.GetInt("BattlesCounter", 0); } set { PlayerPrefs.SetInt("BattlesCounter", value); } }
    public static int LaunchCount { get { return PlayerPrefs.GetInt("LaunchCount", 0); } set { PlayerPrefs.SetInt("LaunchCount", value); } }
    public static long AppClosedTimeStamp { get { return GetLong("AppClosedTimeStamp"); } set { SetLong("AppClosedTimeStamp", value); } }

    public static int CollectedRedToolboxes { get { return PlayerPrefs.GetInt("CollectedRedToolboxes", 0); } set { PlayerPrefs.SetInt("CollectedRedToolboxes", value); } }
    public static int CollectedYellowToolboxes { get { return PlayerPrefs.GetInt("CollectedYellowToolboxes", 0); } set { PlayerPrefs.SetInt("CollectedYellowToolboxes", value); } }
    public static int GreenToolboxesUsedCounter { get { return PlayerPrefs.GetInt("GreenToolboxesUsedCounter", 0); } set { PlayerPrefs.SetInt("GreenToolboxesUsedCounter", value); } }
    /// <summary>Green toolboxes of today; SetDailyGreenBoxCounter clears it when the day changes.</summary>
    public static int DailyGreenToolboxesUsedCounter { get { return PlayerPrefs.GetInt("DailyGreenToolboxesUsedCounter", 0); } set { PlayerPrefs.SetInt("DailyGreenToolboxesUsedCounter", value); } }
    /// <summary>Crates delivered toward the crates chest in the current cycle.</summary>
    public static uint GatheredChestCrates { get { return GetUInt("GatheredChestCrates"); } set { SetUInt("GatheredChestCrates", value); } }

    public static bool HasUnlockedNewMap { get { return GetBool("HasUnlockedNewMap", false); } set { SetBool("HasUnlockedNewMap", value); } }
    public static bool HasUnlockedNewDrones { get { return GetBool("HasUnlockedNewDrones", false); } set { SetBool("HasUnlockedNewDrones", value); } }
    public static bool HasShownRocketTap { get { return GetBool("HasShownRocketTap", false); } set { SetBool("HasShownRocketTap", value); } }
    public static bool ShowMultiplayerHand { get { return GetBool("ShowMultiplayerHand", true); } set { SetBool("ShowMultiplayerHand", value); } }
    public static bool ShowCustomization { get { return GetBool("ShowCustomization", true); } set { SetBool("ShowCustomization", value); } }
    public static bool ShowFacebookFeature { get { return GetBool("ShowFacebookFeature", true); } set { SetBool("ShowFacebookFeature", value); } }
    /// <summary>One-shot tutorial hands, shown until the first use clears them.</summary>
    public static bool IsRocketHandActive { get { return GetBool("IsRocketHandActive", true); } set { SetBool("IsRocketHandActive", value); } }
    public static bool IsPortalHandActive { get { return GetBool("IsPortalHandActive", true); } set { SetBool("IsPortalHandActive", value); } }
    public static bool IsMapPortalHandActive { get { return GetBool("IsMapPortalHandActive", true); } set { SetBool("IsMapPortalHandActive", value); } }
    public static bool IsEnemyMapPortalHandActive { get { return GetBool("IsEnemyMapPortalHandActive", true); } set { SetBool("IsEnemyMapPortalHandActive", value); } }
    /// <summary>The hand on the stun target shows during the tutorials only.</summary>
    public static bool IsStunHandActive { get { return TutorialState < 4; } }
    /// <summary>The "tap the rocket" hand is on screen (this battle only).</summary>
    public static bool IsRocketNeutralizeHandActive { get; set; }

    /// <summary>Kept as the week (its Monday) in which the special weekly rules were shown.</summary>
    public static bool IsThisWeekSpecialShown
    {
        get { return PlayerPrefs.GetString("WeekSpecialShown", string.Empty) == CurrentWeek; }
        set { PlayerPrefs.SetString("WeekSpecialShown", value ? CurrentWeek : string.Empty); }
    }

    /// <summary>
    /// True once per player when the rank is halfway from map N-1 to map N ("Map N Halfway" event);
    /// setting true records the event as sent, so it reads false afterwards.
    /// </summary>
    public static bool PlayerTier_1_Halfway { get { return IsTierHalfwayDue(1); } set { SetBool("Tier1HalfwaySent", value); } }
    public static bool PlayerTier_2_Halfway { get { return IsTierHalfwayDue(2); } set { SetBool("Tier2HalfwaySent", value); } }
    public static bool PlayerTier_3_Halfway { get { return IsTierHalfwayDue(3); } set { SetBool("Tier3HalfwaySent", value); } }

    /// <summary>Volumes 0..1.</summary>
    public static float SoundsVolume { get { return GetFloat("SoundsVolume", 1f); } set { SetFloat("SoundsVolume", Mathf.Clamp(value, 0f, 1f)); } }
    public static float MusicVolume { get { return GetFloat("MusicVolume", 1f); } set { SetFloat("MusicVolume", Mathf.Clamp(value, 0f, 1f)); } }

    #endregion

    #region Session (this run only)

    public static string OpponentName { get; set; } = string.Empty;
    public static uint OpponentId { get; set; }
    public static uint OpponentRank { get; set; }
    public static uint OpponentWins { get; set; }
    public static uint OpponentLosses { get; set; }
    public static Drone OpponentDroneProfile { get; set; }
    /// <summary>Set before the splash is reloaded after a reconnect, so the logo is skipped once.</summary>
    public static bool skipSplashLogo;

    /// <summary>Logged in on the TCP game server.</summary>
    public static bool IsConnectedToTCP
    {
        get { return CommunicationScript.instance != null && CommunicationScript.instance.isRunning && CommunicationScript.instance.isLoggedIn; }
    }

    /// <summary>4:3 screens take the iPad splash and loading images.</summary>
    public static bool iPadRatio { get { return (float)Screen.width / (float)Screen.height < 1.4f; } }

    /// <summary>Start of the play time not yet added to OverAllPlayTime.</summary>
    static DateTime playTimeMark = DateTime.UtcNow;

    #endregion

    #region Derived

    public static Drone SelectedDrone
    {
        get
        {
            if (DroneData.allDrones == null)
                DroneData.InitDroneData();
            int index = SelectedDroneIndex;
            if (index < 0 || index >= DroneData.allDrones.Length)
                index = 0;
            return DroneData.allDrones[index];
        }
    }

    public static PowerUp CamouflagePowerUp { get { return GetPowerUp(PowerUpType.Camouflage); } }
    public static PowerUp StunPowerUp { get { return GetPowerUp(PowerUpType.Stun); } }
    public static PowerUp RadarPowerUP { get { return GetPowerUp(PowerUpType.Radar); } }
    public static PowerUp PortalJumpPowerUp { get { return GetPowerUp(PowerUpType.PortalJump); } }
    public static PowerUp BombPowerUp { get { return GetPowerUp(PowerUpType.Bomb); } }
    public static PowerUp RocketPowerUp { get { return GetPowerUp(PowerUpType.Rocket); } }
    public static PowerUp RepairDronesPowerUp { get { return GetPowerUp(PowerUpType.RepairDrones); } }
    public static PowerUp EnemyTeleportPowerUp { get { return GetPowerUp(PowerUpType.EnemyTeleport); } }
    public static PowerUp ReverseControlPowerUp { get { return GetPowerUp(PowerUpType.ReverseControl); } }
    public static PowerUp DamageDronesPowerUp { get { return GetPowerUp(PowerUpType.DamageDrones); } }
    public static PowerUp MachineGunPowerUp { get { return GetPowerUp(PowerUpType.MachineGun); } }

    /// <summary>One digit (level 0..5) per power-up in PowerUpType order, e.g. "0000000000000000".</summary>
    public static string PowerUpsString
    {
        get
        {
            if (AllPowerUps == null)
                return StoredPowerUpLevels();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < AllPowerUps.Count; i++)
                sb.Append(AllPowerUps[i].currentLevel);
            return sb.ToString();
        }
    }

    public static bool IsPlayerNoob { get { return Rank < NoobRank; } }
    public static bool IsPlayerLossingTooMuch { get { return Losses >= Wins + LosingMargin; } }
    public static bool IsPlayerFirstBattle { get { return BattlesCounter == 1; } }
    public static bool IsPlayer10thFight { get { return BattlesCounter == 10; } }
    public static bool IsPlayer20thFight { get { return BattlesCounter == 20; } }
    public static string PlayerLevelType { get { return IsPlayerNoob ? "Noob" : IsPlayerLossingTooMuch ? "Losing" : "Regular"; } }
    public static bool HadReachedDailyAdQuota { get { return DailyGreenToolboxesUsedCounter >= DailyAdQuota; } }

    /// <summary>Seconds played over all launches, this session included.</summary>
    public static float OverAllPlayTime { get { return GetFloat("OverAllPlayTime", 0f) + (float)(DateTime.UtcNow - playTimeMark).TotalSeconds; } }

    /// <summary>The player's state for analytics events.</summary>
    public static Dictionary<string, object> PlayerStateSnapshot
    {
        get
        {
            return new Dictionary<string, object>
            {
                { "Rank", Rank },
                { "Coins", Points },
                { "Diamonds", Diamonds },
                { "Wins", Wins },
                { "Losses", Losses },
                { "Battles", BattlesCounter },
                { "Map Name", UnlockedMapId },
                { "Selected Drone", SelectedDroneIndex },
                { "Charged Cells", ChargedCells },
                { "Player Level Type", PlayerLevelType },
                { "Over all time so far", OverAllPlayTime }
            };
        }
    }

    public static float NextMapProgress { get { return UnlockedMapId >= mapsThresholds.Length - 1 ? 1f : GetMapProgress((uint)(UnlockedMapId + 1)); } }
    public static int NewMapUnlockReward { get { return GetMapRewardAmount(UnlockedMapId); } }

    public static float RemainingTimeUntillNextCratesChestCycle
    {
        get
        {
            long start = GetLong("CratesChestCycleStart");
            if (start == 0)
                return 0f;
            return Math.Max(0L, start + CratesChestCycleSeconds - ToUnixTime(DateTime.Now));
        }
    }

    /// <summary>Seconds until the next cell is charged; 0 when full.</summary>
    public static float NextCellRechargeRemainingTime
    {
        get
        {
            if (ChargedCells >= MaxChargedCells || NextCellRechargeTime <= 0)
                return 0f;
            return Math.Max(0L, NextCellRechargeTime - ToUnixTime(DateTime.Now));
        }
    }

    /// <summary>Seconds until every cell is charged; 0 when full.</summary>
    public static float FullRechargeRemainingTime
    {
        get
        {
            int missing = MaxChargedCells - ChargedCells;
            if (missing <= 0)
                return 0f;
            return NextCellRechargeRemainingTime + (missing - 1) * CellRechargeSeconds;
        }
    }

    #endregion

    #region Start-up

    /// <summary>
    /// First call of the splash: repairs stored values the game cannot use (power-up levels,
    /// selected drone), starts counting play time and gives back the cells recharged while away.
    /// </summary>
    public static void CheckPlayerPrefs()
    {
        string levels = PlayerPrefs.GetString("PowerUps", string.Empty);
        if (!IsValidPowerUpLevels(levels))
            PlayerPrefs.SetString("PowerUps", new string('0', powerUpNames.Length));
        // DroneData.InitDrones builds drones 0..15.
        if (SelectedDroneIndex < 0 || SelectedDroneIndex > 15)
            SelectedDroneIndex = 0;
        playTimeMark = DateTime.UtcNow;
        CheckRefreshBatteryStatus();
    }

    /// <summary>Clears today's green toolbox count when the day changed since it was last counted.</summary>
    public static void SetDailyGreenBoxCounter()
    {
        string today = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        if (PlayerPrefs.GetString("GreenBoxDay", string.Empty) != today)
        {
            DailyGreenToolboxesUsedCounter = 0;
            PlayerPrefs.SetString("GreenBoxDay", today);
        }
    }

    /// <summary>Builds the drones (from their saved data), the power-ups at their saved levels, the achievements and the map tables.</summary>
    public static void InitStaticData()
    {
        DroneData.InitDroneData();

        string levels = StoredPowerUpLevels();
        AllPowerUps = new List<PowerUp>();
        for (int i = 0; i < powerUpNames.Length; i++)
        {
            PowerUp p = new PowerUp();
            p.name = powerUpNames[i];
            p.requiredMap = powerUpRequiredMaps[i];
            p.SetLevelPrices(powerUpLevelPrices[0], powerUpLevelPrices[1], powerUpLevelPrices[2], powerUpLevelPrices[3], powerUpLevelPrices[4]);
            p.InitPowerUp((PowerUpType)i, (byte)(levels[i] - '0'));
            AllPowerUps.Add(p);
        }

        for (int map = 0; map < mapPowerUps.Length; map++)
        {
            int count = 0;
            for (int i = 0; i < powerUpRequiredMaps.Length; i++)
                if (powerUpRequiredMaps[i] <= map)
                    count++;
            mapPowerUps[map] = count;
        }

        allAchievements = new Achievement[]
        {
            new Achievement { id = AchievementToFill.Drones, name = "Drone Collector", description = "Buy new drones",
                oneStar = 1, twoStars = 3, threeStars = 6, rewardDiamonds = 20, rewardCoins = 1000 },
            new Achievement { id = AchievementToFill.PowerUpMaster, name = "Power Up Master", description = "Upgrade power-ups to the last level",
                oneStar = 1, twoStars = 3, threeStars = 5, rewardDiamonds = 30, rewardCoins = 2000 },
            new Achievement { id = AchievementToFill.OpponentRockets, name = "Under Fire", description = "Face the rockets of your opponents",
                oneStar = 25, twoStars = 100, threeStars = 300, rewardDiamonds = 10, rewardCoins = 500 },
            new Achievement { id = AchievementToFill.DailyReward, name = "Daily Champion", description = "Win a prize of the daily leaderboard",
                oneStar = 1, twoStars = 5, threeStars = 15, rewardDiamonds = 50, rewardCoins = 3000 }
        };

        isInitialized = true;
    }

    #endregion

    #region Currency, rank, achievements

    public static void IncrementPoints(int amount)
    {
        Points = (uint)Math.Max(0L, (long)Points + amount);
    }

    public static void IncrementDiamonds(int amount)
    {
        Diamonds = (uint)Math.Max(0L, (long)Diamonds + amount);
    }

    /// <summary>
    /// Adds to the rank and to the daily and weekly scores (never below 0), keeps the highest rank
    /// and unlocks the maps whose threshold the new rank reaches, with their drones.
    /// </summary>
    public static void IncrementRank(int amount)
    {
        Rank = (uint)Math.Max(0L, (long)Rank + amount);
        DailyRank = (uint)Math.Max(0L, (long)DailyRank + amount);
        WeeklyRank = (uint)Math.Max(0L, (long)WeeklyRank + amount);
        if (Rank > HighestRank)
            HighestRank = Rank;

        int mapId = CalculateUnlockedMapId(Rank);
        if (mapId > UnlockedMapId)
        {
            for (int map = UnlockedMapId + 1; map <= mapId; map++)
            {
                if (DroneData.allDrones != null)
                    DroneData.SetNewDronesNotification(map);
            }
            UnlockedMapId = (byte)mapId;
            HasUnlockedNewMap = true;
            HasUnlockedNewDrones = true;
            DroneData.InitDroneUpgradeValies();
        }
    }

    public static bool CanBuyItemWithPrice(Price price)
    {
        // A null price is an upgrade past the last level.
        return price != null && Points >= price.points && Diamonds >= price.diamonds;
    }

    /// <summary>Takes the price; a price the player cannot pay is refused and takes nothing.</summary>
    public static void SubstractPriceFromPlayer(Price price)
    {
        if (!CanBuyItemWithPrice(price))
        {
            Debug.Log("SubstractPriceFromPlayer refused : " + price);
            return;
        }
        Points -= price.points;
        Diamonds -= price.diamonds;
    }

    /// <summary>Counts progress toward achievement <paramref name="achievementId"/> up to its three-star goal; a claimed one stays claimed.</summary>
    public static void IncrementAchievement(int achievementId, int amount)
    {
        if (allAchievements == null)
            InitStaticData();
        for (int i = 0; i < allAchievements.Length; i++)
        {
            Achievement a = allAchievements[i];
            if (a.id != achievementId)
                continue;
            if (a.IsClaimed)
                return;
            a.Progress = Mathf.Clamp(a.Progress + amount, 0, a.threeStars);
            return;
        }
        Debug.Log("IncrementAchievement unknown id : " + achievementId);
    }

    public static bool HasUnclaimedAchievements()
    {
        if (allAchievements == null)
            return false;
        for (int i = 0; i < allAchievements.Length; i++)
            if (allAchievements[i].CanBeClaimed)
                return true;
        return false;
    }

    /// <summary>The opponent (player or AI) fired a rocket at the player.</summary>
    public static void IncrementFiredOpponentRockets()
    {
        IncrementAchievement(AchievementToFill.OpponentRockets, 1);
    }

    /// <summary>Yellow (free timed) chest: 100..300 coins per map level, sometimes 1..3 diamonds.</summary>
    public static Price GetFreeTimerChestPrize()
    {
        Price price = new Price();
        price.points = (uint)(UnityEngine.Random.Range(10, 31) * 10 * (UnlockedMapId + 1));
        price.diamonds = UnityEngine.Random.Range(0, 100) < 30 ? (uint)UnityEngine.Random.Range(1, 4) : 0u;
        return price;
    }

    /// <summary>Red (crates) chest: 300..600 coins per map level and 2..5 diamonds.</summary>
    public static Price GetWinChestPrize()
    {
        Price price = new Price();
        price.points = (uint)(UnityEngine.Random.Range(30, 61) * 10 * (UnlockedMapId + 1));
        price.diamonds = (uint)UnityEngine.Random.Range(2, 6);
        return price;
    }

    /// <summary>Starts a new crates chest cycle now.</summary>
    public static void ResetCratesChestTimer()
    {
        SetLong("CratesChestCycleStart", ToUnixTime(DateTime.Now));
    }

    #endregion

    #region Battery

    /// <summary>A battle takes the selected drone's cells; a full battery starts recharging.</summary>
    public static void DecrementBatteryChargeOnBattle()
    {
        CheckRefreshBatteryStatus();
        ChargedCells = Math.Max(0, ChargedCells - SelectedDrone.batteryChargePerBattle);
        if (ChargedCells < MaxChargedCells && NextCellRechargeTime <= 0)
            NextCellRechargeTime = ToUnixTime(DateTime.Now) + CellRechargeSeconds;
    }

    /// <summary>Gives back one cell per recharge time passed since NextCellRechargeTime, up to MaxChargedCells.</summary>
    public static void CheckRefreshBatteryStatus()
    {
        long now = ToUnixTime(DateTime.Now);
        int cells = ChargedCells;
        long next = NextCellRechargeTime;
        if (cells < MaxChargedCells)
        {
            if (next <= 0)
                next = now + CellRechargeSeconds;
            while (cells < MaxChargedCells && now >= next)
            {
                cells++;
                next += CellRechargeSeconds;
            }
        }
        if (cells >= MaxChargedCells)
            next = 0;
        ChargedCells = cells;
        NextCellRechargeTime = next;
    }

    #endregion

    #region Power-ups

    /// <summary>
    /// The selected drone's power-ups for the duel are kept as the ones GetOneRandomPowerUp hands to the
    /// player. All start the duel inactive, so the activated ones ({(byte)type, level}, which ReadyToPlay
    /// sends and the opponent's HUD shows and applies at once) are none.
    /// </summary>
    public static Dictionary<byte, byte> GetSetMyActivatedPowerUps()
    {
        if (AllPowerUps == null)
            InitStaticData();
        Dictionary<byte, byte> result = new Dictionary<byte, byte>();
        myDuelPowerUps.Clear();
        byte[] skills = SelectedDrone.supportedSkills;
        if (skills != null)
        {
            for (int i = 0; i < skills.Length; i++)
            {
                byte skill = skills[i];
                if (skill >= AllPowerUps.Count || myDuelPowerUps.Contains((PowerUpType)skill))
                    continue;
                PowerUp p = AllPowerUps[skill];
                p.isActive = false;
                myDuelPowerUps.Add((PowerUpType)skill);
            }
        }
        return result;
    }

    /// <summary>
    /// A random power-up not in <paramref name="excludes"/>: for the player, one of the duel's power-ups
    /// (the shared instance); for the AI, a new one from its drone's skills at the player's level of it.
    /// </summary>
    public static PowerUp GetOneRandomPowerUp(List<PowerUpType> excludes, bool forLocalPlayer)
    {
        if (AllPowerUps == null)
            InitStaticData();
        List<PowerUpType> candidates = new List<PowerUpType>();
        if (forLocalPlayer)
        {
            if (myDuelPowerUps.Count == 0)
                GetSetMyActivatedPowerUps();
            candidates.AddRange(myDuelPowerUps);
        }
        else if (OpponentDroneProfile != null && OpponentDroneProfile.supportedSkills != null)
        {
            byte[] skills = OpponentDroneProfile.supportedSkills;
            for (int i = 0; i < skills.Length; i++)
                if (skills[i] < AllPowerUps.Count && !candidates.Contains((PowerUpType)skills[i]))
                    candidates.Add((PowerUpType)skills[i]);
        }
        if (excludes != null)
            candidates.RemoveAll(excludes.Contains);
        if (candidates.Count == 0)
        {
            // No skill left on the drone: any power-up of the unlocked maps.
            for (int i = 0; i < AllPowerUps.Count; i++)
                if (AllPowerUps[i].requiredMap <= UnlockedMapId && (excludes == null || !excludes.Contains((PowerUpType)i)))
                    candidates.Add((PowerUpType)i);
        }
        if (candidates.Count == 0)
            return null;

        PowerUpType type = candidates[UnityEngine.Random.Range(0, candidates.Count)];
        if (forLocalPlayer)
            return AllPowerUps[(int)type];

        PowerUp p = new PowerUp();
        p.name = powerUpNames[(int)type];
        p.requiredMap = powerUpRequiredMaps[(int)type];
        p.InitPowerUp(type, AllPowerUps[(int)type].currentLevel);
        return p;
    }

    public static void DeactivateAllPowerUps()
    {
        if (AllPowerUps == null)
            return;
        for (int i = 0; i < AllPowerUps.Count; i++)
            AllPowerUps[i].isActive = false;
    }

    /// <summary>Sets the power-up levels from <paramref name="data"/>[<paramref name="startIndex"/>..+15] (the login reply) and saves them.</summary>
    public static void UpdatePowerUps(string[] data, int startIndex)
    {
        if (AllPowerUps == null)
            InitStaticData();
        for (int i = 0; i < AllPowerUps.Count && startIndex + i < data.Length; i++)
        {
            byte level;
            if (!byte.TryParse(data[startIndex + i], out level))
                continue;
            if (level > (byte)PowerUpLevel.LEVEL_SIX)
                level = (byte)PowerUpLevel.LEVEL_SIX;
            AllPowerUps[i].InitPowerUp((PowerUpType)i, level);
        }
        PlayerPrefs.SetString("PowerUps", PowerUpsString);
    }

    static PowerUp GetPowerUp(PowerUpType type)
    {
        if (AllPowerUps == null)
            InitStaticData();
        return AllPowerUps[(int)type];
    }

    static string StoredPowerUpLevels()
    {
        string levels = PlayerPrefs.GetString("PowerUps", string.Empty);
        return IsValidPowerUpLevels(levels) ? levels : new string('0', powerUpNames.Length);
    }

    static bool IsValidPowerUpLevels(string levels)
    {
        if (levels == null || levels.Length != powerUpNames.Length)
            return false;
        for (int i = 0; i < levels.Length; i++)
            if (levels[i] < '0' || levels[i] > '0' + (int)PowerUpLevel.LEVEL_SIX)
                return false;
        return true;
    }

    #endregion

    #region Maps

    /// <summary>The highest map whose rank threshold <paramref name="rank"/> reaches.</summary>
    public static int CalculateUnlockedMapId(uint rank)
    {
        int mapId = 0;
        for (int i = 0; i < mapsThresholds.Length; i++)
            if (rank >= mapsThresholds[i])
                mapId = i;
        return mapId;
    }

    /// <summary>0..1 of the way from the previous map's threshold to map <paramref name="mapId"/>'s; 1 once unlocked.</summary>
    public static float GetMapProgress(uint mapId)
    {
        if (mapId == 0 || mapId <= UnlockedMapId)
            return 1f;
        if (mapId >= mapsThresholds.Length)
            return 0f;
        float from = mapsThresholds[mapId - 1];
        float to = mapsThresholds[mapId];
        return Mathf.Clamp((Rank - from) / (to - from), 0f, 1f);
    }

    public static int GetMapRewardAmount(int mapId)
    {
        return mapId >= 0 && mapId < mapUnlockRewards.Length ? mapUnlockRewards[mapId] : 0;
    }

    public static string MapIdToName(int mapId)
    {
        return string.Format("Arena {0}", mapId + 1);
    }

    static bool IsTierHalfwayDue(int tier)
    {
        if (GetBool(string.Format("Tier{0}HalfwaySent", tier), false) || UnlockedMapId != tier - 1)
            return false;
        return Rank >= (mapsThresholds[tier - 1] + mapsThresholds[tier]) / 2;
    }

    #endregion

    #region Time and formatting

    public static long ToUnixTime(DateTime date)
    {
        return (long)(date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    /// <summary>True if the app was last closed more than <paramref name="days"/> days ago.</summary>
    public static bool IsLastAppLaunchBiggerThan(int days)
    {
        long closed = AppClosedTimeStamp;
        return closed > 0 && ToUnixTime(DateTime.Now) - closed > days * 86400L;
    }

    /// <summary>Adds the play time since the last call (or the launch) to OverAllPlayTime.</summary>
    public static void UpdateOverAllPlayTime()
    {
        DateTime now = DateTime.UtcNow;
        SetFloat("OverAllPlayTime", GetFloat("OverAllPlayTime", 0f) + (float)(now - playTimeMark).TotalSeconds);
        playTimeMark = now;
    }

    /// <summary>"12,345"; short: "12.3K", "4.5M" from 10,000 up.</summary>
    public static string NumberFormat(int number, bool shortFormat = false)
    {
        if (shortFormat && Math.Abs((long)number) >= 1000000)
            return (number / 1000000f).ToString("0.#", CultureInfo.InvariantCulture) + "M";
        if (shortFormat && Math.Abs((long)number) >= 10000)
            return (number / 1000f).ToString("0.#", CultureInfo.InvariantCulture) + "K";
        return number.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>The Monday of this week, e.g. "20240506".</summary>
    static string CurrentWeek
    {
        get
        {
            DateTime today = DateTime.Now.Date;
            return today.AddDays(-(((int)today.DayOfWeek + 6) % 7)).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }
    }

    #endregion

    #region PlayerPrefs helpers

    static BatteryPack DiamondPack(int index, float priceMoney, int diamonds)
    {
        return new BatteryPack
        {
            priceMoney = priceMoney,
            diamondsAmount = diamonds,
            productIDUnityIAP = "diamonds_pack_" + index,
            productIDGooglePlay = "com.example.dronewars.diamonds_pack_" + index,
            productIDApple = "com.example.dronewars.diamondspack" + index
        };
    }

    static uint GetUInt(string key) { return (uint)PlayerPrefs.GetInt(key, 0); }
    static void SetUInt(string key, uint value) { PlayerPrefs.SetInt(key, (int)value); }
    static bool GetBool(string key, bool defaultValue) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
    static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

    static long GetLong(string key)
    {
        long value;
        return long.TryParse(PlayerPrefs.GetString(key, "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

    static float GetFloat(string key, float defaultValue)
    {
        float value;
        return float.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    static void SetFloat(string key, float value) { PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }

    #endregion
}
