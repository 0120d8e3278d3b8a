/*
 * Runs a match. It is the singles match that the in-game scene holds, and the flow that
 * DoubleGameplayController and CinematicsGameplayController build on by overriding its virtual
 * members. Start finds the scene's objects, loads the stadium and the characters, wires the events
 * and shows the information board; from its OnStartGame on, rallies follow to the match end:
 * - each rally is served by the side that won the last one (the coin toss first), from the right
 *   service court on an even score of the server and the left one on an odd score;
 * - the user serves and hits by swiping (OnSwipeComplete; a two-finger swipe is the super shot),
 *   the AI by itself; each contact (the animators' OnBallServe and OnBallHit) launches the ball,
 *   costs stamina by the shot and fills the super-shot meter;
 * - the landing ends the rally (OnTouchGround): out of the lines or in the net the point goes to
 *   the other side, in the court to the hitter. Scores go through GameDataController, and at one
 *   point short of the winning score all round (deuce) the winning score goes up by one, up to
 *   MaxWinningScore;
 * - a won game counts toward MaxWinningCount, with the board between games; the match end records
 *   the winner, the statistics and the daily-achievement progress and loads the result scene.
 * A tutorial match runs the scene's TutorialController over its rallies instead of the board.
 */
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;
using System.Collections;
using System.Collections.Generic;
using Achievement.DailyAchievements;

public class GameplayController : MonoBehaviour
{
    // Prefabs (name tag with a "Name" Text child, circle under the user) and scene objects (serve
    // indicator, landing marker) set in the scene.
    public GameObject nameFrame;
    public GameObject playerIndicator;
    public GameObject serveIndicator;
    public GameObject marker;

    // Side signs: the user's side is negative z; a multiplayer client swaps them.
    protected int negativeSign = -1;
    protected int positiveSign = 1;

    protected bool isBothReady;
    protected bool isTaptoStart;

    protected AreaCheckerHandler areaCheckerHandler;
    protected InGameView inGameView;
    protected InputController inputHandler;
    protected SuperShot superShot;
    protected GameObject ball;
    protected Ball ballScript;

    protected GameType currentGameType;
    protected ServeSide servingSide;
    protected PlayerType currentStarter;
    protected PlayerType currentHitter;
    protected PlayerType currentSender;
    protected PlayerType currentOpponent = PlayerType.AI;

    // isServing: the serve is not struck yet. isServe: the serve is not returned yet.
    // isAlreadyServe: the AI's next contact is a return, not its serve.
    protected bool isServing;
    protected bool isServe;
    protected bool isAlreadyServe;
    protected bool isSuperShot;
    protected bool isCanSmash;

    protected Vector3 ballLaunchPosition;
    protected Vector3 currentTargetPosition;
    protected Ball.MovementType currentMovementType;
    protected float staminaDecrementValue;
    protected InputController.SwipeType currentSwipeType;
    protected List<Vector2> currentSwipeData;

    protected Action OnBallHitNet;

    private InformationBoxManager informationBox;
    private TutorialController tutorialController;
    private Net net;
    private ResourceLoader resourceLoader = new ResourceLoader();
    private StopwatchUtil stopwatch = new StopwatchUtil();
    private string[] bodySizeModels = new string[] { "Player_Slim", "Player_Medium", "Player_Large" };

    private GameObject player;
    private GameObject opponent;
    private PlayerAI playerAI;
    private OpponentAI opponentAI;
    protected CharDataHolder playerHolder;
    private CharDataHolder opponentHolder;
    private CharAnimator playerAnimator;
    private CharAnimator opponentAnimator;
    private GameObject playerName;
    private GameObject opponentName;
    private GameObject playerCircle;
    private int playerPositionSign;
    private int opponentPositionSign;

    private int chosenWinningScore;
    private PlayerType coinStarter;
    private PlayerType gameWinner;
    private bool isBallHitNet;
    private int rallyShotCount;

    void Start()
    {
        inGameView = FindObjectOfType<InGameView>();
        inputHandler = FindObjectOfType<InputController>();
        areaCheckerHandler = FindObjectOfType<AreaCheckerHandler>();
        superShot = FindObjectOfType<SuperShot>();
        informationBox = FindObjectOfType<InformationBoxManager>();
        net = FindObjectOfType<Net>();
        ball = GameObject.Find("Ball");
        ballScript = ball.GetComponent<Ball>();

        net.Initialize();
        currentGameType = DataManager.Instance.GetCurrentGameType();
        chosenWinningScore = DataManager.Instance.GetGameData().WinningScore;

        LoadStadium();
        PlayerType[] roles = currentGameType == GameType.DOUBLE
            ? new PlayerType[] { PlayerType.PLAYER, PlayerType.COPLAYER, currentOpponent, PlayerType.COAI }
            : new PlayerType[] { PlayerType.PLAYER, currentOpponent };
        foreach (PlayerType role in roles)
            InitPlayer(LoadModel(role), DataManager.Instance.GetCharacterData(role), role);

        OnPlayerLoadComplete();
        InitEventListener();
        superShot.Init(ballScript);

        inGameView.UpdateEnergyCount(PlayerDataManager.Instance.Stamina);
        inGameView.UpdateSupershotCount(PlayerDataManager.Instance.Supershot);
        inGameView.UpdatePlayerScore(1, 0);
        inGameView.UpdatePlayerScore(2, 0);

        Sprite[] flags = resourceLoader.LoadAllFlagSprite();
        Sprite playerFlag = GetFlag(flags, PlayerType.PLAYER);
        Sprite opponentFlag = GetFlag(flags, currentOpponent);
        inGameView.UpdateFlag(playerFlag, opponentFlag);
        informationBox.UpdateFlag(playerFlag, opponentFlag);

        coinStarter = Random.value < 0.5f ? PlayerType.PLAYER : currentOpponent;
        informationBox.SetStarterForCoin(coinStarter == PlayerType.PLAYER ? 1 : 2);
        if (currentGameType == GameType.TUTORIAL)
            InitTutorial();
        else
            informationBox.DisplayBoard(1);
    }

