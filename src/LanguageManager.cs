/*
 * Gives every label the game writes from the language file (XML/lang), in the language the
 * LANGUAGE setting holds. A key the file does not hold for that language comes back as it is:
 * settings and story pass their values as keys.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    private static LanguageManager instance;

    private LanguageContainer languageContainer;

    public static LanguageManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("~LanguageManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<LanguageManager>();
                instance.languageContainer = XMLController.LoadByResources<LanguageContainer>("XML/lang");
            }
            return instance;
        }
    }

    public string GetText(string _key)
    {
        LanguageType languageType = SettingManager.Instance.GetSettingValue(SETTING_TYPE.LANGUAGE) == (int)SETTING_LANGUAGE.Chinese ? LanguageType.CN : LanguageType.EN;

        foreach (Language language in languageContainer.languageList)
        {
            if (language.languageID == languageType.ToString())
            {
                foreach (LanguageData data in language.wordList)
                {
                    if (data.Key == _key)
                    {
                        return data.Value;
                    }
                }
            }
        }

        return _key;
    }
}
