/// <summary>
/// Two hit stances, ATTACK at zero and DEFEND at one.
/// </summary>
public enum HitMode
{
	ATTACK,
	DEFEND
}
