/*
 * Shared type declarations for the game client: enums for server setting keys, match kinds,
 * payment channels, login, loading, lobby and scene states, skills and windows; plain data structs
 * whose public fields hold server or Inspector data; and interfaces and delegates grouped under
 * several library namespaces. No declaration here carries behaviour, so the contract is the
 * numbers behind enum members and the names of struct fields. Members without an explicit value
 * are numbered by position, so inserting one shifts every later value. Several state enums reuse
 * member names but number them differently, so a value cannot be cast from one of them to another.
 */
using UnityEngine;

/// <summary>
/// Members carry no explicit values, so they run by position from Domain = 0 to EnterpriseUrl = 63;
/// adding a key anywhere but the end changes the number of every key after it.
/// </summary>
public enum XMLSettingKey
{
    Domain,
    WechatPublicService,
    OpenMasterI,
    OpenMasterII,
    GuestLogin,
    GuestCharge,
    WeixinLogin,
    QQLogin,
    FastRegister,
    NormalRegister,
    ShowTopboard,
    ShowSystemBroadcast,
    ShowWorldSpeaker,
    ShowOpenPackage,
    ShowBank,
    IosShowAppleStore,
    AppleCodeVersion,
    IosVersion,
    BankCoolDownDuration,
    PublicLoginServerAddress,
    PVETripleBattery,
    PVPTripleBattery,
    PVPGrandTripleBattery,
    PKTripleBattery,
    ApplyRobotSystem,
    RobotSystemSetting,
    MaxRobotCount,
    AndroidVersion,
    MarketExchange,
    IosMarketExchange,
    AndroidMarketExchange,
    IosBindPhone,
    IosBindWechat,
    PublicLoginServerBackupAddress,
    PublicGameServerAddress,
    SettingPvpGrandPrizeMinGunValue,
    SettingPreDiamondCostCoin,
    SettingPvpInfoes,
    SettingIosGoodsIdList,
    SettingIosGiftPackageList,
    SettingLotteryInfoes,
    SettingBatteryUpgradeInfoes,
    SettingBatteryUpgradeInfoesPC,
    UserLevelInfoes,
    DailyDial,
    ScanCode,
    AndroidSDKVersion,
    PromoEvents,
    EventBox,
    VipInfoes,
    FrozenGunValue,
    DailyDialInterface,
    ActiveLoginNotice,
    BossComingList,
    NewBossComingList,
    AllowSystemBroadcastInLobby,
    NewbeeGift,
    ItemInfoList,
    PKSkillInfoList,
    WeaponViewInfoList,
    ItemExchange,
    MiniGame,
    MiniGameOnVerify,
    EnterpriseUrl
}

public enum PKSignupType
{
	/// <summary>
	/// FreeCompetition is pinned to -1, so FastCompetition becomes 0 and the count runs on through
	/// Pk1v1ExStep4Competition = 13.
	/// </summary>
	FreeCompetition = -1,
	FastCompetition,
	NormalCompetition,
	GrandCompetition,
	TicketCompetition,
	Pk1v1Competition,
	Pk1v1Competition10000,
	Pk1v1Ex1Competition,
	Pk1v1Ex3Competition,
	Pk1v1Ex5Competition,
	Pk1v1Ex50Competition,
	Pk1v1ExStep1Competition,
	Pk1v1ExStep2Competition,
	Pk1v1ExStep3Competition,
	Pk1v1ExStep4Competition,
	/// <summary>
	/// SingleComp restarts numbering at 100 and SingleComp2 follows as 101; SingleComp5 is set to
	/// 104, so 102 and 103 have no name.
	/// </summary>
	SingleComp = 100,
	SingleComp2,
    SingleComp5 = 104
}

/// <summary>
/// 问题类型 后台超时检测使用
/// </summary>
public enum SystemTimeOutIssue
{
    WechatAuth,                 //微信认证 拿到用户的微信信息
    QQAuth,                     //QQ认证   拿到用户的QQ信息
    ForkAuth,                   //第三方登录 用户信息
    UnionGoodsPay,              //拿到订单
    PayMoneyIos,                //苹果IAP 支付信息验证
    PayMoneyFork,				//第三方支付信息 验证
    UnionGoodsGetGoods,         //拿到奖励
    WaitForWeb,                 //点击支付跳转到web
    WeChatIssue,                //登陆or支付By WeChat
}
/// <summary>
/// Wraps a string array in one named field so the array can be handled as a single value; like any
/// reference field of a struct, list is null in a default instance.
/// </summary>
public struct UnionGoodsIosGoodsIdList
{
    public string[] list;
}
/// <summary>
/// Values are grouped by hand: 0–3 for the first group and 101–120 for the next, with gaps such as
/// 102 and 105, while Samsung = 215 is declared ahead of 201 and 213, so declaration order is not
/// value order and an int in a gap casts to an unnamed value.
/// </summary>
[System.Serializable]
public enum UnionGoodsPayType
{
    None = 0,
    Alipay = 1,					//支付宝网页
    Wechat = 2,					//微信
    IosIAP = 3,					//IAP

