using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;

//This class contains menu scene
public partial class MenuSceneScript : MonoBehaviour {

	/////////////////////////Ad Stuff//////////////////////
	
	//called on green toolbox clicked
	//shows video, if unavailable then process reward immediately
	public void ShowGreenToolboxVideoAd(){
		//in case the user reached daily quota
		if(PlayerData.HadReachedDailyAdQuota){
            // Once the daily ad quota is reached, no counter moves and no ad or reward runs.
            UI_Helper.ShowScreenMessage(
                "You have riched the max daily quota",
                Screen.height / 2,
                4.0f,
                freeTimerToolboxWindow.transform.root
            );
			return;
		}
		//in case the app is running in editor
		if(Application.isEditor)
		{
			// In the editor the reward is granted straight away, because no ad video is played
			// there.
			ProcessRewardAfterVideo ();
			PlayerData.DailyGreenToolboxesUsedCounter++;
			PlayerData.GreenToolboxesUsedCounter++;
			return;
		}
		// Both counters go up when the ad is requested, not when it finishes, so they count every
		// attempt.
		PlayerData.DailyGreenToolboxesUsedCounter++;
		PlayerData.GreenToolboxesUsedCounter++;
		PlayVideoAd ();
	}
	
	////////////Crazy Chest Buttons and logic//////////////

	//called after showing and closing the green toolbox rewards window
	public void OnGreenChestRewardDone(){
		greenTimerToolboxWindow.gameObject.SetActive(false);
		ShowSideMenu ();
		PopulateHeader ();
	}
	
	//hadle updating the free crazy chest remaining time through out the game
	private void UpdateChestRewardTimer()
	{
        // A countdown at or below zero is finished. EnableChestReward sets it to -1, so the count
        // stops and EnableChestReward is not called again every tick.
        if (!leftSideMenuParent.gameObject.activeSelf || PlayerData.RemainingTimeUntillFreeChest <= 0)
            return;
		
		if(PlayerData.RemainingTimeUntillFreeChest > 0){
			chestRemainingTimeSpan = TimeSpan.FromSeconds(PlayerData.RemainingTimeUntillFreeChest);
			// Hours wrap at 24 because TimeSpan.Hours is used. That is enough for the 4-hour cycle
			// set on collect.
			txtChestRemainingTime.text = string.Format ("{0:00}:{1:00}:{2:00}",
			                                            chestRemainingTimeSpan.Hours,
			                                            chestRemainingTimeSpan.Minutes,
			                                            chestRemainingTimeSpan.Seconds);
			// The text turns green while unlocked. This puts it back to white on every 20th frame
			// once a new countdown is running.
			if(Time.frameCount%20 == 0 && txtChestRemainingTime.color != Color.white)
				txtChestRemainingTime.color = Color.white;
		}
		// Each call takes off one fixed timestep, so the countdown follows how often this method
		// is called, not wall time.
		PlayerData.RemainingTimeUntillFreeChest -= Time.fixedDeltaTime;
		if(PlayerData.RemainingTimeUntillFreeChest <= 0)
			EnableChestReward();
	}
	
	//called from the time update function or from getting the remaining time
	//function, shows the chest reward counter
	private void EnableChestReward()
	{
		// -1 marks the chest as unlocked. Collecting is allowed whenever the value is at or below
		// zero.
		PlayerData.RemainingTimeUntillFreeChest = -1;
		txtChestRemainingTime.text = TranslationsManager.Translate("key_unlocked");
		txtChestRemainingTime.color = PlayerData.GameGreenLightColor;
		// Until now the animator was off; OnFreeChestRewardClicked turns it off again and resets
		// the transform.
		animatorTimerChest.enabled = true;
		//in case the splash screen is showing, add it to layers to glow
		//layers glow mechanism would commence at the splash screen end
		if(splashScreen.activeSelf)
			timerChestGlow = true;
		else
			GlowChest (baTimerChest);
	}
	
	//call web function to get remaining time from server
	private void CallGetChestRewardRemainingTime()
	{
		// The server holds the real remaining time. The local value only counts down between
		// server reads.
		WebCommunication.instance.Call (WebCommunication.instance.checkChestRewardRemainingTIme, new Dictionary<string, string>
        {
            { "name", PlayerData.MyName }
        }, GetChestRewardRemainingTimeCallback, true);
	}
	private void GetChestRewardRemainingTimeCallback(string result)
	{
		// The server reply must be a plain number of seconds. Anything else is treated as an
		// error.
		if (!float.TryParse (result, out PlayerData.RemainingTimeUntillFreeChest)) 
		{
			// On a parse failure the chest UI is hidden, and -1 also sends the flow into
			// EnableChestReward below.
			PlayerData.RemainingTimeUntillFreeChest = -1;
			leftSideMenuParent.gameObject.SetActive(false);
			Debug.Log ("Error in getting chest remaining time  : " + result);
		}
		if (PlayerData.RemainingTimeUntillFreeChest <= 0) 
			EnableChestReward ();
        // This runs whatever the reply was, so a server error never stops the splash screen from
        // reaching 100%.
        splashScreenPercent = 100;
    }
	
