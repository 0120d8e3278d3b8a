/// <summary>
/// RPC receiver groups: server, others or all, with buffered variants.
/// </summary>
public enum MultiplayerRPC 
{
	Server,
	Others,
	OthersBuffered,
	All,
	AllBuffered
}
