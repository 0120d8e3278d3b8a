/// <summary>
/// Purchase categories; All is zero, then Gold, FullGame and Character.
/// </summary>
public enum IAPType 
{
	All,
	Gold,
	FullGame,
	Character
}
