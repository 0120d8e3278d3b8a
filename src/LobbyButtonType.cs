/// <summary>
/// Navigation buttons 0–3, room actions from 101, Refresh at 999.
/// </summary>
public enum LobbyButtonType { BackToMenu,
    ToCreateState,
    ToFindingState,
	ServerDropDown,
	CreateGame = 101,
    JoinGame,
    RandomJoin,
	Refresh = 999
}
