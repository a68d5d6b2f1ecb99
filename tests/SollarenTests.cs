using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The Sollaren (YH) package: the shipped asset with its branch set to Sollaren and its YH filiation picked.
public class SollarenTests : GameTest
{
    /// <summary>
    /// Boots with the loaded package set to Sollaren and its YH filiation picked, as a Sollaren build's asset is set;
    /// the branch's daily dial prefab is the turntable.
    /// </summary>
    void BootSollaren()
    {
        PackageSetting ps = Resources.Load("Database/PackageSetting") as PackageSetting;
        ps.MainBranchSetting.type = BranchIdentifier.Sollaren;
        ps.nowFiliation = ps.FiliationInfoList[0].type;
        Boot();
        GameCenter.GD.branchDatabase.dailyDialInterface[0] = Prefab<WindowTurntable>(t => { t.holder.SetActive(false); t.rewardHolder.SetActive(false); });
    }

    UILobby YhLobby()
    {
        BootSollaren();
        LoginScene().YHRandomLogin();
        return LobbyScene();
    }

    UILogin BackToLogin(UILobby lobby)
    {
        lobby.LoginOut();
        GameCenter.ALERT.OnAction();
        return LoginScene();
    }

    // On YH: the guest button logs in by device; the settings XML comes after the login. WeChat signs in
    // through the native SDK, whose answer logs in as a YH WeChat user.
    [Fact]
    public void YhGuestAndWeChatLogins()
    {
        BootSollaren();
        UILogin login = LoginScene();
        Assert.Equal("102", GameCenter.GameId);
        Assert.Equal("102", GameCenter.NowBranchSetting.GetServerSetting("Mid"));
        Assert.Equal(new[] { "COIN|2000", "DIAMOND|10" }, GameCenter.NewbeeGiftList.Select(g => g.id + "|" + g.count));
        login.YHRandomLogin();
        UILobby lobby = LobbyScene();
        Assert.Equal(LoginPlatType.SollaRenVisitor, GameCenter.SystemConnectionStatus.storePlatType);
        Reach(() => GameCenter.NewbeeGiftList.Length == 2 && GameCenter.NewbeeGiftList[0].count == GameServer.Users.StartCoins);
        Assert.True(GameCenter.IsUpdateSettingXML);

        login = BackToLogin(lobby);
        login.WXLogin();
        Assert.Contains(".WeChatGetAuth()", Log.ToString());
        GameCenter.UserOnWechatAuthResult("{\"result\":0,\"access_token\":\"wx-token\",\"openid\":\"yh-wx-openid\",\"nick_name\":\"微信渔友\"}");
        Assert.Equal("微信渔友", LobbyScene().userNameLabel.text);
        Assert.Equal(LoginPlatType.SollaRenWeChat, GameCenter.SystemConnectionStatus.storePlatType);
    }

    // On YH: a filiation with the automatic guest login goes from the login screen into the lobby by itself.
    [Fact]
    public void YhAutoGuestLogin()
    {
        (Resources.Load("Database/PackageSetting") as PackageSetting).FiliationInfoList[0].isAutoGuestLogin = true;
        BootSollaren();
        Reach(() => SceneManager.GetActiveScene().name == "Login");
        Transform ui = UIRootWithCamera();
        Make<WindowControl>(ui);
        UILogin login = Make<UILogin>(ui);
        Reach(() => login.loginTipLabel.text == GameCenter.DD.GetText("S_Login_Auto"));
        LobbyScene();
        Assert.Equal(LoginPlatType.SollaRenVisitor, GameCenter.SystemConnectionStatus.storePlatType);
    }

