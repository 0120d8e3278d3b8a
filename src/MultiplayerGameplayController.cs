/*
 * The match between two players (scene InGameMultiplayerScene). Each side runs the match with its
 * own user as PLAYER and the other player's character, moved by the room's events, in the
 * opponent's place (PLAYER2). Both share the host's court: the guest's signs are swapped, so it
 * plays from the positive side and its camera looks from there. The host tosses for the first
 * serve (STARTER). A rally starts once both sides are ready for it: after a board's tap (TAPSTART)
 * or a point's close-up (ROUNDOVER), isBothReady. The user's swings (SWIPE) and contacts (HITBALL:
 * the flight as it left the racquet) play on the other side; a shot is judged where it comes down
 * by the side that had to return it, which sends the landing (TOUCHGROUND) so that both score the
 * same point. At the match end the winner is told as the host (PLAYER) or the guest (PLAYER2),
 * the player's multiplayer wins or losses count it, and the result screen leads back to the lobby.
 */
using UnityEngine;
using System.Globalization;

public class MultiplayerGameplayController : GameplayController
{
    private MultiplayerManager multiplayer;
    private InformationBoxManager informationBox;
    private ResourceLoader resourceLoader = new ResourceLoader();
    private bool isHost;

    private GameObject opponent;
    private CharDataHolder opponentHolder;
    private PlayerAI playerAI;
    private OpponentAI opponentAI;
    private CharAnimator opponentAnimator;

    private PlayerType starter = PlayerType.NONE;
    private bool isFirstServe = true;
    private bool isCoinSet;
    private bool isFirstRound;
    private int readyCount;
    private int otherReadyCount;
    private bool isNetHit;
    private bool isMatchOver;
    private string[] otherShot;

    void Awake()
    {
        multiplayer = MultiplayerManager.Instance;
        multiplayer.OnEvent += OnMultiplayerEvent;
        multiplayer.OnMessage += OnMultiplayerMessage;
        informationBox = FindObjectOfType<InformationBoxManager>();

        isHost = DataManager.Instance.JoinAsType == PlayerType.PLAYER;
        currentOpponent = PlayerType.PLAYER2;
        if (!isHost)
        {
            negativeSign = 1;
            positiveSign = -1;
        }
    }

    /// <summary>
    /// A match left before its end (the pause menu's quit) leaves the room, so that the other
    /// side stops waiting.
    /// </summary>
    void OnDestroy()
    {
        multiplayer.OnEvent -= OnMultiplayerEvent;
        multiplayer.OnMessage -= OnMultiplayerMessage;
        if (!isMatchOver)
        {
            multiplayer.LeaveRoom();
        }
    }

    void Update()
    {
        base.Update();

        // The board's coin shows the host's toss, on the guest once it has come.
        if (!isCoinSet && starter != PlayerType.NONE)
        {
            isCoinSet = true;
            informationBox.SetStarterForCoin(starter == PlayerType.PLAYER ? 1 : 2);
        }
    }

    /// <summary>
    /// Both players are customised characters, loaded by body size; on the guest both stand
    /// mirrored, each on the side of its sign.
    /// </summary>
    public override void InitPlayer(GameObject _charModel, CharacterData _charData, PlayerType _playerType)
    {
        string[] models = { "Player_Slim", "Player_Medium", "Player_Large" };
        base.InitPlayer(resourceLoader.LoadCharacter(models[_charData.BodySize - 1]), _charData, _playerType);

        GameObject character = GameObject.Find(_playerType == PlayerType.PLAYER ? "Player" : "Opponent");
        character.transform.position = Mirror(character.transform.position);
        if (_playerType == PlayerType.PLAYER)
        {
            playerAI = playerHolder.PlayerAIController;
        }
        else
        {
            opponent = character;
            opponentHolder = character.GetComponent<CharDataHolder>();
            opponentAI = opponentHolder.OpponentAIController;
            opponentAnimator = opponentHolder.CharAnimator;
        }
    }

