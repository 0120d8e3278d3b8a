/*
 * Places the four characters of a doubles match and applies the doubles service rules. Each side
 * keeps which of its pair stands in its right service court: a game starts with the user and the
 * main rival there; the side that wins its own serve keeps its server, who switches court with
 * the partner; a side that wins the serve back serves from the court matching its score (right on
 * even, left on odd), and nobody moves. The receiver stands in the diagonal court. In a rally a
 * side takes the attack formation (front and back) after it hits down or flat and the defence
 * formation (side by side) after it lifts the shuttlecock, the other side the opposite; a landing
 * point is covered by the one of its side whose formation spot is nearer. The user's side is south
 * (negative z).
 */
using UnityEngine;
using System.Collections.Generic;

public class DoubleFormationController : MonoBehaviour
{
    private Dictionary<PlayerType, GameObject> characters = new Dictionary<PlayerType, GameObject>();
    private Dictionary<PlayerType, FormationPosition> positions = new Dictionary<PlayerType, FormationPosition>();
    // Per side (PLAYER, AI): its formation and who stands in its right service court.
    private Dictionary<PlayerType, DoubleFormation> formations = new Dictionary<PlayerType, DoubleFormation>();
    private Dictionary<PlayerType, PlayerType> rightCourt = new Dictionary<PlayerType, PlayerType>();
    private PlayerType servePlayer = PlayerType.NONE;

    public void Init(GameObject _player, GameObject _coPlayer, GameObject _opponent, GameObject _coOpponent)
    {
        characters[PlayerType.PLAYER] = _player;
        characters[PlayerType.COPLAYER] = _coPlayer;
        characters[PlayerType.AI] = _opponent;
        characters[PlayerType.COAI] = _coOpponent;
    }

    PlayerType GetSide(PlayerType _type)
    {
        return _type == PlayerType.PLAYER || _type == PlayerType.COPLAYER ? PlayerType.PLAYER : PlayerType.AI;
    }

    PlayerType GetPartner(PlayerType _type)
    {
        switch (_type)
        {
            case PlayerType.PLAYER: return PlayerType.COPLAYER;
            case PlayerType.COPLAYER: return PlayerType.PLAYER;
            case PlayerType.COAI: return PlayerType.AI;
        }
        return PlayerType.COAI;
    }

    /// <summary>
    /// Picks the server of the side _type that won the last rally, with its score _score.
    /// </summary>
    public void CheckAndSetServeFormation(PlayerType _type, int _score, bool _firstRound)
    {
        PlayerType side = GetSide(_type);
        if (_firstRound)
        {
            rightCourt[PlayerType.PLAYER] = PlayerType.PLAYER;
            rightCourt[PlayerType.AI] = PlayerType.AI;
        }
        else if (GetSide(servePlayer) == side)
        {
            rightCourt[side] = GetPartner(rightCourt[side]);
        }

        servePlayer = _score % 2 == 0 ? rightCourt[side] : GetPartner(rightCourt[side]);
    }

    public PlayerType GetServePlayer()
    {
        return servePlayer;
    }

    /// <summary>
    /// The receiver of _server's serve: the other side's player in the diagonal court.
    /// </summary>
    public PlayerType GetServePlayerByPlayerType(PlayerType _server)
    {
        PlayerType receivingSide = GetSide(_server) == PlayerType.PLAYER ? PlayerType.AI : PlayerType.PLAYER;
        bool isRightCourt = rightCourt[GetSide(_server)] == _server;
        return isRightCourt ? rightCourt[receivingSide] : GetPartner(rightCourt[receivingSide]);
    }

    /// <summary>
    /// Puts everyone in its service court for the serve; both sides then defend side by side.
    /// </summary>
    public void SetFormation()
    {
        characters[rightCourt[PlayerType.PLAYER]].transform.position = AIData.southRightServeicePosition;
        characters[GetPartner(rightCourt[PlayerType.PLAYER])].transform.position = AIData.southLeftServicePosition;
        characters[rightCourt[PlayerType.AI]].transform.position = AIData.northRightServeicePosition;
        characters[GetPartner(rightCourt[PlayerType.AI])].transform.position = AIData.northLeftServicePosition;

        formations.Clear();
        SetSideFormation(PlayerType.PLAYER, DoubleFormation.DEFENSE);
        SetSideFormation(PlayerType.AI, DoubleFormation.DEFENSE);
    }

