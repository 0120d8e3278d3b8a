/*
 * Holds the game's shared session state in one lazily created MonoBehaviour that survives scene
 * loads: the preset character and stadium lists, the current GameData, the character picked for
 * each player slot, the stadium id, the winning score and a saved main-menu position. The first
 * read of Instance builds a hidden GameObject and runs Init. Init loads GameData, creates its
 * working copy, caches the preset characters and stadiums, then takes the local player's character
 * from PlayerDataManager as player one. Lookups and sorts all work on the cached lists. The sort
 * methods reorder those lists in place, so every holder of a returned list sees the new order.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataManager : MonoBehaviour
{
    #region Instance
    private static DataManager instance;

    public static DataManager Instance
    {
        get
        {
            // The component is created on first access, and Init runs before the reference is
            // returned, so callers get an instance whose lists and game data are already loaded.
            if (instance == null)
            {
                GameObject go = new GameObject("~DataManager");
                go.AddComponent<DataManager>();
                instance = go.GetComponent<DataManager>();
                instance.Init();
            }
            return instance;
        }
        
        // The setter is empty, so the backing field is assigned only by the getter above.
        private set
        {
        }
    }
    #endregion

    /// <summary>LeanTween event ids of the UI transitions; LockerRoomManager dispatches id 4 itself.</summary>
    public enum LeanTweenEvent
    {
        UI_ACTIVE,
        UI_DEACTIVE
    }

    public readonly string GameVersion = "1.1.2";
    public readonly string PhotonAppId = "YOUR_PHOTON_APP_ID";
    public readonly string MultiplayerVersion = string.Empty;
    public readonly string PortNumber = string.Empty;
    public readonly int VoidFullGameAmount = 1000;
    public readonly JumpSmashVersion JumpSmashVersion;

    #region Basic

    //Welcome Page
    private bool isTapToStartPage = true;
    public bool IsTapToStartPage
    {
        get
        {
            return isTapToStartPage;
        }
        set
        {
            isTapToStartPage = value;
        }
    }

    //First Loading entire app
    private bool isApplicationLoaded;
    public bool IsApplicationLoaded
    {
        get
        {
            return isApplicationLoaded;
        }
        set
        {
            isApplicationLoaded = value;
        }
    }

    //Whether is in Menu Scene
    private bool isMenuScene;
    public bool IsMenuScene
    {
        get
        {
            return isMenuScene;
        }
        set
        {
            isMenuScene = value;
        }
    }

    //Another one Joined into LAN or online game
    private bool isJoinedGame;
    public bool IsJoinedGame
    {
        get
        {
            return isJoinedGame;
        }
        set
        {
            isJoinedGame = value;
        }
    }

    //Winner
    private PlayerType winner;
    public PlayerType WinnerType
    {
        get
        {
            return winner;
        }
        set
        {
            winner = value;
        }
    }

    //Join As
    private PlayerType joinAs;
    public PlayerType JoinAsType
    {
        get
        {
            return joinAs;
        }
        set
        {
            joinAs = value;
        }
    }

    //Ads
    private bool isShowAds;

    public bool IsShowAds
    {
        get
        {
            return false;
        }
        set
        {
            isShowAds = value;
        }
    }

    #endregion

    //My Winning score
    private int thisWinScore;

    #region AAA

    //Character Data
    private CharacterDataController characterDataController;
    /// <summary>
    /// Replaced by a new controller on every SetBothPlayerData or SetPlayerData call.
    /// </summary>
    private PlayerCharacterDataController playerDataController;
    private GameDataController gameDataController;
    private List<CharacterData> characterDataList;

    //Stadium Data
    private StadiumDataController stadiumDataController;
    private List<StadiumData> stadiumDataList;

    //Game Data
    private GameData gameData;

    //-- Character Character
    //My Character
    private CharacterData thisCharacterData;
    //In Game Character
    private CharacterData player1Data;
    private CharacterData player2Data;
    private CharacterData coPlayer1Data;
    private CharacterData coPlayer2Data;

    private List<SelectedCharacter> selectedCharacter;

    //-- Character Stadium
    private int stadiumId;

    #endregion

    #region State Control

    /// <summary>
    /// True only between SetCurrentState and ResetMainMenuState; tells callers whether
    /// mainMenuState and mainMenuSubState hold a saved position.
    /// </summary>
    private bool isStateAvailable;

    private int mainMenuState;
    private int mainMenuSubState;
    #endregion

    #region Achievement

    private DailyAchievementProgressData achievementData;

    public DailyAchievementProgressData DailyAchievementData
    {
        get
        {
            return achievementData;
        }
        set
        {
            achievementData = value;
        }
    }

    #endregion

    /// <summary>
    /// Init this instance.
    /// </summary>
    private void Init()
    {
        // Keeps the manager and its cached lists alive across scene loads, so the lazy Instance
        // check finds the same object later.
        DontDestroyOnLoad(gameObject);

        // Order matters here. CreateNewGameData returns early when gameDataController is null,
        // which would leave gameData null for every Get/OnSave game-data method.
        this.LoadGameData();

        this.CreateNewGameData();
        this.LoadAllPresetCharacter();
        this.LoadAllStadium();

        // Runs last and reads PlayerDataManager.Instance, so that manager must be usable by the
        // time DataManager is first touched.
        this.LoadCharacterData();
    }

    #region First Data Loading

    //Default 
    public void LoadGameData()
    {
        // Each call replaces the controller, so a following CreateNewGameData builds from this new
        // one.
        gameDataController = new GameDataController("GameData");
        
        if (gameDataController == null)
        {
            Debug.Log("GameTypeSelection : Not able to load GameData.asset file !!!");
            return;
        }
    }

    public void CreateNewGameData()
    {
        if (gameDataController == null)
        {
            Debug.Log("Default game data not initialized...");
            return;
        }
        gameDataController.CreateNewGameDataInstance();
        // Read after CreateNewGameDataInstance, so gameData is the holder that call produced.
        gameData = gameDataController.DataHolder;
    }

    public void LoadAllPresetCharacter()
    {
        if (characterDataController == null)
        {
            // The controller is created once and reused, so later calls reload through the same
            // object.
            characterDataController = new CharacterDataController();
        }

        characterDataController.LoadAllCharacterData();
        // Copying into a new List before ClearLoadedData keeps this cache's membership independent
        // of the controller's own collection.
        characterDataList = new List<CharacterData>(characterDataController.GetCharacterDataList());

        if (characterDataList.Count == 0)
        {
            Debug.Log("CharacterSelection : Nothing loaded into selection list !!!");
        }
        else
        {
            Debug.Log("CharacterSelection : " + characterDataList.Count + " character loaded into selection list !!!");
        }

        characterDataController.ClearLoadedData();
    }

    public void LoadAllStadium()
    {
        if (stadiumDataController == null)
        {
            stadiumDataController = new StadiumDataController();
        }

        // Unlike the character loader, the stadium controller's data is not cleared after copying.
        stadiumDataController.LoadAllStadiumData();
        stadiumDataList = new List<StadiumData>(stadiumDataController.GetStadiumDataList());

        if (stadiumDataList.Count == 0)
        {
            Debug.Log("StadiumData : Nothing loaded into selection list !!!");
        }
        else
        {
            Debug.Log("StadiumData : " + stadiumDataList.Count + " stadium loaded into selection list !!!");
        }
    }


    public void LoadCharacterData()
    {
        // player1Data and thisCharacterData point at the same object, so player one starts as the
        // local player's own character until a selection overwrites the slot.
        thisCharacterData = PlayerDataManager.Instance.characterData;

        player1Data = thisCharacterData;
    }

    #endregion

    #region Character Control

    public List<CharacterData> GetCharacterDataList()
    {
        return characterDataList;
    }

    public List<CharacterData> GetLevelSortedCharacterDataList()
    {
        // Comparing y against x gives descending order. For example, levels 3, 7, 5 become 7, 5,
        // 3. The shared list is sorted in place and the same list is returned.
        characterDataList.Sort((CharacterData x, CharacterData y) =>
        {
            return (y.Level.CompareTo(x.Level));
        });

        return characterDataList;
    }

    public List<CharacterData> GetIDUnlockedSortedCharacterDataList()
    {
        // Unlocked entries come first, then ascending ID within each group. For example, (ID 5
        // locked, ID 9 unlocked, ID 2 unlocked) becomes 2, 9, 5.
        characterDataList.Sort(delegate(CharacterData x, CharacterData y)
        {
            if (x.IsUnlocked == y.IsUnlocked)
            {
                return (x.ID.CompareTo(y.ID));
            }
            else
            {
                return (x.IsUnlocked) ? -1 : 1;
            }
        });

        return characterDataList;
    }

    public List<StadiumData> GetIDUnlockedSortedStadiumDataList()
    {
        // Same ordering as the character version: unlocked stadiums first, then ascending
        // StadiumID, sorting the cached list in place.
        stadiumDataList.Sort(delegate(StadiumData x, StadiumData y)
        {
            if (x.IsUnlocked == y.IsUnlocked)
            {
                return (x.StadiumID.CompareTo(y.StadiumID));
            }
            else
            {
                return (x.IsUnlocked) ? -1 : 1;
            }
        });

        return stadiumDataList;
    }

    public List<CharacterData> GetIsUnlockedSortedCharacterDataList()
    {
        // For bool, true compares greater than false, so y against x puts unlocked characters
        // first. List.Sort is unstable, so the order among equal entries is not kept.
        characterDataList.Sort((CharacterData x, CharacterData y) =>
        {
            return (y.IsUnlocked.CompareTo(x.IsUnlocked));
        });

        return characterDataList;
    }

    public List<StadiumData> GetStadiumDataList()
    {
        return stadiumDataList;
    }

    public CharacterData GetCharacterData(PlayerType _type)
    {
        // An empty slot falls back to the third preset (index 2), which needs at least three
        // loaded characters. Types outside the listed roles get a new blank CharacterData.
        switch (_type)
        {
            case PlayerType.PLAYER:
                return player1Data ?? characterDataList[2];
            case PlayerType.PLAYER2:
            case PlayerType.AI:
                return player2Data ?? characterDataList[2];
            case PlayerType.COPLAYER:
                return coPlayer1Data ?? characterDataList[2];
            case PlayerType.COAI:
                return coPlayer2Data ?? characterDataList[2];
            default:
                return new CharacterData();
        }
    }

    public CharacterData GetThisCharacterData()
    {
        return thisCharacterData;
    }

    public void UpdatePlayerStat(int _type, int _value)
    {
        PlayerDataManager.Instance.UpdatePlayerStat(_type, _value);
    }

    public bool CheckIfBothCharacterUnlocked(Country _country)
    {
        int count = 0;

        // Counts unlocked characters of the given country and stops once two are found, since only
        // "at least two" matters. For example, three unlocked matches stop the loop at the second
        // and return true.
        for (int i = 0; i < characterDataList.Count; i++)
        {
            if (characterDataList[i].Country == _country)
            {
                if (characterDataList[i].IsUnlocked)
                    count++;

                if (count >= 2)
                    break;
            }
        }

        return count >= 2 ? true : false;
    }

    #endregion

    public string GetPlayerStringData()
    {
        return PlayerDataManager.Instance.dataController.GetAllData();
    }

    public void SetBothPlayerData(string _p1, string _p2)
    {
        // Both strings are parsed into freshly created CharacterData objects, so the slots are
        // replaced rather than edited, and the preset or own character they pointed at stays
        // unchanged.
        playerDataController = new PlayerCharacterDataController();
        player1Data = ScriptableObject.CreateInstance<CharacterData>();
        player2Data = ScriptableObject.CreateInstance<CharacterData>();
        playerDataController.SetAllData(_p1, player1Data);
        playerDataController.SetAllData(_p2, player2Data);
    }

    public void SetPlayerData(PlayerType _type, string _p)
    {
        playerDataController = new PlayerCharacterDataController();

        // Only PLAYER and PLAYER2 are handled; other types create the controller and change
        // nothing.
        switch (_type)
        {
            case PlayerType.PLAYER:
                player1Data = ScriptableObject.CreateInstance<CharacterData>();
                playerDataController.SetAllData(_p, player1Data);
                // The slot finally holds whatever the controller's GetCharacterData returns, not
                // necessarily the instance passed to SetAllData.
                player1Data = playerDataController.GetCharacterData();
                break;
            case PlayerType.PLAYER2:
                player2Data = ScriptableObject.CreateInstance<CharacterData>();
                playerDataController.SetAllData(_p, player2Data);
                player2Data = playerDataController.GetCharacterData();
                break;
        }
    }

    public string GetPlayerName(PlayerType _type)
    {
        // This default name is returned for every type other than PLAYER and PLAYER2. Those two
        // read FullName with no fallback, so their slot must already be set.
        string name = "JumpSmash 15";

        switch (_type)
        {
            case PlayerType.PLAYER:
                name = player1Data.FullName;
                break;
            case PlayerType.PLAYER2:
                name = player2Data.FullName;
                break;
        }

        return name;
    }

    #region Game Data Control

    /// <summary>
    /// Gets the game data.
    /// </summary>
    /// <returns>The game data.</returns>
    public GameData GetGameData()
    {
        return gameData;
    }

    public GameDataController GetGameDataController()
    {
        return gameDataController;
    }

    public void ResetGameData()
    {
        // Type and mode are saved before ResetGameDataSet and written back afterwards, so a reset
        // keeps the current game type and mode.
        GameType type = gameData.MGameType;
        GameMode mode = gameData.MGameMode;

        gameDataController.ResetGameDataSet();
        this.OnSaveSelectedGameType(type);
        this.OnSaveSelectedGameMode(mode);
    }

    public void OnSaveSelectedGameMode(GameMode _mode)
    {
        gameData.MGameMode = _mode;
    }

    public void OnSaveSelectedGameType(GameType _type)
    {
        gameData.MGameType = _type;
    }

    public void OnSaveSelectedWinningScore(int _winScore)
    {
        // Stores the score twice: the private copy survives later changes to gameData and is what
        // GetCurrentWinningScore reports.
        thisWinScore = _winScore;
        gameData.WinningScore = _winScore;
    }

    public int StadiumID
    {
        get
        {
            // An unset id (0) or a negative one reads as stadium 1.
            if (stadiumId <= 0)
                return 1;
            else
                return stadiumId;
        }

        set
        {
            stadiumId = value;
        }
    }

    public GameMode GetCurrentGameMode()
    {
        return gameData.MGameMode;
    }

    public GameType GetCurrentGameType()
    {
        return gameData.MGameType;
    }

    public int GetCurrentWinningScore()
    {
        return thisWinScore;
    }

    public void ResetWinningScore()
    {
        // Restores gameData's winning score from the copy saved by OnSaveSelectedWinningScore.
        gameData.WinningScore = thisWinScore;
    }

    #endregion

    #region Stadium 

    public StadiumData GetCurrentSelectedStadium()
    {
        // Starts from a blank stadium, so a missing id yields an empty StadiumData instead of
        // null. If several entries share the id, the last one wins.
        StadiumData sd = ScriptableObject.CreateInstance<StadiumData>();

        foreach (StadiumData stadiumData in stadiumDataList)
        {
            if (stadiumData.StadiumID == StadiumID)
            {
                sd = stadiumData;
            }
        }

        return sd;
    }

    public StadiumData GetStadiumbyCountry(Country _country)
    {
        // A blank instance is created up front even when a match is found. The first stadium of
        // the country is returned, and the blank one only when none matches.
        StadiumData sd = ScriptableObject.CreateInstance<StadiumData>();

        foreach (StadiumData stadiumData in stadiumDataList)
        {
            if (stadiumData.StadiumCountry == _country)
            {
                return stadiumData;
            }
        }

        return sd;
    }

    #endregion

    #region Character Selection

    public void OnSaveSelectedCharacter(SelectedCharacter _sel)
    {
        // Id 0 resolves to the local player's own character. An unknown id stores null, which
        // GetCharacterData later replaces with the index-2 preset.
        CharacterData _characterData = GetCharacterDataById(_sel.id);

        switch (_sel.playerType)
        {
            case PlayerType.PLAYER:
                player1Data = _characterData;
                break;
            //			for multi
            case PlayerType.PLAYER2:
            case PlayerType.AI:
                player2Data = _characterData;
                break;
            case PlayerType.COPLAYER:
                coPlayer1Data = _characterData;
                break;
            case PlayerType.COAI:
                coPlayer2Data = _characterData;
                break;
        }
    }

    public CharacterData GetCharacterDataById(int _id)
    {
        // Id 0 is reserved for the player's own character and is not searched for in the preset
        // list.
        if (_id == 0)
        {
            return thisCharacterData;
        }

        foreach (CharacterData cd in characterDataList)
        {
            if (cd.ID == _id)
            {
                return cd;
            }
        }

        return null;
    }

    public CharacterData GetCharacterDataByUnlockAt(int _unlockAt)
    {
        // Linear scan that returns the first character with this UnlockAt value, or null when none
        // has it.
        foreach (CharacterData cd in characterDataList)
        {
            if (cd.UnlockAt == _unlockAt)
            {
                return cd;
            }
        }

        return null;
    }

    #endregion

    #region MainMenu States

    public void SetCurrentState(int _main, int _sub)
    {
        // Marks the stored position as valid so that GetIsStateAvailable reports true until
        // ResetMainMenuState.
        isStateAvailable = true;
        mainMenuState = _main;
        mainMenuSubState = _sub;
    }

    public void ResetMainMenuState()
    {
        isStateAvailable = false;
        mainMenuState = 0;
        mainMenuSubState = 0;
    }

    public bool GetIsStateAvailable()
    {
        return isStateAvailable;
    }

    public int GetMainState()
    {
        return mainMenuState;
    }

    public int GetSubState()
    {
        return mainMenuSubState;
    }

    #endregion

    #region Achievement

    public void ResetDailyAchievementData()
    {
        // After this, DailyAchievementData reads null until a new value is assigned.
        achievementData = null;
    }

    #endregion
}
