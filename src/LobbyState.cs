/// <summary>
/// Two lobby states: FINDING at zero and CREATING at one.
/// </summary>
public enum LobbyState
{
	FINDING,
	CREATING
}
