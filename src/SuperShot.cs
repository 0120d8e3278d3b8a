/*
 * Plays the power shot on an incoming ball: it picks the return, eases the ball speed down toward
 * a low stopping height, nearly freezes time for a close-up camera, then resumes. Init must run
 * first to hand over the Ball and record its normal speed. OnSuperShotActive picks the return
 * through SetNewHitPosition, and StartSupershotAnimation then sizes the slowdown and runs the
 * coroutine. Meanwhile Update steers ball speed through the shared toggleSlowBall, targetSpeed and
 * smoothTime. OnSuperShotHit launches the return, and Reset restores time and camera.
 */
using UnityEngine;
using System.Collections;

public class SuperShot : MonoBehaviour 
{
    // Variables
    private Vector3 startPosition, targetPosition;
    /// <summary>
    /// Animation height code for PlaySuperShotAnimation: SetNewHitPosition sets 5 for net and smash
    /// returns, 1 for clears, 3 for drives and 4 for drops and flats.
    /// </summary>
    private int hitHeight;
    private Ball ballScript;
	private Ball.MovementType ballType;
	private CharAnimator animator;
	private AnimationAdjustment animationAdjustment;
    private CameraManager cameraManager;

	/// <summary>
	/// Speed captured by Init; while it is still zero, Update never overrides the ball's speed.
	/// </summary>
	private float defaultBallSpeed;
	/// <summary>
	/// Chooses in Update between easing the speed down and restoring defaultBallSpeed; only the
	/// coroutine sets it true.
	/// </summary>
	private bool toggleSlowBall = false;

	// SUPERSHOT BALL
	private float speed;
	private float currentRatio, targetTimeRatio, smoothTime, timeToReach, smoothOffset;
	private float targetSpeed;
	/// <summary>
	/// Never assigned, so it holds 0, and switching targetSpeed to it eases the ball toward a
	/// standstill.
	/// </summary>
	private readonly float minTargetSpeed;
	private readonly float targetGroundHeight = 0.5f; // THIS IS THE SPOT TO STOP THE BALL
	/// <summary>
	/// GetDistanceToGround scales maxSmoothTime and maxTargetSpeed by a percentage; minSmoothTime
	/// is the tight damping used once the ball is low.
	/// </summary>
	private readonly float maxSmoothTime = 0.1f;
	private readonly float minSmoothTime = 0.01f;
	private readonly float maxTargetSpeed = 0.2f;

	private Country characterCountry;
	private InGameAudio audioHandler;

    /// <summary>
    /// Set with IsDefend by SetNewHitPosition; the coroutine reads it for aura, spark and camera
    /// shake, and Reset clears both.
    /// </summary>
    public bool IsAttack { get; set; }
    public bool IsDefend { get; set; }

	public void Init(Ball _ball)
	{
		ballScript = _ball;
		defaultBallSpeed = ballScript.MoveSpeed;
	}

    void Start()
    {
        // Found by object name, so a scene lacking CameraManager or InGameAudio objects throws a
        // NullReferenceException here.
        cameraManager = GameObject.Find("CameraManager").gameObject.GetComponent<CameraManager>();
		audioHandler = GameObject.Find("InGameAudio").gameObject.GetComponent<InGameAudio>();
    }

	void Update()
	{
		if (toggleSlowBall)
		{
			// SmoothDamp keeps its rate in speed between frames, so MoveSpeed glides toward
			// targetSpeed over roughly smoothTime instead of jumping.
			ballScript.MoveSpeed = Mathf.SmoothDamp(ballScript.MoveSpeed, targetSpeed, ref speed , smoothTime);

			// Below the stop height the target becomes zero speed with the shortest damping,
			// halting the ball quickly near the ground.
			if (ballScript.GetCurrentPosition().y < targetGroundHeight)
			{
				smoothTime = minSmoothTime;
				targetSpeed = minTargetSpeed;
			}
		}
		else
		{
			if (defaultBallSpeed != 0)
				ballScript.MoveSpeed = defaultBallSpeed;
		}
	}

	/// <summary>
	/// Sizes the slowdown by the flight time left before the ball sinks to targetGroundHeight,
	/// compared with the whole curve from ratio 0 to 1.
	/// </summary>
	public void GetDistanceToGround()
	{
		// Formula = Distance from hit point to ground / DEFAULT Distance from apex to ground
		currentRatio = ballScript.GetCurrentCurveRatio();
		targetTimeRatio = ballScript.GetCurveRatioNearY(targetGroundHeight);
		timeToReach = ballScript.CalculateTimeToReach(currentRatio, targetTimeRatio);

		float default_timeToReach = ballScript.CalculateTimeToReach(0, 1);
		// Dividing by 1.2 caps the percentage near 83 even when the whole curve remains.
		smoothOffset = 1.2f;

		// Example: 0.6 s left of a 1 s curve gives 100 × 0.6 / 1.2 = 50, so smoothTime is 0.05 and
		// targetSpeed 0.1; less time left gives a lower target speed reached sooner.
		float calculatedTarget = 100 * (timeToReach / (default_timeToReach * smoothOffset));
		smoothTime = maxSmoothTime * (calculatedTarget / 100);
		targetSpeed = maxTargetSpeed * (calculatedTarget / 100);
	}


