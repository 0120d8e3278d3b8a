/*
 * The CustoMe panel. It works on the locker room's model "Character_Player", which holds the three
 * bodies "Player_Slim", "Player_Medium" and "Player_Large", each with its hair and head variants
 * under "hair_G" and "head_G". The panel's buttons (CustomizationButton codes) pick what to change
 * (nationality, hair, head, body), step it left or right, pick one of four colours (the hair colour
 * for hair, the skin colour for head and body) or randomise everything; the model shows each change
 * on a working copy (savedChar, keyed like the CharacterData fields, with the body as a
 * CurrentBodySize). DeactivateCustomization writes the copy and the typed name into the player's
 * character (BodySize 1 to 3) and saves it. The camera zooms in while the panel is active and out
 * on the locker room's zoom-out event (4).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The model and the panel only ever touch savedChar; PlayerDataManager.Instance.characterData
/// changes only in DeactivateCustomization. BodySize is kept 0-based in savedChar, so that it
/// indexes bodies directly, and 1-based in the saved data.
/// </summary>
public class CustomizationCharacter : Customization
{
    public InputField nameInput;
    public Text optionTxt;

    private CustomMode currentMode = CustomMode.DEFAULT;

    private GameObject cam;
    private float defaultFieldOfView;
    private readonly float zoomFieldOfView = 40f;
    private readonly int zoomOutEvent = 4;

    void Start()
    {
        myCharacter = FindGameObject("Character_Player");
        // Transform.FindChild returns null for a missing child, so a model without one of the
        // three bodies fails here on .gameObject.
        playerSlim = myCharacter.transform.FindChild("Player_Slim").gameObject;
        playerMedium = myCharacter.transform.FindChild("Player_Medium").gameObject;
        playerLarge = myCharacter.transform.FindChild("Player_Large").gameObject;
        meshPath = string.Empty;

        InitBody();
        InitColor();
        // LoadSavedCharacter runs last because it already draws the model through ShowCharacter.
        LoadSavedCharacter();
        // The listener is removed in OnDestroy, so the zoom-out event stops reaching this panel
        // once it is gone.
        LeanTween.addListener(zoomOutEvent, ZoomOut);
    }

    void OnDestroy()
    {
        LeanTween.removeListener(zoomOutEvent, ZoomOut);
    }

    public void ActivateCustomization(GameObject _cam)
    {
        cam = _cam;
        // Reloading drops any edits left over from an earlier session that was never saved.
        LoadSavedCharacter();
        currentMode = CustomMode.DEFAULT;
        ShowOption();

        // The field of view at opening is kept so that ZoomOut can return to it after the
        // one-second zoom to 40.
        defaultFieldOfView = cam.camera.fieldOfView;
        LeanTween.value(cam, SetFieldOfView, defaultFieldOfView, zoomFieldOfView, 1f);
    }

    public void DeactivateCustomization()
    {
        CharacterData data = PlayerDataManager.Instance.characterData;

        data.Country = (Country)savedChar["Country"];
        data.Hair = savedChar["Hair"];
        data.HairColor = savedChar["HairColor"];
        data.Head = savedChar["Head"];
        // The 0-based index becomes the 1-based BodySize again; for example, index 2 is saved as
        // 3.
        data.BodySize = savedChar["BodySize"] + 1;
        data.BodyColor = savedChar["BodyColor"];
        // The name is trimmed as in CheckNameIsEmpty, so a name of only spaces is saved empty.
        data.FullName = nameInput.text.Trim();
        data.ShortName = data.FullName;

        PlayerDataManager.Instance.SavePlayerData();
        // Reloading rebuilds savedChar and the model from what was just saved.
        LoadSavedCharacter();
    }

    public bool CheckNameIsEmpty()
    {
        return nameInput.text.Trim() == string.Empty;
    }

    public void OnButtonClick(int _button)
    {
        switch ((CustomizationButton)_button)
        {
            case CustomizationButton.RANDOMIZE:
                Randomize();
                break;
            case CustomizationButton.NATIONALITY:
            case CustomizationButton.HAIR:
            case CustomizationButton.HEAD:
            case CustomizationButton.BODY:
                // The button code is cast straight to CustomMode, so these four
                // CustomizationButton values must equal their CustomMode counterparts.
                currentMode = (CustomMode)_button;
                break;
            case CustomizationButton.COLOR1:
            case CustomizationButton.COLOR2:
            case CustomizationButton.COLOR3:
            case CustomizationButton.COLOR4:
                // The offset from COLOR1 gives 0 for COLOR1 and, with the four codes consecutive,
                // 0 to 3.
                SetColor(_button - (int)CustomizationButton.COLOR1);
                break;
            case CustomizationButton.LEFT:
                ChangeOption(-1);
                break;
            case CustomizationButton.RIGHT:
                ChangeOption(1);
                break;
            case CustomizationButton.BACK:
                currentMode = CustomMode.DEFAULT;
                break;
            default:
                break;
        }
        // Every click, even an unknown code, redraws the model and the option text.
        ShowCharacter();
        ShowOption();
    }

    void LoadSavedCharacter()
    {
        CharacterData data = PlayerDataManager.Instance.characterData;

        savedChar = new Dictionary<string, int>();
        savedChar["Country"] = (int)data.Country;
        savedChar["Hair"] = data.Hair;
        savedChar["HairColor"] = data.HairColor;
        savedChar["Head"] = data.Head;
        // Saved BodySize 1 becomes index 0, which picks bodies[0] and the first CurrentBodySize.
        savedChar["BodySize"] = data.BodySize - 1;
        savedChar["BodyColor"] = data.BodyColor;
        nameInput.text = data.FullName;

        ShowCharacter();
    }

    void ShowCharacter()
    {
        for (int i = 0; i < maxBody; i++)
        {
            bodies[i].gameObject.SetActive(i == savedChar["BodySize"]);
        }
        selectedBodySize = bodies[savedChar["BodySize"]].gameObject;
        InitHair();
        InitHead();
        SetCharacter(savedChar["Hair"], savedChar["HairColor"], savedChar["Head"], savedChar["BodyColor"]);
    }

    void ChangeOption(int _step)
    {
        // In DEFAULT mode, LEFT and RIGHT change nothing.
        switch (currentMode)
        {
            case CustomMode.NATIONALITY:
                // Countries cycle over the values 0 to VIETNAM, so stepping left from 0 lands on
                // VIETNAM.
                savedChar["Country"] = Cycle(savedChar["Country"], _step, (int)Country.VIETNAM + 1);
                break;
            case CustomMode.HAIR:
                savedChar["Hair"] = Cycle(savedChar["Hair"], _step, maxHair);
                break;
            case CustomMode.HEAD:
                savedChar["Head"] = Cycle(savedChar["Head"], _step, maxHead);
                break;
            case CustomMode.BODY:
                savedChar["BodySize"] = Cycle(savedChar["BodySize"], _step, maxBody);
                break;
            default:
                break;
        }
    }

    int Cycle(int _value, int _step, int _count)
    {
        // Adding _count keeps the sum non-negative for a step of -1. For example, value 0, step -1
        // and count 3 give (0 - 1 + 3) % 3 = 2, the last option, and value 2 with step 1 gives 0.
        return (_value + _step + _count) % _count;
    }

    void SetColor(int _color)
    {
        // Head and body both set the skin colour; in nationality or default mode the colour
        // buttons do nothing.
        switch (currentMode)
        {
            case CustomMode.HAIR:
                savedChar["HairColor"] = _color;
                break;
            case CustomMode.HEAD:
            case CustomMode.BODY:
                savedChar["BodyColor"] = _color;
                break;
            default:
                break;
        }
    }

    void Randomize()
    {
        // The integer Random.Range excludes its upper bound, so this picks 1 to VIETNAM and never
        // 0, which stepping can reach.
        savedChar["Country"] = Random.Range(1, (int)Country.VIETNAM + 1);
        savedChar["Hair"] = Random.Range(0, maxHair);
        // The colour draws use the lengths of the colour lists, not the four colour buttons.
        savedChar["HairColor"] = Random.Range(0, hairColors.Count);
        savedChar["Head"] = Random.Range(0, maxHead);
        savedChar["BodySize"] = Random.Range(0, maxBody);
        savedChar["BodyColor"] = Random.Range(0, skinColors.Count);
    }

    void ShowOption()
    {
        switch (currentMode)
        {
            case CustomMode.NATIONALITY:
                optionTxt.text = ((Country)savedChar["Country"]).ToString();
                break;
            case CustomMode.HAIR:
                // Indexes are shown 1-based, so hair 0 out of 5 reads "1/5".
                optionTxt.text = (savedChar["Hair"] + 1) + "/" + maxHair;
                break;
            case CustomMode.HEAD:
                optionTxt.text = (savedChar["Head"] + 1) + "/" + maxHead;
                break;
            case CustomMode.BODY:
                // The body shows the CurrentBodySize name of the 0-based index.
                optionTxt.text = ((CurrentBodySize)savedChar["BodySize"]).ToString();
                break;
            default:
                optionTxt.text = string.Empty;
                break;
        }
    }

    void ZoomOut(LTEvent _event)
    {
        // cam stays null until ActivateCustomization, so an event before it is ignored.
        if (cam != null)
        {
            // Tweening from the current value picks up a zoom-in that is still running.
            LeanTween.value(cam, SetFieldOfView, cam.camera.fieldOfView, defaultFieldOfView, 1f);
        }
    }

    void SetFieldOfView(float _value)
    {
        cam.camera.fieldOfView = _value;
    }
}
