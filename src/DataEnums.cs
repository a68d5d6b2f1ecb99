/// <summary>
/// Enumerations that name fixed choices across the client: friend and mail views, login platforms
/// and progress steps, network message kinds, scene kinds, saved preference keys, fish-pool actions
/// and more. Most members take implicit values counted from zero in declaration order, so inserting
/// or reordering a member changes the number of every later member. Several enums give a second
/// name to an existing value, and a few set explicit numbers that leave gaps.
/// </summary>
public enum FriendViewType
{
    Friend,
    /// <summary>
    /// Normal is an alias of Friend, so both are 0; when .NET formats a value that several names
    /// share, which name it returns is not specified, so compare values rather than ToString
    /// output.
    /// </summary>
    Normal = Friend,
    Message,
    Request,
    AddFriend,
    ItemBox,
}

internal enum GUA_SendSpicalMessageStatus
{
    Idle,
    Working,
}

public enum GameCenterHttpClientParamType
{
    IsPost,
    PostData,
    TimeOut,
    DownloadBlockSize,
}

public enum GameCenterLoadingStatus
{
    /// <summary>
    /// Entrance, not Idle, is 0, so a field of this type that is never assigned reads as Entrance;
    /// the same holds for GameCenterLoginStatus below.
    /// </summary>
    Entrance,
    Idle,
    CheckVersion,
    CheckSetting,
    FinishLoading,
}

public enum GameCenterLoginStatus
{
    Entrance,
    Idle,
    PcPrepare,
    CheckVersion,
    LoginNotice,
    LoginPrepare,
    LoginInterface,
    SmsLoginInterface,
    LoginUser,
    ConnectUser,
    GetUserInfo,
    QueryAuth,
    IdVerify,
}

public enum GameControlPingStatus
{
    Idle,
    Active,
    Start,
    Done,
}

public enum GameWebViewType
{
    Null,
    SmallGame,
    WebEvent,
}

public enum GoToPvpStatus
{
    NotGoingPVP,
    OnGotoPVP,
    AlreadyInPVP,
}

internal interface IBoard
{
    void SetText(string str);
    string GetText();
}

public enum InternalActionType
{
    NoAction,
    OpenMarketCoin,
    OpenMarketDiamond,
    OpenUserBag,
    OpenPVENewbee,
    OpenPVEMiddle,
    OpenPVEPro,
    OpenPVPFast,
    OpenPVPMaster,
    OpenBatteryUpgrade,
    OpenSetting,
    OpenMail,
    OpenTopboard,
    OpenPVETop,
    OpenPromoEvents,
    OpenPromoEventsNotice,
    /// <summary>
    /// These four names are aliases: PromoEvents and ShowTableEvent equal OpenPromoEvents (14), and
    /// PromoEventsNotice and TableMessageEvent equal OpenPromoEventsNotice (15), so a switch can
    /// carry only one case label per value.
    /// </summary>
    PromoEvents = OpenPromoEvents,
    PromoEventsNotice = OpenPromoEventsNotice,
    ShowTableEvent = OpenPromoEvents,
    TableMessageEvent = OpenPromoEventsNotice,
}

public enum LobbyLayoutActionType
{
    None,
    Match,
    PK,
    Normal,
    FishPool,
    GamePage,
    Game,
    WebGame,
    WebPage,
    EventBox,
    GrandPix,
}

public enum LogType
{
    System,
    PostInBox,
    PostOutBox,
    HttpRequest,
}

public enum LoginInterfaceType
{
    /// <summary>
    /// The explicit values leave gaps: EvroTix is 0 and the others start at 10, so casting any
    /// other integer gives an unnamed value.
    /// </summary>
    EvroTix = 0,
    Fork = 10,
    ZhuiShu = 11,
    Five126 = 12,
}

