/*
 * Stages an AI-only rally for a cutscene: every character, including the "player", is spawned and
 * initialised as an AI and then driven by this controller instead of by input. InitPlayer is
 * called once per side to fill the matching object, holder, animator and AI fields, and the Reset
 * methods place, animate and serve from them. AddEventListener routes the animators' hit and serve
 * events to the base class, which in turn calls OnPlayerHitBall and OnOpponentHitBall. Those two
 * methods pass the shuttlecock back and forth through currentHitterAI and currentTargetPosition,
 * and in doubles they alternate partners using the two previous-hitter fields. Co-character fields
 * are touched only when currentGameType is DOUBLE, so in singles they may stay null.
 */
using UnityEngine;

public class CinematicsGameplayController : GameplayController{
    GameObject player;
    GameObject coPlayer;
    GameObject opponent; 
    GameObject coOpponent;

    OpponentAI playerAI;
    OpponentAI coPlayerAI;
    OpponentAI opponentAI;
    OpponentAI coOpponentAI;
    
    CharDataHolder playerHolder;
    CharDataHolder coPlayerHolder;
    CharDataHolder opponentHolder;
    CharDataHolder coOpponentHolder;

    CharAnimator playerAnimator;
    CharAnimator coPlayerAnimator;
    CharAnimator opponentAnimator;
    CharAnimator coOpponentAnimator;
    
    /// <summary>
    /// Both signs are overwritten with the same values on every InitPlayer call, whichever side is
    /// being created.
    /// </summary>
    int playerPositionSign;
    int opponentPositionSign;

    /// <summary>
    /// Last south-side (player team) character to hit. OnOpponentHitBall reads it to hand the next
    /// shot to the other partner.
    /// </summary>
    OpponentAI previousHitterPlayer;
    /// <summary>
    /// Last north-side (opponent team) character to hit. OnPlayerHitBall reads it the same way to
    /// alternate opponentAI and coOpponentAI.
    /// </summary>
    OpponentAI previousHitterAI;
    /// <summary>
    /// AI that hits next: it launches the shuttlecock toward currentTargetPosition and is then
    /// replaced by the receiver on the far side.
    /// </summary>
    OpponentAI currentHitterAI;

    /// <summary>
    /// Each call creates exactly one character for the given side, so the caller must call it once
    /// per side in play. Every holder is initialised as PlayerType.AI, whatever _playerType says.
    /// PLAYER2 and AI share one case and both fill the opponent fields.
    /// </summary>
    public override void InitPlayer(GameObject _charModel, CharacterData _charData, PlayerType _playerType){
        switch(_playerType){
            case PlayerType.PLAYER:
                player = Instantiate(_charModel,AIData.neSpawnPos,Quaternion.identity) as GameObject;
                player.name = "CiPlayer";
                playerHolder = player.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
                playerHolder.Init(PlayerType.AI,_charData,areaCheckerHandler,1,true);
                // Only tournament mode applies the stored customisation to the south main
                // character; the other three keep their default model look.
                if(DataManager.Instance.GetCurrentGameMode() == GameMode.TOURNAMENT){
                    CustomizationLoad customLoad = player.GetComponent(typeof(CustomizationLoad)) as CustomizationLoad;
                    customLoad.LoadCharacter(playerHolder.CharData);
                }
                playerAnimator = playerHolder.CharAnimator;
                playerAI = playerHolder.OpponentAIController;
                // South characters take negativeSign and north characters positiveSign, so each
                // side faces the net from its own half.
                playerAI.SetRotation(negativeSign);
                   
            break;
            case PlayerType.PLAYER2:
            case PlayerType.AI:
                opponent = Instantiate(_charModel,AIData.poSpawnPos,Quaternion.identity) as GameObject;
                opponent.name = "CiOpponent";
                opponentHolder = opponent.GetComponent(typeof(CharDataHolder)) as CharDataHolder; 
                opponentHolder.Init(PlayerType.AI,_charData,areaCheckerHandler,positiveSign,true);
                opponentAnimator = opponentHolder.CharAnimator;
                opponentAI = opponentHolder.OpponentAIController;
                opponentAI.SetRotation(positiveSign);
            break;
            case PlayerType.COPLAYER:
                coPlayer = Instantiate(_charModel,AIData.neSpawnPos,Quaternion.identity) as GameObject;
                coPlayer.name = "CiCoPlayer";
                coPlayerHolder = coPlayer.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
                coPlayerHolder.Init(PlayerType.AI,_charData,areaCheckerHandler,negativeSign,true);
                coPlayerAnimator = coPlayerHolder.CharAnimator;
                coPlayerAI = coPlayerHolder.OpponentAIController;
                // Only the south partner gets this animator setting.
                coPlayerAnimator.SetToPlayerType(false,false);
                coPlayerAI.SetRotation(negativeSign);
            break;
            case PlayerType.COAI:
                coOpponent = Instantiate(_charModel,AIData.poSpawnPos,Quaternion.identity) as GameObject;
                coOpponent.name = "CiCoOpponent";
                coOpponentHolder = coOpponent.GetComponent(typeof(CharDataHolder)) as CharDataHolder; 
                coOpponentHolder.Init(PlayerType.AI,_charData,areaCheckerHandler,positiveSign,true);
                coOpponentAnimator = coOpponentHolder.CharAnimator;
                coOpponentAI = coOpponentHolder.OpponentAIController;
                coOpponentAI.SetRotation(positiveSign);
            break;
        }
        playerPositionSign = negativeSign;
        opponentPositionSign = positiveSign;
    }

