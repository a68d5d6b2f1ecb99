// Stand-in for the game's servers: PK matches (sign-up queue, PK rooms, hp and skills) and PVP sign-ups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    internal class PkState
    {
        public readonly HashSet<Session> Matched = new HashSet<Session>(), Ready = new HashSet<Session>();
        public readonly Dictionary<string, int> Hp = new Dictionary<string, int>();
        public readonly Dictionary<string, long> Score = new Dictionary<string, long>();
        public readonly Dictionary<string, List<string>> Skills = new Dictionary<string, List<string>>();
        public readonly Dictionary<string, DateTime> Shield = new Dictionary<string, DateTime>();
        public DateTime Made = DateTime.Now, Start = DateTime.MaxValue, End = DateTime.MaxValue;
        public bool Final, Over;
    }

    internal partial class Room
    {
        public PkState Pk;
        const int PkFinal = 30, PkCountdown = 3;
        static readonly int[] PkEnergy = { 100, 300, 600 };

        double Energy(Session s) { return Math.Round(Math.Min(1000, Pk.Score[s.User.Id] / 10.0), 1); }

        public bool PkRunning { get { return Pk != null && !Pk.Over && DateTime.Now >= Pk.Start; } }

        void PkJoined(Session s)
        {
            Pk.Hp[s.User.Id] = Commands.PkHp;
            Pk.Score[s.User.Id] = 0;
            Pk.Skills[s.User.Id] = new List<string>();
            Send("pk_match_update_hp", "user_id", s.User.Id, "hp", Commands.PkHp);
        }

        /// <summary>Starts when every matched player is ready (or 10 s after the match), ends after its time; true while fish should come.</summary>
        bool PkTick()
        {
            DateTime now = DateTime.Now;
            if (Pk.Start == DateTime.MaxValue)
            {
                if (Pk.Ready.Count < Pk.Matched.Count && now < Pk.Made.AddSeconds(10)) return false;
                Pk.Start = now.AddSeconds(PkCountdown);
                Pk.End = Pk.Start.AddSeconds(Srv.PkSeconds);
                Send("pk_match_start", "expectation_time", PkCountdown, "energy_level", string.Join(",", PkEnergy));
                return false;
            }
            if (Pk.Over || now < Pk.Start) return false;
            foreach (var sh in Pk.Shield.Where(x => x.Value <= now).ToList())
            {
                Pk.Shield.Remove(sh.Key);
                Send("pk_skill_buffer_end", "user_id", sh.Key, "skill_name", Srv.Data.PkSkills.First(k => k.Value == 3).Key);
            }
            if (!Pk.Final && now >= Pk.End.AddSeconds(-PkFinal))
            {
                Pk.Final = true;
                Send("pk_match_state", "state", 1, "left_time", PkFinal);
            }
            if (now >= Pk.End || Pk.Hp.Count(h => h.Value > 0) <= (Pk.Hp.Count > 1 ? 1 : 0)) { PkEnd(); return false; }
            return true;
        }

        void PkScore(Session s, long prize)
        {
            Pk.Score[s.User.Id] += prize;
            Send("pk_match_update_energy", "user_id", s.User.Id, "energy", Energy(s));
            if (Srv.Rand.Next(8) != 0 || Srv.Data.PkSkills.Count == 0) return;
            List<string> mine = Pk.Skills[s.User.Id];
            mine.Add(Srv.Data.PkSkills.Keys.ElementAt(Srv.Rand.Next(Srv.Data.PkSkills.Count)));
            Send("pk_skill_update", "user_id", s.User.Id, "skills", string.Join(",", mine));
        }

        /// <summary>Ranks by hp left, then score; the first wins the pool of entry fees as coins.</summary>
        void PkEnd()
        {
            Pk.Over = true;
            var rank = People.OrderByDescending(p => Pk.Hp[p.User.Id] > 0).ThenByDescending(p => Pk.Score[p.User.Id]).ToList();
            var list = rank.Select((p, i) =>
            {
                long prize = i == 0 ? 10000L * Math.Max(1, Pk.Matched.Count) : i == 1 ? 3000 : 0;
                p.User.Bullet += prize;
                p.User.PkScore += (int)Math.Min(int.MaxValue / 4, Pk.Score[p.User.Id]);
                return new
                {
                    seq = i + 1, shipNum = p.Seat, pkScore = (int)Math.Min(int.MaxValue, Pk.Score[p.User.Id]), groove = PkEnergy.Count(e => Energy(p) >= e), userName = p.User.Nick,
                    userId = p.User.Id, prizes = prize > 0 ? new[] { new { id = "COIN", count = (int)prize } } : new object[0], hp = Pk.Hp[p.User.Id], isFirstWin = i == 0
                };
            }).ToList();
            Send("pk_match_end", "list", Session.Json(list), "show_dial", 0, "dial_info", "[]", "show_jp", 0);
            if (rank.Count > 0) foreach (Session o in Srv.Sessions.Where(x => x.User != null))
                o.Send("barrage", "user_name", rank[0].User.Nick, "barrage_type", 2, "item_id", "COIN", "item_count", 10000 * Math.Max(1, Pk.Matched.Count), "desc", rank[0].User.Nick + " 赢得 PK 赛冠军");
            foreach (Session p in rank) Send("bullet_update", "user_id", p.User.Id, "value", p.User.Bullet);
        }

        int PvpBullets { get { return Srv.PvpBullets; } }

        void PvpUpdate(Session s)
        {
            var top = People.Select(p => p.PvpScore).OrderByDescending(x => x).Concat(Enumerable.Repeat(0L, 5)).Take(5);
            s.Send("pvp_update", "top_five", string.Join(",", top), "self_index", People.Count(p => p.PvpScore > s.PvpScore), "bullet", s.PvpLeft);
        }

        /// <summary>A PVP shot spends a match bullet, not coins; false when the match bullets are gone.</summary>
        public bool PvpShot(Session s)
        {
            if (s.PvpLeft <= 0) return false;
            s.PvpLeft--;
            PvpUpdate(s);
            if (People.All(p => p.PvpLeft <= 0)) PvpEnd();
            return true;
        }

        /// <summary>When every seat has fired its bullets: the places are paid from the sign-up's reward list.</summary>
        void PvpEnd()
        {
            Newtonsoft.Json.Linq.JToken info = Srv.Data.PvpOfRoom(Type);
            var rewards = info == null ? new KeyValuePair<string, int>[0] : Tables.Counts(info["rewardList"]);
            int place = 0;
            foreach (Session p in People.OrderByDescending(p => p.PvpScore).ToList())
            {
                if (place < rewards.Length && p.PvpScore > 0) { Commands.Give(p.User, rewards[place].Key, rewards[place].Value); p.User.PkScore += (int)Math.Min(int.MaxValue / 4, p.PvpScore); }
                place++;
                p.PvpScore = 0;
            }
            Send("pvp_end");
            foreach (Session p in People) Send("bullet_update", "user_id", p.User.Id, "value", p.User.Bullet);
        }

        /// <summary>Heal (effect 1) the caster, strike (2) the target or all others, shield (3) the caster for a while.</summary>
        public void PkSkill(Session s, string skill, string target)
        {
            List<string> mine = Pk.Skills[s.User.Id];
            int effect;
            if (!PkRunning || !Srv.Data.PkSkills.TryGetValue(skill ?? "", out effect) || !mine.Remove(skill)) { s.Send("pk_skill_use", "status", 2, "user_id", s.User.Id, "skill_name", skill); return; }
            var victims = effect != 2 ? new List<Session>() : People.Where(p => p != s && (string.IsNullOrEmpty(target) || p.User.Id == target) && Pk.Hp[p.User.Id] > 0 && !Pk.Shield.ContainsKey(p.User.Id)).ToList();
            Send("pk_skill_use", "status", 0, "user_id", s.User.Id, "skill_name", skill, "victims", string.Join(",", victims.Select(v => v.User.Id)), "cd", 5);
            Send("pk_skill_update", "user_id", s.User.Id, "skills", string.Join(",", mine));
            if (effect == 1)
            {
                int hp = Pk.Hp[s.User.Id] = Math.Min(Commands.PkHp, Pk.Hp[s.User.Id] + Commands.PkHp / 5);
                Send("pk_skill_hp", "user_id", s.User.Id, "skill_name", skill, "caster_id", s.User.Id, "hp", hp);
                Send("pk_match_update_hp", "user_id", s.User.Id, "hp", hp);
            }
            if (effect == 3)
            {
                Pk.Shield[s.User.Id] = DateTime.Now.AddSeconds(10);
                Send("pk_skill_buffer", "user_id", s.User.Id, "skill_name", skill, "caster_id", s.User.Id, "duration", 10);
            }
            foreach (Session v in victims)
            {
                int hp = Pk.Hp[v.User.Id] = Math.Max(0, Pk.Hp[v.User.Id] - Commands.PkHp / 5);
                Send("pk_skill_hp", "user_id", v.User.Id, "skill_name", skill, "caster_id", s.User.Id, "hp", hp);
                Send("pk_match_update_hp", "user_id", v.User.Id, "hp", hp);
                if (hp == 0) Send("pk_match_dead", "user_id", v.User.Id);
            }
        }
    }

    internal static partial class Commands
    {
        public const int PkHp = 1000;

        // Free PK: three free entries a day; PK and pro PK: a PK ticket a match. Both are taken when the match is made.
        static readonly Dictionary<int, string> PkTicket = new Dictionary<int, string> { { 11, null }, { 12, "TICKET_PK_ENTRY" }, { 13, "TICKET_PK_ENTRY" } };
        const int PkFreeADay = 3;

        static int PkEntries(User u, int type) { return PkTicket[type] == null ? PkFreeADay - u.Mark("pk_free") : u.ItemCount(PkTicket[type]); }

        // As the PK window reads it: 0 may sign up, -2 no ticket, -3 no free entry left today.
        static int PkStatus(User u, int type) { return PkEntries(u, type) > 0 ? 0 : PkTicket[type] == null ? -3 : -2; }

        /// <summary>Once a second: a PK queue makes a match at 4 players or after 10 s of waiting; PVP sign-ups go in after 5 s.</summary>
        public static void MatchTick(Server srv)
        {
            DateTime now = DateTime.Now;
            foreach (var q in srv.PkQueue.Where(q => q.Value.Count > 0).ToList())
            {
                if (q.Value.Count < 4 && now < q.Value.Min(x => x.Value).AddSeconds(10)) continue;
                var room = new Room(srv, q.Key) { Pk = new PkState() };
                srv.Rooms.Add(room);
                foreach (Session p in q.Value.Keys.Take(4).ToList())
                {
                    q.Value.Remove(p);
                    if (PkTicket[q.Key] != null) p.User.UseItem(PkTicket[q.Key], 1); else p.User.SetMark("pk_free", p.User.Mark("pk_free") + 1);
                    p.Match = room;
                    room.Pk.Matched.Add(p);
                    p.Send("pk_match_apply", "status", 0, "player_count", 4);
                    // A bot neither asks to enter nor says it is ready: it is seated and counted ready.
                    if (p.Droid) { room.Join(p); p.Match = null; room.Pk.Ready.Add(p); }
                }
            }
            foreach (var q in srv.PvpQueue.ToList())
                if (now >= q.Value.AddSeconds(5))
                {
                    srv.PvpQueue.Remove(q.Key);
                    q.Key.Send("signup_pvp", "status", 0, "user_count", srv.PvpQueue.Count + 1, "ready", 1);
                }
        }

        static void Pk(Dictionary<string, Handler> on)
        {
            on["pk_match_check_ticket"] = (s, m) => s.Send("pk_match_check_ticket", "index", 11, "list", Session.Json(PkTicket.Select(t => new
            {
                roomType = t.Key, type = t.Key, tickets = t.Value == null ? new object[0] : new object[] { new { id = t.Value, count = 1 } }, status = PkStatus(s.User, t.Key),
                pvpSignupInfoIndex = (int)s.Srv.Data.PvpOfRoom(t.Key)["index"], count = PkEntries(s.User, t.Key), desc = t.Value == null ? "免费场" : "需要入场券 1 张", roomMinDesc = "4 人开赛"
            })));
            on["pk_match_apply"] = (s, m) =>
            {
                int type = m.I("room_type");
                if (!PkTicket.ContainsKey(type) || s.Room != null) { s.Send("pk_match_apply", "status", 2, "desc", "不能报名"); return; }
                if (PkStatus(s.User, type) != 0) { s.Send("pk_match_apply", "status", 5, "desc", PkTicket[type] == null ? "今日免费次数已用完" : "入场券不足"); return; }
                QueuePk(s, type);
            };
            on["pk_match_cancel"] = (s, m) =>
            {
                foreach (var q in s.Srv.PkQueue.Values) q.Remove(s);
                s.Send("pk_match_cancel", "status", 0);
            };
            on["pk_match_ready"] = (s, m) =>
            {
                bool ok = s.Room != null && s.Room.Pk != null;
                if (ok) s.Room.Pk.Ready.Add(s);
                s.Send("pk_match_ready", "status", ok ? 0 : 2);
            };
            on["pk_skill_use"] = (s, m) =>
            {
                if (s.Room == null || s.Room.Pk == null) { s.Send("pk_skill_use", "status", 2, "user_id", s.User.Id); return; }
                s.Room.PkSkill(s, m.S("skill_name"), m.S("user_id"));
            };

            on["signup_pvp"] = (s, m) =>
            {
                var info = s.Srv.Data.Pvp(m.I("pvp_type"));
                if (info == null || !(bool)info["isActive"] || s.User.MaxGunValue < (int)info["requireGunValue"]) { s.Send("signup_pvp", "status", 201); return; }
                if (!Pay(s.User, Tables.Counts(new Newtonsoft.Json.Linq.JArray(info["signUpFee"])))) { s.Send("signup_pvp", "status", 202); return; }
                s.Srv.Pool += (int)info["signUpFee"]["count"];
                s.Srv.PvpQueue[s] = DateTime.Now;
                Purse(s);
                s.Send("signup_pvp", "status", 0, "user_count", s.Srv.PvpQueue.Count, "ready", 0);
            };
            on["signup_pvp_cancel"] = (s, m) =>
            {
                var info = s.Srv.Data.Pvp(m.I("pvp_type"));
                if (s.Srv.PvpQueue.Remove(s) && info != null) { Give(s.User, (string)info["signUpFee"]["id"], (int)info["signUpFee"]["count"]); Purse(s); }
                s.Send("signup_pvp_cancel", "status", 0);
            };
            on["signup_grand"] = (s, m) =>
            {
                int fee = GrandFeeOf(s.Srv);
                if (s.User.Bullet < fee) { s.Send("signup_grand", "status", 204); return; }
                s.User.Bullet -= fee;
                s.Srv.Pool += fee;
                s.Send("signup_grand", "status", 0);
                s.Send("bullet_update", "user_id", s.User.Id, "value", s.User.Bullet);
            };
            on["pvp_grand_query"] = (s, m) =>
            {
                var top = s.Srv.Users.All.Where(u => u.PkScore > 0).OrderByDescending(u => u.PkScore).ToList();
                string Name(int i) { return i < top.Count ? top[i].Nick : "NULL"; }
                s.Send("pvp_grand_query", "self_score", s.User.PkScore, "self_index", top.IndexOf(s.User), "sign_up_fee", GrandFeeOf(s.Srv), "is_open", 1,
                    "week_champ_name", Name(0), "week_champ_score", top.Count > 0 ? top[0].PkScore : 0, "month", DateTime.Today.Month, "day", DateTime.Today.Day,
                    "day_name_list", string.Join(",", Enumerable.Range(0, 3).Select(Name)), "day_score_list", string.Join(",", Enumerable.Range(0, 3).Select(i => i < top.Count ? top[i].PkScore : 0)));
            };
        }

        static void QueuePk(Session s, int type)
        {
            foreach (var other in s.Srv.PkQueue.Values) other.Remove(s);
            Dictionary<Session, DateTime> q;
            if (!s.Srv.PkQueue.TryGetValue(type, out q)) s.Srv.PkQueue[type] = q = new Dictionary<Session, DateTime>();
            q[s] = DateTime.Now;
            foreach (Session p in q.Keys) p.Send("pk_match_apply", "status", 0, "player_count", q.Count);
        }

        static int GrandFeeOf(Server srv) { var info = srv.Data.PvpOfRoom(8); return info == null ? 10000 : (int)info["signUpFee"]["count"]; }
    }
}
