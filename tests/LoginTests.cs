using System;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void GuestLoginReachesLobby()
    {
        UILobby lobby = LoginAsGuest();
        Assert.Equal(GameCenter.NowUser.userNickname, lobby.userNameLabel.text);
    }

    // A guest is its device: a device id that is an account's name makes a guest of its own, not a way into the account.
    [Fact]
    public void GuestLoginWithAnAccountsNameDoesNotEnterIt()
    {
        Server.AddAccount("fisher01", "secret01");
        Boot();
        GameCenter.OnBaseMessage("{\"type\":100,\"message\":\"fisher01\"}");
        LoginScene().RandomLogin();
        LobbyScene();
        Assert.Equal("fisher01", GameCenter.SystemConnectionStatus.storeUDID);
        Assert.NotEqual(Server.Users.All.Single(u => u.PlatType == "1").Id, GameCenter.NowUser.userId);
        Assert.Equal("3", Server.Users.ById(GameCenter.NowUser.userId).PlatType);
    }

    // The version and settings files the loading step fetches set the game up before the login screen.
    [Fact]
    public void LoadingTakesVersionAndSettingsFromServer()
    {
        Boot();
        UILogin login = LoginScreen();
        Assert.Equal("120", GameCenter.NewGameVersion);
        Assert.Equal("127.0.0.1", PlayerPrefs.GetString("MainDomain"));
        Assert.Equal(new[] { "COIN|10000", "DIAMOND|20" }, GameCenter.NewbeeGiftList.Select(g => g.id + "|" + g.count));
        Assert.Equal(new[] { SceneDetailType.PVEMiddle, SceneDetailType.PVEPro }, GameCenter.RobotSwithList.Where(r => r.Value).Select(r => r.Key));
        Assert.True(PlayerPrefs.HasKey("PvpInfoJSON") && PlayerPrefs.HasKey("ItemInfoList"));
        Assert.True(login.loginHolderFork.activeSelf);
    }

    // The native side reports an older version than the server's: the player must update, and the game quits.
    [Fact]
    public void OlderClientIsToldToUpdateAndQuits()
    {
        Boot();
        GameCenter.OnBaseMessage("{\"type\":1,\"message\":\"119\"}");
        LoginScene();
        Assert.Equal(GameCenter.DD.GetText("S_LessVersion"), GameCenter.ALERT.alertLabel.text);
        GameCenter.ALERT.OnAction();
        Assert.True(Quitting());
        quitting.SetValue(null, false);
        Assert.DoesNotContain("Login Worker @ Login Interface", Log.ToString());
    }

    // The login notice shows once for each notice version.
    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void LoginNoticeShowsOncePerVersion(int seenVersion, bool shown)
    {
        if (seenVersion > 0) PlayerPrefs.SetInt("LoginNoticeVersion", seenVersion);
        Boot();
        LoginScene();
        Assert.Equal(shown, (GameCenter.ALERT.noticAlertLabel.text ?? "").StartsWith("欢迎来到渔场"));
        Assert.Equal(1, PlayerPrefs.GetInt("LoginNoticeVersion"));
    }

    // Account login with "save" keeps the name and password (encrypted) and the auto-login type.
    // A name or password with characters that a web address reserves logs in as typed.
    [Theory]
    [InlineData("fisher01", "secret01")]
    [InlineData("fish&er 01", "pa&ss+01")]
    public void AccountLoginSavesCredentials(string name, string password)
    {
        Server.AddAccount(name, password);
        Boot();
        UILogin login = LoginScreen();
        login.accountInput.value = name;
        login.passwordInput.value = password;
        login.toggleSaveInfo.value = true;
        login.CorrectInput();
        Assert.True(login.buttonLogin.isEnabled);
        login.UserLogin();
        LobbyScene();
        Assert.Equal(new[] { name, password }, new[] { Stored("StoreUserName"), Stored("StoreUserPass") });
        Assert.Equal(1, PlayerPrefs.GetInt("IsStoreUserInfo"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsUserAutoLogin"));
        Assert.Equal((int)LoginPlatType.EvroTix, PlayerPrefs.GetInt("UserAutoLoginType"));
        Assert.Equal((int)LoginPlatType.EvroTix, PlayerPrefs.GetInt("LastLoginPlatType"));
    }

    // The saved account fills the login screen on the next start; auto-login is turned off in the code
    // (GetPrefsSettings), so it waits for the player, whose "last login" button logs in with it.
    [Fact]
    public void SavedAccountFillsLoginButDoesNotLogInByItself()
    {
        Server.AddAccount("fisher01", "secret01");
        string key = (Resources.Load("Database/GameSetting") as GameSetting).LocalStorageMD5Key;
        PlayerPrefs.SetString("StoreUserName", Zalretec.EncryptIssue.DesEncrypt("fisher01", key));
        PlayerPrefs.SetString("StoreUserPass", Zalretec.EncryptIssue.DesEncrypt("secret01", key));
        PlayerPrefs.SetInt("IsStoreUserInfo", 1);
        PlayerPrefs.SetInt("IsUserAutoLogin", 1);
        PlayerPrefs.SetInt("UserAutoLoginType", (int)LoginPlatType.EvroTix);
        PlayerPrefs.SetInt("LastLoginPlatType", (int)LoginPlatType.EvroTix);
        Boot();
        UILogin login = LoginScreen();
        Frames(30);
        Assert.Equal(GameCenterLoginStatus.Idle, GameCenterLoginWorker.workerState);
        Assert.DoesNotContain("Login Http Server", Log.ToString());
        Assert.Equal(new[] { "fisher01", "secret01" }, new[] { login.accountInput.value, login.passwordInput.value });
        Assert.True(login.toggleSaveInfo.value);
        login.LastSaveLogin();
        LobbyScene();
    }

    // The refused passwords: -3, -5, -6 warn; the fourth (-30) asks for SMS login, whose code lets the player in.
    [Fact]
    public void WrongPasswordsWarnThenSmsLoginLetsIn()
    {
        Server.AddAccount("fisher01", "secret01", "13800000001");
        Boot();
        UILogin login = LoginScreen();
        login.accountInput.value = "fisher01";
        login.passwordInput.value = "wrong";
        foreach (string e in new[] { "Wrong user name or password.", "Wrong password. Please check it.", "Wrong password again. One more and you log in by SMS." })
        {
            login.UserLogin();
            Reach(() => GameCenter.ALERT.IsOnAlert() && GameCenterLoginWorker.workerState == GameCenterLoginStatus.Idle);
            Assert.Equal(e, GameCenter.ALERT.alertLabel.text);
            GameCenter.ALERT.OnAction();
        }
        login.UserLogin();
        Reach(() => login.smsLoginHolder.activeSelf);
        Assert.False(GameCenter.ALERT.IsOnAlert());
        login.phoneInputSMS.value = "13800000001";
        login.CorrectInput();
        Assert.True(login.buttonPhoneCodeSMS.isEnabled);
        login.onEvroTixUserSendPhoneCodeForComfirmLogin();
        Reach(() => login.buttonPhoneCodeSMSLabel.text == "299秒");
        Assert.False(login.buttonPhoneCodeSMS.isEnabled);
        login.captchaInputSMS.value = Server.PhoneCode("13800000001");
        login.SMSLogin();
        LobbyScene();
        Assert.Equal(LoginPlatType.SMS, GameCenter.LastLoginPlatType);
    }

    // WeChat sign-in on the native side, then login with its open id.
    [Fact]
    public void WeChatLoginWithNativeAuth()
    {
        Boot();
        UILogin login = LoginScreen();
        login.WXLogin();
        Assert.Contains(".WeChatGetAuth()", Log.ToString());
        GameCenter.UserOnWechatAuthResult("{\"result\":0,\"access_token\":\"wx-token\",\"openid\":\"wx-openid-1\",\"nick_name\":\"微信渔友\"}");
        Assert.Equal("微信渔友", LobbyScene().userNameLabel.text);
        Assert.True(GameCenter.SystemConnectionStatus.isWechatLogin);
        Assert.Equal((int)LoginPlatType.WeChat, PlayerPrefs.GetInt("LastLoginPlatType"));
    }

    // QQ sign-in on the native side, then login with its open id.
    [Fact]
    public void QQLoginWithNativeAuth()
    {
        Boot();
        UILogin login = LoginScreen();
        login.QQLogin();
        Assert.Contains(".QQGetAuth()", Log.ToString());
        GameCenter.UserOnQQAuthResult("{\"result\":0,\"access_token\":\"qq-token\",\"openid\":\"qq-openid-1\",\"nick_name\":\"QQ渔友\"}");
        Assert.Equal("QQ渔友", LobbyScene().userNameLabel.text);
        Assert.Equal(LoginPlatType.QQ, GameCenter.SystemConnectionStatus.storePlatType);
    }

    // The native sign-in gives no answer within its two minutes: a warning, and an answer after that is dropped.
    [Fact]
    public void LateWeChatAuthIsDropped()
    {
        Boot();
        UILogin login = LoginScreen();
        login.WXLogin();
        GameCenter.SystemConnectionStatus.timeOutETA = DateTime.Now.AddSeconds(-2);
        Reach(() => GameCenter.ALERT.IsOnAlert());
        Assert.Equal("WeChat sign-in timed out.", GameCenter.ALERT.alertLabel.text);
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        GameCenter.UserOnWechatAuthResult("{\"result\":0,\"access_token\":\"wx-token\",\"openid\":\"wx-openid-1\",\"nick_name\":\"n\"}");
        Frames(10);
        Assert.DoesNotContain("Login Http Server", Log.ToString());
    }

    // A refused or incomplete native sign-in warns and sends nothing to the login server.
    [Theory]
    [InlineData("wechat", ActionResult.Cancel, "WeChat sign-in cancelled.")]
    [InlineData("qq", ActionResult.Fail, "QQ sign-in failed.")]
    [InlineData("fork", ActionResult.Succeess, "Channel sign-in failed.")]
    public void RefusedNativeAuthWarns(string kind, int result, string error)
    {
        Boot();
        UILogin login = LoginScreen();
        string json = "{\"result\":" + result + ",\"access_token\":\"t\",\"openid\":\"\",\"nick_name\":\"n\"}";
        if (kind == "wechat") { login.WXLogin(); GameCenter.UserOnWechatAuthResult(json); }
        if (kind == "qq") { login.QQLogin(); GameCenter.UserOnQQAuthResult(json); }
        if (kind == "fork") { GameCenter.NowForkInfo.isUsingGuestLogin = false; login.ForkLogin(); GameCenter.UserOnForkAuthResult(json); }
        Assert.Equal(error, GameCenter.ALERT.alertLabel.text);
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        Frames(10);
        Assert.Equal(GameCenterLoginStatus.Idle, GameCenterLoginWorker.workerState);
        Assert.DoesNotContain("Login Http Server", Log.ToString());
    }

    // A fork package whose SDK signs in (the shipped fork logs in as a guest): the SDK's result logs in.
    [Fact]
    public void ForkSdkLoginWithNativeAuth()
    {
        Boot();
        UILogin login = LoginScreen();
        GameCenter.NowForkInfo.isUsingGuestLogin = false;
        GameCenter.NowForkInfo.loginType = LoginPlatType.XiaoMi;
        login.ForkLogin();
        Assert.Contains(".ForkGetAuth()", Log.ToString());
        GameCenter.UserOnForkAuthResult("{\"result\":0,\"access_token\":\"sdk-token\",\"openid\":\"mi-openid-1\",\"nick_name\":\"米粉渔友\"}");
        Assert.Equal("米粉渔友", LobbyScene().userNameLabel.text);
        Assert.Equal(LoginPlatType.XiaoMi, GameCenter.LastLoginPlatType);
    }

    // The code has registration turned off: the forms close and send nothing, so no account is made.
    [Fact]
    public void RegistrationStaysClosed()
    {
        Boot();
        UILogin login = LoginScreen();
        login.ShowReg();
        login.accountInputReg.value = "newfisher";
        login.passwordInputReg.value = login.passwordInputRegRepeat.value = "secret01";
        login.nickNameInputReg.value = "新渔友";
        login.phoneInputReg.value = "13800000002";
        login.captchaInputReg.value = "123456";
        login.mailInputReg.value = "fisher@example.cn";
        login.cardInputReg.value = "110101199001011234";
        login.RegisterNewUser();
        Assert.False(login.regHolder.activeSelf);
        Assert.Equal("", login.accountInputReg.value);
        login.ShowRegFast();
        login.phoneInputRegFast.value = "13800000002";
        login.onEvroTixUserSendPhoneCodeForFastRegister();
        Assert.Contains("注册系统已经关闭", Log.ToString());
        login.captchaInputRegFast.value = "123456";
        login.passwordInputRegFast.value = login.passwordInputRegFastRepeat.value = "secret01";
        login.FastRegisterNewUser();
        Assert.False(login.fastRegHolder.activeSelf);
        Assert.False(GameCenter.ALERT.IsOnAlert());
        Frames(30);
        Assert.Null(Server.PhoneCode("13800000002"));
        login.accountInput.value = "newfisher";
        login.passwordInput.value = "secret01";
        login.UserLogin();
        Reach(() => GameCenter.ALERT.IsOnAlert());
        Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.LOGIN_NAME_PASS_MISSMATCH), GameCenter.ALERT.alertLabel.text);
    }

    // A guest upgrades to an account with the code the form's own button has sent; the account is saved and
    // logs in after logout.
    [Fact]
    public void GuestUpgradesToAccountThatLogsIn()
    {
        UILobby lobby = Lobby();
        UIFastRegister reg = Make<UIFastRegister>(lobby.transform.parent);
        reg.ShowRegFast();
        reg.phoneInputRegFast.value = "13800000003";
        reg.CorrectInput();
        Assert.True(reg.buttonPhoneCodeRegFast.isEnabled);
        reg.onEvroTixUserSendPhoneCodeForYKBind();
        Reach(() => GameCenter.ALERT.IsOnAlert());
        Assert.Equal("验证码已发送", GameCenter.ALERT.alertLabel.text);
        GameCenter.ALERT.OnAction();
        string[] said = new[] { "000000", Server.PhoneCode("13800000003") }.Select(code =>
        {
            reg.phoneInputRegFast.value = "13800000003";
            reg.captchaInputRegFast.value = code;
            reg.passwordInputRegFast.value = reg.passwordInputRegFastRepeat.value = "secret03";
            reg.FastRegisterNewUser();
            Reach(() => GameCenter.ALERT.IsOnAlert());
            GameCenter.ALERT.OnAction();
            return GameCenter.ALERT.alertLabel.text;
        }).ToArray();
        Assert.Equal(new[] { "验证码错误", "帐号升级成功！" }, said);
        Assert.Equal(new[] { "13800000003", "secret03" }, new[] { Stored("StoreUserName"), Stored("StoreUserPass") });
        Assert.Equal(LoginPlatType.EvroTix, GameCenter.LastLoginPlatType);
        lobby.LoginOut();
        GameCenter.ALERT.OnAction();
        UILogin login = LoginScreen();
        Assert.Equal("13800000003", login.accountInput.value);
        login.UserLogin();
        LobbyScene();
        Assert.False(GameCenter.SystemConnectionStatus.isVisitorLogin);
    }

    // A package that needs ID verification stops the login at the ID form until the service accepts the
    // name and resident ID; the form's own checks send nothing, an ID whose check digit is wrong is refused.
    [Fact]
    public void IdVerifyFormHoldsLoginUntilIdAccepted()
    {
        (Resources.Load("Database/PackageSetting") as PackageSetting).GetBranchSetting().systemSetting.needIdVerify = true;
        Boot();
        UILogin login = LoginScreen();
        login.RandomLogin();
        Reach(() => login.idVerifyHolder.activeSelf);
        Assert.Equal(GameCenterLoginStatus.IdVerify, GameCenterLoginWorker.workerState);
        login.submitIdVerify();
        Assert.Equal("姓名信息不正确！", GameCenter.ALERT.alertLabel.text);
        login.idVerifyName.value = "张三";
        login.idVerifyId.value = "1101011990010X1234";
        login.submitIdVerify();
        Assert.Equal("身份证信息不正确！", GameCenter.ALERT.alertLabel.text);
        Assert.DoesNotContain("EvroTixIDVerifySubmit", Log.ToString());
        login.idVerifyId.value = "110101199003071234";
        login.submitIdVerify();
        Reach(() => GameCenter.ALERT.alertLabel.text == "姓名与身份证号不符");
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        GameCenter.ALERT.OnAction();
        login.idVerifyId.value = "110101199003071233";
        login.submitIdVerify();
        LobbyScene();
        Assert.True(GameCenter.GetUserSignRecorder(UserSignRecorderType.IsUserPassedIDVerify));
    }

    // Logout from the lobby closes the socket and returns to the login screen; back there quits the game,
    // as does the native quit message.
    [Fact]
    public void LogoutReturnsToLoginWhereBackQuits()
    {
        UILobby lobby = Lobby();
        lobby.LoginOut();
        Assert.Equal(GameCenter.DD.GetText("S_GoToLoginComfirm"), GameCenter.ALERT.alertLabel.text);
        GameCenter.ALERT.OnAction();
        LoginScreen();
        Assert.False(GameCenter.POST.GetNetStatus());
        Assert.False(GameCenter.userLogined);
        Assert.Equal(0, PlayerPrefs.GetInt("IsUserAutoLogin"));
        GameCenter.UserOnAndroidEscapeKey();
        Assert.Equal(GameCenter.DD.GetText("S_QuitGameComfirm"), GameCenter.ALERT.alertLabel.text);
        GameCenter.ALERT.OnCancel();
        Assert.False(Quitting());
        GameCenter.UserOnAndroidEscapeKey();
        GameCenter.ALERT.OnAction();
        Assert.True(Quitting());
        quitting.SetValue(null, false);
        GameCenter.OnBaseMessage("{\"type\":0,\"message\":\"\"}");
        Assert.True(Quitting());
        quitting.SetValue(null, false);
    }

    // Revoking a stored sign-in asks the native side to forget it and to report the stored ones again.
    [Fact]
    public void RevokingStoredAuthAsksNativeSide()
    {
        UILobby lobby = LoginAsGuest();
        GameCenter.OnBaseMessage("{\"type\":4,\"message\":\"0\"}");
        GameCenter.OnBaseMessage("{\"type\":5,\"message\":\"0\"}");
        Assert.True(GameCenter.IsStoredWechatAuth && GameCenter.IsStoredQQAuth);
        int asked = Calls("GetAuthStatus");
        lobby.CancelWeChatAuth();
        lobby.CancelQQAuth();
        lobby.CancelWBAuth();
        GameCenter.NowForkInfo.resetAuthCallFunc = true;
        lobby.CancelForkAuth();
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Calls("WXClean"), Calls("QQClean"), Calls("ForkResetAuth") });
        Assert.Equal(asked + 3, Calls("GetAuthStatus"));
        Assert.False(lobby.buttonCancelAuthWX.isEnabled || lobby.buttonCancelAuthQQ.isEnabled || lobby.buttonCancelAuthWB.isEnabled);
        GameCenter.OnBaseMessage("{\"type\":4,\"message\":\"1\"}");
        GameCenter.OnBaseMessage("{\"type\":5,\"message\":\"1\"}");
        Assert.False(GameCenter.IsStoredWechatAuth || GameCenter.IsStoredQQAuth);
    }

    // The login server does not answer: loading and the notice go on without it, login tries each server twice,
    // then warns and shows the login screen.
    [Fact]
    public void LoginServerDownRetriesThenWarns()
    {
        Server.Stop();
        Boot();
        UILogin login = LoginScreen();
        login.RandomLogin();
        Reach(() => GameCenter.ALERT.IsOnAlert() && GameCenterLoginWorker.workerState == GameCenterLoginStatus.Idle);
        Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.LOGIN_SERVER_DOWN), GameCenter.ALERT.alertLabel.text);
        Assert.Equal(2, Regex.Matches(Log.ToString(), "Login Worker # Login Try #").Count);
        Assert.False(GameCenter.WINDOW.IsOnLoading());
    }

    // The game server the login names takes the socket but never answers the token (here a listener of the test's
    // own): its host is blacklisted and the login screen comes back; the next login (blacklist cleared there) gets in.
    [Fact]
    public void SilentGameServerIsBlacklisted()
    {
        TcpListener silent = new TcpListener(System.Net.IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            Boot();
            UILogin login = LoginScreen();
            login.RandomLogin();
            Reach(() => GameCenterLoginWorker.workerState == GameCenterLoginStatus.ConnectUser);
            GameCenter.SystemConnectionStatus.storeServer.port = ((System.Net.IPEndPoint)silent.LocalEndpoint).Port;
            Reach(() => GameCenter.GameServerBlackList.Length > 0);
            Assert.Equal(new[] { "127.0.0.1" }, GameCenter.GameServerBlackList);
            Reach(() => GameCenterLoginWorker.workerState == GameCenterLoginStatus.Idle);
            Assert.Empty(GameCenter.GameServerBlackList);
            login.RandomLogin();
            LobbyScene();
        }
        finally { silent.Stop(); }
    }

    // The game server refuses the token (the test makes it stale before the socket presents it): a warning, then the
    // login screen.
    [Fact]
    public void RefusedTokenWarns()
    {
        Boot();
        UILogin login = LoginScreen();
        login.RandomLogin();
        Reach(() => GameCenterLoginWorker.workerState == GameCenterLoginStatus.ConnectUser);
        GameCenter.SystemConnectionStatus.storeToken = "expired";
        Reach(() => GameCenter.ALERT.IsOnAlert() && GameCenterLoginWorker.workerState == GameCenterLoginStatus.Idle);
        Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.TOKEN_TIME_OUT), GameCenter.ALERT.alertLabel.text);
        Assert.False(GameCenter.userLogined);
    }

    /// <summary>The login screen as the scene holds it (the form panels and the alert box start hidden), its notice closed.</summary>
    UILogin LoginScreen()
    {
        UILogin login = LoginScene();
        GameCenter.ALERT.closeAlertBox();
        foreach (GameObject panel in new[] { login.regHolder, login.fastRegHolder, login.smsLoginHolder, login.idVerifyHolder, login.buttonCancelYHLogin })
            panel.SetActive(false);
        return login;
    }

    /// <summary>A guest in the lobby, whose alert box starts hidden as the scene holds it.</summary>
    UILobby Lobby()
    {
        UILobby lobby = LoginAsGuest();
        GameCenter.ALERT.closeAlertBox();
        return lobby;
    }

    static readonly FieldInfo quitting = typeof(Application).GetField("quitting", BindingFlags.Static | BindingFlags.NonPublic);

    static bool Quitting() => (bool)quitting.GetValue(null);

    static string Stored(string key) => Zalretec.EncryptIssue.DesDecrypt(PlayerPrefs.GetString(key), GameCenter.GS.LocalStorageMD5Key);

    int Calls(string method) => Regex.Matches(Log.ToString(), @"\[Android\] \S+\." + method + @"\(").Count;
}
