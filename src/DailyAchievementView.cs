/*
 * Finds the daily achievement popup's objects in the scene by name when Awake runs and hands each
 * one out through a read-only property. They form a header, a button, the UI controller and audio
 * objects, and three identical slots of ten parts for the three daily picks. Nothing here changes
 * the objects; other code reads the properties and drives them. Every lookup depends on an exact
 * scene name, so renaming an object in the scene leaves its field and property null.
 */
using UnityEngine;

/// <summary>
/// GameObject.Find returns only active objects, so the popup objects must be active when Awake
/// runs.
/// </summary>
public class DailyAchievementView : MonoBehaviour
{
    //UI component
    private GameObject dailyAchievementMain;

    //UI Background-----------------------------
    private GameObject dailyAchievement;
    /// <summary>
    /// Private fields without SerializeField are not stored by Unity, so Awake is the only place
    /// these get set.
    /// </summary>
    private GameObject dailyAchievementBackground;
    private GameObject dailyAchievementTitle;
    private GameObject dailyAchievementDescriptionText;
    private GameObject dailyAchievementCoin;

    //UI Button---------------------------------
    private GameObject dailyAchievementButton;
    /// <summary>
    /// The label is looked up by its own name, separately from the button.
    /// </summary>
    private GameObject dailyAchievementButtonText;
    private GameObject uiController;
    private GameObject uiAudio;

    //Daily Array---------------------------------

    //Daily 1
    private GameObject dailyOne;
    /// <summary>
    /// First slot's parts: background, coin image and amount, completed mark, three icons, name and
    /// description. The other two slots repeat this set.
    /// </summary>
    private GameObject dailyOneBackground;
    private GameObject dailyOneCoin;
    private GameObject dailyOneCoinAmount;
    private GameObject dailyOneCompleted;
    private GameObject dailyOneIcon1;
    private GameObject dailyOneIcon2;
    private GameObject dailyOneIcon3;
    private GameObject dailyOneName;
    private GameObject dailyOneDescription;

    //Daily 2
    private GameObject dailyTwo;
    /// <summary>
    /// Second slot, the same ten parts under the Daily2 prefix.
    /// </summary>
    private GameObject dailyTwoBackground;
    private GameObject dailyTwoCoin;
    private GameObject dailyTwoCoinAmount;
    private GameObject dailyTwoCompleted;
    private GameObject dailyTwoIcon1;
    private GameObject dailyTwoIcon2;
    private GameObject dailyTwoIcon3;
    private GameObject dailyTwoName;
    private GameObject dailyTwoDescription;

    //Daily 3
    private GameObject dailyThree;
    /// <summary>
    /// Third slot, found under the Daily3 prefix.
    /// </summary>
    private GameObject dailyThreeBackground;
    private GameObject dailyThreeCoin;
    private GameObject dailyThreeCoinAmount;
    private GameObject dailyThreeCompleted;
    private GameObject dailyThreeIcon1;
    private GameObject dailyThreeIcon2;
    private GameObject dailyThreeIcon3;
    private GameObject dailyThreeName;
    private GameObject dailyThreeDescription;