    public override void InitEventListener(){
        AddEventListener();
    }

    public override void InitCamera(){}

    /// <summary>
    /// Ignores _score: the main characters always go to the right service boxes and partners to the
    /// left, and the right service area is armed as the serve bounds.
    /// </summary>
    public override void ResetServicePosition(int _score){
        playerAI.SetCharacterPosition(AIData.southRightServeicePosition);
        opponentAI.SetCharacterPosition(AIData.northRightServeicePosition);
        if(currentGameType == GameType.DOUBLE){
            coPlayerAI.SetCharacterPosition(AIData.southLeftServicePosition);
            coOpponentAI.SetCharacterPosition(AIData.northLeftServicePosition);    
        }
        servingSide = ServeSide.LEFT;

        areaCheckerHandler.TriggerColliderOnOff(true,"ServiceRight");
        areaCheckerHandler.SetCurrentServiceBounds("ServiceRight");
    }

    /// <summary>
    /// The serve state is copied from isServing to every AI, and only playerAI starts with its turn
    /// on.
    /// </summary>
    public override void ResetStarter(){
        playerAI.SetServe(isServing);
        opponentAI.SetServe(isServing);
        playerAI.SetTurn(true);
        opponentAI.SetTurn(false);

        if(currentGameType == GameType.DOUBLE){
            coPlayerAI.SetServe(isServing);
            coOpponentAI.SetServe(isServing);
            coPlayerAI.SetTurn(false);
            coOpponentAI.SetTurn(false);
        }

        // The first shot always comes from playerAI and is aimed at the opponent's current
        // position, whichever side currentStarter names.
        currentHitterAI = playerAI;
        currentTargetPosition = opponentAI.transform.position;

    }

    public override void ResetAnimation(){
        playerAnimator.StopAnimation();
        opponentAnimator.StopAnimation();

        playerAnimator.TurnOffMovement();
        opponentAnimator.TurnOffMovement();

        playerAnimator.StartAnimation();
        opponentAnimator.StartAnimation();

        if(currentGameType == GameType.DOUBLE){
            coPlayerAnimator.StopAnimation();
            coOpponentAnimator.StopAnimation();

            coPlayerAnimator.TurnOffMovement();
            coOpponentAnimator.TurnOffMovement();

            coPlayerAnimator.StartAnimation();
            coOpponentAnimator.StartAnimation();
        }
    }

