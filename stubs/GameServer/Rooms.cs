// Stand-in for the game's servers: the fishing rooms (seats, fish on paths, shots, hits, skills, room prizes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    internal partial class Room
    {
        class LiveFish { public string Id, Type, Path; public int Value, Hits, Need; public DateTime Gone; }

        public readonly Server Srv;
        public readonly int Type;
        public readonly Tables.Scene Scene;
        public readonly Session[] Seats = new Session[4];
        public readonly Dictionary<string, int> Bullets = new Dictionary<string, int>();
        readonly Dictionary<string, LiveFish> fish = new Dictionary<string, LiveFish>();
        int nextFish = 1, spawnIn;
        public bool Formation;
        public DateTime FormationAt = DateTime.Now.AddSeconds(FormationEvery);
        const int FormationEvery = 180, FormationLength = 20, SpawnEvery = 3, FishLife = 40, OnlineEvery = 180, BriberyShots = 300;

        public Room(Server s, int type) { Srv = s; Type = type; Scene = s.Data.Scenes[type]; }

        public int Free { get { return Array.IndexOf(Seats, null); } }
        public IEnumerable<Session> People { get { return Seats.Where(x => x != null); } }

        /// <summary>Seats a user: its own into_ship first, then one per user already seated; the others get the joiner's.</summary>
        public void Join(Session s)
        {
            int seat = Free;
            Seats[seat] = s;
            s.Room = this;
            s.Seat = seat;
            s.Shots = 0;
            s.OnlineAt = DateTime.Now.AddSeconds(OnlineEvery);
            s.Send("into_ship", Seated(s));
            foreach (Session o in People.Where(o => o != s)) s.Send("into_ship", Seated(o));
            Others(s, "into_ship", Seated(s));
            s.Send("online_prize_start", "prize_status", 1, "coin", OnlineCoin(s.User), "time", OnlineEvery * 1000);
            Bribery(s);
            if (Pk != null) PkJoined(s);
            if (Scene.Pvp) { s.PvpLeft = PvpBullets; s.PvpScore = 0; PvpUpdate(s); }
        }

        object[] Seated(Session s)
        {
            var head = new object[] { "status", 1, "room_type", Type, "ship_number", s.Seat, "formation", Formation ? 1 : 0, "next_time", (int)Math.Max(0, (FormationAt - DateTime.Now).TotalMilliseconds),
                "skill_layout", Session.Json(new[] { "Lock", "Auto", "Mutiple", "Rage", "Diamond", "Triple" }.Select(k => new { propId = k, status = 0 })),
                "torpedo_hit_count", Session.Json(Enumerable.Range(1, 5).Select(n => new { id = "Level" + n, count = 2 + n })) };
            return head.Concat(Commands.UserInfo(Srv, s.User)).ToArray();
        }

        public void Leave(Session s)
        {
            if (s.Seat >= 0 && Seats[s.Seat] == s)
            {
                if (Pk != null && s.User != null && Pk.Hp.ContainsKey(s.User.Id)) Pk.Hp[s.User.Id] = 0;
                Send("left_ship", "user_id", s.User == null ? "" : s.User.Id);
                Seats[s.Seat] = null;
            }
            s.Room = null;
            s.Seat = -1;
            s.Skill.Clear();
            if (!People.Any()) Srv.Rooms.Remove(this);
        }

        public void Send(string type, params object[] kv)
        {
            foreach (Session s in People) s.Send(type, kv);
        }

        public void Others(Session from, string type, params object[] kv)
        {
            foreach (Session s in People) if (s != from) s.Send(type, kv);
        }

        /// <summary>Once a second: fish leave at the end of their path, new groups come every few seconds, formations now and then; room prizes.</summary>
        public void Tick()
        {
            DateTime now = DateTime.Now;
            foreach (LiveFish f in fish.Values.Where(f => f.Gone < now).ToList()) fish.Remove(f.Id);
            if (Pk != null && !PkTick()) return;
            if (!Formation && now >= FormationAt)
            {
                Formation = true;
                FormationAt = now.AddSeconds(FormationLength);
                Send("fish_formation_start", "next_time", FormationLength * 1000);
                for (int i = 0; i < 4; i++) Spawn();
            }
            else if (Formation && now >= FormationAt)
            {
                Formation = false;
                FormationAt = now.AddSeconds(FormationEvery);
                Send("fish_formation_end");
            }
            if (!Formation && --spawnIn <= 0)
            {
                spawnIn = SpawnEvery;
                Spawn();
            }
            foreach (Session s in People.ToList())
            {
                if (s.OnlineAt != DateTime.MinValue && now >= s.OnlineAt)
                {
                    s.OnlineAt = DateTime.MinValue;
                    s.User.OnlinePrizeId++;
                    s.Send("online_prize_ready", "id", s.User.OnlinePrizeId);
                }
                if (s.User.Bullet < Scene.Min && s.HelpToken == null && s.User.Mark("help") < 3 && now >= s.HelpAt)
                {
                    s.HelpToken = Guid.NewGuid().ToString("N");
                    s.Send("help_coin_status", "token", s.HelpToken, "coin", HelpCoin, "count", 3 - s.User.Mark("help"));
                }
            }
        }

        public const int HelpCoin = 2000;
        public static int OnlineCoin(User u) { return 500 * Math.Max(1, u.Level); }

        public void Bribery(Session s)
        {
            bool got = s.User.Mark("bribery") == 1;
            s.Send("bribery_status", "prize_status", got ? 3 : s.Shots >= BriberyShots ? 2 : 1, "now_bullet", Math.Min(s.Shots, BriberyShots), "max_bullet", BriberyShots, "time", 0);
        }

        public bool BriberyReady(Session s) { return s.Shots >= BriberyShots; }

        /// <summary>A group of one fish type on one path: as many fish as the path has lanes, fewer for big fish.</summary>
        void Spawn()
        {
            Tables d = Srv.Data;
            if (d.Fishes.Count == 0 || d.Paths.Count == 0) return;
            Tables.Fish type = d.Fishes[Srv.Rand.Next(d.Fishes.Count)];
            var path = d.Paths.ElementAt(Srv.Rand.Next(d.Paths.Count));
            int count = Math.Max(1, Math.Min(path.Value, type.Value >= 20 ? 1 : 1 + Srv.Rand.Next(path.Value)));
            var ids = new List<string>();
            for (int i = 0; i < count; i++)
            {
                var f = new LiveFish { Id = Type + "_" + nextFish++, Type = type.Id, Path = path.Key, Value = type.Value, Gone = DateTime.Now.AddSeconds(FishLife) };
                f.Need = 1 + f.Value / 5 + Srv.Rand.Next(1 + f.Value / 5);
                fish[f.Id] = f;
                ids.Add(f.Id);
            }
            Send("refresh_dragon", "fish_id", type.Id, "path", path.Key, "ids", string.Join(",", ids), "signs", string.Join(",", ids.Select(x => "0")));
        }

        /// <summary>A bullet hit a fish: the fish dies after enough hits and pays its value times the gun value (twice with the diamond skill).</summary>
        public void Hit(Session s, string fishId, string bulletId)
        {
            int gun;
            LiveFish f;
            if (bulletId == null || !Bullets.TryGetValue(bulletId, out gun)) return;
            Bullets.Remove(bulletId);
            if (!fish.TryGetValue(fishId ?? "", out f) || ++f.Hits < f.Need) return;
            Kill(s, new[] { f }, gun * (Commands.SkillOn(s, 4) ? 2 : 1), "fish_dead");
        }

        /// <summary>Torpedo: the fish named that are still here die at once and pay the torpedo's power.</summary>
        public void Torpedo(Session s, string fishIds, int power)
        {
            var dead = (fishIds ?? "").Split(',').Where(fish.ContainsKey).Select(id => fish[id]).ToList();
            long coin = Kill(s, dead, power, null);
            Send("hit_torpedo_single", "status", 0, "user_id", s.User.Id, "fish_ids", string.Join(",", dead.Select(x => x.Id)), "coin", coin, "ext_coin", 0);
        }

        long Kill(Session s, IEnumerable<LiveFish> dead, int gun, string report)
        {
            User u = s.User;
            long all = 0;
            foreach (LiveFish f in dead)
            {
                fish.Remove(f.Id);
                long prize = (long)f.Value * gun;
                all += prize;
                if (Scene.Pvp) s.PvpScore += prize; else u.Bullet += prize;
                if (f.Value >= 100) foreach (Session o in Srv.Sessions.Where(x => x.User != null)) o.Send("broadcast", "user_name", u.Nick, "content", u.Nick + " 捕获大鱼，获得 " + prize + " 金币！");
                bool lottery = f.Value >= 20 && u.LotteryHit < Commands.LotteryLimit;
                if (lottery) { u.LotteryHit++; u.LotteryPrize += (int)Math.Min(int.MaxValue / 2, prize / 10); }
                if (Pk != null) PkScore(s, prize);
                if (report == null) continue;
                var kv = new object[] { "user_id", u.Id, "fish_id", f.Id, "coin", prize, "diamond", 0, "ratio", f.Value, "items", "[]", "exp", f.Value };
                Others(s, report, kv);
                s.Send(report, kv.Concat(new object[] { "coin_fish_hit", u.LotteryHit, "coin_fish_prize", u.LotteryPrize, "coin_fish_hit_limit", Commands.LotteryLimit }).ToArray());
            }
            Send("bullet_update", "user_id", u.Id, "value", u.Bullet);
            if (Scene.Pvp) foreach (Session p in People) PvpUpdate(p);
            Commands.Count(s, "kills", dead.Count());
            Commands.AddExp(s, dead.Sum(f => f.Value));
            return all;
        }

        public static Room For(Server srv, int type)
        {
            Room r = srv.Rooms.FirstOrDefault(x => x.Type == type && x.Pk == null && x.Free >= 0);
            if (r == null) srv.Rooms.Add(r = new Room(srv, type));
            return r;
        }
    }

    internal static partial class Commands
    {
        public const int LotteryLimit = 5;

        public static bool SkillOn(Session s, int type) { DateTime t; return s.Skill.TryGetValue(type, out t) && t > DateTime.Now; }

        static readonly string[] SkillItems = { null, "TOOLSLOCK", "TOOLSAUTO", "TOOLSRAGE", "TOOLSDIAMOND" };

        static void RoomCommands(Dictionary<string, Handler> on)
        {
            on["check_into_ship"] = (s, m) =>
            {
                int st = IntoShipCheck(s, m.I("room_type"));
                s.Send("check_into_ship", "status", st, "room_type", m.I("room_type"), "desc", Refusal(st));
            };
            on["into_ship"] = (s, m) =>
            {
                int type = m.I("room_type");
                int st = IntoShipCheck(s, type);
                if (st != 0) { s.Send("into_ship", "status", st, "room_type", type, "desc", Refusal(st)); return; }
                LeaveGames(s);
                if (s.Room != null) s.Room.Leave(s);
                (s.Match ?? Room.For(s.Srv, type)).Join(s);
                s.Match = null;
            };
            on["left_ship"] = (s, m) =>
            {
                if (s.Room != null) s.Room.Leave(s); else s.Send("left_ship", "user_id", s.User.Id);
            };
            on["shoot"] = (s, m) =>
            {
                Room r = s.Room;
                int gun = m.I("bullet_type");
                if (r == null || gun <= 0 || gun > Math.Max(s.User.MaxGunValue, r.Scene.Min) || (r.Pk != null && !r.PkRunning)) return;
                // A shot costs what the client counts: the gun value times the room's and the battery's ratio, twice in rage, twice with the diamond gun.
                int cost = gun * r.Scene.Ratio * (int)s.Srv.Data.Battery(s.User.BatteryIndex)["gunRatio"] * (SkillOn(s, 3) ? 2 : 1) * (SkillOn(s, 4) ? 2 : 1);
                if (r.Scene.Pvp) { if (!r.PvpShot(s)) return; }
                else if (s.User.Bullet < cost) { s.Send("bullet_update", "user_id", s.User.Id, "value", s.User.Bullet); return; }
                else { s.User.Bullet -= cost; s.User.Spent += cost; r.Send("bullet_update", "user_id", s.User.Id, "value", s.User.Bullet); }
                if (++s.Shots == 300) r.Bribery(s);
                Commands.Count(s, "shots", 1);
                Commands.Count(s, "water", gun);
                if (r.Bullets.Count > 2000) r.Bullets.Clear();
                r.Bullets[m.S("bullet_id", "")] = gun;
                r.Others(s, "shoot", "user_id", s.User.Id, "bullet_type", gun, "direction", m.S("direction"), "bullet_id", m.S("bullet_id"));
            };
            on["hit"] = (s, m) => { if (s.Room != null) s.Room.Hit(s, m.S("fish_id"), m.S("bullet_id")); };
            on["lock_fish"] = (s, m) => { if (s.Room != null) s.Room.Others(s, "lock_fish", "user_id", s.User.Id, "fish_id", m.S("fish_id", "NULL")); };
            on["hit_torpedo_single"] = (s, m) =>
            {
                string item = m.S("torpedo_type", "");
                int n;
                if (s.Room == null || !item.StartsWith("TORPEDO_") || !int.TryParse(item.Substring(8), out n) || !s.User.UseItem(item, 1)) { s.Send("hit_torpedo_single", "status", 5, "user_id", s.User.Id); return; }
                s.Room.Torpedo(s, m.S("fish_ids"), 1000 * n);
                Bag(s);
            };
            on["shoot_torpedo"] = (s, m) => s.Send("shoot_torpedo", "status", s.Room == null ? 2 : 0, "user_id", s.User.Id);
            on["hit_torpedo"] = (s, m) => s.Send("hit_torpedo", "status", 2, "user_id", s.User.Id);
            on["rage_fire"] = (s, m) => s.Send("rage_fire", "status", SkillOn(s, 3) ? 0 : 2, "user_id", s.User.Id);
            on["skill_use"] = (s, m) =>
            {
                int t = m.I("skill_type");
                if (t < 1 || t > 4) { s.Send("skill_use", "status", 2, "user_id", s.User.Id, "skill_type", t); return; }
                int[] k = Skills[SkillItems[t]];
                if (!s.User.UseItem(SkillItems[t], 1))
                {
                    if (s.User.Diamond < k[1]) { s.Send("skill_use", "status", 251, "user_id", s.User.Id, "skill_type", t); return; }
                    s.User.Diamond -= k[1];
                    if (k[1] > 0) s.Send("diamond_update", "user_id", s.User.Id, "value", s.User.Diamond);
                }
                s.Skill[t] = k[0] == 0 ? DateTime.MaxValue : DateTime.Now.AddSeconds(k[0]);
                Tell(s, "skill_use", "status", 0, "user_id", s.User.Id, "skill_type", t);
            };
            on["skill_cancel"] = (s, m) =>
            {
                s.Skill.Remove(m.I("skill_type"));
                Tell(s, "skill_cancel", "user_id", s.User.Id, "skill_type", m.I("skill_type"));
            };
            on["chat"] = (s, m) => { if (s.Room != null) s.Room.Send("chat", "user_id", s.User.Id, "content", m.S("content", "")); };
            on["lottery"] = (s, m) =>
            {
                User u = s.User;
                if (u.LotteryHit < LotteryLimit) { s.Send("lottery", "status", 2, "coin_fish_hit", u.LotteryHit, "coin_fish_prize", u.LotteryPrize, "coin_fish_hit_limit", LotteryLimit); return; }
                int coin = u.LotteryPrize * (1 + Math.Max(0, m.I("lottery_type")));
                u.Bullet += coin;
                u.LotteryHit = 0;
                u.LotteryPrize = 0;
                s.Send("lottery", "status", 0, "coin", coin, "diamond", 0, "item", "NULL", "coin_fish_hit", 0, "coin_fish_prize", 0, "coin_fish_hit_limit", LotteryLimit);
                Tell(s, "bullet_update", "user_id", u.Id, "value", u.Bullet);
            };
            on["online_prize_get"] = (s, m) =>
            {
                if (s.Room == null || s.OnlineAt != DateTime.MinValue || m.I("id") != s.User.OnlinePrizeId) { s.Send("online_prize_get", "status", 2); return; }
                int coin = Room.OnlineCoin(s.User);
                s.User.Bullet += coin;
                s.OnlineAt = DateTime.Now.AddSeconds(180);
                s.Send("online_prize_get", "status", 0, "coin", coin);
                Tell(s, "bullet_update", "user_id", s.User.Id, "value", s.User.Bullet);
                s.Send("online_prize_start", "prize_status", 1, "coin", Room.OnlineCoin(s.User), "time", 180000);
            };
            on["bribery_receive"] = (s, m) =>
            {
                int st = s.User.Mark("bribery") == 1 ? 301 : s.Room == null || !s.Room.BriberyReady(s) ? 302 : 0;
                s.Send("bribery_receive", "status", st);
                if (st != 0) return;
                s.User.SetMark("bribery", 1);
                s.User.Bullet += 5000;
                Tell(s, "bullet_update", "user_id", s.User.Id, "value", s.User.Bullet);
                s.Room.Bribery(s);
            };
            on["receive_help_coin"] = (s, m) =>
            {
                if (s.HelpToken == null || m.S("token") != s.HelpToken) { s.Send("receive_help_coin", "status", 2, "coin", 0); return; }
                s.HelpToken = null;
                s.HelpAt = DateTime.Now.AddSeconds(30);
                s.User.SetMark("help", s.User.Mark("help") + 1);
                s.User.Bullet += Room.HelpCoin;
                s.Send("receive_help_coin", "status", 0, "coin", Room.HelpCoin);
                Tell(s, "bullet_update", "user_id", s.User.Id, "value", s.User.Bullet);
            };
        }

        static string Refusal(int status) { return status == 0 ? "" : status == 311 ? "炮值不在本房间范围内" : "房间不可进入"; }

        /// <summary>0 if the user may sit in this room type; PK rooms need a made match.</summary>
        static int IntoShipCheck(Session s, int type)
        {
            Tables.Scene sc;
            if (!s.Srv.Data.Scenes.TryGetValue(type, out sc)) return 2;
            if (sc.Pk) return s.Match != null && s.Match.Type == type ? 0 : 2;
            if (s.User.MaxGunValue < sc.Min) return 311;
            return 0;
        }
    }
}
