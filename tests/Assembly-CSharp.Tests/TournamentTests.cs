/*
 * Drives tournament entry and rounds, match selection and the result screen through their views.
 * Each scene is built in code from named GameObjects, registered resources and hand-set inspector
 * fields. EnterTournamentScene and EnterResultScene hook Engine.SceneLoaded so that LoadScene
 * builds the scene, then run frames until it settles. Tests press buttons, call OnButtonClick and
 * swipe slide areas, then assert on the DataManager, PlayerDataManager, TournamentDataManager and
 * SceneManager singletons, which carry picks, coins and tournament progress from scene to scene. A
 * match result is fed in with SetIsWin and takes effect when the tournament scene is entered
 * again, and Relaunch checks what persists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>The tournament (calendar, entry, rounds, result) and the selection before a match.</summary>
    public class TournamentTests : GameTest
    {
        // The scene's "UIController" with a fading panel for each name.
        static UIController UI(params string[] names)
        {
            // The object stays inactive while panels are added. Unity defers Awake and OnEnable
            // for components on an inactive object, so UIController first runs at SetActive(true)
            // below, with allUI already holding every named panel.
            GameObject go = new GameObject("UIController");
            go.SetActive(false);
            UIController controller = go.AddComponent<UIController>();
            foreach (string name in names)
            {
                GameObject panel = new GameObject(name);
                // The CanvasGroup goes on before the UISystem, so the panel already has one when
                // its UISystem is attached and registered with a FADE transition.
                panel.AddComponent<CanvasGroup>();
                controller.allUI.Add(new TempUISystem(name, panel.AddComponent<UISystem>(), TransitionType.FADE, LeanTweenType.notUsed));
            }
            go.SetActive(true);
            return controller;
        }

        /// <summary>
        /// A drag that starts at the origin and ends dx pixels along x: a negative dx is a leftward
        /// swipe and a positive one is rightward. In the exhibition test, one swipe of -100 moves
        /// player 1 from character 6 to character 10. The OnDrag in between carries no data and
        /// only completes the begin, drag, end sequence.
        /// </summary>
        static void Swipe(ScrollRectHandler area, float dx)
        {
            area.OnBeginDrag(new PointerEventData { position = Vector2.zero });
            area.OnDrag(new PointerEventData());
            area.OnEndDrag(new PointerEventData { position = new Vector2(dx, 0) });
        }

        static void Click(string button)
        {
            // GameObject.Find sees only active objects, so this works only while a message box is
            // showing with a button of that name under it.
            GameObject.Find("MessageBox/" + button).GetComponent<Button>().onClick.Invoke();
        }

        // The selection scene: its UIController, the stat boxes found by path, and the view's fields.
        static SelectionView SelectionScene()
        {
            // Title is the panel that ActiveTitlePanel toggles in the exhibition test, checked
            // through UIController.CheckIsActive.
            UI("SelectionIn", "Title");
            GameObject scene = new GameObject("Selection");
            // Each player's stat box is a separate root object, reached by a path such as
            // SelectCharacter1/StatBox/TxtOffenseValue rather than through a view field.
            foreach (string p in new[] { "SelectCharacter1", "SelectCharacter2" })
            {
                GameObject box = new GameObject(p);
                foreach (string stat in new[] { "Offense", "Defense", "Accuracy" })
                {
                    Build.Add<Image>(box.transform, "StatBox/Img" + stat);
                    Build.Add<Text>(box.transform, "StatBox/Txt" + stat + "Value");
                }
            }
            // The scene object is active, so SelectionView's Awake runs inside AddComponent,
            // before the fields below are assigned; only its later callbacks see them.
            SelectionView view = scene.AddComponent<SelectionView>();
            view.titleText = Build.Add<Text>(scene.transform, "Title"); view.txtNext = Build.Add<Text>(scene.transform, "TxtNext");
            view.player1Name = Build.Add<Text>(scene.transform, "P1Name"); view.player1Country = Build.Add<Text>(scene.transform, "P1Country");
            view.player2Name = Build.Add<Text>(scene.transform, "P2Name"); view.player2Country = Build.Add<Text>(scene.transform, "P2Country");
            view.points = Build.Add<Text>(scene.transform, "Points"); view.stadiumCountry = Build.Add<Text>(scene.transform, "StadiumCountry"); view.stadiumName = Build.Add<Text>(scene.transform, "StadiumName");
            view.player1SlideArea = Build.Add<ScrollRectHandler>(scene.transform, "P1Slide"); view.player2SlideArea = Build.Add<ScrollRectHandler>(scene.transform, "P2Slide");
            view.stadiumSlideArea = Build.Add<ScrollRectHandler>(scene.transform, "StadiumSlide"); view.scoreSlideArea = Build.Add<ScrollRectHandler>(scene.transform, "ScoreSlide");
            view.pointsPrevious = Build.Add<Button>(scene.transform, "PointsPrevious"); view.pointsNext = Build.Add<Button>(scene.transform, "PointsNext");
            view.backButton = Build.Add<Button>(scene.transform, "Back"); view.nextButton = Build.Add<Button>(scene.transform, "Next");
            view.player1Avatar = Build.Add<Image>(scene.transform, "P1Avatar").gameObject; view.player2Avatar = Build.Add<Image>(scene.transform, "P2Avatar").gameObject;
            view.player1BigAvatar = Build.Add<Image>(scene.transform, "P1BigAvatar").gameObject; view.player2BigAvatar = Build.Add<Image>(scene.transform, "P2BigAvatar").gameObject;
            view.stadiumPicture = Build.Add<Image>(scene.transform, "Stadium").gameObject; view.stadiumBigPicture = Build.Add<Image>(scene.transform, "StadiumBig").gameObject;
            view.p1Tap = new GameObject("P1Tap"); view.p2Tap = new GameObject("P2Tap"); view.stadiumTap = new GameObject("StadiumTap");
            // SelectionController is added last, once every view field is set. The one-second run
            // lets its Start and the opening panel transition finish before the test reads the
            // view.
            scene.AddComponent<SelectionController>();
            Engine.Run(1f);
            return view;
        }

        [Fact]
        public void CalendarIsTodayAndThreeDaysOfThreeEventsWithTheWorldCupAtWeekends()
        {
            TournamentManager manager = new GameObject("Tournament").AddComponent<TournamentManager>();
            // The week is today plus the following three days, and the loop below indexes them as
            // days 0 to 3.
            List<DateTime> days = manager.GetWeeklyDate();
            Assert.Equal(new List<DateTime> { DateTime.Today, DateTime.Today.AddDays(1), DateTime.Today.AddDays(2), DateTime.Today.AddDays(3) }, days);

            List<string> calendar = new List<string>();
            for (int day = 0; day < 4; day++)
            {
                // Whether a day has a World Cup follows only from whether its date falls on a
                // Saturday or a Sunday.
                bool weekend = days[day].DayOfWeek == DayOfWeek.Saturday || days[day].DayOfWeek == DayOfWeek.Sunday;
                Assert.Equal(weekend, manager.GetGotWorldCup(day));
                List<TournamentEventInfo> events = manager.GetCurrentTournamentList(day);
                // Each day holds three events in fixed slots: Open, Grand Prix, and then a World
                // Cup at weekends or a Master Series otherwise. The ids 0 to 2 match the slot.
                Assert.Equal(new[] { TournamentType.Open, TournamentType.Grand_Prix, weekend ? TournamentType.World_Cup : TournamentType.Master_Series },
                    events.ConvertAll(e => e.GetEventType()).ToArray());
                Assert.Equal(new[] { 0, 1, 2 }, events.ConvertAll(e => e.GetId()).ToArray());
                // The three events of one day are held in three distinct countries, and none of
                // them is Country.NONE.
                Assert.Equal(3, new HashSet<Country>(events.ConvertAll(e => e.GetCountry())).Count);
                Assert.DoesNotContain(Country.NONE, events.ConvertAll(e => e.GetCountry()));
                // Only the third slot varies. A weekend World Cup starts at Top 32 and costs 3000,
                // and a weekday Master Series starts at Top 16 and costs 2000. The Open costs 500
                // and the Grand Prix 1000.
                Assert.Equal(weekend ? TournamentPlaces.Top_32 : TournamentPlaces.Top_16, events[2].GetCurrentPlaces());
                Assert.Equal(new[] { 500, 1000, weekend ? 3000 : 2000 }, events.ConvertAll(e => e.GetCost()).ToArray());
                // Each event is recorded as day:country, such as "0:SPAIN" for a Spanish event
                // today, so a fresh manager can be checked against the same calendar after the
                // relaunch.
                events.ForEach(e => calendar.Add(day + ":" + e.GetCountry()));
            }

            // After Relaunch, a new manager must produce, for each of the four days, only
            // countries already seen on that same day. The check is made per event and does not
            // compare order.
            Relaunch();
            manager = new GameObject("Tournament").AddComponent<TournamentManager>();
            for (int day = 0; day < 4; day++)
                manager.GetCurrentTournamentList(day).ForEach(e => Assert.Contains(day + ":" + e.GetCountry(), calendar));
        }

        [Fact]
        public void ExhibitionSelectionSwipesPlayersStadiumAndScoreAndStartsOnlyWithUnlockedPicks()
        {
            DataManager.Instance.OnSaveSelectedGameMode(GameMode.EXHIBITION);
            DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
            LoadScene("ExhibitionSelection");
            SelectionView view = SelectionScene();
            Assert.True(view.OnEnableInput);
            Assert.Equal(DataManager.Instance.GetCharacterDataById(6).FullName, view.player1Name.text);   // the unlocked ones first, by ID
            List<CharacterData> characters = DataManager.Instance.GetIDUnlockedSortedCharacterDataList();   // then the locked ones, by ID
            List<StadiumData> stadiums = DataManager.Instance.GetIDUnlockedSortedStadiumDataList();
            // OrderBy(!IsUnlocked) sorts false before true, so unlocked entries come first, and
            // ThenBy orders each group by ID. Equality with the list itself proves the list
            // already arrives in that order.
            Assert.Equal(characters.OrderBy(c => !c.IsUnlocked).ThenBy(c => c.ID), characters);
            Assert.Equal(stadiums.OrderBy(s => !s.IsUnlocked).ThenBy(s => s.StadiumID), stadiums);
            // Hiding the title panel needs a second of frames for its fade before CheckIsActive
            // reports it inactive. It is then shown again, so the later steps run with the panel
            // in place.
            view.ActiveTitlePanel(false);
            Engine.Run(1f);
            Assert.False(GameObject.Find("UIController").GetComponent<UIController>().CheckIsActive("Title"));
            view.ActiveTitlePanel(true);
            Engine.Run(1f);

            // One leftward swipe on player 1 and one on the stadium, then one step up in points:
            // player 1 moves from character 6 to 10, and the target becomes 21 points.
            Swipe(view.player1SlideArea, -100);
            Swipe(view.stadiumSlideArea, -100);
            view.pointsNext.onClick.Invoke();
            Assert.Equal(DataManager.Instance.GetCharacterDataById(10).FullName, view.player1Name.text);
            Assert.Equal("21 Points", view.points.text);
            // The stat texts are read only after a second's run. The offense box then shows
            // character 10's value as 47/100.
            Engine.Run(1f);
            Assert.Equal("47/100", GameObject.Find("SelectCharacter1/StatBox/TxtOffenseValue").GetComponent<Text>().text);

            for (int i = 0; i < 3; i++) Swipe(view.player2SlideArea, 100);   // from the third back past the first: a locked one
            // Confirming with a locked player-2 pick opens a message box instead of starting the
            // match. Dismissing it leaves ExhibitionSelection as the next level.
            view.nextButton.onClick.Invoke();
            Assert.Equal("Locked! Play Tournament Mode to unlock it.", GameObject.Find("MessageBox/Message").GetComponent<Text>().text);
            Click("PositiveButton");
            Assert.Equal("ExhibitionSelection", SceneManager.GetInstance().GetNextLevel());

            // One leftward swipe brings player 2 back to character 6. Next now saves both picks,
            // stadium 2 from the earlier stadium swipe and 21 points, and sets InGameScene as the
            // next level.
            Swipe(view.player2SlideArea, -100);
            view.nextButton.onClick.Invoke();
            Assert.Equal(10, DataManager.Instance.GetCharacterData(PlayerType.PLAYER).ID);
            Assert.Equal(6, DataManager.Instance.GetCharacterData(PlayerType.AI).ID);
            Assert.Equal(2, DataManager.Instance.StadiumID);
            Assert.Equal(21, DataManager.Instance.GetGameData().WinningScore);
            Assert.Equal("InGameScene", SceneManager.GetInstance().GetNextLevel());
        }

        // An avatar or stadium model put in place of its prefab: dressing, holder and animator for a
        // character, one hair and one head.
        static void Model(string path, bool character)
        {
            // The model is named after its resource path and registered with Engine.SetResource,
            // so a load of that path gets this object. A stadium or trophy gets only a single
            // MeshRenderer.
            GameObject model = new GameObject(path);
            if (character)
            {
                Build.Add<MeshRenderer>(model.transform, "hair_G/Hair0");
                Build.Add<MeshRenderer>(model.transform, "head_G/Head0");
                model.AddComponent<Animator>();
                model.AddComponent<CharDataHolder>();
                model.AddComponent<CustomizationLoad>();
            }
            else model.AddComponent<MeshRenderer>();
            Engine.SetResource(path, model);
        }

        // An object the inspector would hand over as a prefab, with texts at the given paths.
        static GameObject Prefab(string name, params string[] texts)
        {
            // The object is registered under Tests/ plus its name and is also returned, because
            // the scene assigns this same object straight to the view's prefab field.
            GameObject prefab = new GameObject(name);
            foreach (string text in texts) Build.Add<Text>(prefab.transform, text);
            Engine.SetResource("Tests/" + name, prefab);
            return prefab;
        }

        // A character panel: name, country, avatar and the stat box.
        static GameObject Info(GameObject parent, string name)
        {
            Build.Add<Text>(parent.transform, name + "/NameTxt");
            Build.Add<Text>(parent.transform, name + "/CountryTxt");
            Build.Add<Image>(parent.transform, name + "/Avatar");
            foreach (string stat in new[] { "Offense", "Defense", "Accuracy" })
            {
                Build.Add<Image>(parent.transform, name + "/StatBox/Img" + stat);
                Build.Add<Text>(parent.transform, name + "/StatBox/Txt" + stat + "Value");
            }
            // Find succeeds because the paths above create the panel, named by their first
            // segment, as a child of parent.
            return parent.transform.Find(name).gameObject;
        }

        // The tournament scene: what TournamentModel finds by name, and the object with the model,
        // the manager and the view, the view's fields set as the inspector does.
        static TournamentView TournamentScene()
        {
            Model("Prefabs/Character/Player/Avatar/Player_Medium", true);
            UI("Tournament List", "Tournament Info", "Tournament Competitor", "Ranking", "JS Plus");
            new GameObject("UIAudio").AddComponent<UIAudio>();
            // The shop's buttons and their Count_Txt texts are created before JSShopManager is
            // added. The object is active, so the manager's Awake runs at once and finds them
            // already there.
            GameObject shop = new GameObject("JSShopManager");
            foreach (string button in new[] { "EnergyDrink_Btn", "Supershot_Btn" })
            {
                Build.Add<Button>(shop.transform, button);
                Build.Add<Text>(shop.transform, button + "/Count_Txt");
            }
            shop.AddComponent<JSShopManager>();
            new GameObject("TournamentTopLogo").AddComponent<Image>().gameObject.AddComponent<TournamentTopLogo>();
            new GameObject("PlayerAvatar").AddComponent<PlayerAvatarController>().playerType = PlayerType.PLAYER;

            GameObject go = new GameObject("Tournament");
            // The object stays inactive until every field is set, so the view, manager and model
            // get Awake and OnEnable only at SetActive(true) below, with a complete view.
            go.SetActive(false);
            TournamentView view = go.AddComponent<TournamentView>();
            go.AddComponent<TournamentManager>();
            go.AddComponent<TournamentModel>();
            view.title = Build.Add<Text>(go.transform, "Title"); view.date = Build.Add<Text>(go.transform, "Date"); view.noticeTxt = Build.Add<Text>(go.transform, "Notice/Text");
            view.firstDayTxt = Build.Add<Text>(go.transform, "Day1"); view.secondDayTxt = Build.Add<Text>(go.transform, "Day2"); view.thirdDayTxt = Build.Add<Text>(go.transform, "Day3"); view.fourthDayTxt = Build.Add<Text>(go.transform, "Day4");
            // The notice is the Notice parent created by the Notice/Text path, so showing or
            // hiding it also covers its text.
            view.notice = view.noticeTxt.transform.parent.gameObject;
            view.firstDayTrophy = new GameObject(); view.secondDayTrophy = new GameObject(); view.thirdDayTrophy = new GameObject(); view.fourthDayTrophy = new GameObject();
            view.firstDaySelect = new GameObject(); view.secondDaySelect = new GameObject(); view.thirdDaySelect = new GameObject(); view.fourthDaySelect = new GameObject();
            view.worldCupComplete = new GameObject(); view.mainBlocker = new GameObject();
            // There are three event slots, one per event of the day, each with CountryTxt, TypeTxt
            // and CostTxt texts, its own highlight bar and its own blocker. Slot 2 is the World
            // Cup or Master Series slot.
            for (int i = 0; i < 3; i++)
            {
                GameObject slot = new GameObject("Event" + i);
                foreach (string text in new[] { "CountryTxt", "TypeTxt", "CostTxt" }) Build.Add<Text>(slot.transform, text);
                view.eventInfo[i] = slot.AddComponent<TournamentEventButton>();
                view.highlightedBar[i] = new GameObject();
                view.blocker[i] = new GameObject();
            }
            view.nextBtn = Build.Add<Button>(go.transform, "Next"); view.nextText = Build.Add<Text>(go.transform, "Next/Text").gameObject; view.backBtn = Build.Add<Button>(go.transform, "Back");
            view.playerInfo = Info(go, "PlayerInfo"); view.opponentInfo = Info(go, "OpponentInfo"); view.stadiumInfo = Info(go, "StadiumInfo");
            Build.Add<Image>(go.transform, "StadiumInfo/Picture");
            view.imgAvatar = Build.Add<Image>(go.transform, "PlayerInfo/Frame/ImgAvatar").gameObject;
            view.competitorTitle = Build.Add<Text>(go.transform, "CompetitorTitle"); view.competitorList = new GameObject("Competitors");
            view.competitorPanelPrefab = Prefab("Competitor", "NameTxt", "CountryTxt");
            Build.Add<Image>(view.competitorPanelPrefab.transform, "Avatar");
            view.rankingList = new GameObject("Ranking");
            view.rankingListPrefab = Prefab("Row", "RankTxt", "PlayerTxt", "PointTxt");
            // The highlight prefab is a separate registered object. In the entry test, the
            // player's ranking row holds an instance of it named Highlight(Clone).
            view.rankingListPrefab.AddComponent<TournamentRanking>().highlightPrefab = Prefab("Highlight");
            go.SetActive(true);
            return view;
        }

        static TournamentView EnterTournamentScene()
        {
            // Each call replaces the SceneLoaded hook, so loading TournamentScene builds a fresh
            // scene. Re-entering is how the tests make the screen process a result recorded with
            // SetIsWin.
            Engine.SceneLoaded = name => { if (name == "TournamentScene") TournamentScene(); };
            LoadScene("TournamentScene");
            Engine.Run(1f);
            return GameObject.Find("Tournament").GetComponent<TournamentView>();
        }

        static string Message()
        {
            return GameObject.Find("MessageBox/Message").GetComponent<Text>().text;
        }

        // Today's first event paid and entered.
        static TournamentView Enter()
        {
            TournamentView view = EnterTournamentScene();
            // This selects the highlighted event. The first PositiveButton accepts the fee and the
            // second dismisses Good Luck!. No coin balance is set here, so the player must already
            // hold the J$500 Open fee.
            view.OnButtonClick(31);
            Click("PositiveButton");
            Click("PositiveButton");
            Engine.Run(1f);
            return view;
        }

        [Fact]
        public void EnteringPaysTheFeeWithEnoughCoinsAndLeavesTheEventUnselectedWithTooFew()
        {
            TournamentView view = EnterTournamentScene();
            TournamentDataManager tournament = TournamentDataManager.GetInstance();
            Assert.Equal("SELECT TOURNAMENT", view.title.text);
            TournamentEventInfo open = view.eventInfo[0].GetInfo();
            view.OnButtonClick(22);   // tomorrow: shown, not open
            // With a future day selected, the main blocker covers the list, the notice gives that
            // day's date as dd/MM/yyyy, and 31 opens no message box.
            Assert.True(view.mainBlocker.activeSelf);
            Assert.Equal("Available on " + DateTime.Today.AddDays(1).ToString("dd/MM/yyyy"), view.noticeTxt.text);
            view.OnButtonClick(31);
            Assert.Null(GameObject.Find("MessageBox"));

            view.OnButtonClick(21);
            // 300 coins are below the Open's J$500. The confirmation still appears, but accepting
            // it fails: nothing is charged, highlighted or started.
            PlayerDataManager.Instance.JSCoin = 300;
            view.OnButtonClick(31);
            Assert.Equal("This tournament will cost J$500.\nAre you sure you want to participate?", Message());
            Click("PositiveButton");
            Assert.Equal("Not enough JS Coin!", Message());
            Click("PositiveButton");
            Assert.False(view.highlightedBar[0].activeSelf);
            Assert.False(tournament.GetIsPlaying());
            Assert.Equal(300, PlayerDataManager.Instance.JSCoin);

            // With 15000 coins, entry succeeds and J$500 is taken, leaving 14500. The two seconds
            // let the tournament page build.
            PlayerDataManager.Instance.JSCoin = 15000;
            view.OnButtonClick(31);
            Click("PositiveButton");
            Assert.Equal("Good Luck!", Message());
            Click("PositiveButton");
            Engine.Run(2f);
            Assert.Equal(14500, PlayerDataManager.Instance.JSCoin);
            Assert.True(tournament.GetIsPlaying());
            Assert.Equal(TournamentType.Open, tournament.GetCurrentEventInfo().GetEventType());
            Assert.Equal(open.GetCountry() + " Open", view.title.text);
            CharacterData challenger = DataManager.Instance.GetCharacterDataById(tournament.GetCurrentChallenger());
            Assert.Equal(challenger.FullName, view.opponentInfo.transform.Find("NameTxt").GetComponent<Text>().text);
            Assert.Equal("30/100", view.playerInfo.transform.Find("StatBox/TxtOffenseValue").GetComponent<Text>().text);
            Assert.Equal(DataManager.Instance.GetStadiumbyCountry(open.GetCountry()).StadiumName, view.stadiumInfo.transform.Find("NameTxt").GetComponent<Text>().text);
            // An Open starts at Top 8, so the title reads Top 8 and eight competitor panels are
            // created, while the ranking list gets 33 rows.
            Assert.Equal("Top 8", view.competitorTitle.text);
            Assert.Equal(8, view.competitorList.transform.childCount);
            Assert.Equal(33, view.rankingList.transform.childCount);
            // GetCurrentRank is 1-based, so rank r sits at child r - 1. The player's row reads
            // Player and carries the highlight clone.
            Transform mine = view.rankingList.transform.GetChild(tournament.GetCurrentRank() - 1);
            Assert.Equal("Player", mine.Find("PlayerTxt").GetComponent<Text>().text);
            Assert.NotNull(mine.Find("Highlight(Clone)"));

            // The bracket is copied before Relaunch, so the restored list can be compared by value
            // with the one from the fresh TournamentDataManager instance.
            List<int> bracket = new List<int>(tournament.GetCurrentList());
            Relaunch();
            tournament = TournamentDataManager.GetInstance();
            Assert.True(tournament.GetIsPlaying());
            Assert.Equal(bracket, tournament.GetCurrentList());
            Assert.Equal(open.GetCountry(), tournament.GetCountry());
        }

        [Fact]
        public void AWonMatchAdvancesTheBracketOnceAndALostWorldCupBlocksItForTheDay()
        {
            TournamentView view = Enter();
            TournamentDataManager tournament = TournamentDataManager.GetInstance();
            int challenger = tournament.GetCurrentChallenger();
            // The first Next moves to the JS SHOP page. The second starts the match: energy reads
            // 90, the AI is the challenger, the stadium is the event country's, the target is 11
            // and the route goes through CharacterSelection.
            view.nextBtn.onClick.Invoke();
            Engine.Run(1f);
            Assert.Equal("JS SHOP", view.title.text);
            view.nextBtn.onClick.Invoke();
            Engine.Run(1f);
            Assert.Equal(90, PlayerDataManager.Instance.Energy);
            Assert.Equal(GameMode.TOURNAMENT, DataManager.Instance.GetCurrentGameMode());
            Assert.Equal(challenger, DataManager.Instance.GetCharacterData(PlayerType.AI).ID);
            Assert.Equal(DataManager.Instance.GetStadiumbyCountry(tournament.GetCountry()).StadiumID, DataManager.Instance.StadiumID);
            Assert.Equal(11, DataManager.Instance.GetGameData().WinningScore);
            Assert.Equal("CharacterSelection", SceneManager.GetInstance().GetNextLevel());
            LoadScene("CharacterSelection");
            SelectionView selection = SelectionScene();
            Swipe(selection.player2SlideArea, -100);   // the tournament's picks stay
            selection.pointsNext.onClick.Invoke();
            Assert.Equal(DataManager.Instance.GetCharacterDataById(challenger).FullName, selection.player2Name.text);
            Assert.Equal("Player", selection.player1Name.text);
            // Next keeps the tournament's challenger and the 11-point target despite the swipe and
            // points step above.
            selection.nextButton.onClick.Invoke();
            Assert.Equal(challenger, DataManager.Instance.GetCharacterData(PlayerType.AI).ID);
            Assert.Equal(11, DataManager.Instance.GetGameData().WinningScore);
            Assert.Equal("InGameScene", SceneManager.GetInstance().GetNextLevel());

            tournament.SetIsWin(true);   // the match's end, as GameplayController records it in a tournament
            // Re-entering after a win moves the Open from its Top 8 start to the semi-final. The
            // beaten challenger leaves the list, three ids remain, and the player's ranking row
            // shows 10 points.
            view = EnterTournamentScene();
            Assert.Equal(TournamentPlaces.Semi_Final, tournament.GetCurrentPlaces());
            Assert.Equal(3, tournament.GetCurrentList().Count);
            Assert.DoesNotContain(challenger, tournament.GetCurrentList());
            Assert.Equal("Semi Final", view.competitorTitle.text);
            Assert.Equal("10", view.rankingList.transform.GetChild(tournament.GetCurrentRank() - 1).Find("PointTxt").GetComponent<Text>().text);
            // A second re-entry without a new result leaves the places and the list as they were,
            // so one win advances the bracket only once.
            EnterTournamentScene();
            Assert.Equal(TournamentPlaces.Semi_Final, tournament.GetCurrentPlaces());
            Assert.Equal(3, tournament.GetCurrentList().Count);

            // The progress is set by hand to a World Cup final against character 6 dated today,
            // saved as an entry would save it, and then lost.
            tournament.SetProgress(true, DateTime.Today, TournamentPlaces.Final, new TournamentEventInfo(2, Country.SPAIN, TournamentType.World_Cup, 3000, TournamentPlaces.Final));
            tournament.SetOpponentList(new List<int> { 6 });
            tournament.SaveEventInfo();   // as the entry saves it
            tournament.SetIsWin(false);
            // After the loss the tournament ends, World Cup complete is shown, and blocker 2
            // covers the World Cup slot. Selecting 22 lifts the blocker, so the block holds only
            // for today.
            view = EnterTournamentScene();
            Assert.False(tournament.GetIsPlaying());
            Assert.Equal("SELECT TOURNAMENT", view.title.text);
            Assert.True(view.worldCupComplete.activeSelf);
            Assert.True(view.blocker[2].activeSelf);
            view.OnButtonClick(22);
            Assert.False(view.blocker[2].activeSelf);
        }

        // The result scene: what ResultManager finds by name, the models in place of their prefabs,
        // and its inspector fields.
        static ResultManager ResultScene()
        {
            UI("RewardPanelIn", "RewardPanelOut", "UnlockPanel", "UnlockDoublePanel");
            new GameObject("UIAudio").AddComponent<UIAudio>();
            new GameObject("AudienceController").AddComponent<AudienceController>();
            Model("Prefabs/Character/Player/Avatar/Player_Medium", true);
            Model("Prefabs/Character/AI/Avatar/AI_06", true);
            // Stadium paths use two-digit numbers, so i = 1 gives Stadium_01 and i = 16 gives
            // Stadium_16. Trophy paths use 1 to 4 without padding.
            for (int i = 1; i <= 16; i++) Model("Prefabs/Stadiums/Stadium_" + i.ToString("00"), false);
            for (int i = 1; i <= 4; i++) Model("Prefabs/Trophies/JS15_trophy_" + i, false);

            GameObject go = new GameObject("ResultManager");
            // As in the tournament scene, the object stays inactive until its inspector fields are
            // set, so ResultManager starts with all of them in place.
            go.SetActive(false);
            ResultManager result = go.AddComponent<ResultManager>();
            result.stadium = new GameObject("Stadium"); result.player1 = new GameObject("Player1"); result.player2 = new GameObject("Player2");
            for (int i = 0; i < 4; i++) result.trophy[i] = new GameObject("Trophy" + i);
            result.titleTxt = Build.Add<Text>(go.transform, "Title"); result.earnedReward = Build.Add<Text>(go.transform, "Earned");
            result.coinText = Build.Add<Text>(go.transform, "Coin"); result.goldText = Build.Add<Text>(go.transform, "Gold"); result.jsPoint = new GameObject("JSPoint");
            result.rewardChar = Build.Add<Image>(go.transform, "RewardChar"); result.rewardCharTxt = Build.Add<Text>(go.transform, "RewardCharTxt");
            result.rewardDoubleChar = Build.Add<Image>(go.transform, "RewardDoubleChar"); result.rewardDoubleCharTxt = Build.Add<Text>(go.transform, "RewardDoubleCharTxt");
            result.rewardBtn = Build.Add<Button>(go.transform, "RewardBtn"); result.rewardBtnTxt = Build.Add<Text>(go.transform, "RewardBtn/Text");
            result.blackOutPlane = go.AddComponent<CanvasGroup>();
            go.SetActive(true);
            return result;
        }

        static ResultManager EnterResultScene()
        {
            Engine.SceneLoaded = name => { if (name == "ResultScene") ResultScene(); };
            LoadScene("ResultScene");
            // One and a half seconds of frames let the result screen open before the test presses
            // its reward button.
            Engine.Run(1.5f);
            return GameObject.Find("ResultManager").GetComponent<ResultManager>();
        }

        [Fact]
        public void WinningTheShowdownPaysOnceUnlocksItsCharacterAndEndsTheTournament()
        {
            PlayerDataManager.Instance.AddUnlockedCharacterData(2);   // the other half of the country at stake
            TournamentView view = Enter();
            TournamentDataManager tournament = TournamentDataManager.GetInstance();
            Assert.Equal(1, tournament.GetUnlockedCharacter());   // the lowest UnlockAt still locked
            // Two wins take the Open from Top 8 through the semi-final to the final. Only then
            // does GetIsUnlocking turn true, so the final is the match where the character is at
            // stake.
            for (int round = 0; round < 2; round++)
            {
                Assert.False(tournament.GetIsUnlocking());
                tournament.SetIsWin(true);
                view = EnterTournamentScene();
            }
            Assert.True(tournament.GetIsUnlocking());
            // With unlocking set, the two Next presses lead to StoryScene in the PREMATCH state
            // instead of to the selection.
            view.nextBtn.onClick.Invoke();
            Engine.Run(1f);
            view.nextBtn.onClick.Invoke();
            Engine.Run(1f);
            Assert.Equal("StoryScene", Application.loadedLevelName);   // the pre-match story
            Assert.Equal(StoryState.PREMATCH, tournament.GetStoryState());

            tournament.SetIsWin(true);
            // Coins and gold are read before the result scene, so the payout can be checked as a
            // difference: 500 coins and 5 gold for the won final.
            int coins = PlayerDataManager.Instance.JSCoin, gold = PlayerDataManager.Instance.JSGold;
            ResultManager result = EnterResultScene();
            Assert.Equal("YOU WON!\nCongratulations!", result.titleTxt.text);
            Assert.Equal("+ 5", result.goldText.text);
            // The payout has landed only after the second press. Each later press moves on: first
            // to character 1's unlock, then to the CHINA double panel, then to the story in the
            // LOSE state.
            result.rewardBtn.onClick.Invoke();
            result.rewardBtn.onClick.Invoke();
            Engine.Run(1f);
            Assert.Equal(coins + 500, PlayerDataManager.Instance.JSCoin);
            Assert.Equal(gold + 5, PlayerDataManager.Instance.JSGold);
            Assert.Equal(DataManager.Instance.GetCharacterDataById(1).FullName, result.rewardCharTxt.text);
            result.rewardBtn.onClick.Invoke();
            Engine.Run(1f);
            Assert.Equal("CHINA", result.rewardDoubleCharTxt.text);
            result.rewardBtn.onClick.Invoke();
            Engine.Run(1f);
            Assert.Equal(StoryState.LOSE, tournament.GetStoryState());   // told from the loser's side
            Assert.Equal("StoryScene", SceneManager.GetInstance().GetNextLevel());

            // Back on the tournament screen, the event is over and counted as one Open win. After
            // Relaunch, character 1 stays unlocked and the total win count is 1.
            view = EnterTournamentScene();
            Assert.False(tournament.GetIsPlaying());
            Assert.Equal(1, tournament.GetTotalWinOpen());
            Assert.Equal("SELECT TOURNAMENT", view.title.text);
            Relaunch();
            Assert.Contains(1, PlayerDataManager.Instance.unlockedCharacterList);
            Assert.True(DataManager.Instance.GetCharacterDataById(1).IsUnlocked);
            Assert.Equal(1, TournamentDataManager.GetInstance().GetTotalWin());
        }

        [Fact]
        public void AnExhibitionWinPays1000For11Points2000For21OnceAndALossNothing()
        {
            DataManager.Instance.OnSaveSelectedGameMode(GameMode.EXHIBITION);
            DataManager.Instance.OnSaveSelectedCharacter(new SelectedCharacter { playerType = PlayerType.PLAYER, id = 6 });
            // A score of 0 stands for a lost 11-point match: the AI is made the winner and the
            // target is 11. A win pays 1000 at 11 points and 2000 at 21, a loss pays nothing, and
            // every round ends with ExhibitionSelection as the next level.
            foreach (int score in new[] { 11, 21, 0 })
            {
                DataManager.Instance.WinnerType = score == 0 ? PlayerType.AI : PlayerType.PLAYER;
                DataManager.Instance.OnSaveSelectedWinningScore(score == 0 ? 11 : score);
                int coins = PlayerDataManager.Instance.JSCoin;
                // Coins are read again in each round, so each payout is checked on its own. Both
                // reward presses fall inside that one check, so a second payment would show as a
                // larger difference.
                ResultManager result = EnterResultScene();
                Assert.StartsWith(score == 0 ? "YOU LOST!" : "YOU WON!", result.titleTxt.text);
                result.rewardBtn.onClick.Invoke();
                result.rewardBtn.onClick.Invoke();
                Engine.Run(1f);
                Assert.Equal(coins + (score == 11 ? 1000 : score == 21 ? 2000 : 0), PlayerDataManager.Instance.JSCoin);
                Assert.Equal("ExhibitionSelection", SceneManager.GetInstance().GetNextLevel());
            }
        }
    }
}
