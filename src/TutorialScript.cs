/*
 * Runs the tutorial levels. On stage 0 the drone must stay inside a trigger circle while a digit
 * countdown plays. Leaving stops the countdown, and finishing it enables tilt control, swaps to a
 * second trigger and then reveals the crate task. Update reports when the crate is hooked. Later
 * stages send events and show bubbles and a rocket hint when other scripts call in through the
 * static instance. EndOfLevel shows the end screen, and OnNextLevelClicked picks the next scene
 * from PlayerData.TutorialState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class TutorialScript : MonoBehaviour
{
    public GameObject tapAndHold, arrowUp;
    public GameObject circleLandmark;
    public SpriteRenderer xSign;
    public Sprite sprX;
    public Sprite[] digits;

    public GameObject sprAccelerometer;
    public GameObject sideArrow;
    public GameObject batteries;

    public GameObject zoomIcon;
    public GameObject bigArrow;
    public GameObject crate;
    public GameObject crateZone;
    public HookScript hookScript;

    bool isCounting;
    Coroutine countDown;
    bool secondStage;
    Collider2D[] colliders;

    // we should not send event until the 1st time player goes thru trigger
    bool sentStageOne;

    public GameObject bubble_0, bubble_1, bubble_2;

    [NonSerialized]
    public int powerUpId;

    public Vector2 powerUpSpawnPosition;

    public GameObject rocketHint;
    public bool AICanFireRocket;
    public GameObject carlTutorialArrow_one, carlTutorialArrow_two;
    // to know on which stage player stucked
    public int tutorialStage;
    public int tutorialSubStage;

    public GameObject endScreen, loadingScreen, loadingScreenIpad;
    public RollingNumberEffect txtBatteries, txtCrates;
    public ControlScript playerScript;

    /// <summary>
    /// Assigned in Awake, so the last loaded tutorial script is the one other scripts reach.
    /// </summary>
    public static TutorialScript instance;
    public void Awake()
    {
        instance = this;

        if (tutorialStage == 0)
        {
            DroneData.InitDroneData();
        }
    }

    IEnumerator Start()
    {
        if (tutorialStage == 0)
        {
            // TutorialState 0 here makes ShowEndScreen and OnNextLevelClicked take their stage-0
            // branches.
            PlayerData.TutorialState = 0;
            DroneData.AssembleANDSetDroneInGame(DroneData.GetNewDroneProfile(0, 0, 0), playerScript);
            zoomIcon.SetActive(false);
            bigArrow.SetActive(false);
            crate.SetActive(false);
            crateZone.SetActive(false);

            // Needs at least two Collider2D on this object: index 0 is the landmark trigger and
            // index 1 is the second-stage trigger.
            colliders = GetComponents<Collider2D>();
            playerScript.disableAccelerometer = true;
            xSign.sprite = sprX;
            // The prompts and the landmark trigger only come on after a one-second delay.
            yield return new WaitForSeconds(1.0f);
            colliders[0].enabled = true;
            colliders[1].enabled = false;
            circleLandmark.SetActive(true);
            tapAndHold.SetActive(true);
            arrowUp.SetActive(true);
        }
        else
        {
            Debug.Log("TUTORIAL PlayerData.OpponentName : " + PlayerData.OpponentName);
            // The opponent name is set by the loader that opened this level, so it tells the two
            // duel levels apart.
            string eventName = PlayerData.OpponentName == "Trainer Carl" ? "Tutorial 1_0 Started" : "Tutorial 1_1 Started";
            Debug.Log("eventName : " + eventName);
            Mixpanel.SendEvent(eventName);
            yield return new WaitForSeconds(10.0f);
            // The bubble appears after 10 s only if the stun power-up is not active then, and it
            // hides 2.5 s later.
            if (!PlayerData.StunPowerUp.isActive)
            {
                if (bubble_0 != null)
                {
                    bubble_0.SetActive(true);
                }
                yield return new WaitForSeconds(2.5f);
                if (bubble_0 != null)
                {
                    bubble_0.SetActive(false);
                }
            }
        }
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (tutorialStage == 0)
        {
            // colliders[1] is only enabled by a finished countdown; both triggers are turned off
            // here, so this branch runs once.
            if (secondStage)
            {
                Dictionary<string, object> properties = new Dictionary<string, object>();
                properties.Add("Time Since Level Start", Time.timeSinceLevelLoad);
                Mixpanel.SendEvent("Tutorial 0 Stage 3", properties);
                sideArrow.SetActive(false);
                colliders[1].enabled = false;
                colliders[0].enabled = false;
                zoomIcon.SetActive(true);
                bigArrow.SetActive(true);
                if (sprAccelerometer != null)
                    sprAccelerometer.SetActive(false);
                crate.SetActive(true);
                crateZone.SetActive(true);
            }
            else
            {
                if (!sentStageOne)
                {
                    sentStageOne = true;
                    Dictionary<string, object> properties = new Dictionary<string, object>();
                    properties.Add("Time Since Level Start", Time.timeSinceLevelLoad);
                    Mixpanel.SendEvent("Tutorial 0 Stage 1", properties);
                }
                arrowUp.SetActive(false);
                tapAndHold.SetActive(false);
                // One countdown runs: another part of the drone entering leaves it be, and one still
                // waiting from before a quick exit is stopped before the new one starts.
                if (!isCounting)
                {
                    if (countDown != null)
                        StopCoroutine(countDown);
                    countDown = StartCoroutine(CountDown());
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (tutorialStage == 0)
        {
            if (!secondStage)
            {
                // Clearing the flag ends the running CountDown when its one-second wait next
                // finishes, and that also puts the X sprite back.
                if (isCounting)
                {
                    isCounting = false;
                }
            }
        }
    }

    IEnumerator CountDown()
    {
        isCounting = true;

        // With 4 digits it shows digits[3] down to digits[0], one second each, then completes on
        // the next pass, so the drone must stay inside for about 4 s.
        int count = digits.Length - 1;
        while (isCounting)
        {
            if (count < 0)
            {
                Dictionary<string, object> properties = new Dictionary<string, object>();
                properties.Add("Time Since Level Start", Time.timeSinceLevelLoad);
                Mixpanel.SendEvent("Tutorial 0 Stage 2", properties);

                // Clearing the flag ends the loop after this pass, and the hidden xSign still gets
                // the X sprite back.
                isCounting = false;
                if (sprAccelerometer != null)
                {
                    sprAccelerometer.SetActive(true);
                }
                playerScript.disableAccelerometer = false;
                sideArrow.SetActive(true);
                batteries.SetActive(true);
                // After the swap, the next trigger entry goes to the second-stage branch of
                // OnTriggerEnter2D.
                colliders[1].enabled = true;
                colliders[0].enabled = false;
                circleLandmark.SetActive(false);
                secondStage = true;
                xSign.gameObject.SetActive(false);
            }
            else
            {
                xSign.sprite = digits[count];
                count--;
                yield return new WaitForSeconds(1.0f);
            }
        }
        xSign.sprite = sprX;
    }
    void Update()
    {
        if (tutorialStage == 0)
        {
            if (secondStage)
            {
                if (hookScript.isCrateHookedUp)
                {
                    // The icon is hidden right after, so the stage 4 event is sent only once.
                    if (zoomIcon.activeSelf)
                    {
                        Dictionary<string, object> properties = new Dictionary<string, object>();
                        properties.Add("Time Since Level Start", Time.timeSinceLevelLoad);
                        Mixpanel.SendEvent("Tutorial 0 Stage 4", properties);
                        zoomIcon.SetActive(false);
                    }
                }
            }
        }
    }

    public void EndOfLevel()
    {
        StartCoroutine(ShowEndScreen());
    }

    IEnumerator ShowEndScreen()
    {
        if (PowerUpsManager.instance != null)
        {
            PowerUpsManager.instance.DeactivateAllMyPowerUps(true);
        }
        // The end screen waits 2.5 s after the level ends, then rolls up the battery and crate
        // counts.
        yield return new WaitForSeconds(2.5f);


        txtBatteries.UpdateNumber(playerScript.sessionPoints, 0.8f, "", "", false);
        txtCrates.UpdateNumber(playerScript.deliveredCrates, 0.3f, "", "", false);
        endScreen.SetActive(true);
        playerScript.attachedRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
        // TutorialState 1 marks the duel levels, which log both drones' deliveries and also freeze
        // the opponent.
        if (PlayerData.TutorialState == 1)
        {
            string eventName = PlayerData.OpponentName == "Trainer Carl" ? "Tutorial 1_0 End" : "Tutorial 1_1 End";
            Dictionary<string, object> dict = new Dictionary<string, object> {
                { "My Delivered boxes", LevelManagerScript.instance.myDrone.deliveredCrates },
                { "Opponent Delivered boxes", LevelManagerScript.instance.opponentDrone.deliveredCrates},
            };
            Mixpanel.SendEvent(eventName, dict);
            LevelManagerScript.instance.opponentDrone.attachedRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
        }
        else
        {
            // On stage 0 the opponent is picked by build index: index 1 gives Trainer Carl at rank
            // 220, and any other gives Trainer Joe at 300.
            bool isCarlTrainer = SceneManager.GetActiveScene().buildIndex == 1;
            PlayerData.OpponentName = isCarlTrainer ? "Trainer Carl" : "Trainer Joe";
            PlayerData.OpponentRank = (uint)(isCarlTrainer ? 220 : 300);
        }
    }

    public void OnNextLevelClicked()
    {
        // State 0 goes to Tutorial_1 and state 1 goes to the menu; other values do nothing.
        if (PlayerData.TutorialState == 0)
        {
            StartCoroutine(LoadNextTutorialLevelOne());
        }
        else if (PlayerData.TutorialState == 1)
        {
            StartCoroutine(LoadNextTutorialLevelTwo());
        }
    }
    IEnumerator LoadNextTutorialLevelOne()
    {
        // One loading screen is chosen by iPadRatio, and a frame passes so it shows before the
        // scene load.
        loadingScreen.SetActive(!PlayerData.iPadRatio);
        loadingScreenIpad.SetActive(PlayerData.iPadRatio);
        yield return new WaitForEndOfFrame();
        PlayerData.InitStaticData();

        PlayerData.MyName = "You";
        // TutorialState 1 sends the next level's end screen and Next button down the duel
        // branches.
        PlayerData.TutorialState = 1;
        PlayerData.SelectedDroneIndex = 0;
        PlayerData.OpponentDroneProfile = DroneData.GetNewDroneProfile(1, 1, 1);
        PlayerData.OpponentName = "Trainer Carl";
        LevelManagerScript.isTutorial = true;
        SceneManager.LoadScene("Tutorial_1");
    }

    IEnumerator LoadNextTutorialLevelTwo()
    {
        loadingScreen.SetActive(!PlayerData.iPadRatio);
        loadingScreenIpad.SetActive(PlayerData.iPadRatio);
        yield return new WaitForEndOfFrame();
        // DestroyImmediate removes the object within this frame, and the static reference is
        // cleared by hand before another frame passes.
        DestroyImmediate(CommunicationScript.instance.gameObject);
        CommunicationScript.instance = null;
        yield return new WaitForEndOfFrame();
        PlayerData.TutorialState = 2;
        // Starting profile for the menu: 1200 points, rank 0, one win, no losses.
        PlayerData.Points = 1200;
        PlayerData.Rank = 0;
        PlayerData.Wins = 1;
        PlayerData.Losses = 0;
        MenuSceneScript.newCoins = true;
        SceneManager.LoadScene("MenuScene");
    }

    public void EnableBubbleOne()
    {
        if (bubble_1 != null)
        {
            Mixpanel.SendEvent("Player Stunned Joe 1st time");
            bubble_1.SetActive(true);
            bubble_1.transform.rotation = Quaternion.identity;
            // After the first stun the sub-stage becomes 1, and the AI may fire rockets 0.6 s
            // later.
            tutorialSubStage = 1;
            StartCoroutine(WaitForCanFireRocket());
        }
    }

    IEnumerator WaitForCanFireRocket()
    {
        // Realtime wait, so a changed timeScale does not stretch the delay.
        yield return new WaitForSecondsRealtime(0.6f);
        AICanFireRocket = true;
    }

    public void EnableBubbleTwo()
    {
        if (bubble_2 != null)
        {
            Mixpanel.SendEvent("Player Stunned Joe 2nd time");
            bubble_2.SetActive(true);
            bubble_2.transform.rotation = Quaternion.identity;
        }
    }

    public void EnableRocketHint()
    {
        if (rocketHint == null)
        {
            return;
        }
        StartCoroutine(ShowRocketHint());
    }

    IEnumerator ShowRocketHint()
    {
        yield return new WaitForSeconds(3.0f);
        // The hint only shows if the rocket power-up is active 3 s after the request; it stays for
        // 3.5 s.
        if (PlayerData.RocketPowerUp.isActive)
        {
            Mixpanel.SendEvent("Show rocket hint Joe");
            rocketHint.SetActive(true);
            yield return new WaitForSeconds(3.5f);
            rocketHint.SetActive(false);
        }
    }

    public void LoadTutorial_2()
    {
        StartCoroutine(LoadNextTutorialLevelWithPowerUps());
    }

    /// <summary>
    /// Same setup as LoadNextTutorialLevelOne, but against Trainer Joe in Tutorial_2; TutorialState
    /// 1 again selects the duel branches.
    /// </summary>
    IEnumerator LoadNextTutorialLevelWithPowerUps()
    {
        loadingScreen.SetActive(!PlayerData.iPadRatio);
        loadingScreenIpad.SetActive(PlayerData.iPadRatio);
        yield return new WaitForEndOfFrame();
        PlayerData.InitStaticData();

        PlayerData.MyName = "You";
        PlayerData.TutorialState = 1;
        PlayerData.SelectedDroneIndex = 0;
        PlayerData.OpponentDroneProfile = DroneData.GetNewDroneProfile(1, 1, 1);
        PlayerData.OpponentName = "Trainer Joe";

        LevelManagerScript.isTutorial = true;
        SceneManager.LoadScene("Tutorial_2");

    }
}
