// Stand-in for the game's servers: the fish pound (fry_new_*) and the old aquarium (fry_*), kept per user.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>A user's pond: its room for fish and the fish in it; Honor only the old aquarium's harvest would raise.</summary>
    internal class Pond
    {
        public int Capacity = 4, Honor, Next = 1;
        public readonly List<PondFish> Fish = new List<PondFish>();
    }

    /// <summary>A fish grown from a fry item; At is when it was put in (old aquarium) or last fed (pound).</summary>
    internal class PondFish
    {
        public string Id, Type;
        public DateTime At;
    }

    internal static partial class Commands
    {
        // Each fry item grows into one fish of the data; a pound fish eats one fish food a meal.
        static readonly Dictionary<string, string> Fry = new Dictionary<string, string> { { "FRY_E", "F001" }, { "FRY_F", "F002" }, { "FRY_G", "F005" } };
        const string Food = "FISHFOOD";
        const int FullHunger = 100, PondMax = 10, PondUpgradeDiamond = 20, GrowMinutes = 30;

        // A pound fish's fullness falls by one a minute from its last meal; below half it wants feeding.
        static int Hunger(PondFish f) { return f.At == DateTime.MinValue ? 0 : Math.Max(0, FullHunger - (int)(DateTime.Now - f.At).TotalMinutes); }
        static bool Hungry(PondFish f) { return Hunger(f) < FullHunger / 2; }
        static int SaleValue(Session s, PondFish f) { return 1000 * s.Srv.Data.Fishes.Where(x => x.Id == f.Type).Select(x => x.Value).FirstOrDefault(); }
        static string Counts(User u, IEnumerable<string> ids) { return Session.Json(ids.Select(id => new { id, count = u.ItemCount(id) })); }

        static void PoundReply(Session s, string type)
        {
            Pond p = s.User.Pound;
            int hungry = p.Fish.Count(Hungry);
            s.Send(type, "status", 0, "capacity", p.Capacity, "fry_items", Counts(s.User, Fry.Keys), "food_items", Counts(s.User, new[] { Food }),
                "feed_all_cost", hungry == 0 ? "[]" : IdCounts(new[] { P(Food, hungry) }), "fry_list", Session.Json(p.Fish.Select(f => new
                {
                    fishType = f.Type, curHunger = Hunger(f), fullHunger = FullHunger, needFishFood = 1, foodType = Food, fryId = f.Id, saleValue = SaleValue(s, f)
                })));
        }

        static void PoolReply(Session s, string type)
        {
            Pond p = s.User.Pool;
            s.Send(type, "status", 0, "capacity", p.Capacity, "honor", p.Honor, "fry_items", Counts(s.User, Fry.Keys), "fry_list", Session.Json(p.Fish.Select(f =>
            {
                long left = Math.Max(0, (long)(f.At.AddMinutes(GrowMinutes) - DateTime.Now).TotalMilliseconds);
                return new
                {
                    fryId = f.Id, fishType = f.Type, name = s.Srv.Data.ItemName(Fry.First(x => x.Value == f.Type).Key), stage = 0, time = left, isEquip = 0,
                    isReceive = left == 0 ? 1 : 0, honor = SaleValue(s, f) / 1000, dust = 0, pkskill = "NULL", isOld = 0, fryMark = 0
                };
            })));
        }

        /// <summary>Puts a fish of the fry item into the pond; the refusal's text, or null.</summary>
        static string PondNew(Session s, Pond p, string fry, string prefix, DateTime at)
        {
            if (fry == null || !Fry.ContainsKey(fry) || !s.User.UseItem(fry, 1)) return "鱼苗不足";
            if (p.Fish.Count >= p.Capacity) { s.User.AddItem(fry, 1); return "鱼池已满"; }
            p.Fish.Add(new PondFish { Id = prefix + p.Next++, Type = Fry[fry], At = at });
            Bag(s);
            return null;
        }

        static string PondUpgrade(Session s, Pond p)
        {
            if (p.Capacity >= PondMax) return "鱼池已达最大容量";
            if (s.User.Diamond < PondUpgradeDiamond) return "钻石不足";
            s.User.Diamond -= PondUpgradeDiamond;
            p.Capacity += 2;
            Purse(s);
            return null;
        }

        static void Ponds(Dictionary<string, Handler> on)
        {
            // Every reply carries the whole pond; a refusal carries its text instead.
            Action<Session, Msg, string> pound = (s, m, err) => { if (err != null) s.Send(m.S("type"), "status", 2, "desc", err); else PoundReply(s, m.S("type")); };
            Action<Session, Msg, string> pool = (s, m, err) => { if (err != null) s.Send(m.S("type"), "status", 2, "desc", err); else PoolReply(s, m.S("type")); };
            Func<Session, Msg, PondFish> mine = (s, m) => s.User.Pound.Fish.FirstOrDefault(f => f.Id == m.S("user_fry_id"));

            on["fry_new_init"] = (s, m) => pound(s, m, null);
            on["fry_new_use"] = (s, m) => pound(s, m, PondNew(s, s.User.Pound, m.S("fry_id"), "P", DateTime.MinValue));
            on["fry_new_feed_one"] = (s, m) =>
            {
                PondFish f = mine(s, m);
                string err = f == null ? "鱼不存在" : !Hungry(f) ? "鱼儿还不饿" : !s.User.UseItem(Food, 1) ? "鱼食不足" : null;
                if (err == null) { f.At = DateTime.Now; Bag(s); }
                pound(s, m, err);
            };
            on["fry_new_feed_all"] = (s, m) =>
            {
                var hungry = s.User.Pound.Fish.Where(Hungry).ToList();
                string err = hungry.Count == 0 ? "鱼儿还不饿" : !s.User.UseItem(Food, hungry.Count) ? "鱼食不足" : null;
                if (err == null) { foreach (PondFish f in hungry) f.At = DateTime.Now; Bag(s); }
                pound(s, m, err);
            };
            on["fry_new_sale"] = (s, m) =>
            {
                PondFish f = mine(s, m);
                if (f != null) { s.User.Pound.Fish.Remove(f); s.User.Bullet += SaleValue(s, f); Purse(s); }
                pound(s, m, f == null ? "鱼不存在" : null);
            };
            on["fishpond_new_upgrade"] = (s, m) => pound(s, m, PondUpgrade(s, s.User.Pound));

            // The old aquarium: its client only ever puts a fry in (action_type 0, Birth).
            on["fry_init"] = (s, m) => pool(s, m, null);
            on["fry_oper"] = (s, m) => pool(s, m, m.I("action_type", -1) != 0 ? "暂不支持此操作" : PondNew(s, s.User.Pool, m.S("fry_id"), "A", DateTime.Now));
            on["fishpond_upgrade"] = (s, m) => pool(s, m, PondUpgrade(s, s.User.Pool));
        }
    }
}
