/// <summary>
/// Three ad network choices; the first member is the zero default.
/// </summary>
public enum AdsType
{
	CHARTBOOST,
	SMAATO,
	ADMOB,
}
