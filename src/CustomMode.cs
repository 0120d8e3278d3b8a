/// <summary>
/// Customization categories from nationality to shoes, with DEFAULT at zero.
/// </summary>
public enum CustomMode
{
    DEFAULT,
    NATIONALITY,
    HAIR,
    HEAD,
    BODY,
    SHIRTS,
    PANTS,
    SHOES
}
