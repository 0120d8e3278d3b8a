using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

//PlayerData replacement, use this script to store player information. This script supersedes PlayerData
public partial class PlayerDataManager : MonoBehaviour
{
    #region #pubic variables

    public AccountData accountData;
    public CharacterData characterData;
    public GameplayData gameplayData;

    //IAP purchase status
    public IAPData iapData;

    //for handling data manipulation
    public PlayerCharacterDataController dataController;

    //boundaries : prevent player status to reach unimaginably high number
    public readonly int maxJSGoldCoin = 99999;
    public readonly int maxReloadJSGold = 99999;
    public readonly int maxReloadJSCoin = 99999;
    public readonly int maxEnergyPremium = 100;
    public readonly int maxEnergyFree = 60;
    public readonly int maxStaminaSupershot = 99;

    #endregion

    #region #private variables

    //store temporary stamina and supershot charge, NOT to be saved
    private int availableStaminaCharge = 0;
    private int availableSupershotCharge = 0;

    //instance of the PlayerDataManager
    private static PlayerDataManager instance;

    //keep track of login time assuming there's no invalid time detected
    private DateTime currentLoginTime = DateTime.Now;

    private bool isSaving = false;

    private bool isValidDateTime = true;

    #endregion

    #region #delegates and events

    public Action<int> OnConditionValueChanged;
    public Action<int> OnJSCoinValueChanged;
    public Action<int> OnJSGoldValueChanged;

    #endregion

    //track purchased item by storing item id
    public List<int> purchasedItemList = new List<int>() { 100, 200, 300, 400 };

    //store the list of unlocked character -integer based id-
    public List<int> unlockedCharacterList = new List<int>() { 26, 30, 12, 6, 16, 10, 29, 25 };

    /// <summary>
    /// Singleton of PlayerDataManager. This will attach/create a PlayerDataManager in the game if 
    /// it can't find one.
    /// </summary>
    public static PlayerDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                //create template game object and attach PlayerDataManager script to it
                GameObject tempGO = new GameObject("~PlayerDataManager");
                tempGO.AddComponent<PlayerDataManager>();

                //obtain the script that just been attached this way
                instance = tempGO.GetComponent<PlayerDataManager>();