    /// <summary>
    /// The match moves on its parts' events; a subclass's Update runs this first.
    /// </summary>
    protected void Update()
    {
    }

    void LoadStadium()
    {
        StadiumData stadium = DataManager.Instance.GetCurrentSelectedStadium();
        Instantiate(resourceLoader.LoadStadium(stadium.StadiumFileName));
        LightmapSettings.lightmaps = resourceLoader.LoadLightmap(stadium.LightmapName, 1);
        LightmapSettings.lightProbes = resourceLoader.LoadLightProbes("probes_character");
    }

    /// <summary>
    /// A preset character's model, or by body size the user's own character (id 0) and, outside
    /// exhibitions, whoever plays the user's side.
    /// </summary>
    GameObject LoadModel(PlayerType _type)
    {
        CharacterData data = DataManager.Instance.GetCharacterData(_type);
        if (_type == PlayerType.PLAYER && (data.ID == 0 || DataManager.Instance.GetCurrentGameMode() != GameMode.EXHIBITION))
            return resourceLoader.LoadCharacter(bodySizeModels[data.BodySize - 1]);

        return resourceLoader.LoadAI(data.FileName);
    }

    Sprite GetFlag(Sprite[] _flags, PlayerType _type)
    {
        string country = DataManager.Instance.GetCharacterData(_type).Country.ToString();
        foreach (Sprite flag in _flags)
        {
            if (flag.name == country) return flag;
        }
        return null;
    }

    GameObject CreateNameTag(GameObject _character, CharacterData _data, Vector3 _position, float _angle)
    {
        GameObject nameTag = (GameObject)Instantiate(nameFrame);
        nameTag.transform.parent = _character.transform;
        nameTag.transform.localPosition = _position;
        nameTag.transform.localEulerAngles = new Vector3(0, _angle, 0);
        nameTag.transform.Find("Name").GetComponent<Text>().text = _data.FullName;
        return nameTag;
    }

    #region Match setup

    public virtual void InitPlayer(GameObject _charModel, CharacterData _charData, PlayerType _playerType)
    {
        switch (_playerType)
        {
            case PlayerType.PLAYER:
                player = (GameObject)Instantiate(_charModel, AIData.neSpawnPos, Quaternion.identity);
                player.name = "Player";
                playerHolder = player.GetComponent<CharDataHolder>();
                playerHolder.Init(PlayerType.PLAYER, _charData, areaCheckerHandler, negativeSign, true);
                playerAnimator = playerHolder.CharAnimator;
                playerAI = playerHolder.PlayerAIController;
                playerAnimator.SetToPlayerType(false, false);
                playerAI.SetRotation(negativeSign);

                playerName = CreateNameTag(player, _charData, new Vector3(0.65f, 1.73f, 0.16f), 0f);
                playerCircle = (GameObject)Instantiate(playerIndicator);
                playerCircle.transform.parent = player.transform;
                playerCircle.transform.localPosition = new Vector3(0, 0.1f, 0);

                playerHolder.SuperShot.OnValueChanged += inGameView.UpdateSupershotFill;
                playerHolder.Stamina.OnValueChanged += inGameView.UpdateStaminaFill;
                playerHolder.SuperShot.Decrement(0, 100);
                break;
            case PlayerType.PLAYER2:
            case PlayerType.AI:
                opponent = (GameObject)Instantiate(_charModel, AIData.poSpawnPos, Quaternion.identity);
                opponent.name = "Opponent";
                opponentHolder = opponent.GetComponent<CharDataHolder>();
                opponentHolder.Init(PlayerType.AI, _charData, areaCheckerHandler, positiveSign, true);
                opponentAnimator = opponentHolder.CharAnimator;
                opponentAI = opponentHolder.OpponentAIController;
                opponentAI.SetRotation(positiveSign);

                opponentName = CreateNameTag(opponent, _charData, new Vector3(-0.73f, 1.74f, 0.1f), 180f);
                break;
        }

        playerPositionSign = negativeSign;
        opponentPositionSign = positiveSign;
    }

