/*
 * Dresses an avatar model as a saved character. The model is one body, with its hair and head
 * variants under "hair_G" and "head_G"; LoadCharacter shows the character's hair and head in its
 * hair and skin colours.
 */
using UnityEngine;

public class CustomizationLoad : Customization
{
    public void LoadCharacter(CharacterData _data)
    {
        if (hairs == null)
        {
            selectedBodySize = gameObject;
            meshPath = string.Empty;
            Init();
        }
        SetCharacter(_data.Hair, _data.HairColor, _data.Head, _data.BodyColor);
    }
}
