/*
 * Runs one duel in a battle scene, from setting the two drones up to keeping the result. Awake
 * records the battery places and picks the crate respawn delay from the arena table. The rules
 * then arrive: online through ApplyGameRules, or for a trainer match from Start through
 * ApplyGameRulesWithAI. Both paths go through SetUpDrones and PrepareLevel, which build the
 * id-keyed crate and pickup tables and start either the intro or StartGame directly. The
 * authority's RunTimer coroutine drives time-up, sudden death and the respawns, while the other
 * device mirrors these from network calls. Every way the duel ends goes through FinishDuel, whose
 * duelOver guard lets only the first ending count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The match of a battle scene (PlayScene_N, Tutorial_1/2; in Tutorial_0 it only hands the drone to
/// the player). It sets the two drones up from the game rules (online) or for the AI, runs the intro,
/// the match timer, the crates, batteries and power-up pickups with their respawns, applies what the
/// other player reports (CommunicationScript.ProcessDuelUpdate), and ends the duel: on time, in
/// sudden death (the next crate wins a tie), by forfeit or by a lost connection, keeping the result
/// in PlayerData. Online, the leader owns the timer, the respawns, the moving crates and the rotating
/// platform; against the AI this device owns everything.
/// </summary>
public class LevelManagerScript : MonoBehaviour
{
    /// <summary>
    /// Set in each Awake, so it refers to the newest level; the static accessors and outside
    /// callers reach the level through it.
    /// </summary>
    public static LevelManagerScript instance;
    /// <summary>
    /// Static, so it outlives the scene. Start sets it when a TutorialScript exists; ApplyGameRules
    /// and BacktoMainMenu clear it.
    /// </summary>
    public static bool isTutorial;
    /// <summary>Seconds before a hooked crate's place gets a new crate.</summary>
    public static byte CrateSpawnTime = 5;

    /// <summary>
    /// After ApplyGameRules these two always mean this player's drone and the other one, even when
    /// the scene's drones have been swapped for side 1.
    /// </summary>
    public ControlScript myDrone;
    public ControlScript opponentDrone;

    public GameObject GameOveMenu;
    public GameObject pauseMenu;
    public GameObject confetti;
    public Text txtResolution;
    public Text txtTimer;
    public RectTransform messagesParent;

    /// <summary>
    /// Batteries indexed by their id. collectedBatteries, batteryRespawning and batteryPositions
    /// are parallel arrays of the same length, sized in Awake.
    /// </summary>
    public GameObject[] levelCollectables;
    public bool[] collectedBatteries;
    /// <summary>
    /// Keyed by ids both devices share: scene crate_N numbers, spawn point indexes and ids handed
    /// out by NextCrateId.
    /// </summary>
    public Dictionary<int, Rigidbody2D> levelCrates = new Dictionary<int, Rigidbody2D>();
    public Dictionary<int, Transform> levelPowerUps = new Dictionary<int, Transform>();
    public Dictionary<ushort, GameObject> activeRockets = new Dictionary<ushort, GameObject>();
    /// <summary>
    /// Ids of crates a bomb pushed. SyncMovingCrates sends them and removes them once they rest or
    /// are gone.
    /// </summary>
    public List<byte> movingCrates = new List<byte>();

    public GameObject cratePrefab;
    public Transform[] crateSpawnPoints;
    public GameObject powerUpPrefab;
    public Transform[] powerUpSpawnPoints;
    public Transform rotatingPlatform;
    public float rotatingPlatformSpeed;

    /// <summary>
    /// Seconds, held in a byte, so at most 255. The timer counts down from it.
    /// </summary>
    public byte duelTime = 120;
    public float batteryRespawnTime = 10f;
    public int gainedRankWin = 20;
    /// <summary>
    /// Scaled by the arena: with mapId 2 the winner gets 50 * 3 = 150.
    /// </summary>
    public int winnerRewardPerMap = 50;

    public byte timer;
    public bool hadWin;
    public bool hadLost;
    public int winnerReward;
    public EndDuelType duelEndType;

    /// <summary>
    /// Set by the first accepted rules call. It turns later calls into no-ops and gates Forfit and
    /// the power-up timing.
    /// </summary>
    private bool rulesApplied;
    private bool gameStarted;
    /// <summary>
    /// Guards every ending path and each respawn coroutine, so nothing respawns and no second
    /// result is kept after the end.
    /// </summary>
    private bool duelOver;
    private bool isSuddenDeath;
    /// <summary>
    /// Set when the app is paused mid-duel. It only skips the rank change in KeepResult's loss
    /// branch.
    /// </summary>
    private bool quitPenaltyApplied;
    private int mapId;
    /// <summary>
    /// Where NextCrateId starts looking for a free id.
    /// </summary>
    private byte nextCrateId;
    /// <summary>
    /// The places that still hold their first crate. AddCrateSpawn removes an entry the first time
    /// that crate is hooked, so each place is refilled once. NextCrateId also avoids these ids.
    /// </summary>
    private readonly Dictionary<int, Vector2> crateSpawnPositions = new Dictionary<int, Vector2>();
    private readonly Dictionary<int, Vector2> powerUpPositions = new Dictionary<int, Vector2>();
    /// <summary>
    /// Pickup ids the other player is taking. They are hidden, not destroyed, until RemovePowerUp
    /// or GeneratePowerUp clears the entry.
    /// </summary>
    private readonly List<int> reservedPowerUps = new List<int>();
    private Vector3[] batteryPositions;
    private bool[] batteryRespawning;
    /// <summary>
    /// Guards pendingOpponentPosition between the network listener thread and the physics step.
    /// </summary>
    private readonly object positionLock = new object();
    /// <summary>
    /// Only the latest report is kept. A newer report overwrites an older one that FixedUpdate has
    /// not yet applied.
    /// </summary>
    private PositionData pendingOpponentPosition;
    private float crateSyncTimer;
    private float platformSyncTimer;
    private GeneralMessageScript lastMessage;
    /// <summary>
    /// Kept so FinishDuel can stop the countdown.
    /// </summary>
    private Coroutine timerRoutine;

    /// <summary>Both drones are inside the main camera's view.</summary>
    public static bool AreBothPlayerOnScreen
    {
        get
        {
            // Copied once, so the null checks and the reads below use the same instance.
            LevelManagerScript level = instance;
            Camera cam = Camera.main;
            // Before a level exists, or with a drone or camera missing, the answer is false rather
            // than an exception.
            if (level == null || level.myDrone == null || level.opponentDrone == null || cam == null)
            {
                return false;
            }
            return IsOnScreen(cam, level.myDrone.transform.position) && IsOnScreen(cam, level.opponentDrone.transform.position);
        }
    }

    /// <summary>The opponent plays on another device.</summary>
    internal bool IsOnline
    {
        // Depends on the playerType set by the rules calls. Until then this is false, so
        // IsAuthority reads true.
        get { return opponentDrone != null && opponentDrone.playerType == PlayerType.Opponent; }
    }

    /// <summary>This device owns the timer and the respawns: against the AI, or as the online leader.</summary>
    internal bool IsAuthority
    {
        // Online, the non-leader gets false here: it neither counts down nor respawns, and waits
        // for the leader's updates.
        get { return !IsOnline || (CommunicationScript.instance != null && CommunicationScript.instance.isLeader); }
    }

    internal bool IsDuelRunning
    {
        get { return gameStarted && !duelOver; }
    }

    /// <summary>A match against Trainer Carl or Trainer Joe.</summary>
    internal bool IsTutorialBattle
    {
        // All three must hold. A trainer scene reloaded without TutorialScript therefore does not
        // take the tutorial end path.
        get { return isTutorial && PlayerData.TutorialState == 1 && TutorialScript.instance != null; }
    }

    private void Awake()
    {
        instance = this;
        ControlScript.isGamePaused = false;
        // An unset array becomes empty, so the parallel arrays and the loops over them still work.
        if (levelCollectables == null)
        {
            levelCollectables = new GameObject[0];
        }
        collectedBatteries = new bool[levelCollectables.Length];
        batteryRespawning = new bool[levelCollectables.Length];
        batteryPositions = new Vector3[levelCollectables.Length];
        for (int i = 0; i < levelCollectables.Length; i++)
        {
            // A null slot keeps a zero position; RespawnBattery never uses it, because it stops on
            // a null battery.
            if (levelCollectables[i] != null)
            {
                batteryPositions[i] = levelCollectables[i].transform.position;
            }
        }

        // Arena from the scene name (PlayScene_N); the tutorials play in the first arena.
        int sceneMap = GetItemNameId(SceneManager.GetActiveScene().name);
        // For example, "PlayScene_3" gives 3, clamped to the table's last index. A Play scene name
        // with no digits gives -1, which is clamped to 0.
        mapId = SceneManager.GetActiveScene().name.Contains("Play") ? Mathf.Clamp(sceneMap, 0, PlayerData.mapCratesRespawnTime.Length - 1) : 0;
        Vector2 crateRespawn = PlayerData.mapCratesRespawnTime[mapId];
        // Random.Range with ints excludes the upper bound, hence the +1: a range of (4, 6) gives
        // 4, 5 or 6.
        CrateSpawnTime = (byte)Random.Range((int)crateRespawn.x, (int)crateRespawn.y + 1);
        timer = duelTime;
    }

    private void Start()
    {
        TutorialScript tutorial = TutorialScript.instance;
        // At stage 0 the level sets up no rules, intro or timer at all.
        if (tutorial != null && tutorial.tutorialStage == 0)
        {
            // Tutorial 0 has no match: the drone is the player's from the start.
            myDrone.playerType = PlayerType.SinglePlayer;
            myDrone.areGameRulesApplied = true;
            myDrone.EnableControl();
            return;
        }
        // The trainer matches are loaded by TutorialScript, not through CommunicationScript; the splash
        // loads a trainer's scene again (without TutorialScript's flag) for a player who left during it.
        if (tutorial != null)
        {
            isTutorial = true;
        }
        // Outside the trainer matches this waits: an online duel starts only when ApplyGameRules
        // is called.
        if (IsTutorialBattle)
        {
            ApplyGameRulesWithAI();
        }
        UpdateTimerText();
    }

    private void Update()
    {
        if (isSuddenDeath && !duelOver && !IsOnline)
        {
            // The AI's deliveries do not call CheckDuelEnd themselves.
            CheckDuelEnd();
        }
        UpdateRotatingPlatform();
    }

    private void FixedUpdate()
    {
        // The report is taken and cleared under the lock, so each one is applied once. The drone
        // is moved outside the lock.
        PositionData position = null;
        lock (positionLock)
        {
            position = pendingOpponentPosition;
            pendingOpponentPosition = null;
        }
        if (position != null && opponentDrone != null)
        {
            opponentDrone.SetNetworkPosition(position);
        }
        // Runs on the physics step, so crate positions are read after the physics engine moves
        // them.
        SyncMovingCrates();
    }

    /// <summary>
    /// CommunicationScript reports the pause of the app before it applies the quit penalty, so a
    /// later forfeit or loss of this duel does not take the rank twice.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        // Wins and the loss counts are still kept later. Only the second rank penalty is skipped.
        if (paused && !Application.isEditor && SceneManager.GetActiveScene().buildIndex >= 6 && timer > 1)
        {
            quitPenaltyApplied = true;
        }
    }

    #region Rules and start

    /// <summary>Online duel: the server tells the side, the leader and the opponent's power-ups.</summary>
    public void ApplyGameRules(GameRules rules)
    {
        // A null rules object is ignored without setting rulesApplied, so a later valid call still
        // goes through.
        if (rulesApplied || rules == null)
        {
            return;
        }
        rulesApplied = true;
        // Clearing the static flag keeps an online duel in this scene off the trainer paths.
        isTutorial = false;
        if (CommunicationScript.instance != null)
        {
            // Set before StartGame and the respawns read IsAuthority.
            CommunicationScript.instance.isLeader = rules.isLeader;
        }
        if (rules.myDrone == 1)
        {
            // The scene's myDrone stands on side 0; on side 1 the roles of the two drones swap.
            ControlScript left = myDrone;
            myDrone = opponentDrone;
            opponentDrone = left;
        }
        // These roles decide IsOnline, and so IsAuthority, from here on.
        myDrone.playerType = PlayerType.Multiplayer;
        opponentDrone.playerType = PlayerType.Opponent;
        // The rules come after the drones' Start: mine holds its place until the match starts, as Start does.
        myDrone.StartHoverDrone();
        // A kinematic body is not moved by forces; the opponent's place comes only from
        // SetNetworkPosition in FixedUpdate.
        if (opponentDrone.attachedRigidbody != null)
        {
            opponentDrone.attachedRigidbody.isKinematic = true;
            opponentDrone.attachedRigidbody.velocity = Vector2.zero;
        }
        // Must run before PrepareLevel, which reads the drones' names for the intro.
        SetUpDrones(rules.myDrone, false);
        PrepareLevel(rules);
    }

    /// <summary>Duel against the AI (also the trainer matches): everything is decided here.</summary>
    public void ApplyGameRulesWithAI()
    {
        // A second call, or a call after ApplyGameRules, does nothing.
        if (rulesApplied)
        {
            return;
        }
        rulesApplied = true;
        myDrone.playerType = PlayerType.Multiplayer;
        opponentDrone.playerType = PlayerType.AI;
        SetUpDrones(0, true);
        // These made-up rules put this player on side 0 as leader, with no opponent power-ups and
        // nothing removed, so the AI duel follows the same PrepareLevel path as an online one.
        PrepareLevel(new GameRules()
        {
            myDrone = 0,
            isLeader = true,
            opponentActivatedPowerUps = new Dictionary<byte, byte>(),
            removedPowerUps = new byte[0]
        });
    }

    private void SetUpDrones(byte mySide, bool againstAI)
    {
        // The static drone and player tables are built here if no earlier scene built them.
        if (DroneData.allDrones == null)
        {
            DroneData.InitDroneData();
        }
        if (!PlayerData.isInitialized)
        {
            PlayerData.InitStaticData();
        }
        myDrone.droneSide = mySide;
        // Sides are 0 and 1: mySide 1 puts the opponent on 0.
        opponentDrone.droneSide = (byte)(1 - mySide);
        myDrone.isAgainstAI = againstAI;
        opponentDrone.isAgainstAI = againstAI;
        myDrone.playerName = PlayerData.MyName;
        opponentDrone.playerName = PlayerData.OpponentName;

        Drone opponentProfile = PlayerData.OpponentDroneProfile;
        // Without a stored opponent profile, the AI gets DroneData's AI profile and an online
        // opponent gets a new default one. The profile is stored for later reads.
        if (opponentProfile == null)
        {
            opponentProfile = againstAI ? DroneData.GetAIDroneProfile() : DroneData.GetNewDroneProfile(0, 0, 0);
            PlayerData.OpponentDroneProfile = opponentProfile;
        }
        DroneData.AssembleANDSetDroneInGame(PlayerData.SelectedDrone, myDrone);
        DroneData.AssembleANDSetDroneInGame(opponentProfile, opponentDrone);

        CameraScript cameraScript = FindObjectOfType<CameraScript>();
        if (cameraScript != null)
        {
            cameraScript.helicopter = myDrone.transform;
        }
        // Only a drone with AI navigation gets its crate zone. The zone is found by the number in
        // the zone's name, matching the drone's zoneID.
        if (opponentDrone.aiNav != null)
        {
            CrateZoneScript zone = FindZone(opponentDrone.zoneID);
            if (zone != null)
            {
                opponentDrone.aiNav.SetCrateZonePosition(zone.transform.position);
            }
        }
    }

    private void PrepareLevel(GameRules rules)
    {
        // Items come first, so the power-up manager and the drones see the full crate and pickup
        // tables.
        GenerateLevelItems(rules.removedPowerUps);
        if (PowerUpsManager.instance != null)
        {
            PowerUpsManager.instance.ActivateAndSetAllPowerUps(rules);
        }
        myDrone.areGameRulesApplied = true;
        opponentDrone.areGameRulesApplied = true;
        // Resets a timer the rules may follow at any time after Awake.
        timer = duelTime;
        UpdateTimerText();
        myDrone.RefreshDeliveredCrates();
        opponentDrone.RefreshDeliveredCrates();
        myDrone.UpdateSessionPointsText();
        opponentDrone.UpdateSessionPointsText();

        IntroBattleScript introBattleScript = FindIntro();
        // A scene without a matching intro starts the match at once.
        if (introBattleScript == null)
        {
            StartGame();
            return;
        }
        // The intro lists the side-0 player first: on side 1 the opponent's name and rank come
        // first, and the last argument is true.
        bool mineOnLeft = rules.myDrone == 0;
        introBattleScript.StartIntroAnimation(
            mineOnLeft ? myDrone.playerName : opponentDrone.playerName,
            mineOnLeft ? opponentDrone.playerName : myDrone.playerName,
            (int)(mineOnLeft ? PlayerData.Rank : PlayerData.OpponentRank),
            (int)(mineOnLeft ? PlayerData.OpponentRank : PlayerData.Rank),
            !mineOnLeft);
    }

    /// <summary>The scene's intro, which may wait inactive: the one that starts this match.</summary>
    private IntroBattleScript FindIntro()
    {
        // Unlike FindObjectsOfType, this also returns inactive objects; the levelManagerScript
        // check picks the one wired to this level.
        IntroBattleScript[] intros = Resources.FindObjectsOfTypeAll<IntroBattleScript>();
        for (int i = 0; i < intros.Length; i++)
        {
            if (intros[i] != null && intros[i].levelManagerScript == this)
            {
                return intros[i];
            }
        }
        return null;
    }

    /// <summary>After the intro: the pilots get their drones and the clock runs.</summary>
    public void StartGame()
    {
        // Repeated calls, or a call after the end, do nothing.
        if (gameStarted || duelOver)
        {
            return;
        }
        gameStarted = true;
        myDrone.EnableControl();
        opponentDrone.EnableControl();
        // Only the authority counts down; the other device's clock moves only through UpdateTimer.
        if (IsAuthority)
        {
            timerRoutine = StartCoroutine(RunTimer());
        }
        UpdateTimerText();
    }

    #endregion

    #region Timer and end of the duel

    /// <summary>
    /// Each pass waits one second and then counts down one. WaitForSeconds uses scaled time, so a
    /// paused AI duel (timeScale 0) also stops the clock. The byte timer stops at 0 and never
    /// wraps.
    /// </summary>
    private IEnumerator RunTimer()
    {
        while (timer > 0 && !duelOver)
        {
            yield return new WaitForSeconds(1f);
            // The duel can end during the wait; without this check a finished duel would still
            // lose a second and send it.
            if (duelOver)
            {
                yield break;
            }
            timer--;
            UpdateTimerText();
            if (IsOnline)
            {
                SendDuelUpdate(new DuelUpdate() { context = DuelUpdateContext.RemainingTime, remainingTime = timer });
            }
            // At 0 this reaches TimeUp, and the loop ends.
            OnTimerChanged();
        }
    }

    /// <summary>
    /// Only stores and shows the leader's time. The time-dependent checks, including time-up at 0,
    /// run in UpdateTimeDependentNonLeader.
    /// </summary>
    public void UpdateTimer(byte remainingTime)
    {
        timer = remainingTime;
        UpdateTimerText();
    }

    public void UpdateTimeDependentNonLeader()
    {
        OnTimerChanged();
    }

    private void OnTimerChanged()
    {
        // Both devices run this, so power-ups that depend on time change at the same remaining
        // seconds.
        if (PowerUpsManager.instance != null && rulesApplied)
        {
            PowerUpsManager.instance.UpdateTimeDependentPowerUps(timer);
        }
        // isSuddenDeath keeps a repeated 0 from calling TimeUp again.
        if (timer == 0 && !isSuddenDeath && !duelOver)
        {
            TimeUp();
        }
    }

    private void UpdateTimerText()
    {
        if (txtTimer != null)
        {
            // Minutes and zero-padded seconds: 75 shows "1:15" and 9 shows "0:09".
            txtTimer.text = string.Format("{0}:{1:00}", timer / 60, timer % 60);
        }
    }

    /// <summary>
    /// Time is up: more crates win; a tie goes to sudden death, where the next delivered crate
    /// decides. The trainer matches end with the tutorial's own end screen.
    /// </summary>
    private void TimeUp()
    {
        if (IsTutorialBattle)
        {
            // A trainer match ends without FinishDuel: nothing is kept in PlayerData, and a tie
            // sets neither hadWin nor hadLost.
            duelOver = true;
            hadWin = myDrone.deliveredCrates > opponentDrone.deliveredCrates;
            hadLost = myDrone.deliveredCrates < opponentDrone.deliveredCrates;
            StopAllControl();
            TutorialScript.instance.EndOfLevel();
            return;
        }
        // For example, 3 crates against 2 is a plain win with no sudden-death counters.
        if (myDrone.deliveredCrates != opponentDrone.deliveredCrates)
        {
            FinishDuel(myDrone.deliveredCrates > opponentDrone.deliveredCrates, false);
            return;
        }
        // The timer stays at 0. From here, each delivery, or Update's polling against the AI,
        // leads to CheckDuelEnd.
        isSuddenDeath = true;
        ShowMessage("Sudden death! The next crate wins", 2.5f, 0f, true);
    }

    /// <summary>After a delivery: in sudden death the side ahead wins, and tells the other player.</summary>
    public void CheckDuelEnd()
    {
        // Outside sudden death a delivery never ends the duel here.
        if (!isSuddenDeath || duelOver || myDrone == null || opponentDrone == null)
        {
            return;
        }
        if (myDrone.deliveredCrates == opponentDrone.deliveredCrates)
        {
            return;
        }
        bool won = myDrone.deliveredCrates > opponentDrone.deliveredCrates;
        duelEndType = won ? EndDuelType.SuddenDeathWin : EndDuelType.SuddenDeathLoose;
        // Online, the result goes to the other device before this one finishes.
        if (IsOnline && CommunicationScript.instance != null)
        {
            CommunicationScript.instance.SendEndDuel(duelEndType);
        }
        FinishDuel(won, true);
    }

    /// <summary>
    /// The end told from outside: the other player's EndDuel (sudden death, seen from this side), the
    /// opponent gone (a win) or the server lost (no result).
    /// </summary>
    public void ShowGameOverMenu(EndDuelData data)
    {
        if (duelOver)
        {
            return;
        }
        // Without data, the type already stored in duelEndType is used.
        EndDuelType type = data != null ? data.type : duelEndType;
        duelEndType = type;
        if (data != null)
        {
            // The sender's crate totals replace the local ones before the end screen reads them.
            myDrone.deliveredCrates = data.myDeliveredCrates;
            opponentDrone.deliveredCrates = data.opponentDeliveredCrates;
        }
        switch (type)
        {
            case EndDuelType.SuddenDeathWin:
                FinishDuel(true, true);
                break;
            case EndDuelType.SuddenDeathLoose:
                FinishDuel(false, true);
                break;
            case EndDuelType.OpponentUnreachable:
                FinishDuel(true, false);
                break;
            // Any other type, including a lost server, ends with no result.
            default:
                FinishDuel(null, false);
                break;
        }
    }

    /// <summary>Leaving a running duel: a loss with its rank penalty.</summary>
    public void Forfit()
    {
        // Before the rules are applied or after the end, leaving costs nothing.
        if (duelOver || !rulesApplied)
        {
            return;
        }
        if (IsOnline && CommunicationScript.instance != null)
        {
            // Seen from the other side the opponent is gone.
            CommunicationScript.instance.SendEndDuel(EndDuelType.OpponentUnreachable);
        }
        FinishDuel(false, false);
    }

    public void StopAllControl()
    {
        // The opponent drone is only stopped, not hovered, because online its place comes from the
        // network.
        ControlScript[] drones = { myDrone, opponentDrone };
        for (int i = 0; i < drones.Length; i++)
        {
            ControlScript drone = drones[i];
            if (drone == null)
            {
                continue;
            }
            drone.areGameRulesApplied = false;
            drone.StopControl();
            if (drone.playerType != PlayerType.Opponent)
            {
                drone.StartHoverDrone();
            }
        }
    }

    /// <summary>won: true a win, false a loss, null no result (server lost).</summary>
    private void FinishDuel(bool? won, bool suddenDeath)
    {
        // Every ending path reaches this; the first call wins and the rest return here.
        if (duelOver)
        {
            return;
        }
        duelOver = true;
        // Clearing it stops Update's polling and any later CheckDuelEnd.
        isSuddenDeath = false;
        if (timerRoutine != null)
        {
            StopCoroutine(timerRoutine);
            timerRoutine = null;
        }
        StopAllControl();
        // null sets both flags to false.
        hadWin = won == true;
        hadLost = won == false;
        // The result is kept before the end screen is shown.
        KeepResult(won, suddenDeath);
        if (CommunicationScript.instance != null)
        {
            CommunicationScript.instance.isPlayingRightNow = false;
        }
        ShowEndScreen(won);
        // Both managers are needed; without either, the power-ups stay as they are.
        if (PowerUpsManager.instance != null && UIHelpScript.instance != null)
        {
            PowerUpsManager.instance.DeactivateAllMyPowerUps(true);
            PowerUpsManager.instance.DeactivateAllOpponentPowerUps();
        }
    }

    /// <summary>
    /// What PlayerData keeps: wins or losses (and sudden-death ones), the rank change, the winner's
    /// coins and the delivered crates for the crates toolbox. Friendly battles change nothing.
    /// </summary>
    private void KeepResult(bool? won, bool suddenDeath)
    {
        // Friendly battles count as such only from TutorialState 4 on.
        bool friendly = CommunicationScript.instance != null && CommunicationScript.instance.isFriendlyBattle && PlayerData.TutorialState >= 4;
        // Reset first, so a friendly or a no-result ending shows zero rather than an earlier
        // value.
        winnerReward = 0;
        myDrone.gainedRank = 0;
        opponentDrone.gainedRank = 0;
        if (friendly || !won.HasValue)
        {
            return;
        }

        if (won.Value)
        {
            winnerReward = winnerRewardPerMap * (mapId + 1);
            myDrone.gainedRank = gainedRankWin;
            // The opponent's shown change uses the same loss value that this player's loss would
            // use.
            opponentDrone.gainedRank = PlayerData.GainedRankLoose;
            PlayerData.Wins++;
            if (suddenDeath)
            {
                PlayerData.SuddenWins++;
            }
            PlayerData.IncrementPoints(winnerReward);
            PlayerData.IncrementRank(gainedRankWin);
            MenuSceneScript.newCoins = true;
        }
        else
        {
            myDrone.gainedRank = PlayerData.GainedRankLoose;
            opponentDrone.gainedRank = gainedRankWin;
            PlayerData.Losses++;
            if (suddenDeath)
            {
                PlayerData.SuddenLosses++;
            }
            // Quitting the app during this duel already cost the loss penalty.
            if (!quitPenaltyApplied)
            {
                PlayerData.IncrementRank(PlayerData.GainedRankLoose);
            }
        }
        MenuSceneScript.newRank = true;
        // Crates count toward the crates toolbox whether the duel was won or lost.
        PlayerData.GatheredChestCrates += myDrone.deliveredCrates;
        if (myDrone.deliveredCrates > 0)
        {
            MenuSceneScript.newCoins = true;
        }

        if (WebCommunication.instance != null)
        {
            WebCommunication.instance.SendStats();
        }
        CommunicationScript.UpdatePlayerStats();
    }

    private void ShowEndScreen(bool? won)
    {
        if (GameOveMenu != null)
        {
            GameOveMenu.SetActive(true);
        }
        if (txtResolution != null)
        {
            txtResolution.text = won == true ? "Victory" : won == false ? "Defeat" : "Connection lost";
        }
        // Each HUD tied to a drone shows its end panel; the fill-in coroutine runs on this object.
        PlayerHUDScript[] huds = FindObjectsOfType<PlayerHUDScript>();
        for (int i = 0; i < huds.Length; i++)
        {
            PlayerHUDScript hud = huds[i];
            if (hud.controlScript == null)
            {
                continue;
            }
            if (hud.endGameHUD != null)
            {
                hud.endGameHUD.SetActive(true);
            }
            // Each HUD's end panel is filled from its own drone's delivered crates and deaths.
            StartCoroutine(hud.PopulateEndGameHUDMultiplayer(hud.controlScript.deliveredCrates, hud.controlScript.Deaths));
        }
    }

    public void BacktoMainMenu()
    {
        // A running duel is forfeited first, so leaving through the menu still costs the loss.
        if (rulesApplied && !duelOver)
        {
            Forfit();
        }
        // Undoes a pause against the AI, which set timeScale to 0.
        Time.timeScale = 1f;
        ControlScript.isGamePaused = false;
        isTutorial = false;
        if (CommunicationScript.instance != null)
        {
            CommunicationScript.instance.isPlayingRightNow = false;
        }
        SceneManager.LoadScene("MenuScene");
    }

    /// <summary>
    /// The pause menu. Against the AI the game stops with it; online the duel goes on underneath.
    /// </summary>
    public void OnMultiplayerPause(bool pause)
    {
        if (pauseMenu != null)
        {
            pauseMenu.SetActive(pause);
        }
        // Online only the menu changes; time and control go on.
        if (IsOnline)
        {
            return;
        }
        ControlScript.isGamePaused = pause;
        Time.timeScale = pause ? 0f : 1f;
    }

    #endregion

    #region Network updates of the other player

    /// <summary>Called from CommunicationScript's listener thread: only kept for the next physics step.</summary>
    public void UpdateOpponentPosition(PositionData data)
    {
        lock (positionLock)
        {
            // Only the latest report is stored here. Touching the drone off the main thread is
            // left to FixedUpdate.
            pendingOpponentPosition = data;
        }
    }

    public void DealDamageOpponent(DuelUpdate data)
    {
        opponentDrone.UpdateHealth(data.healthOpponent);
    }

    public void DealDamageEachOther(DuelUpdate data)
    {
        myDrone.UpdateHealth(data.healthMe);
        opponentDrone.UpdateHealth(data.healthOpponent);
    }

    public void AttachCrateToOpponent(byte crateId, byte respawnTime)
    {
        Rigidbody2D crate;
        // The crate is attached only if it is known here. The respawn below is scheduled either
        // way, and AddCrateSpawn ignores a place already emptied.
        if (levelCrates.TryGetValue(crateId, out crate) && crate != null && opponentDrone.hookScript != null)
        {
            opponentDrone.hookScript.AttachCrate(crate);
        }
        AddCrateSpawn(crateId, respawnTime);
    }

    /// <summary>
    /// The other player delivered a crate into zone zoneId; the totals come from that player's side
    /// with "my" meaning this player.
    /// </summary>
    public void DeliverOpponentCrate(byte crateId, byte zoneId, byte deliveredCrates, byte sessionPoints, byte opponentDeliveredCrates, byte opponentSessionPoints)
    {
        Rigidbody2D crate;
        CrateZoneScript zone = FindZone(zoneId);
        if (levelCrates.TryGetValue(crateId, out crate) && crate != null)
        {
            // Only a crate still on a hook joint with a second child goes through the zone, which
            // gets that child. Otherwise the crate is simply removed.
            if (zone != null && crate.GetComponent<HingeJoint2D>() != null && crate.transform.childCount > 1)
            {
                zone.DeliverCrateForOpponent(crate.transform.GetChild(1));
                // Zones used in sudden death also run their DeliverCrate coroutine on the crate.
                if (zone.useInSuddenDeath)
                {
                    zone.StartCoroutine(zone.DeliverCrate(crate.transform, crateId));
                }
            }
            else
            {
                levelCrates.Remove(crateId);
                Destroy(crate.gameObject);
            }
        }
        // The totals are applied even when the crate is unknown here, so the score follows the
        // sender.
        myDrone.deliveredCrates = deliveredCrates;
        myDrone.sessionPoints = sessionPoints;
        opponentDrone.deliveredCrates = opponentDeliveredCrates;
        opponentDrone.sessionPoints = opponentSessionPoints;
        myDrone.RefreshDeliveredCrates();
        myDrone.UpdateSessionPointsText();
        opponentDrone.UpdateDeliveredCrates(opponentDeliveredCrates);
        opponentDrone.UpdateSessionPointsText();
    }

    public void OpponentCollectedPoint(byte goodId, byte sessionPoints)
    {
        // An out-of-range id skips the battery, but the points still update.
        if (goodId < levelCollectables.Length)
        {
            TakeBattery(goodId);
        }
        opponentDrone.sessionPoints = sessionPoints;
        opponentDrone.UpdateSessionPointsText();
    }

    /// <summary>The other player is taking battery goodId: this drone may not take it any more.</summary>
    public void ReserveGoodForOpponent(byte goodId)
    {
        // Hidden and marked as taken, but no respawn starts here. The respawn starts only through
        // TakeBattery, when the opponent's collection arrives.
        if (goodId >= levelCollectables.Length)
        {
            return;
        }
        collectedBatteries[goodId] = true;
        if (levelCollectables[goodId] != null)
        {
            levelCollectables[goodId].SetActive(false);
        }
    }

    public void ReservePowerUpForOpponent(byte powerUpId)
    {
        // The list holds each id once.
        if (!reservedPowerUps.Contains(powerUpId))
        {
            reservedPowerUps.Add(powerUpId);
        }
        Transform pickup;
        if (levelPowerUps.TryGetValue(powerUpId, out pickup) && pickup != null)
        {
            // The pickup is hidden, not destroyed, so GeneratePowerUp can show it again if needed.
            pickup.gameObject.SetActive(false);
        }
    }

    /// <summary>The leader's crates pushed by a bomb.</summary>
    public void SetMovingCrates(List<MovingCrateInfo> crates)
    {
        if (crates == null)
        {
            return;
        }
        for (int i = 0; i < crates.Count; i++)
        {
            MovingCrateInfo info = crates[i];
            Rigidbody2D crate;
            // Kinematic crates and crates on a hook joint are skipped, so the leader's positions
            // never fight a hook.
            if (levelCrates.TryGetValue(info.crateId, out crate) && crate != null && !crate.isKinematic && crate.GetComponent<HingeJoint2D>() == null)
            {
                crate.MovePosition(new Vector2(info.coordinateX, info.coordinateY));
                crate.MoveRotation(info.rotation);
            }
        }
    }

    public void SetRotatingPlatformRotation(float rotation)
    {
        if (rotatingPlatform != null)
        {
            rotatingPlatform.localEulerAngles = new Vector3(0f, 0f, rotation);
        }
    }

    internal void SendDuelUpdate(DuelUpdate update)
    {
        // Offline, every update is dropped here.
        if (IsOnline && CommunicationScript.instance != null)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, update);
        }
    }

    /// <summary>The leader sends the positions of the crates a bomb pushed, until they rest.</summary>
    private void SyncMovingCrates()
    {
        if (movingCrates.Count == 0 || !IsOnline || !IsAuthority)
        {
            return;
        }
        // Counted in fixed time, so at most one crate update goes out every 0.1 seconds.
        crateSyncTimer -= Time.fixedDeltaTime;
        if (crateSyncTimer > 0f)
        {
            return;
        }
        crateSyncTimer = 0.1f;
        DuelUpdate update = new DuelUpdate() { context = DuelUpdateContext.MoveCrate, movingCrates = new List<MovingCrateInfo>() };
        // The loop runs backwards, so RemoveAt does not skip the next entry.
        for (int i = movingCrates.Count - 1; i >= 0; i--)
        {
            Rigidbody2D crate;
            if (!levelCrates.TryGetValue(movingCrates[i], out crate) || crate == null)
            {
                movingCrates.RemoveAt(i);
                continue;
            }
            update.movingCrates.Add(new MovingCrateInfo()
            {
                crateId = movingCrates[i],
                coordinateX = crate.position.x,
                coordinateY = crate.position.y,
                rotation = crate.rotation
            });
            // Below a speed of 0.1 (sqrMagnitude 0.01) the crate has rested: its last position is
            // still sent, then it leaves the list.
            if (crate.velocity.sqrMagnitude < 0.01f)
            {
                movingCrates.RemoveAt(i);
            }
        }
        if (update.movingCrates.Count > 0)
        {
            SendDuelUpdate(update);
        }
    }

    private void UpdateRotatingPlatform()
    {
        if (rotatingPlatform == null || rotatingPlatformSpeed == 0f || !IsDuelRunning)
        {
            return;
        }
        // Every device turns the platform itself; online, the authority sends its angle once a
        // second to keep the two in step.
        rotatingPlatform.Rotate(0f, 0f, rotatingPlatformSpeed * Time.deltaTime);
        if (!IsOnline || !IsAuthority)
        {
            return;
        }
        platformSyncTimer -= Time.deltaTime;
        if (platformSyncTimer <= 0f)
        {
            platformSyncTimer = 1f;
            SendDuelUpdate(new DuelUpdate() { context = DuelUpdateContext.RotatingPlatformUpdate, rotatingPlatformRotation = rotatingPlatform.localEulerAngles.z });
        }
    }

    #endregion

    #region Crates, batteries and pickups

    /// <summary>
    /// The crates and pickups of the level, the same ids on both devices: scene crates (crate_N) and
    /// pickups, then one crate per crate spawn point and one pickup per power-up spawn point (minus
    /// the ones the rules remove).
    /// </summary>
    private void GenerateLevelItems(byte[] removedPowerUps)
    {
        Rigidbody2D[] bodies = FindObjectsOfType<Rigidbody2D>();
        for (int i = 0; i < bodies.Length; i++)
        {
            // The number is taken from the end of the name; on a duplicate id, the first object
            // found keeps it.
            int id = GetItemNameId(bodies[i].name);
            if (bodies[i].name.StartsWith("crate_") && id >= 0 && !levelCrates.ContainsKey(id))
            {
                levelCrates.Add(id, bodies[i]);
                crateSpawnPositions[id] = bodies[i].position;
            }
        }
        Collider2D[] colliders = FindObjectsOfType<Collider2D>();
        for (int i = 0; i < colliders.Length; i++)
        {
            Transform pickup = colliders[i].transform;
            int id = GetItemNameId(pickup.name);
            // Pickups are found by their RandomPowerUP tag and keyed by the number in their name.
            if (colliders[i].CompareTag("RandomPowerUP") && id >= 0 && !levelPowerUps.ContainsKey(id))
            {
                levelPowerUps.Add(id, pickup);
                powerUpPositions[id] = pickup.position;
            }
        }

        if (crateSpawnPoints != null)
        {
            for (int i = 0; i < crateSpawnPoints.Length; i++)
            {
                // Spawn point i gets crate id i unless a scene crate already holds it. With
                // crate_0 and crate_1 in the scene and three points, only point 2 gets a new
                // crate.
                if (crateSpawnPoints[i] != null && !levelCrates.ContainsKey(i))
                {
                    GenerateCrate(crateSpawnPoints[i].position, (byte)i);
                }
            }
        }
        if (powerUpSpawnPoints != null)
        {
            for (int i = 0; i < powerUpSpawnPoints.Length; i++)
            {
                bool removed = removedPowerUps != null && System.Array.IndexOf(removedPowerUps, (byte)i) >= 0;
                if (powerUpSpawnPoints[i] != null && !removed && !levelPowerUps.ContainsKey(i))
                {
                    GeneratePowerUp(powerUpSpawnPoints[i].position, i);
                }
            }
        }
        // RemovePowerUp with respawn time 0 also deletes any scene pickup with a removed id and
        // never brings it back.
        if (removedPowerUps != null)
        {
            for (int i = 0; i < removedPowerUps.Length; i++)
            {
                RemovePowerUp(removedPowerUps[i], 0);
            }
        }
    }

    public void GenerateCrate(Vector2 position, byte crateId)
    {
        Rigidbody2D existing;
        // A live crate with this id already exists, so a repeated spawn does not make a second
        // one.
        if (levelCrates.TryGetValue(crateId, out existing) && existing != null)
        {
            return;
        }
        if (cratePrefab == null)
        {
            return;
        }
        GameObject crate = Instantiate(cratePrefab, position, Quaternion.identity);
        // The name carries the id, so GetItemNameId reads it back.
        crate.name = "crate_" + crateId;
        crate.SetActive(true);
        levelCrates[crateId] = crate.GetComponent<Rigidbody2D>();
        // The new crate's place is recorded, so hooking it schedules a refill there.
        crateSpawnPositions[crateId] = position;
        // nextCrateId moves past the highest id handed in, up to 254.
        if (crateId >= nextCrateId && crateId < 254)
        {
            nextCrateId = (byte)(crateId + 1);
        }
    }

    /// <summary>
    /// Crate crateId left its place on a hook: after spawnTime a new crate appears there. The place
    /// is refilled once, however often that crate is hooked again; online the leader spawns it and
    /// tells the other player.
    /// </summary>
    public void AddCrateSpawn(byte crateId, byte spawnTime)
    {
        Vector2 position;
        if (!crateSpawnPositions.TryGetValue(crateId, out position))
        {
            return;
        }
        // Removed first, so a later hook of the same id returns above. The non-authority only
        // forgets the place and waits for the leader's SpawnCrate.
        crateSpawnPositions.Remove(crateId);
        if (IsAuthority)
        {
            StartCoroutine(RespawnCrate(position, spawnTime));
        }
    }

    private IEnumerator RespawnCrate(Vector2 position, byte spawnTime)
    {
        yield return new WaitForSeconds(spawnTime);
        if (duelOver)
        {
            yield break;
        }
        // A fresh id, because the hooked crate still holds its old one.
        byte id = NextCrateId();
        GenerateCrate(position, id);
        SendDuelUpdate(new DuelUpdate() { context = DuelUpdateContext.SpawnCrate, crateId = id, crateCoordinates_x = position.x, crateCoordinates_y = position.y });
    }

    /// <summary>
    /// Scans up to 255 ids in a circle from nextCrateId, skipping ids in use as crates or places.
    /// For example, from 7 with 7 taken and 8 free it returns 8, and the next search starts at 9.
    /// If every id is taken, nextCrateId is returned as it stands.
    /// </summary>
    private byte NextCrateId()
    {
        for (int k = 0; k < 255; k++)
        {
            int id = (nextCrateId + k) % 255;
            if (!levelCrates.ContainsKey(id) && !crateSpawnPositions.ContainsKey(id))
            {
                nextCrateId = (byte)((id + 1) % 255);
                return (byte)id;
            }
        }
        return nextCrateId;
    }

    public void GeneratePowerUp(Vector2 position, int powerUpId)
    {
        // A pickup that comes back is no longer reserved.
        reservedPowerUps.Remove(powerUpId);
        powerUpPositions[powerUpId] = position;
        Transform existing;
        // An existing object is moved and shown again rather than created anew.
        if (levelPowerUps.TryGetValue(powerUpId, out existing) && existing != null)
        {
            existing.position = position;
            existing.gameObject.SetActive(true);
            return;
        }
        if (powerUpPrefab == null)
        {
            return;
        }
        GameObject pickup = Instantiate(powerUpPrefab, position, Quaternion.identity);
        // Named PowerUp_N, so FindPowerUpId and GetItemNameId read back N.
        pickup.name = "PowerUp_" + powerUpId;
        pickup.SetActive(true);
        levelPowerUps[powerUpId] = pickup.transform;
    }

    /// <summary>
    /// Pickup powerUpId was taken. With a respawn time the device that owns the level brings it back
    /// at its place after that many seconds.
    /// </summary>
    public void RemovePowerUp(byte powerUpId, byte respawnTime)
    {
        // The object is destroyed and its id forgotten. Its position stays in powerUpPositions for
        // the respawn.
        reservedPowerUps.Remove(powerUpId);
        Transform pickup;
        if (levelPowerUps.TryGetValue(powerUpId, out pickup))
        {
            levelPowerUps.Remove(powerUpId);
            if (pickup != null)
            {
                Destroy(pickup.gameObject);
            }
        }
        Vector2 position;
        // Only the authority brings it back, and only when respawnTime is above 0.
        if (respawnTime > 0 && IsAuthority && powerUpPositions.TryGetValue(powerUpId, out position))
        {
            StartCoroutine(RespawnPowerUp(powerUpId, position, respawnTime));
        }
    }

    private IEnumerator RespawnPowerUp(byte powerUpId, Vector2 position, byte respawnTime)
    {
        yield return new WaitForSeconds(respawnTime);
        // Skipped if the pickup already exists again by the time the wait ends.
        if (duelOver || levelPowerUps.ContainsKey(powerUpId))
        {
            yield break;
        }
        GeneratePowerUp(position, powerUpId);
        SendDuelUpdate(new DuelUpdate() { context = DuelUpdateContext.SpawnPowerUP, powerUpId = powerUpId, powerUpCoordinate_x = position.x, powerUpCoordinate_y = position.y });
    }

    internal byte PowerUpRespawnTime()
    {
        Vector2 range = PlayerData.mapPowerUpRespawnTime[Mathf.Clamp(mapId, 0, PlayerData.mapPowerUpRespawnTime.Length - 1)];
        // Inclusive at both ends, like the crate delay in Awake.
        return (byte)Random.Range((int)range.x, (int)range.y + 1);
    }

    internal bool IsPowerUpReserved(int powerUpId)
    {
        return reservedPowerUps.Contains(powerUpId);
    }

    /// <summary>The id of the pickup a collider belongs to, or -1.</summary>
    internal int FindPowerUpId(Transform part)
    {
        // Walks up from the hit collider through its parents. A match needs the table's own
        // transform, so an object elsewhere with the same number is not taken.
        for (Transform t = part; t != null; t = t.parent)
        {
            Transform pickup;
            int id = GetItemNameId(t.name);
            if (levelPowerUps.TryGetValue(id, out pickup) && pickup == t)
            {
                return id;
            }
        }
        return -1;
    }

    internal bool IsLevelBattery(int id, GameObject battery)
    {
        return id >= 0 && id < levelCollectables.Length && levelCollectables[id] == battery;
    }

    /// <summary>Battery id is taken (by either drone); it comes back after batteryRespawnTime.</summary>
    internal void TakeBattery(int id)
    {
        // No bounds check here: OpponentCollectedPoint checks the id before calling.
        collectedBatteries[id] = true;
        if (levelCollectables[id] != null)
        {
            levelCollectables[id].SetActive(false);
        }
        // A second take while a respawn is pending starts no second coroutine.
        if (!batteryRespawning[id])
        {
            batteryRespawning[id] = true;
            StartCoroutine(RespawnBattery(id));
        }
    }

    private IEnumerator RespawnBattery(int id)
    {
        yield return new WaitForSeconds(batteryRespawnTime);
        // Cleared before the checks, so a later take can start a new respawn.
        batteryRespawning[id] = false;
        if (duelOver || levelCollectables[id] == null)
        {
            yield break;
        }
        // The battery goes back to where Awake found it.
        levelCollectables[id].transform.position = batteryPositions[id];
        levelCollectables[id].SetActive(true);
        collectedBatteries[id] = false;
    }

    private CrateZoneScript FindZone(int zoneId)
    {
        CrateZoneScript[] zones = FindObjectsOfType<CrateZoneScript>();
        for (int i = 0; i < zones.Length; i++)
        {
            // Zones are matched by the number at the end of their name.
            if (GetItemNameId(zones[i].name) == zoneId)
            {
                return zones[i];
            }
        }
        return null;
    }

    /// <summary>The number at the end of an object's name (crate_3, Point_12, PowerUp_0(Clone)), or -1.</summary>
    public static int GetItemNameId(string objectName)
    {
        if (string.IsNullOrEmpty(objectName))
        {
            return -1;
        }
        int last = objectName.Length - 1;
        // Scans from the end to the last digit, then back to the start of that run of digits.
        // "PowerUp_0(Clone)" skips ")Clone(" and gives 0, "crate_12" gives 12, and a name without
        // digits gives -1.
        while (last >= 0 && !char.IsDigit(objectName[last]))
        {
            last--;
        }
        if (last < 0)
        {
            return -1;
        }
        int first = last;
        while (first > 0 && char.IsDigit(objectName[first - 1]))
        {
            first--;
        }
        int id;
        // A run of digits too long for an int fails to parse and gives -1.
        return int.TryParse(objectName.Substring(first, last - first + 1), out id) ? id : -1;
    }

    #endregion

    #region HUD and messages

    public void HideALLHUD()
    {
        SetHUDVisible(false);
    }

    public void ShowALLHUD()
    {
        SetHUDVisible(true);
    }

    private void SetHUDVisible(bool visible)
    {
        // The timer text changes even without a camera; the player HUDs change only when there is
        // a main camera.
        if (txtTimer != null)
        {
            txtTimer.gameObject.SetActive(visible);
        }
        if (Camera.main == null)
        {
            return;
        }
        PlayerHUDScript[] huds = FindObjectsOfType<PlayerHUDScript>();
        for (int i = 0; i < huds.Length; i++)
        {
            if (visible)
            {
                huds[i].ShowHUD();
            }
            else
            {
                huds[i].HideHUD();
            }
        }
    }

    /// <summary>
    /// A floating message over the battle. interrupt replaces the message still on screen; without it
    /// the same text is not stacked on itself.
    /// </summary>
    public void ShowMessage(string message, float duration = 2f, float positionY = 0f, bool interrupt = false)
    {
        // Unity's null check treats a destroyed message as null, so once the last one is gone the
        // same text can show again.
        if (lastMessage != null)
        {
            if (interrupt)
            {
                Destroy(lastMessage.gameObject);
            }
            else if (lastMessage.textComponent != null && lastMessage.textComponent.text == message)
            {
                return;
            }
        }
        // Loaded on every call. A missing prefab only logs the text.
        GeneralMessageScript prefab = Resources.Load<GeneralMessageScript>("Prefabs/GeneralMessagePfb");
        if (prefab == null)
        {
            Debug.Log(message);
            return;
        }
        GeneralMessageScript shown = Instantiate(prefab);
        if (messagesParent != null)
        {
            shown.transform.SetParent(messagesParent);
        }
        // SetParent keeps the world scale, so the local scale is set back to one.
        shown.transform.localScale = Vector3.one;
        shown.gameObject.SetActive(true);
        shown.ShowMessage(message, positionY, duration);
        lastMessage = shown;
    }

    private static bool IsOnScreen(Camera cam, Vector3 position)
    {
        // Screen pixels: a point counts as on screen within 0 to width and 0 to height, whatever
        // its depth.
        Vector3 screen = cam.WorldToScreenPoint(position);
        return screen.x >= 0f && screen.x <= Screen.width && screen.y >= 0f && screen.y <= Screen.height;
    }

    #endregion
}
