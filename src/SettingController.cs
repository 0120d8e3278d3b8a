/*
 * Maps a setting's ID (SettingData.GetID) back to its type.
 */
public static class SettingController
{
    public static SETTING_TYPE GetSettingTypeByID(int _id)
    {
        return (SETTING_TYPE)_id;
    }
}
