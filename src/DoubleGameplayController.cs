/*
 * Runs a four-character doubles rally on top of the inherited GameplayController flow. InitPlayer
 * is called once per role to spawn and wire each character, and OnPlayerLoadComplete then hands
 * all four objects to a DoubleFormationController, which picks servers, receivers and court
 * positions. Every shot passes through a hit handler: OnPlayerHitBall for the user, and
 * OnOpponentHitBall for any AI-driven character, including the partner. The handler charges
 * stamina, fills the super-shot meter, records the target and movement type, flips turns to the
 * other pair and asks the formation controller who receives next. OpponentMovetoHitBall and
 * SetCurrentHitterAI fill the shared current-hitter fields that later hit and super-shot calls
 * read. Fields stay null until their InitPlayer case runs, so the reset, listener and formation
 * methods need all four characters spawned first.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleGameplayController : GameplayController
{
    /// <summary>
    /// Declared with new, so it hides an inherited member of the same name; code that goes through
    /// this type sees 200 by 15.
    /// </summary>
    new Vector2 size = new Vector2( 200, 15 );

    /// <summary>
    /// Root objects of the four characters, one per InitPlayer case; each stays null until its case
    /// has run.
    /// </summary>
    private GameObject player = null;
    private GameObject coPlayer = null;
    private GameObject opponent = null;
    private GameObject coOpponent = null;

    /// <summary>
    /// Only the user is driven by PlayerAI. The partner and both rivals use OpponentAI, so serve,
    /// turn and return calls reach all three through the same API.
    /// </summary>
    private PlayerAI playerAI = null;
    private OpponentAI coPlayerAI = null;
    private OpponentAI opponentAI = null;
    private OpponentAI coOpponentAI = null;

    /// <summary>
    /// Holders carry each character's CharData and its Stamina and SuperShot meters, which the hit
    /// handlers and RoundOverAnim change.
    /// </summary>
    private CharDataHolder coPlayerHolder = null;
    private CharDataHolder opponentHolder = null;
    private CharDataHolder coOpponentHolder = null;

    private CharAnimator playerAnimator = null;
    private CharAnimator coPlayerAnimator = null;
    private CharAnimator opponentAnimator = null;
    private CharAnimator coOpponentAnimator = null;

    /// <summary>
    /// Looked up by scene name in OnPlayerLoadComplete and null before then, so formation, serve
    /// and hit calls must come after that method.
    /// </summary>
    private DoubleFormationController doubleFormationController = null;

    /// <summary>
    /// Sign of the side the current AI return travels toward. OpponentMovetoHitBall sets it and
    /// passes it to OnActiveSuperShot, for example playerPositionSign when AI or COAI is returning.
    /// </summary>
    private int currPositionSign = 0;
    /// <summary>
    /// Reassigned at the end of every InitPlayer call, from negativeSign for the user's pair and
    /// positiveSign for the rivals.
    /// </summary>
    private int playerPositionSign = 0;
    private int opponentPositionSign = 0;
    private PlayerAI currentHitterPlayer;
    /// <summary>
    /// Shared state for the character currently returning. It is filled by OpponentMovetoHitBall or
    /// SetCurrentHitterAI and read by OnOpponentHitBall, so a stale value remains when neither
    /// method matched the hitter.
    /// </summary>
    private OpponentAI currentHitterOpponent;
    private CharAnimator currentAnimator;
    private CharDataHolder currentHitterHolder;
    /// <summary>
    /// Holder of the side receiving the current return; its CharData goes into
    /// OpponentHitShuttlecock together with the hitter's.
    /// </summary>
    private CharDataHolder currentOpponentHolder;

    /// <summary>
    /// Name tags are parented to their characters. OnStartGame shows them, and OnServeComplete
    /// hides them once the serve lands.
    /// </summary>
    private GameObject playerName;
    private GameObject coPlayerName;
    private GameObject opponentName;
    private GameObject coOpponentName;
    private GameObject playerCircle;
    
    void Update()
    {
        // Keeps the inherited per-frame work running, since this Update hides the base one instead
        // of replacing it silently.
        base.Update();
        if( isBothReady )
        {
        }
    }

    /// <summary>
    /// Spawns one character for the given role at its side's spawn point, gives it its data and
    /// side sign, caches its animator and AI, and attaches a name tag. PLAYER2 shares the AI case.
    /// Only PLAYER initializes its holder as PlayerType.PLAYER and reads PlayerAIController; every
    /// other role is initialized as AI and reads OpponentAIController.
    /// </summary>
    public override void InitPlayer( GameObject _charModel, CharacterData _charData, PlayerType _playerType )
    {
        switch( _playerType )
        {
            case PlayerType.PLAYER:
                player = ( GameObject )Object.Instantiate( _charModel, AIData.neSpawnPos, Quaternion.identity );
                player.name = "Player";
                // "as" yields null when the prefab lacks a CharDataHolder, and the Init call on
                // the next line then throws.
                playerHolder = player.GetComponent( typeof( CharDataHolder ) ) as CharDataHolder;
                // The user's pair uses negativeSign; this value also appears later as
                // playerPositionSign.
                playerHolder.Init( PlayerType.PLAYER, _charData, areaCheckerHandler, negativeSign, true );
                playerAnimator = playerHolder.CharAnimator;
                playerAI = playerHolder.PlayerAIController;
                playerAnimator.SetToPlayerType( false, false );

                // The tag is parented to the character so it moves with it; the offset is local to
                // the character.
                playerName = (GameObject)Instantiate( nameFrame );
                playerName.transform.parent = player.transform;
                playerName.transform.localPosition = new Vector3(0.65f, 1.73f, 0.16f);
                // The nameFrame prefab must have a child named "Name" with a Text component, or
                // Find or GetComponent returns null and this line throws.
                playerName.transform.Find( "Name" ).GetComponent<Text>().text = _charData.FullName;

                // Only the user gets the indicator circle, a child placed at a small height above
                // the character's origin.
                playerCircle = (GameObject)Instantiate( playerIndicator );
                playerCircle.transform.parent = player.transform;
                playerCircle.transform.localPosition = new Vector3(0,0.1f,0);

                playerAI.SetRotation( negativeSign );

                // Moves the character away from its spawn point right after setup; the z value is
                // negative here and positive for the rival side.
                player.transform.position = new Vector3( 999, 999, -999 );

                
                // Only the user's meters are wired to the HUD fills, so partner and rival meter
                // changes never reach the in-game view.
                playerHolder.SuperShot.OnValueChanged += inGameView.UpdateSupershotFill;
                playerHolder.Stamina.OnValueChanged  += inGameView.UpdateStaminaFill;

                // Runs right after the HUD handlers are attached, so any change notification it
                // raises reaches the HUD.
                playerHolder.SuperShot.Decrement(0, 100);
                break;
            case PlayerType.COPLAYER:
                coPlayer = ( GameObject )Object.Instantiate( _charModel, AIData.neSpawnPos, Quaternion.identity );

                coPlayer.name = "CoPlayer";
                coPlayerHolder = coPlayer.GetComponent( typeof( CharDataHolder ) ) as CharDataHolder;

                // The partner is initialized as PlayerType.AI, so it returns shots through
                // OpponentAI, but it still uses the user's negativeSign.
                coPlayerHolder.Init( PlayerType.AI, _charData, areaCheckerHandler, negativeSign, true );
                coPlayerAnimator = coPlayerHolder.CharAnimator;
                coPlayerAI = coPlayerHolder.OpponentAIController;

                coPlayerName = (GameObject) Instantiate(nameFrame);
                coPlayerName.transform.parent = coPlayer.transform;
                coPlayerName.transform.localPosition = new Vector3(0.65f, 1.73f, 0.16f);
                coPlayerName.transform.Find("Name").GetComponent< Text >().text = _charData.FullName;

                coPlayerAI.SetRotation( negativeSign );

                coPlayer.transform.position = new Vector3( 999, 999, -999 );
                break;
            // PLAYER2 falls through, so a second-player role fills the same opponent slot as the
            // AI.
            case PlayerType.PLAYER2:
            case PlayerType.AI:
                opponent = (GameObject)Object.Instantiate(_charModel, AIData.poSpawnPos, Quaternion.identity);

                opponent.name = "Opponent";
                opponentHolder = opponent.GetComponent(typeof(CharDataHolder)) as CharDataHolder;

                opponentHolder.Init(PlayerType.AI, _charData, areaCheckerHandler, positiveSign, true);
                opponentAnimator = opponentHolder.CharAnimator;
                opponentAI = opponentHolder.OpponentAIController;

                opponentName = (GameObject)Instantiate(nameFrame);
                opponentName.transform.parent = opponent.transform;
                opponentName.transform.localPosition = new Vector3(-0.73f, 1.74f, 0.1f);
                // Turned 180 degrees about Y, with a mirrored x offset, to match the opposite
                // facing that SetRotation(positiveSign) gives this side.
                opponentName.transform.localEulerAngles = new Vector3(0, 180, 0);
                opponentName.transform.Find("Name").GetComponent<Text>().text = _charData.FullName;

                opponentAI.SetRotation(positiveSign);

                opponent.transform.position = new Vector3( 999, 999, 999 );
                break;
            case PlayerType.COAI:
                coOpponent = ( GameObject )Object.Instantiate( _charModel, AIData.poSpawnPos, Quaternion.identity );

                coOpponent.name = "CoOpponent";
                coOpponentHolder = coOpponent.GetComponent( typeof( CharDataHolder ) ) as CharDataHolder;

                coOpponentHolder.Init( PlayerType.AI, _charData, areaCheckerHandler, positiveSign, true );
                coOpponentAnimator = coOpponentHolder.CharAnimator;
                coOpponentAI = coOpponentHolder.OpponentAIController;

                coOpponentName = (GameObject)Instantiate(nameFrame);
                coOpponentName.transform.parent = coOpponent.transform;
                coOpponentName.transform.localPosition = new Vector3(-0.73f, 1.74f, 0.1f);
                coOpponentName.transform.localEulerAngles = new Vector3(0, 180, 0);
                coOpponentName.transform.Find("Name").GetComponent<Text>().text = _charData.FullName;

                coOpponentAI.SetRotation( positiveSign );

                coOpponent.transform.position = new Vector3( 999, 999, 999 );
                break;
        }

        playerPositionSign = negativeSign; //1 is default for front because client's worldPlayer must always face negative
        // These signs feed currPositionSign in OpponentMovetoHitBall and the target side in
        // GetBallData and OnActiveSuperShot.
        opponentPositionSign = positiveSign;
    }

    public override void InitEventListener()
    {
        // Called from inside this type, so this reaches the local AddEventListener, which hides
        // the base one and calls it itself.
        AddEventListener();
    }

    public override void InitCamera()
    {
        // The close-up camera pairs the user with the main opponent; the partners are never camera
        // targets here.
        CameraManager.instance.SetTarget( player );
        CameraManager.instance.SetBallTarget( ball );
        CameraManager.instance.SetupCloseUpCamera( player, opponent );
    }
    
    /// <summary>
    /// Picks the service court from score parity, and the ServeSide value is inverted for the
    /// partner. Example: score 4 with starter PLAYER gives ServeSide.LEFT and ServiceRight bounds,
    /// while COPLAYER gives ServeSide.RIGHT with the same bounds. Score 3 with starter AI gives
    /// ServeSide.RIGHT and ServiceLeft.
    /// </summary>
    public override void ResetServicePosition( int _score )
    {
        if( _score % 2 == 0 )
        {
            servingSide = ( currentStarter == PlayerType.COPLAYER ? ServeSide.RIGHT : ServeSide.LEFT );
            areaCheckerHandler.TriggerColliderOnOff( true, "ServiceRight" );
            areaCheckerHandler.SetCurrentServiceBounds( "ServiceRight" );
        }
        else
        {
            servingSide = ( currentStarter == PlayerType.COPLAYER ? ServeSide.LEFT : ServeSide.RIGHT );
            areaCheckerHandler.TriggerColliderOnOff( true, "ServiceLeft" );
            areaCheckerHandler.SetCurrentServiceBounds( "ServiceLeft" );
        }
    }

    public override void ResetStarter()
    {
        // Every character gets the same serve flag first, so only the turn flags below differ
        // between them.
        playerAI.SetServe( isServing );
        coPlayerAI.SetServe( isServing );
        opponentAI.SetServe( isServing );
        coOpponentAI.SetServe( isServing );

        // Gives the turn to the starter alone and places the serve indicator above them at height
        // 2.2. For a starter with no case, such as PLAYER2, no turn is set, but the indicator
        // still turns on at its last position.
        switch( currentStarter )
        {
            case PlayerType.PLAYER:
                playerAI.SetTurn( true );
                coPlayerAI.SetTurn( false );
                opponentAI.SetTurn( false );
                coOpponentAI.SetTurn( false );

                serveIndicator.transform.position = new Vector3( player.transform.position.x, 2.2f, player.transform.position.z );
                break;
            case PlayerType.COPLAYER:
                playerAI.SetTurn( false );
                coPlayerAI.SetTurn( true );
                opponentAI.SetTurn( false );
                coOpponentAI.SetTurn( false );

                serveIndicator.transform.position = new Vector3( coPlayer.transform.position.x, 2.2f, coPlayer.transform.position.z );
                break;
            case PlayerType.AI:
                playerAI.SetTurn( false );
                coPlayerAI.SetTurn( false );
                opponentAI.SetTurn( true );
                coOpponentAI.SetTurn( false );

                serveIndicator.transform.position = new Vector3( opponent.transform.position.x, 2.2f, opponent.transform.position.z );
                break;
            case PlayerType.COAI:
                playerAI.SetTurn( false );
                coPlayerAI.SetTurn( false );
                opponentAI.SetTurn( false );
                coOpponentAI.SetTurn( true );

                serveIndicator.transform.position = new Vector3( coOpponent.transform.position.x, 2.2f, coOpponent.transform.position.z );
                break;
        }
        serveIndicator.SetActive( true );
        
        
    }

    /// <summary>
    /// Each animator is stopped, has movement turned off and is then restarted, in that order, so
    /// no character carries movement from the previous rally.
    /// </summary>
    public override void ResetAnimation()
    {   
        //player
        playerAnimator.StopAnimation();
        playerAnimator.TurnOffMovement();
        playerAnimator.StartAnimation();

        coPlayerAnimator.StopAnimation();
        coPlayerAnimator.TurnOffMovement();
        coPlayerAnimator.StartAnimation();

        //opponent
        opponentAnimator.StopAnimation();
        opponentAnimator.TurnOffMovement();
        opponentAnimator.StartAnimation();

        coOpponentAnimator.StopAnimation();
        coOpponentAnimator.TurnOffMovement();
        coOpponentAnimator.StartAnimation();

    }

    /// <summary>
    /// Court placement for the new rally is handed entirely to the formation controller's current
    /// formation.
    /// </summary>
    public override void ResetCenterPosition()
    {
        doubleFormationController.SetFormation();
    }

    public override void ResetBallPosition()
    {
        // Puts the shuttlecock at the starter's serve hold point. A starter outside these four
        // cases leaves the ball where it was.
        switch( currentStarter )
        {
            case PlayerType.PLAYER:
                ballScript.SetPosition( playerAnimator.GetServerBallPosition() );
                break;
            case PlayerType.AI:
                ballScript.SetPosition( opponentAnimator.GetServerBallPosition() );
                break;
            case PlayerType.COPLAYER:
                ballScript.SetPosition( coPlayerAnimator.GetServerBallPosition() );
                break;
            case PlayerType.COAI:
                ballScript.SetPosition( coOpponentAnimator.GetServerBallPosition() );
                break;
        }
    }
    

    /// <summary>
    /// All four animators share the same hit and serve handlers, so those handlers tell characters
    /// apart through currentHitter and currentStarter, not by who raised the event. Only the user's
    /// hit animation disables swiping, and a net hit stops every animation through TouchGroundAnim.
    /// </summary>
    public void AddEventListener()
    {
        base.AddEventListener();

        playerAnimator.OnBallHit += OnBallHit;
        coPlayerAnimator.OnBallHit += OnBallHit;
        opponentAnimator.OnBallHit += OnBallHit;
        coOpponentAnimator.OnBallHit += OnBallHit;

        playerAnimator.OnBallServe += OnServeShuttlecock;
        coPlayerAnimator.OnBallServe += OnServeShuttlecock;
        opponentAnimator.OnBallServe += OnServeShuttlecock;
        coOpponentAnimator.OnBallServe += OnServeShuttlecock;

        playerAnimator.OnHitAnimationRunning += inputHandler.DisableSwipe;
        OnBallHitNet += TouchGroundAnim;
    }

    /// <summary>
    /// Mirrors AddEventListener. It must run while the same four animators and inputHandler are
    /// still assigned, or the handlers stay attached to the old objects.
    /// </summary>
    public override void RemoveEventListerner()
    {
        RemoveEventListener();

        playerAnimator.OnBallHit -= OnBallHit;
        coPlayerAnimator.OnBallHit -= OnBallHit;
        opponentAnimator.OnBallHit -= OnBallHit;
        coOpponentAnimator.OnBallHit -= OnBallHit;

        playerAnimator.OnBallServe -= OnServeShuttlecock;
        coPlayerAnimator.OnBallServe -= OnServeShuttlecock;
        opponentAnimator.OnBallServe -= OnServeShuttlecock;
        coOpponentAnimator.OnBallServe -= OnServeShuttlecock;

        playerAnimator.OnHitAnimationRunning -= inputHandler.DisableSwipe;
        OnBallHitNet -= TouchGroundAnim;
    }
    
    public override void OnStartGame()
    {
        // The starter is made the first hitter before CheckPlayerTurn reads it, and then any AI
        // starter is told to serve.
        currentHitter = currentStarter;
        CheckPlayerTurn();
        OnAIServeBall();
        playerName.SetActive(true);
        coPlayerName.SetActive(true);
        opponentName.SetActive(true);
        coOpponentName.SetActive(true);
    }

    public override void OnAIServeBall()
    {
        // PLAYER has no case because the user serves by swiping. Each AI starter's serve timer is
        // started with 0.
        switch( currentStarter )
        {
            case PlayerType.COPLAYER:
                coPlayerAI.StartServeTimer( 0 );
                break;
            case PlayerType.AI:
                opponentAI.StartServeTimer( 0 );
                break;
            case PlayerType.COAI:
                coOpponentAI.StartServeTimer( 0 );
                break;
        }
    }

    /// <summary>
    /// Subscribed to OnBallHitNet, so all four characters freeze when the shuttlecock hits the net.
    /// </summary>
    public override void TouchGroundAnim()
    {   
        playerAnimator.StopAnimation();
        coPlayerAnimator.StopAnimation();
        opponentAnimator.StopAnimation();
        coOpponentAnimator.StopAnimation();
    }

    /// <summary>
    /// Stops every animation, then plays win or loss poses by team. When the user's pair wins, each
    /// rival's super-shot meter is decremented by 100 if full, or raised by AIData.lose otherwise.
    /// A winner value outside these four roles only stops the animations.
    /// </summary>
    public override void RoundOverAnim( PlayerType _winner )
    {   
        playerAnimator.StopAnimation();
        coPlayerAnimator.StopAnimation();
        opponentAnimator.StopAnimation();
        coOpponentAnimator.StopAnimation();

        if( _winner == PlayerType.PLAYER || _winner == PlayerType.COPLAYER )
        {
            playerAnimator.PlayWinningPoint();
            coPlayerAnimator.PlayWinningPoint();
            
            opponentAnimator.PlayLosingPoint();
            coOpponentAnimator.PlayLosingPoint();

            if (opponentHolder.SuperShot.IsFull)
                opponentHolder.SuperShot.Decrement(100, 100);
            else
                opponentHolder.SuperShot.Increment( AIData.lose );

            if ( coOpponentHolder.SuperShot.IsFull )
                coOpponentHolder.SuperShot.Decrement( 100, 100 );
            else
                coOpponentHolder.SuperShot.Increment( AIData.lose );
        }
        else if( _winner == PlayerType.AI || _winner == PlayerType.COAI )
        {
            playerAnimator.PlayLosingPoint();
            coPlayerAnimator.PlayLosingPoint();

            opponentAnimator.PlayWinningPoint();
            coOpponentAnimator.PlayWinningPoint();
        }
    }

    public override void OnServeComplete()
    {
        // Syncs every character's serve flag to the state after the serve, then turns on animator
        // movement so the rally can start.
        playerAI.SetServe( isServing );
        coPlayerAI.SetServe( isServing );
        opponentAI.SetServe( isServing );
        coOpponentAI.SetServe( isServing );

        playerAI.TurnOnAnimatorMovement();
        coPlayerAI.TurnOnAnimatorMovement();
        opponentAI.TurnOnAnimatorMovement();
        coOpponentAI.TurnOnAnimatorMovement();

        playerName.SetActive(false);
        coPlayerName.SetActive(false);
        opponentName.SetActive(false);
        coOpponentName.SetActive(false);

        serveIndicator.SetActive( false );
    }

    /// <summary>
    /// Handles the user's hit. Setting isAlreadyServe makes later AI hits return through
    /// HitShuttlecock instead of serving again.
    /// </summary>
    public override void OnPlayerHitBall()
    {
        isAlreadyServe = true;
        
        if( isSuperShot ) //superSpecial move
        {
            // A super shot starts the ball from its own start position, with no stamina or meter
            // change for the user.
            ballScript.SetPosition( superShot.StartPosition );
            superShot.OnSuperShotHit();
            ballScript.ResetMoveSpeed();
        }
        else
        {
            ballScript.SetPosition( ballLaunchPosition );
            // A normal hit costs stamina by ball type and adds 50 to the user's super-shot meter,
            // versus 10 per AI hit.
            staminaDecrementValue = GetDecrementValue( playerAI.BallType );

            playerHolder.Stamina.Decrement( staminaDecrementValue, 100 );
            playerHolder.SuperShot.Increment( 50 );
            playerAI.HitShuttlecock();
        }

        doubleFormationController.ChangeFormationByBallType( ballScript.GetCurrentMovementType(), currentHitter ); //change formation after player hit shuttlecock

        // Target and movement type are read back from the ball after the hit, and they become the
        // input for the receiver's return.
        currentTargetPosition = ballScript.GetTargetPosition();
        currentMovementType = ballScript.GetCurrentMovementType();
        currentSender = PlayerType.PLAYER;

        // The landing marker sits at the target's x and z, at height .01.
        marker.transform.position = new Vector3( currentTargetPosition.x, .01f, currentTargetPosition.z );
        // Turns pass to both rivals at once; OpponentMovetoHitBall below decides which of them
        // actually moves.
        playerAI.SetTurn( false );
        coPlayerAI.SetTurn( false );
        opponentAI.SetTurn( true );
        coOpponentAI.SetTurn( true );

        if( !isServing )
        {
            // On a serve by the user, the receiver comes from the formation's serve assignment;
            // otherwise from where the ball will land.
            if( isServe && currentStarter == PlayerType.PLAYER ) //special serve condition
                currentHitter = doubleFormationController.GetServePlayerByPlayerType( currentStarter );
            else
                currentHitter = doubleFormationController.GetPlayerTypeByBallPosition( currentTargetPosition );

            OpponentMovetoHitBall( currentHitter );
        }

        inputHandler.Reset();
        
    }
    /// <summary>
    /// Points the shared current-hitter fields at the chosen receiver and starts its return. For AI
    /// or COAI, the target side is the user's, with playerHolder and playerPositionSign. For
    /// COPLAYER, it is the rivals' side, with opponentHolder and opponentPositionSign. PLAYER has
    /// no case, so the previous hitter's fields remain.
    /// </summary>
    public void OpponentMovetoHitBall(PlayerType _hitter)
    {
        switch( _hitter )
        {
            case PlayerType.AI:
                opponentAI.SetBallData();
                currentHitterOpponent = opponentAI;
                currentAnimator = opponentAnimator;
                currentHitterHolder = opponentHolder;
                currentOpponentHolder = playerHolder;
                currPositionSign = playerPositionSign;
                break;
            case PlayerType.COAI:
                coOpponentAI.SetBallData();
                currentHitterOpponent = coOpponentAI;
                currentAnimator = coOpponentAnimator;
                currentHitterHolder = coOpponentHolder;
                currentOpponentHolder = playerHolder;
                currPositionSign = playerPositionSign;
                break;
            case PlayerType.COPLAYER:
                coPlayerAI.SetBallData();
                currentHitterOpponent = coPlayerAI;
                currentAnimator = coPlayerAnimator;
                currentHitterHolder = coPlayerHolder;
                currentOpponentHolder = opponentHolder;
                currPositionSign = opponentPositionSign;
                break;

        }

        // The hitter's own meter and stats decide its super shot, which starts from the hitter's
        // position toward currPositionSign.
        if (currentHitterHolder.SuperShot.IsFull && currentHitterOpponent.GetSuperShotByStat(currentHitterHolder.CharData))
        {
            OnActiveSuperShot( currentHitterHolder, currentHitterOpponent.transform.position, currPositionSign );
        }
        else
        {
            if( isSuperShot )
            {
                // Facing an incoming super shot: an attack shot is answered with a super shot when
                // the tested meter is full, while a defend shot clears the flag and gets a normal
                // return.
                if( superShot.IsAttack && currentHitterHolder.SuperShot.IsFull ) //defend if opponent have full superShot value
                {
                    OnActiveSuperShot( currentHitterHolder, currentHitterOpponent.transform.position, currPositionSign );
                }
                else if( superShot.IsDefend )
                {
                    isSuperShot = false;
                    currentHitterOpponent.OpponentHitShuttlecock( currentTargetPosition, currentMovementType, currentHitterHolder.CharData, currentOpponentHolder.CharData );
                    // The launch position is cached here and later used by the normal hit path.
                    ballLaunchPosition = currentAnimator.GetBallLaunchPosition( false );
                }
            }
            else
            {   

                currentHitterOpponent.OpponentHitShuttlecock( currentTargetPosition, currentMovementType, currentHitterHolder.CharData, currentOpponentHolder.CharData );
                // The normal return passes the target, movement type, and the hitter's and
                // receiver's CharData.
                ballLaunchPosition = currentAnimator.GetBallLaunchPosition( false );
            }
        }
    }

    /// <summary>
    /// Handles a hit by any AI-driven character, the partner included. Swiping is disabled first,
    /// so the user cannot act during the AI's swing.
    /// </summary>
    public override void OnOpponentHitBall()
    {
        inputHandler.DisableSwipe();
        if( isSuperShot ) //superSpecial move
        {
            ballScript.SetPosition( superShot.StartPosition );
            superShot.OnSuperShotHit();
            ballScript.ResetMoveSpeed();
        }
        else
        {
            if( !isAlreadyServe )
            {
                // On the first AI hit of a rally, the hitter refs are taken from currentHitter and
                // the shot is sent as a serve to servingSide.
                SetCurrentHitterAI();
                currentHitterOpponent.AIServeShuttlecock( servingSide, currentHitterHolder.CharData );
                isAlreadyServe = true;
            }
            else
            {   
                currentHitterOpponent.HitShuttlecock();
                doubleFormationController.ChangeFormationByBallType( ballScript.GetCurrentMovementType(), currentHitter ); //change formation after player hit shuttlecock
            }

            staminaDecrementValue = GetDecrementValue( currentHitterOpponent.GetOpponentAIBallType() );

            // The AI hitter pays stamina by ball type and gains 10 super-shot points.
            currentHitterHolder.Stamina.Decrement( staminaDecrementValue, 100 );
            currentHitterHolder.SuperShot.Increment( 10 );
        }

        currentTargetPosition = ballScript.GetTargetPosition();
        currentMovementType = ballScript.GetCurrentMovementType();

        marker.transform.position = new Vector3( currentTargetPosition.x, .01f, currentTargetPosition.z );
        // The sender becomes the character that just hit, since both branches yield currentHitter.
        // The provisional next hitter is currentOpponent after a partner hit and PLAYER after a
        // rival hit; for example, COAI hitting gives sender COAI and hitter PLAYER.
        currentSender = ( ( currentHitter == PlayerType.COPLAYER ) ? PlayerType.COPLAYER : currentHitter );
        currentHitter = ( ( currentSender == PlayerType.COPLAYER ) ? currentOpponent : PlayerType.PLAYER );

        // Turns pass to the other pair: the rivals after a partner's shot, else the user's pair.
        playerAI.SetTurn( currentSender != PlayerType.COPLAYER );
        coPlayerAI.SetTurn( currentSender != PlayerType.COPLAYER );
        opponentAI.SetTurn( currentSender == PlayerType.COPLAYER );
        coOpponentAI.SetTurn( currentSender == PlayerType.COPLAYER );

        if( !isServing )
        {
            // While not serving, the next hitter is chosen again, from the serve assignment when
            // the starter's serve is being returned, or else from the landing point.
            if( isServe && currentSender == currentStarter )
                currentHitter = doubleFormationController.GetServePlayerByPlayerType( currentStarter );
            else
                currentHitter = doubleFormationController.GetPlayerTypeByBallPosition( currentTargetPosition );

            // If the partner must return, it moves through OpponentMovetoHitBall, and the current
            // refs are then pointed at it. If the partner just hit, the chosen character is moved.
            // When the user is chosen, nothing moves, because the user returns by swiping; the
            // current refs are pointed at the user.
            if( currentHitter == PlayerType.COPLAYER )
            {
                OpponentMovetoHitBall( currentHitter );
                currentHitterOpponent = coPlayerAI;
                currentAnimator = coPlayerAnimator;
            }
            else if( currentSender == PlayerType.COPLAYER )
            {   
                OpponentMovetoHitBall( currentHitter );
            }
            else if( currentHitter == PlayerType.PLAYER )
                SetCurrentHitterPlayer( ref currentHitterPlayer, ref currentAnimator );
        }
    }
    
    public override void OnSwipeComplete()
    {
        // An incoming attack super shot ignores swipes; otherwise any super-shot state is cleared
        // before the normal swipe shot.
        if( superShot.IsAttack ) return;
        isSuperShot = false;

        coPlayerAnimator.InterruptPlayAnimation();
        currentSwipeType = inputHandler.MSwipeType;
        currentSwipeData = inputHandler.SwipeDataList;

        Vector3 targetBallPos = Vector3.zero;
        Vector3 hitBallPos = Vector3.zero;
        Ball.MovementType movementType = Ball.MovementType.None;

        if( isServing )
        {
            // Serving hits from the serve hold point. A rally hit first refreshes ball data and
            // the smash check, then uses the animator's launch position.
            hitBallPos = playerAnimator.GetServerBallPosition();
        }
        else
        {
            playerAI.SetBallData();
            isCanSmash = playerAnimator.CheckIfCanSmash();
            hitBallPos = playerHolder.CharAnimator.GetBallLaunchPosition( false );
        }


        // GetBallData fills the target and movement type by ref, aiming at the rival side's sign;
        // OutOfBoundBallTargetPos then adjusts that target using the user's CharData.
        GetBallData( ref hitBallPos, ref targetBallPos, ref movementType, playerHolder, opponentPositionSign );

        targetBallPos = playerAI.OutOfBoundBallTargetPos( targetBallPos, movementType, playerHolder.CharData );

        // The flag is true only for a BackSmash ball type.
        playerAI.PlayerHitShuttlecock( playerAI.BallType == Ball.MovementType.BackSmash );
        playerAnimator.StopSlowMo();
        currentHitter = PlayerType.PLAYER; //must not change for sending data
        // These cached values are what OnPlayerHitBall and the hitter logic read when the hit
        // lands.
        currentTargetPosition = targetBallPos;
        ballLaunchPosition = hitBallPos;
        currentMovementType = movementType;
    }

    /// <summary>
    /// A double swipe tries a super shot only during a rally. When isSuperShot is then set, normal
    /// swiping is blocked; otherwise it falls back to the single-swipe shot.
    /// </summary>
    public override void OnDoubleSwipeComplete()
    {
        currentHitter = PlayerType.PLAYER;
        if( !isServing )
        {
            OnActiveSuperShot( playerHolder, player.transform.position, opponentPositionSign );
        }

        if( isSuperShot )
        {
            coPlayerAnimator.InterruptPlayAnimation();
            playerAnimator.StopSlowMo();
            inputHandler.DisableSwipe();
        }
        else
            OnSwipeComplete();
        
    }

    /// <summary>
    /// The formation controller picks the serve formation from role, score and first-round flag,
    /// and its chosen server becomes currentStarter.
    /// </summary>
    public override void CheckPlayerServe( PlayerType _type, bool _firstRound, int _score )
    {
        doubleFormationController.CheckAndSetServeFormation( _type, _score, _firstRound );
        currentStarter = doubleFormationController.GetServePlayer();
    }

    public override void OnPlayerLoadComplete()
    {
        // The scene must hold an object named "DoubleFormationController" with that component. The
        // four objects are passed in a fixed order: user, partner, opponent, co-opponent.
        doubleFormationController = GameObject.Find( "DoubleFormationController" ).GetComponent< DoubleFormationController >();
        doubleFormationController.Init( player, coPlayer, opponent, coOpponent );

        // The HUD shows each pair as "short/short", which needs all four holders set.
        inGameView.player1Name.text = playerHolder.CharData.ShortName + "/" + coPlayerHolder.CharData.ShortName;
        inGameView.player2Name.text = opponentHolder.CharData.ShortName + "/" + coOpponentHolder.CharData.ShortName;
    }

    /// <summary>
    /// Credits a timing grade to whoever sent the ball: 1 adds AIData.poor, 2 adds AIData.good and
    /// 3 adds AIData.excellent. Example: _type 2 after a partner shot adds AIData.good to
    /// coPlayerHolder. Other grades or senders change nothing.
    /// </summary>
    public override void OnUpdateSuperhotValue( int _type )
    {
        switch( currentSender )
        {
            case PlayerType.PLAYER:
                if( _type == 1 ) playerHolder.SuperShot.Increment( AIData.poor );
                else if( _type == 2 ) playerHolder.SuperShot.Increment( AIData.good );
                else if( _type == 3 ) playerHolder.SuperShot.Increment( AIData.excellent );
                break;
            case PlayerType.COPLAYER:
                if( _type == 1 ) coPlayerHolder.SuperShot.Increment( AIData.poor );
                else if( _type == 2 ) coPlayerHolder.SuperShot.Increment( AIData.good );
                else if( _type == 3 ) coPlayerHolder.SuperShot.Increment( AIData.excellent );
                break;
            case PlayerType.AI:
                if( _type == 1 ) opponentHolder.SuperShot.Increment( AIData.poor );
                else if( _type == 2 ) opponentHolder.SuperShot.Increment( AIData.good );
                else if( _type == 3 ) opponentHolder.SuperShot.Increment( AIData.excellent );
                break;
            case PlayerType.COAI:
                if( _type == 1 ) coOpponentHolder.SuperShot.Increment( AIData.poor );
                else if( _type == 2 ) coOpponentHolder.SuperShot.Increment( AIData.good );
                else if( _type == 3 ) coOpponentHolder.SuperShot.Increment( AIData.excellent );
                break;
        }
    }

    public override void OnPreTouchGround()
    {
        currentSender = ( ( currentSender == PlayerType.COPLAYER || currentSender == PlayerType.PLAYER ) ? PlayerType.PLAYER : currentOpponent ); //coplayer is set to player cause his cant be direct spawn ball
        // Same folding for the hitter. Example: hitter COPLAYER becomes PLAYER, and hitter COAI
        // becomes currentOpponent, before OnTouchGround runs.
        currentHitter = ( ( currentHitter == PlayerType.COPLAYER || currentHitter == PlayerType.PLAYER ) ? PlayerType.PLAYER : currentOpponent );
        OnTouchGround();
    }

    public override void RunDebugMode()
    {
        
    }
    
    public override void RemovePlayerData()
    {
        // The name tags and circle are children, so Unity destroys them with their characters. The
        // fields keep references that Unity then compares equal to null.
        Destroy( player );
        Destroy( coPlayer );
        Destroy( opponent );
        Destroy( coOpponent );
    }

    public override void RepositionPlayerData()
    {
        // All four characters go to the same AIData.objDefaultPosition.
        player.transform.position = AIData.objDefaultPosition;
        opponent.transform.position = AIData.objDefaultPosition;
        coPlayer.transform.position = AIData.objDefaultPosition;
        coOpponent.transform.position = AIData.objDefaultPosition;
    }

    /// <summary>
    /// Sets only the hitter AI, animator and holder from currentHitter. Unlike
    /// OpponentMovetoHitBall, it leaves currentOpponentHolder and currPositionSign unchanged.
    /// PLAYER has no case.
    /// </summary>
    public void SetCurrentHitterAI()
    {
        switch( currentHitter )
        {
            case PlayerType.AI:
                currentHitterOpponent = opponentAI;
                currentAnimator = opponentAnimator;
                currentHitterHolder = opponentHolder;
                break;
            case PlayerType.COAI:
                currentHitterOpponent = coOpponentAI;
                currentAnimator = coOpponentAnimator;
                currentHitterHolder = coOpponentHolder;
                break;
            case PlayerType.COPLAYER:
                currentHitterOpponent = coPlayerAI;
                currentAnimator = coPlayerAnimator;
                currentHitterHolder = coPlayerHolder;
                break;
        }
    }

    /// <summary>
    /// Overwrites the caller's refs with the user's AI and animator; the incoming values are never
    /// read.
    /// </summary>
    public void SetCurrentHitterPlayer( ref PlayerAI _tempAI, ref CharAnimator _animator )
    {
        _tempAI = playerAI;
        _animator = playerAnimator;
    }
    private void OnGUI()
    {
    }
}