    // YH QQ/Weibo sign-in through the browser page: cancelled while waiting, then signed in once the player
    // agrees; the sign-in is kept, so the next QQ login goes in without the page, until the lobby revokes it.
    [Fact]
    public void YhSignInThroughThePageIsKept()
    {
        BootSollaren();
        UILogin login = LoginScene();
        login.YHWBLogin();
        Reach(() => GameCenterLoginWorker.workerState == GameCenterLoginStatus.QueryAuth);
        login.CancelYHLogin();
        Reach(() => GameCenterLoginWorker.workerState == GameCenterLoginStatus.Idle);
        login.YHQQLogin();
        string url = null;
        Reach(() => (url = OpenedUrls().Skip(1).FirstOrDefault()) != null);
        Frames(90);
        Assert.Equal(GameCenterLoginStatus.QueryAuth, GameCenterLoginWorker.workerState);
        using (HttpClient browser = new HttpClient()) browser.GetStringAsync(url).Wait();
        UILobby lobby = LobbyScene();
        Assert.True(GameCenter.IsStoredQQAuth);
        string nick = lobby.userNameLabel.text;

        login = BackToLogin(lobby);
        login.YHQQLogin();
        lobby = LobbyScene();
        Assert.Equal(nick, lobby.userNameLabel.text);
        Assert.Equal(2, OpenedUrls().Length);
        // The lobby's revoke button forgets the kept QQ sign-in.
        lobby.CancelQQYHAuth();
        Assert.False(GameCenter.IsStoredQQAuth || PlayerPrefs.GetString("StoreUserAuth").Contains("\"authType\":101"));
    }

    // The filiation's layout (game 102) applies once the lobby is entered: its three buttons open the classic
    // rooms, the PK tickets and the fish pool, and the menu and branch buttons follow the filiation's settings.
    [Fact]
    public void YhLobbyLayoutButtonsActByTheirItemType()
    {
        UILobby lobby = YhLobby();
        UILobbyLayoutControl layout = Layout(lobby);
        UILobbyMenuMore more = Make<UILobbyMenuMore>(lobby.transform);
        lobby.sceneControl.classicHolder.SetActive(false);
        Reach(() => layout.right != null);
        Assert.Equal(new[] { "经典场", "PK赛", "菁英海域" }, new[] { layout.center.name, layout.left.name, layout.right.name });
        Assert.True(more.buttonBox.activeSelf);
        LobbyBranchControl branch = lobby.GetComponent<LobbyBranchControl>();
        Assert.True(branch.secondPassword.activeSelf);
        Assert.False(branch.firstPassword.activeSelf || branch.miniGame.activeSelf);

        layout.buttonCenterClick();
        Assert.True(lobby.sceneControl.classicHolder.activeSelf);
        layout.buttonLeftClick();
        Reach(() => ((LobbyWindowControl)GameCenter.WINDOW).windowPVP.gameObject.activeSelf);
        layout.buttonRightClick();
        Reach(() => SceneManager.GetActiveScene().name == "FishPound");
    }

    // On YH: the newbie steps start over the layout's centre button in the lobby, show the classic rooms, mark
    // the tutorial done at the auto-skill step and go to the newbie room.
    [Fact]
    public void YhNewbieStepsStartInTheLobby()
    {
        UILobby lobby = YhLobby();
        Layout(lobby);
        UINewbeeStep newbee = Make<UINewbeeStep>(lobby.transform, setup: n => { foreach (GameObject step in n.steps) step.SetActive(false); });
        Reach(() => newbee.steps[0].activeSelf);
        newbee.ShowScene();
        Assert.True(newbee.steps[1].activeSelf && lobby.sceneControl.classicHolder.activeSelf);
        Assert.NotNull(newbee.steps[1].GetComponentInChildren<UIDefaultScene>());
        newbee.UseSkillAuto();
        Assert.True(GameCenter.GetUserSignRecorder(UserSignRecorderType.SollaRenIsTotorialFinished));
        newbee.GotoGame();
        Reach(() => SceneManager.GetActiveScene().name == "Game" && GameCenter.NowDetailSceneType == SceneDetailType.PVENewbie);
    }

