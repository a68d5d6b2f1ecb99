/*
 * Builds the request parts for each ConnectionHTTPType. GetHttpUri returns the address, including
 * the whole query string for GET requests, and reports whether the request is a POST; GetHttpForm
 * returns the POST fields. Both read shared state on GameCenter: SystemConnectionStatus holds the
 * per-request inputs (user info, order and transaction ids, entered passwords), and
 * NowBranchSetting supplies server settings looked up by name. Callers must fill that state before
 * calling. Many requests carry an md5 signature from EncryptIssue.Md5Sum taken over selected
 * fields plus a key setting. The results fit the uri, IsPost and PostData inputs of
 * GameCenterHttpClient.HttpCall.
 */
using UnityEngine;
using System.Collections;
using System;
using Zalretec;
using System.Text;
using LitJson;
using System.Collections.Generic;

public class GameCenterHttpHelper
{
    /// <summary>
    /// 生成用于HTTPCLIENT的POST数据表
    /// </summary>
    /// <returns>The http form.</returns>
    /// <param name="type">Type.</param>
    public static Dictionary<string, string> GetHttpForm(ConnectionHTTPType type)
    {
        // Types with no case below, and SollaRenIosPayMoney, which has an empty case, return this
        // empty dictionary.
        Dictionary<string, string> form = new Dictionary<string, string>();
        switch (type)
        {
            case ConnectionHTTPType.EvroTixTencentCheck:
                // Decodes the stored JSON into a Hashtable and casts each field straight to
                // string, so a missing key yields a null form value and a non-string value throws
                // InvalidCastException.
                Hashtable storeInfo = (Hashtable)MiniJSON.jsonDecode( GameCenter.SystemConnectionStatus.storeJson) ;
                string ptype = (string) storeInfo["pftype"];
                string openid = (string)storeInfo ["openid"] ;
                string openkey = (string)storeInfo ["openkey"] ;
                string appid = (string)storeInfo ["appid"] ;
                string pf = (string)storeInfo ["pf"] ;
                string pfkey = (string)storeInfo ["pfkey"];
                string zoneid = (string)storeInfo["zoneid"] ;
                string amount = (string)storeInfo["amt"];
                string billno = (string)storeInfo ["billno"] ;
                form.Add ("pftype", ptype);
                form.Add ("openid", openid);
                form.Add ("openkey", openkey);
                form.Add ("appid", appid);
                form.Add ("pf", pf);
                form.Add ("pfkey", pfkey);
                form.Add ("zoneid", zoneid);
                form.Add ("amt", amount);
                form.Add ("billno", billno);
                break;
            case ConnectionHTTPType.EvroTixModifyLoginPassword:
                // Both the new and old passwords leave only as MD5 digests. The m signature covers
                // the literal "3", the account name, the hashed new password and the
                // MobileLoginKey setting. The same "3" is sent again as the type field, so the two
                // literals are kept equal.
                string newLoginPassword = EncryptIssue.Md5Sum ( GameCenter.SystemConnectionStatus.storeNewUserPass );
                string oldLoginPassword = EncryptIssue.Md5Sum ( GameCenter.SystemConnectionStatus.storeOldUserPass );
                string loginM = EncryptIssue.Md5Sum (
                    "3",
                    GameCenter.SystemConnectionStatus.storeUserInfo.userName,
                    newLoginPassword,
                    GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey"));
                //数据table
                form.Add ("type", "3");
                form.Add ("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
                form.Add ("param", newLoginPassword);
                form.Add ("pwd", oldLoginPassword);
                form.Add ("m", loginM);
                break;
            // Same field layout as the login-password case, and GetHttpUri sends it to the same
            // ModifyUserInfoUrl; only the value "2" differs, in both the signature and the type
            // field.
            case ConnectionHTTPType.EvroTixModifySceondPassword:
                string newSceondPassword = EncryptIssue.Md5Sum ( GameCenter.SystemConnectionStatus.storeNewUserPass );
                string oldSceondPassword = EncryptIssue.Md5Sum ( GameCenter.SystemConnectionStatus.storeOldUserPass );
                string sceondM = EncryptIssue.Md5Sum (
                    "2",
                    GameCenter.SystemConnectionStatus.storeUserInfo.userName,
                    newSceondPassword,
                    GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey"));
                //数据table
                form.Add ("type", "2");
                form.Add ("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
                form.Add ("param", newSceondPassword);
                form.Add ("pwd", oldSceondPassword);
                form.Add ("m", sceondM);
                break;
            case ConnectionHTTPType.EvroTixIosPayMoney:
                // The stored login password is hashed once into storeM, and that digest is reused
                // twice: inside the key signature and as the pwd field.
                string storeM = EncryptIssue.Md5Sum ( GameCenter.SystemConnectionStatus.storeUserInfo.userPass );
                string postMd5 = EncryptIssue.Md5Sum (
                    GameCenter.SystemConnectionStatus.storeUserInfo.userName,
                    storeM,
                    GameCenter.SystemConnectionStatus.storePayOrder,
                    GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"));
                // A second signature, sent as sign, covers the recharge key, the Mid setting,
                // psId, game id and client version. These are the same values sent below as
                // majianame, psId, gameid and version.
                string netSign = EncryptIssue.Md5Sum (
                    GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"),
                    GameCenter.NowBranchSetting.GetServerSetting ("Mid"),
                    GameCenter.SystemConnectionStatus.storePsId,
                    GameCenter.SystemConnectionStatus.storeGameId,
                    GameCenter.NowBranchSetting.nowVersionString) ;
                string env = "";

                // The form holds only strings, so non-string stored values such as the pay amount
                // and psId are turned into text with ToString as they are added.
                form.Add ("amount", GameCenter.SystemConnectionStatus.storePayMoney.ToString());
                form.Add ("mode", "0");
                form.Add ("iosordernum", GameCenter.SystemConnectionStatus.storeTransctionId);
                form.Add ("userid", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
                form.Add ("pwd", storeM);
                form.Add ("receiptdata", GameCenter.SystemConnectionStatus.storeTransctionData);
                form.Add ("key", postMd5);
                form.Add ("environment", env);
                form.Add ("orderid", GameCenter.SystemConnectionStatus.storePayOrder);
                form.Add ("majianame", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
                form.Add ("psId", GameCenter.SystemConnectionStatus.storePsId.ToString() );
                form.Add ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
                form.Add ("version", GameCenter.NowBranchSetting.nowVersionString);
                form.Add ("sign", netSign);
                break;
            case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
                // The bind-status query is keyed by the user's puid rather than the account name;
                // m signs that puid with the MobileLoginKey setting.
                string bindPhonem1 = EncryptIssue.Md5Sum (
                    GameCenter.SystemConnectionStatus.storeUserInfo.userPuid,
                    GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey") );
                form.Add ("userid", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid );
                form.Add ("m", bindPhonem1);
                break;
            case ConnectionHTTPType.EvroTixBindPhone:    
                // The entered password is hashed before use. m covers the puid, the hashed
                // password and MobileLoginKey, while the account, phone number and code fields are
                // not part of the signature.
                string encreptBindPW = EncryptIssue.Md5Sum ( GameCenter.SystemConnectionStatus.storeNewUserPass );
                string bindPhonem2 = EncryptIssue.Md5Sum (
                    GameCenter.SystemConnectionStatus.storeUserInfo.userPuid,
                    encreptBindPW,
                    GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginKey") );
                form.Add ("account", GameCenter.SystemConnectionStatus.storeUserInfo.userName);
                form.Add ("userID", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid );
                form.Add ("pwd", encreptBindPW );
                form.Add ("phonenum", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber);
                form.Add ("code", GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode);
                form.Add ("m", bindPhonem2);
                Debug.Log( "[GAMECENTER] [HTTPHELPER] Bind Phone : " + GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber + 
                                                " code: " + GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode );
                break;
            case ConnectionHTTPType.EvroTixLoginFromMobile:     
                // Builds the plain text clientId|gameid|seconds, where the last part is whole
                // seconds since 1970-01-01 taken from DateTime.Now, for example
                // abc|1001|1700000000. Only the encrypted form of this text is posted.
                var queryBuilder = new StringBuilder();
                queryBuilder.Append(GameCenter.SystemConnectionStatus.storeScanClientId).Append ("|")
                    .Append(GameCenter.NowUser.gameid).Append("|").Append((int) DateTime.Now.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);

                // Encrypted with EncryptIssue.DES3Encrypt using the ScanDirectKey setting; the
                // result is the only field in this form.
                var encrptd = EncryptIssue.DES3Encrypt(queryBuilder.ToString(), GameCenter.NowBranchSetting.GetServerSetting("ScanDirectKey"));

                Debug.Log ("[GAMECENTER] [HTTPHELPER] Login From Mobile : " + queryBuilder.ToString() 
                           + " Encrypt : " + encrptd );

                form.Add ("key", encrptd);
                break;

            case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
                // mjid defaults to the Mid setting and is replaced by GameCenter.GameId on the
                // fork checked here. The signature below uses whichever value was chosen, so the
                // field and the sign stay in agreement.
                var unionGetGoodsMjId = GameCenter.NowBranchSetting.GetServerSetting ("Mid");
                if(GameCenter.IsNowFork(ForkIdentifier.QQVersion))
                {
                    unionGetGoodsMjId = GameCenter.GameId;
                }
                
                // The sign covers the recharge key, mjid, psId and game id, but not the act or
                // version fields.
                string m4 = EncryptIssue.Md5Sum (
                    GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"),
                    unionGetGoodsMjId,
                    GameCenter.SystemConnectionStatus.storePsId,
                    GameCenter.SystemConnectionStatus.storeGameId
                );
                // act picks the operation on the shared UnionChargeUrl: "configs" here and "order"
                // in the next case.
                form.Add ("act", "configs" );
                form.Add ("mjid", unionGetGoodsMjId);
                form.Add ("psId", GameCenter.SystemConnectionStatus.storePsId.ToString() );
                form.Add ("gameid", GameCenter.SystemConnectionStatus.storeGameId );
                form.Add ("version", GameCenter.NowBranchSetting.nowVersionString);
                form.Add ("sign", m4);
                Debug.Log( "[GAMECENTER] [HTTPHELPER]  type : " + type.ToString() 
                    + " @ mjid = " + unionGetGoodsMjId 
                    + " psId = " + GameCenter.SystemConnectionStatus.storePsId 
                    + " gameid = " + GameCenter.SystemConnectionStatus.storeGameId
                    + " sign = " + m4
                    );

                break;

            case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:        
                string deviceType = "1";
                deviceType = "1";
                // m5 signs ten values in a fixed sequence. The literal "2" and deviceType must
                // match the versdk and deviceType fields added below, and storePayType is signed
                // as is but sent through ToString.
                string m5 = EncryptIssue.Md5Sum (
                    GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeKey"),
                    GameCenter.NowBranchSetting.GetServerSetting ("Mid"),
                    GameCenter.SystemConnectionStatus.storePsId,
                    GameCenter.NowBranchSetting.nowVersionString,
                    GameCenter.SystemConnectionStatus.storeUnionGoodsId,
                    GameCenter.SystemConnectionStatus.storePayType,
                    "2",
                    GameCenter.SystemConnectionStatus.storeGameId,
                    GameCenter.SystemConnectionStatus.storeUserInfo.userPuid,
                    deviceType
                );
                form.Add ("act", "order" );
                form.Add ("mjid", GameCenter.NowBranchSetting.GetServerSetting ("Mid"));
                form.Add ("psId", GameCenter.SystemConnectionStatus.storePsId.ToString());
                form.Add ("version", GameCenter.NowBranchSetting.nowVersionString);
                form.Add ("goodsid", GameCenter.SystemConnectionStatus.storeUnionGoodsId );
                form.Add ("payType", GameCenter.SystemConnectionStatus.storePayType.ToString() );
                form.Add ("versdk", "2");
                form.Add ("gameid", GameCenter.SystemConnectionStatus.storeGameId);
                form.Add ("usrid", GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
                form.Add ("deviceType", deviceType );
                // Unlike the goods-list case, the order request sends mjid from the Mid setting
                // and a separate mid field from GameCenter.GameId; mid is not part of the
                // signature.
                form.Add ("mid", GameCenter.GameId);
                form.Add ("sign", m5);

                Debug.Log( "[GAMECENTER] [HTTPHELPER] type : " + type.ToString() 
                        + " @ mjid = " + GameCenter.NowBranchSetting.GetServerSetting ("Mid")
                        + " psId = " + GameCenter.SystemConnectionStatus.storePsId 
                        + " gameid = " + GameCenter.SystemConnectionStatus.storeGameId
                        + " version = " + GameCenter.NowBranchSetting.nowVersionString
                        + " goodsid = " + GameCenter.SystemConnectionStatus.storeUnionGoodsId
                        + " payType = " + GameCenter.SystemConnectionStatus.storePayType
                        + " versdk = " + "2"
                        + " userid = " + GameCenter.SystemConnectionStatus.storeUserInfo.userPuid
                        + " deviceType = " + deviceType
                        + " sign = " + m5
                        + " mid = " + GameCenter.GameId
                        );
                break;
            // This type is posted by GetHttpUri with this empty form.
            case ConnectionHTTPType.SollaRenIosPayMoney:
                break;
        }
        return form;
    }

    /// <summary>
    /// 生成用于HTTPCLIENT的 URI
    /// </summary>
    public static string GetHttpUri(ConnectionHTTPType type, out bool isPost)
    {
        // isPost starts false, so every type that does not set it goes out as a GET with its
        // parameters in the URI. These include login, SMS codes, the login notice, auth, settings,
        // version and ID checks.
        isPost = false;

        // A type with no case here leaves the builder empty, so the method returns an empty string
        // with isPost false.
        var queryBuilder = new StringBuilder();
        switch (type)
        {
            // POST types append only a base address from server settings; their parameters come
            // from GetHttpForm.
            case ConnectionHTTPType.EvroTixTencentCheck:
                queryBuilder.Append(GameCenter.NowBranchSetting.GetServerSetting ("TencentRechargeUrl"));
                isPost = true;
                break;
            case ConnectionHTTPType.EvroTixModifyLoginPassword:
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerSetting ("ModifyUserInfoUrl"));
                isPost = true;
                break;
            case ConnectionHTTPType.EvroTixModifySceondPassword:
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerSetting ("ModifyUserInfoUrl"));
                isPost = true;
                break;
            case ConnectionHTTPType.EvroTixIosPayMoney:
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeUrl_v5"));
                isPost = true;
                break;
            case ConnectionHTTPType.EvroTixGetBindPhoneStatus:
                queryBuilder.Append ( GameCenter.NowBranchSetting.GetServerSetting ("GetPhoneNumberUrl"));
                isPost = true;
                break;
            case ConnectionHTTPType.EvroTixBindPhone:
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerSetting ("BindPhoneUrl"));
                isPost = true;
                break;
            case ConnectionHTTPType.EvroTixLoginFromMobile:
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerSetting ("ScanDirectUrl"));
                isPost = true;
                break;
            case ConnectionHTTPType.EvroTixUnionGoodsGetGoods:
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerSetting ("UnionChargeUrl"));
                isPost = true;
                break;
            case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerSetting ("UnionChargeUrl"));
                isPost = true;
                break;
            case ConnectionHTTPType.Login:
                // A null Mid or Sid setting is sent as "0".
                var mid = GameCenter.NowBranchSetting.GetServerSetting("Mid");
                var sid = GameCenter.NowBranchSetting.GetServerSetting("Sid");
                mid = mid == null ? "0" : mid;
                sid = sid == null ? "0" : sid;
                // loginType is "1" for a PK login, otherwise "2" for a master login, otherwise
                // "0". PK wins when both flags are set.
                var loginType = GameCenter.IsUserPKLogin ? "1" : GameCenter.IsUserMasterLogin ? "2" : "0";
                queryBuilder.Append(GameCenter.GetLoginServer());
                // "login?" is appended straight after the login server address, with no separator
                // added here.
                queryBuilder.Append ("login?");
                // 这是PK场景登陆信息
                if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix)) 
                {
                    // On the EvroTix branch, any of the four PK or master login and return-login
                    // states, combined with stored cross-server info, switches to the cross-server
                    // credentials. Its own break leaves the switch early, so it appends simpleType
                    // itself and skips the user blocks below.
                    if ((GameCenter.IsUserPKLogin || GameCenter.IsUserPKReturnLogin ||  GameCenter.IsUserMasterLogin || GameCenter.IsUserMasterReturnLogin) &&
                        GameCenter.SystemConnectionStatus.isHaveCrossServerInfo) {
                        queryBuilder.Append ("user_name=")
                            .Append (GameCenter.SystemConnectionStatus.storeCorssServerLoginInfo.user_name).Append ("&")
                            .Append ("password=")
                            .Append (GameCenter.SystemConnectionStatus.storeCorssServerLoginInfo.password).Append ("&")
                            .Append ("mac=")
                            .Append (GameCenter.SystemConnectionStatus.storeUDID).Append ("&")
                            .Append ("plat_type=")
                            .Append (GameCenter.SystemConnectionStatus.storeCorssServerLoginInfo.plat_type).Append ("&")
                            .Append ("nickname=")
                            .Append (GameCenter.SystemConnectionStatus.storeCorssServerLoginInfo.nickname).Append ("&")
                            .Append ("mid=").Append (mid).Append ("&")
                            .Append ("sid=").Append (sid).Append ("&")
                            .Append ("deviceType=").Append (GameCenter.SystemConnectionStatus.storeDeviceType).Append ("&")
                            .Append ("version=").Append (GameCenter.NowBranchSetting.iosNowVersion).Append ("&")
                            .Append ("loginType=").Append (loginType).Append ("&").Append("cid=").Append(GameCenter.SystemConnectionStatus.storeGeTuiCID);
                        queryBuilder.Append ("&").Append("simpleType=").Append (GameCenter.IsSimplifyPackage ? 1 : 0).Append("");
                        break;
                    }
                }

                // SMS login sends the typed name as user_name, the SMS code as password and the
                // phone number as nickname. Other platforms send the stored password and nickname
                // instead.
                if( GameCenter.SystemConnectionStatus.storePlatType == LoginPlatType.SMS ){
                    queryBuilder.Append ("user_name=")
                        .Append (GameCenter.SystemConnectionStatus.storeUserInfo.userInputName).Append ("&")
                        .Append ("password=")
                        .Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneCode).Append ("&")
                        .Append ("mac=")
                        .Append (GameCenter.SystemConnectionStatus.storeUDID).Append ("&")
                        .Append ("plat_type=")
                        .Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType)).Append ("&")
                        .Append ("nickname=")
                        .Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber).Append ("&")
                        .Append ("mid=").Append (mid).Append ("&")
                        .Append ("sid=").Append (sid).Append ("&")
                        .Append ("deviceType=").Append (GameCenter.SystemConnectionStatus.storeDeviceType).Append ("&")
                        .Append ("version=").Append (GameCenter.NowBranchSetting.iosNowVersion).Append ("&")
                        .Append ("loginType=").Append (loginType).Append ("&").Append("cid=").Append(GameCenter.SystemConnectionStatus.storeGeTuiCID);
                }else{
                    // Only this branch URL-escapes the user name, turning null into empty text
                    // first; the remaining values, here and in the other login branches, are
                    // appended as they are.
                    queryBuilder.Append ("user_name=")
                        .Append (WWW.EscapeURL (GameCenter.SystemConnectionStatus.storeUserInfo.userInputName ?? "")).Append ("&")
                        .Append ("password=")
                        .Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPass).Append ("&")
                        .Append ("mac=")
                        .Append (GameCenter.SystemConnectionStatus.storeUDID).Append ("&")
                        .Append ("plat_type=")
                        .Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType)).Append ("&")
                        .Append ("nickname=")
                        .Append (GameCenter.SystemConnectionStatus.storeUserInfo.userNickName).Append ("&")
                        .Append ("mid=").Append (mid).Append ("&")
                        .Append ("sid=").Append (sid).Append ("&")
                        .Append ("deviceType=").Append (GameCenter.SystemConnectionStatus.storeDeviceType).Append ("&")
                        .Append ("version=").Append (GameCenter.NowBranchSetting.iosNowVersion).Append ("&")
                        .Append ("loginType=").Append (loginType).Append ("&").Append("cid=").Append(GameCenter.SystemConnectionStatus.storeGeTuiCID);
                }
                // simpleType is 1 for a simplified package and 0 otherwise; the trailing
                // Append("") adds nothing.
                queryBuilder.Append ("&").Append("simpleType=").Append (GameCenter.IsSimplifyPackage ? 1 : 0).Append("");
                break;
            case ConnectionHTTPType.LoginPC:
                // PC login takes its name, sign and platform from the command-line arguments. It
                // sends an empty nickname and fixed mid and sid values, and adds neither cid nor
                // simpleType.
                var loginType2 = GameCenter.IsUserPKLogin ? "1" : GameCenter.IsUserMasterLogin ? "2" : "0";
                queryBuilder.Append(GameCenter.GetLoginServer());
                queryBuilder.Append ("login_pc?");
                queryBuilder.Append ("user_name=")
                    .Append (GameCenter.SystemConnectionStatus.commandLineArgs.userName).Append ("&")
                    .Append ("password=")
                    .Append (GameCenter.SystemConnectionStatus.commandLineArgs.userSign).Append ("&")
                    .Append ("mac=")
                    .Append (GameCenter.SystemConnectionStatus.storeUDID).Append ("&")
                    .Append ("plat_type=")
                    .Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.commandLineArgs.logintype)).Append ("&")
                    .Append ("nickname=")
                    .Append (string.Empty).Append ("&")
                    .Append ("mid=").Append ("Z001").Append ("&")
                    .Append ("sid=").Append ("0").Append ("&")
                    .Append ("deviceType=").Append (GameCenter.SystemConnectionStatus.storeDeviceType).Append ("&")
                    .Append ("version=").Append (GameCenter.NowBranchSetting.iosNowVersion).Append ("&")
                    .Append ("loginType=").Append (loginType2);
                break;

            case ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode:
                // md5 signs the phone number with MobileLoginKey. Here type=1 and uid is the typed
                // name, and the parameters are joined with "&&".
                string md5SendSMSLogin = EncryptIssue.Md5Sum ( GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, GameCenter.NowBranchSetting.GetServerSetting( "MobileLoginKey" ) );
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginUrl"))
                    .Append ( "?type=1" ).Append("&&")
                    .Append ("uid=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userInputName).Append("&&")
                    .Append ("phone=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber).Append("&&")
                    .Append ("md5=").Append (md5SendSMSLogin).Append ("");
                break;
            case ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode:
                // Uses the same URL and signature as the SMS-login code request, but sends type=3
                // and uses the puid as uid instead of the typed name.
                string md5SendBindSMSLogin = EncryptIssue.Md5Sum ( GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, GameCenter.NowBranchSetting.GetServerSetting( "MobileLoginKey" ) );
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileLoginUrl"))
                    .Append ( "?" )
                    .Append ("type=3").Append("&")
                    .Append ("uid=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid).Append ("&&")
                    .Append ("phone=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber).Append ("&&")
                    .Append ("md5=").Append (md5SendBindSMSLogin).Append ("");
                break;
            case ConnectionHTTPType.EvroTixYKBindSendPhoneCode:
                // Unlike the other code requests, this md5 covers the puid, the phone number and a
                // string literal written here rather than a server-setting key.
                string md5YKBind = EncryptIssue.Md5Sum ( GameCenter.SystemConnectionStatus.storeUserInfo.userPuid, GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber, "YK_BIND_KEY_PLACEHOLDER");
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerSetting ("YKBindUrl"))
                    .Append ( "?" )
                    .Append ("uid=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPuid).Append ("&")
                    .Append ("phone=").Append (GameCenter.SystemConnectionStatus.storeUserInfo.userPhoneNumber).Append ("&")
                    .Append ("type=3").Append ("&")
                    .Append ("md5=").Append (md5YKBind).Append ("");

                break;
            case ConnectionHTTPType.EvroTixLoginNotice:
                // The notice and the two auth requests build on GetServerAddress rather than a
                // named URL setting; getLoginNotice is sent with no query.
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerAddress());
                queryBuilder.Append ("getLoginNotice");
                break;
            case ConnectionHTTPType.SollaRenGetAuth:
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerAddress());
                queryBuilder.Append ("get_yh_auth?");
                // The auth request sends only the platform sign for the stored platform type.
                queryBuilder.Append ("type=").Append (GameCenter.GetLoginPlatSign (GameCenter.SystemConnectionStatus.storePlatType));
                break;
            case ConnectionHTTPType.SollaRenQueryAuth:
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerAddress());
                queryBuilder.Append ("while_openId?");
                // The token sent here is whatever storeSollaRenAuthToken holds when this is
                // called.
                queryBuilder.Append ("token=").Append (GameCenter.SystemConnectionStatus.storeSollaRenAuthToken);
                break;
            case ConnectionHTTPType.SollaRenIosPayMoney:
                queryBuilder.Append (GameCenter.NowBranchSetting.GetServerSetting ("MobileIosRechargeUrlNew"));
                isPost = true;
                break;
            case ConnectionHTTPType.GetOnlineSetting:
                // t joins day-of-month, minute and a random value from 0 to 9999 so that repeated
                // fetches get a different URI. For example, day 5, minute 7 and random 42 give
                // t=5742; the value varies but is not unique.
                DateTime tnow = System.DateTime.Now;
                queryBuilder.Append(GameCenter.NowBranchSetting.GetServerSetting ("SettingsXmlUrl"))
                    .Append("?t=").Append(tnow.Day.ToString()).Append(tnow.Minute.ToString()).Append (UnityEngine.Random.Range(0, 10000));
                break;
            case ConnectionHTTPType.GetOnlineVersion:
                DateTime tnow2 = System.DateTime.Now;
                queryBuilder.Append(GameCenter.NowBranchSetting.GetServerSetting ("VersionXmlUrl"))
                    .Append("?t=").Append(tnow2.Day.ToString()).Append(tnow2.Minute.ToString()).Append (UnityEngine.Random.Range(0, 10000));
                break;
            case ConnectionHTTPType.EvroTixIDVerify:
                // The ID check is a GET keyed by the puid.
                queryBuilder.Append(GameCenter.NowBranchSetting.GetServerSetting ("IdVerifyUrl"))
                    .Append("?userid=").Append(GameCenter.SystemConnectionStatus.storeUserInfo.userPuid);
                break;
            case ConnectionHTTPType.EvroTixIDVerifySubmit:
                // The submit variant adds name and certid, taken from nowUserIdSubmitInfo.id and
                // nowUserIdSubmitInfo.desc respectively.
                queryBuilder.Append(GameCenter.NowBranchSetting.GetServerSetting ("IdVerifyUrl"))
                    .Append("?userid=").Append(GameCenter.SystemConnectionStatus.storeUserInfo.userPuid)
                    .Append("&name=").Append(GameCenter.nowUserIdSubmitInfo.id)
                    .Append("&certid=").Append(GameCenter.nowUserIdSubmitInfo.desc);
                break;
        }
        var uriText = queryBuilder.ToString();
        // Only the part before the first '?' is logged, so this log line carries no query values;
        // a URI without '?' is logged whole.
        int queryStart = uriText.IndexOf('?');
        Debug.Log( "[GAMECENTER] [HTTPHELPER] type : " + type.ToString() + " @ " + (queryStart >= 0 ? uriText.Substring(0, queryStart) : uriText));
        // Returns the same text as uriText, including the full query string.
        return queryBuilder.ToString();
    }
}