	//called when chest button clicked
	public void OnFreeChestRewardClicked()
	{
		// The 4 passed to the message matches the 4-hour cycle set further down.
		if (PlayerData.RemainingTimeUntillFreeChest > 0) {
            UI_Helper.ShowScreenMessage(
                string.Format(TranslationsManager.Translate("key_free_toolbox_cannot_collect"), 4), 
                Screen.height / 2, 
                4.0f,
                freeTimerToolboxWindow.transform.root
            );
			return;
		}
		// The hand only shows during the menu tutorial. Its second child is hidden once the chest
		// has been tapped.
		if (unlockedChestHand.activeSelf)
			unlockedChestHand.transform.GetChild (1).gameObject.SetActive (false);
        PlayerData.CollectedYellowToolboxes++;
        AudioManager.PlaySound (Sounds.OpenToolbox);
		HideSideMenu ();
		Price price = PlayerData.GetFreeTimerChestPrize ();
        if (price.diamonds != 0) {
			newDiamonds = true;
			PlayerData.IncrementDiamonds ((int)price.diamonds);
		}
		if (price.points != 0) {
			newCoins = true;
			PlayerData.IncrementPoints ((int)price.points);
		}
		// Stats are sent only after both the diamonds and the points have been added, so one sync
		// carries the whole prize.
		WebCommunication.instance.SendStats ();
		//call server to upadte the chest time if the timer is done (not lobby reward) 
		WebCommunication.instance.Call (WebCommunication.instance.updateFreeChestRemainingTime, new Dictionary<string, string>
        {
            { "name", PlayerData.MyName }
        }, null, true);
		// This is a local copy of the new cycle: 4 * 60 * 60 = 14400 seconds, shown as 04:00:00.
		PlayerData.RemainingTimeUntillFreeChest = 4 * 60 * 60;
		// The animator is turned off first, then the transform is reset, so the chest does not
		// stay in a mid-animation pose.
		animatorTimerChest.enabled = false;
		RectTransform rt = animatorTimerChest.GetComponent<RectTransform> ();
		rt.offsetMax = Vector2.zero;
		rt.offsetMin = Vector2.zero;
		rt.localScale = Vector3.one;
		rt.rotation =  Quaternion.identity;
		//show reward window
		freeTimerToolboxWindow.rewardItemOne = (int)price.points;
		freeTimerToolboxWindow.rewardItemTwo = (int)price.diamonds;
		freeTimerToolboxWindow.gameObject.SetActive (true);
	}
	
	//called after showing and closing the toolbox rewards window
	public void OnFreeChestRewardDone()
	{
		freeTimerToolboxWindow.gameObject.SetActive (false);
		//if the was a hand than this is the tutorial, move it and the player state
		if(unlockedChestHand.activeSelf)
		{
			// The UI and the saved tutorial state both move to step 2, so a restart resumes at the
			// same step.
			ShowMenuTutorialState (2);
			PlayerData.MenuTutorialState = 2;
		}
		ShowSideMenu ();
		PopulateHeader ();
	}
	
	///////////Crates Chest Btn and logic///////////////

	//called on game launch and on chest get
	private void InitCratesChestReward()
	{
		// A running cycle timer takes priority. The crate count only matters once the timer has
		// run out.
		if (PlayerData.RemainingTimeUntillNextCratesChestCycle <= 0) {
			//check if the player collected all the
			//crates to unlock the chest
			if (PlayerData.GatheredChestCrates >= PlayerData.CratesChestTargetAmount) {
				txtCratesChestText.alignment = TextAnchor.LowerRight;
				cratesChestIcon.SetActive (false);
				txtCratesChestText.color = PlayerData.GameGreenColor;
				txtCratesChestText.text = TranslationsManager.Translate ("key_unlocked");
				animatorCratesChest.enabled = true;
				// The glow is only flagged here. It is started elsewhere, e.g. once the splash
				// screen ends.
				cratesChestGlow = true;
            } else
                SetCratesChestCounterOn();
		} else {
			txtCratesChestText.alignment = TextAnchor.LowerCenter;
			cratesChestIcon.SetActive (false);
			txtCratesChestText.color = Color.white;
			animatorCratesChest.enabled = false;
			// The local countdown is copied from PlayerData and then ticked by
			// UpdateCratesChestRewardTimer.
			cratesChestRemainingTime = PlayerData.RemainingTimeUntillNextCratesChestCycle;
		}
	}
	
