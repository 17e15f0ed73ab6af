using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The menu against the web service stand-in: the game started from the splash as the start does, on one "device"
// (saved data) after another.
public abstract class MenuWebTest : GameTest
{
    protected MenuWebTest() { StartWebService(); }

    protected static MenuSceneScript Menu { get { return Object.FindObjectOfType<MenuSceneScript>(); } }

    /// <summary>Another device: no saved player, the tutorial done (the menu opens after the splash).</summary>
    protected static void NewDevice()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        PlayerData.CheckPlayerPrefs();
        PlayerData.TutorialState = 4;
    }

    /// <summary>Starts the game from the splash and runs until the menu has done its start-up web calls and its
    /// try at the game server (whether that one is up or not).</summary>
    protected static MenuSceneScript StartGame()
    {
        PlayerData.isLoggedIn = false;
        Load("Splash");
        Run(6f);
        Settle();
        return Menu;
    }

    /// <summary>Runs until the menu is up and no web call or game server try is still under way: the register
    /// window is open, or the game server was reached, or its maintenance screen shows.</summary>
    protected static void Settle()
    {
        Assert.True(RunUntil(() => Menu != null && Menu.splashScreenPercent >= 100 && !Menu.splashScreen.activeSelf
            && (Menu.registerWindow.gameObject.activeSelf || CommunicationScript.instance.isRunning || Menu.serverMaintenanceScreen.activeSelf)));
        Run(0.5f);
    }

    /// <summary>The password the players of these tests type.</summary>
    protected const string Password = "pa55word";

    /// <summary>Types a name and a password in the register window and taps its button (register or log in).</summary>
    protected static void Submit(string name, string password = Password)
    {
        Menu.txtRegisterNickname.text = name;
        Menu.txtRegisterPassword.text = password;
        Menu.OnRegister();
    }

    /// <summary>The back key, and the frame that reads it.</summary>
    protected static void Back()
    {
        Input.SimulateKeyDown(KeyCode.Escape);
        Engine.Step(0.02f);
    }

    protected static MenuSceneScript Register(string name)
    {
        NewDevice();
        StartGame();
        Assert.Equal(TranslationsManager.Translate("key_done"), Menu.txtRegisterButtonText.text);
        Submit(name);
        Assert.True(RunUntil(() => PlayerData.IsRegistered));
        Settle();
        return Menu;
    }

    /// <summary>What a finished duel leaves behind: new stats, uploaded.</summary>
    protected static void WinDuels(uint rank, uint wins)
    {
        PlayerData.Rank = rank;
        PlayerData.Wins = wins;
        WebCommunication.instance.SendStats();
        Run(0.5f);
    }

    protected static string[] Rows(LeaderBoardScrollerController list)
    {
        return list.data.Select(r => r.position + " " + r.playerName + " " + r.playerRank).ToArray();
    }
}

// Issue 4: the game's web calls, through the menu's own handlers: register, login, leaderboard, search and profile.
public class WebServiceTests : MenuWebTest
{

    [Fact]
    public void TwoPlayersRegisterAndAThirdWithATakenNameIsRefused()
    {
        var menu = Register("Ann");
        Assert.Equal("Ann", menu.txtHeaderName.text);
        Assert.Equal(5000u, PlayerData.Points);
        uint ann = PlayerData.ID;

        Register("Bob");
        Assert.NotEqual(ann, PlayerData.ID);

        NewDevice();
        menu = StartGame();
        Submit("Ann");
        Assert.True(RunUntil(() => menu.txtStatus.text == TranslationsManager.Translate("key_nickname_taken")));
        Assert.False(PlayerData.IsRegistered);
        Assert.True(menu.registerWindow.gameObject.activeSelf);
    }

    [Fact]
    public void LoggingInOnAnotherDeviceFillsInTheStatsAndAWrongPasswordOrNameIsRefused()
    {
        Register("Ann");
        WinDuels(57, 4);

        // A device whose saved password the service does not know: the login window says so.
        NewDevice();
        PlayerData.IsRegistered = true;
        PlayerData.MyName = "Ann";
        PlayerData.Password = WebCommunication.Md5Sum("4321");
        var menu = StartGame();
        Assert.True(menu.registerWindow.gameObject.activeSelf);
        Assert.Equal(TranslationsManager.Translate("key_login"), menu.txtRegisterButtonText.text);
        Assert.Equal(TranslationsManager.Translate("key_wrong_pass"), menu.txtStatus.text);
        Assert.False(PlayerData.isLoggedIn);

        Submit("Nobody");
        Assert.True(RunUntil(() => menu.txtStatus.text == TranslationsManager.Translate("key_wrong_name")));

        // Her name with another password than hers is refused too.
        Submit("Ann", "1234");
        Assert.True(RunUntil(() => menu.txtStatus.text == TranslationsManager.Translate("key_wrong_pass")));
        Assert.False(PlayerData.isLoggedIn);

        Submit("Ann");
        Assert.True(RunUntil(() => PlayerData.isLoggedIn));
        Assert.Equal(57u, PlayerData.Rank);
        Assert.Equal(4u, PlayerData.Wins);
        Assert.Equal(5000u, PlayerData.Points);
        Assert.Equal(10u, PlayerData.Diamonds);
        Assert.Equal(57u, PlayerData.HighestRank);
        Assert.True(menu.mainWindow.gameObject.activeSelf);
        Assert.Equal("57", menu.txtHeaderRank.text);
    }

    [Fact]
    public void TheLeaderboardListsThePlayersByRankAndSearchFindsOneWhoseProfileOpens()
    {
        Register("Ann");
        WinDuels(57, 4);
        var menu = Register("Bob");

        menu.ShowAllLeaderBoards();
        Assert.True(RunUntil(() => menu.leaderBoardController.data.Count == 2));
        Assert.Equal(new[] { "1 Ann 57", "2 Bob 10" }, Rows(menu.leaderBoardController));
        Assert.False(menu.txtLeaderBoardLoading.gameObject.activeSelf);
        // The other requests of the leaderboard window (the local list, the online marks) answer in real time too.
        RunRealTime(1);

        menu.ipfSearchPlayer.text = "zz";
        menu.OnSearchPlayerClicked();
        Assert.True(RunUntil(() => menu.btnSearchPlayer.interactable));
        Assert.Equal(TranslationsManager.Translate("key_no_results"), menu.txtLeaderBoardLoading.text);
        Assert.Empty(menu.leaderBoardController.data);

        menu.ipfSearchPlayer.text = "an";
        menu.OnSearchPlayerClicked();
        Assert.True(RunUntil(() => menu.leaderBoardController.data.Count == 1));
        Assert.Equal(new[] { "-1 Ann 57" }, Rows(menu.leaderBoardController));
        Run(0.1f);

        var row = menu.leaderBoardScrollview.GetComponentsInChildren<LeaderboardItem>().Single(r => r.txtName.text == "Ann");
        Assert.Equal(string.Empty, row.txtPosition.text);
        row.OnPlayerClicked();
        var profile = menu.profileWindow;
        Assert.True(profile.loadingText.activeSelf);
        Assert.True(RunUntil(() => profile.windowSubParent.activeSelf));
        Assert.Equal("Ann", profile.txtPlayerName.text);
        Assert.Equal("57", profile.txtRank.text);
        Assert.Equal("4", profile.txtWins.text);
        Assert.False(profile.loadingText.activeSelf);
    }
}
