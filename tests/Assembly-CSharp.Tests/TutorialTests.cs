using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Swipe = InputController.SwipeType;

namespace GameTests
{
    /// <summary>The tutorial: TutorialController's steps run by the match controller in a tutorial
    /// match, and the first launch that reaches it.</summary>
    public class TutorialTests : MatchTest
    {
        // Per step (intro, serve, direction, smash, super shot, final smash, thank you): its text
        // keys, the swipe it asks for (no fingers: none) and a one-finger swipe it refuses.
        static readonly string[] Keys = { "tutorial", "serve", "direction", "smash", "supershot", "final_smash", "thank_you" };
        static readonly Swipe[] Expected = { 0, Swipe.NORTH_LONG, Swipe.NORTH_LONG, Swipe.SOUTH_LONG, Swipe.SOUTH_LONG, Swipe.SOUTH_LONG };
        static readonly int[] Fingers = { 0, 1, 1, 1, 2, 1 };
        static readonly Swipe[] Refused = { 0, Swipe.SOUTH_SHORT, Swipe.SOUTH_SHORT, Swipe.NORTH_LONG, Swipe.NORTH_LONG, Swipe.SOUTH_SHORT };

        TutorialController tutorial;
        Text title, text;
        GameObject box;
        Vignetting vignetting;
        int shown;   // steps whose text was shown in full

        // The in-game scene of a tutorial match, with the tutorial's box, fingers and texts.
        void BuildTutorial()
        {
            DataManager.Instance.OnSaveSelectedGameType(GameType.TUTORIAL);
            BuildScene();
            vignetting = GameObject.Find("GameCamera").GetComponent<Vignetting>();
            title = Make("TxtTutorialTitle", typeof(Text)).GetComponent<Text>();
            text = Make("TxtTutorial", typeof(Text)).GetComponent<Text>();
            box = Make("Tutorial");
            Make("Tutorial/Finger1");
            Make("Tutorial/Finger2");
            tutorial = Make("TutorialController", typeof(TutorialController)).GetComponent<TutorialController>();
            tutorial.OnStartTutorial += () => shown++;
        }

        void WaitForText(int _step)
        {
            Assert.True(Engine.RunUntil(() => shown > _step, 20f), "step " + _step);
            Assert.Equal(_step, tutorial.GetTutorialType());
            Assert.Equal(LanguageManager.Instance.GetText(Keys[_step]), title.text);
            Assert.Equal(LanguageManager.Instance.GetText(Keys[_step] + "_description"), text.text);
        }

        [Fact]
        public void TheTutorialRunsItsStepsInOrderEachPassedOnlyByItsSwipeAndEndsInTheMenu()
        {
            BuildTutorial();
            for (int step = 0; step < Fingers.Length; step++)
            {
                WaitForText(step);
                Assert.True(box.activeSelf);
                bool isFrozen = step >= 2;
                Assert.Equal(isFrozen ? 0f : 1f, Time.timeScale);
                Assert.Equal(isFrozen ? 75f : 0f, vignetting.blur);
                if (step == 0) continue;   // the intro asks for no swipe and goes on by itself

                // A refused swipe, or the right one with other fingers, leaves the step as it is,
                // while its finger shows the swipe.
                Vector3 at = ball.GetCurrentPosition();
                Flick(Refused[step]);
                Flick(Expected[step], 0f, 3 - Fingers[step]);
                Transform finger = box.transform.Find("Finger" + Fingers[step]);
                Vector3 from = finger.position;
                Assert.True(finger.gameObject.activeSelf && Engine.RunUntil(() => finger.position != from, 2f));
                Assert.Equal(new object[] { step, true, at, isFrozen ? 0f : 1f },
                    new object[] { tutorial.GetTutorialType(), box.activeSelf, ball.GetCurrentPosition(), Time.timeScale });

                Flick(Expected[step], 0.4f, Fingers[step]);
                Assert.Equal(new object[] { false, 1f }, new object[] { box.activeSelf, Time.timeScale });
                Assert.True(vignetting.blur < 1f);   // the super shot's own burst may have begun
                Assert.True(Engine.RunUntil(() => ball.GetCurrentPosition() != at, 2f));
            }

            // The thank-you comes when the final smash's rally is over, and leaves for the menu.
            Assert.True(Engine.RunUntil(() => tutorial.GetTutorialType() == 6, 20f));
            Assert.Equal(new object[] { true, 0f, 75f }, new object[] { box.activeSelf, Time.timeScale, vignetting.blur });
            WaitForText(6);
            Assert.Equal("MainMenu", SceneManager.GetInstance().GetNextLevel());
            Assert.Equal(GameType.TUTORIAL, DataManager.Instance.GetCurrentGameType());
            Assert.Equal(1f, Time.timeScale);
            Relaunch();
            Assert.False(PlayerDataManager.Instance.IsFirstTime);
        }

