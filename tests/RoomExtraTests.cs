using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The room's extras: lottery, online prize, red packet, help coins, batteries, upgrades, skins, top five, fish tide, robots.</summary>
public class RoomExtraTests : GameTest
{
    [Fact]
    public void UpgradeRaisesMaxGunValueThenWantsDiamonds()
    {
        LoginAsGuest();
        WindowUpgrade window = UpgradeWindow();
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
        Until(() => false, 3.1f);
        GameCenter.WINDOW.UpgradeBattery();
        Alerted("Not enough diamonds to upgrade the cannon.");
        Assert.Equal(10, GameCenter.NowUser.maxGunValue);
        // Its buy button opens the diamond shop over the window, which comes back when the shop closes.
        GameCenter.ALERT.OnAction();
        Assert.True(GameCenter.WINDOW.windowShop.gameObject.activeSelf);
        Assert.False(window.gameObject.activeSelf);
        GameCenter.WINDOW.CloseShop();
        Assert.True(window.gameObject.activeSelf);
    }

    [Fact]
    public void BuyBatteryWantsDiamondsThenBuysAndSwitches()
    {
        LoginAsGuest();
        WindowBattery window = BatteryWindow();
        UIBatteryItem triple = window.items[1];
        Assert.True(triple.buttonBuy.gameObject.activeSelf);
        triple.OnUserBuyBattery();
        Alerted("Not enough diamonds to buy the cannon.");
        Assert.False(GameCenter.NowUser.IsHaveBattery(1));
        GameCenter.ALERT.OnCancel();

        OnServerUser(u => u.Diamond = 520);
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
        Alerted("Not enough diamonds.");
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        GameCenter.ALERT.OnAction();

        OnServerUser(u => u.Diamond = 220);
        window.OnBuy();
        Reach(() => GameCenter.NowUserOwnWeaponViewList.Any(v => v.skin_id == "WS2"));
        Reach(() => GameCenter.NowUser.diamond == 20);
        window.UpdateDetail(GameCenter.GetWeaponViewShopMarket(0).First(s => s.skin_id == "WS2"));
        Assert.True(window.buttonEquip.gameObject.activeSelf);
        window.OnEquip();
        Reach(() => GameCenter.NowUser.batteryInfo.viewInfo.id == "WS2");
        Reach(() => window.nameLabel.text == "Golden Cannon" && window.selectEffect.activeSelf && golden.equiped.activeSelf);
    }

    [Fact]
    public void SeatSwitchBuysThenSwitchesTheBattery()
    {
        EnterRoom();
        WindowBattery window = BatteryWindow(false);
        Battery mine = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
        UIBatterySwitch seatSwitch = mine.batterySwitch;
        seatSwitch.items = seatSwitch.items.Take(GameCenter.GD.batteryInfoes.Count).ToArray();
        for (int i = 0; i < seatSwitch.items.Length; i++) seatSwitch.items[i].batteryIndex = i;
        mine.ShowBatterySwitch(null);
        UIBatterySwitchItem triple = seatSwitch.items[1];
        Frames(2);
        // Not owned: the switch opens the battery window to buy it.
        Assert.True(triple.lockTag.activeSelf);
        triple.OnUserClickBatterySwitchItem();
        Assert.True(window.gameObject.activeSelf && !seatSwitch.holder.activeSelf);
        OnServerUser(u => u.Diamond = 500);
        window.items[1].OnUserBuyBattery();
        Reach(() => !triple.lockTag.activeSelf);
        GameCenter.WINDOW.CloserBattery();
        mine.ShowBatterySwitch(null);
        triple.OnUserClickBatterySwitchItem();
        Reach(() => mine.nowBatteryInfo.index == 1);
        Assert.Equal(1, GameCenter.NowUser.batteryIndex);
        Assert.True(triple.selectTag.activeSelf);
    }

    [Fact]
    public void FishTideComesWithItsTag()
    {
        Server.TideEvery = 6;
        UIGameScene game = EnterRoom();
        game.fishTideTag.gameObject.SetActive(false);
        Reach(() => GameCenter.SceneOnFormaiton);
        Assert.True(game.fishTideTag.gameObject.activeSelf);
        Assert.Equal("fishtide-01", game.fishTideTag.spriteName);
        Reach(() => !game.fishTideTag.gameObject.activeSelf, 6);
    }

