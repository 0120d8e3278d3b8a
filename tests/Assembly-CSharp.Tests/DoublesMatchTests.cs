/*
 * Drives doubles matches through repeated flicks and checks the outcome. The service rules are
 * read from player positions. Each hitter's super-shot meter is graded by swing time. The
 * partner's smashes are credited to the user's side. The cinematic rally alternates hitters toward
 * fixed targets. DoubleFormationController picks server, receiver and covering player. Players are
 * found by the GameObject names in Names, and IsUserSide splits them into the two sides. A court's
 * right or left is taken from the sign of x times z, so one expression serves both ends of the
 * court.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>The doubles match (DoubleGameplayController, DoubleFormationController) and the cinematic rally.</summary>
    public class DoublesMatchTests : MatchTest
    {
        /// <summary>
        /// The first two names are the user's side and the last two the rivals'; IsUserSide and the
        /// assertions depend on this split.
        /// </summary>
        static readonly string[] Names = { "Player", "CoPlayer", "Opponent", "CoOpponent" };

        static bool IsUserSide(string name)
        {
            return name == "Player" || name == "CoPlayer";
        }

        void BuildDoubles()
        {
            // The game type is saved before the scene is built, so the doubles controller starts
            // with it; the match is ready once the serve indicator shows.
            DataManager.Instance.OnSaveSelectedGameType(GameType.DOUBLE);
            BuildScene(controllerType: typeof(DoubleGameplayController));
            Assert.True(Play(() => serveIndicator.activeSelf));
        }

        [Fact]
        public void AWholeDoublesMatchKeepsTheServiceRulesRunsToItsEndAndTearsDown()
        {
            BuildDoubles();
            GameData data = DataManager.Instance.GetGameData();
            CharAnimator partner = Holder("CoPlayer").CharAnimator;
            Dictionary<string, bool> wasRight = null;
            string lastServer = null;
            int serves = 0, game = -1;
            bool wasServing = false;

            Assert.True(Play(() =>
            {
                // The check runs only when the indicator turns on, so each serve is seen once and
                // can be counted.
                if (serveIndicator.activeSelf && !wasServing)
                {
                    // Who stands in a right service court, and who serves (under the indicator).
                    Dictionary<string, bool> isRight = Names.ToDictionary(n => n, n => GameObject.Find(n).transform.position.x * GameObject.Find(n).transform.position.z < 0);
                    Vector3 at = serveIndicator.transform.position;
                    // The server is the player nearest the indicator's spot on the ground.
                    string server = Names.OrderBy(n => Vector3.Distance(GameObject.Find(n).transform.position, new Vector3(at.x, 0, at.z))).First();
                    int score = IsUserSide(server) ? data.player.Score[data.CurrentGameCount] : data.opponent.Score[data.CurrentGameCount];
                    // An even score serves from the right court and an odd one from the left; a
                    // score of 3 must serve from the left.
                    Assert.Equal(score % 2 == 0, isRight[server]);
                    // The serve counts as kept when it is the same game and the same side serves
                    // again; that side's last server must then serve once more.
                    bool isServeKept = game == data.CurrentGameCount && IsUserSide(server) == IsUserSide(lastServer);
                    if (isServeKept) Assert.Equal(lastServer, server);
                    // A game starts with the main players on the right; only a side that won its own serve switches courts.
                    foreach (string name in Names)
                        Assert.Equal(game != data.CurrentGameCount ? name == "Player" || name == "Opponent"
                            : wasRight[name] ^ (isServeKept && IsUserSide(name) == IsUserSide(server)), isRight[name]);
                    wasRight = isRight;
                    lastServer = server;
                    game = data.CurrentGameCount;
                    serves++;
                }
                wasServing = serveIndicator.activeSelf;
                // The match is over once the loading scene is the loaded level.
                return Application.loadedLevelName == "LoadingScene";
            }, i => Flick(AllSwipes[i % 4], i % 3 - 1), 1500f));

            Assert.Equal("ResultScene", SceneManager.GetInstance().GetNextLevel());
            GameData.PlayerData winner = DataManager.Instance.WinnerType == PlayerType.PLAYER ? data.player : data.opponent;
            GameData.PlayerData loser = DataManager.Instance.WinnerType == PlayerType.PLAYER ? data.opponent : data.player;
            // The winner has two games and the games played equal CurrentGameCount; a 2–1 match
            // ends on count 3.
            Assert.Equal(new[] { 2, data.CurrentGameCount }, new[] { winner.WinningCount, winner.WinningCount + loser.WinningCount });
            // Every point starts with exactly one serve, so the serves counted must equal the
            // points played.
            Assert.Equal(PointsPlayed(data), serves);
            // The doubles controller's own listeners are gone with the match.
            Assert.Null(partner.OnBallHit);
            Assert.Null(partner.OnBallServe);
        }

        [Fact]
        public void EachHitterUsesItsOwnMeterTheOtherSideAnswersAndTheUsersSwipeIsGraded()
        {
            PlayerDataManager.Instance.Stamina = 1;
            BuildDoubles();
            CharDataHolder user = Holder("Player"), opponent = Holder("Opponent"), coOpponent = Holder("CoOpponent");
            user.Stamina.Decrement(50, 100);
            PointerClickHandler energy = GameObject.Find("Energy").GetComponent<PointerClickHandler>();
            // A press and release of the energy button refills the user's halved meter to 100 and
            // spends the profile's single stamina point.
            energy.OnPointerDown(null);
            energy.OnPointerUp(null);
            Assert.Equal(new[] { 100f, 0f }, new[] { user.Stamina.Value, PlayerDataManager.Instance.Stamina });

            // The main rival's meter stays full and its roll always allows a super shot; its partner's stays empty.
            opponent.CharData.Offense = 1000;
            List<string> hits = new List<string>();
            List<int> deepReturns = new List<int>();   // returns of serve past the service court, in the court
            HashSet<float> bonuses = new HashSet<float>();
            foreach (string name in Names)
            {
                Holder(name).CharAnimator.OnBallServe += () => hits.Add("serve");
                Holder(name).CharAnimator.OnBallHit += () =>
                {
                    hits.Add(name);
                    Vector3 to = ball.GetTargetPosition();
                    // A hit right after a serve that lands with |x| under 3 and |z| between 6 and
                    // 6.7 is a deep return, and its index in hits is kept.
                    if (hits[hits.Count - 2] == "serve" && Math.Abs(to.x) < 3f && Math.Abs(to.z) > 6f && Math.Abs(to.z) < 6.7f) deepReturns.Add(hits.Count - 1);
                    if (name != "Player") return;
                    // Swing time grades the user's hit: up to 0.25 is excellent, up to 0.5 good,
                    // anything slower poor; after each hit the user's meter must read 50 plus that
                    // bonus.
                    float swing = user.CharAnimator.SwingTime, bonus = swing <= 0.25f ? AIData.excellent : swing <= 0.5f ? AIData.good : AIData.poor;
                    Assert.Equal(50 + bonus, user.SuperShot.Value);
                    bonuses.Add(bonus);
                };
            }
            // The partners answered when a CoPlayer hit is directly followed by a CoOpponent hit.
            Func<bool> partnerAnswered = () => string.Join(",", hits).Contains("CoPlayer,CoOpponent");
            // A deep return counts as answered when the next hit is neither a serve nor the
            // user's.
            Func<bool> deepAnswered = () => deepReturns.Any(i => i + 1 < hits.Count && hits[i + 1] != "serve" && hits[i + 1] != "Player");
            Play(() =>
            {
                if (Application.loadedLevelName == "LoadingScene") return true;
                // The meters are reset on every step, so the main rival stays full and its partner
                // and the user stay empty however the play changes them.
                opponent.SuperShot.Increment(100);
                coOpponent.SuperShot.Decrement(100, 100);
                user.SuperShot.Decrement(100, 100);
                // Play stops once two grades have been seen and both answers have happened; the
                // asserts after it report which one was missing.
                return bonuses.Count > 1 && partnerAnswered() && deepAnswered();
            }, i => Flick(AllSwipes[i % 4], i % 3 - 1), 600f);
            Assert.True(partnerAnswered());
            Assert.True(deepAnswered());
            Assert.True(bonuses.Count > 1);
        }

        [Fact]
        public void ThePartnersShotsCountForTheUsersSide()
        {
            BuildDoubles();
            int[] smashes = new int[2];   // the user's side, the rivals'
            int partnerSmashes = 0;
            foreach (string name in Names)
                Holder(name).CharAnimator.OnBallHit += () =>
                {
                    Ball.MovementType type = ball.GetCurrentMovementType();
                    // Only smashes and back smashes are counted, matching what SmashAttempt
                    // records.
                    if (type != Ball.MovementType.Smash && type != Ball.MovementType.BackSmash) return;
                    smashes[IsUserSide(name) ? 0 : 1]++;
                    if (name == "CoPlayer") partnerSmashes++;
                };
            Assert.True(Play(() => partnerSmashes > 1, i => Flick(AllSwipes[i % 4], i % 3 - 1), 300f));
            GameData data = DataManager.Instance.GetGameData();
            // The partner's smashes must be added to the user's side's stats and the rivals'
            // smashes to theirs.
            Assert.Equal(smashes, new[] { data.player.stat.SmashAttempt, data.opponent.stat.SmashAttempt });
        }

        [Theory]
        [InlineData(GameType.SINGLE)]
        [InlineData(GameType.DOUBLE)]
        public void TheCinematicRallyDrivesBackAndForthAndNeverScores(GameType type)
        {
            DataManager.Instance.OnSaveSelectedGameType(type);
            BuildScene(controllerType: typeof(CinematicsGameplayController));
            Engine.Step();
            // The cinematic players carry a Ci prefix; the user's side still contains "Player" and
            // the rivals' do not, which the side check below relies on.
            string[] names = type == GameType.DOUBLE ? new[] { "CiPlayer", "CiCoPlayer", "CiOpponent", "CiCoOpponent" } : new[] { "CiPlayer", "CiOpponent" };
            List<string> hits = new List<string>();
            List<Vector3> targets = new List<Vector3>();
            foreach (string name in names)
                Holder(name).CharAnimator.OnBallHit += () => { hits.Add(name); targets.Add(ball.GetTargetPosition()); };
            // The predicate is never true and no input is given, so the rally runs the full 120
            // with nothing but the cinematic controller.
            Play(() => false, null, 120f);

            // Drive after drive to the scripted points, each side in turn and in doubles each player
            // of a side in turn, until the end; no point is ever scored.
            Assert.True(hits.Count > 200 && ball.IsMoving, hits.Count + " hits");
            for (int i = 1; i < hits.Count; i++)
                Assert.NotEqual(hits[i - 1].Contains("Player"), hits[i].Contains("Player"));
            for (int i = 2; i < hits.Count; i++)
                Assert.Equal(type == GameType.DOUBLE, hits[i - 2] != hits[i]);
            // Every target sits at |z| 4.5 on the ground, at |x| 2 in doubles and on the centre
            // line in singles.
            Assert.All(targets, at => Assert.Equal(new Vector3(type == GameType.DOUBLE ? 2f : 0f, 0, 4.5f), new Vector3(Math.Abs(at.x), at.y, Math.Abs(at.z))));
            GameData data = DataManager.Instance.GetGameData();
            Assert.Equal(0, data.player.Score.Sum() + data.opponent.Score.Sum());
        }

        [Fact]
        public void TheFormationPicksServerAndReceiverSwitchesCourtsAndCoversByShotType()
        {
            DoubleFormationController formation = Make("DoubleFormationController", typeof(DoubleFormationController)).GetComponent<DoubleFormationController>();
            Dictionary<PlayerType, GameObject> four = new Dictionary<PlayerType, GameObject>();
            foreach (PlayerType type in new[] { PlayerType.PLAYER, PlayerType.COPLAYER, PlayerType.AI, PlayerType.COAI })
            {
                four[type] = new GameObject(type.ToString(), typeof(CharDataHolder), typeof(CharAnimator));
                four[type].GetComponent<CharDataHolder>().Init(type, DataManager.Instance.GetCharacterData(type));
            }
            formation.Init(four[PlayerType.PLAYER], four[PlayerType.COPLAYER], four[PlayerType.AI], four[PlayerType.COAI]);

            // Side that won the last rally, its score, first rally of a game; then the server, the receiver and the server's court.
            var rallies = new (PlayerType side, int score, bool first, PlayerType server, PlayerType receiver, Vector3 court)[]
            {
                (PlayerType.PLAYER, 0, true, PlayerType.PLAYER, PlayerType.AI, AIData.southRightServeicePosition),
                (PlayerType.PLAYER, 1, false, PlayerType.PLAYER, PlayerType.COAI, AIData.southLeftServicePosition),    // keeps serving, switches court
                (PlayerType.AI, 1, false, PlayerType.COAI, PlayerType.PLAYER, AIData.northLeftServicePosition),       // serve over: nobody moves
                (PlayerType.AI, 2, false, PlayerType.COAI, PlayerType.COPLAYER, AIData.northRightServeicePosition),
                (PlayerType.PLAYER, 2, false, PlayerType.COPLAYER, PlayerType.COAI, AIData.southRightServeicePosition),
                (PlayerType.AI, 0, true, PlayerType.AI, PlayerType.PLAYER, AIData.northRightServeicePosition),        // a new game
            };
            foreach (var rally in rallies)
            {
                formation.CheckAndSetServeFormation(rally.side, rally.score, rally.first);
                // The formation is chosen first and then applied; server, receiver and position
                // are read only after both.
                formation.SetFormation();
                Assert.Equal(rally.server, formation.GetServePlayer());
                // Given the server, GetServePlayerByPlayerType returns the player receiving that
                // serve.
                Assert.Equal(rally.receiver, formation.GetServePlayerByPlayerType(rally.server));
                Assert.Equal(rally.court, four[rally.server].transform.position);
            }

            // Side by side at the serve: each covers its own half (the far side's right is negative x).
            Assert.Equal(PlayerType.AI, formation.GetPlayerTypeByBallPosition(new Vector3(-2f, 0, 5f)));
            Assert.Equal(PlayerType.COAI, formation.GetPlayerTypeByBallPosition(new Vector3(2f, 0, 2f)));
            // A smash puts the hitter's side in attack, the one nearer the net in front; the other side defends.
            four[PlayerType.COPLAYER].transform.position = new Vector3(-1f, 0, -2f);
            formation.ChangeFormationByBallType(Ball.MovementType.Smash, PlayerType.PLAYER);
            // In attack the front player takes a short ball and the rear player a deep one.
            Assert.Equal(PlayerType.COPLAYER, formation.GetPlayerTypeByBallPosition(new Vector3(2.5f, 0, -2.2f)));
            Assert.Equal(PlayerType.PLAYER, formation.GetPlayerTypeByBallPosition(new Vector3(-2.5f, 0, -6f)));
            // The defending rivals stay side by side, so a ball on their x 2 half goes to COAI.
            Assert.Equal(PlayerType.COAI, formation.GetPlayerTypeByBallPosition(new Vector3(2f, 0, 6f)));
            // A clear puts the hitter's side in defence and the other side in attack.
            four[PlayerType.AI].transform.position = new Vector3(0, 0, 5f);
            formation.ChangeFormationByBallType(Ball.MovementType.Clear, PlayerType.PLAYER);
            Assert.Equal(PlayerType.COAI, formation.GetPlayerTypeByBallPosition(new Vector3(-2f, 0, 2.5f)));
            Assert.Equal(PlayerType.AI, formation.GetPlayerTypeByBallPosition(new Vector3(2f, 0, 6f)));
            // The user's side now defends, so a ball at x 2 on its half goes to the user.
            Assert.Equal(PlayerType.PLAYER, formation.GetPlayerTypeByBallPosition(new Vector3(2f, 0, -2f)));
        }
    }
}
