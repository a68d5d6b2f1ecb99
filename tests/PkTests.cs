using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PkTests : GameTest
{
    [Fact]
    public void PkMatch()
    {
        LoginAsGuest();
        Refresh(u => u.MaxGunValue = 10);
        Server.PkSeconds = 8;
        UIPKGame pk = OpenPK();
        Assert.True(pk.buttonJoin.isEnabled);
        Assert.Equal(GameCenter.DD.GetText("R_PKSignupFreeCount", "3"), pk.freeCostItem.countLabel.text);
        pk.PKStart();
        UISignUpPK signup = SignupPKScene();
        Reach(() => signup.waitLabel.text.StartsWith(GameCenter.DD.GetText("S_SignupPKSignuped")));
        UIGameScene game = PkRoom();
        Reach(() => GameCenter.IsPKStart);
        // A shield skill dropped (as a catch drops it) and cast from its button.
        lock (Server.Gate)
        {
            Me.Online.Room.Pk.Skills[Me.Id].Add("PKS_3");
            Me.Online.Room.Send("pk_skill_update", "user_id", Me.Id, "skills", "PKS_3");
        }
        Reach(() => game.pkSkills[0].skillSp.spriteName == "PKSkill_3");
        game.pkSkills[0].skillSp.gameObject.SendMessage("OnClick");
        PKStatusControl me = GameCenter.ShipPKStatusList[GameCenter.ShipNowUserIndex];
        Reach(() => me.bufferList.Values.Any(b => b.id == "PKS_3") && !game.pkSkills[0].holder.activeSelf);
        Assert.Empty(Me.Online.Room.Pk.Skills[Me.Id]);
        // Alone in the match: first when its time is up, paid the first prize.
        Reach(() => game.pkRankControl.holder.activeSelf, 15);
        UIPKRankItem first = game.pkRankControl.items[0];
        Assert.Equal(GameCenter.NowUser.userNickname, first.userNameLabel.text);
        Assert.Equal("10000", first.rewardItems[0].countLabel.text);
        Assert.Equal("100%", first.hpLabel.text);
        // The play-again offer reads the tickets anew: two free entries left today.
        Reach(() => GameCenter.RestartPKTicketInfo != null && GameCenter.RestartPKTicketInfo.count == 2);
        game.OnUserPKEnd();
        LoadWith("Login", LoginObjects);
        LobbyScene();
        Assert.Equal(20000, GameCenter.NowUser.coin);
        Assert.Equal(1, Me.Mark("pk_free"));
    }

    [Fact]
    public void CancelledSignUp()
    {
        LoginAsGuest();
        Refresh(u => u.MaxGunValue = 10);
        OpenPK().PKStart();
        UISignUpPK signup = SignupPKScene();
        Reach(() => GameCenter.SystemSignupPKStatus == SystemSignupPKStatus.Waiting);
        signup.CancelSignUp();
        LoadWith("Login", LoginObjects);
        LobbyScene();
        // Off the queue and the free entry kept.
        Assert.Empty(Server.PkQueue.SelectMany(q => q.Value));
        Assert.Equal(GameCenter.DD.GetText("R_PKSignupFreeCount", "3"), OpenPK().freeCostItem.countLabel.text);
    }

    [Fact]
    public void NoTicketNoSignUp()
    {
        LoginAsGuest();
        Refresh(u => u.MaxGunValue = 100);
        UIPKGame pk = OpenPK();
        pk.UpdatePKInfo2();
        Assert.True(pk.buttonJoin.isEnabled);
        pk.PKStart();
        Assert.Equal(GameCenter.DD.GetText("S_SignupPKLessItem"), GameCenter.ALERT.alertLabel.text);
        Assert.True(GameCenter.IsState(SystemStatus.Lobby));
        // A ticket shown in the window but gone by the sign-up: the PK server refuses it and the route goes back.
        Stock(("TICKET_PK_ENTRY", 1));
        pk = OpenPK();
        pk.UpdatePKInfo2();
        lock (Server.Gate) Me.UseItem("TICKET_PK_ENTRY", 1);
        pk.PKStart();
        SignupPKScene();
        Reach(() => GameCenter.ALERT.alertLabel.text == "入场券不足");
        LoadWith("Login", LoginObjects);
        LobbyScene();
        Assert.Empty(Server.PkQueue.SelectMany(q => q.Value));
    }
}

