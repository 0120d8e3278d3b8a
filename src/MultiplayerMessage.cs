/// <summary>
/// Connection, room and three leveled timeout notifications, numbered from zero in declaration
/// order.
/// </summary>
public enum MultiplayerMessage 
{
	OnMultiplayerServerConnected,
	OnMultiplayerServerDisconnected,
	OnMultiplayerFailedConnect,
	OnMultiplayerPlayerDisconnected,
	OnMultiplayerCreateRoom,
	OnMultiplayerCloseRoom,
	OnMultiplayerJoinRoom,
	OnMultiplayerLeftRoom,
	OnMultiplayerTimeOutLevel1,
	OnMultiplayerTimeOutLevel2,
	OnMultiplayerTimeOutLevel3,

}