    public virtual void OnPlayerLoadComplete()
    {
        inGameView.player1Name.text = playerHolder.CharData.ShortName;
        inGameView.player2Name.text = opponentHolder.CharData.ShortName;
    }

    public virtual void InitEventListener()
    {
        AddEventListener();

        playerAnimator.OnBallHit += OnBallHit;
        opponentAnimator.OnBallHit += OnBallHit;
        playerAnimator.OnBallServe += OnServeShuttlecock;
        opponentAnimator.OnBallServe += OnServeShuttlecock;
        playerAnimator.OnHitAnimationRunning += inputHandler.DisableSwipe;
        OnBallHitNet += TouchGroundAnim;
    }

    public virtual void InitCamera()
    {
        CameraManager.instance.SetTarget(player);
        CameraManager.instance.SetBallTarget(ball);
        CameraManager.instance.SetupCloseUpCamera(player, opponent);
    }

    /// <summary>
    /// The parts every match shares: swipes, the ball's landing and net, the energy drink and the
    /// information board.
    /// </summary>
    public void AddEventListener()
    {
        inputHandler.OnSwipeComplete += OnSwipeComplete;
        inputHandler.OnDoubleSwipeComplete += OnDoubleSwipeComplete;
        ballScript.OnTouchGround += OnPreTouchGround;
        ballScript.OnHitNet += OnNetHit;
        inGameView.OnStaminaBtnClicked += OnStaminaBtnClicked;
        informationBox.OnStartGame += OnBoardStartGame;
        informationBox.OnStartRound += OnBoardStartRound;
        informationBox.OnGameOver += OnBoardGameOver;
    }

    public void RemoveEventListener()
    {
        inputHandler.OnSwipeComplete -= OnSwipeComplete;
        inputHandler.OnDoubleSwipeComplete -= OnDoubleSwipeComplete;
        ballScript.OnTouchGround -= OnPreTouchGround;
        ballScript.OnHitNet -= OnNetHit;
        inGameView.OnStaminaBtnClicked -= OnStaminaBtnClicked;
        informationBox.OnStartGame -= OnBoardStartGame;
        informationBox.OnStartRound -= OnBoardStartRound;
        informationBox.OnGameOver -= OnBoardGameOver;
    }

    /// <summary>
    /// The teardown's remover: a subclass that adds listeners of its own removes them here too.
    /// </summary>
    public virtual void RemoveEventListerner()
    {
        RemoveEventListener();
    }

    #endregion

    #region Board

    void OnBoardStartGame()
    {
        InitCamera();
        stopwatch.StartNewTimeRecoder();
        StartRally(coinStarter, true);
    }

    void OnBoardStartRound()
    {
        inGameView.UpdatePlayerScore(1, 0);
        inGameView.UpdatePlayerScore(2, 0);
        StartRally(gameWinner, true);
    }

    void OnBoardGameOver()
    {
        RemoveEventListerner();
        RemovePlayerData();
        SceneManager.GetInstance().LoadLevel("ResultScene");
    }

    #endregion

    #region Rally

    protected void StartRally(PlayerType _side, bool _isFirstRound)
    {
        GameDataController gameDataController = DataManager.Instance.GetGameDataController();
        CheckPlayerServe(_side, _isFirstRound, gameDataController.GetCurrentScore(_side));

        isServing = true;
        isServe = true;
        isAlreadyServe = false;
        isSuperShot = false;
        isBallHitNet = false;
        rallyShotCount = 0;
        superShot.Reset();
        ballScript.StopBallMovement();

        ResetServicePosition(gameDataController.GetCurrentScore(currentStarter));
        ResetCenterPosition();
        ResetAnimation();
        ResetStarter();
        ResetBallPosition();

        inGameView.ActivePauseButton(true);
        OnStartGame();
    }

    public virtual void CheckPlayerServe(PlayerType _type, bool _firstRound, int _score)
    {
        currentStarter = _type;
    }

    /// <summary>
    /// Even score: from the right service court (ServeSide LEFT for the far side), to the diagonal
    /// right court. Odd score: the left courts.
    /// </summary>
    public virtual void ResetServicePosition(int _score)
    {
        if (_score % 2 == 0)
        {
            servingSide = ServeSide.LEFT;
            areaCheckerHandler.TriggerColliderOnOff(true, "ServiceRight");
            areaCheckerHandler.SetCurrentServiceBounds("ServiceRight");
        }
        else
        {
            servingSide = ServeSide.RIGHT;
            areaCheckerHandler.TriggerColliderOnOff(true, "ServiceLeft");
            areaCheckerHandler.SetCurrentServiceBounds("ServiceLeft");
        }
    }

    /// <summary>
    /// Server and receiver stand in the service courts of the serve, diagonally.
    /// </summary>
    public virtual void ResetCenterPosition()
    {
        bool isRightCourt = servingSide == ServeSide.LEFT;
        player.transform.position = isRightCourt ? AIData.southRightServeicePosition : AIData.southLeftServicePosition;
        opponentAI.SetCharacterPosition(isRightCourt ? AIData.northRightServeicePosition : AIData.northLeftServicePosition);
    }

