/*
 * Shows a tip panel with a hint text and a picture for a set number of seconds, then loads a
 * scene. Awake publishes the component as the static instance and fills the nineteen tip strings.
 * ShowTipThenLoadScene turns on the first child, which holds the panel, and starts ShowAndWait,
 * which fills in the text and the image, waits, and loads the level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TipsManager : MonoBehaviour {

	public static TipsManager instance;
	string[] texts;

	public Image imgTarget;
	public Text txtTarget;

	void Awake()
	{		
		instance = this;
		InitTexts ();
	}

	void InitTexts()
	{
		texts = new string[19];
		texts [0] = "Every delivered crate gives you 15 batteries";
		texts [1] = "Upgrade and use powerups against other players";
		texts [2] = "Boost your rank by playing against other players and be the first in the leaderboard";
		texts [3] = "Gather more batteries and deliver more crates than your opponent";
		texts [4] = "Never Use Your Favorite Song as an Alarm";
		texts [5] = "If You Are Running Low on Laundry, a Bathing Suit Makes Perfectly Acceptable Underwear";
		texts [6] = "Be Yourself. Unless You're a Unicorn. Then be a Unicorn";
		texts [7] = "A Cookie is a Sometime Food";
		texts [8] = "Don't Drink and Bike";
		texts [9] = "You gain batteries even when you deliver crates";
		texts [10] = "Keep your health intact as possible as it gives you additional points at the end of the duel";
		texts [11] = "Never Trust Someone Who Puts in the Milk, then the Cereal";
		texts [12] = "User Radar power up to see your opponent health and what powerups is he/she using";
		texts [13] = "Use the Camouflage powerup to stay hidden from your opponent";
		texts [14] = "If you are not happy where you are, move. You are not a tree";
		texts [15] = "Never under any circumstances take a sleeping pill and a laxative on the same night";
		texts [16] = "Never go to a doctor whose office plants have died";
		texts [17] = "Alcohol doesn't solve any problem, but neither does milk";
		texts [18] = "The real trouble with reality is that there's no background music";

	}

	/// <summary>
	/// index must be -1 for a random tip, or 0 to 18; seconds is a byte, so the wait is at most 255
	/// seconds.
	/// </summary>
	public void ShowTipThenLoadScene(byte seconds, string levelName, int index = -1)
	{
		transform.GetChild (0).gameObject.SetActive (true);
		StartCoroutine (ShowAndWait (seconds, levelName, index));
	}

	IEnumerator ShowAndWait(byte seconds, string levelName, int index = -1)
	{
		if (index == -1)
			index = UnityEngine.Random.Range (0, 19);
		txtTarget.text = texts [index];
		if (imgTarget != null) {
			// Tips 1, 2, 3, 10, 12 and 13 always get screenshot 1; every other tip gets a random
			// screenshot 0, 1 or 2, for example Tips/HintScreenShot_2.
			int picIndex = index == 1 || 
				index == 2 || 
				index == 3 || 
				index == 10 ||
				index == 12 || 
				index == 13 ? 1 : UnityEngine.Random.Range (0, 3);
			imgTarget.sprite = Resources.Load<Sprite> (string.Format("Tips/HintScreenShot_{0}", picIndex));
		}

		yield return new WaitForSeconds (seconds);
		SceneManager.LoadScene (levelName);
	}
}
