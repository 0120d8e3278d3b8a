/*
 * Stand-in for the game's multiplayer server, the room service that LAN and online play reach.
 * It listens on 127.0.0.1 only, keeps each lobby's two-player rooms and relays a player's events
 * to the other player of the room. One text line per message, fields split by tabs:
 *   LOBBY name   -> CONNECTED                 enters a lobby ("LAN" or an online region)
 *   LIST         -> ROOMS name...             the lobby's rooms that wait for a second player
 *   CREATE name  -> CREATED name | FAILED     a name free in the lobby; the creator hosts it
 *   JOIN name    -> JOINED name | FAILED      the host gets ENTERED
 *   RANDOM       -> JOINED name | FAILED      any waiting room of the lobby
 *   LEAVE        -> LEFT                      the other gets CLOSED when the host left, else PLAYERLEFT
 *   SEND data    -> the other gets EVENT data
 * A dropped connection leaves its room as LEAVE does. Run alone: GameServer [port].
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer
{
    private class Client
    {
        public TcpClient socket;
        public StreamWriter writer;
        public string lobby;
        public Room room;
    }

    private class Room
    {
        public string lobby;
        public string name;
        public Client host;
        public Client guest;
    }

    private readonly TcpListener listener;
    private readonly List<Room> rooms = new List<Room>();
    private readonly List<Client> clients = new List<Client>();
    private readonly object gate = new object();

    public int Port { get; private set; }

    /// <summary>Listens on 127.0.0.1 at the port (0: any free one, then read Port).</summary>
    public GameServer(int _port)
    {
        listener = new TcpListener(IPAddress.Loopback, _port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public static void Main(string[] _args)
    {
        GameServer server = new GameServer(_args.Length > 0 ? int.Parse(_args[0]) : 7777);
        Console.WriteLine("Game server on 127.0.0.1:" + server.Port + "; Enter stops it.");
        Console.ReadLine();
        server.Stop();
    }

    public void Stop()
    {
        listener.Stop();
        lock (gate)
        {
            foreach (Client c in clients.ToArray()) c.socket.Close();
        }
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                Client client = new Client { socket = listener.AcceptTcpClient() };
                client.writer = new StreamWriter(client.socket.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                lock (gate) clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException)
        {
            // stopped
        }
    }

    private void Serve(Client _client)
    {
        try
        {
            StreamReader reader = new StreamReader(_client.socket.GetStream(), Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] parts = line.Split(new[] { '\t' }, 2);
                lock (gate) Handle(_client, parts[0], parts.Length > 1 ? parts[1] : string.Empty);
            }
        }
        catch (Exception)
        {
            // dropped or stopped
        }
        lock (gate)
        {
            Leave(_client);
            clients.Remove(_client);
        }
        _client.socket.Close();
    }

    private void Handle(Client _client, string _command, string _arg)
    {
        switch (_command)
        {
            case "LOBBY":
                Leave(_client);
                _client.lobby = _arg;
                Send(_client, "CONNECTED");
                break;
            case "LIST":
                List<string> names = new List<string> { "ROOMS" };
                foreach (Room r in rooms)
                {
                    if (r.lobby == _client.lobby && r.guest == null) names.Add(r.name);
                }
                Send(_client, string.Join("\t", names));
                break;
            case "CREATE":
                if (_client.lobby == null || _client.room != null || _arg.Length == 0 || rooms.Exists(r => r.lobby == _client.lobby && r.name == _arg))
                {
                    Send(_client, "FAILED");
                    break;
                }
                _client.room = new Room { lobby = _client.lobby, name = _arg, host = _client };
                rooms.Add(_client.room);
                Send(_client, "CREATED\t" + _arg);
                break;
            case "JOIN":
            case "RANDOM":
                Room room = _client.room != null ? null : rooms.Find(r => r.lobby == _client.lobby && r.guest == null && (_command == "RANDOM" || r.name == _arg));
                if (room == null)
                {
                    Send(_client, "FAILED");
                    break;
                }
                room.guest = _client;
                _client.room = room;
                Send(_client, "JOINED\t" + room.name);
                Send(room.host, "ENTERED");
                break;
            case "LEAVE":
                Leave(_client);
                Send(_client, "LEFT");
                break;
            case "SEND":
                Room own = _client.room;
                Client other = own == null ? null : own.host == _client ? own.guest : own.host;
                if (other != null) Send(other, "EVENT\t" + _arg);
                break;
        }
    }

    private void Leave(Client _client)
    {
        Room room = _client.room;
        if (room == null) return;
        _client.room = null;
        if (room.host == _client)
        {
            rooms.Remove(room);
            if (room.guest != null)
            {
                room.guest.room = null;
                Send(room.guest, "CLOSED");
            }
        }
        else
        {
            room.guest = null;
            Send(room.host, "PLAYERLEFT");
        }
    }

    private static void Send(Client _client, string _line)
    {
        try
        {
            _client.writer.WriteLine(_line);
        }
        catch (Exception)
        {
            // the reader of that client drops it
        }
    }
}