    public virtual void ResetAnimation()
    {
        playerAnimator.StopAnimation();
        playerAnimator.TurnOffMovement();
        playerAnimator.StartAnimation();

        opponentAnimator.StopAnimation();
        opponentAnimator.TurnOffMovement();
        opponentAnimator.StartAnimation();
    }

    public virtual void ResetStarter()
    {
        playerAI.SetServe(isServing);
        opponentAI.SetServe(isServing);

        bool isPlayerStarting = currentStarter == PlayerType.PLAYER;
        playerAI.SetTurn(isPlayerStarting);
        opponentAI.SetTurn(!isPlayerStarting);

        Vector3 starterPosition = (isPlayerStarting ? player : opponent).transform.position;
        serveIndicator.transform.position = new Vector3(starterPosition.x, 2.2f, starterPosition.z);
        serveIndicator.SetActive(true);
    }

    public virtual void ResetBallPosition()
    {
        CharAnimator starterAnimator = currentStarter == PlayerType.PLAYER ? playerAnimator : opponentAnimator;
        ballScript.SetPosition(starterAnimator.GetServerBallPosition());
    }

    public virtual void OnStartGame()
    {
        currentHitter = currentStarter;
        CheckPlayerTurn();
        OnAIServeBall();
        playerName.SetActive(true);
        opponentName.SetActive(true);
    }

    /// <summary>
    /// Swipes are read only on the user's turn.
    /// </summary>
    protected void CheckPlayerTurn()
    {
        if (currentHitter == PlayerType.PLAYER)
            inputHandler.EnableSwipe();
        else
            inputHandler.DisableSwipe();
    }

    public virtual void OnAIServeBall()
    {
        if (currentStarter != PlayerType.PLAYER)
            opponentAI.StartServeTimer(0);
    }

    public virtual void OnServeComplete()
    {
        playerAI.SetServe(isServing);
        opponentAI.SetServe(isServing);

        playerAI.TurnOnAnimatorMovement();
        opponentAI.TurnOnAnimatorMovement();

        playerName.SetActive(false);
        opponentName.SetActive(false);
        serveIndicator.SetActive(false);
    }

    /// <summary>
    /// The serve's contact: the serve phase ends, then it is played as a hit.
    /// </summary>
    public void OnServeShuttlecock()
    {
        isServing = false;
        OnServeComplete();
        OnBallHit();
    }

    /// <summary>
    /// A contact: the user's or the other side's hit. The serve counts as returned as soon as the
    /// receiving side hits, so that the return is judged by the whole court; the turn passes.
    /// </summary>
    public void OnBallHit()
    {
        PlayerType hitter = currentHitter;
        bool isRallyShot = isAlreadyServe;
        bool isSwipeShot = isRallyShot && hitter == PlayerType.PLAYER && !isSuperShot;

        if (isServe && hitter != currentStarter)
        {
            isServe = false;
            areaCheckerHandler.TriggerColliderOnOff(false, null);
        }

        if (currentHitter == PlayerType.PLAYER)
            OnPlayerHitBall();
        else
            OnOpponentHitBall();

        if (isRallyShot)
            CountShot();

        if (isSwipeShot)
            OnUpdateSuperhotValue(playerHolder.CharAnimator.SwingTime <= 0.25f ? 3 : playerHolder.CharAnimator.SwingTime <= 0.5f ? 2 : 1);

        CheckPlayerTurn();
    }

    /// <summary>
    /// The grade of the user's swipe in a rally, by how long before the contact it came: 3
    /// (excellent) within 0.25 s, 2 (good) within 0.5 s, else 1 (poor). The doubles match credits
    /// it to the super-shot meter of the shot's sender.
    /// </summary>
    public virtual void OnUpdateSuperhotValue(int _type)
    {
    }

    public virtual void OnPlayerHitBall()
    {
        isAlreadyServe = true;

        if (isSuperShot)
        {
            ballScript.SetPosition(superShot.StartPosition);
            superShot.OnSuperShotHit();
            ballScript.ResetMoveSpeed();
        }
        else
        {
            ballScript.SetPosition(ballLaunchPosition);
            staminaDecrementValue = GetDecrementValue(playerAI.BallType);

            playerHolder.Stamina.Decrement(staminaDecrementValue, 100);
            playerHolder.SuperShot.Increment(50);
            playerAI.HitShuttlecock();
        }

        currentTargetPosition = ballScript.GetTargetPosition();
        currentMovementType = ballScript.GetCurrentMovementType();
        currentSender = PlayerType.PLAYER;
        currentHitter = currentOpponent;

        marker.transform.position = new Vector3(currentTargetPosition.x, .01f, currentTargetPosition.z);
        playerAI.SetTurn(false);
        opponentAI.SetTurn(true);

        if (!isServing)
            OpponentMovetoHitBall();

        inputHandler.Reset();
    }

