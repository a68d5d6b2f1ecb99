/*
 * Tests the lobby's smaller panels: offline earnings, the newbee promotion, the tomorrow prize
 * after a charge, outside pages, the official-account bind code, customer service, QR login for a
 * PC client and the settings window. Panels are built with Make under the parent of the lobby's
 * UI, and their server clients are moved onto the panel's own object with OnOwnObject before they
 * start. The GameTest part at the end adds GuestInLobby and WeChatUserInLobby, which boot, prepare
 * the offline-saling prefab the same way, log in and hand back the lobby, so every test here
 * starts from a logged-in lobby. Outcomes are read from window state, the alert label, log lines
 * for opened URLs and native calls, and the server's records.
 */
using UnityEngine;
using Xunit;

/// <summary>Lobby jobs: offline saling, newbee promotion, tomorrow prize, BCY, WeChat binding, service, QR scan, settings.</summary>
public class MiscTests : GameTest
{
    /// <summary>
    /// Made panels are placed under this parent, beside the lobby's own UI object.
    /// </summary>
    Transform ui => GameCenter.UILOBBY.transform.parent;

    [Fact]
    public void OfflineSalingOpensAtFirstLobbyAndSetsALevel()
    {
        UILobby lobby = GuestInLobby();
        // The offline-saling window opens by itself at the first lobby entry; the null check comes
        // first because the control may not exist yet when waiting starts.
        Reach(() => lobby.offlineSalingControl != null && lobby.offlineSalingControl.holder.activeSelf);
        UIOfflineSalingControl win = lobby.offlineSalingControl;
        // Three levels are shown with the fourth slot hidden, and the first level starts selected.
        Assert.Equal("高收益高风险", win.items[2].label.text);
        Assert.False(win.items[3].gameObject.activeSelf);
        Assert.True(win.items[0].selectEff.activeSelf);
        win.SelectLevel(win.items[1].nowInfo);
        Reach(() => GameCenter.ALERT.alertLabel.text == "设置成功！");
        // Picking the second item sets OfflineDefineId to 2 once the success alert has come.
        Assert.Equal(2, GameCenter.OfflineDefineId);
        Assert.True(win.items[1].selectEff.activeSelf && !win.items[0].selectEff.activeSelf);
    }

    [Fact]
    public void OfflineSalingLevelChosenAgainIsClearedAndTheAutoSwitchIsKept()
    {
        UILobby lobby = GuestInLobby();
        Reach(() => lobby.offlineSalingControl != null && lobby.offlineSalingControl.holder.activeSelf);
        UIOfflineSalingControl win = lobby.offlineSalingControl;
        // Switching auto on selects level 1; choosing that same level again clears it to -1 and
        // turns on the tip flag.
        win.onUserChangeAuto();
        Reach(() => GameCenter.OfflineDefineId == 1);
        win.SelectLevel(win.items[0].nowInfo);
        Reach(() => GameCenter.OfflineDefineId == -1);
        Assert.True(GameCenter.OfflineShowingTip);
        // Submitting closes the window, and reopening it shows the kept auto switch with no level
        // selected.
        win.onUserSubmit();
        Assert.False(win.holder.activeSelf);
        lobby.OpenOfflineSaling();
        Reach(() => win.holder.activeSelf);
        // Two frames let the reopened window set its check box and item effects before they are
        // read.
        Frames(2);
        Assert.True(win.saveAutoOfflineCheckBox.value);
        Assert.DoesNotContain(win.items, i => i.selectEff.activeInHierarchy);
        Assert.Equal("离线托管：离开游戏后按所选策略计算收益，下次登录时发放。", win.infoLabel.text);
    }

