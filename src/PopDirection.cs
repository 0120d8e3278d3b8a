/// <summary>
/// Pop directions: horizontal, vertical, center or reverse; NONE is zero.
/// </summary>
public enum PopDirection 
{
    NONE,
    HORIZONTAL,
    VERTICAL,
    CENTER,
    REVERSE
}