    /// <summary>
    /// The AI answers the user's shot: a super shot of its own when its meter is full and its roll
    /// allows, a normal return otherwise. An attack super shot is only answered by a full meter,
    /// else it is left to land.
    /// </summary>
    void OpponentMovetoHitBall()
    {
        opponentAI.SetBallData();

        if (opponentHolder.SuperShot.IsFull && opponentAI.GetSuperShotByStat(opponentHolder.CharData))
        {
            OnActiveSuperShot(opponentHolder, opponent.transform.position, playerPositionSign);
        }
        else if (isSuperShot)
        {
            if (superShot.IsAttack && opponentHolder.SuperShot.IsFull)
            {
                OnActiveSuperShot(opponentHolder, opponent.transform.position, playerPositionSign);
            }
            else if (superShot.IsDefend)
            {
                isSuperShot = false;
                opponentAI.OpponentHitShuttlecock(currentTargetPosition, currentMovementType, opponentHolder.CharData, playerHolder.CharData);
                ballLaunchPosition = opponentAnimator.GetBallLaunchPosition(false);
            }
        }
        else
        {
            opponentAI.OpponentHitShuttlecock(currentTargetPosition, currentMovementType, opponentHolder.CharData, playerHolder.CharData);
            ballLaunchPosition = opponentAnimator.GetBallLaunchPosition(false);
        }
    }

    public virtual void OnOpponentHitBall()
    {
        inputHandler.DisableSwipe();

        if (isSuperShot)
        {
            ballScript.SetPosition(superShot.StartPosition);
            superShot.OnSuperShotHit();
            ballScript.ResetMoveSpeed();
        }
        else
        {
            if (!isAlreadyServe)
            {
                opponentAI.AIServeShuttlecock(servingSide, opponentHolder.CharData);
                isAlreadyServe = true;
            }
            else
            {
                opponentAI.HitShuttlecock();
            }

            staminaDecrementValue = GetDecrementValue(opponentAI.GetOpponentAIBallType());
            opponentHolder.Stamina.Decrement(staminaDecrementValue, 100);
            opponentHolder.SuperShot.Increment(10);
        }

        GiveTurnToPlayer();

        if (tutorialController != null && tutorialController.GetTutorialType() < (int)TutorialController.TutorialType.WINSMASH)
            NextTutorial();
    }

    /// <summary>
    /// The rival's shot is on its way: the user is to return it, its landing point marked.
    /// </summary>
    protected void GiveTurnToPlayer()
    {
        currentTargetPosition = ballScript.GetTargetPosition();
        currentMovementType = ballScript.GetCurrentMovementType();
        currentSender = currentOpponent;
        currentHitter = PlayerType.PLAYER;

        marker.transform.position = new Vector3(currentTargetPosition.x, .01f, currentTargetPosition.z);
        playerAI.SetTurn(true);
        opponentAI.SetTurn(false);
    }

    public virtual void OnSwipeComplete()
    {
        if (superShot.IsAttack) return;
        isSuperShot = false;

        currentSwipeType = inputHandler.MSwipeType;
        currentSwipeData = inputHandler.SwipeDataList;

        Vector3 targetBallPos = Vector3.zero;
        Vector3 hitBallPos = Vector3.zero;
        Ball.MovementType movementType = Ball.MovementType.None;

        if (isServing)
        {
            hitBallPos = playerAnimator.GetServerBallPosition();
        }
        else
        {
            playerAI.SetBallData();
            isCanSmash = playerAnimator.CheckIfCanSmash();
            hitBallPos = playerAnimator.GetBallLaunchPosition(false);
        }

        GetBallData(ref hitBallPos, ref targetBallPos, ref movementType, playerHolder, opponentPositionSign);
        targetBallPos = playerAI.OutOfBoundBallTargetPos(targetBallPos, movementType, playerHolder.CharData);

        playerAI.PlayerHitShuttlecock(playerAI.BallType == Ball.MovementType.BackSmash);
        playerAnimator.StopSlowMo();
        currentHitter = PlayerType.PLAYER;
        currentTargetPosition = targetBallPos;
        ballLaunchPosition = hitBallPos;
        currentMovementType = movementType;
    }

    /// <summary>
    /// A two-finger swipe in a rally is the super shot; a pack fills the meter when it is not
    /// full. Without a super shot it is played as a normal swipe.
    /// </summary>
    public virtual void OnDoubleSwipeComplete()
    {
        currentHitter = PlayerType.PLAYER;
        if (!isServing)
        {
            if (!playerHolder.SuperShot.IsFull && PlayerDataManager.Instance.Supershot > 0)
            {
                PlayerDataManager.Instance.Supershot--;
                inGameView.UpdateSupershotCount(PlayerDataManager.Instance.Supershot);
                playerHolder.SuperShot.Increment(100);
            }
            OnActiveSuperShot(playerHolder, player.transform.position, opponentPositionSign);
        }

        if (isSuperShot)
        {
            playerAnimator.StopSlowMo();
            inputHandler.DisableSwipe();
        }
        else
            OnSwipeComplete();
    }

