// Stand-in for the game's servers: lobby commands (bank, VIP, prizes, exchange, newbie events).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    internal static partial class Commands
    {
        /// <summary>A prize reaches a user: coins, diamonds and vouchers are purses, anything else goes in the bag.</summary>
        public static void Give(User u, string id, int n)
        {
            if (id == "COIN") u.Bullet += n;
            else if (id == "DIAMOND") u.Diamond += n;
            else if (id == "VOUCHER") u.Voucher += n;
            else if (id != "THANKS") u.AddItem(id, n);
        }

        static void Give(User u, IEnumerable<KeyValuePair<string, int>> prizes) { foreach (var p in prizes) Give(u, p.Key, p.Value); }

        static object IdCounts(IEnumerable<KeyValuePair<string, int>> prizes) { return Session.Json(prizes.Select(p => new { id = p.Key, count = p.Value })); }

        static KeyValuePair<string, int> P(string id, int n) { return new KeyValuePair<string, int>(id, n); }

        static void Purse(Session s)
        {
            Tell(s, "bullet_update", "user_id", s.User.Id, "value", s.User.Bullet);
            Tell(s, "diamond_update", "user_id", s.User.Id, "value", s.User.Diamond);
            s.Send("voucher_update", "user_id", s.User.Id, "value", s.User.Voucher);
        }

        static int SecondsToTomorrow { get { return (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds; } }

        // The wheel of the charm dial and the JP stars: (item, count) slots.
        static readonly KeyValuePair<string, int>[] Wheel =
        {
            P("THANKS", 0), P("COIN", 2000), P("DIAMOND", 5), P("TOOLSLOCK", 2), P("COIN", 8000),
            P("TOOLSRAGE", 2), P("DIAMOND", 20), P("TOOLSAUTO", 2), P("COIN", 50000), P("TICKET_PK_FRAG", 1),
        };

        static object WheelInfo() { return Session.Json(Wheel.Select((w, i) => new { id = (i + 1).ToString(), itemName = w.Key, count = w.Value })); }

        static void Lobby(Dictionary<string, Handler> on)
        {
            // Bank: coins in the safe, drawn out with the second password.
            on["safe_join"] = (s, m) => s.Send("safe_join", "status", s.Room == null ? 0 : 1, "desc", s.Room == null ? "" : "请先离开房间");
            on["safe_left"] = (s, m) => s.Send("safe_left", "status", 0);
            on["safe_pwd_state"] = (s, m) => s.Send("safe_pwd_state", "result", Session.Json(new { code = 0, data = s.User.SecondPassMd5 == null ? 1 : 0 }));
            on["safe_coin_query"] = (s, m) => s.Send("safe_coin_query", "charm", s.User.Charm, "charm_dial_count", s.User.DialCount, "result", Safe(s.User, null));
            on["safe_coin_in"] = (s, m) =>
            {
                long n = m.L("score");
                string err = n <= 0 || n > s.User.Bullet ? "存入金额不正确" : null;
                if (err == null) { s.User.Bullet -= n; s.User.Bank += n; }
                s.Send("safe_coin_in", "result", Safe(s.User, err ?? "存入成功"));
                if (err == null) Purse(s);
            };
            on["safe_coin_out"] = (s, m) =>
            {
                long n = m.L("score");
                string err = !Users.SameMd5(Users.Md5(m.S("pwd")), s.User.SecondPassMd5) ? "二级密码错误" : n <= 0 || n > s.User.Bank ? "取出金额不正确" : null;
                if (err == null) { s.User.Bank -= n; s.User.Bullet += n; }
                s.Send("safe_coin_out", "result", Safe(s.User, err ?? "取出成功"));
                if (err == null) Purse(s);
            };
            Handler setSecond = (s, m) =>
            {
                s.User.SecondPassMd5 = Users.Md5(m.S("pwd"));
                s.Send(m.S("type"), "result", Session.Json(new { code = 0, msg = "", data = "二级密码设置成功" }), "status", 0, "desc", "二级密码设置成功");
            };
            on["safe_pwd_modify"] = setSecond;
            on["sec_pwd_modify"] = setSecond;
            on["charm_dial"] = (s, m) =>
            {
                int charm = m.I("charm");
                string err = !Users.SameMd5(Users.Md5(m.S("pwd")), s.User.SecondPassMd5) ? "二级密码错误" : charm <= 0 || charm > s.User.Charm ? "魅力值不足" : null;
                if (err != null) { s.Send("charm_dial", "status", 1, "desc", err); return; }
                s.User.Charm -= charm;
                s.User.DialCount++;
                var w = Wheel[s.Srv.Rand.Next(Wheel.Length)];
                int n = w.Value * Math.Max(1, charm / 100);
                Give(s.User, w.Key, n);
                s.Send("charm_dial", "status", 0, "dial_id", w.Key, "count", n, "item_id", w.Key);
            };

            // New VIP: day, upgrade and activity prizes (rec_type 1..4), once a day each.
            on["newVip_data"] = (s, m) =>
            {
                User u = s.User;
                s.Send("newVip_data", "max_activeDay", 30, "user_activeDay", Math.Min(30, (int)(DateTime.Today - u.Registered.Date).TotalDays + 1),
                    "mark_day", VipMark(u, 1), "mark_up", VipMark(u, 2), "mark_actDay", VipMark(u, 3), "mark_actHigh", VipMark(u, 4),
                    "remain_rmb", Math.Max(0, s.Srv.Data.VipNeed(u.Vip + 1) - u.SumRecharge), "remain_water", Math.Max(0, ActHigh - u.Mark("water")));
            };
            on["newVip_rec"] = (s, m) =>
            {
                int t = m.I("rec_type");
                if (t < 1 || t > 4 || VipMark(s.User, t) != 0) { s.Send("newVip_rec", "status", 1, "desc", "不满足领取条件"); return; }
                if (t == 2) s.User.VipUpTaken++; else s.User.SetMark("vip" + t, 1);
                var vip = s.Srv.Data.Vip(t == 2 ? s.User.VipUpTaken : Math.Max(1, s.User.Vip));
                var prize = vip == null ? new KeyValuePair<string, int>[0] : Tables.Counts(vip[t == 2 || t == 4 ? "actProPrizeList" : "actPrizeList"]);
                Give(s.User, prize);
                s.Send("newVip_rec", "status", 0, "prizes", IdCounts(prize));
                Purse(s);
            };
            on["newVip_doc"] = (s, m) => s.Send("newVip_doc", "doc_version", 1, "doc_data", Session.Json(new[] { "VIP 等级由累计充值决定。@n每日可领取 VIP 礼包，活跃后可领取活跃礼包。" }));

            // Idle earnings: a level and an auto switch kept per user.
            on["offby_init"] = (s, m) => s.Send("offby_init", "offby_every_switch", s.User.OffbyAuto, "offby_def_id", s.User.Offby,
                "offby_desc", Session.Json(new[] { new { id = 1, name = "稳健", profit = "1%", risk = 0, desc = "离线时按炮值稳定收益" }, new { id = 2, name = "进取", profit = "3%", risk = 1, desc = "收益更高，偶有亏损" }, new { id = 3, name = "冒险", profit = "8%", risk = 2, desc = "高收益高风险" } }),
                "doc_version", 1, "doc_data", "离线托管：离开游戏后按所选策略计算收益，下次登录时发放。");
            on["offby_setting"] = (s, m) =>
            {
                int id = m.I("id");
                // -1 is no level: the client clears its choice so.
                if (id != -1 && (id < 1 || id > 3)) { s.Send("offby_setting", "status", 1); return; }
                s.User.Offby = id;
                s.User.OffbyAuto = m.I("every_switch");
                s.Send("offby_setting", "status", 0, "id", id, "every_switch", m.I("every_switch"));
            };

            // Tomorrow prize: once a user has charged, a prize a day.
            on["tomorrow_prize"] = (s, m) => s.Send("tomorrow_prize", "data", Session.Json(Tomorrow(s.User)));
            on["tomorrow_receive"] = (s, m) =>
            {
                var t = Tomorrow(s.User);
                if (t.recState != 1) { s.Send("tomorrow_receive", "status", 1, "desc", t.state < 0 ? "充值后可领取" : "今日已领取"); return; }
                s.User.SetMark("tomorrow", 1);
                var prize = new[] { P("COIN", 20000), P("TOOLSLOCK", 1) };
                Give(s.User, prize);
                s.Send("tomorrow_receive", "status", 0, "prize", IdCounts(prize));
                s.Send("tomorrow_prize", "data", Session.Json(Tomorrow(s.User)));
                Purse(s);
            };
            // The week card is a fixed record here: every user gets the same status 0, type 3 and
            // zero expiry, and nothing is read from the user. The game's server reports each
            // user's own card.
            on["week_card_status"] = (s, m) => s.Send("week_card_status", "status", 0, "data", Session.Json(new
            {
                androidValue = 30, iosGoodsId = "", iosValue = 30, itemList = new[] { new { id = "COIN", desc = "每日 20000" } }, name = "周卡", oldValue = 60,
                status = 0, type = 3, expireTime = 0
            }));
            // There is a single fixed first-charge package in this stub. Only its status follows
            // the user, turning to 1 once SumRecharge is above zero.
            on["recharge_package_info"] = (s, m) => s.Send("recharge_package_info", "status", s.User.SumRecharge > 0 ? 1 : 0, "recharge_package_list", Session.Json(new[]
            {
                new { recharge_package_type = 1, recharge_package_value = 6, recharge_package_flag = 0, recharge_package_name = "首充礼包", item_list = new[] { new { id = "COIN", count = 60000 }, new { id = "TOOLSLOCK", count = 5 } }, weapon_list = new object[0] }
            }));

            // JP stars: shooting fills them (Count tells when one fills); a full star opens a wheel. The client opens a star by its place in the list.
            on["jp_star_update_info"] = (s, m) => s.Send("jp_star_update_info", "jp_star_info", Stars(s.User), "count_down", SecondsToTomorrow);
            on["jp_star_open"] = (s, m) =>
            {
                int i = m.I("open_index", -1) + 1;
                long limit = 10000L * i;
                if (i < 1 || i > 5 || s.User.Mark("star" + i) != 0 || s.User.Mark("water") < limit) { s.Send("jp_star_open", "status", 1, "desc", "能量未满"); return; }
                s.User.SetMark("star" + i, 1);
                int k = 1 + s.Srv.Rand.Next(Wheel.Length - 1);
                Give(s.User, Wheel[k].Key, Wheel[k].Value);
                s.Send("jp_star_open", "status", 0, "dial_type", 1, "dial_result", (k + 1).ToString(), "dial_info", WheelInfo());
                s.Send("jp_star_update_info", "jp_star_info", Stars(s.User), "count_down", SecondsToTomorrow);
                Purse(s);
            };

            // Voucher exchange shop.
            on["exchange_list"] = (s, m) => s.Send("exchange_list", "default_category", "实物", "exchange_list", Session.Json(Exchange.Select(e => new { item_id = e.Key, item_name = e.Value.Key, item_cost = e.Value.Value, category = "实物", icon_url = "" })));
            on["check_exchange_item"] = (s, m) =>
            {
                KeyValuePair<string, int> e;
                if (!Exchange.TryGetValue(m.S("item_id", ""), out e)) { s.Send("check_exchange_item", "status", 1, "desc", "商品不存在"); return; }
                s.Send("check_exchange_item", "status", s.User.Voucher >= e.Value ? 0 : 1, "name", e.Key, "need_num", e.Value, "desc", s.User.Voucher >= e.Value ? "" : "奖券不足");
            };
            on["item_exchange"] = (s, m) =>
            {
                KeyValuePair<string, int> e;
                if (!Exchange.TryGetValue(m.S("item_id", ""), out e) || s.User.Voucher < e.Value) { s.Send("item_exchange", "status", 1, "desc", "奖券不足"); return; }
                if (string.IsNullOrEmpty(m.S("name")) || string.IsNullOrEmpty(m.S("telephone"))) { s.Send("item_exchange", "status", 1, "desc", "请填写姓名和电话"); return; }
                s.User.Voucher -= e.Value;
                s.User.Exchanges.Add(new[] { m.S("item_id"), e.Key, DateTime.Now.ToString("yyyy-MM-dd HH:mm") });
                Purse(s);
                s.Send("item_exchange", "status", 0, "desc", "兑换成功，等待发货");
            };
            // Each recorded exchange is always listed with status 0, "待发货" and an empty error. The
            // stub never moves an exchange to any later state, whereas a real exchange shop
            // reports shipping progress.
            on["my_exchange_list"] = (s, m) => s.Send("my_exchange_list", "status", 0, "my_exchange_list", Session.Json(s.User.Exchanges
                .Select(g => new { item_id = g[0], exchange_desc = g[1], status = 0, status_desc = "待发货", time = g[2], error_desc = "" })));

            // Seven-day newbie events: a login prize and a fish-catching mission for each of the first seven days.
            on["seven_init"] = (s, m) => s.Send("seven_init", "seven_switch", Days(s.User) <= 7 ? 1 : 0, "login_progress", Math.Min(7, Days(s.User)),
                "seven_makeup_count", 0, "data", Session.Json(Enumerable.Range(1, 7).SelectMany(i => new[] { Seven(s.User, "SEVENLOGIN", i), Seven(s.User, "SEVENDROPFISH", i) })));
            on["seven_oper"] = (s, m) =>
            {
                string id = m.S("seven_event_id", "");
                string[] part = id.Split('_');
                string type = part[0];
                int seq = 0;
                if (part.Length != 2 || (type != "SEVENLOGIN" && type != "SEVENDROPFISH") || !int.TryParse(part[1], out seq) || seq < 1 || seq > 7
                    || SevenButton(s.User, type, seq) != 2) { s.Send("seven_oper", "status", 1, "desc", "还不能领取"); return; }
                s.User.Done.Add(id);
                Give(s.User, "COIN", SevenCoin(type, seq));
                s.Send("seven_oper", "status", 0, "desc", "领取成功", "seven_makeup_count", 0);
                s.Send("seven_update", "data", Session.Json(Seven(s.User, type, seq)));
                Purse(s);
            };

            // Guest to account, with a code sent to the phone.
            on["up_user"] = (s, m) =>
            {
                string phone = m.S("mobile"), code;
                string err = s.User.PlatType != "3" ? "该账号无需升级" : string.IsNullOrEmpty(phone) || s.Srv.Users.ByName(phone) != null ? "该手机号已注册" :
                    (m.S("pwd") ?? "").Length < 6 ? "密码至少6位" : !s.Srv.Users.PhoneCodes.TryGetValue(phone, out code) || code != m.S("code") ? "验证码错误" : null;
                if (err != null) { s.Send("up_user", "status", 1, "desc", err); return; }
                s.Srv.Users.PhoneCodes.Remove(phone);
                s.User.Name = phone;
                s.User.Phone = phone;
                s.User.PassMd5 = Users.Md5(m.S("pwd"));
                s.User.PlatType = "1";
                s.Send("up_user", "status", 0, "desc", "帐号升级成功");
            };

            Prizes(on);
            on["get_bcy_url"] = (s, m) => s.Send("get_bcy_url", "status", 0, "action_type", m.S("action_type"), "url", s.Srv.Web + "bcy?puid=" + s.User.Puid);
            on["bcy_course_active"] = (s, m) => { s.User.Done.Add("bcy_course"); s.Send("bcy_course_active", "status", 0); };
        }

        static readonly Dictionary<string, KeyValuePair<string, int>> Exchange = new Dictionary<string, KeyValuePair<string, int>>
        {
            { "EX_1", new KeyValuePair<string, int>("话费 10 元", 100) }, { "EX_2", new KeyValuePair<string, int>("话费 50 元", 480) }, { "EX_3", new KeyValuePair<string, int>("京东卡 100 元", 950) },
        };

        static int Days(User u) { return (int)(DateTime.Today - u.Registered.Date).TotalDays + 1; }

        static int SevenCoin(string type, int i) { return (type == "SEVENLOGIN" ? 3000 : 5000) * i; }

        static int SevenTarget(int i) { return 20 * i; }

        static int SevenProgress(User u, string type, int i) { return i != Days(u) ? 0 : type == "SEVENLOGIN" ? 1 : Math.Min(SevenTarget(i), u.Mark("kills")); }

        /// <summary>As the client shows it: 0 not yet, 1 today's mission under way, 2 can take, 4 taken.</summary>
        static int SevenButton(User u, string type, int i)
        {
            if (u.Done.Contains(type + "_" + i)) return 4;
            if (type == "SEVENLOGIN") return i <= Days(u) ? 2 : 0;
            return i != Days(u) ? 0 : SevenProgress(u, type, i) >= SevenTarget(i) ? 2 : 1;
        }

        /// <summary>One event of day i; seq counts from 0.</summary>
        static object Seven(User u, string type, int i)
        {
            bool login = type == "SEVENLOGIN";
            return new
            {
                sevenEventType = type, seq = i - 1, isUse = i <= Days(u) ? 1 : 0, buttonType = SevenButton(u, type, i), prize = new[] { new { id = "COIN", count = SevenCoin(type, i) } },
                isActivity = i <= Days(u) ? 1 : 0, makeupCost = new object[0], progressBar = SevenProgress(u, type, i), target = login ? 1 : SevenTarget(i),
                sevenEventId = type + "_" + i, loginPrize = login ? SevenCoin(type, i) + "金币" : ""
            };
        }

        static string Safe(User u, string text)
        {
            return Session.Json(new { code = 0, msg = text ?? "", data = new { score = u.Bullet, insurescore = u.Bank, errordescribe = text ?? "" } });
        }

        const int Act = 1000, ActHigh = 10000;

        /// <summary>0 can take, 1 taken, -1 not yet: the day prize needs VIP, the upgrade prize one per VIP level, activity needs coins fired today.</summary>
        static int VipMark(User u, int t)
        {
            if (t == 2) return u.VipUpTaken < u.Vip ? 0 : u.Vip > 0 ? 1 : -1;
            if (u.Mark("vip" + t) == 1) return 1;
            return (t == 1 ? u.Vip > 0 : u.Mark("water") >= (t == 3 ? Act : ActHigh)) ? 0 : -1;
        }

        static TomorrowInfo Tomorrow(User u)
        {
            bool charged = u.SumRecharge > 0;
            int taken = u.Mark("tomorrow");
            return new TomorrowInfo
            {
                // recState as the client reads it: 0 nothing to show, 1 ready to take, 2 taken today (counting down to tomorrow's).
                state = !charged ? -1 : taken == 1 ? 1 : 0, recState = !charged ? 0 : taken == 1 ? 2 : 1, remainTime = taken == 1 ? SecondsToTomorrow : 0,
                prizes = new[] { new { id = "COIN", desc = "20000" }, new { id = "TOOLSLOCK", desc = "1" } }, first = u.SumRecharge >= 60 ? 1 : 0
            };
        }

        class TomorrowInfo { public int state, recState, remainTime, first; public object prizes; }

        static string Stars(User u)
        {
            return Session.Json(Enumerable.Range(1, 5).Select(i => new
            {
                index = i, oper_type = u.Mark("star" + i) == 1 ? 3 : u.Mark("water") >= 10000 * i ? 2 : 1, special_type = i == 5 ? 1 : 0,
                cur_consume = Math.Min(u.Mark("water"), 10000 * i), limit_consume = 10000 * i
            }));
        }
    }
}
