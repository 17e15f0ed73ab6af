/*
 * Fills one achievement row from an Achievement: which stars are lit, the progress bar and text,
 * both rewards and the state of the claim button. A Progress of -2 counts as fully done. If such
 * an achievement cannot be claimed, the row shows a claimed look. ClaimAchievement marks the
 * achievement claimed and redraws the row through Populate. It then credits both rewards,
 * refreshes the menu header and drone shop, and sends stats.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementUIItem : MonoBehaviour {

	public Achievement achievement;
	public GameObject oneStar;
	public GameObject twoStars;
	public GameObject threeStars;
	public Text txtName;
	public Text txtDescription;
	public Text txtRankReward;
	public Text txtBatteryReward;
	public Text txtProgress;
	public Image imgProgress;
	public GameObject goCompleted;
	public Button btnClaim;

	public void Populate(Achievement achievement) {
		this.achievement = achievement;
		// -2 is drawn as the three-star value, so every star lights and the bar is full. With
		// thresholds 5/10/20 and progress 12, stars one and two light, the fill is 0.6 and the
		// text reads "12/20".
		float progress = achievement.Progress == -2 ? (float)achievement.threeStars : (float)achievement.Progress;
		oneStar.SetActive (progress >= achievement.oneStar);
		twoStars.SetActive (progress >= achievement.twoStars);
		threeStars.SetActive (progress >= achievement.threeStars);

		float fillValueProgress = progress / achievement.threeStars;
		imgProgress.fillAmount = fillValueProgress;
		txtProgress.text = string.Format ("{0}/{1}", (int)progress, achievement.threeStars);
		txtName.text = achievement.name;
		txtDescription.text = achievement.description;
		txtRankReward.text = achievement.rewardDiamonds.ToString();
		txtBatteryReward.text = achievement.rewardCoins.ToString ();

		// ClaimAchievement calls Populate again on the same row, so the completed marker and
		// description are reset before the new state is applied.
		goCompleted.SetActive (false);
		txtDescription.gameObject.SetActive (true);

		if (achievement.CanBeClaimed) {
			btnClaim.interactable = true;
			UI_Helper.RemoveGrayscale (btnClaim.gameObject);
		} else {
			btnClaim.interactable = false;
			UI_Helper.MakeGrayScale (btnClaim.gameObject);
			// Without a claim, only a Progress of -2 shows the claimed label and marker, hides the
			// description and sets the parent layout's bottom padding to 30.
			if (achievement.Progress == -2) {
				btnClaim.GetComponentInChildren<Text> ().text = TranslationsManager.Translate ("key_claimed");
				goCompleted.SetActive (true);
				txtDescription.gameObject.SetActive (false);
				txtDescription.transform.parent.GetComponent<VerticalLayoutGroup> ().padding.bottom = 30;
			} else {
				btnClaim.GetComponentInChildren<Text> ().text = TranslationsManager.Translate ("key_claim");
			}
		}
	}

	public void  ClaimAchievement()
	{
		// IsClaimed is set before Populate, so the redraw already sees the new state.
		achievement.IsClaimed = true;
		Populate (achievement);
		PlayerData.IncrementDiamonds (achievement.rewardDiamonds);
		PlayerData.IncrementPoints (achievement.rewardCoins);
		MenuSceneScript.newCoins = true;
		MenuSceneScript.newDiamonds = true;
		MenuSceneScript menuScript = FindObjectOfType<MenuSceneScript> ();
		menuScript.PopulateHeader ();
		menuScript.RePopulateAllDronesShopScroller ();
		WebCommunication.instance.SendStats ();
		CommunicationScript.UpdatePlayerStats ();
	}
}
