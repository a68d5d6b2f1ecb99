using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The bot client: DroidControl, DroidPostOffice and DroidFishManager on one object, as its scene holds them.</summary>
public class DroidTests : GameTest
{
    [Fact]
    public void DroidLogsInEntersARoomLocksAndShoots()
    {
        DroidControl dc = DroidScene();
        DroidUIStatusInfo panel = Panel(dc);
        Frames(1);
        // The form's rooms need a bigger gun than a new account's: the bot is set to the newbie room directly.
        dc.joinShipType = SceneDetailType.PVENewbie;
        panel.DCLOGIN.onStartConnect();
        Reach(() => dc.myState == DroidStatus.InGame, 20);
        Assert.Equal(SceneDetailType.PVENewbie, dc.joinShipType);
        Assert.Same(dc.posA, dc.posNow);
        Assert.Equal(1, dc.myUserInfo.nowGunValue);
        Frames(1);
        Assert.Contains("正在游戏中", panel.statusInfo.text);
        Assert.False(panel.DCLOGIN.gameObject.activeSelf);
        // Every 5 s it locks the lockable fish of most weight on screen, and shoots at it.
        Reach(() => dc.isTagetFishLockFish, 20);
        Assert.True(dc.targetFish.canLock);
        Frames(1);
        Assert.Equal(dc.targetFish.fishType, panel.DCINGAME.fishInfo.text);
        Reach(() => dc.posNow.coin != 10000, 20);
        Assert.Equal(dc.posNow.coin.ToString(), panel.userCoin.text);
        panel.onSwitchOff();
        Frames(2);
        Assert.Equal(DroidStatus.Idle, dc.myState);
        Assert.False(dc.POST.GetNetStatus());
        Assert.True(panel.DCLOGIN.gameObject.activeSelf);
    }

    [Fact]
    public void DroidFormFillsTheBotAndARefusedLoginLeavesItIdle()
    {
        DroidControl dc = DroidScene();
        DroidUIStatusInfo panel = Panel(dc);
        DroidUIBeforeLogin form = panel.DCLOGIN;
        Frames(2);
        Assert.Equal("droid-1", form.inputUsername.text);
        Assert.Equal(dc.droidServer.serverList[0], form.nowServerAddres.text);
        Assert.Equal(SceneDetailType.PVEMasterI, dc.joinShipType);
        Assert.Equal("初始化：等待连接服务器。", panel.statusInfo.text);
        form.inputUsername.text = "";
        form.inputUsername.onEndEdit.Invoke("");
        Assert.Equal("droid-1", form.inputUsername.text);
        form.inputUsername.text = "nobody";
        form.inputUsername.onEndEdit.Invoke("nobody");
        Assert.Equal("nobody", dc.droidUser.userId);
        form.isPKLogin.isOn = true;
        Assert.True(dc.loginToPKServer && !form.targetShipType.interactable && !form.isUseLock.interactable);
        form.isPKLogin.isOn = false;
        // The fixed gun value is read as it is typed: a stray letter keeps the last number.
        form.inputFixGunValue.text = "25";
        form.inputFixGunValue.text = "25x";
        Assert.Equal(25, dc.fixedGunValue);
        // Servers from 3 on are the online ones with the other branch's visitor login, the device id being the user.
        form.onLoginServerSelectChange(3);
        Assert.Equal(LoginPlatType.SollaRenVisitor, dc.droidUser.loginType);
        Assert.Equal("nobody", dc.droidUser.getUUID());
        Frames(1);
        Assert.True(form.isSollarenServer.gameObject.activeSelf);
        form.onLoginServerSelectChange(0);
        Assert.Equal(LoginPlatType.EvroTix, dc.droidUser.loginType);
        // An account that does not exist: the login server refuses it and the bot is idle again, its form shown.
        form.onStartConnect();
        Reach(() => dc.myState == DroidStatus.LoginServer);
        Frames(1);
        Assert.Equal("正在登录服务器。。。。。", panel.statusInfo.text);
        Assert.False(form.gameObject.activeSelf);
        Reach(() => dc.myState == DroidStatus.Idle, 15);
        Assert.True(dc.isOffline);
        Assert.Equal("账号或密码错误", dc.loginServerDesc);
        Frames(1);
        Assert.True(form.gameObject.activeSelf);
    }

    [Fact]
    public void DroidRefusedByItsRoomKeepsWaitingForIt()
    {
        DroidControl dc = DroidScene(d => d.joinShipType = SceneDetailType.PVEMasterI);
        DroidUIStatusInfo panel = Panel(dc);
        Frames(1);
        dc.restart = true;
        Reach(() => dc.myState == DroidStatus.IntoShip, 20);
        Frames(120);
        Assert.Equal(DroidStatus.IntoShip, dc.myState);
        Assert.Contains("等待进船消息", panel.statusInfo.text);
        Assert.True(dc.posNow == null);
    }

