/// <summary>
/// Match modes: exhibition, tournament, LAN and online, NONE being zero.
/// </summary>
public enum GameMode
{
    NONE,
    EXHIBITION,
    TOURNAMENT,
    LAN,
    ONLINE,
}