    public override void ResetCenterPosition(){
        // The centre points mirror each other across the origin: south at z -4, north at z 4, with
        // partners on the opposite x to their main character.
        playerAI.SetAnimatorCenterPosition(new Vector3(2f,0f,-4f));
        opponentAI.SetAnimatorCenterPosition(new Vector3(-2f,0f,4f));

        if(currentGameType == GameType.DOUBLE){
            coPlayerAI.SetAnimatorCenterPosition(new Vector3(-2f,0f,-4f));
            coOpponentAI.SetAnimatorCenterPosition(new Vector3(2f,0f,4f));
        }
    }

    public override void ResetBallPosition(){
        ballScript.SetPosition(playerAnimator.GetServerBallPosition());
    }

    /// <summary>
    /// Must run after InitPlayer, because the animators it subscribes to are read from the holders
    /// there.
    /// </summary>
    public void AddEventListener(){
        playerAnimator.OnBallHit += OnBallHit;
        opponentAnimator.OnBallHit += OnBallHit;

        // Serve events are subscribed only on the two main characters, so a serve played by a
        // partner raises nothing here.
        playerAnimator.OnBallServe += OnServeShuttlecock;
        opponentAnimator.OnBallServe += OnServeShuttlecock;

        if(currentGameType == GameType.DOUBLE){
            coPlayerAnimator.OnBallHit += OnBallHit;
            coOpponentAnimator.OnBallHit += OnBallHit;
        }
    }

    /// <summary>
    /// Assigning null removes every subscriber to these delegates, not only the handlers this class
    /// added.
    /// </summary>
    public void RemoveEventListerner(){
        playerAnimator.OnBallHit = null;
        opponentAnimator.OnBallHit = null;

        playerAnimator.OnBallServe = null;
        opponentAnimator.OnBallServe = null;

        if(currentGameType == GameType.DOUBLE){
            coPlayerAnimator.OnBallHit = null;
            coOpponentAnimator.OnBallHit = null;
        }
    }

    public override void OnStartGame(){
        // Sets the starting hitter to whatever CheckPlayerServe stored. isTaptoStart is then
        // cleared so the serve begins at once through OnAIServeBall.
        currentHitter = currentStarter;
        isTaptoStart = false; // Force to false

        OnAIServeBall();
    }

    /// <summary>
    /// Starts the serve timer with no delay for the starter only. A PLAYER2 starter matches no
    /// case, so no timer starts.
    /// </summary>
    public override void OnAIServeBall(){
        switch(currentStarter){
            case PlayerType.PLAYER:
                playerAI.StartServeTimer(0f);
            break;
            case PlayerType.COPLAYER:
                coPlayerAI.StartServeTimer(0f);
            break;
            case PlayerType.AI:
                opponentAI.StartServeTimer(0f);
            break;
            case PlayerType.COAI:
                coOpponentAI.StartServeTimer(0f);
            break;
        }
    }

    public override void TouchGroundAnim(){
        playerAnimator.StopAnimation();
        opponentAnimator.StopAnimation();

        if(currentGameType == GameType.DOUBLE){
            coPlayerAnimator.StopAnimation();
            coOpponentAnimator.StopAnimation();
        }
    }

    public override void RoundOverAnim(PlayerType _winner){}
    /// <summary>
    /// Once the serve is done, each character is forced back to idle and its animator movement is
    /// turned on again so it can chase the rally.
    /// </summary>
    public override void OnServeComplete(){
        playerAI.SetServe(isServing);
        opponentAI.SetServe(isServing);

        playerAnimator.ForceIdle();
        opponentAnimator.ForceIdle();

        playerAI.TurnOnAnimatorMovement();
        opponentAI.TurnOnAnimatorMovement();

        if(currentGameType == GameType.DOUBLE){
            coPlayerAI.SetServe(isServing);
            coOpponentAI.SetServe(isServing);

            coPlayerAnimator.ForceIdle();
            coOpponentAnimator.ForceIdle();

            coPlayerAI.TurnOnAnimatorMovement();
            coOpponentAI.TurnOnAnimatorMovement();
        }
    }

