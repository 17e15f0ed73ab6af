/*
 * Carries a player's updated rank, points, wins and losses as four 4-byte values, then the map and
 * three index bytes, 20 bytes read in the order written.
 */
using System.IO;

public class PlayerDataUpdate : ISerializable
{
    public uint rank;
    public uint points;
    public uint wins;
    public uint losses;
    public byte mapId;
    public byte droneIndex;
    public byte bodyIndex;
    public byte baseIndex;

    public PlayerDataUpdate()
    {

    }

    public void Deserialize(BinaryReader br)
    {
        rank = br.ReadUInt32();
        points = br.ReadUInt32();
        wins = br.ReadUInt32();
        losses = br.ReadUInt32();
        // Unlike AI_PlayerDataUpdate, no player id is sent; the record starts directly with rank.
        mapId = br.ReadByte();
        droneIndex = br.ReadByte();
        bodyIndex = br.ReadByte();
        baseIndex = br.ReadByte();
    }

    public void Serialize(BinaryWriter bw)
    {
        bw.Write(rank);
        bw.Write(points);
        bw.Write(wins);
        bw.Write(losses);
        bw.Write(mapId);
        bw.Write(droneIndex);
        bw.Write(bodyIndex);
        bw.Write(baseIndex);
    }
}
