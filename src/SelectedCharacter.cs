/// <summary>
/// Serializable pair of a player role and a chosen character id.
/// </summary>
[System.Serializable]
public struct SelectedCharacter
{
    public PlayerType playerType;
    public int id;
}
