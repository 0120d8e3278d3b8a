/// <summary>
/// Starts at one, so EN is 1, CN is 2, zero unnamed.
/// </summary>
public enum LanguageType
{
	EN = 1,
	CN
}
