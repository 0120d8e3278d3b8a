/*
 * Holds the account fields that are saved as one '|' delimited string. GetBasicAcountData writes
 * the fields in a fixed order, and SetBasicAcountData reads them back by the same positions.
 * userName is the first field, so a name that contains '|' would move every later field along by
 * one. PlayerDataManager builds a fresh instance when nothing is saved yet and saves it straight
 * away.
 */
using UnityEngine;
using System;

public partial class PlayerDataManager
{
    public class AccountData
    {
        public string userName = "JumpSmash15";
        public int jsCoin = 15000;
        public int jsGold = 1000;
        public int energy = 100;
        /// <summary>
        /// Time counted toward the next energy point; on quit PlayerDataManager subtracts the time
        /// elapsed since lastLogoutTime, and it is stored with TimeSpan.ToString and read back with
        /// TimeSpan.Parse.
        /// </summary>
        public TimeSpan lastEnergyTime;
        public DateTime lastLogoutTime = DateTime.Now;
        public DateTime lastLoginTime = DateTime.Now;
        //multiplayer
        public int multiplayerRank;
        //flags
        public bool isFirstTime = true;
        public bool isDefaultPlayerData = true;
        //training
        public bool isTraining;
        public int trainingType;
        public int remainingTime;
        public int totalTime;
        public DateTime trainingLastStarted = DateTime.Now;

        /// <summary>
        /// Replaces the DateTime.Now initializers with the controller's time, so a fresh account
        /// saved before any load carries those times.
        /// </summary>
        public AccountData()
        {
            this.lastLogoutTime = DateTimeController.GetCurrentTime();
            this.lastLoginTime = DateTimeController.GetCurrentTime();
            this.trainingLastStarted = DateTimeController.GetCurrentTime();
        }

        public void SetBasicAcountData(string allData)
        {
            //split using character '|' and store in temporary list
            string[] temp = allData.Split('|');

            // Indexes 0 to 14 must match the order written by GetBasicAcountData; fewer than 15
            // fields throws IndexOutOfRangeException, and a malformed value throws FormatException
            // from Parse after earlier fields were already assigned.
            this.userName = temp[0];
            this.jsCoin = int.Parse(temp[1]);
            this.jsGold = int.Parse(temp[2]);
            this.energy = int.Parse(temp[3]);
            this.lastEnergyTime = TimeSpan.Parse(temp[4]);
            this.lastLoginTime = DateTime.Parse(temp[5]);
            this.lastLogoutTime = DateTime.Parse(temp[6]);
            //multiplayer
            this.multiplayerRank = int.Parse(temp[7]);
            //flags
            this.isFirstTime = bool.Parse(temp[8]);
            this.isDefaultPlayerData = bool.Parse(temp[9]);
            //training
            this.isTraining = bool.Parse(temp[10]);
            this.trainingType = int.Parse(temp[11]);
            this.remainingTime = int.Parse(temp[12]);
            this.totalTime = int.Parse(temp[13]);
            this.trainingLastStarted = DateTime.Parse(temp[14]);
        }

        public string GetBasicAcountData()
        {
            //store user data
            return this.userName + "|" +
                this.jsCoin.ToString() + "|" +
                this.jsGold.ToString() + "|" +
                this.energy.ToString() + "|" +
                this.lastEnergyTime.ToString() + "|" +
                this.lastLoginTime.ToString() + "|" +
                this.lastLogoutTime.ToString() + "|" +
                //multiplayer
                this.multiplayerRank.ToString() + "|" +
                //flags
                this.isFirstTime.ToString() + "|" +
                this.isDefaultPlayerData.ToString() + "|" +
                //training
                this.isTraining.ToString() + "|" +
                this.trainingType.ToString() + "|" +
                this.remainingTime.ToString() + "|" +
                this.totalTime.ToString() + "|" +
                this.trainingLastStarted.ToString();
        }
    }
}
