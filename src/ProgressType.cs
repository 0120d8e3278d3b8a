// Type of games in Tournament bracket Search

public enum ProgressType 
{
    /// <summary>
    /// SINGLE is zero and MULTIPLE one; order fixes stored values.
    /// </summary>
    SINGLE,
    MULTIPLE
}
