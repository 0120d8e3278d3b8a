/// <summary>
/// Button codes: 0–5 main options, 31–34 colors, 97–99 navigation.
/// </summary>
public enum CustomizationButton 
{ 
    RANDOMIZE = 0, 
    NATIONALITY = 1, 
    HAIR = 2, 
    HEAD = 3,
    BODY = 4,
    NAME = 5,
    COLOR1 = 31,
    COLOR2 = 32,
    COLOR3 = 33,
    COLOR4 = 34,
    LEFT = 97,
    RIGHT = 98,
    BACK = 99
}