	Baidu = 101,
	Kugou = 104,
	Wandoujia = 107,
	Iapppay = 108,
	UC = 109,
	Midas = 110,
	Lenovo = 111,
	U360 = 112,
	Xiaomi = 113,
	Oppo = 114,
	Vivo = 115,
	Huawei = 116,
	Coolpad = 117,
	Meizu = 118,
	Qianbao = 119,
	AliPlatform = 120,
	Samsung = 215,

	//渠道包
	Baidu_2 = 201,
	Xiaomi_2 = 213,
}
/// <summary>
///  小广播公告 类型
/// </summary>
public enum BROADCASTTYPE
{
    /// <summary>
    /// Only 5, 7 and 100 have names, so the default value 0 of a field of this type matches none of
    /// them.
    /// </summary>
    BROADCASTTYPE_BONUS = 5,         //当你不知道说什么好的时候, 发个红包吧. 
    BROADCASTTYPE_TankActivity = 7,           //火箭解封
    BROADCASTTYPE_SysNotice = 100,    //系统公告
}
public enum HallViewActionType
{
    /// <summary>
    /// The only member starts at 1, so a default (zero) value of this type has no name.
    /// </summary>
    HallView_User_Register = 1,     //用户注册
}
/// <summary>
/// Ravine and Shark number Init through ClenState as 0–4, while JinHua inserts BetEndState at 2 and
/// pushes ClenState to 5; InitWaiting is 10 in all three, so the same raw number can mean a
/// different state in each game.
/// </summary>
public enum SmallGameRavineStateType
{
	Init = 0,
	BetState,
	PlayState,
	PrizeState,
	ClenState,
	InitWaiting = 10
}
public enum SmallGameJinHuaStateType
{
	Init = 0,
	BetState,
	BetEndState,
	PlayState,
	PrizeState,
	ClenState,
	InitWaiting = 10
}
public enum SmallGameSharkStateType
{
    Init = 0,
    BetState,
    PlayState,
    PrizeState,
    ClenState,
    InitWaiting = 10
}
public enum SmallGameLabaActionType
{
	Start,
	Stop
}
/// <summary>
/// Numbered 0–5 by position, so a new field of this type starts as init.
/// </summary>
public enum SmallGameLabaStatus
{
	init,
	ready,
	betting,
	playing,
	playingCanStop,
	showing
}
//再次定义结构体 等会直接序列化为json
[System.Serializable]
public struct SmallGameLabaPrizeLineList {
	/// <summary>
	/// Nests three levels: this array of lines, each line's id and array of points, and each
	/// point's x and y.
	/// </summary>
	public SmallGameLabaPrizeLine[] list;
}
//再次定义结构体 等会直接序列化为json
[System.Serializable]
public struct SmallGameLabaPrizeLine
{
	public string lineId;
	public SmallGameLabaPoint[] points;
}
[System.Serializable]
public struct SmallGameLabaPoint{
	public int x;
	public int y;
}
//考虑周全 方便调试
[System.Serializable]
public struct SmallGameLabaTestInfo{
	/// <summary>
	/// Apart from the nowPlat string array, every field is a value, so copying the struct copies
	/// all of them while both copies share the same nowPlat array.
	/// </summary>
	public SmallGameLabaStatus nowStatus;
	public int nowBetLineCount;
	public int nowBetTotal;
	public string[] nowPlat;
	public int nowUserCoin;
	public int nowUserLevel;
	public int nowUserPerLineBet;
	public int nowBetScore;
	public bool nowBetIsAuto;

	public bool isNowMainActionAvialable;
	public SmallGameLabaActionType nowMainActionType;
	public int durationForFixPlaying;
    //应该有一个用户在线数
    public int nowUserCount;
}

/// <summary>
/// data is typed as a plain string, so anything structured inside it stays text until it is parsed
/// again.
/// </summary>
public struct ServerBankSimpleResult
{
    public int code;
    public string msg;
    public string data;
}

