/// <summary>
/// First byte of every packet. The game server uses the same values, so add new commands at the end.
/// </summary>
public enum NetworkCommand : byte
{
    Connect = 0,
    StartDuel,
    FindMatch,
    UpdatePosition,
    Message,
    EndDuel,
    ReadyToPlay,
    GameRules,
    DuelUpdate,
    PlayerDataUpdate,
    AI_PlayerDataUpdate,
    FacebookOnlineCheck,
    ChallengePlayer,
    NotOnlineChallengePlayer,
    UccupiedChallengePlayer,
    ConfirmChallengePlayer,
    DeclineChallengePlayer,
    ServerToClientIsAlive,
    ClientToServerIsAlive,
    EnableHeartbeatCheck,
    DisableHearbeatCheck,
    SetAvailableToChallenge,
    SetLookingForOpponent
}
