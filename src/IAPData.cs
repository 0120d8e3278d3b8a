/*
 * Keeps the purchased product identifiers and round-trips them through a '|' delimited string.
 * SetIAPHistorydData appends to the current list and keeps any duplicates found in the string.
 * AddIAPData skips identifiers already present. GetIAPHistoryData leaves no trailing separator and
 * returns an empty string for an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class PlayerDataManager
{
    public class IAPData
    {
        private List<string> IAPHistory;

        public IAPData()
        {
            IAPHistory = new List<string>();
        }

        public void SetIAPHistorydData(string allData)
        {
            string[] temp = allData.Split('|');

            for (int i = 0; i < temp.Length; i++)
			{
			    IAPHistory.Add(temp[i]);
			}

        }

        public string GetIAPHistoryData()
        {
            //store user data
            string allIAPHistoryData = string.Empty;

            //set all data to save
            for (int i = 0; i < IAPHistory.Count; i++)
            {
                //last item loop
                if (i == IAPHistory.Count - 1)
                {
                    allIAPHistoryData += IAPHistory[i].ToString();
                    break;
                }

                allIAPHistoryData += IAPHistory[i].ToString() + "|";
            }

            return allIAPHistoryData;
        }

        public void AddIAPData(string _id)
        {
            if (CheckHistory(_id) == true)
            {
                Debug.Log("PlayerDataManager : Duplicated purchase item detected...");
                return;
            }    

            IAPHistory.Add(_id);
        }

        public bool CheckHistory(string _id)
        {
            // Uses the default case-sensitive string equality of List.Contains;
            // PlayerDataManager's FullGameUnlock and FullGameVoid read purchase state through
            // this.
            return IAPHistory.Contains(_id);
        }
    }
}