namespace Spine
{
    public enum MixPose
    {
        Setup,
        Current,
        CurrentLayered
    }

    public enum MixDirection
    {
        In,
        Out
    }

    /// <summary>
    /// Extends IUpdatable, declared further down in the same namespace, so an implementer supplies
    /// both Update() and the read-only Order.
    /// </summary>
    public interface IConstraint : IUpdatable
    {
        int Order { get; }
    }

    public enum SpacingMode
    {
        Length,
        Fixed,
        Percent
    }

    /// <summary>
    /// PositionMode lacks SpacingMode's Length member, so Fixed and Percent are 1 and 2 in
    /// SpacingMode but 0 and 1 here.
    /// </summary>
    public enum PositionMode
    {
        Fixed,
        Percent
    }

    public enum RotateMode
    {
        Tangent,
        Chain,
        ChainScale
    }
}

namespace CI.HttpClient
{
    public enum HttpAction
    {
        Delete,
        Get,
        Patch,
        Post,
        Put
    }

    public enum ContentReadAction
    {
        Multi,
        ByteArray,
        Stream
    }

    public enum HttpCompletionOption
    {
        AllResponseContent,
        StreamResponseContent
    }

    /// <summary>
    /// An implementation has to provide the stream reader, the byte-array reader, the length and
    /// the content type together with ContentReadAction, whichever form it actually holds.
    /// </summary>
    public interface IHttpContent
    {
        ContentReadAction ContentReadAction { get; }

        long GetContentLength();

        string GetContentType();

        System.IO.Stream ReadAsStream();

        byte[] ReadAsByteArray();
    }
}

namespace CI.HttpClient.Core
{
    /// <summary>
    /// Work arrives as a parameterless Action; nothing in the interface fixes when or where a
    /// queued action is invoked, so that is up to the implementer.
    /// </summary>
    public interface IDispatcher
    {
        void Enqueue(System.Action action);
    }
}

/// <summary>
/// Only the first member is pinned to 0; the rest follow by position up to SollaRenUserNeedTotorial
/// = 9, so inserting one renumbers those after it.
/// </summary>
public enum UserSignRecorderType
{
    IsFinishPKPromoWithTicket = 0,					/// 完成PK优惠卷比赛
    IsFinishFirstFishPoolIntro,						/// 完成第一次双枪模式比赛
    IsFinishFirstFishPoundIntro,					/// 完成捕猎模式比赛
    IsFinishDiamondGunIntro,						/// 完成钻石枪介绍
    IsUserPassedIDVerify,							/// 实名验证
    IsFinishFirstVoucherIntro,						/// 完成第一次代金卷教程
    IsFinishSevenDialSevenBoxIntro,					/// 完成七福转盘
    IsFinishFirstOfflineSailingSetting,				/// 完成托管最大值设置（需要周年）
    SollaRenIsTotorialFinished,						/// 公测后的引导 是否完成
    SollaRenUserNeedTotorial,						/// 公测后的引导 是否新人
}

[System.Serializable]
public enum BossSystemStatus
{
    Idle,
    TimeDown,
}

[System.Serializable]
public struct SevenDialStorageInfo
{
    public int dialVersion;
    public int docVersion;
    public SevenDialPanelInfo[] dialData;
    public string[] docData;
}

[System.Serializable]
public struct SevenDialSignInfo
{
    public string time;
    public int status;
}

[System.Serializable]
public struct SevenDialSignInfoList
{
    public SevenDialSignInfo[] list;
}

[System.Serializable]
public struct SevenDialPanelInfoList
{
    public SevenDialPanelInfo[] list;
}

/// <summary>
/// The general wrapper for a bare string array; the other list structs here follow the same
/// one-field pattern with their own element type.
/// </summary>
[System.Serializable]
public struct StringList
{
    public string[] list;
}


public enum UserTaskAction
{
    OpenBag = 0,                // 打开仓库
    OpenItemExchange = 1,       // 打开道具兑换
}
/// <summary>
/// Values are set by hand without a Flags attribute, and NewbeeFinishTutorial is 5, which is 4 | 1,
/// so a bit test such as (value &amp; 4) != 0 is true for both 4 and 5, while equality tells them
/// apart; the default 0 has no name.
/// </summary>
public enum UserTaskSign
{
    OpenBagWhenHasTorpedo = 0x2,        //鱼雷数量大于0时，点击仓库
    NewbeeNeedTutorial = 0x4,           //新手引导-第一次需要引导 
    NewbeeFinishTutorial = 0x5,         //新手引导-已经引导完成
}


