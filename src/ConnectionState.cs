// Photon Server Connection States

public enum ConnectionState
{
    /// <summary>
    /// Disconnected is the zero value, so new fields start disconnected.
    /// </summary>
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication,
}
