/*
 * Tracks which drones and drone parts the player has bought, sells and upgrades drones, and builds
 * a playable drone in the scene from a profile. Bought parts are saved to PlayerPrefs as a string
 * of two-digit indexes: GetBoughtDronesPartsString writes it, and ReadBoughtDroneParts and
 * ReadBoughtDroneBody parse it back into the isBought flags of the shared allDroneBodies and
 * allDroneBases arrays. The buy, sell, unlock and upgrade methods validate the index, charge or
 * refund through PlayerData, change the drone's state, store it with SaveToPlayerPrefsDroneData
 * and then push progress and stats through WebCommunication. AssembleANDSetDroneInGame fills the
 * four child objects of a ControlScript with the profile's core, body and base, spawns propellers
 * or jet engines, and then hands the profile to the script.
 */
using UnityEngine;
using System.Text;

public static partial class DroneData
{
    /// <summary>
    /// Sets isBought on parts listed as two-digit decimal indexes; for example "0003" marks entries
    /// 0 and 3. An empty string leaves every flag as it was. An odd length rejects the whole string
    /// before anything changes. An out-of-range index is logged and skipped. A pair that is not a
    /// number makes int.Parse throw, and pairs read before it stay applied. Entries are edited in
    /// place, and the array reference is never replaced.
    /// </summary>
    public static void ReadBoughtDroneParts (string data, ref DronePart[] partsArray)
    {
        if (data == string.Empty)
            return;

        // Every index takes exactly two characters, so an odd length cannot be split into pairs.
        if (data.Length % 2 != 0) {
            Debug.Log ("BoughtDroneBodies data lenght is odd!");
            return;
        }

        for (int i = 0, len = data.Length; i < len; i += 2) {
            // A pair such as "-1" parses to a negative value, which the range check below rejects.
            int droneBodieIndex = int.Parse (data.Substring (i, 2));
            if (droneBodieIndex < 0 || droneBodieIndex >= partsArray.Length) {
                Debug.Log ("droneBodieIndex < 0 || droneBodieIndex >= allDroneBodies.Length : " + droneBodieIndex);
                continue;
            }

            partsArray [droneBodieIndex].isBought = true;
        }
    }

    /// <summary>
    /// Uses the same two-digit parsing as ReadBoughtDroneParts, but works on the DronePartBody
    /// array; "0102" marks bodies 1 and 2.
    /// </summary>
    public static void ReadBoughtDroneBody (string data, ref DronePartBody[] partsArray)
    {
        if (data == string.Empty)
            return;

        if (data.Length % 2 != 0) {
            Debug.Log ("BoughtDroneBodies data lenght is odd!");
            return;
        }

        for (int i = 0, len = data.Length; i < len; i += 2) {
            int droneBodieIndex = int.Parse (data.Substring (i, 2));
            if (droneBodieIndex < 0 || droneBodieIndex >= partsArray.Length) {
                Debug.Log ("droneBodieIndex < 0 || droneBodieIndex >= allDroneBodies.Length : " + droneBodieIndex);
                continue;
            }

            partsArray [droneBodieIndex].isBought = true;
        }
    }

    /// <summary>
    /// Appends the array index of each bought, non-null part as two digits, in ascending order; if
    /// parts 0 and 12 are bought, the result is "0012". Indexes from 0 to 99 round-trip through the
    /// two readers above.
    /// </summary>
    public static string GetBoughtDronesPartsString (DronePart[] parts)
    {
        StringBuilder stringBuilder = new StringBuilder ();
        for (int i = 0, len = parts.Length; i < len; i++) {
            DronePart dBody = parts [i];
            // A null slot is skipped, so its index is never written and is never marked bought on
            // load.
            if (dBody == null)
                continue;

            if (dBody.isBought) {
                stringBuilder.AppendFormat ("{0:00}", i);
            }
        }
        return stringBuilder.ToString ();
    }

