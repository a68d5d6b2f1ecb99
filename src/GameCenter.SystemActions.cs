/*
 * Static helpers on the shared GameCenter partial class connect game state to the server (through
 * POST), the native Android layer (through CallAnroid and OnBaseMessage), UI windows and
 * PlayerPrefs. They cover payment reporting, per-player saved first-charge times, lobby
 * notification flags, object-pool spawning, state-filtered broadcasts, a mail cache, back-key
 * handling, bullet id generation, web-game launching and a time-based guard against repeated
 * sends. All of them read and write static fields such as NowUser, NowUserNotifySign and
 * IsOnBackStageAction. Some calls must come in order. CheckUserNotifySign creates the flag object
 * its sub-checks write to. InitMessageProtectSystem must build the maps before
 * isOutMessageProtectTime reads them. UserOffTable stores the callback that UserOffTableDone later
 * runs or drops.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/*
 * GLOBAL SYSTEM CLASS
 * Purpose:
 *      *** Send all message via POST.MsgOut(NetMessageType type, object[] args);
 *      *** Manage all data collection and infomation storage via get/setter functions.
 *      *** Manage global actions and system status.
 */
public partial class GameCenter : MonoBehaviour {

    #region 全局报告事件

    /// <summary>
    /// Sends a payment event to the Android side as JSON. The currency is fixed to "CNY" and the
    /// user is identified by the stored puid.
    /// </summary>
    public static void ReportUserActionPay(OrderCheckStatus status) {
        // When the branch setting is off, nothing is logged or sent.
        if (!NowBranchSetting.systemSetting.needSendUserActionTD)
            return;
        // The default label is kept for any payType that no case below matches, for example 20 or
        // 0.
        String payTypeName = "未知类型";
        switch (status.payType) {
            case 1:
                payTypeName = "微信原生";
                break;
            case 2:
                payTypeName = "支付宝";
                break;
            case 3:
                payTypeName = "Apple IAP";
                break;
            case 4:
                payTypeName = "IOS 微信";
                break;
            case 5:
                payTypeName = "汇付宝";
                break;
            case 6:
                payTypeName = "购买钻石";
                break;
            case 7:
                payTypeName = "百度支付";
                break;  
            case 8:
                payTypeName = "PC端充值";
                break;
            case 9:
                payTypeName = "应用宝支付";
                break;
            case 10:
                payTypeName = "联想支付";
                break;
            case 11:
                payTypeName = "360支付";
                break;
            case 12:
                payTypeName = "小米支付";
                break;
            case 13:
                payTypeName = "OPPO支付";
                break;
            case 14:
                payTypeName = "Vivo支付";
                break;
            case 15:
                payTypeName = "Huawei支付";
                break;
            case 16:
                payTypeName = "Coolpad支付";
                break;
            case 17:
                payTypeName = "Meizu支付";
                break;
            case 18:
                payTypeName = "Qianbao支付";
                break;
            case 19:
                payTypeName = "AliPlatfrom支付";
                break;
            case 501:
                payTypeName = "YHWeb支付宝";
                break;
        }
        // The log line holds only the amount and the chosen label.
        Debug.Log("[GAMECENTER] ReportUserActionPay " + status.amount + " @ " + payTypeName);

        // Android的行为来传递
        AndroidTDPayInfo td = new AndroidTDPayInfo(
            GameCenter.SystemConnectionStatus.storeUserInfo.userPuid,
            status.order, status.amount, "CNY", payTypeName);
        // The pay info is serialized with JsonUtility, so only its serializable fields reach the
        // native "onTDNotify" handler.
        GameCenter.CallAnroid("onTDNotify", JsonUtility.ToJson(td));
    }

    /// <summary>
    /// Returns the experience cap for a level. At the max level the result is the bonus cap when
    /// the bonus is open and 0 when it is not. Every other level is looked up in GD.
    /// </summary>
    public static Int64 GetLevelMaxExp(Int32 level) {
        Int64 result = 0;
        // The test is exact equality, so a level above maxLevel also goes to the GD lookup.
        if (level == MaxLevelDefine.maxLevel) {
            if (MaxLevelDefine.isOpenBones)
                result = MaxLevelDefine.bounsMaxExp;
        } else {
            result = GD.GetLevelMaxExp(level);
        }
        return result;
    }

    #endregion

    #region 事实通告类

    /// <summary>
    /// Loads this player's last first-charge display time from PlayerPrefs into
    /// LastShowFirstCharge.
    /// </summary>
    public static void SetLastShowFirstChargeTime() {
        String saveKey = PrefsSettingKey.LastOpenFirstCharge.ToString();
        // This fallback date is used when the key is missing or no entry matches the current
        // gameid.
        String result = "10/28/2000 14:25:49";
        if (PlayerPrefs.HasKey(saveKey)) {
            // 读取内容，判断是不是在和现在同一个玩家ID下
            String source = PlayerPrefs.GetString(saveKey);
            FirstChargeLocalInfoes outtemp = JsonUtility.FromJson<FirstChargeLocalInfoes>(source);
            // Every entry is checked, so if two entries share the gameid the last one wins.
            foreach (FirstChargeLocalInfo ffci in outtemp.list) {
                if (ffci.id == NowUser.gameid) {
                    result = ffci.lastDate;
                }
            }
        }
        // The string is parsed under the current culture, the same culture
        // SaveLastShowFirstChargeTime wrote it with. If parsing fails, TryParse sets
        // LastShowFirstCharge to DateTime.MinValue.
        DateTime.TryParse(result, out LastShowFirstCharge);
    }

