/*
 * Covers startup and persistence: first-launch defaults, clamping and change events on the
 * currency and energy setters, character unlocks as DataManager sees them, the logout-time check,
 * and scene visit counting. Each test changes state through PlayerDataManager or by loading
 * scenes, then calls Relaunch or Engine.Reset and reads through the fresh instances to check what
 * was kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class BootTests : GameTest
    {
        [Fact]
        public void FirstLaunchWritesDefaultsAndRelaunchReadsThemBack()
        {
            DataManager data = DataManager.Instance;
            PlayerDataManager player = PlayerDataManager.Instance;

            Assert.Equal(15000, player.JSCoin);
            Assert.Equal(1000, player.JSGold);
            Assert.Equal(100, player.Energy);
            Assert.Equal(new List<int> { 100, 200, 300, 400 }, player.purchasedItemList);
            // Assert.Equal on lists compares order too, so the eight starting characters must come
            // back in exactly this order.
            Assert.Equal(new List<int> { 26, 30, 12, 6, 16, 10, 29, 25 }, player.unlockedCharacterList);
            Assert.Equal(32, data.GetCharacterDataList().Count);
            Assert.Equal(16, data.GetStadiumDataList().Count);
            Assert.Equal(0, data.GetCharacterDataById(0).ID);
            // A first launch must have written the account data under its key, or the relaunch
            // below would have nothing to read.
            Assert.NotNull(SaveManager.GetKey<string>(DataKey.KEY_ACCOUNT_DATA));

            player.JSCoin = 1234;
            // Raising stat 1 by 5 is expected to read back after relaunch as an Offense of 35.
            player.UpdatePlayerStat(1, 5);
            // The whole saved profile is captured before relaunch and compared after it, so any
            // field lost or changed in the round trip fails the test.
            string profile = player.dataController.GetAllData();
            Relaunch();

            player = PlayerDataManager.Instance;
            Assert.Equal(1234, player.JSCoin);
            Assert.Equal(1000, player.JSGold);
            Assert.Equal(35, player.characterData.Offense);
            Assert.Equal(profile, player.dataController.GetAllData());
            // Assert.Same requires the player's character data and DataManager's current character
            // to be one object.
            Assert.Same(player.characterData, DataManager.Instance.GetThisCharacterData());
            Assert.True(player.IsValidDateTime);
        }

        [Fact]
        public void CurrencyAndEnergySettersClampAndNotify()
        {
            PlayerDataManager player = PlayerDataManager.Instance;
            // Each list records every value handed to its change event, which shows which sets
            // fire an event and which do not.
            List<int> coins = new List<int>(), energy = new List<int>();
            player.OnJSCoinValueChanged += coins.Add;
            player.OnConditionValueChanged += energy.Add;

            player.JSCoin = 100000;   // a total over the cap is cut to it
            Assert.Equal(99999, player.JSCoin);
            player.JSCoin = -50;
            Assert.Equal(0, player.JSCoin);
            // Setting 100000 fails here but 99999 from zero succeeds next, so an oversized total
            // is cut to the cap only within the allowance.
            player.JSCoin = 100000;   // more than the reload allowance at once is refused
            Assert.Equal(0, player.JSCoin);
            player.JSCoin = 99999;
            player.Energy = 150;
            Assert.Equal(100, player.Energy);
            player.Energy = -3;

            // The refused set fires no event, so only three coin values appear: the capped 99999,
            // the floored 0 and the accepted 99999.
            Assert.Equal(new List<int> { 99999, 0, 99999 }, coins);
            Assert.Equal(new List<int> { 100, 0 }, energy);
            Relaunch();
            Assert.Equal(99999, PlayerDataManager.Instance.JSCoin);
            // The clamped values, not the requested ones, are what persist.
            Assert.Equal(0, PlayerDataManager.Instance.Energy);
        }

        [Fact]
        public void UnlockedCharacterShowsInDataManagersList()
        {
            DataManager data = DataManager.Instance;
            Assert.False(data.GetCharacterDataById(1).IsUnlocked);
            Assert.True(data.GetCharacterDataById(25).IsUnlocked);
            // The CHINA check becomes true only after both 1 and 2 are unlocked, so the test
            // treats those two IDs as that country's pair.
            Assert.False(data.CheckIfBothCharacterUnlocked(Country.CHINA));

            PlayerDataManager.Instance.AddUnlockedCharacterData(1);
            PlayerDataManager.Instance.AddUnlockedCharacterData(2);

            Assert.True(data.GetCharacterDataById(1).IsUnlocked);
            Assert.True(data.CheckIfBothCharacterUnlocked(Country.CHINA));
            Relaunch();
            Assert.True(DataManager.Instance.GetCharacterDataById(2).IsUnlocked);
            Assert.Contains(1, PlayerDataManager.Instance.unlockedCharacterList);
        }

        [Fact]
        public void TamperCheckFlagsALogoutTimeInTheFutureOnly()
        {
            PlayerDataManager.Instance.Energy = 50;
            Relaunch();
            Assert.True(PlayerDataManager.Instance.IsValidDateTime);

            // The account data is saved explicitly so the reset loads a logout time one day ahead.
            PlayerDataManager.Instance.accountData.lastLogoutTime = DateTime.Now.AddDays(1);
            PlayerDataManager.Instance.SaveAccountData();
            Engine.Reset();

            Assert.False(PlayerDataManager.Instance.IsValidDateTime);
        }

        [Fact]
        public void SceneLoadingCountsVisitsAndSavesThem()
        {
            DataManager data = DataManager.Instance;
            LoadScene("LockerRoom");
            LoadScene("MainMenu");
            LoadScene("LockerRoom");

            Assert.Equal(2, SceneManager.GetInstance().GetSceneCount("LockerRoom"));
            Assert.Equal(1, SceneManager.GetInstance().GetSceneCount("MainMenu"));
            // After LockerRoom, MainMenu, LockerRoom the previous level is MainMenu, and going
            // back makes it the next level.
            Assert.Equal("MainMenu", SceneManager.GetInstance().GetPreviousLevel());
            SceneManager.GetInstance().BackToPrevious();
            Assert.Equal("MainMenu", SceneManager.GetInstance().GetNextLevel());

            // The counts are saved on the next load.
            LoadScene("MainMenu");
            Relaunch();
            PlayerDataManager player = PlayerDataManager.Instance;
            // The LockerRoom count of 2 survives relaunch because the MainMenu load before it
            // saved the counts.
            Assert.Equal(2, SceneManager.GetInstance().GetSceneCount("LockerRoom"));
        }
    }
}
