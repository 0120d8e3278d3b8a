/// <summary>
/// Exit slide directions, same order and values as SlideInDirection.
/// </summary>
public enum SlideOutDirection 
{
    NONE,
    LEFT,
    RIGHT,
    TOP,
    BOTTOM
}