    /// <summary>
    /// Sets LastShowFirstCharge to now and saves it into a JSON list of per-player entries. Other
    /// players' entries are kept.
    /// </summary>
    public static void SaveLastShowFirstChargeTime() {
        String saveKey = PrefsSettingKey.LastOpenFirstCharge.ToString();
        LastShowFirstCharge = DateTime.Now;
        // The plain ToString uses the current culture, and SetLastShowFirstChargeTime reads it
        // back with TryParse.
        String newSource = LastShowFirstCharge.ToString();

        // 加载：储存在PlayerPrefs中
        FirstChargeLocalInfoes obj = new FirstChargeLocalInfoes();
        // The stored list is loaded first, so ChangeLastDate updates or adds only the current
        // gameid's entry rather than rewriting the whole list.
        if (PlayerPrefs.HasKey(saveKey)) {
            // 读取内容，判断是不是在和现在同一个玩家ID下
            String source = PlayerPrefs.GetString(saveKey);
            obj = JsonUtility.FromJson<FirstChargeLocalInfoes>(source);
        }
        obj.ChangeLastDate(NowUser.gameid, newSource);
        // 进行保存
        SavePrefsSettings(PrefsSettingKey.LastOpenFirstCharge, JsonUtility.ToJson(obj));
    }

    /// <summary>
    /// 服务器主动告诉客户端剩余时间的方式，用于TimeoutIssue状态下，倒计时
    /// </summary>
    /// <param name="secondes"></param>
    public static void SetNowSystemTimeoutIssueTimeLeft(Int32 secondes) {
        // The remaining seconds are shown as a bare number, and only while the connection is
        // flagged as being in the timeout issue state.
        if (SystemConnectionStatus.isOnTimeOutIssue) {
            WINDOW.SetLoadingTip(secondes.ToString());
        }
    }

    /// <summary>
    /// Ends any loading overlay and shows an offline warning whose confirm button returns to the
    /// login scene.
    /// </summary>
    public static void NetworkOnOffline() {
        WINDOW.LoadingEnd();
        // A socket closed by timeout gets its own message and does not touch the blacklist.
        if (POST.IsSocketClosedOnTimeOut()) {
            ALERT.CreatWarningBox(DD.GetText("S_SystemOnOfflineByTimeOut"), new Action(() => {
                GameCenter.GotoLoginScene(true);
            }), DD.GetText("T_NormalAlert"), "确定");
        } else {
			// 把已经离线的服务器放入黑名单列表中
			GameCenter.GameServerBlackList = new String[] { SystemConnectionStatus.storeServer.serverHost };
			// 然后和往常一样的离线逻辑
			ALERT.CreatWarningBox(DD.GetText("S_SystemOnOffline"), new Action(() => {
                GameCenter.GotoLoginScene(true);
            }), DD.GetText("T_NormalAlert"), "确定");
        }
    }

    #endregion

    #region 推送消息动作

    /// <summary>
    /// 初始化所有的推送消息，从玩家进入大厅开始检查。如果后续玩家有变动，则再次整体刷新。
    /// </summary>
    public static void CheckUserNotifySign() {
        // The object is created lazily here. The CheckUserNotifySign* methods below dereference
        // it, so this method has to run before any of them is called alone.
        if (NowUserNotifySign == null)
            NowUserNotifySign = new UserNotifySign();
        // 鱼雷
        if (NowUser.taskSign[1] != 1) {
            // Torpedo notification is suppressed whenever taskSign[1] equals 1.
            NowUserNotifySign.notifyHasTorpedo = NowUser.HasTorpedo();
        } else {
            NowUserNotifySign.notifyHasTorpedo = false;
        }
        // 代金券
        if (!GetUserSignRecorder(UserSignRecorderType.IsFinishFirstVoucherIntro) && NowUser.voucher > 0) {
            NowUserNotifySign.notifyHasVoucher = true;
        } else {
            NowUserNotifySign.notifyHasVoucher = false;
        }
        // 先放弃，目前客户端可以不承担这个任务
        NowUserNotifySign.notifyHasDoneTask = false;
        NowUserNotifySign.notifyNewMail = IsUserHasUnreadMail();

        CheckUserNotifySignHasNewTypeFry();
        CheckUserNotifySignBatteryUpgrade();
        CheckUserNotifySignBuyTripleGun();
        // When promo events are hidden, all three event flags are forced to false so no stale
        // badge remains.
        if (NowBranchSetting.lobbySetting.isShowingPromoEvents) {
            // 显示活动用
            NowUserNotifySign.notifyEventNoticeHasUnRead = isUserHasUnReadEvent(true);
            NowUserNotifySign.notifyEventHotHasUnRead = isUserHasUnReadEvent(false) || IsUserHasReadyEvent();
            // The combined flag is the OR of the notice and hot flags. For example, notice false
            // and hot true gives true.
            NowUserNotifySign.notifyEventIsReady = NowUserNotifySign.notifyEventNoticeHasUnRead || NowUserNotifySign.notifyEventHotHasUnRead;
        } else {
            NowUserNotifySign.notifyEventNoticeHasUnRead = false;
            NowUserNotifySign.notifyEventHotHasUnRead = false;
            NowUserNotifySign.notifyEventIsReady = false;
        }
    }

