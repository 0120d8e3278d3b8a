/// <summary>
/// Values double from None at 1 to Top_32 at 32.
/// </summary>
public enum TournamentPlaces
{
    None = 1,
    Final = 2,
    Semi_Final = 4,
    Top_8 = 8,
    Top_16 = 16,
    Top_32 = 32,
}