    [Fact]
    public void OnlinePrizeIsTakenOnceReady()
    {
        Server.OnlinePrizeEvery = 10;
        UIGameScene game = EnterRoom();
        OnlineRewards prize = game.onlineReward;
        Assert.Equal("500", prize.CoinLabel.text);
        Assert.False(prize.ButtonAward.isEnabled);
        // Not ready: the button does nothing.
        prize.GetRewards();
        Frames(30);
        Assert.True(string.IsNullOrEmpty(GameCenter.ALERT.alertLabel.text));
        int coin = GameCenter.NowUser.coin;
        Reach(() => prize.ButtonAward.isEnabled);
        Assert.Equal("可领取", prize.TimeLabel.text);
        prize.GetRewards();
        Assert.Equal("获得500金币！", GameCenter.ALERT.alertLabel.text);
        Reach(() => GameCenter.NowUser.coin == coin + 500);
        Reach(() => !prize.ButtonAward.isEnabled && GameCenter.NowOnlinePrizeETA > System.DateTime.Now);
    }

    [Fact]
    public void PvpTopFiveShowsTheScores()
    {
        LoginAsGuest();
        UpgradeTo(10);
        Assert.True(GameCenter.GotoPvpScene(1));
        UIGameScene game = GameScene();
        Assert.False(game.menuLottery.activeSelf);
        UIRankItem first = game.ranks[0];
        ShootFishUntil(() => !string.IsNullOrEmpty(first.countLabel.text));
        Assert.True(int.Parse(first.countLabel.text) > 0);
        Assert.Equal("PVPtopuser", first.icon.spriteName);
        Assert.Equal("1", first.indexLabel.text);
        Assert.True(string.IsNullOrEmpty(game.ranks[1].countLabel.text));
    }

    [Fact]
    public void LotteryDrawsOnceFull()
    {
        LoginAsGuest();
        // Four gold fish hit already, 999 points: one more makes the lottery full and reaches the first pool (1000).
        OnServerUser(u => { u.LotteryHit = 4; u.LotteryPrize = 999; });
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        UIGameScene game = GameScene();
        // The draw windows, one card a prize of the data, closed until opened; the draw opens the result window.
        GameWindowControl windows = game.gameWindowControl;
        int prizes = GameCenter.GD.lotteryInfoes[0].prizeList.Length;
        WindowDrawResult result = windows.windowDrawResult = Make<WindowDrawResult>(windows.holder.transform, setup: w => w.items = w.items.Take(prizes).ToArray());
        WindowLuckyDraw draw = windows.windowLuckyDraw = Make<WindowLuckyDraw>(windows.holder.transform, setup: w =>
        {
            w.items = w.items.Take(prizes).ToArray();
            w.windowDrawResult = result;
        });
        result.gameObject.SetActive(false);
        draw.gameObject.SetActive(false);
        Assert.True(game.buttonCheck.activeSelf && !game.buttonOpen.activeSelf);
        // Not full: the window offers the book, no draw.
        windows.openWindowLuckyDraw();
        Assert.True(draw.buttonBook.gameObject.activeSelf && !draw.buttonDraw.gameObject.activeSelf);
        windows.closeWindowLuckyDraw();

        ShootFishUntil(() => GameCenter.IsUserEnoughForLottery(), 90, f => f.value >= 20 && f.value <= 31);
        Assert.True(game.buttonOpen.activeSelf);
        Assert.Equal("5/5", game.hitProgressLabel.text);
        windows.openWindowLuckyDraw();
        Assert.True(draw.buttonDraw.isEnabled);
        draw.OpenLottey();
        Assert.True(result.gameObject.activeSelf);
        UILuckyDrawResultItem card = result.items[0];
        Reach(() => card.canClick);
        int coin = GameCenter.NowUser.coin;
        card.gameObject.SendMessage("OnClick");
        Reach(() => result.buttonSure.activeSelf);
        int won = int.Parse(card.countLabel.text);
        Assert.True(won >= 2000);
        Reach(() => GameCenter.NowUser.coin >= coin + won);
        // The count starts again (a bullet still in flight may already have added a fish).
        Assert.True(GameCenter.NowUser.LotteryFishHitCount < 5);
        Assert.True(game.buttonCheck.activeSelf);
    }