    // Offline earnings since the last day are paid at login, into the coins the lobby shows.
    [Fact]
    public void OfflineEarningsArePaidIntoTheCoinsShown()
    {
        GameServer.User me;
        // The Peer uses the device id, so its account is the one LoginAsGuest later signs in to;
        // the server's User is taken by the peer's id.
        using (Peer peer = new Peer(Server, SystemInfo.deviceUniqueIdentifier)) me = Server.Users.ById(peer.UserId);
        // The user's fields are edited only once the server has it offline again after the peer's
        // disposal.
        Reach(() => me.Online == null);
        // Under Server.Gate the user is put in auto offline mode, last seen yesterday, with a
        // 30-character task string of "00011" followed by 25 zeros.
        lock (Server.Gate) { me.OffbyAuto = 1; me.LastSeen = System.DateTime.Today.AddDays(-1); me.NewTask = "00011".PadRight(30, '0'); }
        UILobby lobby = LoginAsGuest();
        Reach(() => GameCenter.ALERT.alertLabel.text == "离线期间托管收益 1000 金币\n已发放到您的账户。");
        // The 1000 paid lands in the server's Bullet and in the lobby label alike, both reading
        // 11000.
        Assert.Equal(new[] { "11000", "11000" }, new[] { me.Bullet.ToString(), lobby.coinLabel.text });
    }

    [Fact]
    public void NewbeePromotionShowsTheWeekAndTakesTodaysLoginPrize()
    {
        GuestInLobby();
        UINewbeePromotion np = Newbee();
        // The promotion button appears once the panel has its data.
        Reach(() => np.buttonNewbeePromotion.activeSelf);
        np.ShowNewbeePromotion();
        Assert.Equal("第1天", np.signs[0].dayLabel.text);
        Assert.Equal("3000金币", np.signs[0].prizeLabel.text);
        // Day one's button is shown and enabled, while day two's stays hidden.
        Assert.True(np.signs[0].buttonGet.gameObject.activeSelf && np.signs[0].buttonGet.isEnabled);
        Assert.False(np.signs[1].buttonGet.gameObject.activeSelf);
        int coin = GameCenter.NowUser.coin;
        // onEventOper is called with day one's event id, as its Get button would, and 3000 coins
        // follow.
        np.newbeeInterface.onEventOper(np.signs[0].nowEventId);
        Reach(() => np.signs[0].buttonComplete.activeSelf);
        Assert.Equal("领取成功", GameCenter.ALERT.alertLabel.text);
        Reach(() => GameCenter.NowUser.coin == coin + 3000);
    }

    [Fact]
    public void NewbeeMissionUnderWayOrNotBegunCannotBeTaken()
    {
        GuestInLobby();
        UINewbeePromotion np = Newbee();
        Reach(() => np.buttonNewbeePromotion.activeSelf);
        np.ShowNewbeePromotion();
        UIMissionItem today = np.missions[0], tomorrow = np.missions[1];
        Assert.Equal("0/20", today.missionProgressLabel.text);
        // Today's mission shows its button disabled at 0/20, and tomorrow's reads as not begun.
        Assert.True(today.todayEffect.activeSelf && today.buttonGet.gameObject.activeSelf && !today.buttonGet.isEnabled);
        Assert.Equal("未开始", tomorrow.buttonUnUsedLabel.text);
        // A mission under way (buttonType 1) or not begun (0) sends nothing: the server's refusal never comes.
        np.newbeeInterface.onEventOper(today.nowEventId);
        np.newbeeInterface.onEventOper(tomorrow.nowEventId);
        // Thirty frames give any reply time to arrive; the refusal text must not appear and
        // progress stays at 0/20.
        Frames(30);
        Assert.NotEqual("还不能领取", GameCenter.ALERT.alertLabel.text);
        Assert.Equal("0/20", today.missionProgressLabel.text);
    }