/// <summary>
/// UI 开关
/// </summary>
[System.Serializable]
public struct UIActiveInfo
{
    /// <summary>
    /// Unity serializes this array, so its GameObjects can be assigned in the Inspector wherever
    /// the struct is a serialized field of a component.
    /// </summary>
    public GameObject[] uiList;
}

/// <summary>
/// UI 预设
/// </summary>
[System.Serializable]
public struct UIPrefabSetting
{
    public GameObject UISlefFish;
}


/// <summary>
/// 鱼阵 结构
/// </summary>
[System.Serializable]
public struct SimpleFishFormationInfo
{
    public string fishId;
    public SWS.PathManager path;
    public int count;
    public float speed;
    public float delay;
}
[System.Serializable]
public struct TopRewardDetailInfo
{
    public int startIndex;          //开始 - 名次
    public int endIndex;            //结束 - 名次
    public IdWithCount reward;      //奖励
}

namespace Zalretec
{
    public enum TRSocketMessageType
    {
        StartNetTimeOut         //网络超时
    }
    /// <summary>
    /// TRSocket服务器消息分发委托.
    /// </summary>
    public delegate void TRSocketOnTriggerMessageDelegate(TRSocketMessage msg);
}

public enum SystemStatus
{
	Loading,
	Login,
	Lobby,
	Game,
	Transfer,
	Bank,
	Tutorial,
	SignupPK,
	FishPool,
	SmallGame,
}
public enum SystemGameStatus
{
	InitEnvironment,
	InitShip,
	InGame,
	GameGetGameServer
}
public enum SystemLobbyStatus
{
	Idle,
	InitEnvironment,
	Tutorial,
	DailyPopup,
	InLobby,
    LobbyGetGameServer
}
public enum SystemLoadingStatus
{
	Idle,
    CheckNetConnection,             //测试网络状况
    NetConnenctionFail,             //网络差，重新测试
    CheckVersion,                   //版本检测 锁定ip
    CheckSettings,                  //检查更新内容 - 附带权重分配
    LoginNotice,                    //登陆公告
}
public enum SystemLoginStatus
{
	Idle,
	GetGameServer,		// 获取 GameServerIP:PORT
	NoGameServer,		// 没有 GameServerIP:PORT
	ConnectToServer,	// 请求连接
	ConnectTimeOut,		// 连接超时
	ConnectFail,		// 连接失败
	LoginUser,			// 登录
	PCLoginFail,		// 大厅登录失败 - 设备强占
	LowVersion,			// 版本太低 
    GetAuth,            // 验证
}

public enum SystemTransferStatus
{
	Init,				// 初始化
	LoginServer,		//ip:port - > loginserver
	GameServer,			//ip:port - > LoginResponse.bIsRegisterSyn = 0 -> gameserver
	Transfer,			//ip:port - > LoginResponse.bIsRegisterSyn = 1 -> transfer
}

public enum SystemSignupPKStatus
{
	Idle,
	Waiting,
	Lockdown,
	Done
}
public enum SystemFishPoolStatus
{
	Idle,
	InPool
}

/// <summary>
/// Names overlap with SystemStatus but numbers do not: Bank is 4 here and 5 there, SmallGame is 10
/// here and 9 there, because this enum has no Transfer and adds GamePK and OldFishPool.
/// </summary>
public enum SystemSceneType {
	Loading,
	Login,
	Lobby,
	Game,
	Bank,
	Tutorial,
	SignupPK,
	GamePK,
	FishPool,
    OldFishPool,
    SmallGame
}
/// <summary>
/// Five pool kinds numbered 0–4; FishPool here is 0 while SystemStatus.FishPool is 8, so a shared
/// name is not a shared value.
/// </summary>
public enum SystemPoolType {
	FishPool,
	BulletPool,
	ParticlePool,
    AnimationPool,
	UIPool,
}

/// <summary>
/// The only member is 0, so every default field of this type is Normal.
/// </summary>
public enum WeaponType
{
    Normal = 0
}

/// <summary>
/// A default instance reads as result 0, the documented fail code, with error null.
/// </summary>
public struct WebTransActionResult {
	/// <summary>
	/// 0: fail;
	/// 1: success;
	/// 2: error;
	/// </summary>
	public int result;
	public string error;
}