    public void OnSuperShotActive(CharAnimator _animator, AnimationAdjustment _anim, CharDataHolder _data, Vector3 _targetPos)
	{
		animator = _animator;
		animationAdjustment = _anim;
		targetPosition = _targetPos;
        
        SetNewHitPosition();
	}

	/// <summary>
	/// Needs SetNewHitPosition to have run, since the coroutine animates with its hitHeight and
	/// startPosition; it sends the country to FXManager and sizes the slowdown before starting.
	/// </summary>
	public void StartSupershotAnimation(CharAnimator _animator, AnimationAdjustment _anim, CharDataHolder _data, Vector3 _targetPos)
	{
		animator = _animator;
		animationAdjustment = _anim;
		targetPosition = _targetPos;
		characterCountry = _data.CharData.Country;

		FXManager.instance.GetCharacterCountry(characterCountry);

		GetDistanceToGround();
      
        // Started by name so StopSupershot can stop it with the same string; renaming the
        // coroutine means updating both.
        StartCoroutine("SuperShotAnimation");
    }

	IEnumerator SuperShotAnimation()
    {
		yield return null;

		audioHandler.OnSuperShotCharge();
		FXManager.instance.SuperSlowMoEnabled();

		toggleSlowBall = true;
        animator.PlaySuperShotAnimation(hitHeight, startPosition);

        yield return new WaitForSeconds(animator.GetWaitingTimeForMovement_ss());

        ballScript.StopRotate = true;
        FXManager.instance.AuraInit(animator.transform.gameObject, IsAttack, true);

        yield return new WaitForSeconds(0.5f);

        // Scaled time nearly stops for the close-up; only the end of this coroutine and Reset set
        // it back to 1.
        Time.timeScale = 0.0001f;
        cameraManager.ShowSupershotCam(animator.transform.gameObject);

        // Waits the rest of the way to the racquet hit: e.g. 1.2 s to the hit minus 0.4 s already
        // waited leaves 0.8 s.
        yield return new WaitForSeconds(animator.GetWaitingTimeForSupershot_ss() - animator.GetWaitingTimeForMovement_ss());

		smoothTime = minSmoothTime;
		targetSpeed = minTargetSpeed;

		// IsAttack from SetNewHitPosition picks the spark style and decides whether the camera
		// shakes.
		FXManager.instance.SparkInit_SS(animator.GetRacquetHitPosition_ss(), IsAttack);

		if (IsAttack)
		{
			CameraManager.instance.ShakeCamera();
		}

		Time.timeScale = 1f;
        FXManager.instance.SuperSlowMoDisabled();

        cameraManager.HideSupershotCam();
		toggleSlowBall = false;
    }

    /// <summary>
    /// Called at contact: stops the charge sound, restores spin, turns off net collision for the
    /// return, then launches it along ballType.
    /// </summary>
    public void OnSuperShotHit()
    {
		audioHandler.OnSuperShotHit();
		audioHandler.StopSuperShotChargeAudio();
        ballScript.StopRotate = false;
		ballScript.EnableNetCollision = false;
        SetShuttlecockFly(targetPosition);
    }

	/// <summary>
	/// Also overwrites targetPosition, so TargetPosition reports this point afterwards.
	/// </summary>
	public void SetShuttlecockFly(Vector3 _targetPos)
    {
        targetPosition = _targetPos;

		ballScript.StartBallMovement(ballType, targetPosition, 1);
    }

