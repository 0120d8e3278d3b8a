/*
 * Shared setup and helpers for match tests. BuildScene makes the in-game scene's objects, resource
 * entries and selected characters, then adds the GameplayController last and wires the pause menu
 * buttons to it. Flick feeds one swipe as touches over three frames. Play steps frames and lets a
 * test script swipe every 20 frames until a condition holds, pressing the info button whenever it
 * shows. NewFlight and PointsPlayed read the ball and the game data to see how play went, and
 * frame and lastTarget carry their state from one call to the next.
 */
using System;
using UnityEngine;
using Xunit;
using UnityEngine.UI;
using Swipe = InputController.SwipeType;

namespace GameTests
{
    /// <summary>What the match tests share: the in-game scene's objects, swipes and playing frames.</summary>
    public abstract class MatchTest : GameTest
    {
        /// <summary>
        /// The scene's ball, set by BuildScene and read by NewFlight.
        /// </summary>
        protected Ball ball;
        protected GameObject serveIndicator;
        /// <summary>
        /// Pause, back, quit and info buttons; the first three are wired to the controller in
        /// BuildScene, and Play presses the info button.
        /// </summary>
        protected Button pauseButton, backButton, menuButton, infoButton;
        /// <summary>
        /// Target of the last shot NewFlight saw; it starts at the zero vector.
        /// </summary>
        protected Vector3 lastTarget;
        /// <summary>
        /// Frame count kept across Play calls, so each Play continues where the last one ended and
        /// its script indexes keep counting.
        /// </summary>
        protected int frame;

        // An object at a path of names, made with the parents it needs.
        protected static GameObject Make(string path, params Type[] components)
        {
            // The first name is looked up with GameObject.Find, each later one under the previous
            // object with Transform.Find, so "Energy/Value" reuses the Energy object made earlier
            // and adds only Value under it.
            Transform parent = null;
            GameObject go = null;
            foreach (string name in path.Split('/'))
            {
                Transform found = parent == null ? GameObject.Find(name)?.transform : parent.Find(name);
                go = found != null ? found.gameObject : new GameObject(name);
                if (found == null && parent != null) go.transform.SetParent(parent, false);
                parent = go.transform;
            }
            // Components go on the last object of the path only, and are added again if that
            // object already existed.
            foreach (Type type in components) go.AddComponent(type);
            return go;
        }

