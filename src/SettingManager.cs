/*
 * Holds the game's settings, one SettingData per SETTING_TYPE, saved under their own key
 * (KEY_SETTING_DATA, the values in SETTING_TYPE order). UpdateSetting saves the settings, applies
 * the volumes and hands the whole list to the update handlers. The camera setting runs over
 * CameraManager's four presets (1 to 4); its label says whether the preset is high or low.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SettingManager : MonoBehaviour
{
    /// <summary>
    /// Created on first access to Instance, on a hidden object kept across scene loads; Init runs
    /// only then, so settings load on first use.
    /// </summary>
    private static SettingManager instance;

    private List<SettingData> settingList;

    private Action<List<SettingData>> OnSettingUpdate;

    public static SettingManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("~SettingManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SettingManager>();
                instance.Init();
            }
            return instance;
        }
    }

    void Init()
    {
        settingList = new List<SettingData>();
        // The order here must match the SETTING_TYPE values, because GetSettingDataByType indexes
        // by (int)_type and saved values are read back by position.
        settingList.Add(new SettingData(SETTING_TYPE.LANGUAGE, typeof(SETTING_LANGUAGE), 0, 1, (int)SETTING_LANGUAGE.English));
        // Camera presets run from 1 to 4, not from 0, so ChangeValue wraps from 4 back to 1.
        settingList.Add(new SettingData(SETTING_TYPE.CAMERA, typeof(SETTING_CAMERA), 1, 4, 1));
        settingList.Add(new SettingData(SETTING_TYPE.QUALITY, typeof(SETTING_QUALITY), 0, 2, (int)SETTING_QUALITY.Standard));
        settingList.Add(new SettingData(SETTING_TYPE.BALL_SPEED, typeof(SETTING_SPEED), 0, 2, (int)SETTING_SPEED.Normal));
        settingList.Add(new SettingData(SETTING_TYPE.ASSIST, typeof(SETTING_TOGGLE), 0, 1, (int)SETTING_TOGGLE.On));
        settingList.Add(new SettingData(SETTING_TYPE.TAPCONTROL, typeof(SETTING_TOGGLE), 0, 1, (int)SETTING_TOGGLE.Off));
        settingList.Add(new SettingData(SETTING_TYPE.VOL_SFX, typeof(SETTING_VOLUME), 0, 5, (int)SETTING_VOLUME.High));
        settingList.Add(new SettingData(SETTING_TYPE.VOL_BGM, typeof(SETTING_VOLUME), 0, 5, (int)SETTING_VOLUME.High));
        settingList.Add(new SettingData(SETTING_TYPE.VOL_AUD, typeof(SETTING_VOLUME), 0, 5, (int)SETTING_VOLUME.High));
        settingList.Add(new SettingData(SETTING_TYPE.VOL_COMM, typeof(SETTING_VOLUME), 0, 5, (int)SETTING_VOLUME.High));

        string savedData = SaveManager.GetKey<string>(DataKey.KEY_SETTING_DATA);

        // A null key means the settings were never saved, so the defaults above stay.
        if (savedData != null)
        {
            string[] temp = savedData.Split('|');

            // The loop stops at the shorter of the two: a shorter save leaves the later settings
            // at their defaults, and extra saved values are ignored.
            for (int i = 0; i < temp.Length && i < settingList.Count; i++)
            {
                settingList[i].value = int.Parse(temp[i]);
            }
        }
    }

    public int GetSettingValue(SETTING_TYPE _type)
    {
        return GetSettingDataByType(_type).value;
    }

    public List<SettingData> GetSettingList()
    {
        return settingList;
    }

    public SettingData GetSettingDataByType(SETTING_TYPE _type)
    {
        return settingList[(int)_type];
    }

    public void UpdateSetting(int _id)
    {
        // Values are written in list order and joined by '|'; for example, language 0 and camera 3
        // give a string that begins "0|3|".
        string[] values = new string[settingList.Count];

        for (int i = 0; i < settingList.Count; i++)
        {
            values[i] = settingList[i].value.ToString();
        }

        SaveManager.SetKey(DataKey.KEY_SETTING_DATA, string.Join("|", values));
        SaveManager.SaveKey();

        // Volumes are reapplied on every update, whichever setting changed.
        AudioManager.GetInstance().UpdateVolume();

        if (OnSettingUpdate != null)
        {
            OnSettingUpdate(settingList);
        }
    }

    public void AddSettingUpdateHandler(Action<List<SettingData>> _handler)
    {
        // Handlers accumulate, so each one added runs on every update until
        // RemoveSettingUpdateHander clears them all together.
        OnSettingUpdate += _handler;
    }

    public void RemoveSettingUpdateHander()
    {
        OnSettingUpdate = null;
    }
}