    public override void OnPlayerLoadComplete()
    {
        base.OnPlayerLoadComplete();

        if (isHost)
        {
            starter = Random.value < 0.5f ? PlayerType.PLAYER : PlayerType.PLAYER2;
            multiplayer.SendEvent(MultiplayerEventType.STARTER, ((int)starter).ToString());
        }
    }

    /// <summary>
    /// Only the user's own contacts launch the ball here; the other player's come as events.
    /// </summary>
    public override void InitEventListener()
    {
        AddEventListener();

        playerHolder.CharAnimator.OnBallHit += OnBallHit;
        playerHolder.CharAnimator.OnBallServe += OnServeShuttlecock;
        playerHolder.CharAnimator.OnHitAnimationRunning += inputHandler.DisableSwipe;
        ballScript.OnHitNet += _impact => isNetHit = true;
        OnBallHitNet += TouchGroundAnim;
    }

    public override void CheckPlayerServe(PlayerType _type, bool _firstRound, int _score)
    {
        base.CheckPlayerServe(_type, _firstRound, _score);
        isFirstRound = _firstRound;
        isNetHit = false;
    }

    public override void ResetCenterPosition()
    {
        base.ResetCenterPosition();
        playerHolder.transform.position = Mirror(playerHolder.transform.position);
        opponent.transform.position = Mirror(opponent.transform.position);
    }

    /// <summary>
    /// The rally waits for the other side: each side tells when it is ready for it.
    /// </summary>
    public override void OnStartGame()
    {
        isBothReady = false;
        readyCount++;
        multiplayer.SendEvent(isFirstRound ? MultiplayerEventType.TAPSTART : MultiplayerEventType.ROUNDOVER, readyCount.ToString());
        CheckBothReady();
    }

    void CheckBothReady()
    {
        if (isBothReady || readyCount == 0 || otherReadyCount < readyCount || starter == PlayerType.NONE)
        {
            return;
        }
        isBothReady = true;

        // The first serve is the host's toss, not this side's own coin.
        if (isFirstServe && currentStarter != starter)
        {
            currentStarter = starter;
            ResetServicePosition(DataManager.Instance.GetGameDataController().GetCurrentScore(currentStarter));
            ResetCenterPosition();
            ResetAnimation();
            ResetStarter();
            ResetBallPosition();
        }
        isFirstServe = false;
        base.OnStartGame();
    }

    /// <summary>
    /// The other player serves by its own swipe.
    /// </summary>
    public override void OnAIServeBall()
    {
    }

    public override void OnSwipeComplete()
    {
        base.OnSwipeComplete();
        multiplayer.SendEvent(MultiplayerEventType.SWIPE, isServing + "|" + (currentMovementType == Ball.MovementType.BackSmash));
    }

    /// <summary>
    /// The user's contact, sent as the flight the ball took: type, speed, net collision, launch and
    /// target points, and where the user stands. The other player's character here only runs to
    /// the ball; its super shots are its own side's, so its meter here stays empty.
    /// </summary>
    public override void OnPlayerHitBall()
    {
        opponentHolder.SuperShot.Decrement(100, 100);
        base.OnPlayerHitBall();

        Vector3 launch = ballScript.GetCurrentPosition();
        Vector3 target = ballScript.GetTargetPosition();
        Vector3 position = playerHolder.transform.position;
        multiplayer.SendEvent(MultiplayerEventType.HITBALL, string.Join("|", new string[] {
            ((int)ballScript.GetCurrentMovementType()).ToString(), Format(isSuperShot ? 1f : playerHolder.GetShotPower()), ballScript.EnableNetCollision.ToString(),
            Format(launch.x), Format(launch.y), Format(launch.z), Format(target.x), Format(target.z), Format(position.x), Format(position.z) }));
    }

    /// <summary>
    /// The other player's contact: its character strikes where it stood and the ball takes its
    /// flight.
    /// </summary>
    public override void OnOpponentHitBall()
    {
        inputHandler.DisableSwipe();

        opponent.transform.position = new Vector3(Parse(otherShot[8]), opponent.transform.position.y, Parse(otherShot[9]));
        ballScript.SetPosition(new Vector3(Parse(otherShot[3]), Parse(otherShot[4]), Parse(otherShot[5])));
        ballScript.StartBallMovement((Ball.MovementType)int.Parse(otherShot[0]), new Vector3(Parse(otherShot[6]), 0f, Parse(otherShot[7])), Parse(otherShot[1]));
        ballScript.EnableNetCollision = bool.Parse(otherShot[2]);
        isAlreadyServe = true;

        GiveTurnToPlayer();
    }

