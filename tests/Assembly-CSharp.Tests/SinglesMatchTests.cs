/*
 * Checks a badminton singles match from end to end: a whole match against the AI, scoring and
 * deuce, the ball's flight and net contact, court-line judging, how swipes map to shots with their
 * stamina and super-shot costs, consumables, cameras, the pause menu, and the camera setting. Most
 * tests build the match scene, then step the engine with Play until a condition holds. On each
 * step Play calls an input callback, given a counter, that flicks swipes. The assertions read the
 * shared game data from DataManager and PlayerDataManager. ForceServe and TotalPoints work on that
 * same ball and score state to force a chosen point outcome. Relaunch checks which values survive
 * a restart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Swipe = InputController.SwipeType;

namespace GameTests
{
    /// <summary>The singles match: GameplayController with the ball, the characters and their AI.</summary>
    public class SinglesMatchTests : MatchTest
    {
        [Fact]
        public void AWholeMatchAgainstTheAIRunsToItsEndAndTheResultScene()
        {
            BuildScene();
            GameData data = DataManager.Instance.GetGameData();
            // serves counts serve starts, not frames: wasServing makes a serve count only on the
            // step where the indicator turns on.
            int serves = 0;
            bool wasServing = false;

            // The input cycles through the four swipes, with i % 3 - 1 giving slants -1, 0 and 1
            // in turn and every seventh flick passing 2 as its third argument; for example i = 7
            // flicks AllSwipes[3] with slant 0 and 2. The match must finish within 1500 seconds.
            Assert.True(Play(() =>
            {
                // Each serve comes from the server's right court on its even score, its left one on an odd score.
                if (serveIndicator.activeSelf && !wasServing)
                {
                    Vector3 server = serveIndicator.transform.position;
                    // A server at negative z stands in the player's half, so that side's score in
                    // the current game decides the court.
                    int score = server.z < 0 ? data.player.Score[data.CurrentGameCount] : data.opponent.Score[data.CurrentGameCount];
                    // x * z is negative when x and z have opposite signs; a server at (1, 0, -5)
                    // gives -5 and must have an even score, while (-1, 0, -5) gives 5 and needs an
                    // odd one.
                    Assert.Equal(score % 2 == 0, server.x * server.z < 0);
                    serves++;
                }
                wasServing = serveIndicator.activeSelf;
                // Reaching the loading scene ends the match; the scene that comes after it is
                // checked below.
                return Application.loadedLevelName == "LoadingScene";
            }, i => Flick(AllSwipes[i % 4], i % 3 - 1, i % 7 == 0 ? 2 : 1), 1500f));

            Assert.Equal("ResultScene", SceneManager.GetInstance().GetNextLevel());
            GameData.PlayerData winner = DataManager.Instance.WinnerType == PlayerType.PLAYER ? data.player : data.opponent;
            GameData.PlayerData loser = DataManager.Instance.WinnerType == PlayerType.PLAYER ? data.opponent : data.player;
            // Best of three: the winner has exactly two games, and CurrentGameCount equals the
            // games played, so 2-1 leaves it at 3.
            Assert.Equal(2, winner.WinningCount);
            Assert.True(loser.WinningCount < 2);
            Assert.Equal(winner.WinningCount + loser.WinningCount, data.CurrentGameCount);
            // Every point played began with exactly one counted serve.
            Assert.Equal(PointsPlayed(data), serves);
            Assert.Equal(11, data.WinningScore);
            Assert.True(data.player.stat.RallyCount > 1 && data.player.stat.SmashAttempt > 0);
            Assert.Equal(data.player.stat.SmashAttempt, DataManager.Instance.DailyAchievementData.SmashCount);
            Assert.Equal(DataManager.Instance.WinnerType == PlayerType.PLAYER, DataManager.Instance.DailyAchievementData.WinGame);
            // Each daily achievement stores its progress as a string, capped at its target count:
            // 5 smashes against a count of 3 is stored as "3".
            Assert.Equal(3, PlayerDataManager.Instance.dailyAchievementDict.Count);
            foreach (KeyValuePair<string, string> entry in PlayerDataManager.Instance.dailyAchievementDict)
            {
                DailyAchievement achievement = Achievement.DailyAchievements.DailyAchievementManager.Instance.GetAchievementData(entry.Key);
                // WinGameCount only counts 1 when the player won; any other achievement type
                // counts 0.
                int made = achievement.achievementType == "SmashCount" ? data.player.stat.SmashAttempt : achievement.achievementType == "SupershotCount"
                    ? data.player.stat.SupershotCount : achievement.achievementType == "WinGameCount" && DataManager.Instance.WinnerType == PlayerType.PLAYER ? 1 : 0;
                Assert.Equal(Math.Min(made, int.Parse(achievement.count)).ToString(), entry.Value);
            }

            // After a restart the saved gameplay totals must match this match's stats; SmashSpeed
            // is compared after a cast to int, which truncates it.
            Relaunch();
            PlayerDataManager.GameplayData saved = PlayerDataManager.Instance.gameplayData;
            Assert.Equal(data.player.stat.RallyCount, saved.RallyCount);
            Assert.Equal(data.player.stat.SmashAttempt, saved.SmashAttempt);
            Assert.Equal((int)data.player.stat.SmashSpeed, saved.SmashSpeed);
        }
    
        /// <summary>
        /// Finished games keep their scores in their own slots, so this sum over all MaxGameCount
        /// games only grows as points are won. It works as a change detector across game
        /// boundaries.
        /// </summary>
        static int TotalPoints()
        {
            GameData data = DataManager.Instance.GetGameData();
            int total = 0;
            for (int game = 0; game < data.MaxGameCount; game++) total += data.player.Score[game] + data.opponent.Score[game];
            return total;
        }

        // Lets the next serve leave the racquet, sends it instead out, into the net or in the
        // service court, fast, and plays on with nobody swiping until the point is scored.
        void ForceServe(string outcome)
        {
            // Taken before the serve, so the wait at the end ends on the point this serve decides.
            int points = TotalPoints();
            // NewFlight waits until the serve has actually left the racquet before the flight is
            // replaced.
            Assert.True(Play(NewFlight, i => Flick(Swipe.NORTH_LONG)));
            Vector3 at = ball.GetCurrentPosition();
            // side is the half the serve was heading to, so each forced shot goes to the same
            // half.
            float side = Mathf.Sign(ball.GetTargetPosition().z);
            if (outcome == "out")
                ball.StartBallMovement(Ball.MovementType.Clear, new Vector3(0, 0, side * 7.5f), 1f);
            else
            {
                // A net outcome starts at height 1 and aims at z = ±1, so it meets the 1.55 m net.
                // An in outcome starts high at 2.8.
                ball.SetPosition(new Vector3(at.x, outcome == "net" ? 1f : 2.8f, at.z));
                // Mirroring x to the other side at 1.2 and aiming at z = ±4.5 lands the ball
                // inside the diagonal service court, past the short line that rejects z = 1.5 in
                // the line test.
                float x = outcome == "net" ? at.x : -Mathf.Sign(at.x) * 1.2f;   // the diagonal court
                ball.StartBallMovement(Ball.MovementType.Smash, new Vector3(x, 0, side * (outcome == "net" ? 1f : 4.5f)), 1f);
            }
            lastTarget = ball.GetTargetPosition();
            // No input is passed, so no one returns the ball until the point is scored.
            Assert.True(Play(() => TotalPoints() > points));
        }

        [Fact]
        public void PointsGoByWhereTheShotEndsAndDeuceRaisesTheWinningScoreUpToTheCap()
        {
            BuildScene();
            GameData data = DataManager.Instance.GetGameData();
            // The first serve shows which side serves first.
            Assert.True(Play(() => serveIndicator.activeSelf));
            bool isPlayerFirst = serveIndicator.transform.position.z < 0;
            // Score arrays are references, so writes through first and second change the live game
            // data.
            int[][] scores = { data.player.Score, data.opponent.Score };
            int[] first = scores[isPlayerFirst ? 0 : 1], second = scores[isPlayerFirst ? 1 : 0];
            // 27-28 with a winning score of 29 puts the match one point from deuce handling.
            first[0] = 27;
            second[0] = 28;
            data.WinningScore = 29;

            ForceServe("in");    // the first server wins, and serves again
            // The first server's point ties the game at 28-28, one below 29, so the winning score
            // rises to 30.
            Assert.Equal(new[] { 28, 28, 30 }, new[] { first[0], second[0], data.WinningScore });
            ForceServe("out");   // the second side wins, and serves
            ForceServe("net");   // the first side wins: one short all round at the cap
            // At 29-29 the winning score stays at 30, the cap, so the next point decides the game.
            Assert.Equal(new[] { 29, 29, 30, 0 }, new[] { first[0], second[0], data.WinningScore, data.CurrentGameCount });
            ForceServe("net");   // the second side takes the game
            // Winning 30-29 ends game 0: CurrentGameCount moves to 1 and WinningScore resets to
            // 11.
            Assert.Equal(new[] { 29, 30, 11, 1 }, new[] { first[0], second[0], data.WinningScore, data.CurrentGameCount });
            Assert.Equal(isPlayerFirst ? new[] { 0, 1 } : new[] { 1, 0 }, new[] { data.player.WinningCount, data.opponent.WinningCount });

            // The second side won the game and serves; its serve goes out, so the first side
            // scores and serves next. Its own out then gives the second side a point and the
            // serve, and that side's in serve scores again, leaving 1-2.
            ForceServe("out");   // the game's winner serves: the first side wins
            ForceServe("out");
            ForceServe("in");
            Assert.Equal(new[] { 1, 2 }, new[] { first[1], second[1] });
        }
    
        [Fact]
        public void TheBallFliesItsCurveToTheTargetAndStopsAtTheNet()
        {
            // The net's collider is 6.2 wide and 0.05 thick, centred at z = 0, with its top at
            // 1.55.
            Make("badminton_net", typeof(Animator));
            GameObject net = Make("Net");
            net.transform.position = new Vector3(0, 0.775f, 0);
            net.AddComponent<BoxCollider>().size = new Vector3(6.2f, 1.55f, 0.05f);
            net.AddComponent<Net>().Initialize();
            ball = Make("Ball", typeof(Ball)).GetComponent<Ball>();
            List<Vector3> netHits = new List<Vector3>();
            int landings = 0;
            ball.OnHitNet += netHits.Add;
            ball.OnTouchGround += () => landings++;
            // One step lets the new components start before the ball is launched.
            Engine.Step();

            ball.SetPosition(new Vector3(0, 2.5f, -4f));
            // A clear from (0, 2.5, -4) to (1, 0, 6) peaks at height 7.
            ball.StartBallMovement(Ball.MovementType.Clear, new Vector3(1f, 0, 6f), 1f);
            Assert.Equal(7f, ball.GetApexPosition().y, 3);
            // down is the curve ratio at height 2 on the way down, which lies past the apex. time
            // is the whole flight from ratio 0 to 1.
            float down = ball.GetCurveRatioNearY(2f), time = ball.CalculateTimeToReach(0f, 1f);
            Assert.Equal(2f, ball.GetPositionInFutureNearY(2f).y, 2);
            Assert.True(ball.GetPositionInFutureNearY(2f).z > ball.GetApexPosition().z);
            // The remaining time scales linearly with the ratio left, and doubling MoveSpeed
            // halves it.
            Assert.Equal(time * (1 - down), ball.CalculateTimeToReach(down, 1f), 4);
            ball.MoveSpeed = 2f;
            Assert.Equal(time / 2, ball.CalculateTimeToReach(0f, 1f), 4);
            ball.ResetMoveSpeed();
            float start = Time.time;
            Assert.True(Engine.RunUntil(() => !ball.IsMoving, 5f));
            // The flight lasts the computed time, to within one 1/30 s frame.
            Assert.InRange(Time.time - start, time, time + 1 / 30f);
            Assert.Equal(new Vector3(1f, 0, 6f), ball.GetCurrentPosition());
            Assert.Equal(1, landings);

            // A net shot from the back court is lifted over the net; a smash struck low meets it and drops back.
            ball.SetPosition(new Vector3(0, 0.8f, -5.5f));
            ball.StartBallMovement(Ball.MovementType.Net, new Vector3(0, 0, 2f), 1f);
            Assert.True(Engine.RunUntil(() => !ball.IsMoving, 5f));
            Assert.Empty(netHits);
            // A smash struck at height 1 toward z = 1.5 hits the net face below its top, near z =
            // 0. It then lands 0.3 back on the striker's side, giving the third landing.
            ball.SetPosition(new Vector3(0.5f, 1f, -3f));
            ball.StartBallMovement(Ball.MovementType.Smash, new Vector3(0.5f, 0, 1.5f), 1f);
            Assert.True(Engine.RunUntil(() => !ball.IsMoving, 5f));
            Assert.Single(netHits);
            Assert.True(netHits[0].y < 1.55f && Math.Abs(netHits[0].z) < 0.1f);
            Assert.Equal(new Vector3(0.5f, 0, -0.3f), ball.GetCurrentPosition());
            Assert.Equal(3, landings);
        }

        [Fact]
        public void TheCourtLinesJudgeWhereTheBallLands()
        {
            AreaCheckerHandler area = Make("AreaChecker", typeof(AreaCheckerHandler)).GetComponent<AreaCheckerHandler>();
            // The singles side line lies between x = 2.59 and 2.8, and the doubles one lies beyond
            // 2.8. The back line lies between z = 6.7 and 6.8.
            Assert.True(area.IsInside(new Vector3(2.59f, 0, -6.7f), GameType.SINGLE));
            Assert.False(area.IsInside(new Vector3(2.8f, 0, 3f), GameType.SINGLE));
            Assert.True(area.IsInside(new Vector3(2.8f, 0, 3f), GameType.DOUBLE));
            Assert.False(area.IsInside(new Vector3(0, 0, 6.8f), GameType.DOUBLE));

            // Serving to the right court: right of the receiver, past the short line, up to the long one.
            area.TriggerColliderOnOff(true, "ServiceRight");
            area.SetCurrentServiceBounds("ServiceRight");
            // Service bounds are point-mirrored: (-1, 2.5) on the far side and (1, -2.5) on the
            // near side are both in.
            Assert.True(area.IsInside(new Vector3(-1f, 0, 2.5f), GameType.SINGLE));
            Assert.True(area.IsInside(new Vector3(1f, 0, -2.5f), GameType.SINGLE));
            Assert.False(area.IsInside(new Vector3(1f, 0, 2.5f), GameType.SINGLE));
            // z = 1.5 falls short of the short service line.
            Assert.False(area.IsInside(new Vector3(-1f, 0, 1.5f), GameType.SINGLE));
            // At z = 6.3 a serve is in for singles but out for doubles, whose long service line
            // lies shorter.
            Assert.True(area.IsInside(new Vector3(-1f, 0, 6.3f), GameType.SINGLE));
            Assert.False(area.IsInside(new Vector3(-1f, 0, 6.3f), GameType.DOUBLE));
            area.SetCurrentServiceBounds("ServiceLeft");
            Assert.True(area.IsInside(new Vector3(1f, 0, 2.5f), GameType.SINGLE));
            // With the service colliders off, judging returns to the whole court, so the short
            // serve point is in again.
            area.TriggerColliderOnOff(false, null);
            Assert.True(area.IsInside(new Vector3(-1f, 0, 1.5f), GameType.SINGLE));
        }

        [Fact]
        public void SwipesMapToShotsThatCostStaminaAndFillTheSuperShotMeter()
        {
            BuildScene();
            // Full accuracy makes the target's x follow the slant's sign; the AI's zero Offense
            // keeps its super shot out.
            DataManager.Instance.GetCharacterData(PlayerType.PLAYER).Accuracy = 100;
            DataManager.Instance.GetCharacterData(PlayerType.AI).Offense = 0;   // no super shot
            // Stamina each shot type costs the striker.
            Dictionary<Ball.MovementType, float> cost = new Dictionary<Ball.MovementType, float> { { Ball.MovementType.BackSmash, 4 },
                { Ball.MovementType.Smash, 3 }, { Ball.MovementType.Clear, 2 }, { Ball.MovementType.UnderarmClear, 2 },
                { Ball.MovementType.Drive, 1.5f }, { Ball.MovementType.DropShot, 1 }, { Ball.MovementType.Net, 1 } };
            HashSet<Ball.MovementType> seen = new HashSet<Ball.MovementType>();
            // Only the player's own serves, with the indicator at negative z, are flicked;
            // otherwise the engine just steps.
            Action<int> serve = i => { if (serveIndicator.activeSelf && serveIndicator.transform.position.z < 0) Flick(Swipe.NORTH_SHORT); else Engine.Step(); };

            // -1 means there is no opponent meter reading to check against.
            float opponentMeter = -1;
            int points = 0;
            for (int shot = 0; shot < 40; shot++)
            {
                Assert.True(Play(() => NewFlight() && ball.GetTargetPosition().z < 0, serve));
                CharDataHolder player = Holder("Player"), opponent = Holder("Opponent");
                // If no point fell since the player's last shot, the opponent returned it and
                // gained 10, capped at 100; 95 becomes 100.
                if (points == TotalPoints() && opponentMeter >= 0) Assert.Equal(Math.Min(100, opponentMeter + 10), opponent.SuperShot.Value);
                float stamina = player.Stamina.Value, meter = player.SuperShot.Value;
                opponentMeter = -1;
                Swipe swipe = AllSwipes[shot % 4];
                float slant = shot % 2 == 0 ? -0.6f : 0.6f;
                Flick(swipe, slant);
                // A shot that produces no flight toward the far half within 4 s is skipped.
                // opponentMeter stays -1, so the next check is skipped too.
                if (!Play(() => NewFlight() && ball.GetTargetPosition().z > 0, null, 4f)) continue;

                Ball.MovementType type = ball.GetCurrentMovementType();
                float height = ball.GetCurrentPosition().y;
                // Short swipes give Net or DropShot. NORTH_LONG gives a Clear or UnderarmClear by
                // height. Any other swipe gives Drive, Smash or BackSmash by height thresholds.
                Ball.MovementType expected = swipe == Swipe.NORTH_SHORT ? Ball.MovementType.Net : swipe == Swipe.SOUTH_SHORT ? Ball.MovementType.DropShot
                    : swipe == Swipe.NORTH_LONG ? (height >= AIData.normalHeight ? Ball.MovementType.Clear : Ball.MovementType.UnderarmClear)
                    : height < AIData.overheadLowHeight ? Ball.MovementType.Drive : height < AIData.jumpHeight - 0.01f ? Ball.MovementType.Smash : Ball.MovementType.BackSmash;
                Assert.Equal(expected, type);
                Assert.Equal(Math.Sign(slant), Math.Sign(ball.GetTargetPosition().x));
                Assert.Equal(stamina - cost[type], player.Stamina.Value, 3);
                // Each player shot adds 50 to the super-shot meter, capped at 100.
                Assert.Equal(Math.Min(100, meter + 50), player.SuperShot.Value);
                opponentMeter = opponent.SuperShot.Value;
                points = TotalPoints();
                seen.Add(type);
            }
            Assert.True(seen.Count >= 5, string.Join(",", seen));
        }
    
        [Fact]
        public void AnEnergyDrinkRefillsStaminaAndASuperShotPackPlaysTheSuperShot()
        {
            // Two energy drinks and one super-shot pack are stocked before the scene loads.
            PlayerDataManager.Instance.Stamina = 2;
            PlayerDataManager.Instance.Supershot = 1;
            BuildScene();
            DataManager.Instance.GetCharacterData(PlayerType.AI).Offense = 0;
            Assert.True(Play(() => serveIndicator.activeSelf));
            CharDataHolder player = Holder("Player");
            Text drinks = GameObject.Find("Energy/ImgE/TxtEnergyCount").GetComponent<Text>();
            Assert.Equal("2", drinks.text);
            player.Stamina.Decrement(60, 100);
            PointerClickHandler energy = GameObject.Find("Energy").GetComponent<PointerClickHandler>();
            energy.OnPointerDown(null);
            energy.OnPointerUp(null);
            // The drink refills stamina to 100 and uses one of the two drinks.
            Assert.Equal(new[] { 100f, 1f }, new[] { player.Stamina.Value, PlayerDataManager.Instance.Stamina });
            Assert.Equal("1", drinks.text);

            Assert.True(Play(() => NewFlight() && ball.GetTargetPosition().z < 0, i => Flick(Swipe.NORTH_SHORT)));
            Ball.MovementType incoming = ball.GetCurrentMovementType();
            Flick(Swipe.SOUTH_LONG, 0, 2);
            // The return uses the pack: both the meter and the stored pack count drop to 0.
            Assert.Equal(new[] { 0f, 0f }, new[] { player.SuperShot.Value, PlayerDataManager.Instance.Supershot });
            Assert.Equal("0", GameObject.Find("Supershot/ImgSs/TxtSupershotCount").GetComponent<Text>().text);
            float slowest = 1f;
            // The condition also records the lowest timeScale seen on each step. Its first part is
            // true while that value stays above 0.
            Assert.True(Play(() => (slowest = Mathf.Min(slowest, Time.timeScale)) > 0 && NewFlight() && ball.GetTargetPosition().z > 0, null, 10f));
            // The super shot slows time to 0.0001 and then restores it to 1.
            Assert.Equal(new[] { 0.0001f, 1f }, new[] { slowest, Time.timeScale });
            // Each incoming shot type has one allowed super-shot return type.
            string returns = "Net:UnderarmClear Smash:UnderarmClear BackSmash:UnderarmClear Clear:BackSmash UnderarmClear:BackSmash Drive:Flat DropShot:Clear Flat:Clear";
            Assert.Contains(incoming + ":" + ball.GetCurrentMovementType(), returns.Split(' '));
            Assert.InRange(ball.GetTargetPosition().z, 4.5f, 6.5f);
            Assert.Equal(1, DataManager.Instance.GetGameData().player.stat.SupershotCount);
        }

        [Fact]
        public void TheCloseUpCameraSitsBesideItsTargetAndALensBurstRunsToItsFullValues()
        {
            BuildScene();
            Engine.Step();
            CameraManager cameras = CameraManager.instance;
            // The burst is triggered before any frame-rate measurement, yet the vignetting still
            // ends at intensity 3.
            cameras.OnBurst(1);   // before the first frame-rate measurement
            Assert.True(Play(() => serveIndicator.activeSelf));
            Assert.Equal(3f, GameObject.Find("GameCamera").GetComponent<Vignetting>().intensity, 3);

            // The user on the far side, as a multiplayer guest, and camera 3 on a target on the near side.
            GameObject.Find("Player").transform.position = new Vector3(0, 0, 5);
            GameObject target = new GameObject("Target");
            target.transform.position = new Vector3(1, 0, -5);
            cameras.StartCoroutine(cameras.PlayCloseUpCam(target, 3));
            Engine.Step();
            // Camera 3 sits at this fixed offset from its target.
            Assert.Equal(target.transform.position + new Vector3(1.528381f, 1.00104f, -0.9487381f), GameObject.Find("Cam3").transform.position);
        }

        [Fact]
        public void ThePauseMenuStopsTheMatchUntilItsBackButtonAndCanLeaveForTheMenu()
        {
            BuildScene();
            Assert.True(Play(NewFlight, i => Flick(Swipe.NORTH_LONG)));
            pauseButton.onClick.Invoke();
            Vector3 at = ball.GetCurrentPosition();
            // While paused, a second of engine time leaves the ball where it was.
            Engine.Run(1f);
            Assert.Equal(at, ball.GetCurrentPosition());
            Assert.Equal(Vector3.zero, GameObject.Find("InGameUi/PauseMenuPanel").transform.position);
            Assert.False(pauseButton.gameObject.activeSelf);

            backButton.onClick.Invoke();
            Engine.Run(0.1f);
            Assert.NotEqual(at, ball.GetCurrentPosition());
            Assert.True(pauseButton.gameObject.activeSelf);
            Assert.NotEqual(Vector3.zero, GameObject.Find("InGameUi/PauseMenuPanel").transform.position);

            pauseButton.onClick.Invoke();
            menuButton.onClick.Invoke();
            // Leaving for the menu restores timeScale to 1.
            Assert.Equal(new[] { "MainMenu", "1" }, new[] { SceneManager.GetInstance().GetNextLevel(), Time.timeScale.ToString() });
        }

        [Fact]
        public void TheMenusCameraRowSavesTheCameraPresetThatTheNextMatchTakes()
        {
            LoadScene("MainMenu");
            new GameObject("UIAudio").AddComponent<UIAudio>();
            GameObject panel = new GameObject("SettingMenu");
            Build.Add<Text>(panel.transform, "SettingTitle/TxtGeneralSetting");
            foreach (string row in new[] { "Setting_Music", "Setting_Effect", "Setting_Audience", "Setting_Camera" })
            {
                Build.Add<Text>(panel.transform, row + "/Title");
                Build.Add<Text>(panel.transform, row + "/Toggle");
            }
            SettingMenuView view = panel.AddComponent<SettingMenuView>();
            Build.Add<Button>(panel.transform, "Setting_Camera/BtnNext").onClick.AddListener(() => view.IncreaseChange(3));
            Engine.Step();
            // The camera row shows High by default.
            Assert.Equal(new[] { "Camera", "High" }, new[] { Build.Text("SettingMenu/Setting_Camera/Title"), Build.Text("SettingMenu/Setting_Camera/Toggle") });

            Build.Click("SettingMenu/Setting_Camera/BtnNext");
            // One press of the next button moves the preset from High to Low.
            Assert.Equal("Low", Build.Text("SettingMenu/Setting_Camera/Toggle"));
            Relaunch();
            BuildScene();
            Engine.Step();
            // After a restart, the match's CameraManager takes the saved preset as camType 2.
            Assert.Equal(2, GameObject.Find("CameraManager").GetComponent<CameraManager>().camType);
        }
    }
}