        // The in-game scene's objects and the character prefabs (four, for doubles), then the controller.
        protected void BuildScene(GameDifficulty difficulty = GameDifficulty.NORMAL, Type controllerType = null)
        {
            // A fixed seed makes the game's random choices repeat from run to run.
            UnityEngine.Random.InitState(7);
            DataManager.Instance.GetGameData().MGameDifficulty = difficulty;
            Make("UIController", typeof(UIController));
            Make("Supershot", typeof(Animation));
            Make("Energy", typeof(PointerClickHandler), typeof(Animation));
            // The Image and Text objects at the paths the in-game UI looks up; shared parents such
            // as InGameUi/ScoreDisplay are made once and reused.
            foreach (string image in new[] { "Supershot/Value", "Energy/Value", "Energy/RefValue1", "Energy/RefValue2", "Energy/RefValue3",
                "InGameUi/ScoreDisplay/TournamentLogo", "InGameUi/ScoreDisplay/Player1Flag", "InGameUi/ScoreDisplay/Player2Flag" })
                Make(image, typeof(Image));
            foreach (string text in new[] { "Supershot/ImgSs/TxtSupershotCount", "Energy/ImgE/TxtEnergyCount", "InGameUi/ScoreDisplay/Player1Name",
                "InGameUi/ScoreDisplay/Player1Score1", "InGameUi/ScoreDisplay/Player2Name", "InGameUi/ScoreDisplay/Player2Score1",
                "InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/TxtBack" })
                Make(text, typeof(Text));
            backButton = Make("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnBack", typeof(Button)).GetComponent<Button>();
            menuButton = Make("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnNext", typeof(Text), typeof(Button)).GetComponent<Button>();
            pauseButton = Make("InGameUi/PauseButton", typeof(Button)).GetComponent<Button>();
            Make("InGameView", typeof(Canvas), typeof(InGameView));

            CameraManager cameras = Make("CameraManager").AddComponent<CameraManager>();
            cameras.gameCamera = Make("GameCamera", typeof(Camera), typeof(Vignetting), typeof(CameraShake));
            GameObject[] shots = new GameObject[11];
            // Eleven inactive cameras, given out by index to the supershot, close-up, split and
            // transition slots.
            for (int i = 0; i < shots.Length; i++) (shots[i] = Make("Cam" + i, typeof(Camera))).SetActive(false);
            cameras.supershotCamera = shots[0]; cameras.closeUpCam1 = shots[1]; cameras.closeUpCam2 = shots[2]; cameras.closeUpCam3 = shots[3];
            cameras.closeUpCam4 = shots[4]; cameras.closeUpCam5 = shots[5]; cameras.closeUpCam6 = shots[6]; cameras.closeUpCam7 = shots[7];
            cameras.closeUpCamSplit1 = shots[8]; cameras.closeUpCamSplit2 = shots[9]; cameras.transitionLogo = shots[10];
            Make("FpsDisplay", typeof(FpsDisplay));
            Make("InGameAudio", typeof(InGameAudio));
            Make("FX", typeof(FXManager), typeof(AnimationAdjustment));
            Make("badminton_net", typeof(Animator));
            GameObject net = Make("Net");
            // The collider is 1.55 tall around y 0.775, so the net stands from 0 to 1.55, 6.2 wide
            // and 0.05 thick.
            net.transform.position = new Vector3(0, 0.775f, 0);
            net.AddComponent<BoxCollider>().size = new Vector3(6.2f, 1.55f, 0.05f);
            net.AddComponent<Net>();
            ball = Make("Ball", typeof(SphereCollider), typeof(Ball)).GetComponent<Ball>();
            Make("AreaChecker", typeof(AreaCheckerHandler));
            Make("InputController", typeof(InputController));
            Make("SuperShot", typeof(SuperShot));
            GameObject board = Make("InformationBox");
            // Unity runs Awake on these components only when the board is activated, after
            // infoButton has been assigned.
            board.SetActive(false);
            infoButton = board.AddComponent<InformationBoxView>().infoButton = Make("InfoButton", typeof(Button)).GetComponent<Button>();
            board.AddComponent<InformationBoxManager>();
            board.SetActive(true);

            Engine.SetResource("Prefabs/Stadiums/Stadium_01", new GameObject("Stadium"));
            if (DataManager.Instance.GetCurrentGameType() != GameType.TUTORIAL)   // a tutorial plays the user's own character
                DataManager.Instance.OnSaveSelectedCharacter(new SelectedCharacter { playerType = PlayerType.PLAYER, id = 3 });
            // The opponent and both partners are saved for every game type; only doubles adds the
            // formation controller below.
            DataManager.Instance.OnSaveSelectedCharacter(new SelectedCharacter { playerType = PlayerType.AI, id = 5 });
            DataManager.Instance.OnSaveSelectedCharacter(new SelectedCharacter { playerType = PlayerType.COPLAYER, id = 4 });
            DataManager.Instance.OnSaveSelectedCharacter(new SelectedCharacter { playerType = PlayerType.COAI, id = 6 });
            if (DataManager.Instance.GetCurrentGameType() == GameType.DOUBLE) Make("DoubleFormationController", typeof(DoubleFormationController));
            // Every model path gets an object with the same character components.
            foreach (string model in new[] { "AI/New/AI_03", "AI/New/AI_04", "AI/New/AI_05", "AI/New/AI_06", "Player/New/Player_Medium" })
                Engine.SetResource("Prefabs/Character/" + model,
                    new GameObject("Model", typeof(Animator), typeof(CharDataHolder), typeof(CharAnimator), typeof(PlayerAI), typeof(OpponentAI)));
            GameObject nameFrame = new GameObject("NameFrame");
            Engine.SetResource("Prefabs/NameFrame", nameFrame);
            // The name frame holds a Name text child.
            Make("Name", typeof(Text)).transform.SetParent(nameFrame.transform, false);

            GameObject go = new GameObject("GameplayController");
            // Inactive while its fields are set, so the controller first runs with the name frame,
            // indicators and marker in place; the serve indicator is hidden before that.
            go.SetActive(false);
            // controllerType lets a test use a subclass; a type not derived from
            // GameplayController makes the cast throw InvalidCastException.
            GameplayController controller = (GameplayController)go.AddComponent(controllerType ?? typeof(GameplayController));
            controller.nameFrame = nameFrame;
            controller.playerIndicator = new GameObject("Circle");
            controller.serveIndicator = serveIndicator = new GameObject("ServeIndicator");
            controller.marker = new GameObject("Marker");
            serveIndicator.SetActive(false);
            go.SetActive(true);
            pauseButton.onClick.AddListener(controller.PauseGame);
            backButton.onClick.AddListener(controller.ResumeGame);
            menuButton.onClick.AddListener(controller.QuitGame);
        }

