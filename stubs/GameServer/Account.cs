// Stand-in for the game's servers: game-server login, user info and account commands.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    internal static partial class Commands
    {
        static void Account(Dictionary<string, Handler> on)
        {
            on["check_token"] = (s, m) =>
            {
                User u = s.Srv.Users.ByToken(m.S("token"));
                if (u == null) { s.Send("login", "status", 57, "desc", "登录已过期，请重新登录"); return; }
                Kick(u, s);
                u.Token = null;
                u.Online = s;
                s.User = u;
                s.Send("login", "status", 0, "desc", "", "login_flag", u.Fresh ? 1 : 0);
                u.Fresh = false;
                // A bot (its token check names its game) logged in to the PK server waits for a free PK match at once.
                s.Droid = m.S("game_id") != null;
                if (s.Droid && u.PkServer) QueuePk(s, 11);
            };
            on["login"] = (s, m) =>
            {
                User u = s.Srv.Users.ByName(m.S("user_name"));
                if (u == null || !Users.SameMd5(Users.Md5(m.S("password")), u.PassMd5)) { s.Send("login", "status", 53, "desc", "账号或密码错误"); return; }
                Kick(u, s);
                u.Online = s;
                s.User = u;
                s.Send("login", "status", 0, "desc", "", "login_flag", 0);
            };
            on["ping"] = (s, m) => s.Send("ping");
            on["get_user_info"] = (s, m) =>
            {
                User u = s.User;
                s.Send("get_user_info", UserInfo(s.Srv, u).Concat(new object[]
                {
                    "small_game_list", string.Join(",", s.Srv.OpenSmallGames), "maoliao_open", u.Guest ? 0 : 1, "maoliao_url", s.Srv.Web + "maoliao?puid=" + u.Puid,
                }).ToArray());
                if (s.Greeted) return;
                s.Greeted = true;
                // The helper's course is due until the user has taken it (bcy_course_active).
                s.Send("bcy_course", "url", u.Done.Contains("bcy_course") ? "" : s.Srv.Web + "bcy_course?puid=" + u.Puid);
                s.Send("skill_info", "infos", Session.Json(Skills.Select(k => new { ts = k.Value[0], diamond = k.Value[1], itemId = k.Key, desc = k.Key, server = 1, renew = 0, asSwitch = k.Key == "TOOLSAUTO" ? 1 : 0 })));
                s.Send("task_init", "task_list", Session.Json(Tasks(u)), "task_category", Session.Json(new[] { new { type = 1, desc = "每日任务", weight = 1 } }));
                s.Send("charm_gift_list", "list", CharmGiftList());
                s.Send("pvp_opening", "game_type", 0, "is_open", 1);
                s.Send("pvp_opening", "game_type", 1, "is_open", 1);
                if (u.OffbyAuto == 1 && u.Offby > 0 && u.LastSeen.Date < DateTime.Today && u.LastSeen != default(DateTime))
                {
                    int pay = 1000 * u.Offby * Math.Max(1, u.MaxGunValue);
                    u.Bullet += pay;
                    s.Send("bullet_update", "user_id", u.Id, "value", u.Bullet);
                    s.Send("offby_prize", "title", "离线托管收益", "content", "离线期间托管收益 " + pay + " 金币@n已发放到您的账户。");
                }
            };
            on["user_item_list"] = (s, m) => Bag(s);
            on["is_bind_wx3D"] = (s, m) => s.Send("is_bind_wx3D", "res", s.User.PlatType == "4" ? "0" : s.User.Puid, "desc", s.User.PlatType == "4" ? "" : "在公众号中输入绑定码完成绑定",
                "is_support_bcy", s.User.Guest ? 0 : 1);
            on["password_update"] = (s, m) =>
            {
                bool ok = !string.IsNullOrEmpty(m.S("password"));
                if (ok) s.User.PassMd5 = Users.Md5(m.S("password"));
                s.Send("password_update", "status", ok ? 0 : 2);
            };
            on["name_ico_update"] = (s, m) =>
            {
                User u = s.User;
                string name = m.S("name", "").Trim();
                bool rename = name.Length > 0 && name != u.Nick;
                if (rename && u.Renamed && u.Diamond < 10) { s.Send("name_ico_update", "status", 321); return; }
                if (rename && s.Srv.Users.All.Any(x => x.Nick == name)) { s.Send("name_ico_update", "status", 2, "desc", "昵称已被使用"); return; }
                if (rename) { if (u.Renamed) u.Diamond -= 10; u.Renamed = true; u.Nick = name; }
                u.Avatar = m.I("avatar_index", u.Avatar);
                s.Send("name_ico_update", "status", 0, "name", u.Nick, "avatar_index", u.Avatar);
                if (rename) s.Send("diamond_update", "user_id", u.Id, "value", u.Diamond);
            };
            // The second password of the other branch: set once, then changed with the old one.
            on["get_secondary_password_status"] = (s, m) => s.Send("get_secondary_password_status", "status", 0, "is_set", s.User.SecondPassMd5 == null ? 0 : 1);
            on["set_secondary_password"] = (s, m) =>
            {
                bool ok = s.User.SecondPassMd5 == null && (m.S("password") ?? "").Length > 0;
                if (ok) s.User.SecondPassMd5 = Users.Md5(m.S("password"));
                s.Send("set_secondary_password", "status", ok ? 0 : 2, "desc", ok ? "设置成功" : "二级密码已设置");
            };
            on["update_secondary_password"] = (s, m) =>
            {
                bool ok = Users.SameMd5(Users.Md5(m.S("old_password")), s.User.SecondPassMd5) && (m.S("new_password") ?? "").Length > 0;
                if (ok) s.User.SecondPassMd5 = Users.Md5(m.S("new_password"));
                s.Send("update_secondary_password", "status", ok ? 0 : 2, "desc", ok ? "修改成功" : "原二级密码错误");
            };
            on["system_config"] = (s, m) => s.Send("system_config", "status", 0, "tcp_port", s.Srv.TcpPort, "http_port", s.Srv.HttpPort);
            on["skill_info"] = (s, m) => s.Send("skill_info", "infos", Session.Json(Skills.Select(k => new { ts = k.Value[0], diamond = k.Value[1], itemId = k.Key, desc = k.Key, server = 1, renew = 0, asSwitch = k.Key == "TOOLSAUTO" ? 1 : 0 })));
            on["switch_scence_notify"] = (s, m) => s.Send("switch_scence_notify", "status", s.Room == null ? 0 : 1);
            on["user_off_table"] = (s, m) => { s.OffTable = true; s.Send("user_off_table", "status", 0, "desc", "已离桌托管"); };
            on["user_back_table"] = (s, m) => { s.OffTable = false; s.Send("user_back_table"); };
        }

        // Skill item -> {seconds, diamonds per use without the item}.
        static readonly Dictionary<string, int[]> Skills = new Dictionary<string, int[]>
        {
            { "TOOLSLOCK", new[] { 30, 2 } }, { "TOOLSAUTO", new[] { 0, 0 } }, { "TOOLSRAGE", new[] { 20, 5 } }, { "TOOLSDIAMOND", new[] { 30, 10 } },
        };

        /// <summary>The user's record as UserData's constructor reads it.</summary>
        public static object[] UserInfo(Server srv, User u)
        {
            return new object[]
            {
                "user_id", u.Id, "puid", u.Puid, "gameid", u.Puid, "name", u.Nick, "bullet", u.Bullet, "diamond", u.Diamond,
                "maxGunValue", u.MaxGunValue, "coin_fish_hit", u.LotteryHit, "coin_fish_hit_limit", LotteryLimit, "coin_fish_prize", u.LotteryPrize,
                "vip", u.Vip, "sum_recharge", u.SumRecharge, "avatar_index", u.Avatar, "battery_index", u.BatteryIndex, "level", u.Level,
                "exp", u.Exp, "vip_day_prize", VipPrize(u, "vip_day"), "vip_up_prize", VipPrize(u, "vip_up"), "pk_hp", PkHp, "pk_energy", 0, "pk_score", u.PkScore,
                "voucher", u.Voucher, "passivity_add", "", "passivity_total", 0, "coupons", 0, "dust", 0, "charm", u.Charm,
                "sec_pwd_state", Session.Json(new { code = 0, data = u.SecondPassMd5 == null ? 1 : 0 }),
                "friend_number", 10 + u.Vip * 5, "armory", string.Join(",", u.Armory), "new_task", u.NewTask,
                "skin_list", string.Join(",", u.Armory.Select(b => u.Skins.ContainsKey(b) ? u.Skins[b] : srv.Data.DefaultSkin(b))),
            }.Concat(u.EquipTorpedo == null ? new object[0] : new object[] { "equip_torpedo", u.EquipTorpedo }).ToArray();
        }

        static void Bag(Session s)
        {
            s.Send("user_item_list", "item_user", Session.Json(s.User.Items.Select(i => new { propId = i.Key, propName = s.Srv.Data.ItemName(i.Key), count = i.Value })), "item_119", "[]", "item_120", "[]");
        }

        /// <summary>Experience from a catch; each level reached pays the level table's prize.</summary>
        public static void AddExp(Session s, int exp)
        {
            User u = s.User;
            u.Exp += exp;
            long need;
            while ((need = s.Srv.Data.LevelExp(u.Level)) > 0 && u.Exp >= need)
            {
                u.Exp -= need;
                u.Level++;
                var prize = s.Srv.Data.LevelPrize(u.Level);
                Give(u, prize);
                Tell(s, "level_up", "user_id", u.Id, "level", u.Level, "exp", u.Exp, "prize", IdCounts(prize));
                Purse(s);
            }
        }

        /// <summary>A paid order reaches its user: coins or diamonds, the charge total and VIP.</summary>
        public static void Credit(Server srv, User u, Order o)
        {
            u.Bullet += o.Coin;
            u.Diamond += o.Diamond;
            u.SumRecharge += o.Rmb;
            u.Vip = srv.Data.VipFor(u.SumRecharge);
            if (u.NewTask[0] == '0') u.NewTask = "1" + u.NewTask.Substring(1);
            if (u.Online == null) return;
            Session s = u.Online;
            Purse(s);
            VipUpdate(s);
            PromoUpdate(s, "promo_event_update");
        }

        /// <summary>The VIP level and its prize flags, after a charge or a prize taken.</summary>
        static void VipUpdate(Session s)
        {
            User u = s.User;
            s.Send("vip_update", "sum_recharge", u.SumRecharge, "vip", u.Vip, "vip_day_prize", VipPrize(u, "vip_day"), "vip_up_prize", VipPrize(u, "vip_up"), "friend_number", 10 + u.Vip * 5);
        }

        /// <summary>To the room while in one, else to the user alone.</summary>
        static void Tell(Session s, string type, params object[] kv)
        {
            if (s.Room != null) s.Room.Send(type, kv); else s.Send(type, kv);
        }

        static int VipPrize(User u, string key) { return u.Vip > 0 && (key == "vip_up" ? u.VipUpTaken < u.Vip : u.Mark(key) == 0) ? 1 : 0; }

        /// <summary>A second login of the same user ends the first connection.</summary>
        static void Kick(User u, Session now)
        {
            Session old = u.Online;
            if (old == null || old == now) return;
            Drop(old);
            old.User = null;
            old.Close();
        }
    }
}
