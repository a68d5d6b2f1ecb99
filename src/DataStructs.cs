/*
 * Plain data structs that carry settings, server replies and lookup pairs: id-to-asset pairs for
 * the Inspector, branch switches for lobby features, login and shop responses, and item,
 * pool-fish, PK and scene records. They hold public fields only and no logic. Most are marked
 * [System.Serializable], and Unity's serializer (the Inspector and JsonUtility) matches fields by
 * exact name, so renaming a field, even just its case or spelling, changes which stored key fills
 * it. Because these are structs, assigning one copies its fields, but an array field such as
 * prizeList still refers to the same array in both copies.
 */
using UnityEngine;

[System.Serializable]
public struct FormationControlInfo
{
    public string id;
    public bool isDiamondGroup;
    public IdWithCount[] fishCount;
    public FishFormationGroupControl[] controlList;
}

[System.Serializable]
public struct GameParamsSetting
{
    public int maxGunValue;
}

/// <summary>
/// Fields use snake_case names such as recharge_package_type; a key that is missing from the source
/// leaves the field at its default, 0 for numbers and null for strings and arrays.
/// </summary>
[System.Serializable]
public struct GiftPackageInfo
{
    public int recharge_package_type;
    public int recharge_package_value;
    public int recharge_package_flag;
    public string recharge_package_name;
    public IdWithCount[] item_list;
    public IdWithDesc[] weapon_list;
}

[System.Serializable]
public struct GiftPackageInfoList
{
    public GiftPackageInfo[] list;
}

/// <summary>
/// This struct differs from HttpServerCodeStrMsgRespones only in that code is an int here rather
/// than a string.
/// </summary>
[System.Serializable]
public struct HttpServerCodeMsgRespones
{
    public int code;
    public string msg;
}

[System.Serializable]
public struct HttpServerCodeStrMsgRespones
{
    public string code;
    public string msg;
}

/// <summary>
/// This envelope keeps respones as a raw string; the UnionGoodsList and WithCodeMessage variants
/// below use the same type and respones field names but give respones a nested struct type.
/// </summary>
[System.Serializable]
public struct HttpServerResponse
{
    public string type;
    public string respones;
}

[System.Serializable]
public struct HttpServerResponseUnionGoodsList
{
    public string type;
    public HttpServerResponseUnionGoodsListResponse respones;
}

[System.Serializable]
public struct HttpServerResponseUnionGoodsListGoods
{
    public int goodsid;
    public string iosItemid;
    public int price;
    public string priceView;
    public int coin;
    public string coinView;
    public int freeCoin;
    public string freeView;
}

[System.Serializable]
public struct HttpServerResponseUnionGoodsListResponse
{
    public int code;
    public string msg;
    public int status;
    public HttpServerResponseUnionGoodsListGoods[] data;
    public string remark;
}

[System.Serializable]
public struct HttpServerResponseUnionGoodsOrder
{
    public string orderid;
    public int rmb;
    public string sign;
    public int coin;
    public string ip;
    public string bill_time;
    public string return_url;
}

[System.Serializable]
public struct HttpServerResponseUnionGoodsOrderSollaRen
{
    public int status;
    public string desc;
    public string paytype;
    public string outTradeNo;
    public int rmb;
    public int coin;
    public string url;
    public string sign;
}

[System.Serializable]
public struct HttpServerResponseUnionGoodsOrderSollaRenFull
{
    public int status;
    public string desc;
    public string paytype;
    public string outTradeNo;
    public int rmb;
    public int coin;
    public string url;
    public AndroidTransWeChatAuthLocalPayInfo ali;
    public AndroidTransOrderInfo wechat;
}

[System.Serializable]
public struct HttpServerResponseWithCodeMessage
{
    public string type;
    public HttpServerCodeMsgRespones respones;
}

[System.Serializable]
public struct HttpServerResponseSollaRenGoodsListGoods
{
    public int goodsId;
    public string iosItemid;
    public int rmbValue;
    public string rmbDesc;
    public int coinValue;
    public string coinDesc;
    public int freeCoinValue;
    public string freeCoinDesc;
}

[System.Serializable]
public struct HttpServerResponseSollaRenGoodsListResponse
{
    public int status;
    public string errorMsg;
    public int payment_type;
    public HttpServerResponseSollaRenGoodsListGoods[] goods;
}

[System.Serializable]
public struct IdWithCountList
{
    public IdWithCount[] list;
}

[System.Serializable]
public struct IdWithDescList
{
    public IdWithDesc[] list;
}

