/*
 * Drives the lobby's shop, VIP panel and paid offers through their own UI handlers after a guest
 * login, then checks what GameCenter, the saved order list and the server's pending orders hold.
 * LobbyWindows builds the lobby window control with its sub-windows closed and its item slots
 * filled, and every test here calls it right after LoginAsGuest. BuyCoins walks a coin purchase
 * from the goods click to the pay call and then injects the pay SDK's answer. CheckedOrders reads
 * the order list the game keeps in PlayerPrefs, and Alert reads the alert box. Peer logs a second
 * player in over HTTP and exchanges one JSON line per message on the game socket.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public abstract partial class GameTest
{
    /// <summary>
    /// The lobby scene's window control (bag, mail, friends...), its windows closed as the scene holds them. The
    /// shop prefab is kept closed too, as openShop expects.
    /// </summary>
    protected LobbyWindowControl LobbyWindows()
    {
        // The shop prefab is taken from the shared prefab collection and switched off before the
        // control is made, and each of its diamond items is typed Diamond.
        GameObject shop = GameCenter.GD.perfabCollection.perfabForShopWindow;
        shop.SetActive(false);
        foreach (UIShopItem d in shop.GetComponent<WindowShop>().diamondItems) d.type = ChargeTargetType.Diamond;
        LobbyWindowControl w = Make<LobbyWindowControl>(UICamera.mainCamera.transform, setup: c =>
        {
            // Only public fields holding a MonoBehaviour from the game's own assembly, the one
            // GameControl is in, have their objects switched off; the `m &&` test uses Unity's
            // bool conversion, so unassigned or destroyed components are skipped, and components
            // from other assemblies stay as they are.
            foreach (var f in typeof(LobbyWindowControl).GetFields())
                if (f.GetValue(c) is MonoBehaviour m && m && m.GetType().Assembly == typeof(GameControl).Assembly) m.gameObject.SetActive(false);
            c.firstPayHolder.SetActive(false);
        });
        // The bag's twelve slots and the item prefab the bag and the friend window grow from.
        GameObject slot = Prefab<UIItem>();
        // The bag and the friend window share one item prefab.
        w.windowBag.itemPrefab = w.windowFriend.itemPrefab = slot;
        // Twelve UIItem children are added under the bag's grid and appended to whatever its items
        // list already holds.
        for (int i = 0; i < 12; i++) w.windowBag.items.Add(Make<UIItem>(w.windowBag.grid.transform));
        foreach (UIHandleItem h in new[] { w.windowBag.handleItem, w.windowFriend.handleItem })
        {
            // Each handle view gets three items: one under itself and one under each of its give
            // and sale holders.
            h.item = Make<UIItem>(h.transform);
            h.giveItem = Make<UIItem>(h.giveHolder.transform);
            h.saleItem = Make<UIItem>(h.saleHolder.transform);
        }
        // NGUI keeps a scroll view's panel on its own object, and the annex row is a grid.
        foreach (UIScrollView v in w.GetComponentsInChildren<UIScrollView>(true))
            if (v.GetComponent<UIPanel>() == null) v.gameObject.AddComponent<UIPanel>();
        w.windowMail.annexManager.gameObject.AddComponent<UIGrid>();
        foreach (UIMailItem m in w.windowMail.items.Concat(w.windowMail.recordItems).Concat(w.windowFriend.messageItems)) m.bgr.spriteName = "mail_bg2";
        // Two frames run before the control is handed back to the test.
        Frames(2);
        return w;
    }

    /// <summary>Buys coin goods i in the shop as the user does, the pay SDK answering result; returns the order.</summary>
    protected string BuyCoins(LobbyWindowControl w, int i = 0, int result = ActionResult.Succeess)
    {
        // Opens the shop on its coin page only.
        w.OnlyOpenShopCoin();
        UIShopItem item = w.windowShop.coinGeneralItems[i];
        // Waits until the price label of goods i equals entry i of the branch's Android goods list
        // and the loading cover is gone, that is until the goods have arrived.
        Reach(() => item.rmbLabel.text == GameCenter.NowBranchSetting.androidGoodsList[i].rmbDesc && !w.loading.activeSelf);
        // SendMessage("OnClick") fires the item's click handler the way a click on it does.
        item.gameObject.SendMessage("OnClick");
        w.windowShop.OnUserChargeMoneyByW();
        // The log line for the native pay call marks the point where the order number has been
        // set.
        Reach(() => Log.ToString().Contains(".EvroTixChargeMoneyFork("));
        string order = GameCenter.SystemConnectionStatus.storePayOrder;
        // The injected answer carries the order, the chosen result code and the fixed errorText
        // "declined"; the failure test expects that text as the alert for SendToServerError.
        GameCenter.UserOnPayMoneyResult("{\"payOrder\":\"" + order + "\",\"result\":" + result + ",\"errorText\":\"declined\"}");
        return order;
    }

    /// <summary>The orders the game keeps checking (PlayerPrefs OrderCheckList).</summary>
    protected static OrderCheckStatus[] CheckedOrders()
    {
        // A missing key, an empty stored string or a null list all give an empty array, so callers
        // can use Length and Any without null checks.
        string json = PlayerPrefs.HasKey("OrderCheckList") ? PlayerPrefs.GetString("OrderCheckList") : "";
        return json == "" ? new OrderCheckStatus[0] : JsonUtility.FromJson<OrderCheckStatusList>(json).list ?? new OrderCheckStatus[0];
    }

    /// <summary>
    /// Null while the alert box is hidden, otherwise the shown text, so a Reach on Alert waits for
    /// the box to open.
    /// </summary>
    protected static string Alert => GameCenter.ALERT.holder.activeSelf ? GameCenter.ALERT.alertLabel.text : null;

    /// <summary>Another player: a guest of its own device, logged in over HTTP, talking on the game socket.</summary>
    protected class Peer : IDisposable
    {
        /// <summary>
        /// One TCP connection; the reader and the writer wrap the same network stream.
        /// </summary>
        readonly TcpClient tcp;
        readonly StreamReader reader;
        readonly StreamWriter writer;
        public readonly string Puid, UserId, Nick;

        public Peer(GameServer.Server srv, string device)
        {
            using (var http = new HttpClient())
            {
                // The device string serves as both user_name and mac, so every device name is its
                // own guest; .Result blocks until the login reply arrives.
                JObject j = JObject.Parse(http.GetStringAsync(srv.Web + "login?plat_type=3&password=LocalLogin&user_name=" + device + "&mac=" + device).Result);
                Puid = (string)j["puid"];
                // The user id and nickname come from the reply's second_login object, the puid
                // from its top level.
                UserId = (string)j["second_login"]["user_name"];
                Nick = (string)j["second_login"]["nickname"];
                tcp = new TcpClient("127.0.0.1", srv.TcpPort);
                reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
                // A UTF-8 encoding with no byte-order mark, AutoFlush and a "\n" newline send each
                // message at once as exactly one line.
                writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                // The login token authenticates the socket; Ask waits for a reply of type "login".
                Ask("check_token", "token", (string)j["token"]);
            }
        }

        /// <summary>Sends a command and returns its reply (the first message of the same type).</summary>
        public JObject Ask(string type, params string[] kv)
        {
            var m = new JObject { ["type"] = type, ["ACTION_NAME"] = "USER_ACTION" };
            // Arguments are read in key/value pairs, so a trailing odd key is dropped;
            // Ask("laba","content","欢迎") sends
            // {"type":"laba","ACTION_NAME":"USER_ACTION","content":"欢迎"}.
            for (int i = 0; i + 1 < kv.Length; i += 2) m[kv[i]] = kv[i + 1];
            writer.WriteLine(m.ToString(Newtonsoft.Json.Formatting.None));
            // A read with no data for ten seconds fails rather than hanging the test.
            tcp.ReceiveTimeout = 10000;
            string want = type == "check_token" ? "login" : type;
            for (;;)
            {
                // Lines of any other type, such as pushes the server sends on its own, are read
                // and thrown away until the wanted type comes.
                JObject r = JObject.Parse(reader.ReadLine());
                if ((string)r["type"] == want) return r;
            }
        }

        /// <summary>
        /// Closing the client closes the stream that the reader and the writer sit on.
        /// </summary>
        public void Dispose() => tcp.Dispose();
    }
}

public class ShopTests : GameTest
{
    [Fact]
    public void CoinsArriveOnlyOnceTheOrderIsPaid()
    {
        LoginAsGuest();
        LobbyWindowControl w = LobbyWindows();
        long coins = GameCenter.NowUser.coin;
        string order = BuyCoins(w);
        // A successful SDK answer shows the PAY_MONEY_DONE text while the order stays unpaid on
        // the server.
        Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.PAY_MONEY_DONE), Alert);
        Assert.Equal(new[] { order }, Server.PendingOrders());
        // Unpaid: each check is answered "in progress" and counted, nothing is credited.
        Reach(() => CheckedOrders().Any(o => o.order == order && o.retryCount >= 1));
        Assert.Equal(coins, GameCenter.NowUser.coin);
        Assert.Equal(0, GameCenter.NowUser.vipLevel);

        // Goods 0 is credited only after the server marks the order paid: 60000 coins are added,
        // and the order leaves the saved check list.
        Assert.True(Server.ConfirmOrder(order));
        Reach(() => GameCenter.NowUser.coin == coins + 60000 && CheckedOrders().Length == 0);
        Assert.Equal(6, GameCenter.NowUser.totalCharge);
        Assert.True(GameCenter.NowUser.finishFirstCharge);
        Assert.Equal("60000 coins", w.windowShop.coinGeneralItems[0].valueLabel.text);
    }

    /// <summary>
    /// For SendToServerError the alert is expected to be the SDK answer's own errorText rather than
    /// a text from the error table.
    /// </summary>
    [Theory]
    [InlineData(ActionResult.Cancel, "PAY_MONEY_CANCEL")]
    [InlineData(ActionResult.Fail, "PAY_MONEY_FAIL")]
    [InlineData(ActionResult.SendToServerError, null)]
    public void AFailedPaymentSaysWhyAndCreditsNothing(int result, string error)
    {
        LoginAsGuest();
        LobbyWindowControl w = LobbyWindows();
        long coins = GameCenter.NowUser.coin;
        string order = BuyCoins(w, 1, result);
        // Enum.Parse<ErrorDefine> turns the case's name into the error code whose text is looked
        // up.
        Assert.Equal(error == null ? "declined" : GameCenter.DD.GetErrorText(Enum.Parse<ErrorDefine>(error)), Alert);
        Reach(() => CheckedOrders().Any(o => o.order == order && o.retryCount >= 1));
        // A failed or cancelled payment still leaves the order pending and under checking.
        Assert.Equal(new[] { order }, Server.PendingOrders());
        Assert.Equal(coins, GameCenter.NowUser.coin);
    }

    [Fact]
    public void DiamondsWaitForTheirOrderToBePaid()
    {
        LoginAsGuest();
        LobbyWindowControl w = LobbyWindows();
        long diamonds = GameCenter.NowUser.diamond;
        w.OpenShopDiamond();
        UIShopItem item = w.windowShop.diamondItems[0];
        Reach(() => item.valueLabel.text == "10 diamonds" && !w.loading.activeSelf);
        item.gameObject.SendMessage("OnClick");
        // A diamond click first shows the confirmation text; OnAction accepts it, and only then is
        // an order placed.
        Assert.Equal(GameCenter.DD.GetText("S_PCBuyDiamondComfirm"), Alert);
        GameCenter.ALERT.OnAction();
        Reach(() => Server.PendingOrders().Length == 1 && !w.loading.activeSelf);
        // Thirty frames give any early credit time to show up before the balance is checked as
        // unchanged.
        Frames(30);
        Assert.Equal(diamonds, GameCenter.NowUser.diamond);
        Assert.True(Server.ConfirmOrder(Server.PendingOrders()[0]));
        Reach(() => GameCenter.NowUser.diamond == diamonds + 10);
    }

    // The first-charge, gift-package and week-card pay targets are empty in GameCenter, and the gift reader forces
    // its status off: none of these offers sells anything. With the first-charge offer off, the coin button opens the shop.
    [Fact]
    public void FirstChargeGiftAndWeekCardOffersStayOff()
    {
        LoginAsGuest();
        LobbyWindowControl w = LobbyWindows();
        Transform ui = UICamera.mainCamera.transform;
        // Each panel gets its own post-office client on its own object; the one it was made with
        // is switched off and replaced.
        UIGiftChargeControl gift = Make<UIGiftChargeControl>(ui, components: typeof(PostOfficeClientForGiftCharge),
            setup: g => { g.giftChargeClient.gameObject.SetActive(false); g.giftChargeClient = g.GetComponent<PostOfficeClientForGiftCharge>(); });
        UIWeekCard week = Make<UIWeekCard>(ui, components: typeof(PostOfficeClientForWeekCard),
            setup: c => { c.postClient.gameObject.SetActive(false); c.postClient = c.GetComponent<PostOfficeClientForWeekCard>(); });
        // The gift list is null until the server answers, so the test waits for it before
        // asserting that it is empty.
        Reach(() => gift.giftChargeClient.giftList != null);
        Assert.Empty(gift.giftChargeClient.giftList);
        Assert.False(w.giftChargeButton.activeSelf);

        w.OpenShopCoin();
        Assert.False(w.firstPayHolder.activeSelf);
        Assert.True(w.windowShop.gameObject.activeSelf);
        // The first-charge panel can still be opened and stepped through by hand, but the steps
        // end in no order and no pay call.
        GameCenter.UserOnOpenFirstCharge();
        Assert.True(w.firstPayHolder.activeSelf);
        w.OnEvroTixUserChargeFirstChargePackage();
        Assert.True(w.firstPayMentHolder.activeSelf);
        w.FirstPW();
        Assert.False(w.firstPayHolder.activeSelf);
        Frames(60);
        Assert.Empty(Server.PendingOrders());
        Assert.DoesNotContain("EvroTixChargeMoney", Log.ToString());
        Assert.False(week.menuButtonWeekCard.activeSelf);
    }

    [Fact]
    public void ShopVipPrizesComeWithTheChargeOnce()
    {
        LoginAsGuest();
        LobbyWindowControl w = LobbyWindows();
        WindowShop shop = w.windowShop;
        // Paying for goods 1 lifts the guest to VIP level 1.
        Server.ConfirmOrder(BuyCoins(w, 1));
        // The VIP page opens on the next level; the user's own level, with its prizes, is one to the left.
        Reach(() => GameCenter.NowUser.vipLevel == 1 && shop.nowVipTag.spriteName == "VIP1");
        // One step left shows the user's own level, where both prize buttons are enabled.
        shop.clickLeftArrow();
        Assert.True(shop.buttonDayReward.isEnabled);
        Assert.True(shop.buttonGift.isEnabled);
        long coins = GameCenter.NowUser.coin, diamonds = GameCenter.NowUser.diamond;
        // Each claim clears its flag (and the page goes back to the next level).
        shop.OnUserGetVipDayPrize();
        // The day prize adds 1000 coins and the up prize adds 10 diamonds; after each claim the
        // page is stepped left again to see that button disabled.
        Reach(() => GameCenter.NowUser.vipDayPrize == 0 && GameCenter.NowUser.coin == coins + 1000);
        shop.clickLeftArrow();
        Assert.False(shop.buttonDayReward.isEnabled);
        shop.OnUserGetVipUpPrize();
        Reach(() => GameCenter.NowUser.vipUpPrize == 0 && GameCenter.NowUser.diamond == diamonds + 10);
        shop.clickLeftArrow();
        Assert.False(shop.buttonGift.isEnabled);
    }

    [Fact]
    public void NewVipPanelGivesEachPrizeOnce()
    {
        LoginAsGuest();
        LobbyWindowControl w = LobbyWindows();
        UIVipControl vip = Make<UIVipControl>(UICamera.mainCamera.transform, components: typeof(PostOfficeClientForNewVIP), setup: v => v.holder.SetActive(false));
        Reach(() => GameCenter.VIPStatus != null);
        // Before any charge the new VIP status reports an up-prize status of -1.
        Assert.Equal(-1, GameCenter.VIPStatus.upPrizeStatus);
        Server.ConfirmOrder(BuyCoins(w, 1));
        Reach(() => GameCenter.NowUser.vipLevel == 1);
        // The shop and its alert are closed before the VIP panel is opened.
        w.windowShop.CloseShop();
        GameCenter.ALERT.closeAlertBox();

        vip.OpenVip();
        Reach(() => GameCenter.VIPStatus.upPrizeStatus == 0 && vip.btnPrizeUp.gameObject.activeSelf);
        long diamonds = GameCenter.NowUser.diamond;
        vip.onClickPrizeUp();
        Reach(() => GameCenter.NowUser.diamond == diamonds + 10);
        // The panel keeps its flags until reopened: a second claim is refused by the server.
        vip.onClickPrizeUp();
        Reach(() => Alert == "不满足领取条件");
        vip.CloseVip();
        // Reopening reloads the flags: the day prize button shows and the claimed up prize button
        // is hidden.
        vip.OpenVip();
        Reach(() => vip.btnPrizeDay.gameObject.activeSelf && !vip.btnPrizeUp.gameObject.activeSelf);
    }
}
