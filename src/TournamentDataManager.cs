/*
 * The player's tournament, kept across scenes and saved: the running event and its round, the
 * bracket (every opponent drawn, and those still in, the challenger first), the result of the
 * match just played until MatchEnd turns it into progress, the story to show, the counts per
 * tournament kind, the JS points that rank the player among the characters, and the days the
 * World Cup was played. A final against a character the player has not unlocked is the showdown
 * that unlocks it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class TournamentDataManager : MonoBehaviour
{
    private static TournamentDataManager instance;

    private readonly int energyUsed = 10;
    private readonly int[] rewardCoin = { 500, 1000, 1500, 2000, 500 };
    private readonly int[] rewardGold = { 5, 10, 20, 50, 5 };
    private readonly int[] matchPoint = { 10, 20, 40, 80, 10 };

    private bool isPlaying;
    private DateTime currentDate;
    private TournamentPlaces currentPlaces = TournamentPlaces.None;
    private bool isWin;
    private bool isMatchEnded;
    private bool isGetReward;
    private StoryState storyState = StoryState.DEFAULT;
    private int unlockCharacter;
    private TournamentEventInfo currentEventInfo;

    private List<int> fullList = new List<int>();
    private List<int> currentList = new List<int>();
    private List<string> worldCupFinishedList = new List<string>();

    private int totalWin;
    private int jsPoint;
    private int[] totalPlay = new int[5];
    private int[] totalWinByType = new int[5];
    private int[] totalLose = new int[5];

    public static TournamentDataManager GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("~TournamentDataManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<TournamentDataManager>();

            instance.LoadTournamentData();
            instance.LoadTournamentCount();
            instance.LoadWorldCupFinished();
            instance.LoadEventInfo();
            instance.LoadFullList();
            instance.LoadCurrentList();
        }
        return instance;
    }

    #region Save and load

    private static void Save(string _key, string _value)
    {
        SaveManager.SetKey(_key, _value);
        SaveManager.SaveKey();
    }

    private static List<int> ParseList(string _data)
    {
        List<int> list = new List<int>();

        if (!string.IsNullOrEmpty(_data))
        {
            foreach (string item in _data.Split('|'))
            {
                list.Add(int.Parse(item));
            }
        }
        return list;
    }

    public void LoadTournamentData()
    {
        string data = SaveManager.GetKey<string>(DataKey.KEY_TOURNAMENT_DATA);

        if (data == null)
        {
            return;
        }

        string[] temp = data.Split('|');
        isPlaying = bool.Parse(temp[0]);
        currentDate = DateTime.ParseExact(temp[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
        currentPlaces = (TournamentPlaces)int.Parse(temp[2]);
        isWin = bool.Parse(temp[3]);
        isMatchEnded = bool.Parse(temp[4]);
        isGetReward = bool.Parse(temp[5]);
        storyState = (StoryState)int.Parse(temp[6]);
        unlockCharacter = int.Parse(temp[7]);
    }

    public void SaveTournamentData()
    {
        Save(DataKey.KEY_TOURNAMENT_DATA, isPlaying + "|" + currentDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "|" +
            (int)currentPlaces + "|" + isWin + "|" + isMatchEnded + "|" + isGetReward + "|" + (int)storyState + "|" + unlockCharacter);
    }

    public void LoadTournamentCount()
    {
        List<int> counts = ParseList(SaveManager.GetKey<string>(DataKey.KEY_TOURNAMENT_COUNT));

        if (counts.Count == 0)
        {
            return;
        }

        totalWin = counts[0];
        jsPoint = counts[1];

        for (int i = 0; i < totalPlay.Length; i++)
        {
            totalPlay[i] = counts[2 + i * 3];
            totalWinByType[i] = counts[3 + i * 3];
            totalLose[i] = counts[4 + i * 3];
        }
    }

    public void SaveTournamentCount()
    {
        List<string> counts = new List<string>();
        counts.Add(totalWin.ToString());
        counts.Add(jsPoint.ToString());

        for (int i = 0; i < totalPlay.Length; i++)
        {
            counts.Add(totalPlay[i].ToString());
            counts.Add(totalWinByType[i].ToString());
            counts.Add(totalLose[i].ToString());
        }

        Save(DataKey.KEY_TOURNAMENT_COUNT, string.Join("|", counts.ToArray()));
    }

    public void LoadWorldCupFinished()
    {
        string data = SaveManager.GetKey<string>(DataKey.KEY_WORLD_CUP_FINISHED);
        worldCupFinishedList = string.IsNullOrEmpty(data) ? new List<string>() : new List<string>(data.Split('|'));
    }

    /// <summary>
    /// Whether the World Cup was played on the day ("dd/MM/yyyy").
    /// </summary>
    public bool CheckWorldCupFinished(string _date)
    {
        return worldCupFinishedList.Contains(_date);
    }

    public void LoadEventInfo()
    {
        List<int> data = ParseList(SaveManager.GetKey<string>(DataKey.KEY_TOURNAMENT_EVENT));

        if (data.Count == 5)
        {
            currentEventInfo = new TournamentEventInfo(data[0], (Country)data[1], (TournamentType)data[2], data[3], (TournamentPlaces)data[4]);
        }
    }

    public void SaveEventInfo()
    {
        if (currentEventInfo != null)
        {
            Save(DataKey.KEY_TOURNAMENT_EVENT, currentEventInfo.GetId() + "|" + (int)currentEventInfo.GetCountry() + "|" +
                (int)currentEventInfo.GetEventType() + "|" + currentEventInfo.GetCost() + "|" + (int)currentEventInfo.GetCurrentPlaces());
        }
    }

    public void LoadFullList()
    {
        fullList = ParseList(SaveManager.GetKey<string>(DataKey.KEY_TOURNAMENT_FULL_LIST));
    }

    public void SaveFullList()
    {
        Save(DataKey.KEY_TOURNAMENT_FULL_LIST, string.Join("|", fullList.ConvertAll(x => x.ToString()).ToArray()));
    }

    public void LoadCurrentList()
    {
        currentList = ParseList(SaveManager.GetKey<string>(DataKey.KEY_TOURNAMENT_CURRENT_LIST));
    }

    public void SaveCurrentList()
    {
        Save(DataKey.KEY_TOURNAMENT_CURRENT_LIST, string.Join("|", currentList.ConvertAll(x => x.ToString()).ToArray()));
    }

    private void SaveAll()
    {
        SaveTournamentData();
        SaveTournamentCount();
        SaveEventInfo();
        SaveFullList();
        SaveCurrentList();
    }

    #endregion

    #region Progress

    /// <summary>
    /// Starts the event: the bracket begins at its starting places on the given day.
    /// </summary>
    public void SetProgress(bool _isPlaying, DateTime _date, TournamentPlaces _places, TournamentEventInfo _eventInfo)
    {
        isPlaying = _isPlaying;
        currentDate = _date.Date;
        currentPlaces = _places;
        currentEventInfo = _eventInfo;
        isWin = false;
        isMatchEnded = false;
        isGetReward = false;
        storyState = StoryState.DEFAULT;
        totalPlay[(int)_eventInfo.GetEventType()]++;
    }

    /// <summary>
    /// Ends the running tournament and clears its bracket.
    /// </summary>
    public void ResetProgress()
    {
        isPlaying = false;
        isMatchEnded = false;
        currentPlaces = TournamentPlaces.None;
        unlockCharacter = 0;
        fullList.Clear();
        currentList.Clear();
    }

    /// <summary>
    /// The opponents drawn for the bracket, the challenger of the first round first. When the last
    /// one is a character the player has not unlocked, the final against it is the showdown.
    /// </summary>
    public void SetOpponentList(List<int> _opponents)
    {
        fullList = new List<int>(_opponents);
        currentList = new List<int>(_opponents);

        int last = _opponents.Count > 0 ? _opponents[_opponents.Count - 1] : 0;
        unlockCharacter = PlayerDataManager.Instance.unlockedCharacterList.Contains(last) ? 0 : last;
    }

    public List<int> GetFullList()
    {
        return fullList;
    }

    public List<int> GetCurrentList()
    {
        return currentList;
    }

    /// <summary>
    /// Records the result of the match just played, for the result screen and for MatchEnd.
    /// </summary>
    public void SetIsWin(bool _isWin)
    {
        isWin = _isWin;
        isMatchEnded = true;
        isGetReward = false;
        SaveTournamentData();
    }

    /// <summary>
    /// Turns the match just played into progress, once. A win takes the player to the next round
    /// (the other pairings go to the stronger character, the character at stake always goes
    /// through) or, after the final, wins the tournament; a loss ends it.
    /// </summary>
    public void UpdateProgress()
    {
        if (!isPlaying || !isMatchEnded)
        {
            return;
        }

        isMatchEnded = false;
        int type = (int)currentEventInfo.GetEventType();

        if (isWin)
        {
            jsPoint += matchPoint[type];
            currentList.RemoveAt(0);
            currentPlaces = (TournamentPlaces)((int)currentPlaces / 2);

            List<int> winners = new List<int>();
            for (int i = 0; i + 1 < currentList.Count; i += 2)
            {
                bool keepSecond = currentList[i + 1] == unlockCharacter ||
                    (currentList[i] != unlockCharacter && DataManager.Instance.GetCharacterDataById(currentList[i + 1]).Level > DataManager.Instance.GetCharacterDataById(currentList[i]).Level);
                winners.Add(keepSecond ? currentList[i + 1] : currentList[i]);
            }
            currentList = winners;

            if (currentPlaces == TournamentPlaces.None)
            {
                totalWin++;
                totalWinByType[type]++;
                EndTournament();
            }
        }
        else
        {
            totalLose[type]++;
            EndTournament();
        }

        SaveAll();
    }

    private void EndTournament()
    {
        if (currentEventInfo.GetEventType() == TournamentType.World_Cup)
        {
            worldCupFinishedList.Add(currentDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
            Save(DataKey.KEY_WORLD_CUP_FINISHED, string.Join("|", worldCupFinishedList.ToArray()));
        }

        ResetProgress();
    }

    public bool GetIsPlaying()
    {
        return isPlaying;
    }

    public bool GetIsWin()
    {
        return isWin;
    }

    public void SetIsGetReward(bool _isGetReward)
    {
        isGetReward = _isGetReward;
    }

    /// <summary>
    /// The current match is the final.
    /// </summary>
    public bool CheckIsShowDown()
    {
        return isPlaying && currentPlaces == TournamentPlaces.Final;
    }

    /// <summary>
    /// The current match is the showdown against the character at stake.
    /// </summary>
    public bool GetIsUnlocking()
    {
        return CheckIsShowDown() && unlockCharacter != 0 && GetCurrentChallenger() == unlockCharacter;
    }

    public int GetUnlockedCharacter()
    {
        return unlockCharacter;
    }

    public DateTime GetCurrentDate()
    {
        return currentDate;
    }

    public TournamentEventInfo GetCurrentEventInfo()
    {
        return currentEventInfo;
    }

    public Country GetCountry()
    {
        return currentEventInfo != null ? currentEventInfo.GetCountry() : Country.NONE;
    }

    public TournamentPlaces GetCurrentPlaces()
    {
        return currentPlaces;
    }

    public int GetCurrentChallenger()
    {
        return currentList.Count > 0 ? currentList[0] : 0;
    }

    public int GetEnergyUsed()
    {
        return energyUsed;
    }

    /// <summary>
    /// 11 points a game in the Open and the Grand Prix, 21 in the Master Series and the World Cup.
    /// </summary>
    public int GetWinningScore()
    {
        TournamentType type = currentEventInfo != null ? currentEventInfo.GetEventType() : TournamentType.Open;
        return type == TournamentType.Master_Series || type == TournamentType.World_Cup ? 21 : 11;
    }

    /// <summary>
    /// JS Coin for each match won.
    /// </summary>
    public int GetRewardCoin()
    {
        return rewardCoin[(int)currentEventInfo.GetEventType()];
    }

    /// <summary>
    /// JS Gold for winning the final.
    /// </summary>
    public int GetRewardGold()
    {
        return currentPlaces == TournamentPlaces.Final ? rewardGold[(int)currentEventInfo.GetEventType()] : 0;
    }

    public StoryState GetStoryState()
    {
        return storyState;
    }

    public void SetStoryState(StoryState _storyState)
    {
        storyState = _storyState;
        SaveTournamentData();
    }

    #endregion

    #region Ranking and counts

    /// <summary>
    /// A character's JS points: the player's own (ID 0) are earned by winning tournament matches;
    /// another character's come from its level.
    /// </summary>
    public int GetJSPoint(CharacterData _character)
    {
        return _character.ID == 0 ? jsPoint : _character.Level * 100;
    }

    /// <summary>
    /// The player's place among all the characters by JS points, from 1.
    /// </summary>
    public int GetCurrentRank()
    {
        int rank = 1;

        foreach (CharacterData character in DataManager.Instance.GetCharacterDataList())
        {
            if (GetJSPoint(character) > jsPoint)
            {
                rank++;
            }
        }
        return rank;
    }

    public int GetTotalWin()
    {
        return totalWin;
    }

    public void SetTotalWin(int _totalWin)
    {
        totalWin = _totalWin;
    }

    public int GetTotalPlayOpen()
    {
        return totalPlay[(int)TournamentType.Open];
    }

    public int GetTotalWinOpen()
    {
        return totalWinByType[(int)TournamentType.Open];
    }

    public int GetTotalLoseOpen()
    {
        return totalLose[(int)TournamentType.Open];
    }

    public int GetTotalPlayGrand()
    {
        return totalPlay[(int)TournamentType.Grand_Prix];
    }

    public int GetTotalWinGrand()
    {
        return totalWinByType[(int)TournamentType.Grand_Prix];
    }

    public int GetTotalLoseGrand()
    {
        return totalLose[(int)TournamentType.Grand_Prix];
    }

    public int GetTotalPlayMaster()
    {
        return totalPlay[(int)TournamentType.Master_Series];
    }

    public int GetTotalWinMaster()
    {
        return totalWinByType[(int)TournamentType.Master_Series];
    }

    public int GetTotalLoseMaster()
    {
        return totalLose[(int)TournamentType.Master_Series];
    }

    public int GetTotalWinWorldCup()
    {
        return totalWinByType[(int)TournamentType.World_Cup];
    }

    #endregion
}