    public static void SaveToPlayerPrefsBoughtDroneBodies ()
    {
        // allDroneBodies is passed where DronePart[] is expected, which relies on C# array
        // covariance from DronePartBody to DronePart.
        PlayerPrefs.SetString ("BoughtDroneBodies", GetBoughtDronesPartsString (allDroneBodies));
    }
    
    public static void LoadFromPlayerPrefsBoughtDroneBodies ()
    {
        // A missing key yields an empty string, which ReadBoughtDroneBody treats as nothing
        // bought.
        ReadBoughtDroneBody (PlayerPrefs.GetString ("BoughtDroneBodies", string.Empty), ref allDroneBodies);
    }
    
    public static void SaveToPlayerPrefsBoughtDroneBases ()
    {        
        PlayerPrefs.SetString ("BoughtDroneBases", GetBoughtDronesPartsString (allDroneBases));
    }
    
    public static void LoadFromPlayerPrefsBoughtDroneBases ()
    {
        ReadBoughtDroneParts (PlayerPrefs.GetString ("BoughtDroneBases", string.Empty), ref allDroneBases);
    }

    /// <summary>
    /// If the player cannot afford the price, this returns silently with nothing charged. On a
    /// successful purchase, it charges the price, marks the drone bought and saves it. It then
    /// recomputes the upgrade values, syncs progress and stats, and adds one to the Drones
    /// achievement.
    /// </summary>
    public static void BuyDrone (int droneIndex)
    {
        if (droneIndex < 0 || droneIndex >= allDrones.Length) {
            Debug.Log ("BuyDrone drone index is wrong : " + droneIndex);
            return;
        }

        Drone rd = allDrones [droneIndex];
        if (!PlayerData.CanBuyItemWithPrice (rd.price))
            return;
        PlayerData.SubstractPriceFromPlayer (rd.price);
        rd.isBought = true;
        rd.SaveToPlayerPrefsDroneData ();
        InitDroneUpgradeValies();
        WebCommunication.instance.CallSaveDroneProgress ();
        WebCommunication.instance.SendStats ();
        CommunicationScript.UpdatePlayerStats (); //move code down bcs we need updated html info.
        PlayerData.IncrementAchievement (AchievementToFill.Drones, 1);
    }

    /// <summary>
    /// Follows the same flow as BuyDrone, but uses earlyUnlockPrice and sets IsEarlyUnlocked. It
    /// does not recompute upgrade values or touch the achievement.
    /// </summary>
    public static void EarlyUnlockDrone (int droneIndex)
    {
        if (droneIndex < 0 || droneIndex >= allDrones.Length) {
            Debug.Log ("BuyDrone drone index is wrong : " + droneIndex);
            return;
        }

        Drone rd = allDrones [droneIndex];
        if (!PlayerData.CanBuyItemWithPrice (rd.earlyUnlockPrice))
            return;
        PlayerData.SubstractPriceFromPlayer (rd.earlyUnlockPrice);
        rd.IsEarlyUnlocked = true;
        rd.SaveToPlayerPrefsDroneData ();
        WebCommunication.instance.CallSaveDroneProgress ();
        WebCommunication.instance.SendStats ();
        CommunicationScript.UpdatePlayerStats (); //move code down bcs we need updated html info.

    }
	
