using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// A duel or tutorial scene of the start's build list (floor, walls, ceiling, drones, crates, zones, pickups, the AI
/// pilot), stepped through the engine stand-in and flown the way the player flies: a touch held to lift, the phone
/// tilted to steer, each frame toward a point the player looks at.
/// </summary>
public abstract class FlightTest : GameTest
{
    protected const float Frame = 0.02f;
    static readonly Vector2 Thumb = new Vector2(60f, 660f);
    bool touching;

    protected static LevelManagerScript Level { get { return LevelManagerScript.instance; } }
    protected static ControlScript Me { get { return LevelManagerScript.instance.myDrone; } }
    protected static ControlScript Opponent { get { return LevelManagerScript.instance.opponentDrone; } }
    protected static bool InScene(string name) { return SceneManager.GetActiveScene().name == name; }

    /// <summary>The splash's lasting objects (connection, web, audio), as every start has them.</summary>
    protected static void Started()
    {
        Load("Splash");
    }

    /// <summary>A player past the tutorials; the server offered the AI "Bot": the arena loads as CommunicationScript
    /// loads it after StartDuel, and the intro runs until the match starts. Without its pilot the AI's drone holds
    /// its place (as when an online duel removes it).</summary>
    protected static LevelManagerScript AIDuel(bool pilot = true, uint rank = 100, float intro = 5.5f)
    {
        Started();
        DroneData.InitDroneData();
        PlayerData.InitStaticData();
        PlayerData.TutorialState = 5;
        PlayerData.MenuTutorialState = 4;
        PlayerData.MyName = "Tester";
        PlayerData.Rank = rank;
        PlayerData.OpponentName = "Bot";
        PlayerData.OpponentRank = 120;
        PlayerData.OpponentDroneProfile = DroneData.GetNewDroneProfile(1, 1, 1);
        CommunicationScript.instance.isLoadingSceneToPlayWithAI = true;
        Load("PlayScene_0");
        if (!pilot) Opponent.aiNav.DestroyMe();
        Run(intro);
        return Level;
    }

    /// <summary>Runs frames until the condition holds, at most seconds of game time.</summary>
    protected static bool StepUntil(Func<bool> condition, float seconds, float frame = Frame)
    {
        for (float t = 0; t < seconds; t += frame)
        {
            if (condition()) return true;
            Engine.Step(frame);
        }
        return condition();
    }

    protected void Hold(bool down)
    {
        if (down == touching) return;
        touching = down;
        Input.SimulateTouch(down ? TouchPhase.Began : TouchPhase.Ended, Thumb);
    }

    /// <summary>Flies the drone toward target until done (or the time is up), then lets go and holds the phone flat.</summary>
    protected bool FlyTo(ControlScript drone, Vector2 target, Func<bool> done, float seconds = 20f)
    {
        bool reached = false;
        for (float t = 0; t < seconds && !(reached = done()); t += Frame)
        {
            Vector2 p = drone.transform.position, v = drone.attachedRigidbody.velocity;
            Hold(target.y - p.y - 0.5f * v.y > 0f);
            Input.SimulateTilt(new Vector3(Mathf.Clamp(0.05f * (target.x - p.x), -0.33f, 0.33f), 0f, 0f));
            Engine.Step(Frame);
        }
        Hold(false);
        Input.SimulateTilt(Vector3.zero);
        Engine.Step(Frame);
        return reached;
    }

    /// <summary>Hooks the crate from above, as the player lowers the hook onto its ring.</summary>
    protected bool HookCrate(ControlScript drone, Rigidbody2D crate)
    {
        return FlyTo(drone, crate.position + new Vector2(0f, 1.8f), () => drone.hasCrateAttached);
    }

    /// <summary>Lowers the carried crate into the zone.</summary>
    protected bool Deliver(ControlScript drone, CrateZoneScript zone)
    {
        int delivered = drone.deliveredCrates;
        return FlyTo(drone, (Vector2)zone.transform.position + new Vector2(0f, 1.8f), () => drone.deliveredCrates > delivered);
    }

    protected static CrateZoneScript Zone(int id)
    {
        return UnityEngine.Object.FindObjectsOfType<CrateZoneScript>().First(z => z.name == "zone_" + id);
    }

    /// <summary>The level's nearest crate to the drone that stands free.</summary>
    protected static Rigidbody2D NearestCrate(ControlScript drone)
    {
        return Level.levelCrates.Values.Where(c => c != null && c.GetComponent<HingeJoint2D>() == null && !c.isKinematic)
            .OrderBy(c => Vector2.Distance(c.position, drone.transform.position)).First();
    }