/// <summary>
/// Every member has an explicit number, and declaration order does not follow it (QQ = 6 is
/// declared after Five126Visitor = 31); none repeats and they run up to 1004, so a new member needs
/// a number that is not yet used.
/// </summary>
public enum LoginPlatType
{
    System = 0,
    EvroTix = 1,
    SMS = 2,
    Visitor = 3,
    WeChat = 4,
    Mobile = 5,
    ZhuiShuVisitor = 21,
    Five126Visitor = 31,
    QQ = 6,
    WechatCode = 7,
    Baidu = 51,
    TencentWeChat = 52,
    TencentQQ = 53,
    Lenovo = 54,
    U360 = 55,
    XiaoMi = 56,
    Oppo = 57,
    Vivo = 58,
    Huawei = 59,
    Coolpad = 60,
    Meizu = 61,
    Qianbao = 62,
    AliPlatform = 63,
    Samsung = 64,
    Oppo_MJ = 91,
    Vivo_MJ = 92,
    Huawei_MJ = 93,
    SollaRenVisitor = 105,
    SollaRenQQ = 101,
    SollaRenWeibo = 102,
    SollaRenWeChat = 107,
    AppScan = 200,
    SollaRenTencentQQ = 1001,
    SollaRenTencentWechat = 1002,
    SollaRenVivo = 1003,
    SollaRenOppo = 1004,
}

public enum MailType
{
    SystemMail,
    FriendMail,
    /// <summary>
    /// All three extra names are aliases: MailFromSystem and PlatformMail are 0 like SystemMail,
    /// and MailFromFriend is 1 like FriendMail, so a value of 0 cannot tell system mail from
    /// platform mail.
    /// </summary>
    MailFromSystem = SystemMail,
    MailFromFriend = FriendMail,
    PlatformMail = SystemMail,
}

internal enum MatchState
{
    /// <summary>
    /// The values work as bit flags: HasSymbolAndMatch is 3, the bitwise OR of HasSymbol (1) and
    /// HasMatch (2), and no member is 0.
    /// </summary>
    HasSymbol = 1,
    HasMatch = 2,
    HasSymbolAndMatch = 3,
}

public enum MenuType
{
    SelectBattery,
    BatteryUpgrade,
    Chat,
    Setting,
    Exit,
}

