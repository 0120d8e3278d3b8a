// Photon Server Define
// Lobby Type as per PUN documentation

public enum LobbyType : byte 
{ 
    Default = 0, SqlLobby = 2
};
