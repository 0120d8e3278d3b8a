/// <summary>
/// Three body size options, from SLIM at zero to LARGE.
/// </summary>
public enum CurrentBodySize
{
    SLIM,
    MEDIUM,
    LARGE
}
