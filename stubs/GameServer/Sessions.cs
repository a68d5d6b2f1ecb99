// Stand-in for the game's servers: the game socket, one JSON object of string values per line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    internal class SocketServer
    {
        readonly Server srv;
        readonly TcpListener listener;
        volatile bool running = true;

        public SocketServer(Server s, int port)
        {
            srv = s;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "game accept" }.Start();
        }

        void Accept()
        {
            while (running)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); } catch { return; }
                var s = new Session(srv, c);
                lock (srv.Gate) srv.Sessions.Add(s);
                new Thread(s.Read) { IsBackground = true, Name = "game session" }.Start();
            }
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
            Session[] all;
            lock (srv.Gate) all = srv.Sessions.ToArray();
            foreach (Session s in all) s.Close();
        }
    }

    /// <summary>A request: every value a string, missing keys read as null (or the default).</summary>
    internal class Msg : Dictionary<string, string>
    {
        public string S(string key, string def = null) { string v; return TryGetValue(key, out v) && v != null ? v : def; }
        public int I(string key, int def = 0) { int v; return int.TryParse(S(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def; }
        public long L(string key, long def = 0) { long v; return long.TryParse(S(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def; }
    }

    /// <summary>One client connection: the user it logged in as and the room seat it holds.</summary>
    internal class Session
    {
        public readonly Server Srv;
        public User User;
        public Room Room, Match;
        public int Seat = -1, Shots, PvpLeft, SmallGame;
        public long PvpScore;
        public bool Greeted, OffTable, Droid;
        public DateTime OnlineAt, HelpAt;
        public string HelpToken;
        public readonly Dictionary<int, DateTime> Skill = new Dictionary<int, DateTime>();
        readonly TcpClient client;
        readonly StreamWriter writer;

        public Session(Server s, TcpClient c)
        {
            Srv = s;
            client = c;
            writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
        }

        public void Read()
        {
            try
            {
                var reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0) continue;
                    var m = new Msg();
                    var json = new JsonTextReader(new StringReader(line)) { DateParseHandling = DateParseHandling.None };
                    foreach (var p in JObject.Load(json).Properties())
                        m[p.Name] = p.Value.Type == JTokenType.Null ? null : p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Formatting.None);
                    lock (Srv.Gate) Commands.Deal(this, m);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is JsonException) { }
            lock (Srv.Gate) Commands.Drop(this);
            Close();
        }

        /// <summary>Sends one message: type then key/value pairs; values go as invariant strings.</summary>
        public void Send(string type, params object[] kv)
        {
            var o = new JObject { ["type"] = type };
            for (int i = 0; i + 1 < kv.Length; i += 2) o[(string)kv[i]] = Str(kv[i + 1]);
            Write(o.ToString(Formatting.None));
        }

        public void Write(string line)
        {
            try { lock (writer) writer.WriteLine(line); } catch (Exception) { }
        }

        public void Close()
        {
            try { client.Close(); } catch (Exception) { }
        }

        public static string Str(object v)
        {
            if (v == null) return "";
            if (v is bool) return (bool)v ? "1" : "0";
            if (v is string) return (string)v;
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>Nested data travels as JSON text inside a string value.</summary>
        public static string Json(object o) { return JsonConvert.SerializeObject(o); }
    }

    internal delegate void Handler(Session s, Msg m);

    /// <summary>The command table: every type the client sends, filled by the area files.</summary>
    internal static partial class Commands
    {
        static readonly Dictionary<string, Handler> on = Build();

        static Dictionary<string, Handler> Build()
        {
            var d = new Dictionary<string, Handler>();
            Account(d);
            Lobby(d);
            Social(d);
            RoomCommands(d);
            Items(d);
            Shop(d);
            Pk(d);
            SmallGames(d);
            Ponds(d);
            return d;
        }

        public static void Deal(Session s, Msg m)
        {
            string type = m.S("type");
            Handler h;
            if (type == null || !on.TryGetValue(type, out h))
            {
                Console.WriteLine("[SERVER] unknown message: " + type);
                return;
            }
            // Only the token check may come before a login.
            if (s.User == null && type != "check_token" && type != "login" && type != "ping") return;
            try { h(s, m); }
            catch (Exception e) { Console.WriteLine("[SERVER] " + type + " failed: " + e.Message); }
        }

        public static void Drop(Session s)
        {
            if (s.Room != null) s.Room.Leave(s);
            LeaveGames(s);
            foreach (var q in s.Srv.PkQueue.Values) q.Remove(s);
            s.Srv.PvpQueue.Remove(s);
            s.Srv.Sessions.Remove(s);
            if (s.User != null && s.User.Online == s) { s.User.Online = null; s.User.LastSeen = DateTime.Now; }
        }
    }
}
