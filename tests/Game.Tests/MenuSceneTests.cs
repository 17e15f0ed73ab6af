/*
 * Drives the menu scene through Engine frames and checks its windows' active flags, scales and
 * texts after each step. Each test starts a game for a registered player. It then calls a
 * MenuSceneScript method or invokes a button's onClick, as a tap would. Run or RunUntil then
 * advances time so that tweens, downloads and timers move before the next check. The battery test
 * sets PlayerData.NextCellRechargeTime directly, so the countdown and the refill can be seen
 * without waiting.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 5: the menu scene of the start's build list, stepped through the engine stand-in: its windows and their
// tweens, the confirmation, the not-enough window, the language switch and the battery window.
public class MenuSceneTests : MenuWebTest
{

    // The drones of earlier tests are forgotten: the menu reads them again from the new device's data.
    public MenuSceneTests() { PlayerData.isInitialized = false; }

    /// <summary>A player who has been through the menu tutorial starts the game again.</summary>
    static MenuSceneScript ReturningPlayer(string name)
    {
        Register(name);
        // State 4 counts as having finished the menu tutorial. Engine.Reset before StartGame makes
        // this a fresh start that reads the saved data again, so the main window comes up first.
        PlayerData.MenuTutorialState = 4;
        Engine.Reset();
        return StartGame();
    }

    [Fact]
    public void TheShopWindowGrowsInWithItsTweenAndTheBackKeyBringsTheMainWindowBackTheSameWay()
    {
        var menu = ReturningPlayer("Ann");
        Assert.True(menu.mainWindow.gameObject.activeSelf);

        menu.ShowShopWindow();
        Assert.True(menu.shopWindow.gameObject.activeSelf);
        Assert.False(menu.mainWindow.gameObject.activeSelf);
        // The window opens at zero scale and grows to one over its Duration.
        Assert.Equal(Vector3.zero, menu.shopWindow.transform.localScale);
        // Halfway through, the scale must lie between 0.2 and 0.8, not at either end, which shows
        // the tween is really running.
        Run(menu.shopWindow.Duration / 2);
        Assert.InRange(menu.shopWindow.transform.localScale.x, 0.2f, 0.8f);
        Run(menu.shopWindow.Duration);
        Assert.Equal(Vector3.one, menu.shopWindow.transform.localScale);
        // When the tween ends, the window's component is disabled while its GameObject stays
        // active.
        Assert.False(menu.shopWindow.enabled);

        // Escape is the back key. One frame later the shop is gone and the main window is back,
        // but still below full scale, so it grows in with the same tween.
        Input.SimulateKeyDown(KeyCode.Escape);
        Run(0.02f);
        Assert.False(menu.shopWindow.gameObject.activeSelf);
        Assert.True(menu.mainWindow.gameObject.activeSelf);
        Assert.True(menu.mainWindow.transform.localScale.x < 1f);
        Run(menu.mainWindow.Duration);
        Assert.Equal(Vector3.one, menu.mainWindow.transform.localScale);
    }

    [Fact]
    public void AConfirmationRunsItsActionOnYesOnlyAndShowsThePriceAsked()
    {
        var menu = Register("Ann");
        string answer = null;
        // The price has coins only: 250 shows on the first price child and the second child stays
        // hidden.
        menu.ShowConfirmationWindow("Sure?", () => answer = "yes", new Price { points = 250 }, () => answer = "no");
        Assert.True(menu.confirmationWindow.gameObject.activeSelf);
        Assert.Equal("Sure?", menu.txtConfirmationWindowMessage.text);
        Assert.True(menu.confirmationPriceParent.GetChild(0).gameObject.activeSelf);
        Assert.Equal("250", menu.confirmationPriceParent.GetChild(0).GetComponentInChildren<Text>().text);
        Assert.False(menu.confirmationPriceParent.GetChild(1).gameObject.activeSelf);

        // Deny runs the second action and also closes the window.
        menu.btnConfirmationDeny.onClick.Invoke();
        Assert.Equal("no", answer);
        Assert.False(menu.confirmationWindow.gameObject.activeSelf);

        // A new question replaces the actions of the last one.
        int asked = 0;
        menu.ShowConfirmationWindow("Really?", () => asked++);
        // No price is passed this time, so the whole price row is hidden.
        Assert.False(menu.confirmationPriceParent.gameObject.activeSelf);
        menu.btnConfirmationOK.onClick.Invoke();
        Assert.Equal(1, asked);
        // The answer still reads "no", which shows that OK ran only the new question's action and
        // not the earlier yes action.
        Assert.Equal("no", answer);
        Assert.False(menu.confirmationWindow.gameObject.activeSelf);
    }

    [Fact]
    public void ADroneDearerThanTheCoinsIsNotBoughtAndTheNotEnoughWindowOpens()
    {
        var menu = ReturningPlayer("Ann");
        menu.ShowDroneShop();
        // Drone 4 (7600 coins) of the next arena: 5000 coins are not enough.
        menu.droneShopScrollerSnap.SetScreen(4);
        // RunUntil waits both for the selection and for the slide to stop, so the buy button's
        // state is read for drone 4 at rest.
        Assert.True(RunUntil(() => menu.currentSelectedDroneIndex == 4 && !menu.droneShopScrollerSnap.isAutosliding));
        Assert.False(menu.btnDroneShopBuy.interactable);

        // BuyDrone is called directly, past the disabled button, so the refusal inside BuyDrone
        // itself is what gets tested.
        menu.BuyDrone();
        Assert.False(DroneData.allDrones[4].isBought);
        Assert.Equal(5000u, PlayerData.Points);
        Assert.True(menu.bsNotEnoughResourcesScreen.gameObject.activeSelf);
        Assert.Equal(TranslationsManager.Translate("key_not_enough_coins_title"), menu.txtNotEnoughTitle.text);
        // Duration plus a small margin lets the window's grow tween reach full scale.
        Run(menu.bsNotEnoughResourcesScreen.Duration + 0.1f);
        Assert.Equal(Vector3.one, menu.bsNotEnoughResourcesScreen.transform.localScale);
    }

    [Fact]
    public void PickingALanguageTheWebServiceServesAsksFirstThenRetranslatesTheTexts()
    {
        // A web service with a French file (its folder is read when the service starts).
        StartWebService("key_must_update|Une nouvelle version est sortie.\nkey_change_language|Passer en {0} ?\nkey_facebook_connect|Se connecter\n");

        var menu = ReturningPlayer("Ann");
        menu.ShowSettingsWindow();
        // The true argument includes inactive children, so this text is found while the dialog is
        // hidden. The later check then shows that hidden texts are retranslated too.
        Text mustUpdate = menu.versionMissmatchDialog.GetComponentInChildren<Text>(true);
        Assert.Equal("English", menu.txtSettingsCurrentLanguage.text);
        // The button's position among the language buttons is assumed to match the key order of
        // allLanguages.
        Button french = menu.languageButtonsParent.GetChild(TranslationsManager.allLanguages.Keys.ToList().IndexOf("fr")).GetComponent<Button>();

        french.onClick.Invoke();
        Assert.True(menu.confirmationWindow.gameObject.activeSelf);
        menu.btnConfirmationDeny.onClick.Invoke();
        // After a deny, half a second of frames still leaves the language at English.
        Run(0.5f);
        Assert.Equal("en", TranslationsManager.LanguageCode);

        french.onClick.Invoke();
        // The switch happens only after OK. The French texts come from the web service, so
        // RunUntil waits until the label changes.
        menu.btnConfirmationOK.onClick.Invoke();
        Assert.True(RunUntil(() => menu.txtSettingsCurrentLanguage.text == "Français"));
        Assert.Equal("Une nouvelle version est sortie.", mustUpdate.text);
        Assert.False(menu.bsLanguageDialog.gameObject.activeSelf);
        // The button of the language now in use is no longer interactable.
        Assert.False(french.interactable);
    }

    [Fact]
    public void TheBatteryWindowShowsTheCellsAndCountsDownToTheNextOne()
    {
        var menu = ReturningPlayer("Ann");
        // One battle leaves the battery below full, so the window has a next cell to count
        // towards.
        PlayerData.DecrementBatteryChargeOnBattle();
        int cells = PlayerData.ChargedCells;
        Assert.True(cells < PlayerData.MaxChargedCells);

        menu.ShowBatteryWindow();
        Assert.True(menu.batteryWindow.gameObject.activeInHierarchy);
        Assert.Equal(cells + "/" + PlayerData.MaxChargedCells, menu.txtBatteryWindowCurrentCells.text);
        Assert.True(menu.batteryWindowNextCellTimerParent.gameObject.activeSelf);
        // The countdown reads minutes:seconds, and right after the battle the next cell is 14 to
        // 15 minutes away.
        Assert.Matches(@"^1[45]:\d\d$", menu.txtBatteryWindowNextCellTimer.text);

        // Two seconds before the next cell, then its time is up: the window counts it.
        PlayerData.NextCellRechargeTime = PlayerData.ToUnixTime(DateTime.Now) + 2;
        // A tenth of a second of frames lets the window rebuild its text from the new due time.
        Run(0.1f);
        Assert.Matches(@"^00:0[12]$", menu.txtBatteryWindowNextCellTimer.text);
        // A due time one second in the past makes the window's refresh add one cell and update the
        // count.
        PlayerData.NextCellRechargeTime = PlayerData.ToUnixTime(DateTime.Now) - 1;
        Run(0.1f);
        Assert.Equal(cells + 1, PlayerData.ChargedCells);
        Assert.Equal((cells + 1) + "/" + PlayerData.MaxChargedCells, menu.txtBatteryWindowCurrentCells.text);
    }
}
