// Photon Server Define
// Lobby Type as per PUN documentation

public enum LobbyType : byte 
{ 
    /// <summary>
    /// Starting at 1 leaves a zero byte matching neither lobby type.
    /// </summary>
    Default = 1, SqlLobby = 2
};
