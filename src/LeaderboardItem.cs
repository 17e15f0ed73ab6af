/*
 * Fills one leaderboard row: SetData stores a LeaderBoardItemInfo and passes its fields to
 * Populate, which writes the texts, clears the online marker and picks the backgrounds and cup
 * from type and position; the stored online flag is then reapplied. The scroller's RefreshCellView
 * only reapplies that flag, while ResetData repeats the whole fill. Clicking the row opens the
 * profile window with the stored name and online state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using EnhancedUI.EnhancedScroller;

public class LeaderboardItem : EnhancedScrollerCellView{
	public Text txtName;
	public Text txtWins;
	public Text txtLosses;
	public Text txtRank;
	public Text txtPosition;
	public Image imgOnlineStatus;
	/// <summary>
	/// Selects the layout in Populate: types 0 and 1 give positions under 4 the orange background,
	/// 1 also shows a tinted cup, 2 always uses blue, and any other value leaves the sprite as it
	/// was.
	/// </summary>
	public byte type = 0;
	public Image imgCup;
	public Image imgBackground;
	public Image imgBackgroundAvatar;
	public Sprite blueBackground;
	public Sprite orangeBackground;
	private MenuSceneScript menuScript;
	private string playerName;
	private bool isOnline;
	private LeaderBoardItemInfo playerData;

	public void Populate(string playerName, string playerWins, string playerLosses, string playerRank, int position, MenuSceneScript menuScript){
		this.menuScript = menuScript;
		this.playerName = playerName;
		txtName.text = playerName;
		if(txtWins != null){
			txtWins.text = playerWins;
		}
		if(txtLosses != null){
			txtLosses.text = playerLosses;
		}
		txtRank.text = playerRank;
		// A negative position shows no number; position 7 becomes "7.".
		txtPosition.text = position < 0 ? string.Empty : position + ".";
		SetOnlineState(false);
		imgBackground.type = Image.Type.Simple;
		imgBackgroundAvatar.type = Image.Type.Simple;

		switch (type) {
		case 0:
			if(imgCup != null){
				imgCup.gameObject.SetActive(false);
			}
			imgBackground.sprite = position < 4 ? orangeBackground : blueBackground;
			break;
		case 1:
			imgCup.gameObject.SetActive(position < 4);
			if(imgCup.gameObject.activeSelf){
				// Position 3 gets one tint, position 2 another, and any other position below 4
				// gets the third.
				imgCup.color = position == 3 ? new Color(0.68f, 0.68f, 0.68f, 1f) : position == 2 ? new Color(0.23f, 0.78f, 1f, 1f) : new Color(0.95f, 0.77f, 0.02f, 1f);
			}
			imgBackground.sprite = position < 4 ? orangeBackground : blueBackground;
			break;
		case 2:
			if(imgCup != null){
				imgCup.gameObject.SetActive(false);
			}
			imgBackground.sprite = blueBackground;
			break;
		default:
			break;
		}

		// The avatar frame copies whatever background the row ended up with.
		imgBackgroundAvatar.sprite = imgBackground.sprite;
	}

	IEnumerator PopulateAsync(string playerName, string playerWins, string playerLosses, string playerRank, int position, MenuSceneScript menuScript){
		this.menuScript = menuScript;
		this.playerName = playerName;
		txtName.text = playerName;
		if(txtWins != null){
			txtWins.text = playerWins;
		}
		if(txtLosses != null){
			txtLosses.text = playerLosses;
		}
		txtRank.text = playerRank;
		txtPosition.text = position < 0 ? string.Empty : position + ".";

		// The texts appear this frame; the online reset, backgrounds and cup follow after the
		// frame has rendered.
		yield return new WaitForEndOfFrame();
		
		SetOnlineState(false);
		imgBackground.type = Image.Type.Simple;
		imgBackgroundAvatar.type = Image.Type.Simple;
		switch (type) {
		case 0:
			if(imgCup != null){
				imgCup.gameObject.SetActive(false);
			}
			imgBackground.sprite = position < 4 ? orangeBackground : blueBackground;
			break;
		case 1:
			imgCup.gameObject.SetActive(position < 4);
			if(imgCup.gameObject.activeSelf){
				imgCup.color = position == 3 ? new Color(0.68f, 0.68f, 0.68f, 1f) : position == 2 ? new Color(0.20f, 0.52f, 0.95f, 1f) : new Color(0.95f, 0.77f, 0.02f, 1f);
			}
			imgBackground.sprite = position < 4 ? orangeBackground : blueBackground;
			break;
		case 2:
			if(imgCup != null){
				imgCup.gameObject.SetActive(false);
			}
			imgBackground.sprite = blueBackground;
			break;
		}
		
		imgBackgroundAvatar.sprite = imgBackground.sprite;
	}

	public void OnPlayerClicked(){
		menuScript.profileWindow.ShowProfile(playerName, isOnline);
	}

	public void SetOnlineState(bool state){
		isOnline = state;
		imgOnlineStatus.color = state ? PlayerData.GameGreenColor : Color.white;
		// imgOnlineStatus must have at least one child, and that child is shown only while online.
		imgOnlineStatus.transform.GetChild(0).gameObject.SetActive(state);
	}

	public void SetData(LeaderBoardItemInfo info)
	{
		playerData = info;
		Populate(playerData.playerName, playerData.playerWins, playerData.playerLosses, playerData.playerRank, playerData.position, playerData.menuScript);
		// Must come after Populate, which resets the online state to false.
		SetOnlineState(playerData.isOnline);
	}

	public override void RefreshCellView(){
		SetOnlineState(playerData.isOnline);
	}

	public override void ResetData()
	{
		SetData(playerData);
	}
}
