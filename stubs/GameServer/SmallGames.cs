// Stand-in for the game's servers: the small games (animal slots, laba, shark, ravine, bomb).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>
    /// One table of a round game, shared by everyone in it: bet, play (the result shows), prize, clean,
    /// each state a few seconds, bets paid from and to the users' coins.
    /// </summary>
    internal class RoundGame
    {
        public readonly int Type;
        public readonly string Prefix;
        public readonly HashSet<Session> Players = new HashSet<Session>();
        public readonly Dictionary<string, Dictionary<string, long>> Bets = new Dictionary<string, Dictionary<string, long>>();
        public readonly List<object> History = new List<object>();
        public readonly int[] Chips, Durations;
        public readonly Dictionary<string, int> Multiple;
        public int State = 1, Round = 1;
        public DateTime Next;
        public object Result;
        public Dictionary<string, long> Totals = new Dictionary<string, long>();
        readonly Server srv;

        public RoundGame(Server s, int type)
        {
            srv = s;
            Type = type;
            Prefix = type == 1 ? "smallGame_bet" : type == 5 ? "shark" : type == 6 ? "ravine" : "bomb";
            Chips = type == 5 ? new[] { 1000, 10000, 100000, 1000000 } : type == 7 ? new[] { 1000, 10000, 100000, 500000, 1000000 } : new[] { 20000, 100000, 500000, 1000000, 2000000, 4000000 };
            Durations = type == 7 ? new[] { 15, 2, 8, 5, 3 } : new[] { 15, 8, 5, 3 };
            Multiple = type == 5
                ? new Dictionary<string, int> { { "FQ_1", 4 }, { "FQ_2", 6 }, { "FQ_3", 12 }, { "FQ_4", 24 }, { "SIZE_1", 2 }, { "SIZE_2", 2 }, { "SHARK_1", 72 }, { "SHARK_2", 36 }, { "ZS_1", 24 }, { "ZS_2", 12 }, { "ZS_3", 6 }, { "ZS_4", 4 } }
                : type == 7 ? new Dictionary<string, int> { { "bet_1", 2 }, { "bet_2", 2 }, { "bet_3", 2 }, { "bet_4", 2 } }
                : new Dictionary<string, int> { { "FISH_1", 2 }, { "FISH_2", 4 }, { "FISH_3", 5 }, { "FISH_4", 12 }, { "FISH_5", 20 }, { "FISH_6", 30 }, { "SW", 8 } };
            Next = DateTime.Now.AddSeconds(Durations[0]);
        }

        int PlayState { get { return Type == 7 ? 3 : 2; } }
        int PrizeState { get { return PlayState + 1; } }
        public string Sign { get { return Type + "-" + Round; } }
        public int MsLeft { get { return (int)Math.Max(0, (Next - DateTime.Now).TotalMilliseconds); } }

        /// <summary>Places a bet of a chip (1-based) on a bet type; false if the type or chip is wrong or coins are short.</summary>
        public int Bet(User u, string type, int chip)
        {
            if (State != 1 || !Multiple.ContainsKey(type ?? "") || chip < 1 || chip > Chips.Length) return 1;
            long v = Chips[chip - 1];
            if (u.Bullet < v) return -1;
            u.Bullet -= v;
            Dictionary<string, long> b;
            if (!Bets.TryGetValue(u.Id, out b)) Bets[u.Id] = b = new Dictionary<string, long>();
            b[type] = (b.ContainsKey(type) ? b[type] : 0) + v;
            Totals[type] = (Totals.ContainsKey(type) ? Totals[type] : 0) + v;
            return 0;
        }

        public void Tick()
        {
            if (DateTime.Now < Next) return;
            State = State % Durations.Length + 1;
            Next = DateTime.Now.AddSeconds(Durations[State - 1]);
            if (State == 1) { Round++; Bets.Clear(); Totals.Clear(); Result = null; }
            if (State == PlayState) Result = Commands.SmallGameOpen(srv, this);
            foreach (Session s in Players.ToList()) Commands.SmallGameState(s, this);
            if (State == PrizeState) foreach (Session s in Players.ToList()) Commands.SmallGamePrize(s, this);
        }
    }

    internal static partial class Commands
    {
        static RoundGame Table(Server srv, int type)
        {
            RoundGame g;
            if (!srv.Games.TryGetValue(type, out g)) srv.Games[type] = g = new RoundGame(srv, type);
            return g;
        }

        static RoundGame Sit(Session s, int type)
        {
            s.SmallGame = type;
            RoundGame g = Table(s.Srv, type);
            g.Players.Add(s);
            return g;
        }

        static void LeaveGames(Session s)
        {
            s.SmallGame = 0;
            foreach (RoundGame g in s.Srv.Games.Values) g.Players.Remove(s);
        }

        static string Chips(RoundGame g) { return Session.Json(g.Chips); }
        static string Mult(RoundGame g) { return Session.Json(g.Multiple.Select(x => new { id = x.Key, count = x.Value })); }
        static string Durs(RoundGame g) { return Session.Json(g.Durations); }

        static long BetOn(RoundGame g, User u, string type)
        {
            Dictionary<string, long> b;
            long v;
            return g.Bets.TryGetValue(u.Id, out b) && b.TryGetValue(type, out v) ? v : 0;
        }

        static readonly string[] SharkRing =
        {
            "ZS_1_1", "ZS_1_2", "ZS_1_3", "SHARK_2_2", "ZS_2_1", "ZS_2_2", "SHARK_1_2", "ZS_3_1", "ZS_3_2", "SHARK_2_3", "ZS_4_1", "ZS_4_2", "ZS_4_3", "SHARK_1_3",
            "FQ_1_1", "FQ_1_2", "FQ_1_3", "SHARK_2_4", "FQ_2_1", "FQ_2_2", "SHARK_1_4", "FQ_3_1", "FQ_3_2", "SHARK_2_1", "FQ_4_1", "FQ_4_2", "FQ_4_3", "SHARK_1_1",
        };

        static string Kind(string ring) { return ring.Substring(0, ring.LastIndexOf('_')); }

        /// <summary>The result of a round, drawn when the play state starts.</summary>
        public static object SmallGameOpen(Server srv, RoundGame g)
        {
            Random r = srv.Rand;
            if (g.Type == 5)
            {
                string hit = SharkRing[r.Next(SharkRing.Length)], common = hit, shark = "";
                if (hit.StartsWith("SHARK")) { shark = hit; do common = SharkRing[r.Next(SharkRing.Length)]; while (common.StartsWith("SHARK")); }
                g.History.Insert(0, Kind(shark != "" ? shark : common));
                return new SharkOpen { openCommonItem = common, openSharkItem = shark, openSizeItem = common.StartsWith("FQ") ? "SIZE_1" : "SIZE_2" };
            }
            if (g.Type == 7)
            {
                var hands = Enumerable.Range(0, 5).Select(i => Hand(r)).ToList();
                var list = hands.Select((h, i) => new BombHand
                {
                    desc = i == 0 ? "庄家" : "闲家" + i, isWin = i == 0 ? 0 : Math.Sign(h.value - hands[0].value), player = h, special = "", playerType = i == 0 ? -1 : 1
                }).ToList();
                g.History.Insert(0, string.Join("|", list.Skip(1).Select(x => x.isWin.ToString())));
                return list;
            }
            string key = "FISH_" + (1 + r.Next(6));
            int dbl = r.Next(5) == 0 ? 1 : 0;
            g.History.Insert(0, new Rec { betSysPrizeKey = key, betPrizeDoubleKey = dbl == 1 ? "FISH_" + (1 + r.Next(6)) : key, doubleFlag = dbl, swSysPrizeKey = "" });
            if (g.History.Count > 10) g.History.RemoveAt(10);
            return g.History[0];
        }

        class SharkOpen { public string openCommonItem, openSharkItem, openSizeItem; public int cjPrizeValue; }
        class BombHand { public string desc, special; public int isWin, playerType; public PaiInfo player; }
        class Rec { public int doubleFlag, swSysPrizeCount; public string betSysPrizeKey, betPrizeDoubleKey, swSysPrizeKey; }
        class Pai { public int flower, number; }
        class PaiInfo { public bool a32; public Pai[] cards; public int type, value; }

        /// <summary>Three cards; type 0 high card, 1 pair, 2 straight, 3 flush, 4 straight flush, 5 three of a kind.</summary>
        static PaiInfo Hand(Random r)
        {
            var deck = Enumerable.Range(0, 52).OrderBy(x => r.Next()).Take(3).Select(c => new Pai { flower = c / 13, number = c % 13 + 1 }).ToArray();
            var n = deck.Select(c => c.number == 1 ? 14 : c.number).OrderByDescending(x => x).ToArray();
            bool flush = deck.All(c => c.flower == deck[0].flower), a32 = n[0] == 14 && n[1] == 3 && n[2] == 2;
            bool straight = a32 || (n[0] - n[1] == 1 && n[1] - n[2] == 1);
            int type = n[0] == n[2] ? 5 : straight && flush ? 4 : flush ? 3 : straight ? 2 : n[0] == n[1] || n[1] == n[2] ? 1 : 0;
            return new PaiInfo { a32 = a32, cards = deck, type = type, value = type * 10000 + (a32 ? 321 : n[0] * 225 + n[1] * 15 + n[2]) };
        }

        /// <summary>What a user wins in this round (bets already left the purse).</summary>
        static long Winnings(RoundGame g, User u, out long[] parts)
        {
            parts = new long[4];
            if (g.Type == 5)
            {
                var d = (SharkOpen)g.Result;
                string common = Kind(d.openCommonItem), shark = d.openSharkItem, size = d.openSizeItem;
                parts[0] = BetOn(g, u, common) * g.Multiple[common];
                parts[1] = shark == "" ? 0 : BetOn(g, u, Kind(shark)) * g.Multiple[Kind(shark)];
                parts[2] = BetOn(g, u, size) * 2;
            }
            else if (g.Type == 7)
            {
                var list = (List<BombHand>)g.Result;
                for (int i = 1; i <= 4; i++)
                {
                    long bet = BetOn(g, u, "bet_" + i);
                    parts[0] += list[i].isWin > 0 ? bet * 2 : list[i].isWin == 0 ? bet : 0;
                }
            }
            else
            {
                var rec = (Rec)g.Result;
                long w = BetOn(g, u, rec.betSysPrizeKey) * g.Multiple[rec.betSysPrizeKey];
                parts[0] = rec.doubleFlag == 1 ? w * 2 : w;
            }
            return parts.Sum();
        }

        public static void SmallGameState(Session s, RoundGame g)
        {
            if (g.Type == 1) s.Send("smallGame_bet_status", "bet_stage", g.State, "next_time", g.MsLeft);
            else if (g.Type == 6) s.Send("ravine_state", "cur_state", g.State, "round_sign", g.Sign, "banker", 0, "banker_pool", 0);
            else s.Send(g.Prefix + "_state", "cur_state", g.State, "round_sign", g.Sign, "player_count", g.Players.Count);
            if (g.Result == null || g.State != (g.Type == 7 ? 3 : 2)) return;
            if (g.Type == 1) s.Send("smallGame_bet_res", "res", Session.Json(g.Result));
            else if (g.Type == 6) s.Send("ravine_open", "round_sign", g.Sign, "res", Session.Json(g.Result));
            else s.Send(g.Prefix + "_open", "round_sign", g.Sign, "data", Session.Json(g.Result));
        }

        public static void SmallGamePrize(Session s, RoundGame g)
        {
            User u = s.User;
            long[] p;
            long win = Winnings(g, u, out p);
            u.Bullet += win;
            if (g.Type == 1)
            {
                var rec = (Rec)g.Result;
                s.Send("smallGame_bet_openPrize", "res", Session.Json(new
                {
                    doubleFlag = rec.doubleFlag, betSysPrizeKey = rec.betSysPrizeKey, betPrizeDoubleKey = rec.betPrizeDoubleKey, betPrizeWorth = win,
                    swSysPrizeCount = 0, swSysPrizeKey = "", swSysPrizeWorth = 0, swFlag = 0, swUserPrizeCount = 0, swPrizeWorth = 0
                }));
            }
            else if (g.Type == 5)
            {
                s.Send("shark_prize", "round_sign", g.Sign, "data", Session.Json(new { commonPrize = p[0], sharkPrize = p[1], sizePrize = p[2], cjPrize = 0 }));
                s.Send("shark_update_historyLine", "history_line", Session.Json(g.History.Take(10)));
            }
            else if (g.Type == 6)
            {
                var rec = (Rec)g.Result;
                s.Send("ravine_prize", "round_sign", g.Sign, "res", Session.Json(new
                {
                    doubleFlag = rec.doubleFlag, betSysPrizeKey = rec.betSysPrizeKey, betPrizeDoubleKey = rec.betPrizeDoubleKey, userPrize = win, swBalance = u.Bullet, newBankerPool = 0, isBanker = 1
                }));
                s.Send("ravine_update_historyLine", "history_line", Session.Json(g.History.Take(10)));
            }
            else
            {
                s.Send("bomb_prize", "round_sign", g.Sign, "coin", win, "banker_profit", 0);
                s.Send("bomb_update_history", "data", Session.Json(g.History.Take(10)));
            }
            s.Send("bullet_update", "user_id", u.Id, "value", u.Bullet);
        }

        // Laba: 3 rows of 5, nine lines; three or more of a symbol from the left pay the line.
        static readonly int[][] LabaLines =
        {
            new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 }, new[] { 2, 1, 0, 1, 2 },
            new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 }, new[] { 1, 2, 2, 2, 1 },
        };
        static readonly int[] LabaBets = { 1000, 5000, 10000, 50000 };

        static void SmallGames(Dictionary<string, Handler> on)
        {
            on["samllGame_into"] = (s, m) =>
            {
                int t = m.I("game_type");
                if (s.Room != null || !s.Srv.OpenSmallGames.Contains(t)) { s.Send("samllGame_into", "status", 1, "game_type", t, "desc", s.Room != null ? "请先离开房间" : "游戏未开放"); return; }
                LeaveGames(s);
                if (t == 4) s.SmallGame = t; else Sit(s, t);
                s.Send("samllGame_into", "status", 0, "game_type", t);
            };
            on["smallGame_left"] = (s, m) => { LeaveGames(s); s.Send("smallGame_left", "status", 0); };
            on["game_user_count"] = (s, m) =>
            {
                int t = m.I("sub_type");
                s.Send("game_user_count", "main_type", m.S("main_type"), "sub_type", t, "user_count", s.Srv.Sessions.Count(x => x.User != null && x.SmallGame == t));
            };

            on["smallGame_bet_init"] = (s, m) =>
            {
                RoundGame g = Sit(s, 1);
                s.Send("smallGame_bet_init", "history", Session.Json(g.History), "bet_worth_list", Session.Json(g.Chips.Select((c, i) => new { id = (i + 1).ToString(), count = c })),
                    "user_history_bet", Session.Json(g.Multiple.Keys.Select(k => new { id = k, count = BetOn(g, s.User, k) })), "cur_stage", g.State, "next_time", g.MsLeft);
            };
            on["smallGame_bet_put"] = (s, m) =>
            {
                int st = Table(s.Srv, 1).Bet(s.User, m.S("bet_type"), m.I("worth_type"));
                s.Send("smallGame_bet_put", "status", st == -1 ? -2 : st == 0 ? 0 : -99, "bet_type", m.S("bet_type"), "worth_type", m.S("worth_type"), "desc", "现在不能押注");
                if (st == 0) s.Send("bullet_update", "user_id", s.User.Id, "value", s.User.Bullet);
            };
            on["smallGame_bet_cancel"] = (s, m) =>
            {
                RoundGame g = Table(s.Srv, 1);
                Dictionary<string, long> b;
                if (g.State != 1 || !g.Bets.TryGetValue(s.User.Id, out b)) { s.Send("smallGame_bet_cancel", "status", 1); return; }
                foreach (var x in b) { s.User.Bullet += x.Value; g.Totals[x.Key] -= x.Value; }
                g.Bets.Remove(s.User.Id);
                s.Send("smallGame_bet_cancel", "status", 0);
            };

            on["shark_init"] = (s, m) =>
            {
                RoundGame g = Sit(s, 5);
                s.Send("shark_init", "round_sign", g.Sign, "history_line", Session.Json(g.History.Take(10)), "banker_line", "[]", "cur_state", g.State, "system_banker", 0,
                    "state_duration", Durs(g), "bet_value", Chips(g), "multiple_value", Mult(g));
            };
            on["shark_bet"] = (s, m) => SharkBets(s, m.S("bet_type") + "|" + m.S("bet_value"));
            on["shark_bet_all"] = (s, m) => SharkBets(s, m.S("bet_content", ""));

            on["ravine_init"] = (s, m) =>
            {
                RoundGame g = Sit(s, 6);
                s.Send("ravine_init", "round_sign", g.Sign, "history_line", Session.Json(g.History.Take(10)), "cur_state", g.State, "banker", 0, "banker_pool", 0,
                    "state_duration", Durs(g), "bet_value", Chips(g), "multiple_value", Mult(g));
            };
            on["ravine_bet"] = (s, m) =>
            {
                int st = Table(s.Srv, 6).Bet(s.User, m.S("bet_type"), m.I("bet_value"));
                s.Send("ravine_bet", "status", st == -1 ? -2 : st, "bet_type", m.S("bet_type"), "bet_value", m.S("bet_value"));
                if (st == 0) s.Send("bullet_update", "user_id", s.User.Id, "value", s.User.Bullet);
            };

            on["bomb_init"] = (s, m) =>
            {
                RoundGame g = Sit(s, 7);
                s.Send("bomb_init", "round_sign", g.Sign, "history_line", Session.Json(g.History.Take(10)), "cur_state", g.State, "banker_line", "[]", "system_banker", 0,
                    "state_duration", Durs(g), "bet_value", Chips(g), "seat_user_data", "[]");
            };
            on["bomb_bet"] = (s, m) =>
            {
                RoundGame g = Table(s.Srv, 7);
                int st = g.Bet(s.User, m.S("bet_code"), m.I("bet_coin"));
                s.Send("bomb_bet", "status", st, "bet_code", m.S("bet_code"), "bet_coin", m.S("bet_coin"), "desc", st == 0 ? "" : st == -1 ? "金币不足" : "现在不能押注");
                if (st != 0) return;
                s.Send("bullet_update", "user_id", s.User.Id, "value", s.User.Bullet);
                foreach (Session p in g.Players) p.Send("bomb_bet_list", "data", Session.Json(g.Totals.Select(x => new { id = x.Key, desc = x.Value.ToString() })));
            };

            Handler banker = (s, m) =>
            {
                string type = m.S("type");
                string desc = s.User.Bullet < 5000000 ? "上庄需要至少 500 万金币" : "系统坐庄中，暂不能上庄";
                s.Send(type, "status", -1, "desc", desc);
            };
            on["shark_banker"] = banker;
            on["ravine_banker"] = banker;
            on["bomb_banker"] = banker;

            on["smallGame_laba_init"] = (s, m) => { s.SmallGame = 4; s.Send("smallGame_laba_init", "current_coin", s.User.Bullet, "level", s.User.Level,
                "default_plate", Session.Json(Enumerable.Range(0, 15).Select(i => "FISH_" + (1 + s.Srv.Rand.Next(9)))), "bet_type", Session.Json(LabaBets), "bet_time", 500, "bet_total_time", 2500); };
            on["smallGame_laba_start"] = (s, m) =>
            {
                int level = m.I("bet_type", -1);
                if (level < 0 || level >= LabaBets.Length) { s.Send("smallGame_laba_start", "status", -99, "desc", "押注档位不正确"); return; }
                long perLine = LabaBets[level], cost = perLine * LabaLines.Length;
                if (s.User.Bullet < cost) { s.Send("smallGame_laba_start", "status", -1, "desc", "金币不足"); return; }
                s.User.Bullet -= cost;
                long after = s.User.Bullet;
                string[] plate = Enumerable.Range(0, 15).Select(i => "FISH_" + (1 + s.Srv.Rand.Next(9))).ToArray();
                var lines = new List<object>();
                long prize = 0;
                for (int l = 0; l < LabaLines.Length; l++)
                {
                    int[] rows = LabaLines[l];
                    string sym = plate[rows[0] * 5];
                    int n = 1;
                    while (n < 5 && plate[rows[n] * 5 + n] == sym) n++;
                    if (n < 3) continue;
                    prize += perLine * (10 - int.Parse(sym.Substring(5))) * (n - 2);
                    lines.Add(new { lineId = "prize_line_" + (l + 1), points = Enumerable.Range(0, n).Select(c => new { x = rows[c], y = c }) });
                }
                bool all = plate.All(p => p == plate[0]);
                if (all) prize *= 10;
                s.User.Bullet += prize;
                s.Send("smallGame_laba_start", "status", 0, "after_bet_coin", after, "end_coin", s.User.Bullet, "laba_info", Session.Json(new
                {
                    isAllWin = all ? 1 : 0, multiple = all ? 10 : 1, prize, plate = string.Join(",", plate), prizeLineData = Session.Json(lines)
                }));
                s.Send("bullet_update", "user_id", s.User.Id, "value", s.User.Bullet);
            };
        }

        static void SharkBets(Session s, string content)
        {
            RoundGame g = Table(s.Srv, 5);
            var bets = content.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split('|')).Where(x => x.Length == 2).ToList();
            long need = bets.Sum(x => { int c; return int.TryParse(x[1], out c) && c >= 1 && c <= g.Chips.Length ? g.Chips[c - 1] : 0; });
            if (bets.Count == 0 || g.State != 1 || bets.Any(x => !g.Multiple.ContainsKey(x[0]))) { s.Send("shark_bet_all", "status", 1, "desc", "现在不能押注"); return; }
            if (s.User.Bullet < need) { s.Send("shark_bet_all", "status", -3, "desc", "金币不足"); return; }
            foreach (var x in bets) g.Bet(s.User, x[0], int.Parse(x[1]));
            s.Send("shark_bet_all", "status", 0, "bet_content", Session.Json(bets.Select(x => new { id = x[0], count = int.Parse(x[1]) })));
            s.Send("bullet_update", "user_id", s.User.Id, "value", s.User.Bullet);
            foreach (Session p in g.Players) p.Send("shark_update_bet_list", "data", Session.Json(g.Totals.Select(x => new { id = x.Key, desc = x.Value.ToString() })));
        }
    }
}
