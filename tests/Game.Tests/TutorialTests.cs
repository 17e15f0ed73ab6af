using System.Linq;
using UnityEngine;
using Xunit;

// Issue 6 (tutorial level 0), J3-J5: the tutorial scenes of the start's build list, flown the way a new player flies.
public class TutorialTests : FlightTest
{
    public TutorialTests() { PlayerData.isInitialized = false; }

    static TutorialScript Tutorial { get { return TutorialScript.instance; } }

    /// <summary>A new player: the splash sends the player to Tutorial_0.</summary>
    static TutorialScript TutorialZero()
    {
        Started();
        Load("Tutorial_0");
        return Tutorial;
    }

    /// <summary>Tutorial_0's Next: Trainer Carl's match loads and its intro runs.</summary>
    static TutorialScript Carl()
    {
        TutorialZero().OnNextLevelClicked();
        Assert.True(StepUntil(() => InScene("Tutorial_1") && Level != null, 1f));
        return Tutorial;
    }

    [Fact]
    public void InTutorialZeroThePlayerHoversSteersHooksAndDeliversAndTheNextLevelLoads()
    {
        var t = TutorialZero();
        var me = t.playerScript;
        Run(1.1f);
        Assert.True(t.circleLandmark.activeSelf && t.tapAndHold.activeSelf);
        Assert.True(me.disableAccelerometer);

        // Up into the circle, hovering there while the digits count down: steering opens.
        Assert.True(FlyTo(me, new Vector2(0f, 7f), () => t.sideArrow.activeSelf, 15f));
        Assert.False(me.disableAccelerometer);
        Assert.False(t.circleLandmark.activeSelf);
        // Steered to the side arrow: the crate and its zone appear.
        Assert.True(FlyTo(me, new Vector2(10f, 7f), () => t.crate.activeSelf));
        Assert.True(t.crateZone.activeSelf && t.bigArrow.activeSelf);

        Assert.True(HookCrate(me, t.crate.GetComponent<Rigidbody2D>()));
        Assert.True(Deliver(me, t.crateZone.GetComponent<CrateZoneScript>()));
        Assert.Equal(1, me.deliveredCrates);
        Assert.Equal(15u, PlayerData.Points);

        Assert.True(StepUntil(() => t.endScreen.activeSelf, 3f));
        t.OnNextLevelClicked();
        Assert.True(StepUntil(() => InScene("Tutorial_1"), 1f));
        Assert.Equal(1, PlayerData.TutorialState);
        Assert.Equal("Trainer Carl", PlayerData.OpponentName);
        Assert.True(LevelManagerScript.isTutorial);
    }

    [Fact]
    public void TrainerCarlsMatchRunsToItsEndScreenAndTheTutorialMovesOnToTheMenu()
    {
        var t = Carl();
        Assert.Equal(PlayerType.AI, Opponent.playerType);
        Run(5.5f);
        Assert.True(t.carlTutorialArrow_one.activeSelf);

        Assert.True(HookCrate(Me, NearestCrate(Me)));
        Assert.False(t.carlTutorialArrow_one.activeSelf);
        Assert.True(t.carlTutorialArrow_two.activeSelf);
        Assert.True(Deliver(Me, Zone(Me.zoneID)));
        Assert.False(t.carlTutorialArrow_two.activeSelf);

        // When the time runs out the tutorial's own end screen shows, not the duel's.
        Assert.True(StepUntil(() => t.endScreen.activeSelf, 125f, 0.05f));
        Assert.Equal(0, Level.timer);
        Assert.False(Level.GameOveMenu.activeSelf);
        Assert.Equal(0u, PlayerData.Wins + PlayerData.Losses);

        t.OnNextLevelClicked();
        Assert.True(StepUntil(() => InScene("MenuScene"), 1f));
        Assert.Equal(2, PlayerData.TutorialState);
        Assert.Equal(1200u, PlayerData.Points);
        Assert.Equal(1u, PlayerData.Wins);
        // The menu brings its own connection object: Carl's end destroyed the splash's.
        Assert.NotNull(CommunicationScript.instance);
    }

    [Fact]
    public void TrainerJoesLessonLetsThePlayerStunHimAndFireARocketAtHim()
    {
        // The power-ups lesson from Carl's end screen.
        Carl().LoadTutorial_2();
        Assert.True(StepUntil(() => InScene("Tutorial_2") && Level != null, 1f));
        var t = Tutorial;
        var joe = Opponent;
        Assert.Equal("Trainer Joe", PlayerData.OpponentName);
        Run(5.5f);

        // The lesson's pickup under the ceiling gives the stun; Joe gets his tap target.
        Assert.True(FlyTo(Me, new Vector2(8f, 17.5f), () => PlayerData.StunPowerUp.isActive));
        var stunTarget = joe.transform.Find("StuntTarget");
        Assert.True(stunTarget.gameObject.activeSelf);
        // Down on the floor by the crates, the player taps Joe once he is on the screen.
        FlyTo(Me, new Vector2(4f, 2f), () => false, 4f);
        Assert.True(StepUntil(() => LevelManagerScript.AreBothPlayerOnScreen, 30f));
        TapAt(stunTarget.position + new Vector3(0f, -0.7f, 0f));
        Assert.True(joe.isStunned);
        Assert.True(t.bubble_1.activeSelf);
        Assert.Equal(1, t.tutorialSubStage);

        // A crate delivered now brings the pickup back: the rocket, with its hint.
        Assert.True(HookCrate(Me, NearestCrate(Me)));
        Assert.True(Deliver(Me, Zone(Me.zoneID)));
        Assert.True(FlyTo(Me, new Vector2(8f, 17.5f), () => PlayerData.RocketPowerUp.isActive));
        Assert.Equal(2, t.tutorialSubStage);
        Assert.True(StepUntil(() => t.rocketHint.activeSelf, 3.5f));

        // Near Joe the rocket locks on; the rocket's slot fires it and it hits him.
        var manager = PowerUpsManager.instance;
        Assert.True(FlyTo(Me, new Vector2(4f, 2f), () => manager.rocketLock.gameObject.activeSelf, 30f));
        int health = joe.health;
        foreach (ButtonStateManager slot in manager.leftButtonStateManagers) slot.OnClickDown.Invoke();
        Assert.True(StepUntil(() => joe.health < health, 5f));

        Assert.True(StepUntil(() => t.endScreen.activeSelf, 125f, 0.05f));
        t.OnNextLevelClicked();
        Assert.True(StepUntil(() => InScene("MenuScene"), 1f));
        Assert.Equal(2, PlayerData.TutorialState);
    }

    [Fact]
    public void AStartDuringATrainersMatchPlaysItAgain()
    {
        // A player who left during Carl's match: the splash loads Tutorial_1 again, with no tutorial flag set.
        Carl();
        Engine.Reset();
        LevelManagerScript.isTutorial = false;
        BuildList.Register();
        Started();
        Load("Tutorial_1");
        Assert.Equal(PlayerType.AI, Opponent.playerType);
        Run(5.5f);
        Assert.True(Level.timer <= Level.duelTime);
        Assert.True(StepUntil(() => Level.timer < Level.duelTime, 2f));
    }
}
