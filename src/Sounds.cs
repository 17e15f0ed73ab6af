/// <summary>
/// The game's sounds: AudioManager plays the clip at this value's index of its clips array, so the
/// array follows this order.
/// </summary>
public enum Sounds
{
    MenuTheme,
    Button,
    Slide,
    Reward,
    OpenToolbox,
    DroneUpgrade,
    PowerUpUpgrade,
    OpponentFound,
    Win,
    Lose,
    AttachCrate,
    DetachCrate,
    MachineGun,
    TeleportPowerUp
}