    /// <summary>
    /// Refunds half of the drone's points price and no diamonds. It resets the body and base to the
    /// drone's defaults and clears ownership. Selling is refused while BoughtDrones is 1 or less,
    /// so the player keeps at least one owned drone.
    /// </summary>
    public static void SellDrone (int droneIndex)
    {
        if (droneIndex < 0 || droneIndex >= allDrones.Length) {
            Debug.Log ("BuyDrone drone index is wrong : " + droneIndex);
            return;
        }

        if (BoughtDrones <= 1) {
            Debug.Log ("BoughtDrones <= 1");
            return;
        }

        Drone rd = allDrones [droneIndex];
        // The uint division truncates, so a price of 75 points refunds 37.
        PlayerData.IncrementPoints ((int)(rd.price.points / 2));
        rd.currentBodyIndex = rd.defaultBodyIndex;
        rd.currentBaseIndex = rd.defaultBaseIndex;
        rd.isBought = false;
        rd.SaveToPlayerPrefsDroneData ();
        if (PlayerData.SelectedDroneIndex == droneIndex) {
            // The highest other owned drone becomes the selection; at least one stays owned.
            for (int i = allDrones.Length - 1; i >= 0; i--) {
                if (allDrones [i].isBought) {
                    // The selection takes the drone's own droneIndex field, not the loop counter
                    // i.
                    PlayerData.SelectedDroneIndex = allDrones [i].droneIndex;
                    break;
                }
            }
        }
        
        WebCommunication.instance.CallSaveDroneProgress ();
        WebCommunication.instance.SendStats ();
        CommunicationScript.UpdatePlayerStats (); //move code down bcs we need updated html info.
    }

    /// <summary>
    /// A partType of Body picks from allDroneBodies; any other value, None included, picks from
    /// allDroneBases. The price is charged and the bought list saved before droneIndex is checked,
    /// because that check happens inside AssignPartToDrone.
    /// </summary>
    public static void BuyPart (DronePartType partType, int partIndex, int droneIndex)
    {
        DronePart dp = null;
        if (partType == DronePartType.Body) {
            if (partIndex < 0 || partIndex >= allDroneBodies.Length) {
                Debug.Log ("Wrong part index : " + partIndex);
                return;
            } else
                dp = allDroneBodies [partIndex];

        } else {
            if (partIndex < 0 || partIndex >= allDroneBases.Length) {
                Debug.Log ("Wrong part index : " + partIndex);
                return;
            } else
                dp = allDroneBases [partIndex];
        }
        
        if (!PlayerData.CanBuyItemWithPrice (dp.price))
            return;         
		
        PlayerData.SubstractPriceFromPlayer (dp.price);	
        dp.isBought = true;	
        // Only the list of the bought part's type is saved again; the other list's PlayerPrefs key
        // stays as it was.
        if (partType == DronePartType.Base)
            SaveToPlayerPrefsBoughtDroneBases ();
        else if (partType == DronePartType.Body)
            SaveToPlayerPrefsBoughtDroneBodies ();
         AssignPartToDrone (partType, partIndex, droneIndex);
         WebCommunication.instance.SendStats ();
    }

    /// <summary>
    /// Sets the drone's current body or base index, then saves the drone and syncs progress and
    /// stats. partIndex is not range-checked here, and whether the part is owned is not checked
    /// either.
    /// </summary>
    public static void AssignPartToDrone (DronePartType partType, int partIndex, int droneIndex)
    {
        if (partType == DronePartType.None) {
            Debug.Log ("Wrong part type : " + partType);
            return;
        }
        if (droneIndex < 0 || droneIndex >= allDrones.Length) {
            Debug.Log ("Wrong drone index : " + droneIndex);
            return;
        }
        
        Drone rd = allDrones [droneIndex];
        switch (partType) {
        case DronePartType.Body:
            rd.currentBodyIndex = partIndex;
            break;
        case DronePartType.Base:
            rd.currentBaseIndex = partIndex;
            break;
        default:
            break;
        }
        
        rd.SaveToPlayerPrefsDroneData ();
        WebCommunication.instance.CallSaveDroneProgress ();
        CommunicationScript.UpdatePlayerStats ();     
    }

