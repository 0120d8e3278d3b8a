/*
 * Tests the tip boxes, daily achievements, match information board, typer, story and credits. Each
 * test builds only the named objects that the game code looks up, then runs engine time with
 * Engine.Step and Engine.Run and checks texts, active objects and player data. The tip and
 * daily-achievement tests call Relaunch to show what comes back from the save folder. The daily
 * test moves the stored draw date a day back to force a new draw. The board tests set the view's
 * fields on an inactive object before enabling it. The typer, story and credit tests call their
 * managers directly and check the level SceneManager will load next.
 */
using System;
using System.Collections.Generic;
using Achievement.DailyAchievements;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>Tips, daily achievements, the match information board, the typer, the story and the credits.</summary>
    public class InformationStoryTests : GameTest
    {
        [Fact]
        public void AOneTimeHelpBoxShowsOnceAndItsFlagSurvivesARelaunch()
        {
            Assert.NotNull(PlayerDataManager.Instance);   // the boot loads the flags: none shown yet
            Assert.Equal(0, TipBoxData.Instance.Training);
            // Without the prefab the box cannot open, but the flag is still set and saved.
            TipBoxManager.Instance.ShowTipBox(SceneState.TRAINING);
            Assert.Equal(1, TipBoxData.Instance.Training);
            Relaunch();
            // The in-memory flag is cleared before reloading, so a 1 can only come from the save
            // store and not from memory kept over Relaunch.
            TipBoxData.Instance.Training = 0;
            PlayerDataManager.Instance.LoadTipData();
            Assert.Equal(1, TipBoxData.Instance.Training);

            // A built prefab in place of Prefabs/Tip/TipBox: the first visit fills it, later ones do not.
            Build.TipBoxPrefab();

            // TRAINING was flagged above, so now that the prefab exists, no box is created for it.
            TipBoxManager.Instance.ShowTipBox(SceneState.TRAINING);
            Assert.Null(GameObject.Find("TipBox"));
            TipBoxManager.Instance.ShowTipBox(SceneState.JSSHOP);
            Assert.Equal("JS SHOP", GameObject.Find("TipBox/TipHeaderText").GetComponent<Text>().text);
            Assert.StartsWith("Purchase and/or equip", GameObject.Find("TipBox/TipContentText").GetComponent<Text>().text);
            // DestroyImmediate removes the box at once, so the next Find cannot see an old one.
            UnityEngine.Object.DestroyImmediate(GameObject.Find("TipBox"));
            // JSSHOP is now flagged as well, so asking again opens nothing.
            TipBoxManager.Instance.ShowTipBox(SceneState.JSSHOP);
            Assert.Null(GameObject.Find("TipBox"));
            TipBoxManager.Instance.RandomTip();   // shown every time, whatever the flags
            Assert.Equal("TIP OF THE DAY", GameObject.Find("TipBox/TipHeaderText").GetComponent<Text>().text);
            Assert.NotEqual(string.Empty, GameObject.Find("TipBox/TipContentText").GetComponent<Text>().text);
            Relaunch();
            // The same clear-and-reload check as above, this time for the JS shop flag.
            TipBoxData.Instance.JSShop = 0;
            PlayerDataManager.Instance.LoadTipData();
            Assert.Equal(1, TipBoxData.Instance.JSShop);

            new GameObject("UIAudio").AddComponent<UIAudio>();   // a box with no TipBoxUIController closes at once on OK
            TipBoxController ok = new GameObject("TipBox").AddComponent<TipBoxController>();
            // Step lets the controller finish its start-up before the OK click.
            Engine.Step();
            ok.OnClickOkButton();
            Assert.Null(GameObject.Find("TipBox"));
        }

        // The popup as the menu scene holds it: every object DailyAchievementView finds, and its UIController.
        private static void BuildDailyAchievementPopup()
        {
            new GameObject("UIAudio").AddComponent<UIAudio>();
            List<string> names = new List<string> { "DailyAchievementMain", "DailyAchievementBackground", "DailyAchievementTitle",
                "DailyAchievementDescriptionText", "DailyAchievementCoin", "DailyAchievementButton", "DailyAchievementButtonText" };
            // Each suffix is made for Daily1, Daily2 and Daily3, which gives 30 objects on top of
            // the seven names above.
            foreach (string n in new[] { "", "_Background", "_Coin", "_CoinAmount", "_Completed", "_Icon1", "_Icon2", "_Icon3", "_Name", "_Description" })
            {
                for (int i = 1; i <= 3; i++) names.Add("Daily" + i + n);
            }
            // Every object gets a Text, even the button, which also gets its Button on the next
            // line.
            foreach (string n in names) Build.Add<Text>(null, n);
            GameObject.Find("DailyAchievementButton").AddComponent<Button>();
            GameObject popup = new GameObject("DailyAchievement");
            popup.AddComponent<CanvasGroup>();
            TempUISystem entry = new TempUISystem("DailyAchievement", popup.AddComponent<UISystem>(), TransitionType.FADE, LeanTweenType.notUsed);
            GameObject controller = new GameObject("DailyAchievementUIController");
            // The controller stays inactive while allUI is set, so its Awake, which Unity runs on
            // SetActive(true), already sees the single DailyAchievement entry.
            controller.SetActive(false);
            controller.AddComponent<UIController>().allUI = new List<TempUISystem> { entry };
            controller.SetActive(true);
            // The view comes last, after every object it finds exists.
            new GameObject("DailyAchievementPopup").AddComponent<DailyAchievementView>();
        }

        private static bool PopupShown()
        {
            // The popup counts as shown when its UIController reports the DailyAchievement panel
            // active.
            return GameObject.Find("DailyAchievementUIController").GetComponent<UIController>().CheckIsActive("DailyAchievement");
        }

        [Fact]
        public void TheDailyDrawGivesThreeFreeAchievementsForTheDayAndCompletingThemPaysOnce()
        {
            BuildDailyAchievementPopup();
            // Init draws the day's three achievements. The dictionary is copied here, before any
            // progress is fed in, so the draw can be compared after Relaunch.
            DailyAchievementController.Instance.Init();
            Dictionary<string, string> day = new Dictionary<string, string>(PlayerDataManager.Instance.dailyAchievementDict);
            Assert.Equal(3, day.Count);
            foreach (string id in day.Keys)
            {
                // No premium achievement is drawn, and each starts at progress "0".
                Assert.NotEqual("Premium", DailyAchievementManager.Instance.GetAchievementData(id).availability);
                Assert.Equal("0", day[id]);
            }
            Engine.Run(0.6f);
            Assert.True(PopupShown());   // the first menu visit of the day
            List<string> ids = new List<string>(day.Keys);
            DailyAchievement first = DailyAchievementManager.Instance.GetAchievementData(ids[0]);
            Assert.Equal(first.name, GameObject.Find("Daily1_Name").GetComponent<Text>().text);
            Assert.Equal(first.reward, GameObject.Find("Daily1_CoinAmount").GetComponent<Text>().text);
            // The first achievement's completed mark stays hidden while it has no progress.
            Assert.False(UnityEngine.Object.FindObjectOfType<DailyAchievementView>().DailyOneCompleted.activeSelf);
            GameObject.Find("DailyAchievementButton").GetComponent<Button>().onClick.Invoke();
            Engine.Run(0.6f);
            Assert.False(PopupShown());   // nothing to claim yet: the button closes

            // The same three for the rest of the day, and no popup on the next visit.
            Relaunch();
            BuildDailyAchievementPopup();
            DailyAchievementController.Instance.Init();
            Engine.Run(0.6f);
            // Equality with the copy shows the same day keeps the same three rather than drawing
            // again.
            Assert.Equal(day, PlayerDataManager.Instance.dailyAchievementDict);
            Assert.False(PopupShown());

            // The match end feeds progress; each achievement pays its coins once, on reaching its count.
            int coins = PlayerDataManager.Instance.JSCoin, rewards = 0;
            // Rewards are stored as strings, so they are parsed and summed to check a single total
            // later.
            foreach (string id in ids) rewards += int.Parse(DailyAchievementManager.Instance.GetAchievementData(id).reward);
            DailyAchievementProgressData match = new DailyAchievementProgressData { SmashCount = 10, SupershotCount = 3, WinGame = true, WinTournament = true };
            // The same match result goes in five times through DataManager, and is reset after
            // each, as at a match end. The asserts below show this brings all three drawn
            // achievements to their counts.
            for (int i = 0; i < 5; i++)
            {
                DataManager.Instance.DailyAchievementData = match;
                DailyAchievementManager.Instance.UpdateDailyAchivementsProgress(DataManager.Instance.DailyAchievementData);
                DataManager.Instance.ResetDailyAchievementData();
            }
            // Each stored progress equals its achievement's count, so progress stops at the count
            // instead of growing past it.
            foreach (string id in ids) Assert.Equal(DailyAchievementManager.Instance.GetAchievementData(id).count, PlayerDataManager.Instance.dailyAchievementDict[id]);
            Assert.Equal(coins + rewards, PlayerDataManager.Instance.JSCoin);
            // Extra progress after completion returns false and pays no more coins.
            Assert.False(DailyAchievementManager.Instance.UpdateDailyAchivementsProgress(match));
            Assert.Equal(coins + rewards, PlayerDataManager.Instance.JSCoin);

            // All three done: the button claims 50 JS Gold once, then closes.
            int gold = PlayerDataManager.Instance.JSGold;
            DailyAchievementController.Instance.ShowDailyAchievement();
            Engine.Run(0.6f);
            // With all three complete, the third completed mark shows and the button reads CLAIM.
            Assert.True(UnityEngine.Object.FindObjectOfType<DailyAchievementView>().DailyThreeCompleted.activeSelf);
            Assert.Equal("CLAIM", GameObject.Find("DailyAchievementButtonText").GetComponent<Text>().text);
            Button button = GameObject.Find("DailyAchievementButton").GetComponent<Button>();
            button.onClick.Invoke();
            Assert.Equal(gold + 50, PlayerDataManager.Instance.JSGold);
            // After the claim, the second click only closes the popup.
            button.onClick.Invoke();
            Engine.Run(0.6f);
            Assert.Equal(gold + 50, PlayerDataManager.Instance.JSGold);
            Assert.False(PopupShown());

            // A new day draws a new three, unclaimed, shown again on the first visit.
            PlayerDataManager.Instance.dailyAchievementDateTime = DateTime.UtcNow.AddDays(-1);
            PlayerDataManager.Instance.SaveDailyAchievementDetailData();
            Relaunch();
            BuildDailyAchievementPopup();
            DailyAchievementController.Instance.Init();
            Engine.Run(0.6f);
            Assert.True(PopupShown());
            Assert.Equal(3, PlayerDataManager.Instance.dailyAchievementDict.Count);
            Assert.All(PlayerDataManager.Instance.dailyAchievementDict.Values, progress => Assert.Equal("0", progress));
            Assert.False(DailyAchievementManager.Instance.CheckIsClaimReward());
            // The stored draw date is set to today's UTC date.
            Assert.Equal(DateTime.UtcNow.Date, PlayerDataManager.Instance.dailyAchievementDateTime.Date);
        }

        // The board as the match scene holds it, with the view's parts assigned before Awake.
        private static InformationBoxManager BuildBoard(out InformationBoxView view)
        {
            GameObject go = new GameObject("InformationBox");
            // The object stays inactive while the fields are set, so the view's Awake, run on
            // SetActive(true), sees them all. The manager shares the object.
            go.SetActive(false);
            view = go.AddComponent<InformationBoxView>();
            view.board = new GameObject("Board");
            view.scrollContent = new GameObject("Content");
            view.infoButton = Build.Add<Button>(null, "InfoButton");
            view.gameTitle = Build.Add<Text>(null, "Title");
            view.playerNames = new[] { Build.Add<Text>(null, "P1"), Build.Add<Text>(null, "P2") };
            view.coinStarterText = Build.Add<Text>(null, "Coin");
            // Seven content panels; the tests index them by InfoState values.
            view.contents = new GameObject[7];
            for (int i = 0; i < 7; i++) view.contents[i] = new GameObject("Content" + i);
            InformationBoxManager manager = go.AddComponent<InformationBoxManager>();
            go.SetActive(true);
            return manager;
        }

        [Fact]
        public void ThePreGameBoardRunsToOnStartGame()
        {
            InformationBoxView view;
            InformationBoxManager manager = BuildBoard(out view);
            int started = 0;
            manager.OnStartGame += () => started++;
            // With 2 as coin starter, PLAYER2's name ends up on the coin text checked below.
            manager.SetStarterForCoin(2);

            // One Step runs the start-up that sets the title.
            Engine.Step();
            Assert.Equal("EXHIBITION BATTLE", view.gameTitle.text);
            manager.DisplayBoard(1);
            Engine.Run(1f);
            Assert.Equal(new Vector3(0, Screen.height, 0), view.board.transform.localPosition);   // the cinematic waits for a tap
            // A mouse release serves as the tap.
            Engine.MouseUp(0, Vector3.zero);
            Engine.Run(1.2f);   // the board slides in, then the pre-game content scrolls in
            Assert.Equal(Vector3.zero, view.board.transform.localPosition);
            Assert.Equal(Vector3.zero, view.scrollContent.transform.localPosition);
            Assert.Equal(DataManager.Instance.GetCharacterData(PlayerType.PLAYER).FullName, view.playerNames[0].text);
            Assert.Equal(DataManager.Instance.GetCharacterData(PlayerType.PLAYER2).FullName, view.coinStarterText.text);
            Assert.False(view.infoButton.gameObject.activeSelf);
            // The info button appears only about three seconds after the content is in, and
            // OnStartGame has not fired yet.
            Engine.Run(3.1f);
            Assert.True(view.infoButton.gameObject.activeSelf);
            Assert.Equal(0, started);

            // Pressing it slides the board back up to Screen.height and raises OnStartGame once.
            view.infoButton.onClick.Invoke();
            Engine.Run(1.2f);
            Assert.Equal(1, started);
            Assert.Equal(new Vector3(0, Screen.height, 0), view.board.transform.localPosition);
        }

        [Fact]
        public void BetweenGamesTheScoreStaysUpDespiteATapFromTheRally()
        {
            InformationBoxView view;
            InformationBoxManager manager = BuildBoard(out view);
            view.postGameScore = Build.Add<Text>(null, "PostGameScore");
            GameData game = DataManager.Instance.GetGameData();
            // Game one ended 11 to 7, and the post-game text shows it as "11 - 7".
            game.player.Score = new[] { 11, 0, 0 };
            game.opponent.Score = new[] { 7, 0, 0 };
            game.CurrentGameCount = 1;
            int rounds = 0;
            manager.OnStartRound += () => rounds++;

            // This release comes before the board opens, and the asserts show it does not dismiss
            // the score.
            Engine.MouseUp(0, Vector3.zero);   // the last swipe of the game
            Engine.Step();
            manager.DisplayBoard(2);
            Engine.Run(2.5f);   // board and score in by 1 s; the score then waits for a tap
            Assert.True(view.contents[(int)InformationBoxManager.InfoState.POSTGAME].activeSelf);
            Assert.Equal("11 - 7", view.postGameScore.text);
            // Only this later release moves on from the score.
            Engine.MouseUp(0, Vector3.zero);
            Engine.Run(1.8f);   // the score scrolls out, the next game's detail in
            Assert.True(view.contents[(int)InformationBoxManager.InfoState.POSTPREGAME].activeSelf);
            Assert.True(view.infoButton.gameObject.activeSelf);
            // As before the game, the info button raises the next event, here OnStartRound.
            view.infoButton.onClick.Invoke();
            Engine.Run(1.2f);
            Assert.Equal(1, rounds);
        }

        [Fact]
        public void TheTyperTypesOnRealTimeAndSkipCompletesTheText()
        {
            Text text = Build.Add<Text>(null, "DialogTxt");
            int finished = 0, skipped = 0;
            // Scaled time stops at timeScale 0, so any typing progress shows that the typer runs
            // on unscaled time.
            Time.timeScale = 0;
            TyperAnimationManager typer = TyperAnimationManager.Instance;
            // As the asserts trace it, 11 characters at 0.02 s each take 0.22 s: 0.1 s shows 3 to
            // 8 characters, 0.25 s shows all of them, and the callback comes only after a further
            // 0.5 s.
            typer.EnableTyping(text, "Serve it up", () => finished++, 0f, 0.5f, 0.02f);
            Engine.Run(0.1f);
            Assert.InRange(text.text.Length, 3, 8);
            // The arguments are in reverse order, so this checks that the shown text is a prefix
            // of the full line.
            Assert.StartsWith(text.text, "Serve it up");
            Assert.False(typer.isTypeFinish);
            Engine.Run(0.15f);
            Assert.Equal("Serve it up", text.text);
            Assert.True(typer.isTypeFinish);
            Assert.Equal(0, finished);
            Engine.Run(0.5f);
            Assert.Equal(1, finished);

            typer.EnableTyping(text, "Smash it down", () => finished++);
            Engine.Run(1.05f);   // the default start delay is a second
            Assert.NotEqual("Smash it down", text.text);
            // SkipTyping fills the line at once and calls only its own callback. The earlier
            // callback never fires for this line, so finished stays 1.
            typer.SkipTyping(text, "Smash it down", () => skipped++);
            Assert.Equal("Smash it down", text.text);
            Assert.True(typer.isTypeFinish);
            Assert.True(typer.isSkipped);
            Assert.Equal(1, skipped);
            Engine.Run(3f);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void TheStoryGoesToLevel3BeforeAMatchAnd9AfterIt()
        {
            // The state is the character's: WIN when it beat the user, LOSE when the user beat it.
            foreach (StoryState state in new[] { StoryState.PREMATCH, StoryState.WIN, StoryState.LOSE })
            {
                // Each state starts from a relaunched world; with opponents 26 and 1, the name
                // shown is that of character 1.
                Relaunch();
                TournamentDataManager.GetInstance().SetOpponentList(new List<int> { 26, 1 });
                TournamentDataManager.GetInstance().SetStoryState(state);
                GameObject story = new GameObject("StoryScript");
                // The StoryView finds these children of StoryScript by name.
                foreach (string n in new[] { "ContinueTxt", "CharacterNameTxt", "DialogTxt" }) Build.Add<Text>(story.transform, n);
                Build.Add<Image>(story.transform, "Button").gameObject.AddComponent<Button>();
                Build.Add<Image>(story.transform, "CharacterImg");
                StoryView view = story.AddComponent<StoryView>();
                GameObject fader = new GameObject("screenFader");
                fader.AddComponent<CanvasGroup>();
                fader.AddComponent<ScreenFaderManager>();
                StoryManager manager = new GameObject("StoryManager").AddComponent<StoryManager>();

                CharacterData character = DataManager.Instance.GetCharacterDataById(1);
                Assert.Equal(character.FullName, view.characterName.text);
                Engine.Run(1.1f);
                manager.OnScreenClick();   // the first tap finishes the line
                // Before a match, the line is the character's pre-match text through
                // LanguageManager; after a match, it is one of two fixed lines.
                string line = state == StoryState.PREMATCH ? LanguageManager.Instance.GetText(character.dialogPreMatch)
                    : state == StoryState.WIN ? "Come back when you are ready for me." : "Not bad at all. You earned this one.";
                Assert.Equal(line, view.dialogText.text);
                Assert.True(view.continueTxt.gameObject.activeSelf);
                manager.OnScreenClick();   // the next fades out and leaves
                // The second tap disables the button at once, before the fade ends.
                Assert.False(view.screenButton.interactable);
                Engine.Run(1.6f);
                // PREMATCH leads on to CharacterSelection, while a result leads back to
                // TournamentScene.
                Assert.Equal(state == StoryState.PREMATCH ? "CharacterSelection" : "TournamentScene", SceneManager.GetInstance().GetNextLevel());
            }
        }

        [Fact]
        public void TheCreditsLoopTheirMusicSpeedUpWhileHeldAndQuitToTheMenu()
        {
            CreditView credits = new GameObject("Credits").AddComponent<CreditView>();
            credits.gameTitle = Build.Add<Text>(null, "Title");
            credits.creditAnimation = credits.gameObject.AddComponent<Animation>();
            // The fields are set before this Step, which runs the view's start-up: the looping
            // credit music and the title.
            Engine.Step();
            AudioSource music = AudioManager.GetInstance().GetComponent<AudioSource>();
            Assert.Equal("CreditBgm", music.clip.name);
            Assert.True(music.loop && music.isPlaying);
            Assert.Equal("Badminton", credits.gameTitle.text);

            // Holding sets the CreditScrolling clip's speed to 3, and releasing sets it back to 1.
            credits.SpeedUpAnimation();
            Assert.Equal(3f, credits.creditAnimation["CreditScrolling"].speed);
            credits.StopSpeedUpAnimation();
            Assert.Equal(1f, credits.creditAnimation["CreditScrolling"].speed);

            // Quitting stops the music and asks for MainMenu.
            credits.QuitCredit();
            Assert.False(music.isPlaying);
            Assert.Equal("MainMenu", SceneManager.GetInstance().GetNextLevel());
        }
    }
}