    /// <summary>
    /// After _hitter's shot of type _type: a lift (clear) puts its side in defence and the other
    /// side in attack, any other shot the opposite.
    /// </summary>
    public void ChangeFormationByBallType(Ball.MovementType _type, PlayerType _hitter)
    {
        bool isLift = _type == Ball.MovementType.Clear || _type == Ball.MovementType.UnderarmClear;
        PlayerType side = GetSide(_hitter);
        PlayerType otherSide = side == PlayerType.PLAYER ? PlayerType.AI : PlayerType.PLAYER;

        SetSideFormation(side, isLift ? DoubleFormation.DEFENSE : DoubleFormation.ATTACK);
        SetSideFormation(otherSide, isLift ? DoubleFormation.ATTACK : DoubleFormation.DEFENSE);
    }

    /// <summary>
    /// On a new formation the one nearer the net takes the front (ATTACK_1), the one more to its
    /// right the right (DEFENSE_1); each then heads for its spot between shots.
    /// </summary>
    void SetSideFormation(PlayerType _side, DoubleFormation _formation)
    {
        if (formations.ContainsKey(_side) && formations[_side] == _formation) return;
        formations[_side] = _formation;

        PlayerType partner = GetPartner(_side);
        Vector3 sidePosition = characters[_side].transform.position;
        Vector3 partnerPosition = characters[partner].transform.position;
        bool isFirst = _formation == DoubleFormation.ATTACK
            ? Mathf.Abs(sidePosition.z) <= Mathf.Abs(partnerPosition.z)
            : (sidePosition.x - partnerPosition.x) * GetSideSign(_side) <= 0f;

        FormationPosition first = _formation == DoubleFormation.ATTACK ? FormationPosition.ATTACK_1 : FormationPosition.DEFENSE_1;
        FormationPosition second = _formation == DoubleFormation.ATTACK ? FormationPosition.ATTACK_2 : FormationPosition.DEFENSE_2;
        positions[_side] = isFirst ? first : second;
        positions[partner] = isFirst ? second : first;

        foreach (PlayerType type in new PlayerType[] { _side, partner })
            characters[type].GetComponent<CharDataHolder>().CharAnimator.SetCenterPosition(GetFormationPosition(type));
    }

    float GetSideSign(PlayerType _type)
    {
        return GetSide(_type) == PlayerType.PLAYER ? -1f : 1f;
    }

    /// <summary>
    /// Front at the service line, back near the back line, right and left in mid court.
    /// </summary>
    Vector3 GetFormationPosition(PlayerType _type)
    {
        float sign = GetSideSign(_type);
        switch (positions[_type])
        {
            case FormationPosition.ATTACK_1: return new Vector3(0f, 0f, sign * 2.2f);
            case FormationPosition.ATTACK_2: return new Vector3(0f, 0f, sign * 4.6f);
            case FormationPosition.DEFENSE_1: return new Vector3(-sign * 1.5f, 0f, sign * 3.5f);
        }
        return new Vector3(sign * 1.5f, 0f, sign * 3.5f);
    }

    /// <summary>
    /// Who covers _target: of the side it lands on, the one whose formation spot is nearer.
    /// </summary>
    public PlayerType GetPlayerTypeByBallPosition(Vector3 _target)
    {
        PlayerType side = _target.z < 0f ? PlayerType.PLAYER : PlayerType.AI;
        PlayerType partner = GetPartner(side);
        bool isSideNearer = MyMath.DistanceOnSameHeight(GetFormationPosition(side), _target) <= MyMath.DistanceOnSameHeight(GetFormationPosition(partner), _target);
        return isSideNearer ? side : partner;
    }
}
