using System.IO;
using System;
using System.Net.Sockets;

/**
 * Command & Serialized Data
 */
public class RawNetworkData
{
    //we can have a lot of updates so byte length is not enough
    public ushort length;
    public NetworkCommand networkCommand;
    public byte dataInfo;

    //link to actual data
    public ISerializable data;

    public RawNetworkData()
    {

    }
    
    /**
     * Command & dataInfo & Data
     * 
     * Always add at the end !!!
     * 
     * [NetworkCommand (1 Byte), DataInfo (1 Byte) , Data(n)]
     */
    public byte[] SerializeClass()
    {
        // Fixed 512-byte buffer. A packet of more than 510 bytes after the prefix makes the
        // MemoryStream throw, because it cannot grow.
        byte[] buffer = new byte[512];

        //Leave 2 bytes for the length
        MemoryStream memoryStream = new MemoryStream(buffer, 2, buffer.Length - 2);
        BinaryWriter binaryWriter = new BinaryWriter(memoryStream);

        binaryWriter.Write((byte)networkCommand);
        binaryWriter.Write(dataInfo);

        if (SerializationUtillity.HasData(dataInfo))
        {
            SerializationUtillity.SerializeClass(binaryWriter, data);
        }

        // The length counts the 2-byte prefix too. For example, command + dataInfo + a 4-byte uint
        // gives 2 + 6 = 8.
        length = (ushort)(2 + memoryStream.Position);

        // BitConverter uses machine byte order. On the usual little-endian platforms the low byte
        // goes first.
        byte[] buff = BitConverter.GetBytes(length);

        //fill length - 2 bytes
        buffer[0] = buff[0];
        buffer[1] = buff[1];

        //resize the buffer
        Array.Resize(ref buffer, length);

        return buffer;
    }

    /// <summary>
    /// Reads the length, then command, dataInfo and data from the stream.
    /// </summary>
    /// <param name="ns"></param>
    public void DeserializeClass(NetworkStream ns)
    {
        // The packet is read in two steps: the 2-byte length first, then the remaining length - 2
        // bytes.
        byte[] buffer = ReadFromStream(ns, 2);

        length = BitConverter.ToUInt16(buffer, 0);

        //length prefix (2 bytes) + NetworkCommand (1 Byte) + DataInfo (1 Byte)
        if (length < 4)
        {
            throw new InvalidDataException("Invalid packet length : " + length);
        }

        // Reads the body, which is the length minus the prefix that was already consumed.
        buffer = ReadFromStream(ns, length - 2);

        MemoryStream memoryStream = new MemoryStream(buffer, 0, length - 2);
        BinaryReader binaryReader = new BinaryReader(memoryStream);

        networkCommand = (NetworkCommand)binaryReader.ReadByte();
        dataInfo = binaryReader.ReadByte();
        if (SerializationUtillity.HasData(dataInfo))
        {
            SerializationUtillity.DeserializeClass(binaryReader, ref data, dataInfo);
        }
    }

    /// <summary>
    /// Blocks by polling every 4 ms until len bytes have arrived. When the peer closes the
    /// connection first, or on any other exception, it logs and throws, so that a partly filled
    /// buffer is never read as a packet.
    /// </summary>
    private byte[] ReadFromStream(NetworkStream ns,int len)
    {
        byte[] buffer = new byte[len];
        try
        {
            int offset = 0;

            while (offset < len)
            {
                if (!ns.DataAvailable)
                {
                    // A socket that polls readable with nothing to read has been closed by the peer.
                    if (ns.Socket.Poll(0, SelectMode.SelectRead) && ns.Socket.Available == 0)
                        throw new EndOfStreamException("Connection closed after " + offset + " of " + len + " bytes");

                    //wait for more data
                    System.Threading.Thread.Sleep(4);
                    continue;
                }

                // Read may return fewer bytes than asked, so the offset moves forward until the
                // whole len is filled.
                offset += ns.Read(buffer, offset, len - offset);
            }
            return buffer;
        }
        catch (Exception e)
        {
            Console.WriteLine("Error read from stream : " + e.ToString());
            throw;
        }
    }

    /**
     * automatically sets datainfo
     */
    public void SetCommand(NetworkCommand cmd)
    {
        // Always call this rather than setting networkCommand alone, so that dataInfo stays in
        // step with the payload type.
        networkCommand = cmd;
        dataInfo = SerializationUtillity.CommandToDataInfo(cmd);
    }
}
