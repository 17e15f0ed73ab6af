/// <summary>
/// The six power-up levels, 0..5: an index into PowerUp.values and PowerUp.prices, and the byte
/// kept in PowerUp.currentLevel.
/// </summary>
public enum PowerUpLevel
{
    LEVEL_ONE = 0,
    LEVEL_TWO,
    LEVEL_THREE,
    LEVEL_FOUR,
    LEVEL_FIVE,
    LEVEL_SIX
}
