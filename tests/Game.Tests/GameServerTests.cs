/*
 * Drives the game's menu and play scenes against a local game server and web service that are
 * started fresh for each test, with the second player played by the Partner TCP client. The
 * constructor starts the game server, writes a players file holding the AI player Robo, and points
 * the web service and the client at it through environment variables. Dispose closes the client's
 * connection before stopping both servers. Each test signs Ann in through SignIn and then
 * exchanges packets with Partner's Send and Take while the engine runs until a condition holds.
 * Match takes both players through StartDuel and ReadyToPlay to the applied rules, so the duel
 * tests start from a running multiplayer game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J10, J11, J12 (matchmaking), J34-J36: the game server stand-in on 10343 (the port the client hard-codes), with one
// player in the game (menu from the start's build list, CommunicationScript) and the other a plain client made of the
// game's own packet classes.
public class GameServerTests : GameTest
{
    const int Port = 10343;
    /// <summary>
    /// xUnit builds a new instance of the class for every test, so each test starts and stops its
    /// own server.
    /// </summary>
    readonly GameServer server = new GameServer(Port);
    Servers.WebServer web;

    public GameServerTests()
    {
        // The port may still be held for a moment by a server stopped just before.
        for (int tries = 0; ; tries++)
        {
            // Up to 50 SocketExceptions are swallowed with 200 ms pauses, about 10 seconds in all.
            // When tries reaches 50 the filter no longer matches, and the exception fails the
            // test.
            try { server.Start(); break; }
            catch (SocketException) when (tries < 50) { Thread.Sleep(200); }
        }
        // The web service with player ids from 7001 (7001 the AI player Robo): other clients on this machine (their
        // ids from 1) may reach this port too, and the online marks go by id.
        int webPort = FreePort();
        // The players file sits in a folder named after this web port under DataDir, for example
        // web-<port>/players.json.
        string players = Path.Combine(DataDir, "web-" + webPort, "players.json");
        Directory.CreateDirectory(Path.GetDirectoryName(players));
        File.WriteAllText(players, "{\"NextId\": 7002, \"Players\": [{\"Id\": 7001, \"Name\": \"Robo\", \"Rank\": 150, \"Wins\": 3, \"IsAI\": true}]}");
        // Set before the web server is built and started, so the path is in place when the service
        // comes up.
        Environment.SetEnvironmentVariable("GAME_SERVER_DATA", players);
        web = new Servers.WebServer(webPort);
        web.Start();
        // OnWeb reads this base address, and it is set only once the service is listening.
        Environment.SetEnvironmentVariable("GAME_WEB_URL", "http://127.0.0.1:" + webPort + "/");
    }

    public override void Dispose()
    {
        // The null check skips the close when no CommunicationScript was ever created. The client
        // is closed before base.Dispose and before the servers stop, and the Facebook test login
        // is reset last.
        if (CommunicationScript.instance != null) CommunicationScript.instance.CloseConnection();
        base.Dispose();
        web.Stop();
        server.Stop();
        FB.TestReset();
    }

    [Fact]
    public void TwoLookingPlayersAreMatchedOnOneMapAndGetTheRulesOnceBothAreReady()
    {
        MenuSceneScript menu = SignIn("Ann", 100);
        using (var bob = new Partner("Bob", 9001, 90))
        {
            // Bob asks to be matched before Ann opens the multiplayer window, so Bob is the
            // waiting side; the isLeader check below relies on this.
            bob.Send(NetworkCommand.SetLookingForOpponent, null);
            menu.ShowMultiPlayerWindow();

            RawNetworkData start = null;
            // Take removes the packet from Bob's list, so start keeps the only copy of the
            // StartDuel Bob received.
            Assert.True(RunUntil(() => (start = bob.Take(NetworkCommand.StartDuel)) != null));
            Assert.True(RunUntil(() => menu.txtMultiplayerOpponentName.text == "Bob"));
            Assert.False(menu.txtMultiplayerEstimatedTime.gameObject.activeSelf);
            Run(3f); // the tip, then the play scene
            Assert.True(RunUntil(() => CommunicationScript.instance.isPlayingRightNow));
            var toBob = (DuelData)start.data;
            Assert.Equal("Ann", toBob.opponentName);
            Assert.Equal(PlayerData.ID, toBob.opponentId);
            Assert.False(toBob.isChallenge);
            // The scene name comes from the map id the server sent to Bob, so this proves both
            // players are on the same map.
            Assert.Equal("PlayScene_" + toBob.mapID, SceneManager.GetActiveScene().name);
            Assert.Equal("Bob", PlayerData.OpponentName);
            Assert.Equal(9001u, PlayerData.OpponentId);

            // No rules until both are ready.
            Run(0.5f);
            // Without Bob's ReadyToPlay, no GameRules reach Bob and Ann's drone has not yet
            // switched to Multiplayer.
            Assert.Null(bob.Take(NetworkCommand.GameRules));
            Assert.NotEqual(PlayerType.Multiplayer, LevelManagerScript.instance.myDrone.playerType);

            bob.Send(NetworkCommand.ReadyToPlay,
                     new ReadyToPlayData { myActivatedPowerUps = new Dictionary<byte, byte> { { (byte)PowerUpType.Rocket, 2 } } });
            RawNetworkData rules = null;
            // rules ?? keeps the first GameRules once it is taken. Take removes it, and the loop
            // may keep polling until Ann's drone also switches to Multiplayer.
            Assert.True(RunUntil(() => (rules = rules ?? bob.Take(NetworkCommand.GameRules)) != null
                                        && LevelManagerScript.instance.myDrone.playerType == PlayerType.Multiplayer));
            var bobRules = (GameRules)rules.data;
            Assert.True(bobRules.isLeader); // Bob waited
            Assert.False(CommunicationScript.instance.isLeader);
            // Bob, the leader, gets drone 0 and Ann's drone is on side 1.
            Assert.Equal(0, bobRules.myDrone);
            Assert.Equal(1, LevelManagerScript.instance.myDrone.droneSide);
            // Power-ups cross over: Bob's Rocket entry (count 2) shows on Ann's side as the
            // opponent's single active power-up, while Bob gets an empty set from Ann.
            Assert.Empty(bobRules.opponentActivatedPowerUps); // Ann starts with none active
            Assert.Equal(PowerUpType.Rocket, PowerUpsManager.instance.opponentActivatedPowerUps.Single().type);
            Assert.Equal(PlayerType.Opponent, LevelManagerScript.instance.opponentDrone.playerType);
        }
    }

    [Fact]
    public void PositionsDuelUpdatesAndTheEndOfTheDuelAreRelayed()
    {
        MenuSceneScript menu = SignIn("Ann", 100);
        using (var bob = new Partner("Bob", 9001, 90))
        {
            // Ann opens the window before Bob searches, so she is the waiting side and becomes the
            // leader whose clock is checked below.
            Match(menu, bob, annWaits: true);
            LevelManagerScript level = LevelManagerScript.instance;
            Assert.True(CommunicationScript.instance.isLeader);

            bob.Send(NetworkCommand.UpdatePosition, new PositionData { position_x = 5f, position_y = 7f, rotation = 10f, crateId = 255 });
            // Ann's copy of Bob's drone has to come within 0.1 units of the sent position (5, 7).
            Assert.True(RunUntil(() => Vector2.Distance(level.opponentDrone.transform.position, new Vector2(5f, 7f)) < 0.1f));

            RawNetworkData position = null;
            Assert.True(RunUntil(() => (position = bob.Take(NetworkCommand.UpdatePosition)) != null));
            var mine = (PositionData)position.data;
            // Ann's reported position is compared, within 1 unit, with her drone's position at the
            // moment of the check.
            Assert.True(Vector2.Distance(new Vector2(mine.position_x, mine.position_y), level.myDrone.transform.position) < 1f);

            // The leader's clock reaches Bob; Bob's crate reaches Ann.
            Run(6.5f);
            Assert.True(RunUntil(() =>
            {
                RawNetworkData update = bob.Take(NetworkCommand.DuelUpdate);
                var clock = update == null ? null : (DuelUpdate)update.data;
                // Only a RemainingTime update below the full duelTime counts, which shows the
                // clock has advanced. Any other DuelUpdate taken during the loop is dropped.
                return clock != null && clock.context == DuelUpdateContext.RemainingTime && clock.remainingTime < level.duelTime;
            }));
            bob.Send(NetworkCommand.DuelUpdate,
                     new DuelUpdate { context = DuelUpdateContext.SpawnCrate, crateId = 40, crateCoordinates_x = 3f, crateCoordinates_y = 4f });
            // The crate appears in Ann's level under the id Bob sent, 40.
            Assert.True(RunUntil(() => level.levelCrates.ContainsKey(40)));

            // Bob's sudden-death win is Ann's loss.
            bob.Send(NetworkCommand.EndDuel,
                     new EndDuelData { type = EndDuelType.SuddenDeathWin, myDeliveredCrates = 2, opponentDeliveredCrates = 3 });
            Assert.True(RunUntil(() => level.GameOveMenu.activeSelf));
            Assert.True(level.hadLost);
            Assert.Equal(EndDuelType.SuddenDeathLoose, level.duelEndType);
            // The expected 3 is the opponentDeliveredCrates value from Bob's EndDuel packet.
            Assert.Equal(3, level.opponentDrone.deliveredCrates);
        }
    }

    [Fact]
    public void APartnerWhoDropsEndsTheDuelAsOpponentUnreachable()
    {
        MenuSceneScript menu = SignIn("Ann", 100);
        // This Partner is not in a using block because the test disposes it in the middle of the
        // duel to drop the connection.
        var bob = new Partner("Bob", 9001, 90);
        // Bob searches first, so Bob is the waiting side and Ann's window opens after Match's
        // short sleep.
        Match(menu, bob, annWaits: false);
        bob.Dispose();
        Assert.True(RunUntil(() => LevelManagerScript.instance.GameOveMenu.activeSelf));
        Assert.Equal(EndDuelType.OpponentUnreachable, LevelManagerScript.instance.duelEndType);
        // The player who stayed connected is counted as the winner.
        Assert.True(LevelManagerScript.instance.hadWin);
    }

    [Fact]
    public void AChallengeReachesThePlayerAndIsDeclinedOrAcceptedAsAFriendlyBattle()
    {
        MenuSceneScript menu = SignIn("Ann", 100);
        using (var bob = new Partner("Bob", 9001, 90))
        {
            // The challenge carries Ann's id as the target and Bob's name, which the popup text is
            // expected to contain.
            bob.Send(NetworkCommand.ChallengePlayer, new ChallengeInfo { playerId = PlayerData.ID, playerName = "Bob" });
            Assert.True(RunUntil(() => menu.challengedPopup.gameObject.activeSelf));
            Assert.Contains("Bob", menu.txtChallengePopup.text);
            menu.DeclineChallenge();
            RawNetworkData declined = null;
            Assert.True(RunUntil(() => (declined = bob.Take(NetworkCommand.DeclineChallengePlayer)) != null));
            // The decline comes back carrying the challenged player's id, which is Ann's.
            Assert.Equal(PlayerData.ID, ((ChallengeInfo)declined.data).playerId);

            bob.Send(NetworkCommand.ChallengePlayer, new ChallengeInfo { playerId = PlayerData.ID, playerName = "Bob" });
            Assert.True(RunUntil(() => menu.challengedPopup.gameObject.activeSelf));
            menu.AcceptChallenge();
            RawNetworkData start = null;
            Assert.True(RunUntil(() => (start = bob.Take(NetworkCommand.StartDuel)) != null));
            Run(3f);
            Assert.True(RunUntil(() => CommunicationScript.instance.isPlayingRightNow));
            Assert.True(((DuelData)start.data).isChallenge);
            // An accepted challenge reaches Bob as a StartDuel with isChallenge set, and Ann's
            // side marks the game as a friendly battle.
            Assert.True(CommunicationScript.instance.isFriendlyBattle);
        }
    }

    [Fact]
    public void AChallengeFromAProfileIsDeclinedOrFindsThePlayerOffline()
    {
        // Bob is registered on the web service so the profile window can load him by name, and his
        // Partner connects with the id the service returned.
        uint bobId = RegisterOnWeb("Bob", 90);
        MenuSceneScript menu = SignIn("Ann", 100);
        var bob = new Partner("Bob", bobId, 90);
        PlayerProfileWindow profile = menu.profileWindow;
        profile.ShowProfile("Bob", true);
        Assert.True(RunUntil(() => profile.txtPlayerName.text == "Bob"));

        profile.OnBattleClicked();
        RawNetworkData challenge = null;
        Assert.True(RunUntil(() => (challenge = bob.Take(NetworkCommand.ChallengePlayer)) != null));
        Assert.Equal(PlayerData.ID, ((ChallengeInfo)challenge.data).playerId);
        Assert.Equal("Ann", ((ChallengeInfo)challenge.data).playerName);
        bob.Send(NetworkCommand.DeclineChallengePlayer, new ChallengeInfo { playerId = PlayerData.ID, playerName = "Bob" });
        // The button text only has to start with the translated decline text, so more text may
        // follow it.
        Assert.True(RunUntil(() => profile.txtBattleButton.text.StartsWith(TranslationsManager.Translate("key_challenge_declined"))));

        bob.Dispose();
        // After Bob's connection is closed and half a second has run, the same click is answered
        // as offline.
        Run(0.5f);
        profile.OnBattleClicked();
        Assert.True(RunUntil(() => profile.txtBattleButton.text.StartsWith(TranslationsManager.Translate("key_offline"))));
    }

    [Fact]
    public void AFacebookFriendWhoIsOnlineIsChallengedFromHisRow()
    {
        uint bobId = RegisterOnWeb("Bob", 90);
        OnWeb("facebook_friends.php?name=Bob&fb_id=1001"); // Bob's friends window kept his Facebook id
        MenuSceneScript menu = SignIn("Ann", 100);
        var bob = new Partner("Bob", bobId, 90);
        // Bob's test user has id 1001, the fb_id stored for him above; Ann logs in as 1002, with
        // the name Ann Smith.
        FB.TestLogIn(new FB.TestUser("1002", "Ann Smith"), new FB.TestUser("1001", "Bob Builder"));
        menu.ShowFriendsWindow();
        menu.btnFBConnect.GetComponent<Button>().onClick.Invoke();
        UIFacebookFriendItem row = null;
        // The loop waits for a visible row whose battle button is shown and clickable, which
        // happens only for a friend the game can challenge.
        Assert.True(RunUntil(() => (row = menu.facebookItems.FirstOrDefault(r => r.gameObject.activeSelf && r.btnBattle.gameObject.activeSelf && r.btnBattle.interactable)) != null));
        Assert.Equal("Bob", row.txtNickname.text);

        row.btnBattle.OnPointerClick(null);
        RawNetworkData challenge = null;
        Assert.True(RunUntil(() => (challenge = bob.Take(NetworkCommand.ChallengePlayer)) != null));
        // The challenge shows Ann's game name followed by her Facebook name in parentheses.
        Assert.Equal("Ann (Ann Smith)", ((ChallengeInfo)challenge.data).playerName);
        bob.Dispose();
    }

    [Fact]
    public void OnlineChecksAreAnsweredWithOneMarkPerIdInOrder()
    {
        uint bobId = RegisterOnWeb("Bob", 300);
        RegisterOnWeb("Cid", 200);
        MenuSceneScript menu = SignIn("Ann", 100);
        using (new Partner("Bob", bobId, 300))
        {
            menu.ShowAllLeaderBoards();
            List<LeaderBoardItemInfo> rows = menu.leaderBoardController.data;
            Assert.True(RunUntil(() => rows.Count == 4 && rows.Any(r => r.isOnline)));
            // The rows are ordered by rank from the top: Bob 300, Cid 200, Robo 150, Ann 100.
            Assert.Equal(new[] { "Bob", "Cid", "Robo", "Ann" }, rows.Select(r => r.playerName));
            // Bob is online through his Partner, Cid never connected, Robo is AI and Ann is signed
            // in.
            Assert.Equal(new[] { true, false, true, true }, rows.Select(r => r.isOnline)); // an AI player is online
        }
    }

    [Fact]
    public void ALoneSearchIsAnsweredWithTheTablesAIPlayerWhenItsTimeRunsOut()
    {
        // Ann's rank 4321 and Bob's 4320 are one apart, yet Bob never sends SetLookingForOpponent,
        // so Ann's search can only end with Robo.
        MenuSceneScript menu = SignIn("Ann", 4321);
        using (new Partner("Bob", 9001, 4320))
        {
            menu.ShowMultiPlayerWindow();
            // The run goes one second past PlayerData.LookForOpponentTime so that the search has
            // timed out.
            Run(PlayerData.LookForOpponentTime + 1f);
            Assert.True(RunUntil(() => PlayerData.OpponentName == "Robo"));
            Run(3f);
            Assert.True(RunUntil(() => LevelManagerScript.instance != null
                                        && LevelManagerScript.instance.opponentDrone.playerType == PlayerType.AI));
            Assert.Equal("PlayScene_0", SceneManager.GetActiveScene().name);
            Assert.Equal(7001u, PlayerData.OpponentId); // not Bob, though nearer in rank
            // An AI duel plays on PlayScene_0 and does not count as a networked game.
            Assert.False(CommunicationScript.instance.isPlayingRightNow);
        }
    }

    [Fact]
    public void AnAIPlayerFoundWithTheSearchIsOnlineAndItsProfilesBattleButtonStartsAnAIDuelAgainstIt()
    {
        MenuSceneScript menu = SignIn("Ann", 100);
        menu.ShowAllLeaderBoards();
        // The count of 2 is Robo from the players file and Ann from SignIn.
        Assert.True(RunUntil(() => menu.leaderBoardController.data.Count == 2));
        RunRealTime(1); // the window's other replies land first
        menu.ipfSearchPlayer.text = "rob";
        menu.OnSearchPlayerClicked();
        // The lower-case search text "rob" is expected to find Robo alone, marked online.
        Assert.True(RunUntil(() => menu.leaderBoardController.data.Count == 1 && menu.leaderBoardController.data[0].isOnline));
        Run(0.1f);
        // Robo was met before with drone 3 (the web service has him on drone 0): his profile shows drone 3.
        Drone met = DroneData.allDrones[3];
        // The byte array holds the drone index, then that drone's default body index and default
        // base index.
        PlayerData.cachedAIs["Robo"] = new byte[] { 3, (byte)met.defaultBodyIndex, (byte)met.defaultBaseIndex };
        menu.leaderBoardScrollview.GetComponentsInChildren<LeaderboardItem>().Single(r => r.txtName.text == "Robo").OnPlayerClicked();
        PlayerProfileWindow profile = menu.profileWindow;
        Assert.True(RunUntil(() => profile.windowSubParent.activeSelf));
        Assert.Equal(TranslationsManager.Translate("key_freindly_battle"), profile.txtBattleButton.text);
        Assert.Equal(met.name, profile.txtDroneName.text);

        profile.OnBattleClicked();
        Run(8f);
        Assert.True(RunUntil(() => LevelManagerScript.instance != null
                                    && LevelManagerScript.instance.opponentDrone.playerType == PlayerType.AI));
        Assert.Equal("Robo", PlayerData.OpponentName);
        Assert.Equal(7001u, PlayerData.OpponentId);
    }

    [Fact]
    public void APlayerBackAfterDaysAwayGetsTheComebackBonusOnce()
    {
        // J7: the earlier hints already seen, the app last closed five days ago.
        PlayerData.ShowMultiplayerHand = false;
        PlayerData.ShowFacebookFeature = false;
        // The gap is five days, which is over the four days that IsLastAppLaunchBiggerThan checks
        // below.
        PlayerData.AppClosedTimeStamp = PlayerData.ToUnixTime(DateTime.Now.AddDays(-5));
        SignIn("Ann", 100);
        Assert.Equal(2000u, PlayerData.Points);
        // After this start the gap no longer counts as over four days, so a second start does not
        // grant the bonus again.
        Assert.False(PlayerData.IsLastAppLaunchBiggerThan(4));
    }

    // ---------------------------------------------------------------- helpers

    static uint RegisterOnWeb(string name, uint rank)
    {
        // The password is the MD5 of "1234", the same value SignIn stores. The reply body is
        // parsed as the new player's id, so a non-numeric reply throws a FormatException.
        return uint.Parse(OnWeb("register.php?name=" + name + "&password=" + WebCommunication.Md5Sum("1234") + "&rank=" + rank + "&wins=1"));
    }

    static string OnWeb(string query)
    {
        using (var http = new HttpClient())
            return http.GetStringAsync(Environment.GetEnvironmentVariable("GAME_WEB_URL") + "dronewars/" + query).Result;
    }

    /// <summary>A registered player past the tutorials starts the menu, logs in and reaches the game server (J10).</summary>
    static MenuSceneScript SignIn(string name, uint rank)
    {
        // Ann gets her web account here; the returned id is not kept, and tests read it from
        // PlayerData.ID.
        RegisterOnWeb(name, rank);
        PlayerData.MyName = name;
        PlayerData.Password = WebCommunication.Md5Sum("1234");
        PlayerData.IsRegistered = true;
        PlayerData.TutorialState = 5;
        PlayerData.MenuTutorialState = 4;
        PlayerData.isLoggedIn = false; // a new start of the app (the flag is static)
        Load("Splash");
        // The menu is reached through the Splash scene first, as at an app start.
        Load("MenuScene");
        MenuSceneScript menu = UnityEngine.Object.FindObjectOfType<MenuSceneScript>();
        // Connected, and the menu's loading screen gone (it switches the heartbeat on as it goes).
        Assert.True(RunUntil(() => PlayerData.IsConnectedToTCP && !menu.splashScreen.activeSelf));
        Run(0.2f);
        return menu;
    }

    /// <summary>Ann and Bob matched, both ready, the rules applied in Ann's play scene.</summary>
    static void Match(MenuSceneScript menu, Partner bob, bool annWaits)
    {
        // annWaits picks who searches first, and the waiting one becomes the leader, as the duel
        // tests assert.
        if (annWaits)
        {
            menu.ShowMultiPlayerWindow();
            Run(0.5f);
            bob.Send(NetworkCommand.SetLookingForOpponent, null);
        }
        else
        {
            bob.Send(NetworkCommand.SetLookingForOpponent, null);
            // A real-time pause, with no engine step, gives Bob's request time to reach the server
            // before Ann's window opens.
            Thread.Sleep(100);
            menu.ShowMultiPlayerWindow();
        }
        // The StartDuel packet is taken and dropped; only its arrival matters here.
        Assert.True(RunUntil(() => bob.Take(NetworkCommand.StartDuel) != null));
        Run(3f);
        Assert.True(RunUntil(() => CommunicationScript.instance.isPlayingRightNow));
        // Bob reports ready with no power-ups so the server can send the rules.
        bob.Send(NetworkCommand.ReadyToPlay, new ReadyToPlayData { myActivatedPowerUps = new Dictionary<byte, byte>() });
        RawNetworkData rules = null;
        Assert.True(RunUntil(() => (rules = rules ?? bob.Take(NetworkCommand.GameRules)) != null
                                    && LevelManagerScript.instance.myDrone.playerType == PlayerType.Multiplayer));
    }

    /// <summary>The other player: a plain TCP client speaking through the game's RawNetworkData and payload classes.</summary>
    sealed class Partner : IDisposable
    {
        readonly TcpClient tcp = new TcpClient();
        /// <summary>
        /// The Listen thread adds to this list and Take reads it on the test thread; both hold its
        /// lock.
        /// </summary>
        readonly List<RawNetworkData> received = new List<RawNetworkData>();

        public Partner(string name, uint id, uint rank)
        {
            tcp.Connect("127.0.0.1", Port);
            // Listen runs on a background thread so a blocked read cannot keep the test process
            // alive.
            new Thread(Listen) { IsBackground = true }.Start();
            Send(NetworkCommand.Connect,
                 new ConnectData { name = name, id = id, rank = rank, wins = 1, version = SerializationUtillity.version });
            // The constructor waits up to 5 seconds for the server's Connect reply, polling every
            // 5 ms. If no reply comes it returns anyway, and the later assertions are left to
            // fail.
            var until = DateTime.UtcNow.AddSeconds(5);
            while (Take(NetworkCommand.Connect) == null && DateTime.UtcNow < until) Thread.Sleep(5);
        }

        void Listen()
        {
            try
            {
                // One RawNetworkData is read from the stream on each pass. Any exception,
                // including the one caused by Dispose closing the socket, ends the loop silently.
                while (true)
                {
                    var raw = new RawNetworkData();
                    raw.DeserializeClass(tcp.GetStream());
                    lock (received) received.Add(raw);
                }
            }
            catch (Exception) { } // closed
        }

        public void Send(NetworkCommand command, ISerializable data)
        {
            var raw = new RawNetworkData { data = data };
            raw.SetCommand(command);
            // A command sent without a payload is marked with dataInfo 255.
            if (data == null) raw.dataInfo = 255;
            byte[] bytes = raw.SerializeClass();
            tcp.GetStream().Write(bytes, 0, bytes.Length);
        }

        /// <summary>The first packet of that command received so far (taken off the list), or null.</summary>
        public RawNetworkData Take(NetworkCommand command)
        {
            lock (received)
            {
                RawNetworkData raw = received.FirstOrDefault(r => r.networkCommand == command);
                // Only the first match is removed, so later packets with the same command stay for
                // later calls. With no match raw is null, and Remove(null) finds nothing to
                // remove.
                received.Remove(raw);
                return raw;
            }
        }

        /// <summary>
        /// Closing the client also makes the Listen thread's blocked read fail, which ends that
        /// thread.
        /// </summary>
        public void Dispose() { tcp.Close(); }
    }
}
