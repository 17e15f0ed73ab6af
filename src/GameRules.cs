/*
 * Packs a drone byte, a leader flag, a dictionary of opponent power-ups as byte pairs and a list
 * of removed power-up bytes; each collection is a count byte followed by its items and is rebuilt
 * on every read.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

/**
 * Needs to be distributed:
 * - drone
 * - powerusp activated
 * - isleader
 */
public class GameRules : ISerializable
{
    public byte myDrone;

    public bool isLeader;

    public Dictionary<byte, byte> opponentActivatedPowerUps;

    public byte[] removedPowerUps;

    public GameRules()
    {

    }

    //unmarshal from Raw Data
    public void Deserialize(BinaryReader br)
    {
        myDrone = br.ReadByte();
        isLeader = br.ReadBoolean();
        opponentActivatedPowerUps = new Dictionary<byte, byte>();

        byte powerUpsCount = br.ReadByte();
        for (int i = 0; i < powerUpsCount; i++)
        {
            // Arguments are evaluated left to right, so the first byte of each pair is the key and
            // the second the value; a repeated key makes Dictionary.Add throw and aborts the read.
            opponentActivatedPowerUps.Add(br.ReadByte(), br.ReadByte());
        }

        byte removedPowerUpsLength = br.ReadByte();
        removedPowerUps = new byte[removedPowerUpsLength];
        for (int i = 0; i < removedPowerUpsLength; i++)
        {
            removedPowerUps[i] = br.ReadByte();
        }
    }

    //marshal to Raw Data
    public void Serialize(BinaryWriter bw)
    {
        bw.Write(myDrone);
        bw.Write(isLeader);
        // Both collections must be set, with at most 255 items each, before Serialize, because
        // counts are narrowed to a byte.
        byte powerUpsCount = (byte)opponentActivatedPowerUps.Count;
        bw.Write(powerUpsCount);
        foreach (KeyValuePair<byte, byte> kvp in opponentActivatedPowerUps)
        {
            bw.Write(kvp.Key);
            bw.Write(kvp.Value);
        }
        byte removedPowerUpsLength = (byte)removedPowerUps.Length;
        bw.Write(removedPowerUpsLength);
        for (int i = 0; i < removedPowerUpsLength; i++)
        {
            bw.Write(removedPowerUps[i]);
        }
    }
}
