/// <summary>
/// Kind of a drone part; None is the "no part" guard of DroneData.AssignPartToDrone.
/// </summary>
public enum DronePartType
{
    None,
    Core,
    Body,
    Base
}
