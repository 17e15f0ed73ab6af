using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 9, the menu's account jobs from the start: J7/J9 (the next start logs in by itself, the header), J24 (the free
// toolbox), J31 (country, daily and weekly lists), J32 (rank prizes). Register, login, search and profile: WebServiceTests.
public class MenuAccountTests : MenuWebTest
{
    Servers.WebServer nextDay;

    public override void Dispose()
    {
        base.Dispose();
        if (nextDay != null) nextDay.Stop();
        Environment.SetEnvironmentVariable("GAME_WEEKLY_PRIZES", null);
    }

    /// <summary>The next start of the game on the same device (its saved data kept).</summary>
    static MenuSceneScript Restart()
    {
        Engine.Reset();
        return StartGame();
    }

    /// <summary>A day and a week go by on the web service: its table is read again by a service whose last day and
    /// week are the ones before, so the scores of those are closed and their best three get their prizes.</summary>
    void ADayPasses()
    {
        string file = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
        var table = JsonNode.Parse(File.ReadAllText(file));
        table["DailyPeriod"] = (long)table["DailyPeriod"] - 1;
        table["WeeklyPeriod"] = (long)table["WeeklyPeriod"] - 1;
        string next = Path.Combine(Path.GetDirectoryName(file), "next-day", "players.json");
        Directory.CreateDirectory(Path.GetDirectoryName(next));
        File.WriteAllText(next, table.ToJsonString());
        Environment.SetEnvironmentVariable("GAME_SERVER_DATA", next);

        int port = FreePort();
        nextDay = new Servers.WebServer(port);
        nextDay.Start();
        Environment.SetEnvironmentVariable("GAME_WEB_URL", "http://127.0.0.1:" + port + "/");
    }

    [Fact]
    public void TheNextStartLogsInByItselfWithTheStatsOfTheServiceInTheHeader()
    {
        Register("Ann");
        PlayerData.MenuTutorialState = 4;
        // The device's own copy is behind the service's (the player won duels on another device).
        PlayerData.Rank = 3;
        PlayerData.Points = 20;
        Assert.True(PlayerData.IsRegistered);

        var menu = Restart();
        Assert.True(PlayerData.isLoggedIn);
        Assert.False(menu.registerWindow.gameObject.activeSelf);
        Assert.Equal("Ann", menu.txtHeaderName.text);
        Assert.Equal("10", menu.txtHeaderRank.text);
        Assert.Equal("5,000", menu.txtHeaderPoints.text);
        Assert.Equal("10", menu.txtPlayerDiamonds.text);
    }

    [Fact]
    public void TheFreeToolboxOpensWhenItsTimerHasRunOutAndNotBefore()
    {
        Register("Ann");
        PlayerData.MenuTutorialState = 4;
        var menu = Restart();
        // A new account's toolbox is ready at once: its prize is given, and the next one is 4 hours away.
        Assert.Equal(TranslationsManager.Translate("key_unlocked"), menu.txtChestRemainingTime.text);
        uint coins = PlayerData.Points, boxes = (uint)PlayerData.CollectedYellowToolboxes;
        menu.OnFreeChestRewardClicked();
        Assert.True(PlayerData.Points > coins);
        Assert.True(menu.freeTimerToolboxWindow.gameObject.activeSelf);
        Assert.Equal(boxes + 1, (uint)PlayerData.CollectedYellowToolboxes);
        menu.OnFreeChestRewardDone();
        Run(1f);

        // The service keeps the timer: the next start shows it still running, and a tap gives nothing.
        menu = Restart();
        Assert.InRange(PlayerData.RemainingTimeUntillFreeChest, 14000f, 14400f);
        Assert.Matches(@"^0[34]:\d\d:\d\d$", menu.txtChestRemainingTime.text);
        coins = PlayerData.Points;
        menu.OnFreeChestRewardClicked();
        Assert.Equal(coins, PlayerData.Points);
        Assert.False(menu.freeTimerToolboxWindow.gameObject.activeSelf);

        // The last second of the 4 hours runs out in the menu: the toolbox opens.
        PlayerData.RemainingTimeUntillFreeChest = 1f;
        Run(1.5f);
        Assert.Equal(TranslationsManager.Translate("key_unlocked"), menu.txtChestRemainingTime.text);
        menu.OnFreeChestRewardClicked();
        Assert.True(PlayerData.Points > coins);
    }

