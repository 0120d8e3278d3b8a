/// <summary>
/// Tournament screen states, from SELECT at zero to RANKING at four.
/// </summary>
public enum TournamentState
{
    SELECT,
    START,
    COMPETITOR,
	JSSHOP,
    RANKING,
}
