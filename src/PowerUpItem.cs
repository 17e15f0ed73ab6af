/*
 * Drives one power-up row in an upgrade list: RefreshItem draws the level, progress bar, price and
 * whether the selected drone supports it, and Upgrade spends points on the next level. Upgrade
 * checks the price against PlayerData.Points before calling the power-up's own upgrade. It then
 * refreshes the header, sends stats, and either advances a tutorial step or shows a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpItem : MonoBehaviour
{
    public PowerUp powerUp;

    public Text txtInfo;

    public Text txtPriceNextUpgrade;
    public Text txtUpgrade;
    public Text txtName;
    public Text txtLevelInfo;
    public Text txtSupported;

    public RectTransform progressImage;

    public Button btnUpgrade;

    public Image powerUpImage;
    public MenuSceneScript menuScript;

    public void OnInfoClicked()
    {
        // A row with no power-up assigned does nothing.
        if (powerUp == null)
            return;

        //show power up info here
        txtInfo.text = powerUp.powerUpInfo;
    }

    public void Upgrade()
    {
        // Not enough points opens the resource window and nothing is upgraded or sent.
        if (PlayerData.Points < powerUp.CurrentUpgradePrice)
        {
            menuScript.ShowNothEnoughResourcesWindow();
            return;
        }


        powerUp.UpgradePowerUp();
        MenuSceneScript.newCoins = true;
        menuScript.PopulateHeader();


        WebCommunication.instance.SendStats();

        // At tutorial state 2 the tutorial coroutine runs instead of the on-screen message.
        if (PlayerData.TutorialState == 2)
        {
            menuScript.StartCoroutine(menuScript.UpdateStunTutorialStep());
        }
        else
        {
            // The message reports currentLevel + 1 as read after UpgradePowerUp.
            UI_Helper.ShowScreenMessage(string.Format("Power up {0} upgraded to level {1}", powerUp.name, (powerUp.currentLevel + 1).ToString()),
                                      transform.position.y + Screen.height * 0.1f, 4, transform.root);
        }

        //start pulse effect over the level info
        StartCoroutine(menuScript.StartSinglePulse(txtLevelInfo.transform, 0.1f, 2f));
        AudioManager.PlaySound(Sounds.PowerUpUpgrade, 1f);
    }

    /// <summary>
    /// Redraws the row from the power-up's refreshed info.
    /// </summary>
    public void RefreshItem()
    {
        if (powerUp == null)
            return;

        //set the lenght of the progress image
        progressImage.offsetMax = Vector2.zero;

        powerUp.RefreshPowerUpInfo();

        txtLevelInfo.text = powerUp.levelInfo;

        // The last index of prices is the top level, so the row shows full, hides the price and
        // disables the button.
        if (powerUp.currentLevel == powerUp.prices.Length - 1)
        {
            txtUpgrade.text = TranslationsManager.Translate("key_full");
            txtPriceNextUpgrade.transform.parent.gameObject.SetActive(false);
            btnUpgrade.interactable = false;
        }

        else if (PlayerData.Points < powerUp.CurrentUpgradePrice)
        {
            txtUpgrade.text = TranslationsManager.Translate("key_upgrade");
            txtPriceNextUpgrade.color = Color.red;
            txtPriceNextUpgrade.transform.parent.gameObject.SetActive(true);
        }

        else
        {
            txtUpgrade.text = TranslationsManager.Translate("key_upgrade");
            txtPriceNextUpgrade.color = Color.white;
            txtPriceNextUpgrade.transform.parent.gameObject.SetActive(true);
        }

        // Fills (currentLevel + 1) of prices.Length equal parts. For example, with width 300, 5
        // prices and level 1, each part is 60, the filled part is 120 and diff is 180. That moves
        // the right edge in by 180.
        float diff = progressImage.rect.width - (powerUp.currentLevel + 1) * ((progressImage.rect.width) / powerUp.prices.Length);
        progressImage.offsetMax = new Vector2(-diff, 0);

        // The price text is only rewritten for a positive price, so a zero price leaves the old
        // text.
        if (powerUp.CurrentUpgradePrice > 0)
            txtPriceNextUpgrade.text = powerUp.CurrentUpgradePrice.ToString();

        bool supported = false;

        // Supported means the selected drone lists this power-up's type among its skills; that
        // picks green or orange for the name and shows the supported label.
        byte[] skills = PlayerData.SelectedDrone.supportedSkills;

        for (int i = 0, count = skills.Length; i < count; i++)
        {
            if (skills[i] == (int)powerUp.type)
            {
                supported = true;
                break;
            }
        }
        txtName.text = powerUp.name;
        txtName.color = supported ? PlayerData.GameGreenColor : PlayerData.GameOrangeColor;
        txtSupported.color = PlayerData.GameOrangeColor;
        txtSupported.gameObject.SetActive(supported);



        powerUpImage.sprite = menuScript.allPowerUpsSprites[(int)powerUp.type];
    }
}