/// <summary>
/// Each IdWith struct pairs a string id with one Unity object reference; because they are
/// serializable, arrays of them can be filled in the Inspector.
/// </summary>
[System.Serializable]
public struct IdWithGameObject
{
    public string id;
    public GameObject gameObject;
}

[System.Serializable]
public struct IdWithSprite
{
    public string id;
    public Sprite sprite;
}

[System.Serializable]
public struct IdWithTexture
{
    public string id;
    public Texture texture;
}

[System.Serializable]
public struct IdWithTexture2D
{
    public string id;
    public Texture2D texture;
}

[System.Serializable]
public struct ItemExchangeRecorder
{
    public string item_id;
    public string exchange_desc;
    public int status;
    public string status_desc;
    public string time;
    public string error_desc;
}

[System.Serializable]
public struct ItemExchangeRecorderList
{
    public ItemExchangeRecorder[] list;
}

[System.Serializable]
public struct ItemExchangeShopCategory
{
    public string categoryName;
    public ItemExchangeShopItem[] itemList;
}

[System.Serializable]
public struct ItemExchangeShopItem
{
    public string item_id;
    public string item_name;
    public int item_cost;
    public string category;
    public string icon_url;
}

[System.Serializable]
public struct ItemExchangeShopItemList
{
    public ItemExchangeShopItem[] list;
}

[System.Serializable]
public struct ItemInfo
{
    public string id;
    public string name;
    public string desc;
    public int buyValue;
    public int saleValue;
    public string icon;
    public int index;
    public bool isShowInBag;
    public int version;
    public bool isCanSale;
    public bool isCanGive;
}

/// <summary>
/// Unlike most structs here, this one has no [System.Serializable], so Unity's serializer skips it,
/// and the Inspector hides it, when it is a field of another serialized type.
/// </summary>
public struct ItemInfoList
{
    public ItemInfo[] list;
}

/// <summary>
/// The Tooltip texts appear in the Unity Inspector. A flag left unset reads false, so each feature
/// switch here is off until it is ticked.
/// </summary>
[System.Serializable]
public struct LobbyBranchSetting
{
    [Tooltip("是否显示银行")]
    public bool isShowingBank;
    [Tooltip("是否显示好友")]
    public bool isShowingFriends;
    [Tooltip("是否显示邮件")]
    public bool isShowingMail;
    [Tooltip("是否显示排行榜")]
    public bool isShowingTopboard;
    [Tooltip("会否显示礼包")]
    public bool isShowingOpenPackage;
    [Tooltip("是否显示商城兑换")]
    public bool isShowingMarketExchange;
    [Tooltip("是否显示点券兑换")]
    public bool isShowingItemExchange;
    [Tooltip("是否显示登陆转盘")]
    public bool isShowingDailyDial;
    [Tooltip("是否显示扫码登陆")]
    public bool isShowingScanCode;
    [Tooltip("是否显示推广活动")]
    public bool isShowingPromoEvents;
    [Tooltip("是否显示开宝箱活动")]
    public bool isShowingEventBox;
    [Tooltip("是否显示旧鱼塘")]
    public bool isShowingOldFishPool;
    [Tooltip("是否显示新鱼塘")]
    public bool isShowingNewFishPool;
    [Tooltip("是否显示小游戏")]
    public bool isShowingMiniGame;
    [Tooltip("是否显示七日宝箱")]
    public bool isShowingSevenDial;
    [Tooltip("是否显示修改密码")]
    public bool isShowingFirstPassword;
    [Tooltip("是否显示修改二级密码")]
    public bool isShowingSecondPassword;
    [Tooltip("是否显示绑定手机")]
    public bool isShowingBindPhone;
    [Tooltip("是否显示绑定微信")]
    public bool isShowingBindWeChat;
    [Tooltip("是否提供首充礼包")]
    public bool isShowingFirstCharge;
    [Tooltip("是否显示好友赠送魅力礼物")]
    public bool isShowingCharmGift;
    /// <summary>
    /// bagBoxBottomText is the only string among these settings and is null until it is set.
    /// </summary>
    [Tooltip("背包底部文字")]
    public string bagBoxBottomText;
    /// <summary>
    /// The last three fields begin with a capital letter, unlike the rest; because fields are
    /// matched by exact name, keep that case when editing them.
    /// </summary>
    [Tooltip("是否显示精简包账号升级")]
    public bool IsShowingSimplifyUpUser;
    [Tooltip("是否显示离线捕鱼信息")]
    public bool IsShowingOfflineSaling;
    [Tooltip("是否显示客服按钮")]
    public bool IsShowingCustomerService;
}

