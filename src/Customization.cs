/*
 * Abstract base for character customization that holds body-size variants, the hair and head
 * meshes found under the selected body, and fixed palettes of hair and skin colours. A subclass
 * must set selectedBodySize and meshPath before Init, because InitHair and InitHead look up
 * children under selectedBodySize. InitBody is not part of Init and needs the three body objects
 * assigned first. The resource loaders prefix paths with materialPath, and the shared index field
 * serves as a fill counter that is reset after each array. SetCharacter shows the chosen hair and
 * head and tints them with the chosen colours.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Customization : MonoBehaviour
{

    protected GameObject myCharacter;

    #region Body
    protected GameObject playerSlim;
    protected GameObject playerMedium;
    protected GameObject playerLarge;
    protected GameObject selectedBodySize;

    protected Dictionary<string, int> savedChar;

    protected string meshPath;

    protected string materialPath;

    protected int maxBody;
    protected Transform[] bodies;
    #endregion

    #region Hair
    protected int maxHair;
    protected Transform[] hairs;
    #endregion

    #region Head
    protected int maxHead;
    protected Transform[] heads;
    #endregion

    /// <summary>
    /// Fill position shared by InitHair and InitHead; each must start at 0, so each resets it when
    /// done.
    /// </summary>
    protected int index = 0;

    protected List<Color32> skinColors = new List<Color32>();
    protected List<Color32> hairColors = new List<Color32>();

    protected void Init()
    {
        InitColor();
        InitHair();
        InitHead();
    }

    /// <summary>
    /// Appends four hair and four skin colours, so calling it again adds duplicates.
    /// </summary>
    protected void InitColor()
    {
        // Define hair color
        hairColors.Add(new Color32(60,60,60,255));
        hairColors.Add(new Color32(255,0,0,255));
        hairColors.Add(new Color32(61,108,246,255));
        hairColors.Add(new Color32(255,236,79,255));

        // Define skin color
        skinColors.Add(new Color32(237,184,122,255));
        skinColors.Add(new Color32(232, 172, 119, 255));
        skinColors.Add(new Color32(200,149,115,255));
        skinColors.Add(new Color32(183,131,108,255));
    }

    protected void InitBody()
    {
        maxBody = 3;
        bodies = new Transform[maxBody];

        bodies[0] = playerSlim.transform;
        bodies[1] = playerMedium.transform;
        bodies[2] = playerLarge.transform;
    }

    /// <summary>
    /// Collects every child of hair_G in hierarchy order. If the path is not found, FindAllChild
    /// returns null and the childCount access throws.
    /// </summary>
    protected void InitHair()
    {
        maxHair = FindAllChild("hair_G").childCount;
        hairs = new Transform[maxHair];
        foreach (Transform child in FindAllChild("hair_G"))
        {
            hairs[index] = child;
            index += 1;
        }
        ResetIndex();
    }

    protected void InitHead()
    {
        maxHead = FindAllChild("head_G").childCount;
        heads = new Transform[maxHead];
        foreach (Transform child in FindAllChild("head_G"))
        {
            heads[index] = child;
            index += 1;
        }
        ResetIndex();
    }

    protected GameObject FindGameObject(string _path)
    {
        return GameObject.Find(_path);
    }

    protected Transform FindAllChild(string _path)
    {
        return selectedBodySize.transform.FindChild(meshPath + _path);
    }

    protected Texture[] FindAllTexture(string _path)
    {
        return Resources.LoadAll<Texture>(materialPath + _path);
    }

    protected Material[] FindAllMaterial(string _path)
    {
        return Resources.LoadAll<Material>(materialPath + _path);
    }

    /// <summary>
    /// Loads flag sprites from a fixed folder rather than from materialPath.
    /// </summary>
    protected Sprite[] FindAllSprite(string _path)
    {
        return Resources.LoadAll<Sprite>("Textures/Flags/Large/" + _path);
    }

    protected void ResetIndex()
    {
        index = 0;
    }

    /// <summary>
    /// Shows only the chosen hair and head of the selected body, the hair in the chosen hair colour
    /// and the head in the chosen skin colour.
    /// </summary>
    protected void SetCharacter(int _hair, int _hairColor, int _head, int _skinColor)
    {
        for (int i = 0; i < maxHair; i++)
        {
            hairs[i].gameObject.SetActive(i == _hair);
            hairs[i].renderer.material.color = hairColors[_hairColor];
        }
        for (int i = 0; i < maxHead; i++)
        {
            heads[i].gameObject.SetActive(i == _head);
            heads[i].renderer.material.color = skinColors[_skinColor];
        }
    }
}