public abstract partial class GameTest
{
    /// <summary>Changes the logged-in user on the server, then the server answers get_user_info as if the client asked.</summary>
    internal void Refresh(Action<GameServer.User> change)
    {
        lock (Server.Gate)
        {
            change(Me);
            GameServer.Commands.Deal(Me.Online, new GameServer.Msg { ["type"] = "get_user_info" });
        }
        GameServer.User me = Me;
        Reach(() => GameCenter.NowUser.maxGunValue == me.MaxGunValue && GameCenter.NowUser.coin == me.Bullet);
    }

    /// <summary>Opens the lobby's PK window as the lobby's PK button does (its windows start closed, its items linked); returns once it shows the tickets.</summary>
    protected UIPKGame OpenPK()
    {
        WindowPVP window = ((LobbyWindowControl)GameCenter.WINDOW).windowPVP;
        window.pkGame.gameObject.SetActive(false);
        window.pvpgrand.gameObject.SetActive(false);
        window.gameObject.SetActive(false);
        Fill(window.pkGame, window.pkGame.transform);
        window.pkGame.timeLabels = Keep(window.pkGame.timeLabels, 4);
        window.pkGame.ruleTimeLabels = Keep(window.pkGame.ruleTimeLabels, 4);
        UnityEngine.Object.FindObjectOfType<UISceneControl>().OpenPK();
        Reach(() => window.pkGame.gameObject.activeSelf);
        return window.pkGame;
    }

    /// <summary>
    /// Runs frames until the game asks for the scene, loads it and builds what it holds before the next frame,
    /// as a scene comes with its objects (for states that use them as soon as the scene is active).
    /// </summary>
    protected void LoadWith(string scene, Action build)
    {
        IList pending = (IList)typeof(SceneManager).GetField("pending", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Reach(() => pending.Cast<ValueTuple<string, AsyncOperation>>().Any(p => p.Item1 == scene), 20);
        typeof(SceneManager).GetMethod("RunPending", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        build();
    }

    /// <summary>The Login scene's objects, for the re-logins into and out of PK.</summary>
    protected static void LoginObjects()
    {
        Transform ui = UIRootWithCamera();
        Make<WindowControl>(ui);
        Make<AlertBox>(ui);
        Make<UILogin>(ui);
    }

    /// <summary>The PK room: the Game scene with its rank board closed and its rows' reward items linked.</summary>
    protected UIGameScene PkRoom()
    {
        UIGameScene game = GameScene();
        Assert.True(GameCenter.IsPKGameScene());
        UIPKRankControl rank = game.pkRankControl;
        rank.holder.SetActive(false);
        rank.items = Keep(rank.items, 4);
        for (int i = 0; i < rank.items.Length; i++)
        {
            Fill(rank.items[i], rank.items[i].transform, 1);
            rank.items[i].rewardItems = Keep(rank.items[i].rewardItems, 2);
            rank.items[i].index = i + 1;
        }
        return game;
    }

    /// <summary>The PK re-login (its Login scene) and the SignupPK scene that follows it.</summary>
    protected UISignUpPK SignupPKScene()
    {
        LoadWith("Login", LoginObjects);
        UISignUpPK signup = null;
        LoadWith("SignupPK", () =>
        {
            Transform ui = UIRootWithCamera();
            Make<WindowControl>(ui);
            Make<AlertBox>(ui);
            Make<UIInterfaceControl>(ui, setup: c => c.type = SystemSceneType.SignupPK);
            signup = Make<UISignUpPK>(ui);
        });
        return signup;
    }
}
