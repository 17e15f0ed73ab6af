/*
 * Keeps one TCP connection from the game to its server, turns game actions into serialized
 * commands and turns server replies into menu, duel and level changes. Outgoing commands go
 * through SendMessage, which serializes a RawNetworkData and either queues it for the RunSender
 * coroutine or writes it at once on the shared stream. A background listener thread reads replies
 * into a locked list that Update drains on the main thread, except opponent position updates
 * during play, which the thread applies directly. OnConnect must succeed first, because isRunning
 * gates sending, receiving and the heartbeat. While the menu scene is open, a fixed-step heartbeat
 * probes the server and resets the app after repeated silence. Pausing, resuming and quitting save
 * timestamps, schedule or cancel local notifications, and may forfeit or reset the game.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine.SceneManagement;
using Assets.SimpleAndroidNotifications;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Scene-persistent singleton that owns the socket, both command lists and the connection flags
/// shared by the listener thread and the main thread.
/// </summary>
public class CommunicationScript : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject in Awake, so
    /// static callers always reach the surviving one.
    /// </summary>
    public static CommunicationScript instance = null;

    public MenuSceneScript menuScript;
    public Text txtStatus;

    /// <summary>
    /// Replaced on every successful OnConnect; the earlier client is closed before the replacement
    /// is created.
    /// </summary>
    TcpClient clientSocket;
    /// <summary>
    /// Shared by the listener thread, the sender coroutine and forced sends; every write locks on
    /// this object so queued and forced messages never interleave.
    /// </summary>
    NetworkStream serverStream;

    // This queue contain the commands which wiill be sent to server
    List<byte[]> commandsQueue = new List<byte[]>();

    //This queue contain the received commands which will be parsed by Update method
    List<RawNetworkData> receivedCommands = new List<RawNetworkData>();

    float sleepTimeListener = 0.01f;
    float sleepTimeSender = 0.01f;
    /// <summary>
    /// Milliseconds the listener thread sleeps between polls when no data is waiting.
    /// </summary>
    int sleepTimeListenerThread = 15;

    /// <summary>
    /// Loop condition of the listener thread and the sender coroutine, so clearing it in
    /// CloseConnection or ServerUnreachable ends both; SendMessage and ProcessRecievedCommands also
    /// do nothing while it is false.
    /// </summary>
    public bool isRunning = false;
    bool isInDuel = false;
    /// <summary>
    /// Becomes true only when the server confirms the Connect command with isConnected set.
    /// </summary>
    public bool isLoggedIn = false;
    /// <summary>
    /// Set by StartDuel for a human opponent and consumed once by NewLevelLoaded after the play
    /// scene loads.
    /// </summary>
    bool isLoadingSceneToPlay = false;
    /// <summary>
    /// Kept out of Unity serialization while staying public; set by StartDuel for an AI opponent
    /// and consumed once by NewLevelLoaded.
    /// </summary>
    [NonSerialized]
    public bool isLoadingSceneToPlayWithAI = false;
    public bool isLeader = false;
    /// <summary>
    /// Gates ProcessDuelUpdate and the listener thread's direct position updates; set when the play
    /// scene for a human duel has loaded.
    /// </summary>
    public bool isPlayingRightNow = false;
    public bool isFriendlyBattle = false;

    /// <summary>
    /// Lets repeated menu loads and resumes skip cancelling notifications that were already
    /// cancelled; SetLocalNotifications clears it again.
    /// </summary>
    bool areLocalNotificationsCleared = false;

    /// <summary>
    /// Stored by SendInitialData and run once, then dropped, when the server confirms the login.
    /// </summary>
    private Action connectCallback = null;

    /// <summary>
    /// Cleared whenever a probe is sent and set again when the server's ClientToServerIsAlive reply
    /// is processed, so a false value at the next check means the last probe went unanswered.
    /// </summary>
    private bool isServerAlive                      = true;
    /// <summary>
    /// Counts the extra probes still allowed after a missed reply; refilled to the threshold on
    /// connect and on every reply.
    /// </summary>
    private byte isServerAliveFailCounter;
    private byte isServerAliveFailThreshold         = 5;
    /// <summary>
    /// Seconds of fixed time between heartbeat checks.
    /// </summary>
    private float checkServerPeriod                 = 2f;
    /// <summary>
    /// Seconds accumulated after the probe budget runs out; reaching 6 resets the app.
    /// </summary>
    private float timeServerIsDead                  = 0f;
    /// <summary>
    /// The heartbeat only runs while this is true, that is while the menu scene (build index 4) is
    /// loaded.
    /// </summary>
    private bool isInMenu                           = false;
    private float checkServerTimer                  = 0f;
    /// <summary>
    /// Static so it survives ResetApp destroying this object: the first failed connect in the
    /// process resets the app, and a second one shows the maintenance screen instead.
    /// </summary>
    private static bool wasAppResetedToReConnect    = false;

    // Use this for initialization
    void Awake()
    {
        Application.targetFrameRate = 60;

        // Only the first instance survives scene loads, which keeps the socket and the threads
        // alive across scene changes.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
            Destroy(gameObject);

    }

    // Use this for initialization
    void Start()
    {
        // Subscribed here and removed in OnDestroy, so a destroyed copy never receives scene
        // callbacks.
        SceneManager.sceneLoaded += NewLevelLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= NewLevelLoaded;
    }

    void FixedUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            CloseConnection();
        }
        // Runs on the fixed step because the heartbeat timer subtracts Time.fixedDeltaTime.
        UpdateServerCheckAlive();
    }

    void Update()
    {
        //Process recieved commands from server
        ProcessRecievedCommands();
        // In the menu scene, Escape asks to quit from the main window, otherwise closes the open
        // popup or returns to the main window; in other scenes it leaves the game-over screen or
        // toggles the multiplayer pause.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().buildIndex == 4)
            {
                // Escape is ignored in the menu until the tutorial state reaches 4 or while no
                // menu script is assigned.
                if (menuScript == null || PlayerData.MenuTutorialState < 4)
                    return;

                if (menuScript.mainWindow.gameObject.activeSelf)
                {
                    menuScript.ShowConfirmationWindow(TranslationsManager.Translate("key_confirm_exit_game"), Application.Quit);
                }
                else if (!menuScript.CloseActivePopupIfSuch())
                {
                    menuScript.ShowMainWindow();
                }
                return;
            }

            if (LevelManagerScript.instance == null)
                return;

            // The game-over screen takes precedence, so Escape there returns to the menu instead
            // of pausing.
            if (LevelManagerScript.instance.GameOveMenu.activeSelf)
            {
                LevelManagerScript.instance.BacktoMainMenu();
                return;
            }

            if (LevelManagerScript.instance.pauseMenu.gameObject.activeSelf)
                LevelManagerScript.instance.OnMultiplayerPause(false);
            else
                LevelManagerScript.instance.OnMultiplayerPause(true);

        }
    }

    /// <summary>
    /// Runs on every scene load. The menu scene resets the friendly flag, cancels notifications,
    /// marks the client as in menu and re-enables the server heartbeat that StartDuel disabled for
    /// human duels.
    /// </summary>
    private void NewLevelLoaded(Scene newScene, LoadSceneMode mode)
    {
        if (newScene.buildIndex == 4)
        {
            isFriendlyBattle = false;
            ClearAllLocalNotifications();

            isInMenu = true;
            if (isLoggedIn && isRunning)
                SendMessage(NetworkCommand.EnableHeartbeatCheck, null, true);
        }
        else
        {
            isInMenu = false;
        }

        // After a human duel's play scene loads, the client announces ReadyToPlay with its active
        // power-ups and removes every AI_Navigation object in the scene.
        if (isLoadingSceneToPlay)
        {
            isPlayingRightNow = true;
            isLoadingSceneToPlay = false;
            ReadyToPlayData readyData = new ReadyToPlayData();
            readyData.myActivatedPowerUps = PlayerData.GetSetMyActivatedPowerUps();

            SendMessage(NetworkCommand.ReadyToPlay, readyData);
            AI_Navigation[] mPrefabs = FindObjectsOfType<AI_Navigation>();
            for (int i = 0; i < mPrefabs.Length; i++)
                mPrefabs[i].DestroyMe();

        }
        else if (isLoadingSceneToPlayWithAI)
        {
            // For an AI duel nothing is sent; the return value of the power-up call is discarded
            // and the level manager applies the AI rules.
            isLoadingSceneToPlayWithAI = false;
            PlayerData.GetSetMyActivatedPowerUps();
            LevelManagerScript.instance.ApplyGameRulesWithAI();
        }
    }

    //----------main menu--------------
    public void OnConnect(string hostname, Action callback = null)
    {
        // DNS lookup, socket creation and the connect wait all run synchronously on the main
        // thread; any exception thrown by them goes to the catch block, while an empty address
        // list returns with nothing changed.
        try
        {
            txtStatus.text = TranslationsManager.Translate("key_connecting");
            Debug.Log("OnConnect hostname : " + hostname);
            IPHostEntry ipHostEntry = Dns.GetHostEntry(hostname);
            IPAddress resultantIp = null;
            int count = ipHostEntry.AddressList.Length;
            if (count == 0)
                return;
            
            // Only the first resolved address picks the socket family; BeginConnect is still given
            // the host name rather than this address.
            IPAddress targetIp = ipHostEntry.AddressList[0];
            // A reconnect replaces the earlier client, so its socket is closed first.
            if (clientSocket != null)
                clientSocket.Close();
            if (targetIp.AddressFamily == AddressFamily.InterNetworkV6)
            {
                clientSocket = new TcpClient(AddressFamily.InterNetworkV6);
                resultantIp = targetIp;
            }
            else
            {
                clientSocket = new TcpClient(AddressFamily.InterNetwork);
                resultantIp = targetIp;
            }
            // NoDelay turns off Nagle batching for small command packets; writes time out after
            // 5000 ms, while a receive timeout of 0 means reads never time out.
            clientSocket.NoDelay = true;
            clientSocket.SendTimeout = 5000;
            clientSocket.ReceiveTimeout = 0;
            clientSocket.ReceiveBufferSize = 64 * 1024;
            clientSocket.SendBufferSize = 64 * 1024;
            // The game server listens on TCP port 10343.
            IAsyncResult asyncResult = clientSocket.BeginConnect(hostname, 10343, null, null);

            // Waits at most 3 seconds on the main thread; on timeout the socket is closed, nothing is
            // started and no callback runs.
            bool success = asyncResult.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(3));
            // isRunning is set before the thread and coroutine start because both loop only while
            // it is true; the heartbeat counter is refilled and its timer primed to a full period.
            if (success)
            {
                isRunning = true;
                ResetServerAliveFailCounter();
                checkServerTimer = checkServerPeriod;
                isInMenu = true;
                clientSocket.EndConnect(asyncResult); // Need to call EndConnect to clean up socket
                // Taken here, before the listener thread starts, so the login forced out at the end
                // of this frame never finds the stream unset or left from an earlier connection.
                serverStream = clientSocket.GetStream();

                Debug.Log("isRunning");

                // Reading happens on a dedicated thread, while sending runs as a coroutine on the
                // main thread.
                Thread t = new Thread(RunListenerThread);
                t.Start();
                StartCoroutine(RunSender());
                StartCoroutine(SendInitialData(callback));
            }
            else
                clientSocket.Close();
        }
        catch
        {
            // On the first failure in the process the app is reset and the callback is not run; on
            // later failures the maintenance screen is shown, the multiplayer buttons are
            // re-enabled and the callback runs even though no connection exists.
            if (!wasAppResetedToReConnect)
            {
                Debug.Log("Resettt");
                wasAppResetedToReConnect = true;
                ResetApp();
                return;
            }

            Debug.Log("MAINTENANCE");
            menuScript.splashScreenPercent = 100;
            menuScript.serverMaintenanceScreen.SetActive(true);
            isRunning = false;
            txtStatus.text = TranslationsManager.Translate("key_arena_notreachable");
            menuScript.SetMultiplayerButtons(true);
            menuScript.chooseServer.SetActive(false);
            if (callback != null)
                callback();
        }
    }

    /// <summary>
    /// Waits one frame so the listener thread and sender have started before the login command is
    /// forced out on the stream that OnConnect took.
    /// </summary>
    private IEnumerator SendInitialData(Action callback)
    {
        yield return new WaitForEndOfFrame();
        // Login payload built from the saved player profile plus the serialization version; the
        // server's Connect reply is handled by OnConnectConfirmation.
        ConnectData myConnectData = new ConnectData();
        myConnectData.name = PlayerData.MyName;
        myConnectData.id = PlayerData.ID;
        myConnectData.rank = PlayerData.Rank;
        myConnectData.scores = PlayerData.Points;
        myConnectData.wins = PlayerData.Wins;
        myConnectData.losses = PlayerData.Losses;
        myConnectData.mapId = PlayerData.UnlockedMapId;
        myConnectData.version = SerializationUtillity.version;
        // Forced so the login is written at once rather than waiting for RunSender's next pass.
        SendMessage(NetworkCommand.Connect, myConnectData, true);
        // Setting the callback after the send is still in time, because the reply is only
        // dispatched by ProcessRecievedCommands in a later Update on this same thread.
        if (callback != null)
            connectCallback = callback;
    }

    //Called by Multiplayer button
    public void OnFindMatch(bool checkForAI)
    {
        // Queued; the server answers with StartDuel when a match is found, or with FindMatch,
        // which OnUnableToFindMatch handles.
        SendMessage(NetworkCommand.FindMatch, new DuelData()
        {
            opponentName = PlayerData.MyName,
            opponentRank = PlayerData.Rank,
            isAI = checkForAI
        });
    }

    #region core

    /// <summary>
    /// Can run on the listener thread as well as the main thread; clearing isRunning stops the
    /// listener and sender loops, and both login flags are cleared together.
    /// </summary>
    public void CloseConnection()
    {
        PlayerData.isLoggedIn = false;
        isLoggedIn = false;
        isRunning = false;
        if (clientSocket != null)
            clientSocket.Close();
        if (serverStream != null)
            serverStream.Close();
    }

    /// <summary>
    /// Runs on a background thread until isRunning becomes false or a read throws; either way the
    /// finally block closes the connection.
    /// </summary>
    void RunListenerThread()
    {
        try
        {
            // Takes the stream again for this connection, so the thread reads from the stream of
            // the client it was started for.
            serverStream = clientSocket.GetStream();
            // Polls DataAvailable and sleeps sleepTimeListenerThread ms when nothing is waiting;
            // DeserializeClass reads one whole command from the stream.
            while (isRunning)
                if (serverStream.DataAvailable)
                {
                    RawNetworkData rawData = new RawNetworkData();
                    rawData.DeserializeClass(serverStream);

                    // During play, position updates skip the queue and are applied straight from
                    // this thread, so they are not delayed until the next Update.
                    if (rawData.networkCommand == NetworkCommand.UpdatePosition && isPlayingRightNow)
                    {
                        LevelManagerScript.instance.UpdateOpponentPosition((PositionData)rawData.data);
                        continue;
                    }

                    // Locked because ProcessRecievedCommands reads and clears the list on the main
                    // thread.
                    lock (receivedCommands)
                    {
                        receivedCommands.Add(rawData);
                    }
                }
                else
                {
                   Thread.Sleep(sleepTimeListenerThread);
                }
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("RunListener : Client {0} dropped with exception : {1}", string.Empty, e.ToString()));
            try
            {
                CloseConnection();
                Debug.Log(string.Format("RunListener : Socket for player {0} closed", string.Empty));
            }
            catch (Exception ex)
            {
                Debug.Log(string.Format("RunListener : Unable to close socket for player {0} with Exception : {1}",
                    string.Empty, ex.ToString()));
            }
        }
        finally
        {
            try
            {
                CloseConnection();
            }
            catch
            {
                Debug.Log("Unable to close connection");
            }
        }
    }

    /// <summary>
    /// Coroutine form of the listener; OnConnect starts RunListenerThread instead, so this version
    /// is never started.
    /// </summary>
    IEnumerator RunListener()
    {
        serverStream = clientSocket.GetStream();

        while (isRunning)
        {
            if (serverStream.DataAvailable)
            {
                RawNetworkData rawData = new RawNetworkData();
                rawData.DeserializeClass(serverStream);

                if (rawData.networkCommand == NetworkCommand.UpdatePosition && isPlayingRightNow)
                {
                    LevelManagerScript.instance.UpdateOpponentPosition((PositionData)rawData.data);
                    continue;
                }

                lock (receivedCommands)
                    receivedCommands.Add(rawData);
            }
            else
            {
                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// Main-thread coroutine that drains the queue; it yields until the next fixed update only when
    /// the queue is empty, so a burst of commands is sent without waiting.
    /// </summary>
    IEnumerator RunSender()
    {
        while (isRunning)
        {
            if (commandsQueue.Count > 0)
            {
                // The queue is copied and cleared under its lock so that the stream writes happen
                // outside that lock.
                byte[][] queue = null;
                lock (commandsQueue)
                {
                    queue = commandsQueue.ToArray();
                    commandsQueue.Clear();
                }

                int count = queue.Length;
                for (int i = 0; i < count; i++)
                {
                    byte[] sendBytes = queue[i];
                    // Shares this lock with ForcedSendMessage so whole messages never interleave
                    // on the stream.
                    lock (serverStream)
                    {
                        serverStream.Write(sendBytes, 0, sendBytes.Length);
                        serverStream.Flush();
                    }
                }
            }
            else
            {
                yield return new WaitForFixedUpdate();
            }
        }
    }

    /// <summary>
    /// Writes immediately under the stream lock, bypassing the queue; any write failure is treated
    /// as the server being unreachable.
    /// </summary>
    void ForcedSendMessage( byte[] sendBytes)
    {
        try
        {
            lock (serverStream)
            {
                serverStream.Write(sendBytes, 0, sendBytes.Length);
                serverStream.Flush();
            }
        }
        catch
        {
            ServerUnreachable();
        }
    }

    /// <summary>
    /// Runs every Update on the main thread; the whole batch is dispatched while holding the list
    /// lock, so the listener thread waits to add new commands until it is done.
    /// </summary>
    void ProcessRecievedCommands()
    {
        if (!isRunning)
            return;

        if (receivedCommands.Count > 0)
        {
            lock (receivedCommands)
            {
                int total = receivedCommands.Count;
                for (int i = 0; i < total; i++)
                {
                    RawNetworkData rawData = receivedCommands[i];
                    if (rawData == null)
                        return;

                    // Each server command is routed to its handler by its NetworkCommand; unknown
                    // commands are ignored.
                    switch (rawData.networkCommand)
                    {
                        case NetworkCommand.Connect:
                            OnConnectConfirmation((ConnectData)rawData.data);
                            break;
                        case NetworkCommand.StartDuel:
                            StartCoroutine(StartDuel((DuelData)rawData.data));
                            break;
                        // Position updates only reach this point when they arrived while
                        // isPlayingRightNow was false.
                        case NetworkCommand.UpdatePosition:
                            LevelManagerScript.instance.UpdateOpponentPosition((PositionData)rawData.data);
                            break;
                        case NetworkCommand.Message:
                            ReceievedMessage((MessageData)rawData.data);
                            break;
                        case NetworkCommand.EndDuel:
                            ReceiveEndDuel((EndDuelData)rawData.data);
                            break;
                        // A FindMatch reply means the server found no human opponent;
                        // OnUnableToFindMatch decides between an AI duel and searching again.
                        case NetworkCommand.FindMatch:
                            OnUnableToFindMatch((DuelData)rawData.data);
                            break;
                        case NetworkCommand.GameRules:
                            LevelManagerScript.instance.ApplyGameRules((GameRules)rawData.data);
                            break;
                        case NetworkCommand.DuelUpdate:
                            ProcessDuelUpdate((DuelUpdate)rawData.data);
                            break;
                        case NetworkCommand.FacebookOnlineCheck:
                            menuScript.ManagePlayersOnlineResult(((FacebookIdsInfo)rawData.data).results);
                            break;
                        case NetworkCommand.ChallengePlayer:
                            menuScript.OnChallengeReceived((ChallengeInfo)rawData.data);
                            break;
                        case NetworkCommand.NotOnlineChallengePlayer:
                            menuScript.OnChallengeNotOnlineReceived(((ChallengeInfo)rawData.data).playerId);
                            break;
                        case NetworkCommand.UccupiedChallengePlayer:
                            menuScript.OnChallengeOccupiedReceived(((ChallengeInfo)rawData.data).playerId);
                            break;
                        case NetworkCommand.DeclineChallengePlayer:
                            menuScript.OnChallengeDeclinedReceived((ChallengeInfo)rawData.data);
                            break;
                        // The server's own probe is answered by echoing the same command back
                        // through the queue.
                        case NetworkCommand.ServerToClientIsAlive:
                            SendMessage(NetworkCommand.ServerToClientIsAlive, null);
                            break;
                        // Reply to the client's heartbeat probe: marks the server alive and
                        // refills the probe budget.
                        case NetworkCommand.ClientToServerIsAlive:
                            ResetServerAliveFailCounter();
                            isServerAlive = true;
                            break;
                        default:
                            break;
                    }
                }
                // Cleared only after the whole batch has been dispatched, still under the lock.
                receivedCommands.Clear();
            }
        }
    }

    /// <summary>
    /// Does nothing before a connection is running; a socket that reports disconnected closes the
    /// whole connection instead of sending.
    /// </summary>
    public void SendMessage(NetworkCommand cmd, ISerializable data, bool force=false)
    {
        if (!isRunning)
            return;

        if (!clientSocket.Connected)
        {
            CloseConnection();
            return;
        }

        RawNetworkData rawData = new RawNetworkData();

        rawData.SetCommand(cmd);
        rawData.data = data;
        // A null payload is marked with dataInfo 255 so the message is serialized without data.
        if (data == null)
            rawData.dataInfo = 255;

        // Forced messages are written now on the calling thread; others are queued for RunSender's
        // next pass.
        if (force) {
            ForcedSendMessage( rawData.SerializeClass());
        }
        else
           commandsQueue.Add(rawData.SerializeClass());
    }
    #endregion

    #region commands

    /// <summary>
    /// Coroutine started for a server StartDuel (isAI false) or for an AI fallback from
    /// OnUnableToFindMatch; it records the opponent, sets the loading flag that NewLevelLoaded
    /// consumes, and loads the map's play scene.
    /// </summary>
    public IEnumerator StartDuel(DuelData duelData, bool isAI = false)
    {
        isInMenu = false;
        isFriendlyBattle = duelData.isChallenge;

        #region Audio updaht

        AudioManager.PlaySound(Sounds.OpponentFound);

        #endregion

        // A challenge between friends switches the menu to the multiplayer window and shows the
        // chosen map there.
        if (isFriendlyBattle)
        {
            menuScript.profileWindow.gameObject.SetActive(false);
            menuScript.friendsWindow.gameObject.SetActive(false);
            menuScript.multiplayerWindow.gameObject.SetActive(true);

            menuScript.imgMultiplayerMapImage.sprite = Resources.Load<Sprite>(string.Format("Maps/MapIcon_{0}", duelData.mapID));
            menuScript.txtMulitplayerMapName.text = PlayerData.MapIdToName(duelData.mapID);

            menuScript.HideSideMenu();

        }
        PlayerData.DecrementBatteryChargeOnBattle();

        Debug.Log("StartDuel is AI : " + isAI);

        // Exactly one of the two loading flags is set, so NewLevelLoaded takes either the human or
        // the AI path.
        isLoadingSceneToPlay = !isAI;
        isLoadingSceneToPlayWithAI = isAI;

        PlayerData.OpponentName = duelData.opponentName;
        PlayerData.OpponentRank = duelData.opponentRank;
        PlayerData.OpponentWins = duelData.opponentWins;
        PlayerData.OpponentLosses = duelData.opponentLosses;
        PlayerData.OpponentId = duelData.opponentId;

        // AI drones are cached by opponent name as drone, body and base indexes, so meeting the
        // same AI name again rebuilds the same drone.
        if (isAI)
        {
            if (!PlayerData.cachedAIs.ContainsKey(duelData.opponentName))
            {
                PlayerData.OpponentDroneProfile = DroneData.GetAIDroneProfile();
                //add bodyindex and base index
                    PlayerData.cachedAIs.Add(duelData.opponentName, 
                                             new byte[] { (byte)PlayerData.OpponentDroneProfile.droneIndex,
                                             (byte)PlayerData.OpponentDroneProfile.currentBodyIndex,
                                             (byte)PlayerData.OpponentDroneProfile.currentBaseIndex }) ;

            }
            else
            {
                byte[] info = PlayerData.cachedAIs[duelData.opponentName];
                PlayerData.OpponentDroneProfile = DroneData.GetNewDroneProfile(info[0],info[1],info[2]);
            }
        }
        else
        {
            // A human opponent's drone is rebuilt from the indexes sent by the server.
            PlayerData.OpponentDroneProfile = DroneData.GetNewDroneProfile(
                duelData.opponentDroneIndex, duelData.opponentBodyIndex, duelData.opponentBaseIndex);
        }
        if (!isFriendlyBattle)
            menuScript.SendMixpanelOpponentFound(isAI);
        menuScript.PopulateMultiplayerOpponent(PlayerData.OpponentName, PlayerData.OpponentRank, PlayerData.OpponentWins, PlayerData.OpponentLosses, PlayerData.OpponentDroneProfile);

        // Human duels turn the server heartbeat off; NewLevelLoaded turns it back on when the menu
        // scene loads.
        if (!isAI)
            SendMessage(NetworkCommand.DisableHearbeatCheck, null, true);

        // Incremented before the milestone checks, so those checks see the count including this
        // battle.
        PlayerData.BattlesCounter++;

        if (PlayerData.IsPlayerFirstBattle)
        {
            Mixpanel.SendEvent("First Battle", PlayerData.PlayerStateSnapshot);
        }
        else if (PlayerData.IsPlayer10thFight)
        {
            Mixpanel.SendEvent("10 Battle", PlayerData.PlayerStateSnapshot);
        }
        else if (PlayerData.IsPlayer20thFight)
        {
            Mixpanel.SendEvent("20 Battle", PlayerData.PlayerStateSnapshot);
        }

        // Waits for the end of the frame before loading the map scene; for example mapID 3 loads
        // "PlayScene_3".
        yield return new WaitForEndOfFrame();
        menuScript.LoadScene(string.Format("PlayScene_{0}", duelData.mapID));
    }

    void ReceievedMessage(MessageData messageData)
    {
        Debug.Log("ReceievedMessage : " + messageData.message);
    }

    /// <summary>
    /// On success, tells the server whether the player is looking for an opponent (multiplayer
    /// window open) or only available to be challenged, then runs the stored callback once; on
    /// refusal it shows the update-required text.
    /// </summary>
    void OnConnectConfirmation(ConnectData connectData)
    {
        if (connectData.isConnected)
        {
            isLoggedIn = true;
            txtStatus.text = TranslationsManager.Translate("key_looking_opponent");
            menuScript.SetMultiplayerButtons(true);
            if (menuScript.multiplayerWindow.gameObject.activeSelf)
                SendMessage(NetworkCommand.SetLookingForOpponent, null);
            else
                SendMessage(NetworkCommand.SetAvailableToChallenge, null);

            if (connectCallback != null)
            {
                connectCallback();
                connectCallback = null;
            }
        }
        else
        {
            isLoggedIn = false;
            txtStatus.text = TranslationsManager.Translate("key_must_update");
        }
    }

    /// <summary>
    /// Non-null duel data starts an AI duel with it; null data restarts the search unless the menu
    /// is already waiting for an opponent.
    /// </summary>
    void OnUnableToFindMatch(DuelData duelData)
    {
        if (duelData != null)
        {
            Debug.Log("data opponentName : " + duelData.opponentName);
            StartCoroutine(StartDuel(duelData, true));
        }
        else if (!menuScript.isWaitingOpponent)
        {
            menuScript.StartLookingForOpponent();
        }
    }
    #endregion

    /// ----------Server Check Alive Code-----------

    #region server check alive

    void ResetServerAliveFailCounter()
    {
        // Refills the probe budget to isServerAliveFailThreshold, which is 5.
        isServerAliveFailCounter = isServerAliveFailThreshold;
    }

    /// <summary>
    /// Heartbeat run on each fixed step; it acts only when connected, in the menu, with a menu
    /// script and a registered player, and only once every checkServerPeriod seconds.
    /// </summary>
    void UpdateServerCheckAlive()
    {
        if (!isRunning)
            return;

        if (clientSocket == null)
            return;

        if (!isInMenu)
            return;

        if (menuScript == null)
            return;

        if (!PlayerData.IsRegistered)
            return;

        if (checkServerTimer > 0)
        {
            checkServerTimer -= Time.fixedDeltaTime;
            return;
        }

        checkServerTimer = checkServerPeriod;

        // The period restarts even when the check is skipped because the multiplayer window is
        // open.
        if (menuScript.multiplayerWindow.gameObject.activeSelf)
            return;

        // The last probe was answered: send a new one, clear the flag and hide any no-connection
        // screen.
        if (isServerAlive)
        {
            isServerAlive = false;
            SendMessage(NetworkCommand.ClientToServerIsAlive, null, true);
         
            if (menuScript.noConnectionScreen.activeSelf)
                menuScript.noConnectionScreen.SetActive(false);

            if (timeServerIsDead != 0)
                timeServerIsDead = 0;
        }
        else
        if (PlayerData.IsConnectedToTCP)
        {
            // With a period of 2 s and a budget of 5, five more probes go out one period apart
            // after a missed reply before the server is treated as dead.
            if (isServerAliveFailCounter > 0)
            {
                SendMessage(NetworkCommand.ClientToServerIsAlive, null, true);
                isServerAliveFailCounter -= 1;
            }
            else
            {
                Debug.Log("Server is not alive");

                // Each dead check adds 2 s, so the third one reaches 6 and resets the app, roughly
                // 18 s after the budget ran out.
                timeServerIsDead += checkServerPeriod;

                if (timeServerIsDead >= 6)
                    ResetApp();
               
                if (!menuScript.noConnectionScreen.activeSelf)
                    menuScript.noConnectionScreen.SetActive(true);
            }
        }
        else
        {
            // With no TCP connection the client tries to reconnect, and the next check waits three
            // periods, 6 s.
            Debug.Log("Try to connect");
            
            checkServerTimer = checkServerPeriod * 3;
            OnConnect(WebCommunication.instance.ServerHost);
        }
    }
        #endregion

    /// <summary>
    /// Saves the close time before the connection is closed.
    /// </summary>
    public void OnApplicationQuit()
    {
        PlayerData.AppClosedTimeStamp = PlayerData.ToUnixTime(DateTime.Now);
        CloseConnection();
    }

    /// <summary>
    /// state true means the app is going to the background and false means it is resuming; nothing
    /// happens in the editor.
    /// </summary>
    void OnApplicationPause(bool state)
    {
        if (Application.isEditor)
            return;
        if (state)
        {
            // Leaving during a duel costs rank through CheckIfQuitDuringDuel and records the
            // suspend time, without scheduling notifications.
            if (CheckIfQuitDuringDuel())
            {
                PlayerPrefs.SetString("SuspendTimeStamp", PlayerData.ToUnixTime(DateTime.Now).ToString());
                return;
            }


            // Going out to an ad video records nothing and schedules no notifications.
            if (MenuSceneScript.isInAdVideo)
                return;

            PlayerPrefs.SetString("SuspendTimeStamp", PlayerData.ToUnixTime(DateTime.Now).ToString());
            PlayerData.AppClosedTimeStamp = PlayerData.ToUnixTime(DateTime.Now);
            SetLocalNotifications();
        }
        else
        {
            // Resuming from an ad clears the ad flag, refreshes the suspend time, grants the video
            // reward when one was pending and re-enables the server heartbeat, skipping the
            // long-absence check.
            FacebookManager.ActivateAppCheck();

            if (MenuSceneScript.isInAdVideo)
            {
                MenuSceneScript.isInAdVideo = false;
                PlayerPrefs.SetString("SuspendTimeStamp", PlayerData.ToUnixTime(DateTime.Now).ToString());

                if (MenuSceneScript.isInDroneBattlesVideo)
                {
                    if (menuScript == null)
                        return;

                    menuScript.ProcessRewardAfterVideo();
                }
                
                if (instance != null && isRunning)
                    SendMessage(NetworkCommand.EnableHeartbeatCheck, null, true);
                return;
            }
                

            ClearAllLocalNotifications();
            long currentTime = PlayerData.ToUnixTime(DateTime.Now);
            // When no suspend time was saved, the default is the current time, so the difference
            // is 0 and no reset happens.
            long suspendTimeStamp = long.Parse(PlayerPrefs.GetString("SuspendTimeStamp", PlayerData.ToUnixTime(DateTime.Now).ToString()));
            // An absence longer than reconnectThreshold forfeits the duel first in a play scene,
            // then resets; elsewhere it resets at once.
            if (currentTime - suspendTimeStamp > PlayerData.reconnectThreshold)
            {
                if (SceneManager.GetActiveScene().name.Contains("Play"))
                    StartCoroutine(ForfitAndReset());
                else
                    ResetApp();
            }
        }
    }

    /// <summary>
    /// Counts as quitting a duel when the scene's build index is 6 or more and the level timer is
    /// above 1; it applies the rank change and sends stats right away, so each call applies the
    /// penalty again.
    /// </summary>
    private bool CheckIfQuitDuringDuel()
    {
        //If our losing during the battle, than add rank loose
        if (SceneManager.GetActiveScene().buildIndex >= 6 && LevelManagerScript.instance != null
            && LevelManagerScript.instance.timer > 1)
        {
            //Rank Minus
            PlayerData.IncrementRank(PlayerData.GainedRankLoose);

            //Update Stats
            if (WebCommunication.instance != null)
                WebCommunication.instance.SendStats();
            return true;
           
        }
        return false;

    }

    /// <summary>
    /// Closes the connection, destroys the web, audio and this scene-persistent object, then loads
    /// the Splash scene with the splash logo skipped.
    /// </summary>
    public void ResetApp()
    {
        Debug.Log("ResetApp");
        PlayerData.skipSplashLogo = true;
        CloseConnection();

        DestroyImmediate(WebCommunication.instance.gameObject);
        DestroyImmediate(AudioManager.instance.gameObject);
        DestroyImmediate(this.gameObject);
        SceneManager.LoadScene("Splash");
    }

    /// <summary>
    /// Forfeits, then waits 0.1 s of scaled game time before resetting.
    /// </summary>
    IEnumerator ForfitAndReset()
    {
        LevelManagerScript.instance.Forfit();

        yield return new WaitForSeconds(0.1f);
        ResetApp();

    }



    /// <summary>
    /// Duel updates are ignored unless a human duel is being played; each context is forwarded to
    /// the level manager or the power-up manager.
    /// </summary>
    void ProcessDuelUpdate(DuelUpdate data)
    {
        if (!isPlayingRightNow)
            return;
        #region Receive Move Updates

        switch (data.context)
        {
            case DuelUpdateContext.RemainingTime:
                LevelManagerScript.instance.UpdateTimer(data.remainingTime);
                LevelManagerScript.instance.UpdateTimeDependentNonLeader();
                break;
            case DuelUpdateContext.Hit:
                LevelManagerScript.instance.DealDamageOpponent(data);
                break;
            case DuelUpdateContext.HitEachOther:
                LevelManagerScript.instance.DealDamageEachOther(data);
                break;
            case DuelUpdateContext.CrateAttached:
                LevelManagerScript.instance.AttachCrateToOpponent(data.crateId, data.crateRespawnTime);
                break;
            case DuelUpdateContext.CrateDelivered:
                LevelManagerScript.instance.DeliverOpponentCrate(data.crateId, data.crateZoneId,
                    data.deliveredCrates, data.sessionPoints, data.opponentDeliveredCrates, data.opponentSessionPoints);
                break;
            case DuelUpdateContext.SpawnCrate:
                LevelManagerScript.instance.GenerateCrate(new Vector2(data.crateCoordinates_x, data.crateCoordinates_y), data.crateId);
                break;
            case DuelUpdateContext.GoodCollected:
                LevelManagerScript.instance.OpponentCollectedPoint(data.goodId, data.sessionPoints);
                break;
            case DuelUpdateContext.OpponentUnreachable:
                OpponentUnreachable();
                break;
            case DuelUpdateContext.ActivatePowerUp:
                // The received power-up type is cast to PowerUpType for activation.
                PowerUpsManager.instance.ActivateOpponentPowerUp((PowerUpType)data.powerUpType, data.powerUpLevel);
                break;
            case DuelUpdateContext.DeactivatePowerUp:
                PowerUpsManager.instance.DeactivateOpponentPowerUp(data.powerUpType);
                break;
            case DuelUpdateContext.UsePowerUp:
                PowerUpsManager.instance.UseOpponentPowerUp(data);
                break;
            case DuelUpdateContext.StopPowerUp:
                PowerUpsManager.instance.StopPowerUpOnOpponent(data);
                break;
            case DuelUpdateContext.ReserveGood:
                LevelManagerScript.instance.ReserveGoodForOpponent(data.goodId);
                break;
            case DuelUpdateContext.ReservePowerUp:
                LevelManagerScript.instance.ReservePowerUpForOpponent(data.powerUpId);
                break;
            case DuelUpdateContext.ReSpawn:
                LevelManagerScript.instance.opponentDrone.RespawnMe();
                break;
            case DuelUpdateContext.PlantTNT:
                PowerUpsManager.instance.PlantTNTBomb(PlayerType.Opponent);
                break;
            case DuelUpdateContext.ExplodeTNT:
                PowerUpsManager.instance.ExplodeTNTBomb();
                break;
            case DuelUpdateContext.MoveCrate:
                LevelManagerScript.instance.SetMovingCrates(data.movingCrates);
                break;
            case DuelUpdateContext.SpawnPowerUP:   
                LevelManagerScript.instance.GeneratePowerUp(new Vector2(data.powerUpCoordinate_x, data.powerUpCoordinate_y), data.powerUpId);
                break;
            case DuelUpdateContext.PowerUpCollected:
                LevelManagerScript.instance.RemovePowerUp(data.powerUpId, data.powerUpRespawnTime);
                break;
            case DuelUpdateContext.RotatingPlatformUpdate:
                LevelManagerScript.instance.SetRotatingPlatformRotation(data.rotatingPlatformRotation);
                break;
            default:
                break;
        }
        #endregion


    }

    /// <summary>
    /// Does nothing once the game-over screen is shown; otherwise it reports the end to the server,
    /// stops all control and shows the game-over screen with the OpponentUnreachable type.
    /// </summary>
    void OpponentUnreachable()
    {
        Debug.Log("Opponnent is unreachable");
        if (LevelManagerScript.instance.GameOveMenu.activeSelf == true)
            return;
        SendEndDuel(EndDuelType.OpponentUnreachable);
        LevelManagerScript.instance.StopAllControl();
        LevelManagerScript.instance.duelEndType = EndDuelType.OpponentUnreachable;
        LevelManagerScript.instance.ShowGameOverMenu(null);
    }

    /// <summary>
    /// Reached when a forced write fails; it stops the running loops, then ends the duel with
    /// ServerLost in a play scene or reconnects from the menu.
    /// </summary>
    void ServerUnreachable()
    {
        Debug.Log("Server is unresponsive");
        isRunning = false;
        if (LevelManagerScript.instance != null)
        {
            LevelManagerScript.instance.StopAllControl();
            LevelManagerScript.instance.duelEndType = EndDuelType.ServerLost;
            LevelManagerScript.instance.ShowGameOverMenu(null);
        }
        else
        if (menuScript != null)
        {
            OnConnect(WebCommunication.instance.ServerHost);
        }

    }

    /// <summary>
    /// Queues an EndDuel built from both drones' delivered crates and their health, each health
    /// cast to a byte.
    /// </summary>
    public void SendEndDuel(EndDuelType endType)
    {
        Debug.Log("SendEndDuel method : " + endType);
        ControlScript drone = LevelManagerScript.instance.myDrone;
        ControlScript opponent = LevelManagerScript.instance.opponentDrone;
        EndDuelData endData = new EndDuelData()
        {
            opponentDeliveredCrates = drone.deliveredCrates,
            myDeliveredCrates = opponent.deliveredCrates,
            opponentHealth = (byte)drone.health,
            myHealth = (byte)opponent.health,
            type = endType
        };
        SendMessage(NetworkCommand.EndDuel, endData);

    }

    /// <summary>
    /// Sudden-death win and loss are swapped before display, so a received SuddenDeathLoose shows
    /// as SuddenDeathWin; other end types pass through unchanged.
    /// </summary>
    void ReceiveEndDuel(EndDuelData data)
    {
        LevelManagerScript.instance.StopAllControl();

        if (data.type == EndDuelType.SuddenDeathLoose)
            data.type = EndDuelType.SuddenDeathWin;
        else if (data.type == EndDuelType.SuddenDeathWin)
            data.type = EndDuelType.SuddenDeathLoose;

        LevelManagerScript.instance.ShowGameOverMenu(data);

        Debug.Log("ReceiveEndDuel : " + data.type);
    }

    /// <summary>
    /// Static so it can be called without a reference; it sends nothing unless logged in and
    /// running, and the update is queued.
    /// </summary>
    public static void UpdatePlayerStats()
    {
        if (instance != null && instance.isLoggedIn && instance.isRunning)
            instance.SendMessage(NetworkCommand.PlayerDataUpdate,
               new PlayerDataUpdate()
               {
                   rank = PlayerData.Rank,
                   points = PlayerData.Points,
                   wins = PlayerData.Wins,
                   losses = PlayerData.Losses,
                   mapId = PlayerData.UnlockedMapId,
                   droneIndex = (byte)PlayerData.SelectedDroneIndex,
                   bodyIndex = (byte)PlayerData.SelectedDrone.Body.partIndex,
                   baseIndex = (byte)PlayerData.SelectedDrone.Base.partIndex
               });
    }

    #region local notification

    /// <summary>
    /// Cancels everything first, then schedules the chest reminder only when more than 10800 s (3
    /// h) remain and the recharge reminder only when more than 3600 s remain, plus the three fixed
    /// day reminders.
    /// </summary>
    private void SetLocalNotifications()
    {
        ClearAllLocalNotifications(true);

        bool isPostponed = false;
        if (PlayerData.RemainingTimeUntillFreeChest > 3600 * 3)
        {
            isPostponed = SetLocalNotificationFreeChestUnlocked();
        }

        if (PlayerData.FullRechargeRemainingTime > 3600)
            SetLocalNotificationFullRecharge(isPostponed);

        SetLocalNotificationFirstDay();
        SetLocalNotificationFifthDay();
        SetLocalNotificationTenthDay();
        // Scheduled again: the next resume or menu load must cancel them.
        areLocalNotificationsCleared = false;
    }

    private void SetLocalNotificationFullRecharge(bool isChestPostponed)
    {
        string title = "Drone Battles";	// title : "Notification Title"
        string message = "Your drone is fully charged!";   // message	: "This is a notification message."

        DateTime timeToDeliver = DateTime.Now.AddSeconds(PlayerData.FullRechargeRemainingTime);
        // Times from 23:00 to 07:59 move to that night's morning; for example a 02:00 delivery
        // becomes 08:30 of the same day, or 10:30 when the chest reminder was postponed.
        if (timeToDeliver.Hour >= 23 || timeToDeliver.Hour < 8)
            timeToDeliver = timeToDeliver.Date.AddDays(timeToDeliver.Hour >= 23 ? 1 : 0).AddHours(isChestPostponed ? 10 : 8).AddMinutes(30);

        // The delay is measured from now to the possibly moved delivery time.
        TimeSpan timeSpanDelay = timeToDeliver - DateTime.Now;   // delay : after how much time since now notification will be shown 
        NotificationManager.SendWithAppIcon(timeSpanDelay, title, message, new Color(0, 0.6f, 1), "notification_icon_bell");
    }

    /// <summary>
    /// The message names the next cell to finish; with 2 of 5 cells charged it reads "Cell 3/5 is
    /// charged!".
    /// </summary>
    private void SetLocalNotificationNextCellRecharge()
    {
        if (Application.isEditor)
            return;

        string title = "Drone Battles";	// title : "Notification Title"
        string message = string.Format("Cell {0}/{1} is charged!", PlayerData.ChargedCells+1, PlayerData.MaxChargedCells);   // message	: "This is a notification message."

        TimeSpan timeSpanDelay = TimeSpan.FromSeconds(PlayerData.NextCellRechargeRemainingTime);   // delay : after how much time since now notification will be shown 
        NotificationManager.SendWithAppIcon(timeSpanDelay, title, message, new Color(0, 0.6f, 1), "notification_icon_bell");
    }

    /// <summary>
    /// Returns true when the delivery time fell between 23:00 and 07:59 and was moved to 08:30, for
    /// example 23:40 to 08:30 the next day; SetLocalNotificationFullRecharge then uses 10:30.
    /// </summary>
    private bool SetLocalNotificationFreeChestUnlocked()
    {
        bool isPostponed = false;

        if (Application.isEditor)
            return isPostponed;

        string title = "Drone Battles";	// title : "Notification Title"
        string message = "Toolbox of coins and diamonds is unlocked now!";   // message	: "This is a notification message."

        DateTime timeToDeliver = DateTime.Now.AddSeconds(PlayerData.RemainingTimeUntillFreeChest);
        if (timeToDeliver.Hour >= 23 || timeToDeliver.Hour < 8)
        {
            isPostponed = true;
            timeToDeliver = timeToDeliver.Date.AddDays(timeToDeliver.Hour >= 23 ? 1 : 0).AddHours(8).AddMinutes(30);
        }

        // An unmoved reminder uses the remaining seconds directly rather than a recomputed
        // difference.
        TimeSpan timeSpanDelay = isPostponed ? timeToDeliver - DateTime.Now : TimeSpan.FromSeconds(PlayerData.RemainingTimeUntillFreeChest);   // delay : after how much time since now notification will be shown 
        NotificationManager.SendWithAppIcon(timeSpanDelay, title, message, new Color(0, 0.6f, 1), "notification_icon_bell");

        return isPostponed;
    }

    private void SetLocalNotificationFirstDay()
    {
        if (Application.isEditor)
            return;
        string title = "Drone Battles";	// title : "Notification Title"
        string message = "Be first in the daily ranklist and win 2500 Coins!";   // message	: "This is a notification message."

        // Noon tomorrow; scheduled at 20:00, the delay is 16 hours.
        TimeSpan timeSpanDelay = DateTime.Today.AddDays(1).AddHours(12) - DateTime.Now;   // delay : after how much time since now notification will be shown 
        NotificationManager.SendWithAppIcon(timeSpanDelay, title, message, new Color(0, 0.6f, 1), "notification_icon_bell");
    }

    private void SetLocalNotificationFifthDay()
    {
        if (Application.isEditor)
            return;

        string title = "Drone Battles";	// title : "Notification Title"
        string message = "Collect a reward of 2000 Coins the get to the top of the leaderboard!";   // message	: "This is a notification message."

        // Noon five days after today.
        TimeSpan timeSpanDelay = DateTime.Today.AddDays(5).AddHours(12) - DateTime.Now;   // delay : after how much time since now notification will be shown 
        NotificationManager.SendWithAppIcon(timeSpanDelay, title, message, new Color(0, 0.6f, 1), "notification_icon_bell");
    }

    private void SetLocalNotificationTenthDay()
    {
        if (Application.isEditor)
            return;

        string title = "Drone Battles";	// title : "Notification Title"
        string message = "Your drone is waiting for you in the garage. Collect a bonus of 2000 Coins and upgrade it!";   // message	: "This is a notification message."

        // Noon ten days after today.
        TimeSpan timeSpanDelay = DateTime.Today.AddDays(10).AddHours(12) - DateTime.Now;   // delay : after how much time since now notification will be shown 
        NotificationManager.SendWithAppIcon(timeSpanDelay, title, message, new Color(0, 0.6f, 1), "notification_icon_bell");
    }

    /// <summary>
    /// Does nothing in the editor; unless forced, it cancels only when notifications have been
    /// scheduled since the last cancel.
    /// </summary>
    private void ClearAllLocalNotifications(bool force = false)
    {
        if (Application.isEditor)
            return;

        if (areLocalNotificationsCleared && !force)
            return;

        areLocalNotificationsCleared = true;
        NotificationManager.CancelAll();
    }

    #endregion

}
