// Stand-in for the game's servers: the users kept in memory (guests by device id, accounts by name and password).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    internal class User
    {
        public string Id, Puid, Name, Nick, PassMd5, SecondPassMd5, Udid, Phone, PlatType, Token, CrossPass;
        public string IdName, IdCard; // the resident ID the user verified with (LoginHttp.IdVerify)
        public long Bullet, Diamond, Exp, Bank;
        public int Level = 1, Vip, MaxGunValue = 1, Avatar, BatteryIndex, Charm, Voucher, SumRecharge, Fails;
        public int Offby = 1, OffbyAuto, VipUpTaken, LotteryHit, LotteryPrize, PkScore, OnlinePrizeId, DialCount;
        public string EquipTorpedo, NewTask = new string('0', 30);
        public List<int> Armory = new List<int> { 0 };
        public Dictionary<int, string> Skins = new Dictionary<int, string>();
        public HashSet<string> OwnSkins = new HashSet<string>();
        public Dictionary<string, int> Items = new Dictionary<string, int>();
        public List<Mail> Mails = new List<Mail>();
        public List<string> Friends = new List<string>();
        public List<FriendRequest> Requests = new List<FriendRequest>();
        public List<string[]> Gives = new List<string[]>(), Exchanges = new List<string[]>();
        public HashSet<string> Done = new HashSet<string>();
        public Dictionary<string, int> Marks = new Dictionary<string, int>();
        public readonly Pond Pound = new Pond(), Pool = new Pond();
        public DateTime Registered = DateTime.Now, LastDay = DateTime.Today;
        public long Spent;
        public bool Fresh = true, Renamed, PkServer;
        public DateTime LastSeen;
        public Session Online;
        /// <summary>Signed in as its device, with no account.</summary>
        public bool Guest { get { return IsGuest(PlatType); } }
        public static bool IsGuest(string plat) { return plat == "3" || plat == "10" || plat == "11"; }

        public int ItemCount(string id) { int n; return Items.TryGetValue(id, out n) ? n : 0; }

        public void AddItem(string id, int n)
        {
            int c = ItemCount(id) + n;
            if (c > 0) Items[id] = c; else Items.Remove(id);
        }

        public bool UseItem(string id, int n)
        {
            if (n <= 0 || ItemCount(id) < n) return false;
            AddItem(id, -n);
            return true;
        }

        /// <summary>Day marks (prizes taken today etc.) reset when the day changes.</summary>
        public int Mark(string key)
        {
            if (LastDay != DateTime.Today) { LastDay = DateTime.Today; Marks.Clear(); }
            int v; return Marks.TryGetValue(key, out v) ? v : 0;
        }

        public void SetMark(string key, int v) { Mark(key); Marks[key] = v; }
    }

    internal class Mail
    {
        public string Id, FromId, FromName, FromPuid, Title, Content, Time;
        public int Type, Coin, Diamond;
        public bool Read, Got;
        public List<KeyValuePair<string, int>> Items = new List<KeyValuePair<string, int>>();
    }

    internal class FriendRequest
    {
        public string Id, FromId;
    }

    internal class Users
    {
        readonly Dictionary<string, User> byId = new Dictionary<string, User>();
        public readonly Dictionary<string, string> PhoneCodes = new Dictionary<string, string>();
        int next = 10000;

        public IEnumerable<User> All { get { return byId.Values; } }
        public int Count { get { return byId.Count; } }

        public User ById(string id) { User u; return id != null && byId.TryGetValue(id, out u) ? u : null; }
        public User ByPuid(string puid) { return byId.Values.FirstOrDefault(u => u.Puid == puid); }
        public User ByName(string name) { return byId.Values.FirstOrDefault(u => u.Name == name); }
        public User ByToken(string token) { return token == null ? null : byId.Values.FirstOrDefault(u => u.Token == token); }
        public User ByPhone(string phone) { return byId.Values.FirstOrDefault(u => u.Phone == phone); }

        // The starting purse, which the settings name as the newbie gift: the tutorial ends by showing it.
        public const int StartCoins = 10000, StartDiamonds = 20;

        /// <summary>A new user with the starting purse, marked for the tutorial (task flag [3]); its account name is the given one.</summary>
        public User Create(string name, string password, string plat, string nick, Tables data)
        {
            int n = next++;
            var u = new User
            {
                Id = n.ToString(), Puid = (n * 7 + 100000).ToString(), Name = name, PassMd5 = Md5(password), PlatType = plat,
                Nick = string.IsNullOrEmpty(nick) ? "渔友" + n : nick, Bullet = StartCoins, Diamond = StartDiamonds, MaxGunValue = 1, NewTask = "0001".PadRight(30, '0'),
            };
            u.Skins[0] = data.DefaultSkin(0);
            u.OwnSkins.Add(u.Skins[0]);
            Commands.Post(u, null, "欢迎", "欢迎来到渔场，附上新手礼物。", 5000, new KeyValuePair<string, int>("TOOLSLOCK", 2));
            byId[u.Id] = u;
            return u;
        }

        public static string Md5(string s)
        {
            if (s == null) return null;
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
        }

        public static bool SameMd5(string a, string b) { return a != null && b != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }
    }
}
