// Stand-in for the game's servers: lobby prizes (sign-in dials, VIP prizes, promo events, tasks, chests) and lobby counters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    internal static partial class Commands
    {
        // The seven-day dial: three wheels (free, 20000, 100000 coins a roll) of ten slots.
        static readonly int[] DialCost = { 0, 20000, 100000 };

        static KeyValuePair<string, int> DialSlot(int wheel, int slot) { var w = Wheel[slot]; return P(w.Key, w.Value * (wheel + 1)); }

        static object DialData() { return DialCost.Select((c, k) => new { id = "D" + k, cost = c, desc = Wheel.Select((w, i) => new { id = "D" + k + "_" + i, itemName = w.Key, count = DialSlot(k, i).Value }) }); }

        static DateTime WeekStart { get { return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7)); } }

        static object SignData(User u)
        {
            // 1 signed, -1 missed (may be made up), 0 not due yet.
            return Enumerable.Range(0, 7).Select(i => WeekStart.AddDays(i)).Select(d => new
            {
                time = d.ToString("yyyy-MM-dd"), status = u.Done.Contains("sign_" + d.ToString("yyyy-MM-dd")) ? 1 : d < DateTime.Today ? -1 : 0
            });
        }

        static int SevenBox(User u)
        {
            string week = "box_" + WeekStart.ToString("yyyy-MM-dd");
            return u.Done.Contains(week) ? 2 : Enumerable.Range(0, 7).All(i => u.Done.Contains("sign_" + WeekStart.AddDays(i).ToString("yyyy-MM-dd"))) ? 1 : 0;
        }

        // Promo events: a notice and a charge reward with two targets (total charge in CNY).
        static readonly int[] PromoTargets = { 6, 30 };
        static readonly KeyValuePair<string, int>[][] PromoPrizes = { new[] { P("COIN", 10000) }, new[] { P("COIN", 60000), P("DIAMOND", 10) } };

        static int PromoTarget(User u) { int i = 0; while (i < PromoTargets.Length && u.Done.Contains("promo_" + PromoTargets[i])) i++; return i < PromoTargets.Length ? PromoTargets[i] : -1; }

        static void PromoUpdate(Session s, string type, params object[] head)
        {
            int t = PromoTarget(s.User);
            s.Send(type, head.Concat(new object[] { "event_id", "E2", "is_ready", t > 0 && s.User.SumRecharge >= t ? 1 : 0, "now_target", t, "now_progress", s.User.SumRecharge }).ToArray());
        }

        // Daily tasks: {id, target, counter, prize}.
        static readonly object[][] TaskTable =
        {
            new object[] { 1, 100, "shots", P("COIN", 1000), "开炮 100 次" }, new object[] { 2, 50, "kills", P("COIN", 2000), "捕获 50 条鱼" }, new object[] { 3, 1, "login", P("TOOLSLOCK", 1), "登录游戏" },
        };

        static IEnumerable<object> Tasks(User u)
        {
            u.SetMark("login", 1);
            return TaskTable.Select(t => new
            {
                id = (int)t[0], status = TaskStatus(u, t), type = 1, target = (int)t[1], progress = Math.Min((int)t[1], u.Mark((string)t[2])), showType = 0,
                title = (string)t[4], desc = (string)t[4], weight = (int)t[0], prize = new[] { new { id = ((KeyValuePair<string, int>)t[3]).Key, count = ((KeyValuePair<string, int>)t[3]).Value } }
            });
        }

        static int TaskStatus(User u, object[] t) { return u.Mark("task" + t[0]) == 1 ? 2 : u.Mark((string)t[2]) >= (int)t[1] ? 1 : 0; }

        /// <summary>Counts a daily counter (shots, kills) and tells the user when a task it feeds is done.</summary>
        public static void Count(Session s, string counter, int n)
        {
            User u = s.User;
            u.SetMark(counter, u.Mark(counter) + n);
            foreach (object[] t in TaskTable.Where(t => (string)t[2] == counter && u.Mark(counter) - n < (int)t[1] && u.Mark(counter) >= (int)t[1]))
                s.Send("task_update", "id", t[0], "status", TaskStatus(u, t), "progress", t[1]);
            if (counter == "water" && u.Mark(counter) / 10000 > (u.Mark(counter) - n) / 10000)
                s.Send("jp_star_update_info", "jp_star_info", Stars(u), "count_down", SecondsToTomorrow);
        }

        static readonly KeyValuePair<string, int>[] ChestPrizes = { P("TORPEDO_1", 1), P("TORPEDO_2", 1), P("TOOLSRAGE", 2), P("TICKET_PK_FRAG", 2) };

        static void Prizes(Dictionary<string, Handler> on)
        {
            on["seven_dial_init"] = (s, m) => s.Send("seven_dial_init", "status", 0, "dial_version", 1, "dial_data", Session.Json(DialData()), "doc_version", 1,
                "doc_data", Session.Json(new[] { "每日可免费转一次，连续签到七天可开启宝箱。@n漏签可补签。" }));
            on["seven_dial_status"] = (s, m) => s.Send("seven_dial_status", "free_count", 1 - s.User.Mark("dial_free"), "pay_count", 5 - s.User.Mark("dial_pay"), "makeup_cost", MakeupCost,
                "seven_box", SevenBox(s.User), "last_box", -1, "last_msg", "", "ui_status", 1, "last_type", "text", "last_value", 0, "free_roll_vip_addon", "", "last_time", -1, "signIn_data", Session.Json(SignData(s.User)));
            on["seven_dial_roll"] = (s, m) =>
            {
                User u = s.User;
                int wheel = Array.IndexOf(DialCost, m.I("cost"));
                string err = wheel < 0 ? "转盘不存在" : wheel == 0 && u.Mark("dial_free") > 0 ? "今日免费次数已用完" : wheel > 0 && u.Mark("dial_pay") >= 5 ? "今日次数已用完" : null;
                if (err != null) { s.Send("seven_dial_roll", "status", 1, "desc", err); return; }
                if (u.Bullet < DialCost[wheel]) { s.Send("seven_dial_roll", "status", -1, "desc", "金币不足"); return; }
                u.Bullet -= DialCost[wheel];
                u.SetMark(wheel == 0 ? "dial_free" : "dial_pay", u.Mark(wheel == 0 ? "dial_free" : "dial_pay") + 1);
                u.Done.Add("sign_" + DateTime.Today.ToString("yyyy-MM-dd"));
                int slot = s.Srv.Rand.Next(Wheel.Length);
                var prize = DialSlot(wheel, slot);
                Give(u, prize.Key, prize.Value);
                s.Send("seven_dial_roll", "status", 0, "prize", "D" + wheel + "_" + slot, "cost", DialCost[wheel], "vip_addon", 0);
                Purse(s);
            };
            on["seven_dial_makeUp"] = (s, m) =>
            {
                User u = s.User;
                string when = m.S("signIn_time", "");
                var days = Enumerable.Range(0, 7).Select(i => WeekStart.AddDays(i)).Where(d => d < DateTime.Today && !u.Done.Contains("sign_" + d.ToString("yyyy-MM-dd")))
                    .Select(d => d.ToString("yyyy-MM-dd")).Where(d => when == "ALL" || d == when).ToList();
                long cost = (long)MakeupCost * days.Count;
                if (days.Count == 0 || u.Bullet < cost) { s.Send("seven_dial_makeUp", "status", 1, "desc", days.Count == 0 ? "没有需要补签的日子" : "金币不足"); return; }
                u.Bullet -= cost;
                foreach (string d in days) u.Done.Add("sign_" + d);
                s.Send("seven_dial_makeUp", "status", 0, "signIn_data", Session.Json(SignData(u)), "seven_box", SevenBox(u));
                Purse(s);
            };
            on["seven_dial_open_seven"] = (s, m) =>
            {
                if (SevenBox(s.User) != 1) { s.Send("seven_dial_open_seven", "status", 1, "desc", "连续签到七天后才能开启"); return; }
                s.User.Done.Add("box_" + WeekStart.ToString("yyyy-MM-dd"));
                var prize = new[] { P("COIN", 50000), P("TORPEDO_2", 1) };
                Give(s.User, prize);
                s.Send("seven_dial_open_seven", "status", 0, "prize", IdCounts(prize), "weapon_prize", "[]", "box_status", 2);
                Purse(s);
            };
            on["seven_dial_open_last"] = (s, m) => s.Send("seven_dial_open_last", "status", 1, "desc", "暂无可开启的宝箱", "box_status", -1);

            on["get_login_dial_status"] = (s, m) => s.Send("get_login_dial_status", "status", s.User.Mark("dial_free") > 0 ? -2 : 0, "desc", "",
                "prize_list", Session.Json(Wheel.Select((w, i) => new { id = "D0_" + i, itemId = w.Key, count = w.Value })));
            on["login_dial_roll"] = (s, m) =>
            {
                if (s.User.Mark("dial_free") > 0) { s.Send("login_dial_roll", "status", 1); return; }
                s.User.SetMark("dial_free", 1);
                int slot = s.Srv.Rand.Next(Wheel.Length);
                Give(s.User, Wheel[slot].Key, Wheel[slot].Value);
                s.Send("login_dial_roll", "status", 0, "dial_id", "D0_" + slot);
                Purse(s);
            };

            on["cl_rec_day_vip"] = (s, m) =>
            {
                User u = s.User;
                var vip = s.Srv.Data.Vip(u.Vip);
                if (vip == null || u.Mark("vip_day") != 0) { s.Send("cl_rec_day_vip", "status", 2, "items", "[]"); return; }
                u.SetMark("vip_day", 1);
                var prize = Tables.Counts(vip["actPrizeList"]);
                Give(u, prize);
                s.Send("cl_rec_day_vip", "status", 0, "items", IdCounts(prize));
                Purse(s);
                VipUpdate(s);
            };
            on["cl_rec_vip_up"] = (s, m) =>
            {
                User u = s.User;
                var vip = s.Srv.Data.Vip(u.VipUpTaken + 1);
                if (vip == null || u.VipUpTaken >= u.Vip) { s.Send("cl_rec_vip_up", "status", 2, "items", "[]"); return; }
                u.VipUpTaken++;
                var prize = Tables.Counts(vip["actProPrizeList"]);
                Give(u, prize);
                s.Send("cl_rec_vip_up", "status", 0, "items", IdCounts(prize));
                Purse(s);
                VipUpdate(s);
            };

            on["promo_events_init"] = (s, m) =>
            {
                int t = PromoTarget(s.User);
                string from = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), to = DateTime.Today.AddDays(30).ToString("yyyy-MM-dd");
                s.Send("promo_events_init", "list", Session.Json(new object[]
                {
                    new { eventId = "E1", startDate = from, endDate = to, mainTitle = "公告", subTitle = "本地服务器", eventDesc = "欢迎来到渔场。", imgAddress = "", webUrl = "", actionButtonText = "", isHotEvent = 0, imageSize = 0, actionType = 0, eventType = 0, isReady = 0 },
                    new
                    {
                        eventId = "E2", startDate = from, endDate = to, mainTitle = "充值有礼", subTitle = "累计充值领奖励", eventDesc = "累计充值达到目标即可领取。", imgAddress = "", webUrl = "", actionButtonText = "领取",
                        isHotEvent = 1, imageSize = 0, actionType = 0, eventType = 3, isReady = t > 0 && s.User.SumRecharge >= t ? 1 : 0, nowTarget = t, nowProgress = s.User.SumRecharge,
                        targetList = string.Join(",", PromoTargets), prizeList = string.Join(",", PromoPrizes.Select(p => string.Join("&", p.Select(x => x.Key + "|" + x.Value))))
                    },
                }));
            };
            on["promo_event_update"] = (s, m) => PromoUpdate(s, "promo_event_update");
            on["promo_event_action"] = (s, m) => PromoUpdate(s, "promo_event_action", "status", m.S("event_id") == "E2" ? 0 : 2);
            on["promo_event_draw"] = (s, m) =>
            {
                int t = PromoTarget(s.User);
                if (m.S("event_id") != "E2" || t < 0 || s.User.SumRecharge < t) { PromoUpdate(s, "promo_event_draw", "status", t < 0 ? 331 : 2); return; }
                s.User.Done.Add("promo_" + t);
                Give(s.User, PromoPrizes[Array.IndexOf(PromoTargets, t)]);
                PromoUpdate(s, "promo_event_draw", "status", 0);
                Purse(s);
            };

            on["task_init"] = (s, m) => s.Send("task_init", "task_list", Session.Json(Tasks(s.User)), "task_category", Session.Json(new[] { new { type = 1, desc = "每日任务", weight = 1 } }));
            on["task_receive"] = (s, m) =>
            {
                object[] t = TaskTable.FirstOrDefault(x => (int)x[0] == m.I("task_id"));
                if (t == null || TaskStatus(s.User, t) != 1) { s.Send("task_receive", "status", 2, "task_id", m.I("task_id"), "prize", "[]"); return; }
                s.User.SetMark("task" + t[0], 1);
                var prize = (KeyValuePair<string, int>)t[3];
                Give(s.User, prize.Key, prize.Value);
                s.Send("task_receive", "status", 0, "task_id", t[0], "prize", IdCounts(new[] { prize }));
                s.Send("task_update", "id", t[0], "status", 2, "progress", t[1]);
                Purse(s);
                Bag(s);
            };
            on["newtask"] = (s, m) =>
            {
                // seq counts from 1: the game sends 2 for flag [1] (bag), 5 for [4] (tutorial done), 4 for [3] (a new user to guide).
                int seq = m.I("seq", -1) - 1;
                if (seq < 0 || seq >= s.User.NewTask.Length) { s.Send("newtask", "status", 2); return; }
                s.User.NewTask = s.User.NewTask.Substring(0, seq) + "1" + s.User.NewTask.Substring(seq + 1);
                s.Send("newtask", "status", 0);
            };

            on["chests_activity"] = (s, m) => s.Send("chests_activity", "is_open", 1, "chests_info", Session.Json(new
            {
                id = "C1", title = "宝箱", custom_title = 0, title_address = "", desc = "花费金币开启宝箱，随机获得道具。",
                boxList = new[] { 1, 2 }.Select(i => new
                {
                    id = "BOX" + i, name = i == 1 ? "银宝箱" : "金宝箱", desc = "", icon = "", custom_icon = 0, adderess = "", price = new { id = "COIN", count = 20000 * i },
                    prize = ChestPrizes.Select(p => new { id = p.Key, desc = (p.Value * i).ToString() })
                })
            }));
            on["chests_open"] = (s, m) =>
            {
                string id = m.S("chests_id", "");
                int i = id == "BOX1" ? 1 : id == "BOX2" ? 2 : 0;
                if (i == 0 || !Pay(s.User, new[] { P("COIN", 20000 * i) })) { s.Send("chests_open", "status", i == 0 ? 2 : 3, "item_list", "[]", "weapon_list", "[]"); return; }
                var p = ChestPrizes[s.Srv.Rand.Next(ChestPrizes.Length)];
                Give(s.User, p.Key, p.Value * i);
                s.Send("chests_open", "status", 0, "item_list", IdCounts(new[] { P(p.Key, p.Value * i) }), "weapon_list", "[]");
                Purse(s);
                Bag(s);
            };

            on["jackpot_pool"] = (s, m) => s.Send("jackpot_pool", "prize_pool", s.Srv.Pool, "jackpot_item", "TORPEDO_3", "jackpot_count", 1,
                "jackpot_progress", Math.Round((s.User.Spent % JackpotSpend) / (double)JackpotSpend, 3));
            Handler counts = (s, m) => s.Send(m.S("type"), "list", Session.Json(s.Srv.Data.Scenes.Keys.Select(t => new { type = t, count = s.Srv.Rooms.Where(r => r.Type == t).Sum(r => r.People.Count()) })));
            on["room_count_new"] = counts;
            on["room_count"] = counts;

        }

        const int MakeupCost = 10000, JackpotSpend = 100000;
    }
}
