// Matchmaking mode determines how rooms are found (fill a room or sort players evenly)

public enum MatchmakingMode : byte
{
    /// <summary>
    /// FillRoom is zero, so it is this byte enum's default.
    /// </summary>
    FillRoom,
    SerialMatching,
    RandomMatching
};
