/*
 * Sends this side's activated power-ups as a count byte followed by type and level byte pairs;
 * Deserialize builds a new dictionary on each call.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class ReadyToPlayData : ISerializable
{
    public Dictionary<byte,byte> myActivatedPowerUps;

    public ReadyToPlayData()
    {

    }

    //unmarshal from Raw Data
    public void Deserialize(BinaryReader br)
    {
        myActivatedPowerUps = new Dictionary<byte, byte>();

        byte powerUpsCount = br.ReadByte();
        for (int i=0;i< powerUpsCount; i++)
        {
            byte powerUpType = br.ReadByte();
            byte powerUpLevel = br.ReadByte();

            // A type repeated within one message makes Dictionary.Add throw, so senders must keep
            // types unique, and at most 255 pairs fit the count byte.
            myActivatedPowerUps.Add(powerUpType, powerUpLevel);
        }

    }

    //marshal to Raw Data
    public void Serialize(BinaryWriter bw)
    {
        byte powerUpsCount = (byte)myActivatedPowerUps.Count;
        bw.Write(powerUpsCount);
        foreach (KeyValuePair<byte,byte> kvp in myActivatedPowerUps)
        {
            bw.Write(kvp.Key);
            bw.Write(kvp.Value);
        }
    }
}
