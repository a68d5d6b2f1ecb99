/*
 * Builds an HTTP request from a request type, then routes the reply or the failure back to
 * handling for that same type, which updates shared GameCenter state, windows and the login and
 * loading workers. StartHttpCall gets the URL, the method and the form from GameCenterHttpHelper
 * and hands them to GameCenterHttpClient. Its two callbacks capture the type, so the success path
 * reaches DealHttpResponse and the failure path reaches DealHttpException. Each reply is read in
 * its own format: JsonUtility objects, MiniJSON hashtables, XML documents, or status-prefixed text
 * read by dealServerSimpleResponse. The version request reports to the loading worker whether it
 * succeeds or fails, and the setting request does so on failure and, on the EvroTix branch, on
 * success.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// GameCenter's Http connection system workflow manager.
/// After other components fires a Http connection request, this component will 
/// Send Http connection to specified server and get the response, then do something
/// Usually means transform the response text into Json object or translate it
/// </summary>
public class GameCenterHttpWorker
{
    /// <summary>
    /// Monitor for Login notice change!
    /// </summary>
    public static Action<string> onLoginNotice;

    /// <summary>
    /// Every member is static, so an instance carries no state.
    /// </summary>
    public GameCenterHttpWorker ()
    {
    }

    #region " For Starting Http Call "
    /// <summary>
    /// Start the normal Http call to some server!
    /// </summary>
    public static void StartHttpCall(ConnectionHTTPType type, int timeout = 5000)
    {
        // isPost is filled by GetHttpUri below. Only a POST request replaces the form, so a GET
        // still passes the empty dictionary created here and PostData is never null.
        bool isPost;
        Dictionary<string, string> form = new Dictionary<string, string>();
        Dictionary<GameCenterHttpClientParamType, object> httpParam = new Dictionary<GameCenterHttpClientParamType, object>();
        // The helper decides both the URL and the method for the type. Changing a type's method
        // therefore only needs the helper, not this method.
        string url = GameCenterHttpHelper.GetHttpUri(type, out isPost);

        if (isPost)
        {
            form = GameCenterHttpHelper.GetHttpForm(type);
        }

        // The client reads its options from this keyed dictionary: the method flag, the timeout as
        // passed in (5000 by default) and the form.
        httpParam.Add(GameCenterHttpClientParamType.IsPost, isPost);
        httpParam.Add(GameCenterHttpClientParamType.TimeOut, timeout);
        httpParam.Add(GameCenterHttpClientParamType.PostData, form);

        // Both anonymous delegates close over type, so whatever the request type was, the reply or
        // exception is dispatched back by that same value.
        GameCenterHttpClient.HttpCall(url,
        delegate(string response) {
            DealHttpResponse(type, response);
        },
        delegate(Exception error) {
            DealHttpException(type, error);
        }, httpParam);
    }
    #endregion


    #region " For Dealing With Http Call Result "
    /// <summary>
    /// Deal the http response
    /// </summary>
    public static void DealHttpResponse(ConnectionHTTPType type, string response)
    {
        // These four types are not logged. Every other reply is written to the log in full,
        // together with its type.
        if (type != ConnectionHTTPType.GetOnlineSetting && type != ConnectionHTTPType.GetOnlineVersion
            && type != ConnectionHTTPType.SollaRenGetAuth && type != ConnectionHTTPType.SollaRenQueryAuth)
        {
            Debug.Log("[GAMECENTER] [HTTPWORKER] type : " + type.ToString() + " @ " + response);
        }

        // Each case parses the reply in the format its endpoint returns. A reply that does not
        // match the expected shape throws from the cast or the parse, and only the setting and
        // version cases catch that.
        switch (type)
        {
            case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
                // The status and remark fields of the goods list come from the same JSON object as
                // the goods array.
                HttpServerResponseUnionGoodsListResponse user_get_goods_obj = JsonUtility.FromJson<HttpServerResponseUnionGoodsListResponse>(response);
                List<UnionGoodsInfo> goods = new List<UnionGoodsInfo>();

                // Each server goods entry is wrapped in a UnionGoodsInfo, and the whole array
                // replaces the branch's Android goods list.
                foreach (HttpServerResponseUnionGoodsListGoods aGoods in user_get_goods_obj.data) {
                    goods.Add(new UnionGoodsInfo(aGoods));
                }

                GameCenter.NowBranchSetting.androidGoodsList = goods.ToArray();

                GameCenter.onEvroTixUserChargeUnionGoodsStatus(user_get_goods_obj.status);

                // A new dictionary is made on every reply, so promotion texts from an earlier
                // reply never linger.
                GameCenter.EvroTixMarketPromotionDesc = new Dictionary<ChargePlatType, string>();
                // The remark is a comma-separated list read by position. Index 0 belongs to
                // ChargePlatType.Ali and index 1 to ChargePlatType.WeChat; later positions are
                // ignored. For example, a remark of "A,,C" gives Ali the text A wrapped in
                // full-width brackets, gives WeChat nothing because its entry is empty, and drops
                // C.
                string[] marketRemarks = Zalretec.Base.GetListFromString(user_get_goods_obj.remark, ',');
                if (marketRemarks.Length > 0) {
                    for (int i=0; i<marketRemarks.Length; i++) {
                        if (marketRemarks[i] != null && marketRemarks[i] != string.Empty) {
                            switch (i) {
                                case 0:
                                    GameCenter.EvroTixMarketPromotionDesc.Add(ChargePlatType.Ali, "（" + marketRemarks[i] + "）");
                                    break;
                                case 1:
                                    GameCenter.EvroTixMarketPromotionDesc.Add(ChargePlatType.WeChat, "（" + marketRemarks[i] + "）");
                                    break;
                            }
                        }
                    }
                }
                break;

            case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
                // The order reply is a MiniJSON hashtable in which code 0 means an order was
                // created. Any other code shows the server's msg as an error for this request
                // type.
                Hashtable userOrderHttpResult = (Hashtable) MiniJSON.jsonDecode(response);
                int return_code = System.Convert.ToInt32(userOrderHttpResult["code"]);
                if (return_code == 0) {
                    Hashtable data = (Hashtable) userOrderHttpResult["data"];
                    string orderid = (string) data["orderid"];
                    // The key is read as "retun_url", spelled exactly as the server sends it. The
                    // value is used as the H5 pay address for non-IAP paths and for the Midas
                    // recharge setting.
                    string payh5Url = (string) data["retun_url"];
                    int coinCount = System.Convert.ToInt32(data["coin"]);
                    int rmbCount = System.Convert.ToInt32(data["rmb"]);
                    // The price and the buy type are stored on the connection status for later
                    // pay-result handling. storePayBuyType is always 1 on this path.
                    GameCenter.SystemConnectionStatus.storePayMoney = rmbCount;
                    GameCenter.SystemConnectionStatus.storePayBuyType = 1;

                    // The pay channel was stored as an int before the order was requested. Its
                    // value alone chooses between the IAP branch and the native fork branch below.
                    UnionGoodsPayType payType = (UnionGoodsPayType) GameCenter.SystemConnectionStatus.storePayType;

                    switch (payType) {
                        case UnionGoodsPayType.IosIAP:
                            // In both branches the order id is stored before the callback fires,
                            // so later steps such as the IosPayMoney and TencentCheck cases can
                            // read it from storePayOrder.
                            GameCenter.SystemConnectionStatus.storePayOrder = orderid;
                            GameCenter.onEvroTixUserChargeMoneyIos(orderid);
                            break;
                        default:
                            // Every non-IAP channel gets the same base payload, and three channels
                            // then patch it. Vivo puts the coin count in body and the server sign
                            // in sign, AliPlatform takes sign only, and Samsung puts the server's
                            // transid into the sign field.
                            AndroidTransWeChatAuthLocalPayInfo sendData = new AndroidTransWeChatAuthLocalPayInfo(orderid, rmbCount, coinCount, payh5Url);

                            GameCenter.SystemConnectionStatus.storePayOrder = orderid;
                            if (payType == UnionGoodsPayType.Vivo) {
                                sendData.body = coinCount.ToString();
                                sendData.sign = (string) data["sign"];
                            }
                            if (payType == UnionGoodsPayType.AliPlatform) {
                                sendData.sign = (string) data["sign"];
                            }
                            if (payType == UnionGoodsPayType.Samsung) {
                                sendData.sign = (string) data["transid"];
                            }
                            // The payload goes to native code as a JSON string through
                            // onEvroTixUserChargeMoneyFork.
                            string jsonToNative = JsonUtility.ToJson(sendData);

                            Debug.Log("[GAMECENTER] [HTTPWORKER] Union Goods Fork Pay Order  :" + jsonToNative);
                
                            GameCenter.onEvroTixUserChargeMoneyFork(orderid, jsonToNative);

                            // For Midas, the pay URL is also stored as the TencentRechargeUrl
                            // server setting, after the native call has already been made.
                            if (payType == UnionGoodsPayType.Midas) {
                                GameCenter.NowBranchSetting.SetServerSetting("TencentRechargeUrl", payh5Url);
                            }
                            break;
                    }
                }
                else
                {
                    string error = (string) userOrderHttpResult["msg"];
                    GameCenter.UserOnErrorRespones(ConnectionHTTPType.EvroTixUnionGoodsGetOrder, error);
                }
                break;

            case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
                Hashtable getBindPhoneStatusResult = (Hashtable) MiniJSON.jsonDecode(response);
                string phoneNumber = (string) getBindPhoneStatusResult["phonenum"];
                int bindStatus = System.Convert.ToInt32(getBindPhoneStatusResult["bind"]);
                // Any non-zero bind value counts as bound.
                bool statusBind = (bindStatus == 0) ? false : true;
                // When bound, the first seven characters are masked and the rest is shown. An
                // 11-character number therefore shows its last four digits behind seven stars.
                // When unbound, 11 stars are shown with no digits.
                string displayPhone = statusBind ? ("*******" + phoneNumber.Substring(7)) : "***********";

                // The window receives a two-element array, bound flag first and display text
                // second. The BindPhoneWindow refresh code depends on that order.
                GameCenter.WINDOW.OnRefreshSpecial(WindowType.BindPhoneWindow, new object[]{statusBind, displayPhone});
                break;

            case ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode:
                string bindPhoneResponseDesc;
                // The success flag is not used here. The window is told the code request finished
                // and loading ends, and then the server's text is always shown.
                dealServerSimpleResponse(response, out bindPhoneResponseDesc);
                GameCenter.WINDOW.SendPhoneCodeForBindResult();
                GameCenter.WINDOW.LoadingEnd();

                GameCenter.UserOnErrorRespones(type, bindPhoneResponseDesc);
                break;

            case ConnectionHTTPType.EvroTixBindPhone:
                Hashtable bindPhoneResult = (Hashtable) MiniJSON.jsonDecode(response);
                // This reply is JSON rather than the plain status text. content is shown to the
                // user first, and then the window gets the boolean result.
                string bindPhoneResponseText = (string) bindPhoneResult["content"];
                bool bindResult = (bool) bindPhoneResult["result"];
                GameCenter.UserOnErrorRespones(ConnectionHTTPType.EvroTixBindPhone, bindPhoneResponseText);
                GameCenter.WINDOW.BindPhoneResult(bindResult);
                break;

            case ConnectionHTTPType.EvroTixModifyLoginPassword:
                string modifyLoginPassDesc;
                // The server text is shown whatever the outcome. The follow-up steps run only when
                // the status character was "1".
                bool modifyLoginPassStatus = dealServerSimpleResponse(response, out modifyLoginPassDesc);
                GameCenter.UserOnErrorRespones(type, modifyLoginPassDesc);

                if (modifyLoginPassStatus) {
                    // The new password kept in storeNewUserPass is sent to the game server, the
                    // stored modify flow is completed, and success is shown without an alert.
                    GameCenter.POST.MsgOut(NetMessageType.EvroTixUpdatePassword, GameCenter.SystemConnectionStatus.storeNewUserPass);
                    GameCenter.SystemConnectionStatus.triggerFinishModifyLoginPassword();
                    GameCenter.UserOnErrorRespones(NetMessageType.ModifyLoginPass, ErrorDefine.SUCCESS, false);

                    // Saved credentials are refreshed only when the user chose to store them. The
                    // name and password are read from storeUserInfo.
                    if (GameCenter.LocalUserInfo.isStoreUserInfo) {
                        GameCenter.LocalUserInfo.updateInfo(GameCenter.SystemConnectionStatus.storeUserInfo.userName, GameCenter.SystemConnectionStatus.storeUserInfo.userPass, true);
                    }
                }
                break;

            case ConnectionHTTPType.EvroTixModifySceondPassword:
                string modifySceondPassDesc;
                // Success is reported with the same ModifyLoginPass message type as the
                // login-password case, so both flows show the same success handling.
                bool modifySceondPassStatus = dealServerSimpleResponse(response, out modifySceondPassDesc);
                GameCenter.UserOnErrorRespones(type, modifySceondPassDesc);

                if (modifySceondPassStatus) {
                    GameCenter.UserOnErrorRespones(NetMessageType.ModifyLoginPass, ErrorDefine.SUCCESS, false);
                }
                break;

            case ConnectionHTTPType.EvroTixLoginNotice:
                // The raw notice text goes to whoever has subscribed. With no subscriber the reply
                // is dropped.
                if (onLoginNotice != null) {
                    onLoginNotice(response);
                }
                break;

            case ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode:
                string smsResponseDesc;
                dealServerSimpleResponse(response, out smsResponseDesc);
                GameCenter.UserOnErrorRespones(type, smsResponseDesc);
                break;

            // Both login variants share dealLoginResult, so any change to login reply handling
            // affects both.
            case ConnectionHTTPType.Login:
                dealLoginResult(response);
                break;

            case ConnectionHTTPType.LoginPC:
                dealLoginResult(response);
                break;

            case ConnectionHTTPType.EvroTixIosPayMoney:
                // A code of 0 means the server accepted the IAP receipt. Any other code shows msg,
                // but under the EvroTixGetPayOrder type rather than this one.
                HttpServerCodeMsgRespones ios_order_result = JsonUtility.FromJson<HttpServerCodeMsgRespones>(response);
                if (ios_order_result.code == 0) {
                    Debug.Log("[GAMECENTER] [HTTPWORKER] EvroTixIosPayMoney Fishished Passed!");

                    GameCenter.UserOnErrorRespones(NetMessageType.Buy, GameCenter.DD.GetErrorText(ErrorDefine.PAY_MONEY_DONE));
                    // The stored order id is passed as both arguments of the EvroTixBuy message.
                    GameCenter.POST.MsgOut(NetMessageType.EvroTixBuy, GameCenter.SystemConnectionStatus.storePayOrder, GameCenter.SystemConnectionStatus.storePayOrder);
                } else {
                    GameCenter.UserOnErrorRespones(ConnectionHTTPType.EvroTixGetPayOrder, ios_order_result.msg);
                }                
                break;

            case ConnectionHTTPType.EvroTixTencentCheck:
                // The reply is packed into an AndroidTransActionResult, so this path reaches the
                // same result handler as the native pay flows.
                Hashtable tencen_order_result = (Hashtable) MiniJSON.jsonDecode(response);
                int order_code = System.Convert.ToInt32(tencen_order_result["code"]);
                string tencent_msg = (string) tencen_order_result["msg"];
                AndroidTransActionResult finish_transaction;
                finish_transaction = new AndroidTransActionResult();
                finish_transaction.payOrder = GameCenter.SystemConnectionStatus.storePayOrder;
                finish_transaction.result = order_code;
                finish_transaction.errorText = tencent_msg;

                // Code -2 starts the recharge path rather than reporting a result. Every other
                // code, including errors, goes to UserOnPayMoneyResult with msg as the error text.
                if (order_code == -2) {
                    GameCenter.UserOnTencentPayMoneyRecharge();
                } else {
                    GameCenter.UserOnPayMoneyResult(finish_transaction);
                }
                break;

            case ConnectionHTTPType.SollaRenGetAuth:
                Hashtable auth_url_return = (Hashtable) MiniJSON.jsonDecode(response);
                string authUrl = (string) auth_url_return["url"];
                string authToken = (string) auth_url_return["token"];
                // Only status 0 does anything. Any other status leaves the auth flow without a
                // next step and shows nothing.
                int authUrlCode = System.Convert.ToInt32(auth_url_return["status"]);

                if (authUrlCode == 0) {
                    // The auth URL opens outside the app. The token is kept so that StartQueryAuth
                    // can poll for the result, and each poll reply comes back through the
                    // SollaRenQueryAuth case.
                    Application.OpenURL(authUrl);
                    GameCenter.SystemConnectionStatus.actionSollaRenQueryAuth(authToken);
                    GameCenterLoginWorker.StartQueryAuth();
                }
                break;

            case ConnectionHTTPType.SollaRenQueryAuth:
                Hashtable query_auth_result = (Hashtable) MiniJSON.jsonDecode(response);
                int query_return_code = System.Convert.ToInt32(query_auth_result["status"]);

                if (query_return_code == 0) {
                    // Auth Success
                    Hashtable authData = (Hashtable) query_auth_result["obj"];
                    string accessToken = (string) authData["accessToken"];
                    int expiresIn = System.Convert.ToInt32(authData["expiresIn"]);
                    string nickName = (string) authData["nickName"];
                    string platUniqueId = (string) authData["platUniqueId"];
                    // The expiry is the local time now plus expiresIn seconds, so 7200 gives two
                    // hours from this reply. It is stored as a local-culture date string.
                    DateTime activeBefor = DateTime.Now.AddSeconds(expiresIn);
                    // The platform type stored before auth began is saved with the platform id,
                    // the token and the nickname.
                    LocalAuthInfo localAuthInfo = new LocalAuthInfo((int) GameCenter.SystemConnectionStatus.storePlatType, platUniqueId, accessToken, activeBefor.ToString(), nickName);
                    // The auth info is handed to GameCenter and to the connection status before
                    // the login worker is told auth succeeded.
                    GameCenter.GotSollaRenAuthLogin(localAuthInfo);
                    GameCenter.SystemConnectionStatus.actionSollaRenAuthLogin(localAuthInfo);
                    GameCenterLoginWorker.OnAuthAuthorized();

                } else if (query_return_code == -3) {
                    // Status -3 reports the failure with flags (true, false), the opposite of the
                    // error branch below, and shows no error.
                    GameCenterLoginWorker.OnAuthAuthorizedFail(true, false);

                } else {
                    ErrorDefine errToShow = ErrorDefine.SYSTEM;
                    // Only -5 and -6 have their own texts. Any other failing status shows the
                    // generic SYSTEM error as an alert.
                    switch (query_return_code) {
                        case -5:
                            errToShow = ErrorDefine.LOGIN_AUTH_FAIL;
                            break;
                        case -6:
                            errToShow = ErrorDefine.LOGIN_AUTH_TIMEOUT;
                            break;
                    }
                    GameCenter.UserOnErrorRespones(NetMessageType.Login, errToShow, true);
                    GameCenterLoginWorker.OnAuthAuthorizedFail(false, true);
                }
                break;

            case ConnectionHTTPType.GetOnlineSetting:
            // The whole setting document is parsed inside one try block. A failure at any point
            // skips every later key, and the steps after the catch still run.
            try
            {
                XmlDocument settingDoc = new XmlDocument();
                settingDoc.LoadXml(response);

                // A missing gift key returns null, which leaves the gift list and its saved prefs
                // unchanged.
                string giftInfoJson = GameCenter.GetXmlDocAttribute(settingDoc, XMLSettingKey.NewbeeGift, null);
                if (giftInfoJson != null)
                {
                    string[] giftList;
                    // A comma at position 0 does not count as a separator, so such a string is
                    // treated as a single item.
                    if (giftInfoJson.IndexOf(",") > 0)
                    {
                        giftList = giftInfoJson.Split(new char[]{ ',' });
                    }
                    else
                    {
                        giftList = new string[]{ giftInfoJson };
                    }

                    List<IdWithCount> whiteList = new List<IdWithCount>();
                    foreach (string giftItem in giftList)
                    {
                        // Each item is "id|count". An item with no "|" after its first character
                        // is skipped. For example, "a|2,b|5" gives two entries, a with count 2 and
                        // b with count 5. A count that is not an integer throws and aborts the
                        // remaining settings.
                        if (giftItem.IndexOf("|") > 0)
                        {
                            string[] giftInfo = giftItem.Split(new char[]{ '|' });
                            whiteList.Add(new IdWithCount(giftInfo[0], int.Parse(giftInfo[1])));
                        }
                    }

                    // The array is kept in memory and also saved as JSON under NewbeeGiftList.
                    GameCenter.NewbeeGiftList = whiteList.ToArray();
                    LocalItemList localNewbeeList = new LocalItemList();
                    localNewbeeList.list = GameCenter.NewbeeGiftList;
                    GameCenter.SavePrefsSettings(PrefsSettingKey.NewbeeGiftList, JsonUtility.ToJson(localNewbeeList));
                }

                // Only the Sollaren branch reads robot switches here. The version handler below
                // reads them for every branch.
                if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
                {
                    string robotSettingText = GameCenter.GetXmlDocAttribute(settingDoc, XMLSettingKey.RobotSystemSetting, string.Empty);
                    // The text is parsed into scene id and value pairs. A value of 1 turns a scene
                    // on and any other value turns it off.
                    Dictionary<string, int> robotSetting = Zalretec.Base.GetListFromString(robotSettingText, ',', '|');
                    if (robotSetting.Count > 0)
                    {
                        foreach(KeyValuePair<string, int> set in robotSetting)
                        {
                            // A scene key that already exists is overwritten. The version
                            // handler fills the same list from the same setting key.
                            GameCenter.RobotSwithList[(SceneDetailType) int.Parse(set.Key)] = (set.Value == 1) ? true : false;
                        }
                    }
                }

                // When this debug flag is set, none of the game data below is replaced, so the
                // data already in memory stays in use.
                if (!GameCenter.DEBUG.DonotUpdateUserDatabase)
                {
                    // Each game-data key follows the same pattern. A null from a missing key
                    // leaves the current data alone; otherwise the JSON is applied to GD and the
                    // raw text is saved to prefs.
                    string PvpInfoJSON = GameCenter.GetXmlDocAttribute(settingDoc, XMLSettingKey.SettingPvpInfoes, null);
                    if (GameCenter.DEBUG.ISShowInfoLog) {
                        Debug.Log("[GAMECENTER] [HTTPWORKER] Get PVP Info JSON:: " + PvpInfoJSON);
                    }
                    if (PvpInfoJSON != null)
                    {
                        GameCenter.GD.SetPvpInfo(PvpInfoJSON);
                        GameCenter.SavePrefsSettings(PrefsSettingKey.PvpInfoJSON, PvpInfoJSON);
                    }

                    string LotteryInfoJSON = GameCenter.GetXmlDocAttribute(settingDoc, XMLSettingKey.SettingLotteryInfoes, null);
                    if (GameCenter.DEBUG.ISShowInfoLog) {
                        Debug.Log("[GAMECENTER] [HTTPWORKER] Get Lottery Info JSON:: " + LotteryInfoJSON);
                    }
                    if (LotteryInfoJSON != null)
                    {
                        GameCenter.GD.SetLotteryInfo(LotteryInfoJSON);
                        GameCenter.SavePrefsSettings(PrefsSettingKey.LotteryInfoJSON, LotteryInfoJSON);
                    }
                    
                    string BatteryUpgradeInfoJSON = GameCenter.GetXmlDocAttribute(settingDoc, XMLSettingKey.SettingBatteryUpgradeInfoes, null);
                    if (GameCenter.DEBUG.ISShowInfoLog) {
                        Debug.Log("[GAMECENTER] [HTTPWORKER] Get Battery Upgrade Info JSON:: " + BatteryUpgradeInfoJSON);
                    }
                    if (BatteryUpgradeInfoJSON != null)
                    {
                        GameCenter.GD.SetBatteryUpgradeInfo(BatteryUpgradeInfoJSON);
                        GameCenter.SavePrefsSettings(PrefsSettingKey.BatteryUpgradeInfoJSON, BatteryUpgradeInfoJSON);
                    }
                    
                    string UserLevelInfoJSON = GameCenter.GetXmlDocAttribute(settingDoc, XMLSettingKey.UserLevelInfoes, null);
                    if (GameCenter.DEBUG.ISShowInfoLog) {
                        Debug.Log("[GAMECENTER] [HTTPWORKER] Get User Level Info JSON:: " + UserLevelInfoJSON);
                    }
                    if (UserLevelInfoJSON != null)
                    {
                        GameCenter.GD.SetUserLevelInfo(UserLevelInfoJSON);
                        GameCenter.SavePrefsSettings(PrefsSettingKey.UserLevelInfoJSON, UserLevelInfoJSON);
                    }

                    string VipInfoJSON = GameCenter.GetXmlDocAttribute(settingDoc, XMLSettingKey.VipInfoes, null);
                    if (GameCenter.DEBUG.ISShowInfoLog) {
                        Debug.Log("[GAMECENTER] [HTTPWORKER] Get VIP Info JSON:: " + VipInfoJSON);
                    }
                    if (VipInfoJSON != null)
                    {
                        GameCenter.GD.SetVipInfo(VipInfoJSON);
                        GameCenter.SavePrefsSettings(PrefsSettingKey.VipInfoJSON, VipInfoJSON);
                    }
                    
                    // The current value is the default, so a missing key parses back to the same
                    // number. Prefs are written only when the number changes, and the branch
                    // setting is set either way.
                    int tmp_preDiamondCostCoin = int.Parse(GameCenter.GetXmlDocAttribute(settingDoc, XMLSettingKey.SettingPreDiamondCostCoin, GameCenter.PreDiamondCostCoin.ToString()));
                    if (tmp_preDiamondCostCoin != GameCenter.PreDiamondCostCoin)
                    {
                        GameCenter.SavePrefsSettings(PrefsSettingKey.PreDiamondCostCoin, tmp_preDiamondCostCoin);
                        GameCenter.PreDiamondCostCoin = tmp_preDiamondCostCoin;
                        if (GameCenter.DEBUG.ISShowInfoLog) {
                            Debug.Log("[GAMECENTER] [HTTPWORKER] Set Prefs Setting For PrefsSettingKey.PreDiamondCostCoin :: " + tmp_preDiamondCostCoin);
                        }
                    }
                    GameCenter.NowBranchSetting.SetPreDiamondCostCoin(GameCenter.PreDiamondCostCoin);

                    string Info_List_json = GameCenter.GetXmlDocAttribute(settingDoc, XMLSettingKey.ItemInfoList, null);
                    if (GameCenter.DEBUG.ISShowInfoLog) {
                        Debug.Log("[GAMECENTER] [HTTPWORKER] Get Item Info JSON:: " + Info_List_json);
                    }
                    if (Info_List_json != null)
                    {
                        // The item list is replaced first and then checked against the branch's
                        // iOS version, parsed as an int. A version that is not numeric throws
                        // after the list has been replaced and before the list is saved.
                        GameCenter.GD.itemInfoes = Zalretec.Base.GetListFromArray<ItemInfo>(JsonUtility.FromJson<ItemInfoList>(Info_List_json).list);
                        GameCenter.GD.CheckItemInfoList(int.Parse(GameCenter.NowBranchSetting.iosNowVersion));
                        GameCenter.SavePrefsSettings(PrefsSettingKey.ItemInfoList, Info_List_json);
                    }

                    string WeaponView_List_json = GameCenter.GetXmlDocAttribute(settingDoc, XMLSettingKey.WeaponViewInfoList, null);
                    if (GameCenter.DEBUG.ISShowInfoLog) {
                        Debug.Log("[GAMECENTER] [HTTPWORKER] Get Weapon View Info JSON:: " + WeaponView_List_json);
                    }
                    if (WeaponView_List_json != null)
                    {
                        GameCenter.GD.weaponViewInfoes = JsonUtility.FromJson<WeaponViewInfoList>(WeaponView_List_json).list;
                        GameCenter.SavePrefsSettings(PrefsSettingKey.WeaponViewInfoList, WeaponView_List_json);
                    }

                    string PKSkill_List_json = GameCenter.GetXmlDocAttribute(settingDoc, XMLSettingKey.PKSkillInfoList, null);
                    if (GameCenter.DEBUG.ISShowInfoLog) {
                        Debug.Log("[GAMECENTER] [HTTPWORKER] Get PK Skill Info JSON:: " + PKSkill_List_json);
                    }
                    if (PKSkill_List_json != null)
                    {
                        GameCenter.GD.pkSkillInfoes = JsonUtility.FromJson<PKSkillInfoList>(PKSkill_List_json).list;
                        GameCenter.SavePrefsSettings(PrefsSettingKey.PKSkillInfoList, PKSkill_List_json);
                    }
                }
            } 
            catch (Exception e)
            {
                Debug.Log("[GAMECENTER] [HTTPWORKER] Get Settings Fail : " + e.ToString());
            }

            // This success-path notice covers only the EvroTix branch. The exception path notifies
            // for every branch.
            if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
            {
                GameCenterLoadingWorker.onCheckSettingDone();
            }

            // Reached even when parsing threw, because the catch only logs. The exception handler
            // sets false instead.
            GameCenter.SetAppStore(true);

            break;

            case ConnectionHTTPType.GetOnlineVersion:
            try 
            {
                XmlDocument versionDoc = new XmlDocument();
                versionDoc.LoadXml(response);

                // Every key in the version document has a fallback default, so a missing key does
                // not throw. A key that is present but not numeric does throw in the int.Parse
                // calls.
                GameCenter.MainDomainName = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.Domain, "exampledomain");
                GameCenter.SavePrefsSettings(PrefsSettingKey.MainDomain, GameCenter.MainDomainName);

                // "@n" in the XML text stands for a line break. The text is saved to prefs here,
                // and the in-memory value is then set to empty further down in this case.
                GameCenter.NowBranchSetting.lobbySetting.bagBoxBottomText = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.WechatPublicService, "关注微信公众账号 examplefish 可绑定微信").Replace("@n", "\n");
                GameCenter.SavePrefsSettings(PrefsSettingKey.WechatPublicService, GameCenter.NowBranchSetting.lobbySetting.bagBoxBottomText);

                // The Android version key is read first. Any fork other than OriginalVersion then
                // replaces the value with the SDK version key, and both default to "99".
                GameCenter.NewGameVersion = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.AndroidVersion, "99");
                if (!GameCenter.IsNowFork(ForkIdentifier.OriginalVersion))
                {
                    GameCenter.NewGameVersion = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.AndroidSDKVersion, "99");
                }

                GameCenter.IsActiveLoginNotice = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.ActiveLoginNotice, true);
                GameCenter.NowDailyDialInterface = int.Parse(GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.DailyDialInterface, "0"));
                GameCenter.NowBranchSetting.systemSetting.maxFrozeGunValue = int.Parse(GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.FrozenGunValue, "0"));
                GameCenter.IsWorldSpeakInLobby = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.AllowSystemBroadcastInLobby, false);
                GameCenter.SavePrefsSettings(PrefsSettingKey.AllowSystemBroadcastInLobby, GameCenter.IsWorldSpeakInLobby);

                GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.OpenMasterI, true);
                GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.OpenMasterII, false);

                GameCenter.NowBranchSetting.lobbySetting.isShowingBank = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.ShowBank, true);
                // The current cool-down is the default, so a missing key keeps it.
                GameCenter.GS.BankCoolDownDuration = int.Parse(GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.BankCoolDownDuration, GameCenter.GS.BankCoolDownDuration.ToString()));
                // isShowingEventBox also defaults to its current value. The neighbouring flags
                // instead default to false whenever their key is missing.
                GameCenter.NowBranchSetting.lobbySetting.isShowingEventBox = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.EventBox, GameCenter.NowBranchSetting.lobbySetting.isShowingEventBox);
                GameCenter.NowBranchSetting.lobbySetting.isShowingItemExchange = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.ItemExchange, false);
                GameCenter.NowBranchSetting.lobbySetting.isShowingMarketExchange = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.AndroidMarketExchange, false);
                GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.DailyDial, false);
                GameCenter.NowBranchSetting.lobbySetting.isShowingScanCode = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.ScanCode, false);
                GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.PromoEvents, false);
                GameCenter.NowBranchSetting.lobbySetting.bagBoxBottomText = string.Empty;

                GameCenter.NowBranchSetting.customServiceSetting.webSite = "捕鱼3D";

                // Server addresses from the document are used only on the EvroTix branch with the
                // public server type. Other types keep the addresses they already have.
                if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix) && GameCenter.NowBranchSetting.activeServerType == BranchServerType.PublicServer)
                {
                    // "NULL" marks a missing key, which keeps the current login address.
                    string server_login_address = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.PublicLoginServerAddress, "NULL");
                    if (server_login_address != "NULL")
                    {
                        GameCenter.NowBranchSetting.SetServerProvideLoginServerAddress(server_login_address);
                    }

                    // An empty list from a missing key keeps the current backups and game servers.
                    string[] login_backup = GameCenter.GetXmlDocAttributeList(versionDoc, XMLSettingKey.PublicLoginServerBackupAddress);
                    if (login_backup.Length > 0)
                    {
                        GameCenter.NowBranchSetting.SetServerProvideLoginServerBackupAddress(login_backup);
                    }

                    string[] server_game_list = GameCenter.GetXmlDocAttributeList(versionDoc, XMLSettingKey.PublicGameServerAddress);
                    if (server_game_list.Length > 0)
                    {
                        GameCenter.NowBranchSetting.SetGameServerAddress(server_game_list);
                        // One retry is allowed per listed game server plus one more, so three
                        // addresses give a retry count of 4.
                        GameCenter.GS.SocketMaxRetryCount = server_game_list.Length + 1;
                    }
                    if (GameCenter.DEBUG.ISShowInfoLog) {
                        Debug.Log("[GAMECENTER] [HTTPWORKER] Version File :: Get Game Server :: [Game Server List Count : " + server_game_list.Length + "]" + (server_game_list.Length > 0 ? ("[Game Server List 0 : " + server_game_list[0] + "]") : string.Empty));
                    }

                    // The address list is saved to prefs even when neither list came from the
                    // document, in which case the existing list is written back.
                    GameCenter.SavePrefsSettings(PrefsSettingKey.ServerAddress, GameCenter.NowBranchSetting.GetServerAddressList());
                    if (GameCenter.DEBUG.ISShowInfoLog) {
                        Debug.Log("[GAMECENTER] [HTTPWORKER] Version File :: Save Game Info To Local :: " + GameCenter.NowBranchSetting.GetServerAddressList());
                    }
                }

                // The local test server always uses a single fixed address with a retry count of
                // 2, matching the one-plus-one rule above.
                if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix) && GameCenter.NowBranchSetting.activeServerType == BranchServerType.LocalTestServer)
                {
                    GameCenter.NowBranchSetting.SetGameServerAddress(new string[]{ "local136" });
                    GameCenter.GS.SocketMaxRetryCount = 2;
                }

                // The current maximum is the default, so a missing key keeps it.
                GameCenter.NowBranchSetting.systemSetting.maxRobotCount = int.Parse(GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.MaxRobotCount, GameCenter.NowBranchSetting.systemSetting.maxRobotCount.ToString()));
                string robotSettingText = GameCenter.GetXmlDocAttribute(versionDoc, XMLSettingKey.RobotSystemSetting, string.Empty);
                Dictionary<string, int> robotSetting = Zalretec.Base.GetListFromString(robotSettingText, ',', '|');
                if (robotSetting.Count > 0)
                {
                    foreach(KeyValuePair<string, int> set in robotSetting)
                    {
                        // This is the same robot-switch key the settings handler reads. If a scene
                        // id was already added there, its value is overwritten.
                        GameCenter.RobotSwithList[(SceneDetailType) int.Parse(set.Key)] = (set.Value == 1) ? true : false;
                    }
                }

                if (GameCenter.DEBUG.ISShowInfoLog) {
                Debug.Log (
                    "[GAMECENTER] [HTTPWORKER] Version File :: PVE Master Status :: [openMasterI : " + GameCenter.NowBranchSetting.PVEMasterSetting.openMasterI + "] [openMasterII : " + GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII + "]"
                );}
            } 
            catch (Exception e) 
            {
                Debug.Log("[GAMECENTER] [HTTPWORKER] Get Version Fail : " + e.ToString());
            }
            
            // Called after the try block whether or not parsing succeeded, so startup continues
            // even with a bad version document.
            GameCenterLoadingWorker.onCheckVersionDone();
            break;

            #region " Verify ID Card : 实名认证 "
            case ConnectionHTTPType.EvroTixIDVerify:
                Hashtable verify_ret = (Hashtable) MiniJSON.jsonDecode(response);
                // The code is compared as the string "ok". Any other value, or a missing code,
                // counts as failure.
                string status = (string) verify_ret["code"];
                if (status == "ok") {
                    GameCenterLoginWorker.OnIdVerifyCheckOk();
                }
                else
                {
                    GameCenterLoginWorker.OnIdVerifyCheckFail();
                }
                break;
            case ConnectionHTTPType.EvroTixIDVerifySubmit:
                Hashtable verify_submit_ret = (Hashtable) MiniJSON.jsonDecode(response);
                string submit_status = (string) verify_submit_ret["code"];
                if (submit_status == "ok") {
                    GameCenterLoginWorker.OnIdVerifyCheckOk();
                }
                else
                {
                    // On a failed submit the loading indicator ends and the server's msg is shown
                    // in a warning box. A passed check goes to the same success handler as the
                    // verify case.
                    string submit_message = (string) verify_submit_ret["msg"];
                    GameCenter.WINDOW.LoadingEnd();
                    GameCenter.ALERT.CreatWarningBox(submit_message, null, "确认信息", "确定");
                }
                break;
            #endregion

            #region " YiKa Check Phone Verify Code And Bind : 易卡渠道请求发送绑定验证码 "
            case ConnectionHTTPType.EvroTixYKBindSendPhoneCode:
                // Loading ends first, and then the server's msg is shown in a warning box whatever
                // code was returned.
                GameCenter.WINDOW.LoadingEnd();
                Hashtable yk_send_code_ret = (Hashtable) MiniJSON.jsonDecode(response);
                string yk_send_code_status = (string) yk_send_code_ret["code"];
                string yk_send_code_msg = (string) yk_send_code_ret["msg"];
                GameCenter.ALERT.CreatWarningBox(yk_send_code_msg, null, "确认信息", "确定");
                break;
            #endregion
        }
    }

    /// <summary>
    /// dealLoginResult
    /// </summary>
    private static void dealLoginResult(string response) 
    {
        // Status 0 is the only success. Every other status ends in a login failure, except the
        // test command-line case and a Sollaren re-auth, which both return early.
        LoginServerStatus ret = JsonUtility.FromJson<LoginServerStatus>(response);
        if (ret.status == 0) 
        {
            Debug.Log("[GAMECENTER] [HTTPWORKER] Client IP : " + ret.loginip);
            // Confirming the login passes the whole reply to the connection status before the
            // PK-server flag is set and before the login worker is told the login succeeded.
            GameCenter.SystemConnectionStatus.triggerConfirmLogin(ret);
            // loginType "1" marks a PK-server login. Any other value, missing included, marks a
            // normal one.
            GameCenter.IsLoginPKServer = (ret.loginType == "1") ? true : false;
            GameCenterLoginWorker.OnLoginSuccess();

            // The platform used is saved to prefs and kept in memory, so the next start knows the
            // last login platform.
            GameCenter.SavePrefsSettings(PrefsSettingKey.LastLoginPlatType, (int)GameCenter.SystemConnectionStatus.storePlatType);
            GameCenter.LastLoginPlatType = GameCenter.SystemConnectionStatus.storePlatType;

            Debug.Log("[GAMECENTER] Notify Now Login User ID!");
            // Only the Sollaren branch reports the user's puid after login.
            if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren)) {
                GameCenter.NotifyUserId(GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
            }
        } 
        else 
        {
            // In command-line test login, the server's desc goes straight to the PC failure
            // handler, and none of the error mapping or fail triggers below run.
            if (GameCenter.DEBUG.IsTestCommandLineLogin) {
                GameCenterLoginWorker.OnLoginFailPC(ret.desc);
                return;
            }
            Debug.Log("[GAMECENTER] [HTTPWORKER] Server Response For HTTP Login :: " + ret.status);

            #region " 异常在此捕获！ "
            // On the Sollaren branch, -101 drops the old auth and starts polling for a new one
            // instead of reporting a failure.
            if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren) && ret.status == -101) {
                GameCenter.SystemConnectionStatus.actionSollaRenReGetAuth();
                GameCenterLoginWorker.StartQueryAuth();
                return;                
            }
            #endregion

            ErrorDefine errToShow;
            NetMessageType loginType = NetMessageType.LoginServer;
            bool isDesc = false;
            // By default an error shows as an alert under the LoginServer type using a built-in
            // text. The cases below change the type, choose the server's desc, or turn the alert
            // off.
            bool isAlert = true;
            switch (ret.status)
            {
                case -3:
                    errToShow = ErrorDefine.LOGIN_NAME_PASS_MISSMATCH;
                    break;

                case -5:
                    errToShow = ErrorDefine.LOGIN_WRONG_FIRST_WARNING;
                    break;

                case -6:
                    errToShow = ErrorDefine.LOGIN_WRONG_SECOND_WARNING;
                    break;

                case -7:
                    errToShow = ErrorDefine.LOGIN_EVROTIX_ERROR;
                    // -7 and -20 show the server's desc instead of a built-in text.
                    isDesc = true;
                    break;

                // The register errors -11 and -12 are reported under the register message type so
                // the register view gets them.
                case -11:
                    errToShow = ErrorDefine.REGISTER_SAME_NAME;
                    loginType = NetMessageType.LoginServerRegister;
                    break;

                case -12:
                    errToShow = ErrorDefine.REGISTER_PASSWORD_LENGTH;
                    loginType = NetMessageType.LoginServerRegister;
                    break;

                case -20:
                    errToShow = ErrorDefine.LOGIN_EVROTIX_ERROR;
                    isDesc = true;
                    break;

                // -30 means an SMS login is required. Auto-login is turned off and its saved info
                // is cancelled, the SMS flag is set, and the error is shown without an alert.
                case -30:
                    errToShow = ErrorDefine.NEED_SMS_LOGIN;
                    isAlert = false;
                    GameCenter.IsUserAutoLogin = false;
                    GameCenter.CancelUserAutoLoginInfo();
                    GameCenter.IsNeedToSaveAutoLoginInfo = false;
                    GameCenter.SystemConnectionStatus.isEvroTixNeedSMSLogin = true;
                    break;

                default:
                    errToShow = ErrorDefine.SYSTEM;
                    break;
            }

            if (isDesc)
            {
                // An empty desc falls back to the S_EvroTixLoginServerError text, so the user
                // always sees a message.
                if (string.IsNullOrEmpty(ret.desc))
                {
                    ret.desc = GameCenter.DD.GetText("S_EvroTixLoginServerError");
                }

                GameCenter.UserOnErrorRespones(loginType, ret.desc);
            } 
            else 
            {
                GameCenter.UserOnErrorRespones(loginType, errToShow, isAlert);
            }

            // Every failure that reaches this point resets the try state, turns off auto-login,
            // and tells the worker whether SMS login is needed (status -30).
            GameCenter.SystemConnectionStatus.triggerLoginTryLoginFail();
            GameCenter.IsUserAutoLogin = false;
            GameCenterLoginWorker.OnLoginFail(ret.status == -30, true);
        }
    }

    /// <summary>
    /// dealServerSimpleResponse
    /// 请求服务器返回的的结果是两段式的纯文本，一段式的是状态码信息，第0位是状态信息，后面有大于等于1位是返回的内容！
    /// </summary>
    private static bool dealServerSimpleResponse(string response, out string responseText)
    {
        // The reply is one status character followed by the text. "1" alone means success. A
        // leading "-" marks a negative code, and one more character is skipped before the text.
        // The reply must have at least two characters, or three when it starts with "-", because
        // Substring throws otherwise.
        string status = response.Substring(0, 1);
        bool result = (status == "1") ? true : false;

        // For example, "1|done" gives true with text "done", and "-1|bad" gives false with text
        // "bad".
        string responseContent = response.Substring(2);
        if (status == "-") {
            responseContent = response.Substring(3);
        }

        // An empty text keeps its empty value on success. On failure it is replaced with a fixed
        // error string, so a failure always has something to show.
        responseText = string.IsNullOrEmpty(responseContent) ? (result ? responseContent : "系统错误") : responseContent;

        return result;
    }
    #endregion

    #region " For Dealing With Http Exception "
    /// <summary>
    /// Deal the http exception.
    /// </summary>
    public static void DealHttpException(ConnectionHTTPType type, Exception error)
    {
        Debug.Log("[GAMECENTER] [HTTPWORKER] type : " + type.ToString() + "  Exception @ " + error.Message);
        // action stays null, so the warning box is created with no callback.
        Action action = null;
        // The generic connection-failure alert shows by default. Cases that report to a worker
        // turn it off and let that worker handle the failure.
        bool isAlert = true;

        switch (type)
        {
            case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
                // A goods-list failure clears the pending timeout and closes the shop, because
                // without the list the shop has nothing to show.
                GameCenter.SystemConnectionStatus.triggerClearTimeOut();
                GameCenter.WINDOW.CloseShop();
                break;

            case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
                break;

            case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
                break;

            case ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode:
                break;

            case ConnectionHTTPType.EvroTixBindPhone:
                // Cases that started a loading indicator end it here so the UI does not stay
                // blocked. The alert below still shows the error.
                GameCenter.WINDOW.LoadingEnd();
                break;

            case ConnectionHTTPType.EvroTixModifyLoginPassword:
                GameCenter.WINDOW.LoadingEnd();
                break;

            case ConnectionHTTPType.EvroTixModifySceondPassword:
                GameCenter.WINDOW.LoadingEnd();
                break;

            case ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode:
                GameCenter.WINDOW.LoadingEnd();
                break;

            case ConnectionHTTPType.EvroTixLoginNotice:
                GameCenterLoginWorker.OnLoginNoticeError();
                isAlert = false;
                break;

            case ConnectionHTTPType.Login:
                // A network failure on either login type reports (false, false), which means no
                // SMS login is needed and the failure did not come from the server.
                GameCenterLoginWorker.OnLoginFail(false, false);
                isAlert = false;
                break;

            case ConnectionHTTPType.LoginPC:
                GameCenterLoginWorker.OnLoginFail(false, false);
                isAlert = false;
                break;

            case ConnectionHTTPType.EvroTixTencentCheck:
                GameCenter.SystemConnectionStatus.triggerClearTimeOut();
                break;

            case ConnectionHTTPType.SollaRenGetAuth:
                break;

            case ConnectionHTTPType.SollaRenQueryAuth:
                // A failed auth poll uses the same (false, true) flags as a non-zero status in the
                // response handler, but shows the generic alert instead of a mapped error text.
                GameCenterLoginWorker.OnAuthAuthorizedFail(false, true);
                break;

            case ConnectionHTTPType.GetOnlineSetting:
                isAlert = false;
                // A failed setting request marks the app-store flag false and still reports
                // setting done for every branch, so the loading worker can move on.
                GameCenter.SetAppStore(false);
                GameCenterLoadingWorker.onCheckSettingDone();
                break;

            case ConnectionHTTPType.GetOnlineVersion:
                // A failed version request still reports version done, and no alert is shown.
                GameCenterLoadingWorker.onCheckVersionDone();
                isAlert = false;
                break;

            case ConnectionHTTPType.EvroTixIDVerify:
                isAlert = false;
                GameCenterLoginWorker.OnIdVerifyCheckFail();
                break;

            case ConnectionHTTPType.EvroTixIDVerifySubmit:
                GameCenter.WINDOW.LoadingEnd();
                break;

            case ConnectionHTTPType.EvroTixYKBindSendPhoneCode:
                GameCenter.WINDOW.LoadingEnd();
                break;
        }

        if (isAlert)
        {
            // The message comes from the R_HttpConnctionFail text with the exception's message
            // filled in, under the T_NormalAlert title.
            GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("R_HttpConnctionFail", error.Message), action, GameCenter.DD.GetText("T_NormalAlert"), "确定");
        }
    }
    #endregion

    #region " For Equalize Version Verify Setting"
    /// <summary>
    /// For Submit Apple App Store Verify Game Need!
    /// Call this function to set game setting status as the game need in Verify Version!
    /// </summary>
    private static void setIosVerifySetting()
    {
        // Turns off the lobby features listed below along with system broadcast and the world
        // speaker. It only clears flags and never turns anything back on.
        Debug.Log("[GAMECENTER] [LOADINGWORKER] Set GameCenter Setting to Verify Version!");
        GameCenter.NowBranchSetting.lobbySetting.isShowingTopboard = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingOpenPackage = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingMarketExchange = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingBindPhone = false;
        GameCenter.NowBranchSetting.systemSetting.allowSystemBroadcast = false;
        GameCenter.NowBranchSetting.systemSetting.allowWorldSpeaker = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingScanCode = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingItemExchange = false;
    }
    #endregion

}
