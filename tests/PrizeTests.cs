using System.Linq;
using UnityEngine;
using Xunit;

public class PrizeTests : GameTest
{
    static string Alert => GameCenter.ALERT.alertLabel.text;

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
        Reach(() => Alert == GameCenter.DD.GetErrorText((ErrorDefine)2));
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        Assert.Equal("领取奖励", shots.buttonLabel.text);
    }

    /// <summary>
    /// Logs in with the seven-day panel's prefab laid out as its art is: a sign item a day of the week and its
    /// three views (charge, sign-in, login), each a list of the panel's objects.
    /// </summary>
    UISevenDayDialRollControl LoginWithSevenDial()
    {
        Boot();
        UISevenDayDialRollControl c = GameCenter.GD.perfabCollection.perfabForSevenDayDailRoll.GetComponent<UISevenDayDialRollControl>();
        c.sevenDaySignItems = c.sevenDaySignItems.Take(7).ToArray();
        foreach (UISevenDaySignItem day in c.sevenDaySignItems) day.buttonSign.AddComponent<BoxCollider>();
        c.otherUI = Enumerable.Range(0, 3).Select(_ => new UIActiveInfo { uiList = new[] { Prefab<UISprite>() } }).ToArray();
        LoginScene().RandomLogin();
        UISevenDayDialRollControl dial = LobbyScene().sevenDayRollControl;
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
}
