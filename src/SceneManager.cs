/*
 * Keeps scene navigation state in static fields behind a lazily created singleton that survives
 * scene loads: the target and previous scene names, a loading flag, the audio-stop choice and a
 * visit count per scene. GetInstance loads the SceneData asset and seeds a zero count for each
 * listed scene name. LoadLevel records the target and the current scene, then opens LoadingScene,
 * whose LoadingController reads GetNextLevel, loads the target and clears the loading flag.
 * LoadLevel_Fast loads the target directly. InSceneLoadingStart and InSceneLoadingFinish show and
 * remove a loading overlay inside the current scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class SceneManager : MonoBehaviour
{
    public static SceneManager instance = null;
    private static bool isAudioStop;

    private static SceneData sceneData;
    private static bool isLoading;
    private static bool isFirstTime;
    private static bool isPremium;

    private static string nextLevel;
    private static string previousLevel;

    /// <summary>
    /// Visit count per scene name, seeded from SceneData and raised in OnLevelWasLoaded.
    /// </summary>
    private static Dictionary<string, int> sceneCount;

    public static SceneManager GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("~SceneManager");

            sceneData = Resources.Load<SceneData>("Data/Scene/SceneData");

            go.AddComponent<SceneManager>();

            instance = go.GetComponent<SceneManager>();
            sceneCount = new Dictionary<string, int>();

            foreach (SceneDatabase sceneD in sceneData.sceneDatabase)
            {
                // Dictionary.Add throws on a repeated key, so scene names in SceneData must be
                // unique.
                sceneCount.Add(sceneD.name, 0);
            }
        }

        return instance;
    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Sets the scene count.
    /// </summary>
    /// <param name="_name">Name.</param>
    public void SetSceneCount(string _name)
    {
        // The name must already be a key, because the indexer throws KeyNotFoundException for an
        // unseeded scene.
        sceneCount[_name] += 1;
        Debug.Log(_name + ": " + sceneCount[_name]);
    }

    public void SetAllSceneCount(Dictionary<string, int> _sceneCount)
    {
        // Stores a copy, so later changes to the caller's dictionary don't affect the counts.
        sceneCount = new Dictionary<string, int>(_sceneCount);
    }

    /// <summary>
    /// Gets the scene count.
    /// </summary>
    /// <returns>The scene count.</returns>
    public int GetSceneCount(string _name)
    {
        return sceneCount[_name];
    }

    public Dictionary<string, int> GetAllSceneCount()
    {
        return sceneCount;
    }

    void OnLevelWasLoaded(int _level)
    {
        // Counts each arrival except LoadingScene and StartScene, so a trip through the loading
        // scene counts only its target.
        if (Application.loadedLevelName != "LoadingScene" && Application.loadedLevelName != "StartScene")
        {
            this.SetSceneCount(Application.loadedLevelName);
        }
    }

    void StartLoading(bool _stopAudio)
    {
        isAudioStop = _stopAudio;

        //Force Music Player off
        if (MusicPlayerManager.GetInstance() != null)
        {
            if (MusicPlayerManager.GetInstance().GetIsMusicPlayerOn())
                StartCoroutine(MusicPlayerManager.GetInstance().ForceOffMusicPlayer());
        }

        // Requests made while a load is already in progress only update nextLevel and the audio
        // flag; LoadingScene is not loaded again until LoadingController clears isLoading.
        if (!isLoading)
        {
            isLoading = true;
            Application.LoadLevelAsync("LoadingScene");
        }
    }

    void StartLoading_Fast(bool _stopAudio)
    {
        isAudioStop = _stopAudio;

        //Force Music Player off
        if (MusicPlayerManager.GetInstance() != null)
        {
            if (MusicPlayerManager.GetInstance().GetIsMusicPlayerOn())
                StartCoroutine(MusicPlayerManager.GetInstance().ForceOffMusicPlayer());
        }

        // With no loading scene in between, background music is stopped here. This path doesn't
        // check or set isLoading.
        if (isAudioStop && MusicPlayerManager.GetInstance() != null)
        {
            MusicPlayerManager.GetInstance().StopPlayBGM();
        }
        Application.LoadLevelAsync(nextLevel);
    }

    public void SetIsLoading(bool _isLoading)
    {
        isLoading = _isLoading;
    }

    public bool GetIsLoading()
    {
        return isLoading;
    }

    public string GetNextLevel()
    {
        return nextLevel;
    }

    public string GetPreviousLevel()
    {
        return previousLevel;
    }

    public bool GetIsAudioStop()
    {
        return isAudioStop;
    }

    /// <summary>
    /// Loads the level.
    /// </summary>
    /// <param name="_sceneID">Scene I.</param>
    public void LoadLevel(int _sceneID)
    {
        LoadLevel(_sceneID, true);
    }

    /// <summary>
    /// Loads the level.
    /// </summary>
    /// <param name="_sceneID">Scene I.</param>
    /// <param name="_stopAudio">If set to <c>true</c> stop audio.</param>
    public void LoadLevel(int _sceneID, bool _stopAudio)
    {
        nextLevel = GetSceneName(_sceneID);
        // Records the scene being left, which is what BackToPrevious returns to.
        previousLevel = Application.loadedLevelName;
        StartLoading(_stopAudio);
    }

    public void LoadLevel_Fast(int _sceneID)
    {
        LoadLevel_Fast(_sceneID, true);
    }

    public void LoadLevel_Fast(int _sceneID, bool _stopAudio)
    {
        nextLevel = GetSceneName(_sceneID);
        previousLevel = Application.loadedLevelName;
        StartLoading_Fast(_stopAudio);
    }

    public void LoadLevel(string _sceneName)
    {
        LoadLevel(_sceneName, true);
    }

    public void LoadLevel(string _sceneName, bool _stopAudio)
    {
        nextLevel = _sceneName;
        previousLevel = Application.loadedLevelName;
        StartLoading(_stopAudio);
    }

    public void LoadLevel_Fast(string _sceneName)
    {
        LoadLevel_Fast(_sceneName, true);
    }

    public void LoadLevel_Fast(string _sceneName, bool _stopAudio)
    {
        nextLevel = _sceneName;
        previousLevel = Application.loadedLevelName;
        StartLoading_Fast(_stopAudio);
    }

    public void BackToPrevious()
    {
        BackToPrevious(false);
    }

    public void BackToPrevious(bool _stopAudio)
    {
        // Swaps the pair. For example, after Menu then Shop, BackToPrevious sets next to Menu and
        // previous to Shop.
        nextLevel = previousLevel;
        previousLevel = Application.loadedLevelName;
        StartLoading(_stopAudio);
    }

    public void BackToMenu()
    {
        BackToMenu(false);
    }

    public void BackToMenu(bool _stopAudio)
    {
        // Scene ID 0 in SceneData is treated as the menu.
        LoadLevel(0, _stopAudio);
    }

    public void InSceneLoadingStart()
    {
        GameObject prefab = (GameObject)Resources.Load("Textures/Loading");
        if (prefab == null)
            Debug.LogError("No loading is running");
        Instantiate(prefab, new Vector3(0.5f, 0.5f, 0), Quaternion.identity);
        StartCoroutine(StartWaiting());
    }
    IEnumerator StartWaiting()
    {
        // isLoading turns on only after 0.5 seconds, so GetIsLoading reads false just after the
        // overlay appears.
        yield return new WaitForSeconds(0.5f);
        isLoading = true;
    }

    public void InSceneLoadingFinish()
    {
        StartCoroutine(FinishWaiting());

    }

    IEnumerator FinishWaiting()
    {
        yield return new WaitForSeconds(1);

        // Unity names an instantiated copy of the "Loading" prefab "Loading(Clone)", which is how
        // the overlay is found here.
        GameObject loading = GameObject.Find("Loading(Clone)");
        if (loading == null)
            Debug.LogError("No loading is running");

        isLoading = false;
        Destroy(loading);
    }

    private string GetSceneName(int _sceneID)
    {
        // An unknown ID returns an empty string, and if several entries share an ID the last one's
        // name wins.
        string retVal = string.Empty;

        foreach (SceneDatabase sceneD in sceneData.sceneDatabase)
        {
            if (sceneD.ID == _sceneID)
            {
                retVal = sceneD.name;
            }
        }

        return retVal;
    }
}