        [Fact]
        public void AClickSkipsAStepsTypingAndNoSwipeCountsWhileItTypes()
        {
            BuildTutorial();
            Engine.Run(0.3f);
            string intro = LanguageManager.Instance.GetText("tutorial_description");
            Assert.InRange(text.text.Length, 1, intro.Length - 1);
            Engine.MouseDown(0, Vector3.zero);
            Engine.Step();
            Assert.Equal(new object[] { intro, 1 }, new object[] { text.text, shown });

            Engine.Run(0.05f);   // the serve step types: a swipe is no serve yet, a click shows it all
            Assert.Equal(1, tutorial.GetTutorialType());
            Flick(Swipe.NORTH_LONG);
            Engine.Run(0.4f);
            Assert.False(ball.IsMoving);
            Engine.MouseDown(0, Vector3.zero);
            Engine.Step();
            Assert.Equal(LanguageManager.Instance.GetText("serve_description"), text.text);
            Flick(Swipe.NORTH_LONG);
            Assert.True(Engine.RunUntil(() => ball.IsMoving, 1f));
        }

        [Fact]
        public void AfterAPointTheAIServesSoTheNextStepStillComesOnTheUsersTurn()
        {
            BuildTutorial();
            WaitForText(1);
            Flick(Swipe.NORTH_LONG);
            Assert.True(Engine.RunUntil(() => ball.IsMoving, 1f));
            Vector3 at = ball.GetCurrentPosition();   // the serve, sent fast into the diagonal court: the user's point
            ball.SetPosition(new Vector3(at.x, 2.8f, at.z));
            ball.StartBallMovement(Ball.MovementType.Smash, new Vector3(-Mathf.Sign(at.x) * 1.2f, 0, 4.5f), 1f);
            WaitForText(2);
            Assert.Equal(new[] { 1, 0 }, new[] { DataManager.Instance.GetGameData().player.Score[0], DataManager.Instance.GetGameData().opponent.Score[0] });
        }

        [Fact]
        public void AFirstLaunchTapStartsTheTutorialMatchWithTheUsersOwnCharacter()
        {
            new GameObject("UIAudio").AddComponent<UIAudio>();
            new GameObject("FlareGroup");
            new GameObject("FlareCamera");
            foreach (string child in new[] { "TapToStart", "VersionCode", "CompanyName" }) Make("StartPage/" + child, typeof(Text));
            Make("StartPage/Logo", typeof(Image));
            Make("StartPage/ClickCollider");
            StartPageView page = GameObject.Find("StartPage").AddComponent<StartPageView>();
            page.InitStartPage();

            page.OnStartClick();
            Assert.Equal(GameType.TUTORIAL, DataManager.Instance.GetCurrentGameType());
            Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "LoadingScene", 0.1f));
            Assert.Equal("InGameScene", SceneManager.GetInstance().GetNextLevel());

            Engine.SceneLoaded = name => BuildTutorial();   // no character was ever saved
            LoadScene("InGameScene");
            WaitForText(0);
            Assert.Equal(0, DataManager.Instance.GetCharacterData(PlayerType.PLAYER).ID);
        }
    }
}
