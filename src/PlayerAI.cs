/*
 * Drives the user's character. When it is the user's turn and a shot comes over, it plans where
 * to meet the ball and its CharAnimator runs there. The shot itself comes from the swipe: the
 * match picks its type and target, OutOfBoundBallTargetPos adds the player's error (the lower the
 * accuracy and stamina, the more often the ball goes out or into the net) and keeps the result,
 * PlayerHitShuttlecock swings (or serves), and HitShuttlecock launches the ball at contact.
 */
using UnityEngine;

public class PlayerAI : MonoBehaviour
{
    private CharDataHolder holder;
    private CharAnimator charAnimator;
    private AreaCheckerHandler areaChecker;
    private Ball ball;
    private int sign;

    private bool isServe;
    private bool isTurn;
    private bool isPlanNeeded;
    private Vector3 targetPosition;

    // How long a serve swing takes from the swipe to the contact.
    private readonly float serveTime = 0.3f;

    public Ball.MovementType BallType { get; private set; }

    public void Init(CharDataHolder _holder, AreaCheckerHandler _areaChecker, int _sign)
    {
        holder = _holder;
        charAnimator = _holder.CharAnimator;
        areaChecker = _areaChecker;
        sign = _sign;
        charAnimator.SetCenterPosition(new Vector3(0f, 0f, _sign * 3.5f));
    }

    void Start()
    {
        ball = GameObject.Find("Ball").GetComponent<Ball>();
    }

    void Update()
    {
        // Plans once per turn, as soon as the rival's shot is on its way to this side.
        if (isPlanNeeded && isTurn && !isServe && ball.IsMoving && ball.GetTargetPosition().z * sign > 0f)
        {
            isPlanNeeded = false;
            SetBallData();
        }
    }

    public void SetRotation(int _sign)
    {
        sign = _sign;
        transform.rotation = Quaternion.Euler(0f, _sign < 0 ? 0f : 180f, 0f);
    }

    public void SetServe(bool _isServe)
    {
        isServe = _isServe;
    }

    public void SetTurn(bool _isTurn)
    {
        isTurn = _isTurn;
        isPlanNeeded = _isTurn;
    }

    public void TurnOnAnimatorMovement()
    {
        charAnimator.TurnOnMovement();
    }

    public void SetBallData()
    {
        charAnimator.PlanHit(sign, holder.GetMoveSpeed());
    }

    /// <summary>
    /// Keeps the shot to play, moved out of court when the player's error comes up.
    /// </summary>
    public Vector3 OutOfBoundBallTargetPos(Vector3 _target, Ball.MovementType _type, CharacterData _data)
    {
        BallType = _type;
        targetPosition = _target;

        if (Random.value < holder.GetErrorChance(0.2f))
            targetPosition = areaChecker.GetOutOfBoundPosition(_target, _type, DataManager.Instance.GetCurrentGameType());

        return targetPosition;
    }

    public void PlayerHitShuttlecock(bool _isBackSmash)
    {
        if (isServe)
            charAnimator.PlayServe(serveTime);
        else
            charAnimator.PlayHit(_isBackSmash);
    }

    public void HitShuttlecock()
    {
        ball.StartBallMovement(BallType, targetPosition, holder.GetShotPower());
    }
}
