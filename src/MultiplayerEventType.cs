/// <summary>
/// Bit flags for multiplayer events, one bit each from 1 to 32768. SUPERSHOT = 65536 − 8 = 65528,
/// setting bits 3–15, GAMEDATA through SWIPE; PRESET = 2 + 64 + 128, meaning LOADGAME, PLAYERTYPE
/// and STARTER.
/// </summary>
[System.Flags]
public enum MultiplayerEventType
{
    PLAYERID = 1 << 0, 
    LOADGAME = 1 << 1,
    TAPSTART = 1 << 2,
    GAMEDATA = 1 << 3,
    STADIUM = 1 << 4,
    PLAYERMODEL = 1 << 5,
    PLAYERTYPE = 1 << 6,
    STARTER = 1 << 7,
    TOUCHGROUND = 1 << 8,
    PLAYERSTATE = 1 << 9,
    ROUNDOVER = 1 << 10,
    HITBALL = 1 << 11,
    AREACHECKER = 1 << 12,
    HITNET = 1 << 13,
    CROSSUNDERNET = 1 << 14,
    SWIPE = 1 << 15,

    SUPERSHOT = (1 << 16) - (1 << 3),
    PRESET = (1 << 1) + (1 << 6) + (1 << 7),
}
