/// <summary>
/// Four court slots: two attack and two defense positions.
/// </summary>
public enum FormationPosition
{
    ATTACK_1,
    ATTACK_2,
    DEFENSE_1,
    DEFENSE_2
}
