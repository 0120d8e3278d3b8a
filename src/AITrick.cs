/// <summary>
/// Selects none or one of four combo patterns; NONE is zero.
/// </summary>
public enum AITrick
{
	NONE,
	ComboA,
	ComboB,
	ComboC,
	ComboD
}
