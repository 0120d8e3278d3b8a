/// <summary>
/// Offline, online or LAN play, with OFFLINE as the zero default.
/// </summary>
public enum MultiplayerMode
{
    OFFLINE,
    ONLINE,
    LAN
}
