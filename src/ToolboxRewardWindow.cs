/*
 * Runs a toolbox reward popup. On enable, it shows the two reward numbers and resets the image.
 * One frame later, it enables the animator, plays the intro state chosen by toolboxType, and shows
 * the tutorial hand after 0.8 s. Each click plays the state named prefix plus a click counter, so
 * successive clicks step through _0, _1 and onward; the counter returns to 0 on every enable.
 * Disabling restores the default sprite and hides every child under the reward numbers' parent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ToolboxRewardWindow : MonoBehaviour {

	/// <summary>
	/// Read by EnableWindow, so these values must be set before the window is activated.
	/// </summary>
	[System.NonSerialized]
	public int rewardItemOne = 0;
	[System.NonSerialized]
	public int rewardItemTwo = 0;
	[System.NonSerialized]
	public int rewardItemThree = 0;
	[System.NonSerialized]
	public int rewardItemFour = 0;

	public RollingNumberEffect rlnItemOne, rlnItemTwo;

	public GameObject tutorialHand;

	public Sprite defaultSprite;
	public Image imgDefault;

	/// <summary>
	/// 0: paid
	/// 1: free
	/// 2: double
	/// </summary>
	public int toolboxType;
	private int toolboxClickCounter;

	public Animator animator;

	public void OnToolboxClicked(){

		if (tutorialHand != null)
			tutorialHand.SetActive (false);

		string prefix = string.Empty;

		if (toolboxType == 0)
			prefix = "ItemPopup_"; // red toolbox
		else if (toolboxType == 1)
			prefix = "FreeItemPopup_"; // yellow toolbox
		else if (toolboxType == 2)
			prefix = "DoubleItem_"; // purple toolbox
		else if (toolboxType == 3)
			prefix = "GreenItem_";

		// For a toolboxType outside 0–3 the prefix stays empty, and the state name is just the
		// counter.
		animator.Play (prefix + toolboxClickCounter);
		AudioManager.PlaySound (Sounds.Button, 1f);
		toolboxClickCounter++;

	}
		
	void OnEnable(){
		StartCoroutine (EnableWindow ());
	}

	public void AssignSprite(){
		imgDefault.sprite = defaultSprite;
	}
	
	IEnumerator EnableWindow(){

		toolboxClickCounter = 0;

		rlnItemOne.UpdateNumber (rewardItemOne, 0.3f, string.Empty, string.Empty, false);
		rlnItemTwo.UpdateNumber (rewardItemTwo, 0.3f, string.Empty, string.Empty, false);

		imgDefault.sprite = defaultSprite;

		yield return new WaitForEndOfFrame ();

		animator.enabled = true;

		if (toolboxType == 0)
			animator.Play ("InitialRed");
		else if (toolboxType == 1)
			animator.Play ("InitialYellow");
		else if (toolboxType == 2)
			animator.Play ("InitialPurple");
		else if (toolboxType == 3)
			animator.Play ("InitialGreen");
	
		if (tutorialHand != null) {
			
			yield return new WaitForSeconds (0.8f);
			tutorialHand.SetActive (true);
		
		}
	}

	void OnDisable(){
		AssignSprite ();

		var rewardsParent = rlnItemOne.transform.parent;

		// These include the rolling-number objects themselves, since they share this parent.
		for(int i = 0, l = rewardsParent.childCount; i < l; i++)
			rewardsParent.GetChild (i).gameObject.SetActive (false);



	}
}
