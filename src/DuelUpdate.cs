/*
 * Encodes one in-duel event as a tagged message: a leading context byte selects which few of the
 * many fields follow, and everything else in the object stays off the wire. Deserialize and
 * Serialize share the same switch, case for case and field for field, so any change to one case
 * must be mirrored in the other. Two cases branch again on the power-up type byte, and the
 * crate-movement case carries a counted list of MovingCrateInfo records, each encoded by that
 * helper class.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Position and rotation of one moving crate: a 1-byte id plus three 4-byte floats, 13 bytes per
/// record. It has the same Serialize/Deserialize pair as the message types and is written inside a
/// DuelUpdate crate-movement list.
/// </summary>
public class MovingCrateInfo
{
    public byte crateId;
    public float coordinateX;
    public float coordinateY;
    public float rotation;

    public MovingCrateInfo()
    {

    }
    public void Serialize(BinaryWriter bw)
    {
        bw.Write(crateId);
        bw.Write(coordinateX);
        bw.Write(coordinateY);
        bw.Write(rotation);
    }

    public void Deserialize(BinaryReader br)
    {
        crateId = br.ReadByte();
        coordinateX = br.ReadSingle();
        coordinateY = br.ReadSingle();
        rotation = br.ReadSingle();
    }
}

public class DuelUpdate : ISerializable
{
    /// <summary>
    /// Selects the payload; only the fields named in that context's case travel, and on the
    /// receiving instance every other field keeps whatever it already held, defaults for a fresh
    /// one.
    /// </summary>
    public DuelUpdateContext context;
    public byte remainingTime;
    public byte healthMe;
    public float damageCoordinate_x;
    public float damageCoordinate_y;
    public byte healthOpponent;
    public byte crateId;
    public byte crateZoneId;
    public byte deliveredCrates;
    public byte opponentDeliveredCrates;
    public float crateCoordinates_x;
    public float crateCoordinates_y;
    public float crateRotation;
    public byte crateRespawnTime;
    public byte goodId;
    public byte sessionPoints;
    public byte opponentSessionPoints;

    public byte powerUpType;
    public byte powerUpLevel;
    public byte powerUpId;
    public byte powerUpRespawnTime;
    public float powerUpCoordinate_x;
    public float powerUpCoordinate_y;
    public float portalDestinationX;
    public float portalDestinationY;
    /// <summary>
    /// rocketId and checkFlag travel only with a StopPowerUp whose type is BOMB_ROCKET.
    /// </summary>
    public ushort rocketId;
    public bool checkFlag;

    public float rotatingPlatformRotation;

    /// <summary>
    /// Initialized to an empty list so a MoveCrate update built without adding crates writes a
    /// count of zero; Deserialize replaces the list on each crate-movement read.
    /// </summary>
    public List<MovingCrateInfo> movingCrates=new List<MovingCrateInfo>();

    public DuelUpdate()
    {

    }

    public void Deserialize(BinaryReader br)
    {
        // The context is cast from whatever byte arrives; a value with no matching case leaves the
        // switch through default, so only this byte is consumed.
        context = (DuelUpdateContext)br.ReadByte();

        switch (context)
        {
            case DuelUpdateContext.RemainingTime:
                {
                    remainingTime = br.ReadByte();
                    break;
                }
            // Hit carries only the opponent's health with the damage point (9 bytes), while
            // HitEachOther below adds this side's health first (10 bytes).
            case DuelUpdateContext.Hit:
                {
                    healthOpponent = br.ReadByte();
                    damageCoordinate_x = br.ReadSingle();
                    damageCoordinate_y = br.ReadSingle();
                    break;
                }
            case DuelUpdateContext.HitEachOther:
                {
                    healthMe = br.ReadByte();
                    healthOpponent = br.ReadByte();
                    damageCoordinate_x = br.ReadSingle();
                    damageCoordinate_y = br.ReadSingle();
                    break;
                }
            case DuelUpdateContext.CrateAttached:
                {
                    crateId = br.ReadByte();
                    crateRespawnTime = br.ReadByte();
                    break;
                }
            // Six bytes: crate id, zone id, then this side's delivered count and points, then the
            // opponent's delivered count and points.
            case DuelUpdateContext.CrateDelivered:
                {
                    crateId = br.ReadByte();
                    crateZoneId = br.ReadByte();
                    deliveredCrates = br.ReadByte();
                    sessionPoints = br.ReadByte();
                    opponentDeliveredCrates = br.ReadByte();
                    opponentSessionPoints = br.ReadByte();
                    break;
                }
            case DuelUpdateContext.SpawnCrate:
                {
                    crateId = br.ReadByte();
                    crateCoordinates_x = br.ReadSingle();
                    crateCoordinates_y = br.ReadSingle();
                    break;
                }
            // GoodCollected sends the good id and the updated session points; ReserveGood further
            // down sends the id alone.
            case DuelUpdateContext.GoodCollected:
                {
                    goodId = br.ReadByte();
                    sessionPoints = br.ReadByte();
                    break;
                }
            case DuelUpdateContext.ActivatePowerUp:
                {
                    powerUpType = br.ReadByte();
                    powerUpLevel = br.ReadByte();
                    break;
                }
            case DuelUpdateContext.DeactivatePowerUp:
                {
                    powerUpType = br.ReadByte();
                    break;
                }
            // What follows the type byte depends on the type: two floats (8 bytes) for PORTAL or
            // TELEPORTATION, two health bytes for SHIELD or REPLENISH_SHIELD, nothing for any
            // other type. For example a SHIELD use is 4 bytes in all: context, type, health,
            // health.
            case DuelUpdateContext.UsePowerUp:
                {
                    powerUpType = br.ReadByte();
                    if (powerUpType == (byte)Enums.PowerUps.PORTAL|| powerUpType == (byte)Enums.PowerUps.TELEPORTATION)
                    {
                        portalDestinationX = br.ReadSingle();
                        portalDestinationY = br.ReadSingle();
                    }
                    else if(powerUpType == (byte)Enums.PowerUps.SHIELD || powerUpType == (byte)Enums.PowerUps.REPLENISH_SHIELD)
                    {
                        healthMe = br.ReadByte();
                        healthOpponent = br.ReadByte();
                    }
                    break;
                }
            // Only BOMB_ROCKET adds data: two health bytes, a 2-byte rocket id and a 1-byte flag,
            // 6 bytes after the context byte counting the type. Any other type sends the type byte
            // alone.
            case DuelUpdateContext.StopPowerUp:
                {
                    powerUpType = br.ReadByte();
                    if (powerUpType == (byte)Enums.PowerUps.BOMB_ROCKET)
                    {
                        healthMe = br.ReadByte();
                        healthOpponent = br.ReadByte();
                        rocketId = br.ReadUInt16();
                        checkFlag = br.ReadBoolean();
                    }
                    break;
                }
            case DuelUpdateContext.ReserveGood:
                {
                    goodId = br.ReadByte();
                    break;
                }
            case DuelUpdateContext.ReservePowerUp:
                {
                    powerUpId = br.ReadByte();
                    break;
                }
            // A count byte precedes the records and each record is read by MovingCrateInfo, so
            // three crates take 1 + 3 × 13 = 40 bytes. A fresh list replaces the earlier one, so
            // crates from a previous update do not carry over.
            case DuelUpdateContext.MoveCrate:
                {
                    byte movingBoxesCount = br.ReadByte();
                    movingCrates = new List<MovingCrateInfo>();
                    for (int iBox=0;iBox< movingBoxesCount; iBox++)
                    {
                        MovingCrateInfo crateInfo = new MovingCrateInfo();
                        crateInfo.Deserialize(br);
                        movingCrates.Add(crateInfo);
                    }
                    break;
                }
            // SpawnPowerUP and PowerUpCollected key on powerUpId, whereas the Activate,
            // Deactivate, Use and Stop cases send powerUpType.
            case DuelUpdateContext.SpawnPowerUP:
                {
                    powerUpId = br.ReadByte();
                    powerUpCoordinate_x = br.ReadSingle();
                    powerUpCoordinate_y = br.ReadSingle();
                    break;
                }
            case DuelUpdateContext.PowerUpCollected:
                {
                    powerUpId = br.ReadByte();
                    powerUpRespawnTime = br.ReadByte();
                    break;
                }
            case DuelUpdateContext.RotatingPlatformUpdate:
                {
                    rotatingPlatformRotation = br.ReadSingle();
                    break;
                }
             // An unrecognized context consumes no further bytes, leaving any following bytes in
             // the reader untouched.
             default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Writes the context byte and then exactly the fields its case names, in the order Deserialize
    /// reads them.
    /// </summary>
    public void Serialize(BinaryWriter bw)
    {
        bw.Write((byte)context);

        switch (context)
        {
            case DuelUpdateContext.RemainingTime:
                {
                    bw.Write(remainingTime);
                    break;
                }
            case DuelUpdateContext.Hit:
                {
                    bw.Write(healthOpponent);
                    bw.Write(damageCoordinate_x);
                    bw.Write(damageCoordinate_y);
                    break;
                }
            case DuelUpdateContext.HitEachOther:
                {
                    bw.Write(healthMe);
                    bw.Write(healthOpponent);
                    bw.Write(damageCoordinate_x);
                    bw.Write(damageCoordinate_y);
                    break;
                }
            case DuelUpdateContext.CrateAttached:
                {
                    bw.Write(crateId);
                    bw.Write(crateRespawnTime);
                    break;
                }
            case DuelUpdateContext.CrateDelivered:
                {
                    bw.Write(crateId);
                    bw.Write(crateZoneId);
                    bw.Write(deliveredCrates);
                    bw.Write(sessionPoints);
                    bw.Write(opponentDeliveredCrates);
                    bw.Write(opponentSessionPoints);
                    break;
                }
            case DuelUpdateContext.SpawnCrate:
                {
                    bw.Write(crateId);
                    bw.Write(crateCoordinates_x);
                    bw.Write(crateCoordinates_y);
                    break;
                }
            case DuelUpdateContext.GoodCollected:
                {
                    bw.Write(goodId);
                    bw.Write(sessionPoints);
                    break;
                }
            case DuelUpdateContext.ActivatePowerUp:
                {
                    bw.Write(powerUpType);
                    bw.Write(powerUpLevel);
                    break;
                }
            case DuelUpdateContext.DeactivatePowerUp:
                {
                    bw.Write(powerUpType);
                    break;
                }
            case DuelUpdateContext.UsePowerUp:
                {
                    bw.Write(powerUpType);
                    // This type test must stay identical to the one in Deserialize, since the
                    // reader uses powerUpType alone to decide how many bytes follow.
                    if (powerUpType == (byte)Enums.PowerUps.PORTAL || powerUpType == (byte)Enums.PowerUps.TELEPORTATION)
                    {
                        bw.Write(portalDestinationX);
                        bw.Write(portalDestinationY);
                    }
                    else if (powerUpType == (byte)Enums.PowerUps.SHIELD || powerUpType == (byte)Enums.PowerUps.REPLENISH_SHIELD)
                    {
                        bw.Write(healthMe);
                        bw.Write(healthOpponent);
                    }
                    break;
                }
            case DuelUpdateContext.StopPowerUp:
                {
                    bw.Write(powerUpType);
                    if (powerUpType == (byte)Enums.PowerUps.BOMB_ROCKET)
                    {
                        bw.Write(healthMe);
                        bw.Write(healthOpponent);
                        bw.Write(rocketId);
                        bw.Write(checkFlag);
                    }
                    break;
                }
            case DuelUpdateContext.ReserveGood:
                {
                    bw.Write(goodId);
                    break;
                }
            case DuelUpdateContext.ReservePowerUp:
                {
                    bw.Write(powerUpId);
                    break;
                }
            case DuelUpdateContext.MoveCrate:
                {
                    // The list count is narrowed to a byte and the loop runs to that narrowed
                    // count, so the list must hold at most 255 crates for the reader to receive
                    // them all.
                    byte movingBoxesCount = (byte)movingCrates.Count;
                    bw.Write(movingBoxesCount);
                    for (int iBox = 0; iBox < movingBoxesCount; iBox++)
                    {
                        movingCrates[iBox].Serialize(bw);
                    }
                    break;
                }
            case DuelUpdateContext.SpawnPowerUP:
                {
                    bw.Write(powerUpId);
                    bw.Write(powerUpCoordinate_x);
                    bw.Write(powerUpCoordinate_y);
                    break;
                }
            case DuelUpdateContext.PowerUpCollected:
                {
                    bw.Write(powerUpId);
                    bw.Write(powerUpRespawnTime);
                    break;
                }
            case DuelUpdateContext.RotatingPlatformUpdate:
                {
                    bw.Write(rotatingPlatformRotation);
                    break;
                }
            // A context with no case is sent as the single context byte.
            default:
                {
                    break;
                }
        }
    }
}
