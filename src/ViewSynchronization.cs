/// <summary>
/// Modes for sharing an object's state online; Off is 0, so an unset field defaults to no syncing.
/// </summary>
public enum ViewSynchronization
{
	Off,
	ReliableDeltaCompressed,
	Unreliable,
	UnreliableOnChange
}
