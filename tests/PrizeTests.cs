using System.Linq;
using UnityEngine;
using Xunit;

public abstract partial class GameTest
{
    /// <summary>
    /// The lobby's events window as the scene holds it, closed: its list is a vertical scroll panel whose wrapped
    /// content has a row (UIEventButton) a slot.
    /// </summary>
    protected WindowEvent EventWindow()
    {
        LobbyWindowControl window = (LobbyWindowControl)GameCenter.WINDOW;
        UnityEngine.Object.Destroy(window.windowEvent.gameObject);
        window.windowEvent = Make<WindowEvent>(window.holder.transform, setup: w =>
        {
            GameObject panel = new GameObject("EventList");
            panel.transform.SetParent(w.transform);
            panel.AddComponent<UIPanel>();
            panel.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
            w.eventManager.transform.SetParent(panel.transform);
            for (int i = 0; i < 4; i++)
                Make<UIEventButton>(w.eventManager.transform).transform.localPosition = new Vector3(0, -i * 100);
        });
        window.windowEvent.gameObject.SetActive(false);
        return window.windowEvent;
    }

    /// <summary>
    /// The seven-day panel's prefab as its art is laid out: a sign item (a button) a day of the week, and its three
    /// views (charge, sign-in, login), each a list of the panel's objects.
    /// </summary>
    static void SevenDialParts(UISevenDayDialRollControl c)
    {
        c.sevenDaySignItems = c.sevenDaySignItems.Take(7).ToArray();
        foreach (UISevenDaySignItem day in c.sevenDaySignItems) day.buttonSign.AddComponent<BoxCollider>();
        c.otherUI = Enumerable.Range(0, 3).Select(i => new UIActiveInfo { uiList = new[] { new GameObject("View" + i) } }).ToArray();
        foreach (UIActiveInfo v in c.otherUI) v.uiList[0].transform.SetParent(c.transform);
    }
}

public class PrizeTests : GameTest
{
    /// <summary>The task window as its lobby button opens it; returns the row showing the task titled so.</summary>
    UITaskItem OpenTask(string title)
    {
        GameCenter.WINDOW.openWindowTask();
        Reach(() => GameCenter.WINDOW.windowTask.items.Any(i => i.gameObject.activeSelf && i.titleLabel.text == title));
        return GameCenter.WINDOW.windowTask.items.First(i => i.titleLabel.text == title);
    }

    [Fact]
    public void DoneTaskRewardIsClaimed()
    {
        LoginAsGuest();
        UITaskItem login = OpenTask("登录游戏");
        Assert.Equal("1/1", login.progressLabel.text);
        Assert.True(login.button.isEnabled);
        Assert.Same(GameCenter.WINDOW.windowTask.items[0], login);
        login.GetTaskReward();
        // A claimed task sorts behind the open ones.
        Reach(() => GameCenter.WINDOW.windowTask.items[2].buttonLabel.text == "已领取");
        UITaskItem claimed = GameCenter.WINDOW.windowTask.items[2];
        Assert.Equal("登录游戏", claimed.titleLabel.text);
        Assert.False(claimed.button.isEnabled);
        Assert.True(claimed.completeEff.activeSelf);
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        Reach(() => GameCenter.NowUser.GetItemCount("TOOLSLOCK") == 1);
    }

    [Fact]
    public void TaskNotDoneCannotBeClaimed()
    {
        LoginAsGuest();
        UITaskItem shots = OpenTask("开炮 100 次");
        Assert.Equal("0/100", shots.progressLabel.text);
        Assert.False(shots.button.isEnabled);
        // Claimed all the same (a row drawn before the server changed its mind): the server refuses.
        shots.GetTaskReward();
        Reach(() => Alert == "Wrong request.");
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        Assert.Equal("领取奖励", shots.buttonLabel.text);
    }

    /// <summary>Logs in; the seven-day panel opens on lobby entry.</summary>
    UISevenDayDialRollControl LoginWithSevenDial()
    {
        UISevenDayDialRollControl dial = LoginAsGuest().sevenDayRollControl;
        Reach(() => dial.sevenDialLabel.text == "免费");
        return dial;
    }

    [Fact]
    public void SevenDayDialOpensOnEntryAndRollsFree()
    {
        UISevenDayDialRollControl dial = LoginWithSevenDial();
        Assert.True(dial.holder.activeSelf);
        Assert.True(dial.otherUI[1].uiList[0].activeSelf && !dial.otherUI[0].uiList[0].activeSelf);
        Assert.Equal("1", dial.leftCountLabel.text);
        Assert.Equal("COIN", GameCenter.SevenDialLocalData.dialData[0].desc[1].itemName);
        // Days of this week gone by unsigned are marked for make-up, and only they take clicks.
        foreach (UISevenDaySignItem day in dial.sevenDaySignItems)
        {
            bool missed = string.CompareOrdinal(day.nowInfo.time, System.DateTime.Today.ToString("yyyy-MM-dd")) < 0;
            Assert.Equal(missed, day.supplementSign.activeSelf);
            Assert.Equal(missed, day.buttonSign.GetComponent<BoxCollider>().enabled);
        }
        dial.rewardHolder.SetActive(false);
        dial.onUserRollSevenDial();
        Reach(() => dial.leftCountLabel.text == "0");
        Assert.False(dial.buttonLuckDraw.isEnabled);
        // The wheel turns 5 s; the prize shows a second after.
        Reach(() => dial.rewardHolder.activeSelf, 8);
        Assert.False(GameCenter.UILOBBY.waiting.activeSelf);
        Assert.NotEqual(string.Empty, dial.rewardItem.countLabel.text);
    }