    // On YH: the daily turntable opens at the lobby's entry; a spin gives its prize once.
    [Fact]
    public void YhDailyTurntableSpinsOnce()
    {
        UILobby lobby = YhLobby();
        WindowTurntable table = lobby.turnTableParent.GetComponentInChildren<WindowTurntable>();
        Assert.True(table.holder.activeSelf);
        table.PointerSpOnClick(null);
        Assert.False(table.pointerSp.isEnabled);
        Reach(() => table.rewardHolder.activeSelf, 10);
        Assert.Contains(table.rewardItem.countLabel.text, GameCenter.DailyDialStatus.prizeList.Select(p => p.count.ToString()));
        table.PointerSpOnClick(null);
        Assert.False(GameCenter.WINDOW.IsOnLoading());
    }

    // On YH: the bag asks the server whether a second password is set: none yet gives the set form, then the
    // change form, where a wrong old password is refused and the right one changes it.
    [Fact]
    public void YhSecondPasswordSetThenChanged()
    {
        YhLobby();
        LobbyWindowControl w = LobbyWindows();
        WindowBag bag = w.windowBag;
        bag.OpenChangeSecondPass();
        Reach(() => bag.YHSetSecondPassHolder.activeSelf && !bag.changePassHolder.activeSelf && !w.loading.activeSelf);
        bag.YHNewPassInput.value = bag.YHNewPassRepInput.value = "654321";
        bag.ChangeYHPass();
        Reach(() => Alert == "设置成功" && !bag.YHSetSecondPassHolder.activeSelf && !w.loading.activeSelf);
        GameCenter.ALERT.closeAlertBox();

        bag.OpenChangeSecondPass();
        Reach(() => bag.changePassHolder.activeSelf && !bag.YHSetSecondPassHolder.activeSelf);
        foreach (string old in new[] { "111111", "654321" })
        {
            bag.oldPassInput.value = old;
            bag.newPassInput.value = bag.newPassRepInput.value = "222222";
            bag.ChangePass();
            Reach(() => Alert != null && !w.loading.activeSelf);
            Assert.Equal(old == "111111" ? "原二级密码错误" : "修改成功", Alert);
            Assert.Equal(old == "111111", bag.changePassHolder.activeSelf);
            GameCenter.ALERT.closeAlertBox();
        }
    }

    // On YH: the shop's goods come over the socket; a purchase is checked with the branch's own message and
    // credits nothing until the order is paid.
    [Fact]
    public void YhShopCoinsArriveOnlyOnceTheOrderIsPaid()
    {
        YhLobby();
        LobbyWindowControl w = LobbyWindows();
        long coins = GameCenter.NowUser.coin;
        string order = BuyCoins(w);
        Assert.Equal(1, GameCenter.SollaRenShopPaymentType);
        Reach(() => CheckedOrders().Any(o => o.order == order && o.retryCount >= 1));
        Assert.Equal(coins, GameCenter.NowUser.coin);
        Assert.True(Server.ConfirmOrder(order));
        Reach(() => GameCenter.NowUser.coin == coins + 60000 && CheckedOrders().Length == 0);
    }

    /// <summary>The lobby's layout buttons; the layout's pictures are on a host the code names, so they are fetched from the stand-in.</summary>
    UILobbyLayoutControl Layout(UILobby lobby)
    {
        foreach (LobbyLayoutItem item in GameCenter.lobbyLayoutSet.list) item.image = item.image.Replace("http://download.example/", Server.Web);
        return Make<UILobbyLayoutControl>(lobby.transform, setup: l =>
        {
            foreach (UITexture button in new[] { l.buttonTextureCenter, l.buttonTextureLeft, l.buttonTextureRight }) button.gameObject.AddComponent<UIButton>();
        });
    }

    string[] OpenedUrls() => Regex.Matches(Log.ToString(), @"\[Application\] OpenURL (\S+)").Select(m => m.Groups[1].Value).ToArray();
}
