/*
 * Key/value store of the player's save data. LoadKey reads every saved key from PlayerPrefs into
 * memory, SetKey changes a key in memory and SaveKey writes the whole store back. GetKey gives
 * null for a key that was never saved, which callers tell apart from a saved empty string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SaveManager
{
    private const string SAVE_DATA = "SaveData";

    private static Dictionary<string, string> keys;

    /// <summary>
    /// Load the saved keys, one "key=value" line each, with the value escaped.
    /// </summary>
    public static void LoadKey()
    {
        keys = new Dictionary<string, string>();

        foreach (string line in PlayerPrefs.GetString(SAVE_DATA, string.Empty).Split('\n'))
        {
            int separator = line.IndexOf('=');

            if (separator > 0)
            {
                keys[line.Substring(0, separator)] = Uri.UnescapeDataString(line.Substring(separator + 1));
            }
        }
    }

    public static T GetKey<T>(string _key)
    {
        if (keys == null)
        {
            LoadKey();
        }

        string value;

        if (!keys.TryGetValue(_key, out value))
        {
            return default(T);
        }

        return (T)Convert.ChangeType(value, typeof(T));
    }

    public static void SetKey<T>(string _key, T _value)
    {
        if (keys == null)
        {
            LoadKey();
        }

        keys[_key] = Convert.ToString(_value);
    }

    public static void SaveKey()
    {
        List<string> lines = new List<string>();

        foreach (KeyValuePair<string, string> entry in keys)
        {
            lines.Add(entry.Key + "=" + Uri.EscapeDataString(entry.Value));
        }

        PlayerPrefs.SetString(SAVE_DATA, string.Join("\n", lines.ToArray()));
        PlayerPrefs.Save();
    }
}