    [Fact]
    public void SevenDayDialPaidWheelAndBoxAreRefused()
    {
        UISevenDayDialRollControl dial = LoginWithSevenDial();
        dial.RightArrow();
        Assert.Equal("20000", dial.sevenDialLabel.text);
        dial.onUserRollSevenDial();
        Reach(() => Alert == "金币不足！");
        Assert.Equal(10000, GameCenter.NowUser.coin);
        dial.onUserOpenSevenBox(null);
        Reach(() => Alert == "连续签到七天后才能开启");
        Assert.False(GameCenter.WINDOW.IsOnLoading());
    }

    /// <summary>Picks a row of the list as its toggle does.</summary>
    static UIEventView View(WindowEvent w, int row)
    {
        UIEventButton button = w.eventManager.GetComponentsInChildren<UIEventButton>()[row];
        button.buttonTog.value = true;
        w.eventView.ShowView(button);
        return w.eventView;
    }

    [Fact]
    public void PromoEventsOpenAfterTheDialAndShowTheirProgress()
    {
        UISevenDayDialRollControl dial = LoginWithSevenDial();
        WindowEvent events = EventWindow();
        // Closing the day's dial brings up the events held back behind it.
        dial.CloseSevenDayDialRoll();
        Assert.True(events.gameObject.activeSelf);
        Frames(1);
        UIEventButton row = events.eventManager.GetComponentsInChildren<UIEventButton>()[0];
        Assert.Equal("累计充值领奖励", row.buttonLabel.text);
        Assert.True(row.hotTag.activeSelf && row.hasNewTag.activeSelf);
        UIEventView view = View(events, 0);
        Assert.Equal("充值有礼", view.titleLabel.text);
        Assert.Equal("0/30", view.progressLabel.text);
        Assert.False(view.actionButton.isEnabled);
        Assert.True(GameCenter.GetPromoEvent("E2").isReaded);
        // The draw is refused until the charge reaches the target.
        view.onUserDealPromoEvent();
        Reach(() => Alert == "Wrong request.");
        events.noticTog.value = true;
        events.ShowNotic();
        Assert.Equal("本地服务器", events.eventManager.GetComponentsInChildren<UIEventButton>()[0].buttonLabel.text);
        Assert.False(events.eventManager.GetComponentsInChildren<UIEventButton>(true)[1].gameObject.activeSelf);
        Assert.Equal("公告", View(events, 0).titleLabel.text);
        Assert.False(view.actionButton.gameObject.activeSelf);
    }

    [Fact]
    public void EventBoxOpensForItsPrice()
    {
        LoginAsGuest();
        LobbyWindowControl window = (LobbyWindowControl)GameCenter.WINDOW;
        // The lobby scene's event-box bridge, and its window (closed, a slot a box).
        EventBoxInterface bridge = Make<EventBoxInterface>(window.holder.transform);
        UnityEngine.Object.Destroy(window.windowEventBox.gameObject);
        window.windowEventBox = Make<WindowEventBox>(window.holder.transform, setup: w => w.items = w.items.Take(2).ToArray());
        window.windowEventBox.gameObject.SetActive(false);
        Reach(() => bridge.isInit && GameCenter.EventBoxInfo != null);
        window.openWindowEventBox();
        UIEventBoxItem gold = window.windowEventBox.items[1];
        Assert.Equal("金宝箱", gold.nameLabel.text);
        Assert.Equal("40000", gold.costItem.countLabel.text);
        UIEventBoxItem silver = window.windowEventBox.items[0];
        silver.onActionOpenBox();
        Reach(() => Alert == GameCenter.DD.GetErrorText((ErrorDefine)3) && !GameCenter.WINDOW.IsOnLoading());
        Assert.False(window.windowEventBox.eventBoxTip.activeSelf);
        GameCenter.onUserOpenPackage("WELCOME");
        Reach(() => GameCenter.NowUser.coin == 20000);
        silver.onActionOpenBox();
        Reach(() => GameCenter.NowUser.coin == 0 && !GameCenter.WINDOW.IsOnLoading());
        Assert.True(GameCenter.WINDOW.getItemControl.getItemHolder.activeSelf);
        Assert.Single(GameCenter.NowUser.itemList);
    }

    [Fact]
    public void ChargeRewardIsDrawnOnceTheChargeReachesItsTarget()
    {
        LoginAsGuest();
        LobbyWindowControl window = LobbyWindows();
        Assert.True(Server.ConfirmOrder(BuyCoins(window)));
        Reach(() => GameCenter.GetPromoEvent("E2").isReady);
        int coins = GameCenter.NowUser.coin;
        window.CloseShop();
        WindowEvent events = EventWindow();
        window.openWindowEventDefault();
        Frames(1);
        UIEventView view = View(events, 0);
        Assert.Equal("6/30", view.progressLabel.text);
        Assert.True(view.actionButton.isEnabled);
        view.onUserDealPromoEvent();
        Reach(() => GameCenter.NowUser.coin == coins + 10000);
        // The first target is taken; the next one waits for 30.
        Reach(() => view.starLabels[0].text == "已领取");
        Assert.False(view.actionButton.isEnabled);
        Assert.False(GameCenter.GetPromoEvent("E2").isReady);
    }
}