    /// <summary>A tap on the screen where the player sees the world point.</summary>
    protected static void TapAt(Vector3 world)
    {
        Vector2 screen = Camera.main.WorldToScreenPoint(world);
        Input.SimulateTouch(TouchPhase.Began, screen);
        Engine.Step(Frame);
        Input.SimulateTouch(TouchPhase.Ended, screen);
        Engine.Step(Frame);
    }
}

// Issue 6, J12-J14: duels against the AI in the start's PlayScene_0.
public class DuelTests : FlightTest
{
    public DuelTests() { PlayerData.isInitialized = false; }

    [Fact]
    public void AnAIDuelFromTheSearchRunsToTheEndAndThePlayerKeepsItsResult()
    {
        // J12: the menu's search ran out; the server's AI DuelData starts the duel as CommunicationScript does.
        StartWebService();
        Started();
        PlayerData.TutorialState = 5;
        PlayerData.MenuTutorialState = 4;
        PlayerData.IsRegistered = true;
        PlayerData.MyName = "Duelist";
        PlayerData.Rank = 100;
        Load("MenuScene");
        var menu = UnityEngine.Object.FindObjectOfType<MenuSceneScript>();
        CommunicationScript.instance.menuScript = menu;
        int cells = PlayerData.ChargedCells;
        CommunicationScript.instance.StartCoroutine(CommunicationScript.instance.StartDuel(
            new DuelData { opponentName = "Bot", opponentRank = 110, mapID = 0, isAI = true }, true));
        Assert.True(StepUntil(() => InScene("PlayScene_0") && Level != null, 10f));
        // The menu's web replies came in real time: the duel's random choices start from the same point in every run.
        UnityEngine.Random.InitState(1);
        Assert.Equal(PlayerType.AI, Opponent.playerType);
        Assert.Equal(cells - PlayerData.SelectedDrone.batteryChargePerBattle, PlayerData.ChargedCells);
        Run(5.5f);

        // A crate hooked and lowered into my zone: 15 session points and 15 coins.
        uint coins = PlayerData.Points;
        Assert.True(HookCrate(Me, NearestCrate(Me)));
        Assert.True(Deliver(Me, Zone(Me.zoneID)));
        Assert.Equal(1, Me.deliveredCrates);
        Assert.True(Me.sessionPoints >= 15);
        Assert.Equal(coins + 15, PlayerData.Points);

        // The AI flies, takes crates to its zone and picks up power-ups until the time runs out.
        bool aiPowerUp = false;
        Assert.True(StepUntil(() => { aiPowerUp |= PowerUpsManager.instance.opponentActivatedPowerUps.Count > 0; return Level.GameOveMenu.activeSelf; }, 125f, 0.05f));
        Assert.True(Opponent.deliveredCrates > 0);
        Assert.True(aiPowerUp);
        Assert.Equal(0, Level.timer);

        bool won = Me.deliveredCrates > Opponent.deliveredCrates;
        Assert.NotEqual(Me.deliveredCrates, Opponent.deliveredCrates);
        Assert.Equal(won, Level.hadWin);
        Assert.Equal(won ? 1u : 0u, PlayerData.Wins);
        Assert.Equal(won ? 0u : 1u, PlayerData.Losses);
        Assert.Equal(won ? 120u : 90u, PlayerData.Rank);
        Assert.Equal(coins + 15 + (won ? (uint)Level.winnerReward : 0u), PlayerData.Points);
        Assert.Equal(won ? Level.winnerRewardPerMap : 0, Level.winnerReward);
    }

    [Fact]
    public void AWinAtTimeUpGivesTheRankTheArenasCoinsAndAWinThenTheEndScreenLeadsBackToTheMenu()
    {
        AIDuel(pilot: false);
        Assert.True(HookCrate(Me, NearestCrate(Me)));
        Assert.True(Deliver(Me, Zone(Me.zoneID)));
        Assert.True(StepUntil(() => Level.GameOveMenu.activeSelf, 125f, 0.05f));

        Assert.True(Level.hadWin);
        Assert.Equal("Victory", Level.txtResolution.text);
        Assert.Equal(1u, PlayerData.Wins);
        Assert.Equal(0u, PlayerData.SuddenWins);
        Assert.Equal(120u, PlayerData.Rank);
        Assert.Equal(Level.gainedRankWin, Me.gainedRank);
        Assert.Equal(50, Level.winnerReward);
        Assert.Equal(15u + 50u, PlayerData.Points);
        Assert.Equal(1u, PlayerData.GatheredChestCrates);

        // The end screen: skipped, then the back key leaves for the menu; the duel is not counted again.
        var hud = UnityEngine.Object.FindObjectsOfType<PlayerHUDScript>().First(h => h.controlScript == Me);
        Assert.True(hud.endGameHUD.activeSelf);
        hud.OnSkipClicked();
        Run(2f);
        Assert.True(hud.menuButton.activeSelf);
        // The winner's reward is shown at its full size.
        Assert.Equal(Vector3.one, hud.rlnWinnerRewardAmount.transform.parent.localScale);
        Input.SimulateKeyDown(KeyCode.Escape);
        Assert.True(StepUntil(() => InScene("MenuScene"), 1f));
        Assert.Equal(1u, PlayerData.Wins);
        Assert.Equal(0u, PlayerData.Losses);
    }

