using UnityEngine;

public class CharacterData : ScriptableObject {

    //FileName containing the data
    public string FileName = "default";

    //Character ID
    public int ID;

    //Full Name of the character
    public string FullName = "default";

    //Short Name of the character
    public string ShortName = "default";

    //Country of the character
    public Country Country;

    //Level of the character
    public int Level;

    //Required level to obtain the character
    public int UnlockAt;

    //Initial stat of the character
    //Offense
    public int Offense;

    //Defense
    public int Defense;

    //Accuracy
    public int Accuracy;

    //Stat affected by the equipments
    //AffectedOffense
    public int AffectedOffense;

    //AffectedDefense
    public int AffectedDefense;

    //AffectedAccuracy
    public int AffectedAccuracy;

    //Character mesh custom value
    //BodySize
    public int BodySize;

    //Hair
    public int Hair;

    //HairColor
    public int HairColor;

    //Head
    public int Head;

    //BodyColor
    public int BodyColor;

    //Jersey
    public int Jersey;

    //Pant
    public int Pant;

    //Shoe
    public int Shoe;

    //Racquet
    public int Racquet;

    //Availability
    public bool IsAvailable;

    //Unlocked
    public bool IsUnlocked = false;

    //Character's avatar
    public Sprite avatar;
    public Sprite squareAvatar;
    public Sprite doubleAvatar;
    public Sprite doubleSquareAvatar;

    //Dialog image and text
    public Sprite dialogSprite;
    public string dialogPreMatch;
    public string dialogWin;
    public string dialogLose;

    //Reward
    public Sprite rewardSprite;
    public Sprite rewardDoubleSprite;

    //Multiplayer
    public int multiplayerWin;
    public int multiplayerLose;
}
