/*
 * Holds the game's shared state in static fields, loads the settings at startup, and offers static
 * checks and helpers that read that state. Awake loads the database assets from Resources, picks
 * the branch-specific lobby setting and GameId, and seeds collections and defaults that later
 * methods read. The status checks pair SetState and IsState overloads, one per status enum. The
 * fire checks chain GetUserNextFireCost into IsUserBulletEnough and IsUserCanFireNextBullet, and
 * these can cancel skills or open the coin shop as a side effect. The XML helpers turn a setting
 * key into an XPath key and fall back to a default when the node is absent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
public partial class GameCenter : MonoBehaviour
{
    #region FIELD
    //	OBJECT
    public static GameControl CONTROL;
    public static PostOffice POST;
    public static FishFormaitionManager FFM;
    public static PathControl PATH;
    public static GameDatabase GD;
    public static GameSetting GS;
    public static DebugSetting DEBUG;
    public static PackageSetting PS;
    public static DescDatabase DD;
    public static FishManager FM;
    public static FireControl FC;
    public static UISkillManager SKILL;
    public static WindowControl WINDOW;
    public static AnimationManager ANI;
    public static UIGameScene UIGAME;
    public static UILobby UILOBBY;
    public static UILogin UILOGIN;
    public static UIBank UIBANK;
    public static UISignUpPK UISIGNUPPK;
    public static AlertBox ALERT;
    public static TimerControl TIMER;
    public static WebRequestControl WEBREQUEST;
    public static LogControl LOG;
    public static RobotControl ROBOT;
    public static BranchSetting NowBranchSetting;
    public static PuppetInfo NowPuppetInfo;
    public static ForkInfo NowForkInfo;
    public static FiliationInfo NowFiliationInfo;
    public static UserNotifySign NowUserNotifySign;
    /// <summary>
    /// Skill settings keyed by skill type, filled in Awake from GD.pveSkillInfoes; a duplicate type
    /// in that list makes Dictionary.Add throw.
    /// </summary>
    public static Dictionary<SkillType, SkillSettingInfo> SkillSettings;
    public static float screenScaleX, screenScaleY;

    public static OrderCheckStatus[] NowOrderCheckList;
    //	DATA
    public static UserData NowUser;
    public static StorageUserInfo LocalUserInfo;
    public static ConnectionStatus SystemConnectionStatus;
    public static FireStatus NowFireStatus;
    public static Dictionary<NetMessageType, StorageMessageData> SystemMessageStorage;
    /// <summary>
    /// Room counts, created in Awake with eight slots, all zero until filled.
    /// </summary>
    public static int[] RoomCountList;
    public static SceneDetailTypeWithCount[] RoomCountListNew;
    /// <summary>
    /// Per-scene robot switch flags; IsNeedSwitchOnRobot treats a scene type missing here as off.
    /// </summary>
    public static Dictionary<SceneDetailType, bool> RobotSwithList;

    public static int ShipNowUserIndex;
    public static UserData[] ShipUserList;
    //	STATUS
    public static SceneDetailType NowDetailSceneType;
    public static SceneInfo NowSceneInfo;
    public static PvpSignUpInfo NowPvpInfo;
    public static bool SceneOnFormaiton;
    public static bool SceneStartWithFormaiton;
    public static System.DateTime FormationETA;
    public static System.DateTime PvpSceneETA;
    public static SceneInfo NowPKSceneInfo;
    public static System.Collections.Generic.List<System.Collections.Hashtable> SceneFishStore;
    public static Dictionary<SkillType, int> NowSceneSkillLayout;
    public static BatteryForceEffectInfo NowSceneBatteryEffectInfo;
    static System.DateTime WhenUserGotGiveList;
    public static GiveRecorderInfo[] UserGiveListStorage;
    public static Dictionary<string, TopBoardLocalStorage> TopDayStorage;
    static System.DateTime WhenUserGotFriendsList;
    public static FriendInfo[] UserFriendsListStorage;
    static System.DateTime WhenUserGotRequestList;
    public static RequestInfo[] UserRequestListStorage;

    public static System.DateTime NowBriberyPrizeETA;
    public static OnlinePrizeStatus NowBriberyPrizeState;
    public static int NowBriberyNowProgress;
    public static int NowBriberyTarget;

    public static System.DateTime NowOnlinePrizeETA;
    public static int NowOnlinePrizeCoin;
    public static OnlinePrizeStatus NowOnlinePrizeState;
    public static string NowOnlinePrizeId;

    public static Battery[] BatteryAll;
    static int[] BatteryIndexList;
    public static Dictionary<string, int> MessageProtectDurationList;
    public static Dictionary<string, System.DateTime> MessageProtectTimeList;
    /// <summary>
    /// Awake sets this five minutes in the past, so IsBankFinishCoolDown is already true right
    /// after startup.
    /// </summary>
    public static System.DateTime BankCoolDownETA;

    /// <summary>
    /// Running bullet id, seeded in Awake at a random value from 0 up to but not including
    /// GS.BulletIdMaxNumber.
    /// </summary>
    static int nowBulletId;
    static Dictionary<string, IdWithCount> robotBulletStorage;
    static Dictionary<string, int> robotRoomIndexStorage;
    static Dictionary<string, string> robotTargetFishStorage;

    public static Zalretec.TRRandomName RANDOMNAME;

    public static string[] IosGoodsIdList;
    public static IdWithDesc[] IosGiftPackageIdList;

    /// <summary>
    /// IsToShowFirstCharge treats a value in year 2000 as not yet shown and otherwise allows one
    /// show per calendar day.
    /// </summary>
    public static System.DateTime LastShowFirstCharge;

    public static DailyDialInfo DailyDialStatus;

    public static Dictionary<string, PromoEventStatus> NowPromoEvents;
    public static bool IsGotPromoEvents;

    public static LevelMaxDefineInfo MaxLevelDefine;
    public static IdWithCount ModifyNicknameCost;
    public static StorageUserAuth LocalUserAuth;
    public static Dictionary<string, System.Collections.Generic.List<string>> EventsReadedList;

    public static LoginPlatType UserAutoLoginType;

    public static PKTicketInfo RestartPKTicketInfo;
    public static System.DateTime PKGameEndETA;

    public static float[] PKSceneEnergyLevel;
    public static string[] PKPositionWithFishIdList;
    /// <summary>
    /// Boss fish types mapped to the alert type that IsNeedBossCommingAlerm returns; Awake fills it
    /// from GameConstant.BOSS_COMMING_LIST.
    /// </summary>
    public static Dictionary<string, int> NewBossFishList;

    public static IdWithCount[] NewbeeGiftList;

    /// <summary>
    /// Opening flags per PVP game type, written by SetPVPGameOpeningStatus; a type not yet written
    /// reads as closed.
    /// </summary>
    public static Dictionary<PVPGameType, bool> PVPGameOpeningStatus;

    public static WeaponViewShopItem[] WeaponViewShopItemList;
    public static WeaponViewOwnItem[] NowUserOwnWeaponViewList;

    public static PKStatusControl[] ShipPKStatusList;
    public static int NowPKPrizePool;
    public static IdWithCount jackPotItem;
    public static float jackPotprogress;

    public static FishPoolInterface InterfaceForFishPool;
    public static EventBoxInterface InterfaceForEventBox;

    public static RuntimeDebugInfo RUNDEBUG;

    public static UserPKRecorderList userPkrecorderlist;
    public static UserSignRecorderList AllUserSignRecorder;
    public static Dictionary<TorpedoType, int> TorpedoHitCount;
    public static Dictionary<SceneDetailType, string> SecneCoinLimitDesc;
    public static Dictionary<SceneDetailType, Vector2> SecneCoinLimit;
    public static Dictionary<ChargePlatType, string> EvroTixMarketPromotionDesc;
    public static int NowSmallGameType;
    public static IdWithDesc nowUserIdSubmitInfo;
    public static SystemSetting NowSystemSetting;
    public static CharmGiftInfo[] NowCharmGiftList;
    public static Dictionary<int, GiftPackageInfo> NowGiftPackageList;
    public static GiftPackageInfo FirstChargePackageInfo;
    public static Dictionary<string, SceneDetailType> LastSceneTypeDic;
    public static Dictionary<string, string> SaveBankSecondPassDic;
    public static int[] SmallGameSwitchList;

    public static SevenDialStorageInfo SevenDialLocalData;
    public static Dictionary<string, bool> IsShowedSevenDialAfterStart;
    static System.Action onUserOffTableDone;

    #region 离线赚钱
    public static SceneDetailType UserMasterSceneType;
    public static OfflineSalingPrize OfflineSalingReward;
    public static OfflineSalingStorageInfo OfflineSalingLocalData;
    #endregion
    public static PopupWindowType[] LoginPopupWindowList;
    //	OPTION
    public static LobbyLayoutSet lobbyLayoutSet;
    public static string EvroTixWebGameAddress;
    public static string GameId;
    public static OnlineSettingIsSetFlag OnlineSettingSetFlag; //在线参数配置标记

    public static UserTaskManager TaskManageCenter;

    public static System.DateTime RoomChatToleranceETA;
    public static int RoomChatToleranceTime;

    public static NewVIPStorageInfo VIPStorageInfo;
    #endregion

    #region RESPONSE LISTENER/T_DATA
    void Awake() //游戏总控
    {
        // Keeps this object and its statics' owner alive across scene loads, so Awake's setup runs
        // once per object rather than once per scene.
        DontDestroyOnLoad(transform.gameObject);
        //		get basic data
        GD = Resources.Load("Database/GameDatabase") as GameDatabase;
        GS = Resources.Load("Database/GameSetting") as GameSetting;
        DD = Resources.Load("Database/DescDatabase") as DescDatabase;
        PS = Resources.Load("Database/PackageSetting") as PackageSetting;
        DEBUG = Resources.Load("Database/DebugSetting") as DebugSetting;
        // PS must be loaded first; the four branch, puppet, fork and filiation infos all come from
        // it and are read by IsNowBranch, IsNowPuppet, IsNowFork and the lobby-layout check.
        NowBranchSetting = PS.GetBranchSetting();
        NowPuppetInfo = PS.GetPuppetInfo();
        NowForkInfo = PS.GetForkInfo();
        NowFiliationInfo = PS.GetFiliationInfo();
        IsSimplifyPackage = PS.isSimplifyPackage;
        IsSimplifyUpdateVersion = PS.isSimplifyUpdateVersion;

        // The upper-casing changes the lobby setting in place before the branch swap below, so a
        // lobby setting taken from the filiation info keeps its own text case.
        NowBranchSetting.lobbySetting.bagBoxBottomText = NowBranchSetting.lobbySetting.bagBoxBottomText.ToUpper();
        NowGameVersion = NowBranchSetting.iosNowVersion;

        // The Sollaren branch replaces the lobby setting with the filiation one and takes GameId
        // from it. EvroTix takes GameId from the fork channel, and any other branch leaves GameId
        // unset.
        if (IsNowBranch(BranchIdentifier.Sollaren))
        {
            NowBranchSetting.lobbySetting = NowFiliationInfo.lobbySetting;
            GameId = NowFiliationInfo.gameId;
        }
        else if (IsNowBranch(BranchIdentifier.EvroTix))
        {
            GameId = NowForkInfo.channelId;
        }

        NowUserNotifySign = new UserNotifySign();
        NowSystemSetting = new SystemSetting();
        UnityEngine.Application.runInBackground = false;
        // Only the branch checked here gets a fresh LocalUserAuth; on other branches it stays as
        // it was.
        if (IsNowBranch(BranchIdentifier.Sollaren))
        {
            LocalUserAuth = new StorageUserAuth();
        }

        RoomCountList = new int[8];
        RoomCountListNew = new SceneDetailTypeWithCount[0];
        RobotSwithList = new Dictionary<SceneDetailType, bool>();
        BankCoolDownETA = System.DateTime.Now.AddMinutes(-5);
        // Unity's integer Random.Range excludes the upper bound, so the first id lies in 0 to
        // BulletIdMaxNumber minus one.
        nowBulletId = UnityEngine.Random.Range(0, GS.BulletIdMaxNumber);
        ModifyNicknameCost = new IdWithCount("DIAMOND", 0);
        initTopDayLocalStorage();
        RANDOMNAME = new Zalretec.TRRandomName();
        IsShowedPromoEventsAfterStart = false;
        IsShowedSevenDialAfterStart = new Dictionary<string, bool>();
        PVPGameOpeningStatus = new Dictionary<PVPGameType, bool>();

        // New-user gift: 2000 COIN and 10 DIAMOND.
        NewbeeGiftList = new IdWithCount[] { new IdWithCount("COIN", 2000), new IdWithCount("DIAMOND", 10) };

        PKPositionWithFishIdList = new string[] { "F020", "F021", "F022", "F024" };

        jackPotItem = new IdWithCount("TORPEDO_3", 0);
        jackPotprogress = 0;

        // The boss list is the constant's own dictionary object, not a copy built here.
        NewBossFishList = GameConstant.BOSS_COMMING_LIST;

        SkillSettings = new Dictionary<SkillType, SkillSettingInfo>();
        foreach (SkillSettingInfo info in GD.pveSkillInfoes)
        {
            SkillSettings.Add(info.type, info);
        }
        // GD.Init runs after SkillSettings is built from GD.pveSkillInfoes.
        GD.Init();

        LoginPopupWindowList = new PopupWindowType[0];
        OnlineSettingSetFlag = new OnlineSettingIsSetFlag();
    }

    public static bool IsTombRaider
    {
        get
        {
            return false;
        }
        set
        {
            localIsTombRaider = value;
        }
    }

    /// <summary>
    /// True only when the lobby setting turns on offline saling display and OfflineDefineId is
    /// below zero.
    /// </summary>
    public static bool OfflineShowingTip
    {
        get { return NowBranchSetting.lobbySetting.IsShowingOfflineSaling && OfflineDefineId < 0; }
    }

    /// <summary>
    /// Only two branch types read the flag, each from its own fork or filiation info; every other
    /// branch gets false.
    /// </summary>
    public static bool IsUsingLobbyLayout
    {
        get
        {
            switch (NowBranchSetting.type)
            {
                case BranchIdentifier.EvroTix: return NowForkInfo.isUsingLobbyLayout;
                case BranchIdentifier.Sollaren: return NowFiliationInfo.isUsingLobbyLayout;
                default: return false;
            }
        }
    }
    /// <summary>
    /// Each overload writes only its own status field, so setting one kind of state, such as the
    /// main state, leaves the loading, login, lobby, game, transfer, bank and PK-signup states as
    /// they were.
    /// </summary>
    public static void SetState(SystemStatus state)
    {
        SystemMainState = state;
    }

    public static void SetState(SystemLoadingStatus state)
    {
        SystemLoadingState = state;
    }

    public static void SetState(SystemLoginStatus state)
    {
        SystemLoginState = state;
    }

    public static void SetState(SystemLobbyStatus state)
    {
        SystemLobbyState = state;
    }

    public static void SetState(SystemGameStatus state)
    {
        SystemGameState = state;
    }

    public static void SetState(SystemTransferStatus state)
    {
        SystemTransferState = state;
    }

    public static void SetState(SystemBankStatus state)
    {
        SystemBankState = state;
    }

    public static void SetState(SystemSignupPKStatus state)
    {
        SystemSignupPKStatus = state;
    }

    /// <summary>
    /// Each IsState overload compares against the field that the SetState overload of the same enum
    /// type writes.
    /// </summary>
    public static bool IsState(SystemStatus state)
    {
        return state == SystemMainState;
    }

    public static bool IsState(SystemLoadingStatus state)
    {
        return state == SystemLoadingState;
    }

    public static bool IsState(SystemLoginStatus state)
    {
        return state == SystemLoginState;
    }

    public static bool IsState(SystemLobbyStatus state)
    {
        return state == SystemLobbyState;
    }

    public static bool IsState(SystemGameStatus state)
    {
        return state == SystemGameState;
    }

    public static bool IsState(SystemTransferStatus state)
    {
        return state == SystemTransferState;
    }

    public static bool IsState(SystemBankStatus state)
    {
        return state == SystemBankState;
    }

    public static bool IsNowBranch(BranchIdentifier type)
    {
        return NowBranchSetting.type == type;
    }

    public static bool IsNowPuppet(PuppetIdentifier type)
    {
        return NowPuppetInfo.type == type;
    }

    public static bool IsNowFork(ForkIdentifier type)
    {
        return NowForkInfo.type == type;
    }

    /// <summary>
    /// The edges themselves count as on screen, since only values strictly beyond maxLeft,
    /// maxRight, maxBack or maxForward fail; y is checked against the back and forward edges.
    /// </summary>
    public static bool IsInScreen(Vector3 pos)
    {
        if (pos.x > GS.screenEdge.maxRight || pos.x < GS.screenEdge.maxLeft || pos.y < GS.screenEdge.maxBack || pos.y > GS.screenEdge.maxForward)
        {
            return false;
        }
        return true;
    }

    public static bool IsItemNeedGoBag(string itemId)
    {
        bool result = false;
        // Ids in this fixed list are the ones that go to the bag; any other id, null included,
        // gives false.
        string[] list = new string[] { "TORPEDO_1", "TORPEDO_2", "TORPEDO_3", "TORPEDO_4", "TORPEDO_5", "TORPEDO_6", "TOOLSLOCK", "TOOLSAUTO", "TOOLSRAGE", "TICKET_PK_ENTRY", "TICKET_PK_FRAG", "TICKET_JACK_PORT" };
        if (Zalretec.Base.GetArrayIndex(list, itemId) >= 0)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// The visitor check runs first, so a login that is both visitor and WeChat reports only the
    /// visitor error; each refusal also sends the error text through UserOnErrorRespones.
    /// </summary>
    public static bool IsUserCanModifyLoginPassword()
    {
        if (SystemConnectionStatus.isVisitorLogin)
        {
            UserOnErrorRespones(ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.VISITOR_CAN_NOT_MODIFY_PASSWORD));
            return false;
        }
        if (SystemConnectionStatus.isWechatLogin)
        {
            UserOnErrorRespones(ConnectionHTTPType.EvroTixModifyLoginPassword, DD.GetErrorText(ErrorDefine.WECHAT_CAN_NOT_MODIFY_PASSWORD));
            return false;
        }
        return true;
    }

    /// <summary>
    /// A non-positive upgrade cost from GD yields false, so the upgrade is refused whenever no
    /// positive cost exists for the next step after maxGunValue.
    /// </summary>
    public static bool IsUserEnoughForBatteryUpgrade()
    {
        int need = GD.GetNextWeaponUpgradeCost(NowUser.maxGunValue);
        if (need > 0)
        {
            return NowUser.diamond >= need;
        }
        return false;
    }

    public static bool IsUserEnoughForBuyTripleGun()
    {
        // Battery info 1 holds the price checked here; as with the upgrade, a cost of zero or less
        // returns false.
        int need = GD.GetBatteryInfo(1).buyValue;
        if (need > 0)
        {
            return NowUser.diamond >= need;
        }
        return false;
    }

    public static bool IsUserEnoughForLottery()
    {
        return (NowUser.LotteryFishHitCount >= NowUser.LotteryFishHitLimit);
    }

    /// <summary>
    /// Checks run in order: PVP scenes need bullets left and no PVP end, PK scenes need the user's
    /// ship slot to allow shooting, then coin, fire count and no formation start. A yes also adds
    /// the next shot's cost to JPStarDailStatus when it is counting, so calling this twice for one
    /// shot counts the cost twice.
    /// </summary>
    public static bool IsUserCanFireNextBullet()
    {
        if (IsPvpGameScene())
        {
            if (PvpBullet <= 0 || IsPvpEnd)
            {
                return false;
            }
        }
        // ShipPKStatusList is indexed by ShipNowUserIndex, so both must be set for the user before
        // a PK scene fires.
        if (IsPKGameScene() && ShipPKStatusList[ShipNowUserIndex].canShoot == false)
        {
            return false;
        }
        bool isCanFire = IsUserBulletEnough() && IsUserUnderFireMaxCount() && SceneStartWithFormaiton == false;
        if (isCanFire)
        {
            if (JPStarDailStatus != null)
            {
                if (JPStarDailStatus.isStartCounting)
                {
                    JPStarDailStatus.addConsume(GetUserNextFireCost());
                }
            }
        }
        return isCanFire;
    }

    /// <summary>
    /// Cost is the product of gun value, rage factor, scene gun ratio, battery gun ratio and
    /// diamond factor. For example gun value 10 with rage on, scene ratio 1, battery ratio 3 and
    /// diamond fire on gives 10 x 2 x 1 x 3 x 2 = 120.
    /// </summary>
    public static int GetUserNextFireCost()
    {
        int rageValue = (NowFireStatus.isRageFire) ? 2 : 1;
        int sceneValue = NowSceneInfo.gunRatio;
        int batteryValue = NowUser.batteryInfo.gunRatio;
        int twice = (NowFireStatus.isDiamondFire) ? 2 : 1;
        int total = NowUser.nowGunValue * rageValue * sceneValue * batteryValue * twice;
        return total;
    }

    /// <summary>
    /// When coin is short this does more than answer: it cancels active skills and opens the coin
    /// shop.
    /// </summary>
    public static bool IsUserBulletEnough()
    {
        bool isEnough = false;
        if (NowUser.coin >= GetUserNextFireCost())
        {
            isEnough = true;
        }
        else
        {

            UserOnCancelSkillWhenBulletNotEnough();

            WINDOW.OpenShopCoin();
        }
        return isEnough;
    }

    public static bool IsUserUnderFireMaxCount()
    {
        // Strictly below the limit, so with UserMaxBulletCount at 20 the 21st bullet in flight is
        // refused.
        return NowUserBulletFireCount < GS.UserMaxBulletCount;
    }

    public static bool IsUserMainUser(string userId)
    {
        return NowUser.userId == userId;
    }

    public static bool IsPvpGameScene()
    {
        // Both PVP and PK checks need the main state to be Game, so scene flags left over from a
        // finished game do not count once the state changes.
        return IsState(SystemStatus.Game)
                    && NowSceneInfo.isPvpScene;
    }

    public static bool IsPvpGrandGameScene()
    {
        return IsPvpGameScene()
                    && NowSceneInfo.type == SceneDetailType.PVPGrandPrize;
    }

    public static bool IsPKGameScene()
    {
        return IsState(SystemStatus.Game)
                    && NowSceneInfo.isPKScene;
    }

    /// <summary>
    /// Only platform mails count; unread mails of any other type are ignored, and an empty mail
    /// list gives false.
    /// </summary>
    public static bool IsUserHasUnreadMail()
    {
        bool isHas = false;
        foreach (var item in NowUserMailList)
        {
            MailInfo info = item.Value;
            if (info.mailType == MailType.PlatformMail && info.isRead == false)
            {
                isHas = true;
                break;
            }
        }
        return isHas;
    }

    /// <summary>
    /// Maps a shortage error to a shop tab: the coin errors give 1, the skill and world speaker
    /// diamond errors give 2, the battery diamond errors give 3. Any other error returns false with
    /// shopType left at -1.
    /// </summary>
    public static bool IsErrorNeedBuyMoney(ErrorDefine error, out int shopType)
    {
        shopType = -1;
        bool isNeed = false;
        if (error == ErrorDefine.SIGNUP_PVP_LESS_COIN
                || error == ErrorDefine.SIGNUP_GRAND_LESS_COIN
                || error == ErrorDefine.ITEM_GIVE_LESS_COIN)
        {
            isNeed = true;
            shopType = 1;
        }
        else if (error == ErrorDefine.SKILL_USE_LESS_DIAMOND
                    || error == ErrorDefine.WORLD_SPEAKER_LESS_DIAMOND)
        {
            isNeed = true;
            shopType = 2;
        }
        else if (error == ErrorDefine.BATTERY_UPGRADE_LESS_DIAMOND
                 || error == ErrorDefine.BATTERY_BUY_LESS_DIAMOND)
        {
            isNeed = true;
            shopType = 3;
        }
        return isNeed;
    }

    public static bool IsBankFinishCoolDown()
    {
        // True only once the current local time is strictly past BankCoolDownETA.
        return System.DateTime.Now.Subtract(BankCoolDownETA).TotalMinutes > 0;
    }

    /// <summary>
    /// Only users without a finished first charge qualify; for them a year-2000 LastShowFirstCharge
    /// or any date other than today shows the offer.
    /// </summary>
    public static bool IsToShowFirstCharge()
    {
        bool toShow = false;
        if (NowUser.finishFirstCharge == false)
        {
            System.DateTime nowDate = System.DateTime.Now;
            if (LastShowFirstCharge.Year == 2000 || LastShowFirstCharge.Date != nowDate.Date)
            {
                toShow = true;
            }
        }
        return toShow;
    }

    /// <summary>
    /// Returns true and sets the alert type only for a boss type in NewBossFishList, with type left
    /// at 0 otherwise. The type F018 is never alerted during a formation or in the BigFish scene.
    /// Each type and id pair alerts once: its tag is kept in BossFishTagList, a repeat returns
    /// false, and once the list passes eight tags the oldest is dropped, so a pair can alert again
    /// after eight newer ones.
    /// </summary>
    public static bool IsNeedBossCommingAlerm(string fishType, string fishId, out int type)
    {
        type = 0;
        bool isNeed = false;
        if (NewBossFishList.Count > 0)
        {
            if (NewBossFishList.ContainsKey(fishType))
            {
                type = NewBossFishList[fishType];
                isNeed = true;
            }
            else
            {
                isNeed = false;
            }
        }
        else
        {
            isNeed = false;
        }
        if (fishType == "F018")
        {
            Debug.Log("FISH: F018 " + type + "  " + isNeed);
        }
        if (isNeed && fishType == "F018")
        {
            if (SceneOnFormaiton || NowDetailSceneType == SceneDetailType.BigFish)
            {
                return false;
            }
        }
        if (isNeed)
        {
            // The tag joins type and id, for example type F020 with id 7 gives F0207.
            string tag = "" + fishType + fishId;
            if (BossFishTagList == null)
            {
                BossFishTagList = new string[0];
            }
            if (Zalretec.Base.GetArrayIndex(BossFishTagList, tag) < 0)
            {
                BossFishTagList = Zalretec.Base.AddItemToArray(BossFishTagList, tag);
            }
            else
            {
                isNeed = false;
            }
            if (BossFishTagList.Length > 8)
            {
                BossFishTagList = Zalretec.Base.RemoveAtFromArray(BossFishTagList, 0);
            }
        }
        return isNeed;
    }

    public static bool IsPKGameOpening()
    {
        return IsPVPGameOpening(PVPGameType.PK);
    }

    public static bool IsPVPGrandGameOpening()
    {
        return IsPVPGameOpening(PVPGameType.PVPGrand);
    }

    /// <summary>
    /// A type never passed to SetPVPGameOpeningStatus reads as closed.
    /// </summary>
    public static bool IsPVPGameOpening(PVPGameType type)
    {
        if (PVPGameOpeningStatus.ContainsKey(type))
        {
            return PVPGameOpeningStatus[type];
        }
        return false;
    }

    public static bool IsNeedSwitchOnRobot()
    {
        // Applies only in the game scene; a scene type missing from RobotSwithList leaves robots
        // off.
        if (NowSceneType == SystemSceneType.Game
            && RobotSwithList.ContainsKey(NowSceneInfo.type))
        {
            return RobotSwithList[NowSceneInfo.type];
        }
        return false;
    }

    #endregion

    #region PUBLIC METHOD
    #region HTTP/SOCKET METHOD
    /// <summary>
    /// Does nothing unless IsMaoLiaoOpen is true; then MaoLiaoURL is opened outside the game.
    /// </summary>
    public static void GotoMaoLiao()
    {
        if (IsMaoLiaoOpen)
        {
            UnityEngine.Application.OpenURL(MaoLiaoURL);
        }
    }

    public static void GotoBCY()
    {
        // Starts the loading display before asking for the URL, so the reply to GetBCYUrl is
        // expected to close it.
        if (IsSupportBCY)
        {
            WINDOW.LoadingStart();
            POST.MsgOut(NetMessageType.GetBCYUrl, 1);
        }
    }

    /// <summary>
    /// Only the false case writes anything: it loads the goods ids and the gift package ids parsed
    /// from the constant JSON; passing true leaves both lists as they are.
    /// </summary>
    public static void SetAppStore(bool gotList = true)
    {
        if (!gotList)
        {
            IosGoodsIdList = GameConstant.EVROTIX_IOS_GOODS_ID_LIST;
            IosGiftPackageIdList = JsonUtility.FromJson<IdWithDescList>(GameConstant.EVROTIX_IOS_PACKAGE_ID_LIST).list;
        }
    }
    /// <summary>
    /// The login worker is set up on first use, then asked for the server.
    /// </summary>
    public static string GetLoginServer()
    {
        if (!GameCenterLoginWorker.isInit)
        {
            GameCenterLoginWorker.OnInit();
        }
        return GameCenterLoginWorker.GetLoginServer();
    }

    /// <summary>
    /// The flag is stored under the current user's gameid and the whole recorder is saved to prefs
    /// as JSON each time, so flags for other users persist with it.
    /// </summary>
    public static void SetUserSignRecorder(UserSignRecorderType type, bool sign = true)
    {
        AllUserSignRecorder.setSignRecorder(NowUser.gameid, type, sign);
        SavePrefsSettings(PrefsSettingKey.UserSignRecorder, UnityEngine.JsonUtility.ToJson(AllUserSignRecorder));
    }

    public static bool GetUserSignRecorder(UserSignRecorderType type)
    {
        return AllUserSignRecorder.getSign(NowUser.gameid, type);
    }

    /// <summary>
    /// Adds or overwrites, so calling twice for one type keeps only the last value.
    /// </summary>
    public static void SetPVPGameOpeningStatus(PVPGameType type, bool isOpening)
    {
        if (PVPGameOpeningStatus.ContainsKey(type))
        {
            PVPGameOpeningStatus[type] = isOpening;
        }
        else
        {
            PVPGameOpeningStatus.Add(type, isOpening);
        }
    }

    /// <summary>
    /// Only the main user gets the task-sign callback. Both paths parse iosNowVersion as an int, so
    /// a non-numeric version string throws a FormatException here.
    /// </summary>
    public static UserData CreatUser(System.Collections.Hashtable msg, bool isMainUser = true)
    {
        if (isMainUser)
        {
            return new UserData(msg, new System.Action<int[]>(checkNowUserTaskSign), PreTicketCostFrag, GD, int.Parse(NowBranchSetting.iosNowVersion));
        }
        return new UserData(msg, null, PreTicketCostFrag, GD, int.Parse(NowBranchSetting.iosNowVersion));
    }

    /// <summary>
    /// Listed platforms map to the fixed codes below; any other platform keeps its own enum integer
    /// value as the sign.
    /// </summary>
    public static int GetLoginPlatSign(LoginPlatType type)
    {
        int sign = (int)type;
        switch (type)
        {
            case LoginPlatType.EvroTix:
                sign = 1;
                break;
            case LoginPlatType.SMS:
                sign = 2;
                break;
            case LoginPlatType.Visitor:
                sign = 3;
                break;
            case LoginPlatType.WeChat:
                sign = 4;
                break;
            case LoginPlatType.QQ:
                sign = 5;
                break;
            case LoginPlatType.ZhuiShuVisitor:
                sign = 10;
                break;
            case LoginPlatType.Five126Visitor:
                sign = 11;
                break;
            case LoginPlatType.WechatCode:
                sign = 6;
                break;
            case LoginPlatType.Baidu:
                sign = 21;
                break;
            case LoginPlatType.TencentWeChat:
                sign = 22;
                break;
            case LoginPlatType.TencentQQ:
                sign = 23;
                break;
            case LoginPlatType.Lenovo:
                sign = 24;
                break;
            case LoginPlatType.U360:
                sign = 25;
                break;
            case LoginPlatType.XiaoMi:
                sign = 26;
                break;
            case LoginPlatType.Oppo:
                sign = 27;
                break;
            case LoginPlatType.Vivo:
                sign = 28;
                break;
            case LoginPlatType.Huawei:
                sign = 29;
                break;
            case LoginPlatType.Oppo_MJ:
                sign = 91;
                break;
            case LoginPlatType.Vivo_MJ:
                sign = 92;
                break;
            case LoginPlatType.Huawei_MJ:
                sign = 93;
                break;
            case LoginPlatType.Coolpad:
                sign = 30;
                break;
            case LoginPlatType.Meizu:
                sign = 31;
                break;
            case LoginPlatType.Qianbao:
                sign = 32;
                break;
            case LoginPlatType.AliPlatform:
                sign = 33;
                break;
            case LoginPlatType.Samsung:
                sign = 8;
                break;
            case LoginPlatType.SollaRenVisitor:
                sign = 105;
                break;
            case LoginPlatType.SollaRenQQ:
                sign = 101;
                break;
            case LoginPlatType.SollaRenWeibo:
                sign = 104;
                break;
            case LoginPlatType.SollaRenWeChat:
                sign = 107;
                break;

            case LoginPlatType.AppScan:
                sign = 200;
                break;
        }
        return sign;
    }
    #endregion

    #region OTHER PUBLIC METHOD
    /// <summary>
    /// Public wrapper that passes straight to getXmlDocKey; the puppet defaults to OriginalVersion
    /// unless one is passed.
    /// </summary>
    public static string GetXmlDocKey(XMLSettingKey key, PuppetIdentifier puppet = PuppetIdentifier.OriginalVersion)
    {
        return getXmlDocKey(key, puppet);
    }
    //查询xmlConfigText中的关键字(key)内容
    public static string GetXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey settingKey, string defaultResult = null)
    {
        // The key follows the current puppet type, so the same setting can sit under a different
        // XML path per puppet.
        string key = getXmlDocKey(settingKey, NowPuppetInfo.type);
        return GetXmlDocAttribute(xmlDoc, key, defaultResult);
    }

    public static bool GetXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey settingKey, bool defaulteRsult)
    {
        string key = getXmlDocKey(settingKey, NowPuppetInfo.type);
        // The default is turned into "true" or "false", and only an exact lowercase "true" from
        // the XML counts as true; "True" or "1" read as false.
        return(GetXmlDocAttribute(xmlDoc, key, defaulteRsult.ToString().ToLower()) == "true");
    }

    public static string GetXmlDocAttribute(XmlDocument xmlDoc, string key, string defaultResult = null)
    {
        // The key is an XPath query; a missing node logs the key and returns defaultResult, which
        // can be null.
        bool useDefault = xmlDoc.SelectSingleNode(key) == null;
        if (useDefault)
        {
            Debug.Log("[GAMECONTROL] Ask XML For " + key + ", XML Don't Has This Key, Use Default Value : " + defaultResult);
        }
        string result = useDefault ? defaultResult : xmlDoc.SelectSingleNode(key).InnerText;
        return result;
    }

    public static string[] GetXmlDocAttributeList(XmlDocument xmlDoc, XMLSettingKey key)
    {
        // Unlike the single-value lookups, this always uses the OriginalVersion key, not the
        // current puppet's. With no matches it returns an empty array, never null.
        XmlNodeList list = xmlDoc.SelectNodes(GetXmlDocKey(key, PuppetIdentifier.OriginalVersion));
        if (list.Count > 0)
        {
            string[] result = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                result[i] = list.Item(i).InnerText;
            }
            return result;
        }
        return new string[0];
    }

    public static void ReportUserActionLogin(string account, bool isNewUser)
    {
        // The login and register reports go out only when the branch's system setting asks for
        // them; a new user sends both reports, login first.
        if (!NowBranchSetting.systemSetting.needSendUserActionTD)
        {
            return;
        }
        CallAnroid("onTDLogin", account);
        if (isNewUser)
        {
            CallAnroid("onTDRegister", account);
        }
    }

    public static void ReportUserActionPay(string account, string orderId, int amount, string payType)
    {
        if (!NowBranchSetting.systemSetting.needSendUserActionTD)
        {
            return;
        }
    }
    #endregion

    #endregion
}
