/*
 * Holds one drone's configuration and derives its flight stats from the power and speed upgrade
 * levels through the shared tables in DroneData. Power level feeds up force and vertical speed,
 * speed level feeds side force and horizontal speed, and mass and health bars map directly.
 * Purchase state, current body and base, and both levels are saved to and loaded from PlayerPrefs
 * as one dash-separated string keyed by droneIndex. Early-unlock and newly-unlocked flags and the
 * power-up slot list use their own PlayerPrefs keys on the same index.
 */
using System;
using System.Collections.Generic;
using System.Linq; 
using System.Text;
using UnityEngine;

[Serializable]
public class Drone
{
    public string name;

    /// <summary>
    /// Indices into the DroneData part arrays; the part getters treat -1 as unset.
    /// </summary>
    public System.Int32 coreIndex;
    public System.Int32 defaultBodyIndex,currentBodyIndex;
    public System.Int32 defaultBaseIndex, currentBaseIndex;

    public System.Int32 droneIndex;

    public System.Boolean isBought = false;
    public Price price;
    public Price earlyUnlockPrice = new Price();

    public List<byte> customPowerUpSlotIds;

    /// <summary>
    /// Its length sets how many underscore-separated entries LoadAllSupportedPowerUps accepts, and
    /// its contents are what SaveAllSupportedPowerUps writes.
    /// </summary>
    public byte[] supportedSkills;


    /// <summary>
    /// Both levels index DroneData.droneUpgradesValues and droneUpgradesPrices, and they are
    /// persisted as the last two fields of SaveString.
    /// </summary>
    public byte powerLevel=0;
    public byte speedLevel=0;

   
    public float healthBarValue;

    public float defaultPowerBarValue, defaultSpeedBarValue;

    public float massBarValue;


   /// <summary>
   /// These stats are recomputed on every read from the bar values, so a level change takes effect
   /// at once with no refresh call.
   /// </summary>
   public  float UpForce
    {
        get {

            return DroneData.GetUpForceValue(PowerBarValue);
        }
    }
   public float MaxVerticalVelocity
    {
        get {
            return DroneData.GetMaxVerticalSpeedValue(PowerBarValue);
        }
    }
   public float SideForce
    {

        get {

           return DroneData.GetSideForceValue(SpeedBarValue);
        }
    }

    public float MaxHorizontalVelocity
    {
        get
        {
            return DroneData.GetMaxHorizontalSpeedValue(SpeedBarValue);
        }
    }

    public float GravityScale
    {

        get {

            return DroneData.GetGravityScaleValue(massBarValue);
        }
    }

    public Int32 Health
    {
        get {
            return DroneData.GetHealthValue(healthBarValue);
        }
    }


    /// <summary>
    /// Adds table entries 0 through powerLevel, each scaled by the default, on top of the default
    /// itself. For example, with default 2, table entries 0.1 and 0.15 and powerLevel 1, the result
    /// is 2 + 0.2 + 0.3 = 2.5.
    /// </summary>
    public float PowerBarValue
    {
        get
        {
            if (DroneData.droneUpgradesValues==null)
            {
                Debug.Log("DroneData.droneUpgradesValues == null");
                return 0f;
            }
            float pow = defaultPowerBarValue;
            for (int i=0;i<(powerLevel+1);i++)
            {
                pow += DroneData.droneUpgradesValues[i] * defaultPowerBarValue;
            }
            return pow;
        }
    }

    /// <summary>
    /// Adds the next table entry to the current total; -1 marks that powerLevel is already at the
    /// last table index.
    /// </summary>
    public float PowerBarValueNextLevel
    {
        get
        {
            if (DroneData.droneUpgradesValues == null)
            {
                Debug.Log("DroneData.droneUpgradesValues == null");
                return 0f;
            }
            else if (powerLevel == DroneData.droneUpgradesValues.Length - 1)
            {
                return -1f;
            }
            else
            {
                float pow = PowerBarValue + DroneData.droneUpgradesValues[powerLevel + 1] * defaultPowerBarValue;

                return pow;

            }

        }
    }

    /// <summary>
    /// Same summing scheme as PowerBarValue, applied to the default speed bar and speedLevel.
    /// </summary>
    public float SpeedBarValue
    {
        get
        {
            if (DroneData.droneUpgradesValues==null)
            {
                Debug.Log("DroneData.droneUpgradesValues == null");
                return 0f;
            }
            float spd = defaultSpeedBarValue;
            for (int i = 0; i < (speedLevel + 1); i++)
            {
                spd += DroneData.droneUpgradesValues[i] * defaultSpeedBarValue;
            }
            return spd;
        }
    }

