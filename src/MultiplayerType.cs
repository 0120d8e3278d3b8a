/// <summary>
/// Only LAN at zero and ONLINE at one; no offline member.
/// </summary>
public enum MultiplayerType { LAN, ONLINE }
