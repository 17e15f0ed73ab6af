/// <summary>
/// Which side of the AI drone a ColliderNotifier sensor guards. Set in the inspector, so the order
/// of the values is kept.
/// </summary>
public enum BorderCollision
{
    Top,
    Bottom,
    Left,
    Right
}