/// <summary>
/// 系统银行状态
/// </summary>
public enum SystemBankStatus
{
    CheckPassStatus = 0,                 // 银行密码验证状态
    ForceModifyPass = 1,                 // 强制修改银行密码
    InBank = 2,                          // 银行密码校验结束
    ServerResponseError = 3,             // 服务器响应错误
}
/// <summary>
/// 系统分线配置
/// </summary>
[System.Serializable]
public struct SystemBranchSetting
{
    /// <summary>
    /// Each Tooltip shows its text in the Unity Inspector; all fields are bools or ints, so a
    /// default instance has every switch off and both counts at 0.
    /// </summary>
    [Tooltip("是否显示系统公告")]
    public bool allowSystemBroadcast;

    [Tooltip("是否显示世界发言")]
    public bool allowWorldSpeaker;

    [Tooltip("是否显示鱼雷消息")]
    public bool allowScreenBarrage;

    [Tooltip("最大可激活机器人数量")]
    public int maxRobotCount;

    [Tooltip("不可后退的炮台值")]
    public int maxFrozeGunValue;

    [Tooltip("炮台值是否绑定用户等级")]
    public bool gunValueBindToUserLevel;

    [Tooltip("进入房间是否需要预查询")]
    public bool intoShipNeedCheck;

    [Tooltip("活动是否默认显示公告")]
    public bool promoEventsDefaultShowNotice;

    [Tooltip("需要TD统计用户数据")]
    public bool needSendUserActionTD;

    [Tooltip("需要身份验证")]
    public bool needIdVerify;
}

[System.Serializable]
public struct UserItem
{
    public string itemId;
    public string name;
    public string desc;
}

[System.Serializable]

public struct UserOneTaskCategoryList
{
    /// <summary>
    /// The blank line between the attribute and this struct does not matter; Serializable still
    /// applies to it.
    /// </summary>
    public UserOneTaskCategory[] list;
}

[System.Serializable]
public struct UserOneTaskList
{
    public UserOneTask[] list;
}

public enum TopBoardDayType
{
    /// <summary>
    /// NewUser starts at 1 and ItemUseSale to PKMatch follow as 2–5; AllTorpedo jumps to 7, so 6
    /// and the default 0 have no name.
    /// </summary>
    NewUser = 1,						/// 新手
    ItemUseSale,						/// 话费大作战
    ItemGive,							/// 鱼雷赠送
    MostCoin,							/// 猎币排名
    PKMatch,							/// PK赛排名
    AllTorpedo = 7,						/// 鱼雷总榜
    CharmNumber = 8,					/// 魅力值
}

public enum ShopViewType
{
    Idle = 0,
    Coin,
    CoinIAP,
    Diamond,
    Vip,
    Package,
}

[System.Serializable]
public struct ServerSkillInfo
{
    public int ts;
    public int diamond;
    public string itemId;
    public string desc;
    public int server;      // 鱼雷所需等级 0 ~ 5
    public int renew;       // 0 ~ 1
    public int asSwitch;    // 0 ~ 1
}

public enum TorpedoType
{
    /// <summary>
    /// Each Level member's value equals its digit, so an int from 0 to 5, the range given for
    /// ServerSkillInfo.server, casts straight to the matching member and -1 to None.
    /// </summary>
    None = -1,
    Level0 = 0,
    Level1 = 1,
    Level2 = 2,
    Level3 = 3,
    Level4 = 4,
    Level5 = 5,
}

[System.Serializable]
public struct ServerSkillInfoList
{
    public ServerSkillInfo[] infos;
}

[System.Serializable]
public struct ServerTopBoardInfo
{
    public int sort;
    public string nickName; 
    public int vip;
    public int value;
    public int avatar_index;
}

[System.Serializable]
public struct ServerTopBoardInfoList
{
    public ServerTopBoardInfo[] infos;
}

public enum SkillType
{
    Lock = 0,
    Auto = 1,
    Mutiple = 2,
    Torpedo = 3,
    Rage = 4,
    Diamond = 5,
    LimitBuff = 6,
    /// <summary>
    /// DiamondGun is an alias for Diamond, so both are 5; ToString on 5 may return either name, and
    /// one switch cannot hold a case for each.
    /// </summary>
    DiamondGun = Diamond,
    /// <summary>
    /// These four share one line but each gets its own value, 7, 8, 9 and -1, and Triple then jumps
    /// to 100.
    /// </summary>
    LightingBullet = 7, CrazyBullet = 8, MakeCrazy = 9, Unkown = -1,
    Triple = 100,
}

