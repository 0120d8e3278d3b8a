using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>LAN and online play: the game against the stand-in server and a scripted peer,
    /// a plain client of the server's line protocol.</summary>
    public class MultiplayerTests : GameTest
    {
        private readonly GameServer server = new GameServer(0);
        private readonly List<Peer> peers = new List<Peer>();
        private LobbyController lobby;
        private MultiplayerWaitingView view;

        private class Peer
        {
            private readonly TcpClient client;
            private readonly StringBuilder input = new StringBuilder();

            public Peer(int _port) { client = new TcpClient("127.0.0.1", _port); }

            public void Send(params string[] _fields)
            {
                byte[] line = Encoding.UTF8.GetBytes(string.Join("\t", _fields) + "\n");
                client.GetStream().Write(line, 0, line.Length);
            }

            public void SendEvent(MultiplayerEventType _type, string _data) { Send("SEND", ((int)_type).ToString(), _data); }

            // The fields of the next line that starts with the command; the game runs its frames
            // meanwhile, and a wait past 5 s fails the test.
            public string[] Expect(string _command)
            {
                Stopwatch clock = Stopwatch.StartNew();
                while (true)
                {
                    int end = input.ToString().IndexOf('\n');
                    if (end >= 0)
                    {
                        string[] line = input.ToString(0, end).Split('\t');
                        input.Remove(0, end + 1);
                        if (line[0] == _command) return line;
                    }
                    else if (client.Available > 0)
                    {
                        byte[] bytes = new byte[client.Available];
                        input.Append(Encoding.UTF8.GetString(bytes, 0, client.GetStream().Read(bytes, 0, bytes.Length)));
                    }
                    else
                    {
                        Assert.True(clock.ElapsedMilliseconds < 5000, "no " + _command + " came");
                        Engine.Step();
                        Thread.Sleep(1);
                    }
                }
            }

            public string ExpectEvent(MultiplayerEventType _type)
            {
                while (true)
                {
                    string[] line = Expect("EVENT");
                    if (line[1] == ((int)_type).ToString()) return line[2];
                }
            }

            public void Close() { client.Close(); }
        }

        public MultiplayerTests()
        {
            Engine.SetResource("Data/Multiplayer/Server", new TextAsset("127.0.0.1:" + server.Port));
            TipBoxData.Instance.MultiplayerLocal = TipBoxData.Instance.MultiplayerOnline = 1;
            Engine.SceneLoaded += name => { if (name == "MultiplayerLobby") BuildLobby(); };
        }

        public override void Dispose()
        {
            peers.ForEach(p => p.Close());
            server.Stop();
            base.Dispose();
        }

        private Peer NewPeer(string _lobby)
        {
            Peer peer = new Peer(server.Port);
            peers.Add(peer);
            peer.Send("LOBBY", _lobby);
            peer.Expect("CONNECTED");
            return peer;
        }

        // Frames until the condition holds, bounded by 5 s of the wall clock (the network runs in real time).
        private static void Until(Func<bool> _condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!_condition())
            {
                Assert.True(clock.ElapsedMilliseconds < 5000, "timed out");
                Engine.Step();
                Thread.Sleep(1);
            }
        }

        private static T Add<T>(GameObject _parent, string _path) where T : Component
        {
            Transform t = _parent.transform;
            foreach (string name in _path.Split('/'))
            {
                Transform child = t.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    child.SetParent(t, false);
                }
                t = child;
            }
            return t.gameObject.GetComponent<T>() ?? t.gameObject.AddComponent<T>();
        }

        // The lobby scene: the lobby's panels and the waiting room (inactive until a room is entered).
        private void BuildLobby()
        {
            GameObject ui = new GameObject("UIController");
            ui.SetActive(false);
            UIController controller = ui.AddComponent<UIController>();
            foreach (string name in new[] { "Title", "SelectionIn", "SelectionOut" })
            {
                GameObject panel = new GameObject(name);
                panel.AddComponent<CanvasGroup>();
                controller.allUI.Add(new TempUISystem(name, panel.AddComponent<UISystem>(), TransitionType.FADE, LeanTweenType.notUsed));
            }
            ui.SetActive(true);
            new GameObject("UIAudio").AddComponent<UIAudio>();

            GameObject scene = new GameObject("Lobby");
            GameObject room = new GameObject("WaitingRoom");
            foreach (string p in new[] { "SelectCharacter1", "SelectCharacter2" })
            {
                Add<Image>(room, p + "/Image");
                Add<Transform>(room, p + "/ImgTap");
                foreach (string stat in new[] { "Offense", "Defense", "Accuracy" })
                {
                    Add<Image>(room, p + "/StatBox/Img" + stat);
                    Add<Text>(room, p + "/StatBox/Txt" + stat + "Value");
                }
            }
            foreach (string t in new[] { "TxtNext", "TxtBack", "TxtWaiting" }) Add<Text>(room, "TitleBanner/" + t);
            room.SetActive(false);
            view = room.AddComponent<MultiplayerWaitingView>();
            view.backButton = Add<Button>(room, "Back"); view.nextButton = Add<Button>(room, "Next");
            view.stadiumBackButton = Add<Button>(room, "StadiumBack"); view.stadiumNextButton = Add<Button>(room, "StadiumNext");
            view.waitingRoomTitle = Add<Text>(room, "RoomTitle"); view.stadiumSprite = Add<Image>(room, "Stadium");
            view.p1Name = Add<Text>(room, "P1Name"); view.p1WinLose = Add<Text>(room, "P1WinLose");
            view.p2Name = Add<Text>(room, "P2Name"); view.p2WinLose = Add<Text>(room, "P2WinLose");
            view.matchType = Add<Text>(room, "MatchType"); view.score = Add<Text>(room, "Score");
            view.stadiumCountry = Add<Text>(room, "StadiumCountry"); view.stadiumName = Add<Text>(room, "StadiumName");
            room.AddComponent<MultiplayerWaitingController>();

            lobby = scene.AddComponent<LobbyController>();
            lobby.lobbyPanel = Add<Transform>(scene, "LobbyPanel").gameObject;
            lobby.findingPanel = Add<Transform>(scene, "LobbyPanel/Finding").gameObject;
            lobby.creatingPanel = Add<Transform>(scene, "LobbyPanel/Creating").gameObject;
            lobby.serverList = Add<Transform>(scene, "LobbyPanel/ServerList").gameObject;
            lobby.roomList = Add<Transform>(scene, "LobbyPanel/Finding/RoomList");
            lobby.roomName = Add<InputField>(scene, "LobbyPanel/Creating/RoomName");
            lobby.message = Add<Text>(scene, "LobbyPanel/Message");
            lobby.waitingRoom = room;
        }

        private void EnterLobby(GameMode _mode)
        {
            DataManager.Instance.OnSaveSelectedGameMode(_mode);
            LoadScene("MultiplayerLobby");
            if (_mode == GameMode.LAN) Until(() => MultiplayerManager.Instance.IsConnected);
        }

        private void Press(LobbyButtonType _button) { lobby.OnButtonClicked((int)_button); }

        private List<string> Rooms()
        {
            List<string> rooms = new List<string>();
            foreach (Transform t in lobby.roomList) rooms.Add(t.name);
            return rooms;
        }

        [Fact]
        public void LobbyListsJoinsLeavesAndCreatesRoomsOnTheServer()
        {
            EnterLobby(GameMode.LAN);
            Assert.Equal("Connected to the server.", lobby.message.text);
            Peer host = NewPeer("LAN");
            host.Send("CREATE", "Court A");
            host.Expect("CREATED");

            Press(LobbyButtonType.Refresh);
            Until(() => Rooms().Count == 1);
            Assert.Equal("Court A", Rooms()[0]);
            lobby.roomList.Find("Court A").GetComponent<Button>().onClick.Invoke();
            Press(LobbyButtonType.JoinGame);
            Until(() => DataManager.Instance.JoinAsType == PlayerType.PLAYER2);
            Assert.True(lobby.waitingRoom.activeSelf);
            host.Expect("ENTERED");
            Assert.True(DataManager.Instance.IsJoinedGame);

            LobbyController left = lobby;
            view.backButton.onClick.Invoke();
            host.Expect("PLAYERLEFT");
            Until(() => left == null);   // the lobby scene again
            Engine.Step();
            Assert.False(lobby.waitingRoom.activeSelf);

            Press(LobbyButtonType.ToCreateState);
            lobby.roomName.text = "Court B";
            Press(LobbyButtonType.CreateGame);
            Until(() => view.waitingRoomTitle.text == "Court B");
            host.Send("LEAVE");
            host.Send("LIST");
            Assert.Equal(new[] { "ROOMS", "Court B" }, host.Expect("ROOMS"));
            host.Send("RANDOM");
            host.Expect("JOINED");
            host.Send("LEAVE");
            Until(() => lobby.message.text == "The other player left.");
            Assert.True(GameObject.Find("TitleBanner/TxtWaiting") != null);
            Assert.Equal("Default", view.p2Name.text);
        }
    
        // A peer's character in the exchange format: 26 '|' fields (id, files, names, country,
        // level, unlock, stats, equipment stats, look, gear, flags, multiplayer wins and losses).
        private const string PeerCharacter = "0|Player_Medium|Peer Player|Peer|3|5|0|40|50|60|5|6|7|2|3|1|2|1|201|301|401|101|True|True|4|2";

        [Fact]
        public void HostExchangesCharactersIntactPicksTheMatchAndStartsItWhenTheGuestIsReady()
        {
            EnterLobby(GameMode.LAN);
            string mine = DataManager.Instance.GetPlayerStringData();
            string name = DataManager.Instance.GetThisCharacterData().FullName;
            Press(LobbyButtonType.ToCreateState);
            Press(LobbyButtonType.CreateGame);
            Until(() => view.waitingRoomTitle.text == name);
            Assert.False(view.nextButton.gameObject.activeSelf);

            Peer guest = NewPeer("LAN");
            guest.Send("JOIN", name);
            guest.Expect("JOINED");
            guest.SendEvent(MultiplayerEventType.PLAYERMODEL, PeerCharacter);
            Assert.Equal(mine, guest.ExpectEvent(MultiplayerEventType.PLAYERMODEL));
            Assert.Equal("1", guest.ExpectEvent(MultiplayerEventType.STADIUM));
            Assert.Equal("11|0", guest.ExpectEvent(MultiplayerEventType.GAMEDATA));
            Until(() => view.p2Name.text == "Peer Player");
            CharacterData c = DataManager.Instance.GetCharacterData(PlayerType.PLAYER2);
            Assert.Equal(PeerCharacter, string.Join("|", c.ID, c.FileName, c.FullName, c.ShortName, (int)c.Country, c.Level, c.UnlockAt,
                c.Offense, c.Defense, c.Accuracy, c.AffectedOffense, c.AffectedDefense, c.AffectedAccuracy, c.BodySize, c.Hair, c.HairColor,
                c.Head, c.BodyColor, c.Jersey, c.Pant, c.Shoe, c.Racquet, c.IsAvailable, c.IsUnlocked, c.multiplayerWin, c.multiplayerLose));
            Assert.Equal("W 4 / L 2", view.p2WinLose.text);
            Engine.Run(1f);
            Assert.Equal("45/100", GameObject.Find("SelectCharacter2/StatBox/TxtOffenseValue").GetComponent<Text>().text);
            Assert.Equal(mine, DataManager.Instance.GetPlayerStringData());

            view.stadiumNextButton.onClick.Invoke();
            Assert.Equal("2", guest.ExpectEvent(MultiplayerEventType.STADIUM));
            lobby.waitingRoom.GetComponent<MultiplayerWaitingController>().ChangeScore();
            Assert.Equal("21|0", guest.ExpectEvent(MultiplayerEventType.GAMEDATA));
            Assert.Equal("21 Points", view.score.text);

            view.nextButton.onClick.Invoke();   // the guest is not ready: nothing starts
            guest.SendEvent(MultiplayerEventType.PLAYERSTATE, "1");
            Until(() => view.nextButton.gameObject.activeSelf);
            Assert.True(GameObject.Find("SelectCharacter2/ImgTap") != null);
            view.nextButton.onClick.Invoke();
            guest.ExpectEvent(MultiplayerEventType.LOADGAME);
            Assert.Equal("InGameMultiplayerScene", SceneManager.GetInstance().GetNextLevel());
            Assert.Equal(PlayerType.PLAYER, DataManager.Instance.JoinAsType);
            Assert.Equal(2, DataManager.Instance.StadiumID);
            Assert.Equal(21, DataManager.Instance.GetGameData().WinningScore);
        }
    
        [Fact]
        public void OnlineRegionsKeepTheirOwnRoomsAndFailuresAndTimeOutsAreReported()
        {
            EnterLobby(GameMode.ONLINE);
            Assert.True(lobby.serverList.activeSelf);
            Peer us = NewPeer("US"), eu = NewPeer("EU");
            us.Send("CREATE", "Court US");
            eu.Send("CREATE", "Court EU");
            eu.Expect("CREATED");
            lobby.OnServerSelected((int)PhotonServer.EU);
            Until(() => Rooms().Count == 1);
            Assert.Equal("Court EU", Rooms()[0]);
            lobby.roomList.Find("Court EU").GetComponent<Button>().onClick.Invoke();
            eu.Send("LEAVE");
            eu.Expect("LEFT");
            Press(LobbyButtonType.JoinGame);   // gone meanwhile
            Until(() => lobby.message.text == "Could not connect. Please try again.");
            lobby.message.text = string.Empty;
            Press(LobbyButtonType.RandomJoin);   // the US room is in another region
            Until(() => lobby.message.text == "Could not connect. Please try again.");
            Assert.False(lobby.waitingRoom.activeSelf);

            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            Engine.SetResource("Data/Multiplayer/Server", new TextAsset("127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port));
            lobby.OnServerSelected((int)PhotonServer.US);
            Engine.Run(10.1f);
            Assert.Equal("The server is slow to answer...", lobby.message.text);
            Engine.Run(10f);
            Assert.Equal("Still waiting for the server...", lobby.message.text);
            Engine.Run(10f);
            Assert.Equal("The server did not answer.", lobby.message.text);
            Assert.False(MultiplayerManager.Instance.IsConnected);

            silent.Stop();   // nothing listens there now
            lobby.OnServerSelected((int)PhotonServer.US);
            Until(() => lobby.message.text == "Could not connect. Please try again.");
        }
    }
}
