/*
 * Round-trips every payload type through RawNetworkData over a real loopback TCP connection and
 * compares the result field by field. Packets supplies one command and one filled payload per
 * case. Packet serializes it as the game sends it, and the bytes go in at one socket end and are
 * read back with DeserializeClass at the other. AssertFieldsEqual walks the public fields by
 * reflection, so any field that is dropped or changed on the way shows up as a mismatch. A second
 * test sends a truncated packet and then closes one end, to check that the reader ends with an
 * exception rather than blocking.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// The game's own packet framing (RawNetworkData + SerializationUtillity + payload classes) over a loopback socket.
public class ProtocolTests
{
    public static IEnumerable<object[]> Packets()
    {
        // Holds both a byte array and a byte dictionary, so collection fields are carried in both
        // forms.
        var gameRules = new GameRules { myDrone = 3, isLeader = true, removedPowerUps = new byte[] { 2, 7 },
            opponentActivatedPowerUps = new Dictionary<byte, byte> { { 2, 1 }, { 9, 5 } } };
        yield return new object[] { NetworkCommand.Connect, new ConnectData { name = "Ann", id = 7, scores = 120, rank = 950, wins = 4, losses = 2, mapId = 1, isConnected = true, droneIndex = 2, bodyIndex = 3, baseIndex = 4, version = 1 } };
        yield return new object[] { NetworkCommand.StartDuel, new DuelData { opponentId = 9, opponentName = "Bob", opponentRank = 300, opponentWins = 1, opponentLosses = 5, isAI = true, opponentDroneIndex = 1, opponentBodyIndex = 2, opponentBaseIndex = 3, mapID = 2, isChallenge = true } };
        // Negative and fractional floats check that sign and fraction both come through.
        yield return new object[] { NetworkCommand.UpdatePosition, new PositionData { rotation = 12.5f, position_x = -3.25f, position_y = 4f, crateId = 1, crateRotation = 90f, cratePosition_x = 1.5f, cratePosition_y = -2f } };
        yield return new object[] { NetworkCommand.Message, new MessageData { message = "hello" } };
        yield return new object[] { NetworkCommand.EndDuel, new EndDuelData { type = EndDuelType.SuddenDeathWin, myHealth = 3, opponentHealth = 0, myDeliveredCrates = 5, opponentDeliveredCrates = 2 } };
        yield return new object[] { NetworkCommand.ReadyToPlay, new ReadyToPlayData { myActivatedPowerUps = new Dictionary<byte, byte> { { 0, 2 }, { 15, 5 } } } };
        yield return new object[] { NetworkCommand.GameRules, gameRules };
        // Three DuelUpdate cases follow, each with a different context and a different set of
        // fields filled.
        yield return new object[] { NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.UsePowerUp, powerUpType = (byte)PowerUpType.PortalJump, portalDestinationX = 2.5f, portalDestinationY = -1f } };
        // 513 does not fit in one byte, so a round trip that kept only one byte of rocketId would
        // fail.
        yield return new object[] { NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.StopPowerUp, powerUpType = (byte)PowerUpType.Rocket, healthMe = 2, healthOpponent = 1, rocketId = 513, checkFlag = true } };
        // A list of class items, which AssertFieldsEqual compares member by member through its
        // recursion.
        yield return new object[] { NetworkCommand.DuelUpdate, new DuelUpdate { context = DuelUpdateContext.MoveCrate, movingCrates = new List<MovingCrateInfo> { new MovingCrateInfo { crateId = 4, coordinateX = 1f, coordinateY = 2f, rotation = 45f } } } };
        yield return new object[] { NetworkCommand.PlayerDataUpdate, new PlayerDataUpdate { rank = 1200, points = 5000, wins = 10, losses = 3, mapId = 2, droneIndex = 5, bodyIndex = 6, baseIndex = 7 } };
        yield return new object[] { NetworkCommand.AI_PlayerDataUpdate, new AI_PlayerDataUpdate { id = 44, rank = 800, points = 20, wins = 6, losses = 9 } };
        yield return new object[] { NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo { gameIds = new uint[] { 3, 8, 21 }, results = new[] { true, false, true } } };
        yield return new object[] { NetworkCommand.ChallengePlayer, new ChallengeInfo { playerId = 12, playerName = "Cid" } };
    }

    [Theory]
    [MemberData(nameof(Packets))]
    public void EachPayloadCrossesASocketUnchanged(NetworkCommand command, ISerializable payload)
    {
        var (client, server) = ConnectedPair();
        // The using blocks dispose both ends even when an assertion fails.
        using (client)
        using (server)
        {
            byte[] bytes = Packet(command, payload);
            client.GetStream().Write(bytes, 0, bytes.Length);

            var received = new RawNetworkData();
            // Reads exactly one packet straight off the receiving stream.
            received.DeserializeClass(server.GetStream());

            Assert.Equal(command, received.networkCommand);
            // The length read back must equal the whole packet's byte count, so the length field
            // counts the full packet as sent.
            Assert.Equal(bytes.Length, received.length);
            // The rebuilt payload must be of the sent class before its fields are compared.
            Assert.IsType(payload.GetType(), received.data);
            AssertFieldsEqual(payload, received.data);
        }
    }

    // A packet cut short, because the peer closes or this side closes the stream as CloseConnection does, ends the
    // read with an exception (which RunListenerThread takes as the connection lost): no hang, no packet of zeros.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task APacketCutShortEndsInAnException(bool peerCloses)
    {
        var (client, server) = ConnectedPair();
        using (client)
        using (server)
        {
            byte[] bytes = Packet(NetworkCommand.UpdatePosition, new PositionData { position_x = 1f });
            // The last four bytes are held back, so the reader gets a partial packet and has to
            // wait for the rest.
            client.GetStream().Write(bytes, 0, bytes.Length - 4);

            NetworkStream stream = server.GetStream();
            // The read runs on its own task so that the test can close a socket while the read is
            // blocked.
            Task read = Task.Run(() => new RawNetworkData().DeserializeClass(stream));
            // Waits up to five seconds until the reader has taken every byte already sent, so the
            // close comes while it waits for the rest.
            SpinWait.SpinUntil(() => server.Available == 0, 5000); // the reader waits for the rest
            if (peerCloses) client.Close(); else stream.Close();

            // WhenAny returns whichever task finishes first. If that is the delay, the read was
            // still blocked after five seconds.
            Assert.True(read == await Task.WhenAny(read, Task.Delay(5000)), "the read still waits");
            // A faulted task means the read threw. A task that completed normally would mean the
            // missing bytes were treated as present.
            Assert.True(read.IsFaulted, "a cut packet was read as whole");
        }
    }

    /// <summary>Two ends of one loopback connection: the sender's and the receiver's.</summary>
    static (TcpClient client, TcpClient server) ConnectedPair()
    {
        // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var client = new TcpClient();
        client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
        // Stopping the listener after the accept only ends listening; the accepted connection
        // stays open, and only this one connection is needed.
        TcpClient server = listener.AcceptTcpClient();
        listener.Stop();
        return (client, server);
    }

    /// <summary>The bytes the game sends for the command and its payload.</summary>
    static byte[] Packet(NetworkCommand command, ISerializable payload)
    {
        var sent = new RawNetworkData { data = payload };
        sent.SetCommand(command);
        // These are the exact bytes the tests write, and their count is what received.length is
        // checked against.
        return sent.SerializeClass();
    }

    static void AssertFieldsEqual(object expected, object actual)
    {
        // Only public instance fields are compared; properties and non-public fields are not.
        foreach (FieldInfo field in expected.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object e = field.GetValue(expected), a = field.GetValue(actual);
            // Dictionaries match when their counts agree and each expected key maps to an equal
            // value, whatever the entry order.
            if (e is IDictionary ed)
            {
                var ad = (IDictionary)a;
                Assert.Equal(ed.Count, ad.Count);
                foreach (DictionaryEntry entry in ed) Assert.Equal(entry.Value, ad[entry.Key]);
            }
            else if (e is IList el && !(e is string))
            {
                // Arrays and lists are compared in order, element by element, after their counts.
                var al = (IList)a;
                Assert.Equal(el.Count, al.Count);
                for (int i = 0; i < el.Count; i++)
                {
                    // Elements of class type, such as MovingCrateInfo, are compared through their
                    // own fields rather than by reference. Boxed values such as bytes are compared
                    // directly.
                    if (el[i].GetType().IsClass) AssertFieldsEqual(el[i], al[i]);
                    else Assert.Equal(el[i], al[i]);
                }
            }
            else Assert.Equal(e, a);
        }
    }
}