public enum SkillStatus
{
    Locked = 0,
    Enabled = 1,
    Disabled = 2,
    OnSelected = 3,
    OnCooldown = 4,
    /// <summary>
    /// The aliases below reuse the five base values: Lock = 0, Preview and Simplify = 1, Disable =
    /// 2, Actived = 3, ActiveStarted = 4; a value with several names may print as any of them, and
    /// a switch cannot list two names for one value.
    /// </summary>
    Lock = Locked,
    Disable = Disabled,
    Actived = OnSelected,
    ActiveStarted = OnCooldown,
    Preview = Enabled,
    Simplify = Enabled,
}

public enum SoundEffectType
{
    NormalButton = 0,
    GetCoin = 1,
    Fire = 2,
    Torpedo = 3,
    LargeFishDead = 4,
    Warning = 5,
    Rage = 6,
}


[System.Serializable]
public struct ServerMailInfo
{
    public string id;
    public string sendName;
    public string sendUserId;
    public string sendPuid;
    public string recName;
    public string recUserId;
    public string betweenTime;
    public int isRead;
    public int isGet;
    public string items;
    public int coin;
    public int diamond;
    public string emailTitle;
    public string emailContent;
    public int mailType; // 0:普通邮件;1:系统奖励;2兑换奖券3PK赛事奖励
}

[System.Serializable]
public struct ServerRequestInfo
{
    public string id;
    public int reqType;
    public string fromPuid;
    public string fromUserName;
    public int fromVip;
    public int fromAvatar;
}

[System.Serializable]
public struct ServerRequestList
{
    public ServerRequestInfo[] requestList;
}
[System.Serializable]
public struct ServerFriendInfo
{
    public string id;
    public string friendPuid;
    public string friendUserName;
    public int friendVip;
    public int friendAvatar;
    public int friendCoin;
    public int friendCharm;
}
[System.Serializable]
public struct ServerFriendsList
{
    public ServerFriendInfo[] friendsList;
}

public struct ServerMailList
{
    public ServerMailInfo[] mail_list;
}
/// <summary>
/// 弹框 信息
/// </summary>
public struct ServerMailItemList
{
    public IdWithCount[] items;
}

[System.Serializable]
public struct ServerUserItem
{
    public string propId;
    public string propName;
    public int count;
}

[System.Serializable]
public struct ServerUserItemList
{
    public ServerUserItem[] item_user;
}


[System.Serializable]
public struct ServerSceneInfo
{
    public int type;
    public string name;
    public int minGunValue;
    public int maxGunValue;
    public int gunRatio;
}

[System.Serializable]
public struct ServerSceneInfoList
{
    public ServerSceneInfo[] list;
}

[System.Serializable]
public struct ServerBatteryInfo
{
    public int battery_index;
    public string battery_name;
    public string battery_date;
    /// <summary>
    /// Each price is a WeaponViewShopItemPrice whose price_value is itself an IdWithCount array, so
    /// one battery can hold several prices, each with several entries.
    /// </summary>
    public WeaponViewShopItemPrice[] battery_price;
    public int battery_rate;
}

[System.Serializable]
public struct ServerBatteryInfoList
{
    public ServerBatteryInfo[] list;
}

[System.Serializable]
public struct VIPInfo
{
    public string id;
    public int index;
    public string name;
    public int chargeNeed;
    public string coverImage;
    /// <summary>
    /// benefit and the two prize arrays are separate arrays; nothing in the struct ties their
    /// lengths together.
    /// </summary>
    public string[] benefit;
    public IdWithCount[] actPrizeList;
    public IdWithCount[] actProPrizeList;
}

/// <summary>
/// VIP 服务器信息
/// </summary>
[System.Serializable]
public struct VIPInfoes
{
    public VIPInfo[] vipInfoList;
}

/// <summary>
/// 炮台升级服务器信息
/// </summary>
public struct WeaponViewInfoList
{
    public WeaponViewInfo[] list;
}

[System.Serializable]
public struct WeaponViewInfo {
    public string id;
    public string name;
    public string desc;
    public string iconName;
    public int relatedToBatteryIndex;
    public bool isBaseView;
    public string version;
    public BatteyWeaponSetting[] weaponSetting;
}

public struct OpenPackagePriceInfo {
    public string priceDesc;
    public int gemCost;     // 单位 方糖
}

[System.Serializable]
public struct WeaponUpgradeInfo
{
    public int needGunValue;
    public int needDiamond;
    public int resultGunValue;
    public float pvpAddition;   // pvp赛事分数
    public int coinPrize;
}