    /// <summary>
    /// The north team receives next. In doubles the receiver alternates: previousHitterAI null or
    /// coOpponentAI gives opponentAI, and opponentAI gives coOpponentAI.
    /// </summary>
    public override void OnPlayerHitBall(){
        currentHitterAI.SetShuttlecockFly(Ball.MovementType.Drive,currentTargetPosition);

        currentSender = currentHitter;
        currentHitter = currentOpponent;

        playerAI.SetTurn(false);
        opponentAI.SetTurn(true);

        // Records the south hitter so the return can be aimed at that hitter's partner.
        previousHitterPlayer = currentHitterAI;

        if(currentGameType == GameType.DOUBLE){
            coPlayerAI.SetTurn(false);
            coOpponentAI.SetTurn(true);

            currentHitterAI = previousHitterAI == opponentAI ? coOpponentAI : opponentAI;
            // The return is aimed at the partner's half of the south court: after playerAI hits,
            // the target is x -2, the coPlayer side, and then coPlayerAI is chosen to hit in
            // OnOpponentHitBall.
            currentTargetPosition = previousHitterPlayer == playerAI ? new Vector3(-2f,0f,-4.5f) : new Vector3(2f,0f,-4.5f);
        }else{
            // In singles the shot goes back to opponentAI, and the return is aimed at mid-court on
            // the south side, z -4.5.
            currentHitterAI = opponentAI;
            currentTargetPosition = new Vector3(0f,0f,-4.5f);
        }

        // The receiver loads the ball data and runs to meet the shuttlecock; the next hit event
        // brings control back through the mirror method.
        currentHitterAI.SetBallData();
        currentHitterAI.MoveToHitShuttlecock();
    }

    /// <summary>
    /// Mirror of OnPlayerHitBall for the north team's shot, handing the next hit to the south team.
    /// currentHitter is set to PLAYER even when coPlayerAI will hit.
    /// </summary>
    public override void OnOpponentHitBall(){
        currentHitterAI.SetShuttlecockFly(Ball.MovementType.Drive,currentTargetPosition);

        currentSender = currentHitter;
        currentHitter = PlayerType.PLAYER;

        playerAI.SetTurn(true);
        opponentAI.SetTurn(false);

        // Must be recorded before the choice below, so the target depends on who has just hit.
        previousHitterAI = currentHitterAI;

        if(currentGameType == GameType.DOUBLE){
            coPlayerAI.SetTurn(true);
            coOpponentAI.SetTurn(false);

            // After playerAI, coPlayerAI receives, and the reverse, so the south partners take
            // turns. If opponentAI just hit, the target is x 2 on the north side, the coOpponent
            // half.
            currentHitterAI = previousHitterPlayer == playerAI ? coPlayerAI : playerAI;
            currentTargetPosition = previousHitterAI == opponentAI ? new Vector3(2f,0f,4.5f) : new Vector3(-2f,0f,4.5f);
        }else{
            currentHitterAI = playerAI;
            currentTargetPosition = new Vector3(0f,0f,4.5f);
        }

        currentHitterAI.SetBallData();
        currentHitterAI.MoveToHitShuttlecock();
    }

    public override void OnSwipeComplete(){}
    public override void OnDoubleSwipeComplete(){}

    /// <summary>
    /// Only stores the starter; _firstRound and _score are ignored, so there is no service-side
    /// logic.
    /// </summary>
    public override void CheckPlayerServe(PlayerType _type, bool _firstRound, int _score){
        currentStarter = _type;
    }

    /// <summary>
    /// The rally always starts from the PLAYER side as soon as loading is done.
    /// </summary>
    public override void OnPlayerLoadComplete(){
        StartRally(PlayerType.PLAYER, true);
    }

    /// <summary>
    /// Animations stop before the objects are destroyed, and ball movement stops last so nothing
    /// keeps moving toward removed characters.
    /// </summary>
    public override void RemovePlayerData(){
        playerAnimator.StopAnimation();
        opponentAnimator.StopAnimation();
        Destroy(player);
        Destroy(opponent);

        if(currentGameType == GameType.DOUBLE){
            coPlayerAnimator.StopAnimation();
            coOpponentAnimator.StopAnimation();
            Destroy(coPlayer);
            Destroy(coOpponent);   
        }

        ballScript.StopBallMovement();
    }
    public override void RepositionPlayerData(){
    }
    public override void RunDebugMode(){}
}
