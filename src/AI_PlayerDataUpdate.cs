/*
 * Carries one player's id, rank, points, wins and losses as five little-endian 32-bit values, 20
 * bytes in all, read back in the same order they are written.
 */
using System.IO;

public class AI_PlayerDataUpdate : ISerializable
{
    public uint id;

    public uint rank;

    public uint points;

    public uint wins;

    public uint losses;

    public AI_PlayerDataUpdate()
    {

    }

    public void Deserialize(BinaryReader br)
    {
        id = br.ReadUInt32();
        rank = br.ReadUInt32();
        points = br.ReadUInt32();
        wins = br.ReadUInt32();
        losses = br.ReadUInt32();
    }

    public void Serialize(BinaryWriter bw)
    {
        bw.Write(id);
        bw.Write(rank);
        bw.Write(points);
        bw.Write(wins);
        bw.Write(losses);
    }
}
