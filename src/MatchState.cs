/// <summary>
/// Match result, with None at zero before any win or loss.
/// </summary>
public enum MatchState
{
	None,
	Win,
	Lose
}