        protected static void Flick(Swipe type, float slant = 0f, int fingers = 1)
        {
            // Long swipes move 300 px and short ones 100; slant adds a sideways part, so
            // NORTH_LONG with slant 0.5 ends at (790, 660) from the centre (640, 360).
            bool isUp = type == Swipe.NORTH_LONG || type == Swipe.NORTH_SHORT;
            float length = type == Swipe.NORTH_LONG || type == Swipe.SOUTH_LONG ? 300f : 100f;
            Vector2 from = new Vector2(640, 360), to = from + new Vector2(slant * length, isUp ? length : -length);
            // Three steps: Began at the start point, then Moved and Ended at the end point, each
            // finger at the same places.
            foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
            {
                for (int f = 0; f < fingers; f++) Engine.SetTouch(f, phase == TouchPhase.Began ? from : to, phase);
                Engine.Step();
            }
        }

        // Plays frames, the user swiping from the script every 20 frames and going on from the
        // board, until the condition holds.
        protected bool Play(Func<bool> until, Action<int> script = null, float seconds = 60f)
        {
            // 60 frames a second, so the default 60 s allows 3600 passes from the current frame.
            for (int end = frame + (int)(seconds * 60); frame < end; frame++)
            {
                // The condition is checked before each pass, so a true condition returns without
                // stepping.
                if (until()) return true;
                // Pressing the info button whenever it is shown moves play on past the board.
                if (infoButton.gameObject.activeSelf) infoButton.onClick.Invoke();
                // On every 20th frame the script runs in place of the single Step, getting 0, 1, 2
                // and so on; a Flick in it steps three times, while frame still rises by one.
                if (script != null && frame % 20 == 0) script(frame / 20);
                else Engine.Step();
            }
            return false;
        }

        // True once when a new shot has left the racquet.
        protected bool NewFlight()
        {
            // The target is stored on every call, so one flight gives true once; a ball at rest or
            // flying to the stored target gives false.
            bool isNew = ball.IsMoving && ball.GetTargetPosition() != lastTarget;
            lastTarget = ball.GetTargetPosition();
            return isNew;
        }

        // The points of the games played, each game's score checked as one a game can end on.
        protected static int PointsPlayed(GameData data)
        {
            int points = 0;
            for (int game = 0; game < data.CurrentGameCount; game++)
            {
                // A game must end at 11 or more with a lead of two or at 30: 11-9 and 30-29 pass,
                // 11-10 fails with "11-10" as the message.
                int high = Math.Max(data.player.Score[game], data.opponent.Score[game]), low = Math.Min(data.player.Score[game], data.opponent.Score[game]);
                Assert.True(high >= 11 && (high - low >= 2 || high == 30), high + "-" + low);
                // Points add up over the games played: 11-9 and 11-7 give 38.
                points += high + low;
            }
            return points;
        }

        protected static CharDataHolder Holder(string name)
        {
            // GameObject.Find returns null when no active object has the name, so a missing
            // character throws here.
            return GameObject.Find(name).GetComponent<CharDataHolder>();
        }

        /// <summary>
        /// The four swipes Flick knows, long and short, up and down.
        /// </summary>
        protected static readonly Swipe[] AllSwipes = { Swipe.NORTH_LONG, Swipe.SOUTH_LONG, Swipe.SOUTH_SHORT, Swipe.NORTH_SHORT };
    }
}
