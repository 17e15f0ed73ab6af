/*
 * Calls PlayerData's static methods directly, with no menu, and checks the coin, diamond and rank
 * values, price checks, battery cells and achievement progress they leave behind.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerDataTests : GameTest
{
    [Fact]
    public void CoinsDiamondsAndRankAreStillThereAfterPrefsAreReloadedFromTheirFile()
    {
        // Increments take signed amounts, so 250 followed by -50 leaves 200 coins.
        PlayerData.IncrementPoints(250);
        PlayerData.IncrementDiamonds(30);
        PlayerData.IncrementRank(40);
        PlayerData.IncrementPoints(-50);

        // Reload reads the prefs again from their file, so the values must have been written there
        // and not only kept in memory.
        PlayerPrefs.Reload();

        Assert.Equal(200u, PlayerData.Points);
        Assert.Equal(30u, PlayerData.Diamonds);
        Assert.Equal(40u, PlayerData.Rank);
    }

    [Fact]
    public void APriceThePlayerCannotPayIsRefusedAndTakesNothing()
    {
        PlayerData.Points = 1000;
        PlayerData.Diamonds = 5;
        var tooDear = new Price { points = 500, diamonds = 10 };

        // The coins cover the 500, but 5 diamonds do not cover 10, so the whole price is refused.
        Assert.False(PlayerData.CanBuyItemWithPrice(tooDear));
        // Subtracting a price the player cannot pay takes neither coins nor diamonds.
        PlayerData.SubstractPriceFromPlayer(tooDear);
        Assert.Equal(1000u, PlayerData.Points);
        Assert.Equal(5u, PlayerData.Diamonds);

        // This price matches the diamonds held exactly: 1000 - 400 = 600 coins and 5 - 5 = 0
        // diamonds.
        PlayerData.SubstractPriceFromPlayer(new Price { points = 400, diamonds = 5 });
        Assert.Equal(600u, PlayerData.Points);
        Assert.Equal(0u, PlayerData.Diamonds);
    }

    [Fact]
    public void ABattleTakesCellsThatComeBackAsTheirRechargeTimePasses()
    {
        int full = PlayerData.ChargedCells;
        PlayerData.DecrementBatteryChargeOnBattle();
        PlayerData.DecrementBatteryChargeOnBattle();
        int afterBattle = PlayerData.ChargedCells;
        // Two battles take at least two cells.
        Assert.True(afterBattle < full - 1);

        // No cell is due yet, so a refresh changes nothing.
        PlayerData.CheckRefreshBatteryStatus();
        Assert.Equal(afterBattle, PlayerData.ChargedCells);

        // The next cell was due a second ago: one cell is back, the next one is due later.
        PlayerData.NextCellRechargeTime = PlayerData.ToUnixTime(DateTime.Now) - 1;
        PlayerData.CheckRefreshBatteryStatus();
        Assert.Equal(afterBattle + 1, PlayerData.ChargedCells);
        Assert.True(PlayerData.NextCellRechargeTime > PlayerData.ToUnixTime(DateTime.Now));

        // A due time of 1 lies long in the past, so the refresh brings back every cell, up to the
        // full count and no further.
        PlayerData.NextCellRechargeTime = 1;
        PlayerData.CheckRefreshBatteryStatus();
        Assert.Equal(full, PlayerData.ChargedCells);
    }

    [Fact]
    public void AnAchievementCountsUpToItsGoalAndNoFurther()
    {
        PlayerData.InitStaticData();
        Achievement drones = Array.Find(PlayerData.allAchievements, a => a.id == AchievementToFill.Drones);

        PlayerData.IncrementAchievement(AchievementToFill.Drones, drones.oneStar);
        Assert.True(drones.CanBeClaimed);
        // Adding far more than the goal still caps progress at threeStars.
        PlayerData.IncrementAchievement(AchievementToFill.Drones, drones.threeStars * 2);
        Assert.Equal(drones.threeStars, drones.Progress);
    }
}
