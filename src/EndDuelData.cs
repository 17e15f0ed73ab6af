/*
 * Reports how a duel ended: an EndDuelType code stored as one byte, then both sides' health and
 * delivered-crate counts, 5 bytes in a fixed order.
 */
using System.IO;
using UnityEngine;

public class EndDuelData : ISerializable
{
    public EndDuelType type;
    public byte myHealth;
    public byte opponentHealth;
    public byte myDeliveredCrates;
    public byte opponentDeliveredCrates;

    public EndDuelData()
    {

    }

    //unmarshal from Raw Data
    public void Deserialize(BinaryReader br)
    {
        // The byte is cast straight to the enum, so a value with no named member is kept as a bare
        // number.
        type = (EndDuelType)br.ReadByte();
        myHealth = br.ReadByte();
        opponentHealth = br.ReadByte();
        myDeliveredCrates = br.ReadByte();
        opponentDeliveredCrates = br.ReadByte();
    }

    //marshal to Raw Data
    public void Serialize(BinaryWriter bw)
    {
        bw.Write((byte)type);
        bw.Write(myHealth);
        bw.Write(opponentHealth);
        bw.Write(myDeliveredCrates);
        bw.Write(opponentDeliveredCrates);
    }
}