    /// <summary>
    /// Maps the swipe to the shot and its target on the side of _targetSign. Serve: up or down,
    /// long is a high serve to the back, short a low one over the net, into the diagonal service
    /// court. Rally: up long a clear (underarm below normal height), up short a net shot, down
    /// long a smash (a jump smash at jump height) or a drive when the ball is too low to smash,
    /// down short a drop. The swipe's slant aims it across the court.
    /// </summary>
    protected void GetBallData(ref Vector3 _hitPosition, ref Vector3 _targetPosition, ref Ball.MovementType _type, CharDataHolder _holder, int _targetSign)
    {
        bool isLong = currentSwipeType == InputController.SwipeType.NORTH_LONG || currentSwipeType == InputController.SwipeType.SOUTH_LONG;
        bool isUp = currentSwipeType == InputController.SwipeType.NORTH_LONG || currentSwipeType == InputController.SwipeType.NORTH_SHORT;

        if (isServing)
            _type = isLong ? Ball.MovementType.UnderarmClear : Ball.MovementType.Net;
        else if (isUp)
            _type = !isLong ? Ball.MovementType.Net : (_hitPosition.y >= AIData.normalHeight ? Ball.MovementType.Clear : Ball.MovementType.UnderarmClear);
        else if (isLong)
            _type = !isCanSmash ? Ball.MovementType.Drive : (_hitPosition.y >= AIData.jumpHeight - 0.01f ? Ball.MovementType.BackSmash : Ball.MovementType.Smash);
        else
            _type = Ball.MovementType.DropShot;

        Vector2 swipe = currentSwipeData[currentSwipeData.Count - 1] - currentSwipeData[0];
        float aim = _targetSign * Mathf.Clamp(MyMath.AngleFromDirection(new Vector3(swipe.x, 0f, Mathf.Abs(swipe.y))) / 45f, -1f, 1f);
        float halfWidth = AreaCheckerHandler.GetHalfWidth(currentGameType) - 0.3f;

        if (isServing)
        {
            float side = (servingSide == ServeSide.LEFT ? -1f : 1f) * _targetSign;
            float depth = isLong ? (currentGameType == GameType.DOUBLE ? 5.6f : 6.2f) : 2.4f;
            _targetPosition = new Vector3(side * Mathf.Lerp(0.3f, halfWidth, (aim * side + 1f) / 2f), 0f, _targetSign * depth);
        }
        else
        {
            _targetPosition = new Vector3(aim * halfWidth, 0f, _targetSign * GetTargetDepth(_type));
        }
    }

    float GetTargetDepth(Ball.MovementType _type)
    {
        switch (_type)
        {
            case Ball.MovementType.Clear: return 6f;
            case Ball.MovementType.UnderarmClear: return 5.8f;
            case Ball.MovementType.Smash: return 4.2f;
            case Ball.MovementType.BackSmash: return 4f;
            case Ball.MovementType.DropShot: return 2.6f;
            case Ball.MovementType.Net: return 2.2f;
        }
        return 5f;
    }

    /// <summary>
    /// Stamina a shot costs, out of 100.
    /// </summary>
    protected float GetDecrementValue(Ball.MovementType _type)
    {
        switch (_type)
        {
            case Ball.MovementType.BackSmash: return 4f;
            case Ball.MovementType.Smash: return 3f;
            case Ball.MovementType.Clear:
            case Ball.MovementType.UnderarmClear: return 2f;
            case Ball.MovementType.Drive:
            case Ball.MovementType.Flat: return 1.5f;
            case Ball.MovementType.DropShot:
            case Ball.MovementType.Net: return 1f;
        }
        return 0f;
    }

    /// <summary>
    /// Starts the super shot of _holder on the shot coming to its side, toward the side of
    /// _targetSign, when its meter is full: SuperShot picks the return, and the meter empties.
    /// </summary>
    protected void OnActiveSuperShot(CharDataHolder _holder, Vector3 _fromPosition, int _targetSign)
    {
        if (!_holder.SuperShot.IsFull || !ballScript.IsMoving || ballScript.GetTargetPosition().z * _targetSign > 0f) return;

        isSuperShot = true;
        Vector3 target = new Vector3(Random.Range(-2f, 2f), 0f, _targetSign * 5.5f);
        superShot.OnSuperShotActive(_holder.CharAnimator, AnimationAdjustment.instance, _holder, target);
        _holder.SuperShot.Decrement(100, 100);

        GameData data = DataManager.Instance.GetGameData();
        if (_targetSign == positiveSign)
            data.player.stat.SupershotCount++;
        else
            data.opponent.stat.SupershotCount++;

        CameraManager.instance.OnBurst(2);
        superShot.StartSupershotAnimation(_holder.CharAnimator, AnimationAdjustment.instance, _holder, target);
    }

