/*
 * Describes the opponent for a duel: identity, record, three index bytes, the map and two flags,
 * written and read in one fixed order.
 */
using System.IO;

public class DuelData : ISerializable
{
    public uint opponentId;
    public string opponentName;
    public uint opponentRank;
    public uint opponentWins;
    public uint opponentLosses;
    /// <summary>
    /// The false initializers on isAI and isChallenge only matter for an instance serialized
    /// without setting them; Deserialize overwrites both.
    /// </summary>
    public bool isAI=false;
    public byte opponentDroneIndex;
    public byte opponentBodyIndex;
    public byte opponentBaseIndex;
    public byte mapID;
    public bool isChallenge = false;

    public DuelData()
    {

    }

    //unmarshal from Raw Data
    public void Deserialize(BinaryReader br)
    {
        // Layout: 4-byte id, length-prefixed name, three 4-byte counters, then six single bytes
        // (each bool takes one), so the part after the name is 18 bytes.
        opponentId = br.ReadUInt32();
        opponentName = br.ReadString();
        opponentRank = br.ReadUInt32();
        opponentWins = br.ReadUInt32();
        opponentLosses = br.ReadUInt32();
        isAI = br.ReadBoolean();
        opponentDroneIndex = br.ReadByte();
        opponentBodyIndex = br.ReadByte();
        opponentBaseIndex = br.ReadByte();
        mapID = br.ReadByte();
        isChallenge = br.ReadBoolean();
    }

    //marshal to Raw Data
    public void Serialize(BinaryWriter bw)
    {
        bw.Write(opponentId);
        bw.Write(opponentName);
        bw.Write(opponentRank);
        bw.Write(opponentWins);
        bw.Write(opponentLosses);
        bw.Write(isAI);
        bw.Write(opponentDroneIndex);
        bw.Write(opponentBodyIndex);
        bw.Write(opponentBaseIndex);
        bw.Write(mapID);
        bw.Write(isChallenge);
    }
}
