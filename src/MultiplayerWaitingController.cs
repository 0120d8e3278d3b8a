/*
 * Drives the waiting room (MultiplayerWaitingView, on the same object) once a room is created or
 * joined. The guest sends its character (PLAYERMODEL) as it comes in and the host answers with
 * its own, the stadium (STADIUM) and the match (GAMEDATA: winning score and match type). The host
 * (PLAYER) keeps itself as player 1 and takes the guest as player 2; the guest (PLAYER2) takes
 * both. The view shows each side's name, "W n / L n", stats, avatar (captured by the scene's
 * "PlayerAvatar1" and "PlayerAvatar2") and ready tick. The host steps the stadium and the score;
 * the guest's Ready (PLAYERSTATE) lets the host Start (LOADGAME), which loads the match for both.
 * Back leaves the room for the lobby.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Both sides run this same controller, and IsHost picks the role: it is true on the side that
/// created the room.
/// </summary>
public class MultiplayerWaitingController : MonoBehaviour
{
    private MultiplayerWaitingView view;
    private MultiplayerManager multiplayer;
    private List<StadiumData> stadiumList;
    private int stadiumIndex;
    private bool isHost;
    /// <summary>
    /// Set only by the guest's PLAYERSTATE and cleared when the guest leaves; the host's Start
    /// button does nothing until it is true.
    /// </summary>
    private bool isGuestReady;
    /// <summary>
    /// The peer's character string, kept so that the guest can rebuild both players when the match
    /// loads.
    /// </summary>
    private string otherPlayerData;

    void Start()
    {
        view = GetComponent<MultiplayerWaitingView>();
        multiplayer = MultiplayerManager.Instance;
        // Subscribing to OnEvent also lets the manager deliver any events that arrived while this
        // scene was loading.
        multiplayer.OnMessage += OnMultiplayerMessage;
        multiplayer.OnEvent += OnMultiplayerEvent;

        isHost = multiplayer.IsHost;
        DataManager.Instance.JoinAsType = isHost ? PlayerType.PLAYER : PlayerType.PLAYER2;
        stadiumList = DataManager.Instance.GetIDUnlockedSortedStadiumDataList().FindAll(s => s.IsUnlocked);
        // IndexOf gives -1 when the selected stadium is not among the unlocked ones, and the clamp
        // then starts at the first one.
        stadiumIndex = Mathf.Max(0, stadiumList.IndexOf(DataManager.Instance.GetCurrentSelectedStadium()));

        view.backButton.onClick.AddListener(LeaveRoom);
        view.nextButton.onClick.AddListener(OnNextButton);
        view.stadiumBackButton.onClick.AddListener(() => ChangeStadium(-1));
        view.stadiumNextButton.onClick.AddListener(() => ChangeStadium(1));
        view.waitingRoomTitle.text = multiplayer.RoomName;
        view.ActiveStadiumButton(isHost);
        view.ActiveNextButton(false);
        view.WipePlayerData(PlayerType.PLAYER2);

        if (isHost)
        {
            view.SetButtonStart();
            view.ActiveWaitingText(true);
            // Only 11 and 21 are offered: a stored 21 stays, and any other value, say 15, becomes
            // 11.
            DataManager.Instance.OnSaveSelectedWinningScore(DataManager.Instance.GetCurrentWinningScore() == 21 ? 21 : 11);
            DataManager.Instance.SetPlayerData(PlayerType.PLAYER, DataManager.Instance.GetPlayerStringData());
            ShowPlayer(PlayerType.PLAYER);
            // A step of 0 keeps the index but still applies, shows and sends the stadium.
            ChangeStadium(0);
            ShowGameData();
        }
        else
        {
            view.SetButtonStart("Ready");
            view.WipePlayerData(PlayerType.PLAYER);
            // The guest speaks first, and the host answers this PLAYERMODEL with its own
            // character, the stadium and the match settings.
            multiplayer.SendEvent(MultiplayerEventType.PLAYERMODEL, DataManager.Instance.GetPlayerStringData());
        }
    }

    void OnDestroy()
    {
        // multiplayer is null only if Start never ran. Removing the handlers leaves OnEvent null
        // when no one else listens, so later events queue in the manager.
        if (multiplayer == null)
        {
            return;
        }
        multiplayer.OnMessage -= OnMultiplayerMessage;
        multiplayer.OnEvent -= OnMultiplayerEvent;
    }

    /// <summary>
    /// The host's score button: 11 or 21 points.
    /// </summary>
    public void ChangeScore()
    {
        if (isHost)
        {
            // Toggles between the two offered scores, 11 to 21 and 21 to 11, and sends the result
            // to the guest.
            DataManager.Instance.OnSaveSelectedWinningScore(DataManager.Instance.GetCurrentWinningScore() == 21 ? 11 : 21);
            ShowGameData();
            SendGameData();
        }
    }

    private void ChangeStadium(int _step)
    {
        // Adding Count before the modulo keeps a step back from 0 in range: with 4 stadiums, (0 -
        // 1 + 4) % 4 = 3. The list needs at least one stadium, because % 0 throws.
        stadiumIndex = (stadiumIndex + _step + stadiumList.Count) % stadiumList.Count;
        DataManager.Instance.StadiumID = stadiumList[stadiumIndex].StadiumID;
        ShowStadium();
        multiplayer.SendEvent(MultiplayerEventType.STADIUM, DataManager.Instance.StadiumID.ToString());
    }

    private void OnNextButton()
    {
        if (!isHost)
        {
            view.ActiveNextButton(false);
            view.ActiveReadyTap(PlayerType.PLAYER2, true);
            view.ActiveWaitingText(true);
            multiplayer.SendEvent(MultiplayerEventType.PLAYERSTATE, "1");
        }
        else if (isGuestReady)
        {
            view.ActiveReadyTap(PlayerType.PLAYER, true);
            // The guest loads when LOADGAME arrives; the host sends it and then loads at once.
            multiplayer.SendEvent(MultiplayerEventType.LOADGAME, string.Empty);
            LoadGame();
        }
    }

    private void LeaveRoom()
    {
        multiplayer.LeaveRoom();
        SceneManager.GetInstance().LoadLevel_Fast((int)Scene.MULTIPLAYER);
    }

    /// <summary>
    /// In the match each side plays as player 1, so the guest takes its own character there. The
    /// match's events wait for the match scene.
    /// </summary>
    private void LoadGame()
    {
        // Removed first so that events sent from the match wait in the manager until the match
        // scene subscribes; this also ends the manager's replay loop when the call came from
        // there.
        multiplayer.OnEvent -= OnMultiplayerEvent;
        if (!isHost)
        {
            // The guest swaps the waiting-room order, where the host comes first, so that its own
            // character is player 1; the host's data already has that order.
            DataManager.Instance.SetBothPlayerData(DataManager.Instance.GetPlayerStringData(), otherPlayerData);
        }
        SceneManager.GetInstance().LoadLevel("InGameMultiplayerScene");
    }

    private void OnMultiplayerMessage(MultiplayerMessage _message)
    {
        switch (_message)
        {
            // The guest has left: the host's second slot is cleared, and Start waits for a new
            // Ready.
            case MultiplayerMessage.OnMultiplayerPlayerDisconnected:
                isGuestReady = false;
                view.WipePlayerData(PlayerType.PLAYER2);
                view.ActiveReadyTap(PlayerType.PLAYER2, false);
                view.ActiveNextButton(false);
                view.ActiveWaitingText(true);
                break;
            case MultiplayerMessage.OnMultiplayerCloseRoom:
            case MultiplayerMessage.OnMultiplayerServerDisconnected:
                SceneManager.GetInstance().LoadLevel_Fast((int)Scene.MULTIPLAYER);
                break;
        }
    }

    private void OnMultiplayerEvent(MultiplayerEventType _type, string _data)
    {
        switch (_type)
        {
            case MultiplayerEventType.PLAYERMODEL:
                otherPlayerData = _data;
                if (isHost)
                {
                    DataManager.Instance.SetPlayerData(PlayerType.PLAYER2, _data);
                    view.ActiveWaitingText(false);
                    // Only the host answers a PLAYERMODEL, so the host's reply is not answered
                    // again and the exchange stops.
                    multiplayer.SendEvent(MultiplayerEventType.PLAYERMODEL, DataManager.Instance.GetPlayerStringData());
                    // The stadium and match settings are sent again, so a guest who joins after
                    // the host changed them still gets the current values.
                    ChangeStadium(0);
                    SendGameData();
                }
                else
                {
                    // In the waiting room both screens show the host as player 1 and the guest as
                    // player 2.
                    DataManager.Instance.SetBothPlayerData(_data, DataManager.Instance.GetPlayerStringData());
                    ShowPlayer(PlayerType.PLAYER);
                    view.ActiveNextButton(true);
                }
                ShowPlayer(PlayerType.PLAYER2);
                break;
            case MultiplayerEventType.STADIUM:
                DataManager.Instance.StadiumID = int.Parse(_data);
                ShowStadium();
                break;
            case MultiplayerEventType.GAMEDATA:
                // Reads SendGameData's "score|type" form: "21|1" sets 21 points and (GameType)1.
                string[] data = _data.Split('|');
                DataManager.Instance.OnSaveSelectedWinningScore(int.Parse(data[0]));
                DataManager.Instance.OnSaveSelectedGameType((GameType)int.Parse(data[1]));
                ShowGameData();
                break;
            case MultiplayerEventType.PLAYERSTATE:
                isGuestReady = true;
                view.ActiveReadyTap(PlayerType.PLAYER2, true);
                view.ActiveNextButton(true);
                break;
            case MultiplayerEventType.LOADGAME:
                LoadGame();
                break;
        }
    }

    /// <summary>
    /// Writes the winning score and the game type's integer value, joined by '|' as the GAMEDATA
    /// reader expects.
    /// </summary>
    private void SendGameData()
    {
        multiplayer.SendEvent(MultiplayerEventType.GAMEDATA, DataManager.Instance.GetCurrentWinningScore() + "|" + (int)DataManager.Instance.GetCurrentGameType());
    }

    private void ShowPlayer(PlayerType _type)
    {
        CharacterData character = DataManager.Instance.GetCharacterData(_type);

        (_type == PlayerType.PLAYER ? view.p1Name : view.p2Name).text = character.FullName;
        view.UpdateScore(_type, character);
        // Each bar shows the base stat plus its affected bonus: bar 1 is offense, bar 2 defense
        // and bar 3 accuracy.
        view.UpdateStatBar(_type, 1, character.Offense + character.AffectedOffense);
        view.UpdateStatBar(_type, 2, character.Defense + character.AffectedDefense);
        view.UpdateStatBar(_type, 3, character.Accuracy + character.AffectedAccuracy);

        // The avatar objects are found by name on every call, so the scene has to contain both of
        // them.
        PlayerAvatarController avatar = GameObject.Find(_type == PlayerType.PLAYER ? "PlayerAvatar1" : "PlayerAvatar2").GetComponent<PlayerAvatarController>();
        // The callback is assigned before the capture starts, so the finished image reaches the
        // view.
        avatar.OnCaptureComplete = view.UpdateAvatarImage;
        avatar.CreatePlayerAvatar();
        avatar.GetCapturedSprite(_type == PlayerType.PLAYER ? view.p1ImageObj : view.p2ImageObj);
    }

    private void ShowStadium()
    {
        StadiumData stadium = DataManager.Instance.GetCurrentSelectedStadium();

        view.stadiumCountry.text = stadium.StadiumCountry.ToString();
        view.stadiumName.text = stadium.StadiumName;
        view.stadiumSprite.sprite = stadium.StadiumPicture;
    }

    private void ShowGameData()
    {
        view.matchType.text = DataManager.Instance.GetCurrentGameType().ToString();
        view.score.text = DataManager.Instance.GetCurrentWinningScore() + " Points";
    }
}
