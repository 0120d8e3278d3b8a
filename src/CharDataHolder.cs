/*
 * What a character carries: its CharacterData, and in a match its Stamina and SuperShot meters and
 * the animator and AI components beside it. Init in a match hands the data, the court and the
 * side's sign to the AI that drives the character (PlayerAI for the user, OpponentAI for every
 * AI-driven role) and switches the other one off. The stats set how fast the character runs,
 * how hard it hits and how often its shots go astray; a tired character runs slower and errs more.
 */
using UnityEngine;

public class CharDataHolder : MonoBehaviour
{
    public CharacterData CharData { get; private set; }
    public CharMeter Stamina { get; private set; }
    public CharMeter SuperShot { get; private set; }

    public CharAnimator CharAnimator { get; private set; }
    public PlayerAI PlayerAIController { get; private set; }
    public OpponentAI OpponentAIController { get; private set; }

    public void Init(PlayerType _type, CharacterData _charData, AreaCheckerHandler _areaChecker = null, int _sign = 0, bool _isInGame = false)
    {
        CharData = _charData;
        Stamina = new CharMeter(100f);
        SuperShot = new CharMeter(0f);

        CharAnimator = GetComponent<CharAnimator>();
        PlayerAIController = GetComponent<PlayerAI>();
        OpponentAIController = GetComponent<OpponentAI>();

        if (!_isInGame) return;

        bool isUser = _type == PlayerType.PLAYER;
        PlayerAIController.enabled = isUser;
        OpponentAIController.enabled = !isUser;

        if (isUser)
            PlayerAIController.Init(this, _areaChecker, _sign);
        else
            OpponentAIController.Init(this, _areaChecker, _sign);
    }

    /// <summary>
    /// Running speed in m/s: faster with defence, slower when tired.
    /// </summary>
    public float GetMoveSpeed()
    {
        return (4f + (CharData.Defense + CharData.AffectedDefense) / 25f) * (0.6f + 0.4f * Stamina.Value / 100f);
    }

    /// <summary>
    /// Chance that a shot goes astray: _scale times the complement of accuracy, more when tired.
    /// </summary>
    public float GetErrorChance(float _scale)
    {
        return Mathf.Clamp01((100f - CharData.Accuracy - CharData.AffectedAccuracy) / 100f) * _scale * (1.5f - Stamina.Value / 200f);
    }

    /// <summary>
    /// Shot speed ratio for Ball.StartBallMovement: harder hits with offence.
    /// </summary>
    public float GetShotPower()
    {
        return 0.9f + (CharData.Offense + CharData.AffectedOffense) / 500f;
    }
}
