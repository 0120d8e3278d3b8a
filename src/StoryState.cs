/// <summary>
/// Story moments before a match or after winning or losing, DEFAULT last.
/// </summary>
public enum StoryState 
{ 
    PREMATCH,
    WIN,
    LOSE,
    DEFAULT
}
