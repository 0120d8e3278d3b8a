/*
 * The main menu's panels, animated through the scene's "UIController". A panel that leaves raises
 * the reposition event of its click path once its last tween ends, and at once when there is no
 * panel to hide, so MainMenuManager's second step always runs. A panel that arrives turns clicks
 * back on and raises OnTransitionComplete. The match buttons raise OnPlaySubClicked while clicks
 * are enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainMenuView : MonoBehaviour
{
    public GameObject glowingObject;
    public GameObject mainMenubar;
    public GameObject mainMenuScrollObject;
    public bool enableClick;

    public Action OnReposMainUI;
    public Action OnReposPlayUI;
    public Action OnReposHomeUI;
    public Action<bool> OnTransitionComplete;
    public Action<int> OnPlaySubClicked;
    public Action OnButtonClicked;

    // UI entry names in the UIController, indexed by MainMenuSub, MainMenuPlaySub and HomeMenuSub.
    // Tips and achievements (home 0 and 1) open their own boxes and have no panel here.
    private readonly string[] mainMenuNames = { "HomeMenu", "PlayMenu", "SettingMenu" };
    private readonly string[] mainMenuBarNames = { "HomeMenuBar", "PlayMenuBar" };
    private readonly string[] playSubNames = { "PlayExhibition", "PlayMultiplayer", "PlayTournament", "PlayLockerRoom", "PlayHowToPlay" };
    private readonly string[] homeSubNames = { null, null, "HomeExhibition", "HomeHowToPlay", "HomeGiftMe", "HomeCredit", "HomeMultiplayer" };

    private UIController uiController;
    private bool isShowing;
    private Action reposAction;

    void Awake()
    {
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
    }

    /// <summary>
    /// Bound to the match buttons and the locker room and tournament pages' buttons (MainMenuPlaySub
    /// SINGLE to ENTERTOURNAMENT).
    /// </summary>
    public void OnPlaySubButtonClicked(int _value)
    {
        if (!enableClick)
        {
            return;
        }

        enableClick = false;

        if (OnButtonClicked != null)
        {
            OnButtonClicked();
        }
        if (OnPlaySubClicked != null)
        {
            OnPlaySubClicked(_value);
        }
    }

    public void ActiveMainMenu(bool _control, int _value, float _delay)
    {
        Transition(_control, GetName(mainMenuNames, _value), _delay, OnReposMainUI);
    }

    public void ActiveMainMenuBar(bool _control, int _value)
    {
        Transition(_control, GetName(mainMenuBarNames, _value), 0f, _value == (int)MainMenuManager.MainMenuSub.HOME ? OnReposHomeUI : OnReposPlayUI);
    }

    public void ActivePlaySub(bool _control, int _value)
    {
        Transition(_control, GetName(playSubNames, _value), 0f, OnReposPlayUI);
    }

    public void ActiveHomeSub(bool _control, int _value)
    {
        Transition(_control, GetName(homeSubNames, _value), 0f, OnReposHomeUI);
    }

    public void ActiveTopBanner(bool _control, float _delay)
    {
        CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(_control, _delay);
    }

    /// <summary>
    /// The section labels are the Texts under the menu bar, in section order.
    /// </summary>
    public void HighlightText(MainMenuManager.MainMenuSub _value, Color32 _pressed, Color32 _idle)
    {
        Text[] labels = mainMenubar.GetComponentsInChildren<Text>();

        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].color = i == (int)_value ? _pressed : _idle;
        }
    }

    string GetName(string[] _names, int _value)
    {
        return _value >= 0 && _value < _names.Length ? _names[_value] : null;
    }

    void Transition(bool _control, string _name, float _delay, Action _repos)
    {
        isShowing = _control;
        reposAction = _repos;
        int tweening = uiController.CheckTotalTweening();

        uiController.ClearOnCompleteTrasition();
        uiController.AddOnCompleteTransition(OnCompleteTransition);

        if (_name != null)
        {
            uiController.ActivateUI(_control, _delay, _name);
        }

        // Nothing started tweening (no panel for this value), so the transition is over now.
        if (uiController.CheckTotalTweening() == tweening)
        {
            uiController.ClearOnCompleteTrasition();
            EndTransition();
        }
    }

    // Runs once per finished tween, before the controller counts it down: the last one ends the
    // transition.
    void OnCompleteTransition()
    {
        if (uiController.CheckTotalTweening() > 1)
        {
            return;
        }

        uiController.ClearOnCompleteTrasition();
        EndTransition();
    }

    void EndTransition()
    {
        if (isShowing)
        {
            enableClick = true;

            if (OnTransitionComplete != null)
            {
                OnTransitionComplete(true);
            }
        }
        else if (reposAction != null)
        {
            reposAction();
        }
    }
}
