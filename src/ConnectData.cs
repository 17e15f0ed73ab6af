/*
 * Holds a player's name, record, chosen map, connection flag, three index bytes (drone, body,
 * base) and a version number, packed as one length-prefixed string followed by 27 fixed bytes.
 */
using System.IO;

public class ConnectData : ISerializable
{
    public string name;
    public uint rank;
    public uint wins;
    public uint losses;
    public uint scores;
    public uint id;
    public byte mapId;
    public bool isConnected;

    public byte droneIndex;
    public byte bodyIndex;
    public byte baseIndex;

   

    public ushort version;
    public ConnectData()
    {

    }

    //unmarshal from Raw Data
    public void Deserialize(BinaryReader br)
    {
        // Wire order differs from declaration order (id, then scores, then rank); Serialize must
        // match this sequence field for field, or every later value shifts.
        name = br.ReadString();
        id = br.ReadUInt32();
        scores = br.ReadUInt32();
        rank = br.ReadUInt32();
        wins = br.ReadUInt32();
        losses = br.ReadUInt32();
        mapId = br.ReadByte();
        isConnected = br.ReadBoolean();
        droneIndex=br.ReadByte();
        bodyIndex=br.ReadByte();
        baseIndex=br.ReadByte();
        version = br.ReadUInt16();
    }

    //marshal to Raw Data
    public void Serialize(BinaryWriter bw)
    {
        bw.Write(name);
        bw.Write(id);
        bw.Write(scores);
        bw.Write(rank);
        bw.Write(wins);
        bw.Write(losses);
        bw.Write(mapId);
        bw.Write(isConnected);
        bw.Write(droneIndex);
        bw.Write(bodyIndex);
        bw.Write(baseIndex);
        bw.Write(version);
    }
}