    /// <summary>
    /// A lookup that finds no active object of that name leaves its field null, and the matching
    /// property then returns null rather than failing.
    /// </summary>
    private void Awake()
    {
        // Find UI Controller
        if (uiController == null)
            uiController = GameObject.Find("DailyAchievementUIController");

        // Find UI Audio Controller
        if (uiAudio == null)
            uiAudio = GameObject.Find("UIAudio");

        // Find UI component
        if (dailyAchievementMain == null)
            dailyAchievementMain = GameObject.Find("DailyAchievementMain");

        //UI Background
        if (dailyAchievement == null)
            dailyAchievement = GameObject.Find("DailyAchievement");
        // If two active objects share one of these names, GameObject.Find returns just one of
        // them, so the names must stay unique in the scene.
        if (dailyAchievementBackground == null)
            dailyAchievementBackground = GameObject.Find("DailyAchievementBackground");
        if (dailyAchievementTitle == null)
            dailyAchievementTitle = GameObject.Find("DailyAchievementTitle");
        if (dailyAchievementDescriptionText == null)
            dailyAchievementDescriptionText = GameObject.Find("DailyAchievementDescriptionText");
        if (dailyAchievementCoin == null)
            dailyAchievementCoin = GameObject.Find("DailyAchievementCoin");

        //UI Button
        if (dailyAchievementButton == null)
            dailyAchievementButton = GameObject.Find("DailyAchievementButton");
        if (dailyAchievementButtonText == null)
            dailyAchievementButtonText = GameObject.Find("DailyAchievementButtonText");

        //UI Array
        //dailyOne
        if (dailyOne == null)
            dailyOne = GameObject.Find("Daily1");
        // Slot parts are named DailyN_Part, while the bare Daily1 name is the slot object itself.
        if (dailyOneBackground == null)
            dailyOneBackground = GameObject.Find("Daily1_Background");
        if (dailyOneCoin == null)
            dailyOneCoin = GameObject.Find("Daily1_Coin");
        if (dailyOneCoinAmount == null)
            dailyOneCoinAmount = GameObject.Find("Daily1_CoinAmount");
        if (dailyOneCompleted == null)
            dailyOneCompleted = GameObject.Find("Daily1_Completed");
        // Each slot has three icon objects, numbered 1 to 3.
        if (dailyOneIcon1 == null)
            dailyOneIcon1 = GameObject.Find("Daily1_Icon1");
        if (dailyOneIcon2 == null)
            dailyOneIcon2 = GameObject.Find("Daily1_Icon2");
        if (dailyOneIcon3 == null)
            dailyOneIcon3 = GameObject.Find("Daily1_Icon3");
        if (dailyOneName == null)
            dailyOneName = GameObject.Find("Daily1_Name");
        if (dailyOneDescription == null)
            dailyOneDescription = GameObject.Find("Daily1_Description");

        //dailyTwo
        if (dailyTwo == null)
            dailyTwo = GameObject.Find("Daily2");
        // Mirrors the first slot's lookups with the Daily2 prefix.
        if (dailyTwoBackground == null)
            dailyTwoBackground = GameObject.Find("Daily2_Background");
        if (dailyTwoCoin == null)
            dailyTwoCoin = GameObject.Find("Daily2_Coin");
        if (dailyTwoCoinAmount == null)
            dailyTwoCoinAmount = GameObject.Find("Daily2_CoinAmount");
        if (dailyTwoCompleted == null)
            dailyTwoCompleted = GameObject.Find("Daily2_Completed");
        if (dailyTwoIcon1 == null)
            dailyTwoIcon1 = GameObject.Find("Daily2_Icon1");
        if (dailyTwoIcon2 == null)
            dailyTwoIcon2 = GameObject.Find("Daily2_Icon2");
        if (dailyTwoIcon3 == null)
            dailyTwoIcon3 = GameObject.Find("Daily2_Icon3");
        if (dailyTwoName == null)
            dailyTwoName = GameObject.Find("Daily2_Name");
        if (dailyTwoDescription == null)
            dailyTwoDescription = GameObject.Find("Daily2_Description");

        //dailyThree
        if (dailyThree == null)
            dailyThree = GameObject.Find("Daily3");
        // Mirrors the first slot's lookups with the Daily3 prefix.
        if (dailyThreeBackground == null)
            dailyThreeBackground = GameObject.Find("Daily3_Background");
        if (dailyThreeCoin == null)
            dailyThreeCoin = GameObject.Find("Daily3_Coin");
        if (dailyThreeCoinAmount == null)
            dailyThreeCoinAmount = GameObject.Find("Daily3_CoinAmount");
        if (dailyThreeCompleted == null)
            dailyThreeCompleted = GameObject.Find("Daily3_Completed");
        if (dailyThreeIcon1 == null)
            dailyThreeIcon1 = GameObject.Find("Daily3_Icon1");
        if (dailyThreeIcon2 == null)
            dailyThreeIcon2 = GameObject.Find("Daily3_Icon2");
        if (dailyThreeIcon3 == null)
            dailyThreeIcon3 = GameObject.Find("Daily3_Icon3");
        if (dailyThreeName == null)
            dailyThreeName = GameObject.Find("Daily3_Name");
        if (dailyThreeDescription == null)
            dailyThreeDescription = GameObject.Find("Daily3_Description");

    }

    //UI Controller Property
    public GameObject UiController
    {
        // Like every property here, this returns null until Awake has run.
        get { return uiController; }
    }

    public GameObject UiAudio
    {
        get { return uiAudio; }
    }

