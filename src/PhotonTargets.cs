// Photon RPC Targets

public enum PhotonTargets 
{ 
    /// <summary>
    /// Values follow declaration order; inserting a member renumbers later ones.
    /// </summary>
    All, 
    Others, 
    MasterClient, 
    AllBuffered, 
    OthersBuffered, 
    AllViaServer,
    AllBufferedViaServer 
};
