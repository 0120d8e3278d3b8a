/*
 * The shuttlecock. Each shot flies along a quadratic Bézier curve from where it is struck to its
 * landing target, shaped by its MovementType: a high arc for clears, a low one over the net for
 * net shots and drops, a flat one for drives, a falling line for smashes. The curve runs from
 * ratio 0 to 1 at the shot's horizontal speed times MoveSpeed, so the queries below (the apex, the
 * ratio at a height on the way down, the time between two ratios) tell where and when it can be
 * met. MoveSpeed is 1, 1.25 or 1.5 by the ball-speed setting (normal, professional, expert). OnTouchGround is raised on landing, and OnHitNet where it meets the net while net collision
 * is on; from there it drops back on the striker's side.
 */
using UnityEngine;
using System;

public class Ball : MonoBehaviour
{
    public enum MovementType
    {
        None,
        Net,
        BackSmash,
        Smash,
        Clear,
        UnderarmClear,
        Drive,
        Flat,
        DropShot
    }

    public Action OnTouchGround;
    public Action<Vector3> OnHitNet;

    private Vector3[] curve = new Vector3[3];
    private MovementType movementType = MovementType.None;
    private float curveRatio;
    private float apexRatio;
    private float flightTime = 1f;
    private float speedRatio = 1f;
    private bool isMoving;
    private float defaultMoveSpeed = 1f;
    private Net net;

    // Lobbed shots are raised until they pass this far over the net.
    private readonly float netClearance = 0.2f;

    public float MoveSpeed { get; set; }
    public bool EnableNetCollision { get; set; }
    public bool StopRotate { get; set; }

    public bool IsMoving { get { return isMoving; } }

    void Awake()
    {
        curve = new Vector3[3];
        defaultMoveSpeed = 1f + 0.25f * SettingManager.Instance.GetSettingValue(SETTING_TYPE.BALL_SPEED);
        MoveSpeed = defaultMoveSpeed;
        EnableNetCollision = true;
    }

    void Start()
    {
        net = FindObjectOfType<Net>();
    }

    void Update()
    {
        if (!isMoving) return;

        Vector3 previous = transform.position;
        curveRatio = Mathf.Min(1f, curveRatio + Time.deltaTime * MoveSpeed * speedRatio / flightTime);
        Vector3 next = GetPositionAt(curveRatio);

        if (!StopRotate)
            transform.Rotate(Vector3.forward, 720f * Time.deltaTime);

        // Crossing the net plane below its top, within its width, stops the flight at the net.
        if (EnableNetCollision && net != null && previous.z * next.z <= 0f && previous.z != next.z)
        {
            Vector3 impact = Vector3.Lerp(previous, next, previous.z / (previous.z - next.z));
            if (impact.y < net.GetNetHeight() && Mathf.Abs(impact.x) <= net.collider.bounds.extents.x)
            {
                HitNet(impact);
                return;
            }
        }

        transform.position = next;

        if (curveRatio >= 1f)
        {
            isMoving = false;
            if (OnTouchGround != null)
                OnTouchGround();
        }
    }

    void HitNet(Vector3 _impact)
    {
        float backward = -Mathf.Sign(curve[2].z - curve[0].z);
        transform.position = _impact;
        EnableNetCollision = false;
        StartBallMovement(MovementType.None, new Vector3(_impact.x, 0f, 0.3f * backward), 1f);

        if (OnHitNet != null)
            OnHitNet(_impact);
    }

    /// <summary>
    /// Launches the ball from where it is toward _target on the ground; _speedRatio scales the
    /// shot's own speed.
    /// </summary>
    public void StartBallMovement(MovementType _type, Vector3 _target, float _speedRatio)
    {
        movementType = _type;
        speedRatio = _speedRatio;

        curve[0] = transform.position;
        curve[2] = new Vector3(_target.x, 0f, _target.z);

        float distance = MyMath.DistanceOnSameHeight(curve[0], curve[2]);
        flightTime = Mathf.Max(0.3f, distance / GetShotSpeed(_type));

        float apexHeight = GetApexHeight(_type, curve[0].y);
        SetControlPoint(apexHeight);

        // A lob is raised until it passes over the net.
        if (_type == MovementType.Clear || _type == MovementType.UnderarmClear || _type == MovementType.Net || _type == MovementType.DropShot)
        {
            float netRatio = GetNetRatio();
            for (int i = 0; i < 40 && netRatio > 0f && GetPositionAt(netRatio).y < GetNetTop() + netClearance; i++)
            {
                apexHeight += 0.1f;
                SetControlPoint(apexHeight);
            }
        }

        curveRatio = 0f;
        isMoving = true;
    }

