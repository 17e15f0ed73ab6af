/*
 * Sends a player's name and id: the length-prefixed name string goes first, then the 4-byte id, in
 * both directions.
 */
using System.IO;
using UnityEngine;

public class ChallengeInfo : ISerializable
{
    public uint playerId;
    public string playerName;

    public ChallengeInfo()
    {

    }

    public void Deserialize(BinaryReader br)
    {
        playerName = br.ReadString();
        playerId = br.ReadUInt32();
    }

    public void Serialize(BinaryWriter bw)
    {
        bw.Write(playerName);
        bw.Write(playerId);
    }
}
