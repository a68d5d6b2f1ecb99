/*
 * Handles results that native payment and social-login code reports back, and drives the follow-up
 * requests for logins, phone binding, password changes and shop purchases. Each native callback
 * first clears IsOnBackStageAction and reads the SystemConnectionStatus timeout flag. It then
 * turns the result into a message through UserOnErrorRespones or into a login or order-check call.
 * Purchase methods store order details in SystemConnectionStatus fields before they start an HTTP
 * call or send a POST message. Pending orders are saved per user in PlayerPrefs as JSON, so
 * onRetryCheckOrder can re-send checks on a backoff schedule until onCheckOrderSuccess removes
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;

public partial class GameCenter : MonoBehaviour
{
    #region 
    /// <summary>
    /// Handles the Android payment result. If the timeout has already fired, only the Succeess,
    /// Inprogress and Webfinish outcomes request a server check of result.payOrder, and no message
    /// is shown; every other outcome is dropped. Without a timeout, every listed outcome shows a
    /// message. The three outcomes that may have charged the player also request the check.
    /// </summary>
    public static void UserOnPayMoneyResult(AndroidTransActionResult result)
    {
        // Reset before any branching, so the flag is cleared even when the result is dropped for
        // timeout.
        IsOnBackStageAction = false;

        // The timeout state is copied into a local before triggerClearTimeOut runs below, so the
        // branch choice reflects the state at the moment the result arrived.
        bool isTimeOutDrop = false;
        if (SystemConnectionStatus.isTriggerdTimeout)
        {
            Debug.Log("[GAMECENTER] Pay Money Result Droped For Timeout!");
            isTimeOutDrop = true;
        }
        SystemConnectionStatus.triggerClearTimeOut();
        Debug.Log("[GAMECENTER] Get PAY MONEY Result :: " + result.result + " With Message :: " + result.errorText);
        if (isTimeOutDrop) {
            switch (result.result) {
                case ActionResult.Succeess:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Succeess :: Timeout");
                    onSendCheckRequest(result.payOrder);
                    break;
                case ActionResult.Inprogress:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Inprogress :: Timeout");
                    onSendCheckRequest(result.payOrder);
                    break;
                case ActionResult.Webfinish:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Web Fishished :: Timeout");
                    onSendCheckRequest(result.payOrder);
                    break;
            }
        } else {
            switch (result.result)
            {
                case ActionResult.Succeess:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Succeess");
                    // The check request goes out before the message is shown, for each outcome
                    // that may have moved money.
                    onSendCheckRequest(result.payOrder);
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_DONE));
                    break;
                case ActionResult.Fail:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Fail");
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_FAIL));
                    break;
                case ActionResult.Cancel:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Cancel");
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_CANCEL));
                    break;
                case ActionResult.Inprogress:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Inprogress");
                    onSendCheckRequest(result.payOrder);
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_INPROGRESS));
                    break;
                case ActionResult.CannotStart:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Can Not Start");
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_CANNOTSTART));
                    break;
                case ActionResult.Webfinish:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Web Fishished");
                    onSendCheckRequest(result.payOrder);
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_WEB_FINISH));
                    break;
                case ActionResult.UnKnowResult:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money UnKnow Result");
                    UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_UNKNOW_RESULT));
                    break;
                case ActionResult.SendToServerError:
                    Debug.Log("[GAMECENTER] Get Message :: Pay Money Return Error Text");
                    // This is the only outcome that shows the native error text as it is, instead
                    // of a localized message from DD.GetErrorText.
                    UserOnErrorRespones(NetMessageType.Buy, result.errorText);
                    break;
                }
        }
    }

    /// <summary>
    /// Handles the iOS web-payment result. Unlike the Android overload, a timeout is only logged
    /// and the result is still processed, and no order check is sent. Whatever the outcome, even
    /// one outside the four handled cases, WebChargeMoney and WebChargeType are reset to 0 and
    /// ChargePlatType.Ali afterwards, so the next web charge starts from those values.
    /// </summary>
    public static void UserOnPayMoneyResult(WebTransActionResult result)
    {
        IsOnBackStageAction = false;

        if (SystemConnectionStatus.isTriggerdTimeout) { Debug.Log("[GAMECENTER] Pay Money Result Droped For Timeout!"); }
        SystemConnectionStatus.triggerClearTimeOut();
        Debug.Log("[GAMECENTER] Get IOS Web PAY MONEY Result :: " + result.result + " With Message :: " + result.error);
        switch (result.result)
        {
            case ActionResult.Succeess:
                Debug.Log("[GAMECENTER] Get Message :: Pay Money Succeess");
                UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_DONE));
                break;
            case ActionResult.Fail:
                Debug.Log("[GAMECENTER] Get Message :: Pay Money Fail");
                UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_FAIL));
                break;
            case ActionResult.Cancel:
                Debug.Log("[GAMECENTER] Get Message :: Pay Money Cancel");
                UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_CANCEL));
                break;
            case ActionResult.SendToServerError:
                Debug.Log("[GAMECENTER] Get Message :: Pay Money Return Error Text");
                UserOnErrorRespones(NetMessageType.Buy, result.error);
                break;
        }
        WebChargeMoney = 0;
        WebChargeType = ChargePlatType.Ali;
    }
    #endregion

    #region QQ / Wechat / Fork Auth Respones
    /// <summary>
    /// Handles the WeChat auth result. A result that arrives after the timeout returns before
    /// triggerClearTimeOut is called; IsOnBackStageAction has already been cleared by then.
    /// Succeess counts as a login only when both access_token and openid are non-empty.
    /// </summary>
    public static void UserOnWechatAuthResult(AndroidTransWeChatAuthResultInfo result)
    {
        IsOnBackStageAction = false;

        if (SystemConnectionStatus.isTriggerdTimeout) {
            Debug.Log("[GAMECENTER] Wechat Auth Droped For Timeout!");
            return;
        }
        SystemConnectionStatus.triggerClearTimeOut();
        switch (result.result) {
            case ActionResult.Succeess:
                if (String.IsNullOrEmpty(result.access_token) || String.IsNullOrEmpty(result.openid)) {
                    Debug.Log("[GAMECENTER] Get Message :: WeChat Auth :: Info Error : Missing Item");
                    UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_FAIL));
                } else {
                    // Only the nickname is URL-escaped here; openid and access_token are passed on
                    // unchanged.
                    LoginUserWithWX(result.openid, result.access_token, WWW.EscapeURL(result.nick_name));
                }
                break;
            case ActionResult.Fail:
                Debug.Log("[GAMECENTER] Get Message :: WeChat Auth Fail");
                UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_FAIL));
                break;
            case ActionResult.Cancel:
                Debug.Log("[GAMECENTER] Get Message :: WeChat Auth Cacel");
                UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_CACEL));
                break;
            case ActionResult.CannotStart:
                Debug.Log("[GAMECENTER] Get Message :: WeChat Auth Can Not Start");
                UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_CANNOTSTART));
                break;
        }

        // Runs for Fail, Cancel, CannotStart and any unlisted result. A Succeess with missing
        // items shows an error but leaves the current interface in place.
        if (result.result != ActionResult.Succeess) {
            GameCenterLoginWorker.OnSetLoginInterface();
        }
    }

    /// <summary>
    /// Follows the same steps as the WeChat handler and reuses its result type, with QQ message
    /// types, error texts and LoginUserWithQQ.
    /// </summary>
    public static void UserOnQQAuthResult(AndroidTransWeChatAuthResultInfo result) {

        IsOnBackStageAction = false;

        if (SystemConnectionStatus.isTriggerdTimeout) {
            Debug.Log("[GAMECENTER] QQ Auth Droped For Timeout!");
            return;
        }
        SystemConnectionStatus.triggerClearTimeOut();
        switch (result.result) {
            case ActionResult.Succeess:
                if (String.IsNullOrEmpty(result.access_token) || String.IsNullOrEmpty(result.openid)) {
                    Debug.Log("[GAMECENTER] Get Message :: QQ Auth :: Info Error : Missing Item");
                    UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_FAIL));
                } else {
                    LoginUserWithQQ(result.openid, result.access_token, WWW.EscapeURL(result.nick_name));
                }
                break;
            case ActionResult.Fail:
                Debug.Log("[GAMECENTER] Get Message :: QQ Auth Fail");
                UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_FAIL));
                break;
            case ActionResult.Cancel:
                Debug.Log("[GAMECENTER] Get Message :: QQ Auth Cacel");
                UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_CACEL));
                break;
            case ActionResult.CannotStart:
                Debug.Log("[GAMECENTER] Get Message :: QQ Auth Can Not Start");
                UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_CANNOTSTART));
                break;
        }
        if (result.result != ActionResult.Succeess)
        {
            GameCenterLoginWorker.OnSetLoginInterface();
        }
    }

    /// <summary>
    /// Follows the same validation as the WeChat and QQ handlers. It has no CannotStart case, and
    /// it does not send the player back to the login interface on failure.
    /// </summary>
    public static void UserOnForkAuthResult(AndroidTransWeChatAuthResultInfo result)
    {
        IsOnBackStageAction = false;

        if (SystemConnectionStatus.isTriggerdTimeout) {
            Debug.Log("[GAMECENTER] FORK Auth Droped For Timeout!");
            return;
        }
        SystemConnectionStatus.triggerClearTimeOut();
        switch (result.result) {
            case ActionResult.Succeess:
                if (String.IsNullOrEmpty(result.access_token) || String.IsNullOrEmpty(result.openid)) {
                    Debug.Log("[GAMECENTER] Get Message :: Fork Auth :: Info Error : Missing Item");
                    UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_FAIL));
                } else {
                    LoginUserWithFork(result.openid, result.access_token, WWW.EscapeURL(result.nick_name));
                }
                break;
            case ActionResult.Fail:
                Debug.Log("[GAMECENTER] Get Message :: Fork Auth Fail");
                UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_FAIL));
                break;
            case ActionResult.Cancel:
                Debug.Log("[GAMECENTER] Get Message :: Fork Auth Cacel");
                UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_CANCEL));
                break;
        }
    }

    public static void CancelQQAuth()
    {
        Debug.Log("[GAMECENTER] Cancel QQ Auth Status.");

        // On Sollaren, QQ auth is stored locally and cleared from prefs. Other branches ask the
        // native side to clear it instead.
        if (IsNowBranch(BranchIdentifier.Sollaren)) {
            LocalUserAuth.RemoveAuthInfo(AuthPlatType.QQ);
            SavePrefsSettings(PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString());

        } else {
            CallAnroid("QQClean", null);
        }

        // Runs after both clearing paths, so the auth status is re-read whichever storage was
        // cleared.
        GetLocalAuthStatus();
    }

    public static void CancelWeChatAuth()
    {
        Debug.Log("[GAMECENTER] Cancel WeChat Auth Status.");
        // Always asks the native side to clear, with no branch check, unlike QQ and Weibo.
        CallAnroid("WXClean", null);
        GetLocalAuthStatus();
    }

    public static void CancelWeiboAuth()
    {
        Debug.Log("[GAMECENTER] Cancel Weibo Auth Status.");

        // Weibo auth is cleared only on Sollaren. On other branches this method only re-reads the
        // auth status.
        if (IsNowBranch(BranchIdentifier.Sollaren)) {
            LocalUserAuth.RemoveAuthInfo(AuthPlatType.Weibo);
            SavePrefsSettings(PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString());
        }
        GetLocalAuthStatus();
    }
    #endregion

    #region Evrotix Message
    /// <summary>
    /// Only writes a log line; no request is sent.
    /// </summary>
    public static void onEvroTixUserSendPhoneCodeForFastRegister(string phoneNumber) {
        Debug.Log("[GAMECENTER] :  注册系统已经关闭 ！！！！！");
    }

    public static void onEvroTixUserSendPhoneCodeForYKBind(string phoneNumber) {
        // The phone-code methods here share one order: an actionEvroTix call stores the parameters
        // in SystemConnectionStatus, then StartHttpCall starts the request. These calls pass 5000
        // as the second argument, while order and goods calls pass 10000 and iOS pay verification
        // passes 60000.
        SystemConnectionStatus.actionEvroTixSendPhoneCode(phoneNumber, ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode);
        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixYKBindSendPhoneCode, 5000);
    }

    public static void onEvroTixUserSendPhoneCodeForNormalRegister(string phoneNumber, string idCard, string email, string userName) {
    }

    public static void onEvroTixUserSendPhoneCodeForComfirmLogin(string phoneNumber) {
        SystemConnectionStatus.actionEvroTixSendPhoneCode(phoneNumber, ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode);
        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode, 5000);
    }

    public static void onEvroTixUserFastRegister(string phoneNumber, string phoneCode, string userPass) {
    }

    public static void onEvroTixUserNormalRegister(string userName, string idCard, string email, string phoneNumber, string phoneCode, string userPass) {
    }

    public static void onEvrotixUserGetPhoneBindStatus() {
        // Needs no stored parameters, so the HTTP call starts directly.
        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixGetBindPhoneStatus, 5000);
    }

    public static void onEvroTixUserSendPhoneCodeForBindPhone(string phoneNumber) {
        SystemConnectionStatus.actionEvroTixSendPhoneCode(phoneNumber, ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode);
        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode, 5000);
    }

    public static void onEvroTixUserBindPhone(string phoneNumber, string phoneCode) {
        SystemConnectionStatus.actionEvroTixBindPhone(phoneNumber, phoneCode, "123456");
        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixBindPhone, 5000);
    }
    
    /// <summary>
    /// Registration first saves IsStoreUserInfo as false and calls LocalUserInfo.updateInfo(false).
    /// It records the optional nickname with triggerRigisterWithNickName, and only then calls
    /// triggerBeforeLogin with the EvroTix login platform and a true flag.
    /// </summary>
    public static void RegisterUser(string name, string password, string nickName = null)//输入的用户名密码
    {
        SavePrefsSettings(PrefsSettingKey.IsStoreUserInfo, false);
        LocalUserInfo.updateInfo(false);
        SystemConnectionStatus.triggerRigisterWithNickName(nickName, false);
        SystemConnectionStatus.triggerBeforeLogin(name, password, LoginPlatType.EvroTix, true);
    }

    public static void onUserModifyLoginPassword(String oldPass, String newPass) {
        // Password changes are refused for visitor and WeChat logins. The only branch that sends a
        // request is EvroTix.
        if (SystemConnectionStatus.isVisitorLogin) {
            UserOnErrorRespones(ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.VISITOR_CAN_NOT_MODIFY_PASSWORD));
        } else if (SystemConnectionStatus.isWechatLogin) {
            UserOnErrorRespones(ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.WECHAT_CAN_NOT_MODIFY_PASSWORD));
        } else {
            // On any branch other than EvroTix, nothing is sent and no message is shown.
            switch (NowBranchSetting.type)
            {
                case BranchIdentifier.EvroTix:
                    SystemConnectionStatus.actionEvroTixModifyPassword(oldPass, newPass);
                    GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixModifyLoginPassword, 5000);
                    break;
            }
        }
    }

    /// <summary>
    /// Unlike the login-password path, there is no visitor or WeChat check here. It reuses
    /// actionEvroTixModifyPassword to store the passwords but starts the second-password HTTP type.
    /// </summary>
    public static void onUserModifySecondPassword(String oldPass, String newPass) {
        switch (NowBranchSetting.type) {
            case BranchIdentifier.EvroTix:
                SystemConnectionStatus.actionEvroTixModifyPassword(oldPass, newPass);
                GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixModifySceondPassword, 5000);
                break;
        }
    }

    public static void onEvroTixUserScanForLoginPc(string clientId) {
        // The scanned client id is stored first, because the HTTP call that follows reads the
        // request data from SystemConnectionStatus.
        SystemConnectionStatus.actionEvroTixLoginFromMobile(clientId);
        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixLoginFromMobile, 5000);
    }

    public static void onEvroTixUserChargeUnionGoodsCoin(UnionGoodsInfo goods, ChargePlatType platType) {
        UnionGoodsPayType pType = UnionGoodsPayType.None;
        // The pay type comes from NowForkInfo and is stored as its int value together with both
        // goods ids, before the order request starts.
        pType = NowForkInfo.payType;
        SystemConnectionStatus.storeUnionGoodsId = goods.goodsId;
        SystemConnectionStatus.storeGoodsId = goods.iosItemId;
        SystemConnectionStatus.storePayType = (int)pType;
        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixUnionGoodsGetOrder, 10000);
    }

    public static void onEvroTixUserChargeUnionGoodsDiamond(UnionGoodsInfo goods) {
        // The loading indicator is ended so the confirmation alert is visible. It starts again
        // only if the player confirms, and the order message is then sent.
        WINDOW.LoadingEnd();
        ALERT.CreatAlertBox(DD.GetText("S_PCBuyDiamondComfirm"), delegate {
            // A new Guid string is used as the order id, so each confirmation sends a distinct
            // order.
            POST.MsgOut(NetMessageType.EvroTixOrder, goods.rmbValue, 2, Guid.NewGuid().ToString(), "6");
            WINDOW.LoadingStart();
        }, DD.GetText("T_NormalAlert"), "确定", "取消", null);
    }

    public static void onEvroTixChargePackageIAP(string packageType) {
        string iOSItemID = null;
        // Package types "100", "101" and "102" are remapped to "257", "258" and "259" before the
        // lookup; any other value is looked up unchanged.
        if (packageType == "100") {
            packageType = "257";
        } else if (packageType == "101") {
            packageType = "258";
        } else if (packageType == "102") {
            packageType = "259";
        }
        // The loop has no break, so if two entries share an id, the last one's desc is used.
        foreach (var t in IosGiftPackageIdList) {
            if (t.id == packageType) {
                iOSItemID = t.desc;
            }
        }
        // A null id means no package matched, and the player sees an alert instead of an order
        // request.
        if (iOSItemID != null) {
            SystemConnectionStatus.storeUnionGoodsId = packageType;
            SystemConnectionStatus.storeGoodsId = iOSItemID;
            // storePayType 3 is the same value used for EvroTix iOS orders in
            // onEvroTixUserChargeMoneyIos.
            SystemConnectionStatus.storePayType = 3;
            GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixUnionGoodsGetOrder, 10000);
        } else {
            ALERT.CreatAlertBox("无法发起礼包支付！", null, DD.GetText("T_NormalAlert"), "确定", "取消", null);
        }
    }

    /// <summary>
    /// Same as onEvroTixChargePackageIAP but without the package-type remapping, and with its own
    /// alert text.
    /// </summary>
    public static void onEvroTixChargePackageIAPWithIOSGoods(string packageType) {
        string iOSItemID = null;
        foreach (var t in IosGiftPackageIdList) {
            if (t.id == packageType) {
                iOSItemID = t.desc;
            }
        }
        if (iOSItemID != null) {
            SystemConnectionStatus.storeUnionGoodsId = packageType;
            SystemConnectionStatus.storeGoodsId = iOSItemID;
            SystemConnectionStatus.storePayType = 3;
            GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixUnionGoodsGetOrder, 10000);
        } else {
            ALERT.CreatAlertBox("无法发起支付！", null, DD.GetText("T_NormalAlert"), "确定", "取消", null);
        }
    }

    public static void onEvroTixUserChargeFirstChargePackage(ChargePlatType platType) {
    }

    public static void onEvroTixUserChargeGiftPackage(ChargePlatType platType, int giftType = 8, int chargeMoney = 10) {
    }

    public static void onEvroTixUserChargeLastBoxChargeCard(int chargeMoney, ChargePlatType platType) {
    }

    public static void onEvroTixUserChargeUnionGoodsRequestMarket() {
        Debug.Log("[GAMECENTER] Request Market");
        // Requests are throttled per key: within the protect time, the shop is refreshed from what
        // was already loaded instead of requesting again. The same key is removed in
        // onEvroTixUserChargeUnionGoodsCancelRequestMarket.
        if (isOutMessageProtectTime("UNIONGOODSGETGOODS")) {
            // A timeout of 30 is set before the branch request. The reply paths clear it through
            // onEvroTixUserChargeUnionGoodsGotGoods.
            SystemConnectionStatus.triggerSetTimeOut(30, SystemTimeOutIssue.UnionGoodsGetGoods);
            switch (NowBranchSetting.type) {
                case BranchIdentifier.EvroTix:
                    GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixUnionGoodsGetGoods, 10000);
                    break;

                case BranchIdentifier.Sollaren:
                    POST.MsgOut(NetMessageType.SollaRenGoodsList, SystemConnectionStatus.storeGameId, "0", NowBranchSetting.nowVersionString, NowBranchSetting.iosCodeVersion);
                    break;
            }
        } else {
            switch (NowBranchSetting.type) {
                case BranchIdentifier.EvroTix:
                    // Both branches end in the same shop refresh, because
                    // onEvroTixUserChargeUnionGoodsStatus only forwards to
                    // onEvroTixUserChargeUnionGoodsGotGoods.
                    onEvroTixUserChargeUnionGoodsStatus(NowStoreStatus);
                    break;
                case BranchIdentifier.Sollaren:
                    onEvroTixUserChargeUnionGoodsGotGoods();
                    break;
            }
        }
    }

    public static void onEvroTixUserChargeUnionGoodsCancelRequestMarket() {
        // Clears the market timeout and drops the throttle entry, so the next
        // onEvroTixUserChargeUnionGoodsRequestMarket call is not held back by the cancelled one.
        SystemConnectionStatus.triggerClearTimeOut();
        if (MessageProtectTimeList.ContainsKey("UNIONGOODSGETGOODS")) {
            MessageProtectTimeList.Remove("UNIONGOODSGETGOODS");
        }
    }

    public static void onEvroTixUserChargeUnionGoodsStatus(int status) {
        onEvroTixUserChargeUnionGoodsGotGoods();
    }

    public static void onEvroTixUserChargeUnionGoodsGotGoods() {
        // Clears the timeout set when the market request was made, then redraws the shop window.
        SystemConnectionStatus.triggerClearTimeOut();
        WINDOW.OnRefreshSpecial(WindowType.ShopWindow);
    }

    public static void onEvroTixUserChargeMoney(string json) {
        // Set while native payment is in progress; the Android UserOnPayMoneyResult callback
        // clears it. The timeout of 120 bounds how long that result is waited for.
        IsOnBackStageAction = true;
        SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.UnionGoodsPay);
        CallAnroid("EvroTixChargeMoney", json);
    }

    public static void onEvroTixUserChargeMoneyFork(string order, string json) {
        IsOnBackStageAction = true;
        SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.PayMoneyFork);
        // Sends the order with storePayMoney and storePayBuyType, so both must be set before this
        // method is called.
        POST.MsgOut(NetMessageType.EvroTixOrder, SystemConnectionStatus.storePayMoney, SystemConnectionStatus.storePayBuyType, order, NowForkInfo.messageEvroTixOrderType);
        // Records the order for later checks before the native payment starts, so a crash or
        // timeout mid-payment still leaves it for onRetryCheckOrder. The amount is storePayMoney
        // times 100, so a value of 6 is stored as 600. int.Parse throws if
        // messageEvroTixOrderType is not numeric.
        onCheckOrderFail(order, null, SystemConnectionStatus.storePayMoney*100, int.Parse(NowForkInfo.messageEvroTixOrderType));
        CallAnroid("EvroTixChargeMoneyFork", json);
    }

    public static void onEvroTixUserChargeMoneyIos(string order) {
        // The iOS path only sets the timeout and sends the order with type "3". It does not set
        // IsOnBackStageAction. The outcome arrives in onEvroTixUserChargeMoneyIosDone or
        // onEvroTixUserChargeMoneyIosFail.
        SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.PayMoneyIos);
        POST.MsgOut(NetMessageType.EvroTixOrder, SystemConnectionStatus.storePayMoney, SystemConnectionStatus.storePayBuyType, order, "3");
    }

    public static void onEvroTixUserChargeMoneyIosDone(string transctionId, string transctionData) {
        IsOnBackStageAction = false;

        // Unlike the fail path, a timed-out success is still processed, because the player may
        // already have been charged.
        if (SystemConnectionStatus.isTriggerdTimeout) {
            Debug.Log("[GAMECENTER] Pay Money Result Droped For Timeout!");
        } else {
            SystemConnectionStatus.triggerClearTimeOut();
        }

        // The order is tracked with its transaction id before the receipt is sent, so a lost reply
        // leaves it for onRetryCheckOrder. Example: storePayMoney 30 is stored as amount 3000 with
        // payType 3.
        onCheckOrderFail(SystemConnectionStatus.storePayOrder, transctionId, SystemConnectionStatus.storePayMoney*100, 3);

        SystemConnectionStatus.actionEvroTixIosPayMoney(transctionId, transctionData);
        // Passes 60000 as the second argument, more than any other call in this code.
        GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.EvroTixIosPayMoney, 60000);
    }

    /// <summary>
    /// Pulls the value of the "environment" key out of a Base64-encoded receipt by collecting every
    /// quoted string in order, without a JSON parser. Example: {"a":"b","environment":"Prod"} gives
    /// the list a, b, environment, Prod. "environment" sits at index 2, which sets s to 3, and
    /// index 3 returns "Prod". An empty string is returned when the key is missing or is the last
    /// quoted string.
    /// </summary>
    public static string onIosTransctionGetEnvironment(string transctionData) {
        string result = string.Empty;
        string jsonStr = Zalretec.EncryptIssue.Base64Decrypt(transctionData);
        Debug.Log("[GAMECENTER] Transction Recipe Data JSON : " + jsonStr);
        bool isInQuote = false;
        int n = 0;
        int quoteS = 0, quoteE = 0;
        List<string> quoteStr = new List<string>();
        // quoteS keeps the index of the opening quote. On the closing quote, the text between the
        // two quotes is added, so the quote marks themselves are left out.
        foreach (char cha in jsonStr) {
            if (cha == '"') {
                if (isInQuote) {
                    isInQuote = false;
                    quoteE = n;
                    quoteStr.Add(jsonStr.Substring(quoteS + 1, quoteE - quoteS - 1));
                } else {
                    isInQuote = true;
                    quoteS = n;
                }
            }
            n++;
        }
        n = 0;
        int s = -1;
        if (quoteStr.Count > 0) {
            foreach (string mstr in quoteStr) {
                // Checked before the key test, so the string right after "environment" is returned
                // whatever its content.
                if (n == s) {
                    Debug.Log("[GAMECENTER] Transction Recipe Data environment : " + mstr);
                    result = mstr;
                    break;
                }
                if (mstr == "environment") {
                    s = n + 1;
                }
                n++;
            }
        }
        return result;
    }

    public static void onEvroTixUserChargeMoneyIosFail(int status, string error) {
        IsOnBackStageAction = false;

        // Unlike the success path, a failure after the timeout is dropped completely, and the
        // timeout is not cleared here.
        if (SystemConnectionStatus.isTriggerdTimeout) {
            Debug.Log("[GAMECENTER] Pay Money Result Droped For Timeout!");
            return;
        }

        SystemConnectionStatus.triggerClearTimeOut();
        // Only status -2 maps to the localized cancel message. Status -1, -6 and every other value
        // show the native error text.
        switch (status) {
            case -1:
                UserOnErrorRespones(NetMessageType.Buy, error);
                break;
            case -6:
                UserOnErrorRespones(NetMessageType.Buy, error);
                break;
            case -2:
                UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_CANCEL));
                break;
            default:
                UserOnErrorRespones(NetMessageType.Buy, error);
                break;
        }
    }

    public static void onSollaRenUserChargeMoneyIos(string order) {
        // Only sets the timeout; the order message for this branch is sent elsewhere.
        SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.PayMoneyIos);
    }

    public static void onSollaRenUserChargeMoneyIosDone(string transctionId, string transctionData) {
        IsOnBackStageAction = false;

        if (SystemConnectionStatus.isTriggerdTimeout) {
            Debug.Log("[GAMECENTER] Pay Money (WIFI IOS) Result Droped For Timeout!");
        } else {
            SystemConnectionStatus.triggerClearTimeOut();
        }

        // Same tracking as the EvroTix iOS path, but payType 500 marks this branch's iOS
        // payments.
        onCheckOrderFail(SystemConnectionStatus.storePayOrder, transctionId, SystemConnectionStatus.storePayMoney*100, 500);
        
        SystemConnectionStatus.actionEvroTixIosPayMoney(transctionId, transctionData);
        // The receipt goes to the server as a POST message together with the stored order and the
        // transaction id, not through an HTTP call as on EvroTix.
        POST.MsgOut(NetMessageType.SollaRenIosPayMoney, SystemConnectionStatus.storePayOrder, transctionId, transctionData);
    }
    #endregion

    #region Evrotix Order Check And Fail Action
    /// <summary>
    /// Reloads NowOrderCheckList from PlayerPrefs and keeps only entries whose userId equals the
    /// current userName. If the key is missing or nothing matches, it sets an empty array, so
    /// callers can read Length without a null check.
    /// </summary>
    private static void renewOrderCheckList() {
        string key = PrefsSettingKey.OrderCheckList.ToString();
        if (PlayerPrefs.HasKey(key)) {
            string json = PlayerPrefs.GetString(key);
            OrderCheckStatus[] rawList = JsonUtility.FromJson<OrderCheckStatusList>(json).list;
            string thisUserId = SystemConnectionStatus.storeUserInfo.userName;
            List<OrderCheckStatus> userList = new List<OrderCheckStatus>();
            // Guards against a stored list that JsonUtility returns as null or empty.
            if (rawList != null && rawList.Length > 0) {
                foreach (OrderCheckStatus ostatus in rawList) {
                    if (ostatus.userId == thisUserId) {
                        userList.Add(ostatus);
                    }
                }
            }
            if (userList.Count > 0) {
                NowOrderCheckList = userList.ToArray();
            } else {
                NowOrderCheckList = new OrderCheckStatus[0];
            }
        } else {
            NowOrderCheckList = new OrderCheckStatus[0];
        }
    }

    /// <summary>
    /// Linear search that returns the first entry with the same order string, or null.
    /// </summary>
    private static OrderCheckStatus isOrderInCheckList(string order) {
        if (NowOrderCheckList.Length > 0) {
            foreach (OrderCheckStatus tmp in NowOrderCheckList) {
                if (tmp.order == order) {
                    return tmp;
                }
            }
            return null;
        } else {
            return null;
        }
    }

    /// <summary>
    /// Drops every entry with the given order, so duplicates would all be removed. The result is
    /// never null.
    /// </summary>
    private static void removeOrderFromCheckList(string order) {
        List<OrderCheckStatus> newList = new List<OrderCheckStatus>();
        foreach (OrderCheckStatus tmp in NowOrderCheckList) {
            if (tmp.order != order) {
                newList.Add(tmp);
            }
        }
        if (newList.Count > 0) {
            NowOrderCheckList = newList.ToArray();
        } else {
            NowOrderCheckList = new OrderCheckStatus[0];
        }
    }

    /// <summary>
    /// Writes the whole current list as JSON under OrderCheckList and replaces what was stored
    /// before.
    /// </summary>
    private static void saveLocalOrderCheckList() {
        OrderCheckStatusList list = new OrderCheckStatusList();
        list.list = NowOrderCheckList;
        SavePrefsSettings(PrefsSettingKey.OrderCheckList, JsonUtility.ToJson(list));
    }

    /// <summary>
    /// Appends without checking for duplicates; the caller checks with isOrderInCheckList first.
    /// </summary>
    private static void addOrderToCheckList(OrderCheckStatus status) {
        List<OrderCheckStatus> newList = new List<OrderCheckStatus>();
        if (NowOrderCheckList.Length > 0) {
            foreach (OrderCheckStatus tmp in NowOrderCheckList) {
                newList.Add(tmp);
            }
        }
        newList.Add(status);
        NowOrderCheckList = newList.ToArray();
    }

    /// <summary>
    /// Called when the server confirms an order. The entry is removed and saved before
    /// ReportUserActionPay runs with the stored amount and payType. An order that is not in the
    /// list is ignored, so each tracked order is reported only once.
    /// </summary>
    public static void onCheckOrderSuccess(string order) {
        renewOrderCheckList();
        OrderCheckStatus ostatus = isOrderInCheckList(order);
        if (ostatus != null) {
            removeOrderFromCheckList(ostatus.order);
            saveLocalOrderCheckList();
            ReportUserActionPay(ostatus);
        }
    }

    /// <summary>
    /// Serves both to start tracking an order and to count a failed or skipped check. A new entry
    /// starts with retryCount 0 and the given amount and payType. A null or empty order is ignored.
    /// </summary>
    public static void onCheckOrderFail(string order, string iosOrder, int amount = 0, int payType = 0) {
        if (order == null || String.IsNullOrEmpty(order)) { return; }
        renewOrderCheckList();
        OrderCheckStatus ostatus = isOrderInCheckList(order);
        if (ostatus != null) {
            // An entry is counted up to 200; the next call after that removes it instead.
            if (ostatus.retryCount >= 200) {
                removeOrderFromCheckList(ostatus.order);
            } else {
                // ostatus is the object held inside NowOrderCheckList, so this increment is
                // written out by the save below.
                ostatus.retryCount++;
            }
        } else {
            ostatus = new OrderCheckStatus();
            ostatus.order = order;
            ostatus.iosOrder = iosOrder;
            ostatus.retryCount = 0;
            ostatus.userId = SystemConnectionStatus.storeUserInfo.userName;
            ostatus.amount = amount;
            ostatus.payType = payType;
            addOrderToCheckList(ostatus);
        }
        saveLocalOrderCheckList();
    }

    /// <summary>
    /// For each tracked order, this either sends a check or records a skipped round through
    /// onCheckOrderFail, so retryCount also grows on rounds where no request is sent.
    /// </summary>
    public static void onRetryCheckOrder() {
        renewOrderCheckList();
        if (NowOrderCheckList.Length > 0) {
            // The foreach keeps going over the array it started with, even though onCheckOrderFail
            // replaces NowOrderCheckList during the loop.
            foreach (OrderCheckStatus ostatus in NowOrderCheckList) {
                if (isNeedRetryCheckOrder(ostatus.retryCount)) {
                    onSendCheckRequest(ostatus.order, ostatus.iosOrder);
                } else {
                    onCheckOrderFail(ostatus.order, ostatus.iosOrder, 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// iosOrder is not used here. On EvroTix the order is sent twice as both arguments.
    /// </summary>
    public static void onSendCheckRequest(string order, string iosOrder = " ") {
        // The two branch checks are independent; on any other branch, no check is sent.
        if (IsNowBranch(BranchIdentifier.EvroTix)) {
            POST.MsgOut(NetMessageType.EvroTixBuy, order, order);
        }
        if (IsNowBranch(BranchIdentifier.Sollaren)) {
            POST.MsgOut(NetMessageType.SollaRenBuy, order);
        }
    }

    /// <summary>
    /// Sets the retry backoff. Counts 0–9 retry on every call, 10–19 only on even counts, 20–99
    /// only on multiples of 10, and 100 and above only on multiples of 20. Example: 15 gives false,
    /// 16 true, 45 false, 50 true and 140 true.
    /// </summary>
    public static bool isNeedRetryCheckOrder(int count) {
        bool result = false;
        if (count < 10) {
            result = true;
        } else if (count < 20) {
            if (count % 2 == 0) {
                result = true;
            }
        } else if (count < 100) {
            if (count % 10 == 0) {
                result = true;
            }
        } else {
            if (count % 20 == 0) {
                result = true;
            }
        }
        return result;
    }
    #endregion

    #region User Action
    public static void UserOnTaskDraw(int id) {
        // Sends the task id to the server; this method has no local state or reply handling.
        POST.MsgOut(NetMessageType.TaskDraw, id);
    }
    #endregion

    #region Promo Events
    public static void QueryPromoEvent() {
        POST.MsgOut(NetMessageType.PromoEventsInit);
    }

    public static void QueryPromoEventUpdate() {
        POST.MsgOut(NetMessageType.PromoEventUpdate);
    }

    public static void ResetPromoEvents() {
        // Marks promo events as not loaded, so the next InitPromoEvents call builds them again
        // from scratch.
        IsGotPromoEvents = false;
        NowPromoEvents = null;
    }

    public static void InitPromoEvents(string json) {
        IsGotPromoEvents = true;
        NowPromoEvents = new Dictionary<string, PromoEventStatus>();
        // The cast throws if the decoded top level is not an array.
        ArrayList list = (ArrayList)MiniJSON.jsonDecode(json);
        // The second constructor argument starts at 10 and drops by one per event in list order.
        // Example: the first event gets 10, the fourth 7 and the twelfth -1.
        int mm = 10;
        foreach (Hashtable tmpHash in list) {
            PromoEventStatus e = new PromoEventStatus(tmpHash, mm);
            mm--;
            e.isReaded = isUserReadEvent(e.eventId);
            // Dictionary.Add throws if two events share an eventId.
            NowPromoEvents.Add(e.eventId, e);
        }
        sortPromoEvents();

        if (IsToShowPromoEventsAfterInit) {
            // The flag is cleared even when the current scene is not the lobby, so the window does
            // not open on a later init.
            IsToShowPromoEventsAfterInit = false;
            if (NowSceneType == SystemSceneType.Lobby) {
                // In the lobby scene, WINDOW is cast to LobbyWindowControl; the cast throws if it
                // holds another type.
                LobbyWindowControl lobby = (LobbyWindowControl)WINDOW;
                lobby.openWindowEventDefault();
            }
        }
    }
    #endregion
}
