/// <summary>
/// The 16 power-ups, 0..15: a byte on the network, an index into PlayerData.AllPowerUps and the
/// skill ids of Drone.supportedSkills (255 is an empty slot).
/// </summary>
public enum PowerUpType : byte
{
    Health = 0,
    Camouflage,
    Stun,
    Magnet,
    Radar,
    PortalJump,
    Overclock,
    Bomb,
    ForceField,
    Rocket,
    SlowDown,
    RepairDrones,
    EnemyTeleport,
    ReverseControl,
    DamageDrones,
    MachineGun
}
