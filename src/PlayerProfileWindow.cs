/*
 * Fills a player profile window with another player's or the local player's rank, fight stats,
 * map, drone and power-up slots, and runs the friendly-battle button. ShowProfile opens the window
 * and picks the data source: the local PlayerData for the player's own name, otherwise a web
 * request whose underscore-separated reply ProfileReceived parses. Both paths end in
 * PopulateWindow. The battle button's look and label come from SetPlayerState and
 * SetBattleButtonState. A click starts one countdown coroutine, tracked in runningCoroutine so
 * BattleNotHappening can replace it with a message countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileWindow : MonoBehaviour
{
    public GameObject loadingText;
    public GameObject windowSubParent;

    public Transform imgStatus;

    public Text txtPlayerName;
    public Text txtRank;
    public Text txtBattleButton;
    public Button btnBattle;

    public Image imgMap;
    public Text txtMapName;

    public Text txtWins;
    public Text txtLosses;
    public Text txtSuddenWins;
    public Text txtSuddenLosses;
    public Text txtWinLooseRatio;
    public Text txtOverallFights;
    public Text txtHighestRank;

    public Text txtDroneName;
    public Transform droneParent;
    public Image imgHealthBar;
    public Image imgPowerBar;
    public Image imgSpeedBar;
    public Image imgMassBar;
    public Image[] imgSupportedPowerUps;

    public ScrollRect scrollView;

    public MenuSceneScript menuScript;

    /// <summary>
    /// Holds the one countdown coroutine in use, either ChallengeCountdown or
    /// ShowMessageAndRepopulate, so a new one can stop the old one first.
    /// </summary>
    Coroutine runningCoroutine;

    public BetweenScale betScale;

    /// <summary>
    /// Kept from ShowProfile because the web reply does not carry the name; ProfileReceived and the
    /// AI duel data both read it from here.
    /// </summary>
    string playerName;
    /// <summary>
    /// The online flag given to ShowProfile. SetPlayerState ORs it into the status icon, and
    /// OnBattleClicked ignores clicks while it is false.
    /// </summary>
    bool onlineState;

    uint playerId;
    bool isPlayerAI;

    /// <summary>
    /// Resets the scroll to the top and replays the scale-in tween from 0. It hides the battle
    /// button and shows the loading text until PopulateWindow swaps in the content.
    /// </summary>
    public void ShowProfile(string name, bool online)
    {
        scrollView.verticalNormalizedPosition = 1;
        playerName = name;
        onlineState = online;

        betScale.Factor = 0;
        betScale.PlayForward();

        btnBattle.gameObject.SetActive(false);

        gameObject.SetActive(true);
        windowSubParent.SetActive(false);
        loadingText.SetActive(true);

        // The player's own profile is filled at once from PlayerData, with isAI false, so no
        // request is made.
        if (name.Equals(PlayerData.MyName))
        {
            PopulateWindow((int)PlayerData.ID, PlayerData.MyName, (int)PlayerData.Rank, (int)PlayerData.Wins, (int)PlayerData.SuddenWins, (int)PlayerData.Losses,
                           (int)PlayerData.SuddenLosses, (int)PlayerData.HighestRank, PlayerData.UnlockedMapId, PlayerData.SelectedDroneIndex,
                           PlayerData.SelectedDrone.currentBodyIndex, PlayerData.SelectedDrone.currentBaseIndex, false);
        }
        else
            WebCommunication.instance.Call(WebCommunication.instance.getPlayerProfile, new Dictionary<string, string>()
            {
                {"name",PlayerData.MyName },
                {"player_name",name }
            }, ProfileReceived, true);
    }

    /// <summary>
    /// Writes every section of the window from the given values. The AI flag changes three things:
    /// the status icon uses the stored onlineState, the map comes from the rank, and the drone
    /// comes from a per-name cache.
    /// </summary>
    void PopulateWindow(int id, string playerName, int rank, int wins, int suddenWins, int losses, int suddenLosses, int highestRank, int mapID,
                        int selectedDroneIndex, int droneBodyIndex, int droneBaseIndex, bool isAI)
    {
        #region CommonInfo
        windowSubParent.SetActive(true);
        loadingText.SetActive(false);

        // Raises highestRank to the current rank, so the highest rank shown is never below it.
        if (highestRank < rank)
            highestRank = rank;

        txtPlayerName.text = playerName;
        txtRank.text = rank.ToString();
        this.playerId = (uint)id;

        isPlayerAI = isAI;
        if (PlayerData.ID == id)
        {
            //it's the same player, always draw online
            UI_Helper.RemoveGrayscale(imgStatus.gameObject, true);
            imgStatus.GetChild(0).gameObject.SetActive(true);
            btnBattle.gameObject.SetActive(false);
        }
        else if (!isPlayerAI)
        {
            // Draws the player offline and then asks over the network whether that id is online;
            // the icon stays grey until SetPlayerState is called again.
            SetPlayerState(false);
            CommunicationScript.instance.SendMessage(NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo()
            {
                gameIds = new uint[] { (uint)id }
            });
        }
        else
        {
            SetPlayerState(onlineState);
        }

        #endregion

        #region Map
        if (isAI)
            mapID = PlayerData.CalculateUnlockedMapId((uint)rank);

        imgMap.sprite = Resources.Load<Sprite>(string.Format("Maps/MapIcon_{0}", mapID));
        txtMapName.text = PlayerData.MapIdToName(mapID);
        #endregion

        #region Combat Stats
        txtWins.text = wins.ToString();
        txtLosses.text = losses.ToString();
        txtSuddenWins.text = suddenWins.ToString();
        txtSuddenLosses.text = suddenLosses.ToString();
        // The ratio is wins divided by losses to two decimals. For example, 7 wins and 2 losses
        // give "3.50". Zero losses shows a translated text instead of dividing by zero.
        txtWinLooseRatio.text = losses == 0 ? TranslationsManager.Translate("key_no_losses") : string.Format("{0:0.00}", (float)wins / (float)losses);
        // The total counts normal wins and losses only; sudden wins and losses are not added.
        txtOverallFights.text = (wins + losses).ToString();
        txtHighestRank.text = highestRank.ToString();
        #endregion

        #region Drone
        if (isAI)
        {
            // The first time an AI name is shown, a drone profile is picked and stored as three
            // bytes (drone, body, base). Later views of that name show the same drone.
            if (!PlayerData.cachedAIs.ContainsKey(playerName))
            {
                Drone d = DroneData.GetAIDroneProfile();
                PlayerData.cachedAIs.Add(playerName, new byte[] { (byte)d.droneIndex, (byte)d.currentBodyIndex, (byte)d.currentBaseIndex });
            }

            selectedDroneIndex = PlayerData.cachedAIs[playerName][0];
            droneBodyIndex = PlayerData.cachedAIs[playerName][1];
            droneBaseIndex = PlayerData.cachedAIs[playerName][2];
        }

        // selectedDroneIndex must be a valid index into DroneData.allDrones. Name, stat bars,
        // power-up slots and the picture all come from this drone (an AI's cached one).
        Drone drone = DroneData.allDrones[selectedDroneIndex];

        txtDroneName.text = drone.name;

        imgHealthBar.fillAmount = drone.healthBarValue;
        imgPowerBar.fillAmount = drone.PowerBarValue;
        imgSpeedBar.fillAmount = drone.SpeedBarValue;
        imgMassBar.fillAmount = drone.massBarValue;

        menuScript.PopulateSingleDroneImages(selectedDroneIndex, droneBodyIndex, droneBaseIndex, droneParent);
        #endregion

        #region PowerUps
        int powerUpSlots = imgSupportedPowerUps.Length;
        int count = drone.supportedSkills.Length;

        // Slots past the drone's skill count are hidden. A skill of 255, or a slot listed in
        // customPowerUpSlotIds, is drawn as an empty orange selector. Any other skill indexes
        // allPowerUpsSprites.
        for (int i = 0; i < powerUpSlots; i++)
        {
            //set the power up only if the drone can suport it
            if (i < count)
            {
                byte powerUpType = drone.supportedSkills[i];
                //if the powerup is unlocked and is present inside the available power up sprites
                if (drone.supportedSkills[i] < 0 || (powerUpType != 255 && powerUpType >= menuScript.allPowerUpsSprites.Length))
                {
                    Debug.LogFormat("Current supported skill {0} is not found in all images.Drone index {1}", drone.supportedSkills[i], drone.droneIndex);
                    continue;
                }
                Image powerUpImage = imgSupportedPowerUps[i];
                powerUpImage.gameObject.SetActive(true);

                //empty case
                if (powerUpType == 255 || (drone.customPowerUpSlotIds != null && drone.customPowerUpSlotIds.Contains((byte)i)))
                {
                    powerUpImage.sprite = menuScript.imgPowerUpSelector.sprite;
                    powerUpImage.color = PlayerData.GameOrangeColor;
                    powerUpImage.transform.GetChild(0).gameObject.SetActive(true);
                    powerUpType = 255;
                }
                else
                {
                    powerUpImage.sprite = menuScript.allPowerUpsSprites[powerUpType];
                    powerUpImage.transform.GetChild(0).gameObject.SetActive(false);
                    powerUpImage.color = Color.white;

                }

                ButtonStateManager buttonState = powerUpImage.GetComponent<ButtonStateManager>();
                // Clicking a slot calls the popup with the slot index i, boxed, not with the
                // power-up type.
                buttonState.onClickUp = menuScript.powerUpPopupScript.ShowPowerUp;
                buttonState.upActionParameter = i;
            }
            else
                imgSupportedPowerUps[i].gameObject.SetActive(false);
        }
        #endregion
    }

    /// <summary>
    /// The icon and label use online OR the stored onlineState, but the button's interactable state
    /// follows only the online argument. The button is hidden and then made active again by
    /// SetBattleButtonState.
    /// </summary>
    public void SetPlayerState(bool online)
    {
        bool shouldBeOnline = online || onlineState;

        btnBattle.gameObject.SetActive(false);

        SetBattleButtonState(online);

        if (shouldBeOnline)
        {
            UI_Helper.RemoveGrayscale(imgStatus.gameObject, true);
            imgStatus.GetChild(0).gameObject.SetActive(true);
            txtBattleButton.text = TranslationsManager.Translate("key_freindly_battle");
        }
        else
        {
            UI_Helper.MakeGrayScale(imgStatus.gameObject, true);
            imgStatus.GetChild(0).gameObject.SetActive(false);
            txtBattleButton.text = TranslationsManager.Translate("key_offline");
        }
    }

    void ProfileReceived(string data)
    {
        // Expects exactly 11 fields; any other count is logged and the window stays on its loading
        // text. The 11th field is split on '-', and parts 1 and 2 give the body and base indices.
        // For example, "0-2-4" gives body 2 and base 4.
        string[] profile = data.Split(new char[] { '_' }); // id_rank_highestRank_wins_losses_suddenWins_suddenLosses_isAI_mapID_droneIndex
        if (profile.Length != 11)
        {
            Debug.Log("Data lenght wrong : " + profile.Length);
            return;
        }

        int droneSelectedIndex = int.Parse(profile[9]);

        int droneBodyIndex = int.Parse(profile[10].Split(new char[] { '-' })[1]);
        int droneBaseIndex = int.Parse(profile[10].Split(new char[] { '-' })[2]);

        // PopulateWindow takes wins, suddenWins, losses, which is why fields 3, 5 and 4 are passed
        // in that order. Field 7 equal to 1 marks an AI.
        PopulateWindow(int.Parse(profile[0]), playerName, int.Parse(profile[1]), int.Parse(profile[3]), int.Parse(profile[5]), int.Parse(profile[4]),
                       int.Parse(profile[6]), int.Parse(profile[2]), int.Parse(profile[8]), droneSelectedIndex, droneBodyIndex, droneBaseIndex, int.Parse(profile[7]) == 1);

    }

    /// <summary>
    /// Ignores clicks while onlineState is false. A human opponent gets a challenge message; an AI
    /// gets none, because ChallengeCountdown starts the duel itself.
    /// </summary>
    public void OnBattleClicked()
    {
        if (!onlineState)
            return;

        ClearRunningCoroutine();

        //challenge the player and start waiting for the response
        if (!isPlayerAI)
            CommunicationScript.instance.SendMessage(NetworkCommand.ChallengePlayer, new ChallengeInfo()
            {
                playerId = playerId,
                playerName = PlayerData.MyName
            });

        runningCoroutine = StartCoroutine(ChallengeCountdown());
        // Flags the menu as waiting and blocks raycasts until the countdown ends or
        // BattleNotHappening runs.
        menuScript.isWaitingChallengeResponse = true;
        menuScript.blockRaycastGroup.SetActive(true);
    }

    public void ClearRunningCoroutine()
    {
        if (runningCoroutine != null)
            StopCoroutine(runningCoroutine);
    }

    /// <summary>
    /// Replaces the challenge countdown with a message countdown and unblocks raycasts at once.
    /// </summary>
    public void BattleNotHappening(string message)
    {
        ClearRunningCoroutine();
        runningCoroutine = StartCoroutine(ShowMessageAndRepopulate(message));
        menuScript.blockRaycastGroup.SetActive(false);
    }

    IEnumerator ShowMessageAndRepopulate(string message)
    {
        // Counts 4 down to 0, so the message shows for about five one-second steps before the
        // button is restored.
        int seconds = 4;
        SetBattleButtonState(false);

        txtBattleButton.text = message;
        while (seconds >= 0)
        {
            txtBattleButton.text = string.Format("{0}...{1}", message, seconds);
            yield return new WaitForSeconds(1f);
            seconds--;
        }

        txtBattleButton.text = TranslationsManager.Translate("key_freindly_battle");
        SetBattleButtonState(true);
    }

    IEnumerator ChallengeCountdown()
    {
        // Counts 11 down to 0, about twelve seconds, with the button disabled. For an AI,
        // Random.Range(5, 9) picks 5 to 8, so the duel starts when the counter reaches that value,
        // roughly 3 to 6 seconds in.
        int seconds = 11;
        SetBattleButtonState(false);

        int AIConfirmTime = Random.Range(5, 9);

        while (seconds >= 0)
        {
            if (isPlayerAI && seconds <= AIConfirmTime)//counter for when AI is challenged
            {
                // The AI's stats are parsed back from the texts PopulateWindow wrote, so those
                // labels must still hold plain numbers.
                DuelData duelData = new DuelData()
                {
                    isAI = true,
                    isChallenge = true,
                    mapID = PlayerData.UnlockedMapId,
                    opponentId = this.playerId,
                    opponentWins = uint.Parse(txtWins.text),
                    opponentLosses = uint.Parse(txtLosses.text),
                    opponentName = playerName,
                    opponentRank = uint.Parse(txtRank.text)
                };

                CommunicationScript.instance.StartCoroutine(CommunicationScript.instance.StartDuel(duelData, true));
                yield return new WaitForEndOfFrame();
                ClearRunningCoroutine();

            }

            else
            {
                txtBattleButton.text = string.Format("{0} {1}", TranslationsManager.Translate("key_challenge_send"), seconds);
                yield return new WaitForSeconds(1f);
                seconds--;
            }
        }

        // Reached when the countdown runs out with no answer: the button label and menu flags go
        // back to normal.
        txtBattleButton.text = TranslationsManager.Translate("key_freindly_battle");
        SetBattleButtonState(true);
        menuScript.isWaitingChallengeResponse = false;
        menuScript.blockRaycastGroup.SetActive(false);
    }

    /// <summary>
    /// Always activates the button; disabled means not interactable and drawn in grayscale.
    /// </summary>
    void SetBattleButtonState(bool state)
    {
        btnBattle.gameObject.SetActive(true);
        if (state)
        {
            btnBattle.interactable = true;
            UI_Helper.RemoveGrayscale(btnBattle.gameObject, false);
        }
        else
        {
            btnBattle.interactable = false;
            UI_Helper.MakeGrayScale(btnBattle.gameObject, false);
        }
    }
}
