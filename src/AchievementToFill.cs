/// <summary>
/// Ids of the achievements in PlayerData.allAchievements, passed to PlayerData.IncrementAchievement.
/// Progress is kept in PlayerPrefs under "Achievement_" plus the id (Achievement.Progress).
/// </summary>
public static class AchievementToFill
{
    /// <summary>A drone was bought (DroneData.BuyDrone).</summary>
    public const int Drones = 0;
    /// <summary>A power-up reached LEVEL_SIX (PowerUp.UpgradePowerUp).</summary>
    public const int PowerUpMaster = 1;
    /// <summary>The opponent fired a rocket at the player (PlayerData.IncrementFiredOpponentRockets).</summary>
    public const int OpponentRockets = 2;
    /// <summary>A daily leaderboard prize was won (MenuSceneScript.ShowDailyReward).</summary>
    public const int DailyReward = 3;
}
