/*
 * Drives the lobby's gift-code view, voucher exchange shop and mart against the test's server,
 * each test first logging in as a guest. A gift code stocks the account (coins, vouchers or an
 * item), then the shop or mart spends it, and each refusal is checked as the alert text it raises.
 * UseGiftCode types and sends a code as the view's button does; ExchangeShop opens the shop on its
 * first category.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ExchangeTests : GameTest
{
    /// <summary>The lobby's gift-code view, with a code typed and sent, as its button does.</summary>
    static void UseGiftCode(UIExchangeCode view, string code)
    {
        view.ShowExchangeView();
        // The send button stays disabled until CorrectInput has seen a typed code.
        Assert.False(view.exchangeButton.isEnabled);
        view.exchangeInput.value = code;
        view.CorrectInput();
        Assert.True(view.exchangeButton.isEnabled);
        view.OnUserOpenPackage();
        Assert.False(view.holder.activeSelf);
    }

    [Fact]
    public void GiftCodeGivesItsPrizeOnce()
    {
        UILobby lobby = LoginAsGuest();
        UIExchangeCode view = Make<UIExchangeCode>(GameCenter.WINDOW.holder.transform);
        UseGiftCode(view, "welcome");
        Reach(() => Alert == GameCenter.DD.GetText("S_OpenPackageFinish"));
        Reach(() => lobby.coinLabel.text == "20000");
        // The same code in capitals counts as the batch already used, so codes are matched without
        // regard to case; an unknown code gets the wrong-code refusal.
        foreach (var (code, refusal) in new[] { ("WELCOME", ErrorDefine.OPEN_PACKAGE_SAME_BATCH), ("NOSUCHCODE", ErrorDefine.OPEN_PACKAGE_WRONG_CODE) })
        {
            // The last alert is closed first, so each refusal shows in an alert of its own.
            GameCenter.ALERT.closeAlertBox();
            UseGiftCode(view, code);
            Reach(() => Alert == GameCenter.DD.GetErrorText(refusal));
        }
        // The refused codes added nothing to the 20000 from the first.
        Assert.Equal(20000, GameCenter.NowUser.coin);
    }

    /// <summary>The lobby's voucher shop (a page of four goods), opened on its first category.</summary>
    UIExchange ExchangeShop()
    {
        // Make fills an array field with ten parts; keeping four gives the shop a page of four
        // goods.
        UIExchange shop = Make<UIExchange>(GameCenter.WINDOW.holder.transform, setup: x => x.shopItems = x.shopItems.Take(4).ToArray());
        Frames(1);
        shop.OpenExchangeShop();
        Reach(() => shop.buttons[0].titleLabel.text == "实物");
        // The first category's toggle is set a frame later, and its change shows that category.
        Reach(() => shop.buttons[0].toggle.value);
        shop.ShowExchangeView(shop.buttons[0]);
        return shop;
    }

    [Fact]
    public void VouchersBuyGoodsFromTheExchangeShop()
    {
        LoginAsGuest();
        UseGiftCode(Make<UIExchangeCode>(GameCenter.WINDOW.holder.transform), "VOUCHER");
        Reach(() => GameCenter.NowUser.voucher == 100);
        UIExchange shop = ExchangeShop();
        Assert.Equal("100", shop.couponLabel.text);
        Assert.Equal("话费 10 元", shop.shopItems[0].titleLabel.text);
        Assert.Equal("100奖券", shop.shopItems[0].costLabel.text);
        // The fourth slot stays hidden, as this category has fewer goods than the page holds.
        Assert.False(shop.shopItems[3].gameObject.activeSelf);
        shop.OnItemExchangeQuery(shop.shopItems[0].nowItem);
        Reach(() => Alert == GameCenter.DD.GetText("R_ItemExchangeComfirm", new[] { "100", "话费 10 元" }));
        // Accepting the confirm alert opens the exchange form for that item.
        GameCenter.ALERT.OnAction();
        Assert.True(shop.exchangeHolder.activeSelf);
        shop.phoneInput.value = shop.phoneInputRepeat.value = "13800000000";
        shop.CorrectInput();
        shop.OnExchange();
        // Sending asks for a second confirmation, accepted here.
        GameCenter.ALERT.OnAction();
        Reach(() => Alert == "兑换成功，等待发货");
        // On success the shop closes with no loading screen left, and the 100 vouchers are spent.
        Assert.False(shop.holder.activeSelf || GameCenter.WINDOW.IsOnLoading());
        Assert.Equal("0", shop.couponLabel.text);
        shop.OpenExchangeShop();
        // The recorder toggle is set first, so ShowRecorderView lists the past exchanges.
        shop.buttonRecorder.value = true;
        shop.ShowRecorderView();
        Reach(() => shop.items[0].itemLabel.text == "话费 10 元");
        Assert.Equal("待发货", shop.items[0].statusLabel.text);
    }

    [Fact]
    public void ExchangeNeedsVouchersAndAPhoneNumber()
    {
        LoginAsGuest();
        UIExchange shop = ExchangeShop();
        shop.OnItemExchangeQuery(shop.shopItems[0].nowItem);
        // A new guest has no vouchers, so the query is refused.
        Reach(() => Alert == "奖券不足");
        shop.OpenExchange(shop.shopItems[0].nowItem.item_id);
        // The two numbers differ (10 digits against 11), so the exchange button stays disabled and
        // the error shows.
        shop.phoneInput.value = "1380000000";
        shop.phoneInputRepeat.value = "13800000000";
        shop.CorrectInput();
        shop.CheckPhoneNumber();
        Assert.False(shop.buttonExchange.isEnabled);
        Assert.True(shop.errorLabel.gameObject.activeSelf);
    }

    [Fact]
    public void MartTakesItsItemForThePrize()
    {
        LoginAsGuest();
        LobbyWindowControl window = (LobbyWindowControl)GameCenter.WINDOW;
        // The mart window as the scene holds it, closed: a button a prize.
        UnityEngine.Object.Destroy(window.windowMart.gameObject);
        window.windowMart = Make<WindowMart>(window.holder.transform, setup: w =>
        {
            // The mart's ten filled slots are cut to the number of mart items in the data.
            w.items = w.items.Take(GameCenter.GD.martItemInfoes.Length).ToArray();
            // Each slot gets a UIButton so its enabled state can be read.
            foreach (UIMartItem i in w.items) i.gameObject.AddComponent<UIButton>();
        });
        window.windowMart.gameObject.SetActive(false);
        UseGiftCode(Make<UIExchangeCode>(window.holder.transform), "MART");
        Reach(() => GameCenter.NowUser.GetItemCount("TORPEDO_5") == 1);
        window.openWindowMart();
        Frames(1);
        WindowMart mart = window.windowMart;
        Assert.True(mart.items[0].GetComponent<UIButton>().isEnabled);
        // The one TORPEDO_5 pays only for the first item; the second shows what it lacks.
        Assert.False(mart.items[1].GetComponent<UIButton>().isEnabled);
        Assert.True(mart.items[1].lessItemLabel.gameObject.activeSelf);
        mart.ShowConnectView(mart.items[0].itemInfo);
        mart.nameInput.value = "张三";
        mart.phoneInput.value = "13800000000";
        mart.qqInput.value = "10001";
        // A 17-digit card number keeps confirm disabled; the 18th digit below enables it.
        mart.cardInput.value = "11010119900101123";
        mart.CorrectInput();
        Assert.False(mart.buttonConfirm.isEnabled);
        mart.cardInput.value += "4";
        mart.CorrectInput();
        Assert.True(mart.buttonConfirm.isEnabled);
        mart.ConfirmItem();
        Reach(() => Alert == "兑换成功：Phone card 10");
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        Reach(() => !mart.items[0].GetComponent<UIButton>().isEnabled);
        // The prize took the item.
        Assert.Equal(0, GameCenter.NowUser.GetItemCount("TORPEDO_5"));
    }
}
