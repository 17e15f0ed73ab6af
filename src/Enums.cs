public static class Enums
{
    /// <summary>
    /// The power-ups whose DuelUpdate carries extra fields, under the values PowerUpType gives them.
    /// </summary>
    public enum PowerUps : byte
    {
        PORTAL = PowerUpType.PortalJump,
        TELEPORTATION = PowerUpType.EnemyTeleport,
        BOMB_ROCKET = PowerUpType.Rocket,
        SHIELD = PowerUpType.RepairDrones,
        REPLENISH_SHIELD = PowerUpType.DamageDrones
    }
}