    /// <summary>
    /// 检查我是否有足够的金额进行炮台升级
    /// </summary>
    public static void CheckUserNotifySignBatteryUpgrade() {
        // The affordability result is computed first, then overridden to false in PK scenes or
        // when gun value is bound to user level.
        NowUserNotifySign.notifyBatteryUpgrade = IsUserEnoughForBatteryUpgrade();
        if (NowSceneInfo.isPKScene || NowBranchSetting.systemSetting.gunValueBindToUserLevel)
            NowUserNotifySign.notifyBatteryUpgrade = false;
    }

    /// <summary>
    /// 检测是否提示购买三连速射炮台
    /// </summary>
    public static void CheckUserNotifySignBuyTripleGun() {
        // 当前用户已有这个炮台
        if (NowUser.IsHaveBattery(1)) {
            // Owning battery 1 always clears the flag. Otherwise it depends on whether the user
            // can afford the gun, and PK scenes clear it again below.
            NowUserNotifySign.notifyBuyTripleGun = false;
        } else {
            NowUserNotifySign.notifyBuyTripleGun = IsUserEnoughForBuyTripleGun();
        }
        if (NowSceneInfo.isPKScene)
            NowUserNotifySign.notifyBuyTripleGun = false;
    }

    /// <summary>
    /// 检查玩家物品中是否有新类型的鱼苗
    /// </summary>
    public static void CheckUserNotifySignHasNewTypeFry() {
        // True if the user holds at least one of the three listed fry items.
        NowUserNotifySign.notifyHasNewTypeFry = NowUser.GetItemCount("FRY_E") > 0
            || NowUser.GetItemCount("FRY_F") > 0
            || NowUser.GetItemCount("FRY_G") > 0;
    }

    #endregion

    #region 子弹处理

    /// <summary>
    /// Decrements the fired-bullet count and clamps it at zero, so extra removals cannot drive it
    /// negative.
    /// </summary>
    public static void RemoveBulletFromBulletList() {
        NowUserBulletFireCount--;
        if (NowUserBulletFireCount < 0)
            NowUserBulletFireCount = 0;
    }

    #endregion

    #region 系统Pool的操作。

    /// <summary>
    /// 归还物体到对象池中。此部分专门用来分配给服务器直接指定要发射的物体。
    /// </summary>
    public static void PutIntoPool(SystemPoolType type, Transform trans) {
        // getPoolName decides which pool to use. A null name means no pool, and the transform is
        // left as it is.
        String poolName = getPoolName(type);
        if (poolName != null) {
            // Despawn returns the instance to the PathologicalGames pool found by name rather than
            // destroying it.
            PathologicalGames.PoolManager.Pools[poolName].Despawn(trans);
        }
    }

    /// <summary>
    /// 从对象池中拿出需要的传入结果。此部分用来服务服务器直接指定要发射物体的问题。
    /// （其他子弹产生，只是粗略地在发射给服务器的时候做Pool的引用即可）
    /// </summary>
    public static Transform GetFromtoPool(SystemPoolType type, Transform trans) {
        // The given transform acts as the prefab to spawn. When the type maps to no pool, the
        // result is null.
        String poolName = getPoolName(type);
        if (poolName != null) {
            return PathologicalGames.PoolManager.Pools[poolName].Spawn(trans);
        }
        return null;
    }

    /// <summary>
    /// Looks up the fish prefab by id and spawns it from the pool for the given type. It returns
    /// null if either the prefab or the pool name is missing.
    /// </summary>
    public static Transform GetFromtoPool(SystemPoolType type, String fishId) {
        GameObject fish = GD.GetFishPrefab(fishId);
        if (fish == null) {
            return null;
        }
        String poolName = getPoolName(type);
        if (poolName != null) {
            return PathologicalGames.PoolManager.Pools[poolName].Spawn(fish.transform);
        }
        return null;
    }

    #endregion

    #region 事件监听

    /// <summary>
    /// Broadcasts show only in the Game, Lobby and SmallGame states. userName is not used, and the
    /// text is prefixed with the localized system label.
    /// </summary>
    public static void SystemOnBroadcast(String userName, String content) {
        if (IsState(SystemStatus.Game) ||
            IsState(SystemStatus.Lobby) ||
            IsState(SystemStatus.SmallGame)) {
            WINDOW.OnBroadcast(DD.GetText("S_System") + " : " + content);
        }
    }

