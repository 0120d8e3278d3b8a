/// <summary>
/// Two serve positions, LEFT at zero and RIGHT at one.
/// </summary>
public enum ServePosition
{
    LEFT,
    RIGHT
}
