/*
 * Sends one position sample: rotation and x/y as floats, then a crate id byte and that crate's
 * rotation and x/y, 25 bytes every time.
 */
using System.IO;
using UnityEngine;

public class PositionData : ISerializable
{
    public float rotation;

    public float position_x;

    public float position_y;

    /// <summary>
    /// Starts at 255 until set; the crate id and all three crate floats are written on every
    /// update, whatever this value holds.
    /// </summary>
    public byte crateId = 255;

    public float crateRotation;

    public float cratePosition_x;

    public float cratePosition_y;

    public PositionData()
    {

    }

    //unmarshal from Raw Data
    public void Deserialize(BinaryReader br)
    {
        rotation = br.ReadSingle();
        position_x = br.ReadSingle();
        position_y = br.ReadSingle();
        crateId = br.ReadByte();
        crateRotation = br.ReadSingle();
        cratePosition_x = br.ReadSingle();
        cratePosition_y = br.ReadSingle();
    }

    //marshal to Raw Data
    public void Serialize(BinaryWriter bw)
    {
        bw.Write(rotation);
        bw.Write(position_x);
        bw.Write(position_y);
        bw.Write(crateId);
        bw.Write(crateRotation);
        bw.Write(cratePosition_x);
        bw.Write(cratePosition_y);
    }
}
