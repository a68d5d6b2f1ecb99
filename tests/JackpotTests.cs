using System.Linq;
using UnityEngine;
using Xunit;

public class JackpotTests : GameTest
{
    [Fact]
    public void JPStarDial()
    {
        LoginAsGuest();
        Refresh(u => { u.MaxGunValue = 100; u.Bullet = 100000; u.SetMark("water", 9950); });
        GameCenter.GotoGameScene(SceneDetailType.PVEMiddle);
        UIGameScene game = GameScene();
        UIJPStarControl stars = JPStars(game);
        // One shot of 100 fills the first star (10000 spent on shots): the server says so and the star may be opened.
        UICamera.currentTouch.pos = Camera.main.WorldToScreenPoint(new Vector3(0, 0.5f, 20));
        GameCenter.FC.OnClick();
        Reach(() => stars.jpEff.activeSelf);
        stars.onUserOpenJPStar();
        // The wheel turns to the prize the server drew and paid; the star is spent.
        JackPotControl jp = game.jackPotControl;
        Reach(() => jp.JackPotTurntablePanel.activeSelf && jp.tableItems[9].gameObject.activeSelf, 10);
        Reach(() => !stars.jpEff.activeSelf);
        Assert.Equal(1, Me.Mark("star1"));
        Reach(() => jp.RunPanel.gameObject.activeSelf, 12);
        Assert.False(jp.JackPotTurntablePanel.activeSelf);
        Assert.Equal(Me.Bullet, GameCenter.NowUser.coin);
    }

    [Fact]
    public void PoolGrowsWithSpending()
    {
        LoginAsGuest();
        Assert.Equal(("TORPEDO_3", 0f), (GameCenter.jackPotItem.id, GameCenter.jackPotprogress));
        // A PVP sign-up fee goes to the PK prize pool; coins spent on shots fill the jackpot's progress.
        lock (Server.Gate) { Server.Pool += 1000; Me.Spent += 25000; }
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        GameScene();
        GameCenter.GotoLobbyScene(null);
        LobbyScene();
        UIPKGame pk = OpenPK();
        Reach(() => pk.progressbar.value == 0.25f);
        Assert.Equal(1000, GameCenter.NowPKPrizePool);
    }

    [Fact]
    public void StarNotFullRefused()
    {
        LoginAsGuest();
        Refresh(u => u.MaxGunValue = 100);
        GameCenter.GotoGameScene(SceneDetailType.PVEMiddle);
        UIGameScene game = GameScene();
        UIJPStarControl stars = JPStars(game);
        // No star to open: the tap shows the rules; a request for an unfilled star is refused.
        stars.ruleHolder.SetActive(false);
        stars.onUserOpenJPStar();
        Assert.True(stars.ruleHolder.activeSelf);
        stars.jpStartClient.onUserOpenJPStar(0);
        Reach(() => GameCenter.ALERT.alertLabel.text == "能量未满");
        Assert.False(game.jackPotControl.JackPotTurntablePanel.activeSelf);
    }

    [Fact]
    public void JackpotWinFliesOneCoinPerTenThousand()
    {
        LoginAsGuest();
        UIVipControl vip = Make<UIVipControl>(UICamera.mainCamera.transform, components: typeof(PostOfficeClientForNewVIP), setup: v =>
        {
            v.holder.SetActive(false);
            JackPotControl j = v.JPControl;
            UIPanel Reel() => Make<LotteryItemManager>(j.transform, components: typeof(UIPanel)).GetComponent<UIPanel>();
            (j.ScrollPanl1, j.ScrollPanl2, j.ScrollPanl3) = (Reel(), Reel(), Reel());
            j.win.gameObject.AddComponent<BoxCollider>();
            j.GetItemPanel.gameObject.AddComponent<BoxCollider>();
            j.JackPotGetItem.SetActive(false);
        });
        JackPotControl jp = vip.JPControl;
        // The server's JP prize of 100000 coins, then the lever: the reels stop on it and 10 coins fly, one per 万 shown.
        lock (Server.Gate) Me.Online.Send("newVip_jpPrize", "status", 0, "items", "[{\"id\":\"COIN\",\"count\":100000}]");
        Reach(() => jp.ScrollPanl3.GetComponent<LotteryItemManager>().IconIndex == 1);
        jp.StartJackPot();
        Reach(() => jp.JackPotGetItem.activeSelf, 20);
        Assert.Equal("x 10万", jp.LabelCount.text);
        Reach(() => !jp.JackPotGetItem.activeSelf, 10);
    }

    /// <summary>The room's JP star bar and its server client (one object), hidden until the stars' state comes; the dial closed.</summary>
    UIJPStarControl JPStars(UIGameScene game)
    {
        UIJPStarControl stars = Make<PostOfficeClientForJPStarStatus>(game.transform.parent, setup: c =>
        {
            UIJPStarControl s = c.jpStarControl = OnOwnObject(c, c.jpStarControl);
            s.jpStartClient = OnOwnObject(s, s.jpStartClient);
            s.jackPotControl = game.jackPotControl;
            s.holder.SetActive(false);
            s.holder.AddComponent<TweenScale>();
            s.jpEff.SetActive(false);
            game.jackPotControl.JackPotTurntablePanel.SetActive(false);
            foreach (UITurntableItem i in game.jackPotControl.tableItems) i.gameObject.SetActive(false);
        }, components: typeof(UIJPStarControl)).GetComponent<UIJPStarControl>();
        Reach(() => stars.holder.activeSelf);
        return stars;
    }
}
