using System.IO;

/// <summary>
/// Chat text payload, dataInfo 3. The string is written with its own length prefix.
/// </summary>
public class MessageData : ISerializable
{
    public string message;

    public MessageData()
    {

    }

    //unmarshal from Raw Data
    public void Deserialize(BinaryReader br)
    {
        message = br.ReadString();
    }

    //marshal to Raw Data
    public void Serialize(BinaryWriter bw)
    {
        bw.Write(message);
    }
}
