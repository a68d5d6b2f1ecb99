// Stand-in for the game's servers: the start of the program and its public start/stop API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace GameServer
{
    public static class Program
    {
        // dotnet run --project stubs/GameServer -- --http 17080 --tcp 17090
        public static void Main(string[] args)
        {
            int http = 17080, tcp = 17090;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--http") http = int.Parse(args[i + 1]);
                if (args[i] == "--tcp") tcp = int.Parse(args[i + 1]);
            }
            Server server = Server.Start(http, tcp);
            Console.WriteLine("[SERVER] login http://127.0.0.1:" + http + "/  game 127.0.0.1:" + tcp);
            var quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            server.Stop();
        }
    }

    /// <summary>
    /// One running server: login over HTTP and game over TCP, both on 127.0.0.1, all state in memory.
    /// Every handler runs under Gate, so the state needs no other lock.
    /// </summary>
    public class Server
    {
        public int HttpPort { get; private set; }
        /// <summary>The login server's address, under which it also serves its web pages.</summary>
        internal string Web { get { return "http://127.0.0.1:" + HttpPort + "/"; } }
        public int TcpPort { get; private set; }
        internal readonly object Gate = new object();
        internal readonly Users Users = new Users();
        internal readonly Dictionary<string, Order> Orders = new Dictionary<string, Order>();
        internal readonly List<Room> Rooms = new List<Room>();
        internal readonly Dictionary<int, RoundGame> Games = new Dictionary<int, RoundGame>();
        internal readonly Dictionary<int, Dictionary<Session, DateTime>> PkQueue = new Dictionary<int, Dictionary<Session, DateTime>>();
        internal readonly Dictionary<Session, DateTime> PvpQueue = new Dictionary<Session, DateTime>();
        internal long Pool;
        /// <summary>The small games open to everyone (the lobby's list); a test may close them.</summary>
        public int[] OpenSmallGames = { 1, 4, 5, 6, 7 };
        /// <summary>The PC clients a phone's scan signed in: client id -> game id.</summary>
        internal readonly Dictionary<string, string> PcLogins = new Dictionary<string, string>();
        /// <summary>Seconds between a room's fish tides, and from taking a seat until its online prize is ready; a test may shorten them.</summary>
        public int TideEvery = 180, OnlinePrizeEvery = 180;
        internal int PkSeconds = 120, PvpBullets = 300;
        internal readonly List<Session> Sessions = new List<Session>();
        internal readonly Random Rand = new Random();
        internal Tables Data;
        LoginHttp http;
        SocketServer socket;
        Timer tick;

        public static Server Start(int httpPort, int tcpPort)
        {
            var s = new Server { HttpPort = httpPort, TcpPort = tcpPort, Data = Tables.Load() };
            s.http = new LoginHttp(s, httpPort);
            s.socket = new SocketServer(s, tcpPort);
            s.tick = new Timer(_ => s.Tick(), null, 1000, 1000);
            return s;
        }

        public void Stop()
        {
            tick.Dispose();
            http.Stop();
            socket.Stop();
        }

        /// <summary>
        /// Marks a pending purchase order paid (what the payment platform's notice would do) and credits
        /// its user. Only a test calls this; without it every order stays unpaid.
        /// </summary>
        public bool ConfirmOrder(string orderId)
        {
            lock (Gate)
            {
                Order o;
                if (!Orders.TryGetValue(orderId, out o) || o.Paid) return false;
                o.Paid = true;
                User u = Users.ById(o.UserId);
                if (u != null) Commands.Credit(this, u, o);
                return true;
            }
        }

        /// <summary>The last code "sent by SMS" to a phone (the phone itself is a device), or null.</summary>
        public string PhoneCode(string phone)
        {
            lock (Gate) { string c; return Users.PhoneCodes.TryGetValue(phone, out c) ? c : null; }
        }

        /// <summary>
        /// An account the login server already holds (made by the web registration the client has closed),
        /// with the phone it is bound to, if any.
        /// </summary>
        public void AddAccount(string name, string password, string phone = null)
        {
            lock (Gate) Users.Create(name, password, "1", null, Data).Phone = phone;
        }

        /// <summary>The ids of the orders not paid yet, oldest first.</summary>
        public string[] PendingOrders()
        {
            lock (Gate) return Orders.Values.Where(o => !o.Paid).Select(o => o.Id).ToArray();
        }

        void Tick()
        {
            lock (Gate)
            {
                try
                {
                    foreach (Room r in Rooms.ToArray()) r.Tick();
                    foreach (RoundGame g in Games.Values) g.Tick();
                    Commands.MatchTick(this);
                }
                catch (Exception e) { Console.WriteLine("[SERVER] tick failed: " + e.Message); }
            }
        }
    }

    internal class Order
    {
        public string Id, UserId;
        public int Rmb, Coin, Diamond;
        public bool Paid;
    }
}
