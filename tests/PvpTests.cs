using System.Linq;
using UnityEngine;
using Xunit;

public class PvpTests : GameTest
{
    /// <summary>A tap on the water, as FireControl takes it.</summary>
    void Shoot()
    {
        UICamera.currentTouch.pos = Camera.main.WorldToScreenPoint(new Vector3(0, 0.5f, 20));
        GameCenter.FC.OnClick();
        Frames(15);
    }

    [Fact]
    public void PvpFastMatch()
    {
        LoginAsGuest();
        Refresh(u => u.MaxGunValue = 10);
        Server.PvpBullets = 3;
        UIPKGame pk = OpenPK();
        pk.UpdatePVPInfo1();
        pk.PVPStart();
        Assert.True(pk.waitJoinHolder.activeSelf);
        Reach(() => pk.playerCountLabel.text == "加入人数： 1/4" && GameCenter.NowUser.coin == 9000);
        GameScene();
        Assert.True(GameCenter.IsPvpGameScene());
        // Each seat fires its match bullets (not coins); when all are gone the match is over.
        for (int i = 0; i < 3; i++) Shoot();
        Reach(() => GameCenter.ALERT.alertLabel.text.StartsWith("本场PVP已经结束"));
        Assert.Equal(0, GameCenter.PvpBullet);
        Assert.Equal(9000, Me.Bullet);
        GameCenter.ALERT.OnAction();
        LobbyScene();
    }

    [Fact]
    public void PvpSignUpCancelledAndRefused()
    {
        LoginAsGuest();
        Refresh(u => u.MaxGunValue = 10);
        UIPKGame pk = OpenPK();
        pk.UpdatePVPInfo1();
        pk.PVPStart();
        Reach(() => GameCenter.NowUser.coin == 9000);
        // Cancelled before the match is made: off the queue, the fee back.
        pk.CancelJoinPVP();
        Reach(() => GameCenter.NowUser.coin == 10000);
        Assert.False(pk.waitJoinHolder.activeSelf);
        Assert.Empty(Server.PvpQueue);
        // Without the fee the sign-up is refused and the waiting panel closes.
        SetCoins(500);
        pk.PVPStart();
        Reach(() => GameCenter.ALERT.alertLabel.text == "Not enough coins to sign up.");
        Reach(() => !pk.waitJoinHolder.activeSelf);
        Assert.Empty(Server.PvpQueue);
    }

    [Fact]
    public void PvpGrand()
    {
        LoginAsGuest();
        Refresh(u => { u.MaxGunValue = 100; u.Bullet = 9000; });
        UIPVPGrand grand = OpenGrand();
        Assert.Equal("10000", grand.costLabel.text);
        Assert.True(grand.buttonJoin.isEnabled);
        // Short of the fee: refused, still in the lobby.
        grand.GotoPVPGrand();
        Reach(() => GameCenter.ALERT.alertLabel.text == "Not enough coins to sign up for the grand prix.");
        Frames(30);
        Assert.True(GameCenter.IsState(SystemStatus.Lobby));
        Assert.Equal(9000, Me.Bullet);
        // With the fee: paid, and into the grand prix room.
        SetCoins(15000);
        grand.GotoPVPGrand();
        GameScene();
        Assert.Equal(SceneDetailType.PVPGrandPrize, GameCenter.NowSceneInfo.type);
        Assert.Equal(5000, Me.Bullet);
        Assert.Equal(5000, GameCenter.NowUser.coin);
    }
}

public abstract partial class GameTest
{
    /// <summary>Opens the grand prix from the lobby (its windows start closed); returns once it shows the query.</summary>
    protected UIPVPGrand OpenGrand()
    {
        LobbyWindowControl lobby = (LobbyWindowControl)GameCenter.WINDOW;
        UIPVPGrand grand = lobby.windowPVP.pvpgrand;
        grand.gameObject.SetActive(false);
        lobby.windowPVP.pkGame.gameObject.SetActive(false);
        lobby.windowPVP.gameObject.SetActive(false);
        Fill(grand, grand.transform);
        lobby.openPVPGrand();
        Reach(() => grand.gameObject.activeSelf);
        return grand;
    }
}