    void CountShot()
    {
        rallyShotCount++;
        GameData data = DataManager.Instance.GetGameData();
        if (currentSender == PlayerType.PLAYER || currentSender == PlayerType.COPLAYER)
            CountShot(ref data.player.stat);
        else
            CountShot(ref data.opponent.stat);
    }

    void CountShot(ref PlayerStat _stat)
    {
        Ball.MovementType type = ballScript.GetCurrentMovementType();
        if (type == Ball.MovementType.Smash || type == Ball.MovementType.BackSmash)
        {
            _stat.SmashAttempt++;
            float speed = 3.6f * Vector3.Distance(ballScript.GetCurrentPosition(), ballScript.GetTargetPosition()) / ballScript.CalculateTimeToReach(0f, 1f);
            _stat.SmashSpeed = Mathf.Max(_stat.SmashSpeed, speed);
        }
        if (type == Ball.MovementType.Net)
            _stat.NetPlay++;

        _stat.RallyCount = Mathf.Max(_stat.RallyCount, rallyShotCount);
    }

    void OnNetHit(Vector3 _impact)
    {
        isBallHitNet = true;
        net.RunHitNetAnimation(_impact);
        if (OnBallHitNet != null)
            OnBallHitNet();
    }

    void OnStaminaBtnClicked()
    {
        if (PlayerDataManager.Instance.Stamina <= 0) return;

        PlayerDataManager.Instance.Stamina--;
        playerHolder.Stamina.Increment(100);
        inGameView.UpdateEnergyCount(PlayerDataManager.Instance.Stamina);
        inGameView.ActiveEnergyGlowing();
    }

    #endregion

    #region Scoring

    public virtual void OnPreTouchGround()
    {
        OnTouchGround();
    }

    /// <summary>
    /// Ends the rally where the ball came down: NET or OUT gives the point to the side that did
    /// not send it, a landing in the court (the receiver missed) to the sender.
    /// </summary>
    protected void OnTouchGround()
    {
        inputHandler.DisableSwipe();
        inGameView.ActivePauseButton(false);

        OutMode outMode = isBallHitNet ? OutMode.NET : (areaCheckerHandler.IsInside(ballScript.GetTargetPosition(), currentGameType) ? OutMode.MISS : OutMode.OUT);
        PlayerType winner = outMode == OutMode.MISS ? currentSender : (currentSender == PlayerType.PLAYER ? currentOpponent : PlayerType.PLAYER);
        PlayerType loser = winner == PlayerType.PLAYER ? currentOpponent : PlayerType.PLAYER;

        GameDataController gameDataController = DataManager.Instance.GetGameDataController();
        GameData data = DataManager.Instance.GetGameData();
        gameDataController.UpdateScore(winner);
        inGameView.UpdatePlayerScore(1, gameDataController.GetCurrentScore(PlayerType.PLAYER));
        inGameView.UpdatePlayerScore(2, gameDataController.GetCurrentScore(currentOpponent));
        if (outMode != OutMode.MISS)
            inGameView.ActiveNoticeBanner(1f);

        RoundOverAnim(winner);
        superShot.Reset();
        ballScript.StopBallMovement();
        CameraManager.instance.OffBurst(2);

        int winnerScore = gameDataController.GetCurrentScore(winner);
        int loserScore = gameDataController.GetCurrentScore(loser);

        if (winnerScore < data.WinningScore)
        {
            if (winnerScore == loserScore && winnerScore == data.WinningScore - 1 && data.WinningScore < data.MaxWinningScore)
                gameDataController.UpdateWinningScore();

            StartCoroutine(RoundOver(winner, 0));
            return;
        }

        gameWinner = winner;
        gameDataController.UpdateWinningCount(winner);
        gameDataController.UpdateCurrentGameCount();
        data.WinningScore = chosenWinningScore;

        int winningCount = winner == PlayerType.PLAYER ? data.player.WinningCount : data.opponent.WinningCount;
        if (winningCount < data.MaxWinningCount)
        {
            StartCoroutine(RoundOver(winner, 2));
            return;
        }

        EndMatch(winner);
        StartCoroutine(RoundOver(winner, 3));
    }

    /// <summary>
    /// After the close-up of the point: the next rally, or the board between games (2) or at the
    /// end (3).
    /// </summary>
    IEnumerator RoundOver(PlayerType _winner, int _board)
    {
        yield return StartCoroutine(CameraManager.instance.PlayCloseUpCam());

        if (tutorialController != null && tutorialController.GetTutorialType() == (int)TutorialController.TutorialType.WINSMASH)
            NextTutorial();
        else if (_board == 0)
            StartRally(tutorialController != null ? currentOpponent : _winner, false);
        else
            informationBox.DisplayBoard(_board);
    }

