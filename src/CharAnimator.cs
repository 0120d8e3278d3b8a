/*
 * Moves and swings a character in a match. There are no animation clips, so every stroke is a
 * timer: the swing starts, and its contact comes when the timer runs out, raising OnBallServe for a
 * serve and OnBallHit for a stroke (a rally stroke only when the ball is within reach by then).
 * While its movement is on, the character runs to where it plans to meet the ball, and back to its
 * centre otherwise. The user's character slows the game down when a smash chance comes, until the
 * swipe (StopSlowMo). The states reach the character's Animator as the int "State" and triggers.
 */
using UnityEngine;
using System;

public class CharAnimator : MonoBehaviour
{
    public Action OnBallHit;
    public Action OnBallServe;
    public Action OnHitAnimationRunning;

    // How long the last stroke's swing takes from its start (for the user, the swipe) to the contact.
    public float SwingTime { get; private set; }

    enum Swing
    {
        NONE,
        SERVE,
        HIT,
        SUPERSHOT
    }

    private Animator animator;
    private Ball ball;

    private bool isAI = true;
    private bool isPlaying;
    private bool isMovementOn;
    private bool isSlowMo;

    private Swing swing = Swing.NONE;
    private float swingTimer;

    private bool hasHitPoint;
    private bool isMovingToHit;
    private Vector3 hitPoint;
    private float hitRatio;
    private Vector3 standPoint;
    private Vector3 centerPosition;
    private float moveSpeed = 5f;
    private Vector3 superShotPosition;

    // The racquet meets the ball this far to the right of the body, and up to this far away.
    private readonly float racquetOffset = 0.4f;
    private readonly float reach = 1f;
    private readonly Vector3 serveBallOffset = new Vector3(0.3f, 1f, 0.4f);

    private readonly float slowMoScale = 0.3f;
    private readonly float slowMoLead = 0.5f;