	//function to glow chest with a two color/alpha images callback system
	private void GlowChest(BetweenAlpha baChest)
	{
		// GlowingImage is turned off so it does not fight the alpha tween. Factor 0 restarts the
		// tween from its start.
		baChest.GetComponent<GlowingImage> ().enabled = false;
		baChest.enabled = true;
		baChest.Factor = 0;
		baChest.PlayForward ();
	}
	
	private void SetCratesChestCounterOn()
	{
		txtCratesChestText.alignment = TextAnchor.LowerRight;
		animatorCratesChest.enabled = false;
		txtCratesChestText.color = Color.white;
		cratesChestIcon.SetActive (true);
		// At zero the text is set directly. Otherwise the rolling number animates to the new count
		// with a "/target" suffix, e.g. "3/10".
		if (PlayerData.GatheredChestCrates == 0) {
			txtCratesChestText.text = string.Format ("{0}/{1}", PlayerData.GatheredChestCrates, PlayerData.CratesChestTargetAmount);
		} else {
			RollingNumberEffect rln = txtCratesChestText.GetComponent<RollingNumberEffect> ();
			string suffix = string.Format ("/{0}", PlayerData.CratesChestTargetAmount);
			rln.UpdateNumber (PlayerData.GatheredChestCrates, 1, string.Empty, suffix);
		}
	}
	private void UpdateCratesChestRewardTimer()
	{
		// The countdown only runs while the left side menu is visible, so it pauses while the menu
		// is hidden.
		if (!leftSideMenuParent.gameObject.activeSelf || cratesChestRemainingTime <= 0) 
			return;
		
		if (cratesChestRemainingTime > 0) {
			cratesRewardChestTimeSpan = TimeSpan.FromSeconds(cratesChestRemainingTime);
			txtCratesChestText.text = string.Format ("{0:00}:{1:00}:{2:00}",
			                                         cratesRewardChestTimeSpan.Hours,
			                                         cratesRewardChestTimeSpan.Minutes,
			                                         cratesRewardChestTimeSpan.Seconds);
		}
		cratesChestRemainingTime -= Time.fixedDeltaTime;
		// When the cycle ends, the crate counter shows again rather than the unlocked state.
		// Unlocking needs the crate target.
		if(cratesChestRemainingTime <= 0)
			SetCratesChestCounterOn();
	}
	//called when reward chest button clicked
	public void OnCratesChestRewardClicked()
	{
		// The 2 passed to the message matches the length of a crates cycle as worded in that
		// translation.
		if (PlayerData.RemainingTimeUntillNextCratesChestCycle > 0) {
            UI_Helper.ShowScreenMessage(
                string.Format(TranslationsManager.Translate("key_crates_toolbox_cannot_collect"), 2), 
                Screen.height / 2, 
                4.0f,
                freeTimerToolboxWindow.transform.root
            );
			return;
		}
		else if (PlayerData.GatheredChestCrates < PlayerData.CratesChestTargetAmount) {
			// Example: with a target of 10 and 7 gathered, the message asks for 3 more.
			int cratesLeft = PlayerData.CratesChestTargetAmount - (int)PlayerData.GatheredChestCrates;
            UI_Helper.ShowScreenMessage(
                string.Format(TranslationsManager.Translate("key_crates_toolbox_deliver"), cratesLeft),
                Screen.height / 2, 
                4.0f,
                freeTimerToolboxWindow.transform.root
            );
			return;
		}
		HideSideMenu ();
        PlayerData.CollectedRedToolboxes++;
        Price price = PlayerData.GetWinChestPrize ();
        if (price.diamonds != 0) {
            newDiamonds = true;
            PlayerData.IncrementDiamonds((int)price.diamonds);
        }
        if (price.points != 0) {
            newCoins = true;
            PlayerData.IncrementPoints((int)price.points);
        }
		WebCommunication.instance.SendStats ();
		animatorCratesChest.enabled = false;
		RectTransform rt = animatorCratesChest.GetComponent<RectTransform> ();
		rt.offsetMax = Vector2.zero;
		rt.offsetMin = Vector2.zero;
		rt.localScale = Vector3.one;
		rt.rotation =  Quaternion.identity;
		//reset chest win status
		PlayerData.ResetCratesChestTimer ();
		// The gathered crates are cleared so the next cycle starts counting from zero.
		PlayerData.GatheredChestCrates = 0;
		cratesChestRemainingTime = PlayerData.RemainingTimeUntillNextCratesChestCycle;
		InitCratesChestReward ();
		//show reward window
		cratesToolboxWindow.rewardItemOne = (int)price.points;
		cratesToolboxWindow.rewardItemTwo = (int)price.diamonds;
		cratesToolboxWindow.gameObject.SetActive (true);
	}
	
