/// <summary>
/// Human, second, co-player and AI roles, NONE being the zero default.
/// </summary>
public enum PlayerType 
{
    NONE,
    PLAYER,
    PLAYER2,
    COPLAYER,
    AI,
    COAI
};
