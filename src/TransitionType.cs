/// <summary>
/// Screen switch animation styles; NONE is 0, so an unset field defaults to no animation.
/// </summary>
public enum TransitionType
{
	NONE,
	SLIDE,
	FADE,
	POP,
	FLIP
}
