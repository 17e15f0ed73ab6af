/// <summary>
/// Who drives a drone. Opponent (0) is the drone moved by the network partner; HookScript tests
/// the value 0 directly.
/// </summary>
public enum PlayerType
{
    Opponent = 0,
    Multiplayer,
    SinglePlayer,
    AI
}
