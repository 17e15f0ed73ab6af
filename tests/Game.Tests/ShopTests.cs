/*
 * Plays the menu's shop flows from start to end for a new player. It checks coins, diamonds, owned
 * items and the windows that each step opens. Each test starts from NewPlayer and drives the menu
 * through its methods, scrollers and buttons. Many tests then call Restart or OnAnotherDevice, to
 * show the change was kept on the device or reached the web service. Both of these first call
 * Uploaded, so the uploads made so far finish before the device's data is replaced. The price
 * arithmetic in the assertions starts from the new player's 5000 coins and 10 diamonds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Issue 9, the menu's shop jobs from the start (the menu scene of the build list, the web service stand-in): J15-J21
// (drones, their parts, upgrades and power-up slots), J22 (power-up levels), J25 (crates toolbox), J28 (coins for
// diamonds), J29 (diamonds for money), J30 (achievements); each change kept after a restart and uploaded.
public class ShopTests : MenuWebTest
{
    // The drones and power-ups of earlier tests are forgotten: the menu reads them again from the new device's data.
    public ShopTests() { PlayerData.isInitialized = false; }

    /// <summary>A new player in the menu (5000 coins, 10 diamonds, drone 0), who is through the menu tutorial.</summary>
    static MenuSceneScript NewPlayer(string name)
    {
        var menu = Register(name);
        // State 4 is set after Register, so the shop calls that follow run without the tutorial's
        // limits.
        PlayerData.MenuTutorialState = 4;
        return menu;
    }

    /// <summary>The next start on the same device: the saved data read again, the player logs in by itself.</summary>
    static MenuSceneScript Restart()
    {
        // Pending uploads get time before the reset. The prefs are then read again from their file
        // and the static tables rebuilt, so only what was saved survives.
        Uploaded();
        Engine.Reset();
        PlayerPrefs.Reload();
        PlayerData.InitStaticData();
        return StartGame();
    }

    /// <summary>The player's next start on another device: only the account is there, the rest comes from the web
    /// service (so only what was uploaded).</summary>
    static MenuSceneScript OnAnotherDevice(string name)
    {
        Uploaded();
        // After NewDevice, the account fields are set by hand as a logged-in player's would be,
        // with the password stored as its Md5Sum.
        NewDevice();
        PlayerData.IsRegistered = true;
        PlayerData.MyName = name;
        PlayerData.Password = WebCommunication.Md5Sum(Password);
        PlayerData.MenuTutorialState = 4;
        // The tables are rebuilt before StartGame, so everything beyond the account must come back
        // from the web service.
        PlayerData.InitStaticData();
        return StartGame();
    }

    /// <summary>Runs frames for half a second of real time: the uploads made so far reach the web service.</summary>
    static void Uploaded()
    {
        RunRealTime(0.5);
    }

    static void SlideTo(ScrollerSnap scroller, int screen)
    {
        scroller.SetScreen(screen);
        // RunUntil must succeed, so a slide that never settles fails the calling test right here.
        Assert.True(RunUntil(() => !scroller.isAutosliding));
    }

    static void BuyDrone(MenuSceneScript menu, int drone)
    {
        menu.ShowDroneShop();
        SlideTo(menu.droneShopScrollerSnap, drone);
        // The snap must have selected the asked drone before buying; otherwise a different drone
        // would be bought.
        Assert.Equal(drone, menu.currentSelectedDroneIndex);
        menu.BuyDrone();
        Assert.True(DroneData.allDrones[drone].isBought);
    }

    /// <summary>A finger on a ButtonStateManager button and off it again.</summary>
    static void Press(ButtonStateManager button)
    {
        // Both events are sent, down and then up, as a finger touching and leaving the button
        // would.
        button.OnPointerDown(new PointerEventData(null));
        button.OnPointerUp(new PointerEventData(null));
    }

    // ---------------------------------------------------------------- J15-J21: drones

    [Fact]
    public void J15_ABoughtDroneIsPaidAndSelectedTheFirstDroneIsSoldForHalfAndAllIsUploaded()
    {
        var menu = NewPlayer("Ann");
        BuyDrone(menu, 2);
        // Buying drone 2 costs 4000 and sells the first drone for 2000: 5000 - 4000 + 2000 = 3000
        // coins.
        Assert.Equal(2, PlayerData.SelectedDroneIndex);
        Assert.False(DroneData.allDrones[0].isBought);
        Assert.Equal(5000u - 4000 + 2000, PlayerData.Points);
        // The sale is announced with its coins in the notification window once that appears.
        Assert.True(RunUntil(() => menu.bpNotificationWindow.gameObject.activeSelf));
        Assert.Contains("2000 coins", menu.txtNotifications.text);

        // On the new device these values can only come from what was uploaded.
        menu = OnAnotherDevice("Ann");
        Assert.True(DroneData.allDrones[2].isBought);
        Assert.False(DroneData.allDrones[0].isBought);
        Assert.Equal(2, PlayerData.SelectedDroneIndex);
        Assert.Equal(3000u, PlayerData.Points);
    }

    [Fact]
    public void J15_TheMenuTutorialsPurchaseTakesDroneZeroWithoutPayAndALaterOneDoesNotStartTheTutorialAgain()
    {
        var menu = Register("Ann");
        menu.ShowDroneShopTutorial();
        // The tutorial version of the shop slides to drone 1 by itself within a second.
        Run(1f);
        Assert.Equal(1, menu.currentSelectedDroneIndex);
        menu.BuyDrone();
        Assert.True(DroneData.allDrones[1].isBought);
        Assert.False(DroneData.allDrones[0].isBought);
        // The tutorial purchase leaves 800 coins and moves the tutorial to state 1.
        Assert.Equal(800u, PlayerData.Points);
        Assert.Equal(1, PlayerData.MenuTutorialState);

        // Short of coins while the header buttons are the tutorial's: the purchase is dropped without the window.
        SlideTo(menu.droneShopScrollerSnap, 2);
        menu.BuyDrone();
        Assert.False(DroneData.allDrones[2].isBought);
        Assert.False(menu.bsNotEnoughResourcesScreen.gameObject.activeSelf);

        menu.ShowMainWindow();
        // With the tutorial done and 800 + 4000 = 4800 coins, drone 2 is bought the normal way.
        // The tutorial state stays at 4 and drone 1 is kept.
        PlayerData.MenuTutorialState = 4;
        PlayerData.IncrementPoints(4000);
        BuyDrone(menu, 2);
        Assert.Equal(4, PlayerData.MenuTutorialState);
        Assert.True(DroneData.allDrones[1].isBought);
    }

    [Fact]
    public void J16_ANextArenaDroneIsUnlockedEarlyForDiamondsAfterTheConfirmationAndStaysUnlocked()
    {
        var menu = NewPlayer("Ann");
        // 10 + 90 = 100 diamonds, and the early unlock asks 85, which leaves 15.
        PlayerData.IncrementDiamonds(90);
        menu.ShowDroneShop();
        SlideTo(menu.droneShopScrollerSnap, 4);
        Assert.True(menu.btnEarlyUnlockDrone.gameObject.activeSelf);
        Assert.Equal("85", menu.txtEarlyUnlockPrice.text);

        // UnlockDrone only asks the question; nothing is taken until OK is pressed.
        menu.UnlockDrone();
        Assert.True(menu.confirmationWindow.gameObject.activeSelf);
        menu.btnConfirmationOK.onClick.Invoke();
        Assert.True(DroneData.allDrones[4].IsEarlyUnlocked);
        Assert.Equal(15u, PlayerData.Diamonds);
        Assert.False(menu.btnEarlyUnlockDrone.gameObject.activeSelf);

        // Both the unlock and the diamond count must survive a restart.
        Restart();
        Assert.True(DroneData.allDrones[4].IsEarlyUnlocked);
        Assert.Equal(15u, PlayerData.Diamonds);
    }

    [Fact]
    public void J16_WithoutTheDiamondsTheNotEnoughDiamondsWindowOpensInsteadOfTheQuestion()
    {
        var menu = NewPlayer("Ann");
        menu.ShowDroneShop();
        SlideTo(menu.droneShopScrollerSnap, 4);
        // With 10 diamonds against 85 the question is skipped, the not-enough window opens with
        // its diamonds title, and nothing is taken.
        menu.UnlockDrone();
        Assert.False(menu.confirmationWindow.gameObject.activeSelf);
        Assert.True(menu.bsNotEnoughResourcesScreen.gameObject.activeSelf);
        Assert.Equal(TranslationsManager.Translate("key_not_enough_diamonds_title"), menu.txtNotEnoughTitle.text);
        Assert.False(DroneData.allDrones[4].IsEarlyUnlocked);
        Assert.Equal(10u, PlayerData.Diamonds);
    }

    [Fact]
    public void J17_AnotherOwnedDroneIsSelectedInTheGarageAndTheChoiceIsUploaded()
    {
        var menu = NewPlayer("Ann");
        // Extra coins, so that both drones can be bought.
        PlayerData.IncrementPoints(4000);
        BuyDrone(menu, 2);
        BuyDrone(menu, 3);
        Assert.Equal(3, PlayerData.SelectedDroneIndex);

        menu.ShowDroneGarage();
        // Garage screen 1 must show drone 2, the owned drone that is not selected, so that Select
        // has something to change.
        SlideTo(menu.droneGarageScrollerSnap, 1);
        // The drone's page also slides its part pickers to its parts.
        Assert.True(RunUntil(() => !menu.smallBodiesScrollerSnap.isAutosliding && !menu.smallBasesScrollerSnap.isAutosliding));
        Assert.Equal(2, menu.currentSelectedDroneIndex);
        // The select button reads as select for an unselected drone and as selected once it is
        // chosen.
        Assert.Equal(TranslationsManager.Translate("key_select"), menu.txtDroneGarageSelectButton.text);
        menu.SelectDrone();
        Assert.Equal(2, PlayerData.SelectedDroneIndex);
        Assert.Equal(TranslationsManager.Translate("key_selected"), menu.txtDroneGarageSelectButton.text);

        OnAnotherDevice("Ann");
        Assert.Equal(2, PlayerData.SelectedDroneIndex);
    }

    [Fact]
    public void J18_ADroneSoldAfterTheConfirmationPaysHalfItsPriceAndTheSelectionMovesToAnother()
    {
        var menu = NewPlayer("Ann");
        PlayerData.IncrementPoints(4000);
        BuyDrone(menu, 2);
        BuyDrone(menu, 3);
        uint coins = PlayerData.Points;
        Assert.True(menu.btnSellDrone.activeSelf);

        menu.OpenSellDroneDialog();
        // The sell question shows in its first price child what will be paid: 2150 for drone 3.
        Assert.Equal("2150", menu.confirmationPriceParent.GetChild(0).GetComponentInChildren<UnityEngine.UI.Text>().text);
        menu.btnConfirmationOK.onClick.Invoke();
        Assert.False(DroneData.allDrones[3].isBought);
        Assert.Equal(coins + 2150, PlayerData.Points);
        // Drone 3 was the selected one, so selling it moves the selection to drone 2, the other
        // owned drone.
        Assert.Equal(2, PlayerData.SelectedDroneIndex);

        OnAnotherDevice("Ann");
        Assert.False(DroneData.allDrones[3].isBought);
        Assert.True(DroneData.allDrones[2].isBought);
        Assert.Equal(coins + 2150, PlayerData.Points);
    }

    [Fact]
    public void J18_SellingTheSelectedDroneBesideDroneZeroSelectsDroneZero()
    {
        var menu = NewPlayer("Ann");
        PlayerData.IncrementPoints(4000);
        // Bought through DroneData directly rather than the menu, so drone 0 stays owned beside
        // drone 2.
        DroneData.BuyDrone(2);
        PlayerData.SelectedDroneIndex = 2;
        menu.ShowDroneShop();
        SlideTo(menu.droneShopScrollerSnap, 2);

        menu.OpenSellDroneDialog();
        menu.btnConfirmationOK.onClick.Invoke();
        Assert.False(DroneData.allDrones[2].isBought);
        Assert.Equal(0, PlayerData.SelectedDroneIndex);
    }

    [Fact]
    public void J18_TheLastDroneCannotBeSold()
    {
        var menu = NewPlayer("Ann");
        BuyDrone(menu, 2);
        // Buying drone 2 sold drone 0, so drone 2 is now the only owned drone.
        Assert.Equal(1, DroneData.BoughtDrones);
        menu.ShowDroneShop();
        Assert.True(RunUntil(() => !menu.droneShopScrollerSnap.isAutosliding));
        // The sell button is hidden for the last drone.
        Assert.False(menu.btnSellDrone.activeSelf);

        // SellDrone called directly, past the hidden button, still refuses: the drone is kept and
        // the coins stay at 3000.
        DroneData.SellDrone(2);
        Assert.True(DroneData.allDrones[2].isBought);
        Assert.Equal(3000u, PlayerData.Points);
    }

    [Fact]
    public void J19_ABodyAndABaseBoughtInTheGarageAreInstalledAndUploaded()
    {
        var menu = NewPlayer("Ann");
        menu.ShowDroneGarageWingsTab();
        // These frames let the tab finish opening before its pickers are touched.
        Run(0.6f);
        // The bodies picker: the drone's own body, then the bodies for sale.
        SlideTo(menu.smallBodiesScrollerSnap, 2);
        Assert.True(menu.smallBodyBuyParent.activeSelf);
        // Buying in the garage installs the part at once, so the drone's body index moves away
        // from 0.
        menu.OnBuyDroneBodyPart();
        Run(0.1f);
        int body = DroneData.allDrones[0].currentBodyIndex;
        Assert.NotEqual(0, body);
        Assert.True(DroneData.allDroneBodies[body].isBought);
        Assert.False(menu.smallBodyBuyParent.activeSelf);
        Assert.Equal(TranslationsManager.Translate("key_installed"), menu.btnSmallBodyInstall.GetComponentInChildren<UnityEngine.UI.Text>().text);

        // Changes tab before the bases picker is slid.
        menu.OnDroneGarageChangeTab(2);
        SlideTo(menu.smallBasesScrollerSnap, 2);
        menu.OnBuyDroneBasePart();
        int basePart = DroneData.allDrones[0].currentBaseIndex;
        Assert.NotEqual(0, basePart);
        // Both parts are paid in coins here: 5000 minus the body's price minus the base's price.
        Assert.Equal(5000u - DroneData.allDroneBodies[body].price.points - DroneData.allDroneBases[basePart].price.points, PlayerData.Points);

        OnAnotherDevice("Ann");
        Assert.Equal(body, DroneData.allDrones[0].currentBodyIndex);
        Assert.Equal(basePart, DroneData.allDrones[0].currentBaseIndex);
        Assert.True(DroneData.allDroneBodies[body].isBought);
        Assert.True(DroneData.allDroneBases[basePart].isBought);
    }

    [Fact]
    public void J19_ABodyWhoseDiamondsAreShortIsRefusedAndAnOwnedOneIsInstalledForFree()
    {
        var menu = NewPlayer("Ann");
        menu.ShowDroneGarageWingsTab();
        Run(0.6f);
        // A body for 1000 coins and 20 diamonds (the player has 10): the diamonds window, nothing bought.
        var dearBodies = DroneData.allDroneBodies.Where(b => !b.isDefaultPart && b.price.diamonds > 10).Select(b => b.partIndex).ToList();
        var forSale = DroneData.allDroneBodies.Where(b => !b.isDefaultPart).Select(b => b.partIndex).ToList();
        // Screen 1 holds the drone's own body, so the body at position k in the for-sale list sits
        // on screen k + 2.
        SlideTo(menu.smallBodiesScrollerSnap, forSale.IndexOf(dearBodies[0]) + 2);
        menu.OnBuyDroneBodyPart();
        Assert.True(menu.bsNotEnoughResourcesScreen.gameObject.activeSelf);
        Assert.Equal(TranslationsManager.Translate("key_not_enough_diamonds_title"), menu.txtNotEnoughTitle.text);
        Assert.False(DroneData.allDroneBodies[dearBodies[0]].isBought);
        Assert.Equal(5000u, PlayerData.Points);

        // A cheap one is bought and installed; then the drone's own body goes back on without a price.
        SlideTo(menu.smallBodiesScrollerSnap, 2);
        menu.OnBuyDroneBodyPart();
        uint coins = PlayerData.Points;
        Assert.True(coins < 5000u);
        // Going back to screen 1 and installing the drone's own body returns to body 0 and takes
        // no coins.
        SlideTo(menu.smallBodiesScrollerSnap, 1);
        Assert.True(menu.btnSmallBodyInstall.interactable);
        menu.InstallBodyPart();
        Assert.Equal(0, DroneData.allDrones[0].currentBodyIndex);
        Assert.Equal(coins, PlayerData.Points);
    }

    [Fact]
    public void J20_PowerAndSpeedAreUpgradedForTheirPriceUpToTheTopLevel()
    {
        var menu = NewPlayer("Ann");
        menu.ShowDroneGarageUpgradeTab();
        Run(0.3f);
        // The first power upgrade costs 500.
        Assert.Equal("500", menu.txtUpgradePowerLevelNextPrice.text);
        menu.OnUpgradePower();
        menu.OnUpgradeSpeed();
        Assert.Equal(1, DroneData.allDrones[0].powerLevel);
        Assert.Equal(1, DroneData.allDrones[0].speedLevel);
        // Power and speed cost 500 each, so 5000 - 1000 = 4000 coins. The level label shows the
        // level plus one, so level 1 reads "2".
        Assert.Equal(4000u, PlayerData.Points);
        Assert.Equal("2", menu.txtUpgradePowerLevel.text);

        // The top level: its price shows "full" and a further upgrade takes nothing.
        menu.OnUpgradePower();
        // The second power upgrade costs 1500, so 4000 - 1500 = 2500 coins, and level 2 is the
        // top.
        Assert.Equal(2, DroneData.allDrones[0].powerLevel);
        Assert.Equal(2500u, PlayerData.Points);
        Assert.Equal(TranslationsManager.Translate("key_full"), menu.txtUpgradePowerLevelNextPrice.text);
        Assert.False(menu.btnUpgradePower.interactable);
        menu.OnUpgradePower();
        Assert.Equal(2, DroneData.allDrones[0].powerLevel);
        Assert.Equal(2500u, PlayerData.Points);

        OnAnotherDevice("Ann");
        Assert.Equal(2, DroneData.allDrones[0].powerLevel);
        Assert.Equal(1, DroneData.allDrones[0].speedLevel);
        Assert.Equal(2500u, PlayerData.Points);
    }

    [Fact]
    public void J21_APowerUpPutIntoACustomSlotIsKeptAfterARestart()
    {
        var menu = NewPlayer("Ann");
        BuyDrone(menu, 1);
        // Slot 3 of drone 1 starts at 255, and it is the slot the picker fills.
        Assert.Equal(255, DroneData.allDrones[1].supportedSkills[3]);

        menu.ShowDroneGarageChoosePowerUp(3);
        Run(0.6f);
        Assert.True(menu.customPowerUpsWindow.gameObject.activeSelf);
        Press(Choice(menu, (int)PowerUpType.Health));
        // Choosing a power-up fills the info title with its name before Select is pressed.
        Assert.Equal(PlayerData.AllPowerUps[(int)PowerUpType.Health].name, menu.txtSutomPowerUpInfoTitle.text);
        Press(menu.btnSelectCustomPowerUp);
        Assert.Equal((byte)PowerUpType.Health, DroneData.allDrones[1].supportedSkills[3]);
        Assert.False(menu.customPowerUpsWindow.gameObject.activeSelf);

        // With the purchase's bubble tapped away, the back key closes the picker of the filled slot, and the
        // picker opens again.
        menu.bpNotificationWindow.GetComponent<Button>().OnPointerClick(null);
        menu.ShowDroneGarageChoosePowerUp(3);
        Run(0.6f);
        Back();
        Assert.False(menu.customPowerUpsWindow.gameObject.activeSelf);
        // The exception count taken before reopening lets the next check show that reopening threw
        // nothing inside the engine.
        int errors = Engine.ExceptionCount;
        menu.ShowDroneGarageChoosePowerUp(3);
        Run(0.6f);
        Assert.Equal(errors, Engine.ExceptionCount);
        Assert.True(menu.customPowerUpsWindow.gameObject.activeSelf);

        Restart();
        // The filled slot must survive a restart.
        Assert.Equal((byte)PowerUpType.Health, DroneData.allDrones[1].supportedSkills[3]);
    }

    [Fact]
    public void J21_APowerUpInUseOnTheDroneOrOfALockedArenaCannotBeChosen()
    {
        var menu = NewPlayer("Ann");
        BuyDrone(menu, 1);
        menu.ShowDroneGarageChoosePowerUp(3);
        Run(0.6f);
        // Slot 0 of the same drone already holds this power-up.
        byte inUse = DroneData.allDrones[1].supportedSkills[0];
        // The first power-up whose required map lies beyond the unlocked map.
        var locked = PlayerData.AllPowerUps.First(p => p.requiredMap > PlayerData.UnlockedMapId);
        foreach (int powerUp in new[] { inUse, (int)locked.type })
        {
            Press(Choice(menu, powerUp));
            // A refused choice leaves the select button with no up action, so pressing it does
            // nothing and the slot keeps 255.
            Assert.Null(menu.btnSelectCustomPowerUp.onClickUp);
            Press(menu.btnSelectCustomPowerUp);
            Assert.Equal(255, DroneData.allDrones[1].supportedSkills[3]);
        }
    }

    [Fact]
    public void J21_ASkillIconOfADroneWithoutCustomSlotsShowsItsPowerUpInTheShop()
    {
        var menu = NewPlayer("Ann");
        menu.ShowDroneShop();
        SlideTo(menu.droneShopScrollerSnap, 3);
        // Tapping the first skill icon opens the power-up popup, named after the drone's first
        // skill.
        Press(menu.imgDroneShopSkills[0].GetComponent<ButtonStateManager>());
        Assert.Equal(PlayerData.AllPowerUps[DroneData.allDrones[3].supportedSkills[0]].name, menu.powerUpPopupScript.txtPowerUpName.text);
    }

    static ButtonStateManager Choice(MenuSceneScript menu, int powerUp)
    {
        // Searches inactive children too. Single throws if no button, or more than one, carries
        // this power-up as its parameter.
        return menu.customPowerUpsParent.GetComponentsInChildren<ButtonStateManager>(true)
            .Single(b => b.upActionParameter is int && (int)b.upActionParameter == powerUp);
    }

    // ---------------------------------------------------------------- J22: power-up levels

    [Fact]
    public void J22_APowerUpLevelIsBoughtAndUploaded()
    {
        var menu = NewPlayer("Ann");
        menu.ShowPowerUps();
        PowerUpItem stun = menu.powerUpItems[0];
        Assert.Equal(PowerUpType.Stun, stun.powerUp.type);
        // The first row holds the stun, priced at 400 for its next level.
        Assert.Equal("400", stun.txtPriceNextUpgrade.text);
        stun.btnUpgrade.OnPointerClick(null);
        Assert.Equal(1, stun.powerUp.currentLevel);
        // The new level's two stuns.
        Assert.Equal(2, stun.powerUp.currentValue);
        // 5000 - 400 = 4600 coins, and the next level then costs 800.
        Assert.Equal(4600u, PlayerData.Points);
        Assert.Equal("800", stun.txtPriceNextUpgrade.text);
        // The next row's button upgrades its own power-up.
        menu.powerUpItems[1].btnUpgrade.OnPointerClick(null);
        Assert.Equal(1, PlayerData.AllPowerUps[(int)PowerUpType.Rocket].currentLevel);
        Assert.Equal(1, stun.powerUp.currentLevel);
        // The coins left after both purchases are what the other device must show.
        uint points = PlayerData.Points;

        OnAnotherDevice("Ann");
        Assert.Equal(1, PlayerData.AllPowerUps[(int)PowerUpType.Stun].currentLevel);
        Assert.Equal(1, PlayerData.AllPowerUps[(int)PowerUpType.Rocket].currentLevel);
        Assert.Equal(points, PlayerData.Points);
    }

    [Fact]
    public void J22_LevelsGoUpToTheSixthWhichFillsThePowerUpMasterAchievementAndNoFurther()
    {
        var menu = NewPlayer("Ann");
        PlayerData.IncrementPoints(10000);
        menu.ShowPowerUps();
        PowerUpItem stun = menu.powerUpItems[0];
        // Five upgrades from level 0 reach the sixth level, with the price doubling from 400 each
        // time: 15000 - (400 + 800 + 1600 + 3200 + 6400) = 2600.
        for (int i = 0; i < 5; i++) stun.Upgrade();
        Assert.Equal((int)PowerUpLevel.LEVEL_SIX, stun.powerUp.currentLevel);
        Assert.Equal(15000u - 400 - 800 - 1600 - 3200 - 6400, PlayerData.Points);
        Assert.Equal(TranslationsManager.Translate("key_full"), stun.txtUpgrade.text);
        // At the top level the button reads as full and is no longer interactable.
        Assert.False(stun.btnUpgrade.interactable);
        Assert.Equal(1, PlayerData.allAchievements.Single(a => a.id == AchievementToFill.PowerUpMaster).Progress);

        // Upgrade called directly at the top level takes nothing, so the coins stay at 2600.
        stun.Upgrade();
        Assert.Equal((int)PowerUpLevel.LEVEL_SIX, stun.powerUp.currentLevel);
        Assert.Equal(2600u, PlayerData.Points);

        // The achievement's row (the second) pays through its own button.
        menu.ShowAchievementsWindow();
        menu.achievementsWindow.GetComponentsInChildren<AchievementUIItem>()[1].btnClaim.OnPointerClick(null);
        // The claim pays 30 diamonds: 10 + 30 = 40.
        Assert.Equal(40u, PlayerData.Diamonds);
    }

    // ---------------------------------------------------------------- J25, J28, J29: toolboxes and diamonds

    [Fact]
    public void J25_TheCratesToolboxOpensAfterTenCratesGivesItsPrizeAndWaitsForTheNextCycle()
    {
        NewPlayer("Ann");
        // Crates delivered in duels.
        PlayerData.GatheredChestCrates = 10;
        // The restart makes the menu read the crate count into its chest label, which then reads
        // as unlocked.
        var menu = Restart();
        Assert.Equal(TranslationsManager.Translate("key_unlocked"), menu.txtCratesChestText.text);
        uint coins = PlayerData.Points, diamonds = PlayerData.Diamonds;

        menu.OnCratesChestRewardClicked();
        // The prize is checked within ranges: 300 to 600 coins and 2 to 5 diamonds. The crate
        // count resets to 0.
        Assert.InRange(PlayerData.Points - coins, 300u, 600u);
        Assert.InRange(PlayerData.Diamonds - diamonds, 2u, 5u);
        Assert.True(menu.cratesToolboxWindow.gameObject.activeSelf);
        Assert.Equal(0u, PlayerData.GatheredChestCrates);
        menu.OnCratesChestRewardDone();
        // The coins are read after the prize window closes, so the check after the restart
        // includes the prize.
        coins = PlayerData.Points;

        menu = Restart();
        Assert.Equal(coins, PlayerData.Points);
        // The chest now counts down as hours:minutes:seconds from just under two hours. A click
        // before then gives nothing and opens no window.
        Assert.Matches(@"^01:59:\d\d$", menu.txtCratesChestText.text);
        menu.OnCratesChestRewardClicked();
        Assert.Equal(coins, PlayerData.Points);
        Assert.False(menu.cratesToolboxWindow.gameObject.activeSelf);
    }

    [Fact]
    public void J25_WithFewerCratesTheToolboxStaysShut()
    {
        var menu = NewPlayer("Ann");
        PlayerData.GatheredChestCrates = 9;
        // Nine crates are one short of ten, so there is no prize and the count is left unchanged.
        menu.OnCratesChestRewardClicked();
        Assert.Equal(5000u, PlayerData.Points);
        Assert.Equal(9u, PlayerData.GatheredChestCrates);
        Assert.False(menu.cratesToolboxWindow.gameObject.activeSelf);
    }

    [Fact]
    public void J28_AToolboxIsBoughtWithDiamondsWhenTheyCoverItOtherwiseTheShopScrollsToTheDiamonds()
    {
        var menu = NewPlayer("Ann");
        menu.ShowShopWindow();
        var toolbox = menu.shopToolboxes[0].GetComponent<UnityEngine.UI.Button>();
        var scroll = menu.shopWindow.GetComponentInChildren<UnityEngine.UI.ScrollRect>();
        // The first toolbox needs more diamonds than the 10 held. Nothing is taken, and the shop
        // scrolls down towards the diamond packs instead.
        toolbox.onClick.Invoke();
        Assert.Equal(5000u, PlayerData.Points);
        Assert.Equal(10u, PlayerData.Diamonds);
        Assert.True(RunUntil(() => scroll.verticalNormalizedPosition <= 0.48f));

        // Prizes won: 30 diamonds.
        PlayerData.IncrementDiamonds(20);
        menu.ShowShopWindow();
        toolbox.onClick.Invoke();
        // With 30 diamonds the toolbox is bought for 20 diamonds and gives 1000 coins: coins go
        // from 5000 to 6000 and diamonds from 30 to 10.
        Assert.Equal(6000u, PlayerData.Points);
        Assert.Equal(10u, PlayerData.Diamonds);

        OnAnotherDevice("Ann");
        Assert.Equal(6000u, PlayerData.Points);
        Assert.Equal(10u, PlayerData.Diamonds);
    }

    [Fact]
    public void J29_ADiamondPackGoesThroughThePurchaserToTheStoreWhichDoesNotPaySoNoDiamondsAreGiven()
    {
        var menu = NewPlayer("Ann");
        menu.ShowShopWindow();
        int calls = Mixpanel.Calls.Count;
        // The store fails by default: no diamonds are given, the loading screen is hidden again
        // and a "Purchase failed" event is logged.
        menu.OnBatteryPackClicked(1);
        Assert.Equal(10u, PlayerData.Diamonds);
        Assert.False(menu.purchaseScript.loadingScreen.activeSelf);
        Assert.Contains(Mixpanel.Calls.Skip(calls), c => c.Name == "Purchase failed");

        // A store that takes the purchase: its receipt does not pass the validation.
        FakeStore.NextPurchaseSucceeds = true;
        menu.OnBatteryPackClicked(1);
        // One purchase uses up the flag.
        Assert.False(FakeStore.NextPurchaseSucceeds);
        Assert.Equal(10u, PlayerData.Diamonds);
        Assert.False(menu.purchaseScript.loadingScreen.activeSelf);
        Assert.Contains(Mixpanel.Calls.Skip(calls), c => c.Name == "Validation of receipt failed");
    }

    // ---------------------------------------------------------------- J30: achievements

    [Fact]
    public void J30_AnAchievementThatReachedItsGoalIsClaimedOnceAndPaysItsReward()
    {
        var menu = NewPlayer("Ann");
        menu.ShowAchievementsWindow();
        // The drones row is picked by its id rather than by its position.
        var row = menu.achievementsWindow.GetComponentsInChildren<AchievementUIItem>().Single(r => r.achievement.id == AchievementToFill.Drones);
        // The goal is not reached yet, so the claim button is disabled.
        Assert.False(row.btnClaim.interactable);

        // Buying drone 2 fills the drones achievement, which the reopened window shows as
        // claimable.
        BuyDrone(menu, 2);
        menu.ShowAchievementsWindow();
        Assert.True(row.btnClaim.interactable);
        uint coins = PlayerData.Points;
        row.btnClaim.OnPointerClick(null);
        // The claim pays 20 diamonds (10 to 30) and 1000 coins.
        Assert.Equal(30u, PlayerData.Diamonds);
        Assert.Equal(coins + 1000, PlayerData.Points);
        Assert.False(row.btnClaim.interactable);
        // Its greyed button pays no more.
        row.btnClaim.OnPointerClick(null);
        Assert.Equal(30u, PlayerData.Diamonds);
        Assert.Equal(TranslationsManager.Translate("key_claimed"), row.btnClaim.GetComponentInChildren<UnityEngine.UI.Text>().text);

        // After a restart the row is built again and must still show as claimed.
        menu = Restart();
        Assert.Equal(30u, PlayerData.Diamonds);
        menu.ShowAchievementsWindow();
        row = menu.achievementsWindow.GetComponentsInChildren<AchievementUIItem>().Single(r => r.achievement.id == AchievementToFill.Drones);
        Assert.False(row.btnClaim.interactable);
        Assert.False(row.achievement.CanBeClaimed);
    }
}
