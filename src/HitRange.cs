/// <summary>
/// Court depth bands for hitting, plus a separate SUPERSHOT range.
/// </summary>
public enum HitRange
{
	FRONT,
    FRONT_BACK,
	CENTER,
    CENTER_FRONT,
    CENTER_BACK,
    BACK,
    SUPERSHOT
}