	//called after showing and closing the toolbox rewards window
	public void OnCratesChestRewardDone()
	{
		cratesToolboxWindow.gameObject.SetActive (false);
		ShowSideMenu ();
		PopulateHeader ();
	}
	
	///////////ChestWindow and logic///////////////
	
	//called to populate chest window achievements
	private void PopulateAchievementsWindow()
	{
        // The list is scrolled back to the top each time it is opened.
        achievementsWindow
            .GetComponentInChildren<ScrollRect>()
            .verticalNormalizedPosition = 1;
        AchievementUIItem[] allchievementUIItem = achievementsWindow.GetComponentsInChildren<AchievementUIItem>();
        for (int i = 0, itemsCount = allchievementUIItem.Length; i < itemsCount; i++)
        {
            // There are more UI items than achievements; the extra ones are hidden. If there are
            // fewer items than achievements, the rest are not shown.
            if (i >= PlayerData.allAchievements.Length)
                allchievementUIItem[i].gameObject.SetActive(false);
            else
            {
                allchievementUIItem[i].gameObject.SetActive(true);
                allchievementUIItem[i].Populate(PlayerData.allAchievements[i]);
            }
        }
	}
	
	//the machanism of the smooth left and right elements slide
	private IEnumerator HideSideElements()
	{
		// StartCoroutine runs this body up to the first yield before the caller stores the new
		// handle. So this still holds the previous slide, which is stopped here so two slides do
		// not fight.
		if(sideMovingEnumerator != null)
			StopCoroutine (sideMovingEnumerator);
		// The SmoothDamp velocities are cleared so each slide starts from rest, whatever the
		// stopped slide left behind.
		refSideSpeedChestParent = Vector2.zero;
		refSideSpeedSideMenuParent = Vector2.zero;
		// The menus are pushed 1.2 widths off screen so no edge or shadow stays visible.
		Vector2 sideChestTargetPosition = new Vector2 (-leftSideMenuParent.rect.width * 1.2f, 0);
		Vector2 sideMenuTargetPosition = new Vector2 (rightSideMenuParent.rect.width * 1.2f, 0);
		// The loop stops within 4 units of the target, then the position is snapped, because
		// SmoothDamp only approaches the target and never quite reaches it.
		while (Mathf.Abs( leftSideMenuParent.anchoredPosition.x - sideChestTargetPosition.x) > 20f*0.2f) {
			leftSideMenuParent.anchoredPosition = Vector2.SmoothDamp (leftSideMenuParent.anchoredPosition, 
			                                                          sideChestTargetPosition,
			                                                          ref refSideSpeedChestParent, sideElementsDampTime);
			rightSideMenuParent.anchoredPosition = Vector2.SmoothDamp (rightSideMenuParent.anchoredPosition, 
			                                                           sideMenuTargetPosition,
			                                                           ref refSideSpeedSideMenuParent, sideElementsDampTime);
			yield return new WaitForEndOfFrame ();
		}
		leftSideMenuParent.anchoredPosition = sideChestTargetPosition;
		rightSideMenuParent.anchoredPosition = sideMenuTargetPosition;
	}
	private IEnumerator ShowSideElements()
	{
		if(sideMovingEnumerator != null)
			StopCoroutine (sideMovingEnumerator);
		refSideSpeedChestParent = Vector2.zero;
		refSideSpeedSideMenuParent = Vector2.zero;
		// The menus are put off screen first, so the slide-in always starts from the same place
		// even if a hide was cut short.
		leftSideMenuParent.anchoredPosition = new Vector2 (-leftSideMenuParent.rect.width * 1.2f, 0);
		rightSideMenuParent.anchoredPosition = new Vector2 (rightSideMenuParent.rect.width * 1.2f, 0);
		while (Mathf.Abs(leftSideMenuParent.anchoredPosition.x) > 20f*0.2f) {
			leftSideMenuParent.anchoredPosition = Vector2.SmoothDamp (leftSideMenuParent.anchoredPosition, 
			                                                          new Vector2(0,0),
			                                                          ref refSideSpeedChestParent, sideElementsDampTime);
			rightSideMenuParent.anchoredPosition = Vector2.SmoothDamp (rightSideMenuParent.anchoredPosition, 
			                                                           new Vector2(0,0),
			                                                           ref refSideSpeedSideMenuParent, sideElementsDampTime);
			yield return new WaitForEndOfFrame ();
		}
		leftSideMenuParent.anchoredPosition = new Vector2(0,0);
		rightSideMenuParent.anchoredPosition = new Vector2(0,0);
	}
	//public call
	public void HideSideMenu()
	{
		sideMovingEnumerator = StartCoroutine (HideSideElements ());
	}
	public void ShowSideMenu()
	{
		sideMovingEnumerator = StartCoroutine (ShowSideElements ());
	}
    ////////////header and notifications logic////////////
    
