#region

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
///     The Player HUD script is used to control the player's HUD.
/// </summary>
public class PlayerHUDScript : MonoBehaviour {
    #region Public members

    /// <summary>
    ///     The player's control script
    /// </summary>
    public ControlScript controlScript;

    /// <summary>
    ///     The end game HUD
    /// </summary>
    public GameObject endGameHUD;

    /// <summary>
    ///     Parent of all elements in singleplayer end game screen.
    /// </summary>
    public GameObject endGameParentOne;

    /// <summary>
    ///     The active power up hud
    /// </summary>
    public RectTransform inGameHUDParent;

    /// <summary>
    ///     The text player name end game
    /// </summary>
    public Text txtEndGameName;

    /// <summary>
    ///     The deaths icon end game game object.
    /// </summary>
    public GameObject endGameDeathsIcon;

    /// <summary>
    ///     The text deaths end game
    /// </summary>
    public Text txtEndGameDeaths;

    /// <summary>
    ///     The rolling number of deaths end game
    /// </summary>
    public RollingNumberEffect rlnEndGameDeaths;

    /// <summary>
    ///     The crates icon end game game object.
    /// </summary>
    public GameObject endGameCratesIcon;

    /// <summary>
    ///     The text crates delivered end game
    /// </summary>
    public Text txtEndGameDeliveredCrates;

    /// <summary>
    ///     The rolling number of crates delivered end game
    /// </summary>
    public RollingNumberEffect rlnEndGameDeliveredCrates;

    /// <summary>
    ///     The rank icon end game game object.
    /// </summary>
    public GameObject endGameRankIcon;

    /// <summary>
    ///     The text rank earned end game
    /// </summary>
    public RollingNumberEffect rlnEndGameGainedRank;

    /// <summary>
    ///     The text winner reward end game
    /// </summary>
    public RollingNumberEffect rlnWinnerRewardAmount;

    /// <summary>
    ///     The image of crates next to winner reward
    /// </summary>
    public Image imgWinnerCrates;

    /// <summary>
    ///     Menu button per end game
    /// </summary>
    public GameObject menuButton;

    /// <summary>
    ///     A value indicating whether the in game HUD is moving
    /// </summary>
    private bool areHudIconsMoving;

    /// <summary>
    ///     The reference HUD icon dampening speed
    /// </summary>
    private float refHUDIconDampSpeed;

    /// <summary>
    ///     The position towards where the HUD should move
    /// </summary>
    private float hudParentDampTarget;

    /// <summary>
    ///     The skip button per end game
    /// </summary>
    public GameObject skipButton;

    #endregion
    #region Private members

    /// <summary>
    ///     The move out delay
    /// </summary>
    private float gameOverMenuSequenceTime = 0.7f;

    /// <summary>
    ///     The time to damp the power up hud icon movement
    /// </summary>
    private float hudIconDampTime = 0.3f;

    #endregion
    #region Public methods

    /// <summary>
    ///     Update method of the player HUD script.
    /// </summary>
    private void Update() {
        UpdatePowerUpsIconMovement();
    }

    /// <summary>
    ///     Method which is called when skip button is clicked.
    /// </summary>
    public void OnSkipClicked() {
        // Zeroing the step time makes every later wait and rolling number in the end game sequence
        // finish at once; it stays zero for the rest of this object's life.
        skipButton.SetActive(false);
        gameOverMenuSequenceTime = 0f;
    }