    // The super shot runs to its spot in movementTime_ss; its last closeUpTime_ss of game time
    // passes at the time scale of 0.0001 that SuperShot sets, 1.5 s of real time.
    private readonly float movementTime_ss = 0.4f;
    private readonly float closeUpTime_ss = 0.00015f;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        ball = GameObject.Find("Ball").GetComponent<Ball>();
    }

    void Update()
    {
        if (!isPlaying) return;

        if (swing != Swing.NONE)
        {
            swingTimer -= Time.deltaTime;
            if (swingTimer <= 0f)
                Contact();
        }

        if (!isAI && !isSlowMo && swing == Swing.NONE && CheckIfCanSmash() && ball.IsMoving
            && ball.CalculateTimeToReach(ball.GetCurrentCurveRatio(), hitRatio) < slowMoLead)
        {
            StartSlowMo();
        }

        if (isMovementOn)
        {
            Vector3 goal = isMovingToHit ? standPoint : centerPosition;
            goal.y = transform.position.y;
            transform.position = Vector3.MoveTowards(transform.position, goal, moveSpeed * Time.deltaTime);
        }
    }

    void Contact()
    {
        Swing contact = swing;
        swing = Swing.NONE;
        hasHitPoint = false;
        isMovingToHit = false;
        StopSlowMo();

        switch (contact)
        {
            case Swing.SERVE:
                if (OnBallServe != null) OnBallServe();
                break;
            case Swing.HIT:
                if (IsBallInReach() && OnBallHit != null) OnBallHit();
                break;
            case Swing.SUPERSHOT:
                if (OnBallHit != null) OnBallHit();
                break;
        }
    }

    bool IsBallInReach()
    {
        Vector3 ballPosition = ball.GetCurrentPosition();
        return ball.IsMoving && ballPosition.y <= AIData.jumpHeight + 0.5f && MyMath.DistanceOnSameHeight(transform.position, ballPosition) <= reach;
    }

    void SetState(AnimationType _state)
    {
        animator.SetInteger("State", (int)_state);
    }

    /// <summary>
    /// Finds where the character, on the side of _sign, meets the incoming ball: as high as it
    /// comes within a jump, on its own side of the net, at the first height it can run to in time
    /// at _moveSpeed (else at the lowest). It heads there and tells whether it will make it.
    /// </summary>
    public bool PlanHit(int _sign, float _moveSpeed)
    {
        moveSpeed = _moveSpeed;
        hasHitPoint = false;
        isMovingToHit = false;
        if (!ball.IsMoving) return false;

        float currentRatio = ball.GetCurrentCurveRatio();
        bool isReachable = false;

        for (float height = Mathf.Min(ball.GetApexPosition().y, AIData.jumpHeight); !isReachable && height > AIData.nearGroundHeight - 0.01f; height -= 0.2f)
        {
            float ratio = ball.GetCurveRatioNearY(height);
            Vector3 point = ball.GetPositionInFutureNearY(height);
            if (point.z * _sign < 0.5f || ratio <= currentRatio) continue;

            hitPoint = point;
            hitRatio = ratio;
            standPoint = point - transform.right * racquetOffset;
            hasHitPoint = true;

            float distance = MyMath.DistanceOnSameHeight(transform.position, standPoint);
            isReachable = distance <= _moveSpeed * ball.CalculateTimeToReach(currentRatio, ratio) + reach - racquetOffset;
        }

        isMovingToHit = hasHitPoint;
        return isReachable;
    }

    /// <summary>
    /// Swings at the planned point; the contact comes when the ball gets there.
    /// </summary>
    public void PlayHit(bool _isJump)
    {
        swing = Swing.HIT;
        swingTimer = hasHitPoint ? Mathf.Max(0.05f, ball.CalculateTimeToReach(ball.GetCurrentCurveRatio(), hitRatio)) : 0.05f;
        SwingTime = swingTimer;
        animator.SetTrigger(_isJump ? "BackSmash" : "Hit");

        if (OnHitAnimationRunning != null)
            OnHitAnimationRunning();
    }

    public void PlayServe(float _delay)
    {
        swing = Swing.SERVE;
        swingTimer = _delay;
        SetState(AnimationType.SERVEPLAY);

        if (OnHitAnimationRunning != null)
            OnHitAnimationRunning();
    }

    /// <summary>
    /// Runs to the super shot's spot and strikes once SuperShot's close-up is over.
    /// </summary>
    public void PlaySuperShotAnimation(int _hitHeight, Vector3 _startPosition)
    {
        swing = Swing.SUPERSHOT;
        swingTimer = GetWaitingTimeForSupershot_ss() + 0.52f;
        superShotPosition = _startPosition;

        standPoint = _startPosition - transform.right * racquetOffset;
        isMovingToHit = true;
        isMovementOn = true;
        moveSpeed = Mathf.Max(moveSpeed, MyMath.DistanceOnSameHeight(transform.position, standPoint) / movementTime_ss);

        animator.SetInteger("SuperShot", _hitHeight);
        animator.SetTrigger("SuperShot");
    }

    public float GetWaitingTimeForMovement_ss()
    {
        return movementTime_ss;
    }

    public float GetWaitingTimeForSupershot_ss()
    {
        return movementTime_ss + closeUpTime_ss;
    }

    public Vector3 GetRacquetHitPosition_ss()
    {
        return superShotPosition;
    }

    public void SetToPlayerType(bool _isAI, bool _isRemote)
    {
        isAI = _isAI;
    }

    public void SetCenterPosition(Vector3 _position)
    {
        centerPosition = _position;
    }

    public Vector3 GetServerBallPosition()
    {
        return transform.position + transform.rotation * serveBallOffset;
    }

    /// <summary>
    /// Where the ball leaves the racquet: the serve point, or the point planned for the stroke.
    /// </summary>
    public Vector3 GetBallLaunchPosition(bool _isServe)
    {
        if (_isServe || !hasHitPoint) return GetServerBallPosition();
        return hitPoint;
    }

    public bool CheckIfCanSmash()
    {
        return hasHitPoint && hitPoint.y >= AIData.overheadLowHeight;
    }

    void StartSlowMo()
    {
        isSlowMo = true;
        Time.timeScale = slowMoScale;
        CameraManager.instance.OnBurst(1);
    }

    public void StopSlowMo()
    {
        if (!isSlowMo) return;

        isSlowMo = false;
        Time.timeScale = 1f;
        CameraManager.instance.OffBurst(1);
    }

    public void StartAnimation()
    {
        isPlaying = true;
        SetState(AnimationType.IDLE);
    }

    /// <summary>
    /// Freezes the character: no stroke, no running, no slow motion.
    /// </summary>
    public void StopAnimation()
    {
        isPlaying = false;
        swing = Swing.NONE;
        hasHitPoint = false;
        isMovingToHit = false;
        StopSlowMo();
    }

    public void ForceIdle()
    {
        swing = Swing.NONE;
        isMovingToHit = false;
        SetState(AnimationType.IDLE);
    }

    public void InterruptPlayAnimation()
    {
        swing = Swing.NONE;
    }

    public void TurnOnMovement()
    {
        isMovementOn = true;
    }

    public void TurnOffMovement()
    {
        isMovementOn = false;
    }

    public void PlayWinningPoint()
    {
        SetState(AnimationType.WIN);
    }

    public void PlayLosingPoint()
    {
        SetState(AnimationType.LOSE);
    }
}
