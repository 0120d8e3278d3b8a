/*
 * The start. Unity launches the game by loading its first scene and running the player loop;
 * this program does that part and no more: it points the engine stand-in at Assets/Resources and
 * at a save folder, opens the main menu scene (id 0) through the game's own SceneManager, touches
 * DataManager.Instance as the menu's first script does (that boots the data, the save and the
 * scene table), runs the player loop for a few seconds of game time and quits, so that
 * OnApplicationQuit saves. A second run loads the saved data instead of first-run defaults.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Engine.PersistentDataPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
        Console.WriteLine("Resources: " + Engine.ResourcesPath);
        Console.WriteLine("Save folder: " + Engine.PersistentDataPath);

        SceneManager.GetInstance().LoadLevel_Fast(0, false);
        Engine.RunUntil(() => Application.loadedLevelName != string.Empty, 1f);

        DataManager data = DataManager.Instance;
        PlayerDataManager player = PlayerDataManager.Instance;

        Engine.Run(3f);

        Console.WriteLine("Scene: " + Application.loadedLevelName + ", visits " + SceneManager.GetInstance().GetSceneCount(Application.loadedLevelName));
        Console.WriteLine("Coins " + player.JSCoin + ", gold " + player.JSGold + ", energy " + player.Energy);
        Console.WriteLine("Unlocked characters: " + string.Join(", ", player.unlockedCharacterList));
        Console.WriteLine("Items owned: " + string.Join(", ", player.purchasedItemList));
        Console.WriteLine("Characters " + data.GetCharacterDataList().Count + ", stadiums " + data.GetStadiumDataList().Count);

        Application.Quit();
    }
}
