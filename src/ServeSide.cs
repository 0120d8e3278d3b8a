/// <summary>
/// Two serve sides, LEFT at zero and RIGHT at one.
/// </summary>
public enum ServeSide
{
    LEFT,
    RIGHT
}
