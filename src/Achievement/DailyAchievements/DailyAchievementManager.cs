/*
 * Loads daily achievement definitions from an XML resource and keeps the player's three current
 * picks in PlayerDataManager.Instance.dailyAchievementDict, each pick being an id mapped to a
 * progress string. GetDailyAchievement loads the definitions on first use. It then returns the
 * saved picks, or rolls new ones once the stored UTC date is a past day.
 * UpdateDailyAchivementsProgress goes through it, adds one match's counts, caps each value at its
 * target, pays coins on completion and saves. The definition list is static, while the picks, date
 * and the claimed and first-time flags live on PlayerDataManager.
 */
using Achievement.DailyAchievements;
using System.Collections.Generic;
using UnityEngine;

namespace Achievement.DailyAchievements
{
    public class DailyAchievementManager : MonoBehaviour
    {
        /// <summary>
        /// Shared entry point; the definition list below is static, so any instance reads the same
        /// loaded definitions.
        /// </summary>
        public static readonly DailyAchievementManager Instance = new DailyAchievementManager();

        /// <summary>
        /// Null until InitDailyAchievement succeeds, and IsListLoaded treats null as not loaded.
        /// GenerateRandomAchievement and UpdateDailyAchivementsProgress index it directly, so it
        /// must be loaded before they run.
        /// </summary>
        private static List<DailyAchievement> dailyAchievementList;

        /// <summary>
        /// Reads the container from the XML/DailyAchievements resource. On a null result it returns
        /// false and leaves any list already held untouched, so a later call can try again.
        /// </summary>
        public bool InitDailyAchievement() {
            DailyAchievementContainer dailyAchievementContainer = XMLController.LoadByResources<DailyAchievementContainer>("XML/DailyAchievements");
            if (dailyAchievementContainer != null) {
                Debug.Log(dailyAchievementContainer.dailyAchivementList[0].name);
                foreach (DailyAchievement dailyAchievement in dailyAchievementContainer.dailyAchivementList) {
                    Debug.Log(dailyAchievement.name);
                }
                // The container's list becomes the single source of definitions for every later
                // lookup.
                dailyAchievementList = dailyAchievementContainer.dailyAchivementList;
                return true;
            }
            return false;
        }

        // The list loads on first use, so the match end can update progress in a process that has
        // not shown the menu's popup yet.
        private bool IsListLoaded() {
            // The || short-circuit runs InitDailyAchievement only while the list is null, so after
            // a failure each call tries the load again.
            return dailyAchievementList != null || InitDailyAchievement();
        }

        /// <summary>
        /// If the definitions cannot be loaded, returns the saved dictionary as is. A non-empty
        /// dictionary on a new day is replaced with fresh picks, and the date and flags are reset;
        /// on the same day it comes back unchanged. An empty dictionary gets fresh picks, but that
        /// branch saves only the dictionary and leaves the stored date and flags as they were.
        /// </summary>
        public Dictionary<string, string> GetDailyAchievement() {
            if (!IsListLoaded()) {
                return PlayerDataManager.Instance.dailyAchievementDict;
            }
            bool NewDay = CheckIsNewDay();
            if (PlayerDataManager.Instance.dailyAchievementDict.Count > 0) {
                if (NewDay) {
                    Debug.Log("Is new day. Refresh Achievements");
                    // Fresh picks start every progress value at "0", so the previous day's
                    // progress is discarded.
                    PlayerDataManager.Instance.dailyAchievementDict = GenerateRandomAchievement();
                    //refresh complete and first time
                    RefreshDailyAchievementDetailData();
                    //save
                    PlayerDataManager.Instance.SaveDailyAchievementData();
                    return PlayerDataManager.Instance.dailyAchievementDict;
                } else {
                    Debug.Log("Not new day. Continue old Achievements");
                    return PlayerDataManager.Instance.dailyAchievementDict;
                }
            } else {
                Debug.Log("List is empty. Fill in with achievements");
                PlayerDataManager.Instance.dailyAchievementDict = GenerateRandomAchievement();
                PlayerDataManager.Instance.SaveDailyAchievementData();
                return PlayerDataManager.Instance.dailyAchievementDict;
            }
        }