    /// <summary>
    /// The world speaker shows in Game and SmallGame, and in Lobby only when IsWorldSpeakInLobby is
    /// set.
    /// </summary>
    public static void SystemOnWorldSpeaker(String userName, String content) {
        if (IsState(SystemStatus.Game) ||
            IsState(SystemStatus.SmallGame) ||
            (IsWorldSpeakInLobby && IsState(SystemStatus.Lobby))) {
            WINDOW.OnWorldSpeaker(content);
        }
    }

    /// <summary>
    /// A barrage in any other state is dropped without error.
    /// </summary>
    public static void SystemOnScreenBarrage(String userName, Int32 type, String itemId, Int32 itemCount, String desc = null) {
        // 是不是在当前游戏场景下，不在的话啥也不显示，不报错
        if ( IsState(SystemStatus.Lobby) ||
            IsState(SystemStatus.Game) ||
            IsState(SystemStatus.SmallGame)) {
            // 渔翁的弹幕
            IdWithCount reward = new IdWithCount(itemId, itemCount);
            // The item id and count are wrapped into one IdWithCount before being handed to the
            // window.
            WINDOW.OnScreenBarrage(userName, type, reward, desc);
        }
    }

    /// <summary>
    /// Forwards a refresh request for one window type to the window manager.
    /// </summary>
    public static void RefreshWindow(WindowType type) {
        WINDOW.OnRefresh(type);
    }

    #endregion

    #region 请求邮件相关功能
    /// <summary>
    /// 查询当前的所有的邮件，并将其存储在本地。
    /// </summary>
    public static void QueryAllMail() {
        // The cache is replaced before the request goes out, so the replies fill an empty
        // dictionary and mails from an earlier query do not remain.
        NowUserMailList = new Dictionary<string, MailInfo>();
        IsOnQueryAllMail = true;
        // The request carries the fixed arguments 1 and 4.
        POST.MsgOut(NetMessageType.MailList, new object[] { 1, 4 });
    }

    /// <summary>
    /// 往全局的存储中保存一封邮件，如果邮件的内容已经存在将会返回false
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public static Boolean StoreUserMail(MailInfo info) {
        // Mails are keyed by id, and the first stored copy wins. A repeated id returns false and
        // leaves the cache unchanged.
        if (NowUserMailList.ContainsKey(info.id)) {
            return false;
        }
        NowUserMailList.Add(info.id, info);
        return true;
    }

    #endregion

    #region 实网的返回键功能

    public static void UserOnAndroidEscapeKey() {
        // The back-key response depends on the scene type. Scene types not listed here are
        // ignored.
        switch (NowSceneType) {
            case SystemSceneType.Game:
                // 已经在游戏中，则显示游戏中的退出请求对话框
                if (IsPKGameScene()) {
                    ALERT.CreatAlertBox(DD.GetText("S_QuitPvp"), EndPKRoute, DD.GetText("T_NormalAlert"), "确定", "取消");
                } else if (IsPvpGameScene()) {
                    ALERT.CreatAlertBox(DD.GetText("S_QuitPvp"), UserOnQuitPvpSceneComfirm, DD.GetText("T_NormalAlert"), "确定", "取消");
                } else {
                    ALERT.CreatAlertBox(DD.GetText("S_GoToLobbyComfirm"), new Action(() => {
                        GotoLobbyScene(null);
                    }), DD.GetText("T_NormalAlert"), "确定", "取消");
                }
                break;
            case SystemSceneType.Lobby:
                // Normal falls through to the shared lobby logic after this switch. DoNothing and
                // CallSdkQuit return early.
                switch (NowForkInfo.lobbyEscapeAction) {
                    case ForkOnLobbyEscape.Normal:
                        // Normal状态继续执行
                        break;
                    case ForkOnLobbyEscape.DoNothing:
                        // 啥也不干
                        return;
                    case ForkOnLobbyEscape.CallSdkQuit:
                        // 呼叫Android的SDK Quit
                        CallAnroid("SDKQuit");
                        return;
                }
                // Auto-login info is cancelled before the dialog appears, so it stays cancelled
                // even if the user then chooses cancel.
                CancelUserAutoLoginInfo();
                Boolean isShowPromptQuitGame = false;
                // Only a test command-line login gets the quit-application prompt. Every other
                // lobby back press offers a return to login instead.
                if (DEBUG.IsTestCommandLineLogin) {
                    isShowPromptQuitGame = true;
                }
                if (isShowPromptQuitGame) {
                    ALERT.CreatAlertBox(DD.GetText("S_QuitGameComfirm"), Application.Quit, DD.GetText("T_NormalAlert"), "确定", "取消");
                } else {
                    ALERT.CreatAlertBox(DD.GetText("S_GoToLoginComfirm"), new Action(() => {
                        GotoLoginScene(true);
                    }), DD.GetText("T_NormalAlert"), "确定", "取消");
                }
                break;
            case SystemSceneType.Login:
                // 如果此时有联网Callback的话，赶紧全杀了
                SystemConnectionStatus.initNew();
                // The Baidu and Lenovo forks hand quitting to the native SDK and show no dialog.
                if (IsNowFork(ForkIdentifier.BaiduVersion) || IsNowFork(ForkIdentifier.LenovoVersion)) {
                    CallAnroid("SDKQuit");
                    return;
                }
                ALERT.CreatAlertBox(DD.GetText("S_QuitGameComfirm"), QuitGame, DD.GetText("T_NormalAlert"), "确定", "取消");
                break;
        }
    }

