/*
 * Drives the main menu as a two-step state machine. A click handler records the new section or
 * sub-page, keeping the previous one, and tells the view to animate the current panel out. The
 * view's reposition events, subscribed in Awake, then call ReposMainUI, RePosUI or ReposHomeUI,
 * which bring the new panel in or start a match. The current and previous values are shared
 * between the two steps, and clicks are ignored while any tween runs. Starting a match saves the
 * game type, the mode and the menu state in DataManager, so Start can reopen the same page on
 * return.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
    private MainMenuView mainMenuView;
    private StartPageView startPageView;

    private UIController uiController;
    /// <summary>
    /// The previous value is kept because the reposition step closes that panel when going back to
    /// the section menu. It is also what gets saved as the page to restore after a match.
    /// </summary>
    private MainMenuPlaySub playSub, previousPlaySub;
    private HomeMenuSub homeSub, previousHomeSub;
    private SnapToGrid snappingTool;

    private float mainMenuSnappingOffset;
    /// <summary>
    /// Set once in Awake and used as the snapping offset whenever the highlight bar is moved
    /// between slots.
    /// </summary>
    private float menuBarSnappingOffset;
    /// <summary>
    /// Index of the selected section slot. It is the starting grid the next bar snap moves from, so
    /// it must be updated after every snap.
    /// </summary>
    private int mainMenuGrid;
    private int glowingGrid;

    /// <summary>
    /// Fallback section used when UpdateMainUI receives a negative value.
    /// </summary>
    private MainMenuSub fixedMainMenuSub;
    private MainMenuSub mainMenuSub;
    private MainMenuSub previousMainMenuSub;

    private UIAudio uiAudio;

    /// <summary>
    /// Lets the top banner slide in only once, whichever reposition method runs first. Going back
    /// to a section's menu clears it, so the banner a sub-page hid comes back.
    /// </summary>
    private bool isBannerIn = false;
    /// <summary>
    /// Keeps the daily achievement initialisation to the first completed transition for the
    /// lifetime of this component.
    /// </summary>
    private bool isInitAch = false;
    
    /// <summary>
    /// Values 0 to 4 are sub-page indices passed to the view, and -1 means the section's own menu.
    /// Values 100 and up start a match, or enter the locker room or the tournament, and load a
    /// scene instead of opening a panel.
    /// </summary>
    public enum MainMenuPlaySub
    {
        EXHIBITION = 0,
        MULTIPLAYER = 1,
        TOURNAMENT = 2,
        LOCKERROOM = 3,
        HOWTOPLAY = 4,
        PLAYMENU = -1,
        SINGLE = 100,
        DOUBLE = 101,
        MULTIPLAYERLAN = 102,
        MULTIPLAYERONLINE = 103,
        ENTERLOCKERROOM = 104,
        ENTERTOURNAMENT = 105
    }

    /// <summary>
    /// The match values 100 to 103 are the same as in MainMenuPlaySub. This lets one saved
    /// sub-state int be cast to either enum, as Start does.
    /// </summary>
    public enum HomeMenuSub
    {
        TIP = 0,
        ACHIEVEMENT = 1,
        EXHIBITION = 2,
        HOWTOPLAY = 3,
        GIFFME = 4,
        CREDIT = 5,
        MULTIPLAYER = 6,
        HOMEMENU = -1,
        SINGLE = 100,
        DOUBLE = 101,
        MULTIPLAYERLAN = 102,
        MULTIPLAYERONLINE = 103
    }

    /// <summary>
    /// HOME, PLAY and SETTING are 0 to 2, matching the three grid slots of the scroll view and the
    /// highlight bar, so a grid index casts straight to a section. STARTPAGE lies outside those
    /// slots.
    /// </summary>
    public enum MainMenuSub
    {
        HOME = 0,
        PLAY = 1,
        SETTING = 2,
        STARTPAGE = -1
    }

    private Vector3 mainMenuPos = new Vector3(0, -90, 0);
    private Vector3 displayPos = new Vector3(0, -66, 0);
    private Vector3 hidePos = new Vector3(4000, -66, 0);

    private readonly Color32 onPressed = new Color32(255, 216, 62, 255);
    private readonly Color32 onIdle = new Color32(239, 239, 239, 255);

    /// <summary>
    /// Number of grid slots used when snapping both the scroll view and the highlight bar.
    /// </summary>
    private readonly int maxPages = 3;

    //=============================================================================================================================

	private void Awake()
	{
        snappingTool = new SnapToGrid();
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
        mainMenuView = transform.GetComponent<MainMenuView>();
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();

        startPageView = GameObject.Find("StartPage").GetComponent<StartPageView>();

        // The offset is the glowing bar's starting x minus one slot width. For example, with the
        // bar at x = -300 and a menu bar 900 wide, the slot is 300 and the offset is -600.
        menuBarSnappingOffset = (mainMenuView.glowingObject.GetComponent<RectTransform>()).transform.localPosition.x - ((mainMenuView.mainMenubar.GetComponent<RectTransform>().rect.width / maxPages));
        mainMenuGrid = 0;

        // Each reposition event maps to the second step of one click path: play sub-pages,
        // sections and home sub-pages.
        mainMenuView.OnReposPlayUI += RePosUI;
        mainMenuView.OnReposMainUI += ReposMainUI;
        mainMenuView.OnReposHomeUI += ReposHomeUI;

        mainMenuView.OnTransitionComplete += OnUITransitionComplete;
	}

	void Start()
    {
        // Sub-page clicks raised by the view go straight to UpdatePlayUI, which hands them to
        // UpdateHomeUI when the home section is active.
        mainMenuView.OnPlaySubClicked += UpdatePlayUI;
        mainMenuView.OnButtonClicked += uiAudio.OnButtonClicked;

        playSub = MainMenuPlaySub.PLAYMENU;
        homeSub = HomeMenuSub.HOMEMENU;        

        fixedMainMenuSub = MainMenuSub.HOME; 
        // On first launch the start page is shown. ReposMainUI later sets IsApplicationLoaded, so
        // later loads of this scene open on home.
        mainMenuSub = DataManager.Instance.IsApplicationLoaded == false ? MainMenuSub.STARTPAGE : MainMenuSub.HOME;

        // A saved state, written just before a match scene loads, overrides the default. The
        // single saved sub-state is cast to both enums, and only the one matching the restored
        // section is used. For example, a saved (PLAY, EXHIBITION) gives UpdatePlayUI(0), which
        // hides the menu bar, and RePosUI then reopens the exhibition panel.
        if (DataManager.Instance.GetIsStateAvailable())
        {
            mainMenuSub = (MainMenuSub)DataManager.Instance.GetMainState();
            playSub = (MainMenuPlaySub)DataManager.Instance.GetSubState();
            homeSub = (HomeMenuSub)DataManager.Instance.GetSubState();
        }

        else if (AudioManager.GetInstance().GetBGMIsPlaying() == false)
        {
        }
        
        // The start page is set up directly rather than through the update and reposition pair,
        // since no panel has to animate out first.
        if (mainMenuSub == MainMenuSub.STARTPAGE)
        {
            startPageView.InitStartPage();
        }
        else if (mainMenuSub == MainMenuSub.PLAY)
        {
            UpdatePlayUI((int)playSub);
        }
        else if (mainMenuSub == MainMenuSub.HOME)
        {
            UpdateHomeUI((int)homeSub);
        }

        // Both player values are reset every time this menu loads.
        PlayerDataManager.Instance.Stamina = 0;
        PlayerDataManager.Instance.Supershot = 0;
    }

    void Update()
    {
        // Escape is also what Unity reports for the Android back button. Quitting only happens
        // after the Yes choice, and both choices close the message box first.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM, "Quit Game ?", "Yes", "No",
                                                                 delegate()
                                                                 {
                                                                    AlertMessageController.Instance.DestroyMessageBox(true);

                                                                    Application.Quit();
                                                                 },
                                                                 delegate()
                                                                 {
                                                                     AlertMessageController.Instance.DestroyMessageBox(true);
                                                                 }, true);            
        }
    }

    public void SetText()
    {
    }

    /// <summary>
    /// Snaps the scroll view to the nearest of the three pages, then moves the highlight bar from
    /// its old slot to that page and recolours the section labels.
    /// </summary>
    public void StartSnapping()
    {
        snappingTool.AssignValue(maxPages, mainMenuView.mainMenuScrollObject.GetComponent<RectTransform>().rect.width, (int)mainMenuSnappingOffset);
        snappingTool.StartSnapping((int)(mainMenuView.mainMenuScrollObject.GetComponent<RectTransform>()).transform.localPosition.x, mainMenuView.mainMenuScrollObject);
        // The grid must be read here, because the same snapping tool is reassigned for the bar on
        // the next line and would lose the scroll result.
        mainMenuGrid = snappingTool.GetSelectedGrid();

        snappingTool.AssignValue(maxPages, mainMenuView.mainMenubar.GetComponent<RectTransform>().rect.width / maxPages, (int)menuBarSnappingOffset);
        snappingTool.StartSnapping(glowingGrid, mainMenuGrid, mainMenuView.glowingObject, 1, "x");        
        glowingGrid = mainMenuGrid;

        // The bar's grid index casts directly to MainMenuSub, so 0, 1 and 2 highlight HOME, PLAY
        // and SETTING.
        mainMenuView.HighlightText((MainMenuSub)glowingGrid, onPressed, onIdle);
    }

    public void OnButtonClicked(int _target)
    {
        // The sound plays before the tween check, so a click ignored during an animation is still
        // heard. The sub-page handlers below check first.
        uiAudio.OnButtonClicked();

        if (uiController.CheckTotalTweening() > 0)
        {
            return;
        }

        // Clicks stay disabled until the view or a no-op update turns them back on. UpdateMainUI
        // re-enables them when the target section is already shown.
        mainMenuView.enableClick = false;
        // The bar moves first, so it and the label colours follow the target even though the
        // panels change only after the out animation.
        OnHighlightGlowingBar(_target);
        UpdateMainUI(_target);
    }

    public void OnButtonPlaySubClicked(int _value)
    {
        if (uiController.CheckTotalTweening() > 0)
        {
            return;
        }
        
        uiAudio.OnButtonClicked();
        mainMenuView.enableClick = false;

        // Multiplayer, tournament and locker room all need the locker room first. While
        // SceneManager reports fewer than one "LockerRoom", the locker room page opens instead of
        // the one chosen.
        if (_value == (int)MainMenuPlaySub.MULTIPLAYER || _value == (int)MainMenuPlaySub.TOURNAMENT || _value == (int)MainMenuPlaySub.LOCKERROOM)
        {
            if (SceneManager.GetInstance().GetSceneCount("LockerRoom") < 1)
            {
                UpdatePlayUI((int)MainMenuPlaySub.LOCKERROOM);
            }
            
            else
            {
                UpdatePlayUI(_value);
            }
        }
        else
        {
            UpdatePlayUI(_value);
        }
    }

    public void OnButtonHomeSubClicked(int _value)
    {
        if (uiController.CheckTotalTweening() > 0)
        {
            return;
        }

        uiAudio.OnButtonClicked();
        mainMenuView.enableClick = false;
        UpdateHomeUI(_value);
    }

    /// <summary>
    /// Moves the highlight bar from the current section slot to the target slot, where the slot
    /// width is the bar width divided by maxPages. With a 900 wide bar, each of the three slots is
    /// 300.
    /// </summary>
    public void OnHighlightGlowingBar(int _target)
    {
        int targetToGo = _target;
        
        snappingTool.AssignValue(maxPages, mainMenuView.mainMenubar.GetComponent<RectTransform>().rect.width / maxPages, (int)menuBarSnappingOffset);
        snappingTool.StartSnapping(mainMenuGrid, targetToGo, mainMenuView.glowingObject, 1, "x");        
        glowingGrid = snappingTool.GetSelectedGrid() - 1;   // Due to 0 cannot be command of currentGrid parameter, minus 1 to fit the system index accordingly
        // Stored after snapping, so the next move starts from this slot.
        mainMenuGrid = targetToGo;

        OnSnapMenuBar();
        mainMenuView.HighlightText((MainMenuSub)targetToGo, onPressed, onIdle);
    }

    public void OnSnapMenuBar()
    {
    }

    public void UpdateMainUI(int _value = -1)
    {
        // The previous section is recorded before any change, so a repeated click can be detected
        // and the right page can be hidden.
        previousMainMenuSub = mainMenuSub;

        if (_value < 0)
        {
            // The default of -1 falls back to HOME.
            _value = (int)fixedMainMenuSub;
        }

        // Clicking the section already shown does no transition. Clicks are re-enabled here,
        // because no reposition event will follow to do it.
        if (_value == (int)previousMainMenuSub)
        {
            mainMenuView.enableClick = true;
            Debug.Log("MainMenuManager : Ignore UI update, same state detected ...");
            return;
        }
        
        mainMenuSub = (MainMenuSub)_value;

        // The page being left is hidden with the start page view or the main menu view. The
        // matching reposition method then shows the new page.
        if (previousMainMenuSub != MainMenuSub.STARTPAGE)
        {
            mainMenuView.ActiveMainMenu(false, (int)previousMainMenuSub, 0);
        }
        else
        {
            startPageView.DisplayStartPage(false);
        }
        uiAudio.OnUITransition();
    }

    public void ReposMainUI()
    {
        // Reaching the menu marks the application as loaded and clears the joined-game flag, so a
        // later Start skips the start page.
        if (DataManager.Instance.IsApplicationLoaded == false || DataManager.Instance.IsJoinedGame == true)
        {
            if (DataManager.Instance.IsApplicationLoaded == false)
            {
                DataManager.Instance.IsApplicationLoaded = true;
            }
            if (DataManager.Instance.IsJoinedGame == true)
            {
                DataManager.Instance.IsJoinedGame = false;
            }
            if (DataManager.Instance.IsMenuScene == false)
            {
                DataManager.Instance.IsMenuScene = true;
            }
        }

        // Shows the section chosen in UpdateMainUI, or the start page when that is the target.
        if (mainMenuSub != MainMenuSub.STARTPAGE)
        {
            mainMenuView.ActiveMainMenu(true, (int)mainMenuSub, 0);
        }
        else
        {            
            startPageView.DisplayStartPage(true);
        }

        if (isBannerIn == false)
        {
            mainMenuView.ActiveTopBanner(true, 0.1f);
            isBannerIn = true;
        }
    }

    public void UpdatePlayUI(int _value)
    {
        // Home sub-page values are redirected to UpdateHomeUI, which sends PLAY back here. Because
        // the section cannot be both, the redirect runs at most once.
        if (mainMenuSub == MainMenuSub.HOME)
        {
            UpdateHomeUI(_value);
            return;
        }

        previousPlaySub = playSub;
        playSub = (MainMenuPlaySub)_value;

        // The out step: panels and bars are hidden here, and RePosUI opens or launches according
        // to the new playSub. Pages that cover the screen also hide the top banner.
        switch (playSub)
        {
            case MainMenuPlaySub.EXHIBITION:
            case MainMenuPlaySub.MULTIPLAYER:
                mainMenuView.ActiveMainMenuBar(false, (int)mainMenuSub);
                break;
            case MainMenuPlaySub.TOURNAMENT:
            case MainMenuPlaySub.LOCKERROOM:
            case MainMenuPlaySub.HOWTOPLAY:
                mainMenuView.ActiveTopBanner(false, 0.1f);
                mainMenuView.ActiveMainMenuBar(false, (int)mainMenuSub);
                break;
            case MainMenuPlaySub.PLAYMENU:
                // Going back closes the sub-page that was open, which is why previousPlaySub is
                // kept.
                isBannerIn = false;
                mainMenuView.ActivePlaySub(false, (int)previousPlaySub);
                break;
            case MainMenuPlaySub.SINGLE:
            case MainMenuPlaySub.DOUBLE:
            case MainMenuPlaySub.MULTIPLAYERLAN:
            // Choosing a match closes the panel it was picked from. From the exhibition panel,
            // SINGLE (100) closes EXHIBITION, and RePosUI then saves (PLAY, EXHIBITION) so that
            // panel reopens after the match.
            case MainMenuPlaySub.MULTIPLAYERONLINE:
            case MainMenuPlaySub.ENTERLOCKERROOM:
            case MainMenuPlaySub.ENTERTOURNAMENT:
                mainMenuView.ActiveTopBanner(false, 0.1f);
                mainMenuView.ActivePlaySub(false, (int)previousPlaySub);
                break;
            default:
                Debug.Log("Invalid input value...");
                break;
        }
        uiAudio.OnUITransition();
    }

    public void RePosUI()
    {
        if (isBannerIn == false)
        {
            mainMenuView.ActiveTopBanner(true, 0.1f);
            isBannerIn = true;
        }

        // The same first-arrival flag handling as ReposMainUI, because a restored state reaches
        // the menu through this method instead.
        if (DataManager.Instance.IsApplicationLoaded == false || DataManager.Instance.IsJoinedGame == true)
        {
            if (DataManager.Instance.IsApplicationLoaded == false)
            {
                DataManager.Instance.IsApplicationLoaded = true;
            }

            if (DataManager.Instance.IsJoinedGame == true)
            {
                DataManager.Instance.IsJoinedGame = false;
            }

            if (DataManager.Instance.IsMenuScene == false)
            {
                DataManager.Instance.IsMenuScene = true;
            }
        }

        switch (playSub)
        {
            case MainMenuPlaySub.EXHIBITION:
            case MainMenuPlaySub.MULTIPLAYER:
            case MainMenuPlaySub.TOURNAMENT:
            case MainMenuPlaySub.LOCKERROOM:
            case MainMenuPlaySub.HOWTOPLAY:
                // Opens the sub-page panel chosen in UpdatePlayUI.
                mainMenuView.ActivePlaySub(true, (int)playSub);
                break;
            case MainMenuPlaySub.PLAYMENU:
                // Returning to the section menu moves the highlight back to the current section
                // and brings the menu bar back in.
                OnHighlightGlowingBar((int)mainMenuSub);
                mainMenuView.ActiveMainMenuBar(true, (int)mainMenuSub);
                break;
            case MainMenuPlaySub.SINGLE:
                DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode(GameMode.EXHIBITION);
                // The saved state is the page the match was picked from, not the match value, so
                // Start reopens that panel when the menu scene loads again.
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance().LoadLevel((int)Scene.SINGLEPLAYER, false);
                break;
            case MainMenuPlaySub.DOUBLE:
                DataManager.Instance.OnSaveSelectedGameType(GameType.DOUBLE);
                DataManager.Instance.OnSaveSelectedGameMode(GameMode.EXHIBITION);
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance().LoadLevel((int)Scene.SINGLEPLAYER, false);
                break;
            case MainMenuPlaySub.MULTIPLAYERLAN:
                DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode(GameMode.LAN);
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance().LoadLevel((int)Scene.MULTIPLAYER, false);
                break;
            case MainMenuPlaySub.MULTIPLAYERONLINE:
                DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode(GameMode.ONLINE);
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousPlaySub);
				SceneManager.GetInstance().LoadLevel((int)Scene.MULTIPLAYER, false);
                break;
            case MainMenuPlaySub.ENTERLOCKERROOM:
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance().LoadLevel((int)Scene.LOCKERROOM, false);
                break;
            case MainMenuPlaySub.ENTERTOURNAMENT:
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance().LoadLevel((int)Scene.TOURNAMENT, false);
                break;
            default:
                Debug.Log("Invalid input value...");
                break;
        }
    }

    /// <summary>
    /// Only the first completed transition that reports true initialises the daily achievements.
    /// Later calls, and calls with false, do nothing.
    /// </summary>
    public void OnUITransitionComplete(bool _control)
    {
        if (_control == true && isInitAch == false)
        {
            DailyAchievementController.Instance.Init();
            isInitAch = true;

            return;
        }
    }

    public void UpdateHomeUI(int _value)
    {
        // Play sub-page values are sent to UpdatePlayUI when the play section is active, mirroring
        // the redirect there.
        if (mainMenuSub == MainMenuSub.PLAY)
        {
            UpdatePlayUI(_value);
            return;
        }

        previousHomeSub = homeSub;
        homeSub = (HomeMenuSub)_value;

        switch (homeSub)
        {
            // Tips and achievements open over the menu without any panel leaving, so clicks are
            // re-enabled at once. homeSub still changes, so the next change records TIP or
            // ACHIEVEMENT as the previous page.
            case HomeMenuSub.TIP:
                mainMenuView.enableClick = true;
                TipBoxManager.Instance.RandomTip();   
                break;
            case HomeMenuSub.ACHIEVEMENT:
                mainMenuView.enableClick = true;
                DailyAchievementController.Instance.ShowDailyAchievement();
                break;
            case HomeMenuSub.EXHIBITION:
            case HomeMenuSub.MULTIPLAYER:
                mainMenuView.ActiveMainMenuBar(false, (int)mainMenuSub);
                break;
            case HomeMenuSub.HOWTOPLAY:
                mainMenuView.ActiveTopBanner(false, 0.1f);
                mainMenuView.ActiveMainMenuBar(false, (int)mainMenuSub);
                break;
            case HomeMenuSub.GIFFME:
                mainMenuView.ActiveTopBanner(false, 0.1f);
                mainMenuView.ActiveMainMenuBar(false, (int)mainMenuSub);
                break;
            case HomeMenuSub.CREDIT:
                mainMenuView.ActiveTopBanner(false, 0.1f);
                mainMenuView.ActiveMainMenuBar(false, (int)mainMenuSub);
                break;
            case HomeMenuSub.HOMEMENU:
                // Going back closes the home sub-page that was open before.
                isBannerIn = false;
                mainMenuView.ActiveHomeSub(false, (int)previousHomeSub);
                break;
            case HomeMenuSub.SINGLE:
            case HomeMenuSub.DOUBLE:
            case HomeMenuSub.MULTIPLAYERLAN:
            case HomeMenuSub.MULTIPLAYERONLINE:
                mainMenuView.ActiveTopBanner(false, 0.0f);
                mainMenuView.ActiveHomeSub(false, (int)previousHomeSub);
                break;
            default:
                Debug.Log("Invalid input value...");
                break;
        }
        uiAudio.OnUITransition();
    }

    public void ReposHomeUI()
    {
        if (isBannerIn == false)
        {
            mainMenuView.ActiveTopBanner(true, 0.1f);
            isBannerIn = true;
        }

        if (DataManager.Instance.IsApplicationLoaded == false || DataManager.Instance.IsJoinedGame == true)
        {
            if (DataManager.Instance.IsApplicationLoaded == false)
            {
                DataManager.Instance.IsApplicationLoaded = true;
            }
            if (DataManager.Instance.IsJoinedGame == true)
            {
                DataManager.Instance.IsJoinedGame = false;
            }
            if (DataManager.Instance.IsMenuScene == false)
            {
                DataManager.Instance.IsMenuScene = true;
            }
        }

        // The in step for home. Tips and achievements were already shown during the out step, so
        // nothing is done for them here.
        switch (homeSub)
        {
            case HomeMenuSub.TIP:
            case HomeMenuSub.ACHIEVEMENT:
                break;
            case HomeMenuSub.EXHIBITION:
            case HomeMenuSub.HOWTOPLAY:
            case HomeMenuSub.GIFFME:
            case HomeMenuSub.CREDIT:
            case HomeMenuSub.MULTIPLAYER:
                // Opens the home sub-page chosen in UpdateHomeUI.
                mainMenuView.ActiveHomeSub(true, (int)homeSub);        
                break;
            case HomeMenuSub.HOMEMENU:
                // Returning to home re-highlights the section slot and shows the menu bar again.
                OnHighlightGlowingBar((int)mainMenuSub);
                mainMenuView.ActiveMainMenuBar(true, (int)mainMenuSub);                
                break;
            case HomeMenuSub.SINGLE:
                DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode(GameMode.EXHIBITION);
                // Saves home with the page the match was picked from, so Start restores that page
                // when the menu scene loads again.
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousHomeSub);
                SceneManager.GetInstance().LoadLevel((int)Scene.SINGLEPLAYER, false);
                break;
            case HomeMenuSub.DOUBLE:
                DataManager.Instance.OnSaveSelectedGameType(GameType.DOUBLE);
                DataManager.Instance.OnSaveSelectedGameMode(GameMode.EXHIBITION);
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousHomeSub);
                SceneManager.GetInstance().LoadLevel((int)Scene.SINGLEPLAYER, false);
                break;
            case HomeMenuSub.MULTIPLAYERLAN:
                DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode(GameMode.LAN);
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousHomeSub);
                SceneManager.GetInstance().LoadLevel((int)Scene.MULTIPLAYER, false);
                break;
            case HomeMenuSub.MULTIPLAYERONLINE:
                DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode(GameMode.ONLINE);
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousHomeSub);
				SceneManager.GetInstance().LoadLevel((int)Scene.MULTIPLAYER, false);
                break;
            default:
                Debug.Log("Invalid input value...");
                break;
        }
    }
    /// <summary>
    /// Loads the "LocalAnalyticScene" by name through Unity's Application.LoadLevel instead of
    /// through SceneManager.
    /// </summary>
    public void tempFunc()
    {
        Application.LoadLevel("LocalAnalyticScene");
    }
}