        /// <summary>
        /// Picks three distinct definitions at random and maps each id to "0". A draw repeats until
        /// its index is usable: without FullGameUnlock any entry whose availability is Premium,
        /// ignoring case, is rejected, and an index already in storeRandomNumber is rejected.
        /// Example with five definitions: 2 is drawn, then 2 again (redrawn), then 4, then 0,
        /// giving three ids. The loop finishes only if at least three usable definitions exist.
        /// </summary>
        public Dictionary<string, string> GenerateRandomAchievement() {
            Dictionary<string, string> achievementsList = new Dictionary<string, string>();
            List<int> storeRandomNumber = new List<int>();
            bool duplicated = true;
            // Set only inside the not-unlocked branch; for an unlocked player it stays false, so
            // premium entries pass.
            bool cantUsePremium = false;
            int randomResult = 0;
            for (int i = 0; i < 3; i++) {
                while (duplicated) {
                    randomResult = Random.Range(0, dailyAchievementList.Count);
                    if (!PlayerDataManager.Instance.FullGameUnlock) {
                        if (dailyAchievementList[randomResult].availability.Equals("Premium", System.StringComparison.OrdinalIgnoreCase)) {
                            cantUsePremium = true;
                            Debug.Log("Not premium, Achievement " + randomResult + " cannot be used");
                        }else {
                            cantUsePremium = false;
                        }
                    }
                    if (!cantUsePremium) {
                        // The first pick has nothing to clash with, so it is accepted at once.
                        if (achievementsList.Count == 0) {
                            break;
                        }
                        // Leaves duplicated true if any stored index matches, since the break
                        // keeps it, and false only when all differ, which ends the while loop.
                        for (int x = 0; x < storeRandomNumber.Count; x++) {
                            if (randomResult == storeRandomNumber[x]) {
                                Debug.Log("Duplicate found. Random another number");
                                duplicated = true;
                                break;
                            } else {
                                duplicated = false;
                            }
                        }
                    }
                    Debug.Log("Random : " + randomResult);
                }
                Debug.Log("Store Random : " + randomResult);
                storeRandomNumber.Add(randomResult);
                achievementsList.Add(dailyAchievementList[randomResult].id, "0");
                // Re-armed so the next pick's while loop draws at least once.
                duplicated = true;
            }
            return achievementsList;
        }

        /// <summary>
        /// Reports the flag that RefreshDailyAchievementDetailData sets on a new day and
        /// SetCheckedToday clears.
        /// </summary>
        public bool CheckIsFirstTimeOfTheDay() {
            if (PlayerDataManager.Instance.loadFirstTimeDailyAchievement) {
                return true;
            } else {
                return false;
            }
        }

        public void SetCheckedToday() {
            PlayerDataManager.Instance.loadFirstTimeDailyAchievement = false;
            Debug.Log("Save Daily Achievement Detail : FirstTime = " + PlayerDataManager.Instance.loadFirstTimeDailyAchievement);
            //save
            PlayerDataManager.Instance.SaveDailyAchievementDetailData();
        }

        /// <summary>
        /// Reports the claim flag that SetClaimReward sets and a new day clears.
        /// </summary>
        public bool CheckIsClaimReward() {
            if (PlayerDataManager.Instance.completeDailyAchievement) {
                return true;
            } else {
                return false;
            }
        }

        private void SetClaimReward() {
            PlayerDataManager.Instance.completeDailyAchievement = true;
            Debug.Log("Save Daily Achievement Detail : Complete Daily = " + PlayerDataManager.Instance.completeDailyAchievement);
            //save
            PlayerDataManager.Instance.SaveDailyAchievementDetailData();
        }

        /// <summary>
        /// Pays 50 of type 1, which GiveReward adds as JSGold, then marks the claim and saves. It
        /// checks neither the claim flag nor the picks' completion.
        /// </summary>
        public void ClaimRewards() {
            GiveReward(50, 1);
            SetClaimReward();
        }