    public float SpeedBarValueNextLevel
    {
        get
        {
            if (DroneData.droneUpgradesValues == null)
            {
                Debug.Log("DroneData.droneUpgradesValues == null");
                return 0f;
            }
            else if (speedLevel == DroneData.droneUpgradesValues.Length - 1)
            {
                return -1f;
            }
            else
            {
                float spd = SpeedBarValue + DroneData.droneUpgradesValues[speedLevel + 1] * defaultSpeedBarValue;
                return spd;
            }
        }
    }

    /// <summary>
    /// A fixed display figure: 10 before the first upgrade and 15 afterwards, not read from the
    /// upgrade table.
    /// </summary>
    public Int32 PowerNextLevelProcentage
    {
        get {

            return powerLevel > 0 ? 15 : 10; 
        }
    }

    public Int32 SpeedNextLevelProcentage
    {
        get
        {
            return speedLevel > 0 ? 15 : 10;
        }
    }

    /// <summary>
    /// Returns null at the last level. Otherwise the base price is multiplied by map_id + 2, so
    /// base 100 on map_id 2 costs 100 + 100 * 3 = 400 points.
    /// </summary>
    public Price NextPowerUpgradePrice
    {
        get
        {
            if (powerLevel >= DroneData.droneUpgradesValues.Length - 1)
                return null;
            else
            {
                uint price = DroneData.droneUpgradesPrices[powerLevel + 1];
                return new Price() { points = price + (price*(map_id+1u)) };
            }

        }
    }

    /// <summary>
    /// Same pricing rule as NextPowerUpgradePrice, using speedLevel.
    /// </summary>
    public Price NextSpeedUpgradePrice
    {
        get
        {
            if (speedLevel >= DroneData.droneUpgradesValues.Length - 1)
                return null;
            else
            {
                uint price = DroneData.droneUpgradesPrices[speedLevel + 1];
                return new Price() { points = price + (price*(map_id+1u) )};
            }
        }
    }


    /// <summary>
    /// Kept in PlayerPrefs as 1 or 0 under a per-drone key, outside SaveString, so it survives
    /// independently of the saved drone data.
    /// </summary>
    public bool IsEarlyUnlocked
    {
        get
        {
            return PlayerPrefs.GetInt(string.Format("EarlyUnlocked_{0}", droneIndex), 0) > 0;
        }

        set
        {

            if (value)
                PlayerPrefs.SetInt(string.Format("EarlyUnlocked_{0}", droneIndex), 1);
            else
                PlayerPrefs.SetInt(string.Format("EarlyUnlocked_{0}", droneIndex), 0);


        }
    }

    public bool CanBeEarlyUnlocked
    {
        get
        {
            // All three conditions are needed: a positive diamond price, not already unlocked, and
            // the drone's map exactly one past the player's highest unlocked map.
            return earlyUnlockPrice.diamonds > 0 && !IsEarlyUnlocked && map_id == (PlayerData.UnlockedMapId + 1);
        }
    }




    /// <summary>
    /// Stored the same way as IsEarlyUnlocked but under its own key.
    /// </summary>
    public bool IsNewlyUnlocked
    {

        get
        {
            return PlayerPrefs.GetInt(string.Format("NewDrone_{0}", droneIndex), 0) > 0;
        }

        set
        {

            if (value) PlayerPrefs.SetInt(string.Format("NewDrone_{0}", droneIndex), 1);
            else
                PlayerPrefs.SetInt(string.Format("NewDrone_{0}", droneIndex), 0);
        }
    }

    /// <summary>
    /// Used both as the upgrade price multiplier and in the early-unlock map check.
    /// </summary>
    public byte map_id;

    public Int32 batteryChargePerBattle;


    public override string ToString()
    {
        return string.Format("Drone Profile {0} : Core - > {1} : Body - > {2} : Base - > {3}", name, coreIndex,currentBodyIndex, currentBaseIndex);
    }

    public DronePart Core
    {
        get {

            // Logs and returns null for -1 or an index past the array end instead of throwing.
            if (coreIndex == -1 || coreIndex >= DroneData.allDroneCores.Length)
            {
                Debug.Log("coreIndex is wrong : " + coreIndex);
                return null;
            }
            else
                return DroneData.allDroneCores[coreIndex];
        }

    }

