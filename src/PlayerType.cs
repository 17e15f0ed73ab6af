/// <summary>
/// Who drives a drone. Opponent (0) is the drone moved by the network partner.
/// </summary>
public enum PlayerType
{
    Opponent = 0,
    Multiplayer,
    SinglePlayer,
    AI
}
