/*
 * The game's link to the multiplayer server, whose address is the setting Data/Multiplayer/Server
 * ("host:port"). Connect enters a lobby ("LAN" or an online region); there rooms are created,
 * listed, joined by name or at random and left, and SendEvent hands an event with its text to the
 * other player of the room. What the server answers is read each frame and reported on the main
 * thread: OnMessage with a MultiplayerMessage, OnRoomList with the rooms waiting for a player and
 * OnEvent with the other player's events (kept while a scene loads and nothing listens). A request left unanswered reports the time-out levels
 * 1 to 3 after 10, 20 and 30 seconds; the third drops the connection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Lazily created singleton that lasts across scene loads; the socket is read only from Update, so
/// OnRoomList and OnEvent are raised from Update, while OnMessage can also come from inside a
/// caller's own Send.
/// </summary>
public class MultiplayerManager : MonoBehaviour
{
    private static MultiplayerManager instance;

    public static MultiplayerManager Instance
    {
        get
        {
            // The first access builds its own GameObject, and DontDestroyOnLoad keeps it alive
            // while scenes change, together with its connection and its queued events.
            if (instance == null)
            {
                GameObject go = new GameObject("~MultiplayerManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MultiplayerManager>();
            }
            return instance;
        }
    }

    public Action<MultiplayerMessage> OnMessage;
    public Action<List<string>> OnRoomList;
    /// <summary>
    /// Listeners add themselves with += and remove themselves on teardown; while OnEvent is null,
    /// incoming events are queued instead of delivered.
    /// </summary>
    public Action<MultiplayerEventType, string> OnEvent;

    private TcpClient client;
    private Task connecting;
    private NetworkStream stream;
    /// <summary>
    /// A stateful decoder holds a UTF-8 sequence that is split between two reads until its
    /// remaining bytes arrive.
    /// </summary>
    private Decoder decoder = Encoding.UTF8.GetDecoder();
    /// <summary>
    /// Text received but not yet ended by a newline; Receive cuts complete lines from its front.
    /// </summary>
    private StringBuilder received = new StringBuilder();
    private byte[] buffer = new byte[4096];
    /// <summary>
    /// UTF-8 yields at most one char per byte, so decoding up to 4096 bytes always fits these 4096
    /// chars.
    /// </summary>
    private char[] chars = new char[4096];

    // Events that come while no scene listens (one loading) wait for the next listener.
    private List<string[]> pendingEvents = new List<string[]>();

    /// <summary>
    /// Start time of the pending request, or -1 when nothing is awaited; timeOutLevel is the
    /// highest level already reported for it, so each level is reported once.
    /// </summary>
    private float requestTime = -1;
    private int timeOutLevel;

    private string lobby;
    public string Lobby { get { return lobby; } }

    private string roomName;
    public string RoomName { get { return roomName; } }

    private bool isConnected;
    public bool IsConnected { get { return isConnected; } }

    private bool isInRoom;
    public bool IsInRoom { get { return isInRoom; } }

    private bool isHost;
    public bool IsHost { get { return isHost; } }

    /// <summary>
    /// Drops any earlier connection first, then starts a non-blocking connect that Update finishes.
    /// "host:port" splits into the host at [0] and the port at [1]; the time-out clock starts now
    /// and stops when the server answers CONNECTED.
    /// </summary>
    public void Connect(string _lobby)
    {
        Disconnect();
        lobby = _lobby;
        string[] address = Resources.Load<TextAsset>("Data/Multiplayer/Server").text.Trim().Split(':');
        client = new TcpClient();
        connecting = client.ConnectAsync(address[0], int.Parse(address[1]));
        StartRequest();
    }

    /// <summary>
    /// Resets the connection state so that Connect can start again; it raises no message itself,
    /// and its callers report one where needed.
    /// </summary>
    public void Disconnect()
    {
        if (client != null)
        {
            client.Close();
        }
        client = null;
        connecting = null;
        stream = null;
        requestTime = -1;
        received.Length = 0;
        decoder.Reset();
        pendingEvents.Clear();
        isConnected = false;
        isInRoom = false;
    }

    /// <summary>
    /// Room requests go through Request, so each one starts the time-out clock, which the reply
    /// CREATED, JOINED, FAILED or ROOMS stops.
    /// </summary>
    public void CreateRoom(string _name)
    {
        Request("CREATE\t" + _name);
    }

    public void JoinRoom(string _name)
    {
        Request("JOIN\t" + _name);
    }

    public void JoinRandomRoom()
    {
        Request("RANDOM");
    }

    public void RefreshRoomList()
    {
        Request("LIST");
    }

    /// <summary>
    /// Leaving starts no clock and clears isInRoom at once; the room's queued events are dropped so
    /// they cannot reach the next scene's listener.
    /// </summary>
    public void LeaveRoom()
    {
        isInRoom = false;
        pendingEvents.Clear();
        Send("LEAVE");
    }

    /// <summary>
    /// The type travels as its integer value and is cast back on the other side; a tab or newline
    /// inside _data changes how the receiver splits the line.
    /// </summary>
    public void SendEvent(MultiplayerEventType _type, string _data)
    {
        Send("SEND\t" + (int)_type + "\t" + _data);
    }

    /// <summary>
    /// Each frame it finishes a pending connect, reads and handles complete lines, delivers events
    /// queued while nobody listened, then checks the time-out.
    /// </summary>
    void Update()
    {
        if (connecting != null && connecting.IsCompleted)
        {
            if (connecting.IsFaulted)
            {
                Disconnect();
                Report(MultiplayerMessage.OnMultiplayerFailedConnect);
                return;
            }
            connecting = null;
            stream = client.GetStream();
            // The lobby is sent as the first line once the stream exists; the server's CONNECTED
            // reply then sets IsConnected.
            Send("LOBBY\t" + lobby);
        }

        Receive();

        // OnEvent is checked again on each pass, so a listener that removes itself while handling
        // an event leaves the rest queued in arrival order.
        while (OnEvent != null && pendingEvents.Count > 0)
        {
            string[] line = pendingEvents[0];
            pendingEvents.RemoveAt(0);
            Handle(line);
        }

        if (requestTime >= 0)
        {
            // Counts whole 10-second steps since the request: 25 seconds gives level 2, reported
            // as OnMultiplayerTimeOutLevel1 + 1, which relies on the three levels following each
            // other in the enum. A long frame can jump straight to a higher level and report only
            // that one.
            int level = (int)((Time.realtimeSinceStartup - requestTime) / 10);
            if (level > timeOutLevel)
            {
                timeOutLevel = level;
                if (level >= 3)
                {
                    // At level 3 the connection is dropped before the report; Disconnect sets
                    // requestTime to -1, so no further level follows.
                    Disconnect();
                }
                Report(MultiplayerMessage.OnMultiplayerTimeOutLevel1 + (level - 1));
            }
        }
    }

    void OnApplicationQuit()
    {
        Disconnect();
    }

    private void StartRequest()
    {
        requestTime = Time.realtimeSinceStartup;
        timeOutLevel = 0;
    }

    private void Request(string _line)
    {
        StartRequest();
        Send(_line);
    }

    /// <summary>
    /// Lines go out as newline-terminated UTF-8. With no stream, either before the connect
    /// completes or after a drop, the line is discarded, and a failed write counts as a lost
    /// connection.
    /// </summary>
    private void Send(string _line)
    {
        if (stream == null)
        {
            return;
        }
        try
        {
            byte[] bytes = Encoding.UTF8.GetBytes(_line + "\n");
            stream.Write(bytes, 0, bytes.Length);
        }
        catch (Exception)
        {
            Lost();
        }
    }

    /// <summary>
    /// Reads only while Poll reports data, so the frame never blocks, then splits the gathered text
    /// into lines and tab-separated fields. For example, "ROOMS\tA\tB\n" becomes ROOMS, A, B, and a
    /// trailing partial line waits in received for the next frame.
    /// </summary>
    private void Receive()
    {
        try
        {
            // Readable with nothing to read: the server closed the connection.
            while (stream != null && client.Client.Poll(0, SelectMode.SelectRead))
            {
                int count = stream.Read(buffer, 0, buffer.Length);
                if (count == 0)
                {
                    Lost();
                    return;
                }
                received.Append(chars, 0, decoder.GetChars(buffer, 0, count, chars, 0));
            }
        }
        catch (Exception)
        {
            Lost();
            return;
        }

        int end;
        while ((end = received.ToString().IndexOf('\n')) >= 0)
        {
            string line = received.ToString(0, end);
            received.Remove(0, end + 1);
            Handle(line.Split('\t'));
        }
    }

    /// <summary>
    /// Dispatches one line by its first field and ignores unknown commands; only CONNECTED, ROOMS,
    /// CREATED, JOINED and FAILED stop the time-out clock.
    /// </summary>
    private void Handle(string[] _line)
    {
        switch (_line[0])
        {
            case "CONNECTED":
                requestTime = -1;
                isConnected = true;
                Report(MultiplayerMessage.OnMultiplayerServerConnected);
                break;
            case "ROOMS":
                requestTime = -1;
                if (OnRoomList != null)
                {
                    // Skips the command field, so the list holds only the room names that follow
                    // it.
                    OnRoomList(new List<string>(_line).GetRange(1, _line.Length - 1));
                }
                break;
            case "CREATED":
            case "JOINED":
                requestTime = -1;
                isInRoom = true;
                // Only the room's creator becomes host; JOINED makes this side the guest.
                isHost = _line[0] == "CREATED";
                roomName = _line[1];
                Report(isHost ? MultiplayerMessage.OnMultiplayerCreateRoom : MultiplayerMessage.OnMultiplayerJoinRoom);
                break;
            case "FAILED":
                requestTime = -1;
                Report(MultiplayerMessage.OnMultiplayerFailedConnect);
                break;
            // Gives the same message as JOINED but changes no state.
            case "ENTERED":
                Report(MultiplayerMessage.OnMultiplayerJoinRoom);
                break;
            case "LEFT":
                Report(MultiplayerMessage.OnMultiplayerLeftRoom);
                break;
            case "PLAYERLEFT":
                Report(MultiplayerMessage.OnMultiplayerPlayerDisconnected);
                break;
            case "CLOSED":
                isInRoom = false;
                Report(MultiplayerMessage.OnMultiplayerCloseRoom);
                break;
            case "EVENT":
                // With no listener, the whole line is kept and later replayed through Handle from
                // Update once one subscribes.
                if (OnEvent == null)
                {
                    pendingEvents.Add(_line);
                }
                else
                {
                    OnEvent((MultiplayerEventType)int.Parse(_line[1]), _line[2]);
                }
                break;
        }
    }

    /// <summary>
    /// Every read or write failure ends here: the state is reset and listeners hear
    /// OnMultiplayerServerDisconnected.
    /// </summary>
    private void Lost()
    {
        Disconnect();
        Report(MultiplayerMessage.OnMultiplayerServerDisconnected);
    }

    private void Report(MultiplayerMessage _message)
    {
        if (OnMessage != null)
        {
            OnMessage(_message);
        }
    }
}
