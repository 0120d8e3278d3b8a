/*
 * Drives the in-game HUD: energy and supershot meters, score board, pause controls and timed
 * banners. Awake looks up its widgets by scene path with GameObject.Find, which only returns
 * active objects, so those objects must be active when this component wakes. Guides, hit
 * indications and banners are shown and hidden through UIController.ActivateUI by element name.
 * Toast coroutines use it to show an element for a set time and then fire OnBannerTransitionDone
 * once. Meter updates hand the fill image to MeterController coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class InGameView : MonoBehaviour 
{
    #region COMPONENTS
    /// <summary>
    /// The Canvas on this same object; CanvasSwitcher toggles its rendering without deactivating
    /// any children.
    /// </summary>
    Canvas                      canvas;
    UIController                uiController;
    #endregion

    #region VARIABLES
    /// <summary>
    /// One-shot: each Toast coroutine invokes it after hiding its element and then clears it, so a
    /// listener must be assigned again for every banner.
    /// </summary>
    public Action               OnBannerTransitionDone;
    #endregion

    #region GAME BAR
    Image                       energy;
    Image                       energyRef1;
    Image                       energyRef2;
    Image                       energyRef3;
    Image                       supershot;

    public Action               OnStaminaBtnClicked;

    GameObject                  energyBar;
    GameObject                  supershotBar;

    Text                        txtEnergyCount;
    Text                        txtSupershotCount;
    #endregion

    #region GAME INDICATION
    public Indication           oneFinger;
    public Indication           twoFinger;

    public RectTransform        smashGuide;
    public RectTransform        supershotGuide;

    bool                        isTurning;
    bool                        isSupershotPlaying;
    int                         guideDir;
    Action                      OnRepeat;
    #endregion

    #region SCORE BOARD
    public GameObject           objScoreGame1;
    public Image                tourneyLogo;
    public Image                player1Flag;
    public Text                 player1Name;
    public Text                 player1Score1;
    public Image                player2Flag;
    public Text                 player2Name;
    public Text                 player2Score1;

    public GameObject           scoredObj;
    public Text                 scoredText;
    public Text                 scoredText2;
    #endregion

    #region PAUSE MENU COMPONENTS
    GameObject                  btnPause;
    GameObject                  pausemenuObj;
    Text                        txtBack;
    Button                      btnBack;
    Text                        txtManual;
    Button                      btnManual;
    Text                        txtMainmenu;
    Button                      btnMainmenu;
    #endregion

    void Awake()
    {
        canvas = GetComponent<Canvas> ();
        // Requires an object named exactly "UIController" in the scene; Toast and the guide and
        // hit-indication methods all depend on it.
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
        InitGameBar();
        InitScore();
        InitPausemenu();
        // Tutorial games never look up the pause button, so btnPause stays null there.
        if (DataManager.Instance.GetCurrentGameType() != GameType.TUTORIAL)
                InitPauseButton();
    }

    #region UI INITIALIZER
    void InitGameBar()
    {
        supershotBar = GameObject.Find("Supershot");
        supershot = GameObject.Find("Supershot/Value").GetComponent<Image>();
        txtSupershotCount = GameObject.Find("Supershot/ImgSs/TxtSupershotCount").GetComponent<Text>();

        energyBar = GameObject.Find("Energy");
        // Tapping the energy bar reaches OnStaminaBtnClicked through OnStaminaClicked; the
        // subscription is made once, here.
        energyBar.GetComponent<PointerClickHandler>().OnPointerUpCallback += OnStaminaClicked;
        energy = GameObject.Find("Energy/Value").GetComponent<Image>();
        // The three reference images only supply sprites, which UpdateStaminaFill copies onto the
        // energy fill for high, middle and low values.
        energyRef1 = GameObject.Find("Energy/RefValue1").GetComponent<Image>();
        energyRef2 = GameObject.Find("Energy/RefValue2").GetComponent<Image>();
        energyRef3 = GameObject.Find("Energy/RefValue3").GetComponent<Image>();
        txtEnergyCount = GameObject.Find("Energy/ImgE/TxtEnergyCount").GetComponent<Text>();
    }

    void InitScore()
    {
        scoredObj = GameObject.Find("InGameUi/ScoreDisplay");
        tourneyLogo = GameObject.Find("InGameUi/ScoreDisplay/TournamentLogo").GetComponent<Image>();
        player1Flag = GameObject.Find("InGameUi/ScoreDisplay/Player1Flag").GetComponent<Image>();
        player1Name = GameObject.Find("InGameUi/ScoreDisplay/Player1Name").GetComponent<Text>();
        player1Score1 = GameObject.Find("InGameUi/ScoreDisplay/Player1Score1").GetComponent<Text>();
        player2Flag = GameObject.Find("InGameUi/ScoreDisplay/Player2Flag").GetComponent<Image>();
        player2Name = GameObject.Find("InGameUi/ScoreDisplay/Player2Name").GetComponent<Text>();
        player2Score1 = GameObject.Find("InGameUi/ScoreDisplay/Player2Score1").GetComponent<Text>();
    }

    void InitPausemenu()
    {
        pausemenuObj = GameObject.Find("InGameUi/PauseMenuPanel");
        txtBack = GameObject.Find("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/TxtBack").GetComponent<Text>();
        btnBack = GameObject.Find("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnBack").GetComponent<Button>();
        txtMainmenu = GameObject.Find("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnNext").GetComponent<Text>();
        btnMainmenu = GameObject.Find("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnNext").GetComponent<Button>();

    }

    public void InitPauseButton()
    {
        btnPause = GameObject.Find("InGameUi/PauseButton");
        // The pause button starts hidden until ActivePauseButton shows it.
        btnPause.SetActive(false);
    }
    #endregion

    #region CONTROLLERS
    /// <summary>
    /// Turns off all three hit-quality indications at once.
    /// </summary>
    void HideView()
    {
        ActiveHitIndicationExcellent(false);
        ActiveHitIndicationGood(false);
        ActiveHitIndicationPoor(false);
    }

    public void CanvasSwitcher(bool _control)
    {
        canvas.enabled = _control;
    }

    public void UiObjectSwitcher(GameObject _obj, bool _control)
    {
        _obj.SetActive(_control);
    }

    public void ActiveNoticeBanner(float _activeTime, float _delayTime = 0)
    {
        // Banner and text run as two separate coroutines with the same timing; whichever finishes
        // first fires OnBannerTransitionDone and clears it, so the other finds it null.
        StartToast("NoticeBanner", _activeTime, _delayTime);
        StartToast("NoticeText", _activeTime, _delayTime);
    }

    public void StartToast(string _ui, float _toastTime, float _delayTime = 0)
    {
        StartCoroutine(Toast(_ui, _toastTime, _delayTime));
    }

    public void StartToast(string _uiIn, string _uiOut, float _toastTime, float _delayTime = 0)
    {
        StartCoroutine(Toast(_uiIn, _uiOut, _toastTime, _delayTime));
    }

    /// <summary>
    /// Waits _delayTime seconds, shows the named element, waits _toastTime, hides it, then runs the
    /// pending callback; with delay 0.5 and time 2 the element is visible from about 0.5 s to 2.5 s
    /// after the call.
    /// </summary>
    IEnumerator Toast(string _ui, float _toastTime, float _delayTime)
    {
        yield return new WaitForSeconds(_delayTime);
        uiController.ActivateUI(true, _ui);
        yield return new WaitForSeconds(_toastTime);
        uiController.ActivateUI(false, _ui);

        if(OnBannerTransitionDone != null)
        {
            OnBannerTransitionDone();
            OnBannerTransitionDone = null;
        }
    }

    /// <summary>
    /// Same timing as the single-name Toast, but the element hidden at the end can differ from the
    /// one shown at the start.
    /// </summary>
    IEnumerator Toast(string _uiIn, string _uiOut, float _toastTime, float _delayTime)
    {
        yield return new WaitForSeconds(_delayTime);
        uiController.ActivateUI(true, _uiIn);
        yield return new WaitForSeconds(_toastTime);
        uiController.ActivateUI(false, _uiOut);

        if(OnBannerTransitionDone != null)
        {
            OnBannerTransitionDone();
            OnBannerTransitionDone = null;
        }
    }

    #endregion

    #region ANIMATORS
    public void ActiveSmashGuide(bool _control)
    {
        uiController.ActivateUI(_control, "SmashGuide");
    }

    public void ActiveSupershotGuide(bool _control)
    {
        uiController.ActivateUI(_control, "SupershotGuide");
    }

    public void ActiveHitIndicationExcellent(bool _control)
    {
        uiController.ActivateUI(_control, "HitIndication_Excellent_In");
    }
    
    public void ActiveHitIndicationGood(bool _control)
    {
        uiController.ActivateUI(_control, "HitIndication_Good_In");
    }
    
    public void ActiveHitIndicationPoor(bool _control)
    {
        uiController.ActivateUI(_control, "HitIndication_Poor_In");
    }
    #endregion

    #region SCORE BOARD
    /// <summary>
    /// Only the first game has score Text fields, so a _gameCount other than 1, or a player other
    /// than 1 or 2, changes nothing.
    /// </summary>
    public void UpdatePlayerScore(int _p, int _score, int _gameCount = 1)
    {
        if (_p == 1 && _gameCount == 1)
        {
            UpdateScore(player1Score1, _score);
        }
        if (_p == 2 && _gameCount == 1)
        {
            UpdateScore(player2Score1, _score);
        }
    }

    public void UpdateScore(Text text, int _score)    
    {
        if (!text.gameObject.activeInHierarchy)
            text.gameObject.SetActive(true);
        text.text = _score.ToString();
    }

    public void UpdateFlag(Sprite _p1, Sprite _p2)
    {
        player1Flag.sprite = _p1;
        player2Flag.sprite = _p2;
    }

    public void UpdateTourneyLogo(Sprite _t)
    {
        tourneyLogo.sprite = _t;
    }
    #endregion
        
    #region GAME BAR

    public void OnStaminaClicked()
    {
        if(OnStaminaBtnClicked != null)
            OnStaminaBtnClicked();
    }

    public void UpdateStaminaFill(float _value)
    {
        MeterController.OnStopStatChange();
        // Picks the fill sprite by band: above 70 uses the first reference sprite, above 20 up to
        // 70 the second, and 20 or less the third; a value of 50 gets the second.
        if (_value > 70)
            energy.sprite = energyRef1.sprite;
        else if (_value > 20)
            energy.sprite = energyRef2.sprite;
        else
            energy.sprite = energyRef3.sprite;
        // The value is truncated to int before it is passed, so 85.9 becomes 85; 0 and 100 are
        // passed as the other two arguments.
        StartCoroutine(MeterController.StartStatChanges(energy, (int)_value, 0, 100));
    }

    public void UpdateSupershotFill(float _value)
    {
        MeterController.OnStopStatChange();
        // Every supershot fill update first drops the looping glow, so
        // ActiveSupershotGlowing(true) must come after the update to keep the bar glowing.
        ActiveSupershotGlowing(false);
        StartCoroutine(MeterController.StartStatChanges(supershot, (int)_value, 0, 100));
    }

    public void ActiveEnergyGlowing()
    {
        // Uses the legacy Animation component, and the energy bar plays a clip named
        // "SupershotGlowing", so that clip must exist on the energy bar as well.
        energyBar.animation["SupershotGlowing"].wrapMode = WrapMode.Once;
        energyBar.animation.Play("SupershotGlowing");
    }

    public void ActiveSupershotGlowing(bool _control)
    {
        if(_control)
        {
            supershotBar.animation["SupershotGlowing"].wrapMode = WrapMode.Loop;
            supershotBar.animation.Play("SupershotGlowing");
        }
        else
        {
            // Does not call Stop; it only switches the clip from looping to playing once.
            supershotBar.animation["SupershotGlowing"].wrapMode = WrapMode.Once;
        }
    }

    public void UpdateEnergyCount(int _count)
    {
        txtEnergyCount.text = _count.ToString();
    }

    public void UpdateSupershotCount(int _count)
    {
        txtSupershotCount.text = _count.ToString();
    }

    #endregion

    #region PAUSE MENU

    public void DeActiveBar()
    {
        // Hides the score board and both meters by deactivating them directly; the pause menu is
        // not touched.
        scoredObj.SetActive(false);
        energyBar.SetActive(false);
        supershotBar.SetActive(false);
    }

    public void ActivePauseButton(bool _control)
    {
        // Needed because Awake skips InitPauseButton in the tutorial.
        if (btnPause == null) return;
        btnPause.SetActive(_control);
    }

    /// <summary>
    /// Shows or hides the pause menu by position rather than activation: true places it at the
    /// world origin, false moves it 9999 units along x, and the panel stays active either way.
    /// </summary>
    public void RepositionPauseMenu(bool _control)
    {
        if (_control)
            pausemenuObj.transform.position = Vector3.zero;
        else
            pausemenuObj.transform.position = Vector3.right * 9999;
    }
    #endregion
}
