using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The room's extras: lottery, online prize, red packet, help coins, batteries, upgrades, skins, top five, fish tide, robots.</summary>
public class RoomExtraTests : GameTest
{
    [Fact]
    public void UpgradeRaisesMaxGunValueThenWantsDiamonds()
    {
        LoginAsGuest();
        WindowUpgrade window = GameCenter.WINDOW.windowUpgrade;
        window.items = window.items.Take(GameCenter.GD.weaponUpgradeInfoes.Length).ToArray();
        GameCenter.WINDOW.openWindowUpgrade();
        Assert.True(window.items[0].buttonUnlock.isEnabled);
        GameCenter.WINDOW.UpgradeBattery();
        Reach(() => GameCenter.NowUser.maxGunValue == 10 && GameCenter.NowUser.diamond == 10);
        Assert.Equal(10100, GameCenter.NowUser.coin);
        Assert.True(window.upgradeEffect.activeSelf);
        Reach(() => window.items[1].buttonUnlock.isEnabled);
        // A second tap within the protect time sends nothing; after it, 20 diamonds are wanted and 10 are there.
        GameCenter.WINDOW.UpgradeBattery();
        Assert.Contains("Not Send Message: BATTERYUPGRADE", Log.ToString());
        Frames(200);
        GameCenter.WINDOW.UpgradeBattery();
        Alerted(ErrorDefine.BATTERY_UPGRADE_LESS_DIAMOND);
        Assert.Equal(10, GameCenter.NowUser.maxGunValue);
    }

    [Fact]
    public void BuyBatteryWantsDiamondsThenBuysAndSwitches()
    {
        LoginAsGuest();
        WindowBattery window = BatteryWindow();
        UIBatteryItem triple = window.items[1];
        Assert.True(triple.buttonBuy.gameObject.activeSelf);
        triple.OnUserBuyBattery();
        Alerted(ErrorDefine.BATTERY_BUY_LESS_DIAMOND);
        Assert.False(GameCenter.NowUser.IsHaveBattery(1));
        GameCenter.ALERT.OnCancel();

        BuyDiamonds(500);
        triple.OnUserBuyBattery();
        Reach(() => GameCenter.NowUser.IsHaveBattery(1));
        Reach(() => GameCenter.NowUser.diamond == 20);
        Assert.False(triple.buttonBuy.gameObject.activeSelf);
        Assert.True(triple.buttonSelect.gameObject.activeSelf);
        triple.OnUserChangeBattery();
        Reach(() => GameCenter.NowUser.batteryIndex == 1);
        Assert.Equal("Triple Cannon", GameCenter.NowUser.batteryInfo.name);
    }

    [Fact]
    public void SkinIsBoughtThenEquipped()
    {
        LoginAsGuest();
        WindowBattery window = BatteryWindow();
        window.items[0].icon.gameObject.SendMessage("OnClick");
        Reach(() => window.detailHolder.activeSelf && !GameCenter.WINDOW.IsOnLoading());
        Assert.Equal("Cannon", window.nameLabel.text);
        Assert.True(window.selectEffect.activeSelf);
        UIWeaponSkinItem golden = window.skins.First(s => s.nowItem.skin_id == "WS2");
        Assert.True(golden.gameObject.activeSelf && !golden.equiped.activeSelf);

        // 200 diamonds are wanted, 20 are there.
        window.UpdateDetail(golden.nowItem);
        Assert.True(window.buttonBuy.gameObject.activeSelf);
        window.OnBuy();
        Alerted(ErrorDefine.LESS_DIAMOND);
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        GameCenter.ALERT.OnAction();

        BuyDiamonds(200);
        window.OnBuy();
        Reach(() => GameCenter.NowUserOwnWeaponViewList.Any(v => v.skin_id == "WS2"));
        Reach(() => GameCenter.NowUser.diamond == 20);
        window.UpdateDetail(GameCenter.GetWeaponViewShopMarket(0).First(s => s.skin_id == "WS2"));
        Assert.True(window.buttonEquip.gameObject.activeSelf);
        window.OnEquip();
        Reach(() => GameCenter.NowUser.batteryInfo.viewInfo.id == "WS2");
        Reach(() => window.nameLabel.text == "Golden Cannon" && window.selectEffect.activeSelf && golden.equiped.activeSelf);
    }

    /// <summary>The battery window as the lobby's battery switch opens it, with one item per battery of the data.</summary>
    WindowBattery BatteryWindow()
    {
        WindowBattery window = GameCenter.WINDOW.windowBattery = Make<WindowBattery>(GameCenter.WINDOW.holder.transform, setup: w =>
        {
            w.items = w.items.Take(GameCenter.GD.batteryInfoes.Count).ToArray();
            for (int i = 0; i < w.items.Length; i++) w.items[i].batteryIndex = i;
            w.scrollView.gameObject.AddComponent<UIPanel>();
        });
        GameCenter.WINDOW.OpenBattery();
        Frames(2);
        return window;
    }

    /// <summary>Runs until the alert box tells this error.</summary>
    protected void Alerted(ErrorDefine error)
    {
        Reach(() => GameCenter.ALERT.IsOnAlert() && GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText(error));
    }

    /// <summary>Diamonds bought as a PC charge does it; the test pays the order.</summary>
    protected void BuyDiamonds(int n)
    {
        int had = GameCenter.NowUser.diamond;
        GameCenter.onEvroTixUserChargeUnionGoodsDiamond(new UnionGoodsInfo { rmbValue = n });
        GameCenter.ALERT.OnAction();
        Reach(() => Server.PendingOrders().Length > 0);
        Assert.True(Server.ConfirmOrder(Server.PendingOrders()[0]));
        Reach(() => GameCenter.NowUser.diamond == had + n);
    }
}
