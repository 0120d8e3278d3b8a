/// <summary>
/// Photon region choices; NONE is zero, then US, EU, ASIA, JAPAN.
/// </summary>
public enum PhotonServer { NONE,US, EU, ASIA, JAPAN};
