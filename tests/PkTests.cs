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
        Server.PkSeconds = 5;
        UIPKGame pk = OpenPK();
        Assert.True(pk.buttonJoin.isEnabled);
        Assert.Equal(GameCenter.DD.GetText("R_PKSignupFreeCount", "3"), pk.freeCostItem.countLabel.text);
        pk.PKStart();
        UISignUpPK signup = SignupPKScene();
        Reach(() => signup.waitLabel.text.StartsWith(GameCenter.DD.GetText("S_SignupPKSignuped")));
        UIGameScene game = GameScene();
        Assert.True(GameCenter.IsPKGameScene());
        Reach(() => GameCenter.IsPKStart);
        Reach(() => GameCenter.IsPKEnd, 15);
        Reach(() => Me.Bullet == 20000 && GameCenter.NowUser.coin == 20000);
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

    /// <summary>The PK re-login (its Login scene) and the SignupPK scene that follows it.</summary>
    protected UISignUpPK SignupPKScene()
    {
        LoadWith("Login", () =>
        {
            Transform ui = UIRootWithCamera();
            Make<WindowControl>(ui);
            Make<AlertBox>(ui);
            Make<UILogin>(ui);
        });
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