    [Fact]
    public void TomorrowPrizeAfterAChargeIsTakenOnceADay()
    {
        GuestInLobby();
        UnionGoodsInfo goods = GameCenter.NowBranchSetting.androidGoodsList[0];
        // A charge for the first goods item creates one pending order, which the test then
        // confirms on the server.
        GameCenter.onEvroTixUserChargeUnionGoodsCoin(goods, ChargePlatType.Ali);
        Reach(() => Server.PendingOrders().Length == 1);
        Assert.True(Server.ConfirmOrder(Server.PendingOrders()[0]));
        // The lobby's tomorrow-prize panel asks for its status when it starts, as on the next lobby entry.
        UITomorrowPrize tp = Tomorrow();
        Reach(() => tp.menuTomorrowTimeLable.text == "可领取");
        Assert.True(tp.menuButtonTomorrowPrize.activeSelf);
        tp.ShowTomorrowPrizeView();
        Frames(2);
        Assert.True(tp.buttonDraw.isEnabled);
        // The prize shows 20000 coins and leaves the third slot hidden.
        Assert.Equal("20000", tp.prizeItems[0].countLabel.text);
        Assert.False(tp.prizeItems[2].gameObject.activeSelf);
        int coin = GameCenter.NowUser.coin;
        // Drawing hides the panel at once; the get-item window and the 20000 coins follow.
        tp.postClient.onUserDrawPrize();
        Assert.False(tp.holder.activeSelf);
        Reach(() => GameCenter.WINDOW.getItemControl.getItemHolder.activeSelf);
        Reach(() => GameCenter.NowUser.coin == coin + 20000);
        // Taken: the menu counts down to tomorrow's prize, and the panel's button is off.
        Reach(() => tp.menuTomorrowTimeLable.text.Contains(":"));
        Assert.False(tp.postClient.isReadyToDraw);
    }

    [Fact]
    public void TomorrowPrizeStaysHiddenWithoutACharge()
    {
        GuestInLobby();
        UITomorrowPrize tp = Tomorrow();
        // isInit is awaited so the hidden menu is checked after the client has handled its status,
        // not before.
        Reach(() => tp.postClient.isInit);
        Frames(2);
        Assert.False(tp.menuButtonTomorrowPrize.activeSelf);
        Assert.Equal(string.Empty, tp.menuTomorrowTimeLable.text);
        // Without a charge, drawing does nothing: the panel stays open with its draw button
        // disabled.
        tp.ShowTomorrowPrizeView();
        tp.postClient.onUserDrawPrize();
        Frames(2);
        Assert.True(tp.holder.activeSelf);
        Assert.False(tp.buttonDraw.isEnabled);
    }

    [Fact]
    public void BuyuHelperAndCatChatOpenTheServersPagesForAnAccount()
    {
        UILobby lobby = WeChatUserInLobby();
        // web is the log prefix an opened page writes, joined to the server's web address, and
        // every page below is checked against it.
        string puid = GameCenter.NowUser.puid, web = "[Application] OpenURL " + Server.Web;
        // The test waits for wxBindRes to leave "-1" before opening any page.
        Reach(() => GameCenter.wxBindRes != "-1");
        lobby.OpenBuyuHelper();
        Reach(() => Log.ToString().Contains(web + "bcy?puid=" + puid));
        // The loading cover is off again after the page has opened.
        Assert.False(GameCenter.WINDOW.loading.activeSelf);
        // The cat-chat panel is made with its button hidden; one frame later it shows the button
        // for this account.
        UICatChatControl cat = Make<UICatChatControl>(ui, setup: c => c.button.SetActive(false));
        Frames(1);
        Assert.True(cat.button.activeSelf);
        cat.GotoMaoLiao();
        Assert.Contains(web + "maoliao?puid=" + puid, Log.ToString());
    }

    [Fact]
    public void BuyuHelperAndCatChatStayOffForAGuest()
    {
        UILobby lobby = GuestInLobby();
        // For a guest the same calls open no page, and the button stays hidden through 30 frames.
        Reach(() => GameCenter.wxBindRes != "-1");
        lobby.OpenBuyuHelper();
        UICatChatControl cat = Make<UICatChatControl>(ui);
        Frames(30);
        Assert.False(cat.button.activeSelf);
        cat.GotoMaoLiao();
        Assert.DoesNotContain("OpenURL", Log.ToString());
    }

