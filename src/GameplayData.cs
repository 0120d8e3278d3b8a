/*
 * Holds lifetime match statistics and converts them to and from one '|' delimited string.
 * GetAllData writes eleven fields in the order given in its comment and ends with a trailing '|'.
 * Splitting that string therefore gives a twelfth, empty element, which SetAllData ignores because
 * it reads only indexes 0 to 10. PlayerDataManager updates these fields and recomputes
 * totalGamePlayed and winRate before saving.
 */
using UnityEngine;

public partial class PlayerDataManager
{
    public class GameplayData
    {
        public int totalWin;
        public int totalLose;
        public int totalGamePlayed;
        public int winRate;
        public int ranking;
        /// <summary>
        /// Built from TotalSeconds by PlayerDataManager as hours:minutes:seconds, so 3725 seconds
        /// gives 01:02:05; SetAllData keeps it as a raw string and does not parse it.
        /// </summary>
        public string totalPlayedTime = "00.00.00";
        public int TotalSeconds;

        public int SmashSpeed;
        public int RallyCount;
        public int NetShot;
        public int SmashAttempt;

        public void SetAllData(string allData)
        {
            //split using character '|' and store in temporary list
            string[] temp = allData.Split('|');

            this.totalWin = int.Parse(temp[0]);
            this.totalLose = int.Parse(temp[1]);
            this.totalGamePlayed = int.Parse(temp[2]);
            this.winRate = int.Parse(temp[3]);
            this.ranking = int.Parse(temp[4]);
            this.totalPlayedTime = temp[5];
            this.TotalSeconds = int.Parse(temp[6]);

            this.SmashSpeed = int.Parse(temp[7]);
            this.RallyCount = int.Parse(temp[8]);
            this.NetShot = int.Parse(temp[9]);
            this.SmashAttempt = int.Parse(temp[10]);
        }

        public string GetAllData()
        {
            //totalWin | totalLose | gamePlayed | winRate | ranking | totalPlayedTime | totalSeconds | smashSpeed | rallyCount | netShot | smashAttempt
            return this.totalWin.ToString() + "|" +
                    this.totalLose.ToString() + "|" +
                    this.totalGamePlayed.ToString() + "|" +
                    this.winRate.ToString() + "|" +
                    this.ranking.ToString() + "|" +
                    this.totalPlayedTime + "|" +
                    this.TotalSeconds.ToString() + "|" +

                    this.SmashSpeed.ToString() + "|" +
                    this.RallyCount.ToString() + "|" +
                    this.NetShot.ToString() + "|" +
                    this.SmashAttempt.ToString() + "|";
        }
    }
}
