/*
 * Names under which PlayerDataManager keeps each part of the player's save data in SaveManager.
 */
public static class DataKey
{
    /// <summary>
    /// Each value spells out its constant's own name, so all eighteen keys are distinct. Changing a
    /// value files that part of the save under a new key, apart from anything kept under the old
    /// one.
    /// </summary>
    public const string KEY_PLAYER_DATA = "KEY_PLAYER_DATA";
    public const string KEY_PLAYER_GAME_DATA = "KEY_PLAYER_GAME_DATA";
    public const string KEY_ACCOUNT_DATA = "KEY_ACCOUNT_DATA";
    public const string KEY_PURCHASED_ITEM_LIST = "KEY_PURCHASED_ITEM_LIST";
    public const string KEY_UNLOCKED_CHARACTER_DATA = "KEY_UNLOCKED_CHARACTER_DATA";
    public const string KEY_USED_PROMOCODES_LIST = "KEY_USED_PROMOCODES_LIST";
    public const string KEY_SCENE_COUNT_DATA = "KEY_SCENE_COUNT_DATA";
    public const string KEY_TIPS_DATA = "KEY_TIPS_DATA";
    /// <summary>
    /// The daily achievements use two keys, one for the list and one for its detail, each stored as
    /// its own entry.
    /// </summary>
    public const string KEY_DAILY_ACHIEVEMENT = "KEY_DAILY_ACHIEVEMENT";
    public const string KEY_DAILY_ACHIEVEMENT_DETAIL = "KEY_DAILY_ACHIEVEMENT_DETAIL";
    public const string KEY_IAP_DATA = "KEY_IAP_DATA";
    public const string KEY_SETTING_DATA = "KEY_SETTING_DATA";
    /// <summary>
    /// The six keys from here on all concern tournaments or the world cup, each kept under its own
    /// entry.
    /// </summary>
    public const string KEY_TOURNAMENT_DATA = "KEY_TOURNAMENT_DATA";
    public const string KEY_TOURNAMENT_COUNT = "KEY_TOURNAMENT_COUNT";
    public const string KEY_WORLD_CUP_FINISHED = "KEY_WORLD_CUP_FINISHED";
    public const string KEY_TOURNAMENT_EVENT = "KEY_TOURNAMENT_EVENT";
    public const string KEY_TOURNAMENT_FULL_LIST = "KEY_TOURNAMENT_FULL_LIST";
    public const string KEY_TOURNAMENT_CURRENT_LIST = "KEY_TOURNAMENT_CURRENT_LIST";
}
