using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using UnityEngine;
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
        GameCenter.GD.branchDatabase.dailyDialInterface[0] = Prefab<WindowTurntable>();
    }

    UILogin BackToLogin(UILobby lobby)
    {
        lobby.LoginOut();
        GameCenter.ALERT.OnAction();
        return LoginScene();
    }

    // J4/J7 on YH: the guest button logs in by device; the settings XML comes after the login. WeChat signs in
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
        Reach(() => GameCenter.NewbeeGiftList.Length == 2 && GameCenter.NewbeeGiftList[0].count == 5000);
        Assert.True(GameCenter.IsUpdateSettingXML);

        login = BackToLogin(lobby);
        login.WXLogin();
        Assert.Contains(".WeChatGetAuth()", Log.ToString());
        GameCenter.UserOnWechatAuthResult("{\"result\":0,\"access_token\":\"wx-token\",\"openid\":\"yh-wx-openid\",\"nick_name\":\"微信渔友\"}");
        Assert.Equal("微信渔友", LobbyScene().userNameLabel.text);
        Assert.Equal(LoginPlatType.SollaRenWeChat, GameCenter.SystemConnectionStatus.storePlatType);
    }

    // J10: YH QQ/Weibo sign-in through the browser page: cancelled while waiting, then signed in once the player
    // agrees; the sign-in is kept, so the next QQ login goes in without the page.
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
        Assert.Equal(nick, LobbyScene().userNameLabel.text);
        Assert.Equal(2, OpenedUrls().Length);
    }

    string[] OpenedUrls() => Regex.Matches(Log.ToString(), @"\[Application\] OpenURL (\S+)").Select(m => m.Groups[1].Value).ToArray();
}
