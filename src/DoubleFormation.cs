/// <summary>
/// Two formation modes for doubles play: attack or defense.
/// </summary>
public enum DoubleFormation
{
    ATTACK,
    DEFENSE
}
