/// <summary>
/// Sixteen nationalities numbered from one after NONE, which is zero.
/// </summary>
public enum Country
{
    NONE,
    CHINA,
    DENMARK,
    ENGLAND,
    FRANCE,
    GERMANY,
    INDIA,
    INDONESIA,
    JAPAN,
    MALAYSIA,
    RUSSIA,
    SOUTHKOREA,
    SINGAPORE,
    SPAIN,
    THAILAND,
    USA,
    VIETNAM
}