    private void SetNotifications()
    {
        unclaimedAchievement.SetActive(PlayerData.HasUnclaimedAchievements());
        newMapUnlockedNotification.SetActive(PlayerData.HasUnlockedNewMap);
        newDroneUnlockedNotification.SetActive(PlayerData.HasUnlockedNewDrones);
        newDroneUnlockedNotificationMiddleMenu.SetActive(PlayerData.HasUnlockedNewDrones);
    }
    
    //function to show the header with animation
	private void ShowHeader()
	{
		headerBetweenPos.Factor = 0;
		headerBetweenPos.PlayForward();
	}
	
	//function to hide the header with animation
	private void HideHeader()
	{
		headerBetweenPos.Factor = 1;
		headerBetweenPos.PlayReverse();
	}

	
	///////////////Animation Logic///////////////
	
	private void UpdateMainButtonAnimations()
	{
		// When the timer runs out while the main window is hidden, it stays at or below zero. An
		// animation then plays as soon as the window is shown again.
		if (mainButtonAnimationsTimer > 0)
			mainButtonAnimationsTimer -= Time.fixedDeltaTime;
		else if (mainWindow.gameObject.activeSelf) {
			ResetMainButtonTimer ();
			PlayRandomButtonAnimation ();
		}
	}
	//called when player clicks HQ btn, and when the main tutorial state changes
	private void ResetMainButtonTimer()
	{
		// The next idle animation is delayed by a random time between the min and max fields.
		mainButtonAnimationsTimer = UnityEngine.Random.Range (mainButtonAnimationsTimerMin, mainButtonAnimationsTimerMax);
	}
	
	//hanldes playing a random animation
	private void PlayRandomButtonAnimation()
	{
		int index = UnityEngine.Random.Range (0, mainButtonAnimations.Length);
		Animator anim = mainButtonAnimations [index];
		anim.enabled = true;
		// The animator is turned on only when it plays. ResetAllAnimatedButtons turns it off
		// again.
		anim.Play ("MainState");
	}
	
	private IEnumerator ResetAllAnimatedButtons()
	{
		int count = mainButtonAnimations.Length;
		for (int i = 0; i < count; i++) {
			// Rebind clears the animator's state, and the offsets are reset by hand so no posed
			// values remain. One button is done per frame to spread the cost.
			mainButtonAnimations [i].Rebind ();
			mainButtonAnimations [i].enabled = false;
			ResetOffsets (mainButtonAnimations [i].gameObject);
			yield return new WaitForEndOfFrame ();
		}
	}
	private void ResetOffsets(GameObject uiObject)
	{
		RectTransform[] allRt = uiObject.GetComponentsInChildren<RectTransform> ();
		for (int i = 0, count = allRt.Length; i < count; i++) {
			RectTransform rt = allRt [i];
			rt.offsetMax = Vector2.zero;
			rt.offsetMin = Vector2.zero;
			rt.rotation = Quaternion.identity;
			rt.localScale = Vector3.one;
			Image img = rt.GetComponent<Image> ();
			// Images that the animation left disabled are turned back on.
			if (img != null && !img.enabled) {
				img.enabled = true;
			}
		}
	}
	
	////////////Maps Popups Functions/////////////////

	private void PopulateMapsBars()
	{
		// Map ids run from 0 to 3, so at id 3 there is no next map and the progress bar is hidden.
		if (PlayerData.UnlockedMapId < 3) {
			imgMapsButtonImage.sprite = Resources.Load<Sprite> (string.Format("Maps/MapIcon_{0}", PlayerData.UnlockedMapId));
			imgMapsButtonProgress.transform.parent.gameObject.SetActive (true);
			imgMapsButtonProgress.fillAmount = PlayerData.NextMapProgress;
			// Progress runs from 0 to 1. For example, 0.375 shows as 38%.
			txtMapsButtonProgress.text = string.Format("{0:0}%", PlayerData.NextMapProgress * 100);
		} else {
			imgMapsButtonImage.sprite = Resources.Load<Sprite> (string.Format ("Maps/MapIcon_{0}", PlayerData.UnlockedMapId));
			imgMapsButtonProgress.transform.parent.gameObject.SetActive (false);
			imgMapsButtonProgress.fillAmount = 1;
			txtMapsButtonProgress.text = "100%";
		}
		imgMultiplayerMapImage.sprite = Resources.Load<Sprite> (string.Format ("Maps/MapIcon_{0}", PlayerData.UnlockedMapId));
		txtMulitplayerMapName.text = PlayerData.MapIdToName (PlayerData.UnlockedMapId);
		for (int i = 0; i < 4; i++) {
			Image img = allMapsProgressImages [i];
			float progress = PlayerData.GetMapProgress ((uint)i);
			//if map has progress and is locked than show the progress UI
			if (progress < 1 && i != PlayerData.UnlockedMapId && i > PlayerData.UnlockedMapId) {
				img.transform.parent.transform.parent.GetComponent<Text> ().enabled = false;
				img.transform.parent.gameObject.SetActive (true);
				img.fillAmount = progress;
			} else {
				img.transform.parent.transform.parent.GetComponent<Text> ().enabled = true;
				img.transform.parent.gameObject.SetActive (false);
			}
			txtsMapsThresholds [i].text = string.Format ("<color=#00BB11FF>{0}+</color>", PlayerData.mapsThresholds [i]);
			txtsMapsUnlockBonuses [i].text = string.Format ("<color=#FFE167FF>{0}</color>", PlayerData.GetMapRewardAmount (i));
			// The first child of each threshold's parent marks the currently unlocked map.
			txtsMapsThresholds [i].transform.parent.GetChild (0).gameObject.SetActive (PlayerData.UnlockedMapId == i);
		}
	}
	