    //Get UI Object==============================
    //DailyAchievementMain
    public GameObject DailyAchievementMain
    {
        // There are no setters, so these references change only through Awake.
        get { return dailyAchievementMain; }
    }

    //UI Background Object==============================
    //DailyAchievement
    public GameObject DailyAchievement
    {
        get { return dailyAchievement; }
    }

    //DailyAchievementBackground
    public GameObject DailyAchievementBackground
    {
        get { return dailyAchievementBackground; }
    }

    //DailyAchievementTitle
    public GameObject DailyAchievementTitle
    {
        get { return dailyAchievementTitle; }
    }

    //DailyAchievementDescriptionText
    public GameObject DailyAchievementDescriptionText
    {
        get { return dailyAchievementDescriptionText; }
    }

    //DailyAchievementCoin
    public GameObject DailyAchievementCoin
    {
        get { return dailyAchievementCoin; }
    }

    //DailyAchievementButton
    public GameObject DailyAchievementButton
    {
        get { return dailyAchievementButton; }
    }

    //DailyAchievementButtonText
    public GameObject DailyAchievementButtonText
    {
        get { return dailyAchievementButtonText; }
    }

    //dailyOne
    public GameObject DailyOne
    {
        // The slot properties are named One, Two and Three, matching the Daily1 to Daily3 scene
        // objects.
        get { return dailyOne; }
    }

    public GameObject DailyOneBackground
    {
        get { return dailyOneBackground; }
    }
    
    public GameObject DailyOneCoin
    {
        get { return dailyOneCoin; }
    }
    
    public GameObject DailyOneCoinAmount
    {
        get { return dailyOneCoinAmount; }
    }
    
    public GameObject DailyOneCompleted
    {
        get { return dailyOneCompleted; }
    }
    
    public GameObject DailyOneIcon1
    {
        get { return dailyOneIcon1; }
    }
    
    public GameObject DailyOneIcon2
    {
        get { return dailyOneIcon2; }
    }
    
    public GameObject DailyOneIcon3
    {
        get { return dailyOneIcon3; }
    }
    
    public GameObject DailyOneName
    {
        get { return dailyOneName; }
    }
    
    public GameObject DailyOneDescription
    {
        get { return dailyOneDescription; }
    }

    //dailyTwo
    public GameObject DailyTwo
    {
        get { return dailyTwo; }
    }

    public GameObject DailyTwoBackground
    {
        get { return dailyTwoBackground; }
    }
    
    public GameObject DailyTwoCoin
    {
        get { return dailyTwoCoin; }
    }
    
    public GameObject DailyTwoCoinAmount
    {
        get { return dailyTwoCoinAmount; }
    }
    
    public GameObject DailyTwoCompleted
    {
        get { return dailyTwoCompleted; }
    }
    
    public GameObject DailyTwoIcon1
    {
        get { return dailyTwoIcon1; }
    }
    
    public GameObject DailyTwoIcon2
    {
        get { return dailyTwoIcon2; }
    }
    
    public GameObject DailyTwoIcon3
    {
        get { return dailyTwoIcon3; }
    }
    
    public GameObject DailyTwoName
    {
        get { return dailyTwoName; }
    }
    
    public GameObject DailyTwoDescription
    {
        get { return dailyTwoDescription; }
    }

    //dailyThree
    public GameObject DailyThree
    {
        get { return dailyThree; }
    }

    public GameObject DailyThreeBackground
    {
        get { return dailyThreeBackground; }
    }
    
    public GameObject DailyThreeCoin
    {
        get { return dailyThreeCoin; }
    }
    
    public GameObject DailyThreeCoinAmount
    {
        get { return dailyThreeCoinAmount; }
    }
    
    public GameObject DailyThreeCompleted
    {
        get { return dailyThreeCompleted; }
    }
    
    public GameObject DailyThreeIcon1
    {
        get { return dailyThreeIcon1; }
    }
    
    public GameObject DailyThreeIcon2
    {
        get { return dailyThreeIcon2; }
    }
    
    public GameObject DailyThreeIcon3
    {
        get { return dailyThreeIcon3; }
    }
    
    public GameObject DailyThreeName
    {
        get { return dailyThreeName; }
    }
    
    public GameObject DailyThreeDescription
    {
        get { return dailyThreeDescription; }
    }
}
