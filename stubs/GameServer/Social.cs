// Stand-in for the game's servers: mail, friends, gifts between users, world speaker and rank boards.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    internal static partial class Commands
    {
        static string Now { get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); } }

        static object MailInfo(User u, Mail x)
        {
            return new
            {
                id = x.Id, sendName = x.FromName, sendUserId = x.FromId, sendPuid = x.FromPuid, recName = u.Nick, recUserId = u.Id, betweenTime = x.Time,
                isRead = x.Read ? 1 : 0, isGet = x.Got ? 1 : 0, items = Session.Json(x.Items.Select(i => new { id = i.Key, count = i.Value })), coin = x.Coin,
                diamond = x.Diamond, emailTitle = x.Title, emailContent = x.Content, mailType = x.Type
            };
        }

        static object FriendInfo(User f) { return new { id = f.Id, friendPuid = f.Puid, friendUserName = f.Nick, friendVip = f.Vip, friendAvatar = f.Avatar, friendCoin = f.Bullet, friendCharm = f.Charm }; }

        static IEnumerable<T> Page<T>(IEnumerable<T> all, Msg m) { int n = Math.Max(1, m.I("row_count", 10)); return all.Skip((Math.Max(1, m.I("page_num", 1)) - 1) * n).Take(n); }

        static Mail MailOf(Session s, Msg m) { return s.User.Mails.FirstOrDefault(x => x.Id == m.S("mail_id")); }

        /// <summary>A mail into a user's box (shown when the box is next listed).</summary>
        public static void Post(User to, User from, string title, string content, int coin, params KeyValuePair<string, int>[] items)
        {
            var mail = new Mail
            {
                Id = (to.Mails.Count == 0 ? 1 : to.Mails.Max(x => int.Parse(x.Id)) + 1).ToString(), FromId = from == null ? "0" : from.Id, FromName = from == null ? "系统" : from.Nick,
                FromPuid = from == null ? "0" : from.Puid, Title = title, Content = content, Coin = coin, Type = from == null ? 0 : 1, Time = Now
            };
            mail.Items.AddRange(items);
            to.Mails.Insert(0, mail);
        }

        static void Social(Dictionary<string, Handler> on)
        {
            on["mail_list"] = (s, m) =>
            {
                int n = Math.Max(1, m.I("row_count", 4));
                s.Send("mail_list", "page_num", Math.Max(1, m.I("page_num", 1)), "page_count", Math.Max(1, (s.User.Mails.Count + n - 1) / n), "mail_list", Session.Json(Page(s.User.Mails, m).Select(x => MailInfo(s.User, x))));
            };
            on["mail_read"] = (s, m) =>
            {
                Mail x = MailOf(s, m);
                if (x != null) x.Read = true;
                s.Send("mail_read", "status", x == null ? 2 : 0, "mail_id", m.S("mail_id"));
            };
            on["mail_get"] = (s, m) =>
            {
                Mail x = MailOf(s, m);
                bool ok = x != null && !x.Got;
                if (ok)
                {
                    x.Got = x.Read = true;
                    s.User.Bullet += x.Coin;
                    s.User.Diamond += x.Diamond;
                    Give(s.User, x.Items);
                }
                s.Send("mail_get", "status", ok ? 0 : 2, "mail_id", m.S("mail_id"));
                if (!ok) return;
                Purse(s);
                if (x.Items.Count > 0) Bag(s);
            };
            on["mail_remove"] = (s, m) =>
            {
                Mail x = MailOf(s, m);
                if (x != null) s.User.Mails.Remove(x);
                s.Send("mail_remove", "status", x == null ? 2 : 0, "mail_id", m.S("mail_id"));
            };
            on["mail_send"] = (s, m) =>
            {
                User to = s.Srv.Users.ByPuid(m.S("rec_puid"));
                if (to == null || to == s.User) { s.Send("mail_send", "status", 241); return; }
                Post(to, s.User, m.S("title", ""), m.S("content", ""), 0);
                s.Send("mail_send", "status", 0);
            };

            on["friend_list"] = (s, m) => s.Send("friend_list", "list", Session.Json(Page(s.User.Friends.Select(s.Srv.Users.ById).Where(f => f != null), m).Select(FriendInfo)));
            on["friend_req_list"] = (s, m) => s.Send("friend_req_list", "list", Session.Json(Page(s.User.Requests, m).Select(r => new { r, f = s.Srv.Users.ById(r.FromId) }).Where(x => x.f != null)
                .Select(x => new { id = x.r.Id, reqType = 0, fromPuid = x.f.Puid, fromUserName = x.f.Nick, fromVip = x.f.Vip, fromAvatar = x.f.Avatar })));
            on["find_userInfo"] = (s, m) =>
            {
                User f = s.Srv.Users.ByPuid(m.S("puid"));
                if (f == null) s.Send("find_userInfo", "status", 212); else s.Send("find_userInfo", "status", 0, "info", Session.Json(FriendInfo(f)));
            };
            on["friend_add"] = (s, m) =>
            {
                User u = s.User, f = s.Srv.Users.ByPuid(m.S("puid"));
                int st = f == null || f == u ? 212 : u.Friends.Contains(f.Id) ? 213 : f.Requests.Any(r => r.FromId == u.Id) ? 214 : u.Friends.Count >= 10 + u.Vip * 5 ? 211 : 0;
                if (st == 0) f.Requests.Add(new FriendRequest { Id = u.Id + "_" + f.Id, FromId = u.Id });
                s.Send("friend_add", "status", st);
            };
            on["friend_remove"] = (s, m) =>
            {
                User f = s.Srv.Users.ById(m.S("friend_id"));
                bool ok = f != null && s.User.Friends.Remove(f.Id);
                if (ok) f.Friends.Remove(s.User.Id);
                s.Send("friend_remove", "status", ok ? 0 : 2, "friend_id", m.S("friend_id"));
            };
            on["friend_req_deal"] = (s, m) =>
            {
                User u = s.User;
                FriendRequest r = u.Requests.FirstOrDefault(x => x.Id == m.S("req_id"));
                User f = r == null ? null : s.Srv.Users.ById(r.FromId);
                bool accept = m.S("flag") == "1";
                int st = f == null ? 2 : !accept ? 0 : u.Friends.Count >= 10 + u.Vip * 5 ? 215 : f.Friends.Count >= 10 + f.Vip * 5 ? 216 : 0;
                if (r != null && st != 2) u.Requests.Remove(r);
                if (st == 0 && accept && !u.Friends.Contains(f.Id)) { u.Friends.Add(f.Id); f.Friends.Add(u.Id); }
                s.Send("friend_req_deal", "status", st, "req_id", m.S("req_id"), "flag", m.S("flag"));
            };

            on["item_sale"] = (s, m) =>
            {
                string id = m.S("item_id", "");
                int n = m.I("item_num");
                Tables.Item info = s.Srv.Data.ItemInfo(id);
                if (info == null || !info.CanSale || !s.User.UseItem(id, n)) { s.Send("item_sale", "status", 221, "item_id", id, "item_num", n); return; }
                s.User.Bullet += (long)info.Sale * n;
                s.Send("item_sale", "status", 0, "item_id", id, "item_num", n);
                Purse(s);
                Bag(s);
            };
            on["item_give"] = (s, m) =>
            {
                User u = s.User, to = s.Srv.Users.ByPuid(m.S("puid"));
                string id = m.S("item_id", "");
                int n = m.I("item_num");
                Tables.Item info = s.Srv.Data.ItemInfo(id);
                // No fee: the game's give-fee rate is never set, and it tells the user the gift is free.
                int st = to == null || to == u ? 222 : info == null || !info.CanGive || n <= 0 || u.ItemCount(id) < n ? 223 : 0;
                s.Send("item_give", "status", st, "item_id", id, "item_num", n);
                if (st != 0) return;
                u.UseItem(id, n);
                to.AddItem(id, n);
                u.Gives.Add(new[] { id, n.ToString(), to.Nick, to.Puid, "1", Now });
                to.Gives.Add(new[] { id, n.ToString(), u.Nick, u.Puid, "0", Now });
                Purse(s);
                Bag(s);
                if (to.Online != null) Bag(to.Online);
            };
            on["user_give_list"] = (s, m) => s.Send("user_give_list", "list", Session.Json(s.User.Gives.Select(g => new
            {
                item_id = g[0], item_num = int.Parse(g[1]), user_name = g[2], puid = g[3], is_give = int.Parse(g[4]), time = g[5]
            })));
            on["item_device"] = (s, m) =>
            {
                string id = m.S("item_id", "");
                bool on1 = m.S("device_flag") == "1";
                bool ok = !on1 || (id.StartsWith("TORPEDO_") && s.User.ItemCount(id) > 0);
                if (ok) s.User.EquipTorpedo = on1 ? id : null;
                s.Send("item_device", "status", ok ? 0 : 5, "item_id", id, "device_flag", on1 ? 1 : 0);
            };
            on["charm_gift"] = (s, m) =>
            {
                User u = s.User, to = s.Srv.Users.ByPuid(m.S("receive_puid"));
                int n = m.I("num");
                var gift = CharmGifts.FirstOrDefault(g => g.id == m.S("gift_id"));
                string err = to == null || to == u ? "玩家不存在" : gift.id == null ? "礼物不存在" : n < gift.limitNum ? "数量不正确"
                    : !Users.SameMd5(Users.Md5(m.S("pwd")), u.SecondPassMd5) ? "二级密码错误" : u.Bullet < (long)gift.worth * n ? "金币不足" : null;
                s.Send("charm_gift", "status", err == null ? 0 : 2, "desc", err ?? "赠送成功");
                if (err != null) return;
                u.Bullet -= (long)gift.worth * n;
                to.Charm += gift.worth / 1000 * n;
                Purse(s);
            };
            on["laba"] = (s, m) =>
            {
                string content = m.S("content", "");
                if (content.Length == 0) { s.Send("laba", "status", 2); return; }
                if (s.User.Diamond < SpeakerCost) { s.Send("laba", "status", 261); return; }
                s.User.Diamond -= SpeakerCost;
                s.Send("laba", "status", 0);
                s.Send("diamond_update", "user_id", s.User.Id, "value", s.User.Diamond);
                foreach (Session o in s.Srv.Sessions.Where(x => x.User != null)) o.Send("laba", "user_name", s.User.Nick, "content", content);
            };
            on["top_day"] = (s, m) =>
            {
                int t = m.I("top_type", 4);
                Func<User, long> value = t == 1 ? (Func<User, long>)(u => u.Level) : t == 2 ? u => u.Spent : t == 3 ? u => u.Gives.Count(g => g[4] == "1") : t == 5 ? u => u.PkScore
                    : t == 7 ? u => u.Items.Where(i => i.Key.StartsWith("TORPEDO_")).Sum(i => i.Value) : t == 8 ? u => u.Charm : (Func<User, long>)(u => u.Bullet);
                var board = s.Srv.Users.All.OrderByDescending(value).ToList();
                Func<User, object> row = u => new { sort = board.IndexOf(u) + 1, nickName = u.Nick, vip = u.Vip, value = (int)Math.Min(int.MaxValue, value(u)), avatar_index = u.Avatar };
                s.Send("top_day", "top_type", t, "list", Session.Json(board.Take(20).Select(row)), "self", Session.Json(row(s.User)));
            };
            on["userExpend_rank"] = (s, m) =>
            {
                var board = s.Srv.Users.All.OrderByDescending(u => u.Spent).ToList();
                Func<User, object> row = u => new
                {
                    userId = u.Id, expend = u.Spent, seq = board.IndexOf(u) + 1, userName = u.Nick, gameid = u.Puid,
                    prize = Session.Json(board.IndexOf(u) < 3 ? new[] { new { id = "COIN", count = 30000 / (board.IndexOf(u) + 1) } } : new object[0]), prizeType = 0
                };
                s.Send("userExpend_rank", "sort_type", m.I("sort_type", 1), "list", Session.Json(board.Take(20).Select(row)), "self", Session.Json(row(s.User)));
            };
        }

        const int SpeakerCost = 2;

        // Charm gifts: coins each, the fewest given at once; the receiver gets a charm point per 1000 coins.
        static readonly (string id, int worth, int limitNum, string desc)[] CharmGifts = { ("1", 1000, 1, "玫瑰"), ("2", 5000, 1, "香水"), ("3", 10000, 1, "钻戒"), ("4", 50000, 1, "跑车") };

        static string CharmGiftList() { return Session.Json(CharmGifts.Select(g => new { g.id, g.worth, g.limitNum, g.desc })); }
    }
}