	//handling new map unlock and hide previous map
	private void EnableEnvironment()
	{
		// Below tutorial state 4, the tutorial environment (child 4) is shown instead of any map.
		if (PlayerData.TutorialState < 4) {			//if original tutorial state
			for (int i = 0; i < 4; i++)
				mapEnvironmentParent.GetChild (i).gameObject.SetActive (false);
			mapEnvironmentParent.GetChild (4).gameObject.SetActive (true);
		} else {
			for (int i = 0; i < 4; i++) {
				mapEnvironmentParent.GetChild (i).gameObject.SetActive (PlayerData.UnlockedMapId == i);
				if (PlayerData.UnlockedMapId == i)
					environmentAudioSources = mapEnvironmentParent.GetChild (i).GetComponentsInChildren<AudioSource> ();
			}
		}
	}

	
	/////////////////Scene Reward Animation///////////////////
	//shows animated reward menu for cards and map unlock
	
	private IEnumerator ShowNewMapReward(int amount)
	{
		yield return new WaitForSeconds (0.2f);
        AudioManager.PlaySound (Sounds.Reward);
		newMapRewardWindow.SetActive (true);
		// The background starts at zero scale so the pulse grows it from nothing.
		newMapRewardBackground.localScale = Vector3.zero;
		StartCoroutine (StartSinglePulse (newMapRewardBackground, 0.1f, 1.2f,true,0));
        
        rlnNewMapRewardRollingText.UpdateNumber(amount, 1, string.Empty, string.Empty);
		//increment coins for new map unlock
		newCoins = true;
		// Points are added and synced here, not when the window closes.
		PlayerData.IncrementPoints (amount);
		WebCommunication.instance.SendStats ();
	}
	
	//called on clicking the first card maps window  to magnify
	//the map image and show its data
	//called again to unmagnify and restore UI
	public void OnMapPreviewClicked(int id)
	{
		mapPreviewImage.sprite = Resources.Load<Sprite> (string.Format ("Maps/MapPreview_{0}", id));
		BetweenScale bs = mapPreviewImage.GetComponent<BetweenScale> ();
		bs.Factor = 0;
		bs.PlayForward ();
		txtMapsPowerUpsMapsPreview.text = string.Format ("{0} : <color=#FFE167FF>{1}</color>", 
		                                                 TranslationsManager.Translate ("key_powerups"),
		                                                 PlayerData.mapPowerUps [id]);
		Vector2 respawn = PlayerData.mapPowerUpRespawnTime [id];
		txtMapsPowerUpsRespawnMapsPreview.text = string.Format ("{0} : <color=#FFE167FF>{1}-{2} sec</color>",
		                                                       TranslationsManager.Translate ("key_powerup_respawn_time"),
		                                                       respawn.x, respawn.y);
		txtMapsCratesMapsPreview.text = string.Format ("{0}: <color=#FFE167FF>{1}</color>",
		                                               TranslationsManager.Translate ("key_crates"),
		                                               PlayerData.mapCrates [id]);
		Vector2 cratesRespawn = PlayerData.mapCratesRespawnTime [id];
		txtMapsCratesRespawnMapsPreview.text = string.Format ("{0} : <color=#FFE167FF>{1}-{2} sec</color>",
		                                          TranslationsManager.Translate ("key_crates_respawn_time"),
		                                          cratesRespawn.x, cratesRespawn.y);
	}
	