    [Fact]
    public void DroidOnSyncLoginConnectsAtItsStartLoginFlagAndAsAGhostJoinsNoRoom()
    {
        DroidControl dc = DroidScene(d => { d.syncLogin = true; d.notJoinShip = true; });
        DroidUIStatusInfo panel = Panel(dc);
        dc.restart = true;
        // Logged in over HTTP, the bot holds its socket back until startLogin is set, so many bots can go in at once.
        Reach(() => dc.myState == DroidStatus.ConnectServer, 20);
        Frames(60);
        Assert.Equal(DroidStatus.ConnectServer, dc.myState);
        Assert.False(dc.POST.GetNetStatus());
        dc.startLogin = true;
        Reach(() => dc.myState == DroidStatus.GhostInGame, 20);
        Frames(1);
        Assert.Contains("正在阴影运行中", panel.statusInfo.text);
        Assert.True(dc.isUserLogined && dc.POST.GetNetStatus());
        Assert.True(dc.posNow == null);
    }

    [Fact]
    public void DroidOnThePkServerIsMatchedAndPlaysTheMatch()
    {
        string[] cross = CrossServerPass("droid-pk");
        DroidControl dc = DroidScene(d =>
        {
            d.loginToPKServer = true;
            d.droidUser.userId = cross[0];
            d.droidUser.userPass = cross[1];
            d.droidUser.hpMax = new[] { new SceneDetailTypeWithCount { type = SceneDetailType.PKFree, count = 2000 } };
        });
        dc.restart = true;
        Reach(() => dc.myState == DroidStatus.InGame, 30);
        Assert.Equal(SceneDetailType.PKFree, dc.joinShipType);
        Assert.Equal(10, dc.myUserInfo.nowGunValue);
        Reach(() => dc.posNow.hp == 0.5f);
        // The bot shoots from its seat at once; the server takes the shots once the match has started.
        Reach(() => dc.posNow.coin != 10000, 30);
    }

    /// <summary>The bot's panel as its scene holds it: status text, the login form and the in-game info, all on this bot.</summary>
    static DroidUIStatusInfo Panel(DroidControl dc) => Make<DroidUIStatusInfo>(setup: p =>
    {
        foreach (DroidControl filled in new[] { p.DC, p.DCLOGIN.DC, p.DCINGAME.DC }) UnityEngine.Object.DestroyImmediate(filled.gameObject);
        p.DC = p.DCLOGIN.DC = p.DCINGAME.DC = dc;
    });

    /// <summary>The PK server's login pair of an account, as the login server hands it out with a first login.</summary>
    string[] CrossServerPass(string user)
    {
        using (var http = new System.Net.Http.HttpClient())
        {
            string reply = http.GetStringAsync(Server.Web + "login?user_name=" + user + "&password=x&plat_type=3&mac=" + user).Result;
            Newtonsoft.Json.Linq.JObject second = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.Linq.JObject.Parse(reply)["second_login"];
            return new[] { (string)second["user_name"], (string)second["password"] };
        }
    }
}

public abstract partial class GameTest
{
    /// <summary>
    /// What the bot's scene holds: a camera, the bot's object with its seats and path sets (paths P001..P004 of three lanes
    /// across the screen), fish prefabs in the database, and the form's settings for a guest account on this test's server.
    /// </summary>
    protected DroidControl DroidScene(Action<DroidControl> setup = null)
    {
        GameDatabase gd = Resources.Load("Database/GameDatabase") as GameDatabase;
        GameObject fish = Prefab<FishControl>();
        fish.AddComponent<BoxCollider>();
        fish.GetComponent<FishControl>().animator = null;
        List<FishInfo> fishes = gd.branchDatabase.fishInfoes;
        for (int i = 0; i < fishes.Count; i++) { FishInfo f = fishes[i]; f.prefab = fish; fishes[i] = f; }
        new GameObject("Main Camera").AddComponent<Camera>();
        return Make<DroidControl>(setup: d =>
        {
            UnityEngine.Object.DestroyImmediate(d.FM.gameObject);
            UnityEngine.Object.DestroyImmediate(d.POST.gameObject);
            UnityEngine.Object.DestroyImmediate(d.targetFish.gameObject);
            UnityEngine.Object.DestroyImmediate(d.posNow.gameObject);
            DroidFishManager fm = d.GetComponent<DroidFishManager>();
            foreach (PathControl pc in new[] { fm.NormalGamePathControl, fm.PKGamePathControl })
            {
                pc.pathControlType = PathControlType.TestIssue;
                foreach (PathInfo p in gd.pathInfoes)
                {
                    Transform set = new GameObject(p.id).transform;
                    set.SetParent(pc.transform);
                    for (int lane = 0; lane < p.assignList.Length; lane++)
                    {
                        Transform path = new GameObject(p.id + "_" + lane).AddComponent<SWS.PathManager>().transform;
                        path.SetParent(set);
                        for (int i = 0; i < 2; i++)
                        {
                            Transform point = new GameObject("W" + i).transform;
                            point.SetParent(path);
                            point.position = new Vector3(i == 0 ? -6 : 6, lane - 1, 0);
                        }
                    }
                }
            }
            d.droidServer.serverList = new[] { Server.Web };
            d.droidUser.userId = "droid-1";
            d.droidUser.userPass = "droid";
            d.droidUser.loginType = LoginPlatType.Visitor;
            d.droidUser.deviceType = 1;
            d.droidUser.version = "120";
            d.droidUser.hpMax = new SceneDetailTypeWithCount[0];
            d.joinShipType = SceneDetailType.PVENewbie;
            d.lockFishTypeList = new List<string>();
            d.vipFishTypeList = new List<string>();
            d.myUserInfo = new UserData();
            setup?.Invoke(d);
        }, components: new[] { typeof(DroidPostOffice), typeof(DroidFishManager) });
    }
}
