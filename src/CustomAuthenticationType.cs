// Custom Auth Values (Values for authentication service)

public enum CustomAuthenticationType : byte
{
    Custom = 0,
    Steam = 1,
    Facebook = 2,
    /// <summary>
    /// 255 is the byte maximum, set apart from service codes 0–2.
    /// </summary>
    None = 255
};
