// Stand-in for the game's servers: batteries, gun values, weapon skins, the mart and gift codes.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    internal static partial class Commands
    {
        const int SkinPrice = 200;

        /// <summary>Pays a price list (coins, diamonds, vouchers or items); nothing is taken unless all of it can be.</summary>
        static bool Pay(User u, KeyValuePair<string, int>[] price)
        {
            foreach (var p in price)
            {
                long have = p.Key == "COIN" ? u.Bullet : p.Key == "DIAMOND" ? u.Diamond : p.Key == "VOUCHER" ? u.Voucher : u.ItemCount(p.Key);
                if (have < p.Value) return false;
            }
            foreach (var p in price) Give(u, p.Key, -p.Value);
            return true;
        }

        static void AddBattery(Server srv, User u, int index)
        {
            if (u.Armory.Contains(index)) return;
            u.Armory.Add(index);
            u.Skins[index] = srv.Data.DefaultSkin(index);
        }

        static object OwnSkin(User u, JToken view)
        {
            string id = (string)view["id"];
            int battery = (int)view["relatedToBatteryIndex"];
            return new
            {
                skin_id = id, skin_pojo_id = u.Id + "_" + id, is_equiped = u.Skins.ContainsKey(battery) && u.Skins[battery] == id, is_active = true,
                expire_date = "", price_id = "SP_" + id, is_permanent = true
            };
        }

        /// <summary>Owned skins: the bought ones and the base view of every owned battery.</summary>
        static IEnumerable<JToken> OwnedViews(Server srv, User u)
        {
            return srv.Data.Views.Where(v => u.OwnSkins.Contains((string)v["id"]) || ((bool)v["isBaseView"] && u.Armory.Contains((int)v["relatedToBatteryIndex"])));
        }

        static void Items(Dictionary<string, Handler> on)
        {
            on["battery_upgrade"] = (s, m) =>
            {
                User u = s.User;
                JToken up = s.Srv.Data.Upgrade(u.MaxGunValue);
                if (up == null || (int)up["resultGunValue"] != m.I("gun_value")) { s.Send("battery_upgrade", "status", 2, "gun_value", u.MaxGunValue); return; }
                if (u.Diamond < (int)up["needDiamond"]) { s.Send("battery_upgrade", "status", 231, "gun_value", u.MaxGunValue); return; }
                u.Diamond -= (int)up["needDiamond"];
                u.Bullet += (int)up["coinPrize"];
                u.MaxGunValue = (int)up["resultGunValue"];
                s.Send("battery_upgrade", "status", 0, "gun_value", u.MaxGunValue);
                Purse(s);
            };
            on["battery_buy"] = (s, m) =>
            {
                int index = m.I("battery_type");
                JToken b = s.Srv.Data.Battery(index);
                if (b == null || s.User.Armory.Contains(index)) { s.Send("battery_buy", "status", 2, "battery_type", index); return; }
                if (!Pay(s.User, new[] { P("DIAMOND", (int)b["buyValue"]) })) { s.Send("battery_buy", "status", 232, "battery_type", index); return; }
                AddBattery(s.Srv, s.User, index);
                s.Send("battery_buy", "status", 0, "battery_type", index);
                Purse(s);
            };
            on["battery_buy_by_price_id"] = (s, m) =>
            {
                JToken b;
                JToken price = s.Srv.Data.BatteryPrice(m.S("price_id"), out b);
                int index = b == null ? -1 : (int)b["index"];
                if (price == null || s.User.Armory.Contains(index)) { s.Send("battery_buy_by_price_id", "status", 2, "battery_type", index); return; }
                if (!Pay(s.User, Tables.Counts(price["price_value"]))) { s.Send("battery_buy_by_price_id", "status", 232, "battery_type", index); return; }
                AddBattery(s.Srv, s.User, index);
                s.Send("battery_buy_by_price_id", "status", 0, "battery_type", index);
                Purse(s);
                Bag(s);
            };
            on["battery_exchange"] = (s, m) =>
            {
                int index = m.I("battery_type");
                if (!s.User.Armory.Contains(index)) { s.Send("battery_exchange", "status", 2, "user_id", s.User.Id, "battery_type", s.User.BatteryIndex); return; }
                s.User.BatteryIndex = index;
                Tell(s, "battery_exchange", "status", 0, "user_id", s.User.Id, "battery_type", index);
            };

            on["shop_skin_list"] = (s, m) => s.Send("shop_skin_list", "list", Session.Json(s.Srv.Data.Views.Where(v => !(bool)v["isBaseView"]).Select(v => new
            {
                skin_id = (string)v["id"], skin_info = (string)v["name"], version = (string)v["version"],
                skin_price = new[] { new { price_id = "SP_" + (string)v["id"], price_title = "永久", price_value = new[] { new { id = "DIAMOND", count = SkinPrice } }, price_promotion = "" } }
            })));
            on["user_skin_list"] = (s, m) => s.Send("user_skin_list", "list", Session.Json(OwnedViews(s.Srv, s.User).Select(v => OwnSkin(s.User, v))));
            on["skin_buy"] = (s, m) =>
            {
                string pid = m.S("price_id", "");
                JToken v = pid.StartsWith("SP_") ? s.Srv.Data.View(pid.Substring(3)) : null;
                if (v == null || (bool)v["isBaseView"] || s.User.OwnSkins.Contains((string)v["id"])) { s.Send("skin_buy", "status", 2, "list", "[]"); return; }
                if (!Pay(s.User, new[] { P("DIAMOND", SkinPrice) })) { s.Send("skin_buy", "status", 4, "list", "[]"); return; }
                s.User.OwnSkins.Add((string)v["id"]);
                AddBattery(s.Srv, s.User, (int)v["relatedToBatteryIndex"]);
                s.Send("skin_buy", "status", 0, "list", Session.Json(new[] { new { status = 0, skin_info = OwnSkin(s.User, v) } }));
                Purse(s);
            };
            on["skin_change"] = (s, m) =>
            {
                User u = s.User;
                JToken v = OwnedViews(s.Srv, u).FirstOrDefault(x => u.Id + "_" + (string)x["id"] == m.S("skin_pojo_id"));
                if (v == null) { s.Send("skin_change", "status", 2, "list", "[]"); return; }
                int battery = (int)v["relatedToBatteryIndex"];
                JToken old = s.Srv.Data.View(u.Skins.ContainsKey(battery) ? u.Skins[battery] : null);
                u.Skins[battery] = (string)v["id"];
                var changed = new List<object> { new { status = 2, skin_info = OwnSkin(u, v) } };
                if (old != null && old != v) changed.Add(new { status = 2, skin_info = OwnSkin(u, old) });
                s.Send("skin_change", "status", 0, "list", Session.Json(changed));
                if (s.Room != null) s.Room.Others(s, "skin_change", "user_id", u.Id, "skin_id", (string)v["id"]);
            };

            on["market_exchange"] = (s, m) =>
            {
                JToken item = s.Srv.Data.Mart(m.I("item_type", -1));
                if (item == null || string.IsNullOrEmpty(m.S("name")) || string.IsNullOrEmpty(m.S("phone"))) { s.Send("market_exchange", "status", 2, "desc", "请填写完整的收货信息"); return; }
                if (s.User.Mark("mart") > 0) { s.Send("market_exchange", "status", 291, "desc", "今日兑换次数已用完"); return; }
                if (!Pay(s.User, new[] { P((string)item["cost"]["id"], (int)item["cost"]["count"]) })) { s.Send("market_exchange", "status", 292, "desc", "兑换所需物品不足"); return; }
                s.User.SetMark("mart", 1);
                s.Send("market_exchange", "status", 0, "desc", "兑换成功：" + (string)item["desc"]);
                Bag(s);
            };
            on["open_gift"] = (s, m) =>
            {
                string code = (m.S("code") ?? "").Trim().ToUpperInvariant();
                KeyValuePair<string, int> prize;
                if (!GiftCodes.TryGetValue(code, out prize)) { s.Send("open_gift", "status", 271); return; }
                if (!s.User.Done.Add("gift_" + code)) { s.Send("open_gift", "status", 275); return; }
                Give(s.User, prize.Key, prize.Value);
                s.Send("open_gift", "status", 0);
                Purse(s);
                Bag(s);
            };
        }

        static readonly Dictionary<string, KeyValuePair<string, int>> GiftCodes = new Dictionary<string, KeyValuePair<string, int>>
        {
            { "WELCOME", new KeyValuePair<string, int>("COIN", 10000) }, { "TORPEDO", new KeyValuePair<string, int>("TORPEDO_1", 1) },
            { "VOUCHER", new KeyValuePair<string, int>("VOUCHER", 100) }, { "MART", new KeyValuePair<string, int>("TORPEDO_5", 1) },
        };
    }
}
