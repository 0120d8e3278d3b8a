using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>The tournament (calendar, entry, rounds, result) and the selection before a match.</summary>
    public class TournamentTests : GameTest
    {
        // A component on the object at a path under the parent, the path made as needed.
        static T Add<T>(GameObject parent, string path) where T : Component
        {
            Transform t = parent.transform;
            foreach (string name in path.Split('/'))
            {
                Transform child = t.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    child.SetParent(t, false);
                }
                t = child;
            }
            return t.gameObject.AddComponent<T>();
        }

        // The scene's "UIController" with a fading panel for each name.
        static UIController UI(params string[] names)
        {
            GameObject go = new GameObject("UIController");
            go.SetActive(false);
            UIController controller = go.AddComponent<UIController>();
            foreach (string name in names)
            {
                GameObject panel = new GameObject(name);
                panel.AddComponent<CanvasGroup>();
                controller.allUI.Add(new TempUISystem(name, panel.AddComponent<UISystem>(), TransitionType.FADE, LeanTweenType.notUsed));
            }
            go.SetActive(true);
            return controller;
        }

        static void Swipe(ScrollRectHandler area, float dx)
        {
            area.OnBeginDrag(new PointerEventData { position = Vector2.zero });
            area.OnDrag(new PointerEventData());
            area.OnEndDrag(new PointerEventData { position = new Vector2(dx, 0) });
        }

        static void Click(string button)
        {
            GameObject.Find("MessageBox/" + button).GetComponent<Button>().onClick.Invoke();
        }

        // The selection scene: its UIController, the stat boxes found by path, and the view's fields.
        static SelectionView SelectionScene()
        {
            UI("SelectionIn", "Title");
            GameObject scene = new GameObject("Selection");
            foreach (string p in new[] { "SelectCharacter1", "SelectCharacter2" })
            {
                GameObject box = new GameObject(p);
                foreach (string stat in new[] { "Offense", "Defense", "Accuracy" })
                {
                    Add<Image>(box, "StatBox/Img" + stat);
                    Add<Text>(box, "StatBox/Txt" + stat + "Value");
                }
            }
            SelectionView view = scene.AddComponent<SelectionView>();
            view.titleText = Add<Text>(scene, "Title"); view.txtNext = Add<Text>(scene, "TxtNext");
            view.player1Name = Add<Text>(scene, "P1Name"); view.player1Country = Add<Text>(scene, "P1Country");
            view.player2Name = Add<Text>(scene, "P2Name"); view.player2Country = Add<Text>(scene, "P2Country");
            view.points = Add<Text>(scene, "Points"); view.stadiumCountry = Add<Text>(scene, "StadiumCountry"); view.stadiumName = Add<Text>(scene, "StadiumName");
            view.player1SlideArea = Add<ScrollRectHandler>(scene, "P1Slide"); view.player2SlideArea = Add<ScrollRectHandler>(scene, "P2Slide");
            view.stadiumSlideArea = Add<ScrollRectHandler>(scene, "StadiumSlide"); view.scoreSlideArea = Add<ScrollRectHandler>(scene, "ScoreSlide");
            view.pointsPrevious = Add<Button>(scene, "PointsPrevious"); view.pointsNext = Add<Button>(scene, "PointsNext");
            view.backButton = Add<Button>(scene, "Back"); view.nextButton = Add<Button>(scene, "Next");
            view.player1Avatar = Add<Image>(scene, "P1Avatar").gameObject; view.player2Avatar = Add<Image>(scene, "P2Avatar").gameObject;
            view.player1BigAvatar = Add<Image>(scene, "P1BigAvatar").gameObject; view.player2BigAvatar = Add<Image>(scene, "P2BigAvatar").gameObject;
            view.stadiumPicture = Add<Image>(scene, "Stadium").gameObject; view.stadiumBigPicture = Add<Image>(scene, "StadiumBig").gameObject;
            view.p1Tap = new GameObject("P1Tap"); view.p2Tap = new GameObject("P2Tap"); view.stadiumTap = new GameObject("StadiumTap");
            scene.AddComponent<SelectionController>();
            Engine.Run(1f);
            return view;
        }

        [Fact]
        public void CalendarIsTodayAndThreeDaysOfThreeEventsWithTheWorldCupAtWeekends()
        {
            TournamentManager manager = new GameObject("Tournament").AddComponent<TournamentManager>();
            List<DateTime> days = manager.GetWeeklyDate();
            Assert.Equal(new List<DateTime> { DateTime.Today, DateTime.Today.AddDays(1), DateTime.Today.AddDays(2), DateTime.Today.AddDays(3) }, days);

            List<string> calendar = new List<string>();
            for (int day = 0; day < 4; day++)
            {
                bool weekend = days[day].DayOfWeek == DayOfWeek.Saturday || days[day].DayOfWeek == DayOfWeek.Sunday;
                Assert.Equal(weekend, manager.GetGotWorldCup(day));
                List<TournamentEventInfo> events = manager.GetCurrentTournamentList(day);
                Assert.Equal(new[] { TournamentType.Open, TournamentType.Grand_Prix, weekend ? TournamentType.World_Cup : TournamentType.Master_Series },
                    events.ConvertAll(e => e.GetEventType()).ToArray());
                Assert.Equal(new[] { 0, 1, 2 }, events.ConvertAll(e => e.GetId()).ToArray());
                Assert.Equal(3, new HashSet<Country>(events.ConvertAll(e => e.GetCountry())).Count);
                Assert.DoesNotContain(Country.NONE, events.ConvertAll(e => e.GetCountry()));
                Assert.Equal(weekend ? TournamentPlaces.Top_32 : TournamentPlaces.Top_16, events[2].GetCurrentPlaces());
                Assert.Equal(new[] { 500, 1000, weekend ? 3000 : 2000 }, events.ConvertAll(e => e.GetCost()).ToArray());
                events.ForEach(e => calendar.Add(day + ":" + e.GetCountry()));
            }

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

            Swipe(view.player1SlideArea, -100);
            Swipe(view.stadiumSlideArea, -100);
            view.pointsNext.onClick.Invoke();
            Assert.Equal(DataManager.Instance.GetCharacterDataById(10).FullName, view.player1Name.text);
            Assert.Equal("21 Points", view.points.text);
            Engine.Run(1f);
            Assert.Equal("47/100", GameObject.Find("SelectCharacter1/StatBox/TxtOffenseValue").GetComponent<Text>().text);

            for (int i = 0; i < 3; i++) Swipe(view.player2SlideArea, 100);   // from the third back past the first: a locked one
            view.nextButton.onClick.Invoke();
            Assert.Equal("Locked! Play Tournament Mode to unlock it.", GameObject.Find("MessageBox/Message").GetComponent<Text>().text);
            Click("PositiveButton");
            Assert.Equal("ExhibitionSelection", SceneManager.GetInstance().GetNextLevel());

            Swipe(view.player2SlideArea, -100);
            view.nextButton.onClick.Invoke();
            Assert.Equal(10, DataManager.Instance.GetCharacterData(PlayerType.PLAYER).ID);
            Assert.Equal(6, DataManager.Instance.GetCharacterData(PlayerType.AI).ID);
            Assert.Equal(2, DataManager.Instance.StadiumID);
            Assert.Equal(21, DataManager.Instance.GetGameData().WinningScore);
            Assert.Equal("InGameScene", SceneManager.GetInstance().GetNextLevel());
        }
    }
}
