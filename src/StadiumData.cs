using UnityEngine;

public class StadiumData : ScriptableObject {

    //FileName containing the data
    public string StadiumFileName = string.Empty;

    //StadiumID
    public int StadiumID;

    //Name of the stadium
    public string StadiumName = string.Empty;

    //Country of the stadium
    public Country StadiumCountry;

    //lightmap for stadium prefab
    public string LightmapName = string.Empty;

    //Stadium's picture
    public Sprite StadiumPicture;

    //Availability
    public bool IsAvailable;

    //Unlocked
    public bool IsUnlocked = false;

    //LightProbe
    public string LightProbeName = string.Empty;
}
