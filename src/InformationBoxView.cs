/*
 * The match information board that InformationBoxManager drives (same GameObject). The board
 * slides in or out (ActiveBoardTransition, then OnCompleteTransition) and its content scrolls in or
 * out in turn (ActiveBoardScroll, then OnCompleteScroll); both run as tweens on this object, so the
 * chain also runs where the board's parts are not assigned. ActiveContent shows the panel of one
 * InfoState (0 cinematic .. 6 unlock); the Update methods fill its texts and images. Sides are
 * 1 (the player) and 2 (the opponent); the info button calls the manager's OnButtonClicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InformationBoxView : MonoBehaviour
{
    public Action OnCompleteTransition;
    public Action OnCompleteScroll;

    public float transitionTime = 0.5f;
    public float scrollTime = 0.5f;

    // The board slides in from above; its content scrolls in from the right.
    public GameObject board;
    public GameObject scrollContent;
    // One panel per InfoState, in the enum's order.
    public GameObject[] contents = new GameObject[0];

    public Text gameTitle;
    public Text gameDetail;
    public Image gameLogo;
    // Index 0 is the player's side, 1 the opponent's.
    public Text[] playerNames = new Text[2];
    public Image[] playerAvatars = new Image[2];
    public Image[] playerFlags = new Image[2];
    public Text[] scoreBoardNames = new Text[2];
    // One text per game for each side.
    public Text[] player1Scores = new Text[0];
    public Text[] player2Scores = new Text[0];
    public Text postGameScore;
    public Text matchDuration;
    // RallyCount, SmashAttempt, NetPlay, SupershotCount, SmashSpeed for each side.
    public Text[] player1Stats = new Text[0];
    public Text[] player2Stats = new Text[0];
    public Animation coinAnimation;
    public Text coinStarterText;
    public Button infoButton;

    private Vector3 boardShown;
    private Vector3 contentShown;
    private bool isScrolledIn;
    private int coinStarter = 1;

    private Vector3 BoardOffset { get { return new Vector3(0, Screen.height, 0); } }
    private Vector3 ContentOffset { get { return new Vector3(Screen.width, 0, 0); } }

    // The board and its content are laid out at their shown places and start hidden.
    void Awake()
    {
        if (board != null)
        {
            boardShown = board.transform.localPosition;
            board.transform.localPosition = boardShown + BoardOffset;
        }
        if (scrollContent != null)
        {
            contentShown = scrollContent.transform.localPosition;
            scrollContent.transform.localPosition = contentShown + ContentOffset;
        }
        if (infoButton != null)
        {
            infoButton.onClick.AddListener(() => GetComponent<InformationBoxManager>().OnButtonClicked());
            infoButton.gameObject.SetActive(false);
        }
    }

    public void UpdateGameTitle(string _title)
    {
        SetText(gameTitle, _title);
    }

    public void UpdateGameDetail(int _gameCount)
    {
        SetText(gameDetail, "GAME " + (_gameCount + 1));
    }

    /// <summary>The pre-game names and avatars.</summary>
    public void UpdatePlayerName(PlayerType _player, string _name, Sprite _avatar)
    {
        int side = _player == PlayerType.PLAYER ? 0 : 1;
        SetText(playerNames[side], _name);
        if (playerAvatars[side] != null) playerAvatars[side].sprite = _avatar;
    }

    /// <summary>The score board's names.</summary>
    public void UpdatePlayerName(string _player1, string _player2)
    {
        SetText(scoreBoardNames[0], _player1);
        SetText(scoreBoardNames[1], _player2);
    }

    public void UpdatePlayerScore(int _side, int _score, int _gameNo)
    {
        Text[] scores = _side == 1 ? player1Scores : player2Scores;
        if (_gameNo >= 1 && _gameNo <= scores.Length) SetText(scores[_gameNo - 1], _score.ToString());
    }

    public void UpdatePostGameBoard(int _player1Score, int _player2Score)
    {
        SetText(postGameScore, _player1Score + " - " + _player2Score);
    }

    public void UpdateResult(GameData _gameData)
    {
        SetText(matchDuration, _gameData.MatchDuration);
        SetStats(player1Stats, _gameData.player.stat);
        SetStats(player2Stats, _gameData.opponent.stat);
    }

    public void UpdateFlag(Sprite _player1, Sprite _player2)
    {
        if (playerFlags[0] != null) playerFlags[0].sprite = _player1;
        if (playerFlags[1] != null) playerFlags[1].sprite = _player2;
    }

    public void UpdateGameLogo(Sprite _logo)
    {
        if (gameLogo != null) gameLogo.sprite = _logo;
    }

    public void SetCoinStarter(int _starter)
    {
        coinStarter = _starter;
    }

    /// <summary>Tosses the coin; it lands on the side that serves first.</summary>
    public void ActiveCoinAnimation()
    {
        if (coinAnimation != null) coinAnimation.Play("CoinToss");
        Text starterName = playerNames[coinStarter == 2 ? 1 : 0];
        if (starterName != null) SetText(coinStarterText, starterName.text);
    }

    public void ActiveBoardTransition(bool _show)
    {
        Slide(board, boardShown, BoardOffset, _show, transitionTime, true);
    }

    /// <summary>Scrolls the content in when it is out, and out when it is in.</summary>
    public void ActiveBoardScroll()
    {
        isScrolledIn = !isScrolledIn;
        Slide(scrollContent, contentShown, ContentOffset, isScrolledIn, scrollTime, false);
    }

    public void ShowInfoButton(bool _show)
    {
        if (infoButton != null) infoButton.gameObject.SetActive(_show);
    }

    public void ActiveContent(int _state)
    {
        for (int i = 0; i < contents.Length; i++)
        {
            if (contents[i] != null) contents[i].SetActive(i == _state);
        }
    }

    // Tweens the part between its shown place and that place plus the offset, then raises the
    // board's or the content's completion (read when the tween ends).
    private void Slide(GameObject _part, Vector3 _shown, Vector3 _offset, bool _in, float _time, bool _isBoard)
    {
        Action<float> move = t =>
        {
            if (_part != null) _part.transform.localPosition = _shown + _offset * (1f - t);
        };
        LeanTween.value(gameObject, move, _in ? 0f : 1f, _in ? 1f : 0f, _time)
            .setEase(LeanTweenType.easeOutQuad)
            .setOnComplete(() => Raise(_isBoard ? OnCompleteTransition : OnCompleteScroll));
    }

    private static void Raise(Action _action)
    {
        if (_action != null) _action();
    }

    private static void SetStats(Text[] _texts, PlayerStat _stat)
    {
        object[] values = { _stat.RallyCount, _stat.SmashAttempt, _stat.NetPlay, _stat.SupershotCount, _stat.SmashSpeed };
        for (int i = 0; i < _texts.Length && i < values.Length; i++) SetText(_texts[i], values[i].ToString());
    }

    private static void SetText(Text _text, string _value)
    {
        if (_text != null) _text.text = _value;
    }
}
