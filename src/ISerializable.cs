using System.IO;

/// <summary>
/// A network payload: written after the command and dataInfo bytes of a packet (RawNetworkData).
/// </summary>
public interface ISerializable
{
    void Serialize(BinaryWriter bw);
    void Deserialize(BinaryReader br);
}