    [Fact]
    public void BCYCourseDueOpensInTheLobbyAndItsPageAfterGoingBackToLogin()
    {
        GuestInLobby();
        // The course panel starts hidden and shows within two frames because a course is due.
        UIBCYCourse course = Make<UIBCYCourse>(ui, setup: c => c.holder.SetActive(false), components: typeof(PostOfficeClientForBCYCourse));
        Frames(2);
        Assert.True(course.holder.activeSelf);
        // The page's URL is checked once the game has gone back to the Login state, and the panel
        // is then hidden.
        course.GetComponent<PostOfficeClientForBCYCourse>().GotoBCYCourse();
        Reach(() => GameCenter.IsState(SystemStatus.Login));
        Assert.Contains("[Application] OpenURL " + Server.Web + "bcy_course?puid=" + GameCenter.NowUser.puid, Log.ToString());
        Assert.False(course.holder.activeSelf);
        Assert.Contains("bcy_course", Me.Done);
    }

    [Fact]
    public void WeChatOfficialAccountShowsTheBindCodeAndOpensWeChat()
    {
        GuestInLobby();
        UIWeChatAuthorControl wx = GameCenter.WINDOW.weChatAuthorControl;
        // Closing first makes the open start from a known state, showing the loading view until
        // the bind answer arrives.
        wx.CloseWeChatOfficialAccount();
        GameCenter.WINDOW.OpenWeChatOfficialAccount();
        Assert.True(wx.weChatOfficialAccountHolder.activeSelf && wx.weChatBindLoading.activeSelf);
        Reach(() => wx.weChatNotBindHolder.activeSelf);
        Assert.False(wx.weChatBindLoading.activeSelf || wx.weChatIsBindHolder.activeSelf);
        // The bind code shown is the user's own puid.
        Assert.Equal(GameCenter.NowUser.puid, wx.weChatBindCodeLabel.text);
        // Starting the bind copies the code to the clipboard, calls the native opener and marks
        // the game as going to the background.
        wx.StartWeChatBind();
        Assert.Equal(GameCenter.NowUser.puid, UniClipboard.GetText());
        Assert.Contains("currentActivity.OpenWechat()", Log.ToString());
        Assert.True(GameCenter.IsOnBackStageAction);
    }

    [Fact]
    public void WeChatOfficialAccountShowsAWeChatAccountAsBound()
    {
        WeChatUserInLobby();
        UIWeChatAuthorControl wx = GameCenter.WINDOW.weChatAuthorControl;
        wx.CloseWeChatOfficialAccount();
        GameCenter.WINDOW.OpenWeChatOfficialAccount();
        Reach(() => wx.weChatIsBindHolder.activeSelf);
        Assert.False(wx.weChatNotBindHolder.activeSelf || wx.weChatBindLoading.activeSelf);
        // A bound account reads wxBindRes as "0".
        Assert.Equal("0", GameCenter.wxBindRes);
    }

    [Fact]
    public void CustomerServiceShowsTheBranchContactsAndOpensTheServiceView()
    {
        GuestInLobby();
        ServiceBranchControl sc = Make<ServiceBranchControl>(ui);
        Frames(2);
        CustomServiceBranchSetting cbs = GameCenter.NowBranchSetting.customServiceSetting;
        // The labels take the branch's contact numbers, and the service view gets the
        // customer-service address joined with the user's game id.
        Assert.Equal(cbs.phone400, sc.phone400Label.text);
        Assert.Equal(cbs.qqNumber, sc.qqLabel.text);
        Assert.True(sc.buttonOnlineService.gameObject.activeSelf);
        sc.OpenCustomServiceView();
        Assert.Contains("currentActivity.OpenCsView(" + GameConstant.EVROTIX_CUSTOMER_SERVICE_ADD + GameCenter.NowUser.gameid + ")", Log.ToString());
    }

