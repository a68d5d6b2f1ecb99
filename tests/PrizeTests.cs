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
}
