/*
 * Holds one upgradable power-up: its level, the per-level values and prices, shop description
 * text, and a cooldown timer. InitPowerUp allocates the value table, fills it and the text through
 * RefreshPowerUpInfo, then copies the current level's value into currentValue. SetLevelPrices must
 * run before any price or upgrade call reads prices. UpgradePowerUp spends PlayerData points,
 * raises the level and saves the result. The cooldown runs as a coroutine hosted on
 * CommunicationScript.instance, because this plain class cannot start coroutines itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class PowerUp
{
	/// <summary>
	/// Gates both the cooldown and the progress image. StartCooldown does nothing while it is
	/// false, and the running cooldown loop ends early once it turns false.
	/// </summary>
	public bool isActive;
	public PowerUpType type;
	bool isInitialized = false;
	public int cooldown;
	/// <summary>
	/// Seconds of cooldown left. A value above zero means a cooldown is running, and CoolDownTimer
	/// counts it down.
	/// </summary>
	float cooldownTimer;
	/// <summary>
	/// Handle to the running CoolDownTimer, kept so StopCooldown can stop it on the same host.
	/// </summary>
	Coroutine cooldownCoroutine;
	public GameObject cooldownImage;
	public Text txtCooldownTimer;
	public byte startTime;
    public byte currentLevel; 
    /// <summary>
    /// Remaining amount of the power-up in use, in seconds or uses depending on type. It is reset
    /// to CurrentInitialValue, and UpdateProgressImage compares it against that value.
    /// </summary>
    public int currentValue;
    public string name;
    /// <summary>
    /// Map id shown in the description as the required arena. Set it before InitPowerUp or
    /// RefreshPowerUpInfo, or the text shows whatever the field held then.
    /// </summary>
    public byte requiredMap;
    public Action OnStartCoolDownAction;
    public Action OnEndCoolDownAction;
	public Image imgCurrentValue;
	public string powerUpInfo;
	public string levelInfo;
	/// <summary>
	/// Upgrade cost per level, indexed like values. Index 0 is 0 because level one is never bought.
	/// </summary>
	public int[] prices;
	/// <summary>
	/// Amount per level, indexed by PowerUpLevel. RefreshPowerUpInfo fills it for the current type.
	/// </summary>
	public int[] values;
    public bool HasCooldown{get{ return cooldown != 0;}}
    public bool IsInCooldown { get { return cooldownTimer > 0; } }
    /// <summary>
    /// Whole seconds left, rounded down and clamped to 0..cooldown. For example, a timer of 7.99
    /// shows 7.
    /// </summary>
    public int CooldonwLeftSeconds { get { return Mathf.Clamp (Mathf.FloorToInt (cooldownTimer), 0, cooldown); } }
    public float coolDownLeftNormalized { get { return cooldownTimer / cooldown; } }
    public int CurrentInitialValue { get { return values [currentLevel]; } }
	/// <summary>
	/// Price of the next level, or -1 at the last level. With six prices and currentLevel 2 it
	/// returns prices[3]; at currentLevel 5 it returns -1. prices must already be set.
	/// </summary>
	public int CurrentUpgradePrice{ get { if (currentLevel == prices.Length-1) return -1; return prices [currentLevel + 1]; }}
    /// <summary>
    /// Restores currentValue to the current level's value. It only logs before InitPowerUp, because
    /// values does not exist yet at that point.
    /// </summary>
    public void ResetCurrentValue()
    {
        if (!isInitialized)
        {
            Debug.Log("Power up not initialized : " + type);
            return;
        }
        currentValue = CurrentInitialValue;
    }

    public void InitPowerUp(PowerUpType type, byte currentLevel)
    {
        // Set first so the ResetCurrentValue call at the end passes its guard.
        isInitialized = true;
        this.type = type;
        this.currentLevel = currentLevel;
        // One slot per level from LEVEL_ONE to LEVEL_SIX. It must exist before RefreshPowerUpInfo
        // writes into it, and ResetCurrentValue reads it afterwards.
        values = new int[(int)PowerUpLevel.LEVEL_SIX+1];
		RefreshPowerUpInfo ();
        ResetCurrentValue();
    }
    /// <summary>
    /// Builds the price table with level one free. Call it before CurrentUpgradePrice or
    /// UpgradePowerUp, since both read prices.
    /// </summary>
    public void SetLevelPrices(int levelTwo, int levelThree, int levelFour, int levelFive, int levelSix)
    {
		prices = new int[(int)PowerUpLevel.LEVEL_SIX + 1];
		prices [(int)PowerUpLevel.LEVEL_ONE] = 0;
		prices [(int)PowerUpLevel.LEVEL_TWO] = levelTwo;
		prices [(int)PowerUpLevel.LEVEL_THREE] = levelThree;
		prices [(int)PowerUpLevel.LEVEL_FOUR] = levelFour;
		prices [(int)PowerUpLevel.LEVEL_FIVE] = levelFive;
		prices [(int)PowerUpLevel.LEVEL_SIX] = levelSix;
    }
	/// <summary>
	/// Fills values for the current type and builds two texts. powerUpInfo is a translated
	/// description followed by one line per level, and levelInfo summarizes the current level. Only
	/// Stun, PortalJump and Rocket set cooldown here; every other type leaves cooldown unchanged.
	/// An unmatched type leaves values and powerUpInfo as they were before the highlight step.
	/// </summary>
	public void RefreshPowerUpInfo()
	{
		switch(type)
		{
		case PowerUpType.Health:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 10;
				values [(int)PowerUpLevel.LEVEL_TWO] = 18;
				values [(int)PowerUpLevel.LEVEL_THREE] = 26;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 34;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 42;
				values [(int)PowerUpLevel.LEVEL_SIX] = 50;
				powerUpInfo = string.Format ("{0} \nLevel 1 : {1}sec\nLevel 2 : {2}sec\nLevel 3 : {3}sec\nLevel 4 : {4} sec\nLevel 5 : {5} sec\nLevel 6 : {6} sec", TranslationsManager.Translate("key_powerup_health_description"), values [0], values [1], values [2], values [3], values [4] , values [5]);
				levelInfo = string.Format ("{0} secs", CurrentInitialValue);

			}
			break;
		case PowerUpType.Camouflage:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 10;
				values [(int)PowerUpLevel.LEVEL_TWO] = 18;
				values [(int)PowerUpLevel.LEVEL_THREE] = 26;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 34;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 42;
				values [(int)PowerUpLevel.LEVEL_SIX] = 50;
				powerUpInfo = string.Format ("{0} \nLevel 1 : {1} sec\nLevel 2 : {2} sec\nLevel 3 : {3} sec\nLevel 4 : {4} sec\nLevel 5 : {5} sec\nLevel 6 : {6} sec", TranslationsManager.Translate("key_powerup_camouflage_description"), values [0], values [1], values [2], values [3], values [4] , values [5]);
				levelInfo = string.Format ("{0} secs", CurrentInitialValue);
			}
			break;
		case PowerUpType.Stun:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 1;
				values [(int)PowerUpLevel.LEVEL_TWO] = 2;
				values [(int)PowerUpLevel.LEVEL_THREE] = 3;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 4;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 5;
				values [(int)PowerUpLevel.LEVEL_SIX] = 6;
				// An eight-second cooldown makes HasCooldown true for Stun, so StartCooldown will
				// run for it.
				cooldown = 8;
				powerUpInfo = TranslationsManager.Translate("key_powerup_stun_description")+"\nLevel 1 : One time\nLevel 2 : Two times\nLevel 3 : Three times\nLevel 4 : Four times\nLevel 5 : Five times\nLevel 6 : Six times";
				// Plural is chosen by level, not by value. Level index 0 has value 1, so only that
				// level reads as singular.
				levelInfo = string.Format ("{0} {1}", CurrentInitialValue, currentLevel > 0 ? "stuns" : "stun");
			}
			break;
		case PowerUpType.Magnet:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 10;
				values [(int)PowerUpLevel.LEVEL_TWO] = 18;
				values [(int)PowerUpLevel.LEVEL_THREE] = 26;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 34;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 42;
				values [(int)PowerUpLevel.LEVEL_SIX] = 50;
                powerUpInfo = string.Format ("{0} \nLevel 1 : {1} sec\nLevel 2 : {2} sec\nLevel 3 : {3} sec\nLevel 4 : {4} sec\nLevel 5 : {5} sec\nLevel 6 : {6} sec", TranslationsManager.Translate("key_powerup_magnet_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} secs", CurrentInitialValue);
			}
			break;

		case PowerUpType.Radar:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 10;
				values [(int)PowerUpLevel.LEVEL_TWO] = 18;
				values [(int)PowerUpLevel.LEVEL_THREE] = 26;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 34;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 42;
				values [(int)PowerUpLevel.LEVEL_SIX] = 50;
                powerUpInfo = string.Format ("{0}\nLevel 1 : {1} sec\nLevel 2 : {2} sec\nLevel 3 : {3} sec\nLevel 4 : {4} sec\nLevel 5 : {5} sec\nLevel 6 : {6} sec", TranslationsManager.Translate("key_powerup_radar_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} secs", CurrentInitialValue);
			}
			break;

		case PowerUpType.PortalJump:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 1;
				values [(int)PowerUpLevel.LEVEL_TWO] = 2;
				values [(int)PowerUpLevel.LEVEL_THREE] = 3;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 4;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 5;
				values [(int)PowerUpLevel.LEVEL_SIX] = 6;
				// PortalJump gets a two-second cooldown between uses.
				cooldown = 2;
				powerUpInfo = string.Format ("{0}\nLevel 1 : {1} time\nLevel 2 : {2} times\nLevel 3 : {3} times\nLevel 4 : {4} times\nLevel 5 : {5} times\nLevel 6 : {6} times", TranslationsManager.Translate("key_powerup_portaljump_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} {1}", CurrentInitialValue, currentLevel > 0 ? "jumps" : "jump");

			}
			break;

		case PowerUpType.Overclock:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 10;
				values [(int)PowerUpLevel.LEVEL_TWO] = 18;
				values [(int)PowerUpLevel.LEVEL_THREE] = 26;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 34;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 42;
				values [(int)PowerUpLevel.LEVEL_SIX] = 50;
                powerUpInfo = string.Format ("{0}\nLevel 1 : {1} sec \nLevel 2 : {2} sec\nLevel 3 : {3} sec\nLevel 4 : {4} sec\nLevel 5 : {5} sec\nLevel 6 : {6} sec", TranslationsManager.Translate("key_powerup_overclock_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} secs", CurrentInitialValue);
			}
			break;
		case PowerUpType.Bomb:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 1;
				values [(int)PowerUpLevel.LEVEL_TWO] = 2;
				values [(int)PowerUpLevel.LEVEL_THREE] = 3;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 4;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 5;
				values [(int)PowerUpLevel.LEVEL_SIX] = 6;
                powerUpInfo = string.Format ("{0}\nLevel 1 : {1} bomb\nLevel 2 : {2} bombs\nLevel 3 : {3} bombs\nLevel 4 : {4} bombs\nLevel 5 : {5} bombs\nLevel 6 : {6} bombs", TranslationsManager.Translate("key_powerup_bomb_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} {1}", CurrentInitialValue, currentLevel > 0 ? "bombs" : "bomb");

			}
			break;
		case PowerUpType.ForceField:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 10;
				values [(int)PowerUpLevel.LEVEL_TWO] = 18;
				values [(int)PowerUpLevel.LEVEL_THREE] = 26;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 34;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 42;
				values [(int)PowerUpLevel.LEVEL_SIX] = 50;
                powerUpInfo = string.Format ("{0}\nLevel 1 : {1} sec \nLevel 2 : {2} sec\nLevel 3 : {3} sec\nLevel 4 : {4} sec\nLevel 5 : {5} sec\nLevel 6 : {6} sec", TranslationsManager.Translate("key_powerup_forcefield_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} secs", CurrentInitialValue);
			}
			break;
		case PowerUpType.Rocket:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 1;
				values [(int)PowerUpLevel.LEVEL_TWO] = 2;
				values [(int)PowerUpLevel.LEVEL_THREE] = 3;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 4;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 5;
				values [(int)PowerUpLevel.LEVEL_SIX] = 6;
				// Rocket gets a three-second cooldown.
				cooldown = 3;
                powerUpInfo = string.Format ("{0}\nLevel 1 : {1} rocket\nLevel 2 : {2} rockets\nLevel 3 : {3} rockets\nLevel 4 : {4} rockets\nLevel 5 : {5} rockets\nLevel 6 : {6} rockets",TranslationsManager.Translate("key_powerup_rocket_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} {1}", CurrentInitialValue, currentLevel > 0 ? "rockets" : "rocket");

			}
			break;
		case PowerUpType.SlowDown:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 10;
				values [(int)PowerUpLevel.LEVEL_TWO] = 18;
				values [(int)PowerUpLevel.LEVEL_THREE] = 26;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 34;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 42;
				values [(int)PowerUpLevel.LEVEL_SIX] = 50;
                powerUpInfo = string.Format ("{0}\nLevel 1 : {1} sec\nLevel 2 : {2} secs\nLevel 3 : {3} secs\nLevel 4 : {4} secs\nLevel 5 : {5} sec\nLevel 6 : {6} sec", TranslationsManager.Translate("key_powerup_slowdown_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} secs", CurrentInitialValue);
			}
			break;
		case PowerUpType.RepairDrones:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 10;
				values [(int)PowerUpLevel.LEVEL_TWO] = 18;
				values [(int)PowerUpLevel.LEVEL_THREE] = 26;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 34;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 42;
				values [(int)PowerUpLevel.LEVEL_SIX] = 50;
                powerUpInfo = string.Format ("{0}\nLevel 1 : {1} sec\nLevel 2 : {2} secs\nLevel 3 : {3} secs\nLevel 4 : {4} secs\nLevel 5 : {5} sec\nLevel 6 : {6} sec", TranslationsManager.Translate("key_powerup_repairdrones_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} secs", CurrentInitialValue);
			}
			break;
		case PowerUpType.EnemyTeleport:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 1;
				values [(int)PowerUpLevel.LEVEL_TWO] = 2;
				values [(int)PowerUpLevel.LEVEL_THREE] = 3;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 4;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 5;
				values [(int)PowerUpLevel.LEVEL_SIX] = 6;
                powerUpInfo = string.Format ("{0}\nLevel 1 : {1} time\nLevel 2 : {2} times\nLevel 3 : {3} times\nLevel 4 : {4} times\nLevel 5 : {5} times\nLevel 6 : {6} times", TranslationsManager.Translate("key_powerup_enemyteleport_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} {1}", CurrentInitialValue, currentLevel > 0 ? "jumps" : "jump");

			}
			break;
		case PowerUpType.ReverseControl:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 10;
				values [(int)PowerUpLevel.LEVEL_TWO] = 18;
				values [(int)PowerUpLevel.LEVEL_THREE] = 26;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 34;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 42;
				values [(int)PowerUpLevel.LEVEL_SIX] = 50;
                powerUpInfo = string.Format ("{0}\nLevel 1 : {1} sec\nLevel 2 : {2} secs\nLevel 3 : {3} secs\nLevel 4 : {4} secs\nLevel 5 : {5} sec\nLevel 6 : {6} sec", TranslationsManager.Translate("key_powerup_reversecontrol_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} secs", CurrentInitialValue);
			}
			break;
		case PowerUpType.DamageDrones:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 3;
				values [(int)PowerUpLevel.LEVEL_TWO] = 6;
				values [(int)PowerUpLevel.LEVEL_THREE] = 9;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 12;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 15;
				values [(int)PowerUpLevel.LEVEL_SIX] = 18;
                powerUpInfo = string.Format ("{0}\nLevel 1 : {1} sec\nLevel 2 : {2} secs\nLevel 3 : {3} secs\nLevel 4 : {4} secs\nLevel 5 : {5} sec\nLevel 6 : {6} sec", TranslationsManager.Translate("key_powerup_damagedrones_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} secs", CurrentInitialValue);
			}
			break;
		case PowerUpType.MachineGun:
			{
				values [(int)PowerUpLevel.LEVEL_ONE] = 10;
				values [(int)PowerUpLevel.LEVEL_TWO] = 15;
				values [(int)PowerUpLevel.LEVEL_THREE] = 20;
				values [(int)PowerUpLevel.LEVEL_FOUR] = 25;
				values [(int)PowerUpLevel.LEVEL_FIVE] = 30;
				values [(int)PowerUpLevel.LEVEL_SIX] = 35;
                powerUpInfo = string.Format ("{0}\nLevel 1 : {1} round\nLevel 2 : {2} rounds\nLevel 3 : {3} rounds\nLevel 4 : {4} rounds\nLevel 5 : {5} rounds\nLevel 6 : {6} rounds", TranslationsManager.Translate("key_powerup_machinegun_description"), values [0], values [1], values [2], values [3], values [4], values [5]);
				levelInfo = string.Format ("{0} rounds", CurrentInitialValue);
			}
			break;
		default:	
			break;
		}
		// Splits the text into lines. Index 0 is the description, so zero-based level L sits at
		// index L+1; for example, currentLevel 2 highlights the "Level 3" line. This mapping holds
		// only while the translated description has no line break.
		string[]splittedInfo = powerUpInfo.Split (Environment.NewLine.ToCharArray ());
		// Wraps the current level's line in a green rich-text color tag.
		splittedInfo [currentLevel + 1] = string.Format ("<color=#1DDB16FF>{0}</color>",splittedInfo [currentLevel + 1]);
		System.Text.StringBuilder sb = new System.Text.StringBuilder ();
		int splitLength = splittedInfo.Length;
		for(int i = 0;  i < splitLength; i++)
		{
			// AppendLine joins the lines again with Environment.NewLine, leaving a line break
			// after the last one.
			sb.AppendLine (splittedInfo[i]);
		}
		powerUpInfo = sb.ToString ();
		// Appends the required arena name, taken from requiredMap, in white under the level list.
		powerUpInfo += string.Format ("\n <color=#FFFFFFFF>Required arena : {0}</color>", PlayerData.MapIdToName (requiredMap));
		powerUpInfo += Environment.NewLine;
	}
	/// <summary>
	/// Tries to buy the next level. It returns silently at the last level or when PlayerData.Points
	/// is below the price. On success it deducts the price, raises the level, refills currentValue
	/// and saves PlayerData.PowerUpsString under the "PowerUps" key. powerUpInfo and levelInfo keep
	/// the old level until RefreshPowerUpInfo runs again.
	/// </summary>
	public void UpgradePowerUp()
	{
		if (currentLevel == prices.Length - 1)
			return;
		if (PlayerData.Points < CurrentUpgradePrice)
			return;
		// The price is read before currentLevel changes, so it is the price of the level being
		// bought.
		PlayerData.IncrementPoints (-CurrentUpgradePrice);
		currentLevel++;
        ResetCurrentValue();
		PlayerPrefs.SetString ("PowerUps",PlayerData.PowerUpsString);
		#region Mixpanel Analysis
		Mixpanel.SendEvent ("Power Up Upgraded");
		// Records the new level on the analytics profile under a per-type key.
		Mixpanel.SetProfileCustomParam (string.Format ("Power Up {0}", type.ToString ()), currentLevel);
		#endregion
		// Reaching the top level adds one step to the PowerUpMaster achievement. Further calls
		// return at the first guard, so each power-up counts only once.
		if (currentLevel == (byte)PowerUpLevel.LEVEL_SIX)
			PlayerData.IncrementAchievement (AchievementToFill.PowerUpMaster, 1);
	}
    /// <summary>
    /// Fills the image as the power-up is used up. With currentValue 5 of 10 the fill is 0.5; a
    /// full amount gives 0, and none left gives 1.
    /// </summary>
    public void UpdateProgressImage()
    {
		if (!isActive)
			return;
		if (imgCurrentValue == null)
			return;
		imgCurrentValue.fillAmount = (1- (float)currentValue / (float)CurrentInitialValue);

    }
    public void ResetStartTime()
    {
		// Records the level manager's current timer value as this power-up's start time.
		startTime = LevelManagerScript.instance.timer;
    }
		/// <summary>
		/// Starts the timer from the full cooldown length. A cooldown of 0 leaves it at 0, which
		/// counts as not cooling down.
		/// </summary>
		public void ResetCooldown()
		{
		cooldownTimer = cooldown;
		}
		/// <summary>
		/// The guards run in order: the coroutine host must exist, the type must have a cooldown,
		/// the power-up must be active, and no cooldown may already be running. Only after all four
		/// pass is the timer reset and the countdown started, and only then is the start action
		/// raised.
		/// </summary>
		public void StartCooldown()
		{
			if (CommunicationScript.instance == null) 
			{
				Debug.Log ("Communication script is null");
				return;
			}
			if (!HasCooldown)
				return;
			if (!isActive)
				return;
			if (IsInCooldown)
				return;
			ResetCooldown ();
			// Started on CommunicationScript.instance, so StopCooldown must stop it through the
			// same instance.
			cooldownCoroutine = CommunicationScript.instance.StartCoroutine (CoolDownTimer ());
			if (OnStartCoolDownAction != null)
				OnStartCoolDownAction ();
		}
		/// <summary>
		/// Stops the running cooldown, clears the timer, hides the cooldown image and fires the end
		/// action even if no cooldown was running.
		/// </summary>
		public void StopCooldown()
		{
			if (CommunicationScript.instance == null) 
			{
				Debug.Log ("Communication script is null");
				return;
			}

			// Stopping the coroutine skips its own ending, so the lines below reset the timer and
			// hide the image in its place.
			if (cooldownCoroutine != null)
				CommunicationScript.instance.StopCoroutine (cooldownCoroutine);
			cooldownTimer = 0;
			if(cooldownImage != null && cooldownImage.activeSelf == true)
				cooldownImage.SetActive (false);
			if (OnEndCoolDownAction != null)
				OnEndCoolDownAction ();
				
		}
		/// <summary>
		/// Shows the cooldown image, then subtracts one fixed time step per physics step until the
		/// timer runs out or the power-up goes inactive. With an 8-second cooldown and a 0.02 step,
		/// that is about 400 iterations.
		/// </summary>
		IEnumerator CoolDownTimer()
		{
			if (cooldownImage != null && cooldownImage.activeSelf == false)
				cooldownImage.SetActive (true);
				// Leaving early when isActive turns false still runs the ending below, including
				// the end action.
				while (cooldownTimer > 0f && isActive) 
				{
					cooldownTimer -= Time.fixedDeltaTime;
				if(txtCooldownTimer != null)
					txtCooldownTimer.text = CooldonwLeftSeconds.ToString ();
					yield return new WaitForFixedUpdate ();
				}
			// Clamps a small negative leftover to zero, so IsInCooldown turns false and the label
			// shows 0.
			cooldownTimer = 0;
			if(txtCooldownTimer != null)
				txtCooldownTimer.text = CooldonwLeftSeconds.ToString ();
			if(cooldownImage != null && cooldownImage.activeSelf == true)
				cooldownImage.SetActive (false);
			// Raised once whether the timer ran out or the power-up became inactive.
			if (OnEndCoolDownAction != null)
				OnEndCoolDownAction ();
		}

}