    #endregion

    #region 渔翁SDK和webView的回调

    /// <summary>
    /// Parses a JSON message from the native side and dispatches it. Any exception from parsing or
    /// handling is logged and swallowed, so a bad message cannot break the caller.
    /// </summary>
    public static void OnBaseMessage(String json) {
        Debug.Log("[GAMECENTER] Get Message ::  Info : " + json);
        try {
            AndroidTransMessage msg = JsonUtility.FromJson<AndroidTransMessage>(json);
            OnBaseMessage(msg);
        } catch (System.Exception e) {
            Debug.Log("[GAMECENTER] Get Message :: Error : " + e.ToString());
        }
    }

    /// <summary>
    /// Dispatches on a numeric message type. Types that are not listed are ignored.
    /// </summary>
    public static void OnBaseMessage(AndroidTransMessage msg) {
        switch (msg.type) {
            case 0:
                Application.Quit();
                break;
            case 1:
                NowGameVersion = msg.message;
                break;
            case 2:
                // 立即确认的
                String mid = msg.message;
                // GameId always takes the incoming value, while the server "Mid" setting takes the
                // stored value when one exists. The two can therefore differ.
                GameId = mid;
                if (IsStoredMid) {
                    // 本地有存储，则把储存的读出来
                    PrefsSettingKey key = PrefsSettingKey.StoreMid;
                    // The first mid received is saved, and later launches reuse it in place of the
                    // value the native side sends.
                    mid = PlayerPrefs.GetString(key.ToString());
                } else {
                    // 本地没存储，则把本地给的存一下
                    SavePrefsSettings(PrefsSettingKey.StoreMid, mid);
                }
                NowBranchSetting.SetServerSetting("Mid", mid);
                break;
            case 3:
                // 立即确认的
                String sid = msg.message;
                // The same store-once rule applies to sid. Unlike case 2, no GameId-like field is
                // updated.
                if (IsStoredSid) {
                    PrefsSettingKey key = PrefsSettingKey.StoreSid;
                    sid = PlayerPrefs.GetString(key.ToString());
                } else {
                    SavePrefsSettings(PrefsSettingKey.StoreSid, sid);
                }
                NowBranchSetting.SetServerSetting("Sid", sid);
                break;
            case 4:
                // The message "0" means the auth is stored, and any other value clears the flag.
                IsStoredWechatAuth = (msg.message == "0");
                break;
            case 5:
                IsStoredQQAuth = (msg.message == "0");
                break;
            case 10:
                // The push client id is both saved to prefs and held in the connection status.
                SavePrefsSettings(PrefsSettingKey.GeTuiCID, msg.message);
                SystemConnectionStatus.storeGeTuiCID = msg.message;
                break;
            case 100:
                // 过滤无效的设备号
                String imei = msg.message;
                // AndroidIMEI is set to null for a null id, for the two constant ids listed, and
                // for any masked id containing '*'. Any other id is kept as given.
                if (imei != null && imei != "cd9e459ea708a948d5c2f5a6ca8838cf" && !imei.Contains("*") && imei != "00000000000000000000000000000000") {
                    AndroidIMEI = imei;
                } else {
                    AndroidIMEI = null;
                }
                break;
            case 101:
                ResetForkAuth();
                break;
            case 102:
                GotoLoginScene(true);
                break;
            case 103:
                LeaveSmallGameLaba();
                break;
            case 104:
                UserBackTable();
                break;
        }
    }

    /// <summary>
    /// 设置技能的属性，将从CommunicationGroup中跳转到这个地方来
    /// </summary>
    public static void SetSkillInfoFromServer(ServerSkillInfoList list) {
        // Each server entry updates the matching local skill setting. skill starts as Auto, so an
        // itemId not matched below is applied to the Auto entry.
        foreach(ServerSkillInfo ssi in list.infos) {
            SkillType skill = SkillType.Auto;
            switch (ssi.itemId) {
                case "TOOLSLOCK":
                    skill = SkillType.Lock;
                    break;
                case "TOOLSAUTO":
                    skill = SkillType.Auto;
                    break;
                case "TOOLSRAGE":
                    skill = SkillType.Rage;
                    break;
                case "TOOLSDIAMOND":
                    skill = SkillType.Diamond;
                    break;
            }
            SkillSettingInfo info = GameCenter.GetSkillInfo(skill);
            if (info != null) {
                // The integer flags from the server become booleans by comparing each with 1, so
                // only an exact 1 counts as true.
                info.SetValue(ssi.ts, ssi.diamond, ssi.server == 1, ssi.asSwitch == 1, ssi.renew == 1);
            }
        }
        // If a fire status exists, the four durations are copied into it from the updated settings
        // so the running state uses the new values.
        if (NowFireStatus != null) {
            NowFireStatus.rageDuration = GameCenter.GetSkillInfo(SkillType.Rage).duration;
            NowFireStatus.autoDuration = GameCenter.GetSkillInfo(SkillType.Auto).duration;
            NowFireStatus.lockDuration = GameCenter.GetSkillInfo(SkillType.Lock).duration;
            NowFireStatus.diamondDuration = GameCenter.GetSkillInfo(SkillType.Diamond).duration;
        }
    }

