/// <summary>
/// First byte of a DuelUpdate payload; both sides of a duel must use the same values.
/// </summary>
public enum DuelUpdateContext : byte
{
    RemainingTime = 0,
    Hit,
    HitEachOther,
    CrateAttached,
    CrateDelivered,
    SpawnCrate,
    GoodCollected,
    OpponentUnreachable,
    ActivatePowerUp,
    DeactivatePowerUp,
    UsePowerUp,
    StopPowerUp,
    ReserveGood,
    ReservePowerUp,
    ReSpawn,
    PlantTNT,
    ExplodeTNT,
    MoveCrate,
    SpawnPowerUP,
    PowerUpCollected,
    RotatingPlatformUpdate
}