    [Fact]
    public void QRCodeScanSignsThePcClientInAsTheUser()
    {
        UILobby lobby = GuestInLobby();
        QRCodeScan scan = lobby.codeScan;
        // Closing first lets OpenQRCode start with the scan line shown and the reset button
        // hidden.
        scan.CloseQRCode();
        lobby.OpenQRCode();
        Assert.True(scan.holder.activeSelf && scan.scanLineObj.activeSelf && !scan.resetBtn.activeSelf);
        // What the camera hands over when it reads a code: another code only scans again, an EVROTIX code names the PC client.
        scan.e_qrController.onQRScanFinished("http://example/other");
        scan.e_qrController.onQRScanFinished("EVROTIX:pc-client-7");
        Reach(() => Log.ToString().Contains("[HTTPWORKER] type : EvroTixLoginFromMobile @"));
        // Only the EVROTIX code reaches the server: exactly one PC login is recorded, keyed by the
        // text after the prefix and holding this user's game id.
        lock (Server.Gate) Assert.Equal(new[] { "pc-client-7" }, Server.PcLogins.Keys);
        Assert.Equal(GameCenter.NowUser.gameid, Server.PcLogins["pc-client-7"]);
        lobby.CloseQRCode();
        Assert.False(scan.holder.activeSelf);
    }

    [Fact]
    public void SettingsSwitchTheSoundsAndTheScreen()
    {
        GuestInLobby();
        // The settings window is made with its knob tweens and set as the window the lobby opens.
        WindowSetting w = GameCenter.WINDOW.windowSetting = SettingWindow();
        Frames(2);
        GameCenter.WINDOW.openWindowSetting();
        // In this test all three switches start on.
        Assert.True(w.musicTog.value && w.soundEffTog.value && w.soundBulletTog.value);
        w.musicTog.value = false;
        w.SwitchMusicChange();
        w.soundEffTog.value = false;
        w.SwitchSoundEffectChange();
        w.soundBulletTog.value = false;
        w.SwitchSoundBulletChange();
        SoundManager sm = SoundManager.getInstance();
        // With all three off, the sources are muted, the UI sound volume is 0 and each saved
        // setting reads 0.
        Assert.True(sm.bgMusicSource.mute && sm.fishDeadSource.mute && sm.soundBulletSource.mute);
        Assert.Equal(0, NGUITools.soundVolume);
        Assert.False(GameCenter.soundMusicOn || GameCenter.soundEffectOn || GameCenter.soundBulletOn);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundMusicOn") + PlayerPrefs.GetInt("SoundEffectOn") + PlayerPrefs.GetInt("SoundBulletOn"));
        // Choosing 1024x768 sets the width to 1024; the full-screen switch then takes the
        // display's own width.
        w.popList.value = "1024x768";
        w.SetScreenResolution();
        Assert.Equal(1024, Screen.width);
        w.fullScreenTog.value = true;
        w.SetScreenResolution();
        Assert.Equal(Screen.currentResolution.width, Screen.width);
        w.openWindowBook();
        Assert.True(w.windowBook.activeSelf);
    }

    [Fact]
    public void SavedSoundSettingsApplyAtTheNextStart()
    {
        // Music and bullet sounds are saved as off before boot, while sound effects are left
        // unsaved and come up on.
        PlayerPrefs.SetInt("SoundMusicOn", 0);
        PlayerPrefs.SetInt("SoundBulletOn", 0);
        GuestInLobby();
        WindowSetting w = GameCenter.WINDOW.windowSetting = SettingWindow();
        Frames(2);
        GameCenter.WINDOW.openWindowSetting();
        Assert.False(w.musicTog.value || w.soundBulletTog.value);
        Assert.True(w.soundEffTog.value);
        // The music knob sits at -60, the off side, and its tween now runs toward +60, reversed
        // from how SettingWindow built it.
        Assert.Equal(new Vector3(-60, 0), w.musicSwitch.transform.localPosition);
        Assert.Equal(new Vector3(60, 0), w.musicSwitch.GetComponent<TweenPosition>().to);
        SoundManager sm = SoundManager.getInstance();
        Assert.True(sm.bgMusicSource.mute && sm.soundBulletSource.mute && !sm.fishDeadSource.mute);
    }