    #endregion

    #region 子弹ID的生成器

    /// <summary>
    /// Returns the current id and advances a wrapping counter. For example, with a max of 1000, id
    /// 999 is returned and the counter resets to 0, so ids repeat after max values.
    /// </summary>
    public static String GetBulletId() {
        Int32 id = nowBulletId;
        nowBulletId++;
        if (nowBulletId >= GS.BulletIdMaxNumber)
            nowBulletId = 0;
        return id.ToString();
    }

    /// <summary>
    /// 获得三个子弹ID源，并且替换掉服务器的id（保有id本身给第一个位置）
    /// </summary>
    /// <param name="bulletId">Bullet identifier.</param>
    public static String[] GetTripleBulletId(String bulletId) {
        // A null id gives an array of three nulls. Otherwise the first slot keeps the server id
        // and the other two add suffixes. For example, "42" becomes {"42", "42"+P[0], "42"+P[1]}.
        if (bulletId == null) {
            return new String[3];
        } else {
            return new String [3] {  bulletId, bulletId + GameConstant.BULLET_PREFIX_LIST[0],
                                        bulletId + GameConstant.BULLET_PREFIX_LIST[1] };
        }
    }

    /// <summary>
    /// 获得三个速射炮弹ID源，并且替换掉服务器的id（保有id本身给第一个位置）
    /// </summary>
    /// <param name="bulletId">Bullet identifier.</param>
    public static String[] GetSpeedGunBulletId(String bulletId) {
        // This has the same shape as the triple-gun ids but uses prefixes 2 and 3, so ids for the
        // two kinds never share suffixes.
        if (bulletId == null) {
            return new String[3];
        } else {
            return new String[3] { bulletId, bulletId + GameConstant.BULLET_PREFIX_LIST[2],
                                        bulletId + GameConstant.BULLET_PREFIX_LIST[3] };
        }
    }
    
    /// <summary>
    /// Cannon ids use prefixes 4 and 5. A null id again gives three null slots.
    /// </summary>
    public static String[] GetCannonGunBulletId(String bulletId) {
        if (bulletId == null) {
            return new String[3];
        } else {
            return new String[3] { bulletId, bulletId + GameConstant.BULLET_PREFIX_LIST[4],
                                        bulletId + GameConstant.BULLET_PREFIX_LIST[5] };
        }
    }

    #endregion

    #region 开启APP后自动功能

    /// <summary>
    /// 开启APP后检查本地保存的各种授权状态。
    /// </summary>
    public static void GetLocalAuthStatus() {
        // The Sollaren branch reads its stored auth states locally. After that, every branch asks
        // the native side for its auth status.
        Debug.Log("[GAMECENTER] Get Local Auth Status.");
        if (IsNowBranch(BranchIdentifier.Sollaren)) {
            IsStoredQQAuth = LocalUserAuth.IsHaveAuth(101);
            IsStoredWeiboAuth = LocalUserAuth.IsHaveAuth(102);
        }
        // 检查用户保存的各种授权
        CallAnroid("GetAuthStatus");
    }

    #endregion

    #region 设置系统属性线

    public static void SetAttributeForFiltedIP() {
    }

    #endregion

    #region 每日开启的各种功能

    /// <summary>
    /// 获得每日拨号盘界面的类型，
    /// 该类型由本次游戏客户端启动开始记录，在MessageProcesser中接受。
    /// </summary>
    /// <returns>The daily dial interface.</returns>
    public static GameObject GetDailyDialInterface() {
        // The dial interface type is only read here. NowDailyDialInterface is set by message
        // handling, and GD supplies the matching prefab.
        return GD.GetDailyDialInterface(NowDailyDialInterface);
    }

    /// <summary>
    /// Decides whether to show the login notice by comparing the notice's version with the last
    /// version seen.
    /// </summary>
    public static void SystemNoticeBeforeLogin(Int32 version, Int32 showCount, String content, Action callback = null) {
        if (version == NowLoginNoticeVersion) {
            // For an already seen version, showCount 1 skips straight to the callback, and any
            // other count shows the notice again.
            if (showCount == 1) {
                if (callback != null)
                    callback();
            } else {
                ALERT.CreatUrgentNotice(content, callback, DD.GetText("T_LoginNotice"), "确定", "取消");
            }
        } else if (version > NowLoginNoticeVersion){
            // A newer version is saved both in memory and in prefs before it is shown, so it
            // counts as seen from then on.
            NowLoginNoticeVersion = version;
            SavePrefsSettings(PrefsSettingKey.LoginNoticeVersion, version);
            ALERT.CreatUrgentNotice(content, callback, DD.GetText("T_LoginNotice"), "确定", "取消");
        } else {
            // An older version is never shown, and only the callback runs.
            if (callback != null)
                callback();
        }
    }

