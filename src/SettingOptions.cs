/// <summary>
/// Option enums for each game setting: SETTING_TYPE names the setting and the others hold its
/// values. SETTING_TOGGLE maps Off to 0 and On to 1, and SETTING_VOLUME runs from Off at 0 to
/// Highest at 5.
/// </summary>
public enum SETTING_CAMERA
{
	High,
    Low
}

public enum SETTING_LANGUAGE
{
	English,
    Chinese
}

public enum SETTING_QUALITY
{
	Low,
    Standard,
	High
}

public enum SETTING_SPEED
{
    Normal,
    Professional,
    Expert
}

public enum SETTING_TOGGLE 
{ 
    Off, 
    On 
}

public enum SETTING_TYPE 
{ 
    LANGUAGE,
    CAMERA, 
    QUALITY, 
    BALL_SPEED, 
    ASSIST, 
	TAPCONTROL,
    VOL_SFX,  
    VOL_BGM,
    VOL_AUD,
    VOL_COMM
}

public enum SETTING_VOLUME 
{
	Off,
    Lowest,
    Low,
    Medium,
    High,
    Highest
}