                //initializing data
                instance.Init();
            }
            return instance;
        }
        private set { }
    }

    #region #data initialization

    void Init()
    {
        DontDestroyOnLoad(this.gameObject);

        //loading latest encryption key
        SaveManager.LoadKey();

        //loading IAP data
        LoadIAPData();

        //load data from player pref
        LoadAccountData();
        LoadPlayerData();
        LoadGameplayData();

        LoadPurchasedItem();
        LoadUnlockedCharacterData();
        LoadUsedPromoCodes();

        //load scene count data -for custo-me now-
        LoadSceneCountData();

        //load tip data
        LoadTipData();

        //load daily achievements
        LoadDailyAchievements();
        LoadDailyAchievementsDetail();

        //get current time of this login session
        currentLoginTime = DateTimeController.GetCurrentTime();

        //check if date/time has been tampered with, do the check after previous datetime has been loaded
        if (DateTimeController.IsValidUTCPeriod(accountData.lastLogoutTime) == false)
        {
            Debug.Log("===== INVALID TIME DETECTED =====");
            Debug.Log("Previous logout time : " + accountData.lastLogoutTime.ToString());
            Debug.Log("This session login time : " + DateTimeController.GetCurrentTime());
            isValidDateTime = false;
        }
    }

    void OnApplicationQuit()
    {
        //check if date/time corrupted
        accountData.lastLoginTime = currentLoginTime;
        if (isValidDateTime)
        {
            //keep the time counted toward the next energy point, as of the new logout time
            accountData.lastEnergyTime -= DateTimeController.GetCurrentTime() - accountData.lastLogoutTime;
            accountData.lastLogoutTime = DateTimeController.GetCurrentTime();
        }
        else
        {
            //do nothing, to avoid set self free energy via overriding logout time to future
        }

        Debug.Log("===== APPLICATION QUIT =====");

        //save data before exit
        SaveAccountData();
    }

    void OnLevelWasLoaded(int _id)
    {
        SaveSceneCountData();
    }

    /// <summary>
    ///  Load player data
    /// </summary>
    public void LoadPlayerData()
    {
        //initial memory allocation
        if (dataController == null)
        {
            dataController = new PlayerCharacterDataController();
        }

        characterData = ScriptableObject.CreateInstance<CharacterData>();

        if (SaveManager.GetKey<string>(DataKey.KEY_PLAYER_DATA) == null)
        {
            //NOTE : INITIAL DEFAULT DATA
            dataController.SetPath();
            dataController.LoadPlayerCharacterData();

            //saving data
            SavePlayerData();
        }
        else
        {
            dataController.SetAllData(SaveManager.GetKey<string>(DataKey.KEY_PLAYER_DATA), characterData);
        }

        //pass loaded values
        characterData = dataController.GetCharacterData();
    }

    /// <summary>
    /// Load gameplay result data
    /// </summary>
    public void LoadGameplayData()
    {
        if (gameplayData == null)
        {
            gameplayData = new GameplayData();
        }

        if (SaveManager.GetKey<string>(DataKey.KEY_PLAYER_GAME_DATA) == null)
        {
            //NOTE : INITIAL DEFAULT DATA
            SaveGameplayData();
        }
        else
        {
            gameplayData.SetAllData(SaveManager.GetKey<string>(DataKey.KEY_PLAYER_GAME_DATA));
        }
    }

    /// <summary>
    /// Load account data
    /// </summary>
    public void LoadAccountData()
    {
        if (accountData == null)
        {
            accountData = new AccountData();
        }

        if (SaveManager.GetKey<string>(DataKey.KEY_ACCOUNT_DATA) == null)
        {
            //NOTE : INITIAL DEFAULT DATA
            SaveAccountData();
        }
        else
        {
            accountData.SetBasicAcountData(SaveManager.GetKey<string>(DataKey.KEY_ACCOUNT_DATA));

            accountData.lastLoginTime = DateTime.SpecifyKind(accountData.lastLoginTime, DateTimeKind.Utc);
            accountData.lastLogoutTime = DateTime.SpecifyKind(accountData.lastLogoutTime, DateTimeKind.Utc);
        }
    }

    #endregion

    #region #accessors

    // Update Player Stat
    public void UpdatePlayerStat(int _type, int _value)
    {
        switch (_type)
        {
            case 1:
                {
                    characterData.Offense += _value;
                    break;
                }
            case 2:
                {
                    characterData.Defense += _value;
                    break;
                }
            case 3:
                {
                    characterData.Accuracy += _value;
                    break;
                }
            default:
                {   
                    Debug.Log("Please provide valid _type ...");
                    break;
                }
        }

        //for updating data values in model/view
        SavePlayerData();
    }

    // Update Player Stat
    public void UpdatePlayerEquipmentStat(int _type, int _value)
    {
        switch (_type)
        {
            case 1:
                {
                    characterData.AffectedOffense += _value;
                    break;
                }
            case 2:
                {
                    characterData.AffectedDefense += _value;
                    break;
                }
            case 3:
                {
                    characterData.AffectedAccuracy += _value;
                    break;
                }
            default:
                {
                    Debug.Log("Please provide valid _type ...");
                    break;
                }
        }

        //for updating data values in model/view
        SavePlayerData();
    }

    /// <summary>
    /// Update Player Equipment Index Data
    /// </summary>
    /// <param name="_type">Apparel type</param>
    public void UpdatePlayerEquipment(int _type, int _value)
    {
        switch (_type)
        {
            case 1:
                {
                    characterData.Racquet = _value;
                    break;
                }
            case 2:
                {
                    characterData.Jersey = _value;
                    break;
                }
            case 3:
                {
                    characterData.Pant = _value;
                    break;
                }
            case 4:
                {
                    characterData.Shoe = _value;
                    break;
                }
            default:
                {
                    Debug.Log("Please provide valid _type ...");
                    break;
                }
        }

        SavePlayerData();
    }

    /// <summary>
    /// Update Player Statistic Data from Multiplayer Wins/Loses
    /// </summary>
    public void UpdateMultiplayerGameplayData(int _type, int _value)
    {
        switch (_type)
        {
            case 1:
                {
                    gameplayData.totalWin += _value;
                    characterData.multiplayerWin += _value;
                    break;
                }
            case 2:
                {
                    gameplayData.totalLose += _value;
                    characterData.multiplayerLose += _value;
                    break;
                }
            default:
                {
                    Debug.Log("Please provide valid _type ...");
                    break;
                }

        }

        gameplayData.totalGamePlayed = gameplayData.totalWin + gameplayData.totalLose;
        gameplayData.winRate = (int)((float)gameplayData.totalWin / (float)gameplayData.totalGamePlayed * 100.0f);

        SavePlayerData();
        SaveGameplayData();
    }

    /// <summary>
    /// Update Player Statistic Data from gameplay
    /// </summary>
    public void UpdateGameplayPlayerStatData(int _type, int _value)
    {
        switch (_type)
        {
            case 1: //obtaining totalPlayedTime value, in seconds
                {
                    gameplayData.TotalSeconds += _value;
                    TimeSpan ts = TimeSpan.FromSeconds(gameplayData.TotalSeconds);

                    gameplayData.totalPlayedTime = string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
                    break;
                }
            case 2: //obtaining highest smash speed, integer value
                {
                    if (gameplayData.SmashSpeed < _value)
                    {
                        gameplayData.SmashSpeed = _value;
                    }
                    break;
                }
            case 3: //obtaining highest rally count value
                {
                    if (gameplayData.RallyCount < _value)
                    {
                        gameplayData.RallyCount = _value;
                    }
                    break;
                }
            case 4: //obtaining total net shot count
                {
                    gameplayData.NetShot += _value;
                    break;
                }
            case 5: //obtaining total number of smashes
                {
                    gameplayData.SmashAttempt += _value;
                    break;
                }
            default:
                {
                    Debug.Log("Please provide valid _type ...");
                    break;
                }
        }
        SaveGameplayData();
    }

    /// <summary>
    /// JS Premium Currency data accessor
    /// Will detect overflow amount
    /// </summary>
    public int JSGold
    {
        get { return accountData.jsGold; }
        set
        {
            //detect if input value exceeded the 'increment' allowance
            if (value - accountData.jsGold > maxReloadJSGold)
            {
                Debug.Log("Invalid JSGold increment amount ...");
                return;
            }

            //set amount
            accountData.jsGold = value;

            //limit the value inputted uer
            if (accountData.jsGold > maxJSGoldCoin)
            {
                accountData.jsGold = maxJSGoldCoin;
            }

            if (accountData.jsGold < 0)
            {
                accountData.jsGold = 0;
            }


            if (OnJSGoldValueChanged != null)
            {
                OnJSGoldValueChanged(accountData.jsGold);
            }

            //save data immediately in case of premature exit
            SaveAccountData();
        }
    }

    /// <summary>
    /// JS Gold currency data accessor
    /// Will detect overflow amount
    /// </summary>
    public int JSCoin
    {
        get { return accountData.jsCoin; }
        set
        {
            //detect if input value exceeded the 'increment' allowance
            if (value - accountData.jsCoin > maxReloadJSCoin)
            {
                Debug.Log("Invalid JSCoin increment amount ...");
                return;
            }

            //set amount
            accountData.jsCoin = value;

            //limit the value inputted uer
            if (accountData.jsCoin > maxJSGoldCoin)
            {
                accountData.jsCoin = maxJSGoldCoin;
            }

            if (accountData.jsCoin < 0)
            {
                accountData.jsCoin = 0;
            }


            if (OnJSCoinValueChanged != null)
            {
                OnJSCoinValueChanged(accountData.jsCoin);
            }

            //save data immediately in case of premature exit
            SaveAccountData();
        }
    }

    /// <summary>
    /// Gameplay Energy accessor
    /// </summary>
    public int Energy
    {
        get { return accountData.energy; }
        set
        {
            //set new energy value
            accountData.energy = value;

            //limit value to max
            int playerEnergyLimit = MaxEnergy;

            if (accountData.energy > playerEnergyLimit)
            {
                accountData.energy = playerEnergyLimit;
            }

            if (accountData.energy < 0)
            {
                accountData.energy = 0;
            }

            //update subscribers if any
            if (OnConditionValueChanged != null)
            {
                OnConditionValueChanged(accountData.energy);
            }

            //check if date/time corrupted
            accountData.lastLoginTime = currentLoginTime;
            if (isValidDateTime)
            {
                accountData.lastLogoutTime = DateTimeController.GetCurrentTime();
            }
            else
            {
                //do nothing, to avoid set self free energy via overriding logout time to future    
            }

            //save data immediately in case of premature exit
            SaveAccountData();
        }
    }

    /// <summary>
    /// A fixed value to prevent hacks
    /// </summary>
    public int MaxEnergy
    {
        get { return maxEnergyPremium; }
        private set { }
    }

    public bool IsFirstTime
    {
        get { return accountData.isFirstTime; }
        set
        {
            accountData.isFirstTime = value;

            //save data immediately in case of premature exit
            SaveAccountData();
        }
    }

    public bool IsDefaultPlayerData
    {
        get { return accountData.isDefaultPlayerData; }
        set
        {
            accountData.isDefaultPlayerData = value;

            //save data immediately in case of premature exit
            SaveAccountData();
        }
    }

    public bool IsTraining
    {
        get { return accountData.isTraining; }
        set
        {
            accountData.isTraining = value;

            //save data immediately in case of premature exit
            SaveAccountData();
        }
    }

    public int TrainingType
    {
        get { return accountData.trainingType; }
        set
        {
            accountData.trainingType = value;

            //save data immediately in case of premature exit
            SaveAccountData();
        }
    }

    public TimeSpan RemainingEnergyTime
    {
        get { return accountData.lastEnergyTime; }
        set
        {
            accountData.lastEnergyTime = value;

            //save data immediately in case of premature exit
            SaveAccountData();
        }
    }

    public int RemainingTrainingTime
    {
        get { return accountData.remainingTime; }
        set
        {
            accountData.remainingTime = value;

            //save data immediately in case of premature exit
            SaveAccountData();
        }
    }

    public int TotalTrainingTime
    {
        get { return accountData.totalTime; }
        set
        {
            accountData.totalTime = value;

            //save data immediately in case of premature exit
            SaveAccountData();
        }
    }

    public DateTime TrainingLastStartedTime
    {
        get { return accountData.trainingLastStarted; }
        set
        {
            accountData.trainingLastStarted = value;

            //save data immediately in case of premature exit
            SaveAccountData();
        }
    }

    /// <summary>
    /// Indicate whether the device's used to calculate UTC Time
    /// has been tampered or not (date/time travel)
    /// Available in : 
    ///     Init();
    /// </summary>
    public bool IsValidDateTime
    {
        get { return isValidDateTime; }
        private set { }
    }

    public DateTime GetCurrentLoginTime()
    {
        return currentLoginTime;
    }

    #endregion

    /// <summary>
    /// Temporarily store Stamina value during gameplay
    /// </summary>
    public int Stamina
    {
        get { return availableStaminaCharge; }
        set
        {
            availableStaminaCharge = value;

            if (availableStaminaCharge > maxStaminaSupershot)
            {
                availableStaminaCharge = maxStaminaSupershot;
            }

            if (availableStaminaCharge < 0)
            {
                availableStaminaCharge = 0;
            }
        }
    }

    /// <summary>
    /// Temporarily store Supershot value during gameplay
    ///  </summary>
    public int Supershot
    {
        get { return availableSupershotCharge; }
        set
        {
            availableSupershotCharge = value;

            if (availableSupershotCharge > maxStaminaSupershot)
            {
                availableSupershotCharge = maxStaminaSupershot;
            }

            if (availableSupershotCharge < 0)
            {
                availableSupershotCharge = 0;
            }
        }
    }

    #region saved resources/data

    public List<string> promoCodeList;

    public void LoadPurchasedItem()
    {
        if (purchasedItemList == null)
        {
            purchasedItemList = new List<int>();
        }

        if (SaveManager.GetKey<string>(DataKey.KEY_PURCHASED_ITEM_LIST) == null)
        {
            //NOTE : INITIAL DEFAULT DATA
            SavePurchaseItemData();
        }
        else
        {
            Debug.Log("PlayerDataManager : Loading purchased item data ...");
            Debug.Log(SaveManager.GetKey<string>(DataKey.KEY_PURCHASED_ITEM_LIST));

            if (SaveManager.GetKey<string>(DataKey.KEY_PURCHASED_ITEM_LIST) == string.Empty)
            {
                Debug.Log("PlayerDataManager : Empty item list ...");
                return;
            }

            //split using character '|' and store in temporary list
            purchasedItemList.Clear();
            string[] temp = SaveManager.GetKey<string>(DataKey.KEY_PURCHASED_ITEM_LIST).Split('|');

            for (int i = 0; i < temp.Length; i++)
            {
                purchasedItemList.Add(int.Parse(temp[i]));
            }
        }
    }

    public void AddPurchasedItemData(int _id)
    {
        //check in case duplicate item
        Debug.Log(_id);

        foreach (var item in purchasedItemList)
        {
            Debug.Log(item + "=====");
        }

        if (purchasedItemList.Contains(_id) == true)
        {
            Debug.Log("Duplicate item detected, ignore add ...");
            return;
        }

        //add id to list
        purchasedItemList.Add(_id);

        //reorder
        purchasedItemList.Sort(delegate(int x, int y)
                               { return (x.CompareTo(y)); });

        //save data to persistent storage
        SavePurchaseItemData();
    }

    public void LoadUnlockedCharacterData()
    {
        if (unlockedCharacterList == null)
        {
            unlockedCharacterList = new List<int>();
        }

        if (SaveManager.GetKey<string>(DataKey.KEY_UNLOCKED_CHARACTER_DATA) == null)
        {
            //NOTE : INITIAL DEFAULT DATA
            SaveUnlockedCharacterData();
        }
        else
        {
            Debug.Log("PlayerDataManager : Loading Unlocked character data ...");

            if (SaveManager.GetKey<string>(DataKey.KEY_UNLOCKED_CHARACTER_DATA) == string.Empty)
            {
                Debug.Log("PlayerDataManager : Unlocked character list ...");
                return;
            }

            string[] temp = SaveManager.GetKey<string>(DataKey.KEY_UNLOCKED_CHARACTER_DATA).Split('|');

            for (int i = 0; i < temp.Length; i++)
            {
                //avoid duplicate (it may be initalized during IAPManager)
                if (!unlockedCharacterList.Contains(int.Parse(temp[i])))
                {
                    unlockedCharacterList.Add(int.Parse(temp[i]));
                }
            }

            //save to update any changes if applicable
            SaveUnlockedCharacterData();
        }
    }

    public void AddUnlockedCharacterData(int _id)
    {
        //check in case duplicate item
        if (unlockedCharacterList.Contains(_id) == true)
        {
            Debug.Log("Duplicate character detected, ignore add ...");
            return;
        }
        //add id to list
        unlockedCharacterList.Add(_id);

        //reorder
        unlockedCharacterList.Sort(delegate(int x, int y)
                                   { return (y.CompareTo(x)); });

        //save data to persistent storage
        SaveUnlockedCharacterData();
    }

    public void LoadSceneCountData()
    {
        if (SaveManager.GetKey<string>(DataKey.KEY_SCENE_COUNT_DATA) == null)
        {
            //NOTE : INITIAL DEFAULT DATA
            SaveSceneCountData();
        }
        else
        {
            Debug.Log("PlayerDataManager : Loading scene count data ...");

            Debug.Log(SaveManager.GetKey<string>(DataKey.KEY_SCENE_COUNT_DATA));

            //create temporary dictionary
            Dictionary<string, int> tempDict = new Dictionary<string,int>();

            //restore raw string that's been splitted using the | character, later splitted again using the , character
            string[] rawStringArray = SaveManager.GetKey<string>(DataKey.KEY_SCENE_COUNT_DATA).Split('|');
            for (int j = 0; j < rawStringArray.Length; j++)
            {
                string[] keyValuePair = rawStringArray[j].Split(',');
                tempDict.Add(keyValuePair[0], int.Parse(keyValuePair[1]));
            }

            //populate data to scene manager
            SceneManager.GetInstance().SetAllSceneCount(tempDict);
        }
    }

    /// <summary>
    /// Usecase on Level up promo codes
    /// </summary>
    public void AddUsedPromoCodes(string _code)
    {
        bool isDuplicate = false;
        for (int i = 0; i < promoCodeList.Count; i++)
        {
            if (String.Equals(promoCodeList[i], _code, StringComparison.OrdinalIgnoreCase))
            {
                isDuplicate = true;
                break;
            }
        }

        if (isDuplicate == false)
        {
             promoCodeList.Add(_code);
        }
    }

    public void LoadUsedPromoCodes()
    {
        promoCodeList = new List<string>();
        if (promoCodeList == null)
        {
            promoCodeList = new List<string>();
        }

        if (SaveManager.GetKey<string>(DataKey.KEY_USED_PROMOCODES_LIST) == null)
        {
            //NOTE : INITIAL DEFAULT DATA
            SaveUsedPromoCodesData();
        }
        else
        {
            Debug.Log("PlayerDataManager : Loading used promo codes data ...");

            if (SaveManager.GetKey<string>(DataKey.KEY_USED_PROMOCODES_LIST) == string.Empty)
            {
                Debug.Log("PlayerDataManager : Empty used promo codes list ...");
                return;
            }

            //split using character '|' and store in temporary list
            string[] temp = SaveManager.GetKey<string>(DataKey.KEY_USED_PROMOCODES_LIST).Split('|');

            for (int i = 0; i < temp.Length; i++)
            {
                promoCodeList.Add(temp[i]);
            }
        }
    }

    public Dictionary<string, string> dailyAchievementDict;
    public bool loadFirstTimeDailyAchievement;
    public bool completeDailyAchievement;
    public DateTime dailyAchievementDateTime;

    //sorting daily achievement data by value
    //static function for sorting by value
    static Comparison<int> ascendingOrder = (x, y) => { return x.CompareTo(y); };
    //static function for sorting by value reversely
    static Comparison<int> descendingOrder = (x, y) => { return y.CompareTo(x); };

    public void LoadDailyAchievements()
    {
        if (dailyAchievementDict == null)
        {
            dailyAchievementDict = new Dictionary<string, string>();
        }

        if (SaveManager.GetKey<string>(DataKey.KEY_DAILY_ACHIEVEMENT) == null)
        {
            //NOTE : INITIAL DEFAULT DATA
            SaveDailyAchievementData();
        }
        else
        {
            Debug.Log("PlayerDataManager : Loading daily achievement list data ...");

            if (SaveManager.GetKey<string>(DataKey.KEY_DAILY_ACHIEVEMENT) == string.Empty)
            {
                Debug.Log("PlayerDataManager : Empty daily achievement list ...");
                return;
            }

            string[] rawStringArray = SaveManager.GetKey<string>(DataKey.KEY_DAILY_ACHIEVEMENT).Split('|');
            for (int j = 0; j < rawStringArray.Length; j++)
            {
                string[] keyValuePair = rawStringArray[j].Split(',');
                dailyAchievementDict.Add(keyValuePair[0], keyValuePair[1]);
            }
        }
    }

    public void LoadDailyAchievementsDetail()
    {
        loadFirstTimeDailyAchievement = true;
        completeDailyAchievement = false;
        dailyAchievementDateTime = DateTimeController.GetCurrentUTCTime();

        if (SaveManager.GetKey<string>(DataKey.KEY_DAILY_ACHIEVEMENT_DETAIL) == null)
        {
            //NOTE : INITIAL DEFAULT DATA
            SaveDailyAchievementDetailData();
        }
        else
        {
            Debug.Log("PlayerDataManager : Loading first time daily achievement boolean data ...");

            if (SaveManager.GetKey<string>(DataKey.KEY_DAILY_ACHIEVEMENT_DETAIL) == string.Empty)
            {
                Debug.Log("PlayerDataManager : Empty first time daily achievement boolean data...");
                return;
            }

            string[] rawStringArray = SaveManager.GetKey<string>(DataKey.KEY_DAILY_ACHIEVEMENT_DETAIL).Split('|');

            if (rawStringArray[0].Equals("True", StringComparison.OrdinalIgnoreCase))
            {
                loadFirstTimeDailyAchievement = true;
            }
            else
            {
                loadFirstTimeDailyAchievement = false;
            }

            if (rawStringArray[1].Equals("True", StringComparison.OrdinalIgnoreCase))
            {
                completeDailyAchievement = true;
            }
            else
            {
                completeDailyAchievement = false;
            }

            dailyAchievementDateTime = DateTime.Parse(rawStringArray[2]);
        }
    }

    public void LoadTipData()
    {
        if (SaveManager.GetKey<string>(DataKey.KEY_TIPS_DATA) == null)
        {
            Debug.Log("PlayerDataManager : Empty tips data ...");

            Debug.Log("Saving default values..");

            SaveTipData();
        }
        else
        {
            Debug.Log("PlayerDataManager : Loading tips data ...");

            string[] rawStringArray = SaveManager.GetKey<string>(DataKey.KEY_TIPS_DATA).Split('|');
            for (int i = 0; i < rawStringArray.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        {
                            TipBoxData.Instance.HomeMenu = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 1:
                        {
                            TipBoxData.Instance.PlayMenu = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 2:
                        {
                            TipBoxData.Instance.Setting = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 3:
                        {
                            TipBoxData.Instance.CurrencyShop = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 4:
                        {
                            TipBoxData.Instance.ExhibitionSingle = int.Parse(rawStringArray[i]);   
                            break;
                        }
                    case 5:
                        {
                            TipBoxData.Instance.ExhibitionDouble = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 6:
                        {
                            TipBoxData.Instance.SelectTournament = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 7:
                        {
                            TipBoxData.Instance.TournamentCompetitors = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 8:
                        {
                            TipBoxData.Instance.MultiplayerLocal = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 9:
                        {
                            TipBoxData.Instance.MultiplayerOnline = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 10:
                        {
                            TipBoxData.Instance.CustoMe = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 11:
                        {
                            TipBoxData.Instance.Training = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 12:
                        {
                            TipBoxData.Instance.OverallStat = int.Parse(rawStringArray[i]);
                            break;
                        }
                    case 13:
                        {
                            TipBoxData.Instance.JSShop = int.Parse(rawStringArray[i]);
                            break;
                        }
                }
            }
        }
    }

    #region #IAPDATA

    public void LoadIAPData()
    {
        if (iapData == null)
        {
            iapData = new IAPData();
        }

        if (SaveManager.GetKey<string>(DataKey.KEY_IAP_DATA) == null)
        {
            //NOTE : INITIAL DEFAULT DATA
            SaveIAPData();
        }
        else
        {
            Debug.Log("PlayerDataManager : Loading IAP data ...");

            if (SaveManager.GetKey<string>(DataKey.KEY_IAP_DATA) == string.Empty)
            {
                Debug.Log("PlayerDataManager : Empty IAP data ...");
                return;
            }

            Debug.Log(SaveManager.GetKey<string>(DataKey.KEY_IAP_DATA));

            iapData.SetIAPHistorydData(SaveManager.GetKey<string>(DataKey.KEY_IAP_DATA));
        }
    }

    public bool FullGameUnlock
    {
        get { return iapData.CheckHistory(IAPManager.Instance.GetProductIdentifierById(1)); }
        set
        {
            if (value == true)
            {
                iapData.AddIAPData(IAPManager.Instance.GetProductIdentifierById(1));

                SaveIAPData();
            }
        }
    }

    public bool FullGameVoid
    {
        get { return iapData.CheckHistory("FullGameVoid"); }
        set
        {
            if (value == true)
            {
                iapData.AddIAPData("FullGameVoid");

                SaveIAPData();
            }
        }
    }
    #endregion

    public void SavePlayerData()
    {
        Debug.Log("Character Data: " + dataController.GetAllData());

        //save with defined key
        SaveManager.SetKey(DataKey.KEY_PLAYER_DATA, dataController.GetAllData());

        //save data to persistent storage
        SaveManager.SaveKey();

        //extra : display small loading indication while saving data
        StartCoroutine("SavingIndication");
    }

    public void SaveGameplayData()
    {
        Debug.Log("Gameplay Data: " + gameplayData.GetAllData());

        //save with defined key
        SaveManager.SetKey(DataKey.KEY_PLAYER_GAME_DATA, gameplayData.GetAllData());

        //save data to persistent storage
        SaveManager.SaveKey();

        //extra : display small loading indication while saving data
        StartCoroutine("SavingIndication");
    }

    public void SaveAccountData()
    {
        //save with defined key
        SaveManager.SetKey(DataKey.KEY_ACCOUNT_DATA, accountData.GetBasicAcountData());

        //save data to persistent storage
        SaveManager.SaveKey();

        //extra : display small loading indication while saving data
        StartCoroutine("SavingIndication");
    }

    public void SavePurchaseItemData()
    {
        string purchaseItemString = string.Empty;

        for (int i = 0; i < purchasedItemList.Count; i++)
        {
            //no separator at last loop
            if (i == purchasedItemList.Count - 1)
            {
                purchaseItemString += purchasedItemList[i].ToString();
                break;
            }

            purchaseItemString += purchasedItemList[i].ToString() + "|";
        }

        //Debug purchased item data
        Debug.Log("Purchase Item Data: " + purchaseItemString);

        //save with defined key
        SaveManager.SetKey(DataKey.KEY_PURCHASED_ITEM_LIST, purchaseItemString);

        //save data to persistent storage
        SaveManager.SaveKey();

        //extra : display small loading indication while saving data
        StartCoroutine("SavingIndication");
    }

    public void SaveUsedPromoCodesData()
    {
        string usedPromoListString = string.Empty;

        for (int i = 0; i < promoCodeList.Count; i++)
        {
            //no separator at last loop
            if (i == promoCodeList.Count - 1)
            {
                usedPromoListString += promoCodeList[i];
                break;
            }

            usedPromoListString += promoCodeList[i] + "|";
        }

        //Debug used promo codes data
        Debug.Log("Used Promo Codes Data: " + usedPromoListString);

        //save with defined key
        SaveManager.SetKey(DataKey.KEY_USED_PROMOCODES_LIST, usedPromoListString);

        //save data to persistent storage
        SaveManager.SaveKey();

        //extra : display small loading indication while saving data
        StartCoroutine("SavingIndication");
    }

    public void SaveDailyAchievementData()
    {
        string dailyAchievementString = string.Empty;

        int indexValue = 0;
        foreach (var item in dailyAchievementDict)
        {
            //no separator at last loop
            if (indexValue == dailyAchievementDict.Count - 1)
            {
                dailyAchievementString += item.Key + "," + item.Value;
                break;
            }

            dailyAchievementString += item.Key + "," + item.Value + "|";

            indexValue++;
        }

        //Debug daily achievement data
        Debug.Log("Daily Achievement Data: " + dailyAchievementString);

        //save with defined key
        SaveManager.SetKey(DataKey.KEY_DAILY_ACHIEVEMENT, dailyAchievementString);

        //save data to persistent storage
        SaveManager.SaveKey();

        //extra : display small loading indication while saving data
        StartCoroutine("SavingIndication");
    }

    public void SaveDailyAchievementDetailData()
    {
        string dailyAchievementDetailString = loadFirstTimeDailyAchievement.ToString() + "|" + completeDailyAchievement.ToString() + "|" + dailyAchievementDateTime.ToString();

        //Debug daily achievement detail data
        Debug.Log("Daily Achievement Detail Data: " + dailyAchievementDetailString);

        //save with defined key
        SaveManager.SetKey(DataKey.KEY_DAILY_ACHIEVEMENT_DETAIL, dailyAchievementDetailString);

        //save data to persistent storage
        SaveManager.SaveKey();

        //extra : display small loading indication while saving data
        StartCoroutine("SavingIndication");
    }

    public void SaveSceneCountData()
    {
        string sceneCountDataString = string.Empty;

        //obtain clone instance of dictionary array
        Dictionary<string, int> tempDict = new Dictionary<string, int>(SceneManager.GetInstance().GetAllSceneCount());
        
        //list keys on dictionary aray
        List<string> tempKeyList = new List<string>(tempDict.Keys);

        //convert dictionary array into: "key,value|" , convert again into: "key,value" during loading
        for (int i = 0; i < tempKeyList.Count; i++)
        {
            if (i == tempKeyList.Count - 1)
            {
                sceneCountDataString += tempKeyList[i] + "," + tempDict[tempKeyList[i]].ToString();
                break;
            }

            sceneCountDataString += tempKeyList[i] + "," + tempDict[tempKeyList[i]].ToString() + "|";
        }

        //debug 
        Debug.Log("Scene Count Data: " + sceneCountDataString);

        //save with defined key
        SaveManager.SetKey(DataKey.KEY_SCENE_COUNT_DATA, sceneCountDataString);

        //save data to persistent storage
        SaveManager.SaveKey();

        //extra : display small loading indication while saving data
        StartCoroutine("SavingIndication");
    }

    public void SaveTipData()
    {
        string tipData = string.Empty;

        if (SaveManager.GetKey<string>(DataKey.KEY_TIPS_DATA) == null)     //when to initilize default setting loadAllTipTrue(), loadtipData().
        {
            TipBoxData.Instance.HomeMenu = 0;
            TipBoxData.Instance.PlayMenu = 0;
            TipBoxData.Instance.Setting = 0;
            TipBoxData.Instance.CurrencyShop = 0;
            TipBoxData.Instance.ExhibitionSingle = 0;
            TipBoxData.Instance.ExhibitionDouble = 0;
            TipBoxData.Instance.SelectTournament = 0;
            TipBoxData.Instance.TournamentCompetitors = 0;
            TipBoxData.Instance.MultiplayerLocal = 0;
            TipBoxData.Instance.MultiplayerOnline = 0;
            TipBoxData.Instance.CustoMe = 0;
            TipBoxData.Instance.Training = 0;
            TipBoxData.Instance.OverallStat = 0;
            TipBoxData.Instance.JSShop = 0;
        }
        tipData = TipBoxData.Instance.HomeMenu.ToString() + "|" + TipBoxData.Instance.PlayMenu.ToString() + "|" +
                  TipBoxData.Instance.Setting.ToString() + "|" + TipBoxData.Instance.CurrencyShop.ToString() + "|" +
                  TipBoxData.Instance.ExhibitionSingle.ToString() + "|" + TipBoxData.Instance.ExhibitionDouble.ToString() + "|" +
                  TipBoxData.Instance.SelectTournament.ToString() + "|" +TipBoxData.Instance.TournamentCompetitors.ToString() + "|" +
                  TipBoxData.Instance.MultiplayerLocal.ToString() + "|" + TipBoxData.Instance.MultiplayerOnline.ToString() + "|" +
                  TipBoxData.Instance.CustoMe.ToString() + "|" + TipBoxData.Instance.Training.ToString() + "|" +
                  TipBoxData.Instance.OverallStat.ToString() + "|" + TipBoxData.Instance.JSShop.ToString();
        
        //Debug tip data
        Debug.Log("Tip Data: " + tipData);

        //save with defined key
        SaveManager.SetKey(DataKey.KEY_TIPS_DATA, tipData);

        //save data to persistent storage
        SaveManager.SaveKey();
    }

    public void SaveIAPData()
    {
        Debug.Log("IAPData : " + iapData.GetIAPHistoryData());

        //save with defined key
        SaveManager.SetKey(DataKey.KEY_IAP_DATA, iapData.GetIAPHistoryData());

        //save data to persistent storage
        SaveManager.SaveKey();

        //extra : display small loading indication while saving data
        StartCoroutine("SavingIndication");
    }

    public void SaveUnlockedCharacterData()
    {
        string unlockedCharacterString = string.Empty;

        //reset all unlockables to false, prevent bug
        CharacterDataController characterController = new CharacterDataController();
        characterController.LoadAllCharacterData();

        foreach (var item in characterController.GetCharacterDataList())
        {
            item.IsUnlocked = false;
        }

        for (int i = 0; i < unlockedCharacterList.Count; i++)
        {
            //unlock all required character into true, so any brand new installation will have True state
            characterController.LoadCharacterByID(unlockedCharacterList[i]);
            characterController.GetCharacterData().IsUnlocked = true;

            //no separator at last loop
            if (i == unlockedCharacterList.Count - 1)
            {
                unlockedCharacterString += unlockedCharacterList[i].ToString();
                break;
            }

            //compile string
            unlockedCharacterString += unlockedCharacterList[i].ToString() + "|";
        }

        characterController.ClearLoadedData();

        //Debug unlocked character data
        Debug.Log("Unlocked character Data: " + unlockedCharacterString);

        //save with defined key
        SaveManager.SetKey(DataKey.KEY_UNLOCKED_CHARACTER_DATA, unlockedCharacterString);

        //save data to persistent storage
        SaveManager.SaveKey();

        //extra : display small loading indication while saving data
        StartCoroutine("SavingIndication");
    }

    /// <summary>
    /// Display small savind indication at bottom-left of screen
    /// Provide as much as feedback to user during gameplay
    /// </summary>
    public IEnumerator SavingIndication()
    {
        //preventing 'redudant' indication
        if (isSaving)
        {
            yield break;
        }

        //Preventing indication appearance in wrong scene (will happen when back to main menu), causing crash
        GameObject uiCamera = GameObject.FindGameObjectWithTag("UICamera");
        if (uiCamera != null)
        {
            isSaving = true;

            //display time is random, from 0.5s to 2 second
            float displayTime = UnityEngine.Random.Range(0.5f, 2.0f);

            //create template object
            UnityEngine.Object obj = Resources.Load("Prefabs/Ui/Share/LoadingIndicator", typeof(GameObject)) as GameObject;
            GameObject indicator = Instantiate(obj) as GameObject;

            Canvas indicatorCanvas = indicator.GetComponent<Canvas>();

            //assign UI camera into instantiate 
            indicatorCanvas.worldCamera = uiCamera.camera;

            //time indication being displayed
            yield return new WaitForSeconds(displayTime);

            //cleanup
            obj = null;
            Destroy(indicator);
            indicatorCanvas = null;
            uiCamera = null;

            isSaving = false;
        }
        else
        {
            yield break;
        }
    }

    #endregion
}