    public static void AssembleANDSetDroneInGame (Drone droneProfile, ControlScript controlScript)
    {        
        // Children must come in the order core, body, base, landing; the fixed GetChild indexes
        // below depend on that order.
        if (controlScript.droneSpritesParent.childCount != 4) {
            Debug.Log ("Drone has wrong number children : " + controlScript.droneSpritesParent.name);
            return;
        }        
        
        // The true argument also collects colliders and sprites on inactive children.
        controlScript.droneColliders = controlScript.droneSpritesParent.GetComponentsInChildren<Collider2D> (true);
        controlScript.droneSprites = controlScript.droneSpritesParent.GetComponentsInChildren<SpriteRenderer> (true);

        //CORE
        Transform temp_tran = controlScript.droneSpritesParent.GetChild (0);
        SpriteRenderer sr = temp_tran.GetComponent<SpriteRenderer> ();
        sr.sprite = Resources.Load<Sprite> (droneProfile.Core.imagePath);
        // The sorting orders 5, 4 and 3 draw the core above the body, and the body above the base.
        sr.sortingOrder = 5;
        temp_tran.localPosition = droneProfile.Core.InGameLocalCoordinates; 
        PolygonCollider2D tCollider = temp_tran.GetComponent<PolygonCollider2D> ();
        int length = droneProfile.Core.colliderPoints.Length;
        // pathCount is set to the number of outlines in colliderPoints, and each SetPath then
        // writes one outline into its slot.
        tCollider.pathCount = length;
        for (int i = 0; i < length; i++) {
            tCollider.SetPath (i, droneProfile.Core.colliderPoints [i]);
        }        
        
        //BODY
        temp_tran = controlScript.droneSpritesParent.GetChild (1);        
        sr = temp_tran.GetComponent<SpriteRenderer> ();
        sr.sprite = Resources.Load<Sprite> (droneProfile.Body.imagePath);
        sr.sortingOrder = 4;
        temp_tran.localPosition = droneProfile.Body.InGameLocalCoordinates;
        tCollider = temp_tran.GetComponent<PolygonCollider2D> ();
        length = droneProfile.Body.colliderPoints.Length;
        tCollider.pathCount = length;
        for (int i = 0; i < length; i++) {
            tCollider.SetPath (i, droneProfile.Body.colliderPoints [i]);
        }     
        
        //BASE        
        temp_tran = controlScript.droneSpritesParent.GetChild (2);
        sr = temp_tran.GetComponent<SpriteRenderer> ();
        sr.sprite = Resources.Load<Sprite> (droneProfile.Base.imagePath);
        sr.sortingOrder = 3;
        temp_tran.localPosition = droneProfile.Base.InGameLocalCoordinates;
        tCollider = temp_tran.GetComponent<PolygonCollider2D> ();
        length = droneProfile.Base.colliderPoints.Length;
        tCollider.pathCount = length;
        for (int i = 0; i < length; i++) {
            tCollider.SetPath (i, droneProfile.Base.colliderPoints [i]);
        }    
        
        //LANDING
        BoxCollider2D bCollider2D = controlScript.droneSpritesParent.GetChild (3).GetComponent<BoxCollider2D> ();
        bCollider2D.offset = droneProfile.Base.footboardColliderOffset;
        bCollider2D.size = droneProfile.Base.footboardColliderSize;


        //PROPELLER        
        if (droneProfile.Body.isUsingPropellers) {
            int len = droneProfile.Body.propellerCoordinatesInGame.Length;
            controlScript.rotorAnimators = new Animator[len];
            controlScript.jetParticles = null;
            for (int i = 0; i < len; i++) {
                GameObject go;
                go = GameObject.Instantiate (controlScript.propellerPrefab);
                go.transform.SetParent (controlScript.transform.FindChild ("helicopter/Body"));
                go.name = "propeller";
                go.transform.localScale = droneProfile.Body.propellerLocaScaleInGame;
                go.transform.localPosition = droneProfile.Body.propellerCoordinatesInGame [i];
                                
                SpriteRenderer[] srArray = go.GetComponentsInChildren<SpriteRenderer> ();
                Color cc = droneProfile.Body.propellersColor;
                // The first renderer gets the propeller colour with alpha 0.79 and the second gets
                // it at full alpha, so the prefab needs at least two SpriteRenderers.
                cc.a = 0.79f;
                srArray [0].color = cc;
                srArray [1].color = droneProfile.Body.propellersColor;

                controlScript.rotorAnimators [i] = go.GetComponent<Animator> ();     
                // The same clip is assigned on every pass, so the last assignment has the same
                // result as the first.
                controlScript.attachedAudioSource.clip = Resources.Load<AudioClip> ("Sounds/fin_sound");
            }        
        } else {
            //JETS
            int len = droneProfile.Body.jetEnginesColliderPoints.Length;
            controlScript.jetParticles = new ParticleSystem[len];
            controlScript.rotorAnimators = null;
            Transform tempTran = controlScript.transform.FindChild ("helicopter/Body");
            GameObject go;
            
            go = GameObject.Instantiate (controlScript.jetEngineCollPrefab);
            go.transform.SetParent (tempTran);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;            
            go.name = "propeller";
            
            PolygonCollider2D[] pcArray = go.GetComponentsInChildren<PolygonCollider2D> ();
            
            for (int i = 0; i < len; i++) {                
                go = GameObject.Instantiate (controlScript.jetEnginePrefab);
                go.transform.SetParent (tempTran);
                go.name = "jetEngineParticle";
                
                go.transform.localEulerAngles = droneProfile.Body.jetEngineRotationInGame [i];
                go.transform.localPosition = droneProfile.Body.jetEgnineCoordinatesInGame [i];
                controlScript.jetParticles [i] = go.GetComponent<ParticleSystem> ();            
                controlScript.attachedAudioSource.clip = Resources.Load<AudioClip> ("Sounds/jetEngineSound");

                // startSize sets the flame size from the body's jetFlameSize.
                controlScript.jetParticles [i].startSize = droneProfile.Body.jetFlameSize;
                 pcArray [i].points = droneProfile.Body.jetEnginesColliderPoints [i];
            }            
        }

        // The profile is handed to the script only after every sprite, collider, propeller and jet
        // has been set up.
        controlScript.SetDroneProfile (droneProfile);
    }

