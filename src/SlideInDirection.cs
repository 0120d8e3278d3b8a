/// <summary>
/// Entry slide directions: left, right, top or bottom, NONE at zero.
/// </summary>
public enum SlideInDirection
{
    NONE,
    LEFT,
    RIGHT,
    TOP,
    BOTTOM
}
