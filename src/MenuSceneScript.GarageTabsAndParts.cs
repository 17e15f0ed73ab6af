/*
 * Drives the drone garage and part-shop screens: tab switching, early drone unlocks, the automatic
 * sale of the first drone, custom power-up slot editing, body and base browsing, buying and
 * installing parts, and power and speed upgrades. Most handlers read the selected drone from
 * DroneData.allDrones[currentSelectedDroneIndex], so that index must be valid before any of them
 * run. The small body and base scrollers count screens from 1 while the index lists count from 0,
 * which is why SetScreen calls add 1 and the moved handlers subtract 1. Several handlers return
 * early while a scroller is still auto-sliding. After a change, most of them refresh the UI and
 * send a Mixpanel event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using System;
using UnityEngine.Events;

public partial class MenuSceneScript : MonoBehaviour
{
	/// <summary>
	/// Switches the garage to tab 0 (stats), 1 (body), 2 (base) or 3 (upgrade), colouring the
	/// chosen tab label. Any other index skips the switch but still refreshes the drone images and
	/// sends the analytics event.
	/// </summary>
	public void OnDroneGarageChangeTab (int index)
	{
		currentGarageTab = index;

		Color activeTabColor = new Color (1f, 0.61960787f, 0f, 1f);
		Color inactiveTabColor = new Color (0.93333334f, 0.6509804f, 0.18823529f, 1f);
		switch (index) {
		case 0:
			txtStatsTab.color = activeTabColor;
			txtBodyTab.color = inactiveTabColor;
			txtBaseTab.color = inactiveTabColor;
			txtUpgradeTab.color = inactiveTabColor;

			Drone drone = DroneData.allDrones [currentSelectedDroneIndex];

			// Each running bar animation is stopped before a new one starts, so two coroutines
			// never drive the same Image toward different targets.
			if (healthCoroutine != null)
				StopCoroutine (healthCoroutine);
			if (powerCoroutine != null)
				StopCoroutine (powerCoroutine);
			if (speedCoroutine != null)
				StopCoroutine (speedCoroutine);
			if (massCoroutine != null)
				StopCoroutine (massCoroutine);

			// Every bar refills from empty over a nominal 0.35 seconds, so reopening the tab
			// replays the animation.
			healthCoroutine = StartCoroutine (FillImage (imgDroneGarageHealthBar, drone.healthBarValue, 0f, 0.35f));
			powerCoroutine = StartCoroutine (FillImage (imgDroneGaragePowerBar, drone.PowerBarValue, 0f, 0.35f));
			speedCoroutine = StartCoroutine (FillImage (imgDroneGarageSpeedBar, drone.SpeedBarValue, 0f, 0.35f));
			massCoroutine = StartCoroutine (FillImage (imgDroneGarageMassBar, drone.massBarValue, 0f, 0.35f));
			break;
		case 1:
			txtStatsTab.color = inactiveTabColor;
			txtBodyTab.color = activeTabColor;
			txtBaseTab.color = inactiveTabColor;
			txtUpgradeTab.color = inactiveTabColor;

			// Selects the body installed on the drone. A body missing from smallBodiesIndexes
			// gives IndexOf -1 and therefore screen 0.
			int smallBodyScrollerIndex = smallBodiesIndexes.IndexOf (DroneData.allDrones [currentSelectedDroneIndex].currentBodyIndex);
			smallBodiesScrollerSnap.SetScreen (smallBodyScrollerIndex + 1);
			break;
		case 2:
			txtStatsTab.color = inactiveTabColor;
			txtBodyTab.color = inactiveTabColor;
			txtBaseTab.color = activeTabColor;
			txtUpgradeTab.color = inactiveTabColor;

			int smallBaseScrollerIndex = smallBasesIndexes.IndexOf (DroneData.allDrones [currentSelectedDroneIndex].currentBaseIndex);
			smallBasesScrollerSnap.SetScreen (smallBaseScrollerIndex + 1);
			break;
		case 3:
			txtStatsTab.color = inactiveTabColor;
			txtBodyTab.color = inactiveTabColor;
			txtBaseTab.color = inactiveTabColor;
			txtUpgradeTab.color = activeTabColor;

			// The upgrade tab animates the current power and speed bars, plus next-level bars for
			// stats that can still be upgraded.
			Drone upgradeTabDrone = DroneData.allDrones [currentSelectedDroneIndex];

			if (powerUpgradeDefaultCoroutine != null)
				StopCoroutine (powerUpgradeDefaultCoroutine);
			powerUpgradeDefaultCoroutine = StartCoroutine (FillImage (upgradesPowerBar, upgradeTabDrone.PowerBarValue, 0f, 0.35f));
			if (speedUpgradeDefaultCoroutine != null)
				StopCoroutine (speedUpgradeDefaultCoroutine);
			speedUpgradeDefaultCoroutine = StartCoroutine (FillImage (upgradesSpeedBar, upgradeTabDrone.SpeedBarValue, 0f, 0.35f));

			// The levels are indexes into droneUpgradesValues, so with 5 entries a level of 0 to 3
			// gets a next-level bar and level 4 does not.
			if (upgradeTabDrone.powerLevel < DroneData.droneUpgradesValues.Length - 1) {
				if (powerUpgradeCoroutine != null)
					StopCoroutine (powerUpgradeCoroutine);
				powerUpgradeCoroutine = StartCoroutine (FillImage (upgradesPowerBarNextLevel, upgradeTabDrone.PowerBarValueNextLevel, 0f, 0.35f));
			}

			if (upgradeTabDrone.speedLevel < DroneData.droneUpgradesValues.Length - 1) {
				if (speedUpgradeCoroutine != null)
					StopCoroutine (speedUpgradeCoroutine);
				speedUpgradeCoroutine = StartCoroutine (FillImage (upgradesSpeedBarNextLevel, upgradeTabDrone.SpeedBarValueNextLevel, 0f, 0.35f));
			}
			break;
		}
		PopulateSingleDroneImages (currentSelectedDroneIndex, null, false, false);
		// Leaving any tab this way clears the customization flag.
		PlayerData.ShowCustomization = false;
		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add ("Garage Tab", index);
		data.Add ("Over all time so far", PlayerData.OverAllPlayTime);
		data.Add ("Map Name", PlayerData.UnlockedMapId);

		Mixpanel.SendEvent ("Drone Garage Tab Opened", data);
	}

	/// <summary>
	/// Checks the early-unlock price first, and then the auto-slide guard. A confirmation window
	/// calls EarlyUnlockDrone only if the player accepts.
	/// </summary>
	public void UnlockDrone ()
	{
		if (!PlayerData.CanBuyItemWithPrice (DroneData.allDrones [currentSelectedDroneIndex].earlyUnlockPrice)) {
			ShowNothEnoughResourcesWindow (true);
			return;
		}

		//Custom slider logic
		if (droneShopScrollerSnap.isAutosliding)
			return;

		Drone drone = DroneData.allDrones [currentSelectedDroneIndex];
		ShowConfirmationWindow (string.Format ("Are you sure you want to unlock next map drone <color=lime>{0}</color> for :", drone.name), EarlyUnlockDrone, drone.earlyUnlockPrice, null);
	}

	/// <summary>
	/// Runs as the confirmation callback. Clearing isDroneGaragePopulated makes the garage rebuild
	/// its list the next time it is populated, so the unlocked drone appears there.
	/// </summary>
	void EarlyUnlockDrone ()
	{
		DroneData.EarlyUnlockDrone (currentSelectedDroneIndex);
		newDiamonds = true;

		PopulateHeader ();
		isDroneGaragePopulated = false;

		WebCommunication.instance.CallSaveDroneProgress ();   
		CommunicationScript.UpdatePlayerStats ();

		PopulateDroneShopSingleDroneInfo (currentSelectedDroneIndex);

		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add ("Drone Index", currentSelectedDroneIndex);
		data.Add ("Over all time so far", PlayerData.OverAllPlayTime);
		data.Add ("Map Name", PlayerData.UnlockedMapId);

		Mixpanel.SendEvent ("Early Unlock Drone", data);
	}

	/// <summary>
	/// Sells drone 0 automatically only when it is bought, it is not the selected drone and at
	/// least two drones are bought. Otherwise it returns false and changes nothing. It returns true
	/// after the sale.
	/// </summary>
	bool CheckForZeroDroneSell ()
	{
		Debug.Log ("DroneData.allDrones[0].isBought : " + DroneData.allDrones [0].isBought);
		Debug.Log ("PlayerData.SelectedDroneIndex : " + PlayerData.SelectedDroneIndex);
		Debug.Log ("DroneData.BoughtDrones < 2 : " + (DroneData.BoughtDrones < 2));
		if (!DroneData.allDrones [0].isBought || PlayerData.SelectedDroneIndex == 0 || DroneData.BoughtDrones < 2) {
			
			return false;
		}


		DroneData.SellDrone (0);
		// The cached bought count is refreshed from DroneData after the sale, and then the garage
		// is marked stale and rebuilt.
		boughtDrones = DroneData.BoughtDrones;
		newCoins = true;

		Debug.Log ("Auto sell old drone");
		Mixpanel.SendEvent ("Zero drone auto sell");

		isDroneGaragePopulated = false;
		PopulateDroneGarage ();
		// The notification shows half of drone 0's point price and refreshes the header when it
		// closes.
		ShowNotification (string.Format ("You first drone was automatically sold. You gain <color=lime>{0} coins</color>.{1}(Tap here to close this)", DroneData.allDrones [0].price.points / 2, Environment.NewLine), PopulateHeader, 0.45f);
		return true;
	}

	/// <summary>
	/// slotID arrives boxed and is unboxed as int. A slot not listed in the drone's
	/// customPowerUpSlotIds opens the ordinary power-up popup. A listed slot opens the picker
	/// window instead.
	/// </summary>
	public void ShowCustomPowerUpPopup(object slotID)
	{
		if (droneGarageScrollerSnap.isAutosliding)
			return;

		choosedCustomPowerUpSlotID = (int)slotID;

		Drone drone = DroneData.allDrones [currentSelectedDroneIndex];

		if (drone.customPowerUpSlotIds == null || !drone.customPowerUpSlotIds.Contains ((byte)choosedCustomPowerUpSlotID)) {
			
			powerUpPopupScript.ShowPowerUp (choosedCustomPowerUpSlotID);
			return;
		} else {

			customPowerUpsWindow.gameObject.SetActive (true);

			// Button 0 is the "none" choice and carries 255, the empty-slot marker. Button i (i ≥
			// 1) stands for PlayerData.AllPowerUps[i - 1] and carries that list index.
			ButtonStateManager[] btnStateManagers = customPowerUpsParent.GetComponentsInChildren<ButtonStateManager> (true);
			for (int i = 0, imax = btnStateManagers.Length; i < imax; i++) {
				ButtonStateManager buttonStateManager = btnStateManagers [i];

				if (i == 0)   
				{
					buttonStateManager.onClickUp = OnSelectCustomPowerUp;
					buttonStateManager.upActionParameter = 255;
				} else {
					
					PowerUp powerUp = PlayerData.AllPowerUps [i - 1];
					// The power-up keeps a reference to its button Image, which
					// OnSelectCustomPowerUp later uses as the parent for the selection highlight.
					powerUp.imgCurrentValue = buttonStateManager.GetComponent<Image> ();
					powerUp.imgCurrentValue.sprite = allPowerUpsSprites [i - 1];

					buttonStateManager.onClickUp = OnSelectCustomPowerUp;
					buttonStateManager.upActionParameter = i - 1;

					// The child layout is child 0 for the level gauge, child 1 for the lock
					// overlay and child 2 for the status text. An unlocked power-up shows the
					// gauge, or "in use" if another slot on this drone already holds it. A locked
					// power-up shows the overlay, a grayscale look and "locked".
					if (powerUp.requiredMap <= PlayerData.UnlockedMapId) {
						buttonStateManager.transform.GetChild (1).gameObject.SetActive (false);
						UI_Helper.RemoveGrayscale(buttonStateManager.gameObject, false);

						if (IsPowerUpAlreadyInUse(DroneData.allDrones[currentSelectedDroneIndex], powerUp.type))
						{
							buttonStateManager.transform.GetChild (0).gameObject.SetActive (false);

							buttonStateManager.transform.GetChild (2).gameObject.SetActive (true);
							buttonStateManager.transform.GetChild (2).GetComponent<Text> ().text = string.Format ("<color=#EEA630FF>{0}</color>", TranslationsManager.Translate ("key_in_use"));
						} else {
							buttonStateManager.transform.GetChild (0).gameObject.SetActive (true);
							// The gauge fills in sixths: level 0 gives 1/6 and level 5 fills it
							// completely.
							buttonStateManager.transform.GetChild (0).GetChild (0).GetComponent<Image> ().fillAmount = (powerUp.currentLevel + 1f) / 6f;
							buttonStateManager.transform.GetChild (2).gameObject.SetActive (false);
						}
					} else {
						buttonStateManager.transform.GetChild (0).gameObject.SetActive (false);
						buttonStateManager.transform.GetChild (1).gameObject.SetActive (true);
						UI_Helper.MakeGrayScale (buttonStateManager.gameObject, false);

						buttonStateManager.transform.GetChild (2).gameObject.SetActive (true);
						buttonStateManager.transform.GetChild (2).GetComponent<Text> ().text = string.Format ("<color=white>{0}</color>", TranslationsManager.Translate ("key_locked"));
					}

					// Moves each button into a block by requiredMap, so power-ups that unlock on
					// the same map sit together. Other requiredMap values keep their current
					// position.
					if (powerUp.requiredMap == 0)
						buttonStateManager.transform.SetSiblingIndex (1);
					else if (powerUp.requiredMap == 1)
						buttonStateManager.transform.SetSiblingIndex (6);
					else if (powerUp.requiredMap == 2)
						buttonStateManager.transform.SetSiblingIndex (10);
					else if (powerUp.requiredMap == 3)
						buttonStateManager.transform.SetSiblingIndex (13);
				}
			}

			// Preselects the power-up the slot already holds, so the info panel and the highlight
			// show it when the window opens. An empty slot holds 255 and selects "none".
			OnSelectCustomPowerUp ((int)drone.supportedSkills [choosedCustomPowerUpSlotID]);
		}
	}

	/// <summary>
	/// Shows the info for the tapped choice and arms the confirm button. The value 255 means "empty
	/// the slot" and is always allowed. Other ids must be indexes into AllPowerUps, and any
	/// out-of-range id is ignored.
	/// </summary>
	public void OnSelectCustomPowerUp (object powerUpId)
	{
		int pId = (int)powerUpId;
		if (pId == 255) {
			// Zero offsets make the highlight fill its new parent's anchored area.
			imgPowerUpSelector.rectTransform.SetParent (customPowerUpsParent.GetChild (0));
			imgPowerUpSelector.rectTransform.offsetMin = Vector2.zero;
			imgPowerUpSelector.rectTransform.offsetMax = Vector2.zero;

			btnSelectCustomPowerUp.onClickUp = OnConfirmCustomPowerUpClicked;
			btnSelectCustomPowerUp.upActionParameter = powerUpId;
			btnSelectCustomPowerUp.GetComponent <Image>().color = PlayerData.GameBlueColor;

			txtSutomPowerUpInfoTitle.text = TranslationsManager.Translate ("key_none");


			txtCustomPowerUpInfo.text = TranslationsManager.Translate ("key_set_slot_empty");
			return;
		}

		// This bounds check comes after the 255 case, because 255 is not a list index.
		if (pId < 0 || pId >= PlayerData.AllPowerUps.Count) {
			return;
		}

		if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length) {
			Debug.Log ("drone index is wrong!");
			return;
		}

		PowerUp powerUp = PlayerData.AllPowerUps [pId];

		imgPowerUpSelector.rectTransform.SetParent (powerUp.imgCurrentValue.transform);
		// As the first sibling, the highlight draws behind the power-up's own graphics.
		imgPowerUpSelector.rectTransform.SetAsFirstSibling ();
		imgPowerUpSelector.rectTransform.offsetMin = Vector2.zero;
		imgPowerUpSelector.rectTransform.offsetMax = Vector2.zero;

		string status;
		bool isAvaiable = powerUp.requiredMap <= PlayerData.UnlockedMapId;
		if (isAvaiable) {

			// The id is cast to PowerUpType, so this relies on the list index matching the enum
			// value.
			if (IsPowerUpAlreadyInUse(DroneData.allDrones[currentSelectedDroneIndex], (PowerUpType)pId))
			{
				// Removing the click handler and graying the button blocks a second assignment of
				// a power-up that is in use or still locked.
				btnSelectCustomPowerUp.onClickUp = null;
				status = "<color=#FFFFFFFF>Already in use</color>";
				btnSelectCustomPowerUp.GetComponent <Image>().color = Color.gray;
			}
			else
			{
				btnSelectCustomPowerUp.onClickUp = OnConfirmCustomPowerUpClicked;
				btnSelectCustomPowerUp.upActionParameter = powerUpId;
				status = "<color=#1DDB16FF>Available</color>";
				btnSelectCustomPowerUp.GetComponent <Image>().color = PlayerData.GameBlueColor;
			}

		} 
		else 
		{
			status = "<color=#E14747FF>Locked</color>";
			btnSelectCustomPowerUp.onClickUp = null;
			btnSelectCustomPowerUp.GetComponent <Image>().color = Color.gray;
		}

		txtSutomPowerUpInfoTitle.text = powerUp.name;
		txtCustomPowerUpInfo.text = string.Format ("{0}\n{1} : {2}\n", powerUp.powerUpInfo, TranslationsManager.Translate("key_status"), status);
	}

	/// <summary>
	/// Reports whether any slot of the drone already holds the given power-up. Empty slots (255)
	/// are skipped. For example, slots {2, 255, 5} and type 5 give true. A null drone gives false.
	/// </summary>
	bool IsPowerUpAlreadyInUse(Drone drone, PowerUpType powerUpType)
	{
		if (drone == null)
		{
			Debug.Log("drone == null");
			return false;
		}

		for (int i = 0, imax = drone.supportedSkills.Length; i < imax; i++) {
			
			byte item = drone.supportedSkills [i];
			if (item == 255)
				continue;
		
			if (item == (byte)powerUpType)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Writes the chosen id into the slot picked in ShowCustomPowerUpPopup and saves the drone's
	/// slots. 255 is accepted as a valid id here, so confirming "none" clears the slot.
	/// </summary>
	public void OnConfirmCustomPowerUpClicked(object powerUpId)
	{
		int pId = (int)powerUpId;
		Debug.Log ("Confirm PowerUp Id : " + pId);
		if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length) {
			Debug.Log ("drone index is wrong!");
			return;
		}

		// Any id other than 255 must index AllPowerUps, because it is stored as a byte in the
		// slot.
		if (pId < 0 || (pId != 255 && pId >= PlayerData.AllPowerUps.Count)) {
			Debug.Log ("power up id index is wrong! : " + pId);
			return;
		}

		Drone drone = DroneData.allDrones [currentSelectedDroneIndex];

		if (choosedCustomPowerUpSlotID < 0 || choosedCustomPowerUpSlotID >= drone.supportedSkills.Length) {
			Debug.Log ("choosedCustomPowerUpSlotID index is wrong! : " + choosedCustomPowerUpSlotID);
			return;
		}

		drone.supportedSkills[choosedCustomPowerUpSlotID] = (byte)pId;
		drone.SaveAllSupportedPowerUps ();

		// The garage scroller also has a one-screen offset, so the drone's position in
		// boughtDronesIndexes is shifted by 1.
		PopulateDroneGarageSingleDroneInfo(boughtDronesIndexes.IndexOf(currentSelectedDroneIndex)+1);
		// The highlight is moved back under the "none" button before the window is hidden, so it
		// is not left attached to a power-up button.
		imgPowerUpSelector.transform.SetParent (customPowerUpsParent.GetChild (0));
		customPowerUpsWindow.gameObject.SetActive (false);
	}

	/// <summary>
	/// Called with a scroller screen number, which is converted to a list index by subtracting 1:
	/// screen 1 maps to smallBodiesIndexes[0]. Screens outside the list are logged and ignored.
	/// </summary>
	void OnSmallBodyMoved (int index)
	{
		index--;
		if (index < 0 || index > smallBodiesIndexes.Count - 1) {
			Debug.Log ("small body scroller snap index is wrong : " + index);
			Debug.Log ("smallBodiesIndexes : " + smallBodiesIndexes.Count);
			return;
		}

		currentDroneGarageBodyIndex = smallBodiesIndexes [index];
		if (currentDroneGarageBodyIndex < 0 || currentDroneGarageBodyIndex > DroneData.allDroneBodies.Length - 1) {
			Debug.Log ("small body index is wrong : " + currentDroneGarageBodyIndex);
			return;
		}

		DronePartBody body = DroneData.allDroneBodies [currentDroneGarageBodyIndex];
		// An owned or default body shows the install button, which is disabled and gray if this
		// drone already uses that body. Any other body shows the buy panel.
		if (body.isBought || body.isDefaultPart) {
			smallBodyBuyParent.SetActive (false);
			btnSmallBodyInstall.gameObject.SetActive (true);

			if (body.IsInstalledOn (currentSelectedDroneIndex)) {
				btnSmallBodyInstall.GetComponentInChildren<Text> ().text = TranslationsManager.Translate ("key_installed");
				btnSmallBodyInstall.interactable = false;
				btnSmallBodyInstall.GetComponent<Image> ().color = new Color (0.28627452f, 0.33333334f, 0.35294119f, 1f);
			} else {
				btnSmallBodyInstall.GetComponentInChildren<Text> ().text = TranslationsManager.Translate ("key_install");
				btnSmallBodyInstall.interactable = true;
				btnSmallBodyInstall.GetComponent<Image> ().color = new Color (0f, 0.43529412f, 0.64313728f, 1f);
			}
		} 
		else {
			smallBodyBuyParent.SetActive (true);
			btnSmallBodyInstall.gameObject.SetActive (false);
			// The buy panel's texts are read as points at [0] and diamonds at [1]. The diamond
			// price and its parent are hidden when the body costs no diamonds.
			Text[] prices = smallBodyBuyParent.GetComponentsInChildren<Text> (true);

			if (body.price.diamonds > 0) {
				prices[1].transform.parent.gameObject.SetActive (true);
				prices [1].text = body.price.diamonds.ToString ();
			} else {
				prices[1].transform.parent.gameObject.SetActive (false);
			}

			prices [0].text = body.price.points.ToString ();

			// Prices turn red when the player cannot afford the full price.
			if (PlayerData.CanBuyItemWithPrice (body.price)) {
				prices [0].color = Color.white;
				if (body.price.diamonds > 0) {
					prices [1].color = Color.white;
				}
			} else {
				prices [0].color = Color.red;
				if (body.price.diamonds > 0) {
					prices [1].color = Color.red;
				}
			}

			if (index >= smallBodiesIndexes.Count - 1) {
				btnDroneGarageBodyNext.SetActive (false);
			} else {
				btnDroneGarageBodyNext.SetActive (true);
			}

			if (index == 0) {
				btnDroneGarageBodyPrevious.SetActive (false);
			} else {
				btnDroneGarageBodyPrevious.SetActive (true);
			}
		}

		// Previews the browsed body on the drone's current base without changing the drone.
		int baseIndex = DroneData.allDrones [currentSelectedDroneIndex].Base.partIndex;
		PopulateSingleDroneImages (currentSelectedDroneIndex, currentDroneGarageBodyIndex, baseIndex, null);

		// The next arrow hides on the last body and the previous arrow hides on the first,
		// whatever the buy or install state.
		if (index >= smallBodiesIndexes.Count - 1) {
			btnDroneGarageBodyNext.SetActive (false);
		} else {
			btnDroneGarageBodyNext.SetActive (true);
		}

		if (index == 0) {
			btnDroneGarageBodyPrevious.SetActive (false);
		} else {
			btnDroneGarageBodyPrevious.SetActive (true);
		}
	}

	/// <summary>
	/// Assigns the browsed body to the selected drone. It then snaps the scroller back to that
	/// body's screen (list position + 1).
	/// </summary>
	public void InstallBodyPart ()
	{
		//Custom slider logic
		if (droneGarageScrollerSnap.isAutosliding || smallBodiesScrollerSnap.isAutosliding)
			return;

		DroneData.AssignPartToDrone (DronePartType.Body, currentDroneGarageBodyIndex, currentSelectedDroneIndex);
		smallBodiesScrollerSnap.SetScreen (smallBodiesIndexes.IndexOf (currentDroneGarageBodyIndex) + 1);

		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add ("Over all time so far", PlayerData.OverAllPlayTime);
		data.Add ("Map Name", PlayerData.UnlockedMapId);
		Mixpanel.SendEvent ("Install Body Part", data);
	}

	/// <summary>
	/// When the player can't afford the body, it passes false to the resources window if points
	/// fall short. It passes true when the points are enough and the diamond part of the price is
	/// what fails.
	/// </summary>
	public void OnBuyDroneBodyPart ()
	{
		//Custom slider logic
		if (droneGarageScrollerSnap.isAutosliding || smallBodiesScrollerSnap.isAutosliding)
			return;

		if (!PlayerData.CanBuyItemWithPrice (DroneData.allDroneBodies [currentDroneGarageBodyIndex].price)) {

			Price price = DroneData.allDroneBodies [currentDroneGarageBodyIndex].price;

			if (PlayerData.Points < price.points) {
				ShowNothEnoughResourcesWindow (false);
			} else {
				ShowNothEnoughResourcesWindow (true);
			}
				

			return;
		}

		Debug.Log ("OnBuyDroneBodyPart");
		// After buying, it re-snaps to the same screen and flags the coin counter for the header
		// refresh.
		DroneData.BuyPart (DronePartType.Body, currentDroneGarageBodyIndex, currentSelectedDroneIndex);
		smallBodiesScrollerSnap.SetScreen (smallBodiesIndexes.IndexOf (currentDroneGarageBodyIndex) + 1);
		newCoins = true;
		PopulateHeader ();

		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add ("Over all time so far", PlayerData.OverAllPlayTime);
		data.Add ("Map Name", PlayerData.UnlockedMapId);
		Mixpanel.SendEvent ("Buy Body Part", data);
	}

	/// <summary>
	/// Does the same job as OnSmallBodyMoved for bases, with the same one-screen offset. The base
	/// buy panel shows only the point price.
	/// </summary>
	void OnSmallBaseMoved (int index)
	{
		index--;
		if (index < 0 || index > smallBasesIndexes.Count - 1) {
			Debug.Log ("small base scroller snap index is wrong : " + index);
			Debug.Log ("smallBasesIndexes : " + smallBasesIndexes.Count);
			return;
		}

		currentDroneGarageBaseIndex = smallBasesIndexes [index];
		if (currentDroneGarageBaseIndex < 0 || currentDroneGarageBaseIndex > DroneData.allDroneBases.Length - 1) {
			Debug.Log ("small base index is wrong : " + currentDroneGarageBaseIndex);
			return;
		}

		DronePart basePart = DroneData.allDroneBases [currentDroneGarageBaseIndex];
		if (basePart.isBought || basePart.isDefaultPart) {
			smallBaseBuyParent.SetActive (false);
			btnSmallBaseInstall.gameObject.SetActive (true);
			if (basePart.IsInstalledOn (currentSelectedDroneIndex)) {
				btnSmallBaseInstall.GetComponentInChildren<Text> ().text = TranslationsManager.Translate ("key_installed");
				btnSmallBaseInstall.interactable = false;
				btnSmallBaseInstall.GetComponent<Image> ().color = new Color (0.28627452f, 0.33333334f, 0.35294119f, 1f);
			} else {
				btnSmallBaseInstall.GetComponentInChildren<Text> ().text = TranslationsManager.Translate ("key_install");
				btnSmallBaseInstall.interactable = true;
				btnSmallBaseInstall.GetComponent<Image> ().color = new Color (0f, 0.43529412f, 0.64313728f, 1f);
			}
		} else {
			smallBaseBuyParent.SetActive (true);
			btnSmallBaseInstall.gameObject.SetActive (false);
			Button buyBtn = smallBaseBuyParent.GetComponentInChildren<Button> ();
			Text price = smallBaseBuyParent.transform.GetComponentInChildren<Text> ();
			price.text = basePart.price.points.ToString ();
			if (PlayerData.CanBuyItemWithPrice (basePart.price)) {
				price.color = Color.white;
			} else {
				price.color = Color.red;
			}
		}

		// Previews the browsed base under the drone's currently installed body.
		int currentBodyIndex = DroneData.allDrones [currentSelectedDroneIndex].currentBodyIndex;
		PopulateSingleDroneImages (currentSelectedDroneIndex, currentBodyIndex, currentDroneGarageBaseIndex, null);

		if (index >= smallBasesIndexes.Count - 1) {
			btnDroneGarageBaseNext.SetActive (false);
		} else {
			btnDroneGarageBaseNext.SetActive (true);
		}

		if (index == 0) {
			btnDroneGarageBasePrevious.SetActive (false);
		} else {
			btnDroneGarageBasePrevious.SetActive (true);
		}
	}

	/// <summary>
	/// Assigns the browsed base to the selected drone and re-snaps the base scroller to its screen.
	/// </summary>
	public void InstallBasePart ()
	{
		//Custom slider logic
		if (droneGarageScrollerSnap.isAutosliding || smallBasesScrollerSnap.isAutosliding)
			return;

		DroneData.AssignPartToDrone (DronePartType.Base, currentDroneGarageBaseIndex, currentSelectedDroneIndex);
		smallBasesScrollerSnap.SetScreen (smallBasesIndexes.IndexOf (currentDroneGarageBaseIndex) + 1);

		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add ("Over all time so far", PlayerData.OverAllPlayTime);
		data.Add ("Map Name", PlayerData.UnlockedMapId);
		Mixpanel.SendEvent ("Install Base Part", data);
	}

	/// <summary>
	/// A base that can't be afforded always gets the false variant of the resources window.
	/// </summary>
	public void OnBuyDroneBasePart ()
	{
		//Custom slider logic
		if (droneGarageScrollerSnap.isAutosliding || smallBasesScrollerSnap.isAutosliding)
			return;

		if (!PlayerData.CanBuyItemWithPrice (DroneData.allDroneBases [currentDroneGarageBaseIndex].price)) {

			ShowNothEnoughResourcesWindow (false);
			return;
		}

		Debug.Log ("OnBuyDroneBasePart");
		DroneData.BuyPart (DronePartType.Base, currentDroneGarageBaseIndex, currentSelectedDroneIndex);
		smallBasesScrollerSnap.SetScreen (smallBasesIndexes.IndexOf (currentDroneGarageBaseIndex) + 1);

		newCoins = true;
		PopulateHeader ();

		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add ("Over all time so far", PlayerData.OverAllPlayTime);
		data.Add ("Map Name", PlayerData.UnlockedMapId);
		Mixpanel.SendEvent ("Buy Base Part", data);
	}

	/// <summary>
	/// Checks the next power-upgrade price before buying. After the upgrade it refreshes the garage
	/// panel (one-screen offset) and the header, and logs the new power level.
	/// </summary>
	public void OnUpgradePower ()
	{
		if (!PlayerData.CanBuyItemWithPrice (DroneData.allDrones [currentSelectedDroneIndex].NextPowerUpgradePrice)) {
			ShowNothEnoughResourcesWindow (false);
			return;
		}

		AudioManager.PlaySound (Sounds.DroneUpgrade, 1f);
		DroneData.UpgradeDronePower (currentSelectedDroneIndex);

		PopulateDroneGarageSingleDroneInfo (boughtDronesIndexes.IndexOf (currentSelectedDroneIndex) + 1);
		PopulateHeader ();

		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add ("Drone Index", currentSelectedDroneIndex.ToString ());
		data.Add ("New Level", DroneData.allDrones [currentSelectedDroneIndex].powerLevel);

		Mixpanel.SendEvent ("Upgrade Drone Power", data);
	}

	/// <summary>
	/// Works like OnUpgradePower, but for the speed stat.
	/// </summary>
	public void OnUpgradeSpeed ()
	{
		if (!PlayerData.CanBuyItemWithPrice (DroneData.allDrones [currentSelectedDroneIndex].NextSpeedUpgradePrice)) {
			ShowNothEnoughResourcesWindow (false);
			return;
		}

		AudioManager.PlaySound (Sounds.DroneUpgrade, 1f);
		DroneData.UpgradeDroneSpeed (currentSelectedDroneIndex);

		PopulateDroneGarageSingleDroneInfo (boughtDronesIndexes.IndexOf (currentSelectedDroneIndex) + 1);
		PopulateHeader ();

		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add ("Drone Index", currentSelectedDroneIndex.ToString ());
		data.Add ("New Level", DroneData.allDrones [currentSelectedDroneIndex].speedLevel);

		Mixpanel.SendEvent ("Upgrade Drone Speed", data);
	}

	/// <summary>
	/// Animates img.fillAmount from start up to target in equal steps, one per physics tick. With
	/// target 0.8, start 0 and time 0.35, the step is 0.8 / 21 ≈ 0.038, so it takes about 21 ticks.
	/// That is roughly 0.42 seconds at Unity's default 0.02-second fixed timestep. A target at or
	/// below start leaves the image at start.
	/// </summary>
	private IEnumerator FillImage (Image img, float target, float start, float time)
	{

		img.fillAmount = start;
		var step = Mathf.Abs (target - start) / (time * 60f);
		while (img.fillAmount < target)
		{
			img.fillAmount = Mathf.MoveTowards (img.fillAmount, target, step);
			yield return new WaitForFixedUpdate ();
		}
	}
}