[System.Serializable]
public struct WeaponUpgradeInfoes
{
    public WeaponUpgradeInfo[] weaponUpgradeInfoList;
}

[System.Serializable]
public struct WeaponViewShopItemPrice
{
    public string price_id;
    public string price_title;
    public IdWithCount[] price_value;
    public string price_promotion;
}

[System.Serializable]
public struct WeaponViewShopItemList
{
    public WeaponViewShopItem[] list;
}

[System.Serializable]
public struct WeaponViewOwnItem
{
    public string skin_id;
    public string skin_pojo_id;
    public bool is_equiped;
    public bool is_active;
    /// <summary>
    /// expire_date is kept as a string beside the bool is_permanent, so the struct itself holds no
    /// parsed date.
    /// </summary>
    public string expire_date;
    public string price_id;
    public bool is_permanent;
}

[System.Serializable]
public struct WeaponViewOwnItemWithStatus
{
    public int status;
    /// <summary>
    /// skin_info is a struct, so it is stored inline and copied whole with the outer value.
    /// </summary>
    public WeaponViewOwnItem skin_info;
}

[System.Serializable]
public struct WeaponViewOwnItemWithStatusList
{
    public WeaponViewOwnItemWithStatus[] list;
}

[System.Serializable]
public struct WeaponViewOwnItemList
{
    public WeaponViewOwnItem[] list;
}

[System.Serializable]
public struct PKSettleReward
{
    public string name;
    public int gunValue;
    public string iconName;
    public string desc;
}

[System.Serializable]
public struct UserExpendRankInfoList
{
    public UserExpendRankInfo[] list;
}

public enum WindowType
{
    /// <summary>
    /// Explicit values run 0–19 without gaps in declaration order.
    /// </summary>
    UpgradeWindow = 0,
    BagWindow = 1,
    LotteryWindow = 2,
    ChatWindow = 3,
    SettingWindow = 4,
    ArchiveWindow = 5,
    ShopWindow = 6,
    MailBox = 7,
    RecordBox = 8,
    TopBoardDayBox = 9,
    FriendWindow = 10,
    PVPFastWindow = 11,
    PVPGrandWindow = 12,
    BatteryManager = 13,
    MartWindow = 14,
    BindPhoneWindow = 15,
    EventsWindow = 16,
    FishPoolWindow = 17,
    FishPoundWindow = 18,
    ExpendRank = 19,
}

/// <summary>
/// UI技能使用回调委托
/// </summary>
/// <param name="skill">触发来源</param>
/// <param name="type">技能类型</param>
/// <param name="list">触发信息</param>
public delegate void SkillOnClick(UISkill skill, SkillType type, params object[] list);

/// <summary>
/// Idle is 0, so a default field starts idle; Enter, Update and Exit follow as 1–3.
/// </summary>
public enum StateInState
{
    Idle = 0,
    Enter = 1,
    Update = 2,
    Exit = 3,
}

/// <summary>
/// 状态控制器的事件处理委托
///
/// 提供选定状态时状态转移管理
/// </summary>
public delegate void StateOnStatusDelegate();

public enum UniWebViewOrientation
{
    Portrait = 0,
    LandScape = 1,
}

public enum UniWebViewTransitionEdge
{
    /// <summary>
    /// None is 0, so a default field of this type means no edge; the four edges are 1–4.
    /// </summary>
    None = 0,
    Top = 1,
    Left = 2,
    Bottom = 3,
    Right = 4,
}

namespace AnimationOrTween 
{
    /// <summary>
	/// Which way to play the animation.
	/// </summary>

    public enum Direction
    {
        /// <summary>
        /// The sign carries the direction, -1 reverse and 1 forward, with Toggle at 0 as the
        /// default.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
	/// What to do after the animation completes.
	/// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Uses the same signs as Direction, -1 on the reverse side and 1 on the forward side, with
        /// DoNotDisable at 0.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    /// <summary>
	/// What to do when the panel gets enabled
	/// </summary>

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }
}

/// <summary>
/// The flags sit in bits 24–26 and can be OR-ed together, for example FlipX | Rot90 = 0x01000000 |
/// 0x04000000 = 0x05000000, leaving the low 24 bits clear.
/// </summary>
[System.Flags]
public enum tk2dTileFlags {
    None = 0,
    FlipX = 1 << 24,
    FlipY = 1 << 25,
    Rot90 = 1 << 26
}
namespace Spine 
{
	public enum BlendMode {
		Normal, Additive, Multiply, Screen
	}

