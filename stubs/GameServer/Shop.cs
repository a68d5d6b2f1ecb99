// Stand-in for the game's servers: purchase orders; each stays unpaid until a test's own Server.ConfirmOrder call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    internal static partial class Commands
    {
        internal static Order NewOrder(Server srv, User u, string id, int rmb, bool diamond)
        {
            Tables.Good g = (diamond ? srv.Data.DiamondGoods : srv.Data.Goods).FirstOrDefault(x => x.price == rmb);
            int amount = g == null ? rmb * (diamond ? 1 : 10000) : g.coin + g.freeCoin;
            var o = new Order { Id = id ?? "O" + DateTime.Now.ToString("yyyyMMddHHmmss") + srv.Rand.Next(1000, 10000), UserId = u.Id, Rmb = rmb };
            if (diamond) o.Diamond = amount; else o.Coin = amount;
            srv.Orders[o.Id] = o;
            return o;
        }

        /// <summary>0 paid (and credited at confirmation), 154 still unpaid, 151 no such order of this user.</summary>
        static int OrderState(Session s, string id)
        {
            Order o;
            if (id == null || !s.Srv.Orders.TryGetValue(id, out o) || o.UserId != s.User.Id) return 151;
            return o.Paid ? 0 : 154;
        }

        static void Shop(Dictionary<string, Handler> on)
        {
            on["evrotix_order"] = (s, m) =>
            {
                string id = m.S("order");
                Order o;
                bool ok = !string.IsNullOrEmpty(id) && m.I("buy_rmb") > 0 && (!s.Srv.Orders.TryGetValue(id, out o) || o.UserId == s.User.Id);
                if (ok && !s.Srv.Orders.ContainsKey(id)) NewOrder(s.Srv, s.User, id, m.I("buy_rmb"), m.I("buy_type") == 2);
                s.Send("evrotix_order", "status", ok ? 0 : 2, "order", id);
            };
            on["evrotix_buy"] = (s, m) => s.Send("evrotix_buy", "status", OrderState(s, m.S("order")), "order", m.S("order"));
            on["buy"] = (s, m) =>
            {
                Order o = NewOrder(s.Srv, s.User, null, m.I("buy_rmb"), m.I("buy_type") == 2);
                s.Send("buy", "status", 154, "order", o.Id);
            };
            on["sollaren_goods_list"] = (s, m) => s.Send("sollaren_goods_list", "status", 0, "payment_type", 1, "goods", Session.Json(s.Srv.Data.Goods.Select(g => new
            {
                goodsId = g.goodsid.ToString(), iosItemid = g.iosItemid, rmbValue = g.price, rmbDesc = g.priceView, coinValue = g.coin, coinDesc = g.coinView, freeCoinValue = g.freeCoin, freeCoinDesc = g.freeView
            })));
            on["sollaren_get_order"] = (s, m) =>
            {
                Tables.Good g = s.Srv.Data.Goods.FirstOrDefault(x => x.goodsid.ToString() == m.S("goods_id"));
                if (g == null) { s.Send("sollaren_get_order", "status", 2, "desc", "商品不存在"); return; }
                Order o = NewOrder(s.Srv, s.User, null, g.price, false);
                s.Send("sollaren_get_order", "status", 0, "order_id", o.Id, "rmb", o.Rmb, "coin", o.Coin, "paytype", m.S("paytype"));
            };
            on["sollaren_buy"] = (s, m) => s.Send("sollaren_buy", "status", OrderState(s, m.S("order_id")), "order_id", m.S("order_id"));
            on["sollaren_ios_pay_money"] = (s, m) => s.Send("sollaren_ios_pay_money", "status", OrderState(s, m.S("order_id")), "order_id", m.S("order_id"));
        }
    }
}