        /// <summary>
        /// Linear scan by id, ignoring case; returns null when the list cannot be loaded or no id
        /// matches.
        /// </summary>
        public DailyAchievement GetAchievementData(string _id) {
            if (!IsListLoaded()) {
                return null;
            }
            for (int i = 0; i < dailyAchievementList.Count; i++) {
                if (_id.Equals(dailyAchievementList[i].id, System.StringComparison.OrdinalIgnoreCase)) {
                    return dailyAchievementList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Both strings must parse and be equal: "3" and "3" give true, while "2" and "3", or any
        /// unparsable value, give false. Equality suffices because progress is stored as the target
        /// string once the target is reached.
        /// </summary>
        public bool CheckIsDailyCompleted(string _progressCount, string _totalCount) {
            int progressCount;
            int totalCount;
            if (int.TryParse(_progressCount, out progressCount) && int.TryParse(_totalCount, out totalCount)) {
                if (progressCount == totalCount) {
                    return true;
                } else {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// GetDailyAchievement runs first, so a new day rolls fresh picks before anything is
        /// counted. A pick already equal to its target is copied; the rest gain the smash or
        /// supershot count, or one for a win. Example: target "5", stored "3", SmashCount 4 gives
        /// 7, which is stored as "5" and pays the reward. Returns true only when some pick reached
        /// its target in this call.
        /// </summary>
        public bool UpdateDailyAchivementsProgress(DailyAchievementProgressData _progressData) {
            Debug.Log("Daily Achievement Manager: Updating Daily Achievement Progress");
            bool achievementComplete = false;
            bool allComplete = true;
            // Built separately because tempList cannot be changed while it is enumerated; it
            // replaces the saved dictionary afterwards.
            Dictionary<string, string> finalList = new Dictionary<string, string>();
            DailyAchievement tempAchievement = new DailyAchievement();
            Dictionary<string, string> tempList = GetDailyAchievement();
            //======================Achievement Count Update========================
            int result = 0;
            foreach (KeyValuePair<string, string> entry in tempList) {
                for (int x = 0; x < dailyAchievementList.Count; x++) {
                    if (entry.Key.Equals(dailyAchievementList[x].id, System.StringComparison.OrdinalIgnoreCase)) {
                        tempAchievement = dailyAchievementList[x];
                        break;
                    }
                }
                // A pick already at its target pays nothing more, so each pick's reward is paid
                // once.
                if (entry.Value.Equals(tempAchievement.count, System.StringComparison.OrdinalIgnoreCase)) {
                    finalList.Add(entry.Key, tempAchievement.count);
                } else {
                    allComplete = false;
                    result = 0;
                    // Only SmashCount, SupershotCount, WinGameCount and WinTournamentCount are
                    // handled, ignoring case. A pick of any other type is not added to finalList
                    // and drops out when saved.
                    if (tempAchievement.achievementType.Equals("SmashCount", System.StringComparison.OrdinalIgnoreCase)) {
                        result = int.Parse(entry.Value) + _progressData.SmashCount;
                        // Reaching or passing the target stores the target string, not the sum,
                        // which keeps the equality checks working.
                        if (result >= int.Parse(tempAchievement.count)) {
                            finalList.Add(entry.Key, tempAchievement.count);
                            //Claim Reward
                            GiveReward(int.Parse(tempAchievement.reward), 0);
                            achievementComplete = true;
                        }else {
                            finalList.Add(entry.Key, result.ToString());
                        }
                    } else if (tempAchievement.achievementType.Equals("SupershotCount", System.StringComparison.OrdinalIgnoreCase)) {
                        result = int.Parse(entry.Value) + _progressData.SupershotCount;
                        if (result >= int.Parse(tempAchievement.count)) {
                            finalList.Add(entry.Key, tempAchievement.count);
                            //Claim Reward
                            GiveReward(int.Parse(tempAchievement.reward), 0);
                            achievementComplete = true;
                        } else {
                            finalList.Add(entry.Key, result.ToString());
                        }
                    } else if (tempAchievement.achievementType.Equals("WinGameCount", System.StringComparison.OrdinalIgnoreCase)) {
                        result = int.Parse(entry.Value);
                        if (_progressData.WinGame) {
                            result = result + 1;
                        }
                        if (result >= int.Parse(tempAchievement.count)) {
                            finalList.Add(entry.Key, tempAchievement.count);
                            //Claim Reward
                            GiveReward(int.Parse(tempAchievement.reward), 0);
                            achievementComplete = true;
                        } else {
                            finalList.Add(entry.Key, result.ToString());
                        }
                    } else if (tempAchievement.achievementType.Equals("WinTournamentCount", System.StringComparison.OrdinalIgnoreCase)) {
                        result = int.Parse(entry.Value);
                        if (_progressData.WinTournament) {
                            result = result + 1;
                        }
                        if (result >= int.Parse(tempAchievement.count)) {
                            finalList.Add(entry.Key, tempAchievement.count);
                            //Claim Reward
                            GiveReward(int.Parse(tempAchievement.reward), 0);
                            achievementComplete = true;
                        } else {
                            finalList.Add(entry.Key, result.ToString());
                        }
                    }
                }
            }
            //update saved data
            if (!allComplete) {
                // Saving happens only when some pick was unfinished. If all were complete already,
                // nothing is written and false is returned.
                UpdateProgress(finalList);
                //if one or more than one achievement complete
                if (achievementComplete) {
                    return true;
                } else {
                    return false;
                }
            } else {
                //if all achievement already completed
                return false;
            }
        }

        private void UpdateProgress(Dictionary<string, string> _tempDict) {
            Debug.Log("UPDATE DAILY ACHIEVEMENT PROGRESS");
            PlayerDataManager.Instance.dailyAchievementDict = _tempDict;
            PlayerDataManager.Instance.SaveDailyAchievementData();
        }

        /// <summary>
        /// True only when the stored and current UTC calendar days differ and PlayerDataManager
        /// reports a valid date time. Example: stored at 23:50 and now 00:10 the next UTC day gives
        /// true, while two times on one day give false.
        /// </summary>
        private bool CheckIsNewDay()
        {
            System.DateTime now = DateTimeController.GetCurrentUTCTime();
            if (PlayerDataManager.Instance.dailyAchievementDateTime.Date != now.Date) {
                if (PlayerDataManager.Instance.IsValidDateTime) {
                    return true;
                } else {
                    return false;
                }
            } else {
                return false;
            }
        }

        /// <summary>
        /// Stamps the current UTC time that CheckIsNewDay compares against, clears the claim flag,
        /// sets the first-time flag and saves.
        /// </summary>
        private void RefreshDailyAchievementDetailData() {
            PlayerDataManager.Instance.dailyAchievementDateTime = DateTimeController.GetCurrentUTCTime();
            PlayerDataManager.Instance.completeDailyAchievement = false;
            PlayerDataManager.Instance.loadFirstTimeDailyAchievement = true;
            PlayerDataManager.Instance.SaveDailyAchievementDetailData();
        }

        /// <summary>
        /// Type 0 adds JSCoin and type 1 adds JSGold; any other type adds nothing.
        /// </summary>
        private void GiveReward(int _amount, int _type) {
            if (_type == 0) {
                //JSCoin
                CurrencySystemController.Instance.CurrencySystemManager().AddJSCoin(_amount, false);
            } else if (_type == 1) {
                //JSGold
                CurrencySystemController.Instance.CurrencySystemManager().AddJSGold(_amount, false);
            }
        }
    }
}

/// <summary>
/// One match's results for UpdateDailyAchivementsProgress: the two counts are added to progress,
/// and each true win flag adds one. The fields default to zero and false, so any left unset add
/// nothing.
/// </summary>
public class DailyAchievementProgressData
{
    private int smashCount;
    private bool winGame;
    private int supershotCount;
    private bool winTournament;

    public int SmashCount
    {
        get
        {
            return smashCount;
        }

        set
        {
            smashCount = value;
        }
    }

    public bool WinGame
    {
        get
        {
            return winGame;
        }

        set
        {
            winGame = value;
        }
    }

    public int SupershotCount
    {
        get
        {
            return supershotCount;
        }

        set
        {
            supershotCount = value;
        }
    }

    public bool WinTournament
    {
        get
        {
            return winTournament;
        }

        set
        {
            winTournament = value;
        }
    }
}