	//called at Awake when windows created only
	//handle the maps screens
	public IEnumerator PopulateMapsWindow()
	{
		//move all map preview window in the maps scroller to
		//a sub parent bt images count, to prepare it for animation
		//holding
		mapsSubParents = new GameObject[5];
		for (int i = 0; i < 5; i++)
			mapsSubParents[i] = mapsScrollerSnap.MainScrollRect.transform.GetChild(i).gameObject;
        // Waiting one frame lets the layout group place the maps before the auto layout is turned
        // off. They then keep those positions while being scaled.
        yield return new WaitForEndOfFrame();
        //disable the auto layout for maps to let
        //image scaling kick in
        mapsScrollerSnap
            .MainScrollRect
            .GetComponent<ContentSizeFitter>()
            .enabled = false;
        mapsScrollerSnap
            .MainScrollRect
            .GetComponent<HorizontalLayoutGroup>()
            .enabled = false;
		//populate the map drone and powerup UI inside each map
		//these UI elements are pre created in the inspector
		PopulateMapsPowerUps ();
        yield return new WaitForEndOfFrame();
        // Splash progress goes up by 17 in all: 1 here and 1 for each of the 16 drone image
        // groups.
        splashScreenPercent += 1;
		for (int i = 0; i < 16; i++)
        {
			PopulateSingleDroneImages(i, mapDronesParents[i], true, true);
            // One drone group is built per frame to keep frames short while the splash screen
            // shows.
            yield return new WaitForEndOfFrame();
            splashScreenPercent += 1;
        }
	}
	
	//handle map Power Ups
	private void PopulateMapsPowerUps()
	{
		// There is one slot counter per map, so each power-up goes into its map's next free child.
		// requiredMap must be 0 to 3, and each map needs enough children.
		int[] counters = new int[4];
		for (int i = 0, count = PlayerData.AllPowerUps.Count; i < count; i++) 
		{
			int requiredMapPowerUp = PlayerData.AllPowerUps [i].requiredMap;
			Image img = mapPowerUpsParents [requiredMapPowerUp].GetChild (counters [requiredMapPowerUp]).GetComponent<Image>();
            img.gameObject.SetActive(true);
            img.sprite = allPowerUpsSprites [i];
			img.raycastTarget = true;
            ButtonStateManager btnState;
            // An existing ButtonStateManager is reused, so calling this again does not add
            // duplicate handlers.
            if (img.GetComponent<ButtonStateManager>() == null)
                btnState = img.gameObject.AddComponent<ButtonStateManager>();
            else
                btnState = img.GetComponent<ButtonStateManager>();

            btnState.onClickUp = powerUpPopupScript.ShowPowerUpInfo;
            // The handler gets the power-up's index in AllPowerUps, which is also its sprite
            // index.
            btnState.upActionParameter = i;
            counters [requiredMapPowerUp]++;
		}
	}
	
	//called when player clicks a map drone info button
	//to populate the info window
	public void OnMapsDroneInfoClicked(int id)
	{
		arenaDroneItemPopup.Populate(DroneData.allDrones [id], this);
		mapsDroneInfoPopup.enabled = true;
		mapsDroneInfoPopup.Factor = 0;
		mapsDroneInfoPopup.PlayForward ();
	}
	
	//called from the maps scroller to hide and show only 3
	//maps views, since all of them are overlayed from top to bottom
	//to help pre- animation holding
	public void OnMapsScrollerSnap(int screen)
	{
		for (int i = 0; i < 5; i++) {
			// Screens are 1-based. Example: for screen 3, sub parents 1 to 3 (maps 2 to 4) stay
			// active and the rest are hidden.
			int mappedScreen = i + 1;
			if (mappedScreen != screen && 
			    mappedScreen != screen - 1 && 
			    mappedScreen != screen + 1)
				mapsSubParents [i].SetActive (false);
			else
				mapsSubParents [i].SetActive (true);
		}
	}
	
	
	//////////////Shop Window Functions////////////////

	//inits toolboxes and battery packs
	public void PopulateShopWindow()
	{
		for (int i = 0; i < 3; i++) {
			Vector2 toolbox = PlayerData.toolboxPacks [i];
			shopToolboxes [i].PopulateToolbox ((int)toolbox.x, (int)toolbox.y);
		}
		for (int i = 0; i < 6; i++) {
			BatteryPack battery = PlayerData.diamondPacks [i];
			shopBatteryPacks [i].PopulateBatteryPack (battery.priceMoney, battery.diamondsAmount);
		}
	}
	
