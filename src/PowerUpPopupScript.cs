/*
 * Shows a popup for one power-up: its name, description and icon, or an empty-slot panel.
 * ShowPowerUp works from a slot index on the drone at menuScript.currentSelectedDroneIndex and
 * remembers that slot so GoToGarage can open the garage's power-up picker for it. ShowPowerUpInfo
 * skips the drone and takes a power-up index directly. PopulateEmptySlot picks between the owned
 * and not-owned empty panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpPopupScript : MonoBehaviour
{
    public MenuSceneScript menuScript;

    public GameObject powerUpInfoParent;
    public Text txtPowerUpName;
    public Text txtPowerUpDescription;
    public Image imgPowerUpIcon;

    public GameObject emptySlotParent;
    public GameObject emptySlotNotOwned;

    /// <summary>
    /// -1 means no slot has been chosen; ShowPowerUp sets it and GoToGarage reads it.
    /// </summary>
    int powerUpSlotId = -1;

    /// <summary>
    /// slotId is a boxed slot index into the selected drone's supportedSkills, not a power-up type.
    /// </summary>
    public void ShowPowerUp(object slotId)
    {
        // The drone checked here is the menu's current selection, not the drone shown on a
        // profile.
        if (!(menuScript.currentSelectedDroneIndex >= 0 && menuScript.currentSelectedDroneIndex < DroneData.allDrones.Length))
        {
            Debug.Log("Current selected drone index is wrong : " + menuScript.currentSelectedDroneIndex);
            return;
        }

        // The popup is shown before the slot is checked, so a bad slot leaves it open with its
        // previous contents.
        gameObject.SetActive(true);

        powerUpSlotId = (int)slotId;

        Drone currentDrone = DroneData.allDrones[menuScript.currentSelectedDroneIndex];
        if (!(powerUpSlotId >= 0 && powerUpSlotId < currentDrone.supportedSkills.Length))
        {
            Debug.Log("powerUpSlotId wrong : " + powerUpSlotId);
            return;
        }

        int powerIndex = currentDrone.supportedSkills[powerUpSlotId];
        //there is no power up in this slot
        if (menuScript.dronesShopWindow.gameObject.activeSelf && currentDrone.customPowerUpSlotIds != null && currentDrone.customPowerUpSlotIds.Contains((byte)powerUpSlotId) || powerIndex == 255)
        {
            PopulateEmptySlot();
            return;
        }

        // The skill value indexes PlayerData.AllPowerUps directly.
        PowerUp powerUp = PlayerData.AllPowerUps[powerIndex];

        powerUpInfoParent.SetActive(true);
        emptySlotParent.SetActive(false);
        emptySlotNotOwned.SetActive(false);

        txtPowerUpName.text = powerUp.name;
        txtPowerUpDescription.text = powerUp.powerUpInfo;

        imgPowerUpIcon.sprite = menuScript.allPowerUpsSprites[(int)powerUp.type];
    }

    /// <summary>
    /// The boxed value must be an int index into PlayerData.AllPowerUps.
    /// </summary>
    public void ShowPowerUpInfo(object powerUpIndex)
    {
        gameObject.SetActive(true);

        PowerUp powerUp = PlayerData.AllPowerUps[(int)powerUpIndex];

        powerUpInfoParent.SetActive(true);
        emptySlotParent.SetActive(false);
        emptySlotNotOwned.SetActive(false);

        txtPowerUpName.text = powerUp.name;
        txtPowerUpDescription.text = powerUp.powerUpInfo;

        imgPowerUpIcon.sprite = menuScript.allPowerUpsSprites[(int)powerUp.type];
    }

    void PopulateEmptySlot()
    {
        if (!(menuScript.currentSelectedDroneIndex >= 0 && menuScript.currentSelectedDroneIndex < DroneData.allDrones.Length))
        {
            Debug.Log("Current selected drone index is wrong : " + menuScript.currentSelectedDroneIndex);
            return;
        }

        powerUpInfoParent.SetActive(false);
        // A bought drone shows the panel for filling the slot; an unbought one shows the not-owned
        // panel.
        if (DroneData.allDrones[menuScript.currentSelectedDroneIndex].isBought)
        {
            emptySlotParent.SetActive(true);
            emptySlotNotOwned.SetActive(false);
        }
        else
        {
            emptySlotNotOwned.SetActive(true);
            emptySlotParent.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the garage picker for the slot last shown by ShowPowerUp; before any slot was shown it
    /// only logs.
    /// </summary>
    public void GoToGarage()
    {
        if (!(menuScript.currentSelectedDroneIndex >= 0 && menuScript.currentSelectedDroneIndex < DroneData.allDrones.Length))
        {
            Debug.Log("Current selected drone index is wrong : " + menuScript.currentSelectedDroneIndex);
            return;
        }

        if (powerUpSlotId != -1)
        {
            menuScript.ShowDroneGarageChoosePowerUp(powerUpSlotId);
        }
        else
        {
            Debug.Log("powerUpType is not found in the skills for the drone : " + powerUpSlotId);
        }
    }
}
