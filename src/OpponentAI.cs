/*
 * Drives an AI character: the rival, and also a doubles partner or a cinematic player. It serves
 * when StartServeTimer's time is up, short or long to the diagonal service court. It returns a
 * shot by running to meet it and choosing the stroke by the contact height and its stats (offence
 * favours smashes, defence clears, accuracy drops and net shots), aimed away from the centre; the
 * match difficulty sets how often it smashes, goes for a super shot and errs. It leaves a ball
 * that will land out, and misses one it cannot reach in time.
 */
using UnityEngine;

public class OpponentAI : MonoBehaviour
{
    private CharDataHolder holder;
    private CharAnimator charAnimator;
    private AreaCheckerHandler areaChecker;
    private Ball ball;
    private int sign;

    private bool isServe;
    private bool isTurn;
    private bool isReachable;
    private Ball.MovementType ballType = Ball.MovementType.None;
    private Vector3 targetPosition;

    // The serve is struck this long after its timer starts.
    private readonly float serveTime = 1.3f;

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

    GameDifficulty GetDifficulty()
    {
        return DataManager.Instance.GetGameData().MGameDifficulty;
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
    }

    public void TurnOnAnimatorMovement()
    {
        charAnimator.TurnOnMovement();
    }

    public void SetCharacterPosition(Vector3 _position)
    {
        transform.position = _position;
    }

    public void SetAnimatorCenterPosition(Vector3 _position)
    {
        charAnimator.SetCenterPosition(_position);
    }

    /// <summary>
    /// Plans where to meet the incoming ball and starts running there.
    /// </summary>
    public void SetBallData()
    {
        isReachable = charAnimator.PlanHit(sign, holder.GetMoveSpeed());
    }

    public void StartServeTimer(float _delay)
    {
        if (isServe)
            charAnimator.PlayServe(_delay + serveTime);
    }

    /// <summary>
    /// Serves from the court on _side (LEFT is negative x) to the diagonal one: short over the net
    /// or long to the back.
    /// </summary>
    public void AIServeShuttlecock(ServeSide _side, CharacterData _data)
    {
        bool isShort = Random.value < 0.6f;
        ballType = isShort ? Ball.MovementType.Net : Ball.MovementType.UnderarmClear;

        GameType gameType = DataManager.Instance.GetCurrentGameType();
        float depth = isShort ? 2.4f : (gameType == GameType.DOUBLE ? 5.6f : 6.2f);
        targetPosition = new Vector3((_side == ServeSide.LEFT ? 1f : -1f) * Random.Range(0.4f, 1.8f), 0f, -sign * depth);
        HitShuttlecock();
    }

    /// <summary>
    /// Answers the shot landing at _target on its turn: leaves it when it will be out or cannot be reached,
    /// else picks the return and swings to meet the ball where SetBallData planned.
    /// </summary>
    public void OpponentHitShuttlecock(Vector3 _target, Ball.MovementType _type, CharacterData _self, CharacterData _rival)
    {
        if (!isTurn || !isReachable || !areaChecker.IsInside(_target, DataManager.Instance.GetCurrentGameType())) return;

        float height = charAnimator.GetBallLaunchPosition(false).y;
        float offense = _self.Offense + _self.AffectedOffense;
        float defense = _self.Defense + _self.AffectedDefense;
        float accuracy = _self.Accuracy + _self.AffectedAccuracy;

        if (height >= AIData.overheadLowHeight)
        {
            ballType = Pick(Ball.MovementType.Smash, offense * (0.5f + 0.5f * (int)GetDifficulty()), Ball.MovementType.Clear, defense * 0.6f, Ball.MovementType.DropShot, accuracy * 0.5f);
            if (ballType == Ball.MovementType.Smash && height >= AIData.jumpHeight - 0.01f)
                ballType = Ball.MovementType.BackSmash;
        }
        else if (height >= AIData.normalHeight)
        {
            ballType = Pick(Ball.MovementType.Drive, offense * 0.6f, Ball.MovementType.Clear, defense * 0.5f, Ball.MovementType.DropShot, accuracy * 0.4f);
        }
        else
        {
            ballType = Pick(Ball.MovementType.Net, accuracy * 0.6f, Ball.MovementType.UnderarmClear, defense * 0.6f, Ball.MovementType.None, 0f);
        }

        targetPosition = new Vector3(GetAimX(), 0f, -sign * GetDepth(ballType));
        charAnimator.PlayHit(ballType == Ball.MovementType.BackSmash);
    }

    Ball.MovementType Pick(Ball.MovementType _a, float _weightA, Ball.MovementType _b, float _weightB, Ball.MovementType _c, float _weightC)
    {
        float roll = Random.value * (_weightA + _weightB + _weightC);
        if (roll < _weightA) return _a;
        return roll < _weightA + _weightB ? _b : _c;
    }

    /// <summary>
    /// Aims for either side line; an easy AI keeps nearer the middle.
    /// </summary>
    float GetAimX()
    {
        float halfWidth = AreaCheckerHandler.GetHalfWidth(DataManager.Instance.GetCurrentGameType());
        float share = GetDifficulty() == GameDifficulty.EASY ? Random.Range(0f, 0.6f) : Random.Range(0.3f, 0.85f);
        return (Random.value < 0.5f ? -1f : 1f) * share * halfWidth;
    }

    float GetDepth(Ball.MovementType _type)
    {
        switch (_type)
        {
            case Ball.MovementType.Clear:
            case Ball.MovementType.UnderarmClear: return Random.Range(5.5f, 6.3f);
            case Ball.MovementType.Smash:
            case Ball.MovementType.BackSmash: return Random.Range(3.5f, 5f);
            case Ball.MovementType.DropShot: return Random.Range(2.2f, 3.2f);
            case Ball.MovementType.Net: return Random.Range(2f, 2.6f);
        }
        return Random.Range(4f, 5.8f);
    }

    /// <summary>
    /// Sends the chosen shot, out of court when this shot errs.
    /// </summary>
    public void HitShuttlecock()
    {
        float errorScale = 0.3f - 0.1f * (int)GetDifficulty();
        if (Random.value < holder.GetErrorChance(errorScale))
            targetPosition = areaChecker.GetOutOfBoundPosition(targetPosition, ballType, DataManager.Instance.GetCurrentGameType());

        ball.StartBallMovement(ballType, targetPosition, holder.GetShotPower());
    }

    public Ball.MovementType GetOpponentAIBallType()
    {
        return ballType;
    }

    public bool GetSuperShotByStat(CharacterData _data)
    {
        return Random.value * 100f < (_data.Offense + _data.AffectedOffense) * (0.2f + 0.1f * (int)GetDifficulty());
    }

    /// <summary>
    /// A scripted shot, as the cinematic rally plays them.
    /// </summary>
    public void SetShuttlecockFly(Ball.MovementType _type, Vector3 _target)
    {
        ballType = _type;
        targetPosition = _target;
        ball.StartBallMovement(_type, _target, 1f);
    }

    /// <summary>
    /// Swings at the point SetBallData planned.
    /// </summary>
    public void MoveToHitShuttlecock()
    {
        charAnimator.PlayHit(false);
    }
}