    /// <summary>
    /// Records the match: the winner, its length, the user's statistics for the profile, and the
    /// daily achievements' progress; in a tournament, whether the user won.
    /// </summary>
    void EndMatch(PlayerType _winner)
    {
        GameData data = DataManager.Instance.GetGameData();
        bool isWin = _winner == PlayerType.PLAYER;
        DataManager.Instance.WinnerType = _winner;

        stopwatch.StopTimeRecorder();
        data.MatchDuration = stopwatch.ElapsedTime;

        PlayerDataManager playerData = PlayerDataManager.Instance;
        playerData.UpdateGameplayPlayerStatData(1, stopwatch.ElapsedSeconds);
        playerData.UpdateGameplayPlayerStatData(2, (int)data.player.stat.SmashSpeed);
        playerData.UpdateGameplayPlayerStatData(3, data.player.stat.RallyCount);
        playerData.UpdateGameplayPlayerStatData(4, data.player.stat.NetPlay);
        playerData.UpdateGameplayPlayerStatData(5, data.player.stat.SmashAttempt);

        DailyAchievementProgressData progress = new DailyAchievementProgressData();
        progress.SmashCount = data.player.stat.SmashAttempt;
        progress.SupershotCount = data.player.stat.SupershotCount;
        progress.WinGame = isWin;
        progress.WinTournament = isWin && DataManager.Instance.GetCurrentGameMode() == GameMode.TOURNAMENT && TournamentDataManager.GetInstance().CheckIsShowDown();
        DataManager.Instance.DailyAchievementData = progress;
        if (DailyAchievementManager.Instance.InitDailyAchievement())
            DailyAchievementManager.Instance.UpdateDailyAchivementsProgress(progress);

        if (DataManager.Instance.GetCurrentGameMode() == GameMode.TOURNAMENT)
            TournamentDataManager.GetInstance().SetIsWin(isWin);
    }

    public virtual void RoundOverAnim(PlayerType _winner)
    {
        playerAnimator.StopAnimation();
        opponentAnimator.StopAnimation();

        if (_winner == PlayerType.PLAYER)
        {
            playerAnimator.PlayWinningPoint();
            opponentAnimator.PlayLosingPoint();

            if (opponentHolder.SuperShot.IsFull)
                opponentHolder.SuperShot.Decrement(100, 100);
            else
                opponentHolder.SuperShot.Increment(AIData.lose);
        }
        else
        {
            playerAnimator.PlayLosingPoint();
            opponentAnimator.PlayWinningPoint();
        }
    }

    public virtual void TouchGroundAnim()
    {
        playerAnimator.StopAnimation();
        opponentAnimator.StopAnimation();
    }

    #endregion

    #region Tutorial

    /// <summary>
    /// The tutorial match shows no board: its intro comes first, then each step begins when the
    /// user's turn comes (the serve, then each shot coming over), and the thank-you once the rally
    /// of the final smash is over. Every point after the serve is served by the AI, so that the
    /// next step always meets the user's return.
    /// </summary>
    void InitTutorial()
    {
        tutorialController = FindObjectOfType<TutorialController>();
        tutorialController.OnBeginTutorial += OnBeginTutorial;
        tutorialController.OnStartTutorial += OnStartTutorial;
        tutorialController.BeginTutorial((int)TutorialController.TutorialType.NONE);
    }

    void NextTutorial()
    {
        tutorialController.GotoNextTutorial();
        tutorialController.BeginTutorial();
    }

    /// <summary>
    /// The serve step starts the rally, the user serving.
    /// </summary>
    void OnBeginTutorial(int _type)
    {
        if (_type != (int)TutorialController.TutorialType.SERVE) return;

        InitCamera();
        StartRally(PlayerType.PLAYER, true);
    }

    /// <summary>
    /// A step's text is shown. The intro asks for no swipe and goes on to the serve (a frame later,
    /// so that a click that skipped the intro does not end the serve step's typing); the thank-you
    /// ends the tutorial.
    /// </summary>
    void OnStartTutorial()
    {
        if (tutorialController.GetTutorialType() == (int)TutorialController.TutorialType.NONE)
            Invoke("NextTutorial", 0f);
        else if (tutorialController.GetTutorialType() == (int)TutorialController.TutorialType.THANKYOU)
            QuitGame();
    }

    #endregion

    #region Pause

    /// <summary>
    /// The pause button: the game stops and the pause menu shows.
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = 0f;
        inGameView.ActivePauseButton(false);
        inGameView.RepositionPauseMenu(true);
    }

    /// <summary>
    /// The pause menu's back button.
    /// </summary>
    public void ResumeGame()
    {
        Time.timeScale = 1f;
        inGameView.RepositionPauseMenu(false);
        inGameView.ActivePauseButton(true);
    }

    /// <summary>
    /// The pause menu's main-menu button: the match is left unfinished.
    /// </summary>
    public void QuitGame()
    {
        Time.timeScale = 1f;
        RemoveEventListerner();
        DataManager.Instance.ResetGameData();
        SceneManager.GetInstance().BackToMenu(true);
    }

    #endregion

    public virtual void RemovePlayerData()
    {
        Destroy(player);
        Destroy(opponent);
    }

    public virtual void RepositionPlayerData()
    {
        player.transform.position = AIData.objDefaultPosition;
        opponent.transform.position = AIData.objDefaultPosition;
    }

    public virtual void RunDebugMode()
    {
    }
}
