/*
 * The multiplayer lobby (scene MultiplayerLobby) for LAN or online play, as the game mode says.
 * LAN enters the server's LAN lobby at once; online enters the region picked from the server
 * drop-down. The LobbyButtonType buttons switch between the FINDING and CREATING states, create a
 * game under the typed name (the player's name when none is typed), join the game picked from
 * the list or any game, refresh the list and go back to the menu. Every MultiplayerMessage is
 * shown in the message text; a created or joined room opens the waiting room.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LobbyController : MonoBehaviour
{
    public GameObject lobbyPanel;
    public GameObject findingPanel;
    public GameObject creatingPanel;
    public GameObject serverList;
    public GameObject waitingRoom;
    public Transform roomList;
    public InputField roomName;
    public Text message;

    private LobbyState lobbyState;
    private string selectedRoom;
    private MultiplayerManager multiplayer;

    void Start()
    {
        multiplayer = MultiplayerManager.Instance;
        multiplayer.OnMessage += OnMultiplayerMessage;
        multiplayer.OnRoomList += ShowRoomList;

        bool isLAN = DataManager.Instance.GetCurrentGameMode() == GameMode.LAN;
        TipBoxManager.Instance.ShowTipBox(isLAN ? SceneState.MULTIPLAYERLOCAL : SceneState.MULTIPLAYERONLINE);
        waitingRoom.SetActive(false);
        serverList.SetActive(false);
        ChangeState(LobbyState.FINDING);

        // Back from a match or a waiting room: still in the lobby of this mode, out of the room.
        if (multiplayer.IsInRoom)
        {
            multiplayer.LeaveRoom();
        }
        if (multiplayer.IsConnected && (multiplayer.Lobby == "LAN") == isLAN)
        {
            multiplayer.RefreshRoomList();
        }
        else if (isLAN)
        {
            multiplayer.Connect("LAN");
        }
        else
        {
            multiplayer.Disconnect();
            serverList.SetActive(true);
        }
    }

    void OnDestroy()
    {
        if (multiplayer == null)
        {
            return;
        }
        multiplayer.OnMessage -= OnMultiplayerMessage;
        multiplayer.OnRoomList -= ShowRoomList;
    }

    public void OnButtonClicked(int _type)
    {
        switch ((LobbyButtonType)_type)
        {
            case LobbyButtonType.BackToMenu:
                multiplayer.Disconnect();
                SceneManager.GetInstance().BackToMenu();
                break;
            case LobbyButtonType.ToCreateState:
                ChangeState(LobbyState.CREATING);
                break;
            case LobbyButtonType.ToFindingState:
                ChangeState(LobbyState.FINDING);
                break;
            case LobbyButtonType.ServerDropDown:
                serverList.SetActive(DataManager.Instance.GetCurrentGameMode() == GameMode.ONLINE && !serverList.activeSelf);
                break;
            case LobbyButtonType.CreateGame:
                multiplayer.CreateRoom(roomName.text.Trim().Length > 0 ? roomName.text.Trim() : DataManager.Instance.GetThisCharacterData().FullName);
                break;
            case LobbyButtonType.JoinGame:
                if (selectedRoom != null)
                {
                    multiplayer.JoinRoom(selectedRoom);
                }
                break;
            case LobbyButtonType.RandomJoin:
                multiplayer.JoinRandomRoom();
                break;
            case LobbyButtonType.Refresh:
                multiplayer.RefreshRoomList();
                break;
        }
    }

    /// <summary>
    /// A region of the server drop-down (PhotonServer): its lobby is entered.
    /// </summary>
    public void OnServerSelected(int _server)
    {
        serverList.SetActive(false);
        multiplayer.Connect(((PhotonServer)_server).ToString());
    }

    private void ChangeState(LobbyState _state)
    {
        lobbyState = _state;
        findingPanel.SetActive(_state == LobbyState.FINDING);
        creatingPanel.SetActive(_state == LobbyState.CREATING);

        if (_state == LobbyState.FINDING && multiplayer.IsConnected)
        {
            multiplayer.RefreshRoomList();
        }
    }

    private void OnMultiplayerMessage(MultiplayerMessage _message)
    {
        message.text = LanguageManager.Instance.GetText(_message.ToString());

        switch (_message)
        {
            case MultiplayerMessage.OnMultiplayerServerConnected:
                ChangeState(lobbyState);
                break;
            case MultiplayerMessage.OnMultiplayerCreateRoom:
            case MultiplayerMessage.OnMultiplayerJoinRoom:
                if (_message == MultiplayerMessage.OnMultiplayerJoinRoom)
                {
                    DataManager.Instance.IsJoinedGame = true;
                }
                if (!waitingRoom.activeSelf)
                {
                    lobbyPanel.SetActive(false);
                    waitingRoom.SetActive(true);
                }
                break;
        }
    }

    private void ShowRoomList(List<string> _rooms)
    {
        foreach (Transform child in roomList)
        {
            Destroy(child.gameObject);
        }
        if (!_rooms.Contains(selectedRoom))
        {
            selectedRoom = null;
        }

        foreach (string room in _rooms)
        {
            string name = room;
            GameObject entry = new GameObject(name);
            entry.transform.SetParent(roomList, false);
            entry.AddComponent<Button>().onClick.AddListener(() => selectedRoom = name);
            GameObject label = new GameObject("Text");
            label.transform.SetParent(entry.transform, false);
            label.AddComponent<Text>().text = name;
        }
    }
}