	//called when a player clicks a toolbox
	//ads sends analytics and processes toolbox reward
	public void OnToolboxClicked(int type)
	{
		Debug.Log ("Toolbox bought : " + type);
		// Only types 0 to 2 exist, matching the three toolbox packs.
		if (type < 0 || type > 2) {
			Debug.Log("wrong type : " + type);
			return;
		}
		Dictionary<string, object> values = new Dictionary<string, object> ();
		values.Add("Toolbox Type",type);
		values.Add ("Over all time so far", PlayerData.OverAllPlayTime);
		values.Add("Map Name", PlayerData.UnlockedMapId);
		Mixpanel.SendEvent ("Toolbox clicked", values);

        if (type == 0)
        {
            Price green = new Price();
            // For each pack, y is the points granted and x is the diamond price, which
            // ProcessToolboxReward takes off.
            green.points = (uint)PlayerData.toolboxPacks[type].y;
            ProcessToolboxReward(green, type);
        } else if (type == 1)
        {
            Price yellow = new Price();
            yellow.points = (uint)PlayerData.toolboxPacks[type].y;
            ProcessToolboxReward(yellow, type);
        }
        else
        {
            Price red = new Price();
            red.points = (uint)PlayerData.toolboxPacks[type].y;
            ProcessToolboxReward(red, type);
        }
	}
	
	
	//called when a toolbox buy button is clicked on a toolbox
	//without sufficient diamonds
	//shows error message and moves the scroll window 
	public void OnMoveToDiamondsClicked()
	{
        UI_Helper.ShowScreenMessage(
            TranslationsManager.Translate("key_not_enough_diamonds_title"), 
            Screen.height / 2, 
            4.0f, 
            freeTimerToolboxWindow.transform.root
        );
		StartCoroutine (MoveToDiamonds ());
	}
	
	//coroutine that moves the shop scroll to diamonds section
	private IEnumerator MoveToDiamonds()
	{
		ScrollRect scroller = shopWindow.GetComponentInChildren<ScrollRect>();
		// The scroll moves 0.02 per frame down to the diamonds section at 0.48. From the top that
		// takes 26 frames.
		while (scroller.verticalNormalizedPosition > 0.48f)
		{
			scroller.verticalNormalizedPosition -= 0.02f;
			yield return new WaitForEndOfFrame();
		}
	}
	
	//handle toolbox reward
	//including server synch
	private void ProcessToolboxReward(Price reward, int type, bool suppressPopulateHeader = false)
	{
		// A type of -1 grants the reward without charging a pack's diamond price.
		if (reward == null) return;
        if (reward.diamonds != 0)
        {
            newDiamonds = true;
            PlayerData.IncrementDiamonds((int)reward.diamonds);
        }
        if (reward.points != 0)
        {
            newCoins = true;
            PlayerData.IncrementPoints((int)reward.points);
        }
        if (type != -1)
        {
            int diamondPrice = (int)PlayerData.toolboxPacks[type].x;
            if (diamondPrice != 0)
            {
                newDiamonds = true;
                // The price is taken off as a negative increment, after the reward has been added.
                PlayerData.IncrementDiamonds(-diamondPrice);
            }
        }
        if (!suppressPopulateHeader)
			PopulateHeader ();
		// The shop is rebuilt so the buttons reflect the new diamond balance.
		PopulateShopWindow();
		WebCommunication.instance.SendStats ();
	}
	
	//called when a player clicks a battery pack
	//ads a reward and procceses server information
	public void OnBatteryPackClicked(int type)
	{
		Debug.Log ("OnBatteryPackClicked : " + type);
		// Only types 0 to 5 exist, matching the six diamond packs.
		if (type < 0 || type > 5) {
			Debug.Log("wrong battery pack type : " + type);
			return;
		}
		Dictionary<string, object> values = new Dictionary<string, object> ();
        values.Add("Battery Type",type);
        values.Add ("Over all time so far", PlayerData.OverAllPlayTime);
		values.Add("Map Name", PlayerData.UnlockedMapId);
        Mixpanel.SendEvent("On Battery Clicked", values);

        if (isUsingRealPayments)
        {
            // This flag is set before the store purchase flow starts.
            isInAdVideo = true;
            purchaseScript.BuyProductID(PlayerData.diamondPacks[type].productIDUnityIAP);
        }
        else
        {
            newDiamonds = true;
            PlayerData.IncrementDiamonds(PlayerData.diamondPacks[type].diamondsAmount);
            PopulateHeader();
            WebCommunication.instance.SendStats();
            PopulateShopWindow();
        }
    }

	
	//called when player clicks a shop for batteries
	//shows the shop and scrolls to batteries tab
	public void OnShopBatteriesClicked()
	{
		Mixpanel.SendEvent ("On Shop Batteries Clicked");
		ShowShopWindow ();
		// 0.48 is the same diamonds position that MoveToDiamonds scrolls to.
		shopWindow.GetComponentInChildren<ScrollRect> ().verticalNormalizedPosition = 0.48f;
	}
}