    [Fact]
    public void RedPacketOpensAfterEnoughShots()
    {
        UIGameScene game = EnterRoom();
        UIRedPacketControl packet = game.redpacketControl;
        packet.tipHolder.SetActive(false);
        Assert.Equal(OnlinePrizeStatus.Cooldown, GameCenter.NowBriberyPrizeState);
        Assert.Equal(300, GameCenter.NowBriberyTarget);
        // Not ready: a tap shows the tip.
        packet.RedPacketBtnOnClick();
        Assert.True(packet.tipHolder.activeSelf);
        for (int i = 0; i < 300; i++)
        {
            GameCenter.onUserFire();
            if (i % 10 == 9) Frames(1);
        }
        Reach(() => GameCenter.NowBriberyPrizeState == OnlinePrizeStatus.Ready);
        Assert.Equal(300, GameCenter.NowBriberyNowProgress);
        Assert.Equal("可领取", packet.StatusLabel.text);
        // 10000 less 300 shots at 1 is at least 9700 (hits only add), and the packet holds 5000.
        Assert.True(GameCenter.NowUser.coin < 14700);
        packet.RedPacketBtnOnClick();
        Reach(() => GameCenter.NowBriberyPrizeState == OnlinePrizeStatus.Finish);
        Reach(() => GameCenter.NowUser.coin >= 14700);
        Assert.False(packet.redPacketBtn.isEnabled);
        Assert.False(packet.holder.activeSelf);
    }

    [Fact]
    public void BrokePlayerTakesHelpCoins()
    {
        LoginAsGuest();
        OnServerUser(u => u.Bullet = 0);
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        GameScene();
        Battery mine = GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
        Reach(() => mine.relifeCountLabel.text == "3" && mine.relifeHolder.activeSelf);
        mine.OnUserGetHelpCoin();
        Assert.False(mine.relifeHolder.activeSelf);
        Reach(() => GameCenter.NowUser.coin == 2000);
        Assert.True(GameCenter.WINDOW.getItemControl.getItemHolder.activeSelf);
    }

    [Fact]
    public void UpgradePastTheRoomMoves()
    {
        LoginAsGuest();
        OnServerUser(u => u.Diamond = 180);
        UpgradeTo(100);
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        GameScene();
        // 500 is past the newbie room's 100: the upgrade asks first, then goes to the middle room.
        GameCenter.WINDOW.UpgradeBattery();
        Assert.Equal(GameCenter.DD.GetText("S_GunVauleOverSceneLimit"), GameCenter.ALERT.alertLabel.text);
        GameCenter.ALERT.OnAction();
        Reach(() => GameCenter.NowUser.maxGunValue == 500 && GameCenter.NowSceneInfo.type == SceneDetailType.PVEMiddle);
        Reach(() => SceneManager.GetActiveScene().name != "Game");
        GameScene();
        Assert.Equal(500, GameCenter.NowUser.nowGunValue);
    }

    [Fact]
    public void RobotsFillEmptySeatsAndShoot()
    {
        LoginAsGuest();
        // Robots are on in the middle room: the version file's robot switch list names it.
        Refresh(u => u.MaxGunValue = 100);
        GameCenter.GotoGameScene(SceneDetailType.PVEMiddle);
        GameScene();
        // The highest free seat first, then the next, up to the branch's two.
        Reach(() => GameCenter.ShipUserList[3] != null, 8);
        UserData robot = GameCenter.ShipUserList[3];
        Assert.False(string.IsNullOrEmpty(robot.userNickname));
        // It shoots: each shot costs it coins.
        int coin = robot.coin;
        Reach(() => robot.coin != coin, 15);
        Reach(() => GameCenter.ShipUserList[2] != null, 8);
        Assert.False(GameCenter.onCheckRobotNeed(out int seat));
        Assert.Null(GameCenter.ShipUserList[1]);
        // Players take the free seat, then a robot's: that robot goes.
        using Peer one = new Peer(Server, "one"), two = new Peer(Server, "two");
        lock (Server.Gate) Server.Users.ById(one.UserId).MaxGunValue = Server.Users.ById(two.UserId).MaxGunValue = 100;
        one.Ask("into_ship", "room_type", "2");
        two.Ask("into_ship", "room_type", "2");
        Reach(() => GameCenter.ShipUserList[2].userId == two.UserId);
        Assert.Equal(one.UserId, GameCenter.ShipUserList[1].userId);
        Assert.Single(GameCenter.ROBOT.robotDate);
        Assert.Same(robot, GameCenter.ShipUserList[3]);
        // Back in the lobby no robot is looked for.
        GameCenter.GotoLobbyScene(null);
        LobbyScene();
        Assert.False(GameCenter.TIMER.IsInvoking("checkRobotNeed"));
    }

