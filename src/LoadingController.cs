/*
 * Drives the loading scene. It shows a random loading picture, loads the scene named by
 * SceneManager.GetNextLevel asynchronously with activation held back, and moves a bar in LeanTween
 * steps before letting the scene switch. In-game scenes first get two timed progress steps before
 * their load starts, and Update starts SecondLoad once Unity's progress reaches the held point.
 * Other scenes start loading at once and go straight to SecondLoad, whose isFinished flag stops
 * Update from starting it a second time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LoadingController : MonoBehaviour
{
    [Header("Loading Logo")]
    public Image logoImage;
    [Header("Loading Image List")]
    public List<Sprite> loadingImage;
    [Header("Loading Bar")]
    public RectTransform loadingBar;

    private AsyncOperation async;
    private Image loadingObj;
    /// <summary>
    /// This value is replaced by the bar's actual x position in InitLoadingBarLength; only the end
    /// x stays fixed.
    /// </summary>
    private float loadingBarX = -70.74f;
    private float loadingBarEndX = 70.74f;
    private float totalLoadingBarLength;
    private float currentLoadingBarX;
    private string nextLevelScene;
    /// <summary>
    /// Number of timing patterns in FirstLoad (cases 1, 2 and default).
    /// </summary>
    private int variationLoading = 3;

    private bool isFinished;

    private void Start()
    {
        // Requires an object named "Loading" with an Image in the scene, or Start throws.
        loadingObj = GameObject.Find("Loading").GetComponent<Image>();
        InitLoadingBarLength();
        Resources.UnloadUnusedAssets();
        LoadNextLevel();
        ChangeJumpSmashLogo();
    }

    void ChangeJumpSmashLogo()
    {
        if (DataManager.Instance.JumpSmashVersion == JumpSmashVersion.TALVIRIO)
        {
            logoImage.sprite = Resources.Load<Sprite>("ExtraPack/Talvirio/Loading/logo");
            logoImage.SetNativeSize();
        }
        else
        {
            Debug.Log("Global Version");
        }
    }

    private void LoadNextLevel()
    {
        loadingObj.sprite = GetLoadingImage(loadingImage.Count);
        nextLevelScene = SceneManager.GetInstance().GetNextLevel();
        Debug.Log("next Scene " + nextLevelScene);

        if (nextLevelScene == "InGameScene" || nextLevelScene == "InGameDoubleScene" || nextLevelScene == "InGameMultiplayerScene")
        {
            StartCoroutine(FirstLoad());
        }
        else
        {
            async = Application.LoadLevelAsync(nextLevelScene);
            async.allowSceneActivation = false;
            StartCoroutine(SecondLoad());
        }
    }

    void InitLoadingBarLength()
    {
        loadingBarX = loadingBar.transform.position.x;
        currentLoadingBarX = loadingBarX;
        // For example, a start x of -70.74 gives a total length of 141.48.
        totalLoadingBarLength = loadingBarEndX - loadingBarX;
    }

    float CalculateLoadingBarX(float _ratio)
    {
        // Maps a 0–1 ratio onto the bar. With start -70.74 and total 141.48, ratio 0.5 gives
        // -70.74 + 70.74 = 0.
        float currentX = totalLoadingBarLength * _ratio;
        return loadingBarX + currentX;
    }

    IEnumerator FirstLoad()
    {
        // RandomNumber(3) returns 0, 1 or 2, and 0 goes to the default pattern.
        int rand = RandomNumber(variationLoading);

        switch (rand)
        {
            case 1:
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 0.5f));
                WhenLoading(UnityEngine.Random.Range(0.1f, 0.3f));
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.0f));
                WhenLoading(UnityEngine.Random.Range(0.4f, 0.7f));
                break;
            case 2:
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 0.5f));
                WhenLoading(UnityEngine.Random.Range(0.2f, 0.4f));
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.0f));
                WhenLoading(UnityEngine.Random.Range(0.5f, 0.7f));
                break;
            default:
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 0.5f));
                WhenLoading(UnityEngine.Random.Range(0.1f, 0.4f));
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.0f));
                WhenLoading(UnityEngine.Random.Range(0.6f, 0.7f));
                break;
        }

        async = Application.LoadLevelAsync(SceneManager.GetInstance().GetNextLevel());
        async.allowSceneActivation = false;

        yield return async;
    }

    private void Update()
    {
        if (async != null)
        {
            // With allowSceneActivation false, Unity holds progress at 0.9, so testing 0.89
            // catches the paused load. isFinished stops a second start on the next frame.
            if ((async.progress >= 0.89) && !isFinished)
            {
                StartCoroutine(SecondLoad());
            }
        }
    }

    IEnumerator SecondLoad()
    {
        // Set before the first yield so that Update cannot start another SecondLoad while this one
        // waits.
        isFinished = true;

        yield return new WaitForSeconds(1.0f);
        WhenLoading(UnityEngine.Random.Range(0.8f, 0.9f));
        yield return new WaitForSeconds(1.0f);
        WhenLoading(1.0f);
        yield return new WaitForSeconds(1.0f);

        // Clears SceneManager's loading flag, so its StartLoading will accept the next request.
        SceneManager.GetInstance().SetIsLoading(false);

        if (SceneManager.GetInstance().GetIsAudioStop() && MusicPlayerManager.GetInstance() != null)
        {
            MusicPlayerManager.GetInstance().StopPlayBGM();
        }

        // Activation is allowed only after the bar reaches 1.0, so the scene switches once the bar
        // is full.
        async.allowSceneActivation = true;
    }

    Sprite GetLoadingImage(int _value)
    {
        // Needs at least one sprite in loadingImage, because a zero count makes the modulo throw.
        int intRnd = RandomNumber(_value);
        intRnd %= _value;
        return loadingImage[intRnd];
    }

    int RandomNumber(int _value)
    {
        // The int Range excludes its upper bound. For _value 3 it yields 3 to 10, and mod 3 maps
        // them to 0 three times, 1 three times and 2 twice.
        int rand = UnityEngine.Random.Range(_value, _value * 4 - 1);
        rand %= _value;
        return rand;
    }

    void WhenLoading(float _value)
    {
        currentLoadingBarX = CalculateLoadingBarX(_value);
        // Each step tweens the bar for 0.5 seconds with easeOutQuart instead of jumping.
        LeanTween.moveX(loadingBar.gameObject, currentLoadingBarX, 0.5f).setEase(LeanTweenType.easeOutQuart);
    }
}
