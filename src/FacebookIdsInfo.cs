/*
 * Sends two independent arrays, game ids and results, each as a count byte followed by that many
 * 4-byte ids or 1-byte flags; the two counts need not match.
 */
using System.IO;

public class FacebookIdsInfo : ISerializable
{
    public uint[] gameIds;
    public bool[] results;

    public FacebookIdsInfo()
    {

    }

    public void Deserialize(BinaryReader br)
    {
        byte countIds = br.ReadByte();
        // A zero count leaves the array null rather than empty, and Serialize writes null as a
        // zero count, so an empty array comes back as null after a round trip.
        if (countIds != 0)
        {
            gameIds = new uint[countIds];
            for (int i = 0; i < countIds; i++)
            {
                gameIds[i] = br.ReadUInt32();
            }
        }
        byte countResults = br.ReadByte();
        if (countResults != 0)
        {
            results = new bool[countResults];
            for (int i = 0; i < countResults; i++)
            {
                results[i] = br.ReadBoolean();
            }
        }
    }

    public void Serialize(BinaryWriter bw)
    {
        // Lengths are narrowed to a byte, so each array must hold at most 255 entries.
        byte countIds = gameIds != null ? (byte)gameIds.Length : (byte)0;
        bw.Write(countIds);
        for (int i = 0; i < countIds; i++)
        {
            bw.Write(gameIds[i]);
        }

        byte countResults = results != null ? (byte)results.Length : (byte)0;
        bw.Write(countResults);
        for (int i = 0; i < countResults; i++)
        {
            bw.Write(results[i]);
        }
    }
}