    /// <summary>
    /// Picks a random drone for an AI opponent, taken from the player's unlocked map or the next
    /// one, with either the drone's default parts or random ones.
    /// </summary>
    public static Drone GetAIDroneProfile ()
    {
        int aiMapId;
        // Random.Range(0, 100) returns 0 to 99. With a chance of 70, rolls 71 to 99 (29 of 100)
        // take the next map, and the other rolls stay on the unlocked map.
        if (Random.Range (0, 100) > PlayerData.NextMapAIDroneMatchChance)
            aiMapId = PlayerData.UnlockedMapId + 1;
        else
            aiMapId = PlayerData.UnlockedMapId;
        
        // Drones come in groups of four per map, and the integer Random.Range excludes its
        // maximum, so map 2 gives 8 to 11. The clamp keeps the result between 1 and 15: a roll of
        // 0 on map 0 becomes 1, and maps past 3 land on 15.
        int droneIndex = Random.Range (aiMapId * 4, (aiMapId + 1) * 4);
        droneIndex = Mathf.Clamp(droneIndex, 1, 15);
        // Rolls 46 to 99 (54 of 100) keep the default body. Any other roll picks from 0 to
        // (UnlockedMapId + 1) * 5 - 1, so with an UnlockedMapId of 1 the range is 0 to 9. The same
        // applies to the base on the next line.
        int bodyIndex = Random.Range (0, 100) > 45 ? allDrones [droneIndex].defaultBodyIndex : Random.Range (0, (PlayerData.UnlockedMapId + 1) * 5);
        int baseIndex = Random.Range (0, 100) > 45 ? allDrones [droneIndex].defaultBaseIndex : Random.Range (0, (PlayerData.UnlockedMapId + 1) * 5);
        
        return GetNewDroneProfile ((byte)droneIndex, (byte)bodyIndex, (byte)baseIndex);
    }
    
