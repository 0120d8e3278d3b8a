/// <summary>
/// Ways a rally ends: OUT, NET or MISS, with NONE at zero.
/// </summary>
public enum OutMode
{
    NONE,
    OUT,
    NET,
    MISS
};
