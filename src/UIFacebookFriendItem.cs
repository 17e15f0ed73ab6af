/*
 * Shows one friend row. Populate copies a FacebookProfileInfo into the labels, then picks the
 * background and battle-button state from whether the entry is the local player and whether they
 * are online, and loads the profile picture. A single runningCoroutine slot holds the picture
 * download, the challenge countdown or the message timer. Populate, OnChallengeClicked and
 * BattleNotHappening each stop whatever is in that slot first. Challenging sends ChallengePlayer
 * and counts down from 11 to 0 on the button and the shared refresh label. The menu then rechecks
 * online status and lowers its raycast blocker.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIFacebookFriendItem : MonoBehaviour
{
    public FacebookProfileInfo fbProfile;
    MenuSceneScript menuScript;

    public Image imgProfile;
    public Text txtPosition, txtRank, txtButton, txtName, txtNickname;

    public Image imgBattleButton;
    public Button btnBattle;
    public GameObject imgStatus;

    public string profilePicLink;

    public Sprite orangeBackground;
    public Sprite blueBackground;
    public Image background;

    Coroutine runningCoroutine;

    void OnEnable()
    {
        // Downloads from whatever link is set at enable time. If the row is already active when
        // Populate calls SetActive(true), this does not run again, so Populate starts the download.
        runningCoroutine = StartCoroutine(DownloadFacebookProfilePicture(profilePicLink));
    }

    void Repopulate()
    {
        if (fbProfile == null)
        {
            Debug.Log("fb == null");
            return;
        }

        Populate(fbProfile, menuScript);
    }



    public void Populate(FacebookProfileInfo profile, MenuSceneScript menuScript)
    {
        ClearRunningCoroutine();

        this.menuScript = menuScript;
        fbProfile = profile;
        profilePicLink = profile.pictureUrl;

        txtPosition.text = profile.position + ".";
        txtRank.text = profile.rank.ToString();
        txtName.text = profile.name;

        txtNickname.text = profile.nickname.Contains("Tier_") ? "Sam" : profile.nickname; //  ? Tier_3/4/5 reserved accounts  


        // The local player's own row has no battle button, a coloured status icon and the blue
        // background.
        if (profile.gameID == PlayerData.ID) // My account!
        {
            btnBattle.gameObject.SetActive(false);
            UI_Helper.RemoveGrayscale(imgStatus);

            background.sprite = blueBackground;
        }
        else
        {
            background.sprite = orangeBackground;
            btnBattle.gameObject.SetActive(true);

            if (profile.isOnline)
            {
                UI_Helper.RemoveGrayscale(imgStatus);
                // Child 0 of the status image is shown only for online friends.
                imgStatus.transform.GetChild(0).gameObject.SetActive(true);
                btnBattle.interactable = true;
                imgBattleButton.color = PlayerData.GameGreenColor;
                txtButton.color = PlayerData.GameOrangeColor;
                txtButton.text = TranslationsManager.Translate("key_battle");
            }
            else
            {
                DisableBattleButton(TranslationsManager.Translate("key_offline"));
                UI_Helper.MakeGrayScale(imgStatus);
                imgStatus.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        // If a parent is inactive, neither path downloads now; OnEnable starts the download once
        // the hierarchy becomes active.
        if (gameObject.activeInHierarchy)
            runningCoroutine = StartCoroutine(DownloadFacebookProfilePicture(profilePicLink));
        gameObject.SetActive(true);

    }


    IEnumerator DownloadFacebookProfilePicture(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        // On a null texture, the response text and error are logged and the current sprite is
        // kept.
        if (www.texture != null)
            imgProfile.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        else
            Debug.Log(string.Format("FB returned - text {0} error {1}", www.text, www.error));
        www.Dispose();
    }


    public void OnChallengeClicked()
    {
        ClearRunningCoroutine();

        // playerName has the form "MyName (FacebookName)", built from the local game name and the
        // local Facebook profile name.
        CommunicationScript.instance.SendMessage(NetworkCommand.ChallengePlayer, new ChallengeInfo()
        {
            playerId = fbProfile.gameID,
            playerName = string.Format("{0} ({1})", PlayerData.MyName, FacebookManager.myFacebookProfile.name)
        });

        // Because 574 stopped the slot, a picture still downloading is abandoned here and
        // imgProfile keeps its current sprite.
        runningCoroutine = StartCoroutine(ChallengeCountdown());

        menuScript.DisableBattleButtonsAllFriends(fbProfile.gameID);
        // These stay set until ChallengeCountdown ends. BattleNotHappening stops the countdown and
        // lowers the blocker itself.
        menuScript.isWaitingChallengeResponse = true;
        menuScript.blockRaycastGroup.SetActive(true);
    }



    IEnumerator ChallengeCountdown()
    {
        // The loop runs for 11 down to 0 inclusive: twelve one-second waits, about 12 s in total.
        int seconds = 11;

        btnBattle.interactable = false;

        menuScript.SwitchFriendsRefreshIcon(false);

        while (seconds >= 0)
        {
            txtButton.text = string.Format("{0} {1}", TranslationsManager.Translate("key_challenge_response"), seconds);

            menuScript.txtFriendsAutoRefresh.text = string.Format("{0} {1}",
              TranslationsManager.Translate("key_auto_refresh"), seconds);

            yield return new WaitForSeconds(1);
            seconds--;
        }

        menuScript.CheckFacebookFriendsOnlineStatus();

        menuScript.isWaitingChallengeResponse = false;
        menuScript.blockRaycastGroup.SetActive(false);
    }





    public void BattleNotHappening(string message)
    {
        ClearRunningCoroutine();

        runningCoroutine = StartCoroutine(ShowMessageAndRepopulate(message));

        menuScript.blockRaycastGroup.SetActive(false);
    }







    /// <summary>
    /// Counts 3 to 0 (four one-second steps) on the shared auto-refresh label only; the button
    /// keeps the message, and nothing here re-enables it.
    /// </summary>
    IEnumerator ShowMessageAndRepopulate(string message)
    {
        int seconds = 3;

        btnBattle.interactable = false;
        imgBattleButton.color = Color.gray;
        txtButton.text = message;

        menuScript.SwitchFriendsRefreshIcon(false);

        while (seconds >= 0)
        {
            menuScript.txtFriendsAutoRefresh.text = string.Format("{0} {1}",
              TranslationsManager.Translate("key_auto_refresh"), seconds);

            yield return new WaitForSeconds(1);
            seconds--;
        }

        menuScript.CheckFacebookFriendsOnlineStatus();
    }


    /// <summary>
    /// Stops whichever coroutine was started last; the field itself is not reset.
    /// </summary>
    public void ClearRunningCoroutine()
    {
        if (runningCoroutine != null)
            StopCoroutine(runningCoroutine);
    }


    /// <summary>
    /// Sets the text to white because online rows use orange button text.
    /// </summary>
    public void DisableBattleButton(string battleButtonMessage)
    {
        UI_Helper.MakeGrayScale(imgStatus);
        btnBattle.interactable = false;
        imgBattleButton.color = Color.gray;
        txtButton.text = battleButtonMessage;
        txtButton.color = Color.white;
    }




    public void OnPlayerClicked()
    {
        menuScript.profileWindow.ShowProfile(fbProfile.nickname, fbProfile.isOnline);
    }


}