    /// <summary>
    /// Returns null for an out-of-range index. Otherwise it builds a fresh Drone that copies the
    /// catalogue entry's core and bar stats and uses the given body and base. Ownership and upgrade
    /// levels are not copied.
    /// </summary>
    public static Drone GetNewDroneProfile (byte droneIndex, byte bodyIndex, byte baseIndex)
    {        
        if (droneIndex < 0 || droneIndex >= allDrones.Length) {
            Debug.Log ("GetNewDroneProfile Wrong drone index : " + droneIndex);
            return null;
        }
        
        Drone droneBase = allDrones [droneIndex];        
        Drone dp = new Drone () {
            droneIndex = droneIndex,
            coreIndex = droneBase.coreIndex,
            currentBodyIndex = bodyIndex,
            currentBaseIndex = baseIndex,
            healthBarValue = droneBase.healthBarValue,
            defaultPowerBarValue = droneBase.defaultPowerBarValue,
            defaultSpeedBarValue = droneBase.defaultSpeedBarValue,
            massBarValue = droneBase.massBarValue,
            supportedSkills = droneBase.supportedSkills
        };
        
        return dp;
    }

    /// <summary>
    /// Flags the four drones belonging to map_id as newly unlocked; map 1 flags drones 4 to 7, and
    /// indexes outside allDrones are skipped.
    /// </summary>
    public static void SetNewDronesNotification (int map_id)
    {
        int firstDroneIndex = map_id * 4;
        int lastDroneIndex = (map_id + 1) * 4;
        
        for (int i = firstDroneIndex; i < lastDroneIndex; i++) {
            if (i < 0 || i >= allDrones.Length)
                continue;            
            allDrones [i].IsNewlyUnlocked = true;
        }
    }

    /// <summary>
    /// Returns silently if the index is invalid, the level has reached droneUpgradesValues.Length,
    /// or the player cannot afford the upgrade. The price is read from NextPowerUpgradePrice before
    /// powerLevel is incremented, so the player pays for the level being bought.
    /// </summary>
    public static void UpgradeDronePower (int droneIndex)
    {
        Debug.Log("UpgradeDronePower");
        if (droneIndex < 0 || droneIndex >= allDrones.Length)
            return;
        
        Drone rd = allDrones [droneIndex]; //drone data

        if (rd.powerLevel >= droneUpgradesValues.Length)
            return;
        
        if (!PlayerData.CanBuyItemWithPrice (rd.NextPowerUpgradePrice))
            return;
        
        PlayerData.SubstractPriceFromPlayer (rd.NextPowerUpgradePrice);
        
        rd.powerLevel++;
        rd.SaveToPlayerPrefsDroneData ();
        
        WebCommunication.instance.SendStats ();
        WebCommunication.instance.CallSaveDroneProgress ();
    }

    /// <summary>
    /// Works the same way as UpgradeDronePower, using speedLevel and NextSpeedUpgradePrice, and
    /// without the log line.
    /// </summary>
    public static void UpgradeDroneSpeed (int droneIndex)
    {
        if (droneIndex < 0 || droneIndex >= allDrones.Length)
            return;
        
        Drone rd = allDrones [droneIndex]; //drone data
        
        if (rd.speedLevel >= droneUpgradesValues.Length)
            return;
        
        if (!PlayerData.CanBuyItemWithPrice (rd.NextSpeedUpgradePrice))
            return;
        
        PlayerData.SubstractPriceFromPlayer (rd.NextSpeedUpgradePrice);
        
        rd.speedLevel++;
        rd.SaveToPlayerPrefsDroneData ();
        
        WebCommunication.instance.SendStats ();
        WebCommunication.instance.CallSaveDroneProgress ();
    }
}

/// <summary>
/// STORAGE FOR ALL DRONE ITEM PRICES (CORES,BODIES AND BASES)
/// </summary>
public class Price
{
    /// <summary>
    /// ToString labels points as "Coins".
    /// </summary>
    public uint points;
    public uint diamonds;
    
    public Price ()
    {
    }

    public override string ToString ()
    {
        // For example, 100 points and 5 diamonds give "Coins 100, Diamonds 5".
        return string.Format ("Coins {0}, Diamonds {1}", points, diamonds);
    }
}