    [Fact]
    public void ATieAtTimeUpGoesToSuddenDeathWhereTheNextCrateWins()
    {
        AIDuel(pilot: false);
        Assert.True(StepUntil(() => Level.timer == 0, 125f, 0.05f));
        Run(3f);
        Assert.False(Level.GameOveMenu.activeSelf);

        Assert.True(HookCrate(Me, NearestCrate(Me)));
        Assert.True(Deliver(Me, Zone(Me.zoneID)));
        Assert.True(Level.GameOveMenu.activeSelf);
        Assert.Equal(EndDuelType.SuddenDeathWin, Level.duelEndType);
        Assert.Equal(1u, PlayerData.Wins);
        Assert.Equal(1u, PlayerData.SuddenWins);
    }

    [Fact]
    public void TheAIsRocketTakesHealthAndTheLastHitExplodesTheDroneWhichComesBackWhole()
    {
        AIDuel(pilot: false);
        int full = Me.health;
        Opponent.LaunchRocketToOpponent();
        Assert.True(StepUntil(() => Me.health < full, 5f));
        Assert.Equal(full - Me.rocketDamage, Me.health);

        while (Me.health > 0)
        {
            int before = Me.health;
            Opponent.LaunchRocketToOpponent();
            Assert.True(StepUntil(() => Me.health < before, 5f));
        }
        Assert.False(Me.droneSpritesParent.gameObject.activeSelf);
        Run(Me.respawnDelay + 0.1f);
        Assert.True(Me.droneSpritesParent.gameObject.activeSelf);
        Assert.Equal(full, Me.health);
    }

    [Fact]
    public void RunningIntoTheAICostsBothDronesAPointOnceInAWhile()
    {
        AIDuel(pilot: false);
        int mine = Me.health, its = Opponent.health;
        Assert.True(FlyTo(Me, Opponent.transform.position, () => Me.health < mine, 15f));
        Assert.Equal(its - 1, Opponent.health);
        Run(1f);
        Assert.Equal(mine - 1, Me.health);
    }

    [Fact]
    public void AHookThatCarriesACrateTakesNoOtherOnTheWay()
    {
        AIDuel(pilot: false);
        Assert.True(HookCrate(Me, Level.levelCrates[0]));
        byte carried = Me.hookScript.attachedCrateId;
        FlyTo(Me, Level.levelCrates[1].position + new Vector2(0f, 1.8f), () => false, 6f);
        Assert.Equal(carried, Me.hookScript.attachedCrateId);
    }

    [Fact]
    public void AnAIPathGivenWhileItsDroneIsAwayIsFollowedOnceTheDroneIsBack()
    {
        // Before the AI has a path its drone is away (inactive, as in a portal jump) when one comes.
        AIDuel(intro: 3f);
        Vector2 start = Opponent.transform.position;
        Opponent.gameObject.SetActive(false);
        Opponent.aiNav.SetDestination(start + new Vector2(-4f, 4f));
        Opponent.gameObject.SetActive(true);
        Run(2.5f);
        Opponent.aiNav.SetDestination(start + new Vector2(-4f, 4f));
        Assert.True(StepUntil(() => Vector2.Distance(Opponent.transform.position, start) > 2f, 10f));
    }

