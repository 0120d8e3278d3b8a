/*
 * Drives the game's lobby, waiting room and match through real TCP connections to an in-process
 * GameServer, while Peer objects play the other side by speaking the server's tab-separated line
 * protocol directly. A handler registered on SceneLoaded builds each scene's objects by hand
 * (BuildLobby, BuildMatch), and a text resource tells the game which address and port to connect
 * to. Everything runs on one thread: whenever a peer has nothing to read, Expect calls Tick, which
 * steps the engine so the game can produce the line being awaited. Each wait, in Expect and in
 * Until, fails the test after 20 s of wall-clock time. Dispose closes every peer before it stops
 * the server.
 */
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
        /// <summary>
        /// Its Port is read after construction, both for the game's server resource and for every
        /// Peer that connects.
        /// </summary>
        private readonly GameServer server = new GameServer(0);
        /// <summary>
        /// Every peer is recorded here so that Dispose can close it, even when a test fails partway
        /// through.
        /// </summary>
        private readonly List<Peer> peers = new List<Peer>();
        /// <summary>
        /// lobby and view are reassigned on each load of the lobby scene, so they always point at
        /// the current scene's objects. infoButton stays null until BuildMatch sets it, and Tick
        /// checks it for that reason.
        /// </summary>
        private LobbyController lobby;
        private MultiplayerWaitingView view;
        private Button infoButton;

        /// <summary>
        /// A raw socket client of the server. Send writes one tab-joined line. Incoming bytes
        /// collect in input until whole lines can be split off.
        /// </summary>
        private class Peer
        {
            private readonly TcpClient client;
            /// <summary>
            /// Holds received text that has not been consumed yet. It can hold several lines, plus
            /// a trailing partial one.
            /// </summary>
            private readonly StringBuilder input = new StringBuilder();
            /// <summary>
            /// The fixture's Tick. Expect calls it whenever nothing is readable, so the game keeps
            /// running and can send what the peer is waiting for.
            /// </summary>
            private readonly Action tick;

            public Peer(int _port, Action _tick) { client = new TcpClient("127.0.0.1", _port); tick = _tick; }

            /// <summary>
            /// True when unread bytes sit on the socket or a complete line is already buffered. The
            /// guest-serve loop uses it to stop flicking as soon as the game has sent something.
            /// </summary>
            public bool Pending() { return client.Available > 0 || input.ToString().Contains('\n'); }

            public void Send(params string[] _fields)
            {
                // For example, Send("CREATE", "Court A") writes the UTF-8 bytes of "CREATE\tCourt
                // A\n".
                byte[] line = Encoding.UTF8.GetBytes(string.Join("\t", _fields) + "\n");
                client.GetStream().Write(line, 0, line.Length);
            }

            /// <summary>
            /// The event type goes out as its integer value. The receiving side reads such events
            /// as lines of the form EVENT, type, data.
            /// </summary>
            public void SendEvent(MultiplayerEventType _type, string _data) { Send("SEND", ((int)_type).ToString(), _data); }

            // The fields of the next line that starts with the command; the game runs its frames
            // meanwhile, and a wait past 20 s fails the test.
            public string[] Expect(string _command)
            {
                Stopwatch clock = Stopwatch.StartNew();
                while (true)
                {
                    // Lines already buffered are checked before the socket is read again. This way
                    // one read that delivers several lines is consumed line by line.
                    int end = input.ToString().IndexOf('\n');
                    if (end >= 0)
                    {
                        string[] line = input.ToString(0, end).Split('\t');
                        input.Remove(0, end + 1);
                        // A line for any other command is dropped, not kept. A later Expect for
                        // that command will not see it.
                        if (line[0] == _command) return line;
                    }
                    else if (client.Available > 0)
                    {
                        byte[] bytes = new byte[client.Available];
                        // Decoding uses the count that Read actually returned, not the array
                        // length.
                        input.Append(Encoding.UTF8.GetString(bytes, 0, client.GetStream().Read(bytes, 0, bytes.Length)));
                    }
                    else
                    {
                        // The 20 s limit is only checked while idle. A steady stream of unwanted
                        // lines keeps the loop busy without tripping it.
                        Assert.True(clock.ElapsedMilliseconds < 20000, "no " + _command + " came");
                        tick();
                    }
                }
            }

            // The next event of one of these types: EVENT, its type, its data.
            public string[] ExpectAny(params MultiplayerEventType[] _types)
            {
                while (true)
                {
                    string[] line = Expect("EVENT");
                    // The type field is compared with each wanted type's integer text. Events of
                    // other types are consumed and lost.
                    if (Array.Exists(_types, t => line[1] == ((int)t).ToString())) return line;
                }
            }

            public string ExpectEvent(MultiplayerEventType _type) { return ExpectAny(_type)[2]; }

            public void Close() { client.Close(); }
        }

        public MultiplayerTests()
        {
            // The game reads its server address from this resource as "host:port". The online test
            // later swaps it for another port.
            Engine.SetResource("Data/Multiplayer/Server", new TextAsset("127.0.0.1:" + server.Port));
            TipBoxData.Instance.MultiplayerLocal = TipBoxData.Instance.MultiplayerOnline = 1;
            // The handler stays registered for the whole test. Every later return to the lobby
            // scene therefore rebuilds the lobby objects and resets lobby and view.
            Engine.SceneLoaded += name => { if (name == "MultiplayerLobby") BuildLobby(); };
        }

        public override void Dispose()
        {
            // Peers are closed first, then the server is stopped, then the base fixture is
            // disposed.
            peers.ForEach(p => p.Close());
            server.Stop();
            base.Dispose();
        }

        private Peer NewPeer(string _lobby)
        {
            // Tick is handed in so that this peer's waits keep the game running.
            Peer peer = new Peer(server.Port, Tick);
            peers.Add(peer);
            peer.Send("LOBBY", _lobby);
            // Expect steps the game while waiting, so the game can keep its own connection alive
            // during the handshake.
            peer.Expect("CONNECTED");
            return peer;
        }

        // A frame, going on from the match's board when it waits for a tap.
        private void Tick()
        {
            // Clicking the information box's button whenever it is shown lets the match go past
            // boards that wait for a tap.
            if (infoButton != null && infoButton.gameObject.activeSelf) infoButton.onClick.Invoke();
            Engine.Step();
            // The 1 ms sleep gives real time to the sockets, whose data arrives independently of
            // engine frames.
            Thread.Sleep(1);
        }

        // Frames until the condition holds, bounded by 20 s of the wall clock (the network runs in real time).
        private void Until(Func<bool> _condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!_condition())
            {
                Assert.True(clock.ElapsedMilliseconds < 20000, "timed out");
                Tick();
            }
        }

        // The lobby scene: the lobby's panels and the waiting room (inactive until a room is entered).
        private void BuildLobby()
        {
            GameObject ui = new GameObject("UIController");
            // The object stays inactive while its panels are added to allUI. Unity defers Awake on
            // inactive objects, so UIController wakes with the full list.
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
            // The two player slots and their stat boxes are created under WaitingRoom by path,
            // which lets the view find them by name.
            foreach (string p in new[] { "SelectCharacter1", "SelectCharacter2" })
            {
                Build.Add<Image>(room.transform, p + "/Image");
                Build.Add<Transform>(room.transform, p + "/ImgTap");
                foreach (string stat in new[] { "Offense", "Defense", "Accuracy" })
                {
                    Build.Add<Image>(room.transform, p + "/StatBox/Img" + stat);
                    Build.Add<Text>(room.transform, p + "/StatBox/Txt" + stat + "Value");
                }
            }
            foreach (string t in new[] { "TxtNext", "TxtBack", "TxtWaiting" }) Build.Add<Text>(room.transform, "TitleBanner/" + t);
            // The room is deactivated before the view is added and its fields are set, so the
            // view's Awake runs only once a room is entered, with every field already assigned.
            room.SetActive(false);
            view = room.AddComponent<MultiplayerWaitingView>();
            view.backButton = Build.Add<Button>(room.transform, "Back"); view.nextButton = Build.Add<Button>(room.transform, "Next");
            view.stadiumBackButton = Build.Add<Button>(room.transform, "StadiumBack"); view.stadiumNextButton = Build.Add<Button>(room.transform, "StadiumNext");
            view.waitingRoomTitle = Build.Add<Text>(room.transform, "RoomTitle"); view.stadiumSprite = Build.Add<Image>(room.transform, "Stadium");
            view.p1Name = Build.Add<Text>(room.transform, "P1Name"); view.p1WinLose = Build.Add<Text>(room.transform, "P1WinLose");
            view.p2Name = Build.Add<Text>(room.transform, "P2Name"); view.p2WinLose = Build.Add<Text>(room.transform, "P2WinLose");
            view.matchType = Build.Add<Text>(room.transform, "MatchType"); view.score = Build.Add<Text>(room.transform, "Score");
            view.stadiumCountry = Build.Add<Text>(room.transform, "StadiumCountry"); view.stadiumName = Build.Add<Text>(room.transform, "StadiumName");
            room.AddComponent<MultiplayerWaitingController>();
            foreach (PlayerType type in new[] { PlayerType.PLAYER, PlayerType.PLAYER2 })
            {
                PlayerAvatarController avatar = new GameObject("PlayerAvatar" + (int)type).AddComponent<PlayerAvatarController>();
                avatar.playerType = type;
                avatar.targetCamera = new GameObject("AvatarCamera").AddComponent<Camera>();
            }
            // The avatar body offered as a resource, with two hair and two head renderers.
            GameObject body = new GameObject("Player_Medium", typeof(CharDataHolder), typeof(CustomizationLoad));
            for (int i = 0; i < 2; i++) { Build.Add<MeshRenderer>(body.transform, "hair_G/Hair" + i); Build.Add<MeshRenderer>(body.transform, "head_G/Head" + i); }
            Engine.SetResource("Prefabs/Character/Player/Avatar/Player_Medium", body);

            lobby = scene.AddComponent<LobbyController>();
            lobby.lobbyPanel = Build.Add<Transform>(scene.transform, "LobbyPanel").gameObject;
            lobby.findingPanel = Build.Add<Transform>(scene.transform, "LobbyPanel/Finding").gameObject;
            lobby.creatingPanel = Build.Add<Transform>(scene.transform, "LobbyPanel/Creating").gameObject;
            lobby.serverList = Build.Add<Transform>(scene.transform, "LobbyPanel/ServerList").gameObject;
            lobby.roomList = Build.Add<Transform>(scene.transform, "LobbyPanel/Finding/RoomList");
            lobby.roomName = Build.Add<InputField>(scene.transform, "LobbyPanel/Creating/RoomName");
            lobby.message = Build.Add<Text>(scene.transform, "LobbyPanel/Message");
            // The waiting room's active flag is what the tests read to see whether a room was
            // entered.
            lobby.waitingRoom = room;
        }

        private void EnterLobby(GameMode _mode)
        {
            DataManager.Instance.OnSaveSelectedGameMode(_mode);
            LoadScene("MultiplayerLobby");
            // Only LAN connects on entering the lobby. Online play connects after a region is
            // chosen through OnServerSelected.
            if (_mode == GameMode.LAN) Until(() => MultiplayerManager.Instance.IsConnected);
        }

        private void Press(LobbyButtonType _button) { lobby.OnButtonClicked((int)_button); }

        private List<string> Rooms()
        {
            List<string> rooms = new List<string>();
            // The room list's children are named after their rooms, so Rooms returns the room
            // names.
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

            // Keeps the old controller. Unity's overloaded == makes it compare equal to null once
            // the reload has destroyed it.
            LobbyController left = lobby;
            view.backButton.onClick.Invoke();
            host.Expect("PLAYERLEFT");
            Until(() => left == null);   // the lobby scene again
            // One more frame for the rebuilt lobby before its waiting room is checked.
            Engine.Step();
            Assert.False(lobby.waitingRoom.activeSelf);

            Press(LobbyButtonType.ToCreateState);
            lobby.roomName.text = "Court B";
            Press(LobbyButtonType.CreateGame);
            Until(() => view.waitingRoomTitle.text == "Court B");
            // The peer leaves Court A, and the list it then asks for holds only the game's Court
            // B, as asserted.
            host.Send("LEAVE");
            host.Send("LIST");
            Assert.Equal(new[] { "ROOMS", "Court B" }, host.Expect("ROOMS"));
            // RANDOM puts the peer into the only open room, the game's Court B. Its LEAVE is then
            // reported in the game's message.
            host.Send("RANDOM");
            host.Expect("JOINED");
            host.Send("LEAVE");
            Until(() => lobby.message.text == "The other player left.");
            Assert.True(GameObject.Find("TitleBanner/TxtWaiting") != null);
            // Once the guest has left, the second slot shows the default name again.
            Assert.Equal("Default", view.p2Name.text);
        }
    
        // A peer's character in the exchange format: 26 '|' fields (id, files, names, country,
        // level, unlock, stats, equipment stats, look, gear, flags, multiplayer wins and losses).
        private const string PeerCharacter = "0|Player_Medium|Peer Player|Peer|3|5|0|40|50|60|5|6|7|2|1|3|1|2|201|301|401|101|True|True|4|2";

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
            // Every field of the received character is joined back in PeerCharacter's order, so
            // any field lost or reordered in the exchange fails the comparison.
            Assert.Equal(PeerCharacter, string.Join("|", c.ID, c.FileName, c.FullName, c.ShortName, (int)c.Country, c.Level, c.UnlockAt,
                c.Offense, c.Defense, c.Accuracy, c.AffectedOffense, c.AffectedDefense, c.AffectedAccuracy, c.BodySize, c.Hair, c.HairColor,
                c.Head, c.BodyColor, c.Jersey, c.Pant, c.Shoe, c.Racquet, c.IsAvailable, c.IsUnlocked, c.multiplayerWin, c.multiplayerLose));
            Assert.Equal("W 4 / L 2", view.p2WinLose.text);
            // One second of game time lets the stat boxes fill and the avatar be captured.
            Engine.Run(1f);
            // PeerCharacter carries offense 40 and an affected offense of 5. The box shows 45 of
            // 100.
            Assert.Equal("45/100", GameObject.Find("SelectCharacter2/StatBox/TxtOffenseValue").GetComponent<Text>().text);
            Assert.Equal("Peer Player", GameObject.Find("PlayerAvatar2").GetComponentInChildren<CharDataHolder>().CharData.FullName);
            Assert.True(view.p2Image.gameObject.activeSelf && view.p2Image.sprite != null);   // its captured avatar
            // Receiving the peer's character leaves the host's own exchange string unchanged.
            Assert.Equal(mine, DataManager.Instance.GetPlayerStringData());

            view.stadiumNextButton.onClick.Invoke();
            Assert.Equal("2", guest.ExpectEvent(MultiplayerEventType.STADIUM));
            // ChangeScore moves the winning score from 11 to 21. The game sends the new game data
            // and shows "21 Points".
            lobby.waitingRoom.GetComponent<MultiplayerWaitingController>().ChangeScore();
            Assert.Equal("21|0", guest.ExpectEvent(MultiplayerEventType.GAMEDATA));
            Assert.Equal("21 Points", view.score.text);

            view.nextButton.onClick.Invoke();   // the guest is not ready: nothing starts
            // After PLAYERSTATE "1" from the guest, the Next button appears and the guest's tap
            // image is shown.
            guest.SendEvent(MultiplayerEventType.PLAYERSTATE, "1");
            Until(() => view.nextButton.gameObject.activeSelf);
            Assert.True(GameObject.Find("SelectCharacter2/ImgTap") != null);
            view.nextButton.onClick.Invoke();
            guest.ExpectEvent(MultiplayerEventType.LOADGAME);
            // After LOADGAME the next level is the multiplayer match. The choices made in the room
            // (stadium 2, 21 points) are stored for it.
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
            // Only eu's CREATED is awaited; us's reply stays unread on its socket.
            eu.Expect("CREATED");
            lobby.OnServerSelected((int)PhotonServer.EU);
            Until(() => Rooms().Count == 1);
            Assert.Equal("Court EU", Rooms()[0]);
            lobby.roomList.Find("Court EU").GetComponent<Button>().onClick.Invoke();
            eu.Send("LEAVE");
            eu.Expect("LEFT");
            Press(LobbyButtonType.JoinGame);   // gone meanwhile
            // The message is cleared afterwards so that the next Until sees a fresh failure rather
            // than this one.
            Until(() => lobby.message.text == "Could not connect. Please try again.");
            lobby.message.text = string.Empty;
            Press(LobbyButtonType.RandomJoin);   // the US room is in another region
            Until(() => lobby.message.text == "Could not connect. Please try again.");
            Assert.False(lobby.waitingRoom.activeSelf);

            // The listener accepts connections into its backlog but never reads or writes, so a
            // client connecting there gets no answer.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            // The resource is repointed before the region is chosen, so the next connection goes
            // to the listener's port.
            Engine.SetResource("Data/Multiplayer/Server", new TextAsset("127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port));
            lobby.OnServerSelected((int)PhotonServer.US);
            // 10.1 s is just past the first 10 s step. Each further 10 s moves the message one
            // step on, up to giving up after about 30 s.
            Engine.Run(10.1f);
            Assert.Equal("The server is slow to answer...", lobby.message.text);
            Engine.Run(10f);
            Assert.Equal("Still waiting for the server...", lobby.message.text);
            Engine.Run(10f);
            Assert.Equal("The server did not answer.", lobby.message.text);
            Assert.False(MultiplayerManager.Instance.IsConnected);

            // With the listener stopped, the connection is refused outright, which gives the plain
            // failure message instead of the timeout messages.
            silent.Stop();   // nothing listens there now
            lobby.OnServerSelected((int)PhotonServer.US);
            Until(() => lobby.message.text == "Could not connect. Please try again.");
        }
    
        // The match scene's objects, as the singles match has them, with the multiplayer controller.
        private void BuildMatch()
        {
            GameObject ui = new GameObject("UIController");
            ui.AddComponent<UIController>();
            foreach (string image in new[] { "Supershot/Value", "Energy/Value", "Energy/RefValue1", "Energy/RefValue2", "Energy/RefValue3",
                "InGameUi/ScoreDisplay/TournamentLogo", "InGameUi/ScoreDisplay/Player1Flag", "InGameUi/ScoreDisplay/Player2Flag" })
                Build.Add<Image>(ui.transform, image);
            foreach (string text in new[] { "Supershot/ImgSs/TxtSupershotCount", "Energy/ImgE/TxtEnergyCount", "InGameUi/ScoreDisplay/Player1Name",
                "InGameUi/ScoreDisplay/Player1Score1", "InGameUi/ScoreDisplay/Player2Name", "InGameUi/ScoreDisplay/Player2Score1",
                "InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/TxtBack", "InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnNext" })
                Build.Add<Text>(ui.transform, text);
            Build.Add<Animation>(ui.transform, "Supershot"); Build.Add<Animation>(ui.transform, "Energy"); Build.Add<PointerClickHandler>(ui.transform, "Energy");
            Build.Add<Button>(ui.transform, "InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnBack"); Build.Add<Button>(ui.transform, "InGameUi/PauseButton");
            new GameObject("InGameView", typeof(Canvas), typeof(InGameView));

            CameraManager cameras = new GameObject("CameraManager").AddComponent<CameraManager>();
            cameras.gameCamera = new GameObject("GameCamera", typeof(Camera), typeof(Vignetting), typeof(CameraShake));
            GameObject[] shots = new GameObject[11];
            // Eleven inactive camera objects fill the supershot, seven close-up, two split and
            // logo slots, in that order.
            for (int i = 0; i < shots.Length; i++) (shots[i] = new GameObject("Cam" + i, typeof(Camera))).SetActive(false);
            cameras.supershotCamera = shots[0]; cameras.closeUpCam1 = shots[1]; cameras.closeUpCam2 = shots[2]; cameras.closeUpCam3 = shots[3];
            cameras.closeUpCam4 = shots[4]; cameras.closeUpCam5 = shots[5]; cameras.closeUpCam6 = shots[6]; cameras.closeUpCam7 = shots[7];
            cameras.closeUpCamSplit1 = shots[8]; cameras.closeUpCamSplit2 = shots[9]; cameras.transitionLogo = shots[10];
            new GameObject("FpsDisplay", typeof(FpsDisplay));
            new GameObject("InGameAudio", typeof(InGameAudio));
            new GameObject("FX", typeof(FXManager), typeof(AnimationAdjustment));
            new GameObject("badminton_net", typeof(Animator));
            GameObject net = new GameObject("Net");
            // The box is 1.55 high and centred at 0.775, so the net spans from the ground (0.775 −
            // 0.775) up to 1.55.
            net.transform.position = new Vector3(0, 0.775f, 0);
            net.AddComponent<BoxCollider>().size = new Vector3(6.2f, 1.55f, 0.05f);
            net.AddComponent<Net>();
            new GameObject("Ball", typeof(SphereCollider), typeof(Ball));
            new GameObject("AreaChecker", typeof(AreaCheckerHandler));
            new GameObject("InputController", typeof(InputController));
            new GameObject("SuperShot", typeof(SuperShot));
            GameObject board = new GameObject("InformationBox");
            board.SetActive(false);
            // Tick clicks this button whenever the board is shown.
            infoButton = board.AddComponent<InformationBoxView>().infoButton = Build.Add<Button>(board.transform, "InfoButton");
            board.AddComponent<InformationBoxManager>();
            board.SetActive(true);

            Engine.SetResource("Prefabs/Stadiums/Stadium_03", new GameObject("Stadium"));
            Engine.SetResource("Prefabs/Character/Player/New/Player_Medium",   // both players' body
                new GameObject("Model", typeof(Animator), typeof(CharDataHolder), typeof(CharAnimator), typeof(PlayerAI), typeof(OpponentAI)));
            GameObject nameFrame = new GameObject("NameFrame");
            Build.Add<Text>(nameFrame.transform, "Name");
            Engine.SetResource("Prefabs/NameFrame", nameFrame);

            GameObject go = new GameObject("GameplayController");
            // Deactivated while the multiplayer controller is added as a GameplayController and
            // its fields are set, so its Awake sees them all.
            go.SetActive(false);
            GameplayController controller = go.AddComponent<MultiplayerGameplayController>();
            controller.nameFrame = nameFrame;
            controller.playerIndicator = new GameObject("Circle");
            controller.serveIndicator = new GameObject("ServeIndicator");
            controller.marker = new GameObject("Marker");
            go.SetActive(true);
        }

        /// <summary>
        /// One touch over three frames: it begins at (640, 360), then moves to and ends at (640,
        /// 660), 300 pixels along y.
        /// </summary>
        private static void Flick()
        {
            foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
            {
                Engine.SetTouch(0, phase == TouchPhase.Began ? new Vector2(640, 360) : new Vector2(640, 660), phase);
                Engine.Step();
            }
        }

        // The game joins the peer's room as the guest, and the peer starts the match; it serves first.
        private Peer StartMatchAsGuest()
        {
            // A further handler is added on top of the constructor's. It builds the loading screen
            // and the match scene when they load.
            Engine.SceneLoaded += name =>
            {
                if (name == "LoadingScene")
                {
                    new GameObject("Loading").AddComponent<Image>();
                    LoadingController loading = new GameObject("LoadingController").AddComponent<LoadingController>();
                    loading.loadingImage = new List<Sprite> { Resources.Load<Sprite>("Textures/LoadingPicture") };
                    loading.loadingBar = new GameObject("LoadingBar", typeof(RectTransform)).GetComponent<RectTransform>();
                }
                if (name == "InGameMultiplayerScene") BuildMatch();
            };
            EnterLobby(GameMode.LAN);
            Peer host = NewPeer("LAN");
            host.Send("CREATE", "Court");
            host.Expect("CREATED");
            // A random join puts the game into the peer's only room. The game sends its character
            // first, which is checked before the peer answers.
            Press(LobbyButtonType.RandomJoin);
            Assert.Equal(DataManager.Instance.GetPlayerStringData(), host.ExpectEvent(MultiplayerEventType.PLAYERMODEL));
            host.SendEvent(MultiplayerEventType.PLAYERMODEL, PeerCharacter);
            host.SendEvent(MultiplayerEventType.STADIUM, "3");
            host.SendEvent(MultiplayerEventType.GAMEDATA, "11|0");
            Until(() => view.nextButton.gameObject.activeSelf);
            Assert.Equal("Peer Player", view.p1Name.text);
            view.nextButton.onClick.Invoke();
            host.ExpectEvent(MultiplayerEventType.PLAYERSTATE);
            // Set before LOADGAME so that the match starts with a single game to win.
            DataManager.Instance.GetGameData().MaxWinningCount = 1;   // one game, for a short match
            host.SendEvent(MultiplayerEventType.LOADGAME, string.Empty);
            Until(() => Application.loadedLevelName == "InGameMultiplayerScene");
            // STARTER is sent only once the match scene is loaded, so the new scene's controller
            // receives it.
            host.SendEvent(MultiplayerEventType.STARTER, "1");
            return host;
        }

        [Fact]
        public void TheGuestPlaysFromItsSideAndTheMatchScoresWhatThePeersShotsImply()
        {
            string mine = DataManager.Instance.GetPlayerStringData();
            Peer host = StartMatchAsGuest();

            // Who wins each point: the peer's shots land in the guest's court (P) or out of it (G).
            string points = "PPGGGGGGGGGGG";
            int peerScore = 0;
            bool isPeerServing = true;
            foreach (char point in points)
            {
                // The game announces each point with TAPSTART or ROUNDOVER. The peer echoes the
                // event back with its type and data, as a host would.
                string[] ready = host.ExpectAny(MultiplayerEventType.TAPSTART, MultiplayerEventType.ROUNDOVER);
                host.Send("SEND", ready[1], ready[2]);
                Transform me = GameObject.Find("Player").transform;
                Assert.True(me.position.z > 0 && me.transform.rotation == Quaternion.Euler(0, 180, 0), "the guest plays from the positive side");
                // Worked example: for the first serve peerScore is 0, so x = -1; after the peer's
                // first point it is 1, so x = 1.
                float x = peerScore % 2 == 0 ? -1f : 1f;   // the diagonal service court of the peer's serve
                if (!isPeerServing)
                {
                    // When the guest serves, it flicks until the game sends something. That line
                    // must be its HITBALL, and the peer's shot is then a return at x = 0.
                    Until(() => { Flick(); return host.Pending(); });
                    host.ExpectEvent(MultiplayerEventType.HITBALL);
                    x = 0f;
                }
                host.SendEvent(MultiplayerEventType.HITBALL, string.Join("|", "5", "1", "True", "1", "1", "-3",
                    point == 'P' ? x.ToString() : "0", point == 'P' ? "3.5" : "7.5", "1", "-3"));
                // The game reports each landing with TOUCHGROUND "False".
                Assert.Equal("False", host.ExpectEvent(MultiplayerEventType.TOUCHGROUND));
                // The winner of a point serves the next one.
                isPeerServing = point == 'P';
                if (point == 'P') peerScore++;
            }

            Until(() => SceneManager.GetInstance().GetNextLevel() == "ResultScene");
            GameData data = DataManager.Instance.GetGameData();
            // From the points string: 'G' occurs 11 times and 'P' twice, so the score is 11 to 2
            // in the only game.
            Assert.Equal(new[] { 11, 2 }, new[] { data.player.Score[0], data.opponent.Score[0] });
            Assert.Equal(PlayerType.PLAYER2, DataManager.Instance.WinnerType);
            Assert.Equal(PlayerType.PLAYER2, DataManager.Instance.JoinAsType);
            // Field 2 of the game's own exchange string is its full name, which is now stored as
            // PLAYER2.
            Assert.Equal(mine.Split('|')[2], DataManager.Instance.GetCharacterData(PlayerType.PLAYER2).FullName);
            // Relaunch reloads the saved data, so the two counts show the win was persisted.
            Relaunch();
            Assert.Equal(1, PlayerDataManager.Instance.characterData.multiplayerWin);
            Assert.Equal(1, PlayerDataManager.Instance.gameplayData.totalWin);
        }
    
        [Fact]
        public void AMatchTheOtherPlayerLeavesGoesBackToTheLobbyUncounted()
        {
            Peer host = StartMatchAsGuest();
            host.ExpectEvent(MultiplayerEventType.TAPSTART);
            host.Send("LEAVE");
            Until(() => Application.loadedLevelName == "MultiplayerLobby");
            Assert.False(MultiplayerManager.Instance.IsInRoom);
            Assert.Equal(0, PlayerDataManager.Instance.gameplayData.totalGamePlayed);
        }
    }
}
