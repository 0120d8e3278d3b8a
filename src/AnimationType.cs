/// <summary>
/// Character animation states: idle, serve variants, and win or lose.
/// </summary>
public enum AnimationType
{
    IDLE,
    SERVEPLAY,
    SERVESTANDBY,
    SERVELOW,
    SERVEHIGH,
    WIN,
    LOSE
}
