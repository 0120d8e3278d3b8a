/// <summary>
/// Singles, doubles or tutorial; SINGLE is the zero default.
/// </summary>
public enum GameType
{
    SINGLE,
    DOUBLE,
    TUTORIAL
}