    #endregion

    #region 实名认证HTTP接口

    /// <summary>
    /// 开启一个HTTP获得，将服务器返回具体的信息
    /// </summary>
    public static void SubmitIdVerifyInfo(String name, String id) {
        // The name and id are kept in a static field, because the HTTP call below is started with
        // only a type and the value 5000.
        nowUserIdSubmitInfo = new IdWithDesc(name, id);
        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixIDVerifySubmit, 5000);
    }

    #endregion

    #region 获得好友关系相关
    
    /// <summary>
    /// 获得缓存中的用户好友数量。
    /// </summary>
    public static Int32 GetUserFriendsCount() {
        // Reads the length of the cached friends array. No request is made.
        return UserFriendsListStorage.Length;
    }

    #endregion

    #region 离开游戏操作相关功能

    /// <summary>
    /// Asks the server to take the user off the table. The callback runs only if the server
    /// confirms within 5 seconds.
    /// </summary>
    public static void UserOffTable(Action callback) {
        WINDOW.LoadingStart();
        IsOnBackStageAction = true;
        onUserOffTableDone = callback;
        POST.MsgOut(NetMessageType.UserOffTable);
        // If no reply arrives in 5 seconds, this job ends the loading overlay and drops the
        // callback. Its fixed action id lets UserOffTableDone cancel it.
        TIMER.StartCoroutineJob(5.0f, () => {
            WINDOW.LoadingEnd();
            onUserOffTableDone = null;
        }, GameConstant.ACTION_ID_FOR_POST_USER_OFF_TABLE);
    }

    /// <summary>
    /// Tells the server the user is back and clears the web view and backstage state. The item list
    /// is requested again 3 seconds later.
    /// </summary>
    public static void UserBackTable() {
        POST.MsgOut(NetMessageType.UserBackTable);
        WINDOW.LoadingEnd();
        GameWebType = GameWebViewType.Null;
        IsOnBackStageAction = false;
        TIMER.StartCoroutineJob(3, () => {
            POST.MsgOut(NetMessageType.ItemList);
        });
    }

    public static void UserOffTableDone(Int32 status, String desc) {
        // The timeout job is cancelled first so it cannot clear the callback after this reply has
        // been handled.
        TIMER.CancelCoroutineJob(GameConstant.ACTION_ID_FOR_POST_USER_OFF_TABLE);
        if (status == 0) {
            // On success, the stored callback runs once and is then cleared.
            if (onUserOffTableDone != null) {
                onUserOffTableDone();
                onUserOffTableDone = null;
            }
        } else {
            // A failure shows the server's description only while a callback is still pending, and
            // confirming the warning ends the loading overlay.
            if (onUserOffTableDone != null) {
                ALERT.CreatWarningBox(desc, new Action(() => {
                    WINDOW.LoadingEnd();
                }), DD.GetText("T_Warning"), "确定");
            }
        }
    }

    #endregion

    #region 赴网页游戏中心

    /// <summary>
    /// Builds the web game URL from the address set by LobbyWebGameAction. The password and
    /// nickname are URL-escaped, while type and UserID are appended as they are.
    /// </summary>
    public static String GetEvroTixSmallGameAdd() {
        StringBuilder address = new StringBuilder();
        address.Append(EvroTixWebGameAddress).Append("?type=").Append(SystemConnectionStatus.storeUserInfo.userTokenType)
                .Append("&UserID=").Append(SystemConnectionStatus.storeUserInfo.userPuid)
                .Append("&pwd=").Append(WWW.EscapeURL(SystemConnectionStatus.storeUserInfo.userPwd))
                .Append("&uname=").Append(WWW.EscapeURL(NowUser.userNickname));
        // Only the base address is logged, not the full query string.
        Debug.Log("[GAMECENTER] Evrotix Web Game Address : " + EvroTixWebGameAddress);
        return address.ToString();
    }

    /// <summary>
    /// The backstage flag and web type are set before the native view opens, so later back-table
    /// and leave calls see a web game in progress.
    /// </summary>
    public static void OpenEvroTixWebGame() {
        IsOnBackStageAction = true;
        GameWebType = GameWebViewType.SmallGame;
        Debug.Log("[GAMECENTER] OpenGameView :: Web Game Single  GameWebViewType.SmallGame");
        GameCenter.CallAnroid("OpenGameView", GetEvroTixSmallGameAdd());
    }

    public static void LobbyWebGameAction(LobbyLayoutItem action) {
        // The address is stored before the scene change so GetEvroTixSmallGameAdd can read it
        // later.
        EvroTixWebGameAddress = action.gameAddress;
        GameCenter.GotoSmallGameScene(action.gameType);
    }

    #endregion

    #region 进入小游戏拉霸
    /// <summary>
    /// Builds the same query string as GetEvroTixSmallGameAdd, but on the fixed Laba base address.
    /// </summary>
    public static String GetSmallGameLabaAdd() {
        StringBuilder address = new StringBuilder();
        address.Append(GameConstant.EVROTIX_SMALLGAME_LABA_ADD).Append("?type=").Append(SystemConnectionStatus.storeUserInfo.userTokenType)
                .Append("&UserID=").Append(SystemConnectionStatus.storeUserInfo.userPuid)
                .Append("&pwd=").Append(WWW.EscapeURL(SystemConnectionStatus.storeUserInfo.userPwd))
                .Append("&uname=").Append(WWW.EscapeURL(NowUser.userNickname));
        Debug.Log("[GAMECENTER] LABA Game Address : " + GameConstant.EVROTIX_SMALLGAME_LABA_ADD);
        return address.ToString();
    }

    /// <summary>
    /// This sets the same flags as OpenEvroTixWebGame before opening the Laba view.
    /// </summary>
    public static void OpenSamllGameLaba() {
        IsOnBackStageAction = true;
        GameWebType = GameWebViewType.SmallGame;
        Debug.Log("[GAMECENTER] OpenGameView :: Web Game Lobby  GameWebViewType.SmallGame");
        GameCenter.CallAnroid("OpenGameView", GetSmallGameLabaAdd());
    }

    /// <summary>
    /// Undoes the flags set when opening the web game and notifies the server. Native message type
    /// 103 also leads here.
    /// </summary>
    public static void LeaveSmallGameLaba() {
        GameCenter.GameWebType = GameWebViewType.Null;
        GameCenter.WINDOW.LoadingEnd();
        IsOnBackStageAction = false;
        GameCenter.POST.MsgOut(NetMessageType.SmallGameLeft);
    }

    #endregion

    #region debug 测试方法 --- 打开客服的控件

    public static void OpenCustomerServiceView() {
        // The game id is appended directly to the base address.
        String address = GameConstant.EVROTIX_CUSTOMER_SERVICE_ADD + NowUser.gameid;
        Debug.Log("[GAMECENTER] Open Customer Service (OpenCsView) @ " + address);
        CallAnroid("OpenCsView", address);
    }

    #endregion

    #region 消息发送保护防重复发送

    /// <summary>
    /// Builds the per-key minimum send interval in milliseconds from GS and clears all last-send
    /// times. A duplicate id in the GS list makes Dictionary.Add throw.
    /// </summary>
    public static void InitMessageProtectSystem() {
        MessageProtectDurationList = new Dictionary<string, int>();
        foreach (IdWithCount iwc in GS.MessageProtectTimeList) {
            MessageProtectDurationList.Add(iwc.id, iwc.count);
        }
        MessageProtectTimeList = new Dictionary<string, DateTime>();
    }

    /// <summary>
    /// Returns true and records the time when a message key may be sent again.
    /// </summary>
    private static bool isOutMessageProtectTime(String messageKey) {
        Boolean result = false;
        DateTime now = DateTime.Now;
        // A key never sent before always passes. For a sent key, the duration map must contain the
        // key, since its indexer throws otherwise.
        if (MessageProtectTimeList.ContainsKey(messageKey)) {
            // Example with a 500 ms interval: a retry 300 ms after the last accepted send is
            // refused, and one 600 ms after it passes.
            if (now.Subtract(MessageProtectTimeList[messageKey]).TotalMilliseconds > MessageProtectDurationList[messageKey]) {
                result = true;
            } else {
                result = false;
            }
        } else {
            result = true;
        }
        if (result) {
            // The time is recorded only on success, so the window is measured from the last
            // accepted send, not from refused attempts.
            MessageProtectTimeList[messageKey] = now;
        } else {
            Debug.Log("Not Send Message: " + messageKey);
        }
        return result;
    }

    #endregion

    #region 控制声音开闭相关功能

    /// <summary>
    /// 设置背景音乐的静音状态
    /// </summary>
    public static void SetSoundMusic(Boolean isOn) {
        // Each sound setter updates the in-memory flag and saves it to prefs, so the choice
        // survives a restart.
        soundMusicOn = isOn;
        SavePrefsSettings(PrefsSettingKey.SoundMusicOn, isOn);
    }

    /// <summary>
    /// 设置操作音效的静音状态
    /// </summary>
    public static void SetSoundEffect(Boolean isOn) {
        soundEffectOn = isOn;
        SavePrefsSettings(PrefsSettingKey.SoundEffectOn, isOn);
    }

    /// <summary>
    /// 设置子弹音效的静音状态
    /// </summary>
    public static void SetSoundBullet(Boolean isOn) {
        soundBulletOn = isOn;
        SavePrefsSettings(PrefsSettingKey.SoundBulletOn, isOn);
    }

    #endregion
}