    /// <summary>
    /// Rounds the apex down to an AIData height band and pushes the target depth to 4.5–6.5 on its
    /// side. It then maps the incoming shot to a return type, hit point, hitHeight and flags;
    /// incoming types not listed keep the previous values.
    /// </summary>
    public void SetNewHitPosition()
    {
        Ball.MovementType currentMovementType = ballScript.GetCurrentMovementType();
        float yHeight = 0;

        // detect new height
		Vector3 apexPos = ballScript.GetApexPosition();
        // The chain assumes the AIData heights descend in this order; an apex below all of them
        // lands in nearGroundHeight.
        if (apexPos.y >= AIData.jumpHeight)
            yHeight =  AIData.jumpHeight;
		else if (apexPos.y >= AIData.overheadHighHeight)
            yHeight = AIData.overheadHighHeight;
		else if (apexPos.y >= AIData.overheadLowHeight)
            yHeight = AIData.overheadLowHeight;
		else if (apexPos.y >= AIData.normalHeight)
            yHeight = AIData.normalHeight;
        else
            yHeight = AIData.nearGroundHeight;

		// z exactly 0 counts as the negative side; e.g. z = 3 gives a new depth in 4.5–6.5, z = −3
		// one in −6.5 to −4.5.
		int hit_side = targetPosition.z > 0 ? 1 : -1;
        targetPosition = new Vector3(targetPosition.x, targetPosition.y, Random.Range(4.5f, 6.5f) * hit_side);

        // check current movement, assign opposite movement
        switch (currentMovementType)
        {
            // Net and smash shots get a defensive underarm clear taken near the ground, 2 units
            // beyond the ball's target z toward hit_side.
            case Ball.MovementType.Net:
            case Ball.MovementType.BackSmash:
            case Ball.MovementType.Smash:
				startPosition = ballScript.GetPositionInFutureNearY(AIData.nearGroundHeight);
				startPosition = new Vector3(startPosition.x, startPosition.y, ballScript.GetTargetPosition().z + (2f * hit_side));
                ballType = Ball.MovementType.UnderarmClear;
				IsDefend = true;
				hitHeight = 5;
                break;

            // Clears get a back smash at the band height yHeight, at the ball's target z.
            case Ball.MovementType.Clear:
            case Ball.MovementType.UnderarmClear:
                startPosition = ballScript.GetPositionInFutureNearY(AIData.jumpHeight);
                startPosition = new Vector3(startPosition.x, yHeight, ballScript.GetTargetPosition().z);
                ballType = Ball.MovementType.BackSmash;
				IsAttack = true;
				hitHeight = 1;
                break;

            // Drives get a flat return at normal height, 2 units back from the ball's target z
            // against hit_side.
            case Ball.MovementType.Drive:
				startPosition = ballScript.GetPositionInFutureNearY(AIData.normalHeight);
				startPosition = new Vector3(startPosition.x, startPosition.y, ballScript.GetTargetPosition().z - (2f * hit_side));
				ballType = Ball.MovementType.Flat;
				IsAttack = true;
				hitHeight = 3;
                break;

            case Ball.MovementType.DropShot:
            case Ball.MovementType.Flat:
				startPosition = ballScript.GetPositionInFutureNearY(AIData.nearGroundHeight);
				startPosition = new Vector3(startPosition.x, yHeight, ballScript.GetTargetPosition().z);
				ballType = Ball.MovementType.Clear;
				IsDefend = true;
				hitHeight = 4;
                break;
        }

        // Makes the flags exclusive: the first switch sets only one, so a flag left true by an
        // earlier call would otherwise survive.
        switch (ballType)
        {
            case Ball.MovementType.BackSmash:
            case Ball.MovementType.Flat:
				IsAttack = true;
				IsDefend = false;
                break;

            case Ball.MovementType.Clear:
            case Ball.MovementType.UnderarmClear:
				IsAttack = false;
				IsDefend = true;
                break;
        }

    }

	/// <summary>
	/// Passes the direction to targetPosition and startPosition's own z to
	/// MyMath.GetLinearPositionAtZ and stores the result as startPosition.
	/// </summary>
	public void SetShuttlecockFinalPosition()
	{
		// Calculate the movement to the target
		Vector3 movement = targetPosition - startPosition;

		// Formula to determine height of Ball.
		startPosition = MyMath.GetLinearPositionAtZ(startPosition, movement, startPosition.z);
	}

    /// <summary>
    /// Only halts the coroutine; time scale, camera and the slow flag stay as they were until
    /// Reset.
    /// </summary>
    public void StopSupershot()
    {
        StopCoroutine("SuperShotAnimation");
    }

	/// <summary>
	/// Undoes whatever a stopped coroutine left behind: time scale, slow-motion effect, close-up
	/// camera, ball easing and both flags.
	/// </summary>
	public void Reset()
	{
		StopSupershot();
		Time.timeScale = 1f;
		FXManager.instance.SuperSlowMoDisabled();
		cameraManager.HideSupershotCam();
		toggleSlowBall = false;

		IsAttack = IsDefend = false;
	}

    #region Getter Setter
    public int HitHeight
    {
        get { return hitHeight; }
        set { hitHeight = value; }
    }

    public Vector3 StartPosition
    {
        get { return startPosition; }
        set { startPosition = value; }
    }

    /// <summary>
    /// The setter is private and empty, so targetPosition changes only through the methods above.
    /// </summary>
    public Vector3 TargetPosition
    {
        get { return targetPosition; }
        private set { }
    }

    public Ball.MovementType BallType
    {
        get { return ballType; }
        set { ballType = value; }
    }
    #endregion
}
