/// <summary>
/// Which side serves: the player at zero or the opponent.
/// </summary>
public enum ServiceSide 
{ 
    PLAYER,
    OPPONENT
}
