/// <summary>
/// Steps of the menu tutorial, kept in PlayerData.MenuTutorialState; 4 (after the last step)
/// means the tutorial is finished.
/// </summary>
public enum MenuTutorialStateList
{
    Showing = 0,
    WonRegularBattle,
    OpenedFirstChest,
    UnlockedFirstMap = 3
}
