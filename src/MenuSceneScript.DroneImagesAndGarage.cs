/*
 * Fills the menu's drone shop and garage pages and handles buying, selecting and selling drones.
 * Each drone is drawn by stacking its base, body, core and propeller sprites on one page.
 * RePopulateAllDronesShopScroller starts a coroutine that fills the shop one page per frame.
 * BuyDrone and OnSellDroneClicked change DroneData, refresh the header and info panel, and clear
 * isDroneGaragePopulated so the garage is rebuilt. PopulateDroneGarage builds the garage once,
 * which fills boughtDronesIndexes. PopulateDroneGarageSingleDroneInfo then maps 1-based garage
 * page numbers through boughtDronesIndexes into currentSelectedDroneIndex.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public partial class MenuSceneScript : MonoBehaviour
{
	/// <summary>
	/// Draws one drone onto a page using the drone's current body and base, or its default ones
	/// when defaultParts is set. The core always comes from the drone itself.
	/// </summary>
	private void PopulateSingleDroneImages(int droneIndex, Transform parent = null, bool defaultParts = false, bool resetOffsets = false)
	{
		// An index outside allDrones only logs and returns, leaving the page as it was.
		if (droneIndex < 0 || droneIndex >= DroneData.allDrones.Length)
		{
			Debug.Log("drone index is wrong : " + droneIndex);
			return;
		}

		if (parent == null)
		{
			// Without an explicit parent, the garage page at the drone's position in
			// boughtDronesIndexes is used, so the garage list must already contain this drone.
			parent = droneGarageScrollerSnap.MainScrollRect.transform.GetChild(boughtDronesIndexes.IndexOf(droneIndex));
		}
		// Inactive images are included, so a propeller image hidden on an earlier call is still
		// found. Exactly four images are expected, in hierarchy order: base, body, core,
		// propeller.
		Image[] partImages = parent.GetComponentsInChildren<Image>(true);
		if (partImages.Length != 4)
		{
			Debug.Log("drone set is not made of 3 parts");
			return;
		}

		Drone d = DroneData.allDrones[droneIndex];
		if (d == null) { Debug.Log("currentDrone is null : " + droneIndex); return; }
		// With defaultParts the parts come from the global part tables by the drone's default
		// indexes; otherwise they come from the drone's own equipped parts.
		DronePartBody body = defaultParts ? DroneData.allDroneBodies[d.defaultBodyIndex] : d.Body;
		DronePart basee = defaultParts ? DroneData.allDroneBases[d.defaultBaseIndex] : d.Base;
		partImages[0].sprite = Resources.Load<Sprite>(basee.imagePath);
		partImages[1].sprite = Resources.Load<Sprite>(body.imagePath);
		partImages[2].sprite = Resources.Load<Sprite>(d.Core.imagePath);
		// Bodies without propellers hide the fourth image; it keeps its old sprite and position,
		// which are overwritten when it is shown again.
		if (body.isUsingPropellers)
		{
			partImages[3].gameObject.SetActive(true);
			partImages[3].sprite = Resources.Load<Sprite>(body.propellerImageMenu);
		}
		else
		{
			partImages[3].gameObject.SetActive(false);
		}
		partImages[0].transform.localPosition = basee.menuCoordinates;
		partImages[1].transform.localPosition = body.menuCoordinates;
		partImages[2].transform.localPosition = d.Core.menuCoordinates;
		if (body.isUsingPropellers)
		{
			partImages[3].transform.localPosition = body.propellerCoordinatesMenu;
		}
		// Zeroing both offsets makes each rect fill its anchor area; this is applied after the
		// menu coordinates above.
		if (resetOffsets)
		{
			for (int i = 0; i < 4; i++)
			{
				RectTransform t = partImages[i].rectTransform;
				t.offsetMax = Vector2.zero;
				t.offsetMin = Vector2.zero;
			}
		}
	}

	/// <summary>
	/// Previews a drone with any body and base chosen by table index, keeping the drone's own core.
	/// Unlike the other overload, it always zeroes the offsets. The part indexes are not
	/// range-checked here.
	/// </summary>
	public void PopulateSingleDroneImages(int droneIndex, int bodyIndex, int baseIndex, Transform parent = null)
	{
		if (droneIndex < 0 || droneIndex >= DroneData.allDrones.Length)
		{
			Debug.Log("drone index is wrong : " + droneIndex);
			return;
		}

		if (parent == null)
		{
			parent = droneGarageScrollerSnap.MainScrollRect.transform.GetChild(boughtDronesIndexes.IndexOf(droneIndex));
		}
		Image[] partImages = parent.GetComponentsInChildren<Image>(true);
		if (partImages.Length != 4)
		{
			Debug.Log("drone set is not made of 3 parts");
			return;
		}

		Drone d = DroneData.allDrones[droneIndex];
		if (d == null) { Debug.Log("currentDrone is null : " + droneIndex); return; }
		DronePartBody body = DroneData.allDroneBodies[bodyIndex];
		DronePart basee = DroneData.allDroneBases[baseIndex];
		partImages[0].sprite = Resources.Load<Sprite>(basee.imagePath);
		partImages[1].sprite = Resources.Load<Sprite>(body.imagePath);
		partImages[2].sprite = Resources.Load<Sprite>(d.Core.imagePath);
		if (body.isUsingPropellers)
		{
			partImages[3].gameObject.SetActive(true);
			partImages[3].sprite = Resources.Load<Sprite>(body.propellerImageMenu);
		}
		else
		{
			partImages[3].gameObject.SetActive(false);
		}
		partImages[0].transform.localPosition = basee.menuCoordinates;
		partImages[1].transform.localPosition = body.menuCoordinates;
		partImages[2].transform.localPosition = d.Core.menuCoordinates;
		if (body.isUsingPropellers)
		{
			partImages[3].transform.localPosition = body.propellerCoordinatesMenu;
		}
		// Runs for all four images, including a hidden propeller image.
		for (int i = 0; i < 4; i++)
		{
			partImages[i].rectTransform.offsetMin = Vector2.zero;
			partImages[i].rectTransform.offsetMax = Vector2.zero;
		}
	}

	/// <summary>
	/// Fills the fixed shop pages one drone per frame, skipping drone 0, so shop page i - 1 shows
	/// drone i with its default parts.
	/// </summary>
	IEnumerator PopulateAllDronesScroller()
	{
		// The exact float comparison matches only a 0.6 height-to-width screen, for example 480 by
		// 800; only other shapes get the resized layout below.
		float ratio = ((float)Screen.height / (float)Screen.width);
		float canvasWidth = droneShopScrollerSnap.transform.root.GetComponent<RectTransform>().rect.width;
		// The shop always has 15 screens, whatever the length of allDrones.
		droneShopScrollerSnap.Screens = 15;
		if (ratio != 0.6f)
		{
			// Page width is 670/800 of the root canvas width. For a canvas 1000 wide:
			// RoundToInt(837.5) = 838, minPosition = -419 and maxPosition = 838 * 15 - 419 =
			// 12151.
			droneShopScrollerSnap.ScreenWidth = Mathf.RoundToInt(670f * canvasWidth / 800f);
			droneShopScrollerSnap.minPosition = -droneShopScrollerSnap.ScreenWidth / 2f;
			droneShopScrollerSnap.maxPosition = droneShopScrollerSnap.ScreenWidth * (droneShopScrollerSnap.Screens) - droneShopScrollerSnap.ScreenWidth / 2f;
		}
		
		int count = DroneData.allDrones.Length;
		// Starts at 1 because drone 0 has no shop page; page i - 1 is paired with drone i.
		for (int i = 1; i < count; i++)
		{
			Transform t = droneShopScrollerSnap.MainScrollRect.transform.GetChild(i - 1);
			PopulateSingleDroneImages(i, t, true);
			if (ratio != 0.6f)
			{
				t.GetComponent<LayoutElement>().preferredWidth = droneShopScrollerSnap.ScreenWidth;
			}
			// Drones from maps the player has not unlocked yet are greyed out; map_id equal to
			// UnlockedMapId still counts as unlocked.
			if (DroneData.allDrones[i].map_id <= PlayerData.UnlockedMapId)
			{
				UI_Helper.RemoveGrayscale(t.gameObject, true);
			}
			else
			{
				UI_Helper.MakeGrayScale(t.gameObject, true);
			}
			// Spreads the work over frames; while the splash screen is showing, each drone adds
			// one to its progress counter.
			yield return new WaitForEndOfFrame();
			if (splashScreen.activeSelf) splashScreenPercent++;
		}
		// Opens on the first shop page when drone 0 is selected, else on OpeningShopDroneIndex.
		if (PlayerData.SelectedDroneIndex == 0)
		{
			droneShopScrollerSnap.SetScreen(1);
		}
		else
		{
			droneShopScrollerSnap.SetScreen(OpeningShopDroneIndex);
		}
	}
	
	public void RePopulateAllDronesShopScroller()
	{
		// The flag is set before the coroutine has run, so it marks that filling has started, not
		// that it has finished.
		isDroneShopPopulated = true;
		boughtDrones = DroneData.BoughtDrones;
		
		StartCoroutine(PopulateAllDronesScroller());
	}

	public void BuyDrone()
	{
		// Ignores taps while the shop scroller is still sliding, so the selected index matches the
		// visible page.
		if (droneShopScrollerSnap.isAutosliding) return;
		if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length)
		{
			Debug.Log("BuyDrone drone index is wrong!");
			return;
		}
		// When the drone is unaffordable and headerButtons is set, the tap does nothing; otherwise
		// the not-enough-resources window opens.
		if (!PlayerData.CanBuyItemWithPrice(DroneData.allDrones[currentSelectedDroneIndex].price))
		{
			if (headerButtons!=null) return;
			ShowNothEnoughResourcesWindow();
			return;
		}
		// The bought drone becomes the selected drone before the purchase is recorded.
		PlayerData.SelectedDroneIndex = currentSelectedDroneIndex;
		DroneData.BuyDrone(currentSelectedDroneIndex);
		boughtDrones = DroneData.BoughtDrones;
		newCoins = true;
		PopulateHeader();
		// The garage list now differs, so the next PopulateDroneGarage rebuilds it.
		isDroneGaragePopulated = false;
		// The shop close button is used as the marker that the tutorial is running. While it is,
		// the first purchase takes away drone 0 and saves that in PlayerPrefs. The marker stays set
		// after the tutorial, so the tutorial flag is checked too.
		var tutorialDroneRemoved = isInDroneShopTutorial && btnDroneShopClose != null;
		if (tutorialDroneRemoved)
		{
			Debug.Log("remove zero drone");
			DroneData.allDrones[0].isBought = false;
			DroneData.allDrones[0].SaveToPlayerPrefsDroneData();
		}
		WebCommunication.instance.CallSaveDroneProgress();
		CommunicationScript.UpdatePlayerStats();
		PopulateDroneShopSingleDroneInfo(currentSelectedDroneIndex);
		Dictionary<string, object> dataTags = new Dictionary<string, object>();
		dataTags.Add("Drone Index", currentSelectedDroneIndex);
		dataTags.Add("Over all time so far", PlayerData.OverAllPlayTime);
		dataTags.Add("Map Name", PlayerData.UnlockedMapId);
		Mixpanel.SendEvent("Buy Drone", dataTags);
		// In the tutorial case, the menu tutorial moves to state 1 and the close and back buttons
		// are unlocked with a hand pointing at close; any other purchase runs
		// CheckForZeroDroneSell instead.
		if (tutorialDroneRemoved)
		{
			PlayerData.MenuTutorialState = 1;
			btnDroneShopClose.interactable = true;
			if (btnDroneShopBack != null) btnDroneShopBack.interactable = true;
			if (droneShopCloseTutorialHand != null) droneShopCloseTutorialHand.SetActive(true);
		}
		else
		{
			CheckForZeroDroneSell();
		}
	}

	public void SelectDrone()
	{
		// Does nothing while any scroller is auto-sliding; the small part pickers count only while
		// they are active in the hierarchy.
		if (droneGarageScrollerSnap.isAutosliding || droneShopScrollerSnap.isAutosliding || (smallBodiesScrollerSnap.gameObject.activeInHierarchy && smallBodiesScrollerSnap.isAutosliding) || (smallBasesScrollerSnap.gameObject.activeInHierarchy && smallBasesScrollerSnap.isAutosliding))
		{
			return;
		}
		PlayerData.SelectedDroneIndex = currentSelectedDroneIndex;
		WebCommunication.instance.CallSaveDroneProgress();
		CommunicationScript.UpdatePlayerStats();
		if (dronesGarageWindow.gameObject.activeInHierarchy)
		{
			// The garage callback expects a 1-based page number, hence IndexOf + 1.
			PopulateDroneGarageSingleDroneInfo(boughtDronesIndexes.IndexOf(currentSelectedDroneIndex) + 1);
		}
		else
		{
			PopulateDroneShopSingleDroneInfo(currentSelectedDroneIndex);
		}
	}

	public void OpenSellDroneDialog()
	{
		if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length)
		{
			Debug.Log("OpenSellDroneDialog drone index is wrong!");
			return;
		}
		Drone d = DroneData.allDrones[currentSelectedDroneIndex];
		// Resale gives half the points with integer division, for example 15 becomes 7; other
		// Price fields keep their defaults.
		Price resellPrice = new Price() { points = d.price.points / 2 };
		ShowConfirmationWindow(string.Format("Would you like to sell {0} for :", d.name), OnSellDroneClicked, resellPrice);
	}

	public void OnSellDroneClicked()
	{
		// Runs as the confirmation callback, so it sells whatever drone is selected at the moment
		// of confirming.
		if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length)
		{
			Debug.Log("OnSellDroneClicked drone index is wrong!");
			return;
		}
		DroneData.SellDrone(currentSelectedDroneIndex);
		boughtDrones = DroneData.BoughtDrones;
		newCoins = true;
		PopulateHeader();
		PopulateDroneShopSingleDroneInfo(currentSelectedDroneIndex);
		Dictionary<string, object> dataTags = new Dictionary<string, object>();
		dataTags.Add("Drone Index", currentSelectedDroneIndex);
		dataTags.Add("Over all time so far", PlayerData.OverAllPlayTime);
		dataTags.Add("Map Name", PlayerData.UnlockedMapId);
		Mixpanel.SendEvent("Sell Drone", dataTags);
		// The garage is rebuilt right away so the sold drone leaves the list. This also resets
		// currentSelectedDroneIndex to the player's selected drone.
		isDroneGaragePopulated = false;
		PopulateDroneGarage();
	}

	//Populate drone garage scene//
	#region Drone Garage
	private void PopulateDroneGarage()
	{
		currentSelectedDroneIndex = PlayerData.SelectedDroneIndex;
		// Scroller callbacks are attached on every open, so later page changes refresh the info
		// panel and part pickers.
		droneGarageScrollerSnap.CallbackMethod = PopulateDroneGarageSingleDroneInfo;
		smallBodiesScrollerSnap.CallbackMethod = OnSmallBodyMoved;
		smallBasesScrollerSnap.CallbackMethod = OnSmallBaseMoved;
		// A full rebuild happens only the first time or after a buy or sell; otherwise the garage
		// just jumps to the selected drone and reopens the stats tab.
		if (!isDroneGaragePopulated)
		{
			isDroneGaragePopulated = true;
			PopulateAllGarageDronesScroller();
		}
		else
		{
			droneGarageScrollerSnap.SetScreen(boughtDronesIndexes.IndexOf(PlayerData.SelectedDroneIndex) + 1);
			btnDroneGarageStatsTab.OnClickDown.Invoke();
		}
	}

	private void PopulateDroneGarageSingleDroneInfo(int droneIndex)
	{
		// Scroller pages are 1-based, so page 1 maps to boughtDronesIndexes[0].
		droneIndex--;
		if (droneIndex < 0 || droneIndex >= boughtDronesIndexes.Count)
		{
			Debug.Log("droneIndex is wrong : " + droneIndex);
			return;
		}
		currentSelectedDroneIndex = boughtDronesIndexes[droneIndex];
		if (currentSelectedDroneIndex < 0 || currentSelectedDroneIndex >= DroneData.allDrones.Length)
		{
			Debug.Log("drone index is wrong!");
			return;
		}
		Drone d = DroneData.allDrones[currentSelectedDroneIndex];

		txtDroneGarageDroneName.text = d.name;

		// The select button is greyed out and disabled only for the drone that is already
		// selected.
		if (d.droneIndex != PlayerData.SelectedDroneIndex)
		{
			txtDroneGarageSelectButton.text = TranslationsManager.Translate("key_select");
			UI_Helper.RemoveGrayscale(txtDroneGarageSelectButton.transform.parent.gameObject, false);
			txtDroneGarageSelectButton.transform.parent.GetComponent<Button>().interactable = true;
		}
		else
		{
			txtDroneGarageSelectButton.text = TranslationsManager.Translate("key_selected");
			UI_Helper.MakeGrayScale(txtDroneGarageSelectButton.transform.parent.gameObject, false);
			txtDroneGarageSelectButton.transform.parent.GetComponent<Button>().interactable = false;
		}
		
		// Zeroing offsetMax stretches both stat bars to their anchors' right and top edges.
		imgDroneGaragePowerBar.rectTransform.offsetMax = Vector2.zero;
		imgDroneGarageSpeedBar.rectTransform.offsetMax = Vector2.zero;
		// Levels are stored from 0 and shown from 1.
		txtLevelPowerStats.text = (d.powerLevel + 1).ToString();
		txtLevelSpeedStats.text = (d.speedLevel + 1).ToString();

		int skillsArrayLength = imgDroneGarageSkills.Length;
		int dronesSupportedSkillsArrayLenght = d.supportedSkills.Length;
		for (int i = 0; i < skillsArrayLength; i++)
		{
			if (i < dronesSupportedSkillsArrayLenght)
			{
				byte power = d.supportedSkills[i];
				// A skill outside the sprite table is logged and skipped; its slot image keeps
				// whatever the previous drone left there.
				if (d.supportedSkills[i] < 0 || (power != 255 && power >= allPowerUpsSprites.Length))
				{
					Debug.LogFormat("Current supported skill {0} is not found in all images.Drone index {1}", d.supportedSkills[i], d.droneIndex);
					continue;
				}
				Image powerUpImage = imgDroneGarageSkills[i];
				powerUpImage.gameObject.SetActive(true);
				// Skill value 255 marks an empty slot: it uses the selector sprite in orange,
				// hides the level child and shows the second child.
				if (power == 255)//empty one
				{
					powerUpImage.sprite = imgPowerUpSelector.sprite;
					powerUpImage.color = PlayerData.GameOrangeColor;
					powerUpImage.transform.GetChild(0).gameObject.SetActive(false);
					powerUpImage.transform.GetChild(1).gameObject.SetActive(true);
				}
				else
				{
					powerUpImage.sprite = allPowerUpsSprites[power];
					powerUpImage.color = Color.white;
					powerUpImage.transform.GetChild(0).gameObject.SetActive(true);
					// Level fill is (currentLevel + 1) / 6, so level 2 fills half.
					powerUpImage.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = (PlayerData.AllPowerUps[power].currentLevel + 1f) / 6f;
					powerUpImage.transform.GetChild(1).gameObject.SetActive(false);
				}
				// Tapping a slot passes the slot index i, not the skill id.
				ButtonStateManager bsm = powerUpImage.GetComponent<ButtonStateManager>();
				bsm.onClickUp = ShowCustomPowerUpPopup;
				bsm.upActionParameter = i;
				
				// The third child marks a custom slot, and only when the slot holds a skill.
				powerUpImage.transform.GetChild(2).gameObject.SetActive((d.customPowerUpSlotIds != null && d.customPowerUpSlotIds.Contains((byte)i)) && !(power == 255));
			}
			else
			{
				imgDroneGarageSkills[i].gameObject.SetActive(false);
			}
		}

		smallBodiesIndexes.Clear();
		int bodiesCount = DroneData.allDroneBodies.Length;
		for (int i = 0; i < bodiesCount; i++)
		{
			DronePartBody body = DroneData.allDroneBodies[i];
			if (body == null)
			{
				Debug.Log("Body is null : " + i);
				continue;
			}
			// The body picker lists this drone's default body plus every body that is not a
			// default part, so other drones' default bodies are left out.
			if (body.partIndex == d.defaultBodyIndex || !body.isDefaultPart)
			{
				smallBodiesIndexes.Add(body.partIndex);
			}
		}
		imgZeroSmallBody.sprite = Resources.Load<Sprite>(DroneData.allDroneBodies[d.defaultBodyIndex].smallImagePath);
		// Picker screens are 1-based like the garage; if the current body is not in the list,
		// IndexOf returns -1 and this gives 0.
		smallBodiesScrollerSnap.SetScreen(smallBodiesIndexes.IndexOf(d.currentBodyIndex) + 1);
		smallBasesIndexes.Clear();
		int basesCount = DroneData.allDroneBases.Length;
		for (int i = 0; i < basesCount; i++)
		{
			DronePart basee = DroneData.allDroneBases[i];
			if (basee == null)
			{
				Debug.Log("Base is null : " + i);
				continue;
			}
			if (basee.partIndex == d.defaultBaseIndex || !basee.isDefaultPart)
			{
				smallBasesIndexes.Add(basee.partIndex);
			}
		}
		imgZeroSmallBase.sprite = Resources.Load<Sprite>(DroneData.allDroneBases[d.defaultBaseIndex].smallImagePath);
		smallBasesScrollerSnap.SetScreen(smallBasesIndexes.IndexOf(d.currentBaseIndex) + 1);

		txtDroneGarageChargePerBattle.text = string.Format("{0}       / {1}", d.batteryChargePerBattle.ToString(), TranslationsManager.Translate("key_battle"));

		txtUpgradePowerLevel.text = (d.powerLevel + 1).ToString();
		txtUpgradeSpeedLevel.text = (d.speedLevel + 1).ToString();
		// An upgrade is full at the last level of droneUpgradesValues; with 6 entries, level 5
		// hides the next-level widgets and shows the full label.
		if (d.powerLevel >= DroneData.droneUpgradesValues.Length - 1)
		{
			upgradesPowerBarNextLevel.gameObject.SetActive(false);
			txtUpgradePowerLevelNext.transform.parent.gameObject.SetActive(false);
			txtUpgradePowerNextLevelGain.gameObject.SetActive(false);
			txtUpgradePowerLevelNextBtn.transform.parent.gameObject.SetActive(false);
			txtUpgradePowerLevelNextBtn.transform.parent.parent.GetChild(1).gameObject.SetActive(false);
			txtUpgradePowerLevelNextPrice.text = TranslationsManager.Translate("key_full");
			btnUpgradePower.interactable = false;
		}
		else
		{
			upgradesPowerBarNextLevel.gameObject.SetActive(true);
			txtUpgradePowerLevelNext.transform.parent.gameObject.SetActive(true);
			txtUpgradePowerNextLevelGain.gameObject.SetActive(true);
			txtUpgradePowerLevelNextBtn.transform.parent.gameObject.SetActive(true);
			txtUpgradePowerLevelNextBtn.transform.parent.parent.GetChild(1).gameObject.SetActive(true);
			txtUpgradePowerLevelNextPrice.text = d.NextPowerUpgradePrice.points.ToString();
			txtUpgradePowerNextLevelGain.text = string.Format("+{0}%", d.PowerNextLevelProcentage);
			// The next level is shown as level + 2 because display levels are level + 1.
			txtUpgradePowerLevelNext.text = (d.powerLevel + 2).ToString();
			txtUpgradePowerLevelNextBtn.text = (d.powerLevel + 2).ToString();
			if (PlayerData.CanBuyItemWithPrice(d.NextPowerUpgradePrice))
			{
				btnUpgradePower.interactable = true;
				txtUpgradePowerLevelNextPrice.color = Color.white;
			}
			else
			{
				txtUpgradePowerLevelNextPrice.color = Color.red;
			}
		}
		if (d.speedLevel >= DroneData.droneUpgradesValues.Length - 1)
		{
			upgradesSpeedBarNextLevel.gameObject.SetActive(false);
			txtUpgradeSpeedLevelNext.transform.parent.gameObject.SetActive(false);
			txtUpgradeSpeedNextLevelGain.gameObject.SetActive(false);
			txtUpgradeSpeedLevelNextBtn.transform.parent.gameObject.SetActive(false);
			txtUpgradeSpeedLevelNextBtn.transform.parent.parent.GetChild(1).gameObject.SetActive(false);
			txtUpgradeSpeedLevelNextPrice.text = TranslationsManager.Translate("key_full");
			btnUpgradeSpeed.interactable = false;
		}
		else
		{
			upgradesSpeedBarNextLevel.gameObject.SetActive(true);
			txtUpgradeSpeedLevelNext.transform.parent.gameObject.SetActive(true);
			txtUpgradeSpeedNextLevelGain.gameObject.SetActive(true);
			txtUpgradeSpeedLevelNextBtn.transform.parent.gameObject.SetActive(true);
			txtUpgradeSpeedLevelNextBtn.transform.parent.parent.GetChild(1).gameObject.SetActive(true);
			txtUpgradeSpeedLevelNextPrice.text = d.NextSpeedUpgradePrice.points.ToString();
			txtUpgradeSpeedNextLevelGain.text = string.Format("+{0}%", d.SpeedNextLevelProcentage);
			txtUpgradeSpeedLevelNext.text = (d.speedLevel + 2).ToString();
			txtUpgradeSpeedLevelNextBtn.text = (d.speedLevel + 2).ToString();
			if (PlayerData.CanBuyItemWithPrice(d.NextSpeedUpgradePrice))
			{
				btnUpgradeSpeed.interactable = true;
				txtUpgradeSpeedLevelNextPrice.color = Color.white;
			}
			else
			{
				txtUpgradeSpeedLevelNextPrice.color = Color.red;
			}
		}
		for (int i = 0; i < 4; i++)
		{
			// Star i shows when map_id is at least i, so map_id 0 shows one star and 3 shows all
			// four.
			droneGarageStarsParent.GetChild(i).gameObject.SetActive(d.map_id >= i);
		}

		// Next and previous are hidden at the ends of the bought list, using the 0-based position.
		if (droneIndex >= boughtDronesIndexes.Count - 1)
		{
			btnDroneGarageNextDrone.SetActive(false);
		}
		else btnDroneGarageNextDrone.SetActive(true);
		if (droneIndex == 0)
		{
			btnDroneGaragePreviousDrone.SetActive(false);
		}
		else btnDroneGaragePreviousDrone.SetActive(true);
		// Reapplies the current tab so its contents match the newly shown drone.
		OnDroneGarageChangeTab(currentGarageTab);
	}

	private void PopulateAllGarageDronesScroller()
	{
		// Rebuilt from scratch; the order of this list defines the garage page order.
		boughtDronesIndexes.Clear();
		float ratio = ((float)Screen.height / (float)Screen.width);
		float canvasWidth = droneGarageScrollerSnap.transform.root.GetComponent<RectTransform>().rect.width;
		// Same 670/800 page width rule as the shop. At the 0.6 ratio, the scrollers keep their
		// preset widths.
		float defaultWidth = Mathf.RoundToInt(670f * canvasWidth / 800f);
		if (ratio != 0.6f)
		{
			droneGarageScrollerSnap.ScreenWidth = (int)defaultWidth;
			// Small picker pages are 255/800 of the canvas. For 1000 wide: 319, minPosition =
			// -159.5 and maxPosition = 319 * 21 - 159.5 = 6539.5, sized for 21 pages.
			float smallWidth = Mathf.RoundToInt(255f * canvasWidth / 800f);
			smallBodiesScrollerSnap.ScreenWidth = smallBasesScrollerSnap.ScreenWidth = (int)smallWidth;
			smallBodiesScrollerSnap.minPosition = smallBasesScrollerSnap.minPosition = -smallBodiesScrollerSnap.ScreenWidth / 2f;
			smallBodiesScrollerSnap.maxPosition = smallBasesScrollerSnap.maxPosition = smallBodiesScrollerSnap.ScreenWidth * 21 - smallBodiesScrollerSnap.ScreenWidth / 2f;

			int smallPagesCount = smallBodiesScrollerSnap.MainScrollRect.transform.childCount;
			for (int i = 0; i < smallPagesCount; i++)
			{
				smallBodiesScrollerSnap.MainScrollRect.transform.GetChild(i).GetComponent<LayoutElement>().preferredWidth = (int)smallWidth;
				smallBasesScrollerSnap.MainScrollRect.transform.GetChild(i).GetComponent<LayoutElement>().preferredWidth = (int)smallWidth;
			}
		}
		
		int count = droneGarageScrollerSnap.MainScrollRect.transform.childCount;
		int counter = 0;
		// Garage child i is paired with allDrones[i], so there must be no more children than
		// drones.
		for (int i = 0; i < count; i++)
		{
			Drone d = DroneData.allDrones[i];
			GameObject t = droneGarageScrollerSnap.MainScrollRect.transform.GetChild(i).gameObject;
			if (d.isBought)
			{
				t.SetActive(true);
				PopulateSingleDroneImages(i, t.transform);
				boughtDronesIndexes.Add(d.droneIndex);
				// Moving page i to position counter (at most i) leaves later positions untouched,
				// so GetChild(i + 1) is still the next unvisited page. Bought pages end up first
				// in drone order, and each is repainted from its drone, so on a rebuild it does
				// not matter which page object lands where.
				t.transform.SetSiblingIndex(counter);
				counter++;
			}
			else
			{
				t.SetActive(false);
			}
			if (ratio != 0.6f)
			{
				t.GetComponent<LayoutElement>().preferredWidth = (int)defaultWidth;
			}
		}
		// Scroll bounds cover only the bought drones. With width 838 and 3 bought: -419 to 838 * 3
		// - 419 = 2095.
		droneGarageScrollerSnap.minPosition = -droneGarageScrollerSnap.ScreenWidth / 2f;
		droneGarageScrollerSnap.maxPosition = droneGarageScrollerSnap.ScreenWidth * (boughtDronesIndexes.Count) - droneGarageScrollerSnap.ScreenWidth / 2f;
		droneGarageScrollerSnap.Screens = boughtDronesIndexes.Count;
		// Opens on the selected drone's 1-based page and then resets to the stats tab.
		droneGarageScrollerSnap.SetScreen(boughtDronesIndexes.IndexOf(PlayerData.SelectedDroneIndex) + 1);
		btnDroneGarageStatsTab.OnClickDown.Invoke();
		int smallPickerPagesCount = smallBodiesScrollerSnap.MainScrollRect.transform.childCount;
		// Small picker child i shows part i + 15; child 0 is the default part slot, whose sprite
		// is set for each drone. The garage may be closed (a sale from the shop), so inactive
		// pages count too.
		for (int i = 1; i < smallPickerPagesCount; i++)//not 0 for default part
		{
			smallBodiesScrollerSnap.MainScrollRect.transform.GetChild(i).GetComponentInChildren<Image>(true).sprite = Resources.Load<Sprite>(DroneData.allDroneBodies[i + 15].smallImagePath);
			smallBasesScrollerSnap.MainScrollRect.transform.GetChild(i).GetComponentInChildren<Image>(true).sprite = Resources.Load<Sprite>(DroneData.allDroneBases[i + 15].smallImagePath);
		}
	}
	#endregion
}