    /// <summary>
    /// The side that had to return the shot judges its landing and tells the other side.
    /// </summary>
    public override void OnPreTouchGround()
    {
        if (currentHitter == PlayerType.PLAYER)
        {
            multiplayer.SendEvent(MultiplayerEventType.TOUCHGROUND, isNetHit.ToString());
            EndPoint();
        }
    }

    void EndPoint()
    {
        OnTouchGround();

        GameData data = DataManager.Instance.GetGameData();
        if (data.player.WinningCount < data.MaxWinningCount && data.opponent.WinningCount < data.MaxWinningCount)
        {
            return;
        }

        // The match is over: the winner as host or guest, and the player's record.
        isMatchOver = true;
        bool isWin = DataManager.Instance.WinnerType == PlayerType.PLAYER;
        DataManager.Instance.WinnerType = isWin == isHost ? PlayerType.PLAYER : PlayerType.PLAYER2;
        PlayerDataManager.Instance.UpdateMultiplayerGameplayData(isWin ? 1 : 2, 1);
        if (!isHost)
        {
            DataManager.Instance.SetPlayerData(PlayerType.PLAYER2, DataManager.Instance.GetPlayerStringData());
        }
    }

    void OnMultiplayerEvent(MultiplayerEventType _type, string _data)
    {
        switch (_type)
        {
            case MultiplayerEventType.STARTER:
                starter = (PlayerType)int.Parse(_data) == PlayerType.PLAYER ? PlayerType.PLAYER2 : PlayerType.PLAYER;
                CheckBothReady();
                break;
            case MultiplayerEventType.TAPSTART:
            case MultiplayerEventType.ROUNDOVER:
                otherReadyCount = int.Parse(_data);
                CheckBothReady();
                break;
            case MultiplayerEventType.SWIPE:
                string[] swipe = _data.Split('|');
                if (bool.Parse(swipe[0]))
                {
                    opponentAnimator.PlayServe(0.3f);
                }
                else
                {
                    opponentAnimator.PlayHit(bool.Parse(swipe[1]));
                }
                break;
            case MultiplayerEventType.HITBALL:
                otherShot = _data.Split('|');
                if (isServing)
                {
                    OnServeShuttlecock();
                }
                else
                {
                    OnBallHit();
                }
                break;
            case MultiplayerEventType.TOUCHGROUND:
                if (bool.Parse(_data) && !isNetHit)
                {
                    ballScript.OnHitNet(ballScript.GetCurrentPosition());
                }
                EndPoint();
                break;
        }
    }

    /// <summary>
    /// Without the other player an unfinished match cannot go on: back to the lobby.
    /// </summary>
    void OnMultiplayerMessage(MultiplayerMessage _message)
    {
        if (!isMatchOver && (_message == MultiplayerMessage.OnMultiplayerPlayerDisconnected || _message == MultiplayerMessage.OnMultiplayerCloseRoom
            || _message == MultiplayerMessage.OnMultiplayerServerDisconnected))
        {
            Time.timeScale = 1f;
            RemoveEventListener();
            DataManager.Instance.ResetGameData();
            SceneManager.GetInstance().LoadLevel((int)Scene.MULTIPLAYER);
        }
    }

    /// <summary>
    /// A point of the host's court as the guest stands: signs swapped.
    /// </summary>
    Vector3 Mirror(Vector3 _position)
    {
        return isHost ? _position : new Vector3(-_position.x, _position.y, -_position.z);
    }

    static string Format(float _value)
    {
        return _value.ToString("R", CultureInfo.InvariantCulture);
    }

    static float Parse(string _value)
    {
        return float.Parse(_value, CultureInfo.InvariantCulture);
    }
}
