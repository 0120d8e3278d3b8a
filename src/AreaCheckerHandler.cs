/*
 * Judges where the shuttlecock lands against the court lines (in metres, net at z = 0): the
 * singles or doubles court in a rally, or during a serve the diagonal service court that is on
 * ("ServiceRight": right of a player standing in it, so x >= 0 on the near side and x <= 0 on the
 * far side; "ServiceLeft" the mirror). It also gives a landing point just out of court for a
 * missed shot. Lines count as in.
 */
using UnityEngine;

public class AreaCheckerHandler : MonoBehaviour
{
    public const float courtHalfLength = 6.7f;
    public const float singlesHalfWidth = 2.59f;
    public const float doublesHalfWidth = 3.05f;
    public const float shortServiceLine = 1.98f;
    public const float doublesLongServiceLine = 5.94f;

    private bool isServiceOn;
    private string currentServiceBounds = "ServiceRight";

    public void TriggerColliderOnOff(bool _isOn, string _name)
    {
        isServiceOn = _isOn;
    }

    public void SetCurrentServiceBounds(string _name)
    {
        currentServiceBounds = _name;
    }

    public static float GetHalfWidth(GameType _type)
    {
        return _type == GameType.DOUBLE ? doublesHalfWidth : singlesHalfWidth;
    }

    public bool IsInside(Vector3 _position, GameType _type)
    {
        float x = _position.x;
        float depth = Mathf.Abs(_position.z);
        bool isInCourt = Mathf.Abs(x) <= GetHalfWidth(_type) && depth <= courtHalfLength;

        if (!isServiceOn) return isInCourt;

        float side = (currentServiceBounds == "ServiceRight" ? 1f : -1f) * -Mathf.Sign(_position.z);
        float longServiceLine = _type == GameType.DOUBLE ? doublesLongServiceLine : courtHalfLength;
        return isInCourt && x * side >= 0f && depth >= shortServiceLine && depth <= longServiceLine;
    }

    /// <summary>
    /// Where a missed shot aimed at _target lands: wide of the side line, or for a lob past the
    /// back line, or for a shot hit flat or down in the net just short of the other side.
    /// </summary>
    public Vector3 GetOutOfBoundPosition(Vector3 _target, Ball.MovementType _type, GameType _gameType)
    {
        float side = Mathf.Sign(_target.z);
        bool isWide = Random.value < 0.5f;

        switch (_type)
        {
            case Ball.MovementType.Clear:
            case Ball.MovementType.UnderarmClear:
                if (!isWide) return new Vector3(_target.x, 0f, side * (courtHalfLength + Random.Range(0.2f, 0.8f)));
                break;
            case Ball.MovementType.Smash:
            case Ball.MovementType.BackSmash:
            case Ball.MovementType.Drive:
            case Ball.MovementType.Flat:
                if (!isWide) return new Vector3(_target.x, 0f, side * 0.4f);
                break;
        }
        return new Vector3(Mathf.Sign(_target.x) * (GetHalfWidth(_gameType) + Random.Range(0.2f, 0.8f)), 0f, _target.z);
    }
}
