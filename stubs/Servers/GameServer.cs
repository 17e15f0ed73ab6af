// Stand-in for the game's TCP game server (port 10343), written from the client (CommunicationScript) and
// ../shared/reference/servers.md §2: login, keep-alive, server-side heartbeat, matchmaking, the AI opponent,
// relay of duel traffic, challenges and online checks. Packets are framed, read and written with the game's own
// protocol classes (RawNetworkData, SerializationUtillity, the payload classes, NetworkCommand).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class GameServer
{
    enum State { LoggingIn, Menu, Looking, Matched, Playing, AIDuel }

    // What the server knows of a player: from Connect, PlayerDataUpdate and AI_PlayerDataUpdate.
    class Player { public uint Id, Rank, Points, Wins, Losses; public string Name = ""; public byte MapId, Drone, Body, Base; }

    class Session
    {
        public TcpClient Tcp; public NetworkStream Stream; public Player Me; public State State;
        public DateTime LastHeard = DateTime.UtcNow, LastProbe; public bool Heartbeat;
        public Session Partner; public bool Leader, Ended; public Dictionary<byte, byte> PowerUps;
        public Session ChallengeTo; public DateTime ChallengeAt;
    }

    static readonly TimeSpan ProbeAfter = TimeSpan.FromSeconds(5), DropAfter = TimeSpan.FromSeconds(20),
        ChallengeLife = TimeSpan.FromSeconds(15); // the challenger gives up after 12 s
    readonly int port;
    readonly object gate = new object();
    readonly List<Session> sessions = new List<Session>();
    readonly Dictionary<uint, Player> known = new Dictionary<uint, Player>();
    readonly List<TcpListener> listeners = new List<TcpListener>();
    volatile bool stopped;

    public GameServer(int port) { this.port = port; }

    public void Start()
    {
        // Dual-stack: a client that resolves its host to ::1 connects over IPv6.
        foreach (IPAddress ip in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
        {
            TcpListener listener = new TcpListener(ip, port);
            try { listener.Start(); }
            catch (SocketException) when (ip.AddressFamily == AddressFamily.InterNetworkV6) { continue; }
            listeners.Add(listener);
            Run(() =>
            {
                try { while (true) Accept(listener.AcceptTcpClient()); }
                catch (Exception e) when (stopped && (e is SocketException || e is ObjectDisposedException)) { }
            });
        }
        Run(CheckHeartbeats);
        Console.WriteLine("game server on 127.0.0.1:" + port);
    }

    /// <summary>Stops listening and closes every connection (for a start inside a test run).</summary>
    public void Stop()
    {
        stopped = true;
        foreach (TcpListener listener in listeners) listener.Stop();
        lock (gate) foreach (Session s in sessions.ToList()) Drop(s);
    }

    static void Run(ThreadStart work) { new Thread(work) { IsBackground = true }.Start(); }

    void Accept(TcpClient tcp)
    {
        tcp.NoDelay = true;
        tcp.SendTimeout = 5000;
        Session s = new Session { Tcp = tcp, Stream = tcp.GetStream() };
        lock (gate) sessions.Add(s);
        Run(() => Listen(s));
    }

    // Reads [ushort length][command][dataInfo][payload] as RawNetworkData.DeserializeClass does, keeping the
    // bytes so that duel traffic is relayed unchanged. A malformed packet ends the connection.
    void Listen(Session s)
    {
        try
        {
            byte[] head = new byte[2];
            while (true)
            {
                s.Stream.ReadExactly(head, 0, 2);
                ushort length = BitConverter.ToUInt16(head, 0);
                if (length < 4) throw new InvalidDataException("Invalid packet length : " + length);
                byte[] raw = new byte[length];
                head.CopyTo(raw, 0);
                s.Stream.ReadExactly(raw, 2, length - 2);
                BinaryReader br = new BinaryReader(new MemoryStream(raw, 2, length - 2));
                NetworkCommand cmd = (NetworkCommand)br.ReadByte();
                byte dataInfo = br.ReadByte();
                ISerializable data = null;
                if (SerializationUtillity.HasData(dataInfo)) SerializationUtillity.DeserializeClass(br, ref data, dataInfo);
                lock (gate) { s.LastHeard = DateTime.UtcNow; Handle(s, cmd, data, raw); }
            }
        }
        catch (Exception e)
        {
            if (!(e is IOException || e is ObjectDisposedException)) Console.WriteLine("game server: bad packet, closing: " + e.Message);
        }
        lock (gate) Drop(s);
    }

    void Handle(Session s, NetworkCommand cmd, ISerializable data, byte[] raw)
    {
        if (cmd == NetworkCommand.Connect) { Login(s, data as ConnectData); return; }
        if (cmd == NetworkCommand.ClientToServerIsAlive) { Send(s, cmd, null); return; }
        if (s.Me == null) return;
        Session p = s.Partner;
        switch (cmd)
        {
            case NetworkCommand.EnableHeartbeatCheck: s.Heartbeat = true; BackInMenu(s); break;
            case NetworkCommand.DisableHearbeatCheck: s.Heartbeat = false; break;
            case NetworkCommand.SetAvailableToChallenge: BackInMenu(s); s.State = State.Menu; break;
            case NetworkCommand.SetLookingForOpponent: BackInMenu(s); LookForOpponent(s); break;
            case NetworkCommand.FindMatch:
                // The search loop may still be polling after a match was made: no second duel.
                if (s.State >= State.Matched || !(data is DuelData)) break;
                if (!((DuelData)data).isAI) { LookForOpponent(s); break; }
                s.State = State.AIDuel;
                s.ChallengeTo = null;
                Send(s, NetworkCommand.FindMatch, DuelAgainst(AIOpponentFor(s.Me), s.Me.MapId, true, false));
                break;
            case NetworkCommand.ReadyToPlay:
                if (s.State != State.Matched || !(data is ReadyToPlayData)) break;
                s.State = State.Playing;
                s.PowerUps = ((ReadyToPlayData)data).myActivatedPowerUps;
                if (p == null) OpponentUnreachable(s, false); // the partner left while this one was loading
                else if (p.State == State.Playing) { SendRules(s, p); SendRules(p, s); }
                break;
            case NetworkCommand.UpdatePosition:
            case NetworkCommand.DuelUpdate:
                if (InDuel(s) && InDuel(p)) SendRaw(p, raw);
                break;
            case NetworkCommand.EndDuel:
                // Only the first end of a duel is relayed (a forfeit too, which says OpponentUnreachable); the
                // survivor's answer to the server's OpponentUnreachable is not: that duel has ended already.
                if (!InDuel(s) || !(data is EndDuelData)) break;
                s.Ended = true;
                if (InDuel(p)) SendRaw(p, raw);
                if (p != null) p.Ended = true;
                break;
            case NetworkCommand.PlayerDataUpdate:
                PlayerDataUpdate u = data as PlayerDataUpdate;
                if (u == null) break;
                s.Me.Rank = u.rank; s.Me.Points = u.points; s.Me.Wins = u.wins; s.Me.Losses = u.losses;
                s.Me.MapId = u.mapId; s.Me.Drone = u.droneIndex; s.Me.Body = u.bodyIndex; s.Me.Base = u.baseIndex;
                break;
            case NetworkCommand.AI_PlayerDataUpdate:
                AI_PlayerDataUpdate ai = data as AI_PlayerDataUpdate;
                Player other;
                if (ai == null || ai.id == 0 || !known.TryGetValue(ai.id, out other)) break;
                other.Rank = ai.rank; other.Points = ai.points; other.Wins = ai.wins; other.Losses = ai.losses;
                break;
            case NetworkCommand.FacebookOnlineCheck:
                // Only the results go back (ids too would not fit the 512-byte packet for 126 ids); no ids, no reply.
                // The table's AI players are always online.
                FacebookIdsInfo ids = data as FacebookIdsInfo;
                if (ids == null || ids.gameIds == null) break;
                HashSet<uint> aiIds = new HashSet<uint>(AIPlayers().Select(x => x.Id));
                Send(s, cmd, new FacebookIdsInfo { results = ids.gameIds.Select(id => Online(id) != null || aiIds.Contains(id)).ToArray() });
                break;
            case NetworkCommand.ChallengePlayer: Challenge(s, data as ChallengeInfo); break;
            case NetworkCommand.ConfirmChallengePlayer:
            case NetworkCommand.DeclineChallengePlayer:
                ChallengeInfo info = data as ChallengeInfo;
                if (info == null) break;
                Session challenger = sessions.FirstOrDefault(x => x.ChallengeTo == s && ChallengePending(x));
                if (challenger == null && cmd == NetworkCommand.ConfirmChallengePlayer)
                    Send(s, NetworkCommand.NotOnlineChallengePlayer, new ChallengeInfo { playerId = info.playerId, playerName = NameOf(info.playerId) });
                else if (challenger == null) break;
                else if (cmd == NetworkCommand.ConfirmChallengePlayer)
                    StartDuel(challenger, s, true);
                else
                {
                    challenger.ChallengeTo = null;
                    Send(challenger, cmd, new ChallengeInfo { playerId = s.Me.Id, playerName = s.Me.Name });
                }
                break;
        }
    }

    void Login(Session s, ConnectData c)
    {
        if (c == null) return;
        // A player connecting again keeps the old connection until it ends (the client reconnects without closing
        // it; clients of other web services on this machine may share this server, its ids and even names).
        Player me;
        if (!known.TryGetValue(c.id, out me) || me.Name != (c.name ?? "")) known[c.id] = me = new Player { Id = c.id };
        me.Name = c.name ?? ""; me.Rank = c.rank; me.Points = c.scores; me.Wins = c.wins; me.Losses = c.losses; me.MapId = c.mapId;
        c.isConnected = c.version == SerializationUtillity.version; // an old client is told to update
        if (c.isConnected) { s.Me = me; s.State = State.Menu; s.Heartbeat = true; }
        Send(s, NetworkCommand.Connect, c);
        Console.WriteLine("game server: " + me.Name + " (" + me.Id + ") " + (c.isConnected ? "connected" : "refused, version " + c.version));
    }

    void LookForOpponent(Session s)
    {
        s.State = State.Looking;
        s.ChallengeTo = null;
        Session other = sessions.FirstOrDefault(x => x != s && x.State == State.Looking);
        if (other != null) StartDuel(other, s, false);
    }

    // The one who waited (or challenged) leads and takes side 0; both get the other's data and the same map.
    void StartDuel(Session a, Session b, bool isChallenge)
    {
        byte map = Math.Min(a.Me.MapId, b.Me.MapId);
        foreach (Session x in new[] { a, b })
        {
            x.State = State.Matched; x.Partner = x == a ? b : a; x.Leader = x == a; x.Ended = false; x.PowerUps = null; x.ChallengeTo = null;
            Send(x, NetworkCommand.StartDuel, DuelAgainst(x.Partner.Me, map, false, isChallenge));
        }
        Console.WriteLine("game server: duel " + a.Me.Name + " vs " + b.Me.Name + " on map " + map + (isChallenge ? " (challenge)" : ""));
    }

    void SendRules(Session s, Session p)
    {
        Send(s, NetworkCommand.GameRules, new GameRules { myDrone = (byte)(s.Leader ? 0 : 1), isLeader = s.Leader,
            opponentActivatedPowerUps = p.PowerUps ?? new Dictionary<byte, byte>(), removedPowerUps = new byte[0] });
    }

    static DuelData DuelAgainst(Player o, byte map, bool isAI, bool isChallenge)
    {
        return new DuelData { opponentId = o.Id, opponentName = o.Name, opponentRank = o.Rank, opponentWins = o.Wins,
            opponentLosses = o.Losses, isAI = isAI, opponentDroneIndex = isAI ? (byte)0 : o.Drone,
            opponentBodyIndex = isAI ? (byte)0 : o.Body, opponentBaseIndex = isAI ? (byte)0 : o.Base, mapID = map, isChallenge = isChallenge };
    }

    // The AI plays as the table's AI player of the nearest rank; without one, as the known player of the nearest rank;
    // a server that knows nobody else mirrors the player (id 0, so its AI_PlayerDataUpdate changes no one).
    Player AIOpponentFor(Player me)
    {
        Servers.PlayerRecord ai = AIPlayers().OrderBy(x => Math.Abs((long)x.Rank - me.Rank)).ThenBy(x => x.Id).FirstOrDefault();
        if (ai != null) return new Player { Id = ai.Id, Name = ai.Name, Rank = ai.Rank, Wins = ai.Wins, Losses = ai.Losses };
        Player o = known.Values.Where(x => x.Id != me.Id && x.Id != 0)
            .OrderBy(x => Math.Abs((long)x.Rank - me.Rank)).ThenBy(x => x.Id).FirstOrDefault();
        return o ?? new Player { Name = me.Name, Rank = me.Rank, Wins = me.Wins, Losses = me.Losses };
    }

    // The web service's AI players (PlayerRecord.IsAI), read from its player table file (GAME_SERVER_DATA) as it is now.
    static List<Servers.PlayerRecord> AIPlayers()
    {
        return new Servers.PlayerTable(Servers.PlayerTable.SettingPath).Players.Where(p => p.IsAI).ToList();
    }

    void Challenge(Session s, ChallengeInfo info)
    {
        if (info == null) return;
        Session t = Online(info.playerId);
        ChallengeInfo about = new ChallengeInfo { playerId = info.playerId, playerName = NameOf(info.playerId) };
        if (t == null || t == s) Send(s, NetworkCommand.NotOnlineChallengePlayer, about);
        else if (t.State != State.Menu || ChallengePending(t) || sessions.Any(x => x.ChallengeTo == t && ChallengePending(x)))
            Send(s, NetworkCommand.UccupiedChallengePlayer, about);
        else
        {
            s.ChallengeTo = t; s.ChallengeAt = DateTime.UtcNow;
            Send(t, NetworkCommand.ChallengePlayer, new ChallengeInfo { playerId = s.Me.Id, playerName = info.playerName ?? s.Me.Name });
        }
    }

    bool ChallengePending(Session x)
    {
        return x.ChallengeTo != null && x.State == State.Menu && DateTime.UtcNow - x.ChallengeAt < ChallengeLife;
    }

    // EnableHeartbeatCheck, SetAvailableToChallenge and SetLookingForOpponent come from the menu: a duel is over.
    void BackInMenu(Session s)
    {
        if (s.State < State.Matched) return;
        LeaveDuel(s);
        s.State = State.Menu;
    }

    // A partner leaving a duel that has not ended: the survivor learns it now, or when its play scene is ready.
    void LeaveDuel(Session s)
    {
        Session p = s.Partner;
        s.Partner = null;
        if (p == null) return;
        p.Partner = null;
        if (!s.Ended && InDuel(p)) OpponentUnreachable(p, s.State == State.Playing);
    }

    // Without its GameRules yet, the survivor gets rules for a duel alone first, so that its level is set up.
    void OpponentUnreachable(Session s, bool rulesSent)
    {
        if (!rulesSent)
            Send(s, NetworkCommand.GameRules, new GameRules { myDrone = 0, isLeader = true,
                opponentActivatedPowerUps = new Dictionary<byte, byte>(), removedPowerUps = new byte[0] });
        s.Ended = true;
        Send(s, NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.OpponentUnreachable });
    }

    static bool InDuel(Session s) { return s != null && s.State == State.Playing && !s.Ended; }

    Session Online(uint id) { return sessions.LastOrDefault(x => x.Me != null && x.Me.Id == id); }

    string NameOf(uint id) { Player p; return known.TryGetValue(id, out p) ? p.Name : ""; }

    void Drop(Session s)
    {
        if (!sessions.Remove(s)) return;
        LeaveDuel(s);
        s.ChallengeTo = null;
        s.Tcp.Close();
        if (s.Me != null) Console.WriteLine("game server: " + s.Me.Name + " (" + s.Me.Id + ") left");
    }

    // With its check on, a client silent for 5 s is probed (it echoes ServerToClientIsAlive); silent for 20 s, dropped.
    void CheckHeartbeats()
    {
        while (!stopped)
        {
            Thread.Sleep(1000);
            lock (gate)
                foreach (Session s in sessions.Where(x => x.Me != null && x.Heartbeat).ToList())
                {
                    TimeSpan silent = DateTime.UtcNow - s.LastHeard;
                    if (silent > DropAfter) Drop(s);
                    else if (silent > ProbeAfter && DateTime.UtcNow - s.LastProbe > ProbeAfter)
                    {
                        s.LastProbe = DateTime.UtcNow;
                        Send(s, NetworkCommand.ServerToClientIsAlive, null);
                    }
                }
        }
    }

    // Built as the client builds its packets: RawNetworkData.SetCommand picks the dataInfo, 255 when there is no payload.
    void Send(Session s, NetworkCommand cmd, ISerializable data)
    {
        RawNetworkData raw = new RawNetworkData();
        raw.SetCommand(cmd);
        raw.data = data;
        if (data == null) raw.dataInfo = 255;
        SendRaw(s, raw.SerializeClass());
    }

    static void SendRaw(Session s, byte[] bytes)
    {
        try { s.Stream.Write(bytes, 0, bytes.Length); }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException) { s.Tcp.Close(); }
    }
}