    public DronePartBody Body
    {
        get
        {

            if (currentBodyIndex == -1 || currentBodyIndex >= DroneData.allDroneBodies.Length)
            {
                Debug.Log("currentBodyIndex is wrong : " + currentBodyIndex);
                return null;
            }
            else
                return DroneData.allDroneBodies[currentBodyIndex];
        }

    }

    public DronePart Base
    {

        get
        {


            if (currentBaseIndex == -1 || currentBaseIndex >= DroneData.allDroneBases.Length)
            {
                Debug.Log("coreIndex is wrong : " + currentBaseIndex);
                return null;
            }
            else
                return DroneData.allDroneBases[currentBaseIndex];
        }

    }

    /// <summary>
    /// With no saved key, a default string is parsed: drone 0 starts bought and others do not, with
    /// the default body and base and the current levels.
    /// </summary>
    public void LoadFromPlayerPrefsDroneData()
    {
        string key = string.Format("DroneData_{0}", droneIndex);

        string format = "{0}-{1}-{2}-{3}-{4}";
        string defaultData = string.Format(format, droneIndex == 0 ? 1 : 0, defaultBodyIndex, defaultBaseIndex,powerLevel,speedLevel);

        string data = PlayerPrefs.GetString(key, defaultData);

        ReadDroneDataFromString(data);
    }

    public void SaveToPlayerPrefsDroneData()
    {
        string key = string.Format("DroneData_{0}", droneIndex);

        PlayerPrefs.SetString(key, SaveString);
    }

    /// <summary>
    /// Field order is bought, body, base, power, speed, and it must match what
    /// ReadDroneDataFromString parses.
    /// </summary>
    public string SaveString
    {
        get
        {
            return string.Format("{0}-{1}-{2}-{3}-{4}", isBought ? 1 : 0,      currentBodyIndex, currentBaseIndex,powerLevel,speedLevel);

        }
    }


    public void ReadDroneDataFromString(string droneData)
    {
        string[] data = droneData.Split('-');

        // Any count other than 3 or 5 leaves every field unchanged.
        if (data.Length != 3 && data.Length != 5)
        {
            Debug.Log("Lenght of drone data is wrond. Drone index : " + droneIndex);

            Debug.Log("Returned data : " + droneData);
            return;
        }

        // A three-field string such as "1-2-3" becomes "1-2-3-0-0", so both levels start at 0.
        if (data.Length == 3)
        {
            droneData += "-0-0";
            data = droneData.Split('-');
        }

        isBought = int.Parse(data[0]) == 1;
        currentBodyIndex = int.Parse(data[1]);
        currentBaseIndex = int.Parse(data[2]);
        powerLevel = byte.Parse(data[3]);
        speedLevel = byte.Parse(data[4]);
    }


    public void LoadAllSupportedPowerUps()
    {
                  
        // With no slot array there is nothing to match against, so neither loading nor saving
        // happens.
        if (supportedSkills == null)
            return;
        
        string key = string.Format("DronePowerUps_{0}", droneIndex);

        // On first run the current array is written out, so later loads find the key.
        if (!PlayerPrefs.HasKey(key))
        {
            SaveAllSupportedPowerUps();
        }
        else
        { 
            string[] skillSlots = PlayerPrefs.GetString(key).Split('_');


            int slotsLength = supportedSkills.Length;

            // A stored count that differs from the array length leaves the array as it is.
            if (skillSlots.Length != slotsLength)
            {

                Debug.Log("string split count != all supported");

                return;

            }
            else
            {          
                for (int i = 0; i < slotsLength; i++)
                {
                    supportedSkills[i] = byte.Parse(skillSlots[i]);
                }
            }

        }

    }

    /// <summary>
    /// Writes the slots joined by underscores; for example, {3, 0, 7} is stored as "3_0_7".
    /// </summary>
    public void SaveAllSupportedPowerUps()
    {
        if (supportedSkills == null || supportedSkills.Length == 0)
            return;
        
        string key = string.Format("DronePowerUps_{0}", droneIndex);


        StringBuilder sbValues = new StringBuilder();


        // The first value is written without a separator, so the string has no leading underscore.
        sbValues.Append(supportedSkills[0]);


        int length = supportedSkills.Length;

        for (int i = 1; i < length; i++)
        {
            sbValues.Append(string.Format("_{0}", supportedSkills[i]));
        }

        PlayerPrefs.SetString(key, sbValues.ToString());

    }



}
