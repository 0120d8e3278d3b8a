/// <summary>
/// Scene IDs, as listed in the scene table (Data/Scene/SceneData), of the scenes loaded by name here.
/// </summary>
public enum Scene
{
    SELECTCHARACTER = 3,
    SINGLEPLAYER = 5,
    MULTIPLAYER = 7,
    TOURNAMENT = 9,
    LOCKERROOM = 10,
    STORY = 12
}
