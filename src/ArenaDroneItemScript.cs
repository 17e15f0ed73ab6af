/*
 * Fills an arena drone card: the name, the drone images through the menu script, one power-up slot
 * per supported skill, and four stat bars. Slot i shows supportedSkills[i]. The id 255, or a slot
 * index listed in customPowerUpSlotIds, gets the selector sprite in orange with its child marker
 * shown. Any other id gets its own sprite in white with the marker hidden. Slots past the end of
 * the skill list are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaDroneItemScript : MonoBehaviour {

	public Text txtDroneName;
	public Transform powerUpsParent;
	public Transform droneImagesParent;

	public Image imgHealthBarValue;
	public Image imgPowerBarValue;
	public Image imgSpeedBarValue;
	public Image imgMassBarValue;

	public void Populate(Drone droneProfile, MenuSceneScript menuScript)
	{
		txtDroneName.text = droneProfile.name;

		menuScript.PopulateSingleDroneImages (droneProfile.droneIndex, droneProfile.defaultBodyIndex, droneProfile.defaultBaseIndex, droneImagesParent);

		// One slot per direct child, hidden ones included; the slots' own child markers are not slots.
		Image[] powerUpSlots = new Image[powerUpsParent.childCount];
		for (int i = 0; i < powerUpSlots.Length; i++)
			powerUpSlots [i] = powerUpsParent.GetChild (i).GetComponent<Image> ();

		int count = powerUpSlots.Length;
		int supportedSkillsCount = droneProfile.supportedSkills.Length;
		for (int i = 0; i < count; i++) {
			if (i < supportedSkillsCount) {
				byte skillId = droneProfile.supportedSkills [i];
				// An id other than 255 that lies past allPowerUpsSprites is logged, and its slot
				// is neither shown nor changed. With 6 sprites, id 7 is logged and id 5 is drawn.
				if (droneProfile.supportedSkills [i] < 0 || (skillId != 255 && skillId >= menuScript.allPowerUpsSprites.Length)) {
					Debug.LogFormat ("Current supported skill {0} is not found in all images.Drone index {1}", droneProfile.supportedSkills [i],droneProfile.droneIndex);
					continue;
				} else {
					Image powerUpSlotImage = powerUpSlots [i];
					powerUpSlotImage.gameObject.SetActive (true);
					// With customPowerUpSlotIds holding 2, slot 2 shows the selector even when its
					// skill id is a valid sprite index.
					if (skillId == 255 || (droneProfile.customPowerUpSlotIds != null && droneProfile.customPowerUpSlotIds.Contains((byte)i))) {

						powerUpSlotImage.sprite = menuScript.imgPowerUpSelector.sprite;
						powerUpSlotImage.color = PlayerData.GameOrangeColor;
						powerUpSlotImage.transform.GetChild (0).gameObject.SetActive (true);
						continue;
					} else {
						powerUpSlotImage.sprite = menuScript.allPowerUpsSprites [skillId];
						powerUpSlotImage.color = Color.white;
						powerUpSlotImage.transform.GetChild (0).gameObject.SetActive (false);
						continue;
					}
				}
			} else {
				powerUpSlots [i].gameObject.SetActive (false);
				continue;
			}
		}
			
		// Image.fillAmount is clamped to 0..1, so profile values outside that range show as an
		// empty or full bar.
		imgHealthBarValue.fillAmount = droneProfile.healthBarValue;
		imgPowerBarValue.fillAmount = droneProfile.defaultPowerBarValue;
		imgSpeedBarValue.fillAmount = droneProfile.defaultSpeedBarValue;
		imgMassBarValue.fillAmount = droneProfile.massBarValue;
	}
}
