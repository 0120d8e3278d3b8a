/*
 * Loads the preset characters (the CharacterData assets under Data/Character). Resources hands
 * every loader the same objects, so a change made through one controller, such as unlocking a
 * character, shows in every list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterDataController
{
    string fileResourcePath = "Data/Character";

    List<CharacterData> characterDataList = new List<CharacterData>();
    CharacterData characterData;

    public void LoadAllCharacterData()
    {
        characterDataList = new List<CharacterData>(Resources.LoadAll<CharacterData>(fileResourcePath));
    }

    public void LoadCharacterByID(int _id)
    {
        characterData = null;

        foreach (CharacterData cd in characterDataList)
        {
            if (cd.ID == _id)
            {
                characterData = cd;
            }
        }
    }

    public List<CharacterData> GetCharacterDataList()
    {
        return characterDataList;
    }

    public CharacterData GetCharacterData()
    {
        return characterData;
    }

    /// <summary>
    /// Drops this controller's references; the shared character objects stay in use elsewhere.
    /// </summary>
    public void ClearLoadedData()
    {
        characterDataList = new List<CharacterData>();
        characterData = null;
    }
}