	public enum TextureWrap {
		MirroredRepeat = 0, ClampToEdge = 1, Repeat = 2
	}

	public interface TextureLoader {
		/// <summary>
		/// Load receives the atlas page together with a path, and Unload gets the texture back only
		/// as object, untyped.
		/// </summary>
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}

	public interface IUpdatable
	{
		void Update();
	}

	/// Determines how a pose is mixed. Usually before keys or constraints are applied in the second iteration of the apply pose method.
	[System.Flags]
	public enum TransformMode
	{
		/// Bones are overriden by the constraint or keys.
		Normal = 0,
		/// Bones stay the same, only translation may happen.
		OnlyTranslation = 7,
		/// Bones stay the same, translation and rotation may happen.
		NoRotationOrReflection = 1,
		/// Scale in X and Y are not changed, bones may be translated and rotated.
		NoScale = 2,
		/// Reflection is discarded, scale and rotate in X and Y, possibly translate.
		NoScaleOrReflection = 6
	}

	public interface IHasRendererObject
	{
		/// <summary>
		/// Typed as object, so a caller has to know the concrete renderer type before using it.
		/// </summary>
		object RendererObject { get; }
	}
}

namespace Unity.IO.Compression {

    /// <summary>
    /// internal, so only code in the same assembly can use it; its three values are set explicitly
    /// to 0–2.
    /// </summary>
    internal enum BlockType { Uncompressed = 0, Static = 1, Dynamic = 2 }
    /// <summary>
    /// Settings to use when compressing
    /// </summary>
    public enum CompressionMode
        : int
    {
        // Decompresses a stream
        Decompress = 0,

        // Compresses a stream.
        Compress = 1
    }
}

namespace Spine.Unity
{
    public interface IHasSkeletonDataAsset
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
    }

    public interface IHasSkeletonComponent
    {
        ISkeletonComponent SkeletonComponent { get; }
    }

    public interface IHasSkeletonRenderer
    {
        SkeletonRenderer SkeletonRenderer { get; }
    }

    /// <summary>
    /// Declares its own SkeletonDataAsset instead of extending IHasSkeletonDataAsset, so
    /// implementing this interface does not make a type an IHasSkeletonDataAsset; one public
    /// property satisfies both when a type lists both.
    /// </summary>
    public interface ISkeletonComponent
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }

    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }

    public interface ISkeletonAnimation
    {
        /// <summary>
        /// All three events use UpdateBonesDelegate, declared below, whose single parameter is an
        /// ISkeletonAnimation.
        /// </summary>
        event UpdateBonesDelegate UpdateLocal;
        event UpdateBonesDelegate UpdateWorld;
        event UpdateBonesDelegate UpdateComplete;
        Skeleton Skeleton { get; }
    }

    /// <summary>
    /// Arrays are reference types, so copying this struct copies vertexCount and the meshGenerator
    /// reference but shares the same vertex, uv and color arrays.
    /// </summary>
    public struct MeshGeneratorBuffers
    {
        public int vertexCount;
        public Vector3[] vertexBuffer;
        public Vector2[] uvBuffer;
        public Color32[] colorBuffer;
        public MeshGenerator meshGenerator;
    }
    /// <summary>
    /// The buffers arrive by value: writing into the arrays' elements reaches the shared arrays,
    /// but assigning a new array or count to the parameter changes only the callback's copy.
    /// </summary>
    public delegate void MeshGeneratorDelegate(MeshGeneratorBuffers buffers);

    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);
}

namespace tk2dRuntime
{
    /// <summary>
    /// An optional interface that is invoked when a sprite collection or font
    /// has been modified at runtime. The invocation occurs via an explicit request 
    /// from the object that is using the sprite collection.
    /// 
    /// This is necessary to make sure the sprites in the sprite collection are 
    /// using the correct material in the Editor, otherwise a lot of unnecessary 
    /// build calls will be made. 
    /// </summary>
    public interface ISpriteCollectionForceBuild
    {
        /// <summary>
        /// Queries whether the specified sprite collection is used internally by
        /// the instance implementing this interface.
        /// </summary>
        /// <returns>True if the sprite collection is used internally, otherwise false.</returns>
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);

        /// <summary>
        /// Forcibly refreshes the sprite collection. This method should not
        /// be called by the user, as it is called internally.
        /// </summary>
        void ForceBuild();
    }
}
