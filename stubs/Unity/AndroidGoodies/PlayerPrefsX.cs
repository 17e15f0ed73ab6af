// Stand-in for Android Goodies' DeadMosquito.AndroidGoodies.PlayerPrefsX (extra PlayerPrefs types). The game only
// names it in a using alias (MenuSceneScript.WeeklyPrizesAndDroneShop.cs) and calls none of its members, so the
// class has none.
namespace DeadMosquito.AndroidGoodies
{
    public static class PlayerPrefsX { }
}
