// Server Connect States

public enum ServerConnection 
{ 
    /// <summary>
    /// MasterServer is zero, GameServer one, NameServer two, by declaration order.
    /// </summary>
    MasterServer, GameServer, NameServer 
};