public enum NetMessageType
{
    /// <summary>
    /// None of these members has an explicit number, so each value is its position from zero
    /// (TokenLogin 0, Login 1, IntoShip 2 and so on); appending at the end keeps every existing
    /// value unchanged.
    /// </summary>
    TokenLogin,
    Login,
    IntoShip,
    GetUserInfo,
    Shoot,
    ShootTorpedo,
    LockFish,
    RageFire,
    BulletHit,
    TorpedoHit,
    BatteryUpgrade,
    ItemList,
    LeftShip,
    Lottery,
    Buy,
    SignUpPvp,
    SignUpGrand,
    SignUpCancel,
    MailList,
    PvpGrandQuery,
    MailRead,
    MailGet,
    MailDelete,
    MailSend,
    ItemSale,
    ItemGive,
    UserGiveList,
    SkillUse,
    GetOnlinePrize,
    Chat,
    TopBoardDay,
    UserInfoUpdate,
    UserRequestList,
    UserFriendsList,
    UserAddFriend,
    UserRemoveFriend,
    UserRequestDeal,
    UserFindUser,
    LoginServer,
    LoginServerRegister,
    ConnectionHTTP,
    WeChatAuth,
    EvroTixOrder,
    EvroTixBuy,
    ModifyLoginPass,
    RoomCount,
    EvroTixUpdatePassword,
    TaskSign,
    QQAuth,
    SkillInfo,
    WorldSpeaker,
    OpenPackage,
    BankJoin,
    BankLeave,
    BankDeposit,
    BankDraw,
    BankCheckPassStatus,
    BankQuery,
    BankQuickModifyPass,
    SystemConfig,
    BatteryBuy,
    BatteryBuyByPriceId,
    BatteryExchange,
    MarketExchange,
    GetBriberyPrize,
    ForkAuth,
    DailyDialStatus,
    DailyDialRoll,
    PromoEventsInit,
    PromoEventDraw,
    PromoEventAction,
    PromoEventUpdate,
    GetHelpCoin,
    SollaRenBuy,
    GetVipDayPrize,
    GetVipUpPrize,
    RoomCountNew,
    PKMatchCheckTickets,
    PKMatchSignup,
    PKUserJoinReady,
    PKSignupCancel,
    GetUserOwnWeaponViewList,
    GetWeaponViewMarket,
    BuyWeaponView,
    ChangeWeaponView,
    PKSkillUse,
    JackPool,
    FishPoolInit,
    FishPoolAction,
    CheckEventBoxStatus,
    OpenEventBox,
    EquipTorpedo,
    FishPoolUpgrade,
    Ping,
    ItemExchangeQuery,
    ItemExchange,
    ItemExchangeList,
    VoucherUpdate,
    ItemExchangeShopList,
    FishPoundInit,
    FishPoundNew,
    FishPoundFeedOne,
    FishPoundFeedAll,
    FishPoundSale,
    FishPoundUpgrade,
    PasstiveUpdate,
    SkillCancel,
    NewbeePromotionInit,
    NewbeePromotionOpera,
    IntoShipCheck,
    SwitchSceneNotify,
    SollaRenIosPayMoney,
    SollaRenGoodsList,
    SollaRenGetOrder,
    SmallGameInto,
    SmallGameLeft,
    SmallGameSlotMachinesInit,
    SmallGameSlotMachinesBet,
    SmallGameSlotMachinesBetCancel,
    BankCharmDial,
    CharmGift,
    LobbyQuickModifyPass,
    BindWechatState,
    SimplifyFastRegister,
    UserExpandRank,
    SollaRenGetSecondPasswordStatus,
    SollaRenSetSecondPassword,
    SollaRenChangeSecondPassword,
    RechargePackage,
    OpenJPStar,
    UpdateJPStar,
    SevenDialInit,
    SevenDialStatus,
    SevenDialRoll,
    SevenDialMakeup,
    SevenDialOpenSeven,
    SevenDialOpenLast,
    UserOffTable,
    UserBackTable,
    SmallGameLabaInit,
    SmallGameLabaBet,
    OfflineSalingInit,
    OfflineSalingSet,
    SmallGameSharkInit,
    SmallGameSharkBet,
    SmallGameSharkBetAll,
    SmallGameSharkBanker,
    SmallGameRavineInit,
    SmallGameRavineBet,
    SmallGameRavineBanker,
    GameUserCount,
    GetBCYUrl,
    TokenLoginDroid,
    SmallGameJinhuaInit,
    SmallGameJinhuaBet,
    SmallGameJinhuaBanker,
    BCYCourse,
    TaskInit,
    TaskDraw,
    TorpedoHitSingle,
    TomorrowPrizeStatus,
    TomorrowPrizeDraw,
    WeekCardStatus,
    NewVipData,
    NewVipRec,
    NewVipDoc,
}

public enum NewGuideType
{
    Idle,
    NewGuide1,
    NewGuide2,
    NewGuide3,
    NewGuide4,
    NewGuide5,
    NewGuide6,
    NewGuide7,
}

public enum NewbeePromotionEventType
{
    Login,
    Mission,
}

public enum OnlinePrizeStatus
{
    Idle,
    Cooldown,
    Ready,
    Finish,
}

/// <summary>
/// This enum has the same member names and values as NewGuideType, Idle at 0 through NewGuide7 at
/// 7, but the two are separate types, so converting between them needs a cast.
/// </summary>
public enum PKDemoIndex
{
    Idle,
    NewGuide1,
    NewGuide2,
    NewGuide3,
    NewGuide4,
    NewGuide5,
    NewGuide6,
    NewGuide7,
}

public enum PKFishDeadHpType
{
    Heal,
    Hit,
    HitAll,
}

public enum PVPGameType
{
    PK,
    PVPGrand,
}

public enum PathControlType
{
    NormalGame,
    PKGame,
    TestIssue,
}

public enum PaymentType
{
    IAP,
    General,
}

