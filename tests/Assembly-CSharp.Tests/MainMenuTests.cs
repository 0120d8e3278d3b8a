/*
 * Tests for the title page, the main menu's sections and Play sub-pages, the loading scene that
 * leads into a match, and the quit box. Each test builds the menu scene's objects by hand in
 * BuildMenu, under the names the scripts look up, and rebuilds them from Engine.SceneLoaded
 * whenever a scene load brings the menu back. The tests then drive MainMenuManager and
 * MainMenuView through their click methods and step the engine. They check timing through where
 * panels are: each slide panel sits at Shown when it is in, at Hidden once it has gone, and left
 * of Shown while it slides in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>The title page and the main menu (MainMenuManager, MainMenuView, StartPageView), the
    /// loading scene that starts a match, and quitting.</summary>
    public class MainMenuTests : GameTest
    {
        // Panels slide in from the left and out to the right of where the scene shows them (x 640).
        const float Shown = 640, Hidden = 640 + 1280;
        /// <summary>
        /// Label colours the tests expect: Pressed on the selected section's label and Idle on the
        /// others.
        /// </summary>
        static readonly Color Pressed = new Color32(255, 216, 62, 255), Idle = new Color32(239, 239, 239, 255);

        /// <summary>
        /// Panels by object name, refilled on every BuildMenu so that after a scene reload X reads
        /// the new objects and not the ones the load replaced.
        /// </summary>
        readonly Dictionary<string, UISystem> panels = new Dictionary<string, UISystem>();
        MainMenuManager manager;
        MainMenuView view;
        Text[] labels;

        /// <summary>
        /// SetParent with worldPositionStays false keeps the child at its default local place under
        /// the parent, so the scripts can find it by a "Parent/Child" path such as
        /// "StartPage/VersionCode".
        /// </summary>
        static GameObject Child(GameObject parent, string name, params System.Type[] components)
        {
            GameObject child = new GameObject(name, components);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        /// <summary>
        /// World x of a panel, which the tests compare with Shown and Hidden to tell whether the
        /// panel is in, gone or sliding.
        /// </summary>
        float X(string panel)
        {
            return panels[panel].transform.position.x;
        }

        // The objects of the menu scene, named as the scripts find them; the title page comes
        // first, so that its Start hides it before the menu's Start shows it.
        void BuildMenu()
        {
            new GameObject("UIAudio").AddComponent<UIAudio>();
            new GameObject("FlareGroup");
            new GameObject("FlareCamera");
            GameObject page = new GameObject("StartPage");
            foreach (string text in new[] { "TapToStart", "VersionCode", "CompanyName" }) Child(page, text, typeof(Text));
            Child(page, "Logo", typeof(Image));
            Button tap = Child(page, "ClickCollider", typeof(Button)).GetComponent<Button>();
            StartPageView startPage = page.AddComponent<StartPageView>();

            // The controller stays inactive while its allUI list is filled, because Unity delays
            // Awake on an inactive object until it is activated below, so the component first runs
            // with every entry already in place.
            GameObject ui = new GameObject("UIController");
            ui.SetActive(false);
            UIController controller = ui.AddComponent<UIController>();
            // A scene reload calls BuildMenu again and makes new panel objects, so the old entries
            // must go.
            panels.Clear();
            foreach (string name in new[] { "StartPageIconOut", "HomeMenu", "PlayMenu", "HomeMenuBar", "PlayMenuBar", "PlayExhibition", "PlayTournament", "PlayLockerRoom", "PlayHowToPlay" })
            {
                GameObject go = new GameObject(name);
                // Each panel starts where the scene shows it, so a panel that has not begun to
                // move reads Shown (as PlayMenu does while the home page is still leaving).
                go.transform.position = new Vector3(Shown, 360, 0);
                panels[name] = go.AddComponent<UISystem>();
                // Every panel slides in from the left and out to the right, which is why a panel
                // coming in reads less than Shown and one that has left reads Hidden.
                TempUISystem entry = new TempUISystem(name, panels[name], TransitionType.SLIDE, LeanTweenType.notUsed);
                entry.SetSlide(SlideInDirection.LEFT, SlideOutDirection.RIGHT);
                controller.allUI.Add(entry);
            }
            ui.SetActive(true);

            GameObject menu = new GameObject("MainMenu");
            // Inactive until the view's fields and the title page's links are set, so the view and
            // manager first run with them in place.
            menu.SetActive(false);
            view = menu.AddComponent<MainMenuView>();
            view.glowingObject = new GameObject("GlowingBar", typeof(RectTransform));
            // Slot 0's place; the tests expect x 0 for section 1, 300 further on, which fits the
            // 900-wide bar set below split among three labels.
            view.glowingObject.transform.localPosition = new Vector3(-300, 0, 0);
            view.mainMenubar = new GameObject("MenuBar", typeof(RectTransform));
            view.mainMenubar.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 100);
            foreach (string section in new[] { "Home", "Play", "Setting" }) Child(view.mainMenubar, section, typeof(Text));
            // Labels in the order Home, Play, Setting, the same indexes OnButtonClicked takes (1
            // selects Play and colours labels[1]).
            labels = view.mainMenubar.GetComponentsInChildren<Text>();
            view.mainMenuScrollObject = new GameObject("Pages", typeof(RectTransform));
            // One page is 1280 wide, so the strip at x -1280 shows page 1, as the swipe test uses.
            view.mainMenuScrollObject.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 600);
            manager = menu.AddComponent<MainMenuManager>();
            startPage.uiController = controller;
            startPage.mainMenuManager = manager;
            // The test wires the tap itself because it builds the button; the first test fires
            // this listener with onClick.Invoke.
            tap.onClick.AddListener(startPage.OnStartClick);
            menu.SetActive(true);
        }

        /// <summary>
        /// The loading scene's objects, built through Engine.SceneLoaded when "LoadingScene" loads,
        /// with one sprite and a bar for LoadingController.
        /// </summary>
        static void BuildLoading()
        {
            new GameObject("Loading").AddComponent<Image>();
            LoadingController loading = new GameObject("LoadingController").AddComponent<LoadingController>();
            loading.loadingImage = new List<Sprite> { Resources.Load<Sprite>("Textures/LoadingPicture") };
            loading.loadingBar = new GameObject("LoadingBar", typeof(RectTransform)).GetComponent<RectTransform>();
        }

        // A later load of the menu scene, past the title page.
        void OpenMenu()
        {
            // Marks the title page as already passed, which the first test shows a tap does, so
            // BuildMenu's page does not stay on screen.
            DataManager.Instance.IsApplicationLoaded = true;
            BuildMenu();
            // 0.6 s is what the first test shows a reload needs to bring the home bar fully in.
            Engine.Run(0.6f);
        }

        [Fact]
        public void FirstLaunchShowsTheTitlePageATapGoesHomeAndLaterLoadsOpenOnHome()
        {
            PlayerDataManager.Instance.IsFirstTime = false;   // the tutorial was played
            BuildMenu();
            // One step lets the new objects' Start run before the title page is checked.
            Engine.Step();
            Assert.NotNull(GameObject.Find("StartPage"));
            Assert.Equal("Version 1.1.2", GameObject.Find("StartPage/VersionCode").GetComponent<Text>().text);
            // Section clicks stay off while the title page is up.
            Assert.False(view.enableClick);

            GameObject.Find("StartPage/ClickCollider").GetComponent<Button>().onClick.Invoke();
            Engine.Run(0.6f);   // the title slides out, then the home bar comes in
            Assert.Equal(Hidden, X("StartPageIconOut"));
            Assert.Null(GameObject.Find("StartPage/ClickCollider"));
            // Less than Shown: the home bar is still sliding in from the left.
            Assert.True(X("HomeMenuBar") < Shown);
            Engine.Run(0.5f);
            Assert.Equal(Shown, X("HomeMenuBar"));
            Assert.True(view.enableClick);
            Assert.Equal(Pressed, labels[0].color);
            Assert.True(DataManager.Instance.IsApplicationLoaded);

            // A scene load replaces the hand-built objects, so the callback builds the menu again.
            Engine.SceneLoaded = name => BuildMenu();
            LoadScene("MainMenu");
            Engine.Run(0.2f);
            // IsApplicationLoaded, set by the tap, keeps the title page out of the second load.
            Assert.Null(GameObject.Find("StartPage"));
            Assert.True(X("HomeMenuBar") < Shown);
            Engine.Run(0.4f);
            Assert.Equal(Shown, X("HomeMenuBar"));
            Assert.True(view.enableClick);
        }

        [Fact]
        public void ASectionClickHidesTheOldSectionThenShowsTheNewOneAndIgnoresClicksMeanwhile()
        {
            OpenMenu();
            // Index 1 is the Play section.
            manager.OnButtonClicked(1);
            Assert.False(view.enableClick);
            Engine.Run(0.25f);
            manager.OnButtonClicked(2);   // ignored: the home page is still leaving
            Assert.InRange(X("HomeMenu"), Shown + 1, Hidden - 1);
            Assert.Equal(Shown, X("PlayMenu"));
            Engine.Run(0.3f);
            Assert.Equal(Hidden, X("HomeMenu"));
            // The play page starts in only after the home page is fully out, about 0.55 s after
            // the click.
            Assert.True(X("PlayMenu") < Shown);
            Engine.Run(0.5f);
            Assert.Equal(Shown, X("PlayMenu"));
            Assert.True(view.enableClick);
            // Glow and label colours move to slot 1 only once the new page is in.
            Assert.Equal(0f, view.glowingObject.transform.localPosition.x, 2);   // slot 1 of 300
            Assert.Equal(new[] { Idle, Pressed, Idle }, System.Array.ConvertAll(labels, l => l.color));
        }

        [Fact]
        public void APlaySubPageTakesTheBarsPlaceAndBackBringsTheBarBack()
        {
            OpenMenu();
            manager.OnButtonClicked(1);
            Engine.Run(1.1f);
            // Sub-page 0 is the exhibition panel, which replaces the Play bar; -1 below goes back
            // to the bar.
            manager.OnButtonPlaySubClicked(0);
            Engine.Run(0.55f);
            Assert.Equal(Hidden, X("PlayMenuBar"));
            Assert.True(X("PlayExhibition") < Shown);
            Engine.Run(0.5f);
            Assert.Equal(Shown, X("PlayExhibition"));

            manager.OnButtonPlaySubClicked(-1);
            Engine.Run(1.1f);
            Assert.Equal(Hidden, X("PlayExhibition"));
            Assert.Equal(Shown, X("PlayMenuBar"));
            Assert.True(view.enableClick);

            Transform banner = CurrencySystemController.Instance.CurrencySystemManager().transform;
            manager.OnButtonPlaySubClicked(4);   // how to play covers the top banner
            Engine.Run(1.1f);
            // The banner rises by 200 while how to play is open and returns to 0 after back.
            Assert.Equal(200f, banner.localPosition.y);
            manager.OnButtonPlaySubClicked(-1);
            Engine.Run(1.1f);
            Assert.Equal(0f, banner.localPosition.y);

            manager.OnButtonPlaySubClicked(2);   // the tournament waits for a first locker room visit
            Engine.Run(0.75f);
            // Index 2 opened the locker room page instead of the tournament page.
            Assert.True(X("PlayLockerRoom") < Shown);
        }

        [Fact]
        public void TheLockerRoomPageEntersTheLockerRoomAndAfterAVisitTheTournamentPageEntersTheTournament()
        {
            OpenMenu();
            manager.OnButtonClicked(1);
            Engine.Run(1.1f);
            manager.OnButtonPlaySubClicked(2);   // opens the locker room page: never visited
            Engine.Run(1.1f);
            // Button 104 leaves the locker room page and sets LockerRoom as the next scene.
            view.OnPlaySubButtonClicked(104);
            Engine.Run(0.55f);
            Assert.Equal(Hidden, X("PlayLockerRoom"));
            Assert.Equal("LockerRoom", SceneManager.GetInstance().GetNextLevel());

            // Only the menu is rebuilt; the locker room scene needs no objects here.
            Engine.SceneLoaded = name =>
            {
                if (name == "MainMenu") BuildMenu();
            };
            LoadScene("LockerRoom");
            LoadScene("MainMenu");   // back from the locker room: its page opens again
            Engine.Run(1.1f);
            Assert.Equal(Shown, X("PlayLockerRoom"));
            manager.OnButtonPlaySubClicked(-1);
            Engine.Run(1.1f);
            manager.OnButtonPlaySubClicked(2);
            Engine.Run(1.1f);
            // After the visit the same index 2 opens the tournament page.
            Assert.Equal(Shown, X("PlayTournament"));
            view.OnPlaySubButtonClicked(105);
            Engine.Run(0.55f);
            Assert.Equal("TournamentScene", SceneManager.GetInstance().GetNextLevel());
            // The saved states match the section (1) and sub-page (2) that were open, as the
            // exhibition test's 1 and 0 do before its return reopens that panel.
            Assert.Equal(1, DataManager.Instance.GetMainState());
            Assert.Equal(2, DataManager.Instance.GetSubState());
        }

        [Fact]
        public void AMatchButtonSavesTheChoiceAndLoadsItsSceneThroughTheLoadingScene()
        {
            // Skips the title page; the menu here comes from a real LoadScene, so the callback
            // builds both scenes.
            DataManager.Instance.IsApplicationLoaded = true;
            Engine.SceneLoaded = name =>
            {
                if (name == "MainMenu") BuildMenu();
                if (name == "LoadingScene") BuildLoading();
            };
            LoadScene("MainMenu");
            Engine.Run(0.6f);
            manager.OnButtonClicked(1);
            Engine.Run(1.1f);
            manager.OnButtonPlaySubClicked(0);
            Engine.Run(1.1f);

            // Button 101 saves a doubles exhibition and starts leaving the panel.
            view.OnPlaySubButtonClicked(101);
            view.OnPlaySubButtonClicked(100);   // ignored: clicks are off until a panel is in
            Engine.Run(0.55f);   // the exhibition panel leaves
            Assert.Equal(Hidden, X("PlayExhibition"));
            Assert.Equal(GameType.DOUBLE, DataManager.Instance.GetCurrentGameType());
            Assert.Equal(GameMode.EXHIBITION, DataManager.Instance.GetCurrentGameMode());
            Assert.True(DataManager.Instance.GetIsStateAvailable());
            Assert.Equal(1, DataManager.Instance.GetMainState());
            Assert.Equal(0, DataManager.Instance.GetSubState());
            Assert.Equal("ExhibitionSelection", SceneManager.GetInstance().GetNextLevel());

            // The loading scene arrives within 0.1 s of the panel leaving.
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "LoadingScene", 0.1f));
            Engine.Run(2.8f);   // the bar fills over 3 s while the scene waits at 90 %
            Assert.Equal("LoadingScene", Application.loadedLevelName);
            // Within 0.5 s more the target scene replaces it and loading has finished.
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "ExhibitionSelection", 0.5f));
            Assert.False(SceneManager.GetInstance().GetIsLoading());

            LoadScene("MainMenu");   // back from the match: the exhibition panel opens again
            Engine.Run(1.1f);
            Assert.Equal(Hidden, X("PlayMenuBar"));
            Assert.Equal(Shown, X("PlayExhibition"));
            Assert.True(view.enableClick);
        }

        [Fact]
        public void AGameSceneWaitsInTheLoadingSceneUntilTheBarIsFull()
        {
            Engine.SceneLoaded = name =>
            {
                if (name == "LoadingScene") BuildLoading();
            };
            // A direct load to the game scene; only the loading scene needs objects here.
            SceneManager.GetInstance().LoadLevel("InGameScene", false);
            Engine.Run(3.7f);   // up to 2.5 s of first steps, then 3 s from 90 %
            Assert.Equal("LoadingScene", Application.loadedLevelName);
            // Game scene only after the bar is full, within 2 s more.
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "InGameScene", 2f));
        }

        [Fact]
        public void ASwipeEndingOnAPageSnapsThereAndMovesTheHighlightToIt()
        {
            OpenMenu();
            Transform pages = view.mainMenuScrollObject.transform;
            pages.localPosition = new Vector3(-1280, 0, 0);   // dragged exactly onto the play page
            // Snapping starts from where the drag left the strip; a drag ending exactly on a page
            // should not move it.
            manager.StartSnapping();
            Engine.Run(0.3f);
            Assert.Equal(-1280f, pages.localPosition.x, 2);
            Assert.Equal(0f, view.glowingObject.transform.localPosition.x, 2);
            Assert.Equal(Pressed, labels[1].color);
        }

        [Fact]
        public void EscapeAsksBeforeQuittingNoClosesTheBoxAndYesQuits()
        {
            OpenMenu();
            // Escape is read on the next step, which opens a box made of "MessageBox" with a
            // message and two buttons.
            Engine.PressKey(KeyCode.Escape);
            Engine.Step();
            Assert.Equal("Quit Game ?", GameObject.Find("MessageBox/Message").GetComponent<Text>().text);
            GameObject.Find("MessageBox/NegativeButton").GetComponent<Button>().onClick.Invoke();
            // The negative button removes the box and does not quit.
            Assert.Null(GameObject.Find("MessageBox"));
            Assert.False(Engine.HasQuit);

            Engine.PressKey(KeyCode.Escape);
            Engine.Step();
            GameObject.Find("MessageBox/PositiveButton").GetComponent<Button>().onClick.Invoke();
            Assert.True(Engine.HasQuit);
        }
    }
}