    // The lobby scene's panels, hidden until used, each with its server client on its own object.
    UINewbeePromotion Newbee() => Make<UINewbeePromotion>(ui, setup: u =>
    {
        // The newbee client is moved onto the panel's own object; the panel and its menu button
        // start hidden so the test can watch them appear.
        u.newbeeInterface = OnOwnObject(u, u.newbeeInterface);
        u.holder.SetActive(false);
        u.buttonNewbeePromotion.SetActive(false);
    }, components: typeof(NewbeePromotionInterface));

    UITomorrowPrize Tomorrow() => Make<UITomorrowPrize>(ui, setup: u =>
    {
        // The tomorrow-prize client moves onto the panel's own object, and the panel starts
        // hidden.
        u.postClient = OnOwnObject(u, u.postClient);
        u.holder.SetActive(false);
    }, components: typeof(PostOfficeClientForTomorrowPrize));

    /// <summary>The settings window: each switch knob carries its idle tween from on (+60) to off (-60).</summary>
    WindowSetting SettingWindow() => Make<WindowSetting>(ui, setup: s =>
    {
        // Each knob gets a disabled TweenPosition from +60 to -60, which the window later turns to
        // match its switch.
        foreach (GameObject knob in new[] { s.musicSwitch, s.soundEffectSwitch, s.soundBulletSwitch })
        {
            TweenPosition t = knob.AddComponent<TweenPosition>();
            t.from = new Vector3(60, 0);
            t.to = new Vector3(-60, 0);
            t.enabled = false;
        }
    });
}

public abstract partial class GameTest
{
    /// <summary>Boots with the windows that carry their server client on the window's own object, logs in as a guest and returns in the lobby.</summary>
    protected UILobby GuestInLobby(System.Action<UILogin> login = null)
    {
        // The offline-saling prefab gets its client onto its own object before it is registered,
        // so the window the lobby makes from it starts hidden and already wired to that client.
        Boot();
        GameObject p = Prefab<UIOfflineSalingControl>();
        p.AddComponent<PostOfficeClientForOfflineSaling>();
        UIOfflineSalingControl c = p.GetComponent<UIOfflineSalingControl>();
        c.offlineSalingClient = OnOwnObject(c, c.offlineSalingClient);
        c.holder.SetActive(false);
        GameCenter.GD.perfabCollection.perfabForOfflineSaling = p;
        (login ?? (l => l.RandomLogin()))(LoginScene());
        return LobbyScene();
    }

    /// <summary>Logs in with WeChat (an account, not a guest) and returns in the lobby.</summary>
    protected UILobby WeChatUserInLobby() => GuestInLobby(l =>
    {
        // WXLogin starts the login, and the auth result below completes it as the native side
        // would.
        l.WXLogin();
        // What the native side hands back once WeChat has signed the user in.
        GameCenter.UserOnWechatAuthResult("{\"result\":0,\"access_token\":\"wx-token\",\"openid\":\"wx-open-1\",\"nick_name\":\"wx\"}");
    });

    /// <summary>A part that sits on its owner's own object: drops the child the filling made for it and returns the owner's.</summary>
    protected static C OnOwnObject<C>(Component owner, C filled) where C : Component
    {
        // The filled child's object is destroyed at once, not at frame end, so it is gone before
        // the owner starts; the component added to the owner's object beforehand is returned.
        Object.DestroyImmediate(filled.gameObject);
        return owner.GetComponent<C>();
    }
}
