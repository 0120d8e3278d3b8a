/*
 * Holds the player's own character: loaded from the default profile asset on the first run, and
 * otherwise rebuilt from its saved text. GetAllData writes the held character as '|'-separated
 * fields (the save format and what a multiplayer peer receives); SetAllData reads them back into
 * the given character, which becomes the held one.
 */
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// A plain class, not a component: its owner creates it and decides when to load or restore the
/// character.
/// </summary>
public class PlayerCharacterDataController
{
    /// <summary>
    /// Empty until SetPath runs, so SetPath has to come before LoadPlayerCharacterData.
    /// </summary>
    string fileResourcePath = string.Empty;

    /// <summary>
    /// Null until LoadPlayerCharacterData or SetAllData runs, and GetAllData needs it set.
    /// </summary>
    CharacterData characterData;

    /// <summary>
    /// Points the controller at the default player profile.
    /// </summary>
    public void SetPath()
    {
        fileResourcePath = "Data/Player/PlayerCharacterData";
    }

    public void LoadPlayerCharacterData()
    {
        // A copy, so that changes to the player's character never reach the shared asset.
        characterData = UnityEngine.Object.Instantiate(Resources.Load<CharacterData>(fileResourcePath));
    }

    /// <summary>
    /// Returns the held object itself, so changes made through it show up in the next GetAllData.
    /// </summary>
    public CharacterData GetCharacterData()
    {
        return characterData;
    }

    /// <summary>
    /// Writes 26 fields in a fixed order, and each position is the index SetAllData reads, so
    /// adding or moving a field needs the same change on both sides.
    /// </summary>
    public string GetAllData()
    {
        // The invariant culture writes numbers the same way whatever the device's locale. The
        // three names go in as they are, so a '|' inside one would add a field and shift every
        // later index.
        string[] fields = new string[]
        {
            characterData.ID.ToString(CultureInfo.InvariantCulture),
            characterData.FileName,
            characterData.FullName,
            characterData.ShortName,
            ((int)characterData.Country).ToString(CultureInfo.InvariantCulture),
            characterData.Level.ToString(CultureInfo.InvariantCulture),
            characterData.UnlockAt.ToString(CultureInfo.InvariantCulture),
            characterData.Offense.ToString(CultureInfo.InvariantCulture),
            characterData.Defense.ToString(CultureInfo.InvariantCulture),
            characterData.Accuracy.ToString(CultureInfo.InvariantCulture),
            characterData.AffectedOffense.ToString(CultureInfo.InvariantCulture),
            characterData.AffectedDefense.ToString(CultureInfo.InvariantCulture),
            characterData.AffectedAccuracy.ToString(CultureInfo.InvariantCulture),
            characterData.BodySize.ToString(CultureInfo.InvariantCulture),
            characterData.Hair.ToString(CultureInfo.InvariantCulture),
            characterData.HairColor.ToString(CultureInfo.InvariantCulture),
            characterData.Head.ToString(CultureInfo.InvariantCulture),
            characterData.BodyColor.ToString(CultureInfo.InvariantCulture),
            characterData.Jersey.ToString(CultureInfo.InvariantCulture),
            characterData.Pant.ToString(CultureInfo.InvariantCulture),
            characterData.Shoe.ToString(CultureInfo.InvariantCulture),
            characterData.Racquet.ToString(CultureInfo.InvariantCulture),
            characterData.IsAvailable.ToString(),
            characterData.IsUnlocked.ToString(),
            characterData.multiplayerWin.ToString(CultureInfo.InvariantCulture),
            characterData.multiplayerLose.ToString(CultureInfo.InvariantCulture)
        };

        // The bools come out as "True" or "False", which bool.Parse reads back.
        return string.Join("|", fields);
    }

    /// <summary>
    /// Fills _characterData in place, field by field. Fewer than 26 fields, or a value that will
    /// not parse, throws part-way: _characterData is left partly changed and the held character
    /// stays as it was. Fields past the 26th are ignored.
    /// </summary>
    public void SetAllData(string _allData, CharacterData _characterData)
    {
        string[] temp = _allData.Split('|');

        _characterData.ID = int.Parse(temp[0], CultureInfo.InvariantCulture);
        _characterData.FileName = temp[1];
        _characterData.FullName = temp[2];
        _characterData.ShortName = temp[3];
        // Country travels as its integer value and is cast back here.
        _characterData.Country = (Country)int.Parse(temp[4], CultureInfo.InvariantCulture);
        _characterData.Level = int.Parse(temp[5], CultureInfo.InvariantCulture);
        _characterData.UnlockAt = int.Parse(temp[6], CultureInfo.InvariantCulture);
        _characterData.Offense = int.Parse(temp[7], CultureInfo.InvariantCulture);
        _characterData.Defense = int.Parse(temp[8], CultureInfo.InvariantCulture);
        _characterData.Accuracy = int.Parse(temp[9], CultureInfo.InvariantCulture);
        _characterData.AffectedOffense = int.Parse(temp[10], CultureInfo.InvariantCulture);
        _characterData.AffectedDefense = int.Parse(temp[11], CultureInfo.InvariantCulture);
        _characterData.AffectedAccuracy = int.Parse(temp[12], CultureInfo.InvariantCulture);
        _characterData.BodySize = int.Parse(temp[13], CultureInfo.InvariantCulture);
        _characterData.Hair = int.Parse(temp[14], CultureInfo.InvariantCulture);
        _characterData.HairColor = int.Parse(temp[15], CultureInfo.InvariantCulture);
        _characterData.Head = int.Parse(temp[16], CultureInfo.InvariantCulture);
        _characterData.BodyColor = int.Parse(temp[17], CultureInfo.InvariantCulture);
        _characterData.Jersey = int.Parse(temp[18], CultureInfo.InvariantCulture);
        _characterData.Pant = int.Parse(temp[19], CultureInfo.InvariantCulture);
        _characterData.Shoe = int.Parse(temp[20], CultureInfo.InvariantCulture);
        _characterData.Racquet = int.Parse(temp[21], CultureInfo.InvariantCulture);
        _characterData.IsAvailable = bool.Parse(temp[22]);
        _characterData.IsUnlocked = bool.Parse(temp[23]);
        _characterData.multiplayerWin = int.Parse(temp[24], CultureInfo.InvariantCulture);
        _characterData.multiplayerLose = int.Parse(temp[25], CultureInfo.InvariantCulture);

        // Reached only after every field has parsed; the caller's object and the held one are now
        // the same instance.
        characterData = _characterData;
    }
}