    [Fact]
    public void PausingStopsTheAIDuelAndAForfeitFromThePauseIsALossWithTheRankPenalty()
    {
        // J14: the back key pauses and resumes; leaving the paused duel forfeits it.
        AIDuel();
        Run(2f);
        byte timer = Level.timer;
        Input.SimulateKeyDown(KeyCode.Escape);
        Run(3f);
        Assert.True(Level.pauseMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(timer, Level.timer);

        Input.SimulateKeyDown(KeyCode.Escape);
        Run(2f);
        Assert.False(Level.pauseMenu.activeSelf);
        Assert.True(Level.timer < timer);

        Input.SimulateKeyDown(KeyCode.Escape);
        Run(0.1f);
        Level.BacktoMainMenu();
        Assert.Equal(1u, PlayerData.Losses);
        Assert.Equal(90u, PlayerData.Rank);
        Assert.True(StepUntil(() => InScene("MenuScene"), 1f));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LeavingTheAppDuringADuelCostsTheLossPenaltyOnceAndALongAbsenceForfeitsAndResets()
    {
        AIDuel();
        Engine.ApplicationPause(true);
        Assert.Equal(90u, PlayerData.Rank);
        // The time away: the suspend time stored at the pause, moved back past the threshold.
        long suspended = long.Parse(PlayerPrefs.GetString("SuspendTimeStamp"));
        Assert.InRange(PlayerData.ToUnixTime(DateTime.Now) - suspended, 0, 2);
        PlayerPrefs.SetString("SuspendTimeStamp", (suspended - PlayerData.reconnectThreshold - 1).ToString());
        Engine.ApplicationPause(false);
        Assert.True(StepUntil(() => InScene("Splash"), 1f));
        Assert.Equal(1u, PlayerData.Losses);
        Assert.Equal(90u, PlayerData.Rank);
    }

    [Fact]
    public void ACooldownStoppedAndStartedAgainRunsItsFullTimeAndEndsOnceEachTime()
    {
        AIDuel(pilot: false);
        PowerUpsManager.instance.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Stun);
        PowerUp stun = PlayerData.StunPowerUp;
        int ends = 0;
        stun.OnEndCoolDownAction += () => ends++;
        stun.StartCooldown();
        Run(1f);
        stun.StopCooldown();
        Run(0.1f);
        Assert.Equal(1, ends);
        stun.StartCooldown();
        Run(stun.cooldown - 0.5f);
        Assert.True(stun.IsInCooldown);
        Run(1f);
        Assert.False(stun.IsInCooldown);
        Assert.Equal(2, ends);
    }

    [Fact]
    public void ATimedHandTakenAwayEarlyDoesNotTakeAwayTheSameHandShownAgain()
    {
        AIDuel(pilot: false);
        var hands = UIHelpScript.instance;
        RectTransform hand = hands.ShowStaticHand(Vector2.zero, 1, 2f);
        Run(1f);
        hands.RemoveHand(1);
        Assert.False(hand.gameObject.activeSelf);
        hand = hands.ShowStaticHand(Vector2.zero, 1);
        Run(1.5f);
        Assert.True(hand.gameObject.activeSelf);
    }

    /// <summary>Clicks my HUD slot that shows the power-up, as the player's finger does.</summary>
    static void UseSlot(PowerUp powerUp)
    {
        var manager = PowerUpsManager.instance;
        int slot = manager.myActivatedPowerUps.IndexOf(powerUp);
        manager.leftButtonStateManagers[slot].OnClickDown.Invoke();
    }

    [Fact]
    public void EachPickupGivesAnotherPowerUpOfTheDroneAndEachDoesItsWorkWithItsCooldown()
    {
        // J13: the starter drone's rocket, stun and shield, upgraded to two charges; the AI holds still.
        AIDuel(pilot: false);
        PlayerData.RocketPowerUp.currentLevel = 1;
        PlayerData.StunPowerUp.currentLevel = 1;
        var manager = PowerUpsManager.instance;
        var seen = new System.Collections.Generic.List<PowerUpType>();
        // The pickups over my start, under the ceiling and over the AI's start (a taken one comes back later).
        int[] order = { 1, 0, 2 };
        for (int visit = 0; seen.Count < 3 && visit < 9; visit++)
        {
            int id = order[visit % order.Length];
            Assert.True(StepUntil(() => Level.levelPowerUps.ContainsKey(id), 16f, 0.05f));
            Vector2 pickup = Level.levelPowerUps[id].position;
            Assert.True(FlyTo(Me, pickup + new Vector2(0f, 0.8f), () => !Level.levelPowerUps.ContainsKey(id)));
            PowerUp p = manager.myActivatedPowerUps[0];
            Assert.True(p.isActive);
            Assert.Contains((byte)p.type, PlayerData.SelectedDrone.supportedSkills);
            Assert.True(manager.myActivatedPowerUps.Count <= 2);
            if (seen.Contains(p.type)) continue;
            seen.Add(p.type);
            FlyTo(Me, new Vector2(8f, 1.4f), () => false, 5f);

            if (p.type == PowerUpType.Stun)
            {
                var target = Opponent.transform.Find("StuntTarget");
                Assert.True(target.gameObject.activeSelf);
                TapAt(target.position + new Vector3(0f, -0.7f, 0f));
                Assert.True(Opponent.isStunned);
                Assert.True(p.IsInCooldown);
                Assert.False(target.gameObject.activeSelf);
                Run(Me.stunDuration + 0.1f);
                Assert.False(Opponent.isStunned);
                Assert.True(StepUntil(() => target.gameObject.activeSelf, p.cooldown + 0.1f));
                Assert.False(p.IsInCooldown);
                TapAt(target.position + new Vector3(0f, -0.7f, 0f));
                Assert.True(Opponent.isStunned);
                Assert.False(p.isActive);
            }
            else if (p.type == PowerUpType.Rocket)
            {
                Assert.True(StepUntil(() => manager.rocketLock.gameObject.activeSelf, 2f));
                int health = Opponent.health;
                UseSlot(p);
                Assert.True(StepUntil(() => Opponent.health == health - Opponent.rocketDamage, 5f));
                Assert.True(p.IsInCooldown);
                UseSlot(p);
                Run(2f);
                Assert.Equal(health - Opponent.rocketDamage, Opponent.health);
                Assert.True(StepUntil(() => !p.IsInCooldown && manager.rocketLock.gameObject.activeSelf, p.cooldown));
                UseSlot(p);
                Assert.True(StepUntil(() => Opponent.health == health - 2 * Opponent.rocketDamage, 5f));
                Assert.False(p.isActive);
            }
            else
            {
                // The shield: a second health bar, gone when its time runs out.
                Assert.Equal(PowerUpType.Health, p.type);
                Assert.True(Me.isShieldActive);
                Assert.Equal(2 * PlayerData.SelectedDrone.Health, Me.health);
                Assert.True(StepUntil(() => !p.isActive, p.CurrentInitialValue + 2f, 0.05f));
                Assert.False(Me.isShieldActive);
                Assert.Equal(PlayerData.SelectedDrone.Health, Me.health);
            }
        }
        Assert.Equal(3, seen.Count);
    }

    [Fact]
    public void TheMachineGunTheBombAndThePortalJumpDoTheirWorkFromTheirSlots()
    {
        // J13: a drone that carries them (drone 12); each power-up handed over as a pickup hands it.
        PlayerData.SelectedDroneIndex = 12;
        AIDuel(pilot: false);
        var manager = PowerUpsManager.instance;
        FlyTo(Me, new Vector2(8f, 1.4f), () => false, 4f);

        // The machine gun: its turret locks onto the AI; a shot from the slot takes a round and a point of health.
        manager.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.MachineGun);
        PowerUp gun = PlayerData.MachineGunPowerUp;
        Assert.True(Me.turretGun.activeSelf);
        int health = Opponent.health, rounds = gun.currentValue;
        UseSlot(gun);
        Assert.Equal(rounds - 1, gun.currentValue);
        Assert.True(StepUntil(() => Opponent.health == health - 1, 2f));

        // The bomb: planted where the drone is, it goes off after its countdown; it spares the AI, not me.
        manager.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Bomb);
        int mine = Me.health;
        UseSlot(PlayerData.BombPowerUp);
        Assert.False(PlayerData.BombPowerUp.isActive);
        Assert.True(StepUntil(() => Me.health < mine, 4f));
        // One point, though the blast covers several parts of the drone.
        Assert.Equal(mine - 1, Me.health);
        Assert.Equal(health - 1, Opponent.health);
        // It throws me down and right at some 50 units a step: the 2-unit floor and the wall stop me.
        Run(0.5f);
        Assert.InRange(Me.transform.position.y, 1.3f, 1.5f);
        Assert.InRange(Me.transform.position.x, 8f, 24f);

        // An online opponent's bomb (its plant and explode updates), once my bomb's blast is over: it goes off when
        // the explode update comes.
        Run(3f);
        manager.PlantTNTBomb(PlayerType.Opponent);
        Run(3.5f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BombScript>());
        manager.ExplodeTNTBomb();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<BombScript>());

        // The portal jump: the slot opens the map with the portals; a tap on one takes the drone there.
        manager.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.PortalJump);
        UseSlot(PlayerData.PortalJumpPowerUp);
        Assert.True(manager.myPortalsParent.activeSelf);
        Run(2f);
        Transform portal = manager.myPortalsParent.transform.GetChild(2);
        TapAt(portal.position);
        Assert.True(StepUntil(() => Vector2.Distance(Me.transform.position, portal.position) < 0.5f, 3f));
        Assert.False(manager.myPortalsParent.activeSelf);
    }
}