[System.Serializable]
public struct LocalEventStatus
{
    public string userId;
    public string[] eventsList;
}

[System.Serializable]
public struct LocalEventStatusList
{
    public LocalEventStatus[] list;
}

[System.Serializable]
public struct LocalItemList
{
    public IdWithCount[] list;
}

[System.Serializable]
public struct LoginPlatTypeBranchSetting
{
    public BranchLoginType type;
    public LoginPlatType platType;
}

[System.Serializable]
public struct LoginServerInfo
{
    public string jettyPort;
    public string serverName;
    public string socketIp;
    public string socketPort;
    public string webSocketPort;
}

/// <summary>
/// info is a nested struct, so every copy of this status holds its own copy of the server name and
/// ports, all of which are kept as strings.
/// </summary>
[System.Serializable]
public struct LoginServerStatus
{
    public LoginServerInfo info;
    public int status;
    public string desc;
    public string token;
    public string loginname;
    public string loginip;
    public string ipcheck;
    public string puid;
    public string reg_time;
    public string loginType;
    public string room_pwd;
    public int room_token_type;
    public CrossServerLoginInfo second_login;
}

[System.Serializable]
public struct LotteryInfo
{
    public string id;
    public string name;
    public string desc;
    public int index;
    public int poolSize;
    public IdWithCount[] prizeList;
}

[System.Serializable]
public struct LotteryInfoList
{
    public LotteryInfo[] lotteryInfoes;
}

[System.Serializable]
public struct MovingBackgroundInfo
{
    public string id;
    public Vector3 offset;
    public float width;
    public float speed;
    public float direction;
    public GameObject[] images;
    public bool enable;
}

[System.Serializable]
public struct NewVIPStorageInfo
{
    public int docVersion;
    public string[] docData;
}

[System.Serializable]
public struct NewbeePromotionInfo
{
    public string sevenEventType;
    public int seq;
    public int isUse;
    public int buttonType;
    public IdWithCount[] prize;
    public int isActivity;
    public IdWithCount[] makeupCost;
    public int progressBar;
    public int target;
    public string sevenEventId;
    public string loginPrize;
}

[System.Serializable]
public struct NewbeePromotionInfoList
{
    public NewbeePromotionInfo[] list;
}

[System.Serializable]
public struct OfflineSalingLevelDescList
{
    public OfflineSalingLevelDesc[] list;
}

[System.Serializable]
public struct OfflineSalingStorageInfo
{
    public int docVersion;
    public string docData;
}

[System.Serializable]
public struct PKDialItemInfo
{
    public string id;
    public string itemName;
    public int count;
}

[System.Serializable]
public struct PKDialItemInfoList
{
    public PKDialItemInfo[] list;
}

[System.Serializable]
public struct PKPrizeInfo
{
    public int seq;
    public int shipNum;
    public int pkScore;
    public int groove;
    public string userName;
    public string userId;
    public IdWithCount[] prizes;
    public int hp;
    public bool isFirstWin;
}

[System.Serializable]
public struct PKPrizeInfoList
{
    public PKPrizeInfo[] list;
}

[System.Serializable]
public struct PKScoreTitleInfo
{
    public int titleIndex;
    public int scoreRangeMin;
    public int scoreRangeMax;
    public string titleName;
    public string titleIcon;
    public string titleFrameName;
}

/// <summary>
/// Like ItemInfoList, this struct lacks [System.Serializable].
/// </summary>
public struct PKSkillInfoList
{
    public PKSkillInfo[] list;
}

[System.Serializable]
public struct PKStateInfo
{
    public string pathID;
    public string fishID;
    public int count;
}

[System.Serializable]
public struct PKTicketInfoList
{
    public PKTicketInfo[] list;
}

[System.Serializable]
public struct PVEMasterBranchSetting
{
    [Tooltip("激活大师场二倍场")]
    public bool openMasterI;
    [Tooltip("激活大师场三倍场")]
    public bool openMasterII;
}

[System.Serializable]
public struct PathAssignInfo
{
    public int index;
    public float delay;
}

[System.Serializable]
public struct PathDurationInfo
{
    public string pathId;
    public float duration;
}

[System.Serializable]
public struct PathInfo
{
    public string id;
    public PathAssignInfo[] assignList;
}

[System.Serializable]
public struct PathRegisteInfo
{
    public string systemPathId;
    public SWS.PathManager[] pathList;
}

[System.Serializable]
public struct PoolFishList
{
    public PoolFish[] list;
}

