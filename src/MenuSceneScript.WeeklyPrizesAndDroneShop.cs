/*
 * Menu-scene logic for the weekly ranking prizes, the special-prize claim form, leaderboard search
 * and tab switching, power-up picking and the drone shop detail panel. Server replies come in as
 * underscore-, caret- or tab-separated text, and their callbacks fill UI fields and the shared
 * PlayerData arrays. Image downloads and pulse animations run as coroutines started from these
 * handlers. The drone shop sets the scroller's snap callback to PopulateDroneShopSingleDroneInfo,
 * so each swipe redraws the panel for the drone under it. The isInDroneShopTutorial flag, set by
 * the tutorial coroutine, changes which buttons that panel lets the player use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine.Advertisements;
using System;
using System.IO;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Purchasing;
using PlayerPrefsX = DeadMosquito.AndroidGoodies.PlayerPrefsX;


public partial class MenuSceneScript : MonoBehaviour
{

	/// <summary>
	/// Handles the weekly prize reply, which must have exactly three underscore-separated parts,
	/// one per rank. Whether the first part parses as an integer decides if all three are shown as
	/// numeric prizes or stored as special-prize descriptions.
	/// </summary>
	void GetWeeklyRanklistPrizesCallback(string text)
	{
		string[] allRewards = text.Split ('_');

		if (allRewards.Length != 3) {
			Debug.Log ("wrong string for weekly prizes");
			return;
		}

		int resultCheck = 0;

		bool normalAward = int.TryParse (allRewards [0], out resultCheck);

		if (normalAward) {
			weeklyRewardNormalParent.SetActive (true);
			weeklyRewardSpecialParent.SetActive (false);
			for (int i = 0; i < 3; ++i) {
				weeklyRanklistPrizes [i].text = ". " + allRewards [i];
				// Prefixes the rank in roman-style tally marks, i + 1 letters. For a reply of
				// "50_30_10" the labels become "I. 50", "II. 30" and "III. 10".
				for (int j = 1; j < (i + 2); ++j) {
					weeklyRanklistPrizes [i].text = weeklyRanklistPrizes [i].text.Insert (0, "I");
				}
				PlayerData.WeeklyRewards [i] = int.Parse (allRewards [i]);
			}
		} else {
			weeklyRewardNormalParent.SetActive (false);
			weeklyRewardSpecialParent.SetActive (true);
			for (int i = 0; i < 3; ++i) {
				// Each stored special prize is later split on '^' into a title and a description
				// by OnSpecialRewardClicked.
				PlayerData.WeeklySpecialRewards [i] = allRewards [i];
			}
		}

	}

	/// <summary>
	/// Shows a stored special prize. It fills title and description from its '^'-separated text,
	/// then starts five image downloads: one for the big image and four for the thumbnails. The URL
	/// template takes the prize index and the image number.
	/// </summary>
	public void OnSpecialRewardClicked(int index)
	{
		if (PlayerData.WeeklySpecialRewards.Length <= index) {
			Debug.Log ("PlayerData.WeeklySpecialRewards.Length <= index");
			return;
		}

		string[] rewardInfo = PlayerData.WeeklySpecialRewards [index].Split ('^');
	
		if (rewardInfo.Length != 2)
		{
			Debug.Log ("rewardInfo.Length != 2");
			return;
		}

		weeklySpecialRewardInfoLoadingText.SetActive (true);
		// Reset so that DownloadSpecialRewardPicture can count this round's five downloads from
		// zero.
		weeklySpecialImagesCounter = 0;

		txtWeeklyRewardSpecialTitle.text = rewardInfo [0];
		txtWeeklyRewardSpecialDescription.text = rewardInfo [1];

		StartCoroutine(DownloadSpecialRewardPicture (string.Format (WebCommunication.instance.weeklySpecialRewardImageBaseURL, index, 0), imgWeeklyRewardBig));
		for (int i = 0; i < 4; ++i) {
			// The thumbnail loop starts at image 0, so the first thumbnail uses the same URL as
			// the big image.
			StartCoroutine(DownloadSpecialRewardPicture (string.Format (WebCommunication.instance.weeklySpecialRewardImageBaseURL, index, i), weeklyRewardSmallImages [i]));
		}
	}

	/// <summary>
	/// Downloads one image and turns it into a centred sprite on the target. Only downloads that
	/// return a texture are counted. So if any of the five fails, the counter never reaches five
	/// and the loading indicator stays visible.
	/// </summary>
	IEnumerator DownloadSpecialRewardPicture(string url, Image imgTarget)
	{
		WWW www = new WWW(url);

		yield return www;

		if (www.texture != null) {
			imgTarget.sprite = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
	
			// The count goes to whichever window is open. If the special reward window's parent is
			// active, its own counter and loading indicator are used; otherwise the info panel's
			// counter and text are used.
			if (bsSpecialWeeklyRewardWindow.transform.parent.gameObject.activeSelf) {
				specialWeeklyRewardWindowLoadingCounter++;
				if (specialWeeklyRewardWindowLoadingCounter >= 5) {
					specialWeeklyRewardWindowLoading.SetActive (false);
				}
			} else {
				weeklySpecialImagesCounter++;
				if (weeklySpecialImagesCounter >= 5) {
					weeklySpecialRewardInfoLoadingText.SetActive (false);
				}

			}
		}
	}

	/// <summary>
	/// Clicking a thumbnail copies its sprite into the big image, but only once that thumbnail has
	/// finished downloading.
	/// </summary>
	public void OnSpecialSmallImageClicked(Image img)
	{
		if (img.sprite != null) {
			imgWeeklyRewardBig.sprite = img.sprite;
		}
	}

	/// <summary>
	/// Checks the four claim-form fields in order and stops at the first empty one with an
	/// on-screen message. Once all are filled, it posts them together with the player's name, ID
	/// and prize place, closes the form and shows a confirmation that includes the entered email.
	/// </summary>
	public void OnSendWeeklySpecialDestinationDetails()
	{
		if (string.IsNullOrEmpty (weeklySpecialWindowInputAddress.text)) {
			UI_Helper.ShowScreenMessage("Address is empty", Screen.height/2, 5f, freeTimerToolboxWindow.transform.root);	
			return;
		}
		if (string.IsNullOrEmpty (weeklySpecialWindowInputName.text)) {
			UI_Helper.ShowScreenMessage("Name is empty", Screen.height/2, 5f, freeTimerToolboxWindow.transform.root);	
			return;
		}
		if (string.IsNullOrEmpty (weeklySpecialWindowInputEmail.text)) {
			UI_Helper.ShowScreenMessage("Email is empty or not filled correctly", Screen.height/2, 5f, freeTimerToolboxWindow.transform.root);	
			return;
		}
		if (string.IsNullOrEmpty (weeklySpecialWindowInputPhone.text)) {
			UI_Helper.ShowScreenMessage("Phone is empty", Screen.height/2, 5f, freeTimerToolboxWindow.transform.root);	
			return;
		}

		Dictionary<string, string> parameters = new Dictionary<string, string> ();
		parameters.Add ("address", weeklySpecialWindowInputAddress.text);
		parameters.Add ("name", weeklySpecialWindowInputName.text);
		parameters.Add ("email", weeklySpecialWindowInputEmail.text);
		parameters.Add ("phone", weeklySpecialWindowInputPhone.text);
		parameters.Add ("user", PlayerData.MyName);
		parameters.Add ("id", PlayerData.ID.ToString());
		// Place is one-based for the server: index 0 is sent as "1".
		parameters.Add ("place", (specialWeeklyRewardIndex + 1).ToString());

		WebCommunication.instance.Call (WebCommunication.instance.sendAdressWeeklySpecial, parameters, null, true);

		bsSpecialWeeklyRewardWindow.transform.parent.gameObject.SetActive (false);
		txtSpeciaWeeklyFinal.text = string.Format ("Details are sent! \n You will receive a confirmation email at {0}. You can always contact us at hello@studio.example or use the contact form in the settings menu.", weeklySpecialWindowInputEmail.text);
	}

	/// <summary>
	/// Reports how long the player waited for a match. The time is measured from
	/// openMultiplayerTimeStamp, so that stamp must be set when the multiplayer screen opens.
	/// </summary>
	public void SendMixpanelOpponentFound(bool isAI)
	{
		float timeElapsed = Time.time - openMultiplayerTimeStamp;

		Dictionary<string, object> props = new Dictionary<string, object> ();
		props.Add ("Time waited for opponent", timeElapsed);
		props.Add ("is AI", isAI.ToString());

		Mixpanel.SendEvent ("Found opponent", props);
	}

	/// <summary>
	/// Sends the same waiting-time measure when the player leaves multiplayer instead of being
	/// matched.
	/// </summary>
	public void SendMixpanelLeaveMultiplayer()
	{
		float timeElapsed = Time.time - openMultiplayerTimeStamp;

		Dictionary<string, object> props = new Dictionary<string, object> ();
		props.Add ("Time waited for opponent", timeElapsed);

		Mixpanel.SendEvent ("Multiplayer Quit", props);
	}

	/// <summary>
	/// Scales the target up to scaleFactor and back down to one, once. MoveTowards advances by a
	/// fixed vector length each fixed-update step, so speed 0.3 with factor 2 takes about six steps
	/// up. The shrink loop stops at x ≤ 1.05, and the scale is then snapped to exactly one.
	/// </summary>
	public IEnumerator StartSinglePulse(Transform target, float speed = 0.1f, float scaleFactor = 2f, bool skipCheck = false, float delay = 0f)
	{
		if (delay > 0) {
			yield return new WaitForSeconds (delay);
		}
		// Without skipCheck, a target that is already mid-pulse (scale not exactly one) is left
		// alone, so overlapping pulses don't stack.
		if (target.localScale == Vector3.one || skipCheck) {
			while (target.localScale.x < scaleFactor) {
				target.localScale = Vector3.MoveTowards (target.localScale, Vector3.one * scaleFactor, speed);
				yield return new WaitForFixedUpdate ();
			}
			while (target.localScale.x > 1.05f) {
				target.localScale = Vector3.MoveTowards (target.localScale, Vector3.one, speed);
				yield return new WaitForFixedUpdate ();
			}
			target.localScale = Vector3.one;
		}
	}


	/// <summary>
	/// Shows the multiplayer tutorial bubble together with its parent for six seconds. Only the
	/// parent is hidden afterwards.
	/// </summary>
	IEnumerator ShowLastTutorialBubble()
	{
		multiplayerTutorialBubble.SetActive (true);
		multiplayerTutorialBubble.transform.parent.gameObject.SetActive (true);

		yield return new WaitForSeconds (6f);

		multiplayerTutorialBubble.transform.parent.gameObject.SetActive (false);
	}

	/// <summary>
	/// Starts a player search by name. It clears the leaderboard data, hides the list, and blocks
	/// input with the raycast blocker and a disabled search button until OnSearchPlayerCallback
	/// re-enables them.
	/// </summary>
	public void OnSearchPlayerClicked()
	{
		if (string.IsNullOrEmpty (ipfSearchPlayer.text)) {
			return;
		}

		leaderBoardScrollview.GetComponent<ScrollRect> ().verticalNormalizedPosition = 0;
		leaderBoardController.data.Clear();
		leaderBoardScrollview.SetActive (false);
		btnSearchPlayer.interactable = false;

		blockRaycastGroup.SetActive (true);

		Debug.Log ("search : " + ipfSearchPlayer.text);

		txtLeaderBoardLoading.gameObject.SetActive (true);
		txtLeaderBoardLoading.text = TranslationsManager.Translate ("key_loading");

		Dictionary<string, string> parameters = new Dictionary<string, string> ();
		parameters.Add ("name", ipfSearchPlayer.text);
		WebCommunication.instance.Call (WebCommunication.instance.searchPlayer, parameters, OnSearchPlayerCallback, true);
	}

	/// <summary>
	/// Turns looping on and waits two end-of-frames before jumping the scroll to the top and
	/// turning looping off again. This gives the scroller two rendered frames with the new data
	/// before the final position is set.
	/// </summary>
	IEnumerator RefreshEnhancedScroller()
	{
		leaderBoardScrollview.GetComponent<ScrollRect> ().verticalNormalizedPosition = 0f;
		leaderBoardController.scroller.Loop = true;

		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();

		leaderBoardScrollview.GetComponent<ScrollRect> ().verticalNormalizedPosition = 1f;
		leaderBoardController.scroller.Loop = false;
	}

	/// <summary>
	/// Parses search results as one player per line with tab-separated fields: name, wins, losses,
	/// rank and numeric id. An empty reply shows the "no results" text instead. Position is set to
	/// -1 for each found entry.
	/// </summary>
	void OnSearchPlayerCallback(string result)
	{
		blockRaycastGroup.SetActive (false);
		btnSearchPlayer.interactable = true;

		if (string.IsNullOrEmpty (result)) {
			//show no results.
			txtLeaderBoardLoading.text = TranslationsManager.Translate ("key_no_results");
			txtLeaderBoardLoading.gameObject.SetActive (true);
			leaderBoardScrollview.SetActive (false);
			return;
		}

		ipfSearchPlayer.text = string.Empty;

		leaderBoardScrollview.SetActive (true);
		txtLeaderBoardLoading.gameObject.SetActive (false);


		//we need to refresh all since we don't know if the records we will parse are part of highscores or local highscores.
		leaderBoardController.scroller.Loop = false;
		leaderBoardScrollview.GetComponent<ScrollRect> ().verticalNormalizedPosition = 1;

		List<uint> idsList = new List<uint> ();
		int playerIndex = 0;
		using (StringReader reader = new StringReader (result)) {
			string line;
			while ((line = reader.ReadLine ()) != null) {
				//parse line and add to playerinfo list

				string[] playerInfo = line.Split ('\t');
				leaderBoardController.data.Add(new LeaderBoardItemInfo () { playerName = playerInfo [0], playerWins = playerInfo [1], playerLosses = playerInfo [2], playerRank = playerInfo [3], position = -1, menuScript = this });
				// The fifth column must parse as an unsigned integer. The collected ids are sent
				// in one network message for an online-status check after all lines are read.
				idsList.Add (uint.Parse (playerInfo [4]));
				playerIndex++;
			}
		}
		txtLeaderBoardLoading.gameObject.SetActive (false);
		leaderBoardScrollview.SetActive (true);

		FacebookIdsInfo idsInfo = new FacebookIdsInfo ();
		idsInfo.gameIds = idsList.ToArray ();

		CommunicationScript.instance.SendMessage (NetworkCommand.FacebookOnlineCheck, idsInfo, false);

		StartCoroutine (RefreshEnhancedScroller ());
	}

	/// <summary>
	/// Highlights the global tab in the active colour, greys out the local tab, shows the loading
	/// text and requests the global high scores.
	/// </summary>
	public void OnGlobalLeaderboardClicked()
	{
		imgGlobalLeaderboardButton.color = new Color (240f / 255f, 194f / 255f, 54f / 255f);
		imgLocalLeadeboardButton.color = new Color (178f / 255f, 178f / 255f, 178f / 255f);
		txtLeaderBoardLoading.text = TranslationsManager.Translate ("key_loading");
		txtLeaderBoardLoading.gameObject.SetActive (true);
		GetHighScore ();
	}

	/// <summary>
	/// Mirror of the global handler: highlights the local tab and requests local high scores.
	/// </summary>
	public void OnLocalLeaderboardClicked()
	{
		imgGlobalLeaderboardButton.color = new Color (178f / 255f, 178f / 255f, 178f / 255f);
		imgLocalLeadeboardButton.color = new Color (240f / 255f, 194f / 255f, 54f / 255f);
		txtLeaderBoardLoading.text = TranslationsManager.Translate ("key_loading");
		txtLeaderBoardLoading.gameObject.SetActive (true);
		GetLocalHighScore ();
	}

	/// <summary>
	/// Saves the accumulated play time when the application quits.
	/// </summary>
	void OnApplicationQuit()
	{
		PlayerData.UpdateOverAllPlayTime ();
	}

	public void OnUpdateClicked()
	{
		Application.OpenURL (storePageURL);
	}


	/// <summary>
	/// Fixed display order of the power-ups in the menu. PopulatePowerUps maps menu slot i to this
	/// list's entry i, so reordering here reorders the menu.
	/// </summary>
	void InitPowerUpsOrderList()
	{
		menuOrderPowerUps = new List<PowerUpType> ();
		menuOrderPowerUps.Add (PowerUpType.Stun);
		menuOrderPowerUps.Add (PowerUpType.Rocket);
		menuOrderPowerUps.Add (PowerUpType.Health);
		menuOrderPowerUps.Add (PowerUpType.Camouflage);
		menuOrderPowerUps.Add (PowerUpType.Radar);
		menuOrderPowerUps.Add (PowerUpType.Bomb);
		menuOrderPowerUps.Add (PowerUpType.Magnet);
		menuOrderPowerUps.Add (PowerUpType.ReverseControl);
		menuOrderPowerUps.Add (PowerUpType.DamageDrones);
		menuOrderPowerUps.Add (PowerUpType.PortalJump);
		menuOrderPowerUps.Add (PowerUpType.Overclock);
		menuOrderPowerUps.Add (PowerUpType.RepairDrones);
		menuOrderPowerUps.Add (PowerUpType.ForceField);
		menuOrderPowerUps.Add (PowerUpType.SlowDown);
		menuOrderPowerUps.Add (PowerUpType.EnemyTeleport);
		menuOrderPowerUps.Add (PowerUpType.MachineGun);
	}

	/// <summary>
	/// Each enum value, cast to int, indexes PlayerData.AllPowerUps. The loop runs
	/// AllPowerUps.Count times, so menuOrderPowerUps and powerUpItems need at least that many
	/// entries.
	/// </summary>
	void PopulatePowerUps()
	{
		int length = PlayerData.AllPowerUps.Count;

		for (int i = 0; i < length; i++) {
			powerUpItems [i].powerUp = PlayerData.AllPowerUps [(int)menuOrderPowerUps[i]];
			powerUpItems [i].RefreshItem ();
		}
	}


	/// <summary>
	/// Marks a picked power-up active, turns its button green and counts down the remaining picks.
	/// At zero the prompt hides and the first six buttons are disabled; otherwise the prompt shows
	/// the new count.
	/// </summary>
	public void OnPowerUpChoosed(int id)
	{
		PlayerData.AllPowerUps [id].isActive = true;
		remainingPowerUps--;
		powerUpButtons [id].GetComponent<Image> ().color = Color.green;

		if (remainingPowerUps <= 0) {
			txtChoosePowerUps.gameObject.SetActive (false);
			for (int i = 0; i < 6; i++) {
				powerUpButtons [i].enabled = false;
			}
		} else {
			txtChoosePowerUps.text = string.Format ("Choose {0} Power Ups", remainingPowerUps);
		}
	}

	public void RefreshAllPowerUpItems()
	{
		PopulatePowerUps ();
	}

	/// <summary>
	/// Shows only the help popup whose index equals id and hides the other three. An id outside 0–3
	/// hides all of them.
	/// </summary>
	public void OnHelpPopupClicked(int id)
	{
		for (int i = 0; i < 4; i++) {
			helpPopups [i].SetActive (i == id);
		}
	}

	/// <summary>
	/// Refreshes the diamond count with a pulse and hooks the snap callback. The first opening
	/// builds the whole scroller; later openings only jump to OpeningShopDroneIndex.
	/// </summary>
	void PopulateDroneShop()
	{
		txtPlayerDiamonds.text = PlayerData.Diamonds.ToString ();
		StartCoroutine (StartSinglePulse (txtPlayerDiamonds.transform, 0.3f, 2f, true, 0));

		droneShopScrollerSnap.CallbackMethod = PopulateDroneShopSingleDroneInfo;

		boughtDrones = DroneData.BoughtDrones;

		if (!isDroneShopPopulated) {
			RePopulateAllDronesShopScroller ();
		} else {
			if (isInDroneShopTutorial) {
				// During the tutorial the selected drone is forced to index 1 before the scroller
				// moves.
				PlayerData.SelectedDroneIndex = 1;
			}
			droneShopScrollerSnap.SetScreen (OpeningShopDroneIndex);
		}
	}

	public void ShowDroneShopTutorial()
	{
		StartCoroutine (ShowDroneShoptutorialAsync ());
	}

	/// <summary>
	/// Marks the tutorial as active, locks the close and back buttons after one frame, and opens
	/// the shop. The swipe hint then appears after 0.65 s and hides after 4 more seconds. Realtime
	/// waits keep this timing independent of Time.timeScale.
	/// </summary>
	IEnumerator ShowDroneShoptutorialAsync()
	{
		isInDroneShopTutorial = true;
		btnDroneShopClose = dronesShopWindow.transform.FindChild("btnClose").GetComponent<Button>();
		btnDroneShopBack = dronesShopWindow.transform.FindChild("btnBack").GetComponent<Button>();
		yield return new WaitForEndOfFrame ();
		btnDroneShopClose.interactable = false;
		btnDroneShopBack.interactable = false;

		ShowDroneShop ();

		yield return new WaitForSecondsRealtime (0.65f);

		droneShopSwipeHint.SetActive (true);

		yield return new WaitForSecondsRealtime (4f);
		droneShopSwipeHint.SetActive (false);
	}

	/// <summary>
	/// Redraws the detail panel for one drone. A bought drone gets a select button, which is greyed
	/// out as "Selected" for the current drone. An unbought drone's buy button depends on
	/// affordability, its arena being unlocked, and the early-unlock state. After that the stat
	/// bars, skill icons, arena stars and arrows are set.
	/// </summary>
	void PopulateDroneShopSingleDroneInfo(int droneIndex)
	{
		// Stored before the range check, so an invalid index still becomes the current selection.
		currentSelectedDroneIndex = droneIndex;

		if (droneIndex < 0 || droneIndex >= DroneData.allDrones.Length) {
			Debug.Log ("drone index is wrong!");
			return;
		}

		Drone drone = DroneData.allDrones [droneIndex];

		txtDroneShopDroneName.text = drone.name;
		txtDroneShopArena.text = PlayerData.MapIdToName (drone.map_id);
		Color txtColor = new Color (151f / 255f, 188f / 255f, 93f / 255f);

		if (drone.IsNewlyUnlocked) {
			drone.IsNewlyUnlocked = false;
			newlyUnlockedDroneSign.SetActive (true);
		} else {
			newlyUnlockedDroneSign.SetActive (false);
		}

		if (drone.isBought) {
			//if drone is bought show select button, and hid buy button
			btnEarlyUnlockDrone.gameObject.SetActive (false);
			btnDroneShopBuy.gameObject.SetActive (false);
			btnDroneShopSelect.gameObject.SetActive (true);

			Text droneSelectButtonText = btnDroneShopSelect.GetComponentInChildren<Text> ();

			if (drone.droneIndex == PlayerData.SelectedDroneIndex) {
				droneSelectButtonText.text = TranslationsManager.Translate ("key_selected");
				UI_Helper.MakeGrayScale (btnDroneShopSelect.gameObject);
				btnDroneShopSelect.interactable = false;
			} else {
				droneSelectButtonText.text = TranslationsManager.Translate ("key_select");
				UI_Helper.RemoveGrayscale (btnDroneShopSelect.gameObject);
				btnDroneShopSelect.interactable = true;
			}

			UI_Helper.RemoveGrayscale (btnDroneShopBuy.gameObject);
			btnDroneShopBuy.interactable = true;
			txtDroneShopArena.color = txtColor;
			// Selling is offered only while more than one drone is owned.
			btnSellDrone.SetActive (boughtDrones > 1);
			droneShopArenaText.SetActive (false);
			txtDroneShopArena.gameObject.SetActive (false);

		} else {
			//else show buy button and hide selecte button
			btnDroneShopBuy.gameObject.SetActive (true);
			btnDroneShopSelect.gameObject.SetActive (false);
			btnSellDrone.SetActive (false);
			droneShopArenaText.SetActive (true);
			txtDroneShopArena.gameObject.SetActive (true);

			// Affordable: the buy button is enabled if the arena is unlocked or the drone was
			// unlocked early. Otherwise an early unlock is offered (hidden during the tutorial),
			// or, when neither applies, the arena text turns red and pulses.
			if (PlayerData.CanBuyItemWithPrice (drone.price)) {
				if (drone.map_id <= PlayerData.UnlockedMapId) {
					UI_Helper.RemoveGrayscale (btnDroneShopBuy.gameObject);
					btnDroneShopBuy.interactable = true;
					txtDroneShopArena.color = txtColor;
					txtDroneShopPriceCoins.color = txtColor;
					btnEarlyUnlockDrone.gameObject.SetActive (false);
				} else {
					//playerPoints are bigger than the drone cost
					if (drone.IsEarlyUnlocked) {
						UI_Helper.RemoveGrayscale (btnDroneShopBuy.gameObject);
						btnDroneShopBuy.interactable = true;
						//arena name
						txtDroneShopArena.color = txtColor;
						btnEarlyUnlockDrone.gameObject.SetActive (false);
					} else if (drone.CanBeEarlyUnlocked) {
						if (isInDroneShopTutorial) {
							btnEarlyUnlockDrone.gameObject.SetActive (false);
							UI_Helper.MakeGrayScale (btnDroneShopBuy.gameObject);
							btnDroneShopBuy.interactable = false;
						} else {
							btnEarlyUnlockDrone.gameObject.SetActive (true);
							txtEarlyUnlockPrice.text = drone.earlyUnlockPrice.diamonds.ToString ();

							// The diamond price turns orange if the player can pay the
							// early-unlock price and red if not.
							if (PlayerData.CanBuyItemWithPrice (drone.earlyUnlockPrice)) {
								txtEarlyUnlockPrice.color = PlayerData.GameOrangeColor;
							} else {
								txtEarlyUnlockPrice.color = Color.red;
							}
						}
					} else {
						btnEarlyUnlockDrone.gameObject.SetActive (false);
						UI_Helper.MakeGrayScale (btnDroneShopBuy.gameObject);
						btnDroneShopBuy.interactable = false;
						txtDroneShopArena.color = Color.red;
						StartCoroutine (StartSinglePulse (txtDroneShopArena.transform, 0.12f, 1.2f, true, 0));
					}
				}
			} else { //player cant unlock this drone with current points, check for early unlock.
				// Not affordable: the coin price is flagged in red when points fall short. The buy
				// button is enabled only for early-unlocked drones, or for ones with neither
				// early-unlock option whose arena is already unlocked.
				if (PlayerData.Points < drone.price.points) {
					txtDroneShopPriceCoins.color = Color.red;
					StartCoroutine (StartSinglePulse (txtDroneShopPriceCoins.transform, 0.12f, 1.4f, true, 0));
				}
				if (drone.IsEarlyUnlocked) {
					btnEarlyUnlockDrone.gameObject.SetActive (false);
					UI_Helper.RemoveGrayscale (btnDroneShopBuy.gameObject);
					btnDroneShopBuy.interactable = true;
				} else if (drone.CanBeEarlyUnlocked) {
					if (isInDroneShopTutorial) {
						btnEarlyUnlockDrone.gameObject.SetActive (false);
						UI_Helper.MakeGrayScale (btnDroneShopBuy.gameObject);
						btnDroneShopBuy.interactable = false;
					} else {
						//not in tutorial:
						UI_Helper.MakeGrayScale (btnDroneShopBuy.gameObject);
						btnDroneShopBuy.interactable = false;


						btnEarlyUnlockDrone.gameObject.SetActive (true);
						txtEarlyUnlockPrice.text = drone.earlyUnlockPrice.diamonds.ToString ();

						if (PlayerData.CanBuyItemWithPrice (drone.earlyUnlockPrice)) {
							txtEarlyUnlockPrice.color = PlayerData.GameOrangeColor;
						} else {
							txtEarlyUnlockPrice.color = Color.red;
						}
					}
				} else {
					btnEarlyUnlockDrone.gameObject.SetActive (false);

					if (drone.map_id <= PlayerData.UnlockedMapId) {
						txtDroneShopArena.color = txtColor;
						UI_Helper.RemoveGrayscale (btnDroneShopBuy.gameObject);
						btnDroneShopBuy.interactable = true;
					} else {
						UI_Helper.MakeGrayScale (btnDroneShopBuy.gameObject);
						btnDroneShopBuy.interactable = false;
						txtDroneShopArena.color = Color.red;
						StartCoroutine (StartSinglePulse (txtDroneShopArena.transform, 0.12f, 1.2f, true, 0));
					}
				}
			}

			txtDroneShopPriceCoins.text = drone.price.points.ToString ();
		}

		imgDroneShopHealthBar.fillAmount = drone.healthBarValue;
		imgDroneShopPowerBar.fillAmount = drone.defaultPowerBarValue;
		imgDroneShopSpeedBar.fillAmount = drone.defaultSpeedBarValue;
		imgDroneShopMassBar.fillAmount = drone.massBarValue;

		int totalSupportedSkillsImages = imgDroneShopSkills.Length;
		int totalSupportedSkills = drone.supportedSkills.Length;


		for (int i = 0; i < totalSupportedSkillsImages; i++) {
			if (i < totalSupportedSkills) {
				byte currentSuppoertedSkill = drone.supportedSkills [i];


				//check if it is outside boudnaries, which would indicate skill is unassigned
				if (drone.supportedSkills [i] < 0 || (currentSuppoertedSkill != 255 && currentSuppoertedSkill >= allPowerUpsSprites.Length)) {
					Debug.LogFormat ("Current supported skill {0} is not found in all images.Drone index {1}", drone.supportedSkills [i], drone.droneIndex);
				} else {
					Image currentSkillImage = imgDroneShopSkills [i];
					currentSkillImage.gameObject.SetActive (true);

					// Slot 255, or a slot listed in customPowerUpSlotIds, shows the selector
					// sprite with the question-mark child. The value is reset to 255 so the
					// tutorial check below treats it as unassigned.
					if ((currentSuppoertedSkill == 255) || (drone.customPowerUpSlotIds != null && drone.customPowerUpSlotIds.Contains((byte)i))) {
						//in this case, the skill is not asigned, we should load the ? icon.
						currentSkillImage.sprite = imgPowerUpSelector.sprite;
						currentSkillImage.color = PlayerData.GameOrangeColor;
						currentSkillImage.transform.GetChild (0).gameObject.SetActive (false);
						currentSkillImage.transform.GetChild (1).gameObject.SetActive (true);
						currentSuppoertedSkill = 255;
					} else {
						//in this case the skill is asigned, and we can load star and full icon
						currentSkillImage.sprite = allPowerUpsSprites [currentSuppoertedSkill];
						currentSkillImage.color = Color.white;

						//set stars
						currentSkillImage.transform.GetChild (0).gameObject.SetActive (true);
						// The star fill is (level + 1) / 6, so a power-up at level 2 fills half
						// the stars.
						currentSkillImage.transform.GetChild (0).GetChild (0).GetComponent<Image>().fillAmount = ((float)PlayerData.AllPowerUps [currentSuppoertedSkill].currentLevel + 1f) / 6f;

						currentSkillImage.transform.GetChild (1).gameObject.SetActive (false);
					}

					// In the tutorial, unassigned slots get no click handler. Outside it, every
					// shown slot opens the power-up popup with its slot index.
					if((isInDroneShopTutorial && currentSuppoertedSkill != 255) || !isInDroneShopTutorial){
						ButtonStateManager tempButtonState = currentSkillImage.GetComponent<ButtonStateManager> ();
						tempButtonState.onClickUp = powerUpPopupScript.ShowPowerUp;
						tempButtonState.upActionParameter = i;
					}


				}
			} else {
				imgDroneShopSkills [i].gameObject.SetActive (false);
			}
		}

		txtDroneChargePerBattle.text = string.Format ("{0}      / {1}", drone.batteryChargePerBattle.ToString (), TranslationsManager.Translate ("key_battle"));

		//show stars depending on the drone's arena
		for (int i = 0; i < 4; i++) {
			// Shows star i when the drone's map id is at least i. For map id 2, stars 0–2 show and
			// star 3 hides.
			droneShopStarsParent.GetChild (i).gameObject.SetActive (drone.map_id >= i);
		}
		//check for grayscale of stars
		if (drone.map_id <= PlayerData.UnlockedMapId || drone.IsEarlyUnlocked) {
			UI_Helper.RemoveGrayscale (droneShopStarsParent.gameObject, true);
		} else {
			UI_Helper.MakeGrayScale (droneShopStarsParent.gameObject, true);
		}

		//add grayscale to drones whose arena is not unlocked yet
		if (drone.map_id <= PlayerData.UnlockedMapId || drone.IsEarlyUnlocked) {
			// The scroller child at droneIndex - 1 is this drone's card, so the drone at index 1
			// maps to the first child.
			UI_Helper.RemoveGrayscale (droneShopScrollerSnap.MainScrollRect.transform.GetChild(droneIndex - 1).gameObject, true);
		} else {
			UI_Helper.MakeGrayScale (droneShopScrollerSnap.MainScrollRect.transform.GetChild(droneIndex - 1).gameObject, true);
		}

		//check for ending the left/right arrows
		if (droneIndex >= DroneData.allDrones.Length - 1) {
			btnDroneShopNextDrone.SetActive (false);
		} else {
			btnDroneShopNextDrone.SetActive (true);
		}

		if (droneIndex == 1) {
			btnDroneShopPreviousDrone.SetActive (false);
		} else {
			btnDroneShopPreviousDrone.SetActive (true);
		}
	}
}