    /// <summary>
    /// Places the middle control point so that the curve peaks at _apexHeight; an apex that is not
    /// above the launch point gives a line that only falls.
    /// </summary>
    void SetControlPoint(float _apexHeight)
    {
        float h = _apexHeight - curve[0].y;
        float d = curve[2].y - curve[0].y;
        float rise = h > Mathf.Max(0f, d) ? h + Mathf.Sqrt(h * (h - d)) : 0f;

        curve[1] = new Vector3((curve[0].x + curve[2].x) / 2f, curve[0].y + rise, (curve[0].z + curve[2].z) / 2f);

        float a = curve[0].y - 2f * curve[1].y + curve[2].y;
        apexRatio = a < 0f ? Mathf.Clamp01((curve[0].y - curve[1].y) / a) : (curve[0].y >= curve[2].y ? 0f : 1f);
    }

    float GetNetRatio()
    {
        if (curve[0].z * curve[2].z >= 0f) return 0f;
        return curve[0].z / (curve[0].z - curve[2].z);
    }

    float GetNetTop()
    {
        return net != null ? net.GetNetHeight() : 1.55f;
    }

    /// <summary>
    /// Horizontal speed of each shot, in metres per second.
    /// </summary>
    float GetShotSpeed(MovementType _type)
    {
        switch (_type)
        {
            case MovementType.BackSmash: return 24f;
            case MovementType.Smash: return 20f;
            case MovementType.Flat: return 13f;
            case MovementType.Drive: return 11f;
            case MovementType.Clear: return 7.5f;
            case MovementType.UnderarmClear: return 7f;
            case MovementType.DropShot: return 6f;
            case MovementType.Net: return 3.5f;
        }
        return 1f;
    }

    float GetApexHeight(MovementType _type, float _launchHeight)
    {
        switch (_type)
        {
            case MovementType.Clear: return 7f;
            case MovementType.UnderarmClear: return 6f;
            case MovementType.DropShot: return Mathf.Max(_launchHeight + 0.3f, 2.3f);
            case MovementType.Net: return Mathf.Max(_launchHeight + 0.1f, 1.9f);
            case MovementType.Drive:
            case MovementType.Flat: return Mathf.Max(_launchHeight, 2f);
            case MovementType.Smash:
            case MovementType.BackSmash: return _launchHeight + 0.15f;
        }
        return _launchHeight;
    }

    /// <summary>
    /// The point of the current curve at ratio _t, as a Bernstein sum of its control points.
    /// </summary>
    Vector3 GetPositionAt(float _t)
    {
        Vector3 point = Vector3.zero;
        int degree = curve.Length - 1;
        for (int i = 0; i <= degree; i++)
        {
            point += curve[i] * (MyMath.Binomial(i, degree) * Mathf.Pow(1f - _t, degree - i) * Mathf.Pow(_t, i));
        }
        return point;
    }

    public void StopBallMovement()
    {
        isMoving = false;
    }

    /// <summary>
    /// Moves the ball at once; the next flight collides with the net again.
    /// </summary>
    public void SetPosition(Vector3 _position)
    {
        transform.position = _position;
        EnableNetCollision = true;
    }

    public void ResetMoveSpeed()
    {
        MoveSpeed = defaultMoveSpeed;
    }

    public Vector3 GetCurrentPosition()
    {
        return transform.position;
    }

    public Vector3 GetTargetPosition()
    {
        return curve[2];
    }

    public MovementType GetCurrentMovementType()
    {
        return movementType;
    }

    public float GetCurrentCurveRatio()
    {
        return curveRatio;
    }

    public Vector3 GetApexPosition()
    {
        return GetPositionAt(apexRatio);
    }

    /// <summary>
    /// The ratio past the apex at which the ball comes down to _y: the apex when the whole curve
    /// is lower, the landing when it never comes that low.
    /// </summary>
    public float GetCurveRatioNearY(float _y)
    {
        float low = apexRatio;
        float high = 1f;
        if (GetPositionAt(low).y <= _y) return low;
        if (curve[2].y >= _y) return high;

        for (int i = 0; i < 30; i++)
        {
            float mid = (low + high) / 2f;
            if (GetPositionAt(mid).y > _y) low = mid;
            else high = mid;
        }
        return high;
    }

    public Vector3 GetPositionInFutureNearY(float _y)
    {
        return GetPositionAt(GetCurveRatioNearY(_y));
    }

    /// <summary>
    /// Seconds the ball takes from ratio _from to ratio _to at the present speed.
    /// </summary>
    public float CalculateTimeToReach(float _from, float _to)
    {
        return (_to - _from) * flightTime / (speedRatio * Mathf.Max(MoveSpeed, 0.0001f));
    }
}
