/// <summary>
/// Five activation states; NONE, the zero value, is the default.
/// </summary>
public enum ActivationType
{
    NONE, 
    STAY,
    HIDE,
    ACTIVE,
    DEACTIVE
}
