/// <summary>
/// Three difficulty levels, from EASY at zero up to HARD.
/// </summary>
public enum GameDifficulty
{
    EASY,
    NORMAL,
    HARD
}
