/// <summary>
/// Event kinds from Purchase to GiftMe, numbered from zero in order.
/// </summary>
public enum FlurryEventType 
{
	Purchase,
	InAppPurchase,
	GameSession,
	Training,
	GiftMe,
}