    /// <summary>
    ///     Populates the end game HUD.
    /// </summary>
    /// <param name="cratesDelivered">
    ///     The crates delivered the match.
    /// </param>
    /// <param name="deathsCount">
    ///     The player's deaths.
    /// </param>
    /// <returns></returns>
    public IEnumerator PopulateEndGameHUDMultiplayer(byte cratesDelivered, int deathsCount) {
        // hide the rewards until they are shown
        rlnWinnerRewardAmount.transform.parent.gameObject.SetActive(false);

        // The rank text is cleared up front so the previous value does not show before the rank
        // step rolls it in.
        rlnEndGameGainedRank.GetComponent<Text>().text = string.Empty;

        // The resolution label is scaled to zero here and only brought back by the pulse in the
        // multiplayer branch, so for other player types it stays hidden.
        LevelManagerScript.instance.txtResolution.transform.parent.localScale = Vector3.zero;
        txtEndGameName.gameObject.SetActive(true);
        // Names containing "Tier_" are shown as "Sam" instead of the raw name.
        txtEndGameName.text = controlScript.playerName.Contains("Tier_") ? "Sam" : controlScript.playerName;

        if (controlScript.playerType == PlayerType.Multiplayer ||
            controlScript.playerType == PlayerType.SinglePlayer) {
            // Display the player name
            if (txtEndGameName != null) {
                txtEndGameName.color = Color.green;
                LevelManagerScript.instance.StartCoroutine(
                    controlScript.StartSinglePulse(txtEndGameName.transform, 0.1f, 2f, false));
            }
        }

        endGameDeathsIcon.SetActive(true);
        txtEndGameDeaths.gameObject.SetActive(true);
        // The deaths count rolls over the same time as the wait that follows, so it settles just
        // as the next step appears.
        rlnEndGameDeaths.UpdateNumber(deathsCount, gameOverMenuSequenceTime, string.Empty, string.Empty);

        yield return new WaitForSeconds(gameOverMenuSequenceTime);

        // show crates delivered
        txtEndGameDeliveredCrates.gameObject.SetActive(true);
        endGameCratesIcon.gameObject.SetActive(true);
        rlnEndGameDeliveredCrates.UpdateNumber(cratesDelivered, gameOverMenuSequenceTime, string.Empty);
        imgWinnerCrates.gameObject.SetActive(true);

        // make the crate orange for winner
        if ((controlScript.playerType == PlayerType.Multiplayer &&
             LevelManagerScript.instance.hadWin) ||
            ((controlScript.playerType == PlayerType.SinglePlayer ||
              controlScript.playerType == PlayerType.AI) && LevelManagerScript.instance.hadLost)) {
            // The winner tint is applied on a multiplayer win, or for single player and AI on
            // hadLost, so the meaning of the flags differs by player type.
            imgWinnerCrates.color = PlayerData.GameOrangeColor;
            // A new GlowingImage is added on every call, so repeated calls on the same object
            // stack components.
            imgWinnerCrates.gameObject.AddComponent<GlowingImage>().TimeToFade = 0.8f;
        }

        yield return new WaitForSeconds(gameOverMenuSequenceTime);

        if (controlScript.playerType == PlayerType.Multiplayer) {
            if (LevelManagerScript.instance.hadWin) {
                AudioManager.PlaySound(Sounds.Win);
                if (LevelManagerScript.instance.confetti) {
                    LevelManagerScript.instance.confetti.SetActive(true);
                }
            } else if (LevelManagerScript.instance.hadLost) {
                // hide rewards label on loss
                rlnWinnerRewardAmount.transform.parent.gameObject.SetActive(false);
                AudioManager.PlaySound(Sounds.Lose);
            }

            // This pulse is what makes the resolution label visible again after it was scaled to
            // zero above.
            LevelManagerScript.instance.StartCoroutine(controlScript.StartSinglePulse(
                LevelManagerScript.instance.txtResolution.transform.parent, 0.2f, 1.5f, true));
        }

        yield return new WaitForSeconds(gameOverMenuSequenceTime);

        // show rank earned
        rlnEndGameGainedRank.gameObject.SetActive(true);
        endGameRankIcon.gameObject.SetActive(true);
        rlnEndGameGainedRank.UpdateNumber(controlScript.gainedRank, 0.7f,
            controlScript.gainedRank > 0f ? "+" : string.Empty, string.Empty);
        menuButton.SetActive(true);
        // Called here so the skip button hides once all steps are shown; it also zeroes the step
        // time, which is harmless this late.
        OnSkipClicked();

        if (LevelManagerScript.instance.winnerReward > 0) {
            // show rewards for winner
            // don't show it for friendly battles
            if (PlayerData.TutorialState < 4 || !CommunicationScript.instance.isFriendlyBattle) {
                rlnWinnerRewardAmount.transform.parent.gameObject.SetActive(true);
                // Scaled to zero so the label starts invisible; on the player's own panel a pulse
                // then scales it up, as it does the resolution label.
                rlnWinnerRewardAmount.transform.parent.localScale = Vector3.zero;

                yield return new WaitForSeconds(0.2f);

                if (controlScript.playerType == PlayerType.Multiplayer)
                    LevelManagerScript.instance.StartCoroutine(controlScript.StartSinglePulse(
                        rlnWinnerRewardAmount.transform.parent, 0.2f, 1.5f, true));

                // Resetting to zero makes the reward count up from nothing rather than from the
                // last shown value.
                rlnWinnerRewardAmount.currentNumber = 0;
                rlnWinnerRewardAmount.UpdateNumber(LevelManagerScript.instance.winnerReward, 1.5f);
            }
        }

        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    ///     Populates the end game HUD.
    /// </summary>
    /// <returns></returns>
    public IEnumerator PopulateEndGameHUDSinglePlayer(byte cratesDelivered, byte playerHealth, int sessionPoints) {
        // Show the player names
        if (txtEndGameName != null) {
            txtEndGameName.text = controlScript.playerName;
        }

        // score session
        txtEndGameDeaths.text = string.Empty;

        yield return new WaitForSeconds(0.5f);

        txtEndGameDeaths.GetComponent<RollingNumberEffect>().UpdateNumber(sessionPoints, 0.5f);

        // delivered crates
        txtEndGameDeliveredCrates.GetComponent<RollingNumberEffect>().UpdateNumber(cratesDelivered, 0.5f);
    }

    /// <summary>
    ///     Hides the HUD.
    /// </summary>
    public void HideHUD() {
        // The HUD slides out toward the side of the screen it already sits on: 1 when right of the
        // camera, -1 when left.
        int side = inGameHUDParent.transform.position.x > Camera.main.transform.position.x ? 1 : -1;
        float width = inGameHUDParent.rect.width;

        // The damp velocity is reset so a slide that is still in motion does not carry its speed
        // into the new direction.
        refHUDIconDampSpeed = 0f;
        // One and a half widths clears the screen edge; for a width of 200 the target is 300 or
        // -300.
        hudParentDampTarget = width * 1.5f * side;
        areHudIconsMoving = true;
    }

    /// <summary>
    ///     Shows the HUD.
    /// </summary>
    public void ShowHUD() {
        hudParentDampTarget = 0f;
        areHudIconsMoving = true;
    }

    /// <summary>
    ///     Updates the power ups icon movement.
    /// </summary>
    private void UpdatePowerUpsIconMovement() {
        if (!areHudIconsMoving || inGameHUDParent == null) {
            return;
        }

        // SmoothDamp only nears the target, so within half a unit the position snaps to it and
        // movement stops; the y position is always forced to 0.
        if (Mathf.Abs(inGameHUDParent.anchoredPosition.x - hudParentDampTarget) > 0.5f) {
            inGameHUDParent.anchoredPosition = new Vector2(
                Mathf.SmoothDamp(inGameHUDParent.anchoredPosition.x, hudParentDampTarget, ref refHUDIconDampSpeed,
                    hudIconDampTime), 0f);
        } else {
            areHudIconsMoving = false;
            inGameHUDParent.anchoredPosition = new Vector2(hudParentDampTarget, 0f);
        }
    }

    #endregion
}
