/*
 * Loads the stadiums (the StadiumData assets under Data/Stadium), and gives the prefab and
 * lightmap names of one stadium picked by its ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class StadiumDataController
{
    string fileResourcePath = "Data/Stadium";

    List<StadiumData> stadiumDataList = new List<StadiumData>();

    public string StadiumFileName { get; private set; }
    public string LightMapName { get; private set; }

    public void LoadAllStadiumData()
    {
        stadiumDataList = new List<StadiumData>(Resources.LoadAll<StadiumData>(fileResourcePath));
    }

    public void LoadStadiumData(int _id)
    {
        foreach (StadiumData sd in Resources.LoadAll<StadiumData>(fileResourcePath))
        {
            if (sd.StadiumID == _id)
            {
                StadiumFileName = sd.StadiumFileName;
                LightMapName = sd.LightmapName;
            }
        }
    }

    public List<StadiumData> GetStadiumDataList()
    {
        return stadiumDataList;
    }
}