    [Fact]
    public void TheCountryDailyAndWeeklyListsShowThePlayersInOrder()
    {
        Register("Ann");
        WinDuels(57, 4);
        var menu = Register("Bob");
        Assert.Equal("US", PlayerData.CountryCode);

        menu.ShowAllLeaderBoards();
        Assert.True(RunUntil(() => menu.leaderBoardController.data.Count == 2));
        menu.OnLocalLeaderboardClicked();
        Assert.True(RunUntil(() => menu.leaderBoardController.data.Count == 2 && !menu.txtLeaderBoardLoading.gameObject.activeSelf));
        Assert.Equal(new[] { "Ann", "Bob" }, menu.leaderBoardController.data.Select(r => r.playerName));
        // The country list asked for before the overall one has come: one list of the two, not both replies.
        menu.ShowAllLeaderBoards();
        menu.OnLocalLeaderboardClicked();
        RunRealTime(1);
        Assert.Equal(new[] { "Ann", "Bob" }, menu.leaderBoardController.data.Select(r => r.playerName));

        // Today's and this week's scores: what each gained since the day began (Ann 47 by her duels, Bob his start).
        menu.ShowDailyLeaderboard();
        Assert.True(RunUntil(() => menu.dailyLeaderBoardScrollview.activeSelf));
        Assert.Equal(new[] { "1 Ann 57", "2 Bob 10" }, Rows(menu.dailyLeaderBoardController));
        Assert.True(RunUntil(() => menu.dailyRanklistPrizes[0].text == "I. 2500"));
        Assert.Equal("10", menu.txtMyDailyRank.text);

        menu.ShowWeeklyLeaderboard();
        Assert.True(RunUntil(() => menu.weeklyLeaderBoardController.data.Count == 2 && !menu.txtWeeklyBoardLoading.gameObject.activeSelf));
        Assert.Equal(new[] { "1 Ann 57", "2 Bob 10" }, Rows(menu.weeklyLeaderBoardController));
        Assert.False(menu.txtDailyBoardLoading.gameObject.activeSelf);
        Assert.True(RunUntil(() => menu.weeklyRanklistPrizes[2].text == "III. 2500"));
    }

    [Fact]
    public void ThePrizesOfADayAndAWeekArePaidOnceAtTheNextLogin()
    {
        Register("Ann");
        WinDuels(57, 4);
        Register("Bob");
        PlayerData.MenuTutorialState = 4;
        ADayPasses();

        // Bob was second of the day (1500) and of the week (5000).
        var menu = Restart();
        Assert.True(RunUntil(() => PlayerData.Points == 11500));
        Assert.True(menu.dailyRewardLeaderboardWonWindow.activeSelf);
        Assert.Contains("second", menu.txtYouGotDailyReward.text);
        Assert.Contains("second", menu.txtYouGotWeeklyReward.text);
        Assert.Equal(0u, PlayerData.DailyRank);
        Assert.Equal(0u, PlayerData.WeeklyRank);
        // Each window's button closes it, and the header shows the coins added as it opened.
        menu.dailyRewardLeaderboardWonWindow.GetComponentInChildren<Button>().OnPointerClick(null);
        GameObject weekly = menu.bsWeeklyNormalReward.transform.parent.gameObject;
        weekly.GetComponentInChildren<Button>().OnPointerClick(null);
        Assert.False(menu.dailyRewardLeaderboardWonWindow.activeSelf || weekly.activeSelf);
        Run(1.5f);
        Assert.Equal("11.5K", menu.txtHeaderPoints.text);

        menu = Restart();
        Run(2f);
        Assert.Equal(11500u, PlayerData.Points);
        Assert.False(menu.dailyRewardLeaderboardWonWindow.activeSelf);
    }

    [Fact]
    public void TheSecondOfASpecialWeekGetsTheSecondPrizesShippingForm()
    {
        Register("Ann");
        WinDuels(57, 4);
        Register("Bob");
        PlayerData.MenuTutorialState = 4;
        Environment.SetEnvironmentVariable("GAME_WEEKLY_PRIZES", "Bike^1_Watch^2_Cap^3");
        ADayPasses();

        var menu = Restart();
        Assert.True(RunUntil(() => menu.bsSpecialWeeklyRewardWindow.transform.parent.gameObject.activeSelf));
        Assert.Contains("second", menu.txtWeeklySpecialWindowTitle.text);
        Assert.Equal("Watch", menu.txtWeeklySpecialWindowtRewardName.text);
    }

    [Fact]
    public void APlayerBackInTheMenuGetsThePrizeOfTheDayFromTheRewardCheckOnce()
    {
        Register("Ann");
        PlayerData.MenuTutorialState = 4;
        ADayPasses();

        // Back from a duel, still logged in: the menu asks for the day's and the week's prize instead of logging in.
        Assert.True(PlayerData.isLoggedIn);
        Load("MenuScene");
        Assert.True(RunUntil(() => PlayerData.Points == 7500));
        Assert.True(Menu.dailyRewardLeaderboardWonWindow.activeSelf);
        Assert.Contains("first", Menu.txtYouGotDailyReward.text);
        Assert.Equal(0u, PlayerData.DailyRank);
        Assert.True(RunUntil(() => PlayerData.WeeklyRank == 0));

        Load("MenuScene");
        Run(3f);
        Assert.Equal(7500u, PlayerData.Points);
        Assert.False(Menu.dailyRewardLeaderboardWonWindow.activeSelf);
    }
}