[System.Serializable]
public struct PoolFishShowInfo
{
    public string id;
    public float speed;
    public PoolFishMotionType motionType;
    public float sizeOnBaby;
    public float sizeOnAdult;
    public float sizeOnOld;
    public float dampingValue;
    public float distanceWatch;
    public float sizeOnPanel;
}

/// <summary>
/// PoundFishWithStatus below has the same shape under different field names (operType,
/// userFryNewDto), so the two are not interchangeable when data is read by field name.
/// </summary>
[System.Serializable]
public struct PoolFishWithStatus
{
    public int status;
    public PoolFish userFryDto;
}

[System.Serializable]
public struct PoolFishWithStatusList
{
    public PoolFishWithStatus[] list;
}

[System.Serializable]
public struct PoundFishList
{
    public PoundFish[] list;
}

[System.Serializable]
public struct PoundFishWithStatus
{
    public int operType;
    public PoundFish userFryNewDto;
}

[System.Serializable]
public struct PoundFishWithStatusList
{
    public PoundFishWithStatus[] list;
}

[System.Serializable]
public struct PromoTargetReward
{
    public IdWithCount[] reward;
}

/// <summary>
/// The identifier is stored as the PuppetIdentifier integer, so it follows that enum's member
/// order.
/// </summary>
[System.Serializable]
public struct PuppetWithDesc
{
    public PuppetIdentifier identifier;
    public string desc;
}

[System.Serializable]
public struct PuppetWithGameObject
{
    public PuppetIdentifier identifier;
    public GameObject go;
}

[System.Serializable]
public struct PvpGameInfo
{
    public string id;
    public string[] time;
    public string rule;
}

[System.Serializable]
public struct PvpSignUpInfo
{
    public string id;
    public string name;
    public bool isActive;
    public int index;
    public string gameInfoId;
    public SceneDetailType type;
    public int requirePlayer;
    public int requireGunValue;
    public IdWithCount signUpFee;
    public IdWithCount[] rewardList;
    public string[] rewardIndexList;
}

[System.Serializable]
public struct PvpSignUpInfoList
{
    public PvpSignUpInfo[] signUpInfoes;
    public PvpGameInfo[] gameInfoes;
}

[System.Serializable]
public struct SceneBackgroundInfo
{
    public SystemSceneType sceneType;
    public SceneDetailType detailType;
    public GameObject background;
}

[System.Serializable]
public struct SceneInfo
{
    public string id;
    public SceneDetailType type;
    public string name;
    public string desc;
    public string[] normalBackgroundList;
    public string[] formationBackgroundList;
    public int minGunValue;
    public int maxGunValue;
    public int gunRatio;
    public bool fixedGunValue;
    public bool isPvpScene;
    public bool isPKScene;
}

[System.Serializable]
public struct SceneSkillLayoutInfo
{
    public string propId;
    public int status;
    public int beginTime;
    public int endTime;
    public int batteryEffect;
}

[System.Serializable]
public struct SceneSkillLayoutInfoList
{
    public SceneSkillLayoutInfo[] list;
}

[System.Serializable]
public struct ScreenEdge
{
    public float maxForward;
    public float maxBack;
    public float maxLeft;
    public float maxRight;
}

[System.Serializable]
public struct ServerAddressBranchSetting
{
    public BranchServerType type;
    public string address;
}

/// <summary>
/// This holds one current login address plus arrays of backup login addresses and game addresses;
/// each array is null until it is assigned.
/// </summary>
[System.Serializable]
public struct ServerAddressListBranchSetting
{
    public string nowLoginServerAddress;
    public string[] nowLoginServerBackupAddress;
    public string[] nowGameServerAddress;
}

/// <summary>
/// The bank structs from here down carry no [System.Serializable].
/// </summary>
public struct ServerBankAccountInfo
{
    public int score;
    public int insurescore;
    public int gamescore;
}

public struct ServerBankAccountOperationInfo
{
    public int userid;
    public int score;
    public int insurescore;
    public string errordescribe;
}

/// <summary>
/// ServerBankOperationResult, ServerBankPassStatus and ServerBankQueryInfo share the code and msg
/// pair and differ only in the type of data.
/// </summary>
public struct ServerBankOperationResult
{
    public int code;
    public string msg;
    public ServerBankAccountOperationInfo data;
}

/// <summary>
/// Here data is a plain int rather than a nested struct.
/// </summary>
public struct ServerBankPassStatus
{
    public int code;
    public string msg;
    public int data;
}

public struct ServerBankQueryInfo
{
    public int code;
    public string msg;
    public ServerBankAccountInfo data;
}