    /// <summary>Enters the newbie room from the lobby; returns the room's HUD.</summary>
    UIGameScene EnterRoom()
    {
        LoginAsGuest();
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        return GameScene();
    }

    /// <summary>The battery window as the lobby's battery switch opens it, with one item per battery of the data.</summary>
    WindowBattery BatteryWindow(bool open = true)
    {
        WindowBattery window = GameCenter.WINDOW.windowBattery = Make<WindowBattery>(GameCenter.WINDOW.holder.transform, setup: w =>
        {
            w.items = w.items.Take(GameCenter.GD.batteryInfoes.Count).ToArray();
            for (int i = 0; i < w.items.Length; i++) w.items[i].batteryIndex = i;
            w.scrollView.gameObject.AddComponent<UIPanel>();
            w.detailHolder.SetActive(false);
        });
        window.gameObject.SetActive(open);
        if (open) GameCenter.WINDOW.OpenBattery();
        Frames(2);
        return window;
    }

    /// <summary>The lobby's upgrade window, one card an upgrade of the data, closed until opened.</summary>
    WindowUpgrade UpgradeWindow()
    {
        WindowUpgrade window = GameCenter.WINDOW.windowUpgrade;
        window.items = window.items.Take(GameCenter.GD.weaponUpgradeInfoes.Length).ToArray();
        window.gameObject.SetActive(false);
        return window;
    }

    /// <summary>Taps upgrade in the lobby until the max gun value is this (taps within the protect time send nothing).</summary>
    protected void UpgradeTo(int gun)
    {
        UpgradeWindow();
        Reach(() =>
        {
            if (GameCenter.NowUser.maxGunValue < gun) GameCenter.WINDOW.UpgradeBattery();
            return GameCenter.NowUser.maxGunValue == gun;
        }, 20);
    }

    /// <summary>Holds fire and drags after a fish (a target in view), a bullet's flight ahead of it, until done.</summary>
    protected void ShootFishUntil(Func<bool> done, float seconds = 60, Func<FishInfo, bool> target = null)
    {
        string id = null;
        bool pressed = false;
        Vector3 last = Vector3.zero;
        Func<FishControl, bool> inView = f => f != null && !f.isDeadFish && Mathf.Abs(f.transform.position.x) < 1.2f && (target == null || target(f.fishInfo));
        Reach(() =>
        {
            FishControl fish = id == null ? null : GameCenter.FM.GetFish(id);
            if (!inView(fish))
            {
                fish = GameCenter.FM.GetAllAliveFish().Select(GameCenter.FM.GetFish).FirstOrDefault(inView);
                id = fish?.id;
                if (fish != null) last = fish.transform.position;
            }
            // No target, no fire; a held press follows the target by drags.
            if (fish == null) GameCenter.FC.OnPress(pressed = false);
            else
            {
                Vector3 at = fish.transform.position;
                UICamera.currentTouch.pos = Camera.main.WorldToScreenPoint(at + (at - last) * 8);
                last = at;
                if (pressed) GameCenter.FC.OnDrag(); else GameCenter.FC.OnPress(pressed = true);
            }
            return done();
        }, seconds);
        GameCenter.FC.OnPress(false);
    }

    /// <summary>Changes this player's record on the server, as its saved state would be.</summary>
    void OnServerUser(Action<GameServer.User> change)
    {
        lock (Server.Gate) change(Server.Users.ById(GameCenter.NowUser.userId));
    }

    /// <summary>Runs until the alert box tells this error text.</summary>
    protected void Alerted(string error)
    {
        Reach(() => GameCenter.ALERT.IsOnAlert() && GameCenter.ALERT.alertLabel.text == error);
    }
}