public enum PoolFishActionType
{
    Birth,
    Feed,
    GrownUp,
    EarnMoney,
    Equip,
    Sale,
    ChangeName,
    ChangeMark,
}

public enum PoolFishMotionType
{
    Normal,
    Lazy,
    Active,
}

public enum PoolFishUpdateStaus
{
    Add,
    Remove,
    Change,
    CanGrownUp,
    Grownup,
    CanEarnMoney,
    GetOld,
    SpeedUp,
    NameChanged,
    MarkChanged,
}

public enum PopupWindowType
{
    SevenBox,
    EventBox,
}

public enum PrefsSettingKey
{
    MainDomain,
    WechatPublicService,
    SoundMusicOn,
    SoundEffectOn,
    StoreUserName,
    StoreUserPass,
    IsStoreUserInfo,
    OrderCheckList,
    StoreMid,
    StoreSid,
    SoundBulletOn,
    PvpGrandPrizeMinGunValue,
    PreDiamondCostCoin,
    PvpInfoJSON,
    MarketInfoJSON,
    ServerAddress,
    LotteryInfoJSON,
    LastOpenFirstCharge,
    BatteryUpgradeInfoJSON,
    UserLevelInfoJSON,
    StoreUserAuth,
    VipInfoJSON,
    LocalEventsReaded,
    LoginNoticeVersion,
    IsUserAutoLogin,
    UserAutoLoginType,
    BossComingList,
    NewBossComingList,
    AllowSystemBroadcastInLobby,
    NewbeeGiftList,
    ItemInfoList,
    WeaponViewInfoList,
    PKSkillInfoList,
    PKSceneTypeListString,
    UserSignRecorder,
    SollarenSign,
    GeTuiCID,
    UserLevelExp,
    LastLoginPlatType,
    UserLastSceneType,
    SaveBankSecondPass,
    SimplifyUpdateVersionLastLoginType,
    SevenDialLocalData,
    OfflineSalingLocalData,
    NewVIPLocalData,
}

/// <summary>
/// Unity serializes enum fields by their integer value, so reordering the members of these
/// serializable enums changes what stored values mean.
/// </summary>
[System.Serializable]
public enum PromoEventImageSize
{
    FullSize,
    ThridSize,
}

[System.Serializable]
public enum PromoEventType
{
    PublicNotice,
    VisiteWebsite,
    InternalAction,
    DrawReward,
    HotNotice,
    /// <summary>
    /// ShowNotice is an alias of PublicNotice, both 0.
    /// </summary>
    ShowNotice = PublicNotice,
}

[System.Serializable]
public enum PuppetIdentifier
{
    OriginalVersion,
    ArcadeVersion,
    ThousandVersion,
    ClassVersion,
    CLI005Version,
    CLI006Version,
    CLI007Version,
    CLI008Version,
    CLI009Version,
    CLI010Version,
    CLI011Version,
    CLI012Version,
    CLI013Version,
    CLI014Version,
    CLI015Version,
    /// <summary>
    /// CLI101Version sits between CLI015Version and CLI016Version, so its value is 15 and
    /// CLI016Version's is 16; the numbers follow position, not the digits in the names.
    /// </summary>
    CLI101Version,
    CLI016Version,
    CLI201Version,
}

public enum RequestType
{
    FriendRequest,
}

public enum RobotNameRule
{
    RandomBuyu,
    RandomAll,
}

public enum SceneDetailType
{
    /// <summary>
    /// PVENewbie starts at 1, so 0 matches no member; the rest count up to PKTest at 14, and
    /// BigFish jumps to 16, so 15 has no name.
    /// </summary>
    PVENewbie = 1,
    PVEMiddle,
    PVEPro,
    PVPSpeedNewbie,
    PVPSpeedMiddle,
    PVPSpeedPro,
    PVPSpeedMaster,
    PVPGrandPrize,
    PVEMasterI,
    PVEMasterII,
    PKFree,
    PKNormal,
    PKPro,
    PKTest,
    BigFish = 16,
}
