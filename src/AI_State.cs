/// <summary>
/// What the AI drone is doing: waiting for a route (Idle), holding its place (Hover) or flying a
/// path from PolyNav2D (FollowPath).
/// </summary>
public enum AI_State
{
    Idle,
    Hover,
    FollowPath
}
