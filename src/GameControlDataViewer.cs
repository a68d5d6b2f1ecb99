/*
 * Copies a snapshot of GameCenter's static game state into public fields every frame, so the
 * values can be read in the Unity Inspector while the game runs. Update does this only while
 * GameCenter.DEBUG.IsGCWatchInfo is true. Most fields are plain copies of references or values.
 * Keyed collections such as mail, promo events, skill settings and torpedo hits are flattened into
 * arrays. Some flags and numbers are packed into Vector3 fields so that related values sit
 * together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameControlDataViewer : MonoBehaviour
{
    public GameControl GC;

    /* 數據觀察欄 */
    public SystemStatus mySystemState;
    public SystemLoadingStatus myLoadingState;
    /// <summary>
    /// This and myTransferState start at ConnectToServer and Transfer, and keep those values only
    /// until Update first copies the live state over them.
    /// </summary>
    public SystemLoginStatus myLoginState = SystemLoginStatus.ConnectToServer;
    public SystemLobbyStatus myLobbyState;
    public SystemGameStatus myGameState;
    public SystemTransferStatus myTransferState = SystemTransferStatus.Transfer;
    public SystemSignupPKStatus mySignupPKStatus;
    public SystemBankStatus myBankState;
    public SystemSceneType mySceneType;
    public FireStatus nowFireStatus;
    public SkillSettingInfo[] mySkillInfoList;
    public UserData mainUser;
    public FriendInfo[] myFriendList;
    public MailInfo[] NowUserMailList;
    public UserData[] allUser;
    public int userFireBulletList;
    public ConnectionStatus myConnectionStatus;
    public UserNotifySign myUserNotifySign;
    public OrderCheckStatus[] myOrderCheckStatus;
    public BranchSetting myBranchSetting;
    public SystemSetting mySystemSetting;
    public PuppetInfo myPuppetInfo;
    public FiliationInfo myFiliationInfo;
    public string myLastOpenFirstChargeTime;
    public DailyDialInfo myDailyDialStatus;
    public PromoEventStatus[] myEventStatus;
    public LevelMaxDefineInfo myLevelMaxDefine;
    /// <summary>
    /// Update fills this with the help-coin state: x is 1 when the user can get help coin and 0
    /// otherwise, y is the help-coin value, and z is the help-coin count.
    /// </summary>
    public Vector3 myHelpCoinStatus;
    /// <summary>
    /// Update fills this with three auto-login flags as 1 or 0: x is whether auto-login info must
    /// be saved, y is whether the user auto-logs in, and z is whether an auto-login is in progress.
    /// </summary>
    public Vector3 myAutoLoginStatus;
    public LoginPlatType myAutoLoginPlatType;
    public IdWithCount[] myNewbeeGiftList;
    public SceneInfo mySceneInfo;
    // pk信息浏览
    public PKPrizeInfoList myPKResult;
    public PKTicketInfoList myTicketInfoList;
    public WeaponViewShopItem[] myWeaponViewShop;
    public WeaponViewOwnItem[] myWeaponViewOwn;
    public bool myIsPKOpening = false;
    public bool myIsPVPGrandOpening = false;
    public string[] myBossFishTagList;
    public IdWithCount[] myTorpedoHitCount;
    public GameCenterLoginStatus myLoginWorkerStatus;
    public UserPKRecorderList myPKRecorderList;
    public CharmGiftInfo[] myCharmGiftList;
    public SevenDialStorageInfo mySevenDialData;
    public OfflineSalingStorageInfo myOfflineSalingData;
    public LobbyLayoutItem[] myLobbyLayoutItemList;

    public string[] myIosGoodsList;

    /* PP移植 */
    public IdWithDesc[] myIosGiftPackageList;

    public bool isSupportBCY;
    public string BCYUrl;

    public bool myIsUserMasterLogin = false;

    // Use this for initialization
    void Start ()
    {
    }

    void Update()
    {
        // While the watch flag is off nothing is copied, so the fields keep whatever the last
        // watched frame left in them.
        if (GameCenter.DEBUG.IsGCWatchInfo)
        {
            mySystemState = GameCenter.SystemMainState;
            myLoadingState = GameCenter.SystemLoadingState;
            myLoginState = GameCenter.SystemLoginState;
            myLobbyState = GameCenter.SystemLobbyState;
            myGameState = GameCenter.SystemGameState;
            myTransferState = GameCenter.SystemTransferState;
            mySignupPKStatus = GameCenter.SystemSignupPKStatus;
            myBankState = GameCenter.SystemBankState;
            mySceneInfo = GameCenter.NowSceneInfo;
            mySceneType = GameCenter.NowSceneType;
            mainUser = GameCenter.NowUser;
            allUser = GameCenter.ShipUserList;
            myFriendList = GameCenter.UserFriendsListStorage;
            myWeaponViewShop = GameCenter.WeaponViewShopItemList;
            myWeaponViewOwn = GameCenter.NowUserOwnWeaponViewList;
            myIsPKOpening = GameCenter.IsPKGameOpening();
			myIsPVPGrandOpening = GameCenter.IsPVPGrandGameOpening();
            mySystemSetting = GameCenter.NowSystemSetting;
            userFireBulletList = GameCenter.NowUserBulletFireCount;
            nowFireStatus = GameCenter.NowFireStatus;
            myConnectionStatus = GameCenter.SystemConnectionStatus;
            myUserNotifySign = GameCenter.NowUserNotifySign;
            myOrderCheckStatus = GameCenter.NowOrderCheckList;
            myBranchSetting = GameCenter.NowBranchSetting;
            myPuppetInfo = GameCenter.NowPuppetInfo;
            myFiliationInfo = GameCenter.NowFiliationInfo;
            myLevelMaxDefine = GameCenter.MaxLevelDefine;
            // Count is read without a null check, so NowUserMailList must exist whenever watching
            // is on. Only the values of the collection are kept, in its enumeration order. An
            // empty collection gives null rather than an empty array.
            if (GameCenter.NowUserMailList.Count > 0)
            {
                List<MailInfo> mailList = new List<MailInfo>();
                foreach (var kvp in GameCenter.NowUserMailList)
                {
                    mailList.Add(kvp.Value);
                }
                NowUserMailList = mailList.ToArray();
            }
            else
            {
                NowUserMailList = null;
            }
            // A null or empty event collection leaves myEventStatus untouched, so the last
            // non-empty snapshot stays visible.
            if (GameCenter.NowPromoEvents != null && GameCenter.NowPromoEvents.Count > 0)
            {
                List<PromoEventStatus> events = new List<PromoEventStatus>();
                foreach (var item in GameCenter.NowPromoEvents.Values)
                {
                    events.Add(item);
                }
                myEventStatus = events.ToArray();
            }

            // This is stored as text, so whatever type LastShowFirstCharge has, its ToString form
            // is what the Inspector shows.
            myLastOpenFirstChargeTime = GameCenter.LastShowFirstCharge.ToString();

            myDailyDialStatus = GameCenter.DailyDialStatus;

            myHelpCoinStatus.x = GameCenter.IsUserCanGetHelpCoin == true ? 1f : 0f;
            myHelpCoinStatus.y = GameCenter.NowUserHelpCoinValue;
            myHelpCoinStatus.z = GameCenter.NowUserHelpCoinCount;

            myAutoLoginStatus.x = GameCenter.IsNeedToSaveAutoLoginInfo == true ? 1f : 0f;
            myAutoLoginStatus.y = GameCenter.IsUserAutoLogin == true ? 1f : 0f;
            myAutoLoginStatus.z = GameCenter.IsUserAutoLoginProgress == true ? 1f : 0f;
            myAutoLoginPlatType = GameCenter.UserAutoLoginType;

            myNewbeeGiftList = GameCenter.NewbeeGiftList;
            myBossFishTagList = GameCenter.BossFishTagList;

            // This array is rebuilt from scratch every frame. A null TorpedoHitCount gives an
            // empty array. Each entry becomes an IdWithCount, with the enum name of its
            // TorpedoType as the id and the hit count as the count.
            List<IdWithCount> pkTorpedoList = new List<IdWithCount>();
            if (GameCenter.TorpedoHitCount != null)
            {
                foreach (KeyValuePair<TorpedoType, int> ktv in GameCenter.TorpedoHitCount)
                {
                    pkTorpedoList.Add(new IdWithCount(ktv.Key.ToString(), ktv.Value));
                }
            }
            myTorpedoHitCount = pkTorpedoList.ToArray();
            myLoginWorkerStatus = GameCenterLoginWorker.workerState;

            myPKRecorderList = GameCenter.userPkrecorderlist;
            // When SkillSettings is null the previous mySkillInfoList is kept. Otherwise the array
            // lists only the setting values, without their SkillType keys.
            if (GameCenter.SkillSettings != null)
            {
                List<SkillSettingInfo> skillList = new List<SkillSettingInfo>();
                foreach (KeyValuePair<SkillType, SkillSettingInfo> kvp in GameCenter.SkillSettings)
                {
                    skillList.Add(kvp.Value);
                }
                mySkillInfoList = skillList.ToArray();
            }

            myCharmGiftList = GameCenter.NowCharmGiftList;

            mySevenDialData = GameCenter.SevenDialLocalData;
            myOfflineSalingData = GameCenter.OfflineSalingLocalData;
            // This is null when no lobby layout set exists, which avoids reading list from a null
            // object.
            myLobbyLayoutItemList = GameCenter.lobbyLayoutSet == null ? null : GameCenter.lobbyLayoutSet.list;

            myIosGoodsList = GameCenter.IosGoodsIdList;
            /* PP移植 */
            myIosGiftPackageList = GameCenter.IosGiftPackageIdList;
            isSupportBCY = GameCenter.IsSupportBCY;
            BCYUrl = GameCenter.BCYUrl;

            myIsUserMasterLogin = GameCenter.IsUserMasterLogin;
        }
    }
}
