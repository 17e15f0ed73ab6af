/// <summary>
/// How a duel ended, sent as a byte in EndDuelData.
/// </summary>
public enum EndDuelType : byte
{
    OpponentUnreachable = 0,
    ServerLost,
    SuddenDeathWin,
    SuddenDeathLoose
}
