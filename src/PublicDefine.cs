/*
 * Holds the game's serializable data records. Many constructors copy fields from server response
 * types, and some structs hold settings configured in the inspector. A few carry small lookup,
 * parsing or bookkeeping logic. JSON arrays from the server are wrapped in an object literal
 * before JsonUtility reads them. The settings structs resolve an id or prefab by letting
 * branch-level and then platform-level matches override a default. Several structs have mutating
 * methods, so their changes persist only when called on the stored variable rather than on a copy.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public struct FishDeadInfo
{
	public string fishId;
	public float deadRate;
	public int diamondCount;
	public int coinRatio;
	public int randomRatio;

	/// <summary>
	/// When randomRatio is set and differs from coinRatio, returns a random value from Unity's
	/// integer Random.Range, whose maximum is exclusive. For example, coinRatio 2 and randomRatio 5
	/// yield 2, 3 or 4. A randomRatio of 0, or one equal to coinRatio, gives the fixed coinRatio.
	/// </summary>
	public int GetCoinRatio()
	{
		if (randomRatio != coinRatio && randomRatio != 0)
			return UnityEngine.Random.Range(coinRatio, randomRatio);
		else
			return coinRatio;
	}
}

[Serializable]
public class WeaponInfo
{
	public string id;
	public float firePos;
	public GameObject prefab;
	public float speed;
	public float fireRate;
	public float netSize;
	public Vector3 startPos;
	public Transform bullet;
	public Transform rageBullet;
	public Transform diamondBullet;
	public AudioClip fireSound;
}

[Serializable]
public class TorpedoInfo
{
	public TorpedoType type;
	public string name;
	public string desc;
	public float colliderSize;
	public Transform prefab;
	public int limit;
	public TorpedoType Type() { return type; }
}

[Serializable]
public struct FriendInfo
{
	public string id;
	public string puid;
	public string userName;
	public int vipLevel;
	public int avatarId;
	public int coin;
	public int charm;

	/// <summary>
	/// Flattens the server's friend-prefixed fields into this record; id takes the server record's
	/// own id, not the friend's puid.
	/// </summary>
	public FriendInfo(ServerFriendInfo sfi)
	{
		this.id = sfi.id;
		this.puid = sfi.friendPuid;
		this.userName = sfi.friendUserName;
		this.vipLevel = sfi.friendVip;
		this.avatarId = sfi.friendAvatar;
		this.coin = sfi.friendCoin;
		this.charm = sfi.friendCharm;
	}
}


[Serializable]
public struct RequestInfo
{
	public string id;
	public RequestType type;
	public string puid;
	public string userName;
	public int vipLevel;
	public int avatarId;

	public RequestInfo(ServerRequestInfo sri)
	{
		this.id = sri.id;
		// The type is fixed to FriendRequest whatever the server record holds, so every request
		// built here is treated as a friend request.
		this.type = RequestType.FriendRequest;
		this.puid = sri.fromPuid;
		this.userName = sri.fromUserName;
		this.vipLevel = sri.fromVip;
		this.avatarId = sri.fromAvatar;
	}
}

[Serializable]
public struct TopBoardInfo
{
	public int index;
	public string nickName;
	public int vipLevel;
	public int value;
	public int avatarIndex;

	public TopBoardInfo(ServerTopBoardInfo info)
	{
		this.index = info.sort;
		this.nickName = info.nickName;
		this.vipLevel = info.vip;
		this.value = info.value;
		this.avatarIndex = info.avatar_index;
	}
}

[Serializable]
public struct GiveRecorderInfo
{
	public string itemId;
	public int itemCount;
	public string userName;
	public string puid;
	public bool isGiveOut;
	public DateTime sendDate;
	public string dateString;

	/// <summary>
	/// sendDate is parsed from the same text kept in dateString. When parsing fails, TryParse
	/// leaves sendDate at DateTime.MinValue, so dateString is the only reliable copy of the
	/// original text.
	/// </summary>
	public GiveRecorderInfo(string item, string user, string uid, bool give, string time, int count = 1)
	{
		this.itemId = item;
		this.itemCount = count;
		this.userName = user;
		this.puid = uid;
		this.isGiveOut = give;
		this.dateString = time;
		DateTime.TryParse(time, out this.sendDate);
	}
}


[Serializable]
public class MailInfo
{
	public string title;
	public string content;
	public DateTime sendDate;
	public bool hasItem;
	public IdWithCount[] items;
	public string senderName;
	public string senderUid;
	public string senderPuid;
	public string reciverName;
	public string reciverUid;
	public bool isRead;
	public bool isGet;
	public string id;
	public MailType mailType;

	public MailInfo(ServerMailInfo smi)
	{
		this.title = smi.emailTitle;
		this.content = smi.emailContent;
		string time = smi.betweenTime;
		this.senderName = smi.sendName;
		this.senderUid = smi.sendUserId;
		this.reciverName = smi.recName;
		this.reciverUid = smi.recUserId;
		this.isRead = smi.isRead == 1 ? true : false;
		this.isGet = smi.isGet == 1 ? true : false;
		this.id = smi.id;
		this.senderPuid = smi.sendPuid;
		// Unlike GiveRecorderInfo, a betweenTime that does not parse falls back to the current
		// local time rather than DateTime.MinValue.
		if (!DateTime.TryParse(time, out this.sendDate))
			this.sendDate = DateTime.Now;
		// JsonUtility cannot read a top-level JSON array, so the raw items array text is wrapped
		// as the value of an items property before parsing.
		ServerMailItemList firstItems = JsonUtility.FromJson<ServerMailItemList>("{\"items\":" + smi.items + "}");
		this.items = (firstItems).items;
		// Server item entries come first, then coin and diamond amounts are appended as COIN and
		// DIAMOND entries. For example, items "[]" with coin 500 and diamond 0 yields the single
		// entry COIN×500, and hasItem becomes true.
		List<IdWithCount> iwcList = new List<IdWithCount>();
		if ((firstItems).items != null && (firstItems).items.Length > 0)
			foreach (IdWithCount itemInfo in (firstItems).items)
				iwcList.Add(itemInfo);
		if (smi.coin > 0)
			iwcList.Add(new IdWithCount("COIN", smi.coin));
		if (smi.diamond > 0)
			iwcList.Add(new IdWithCount("DIAMOND", smi.diamond));
		
		// Replaces the parsed array assigned above, so items holds the combined list.
		this.items = iwcList.ToArray();
		
		this.hasItem = this.items.Length > 0 ? true : false;
		// Only mailType 0 counts as system mail; any other value is treated as mail from a friend.
		this.mailType = smi.mailType == 0 ? MailType.MailFromSystem : MailType.MailFromFriend;
	}
}


[Serializable]
public struct BackgroundAssignSetting
{
	public string defaultSetting;
	public BranchWithDesc[] branchList;
	public PuppetWithDesc[] puppetList;
	public ForkWithDesc[] forkList;
	public FiliationWithDesc[] filiationList;

	/// <summary>
	/// The branch entry overrides the default; for EvroTix the fork (Android) or puppet (iOS)
	/// entry then overrides that, and for Sollaren the filiation entry does. The most specific
	/// match wins, and the default stays when nothing matches.
	/// </summary>
	public string getBackgroundId(BranchIdentifier branch, PuppetIdentifier puppet, ForkIdentifier fork, FiliationIdentifier filiation, BuildTargetPlat target)
	{
		string result = defaultSetting;
		foreach (BranchWithDesc bwg in branchList)
		{
			if (bwg.identifier == branch)
			{
				result = bwg.desc;
				break;
			}
		}
		switch (branch)
		{
			case BranchIdentifier.EvroTix:
				switch (target)
				{
					case BuildTargetPlat.Android:
						foreach (ForkWithDesc fwg in forkList)
						{
							if (fwg.identifier == fork)
							{
								result = fwg.desc;
								break;
							}
						}
						break;
					case BuildTargetPlat.IOS:
						foreach (PuppetWithDesc pwg in puppetList)
						{
							if (pwg.identifier == puppet)
							{
								result = pwg.desc;
								break;
							}
						}
						break;
				}
				break;
			case BranchIdentifier.Sollaren:
				foreach (FiliationWithDesc fwg in filiationList)
				{
					if (fwg.identifier == filiation)
					{
						result = fwg.desc;
						break;
					}
				}
				break;
		}
		return result;
	}

	/// <summary>
	/// Unlike getBackgroundId, this collects each level's match instead of overriding it, in
	/// branch-then-platform order, and never includes defaultSetting. The result therefore has
	/// zero, one or two entries.
	/// </summary>
	public string[] getBackgroundIdList(BranchIdentifier branch, PuppetIdentifier puppet, ForkIdentifier fork, FiliationIdentifier filiation, BuildTargetPlat target)
	{
		List<string> result = new List<string>();
		foreach (BranchWithDesc bwg in branchList)
		{
			if (bwg.identifier == branch)
			{
				result.Add(bwg.desc);
				break;
			}
		}
		switch (branch)
		{
			case BranchIdentifier.EvroTix:
				switch (target)
				{
					case BuildTargetPlat.Android:
						foreach (ForkWithDesc fwg in forkList)
						{
							if (fwg.identifier == fork)
							{
								result.Add(fwg.desc);
								break;
							}
						}
						break;
					case BuildTargetPlat.IOS:
						foreach (PuppetWithDesc pwg in puppetList)
						{
							if (pwg.identifier == puppet)
							{
								result.Add(pwg.desc);
								break;
							}
						}
						break;
				}
				break;
			case BranchIdentifier.Sollaren:
				foreach (FiliationWithDesc fwg in filiationList)
				{
					if (fwg.identifier == filiation)
					{
						result.Add(fwg.desc);
						break;
					}
				}
				break;
		}
		return result.ToArray();
	}

	/// <summary>
	/// For example, a branch match "bgA" and a fork match "bgB" give "bgA;bgB". With no matches the
	/// result is an empty string, not defaultSetting.
	/// </summary>
	public string getBackgroundIdJoin(BranchIdentifier branch, PuppetIdentifier puppet, ForkIdentifier fork, FiliationIdentifier filiation, BuildTargetPlat target)
	{
		return string.Join(";", getBackgroundIdList(branch, puppet, fork, filiation, target));
	}
}

[Serializable]
public struct ServerInfo
{
	public string id;
	public string serverHost;
	public bool usingIp;
	public string ipAdress;
	public int port;

	/// <summary>
	/// Both ipAdress and serverHost take socketIp, and usingIp stays false. socketPort must parse
	/// as an integer, because int.Parse throws otherwise.
	/// </summary>
	public ServerInfo(LoginServerInfo info)
	{
		this.id = info.serverName;
		this.serverHost = null;
		this.usingIp = false;
		this.ipAdress = info.socketIp;
		this.serverHost = info.socketIp;
		this.port = int.Parse(info.socketPort);
	}
}

[Serializable]
public struct LevelMaxDefineInfo
{
	public int maxLevel;
	public long bounsMaxExp;
	public bool isOpenBones;
	public IdWithCount[] prize;

	public LevelMaxDefineInfo(int level, long exp, bool flag, IdWithCount[] p)
	{
		this.maxLevel = level;
		this.bounsMaxExp = exp;
		this.isOpenBones = flag;
		this.prize = p;
	}
}

[Serializable]
public class LevelUpgradeInfo
{
	public int index;
	public long exp;
	public IdWithCount[] prize;
}

[Serializable]
public struct UnionGoodsInfo
{
	public string goodsId;
	public string iosItemId;
	public int rmbValue;
	public string rmbDesc;
	public int coinValue;
	public string coinDesc;
	public int freeCoinValue;
	public string freeCoinDesc;

	/// <summary>
	/// The two constructors normalize the two server goods shapes into one record; either way the
	/// goods id is converted to its string form.
	/// </summary>
	public UnionGoodsInfo(HttpServerResponseUnionGoodsListGoods goods)
	{
		this.goodsId = goods.goodsid.ToString();
		this.iosItemId = goods.iosItemid;
		this.rmbValue = goods.price;
		this.rmbDesc = goods.priceView;
		this.coinValue = goods.coin;
		this.coinDesc = goods.coinView;
		this.freeCoinValue = goods.freeCoin;
		this.freeCoinDesc = goods.freeView;
	}

	public UnionGoodsInfo(HttpServerResponseSollaRenGoodsListGoods goods)
	{
		this.goodsId = goods.goodsId.ToString();
		this.iosItemId = goods.iosItemid;
		this.rmbValue = goods.rmbValue;
		this.rmbDesc = goods.rmbDesc;
		this.coinValue = goods.coinValue;
		this.coinDesc = goods.coinDesc;
		this.freeCoinValue = goods.freeCoinValue;
		this.freeCoinDesc = goods.freeCoinDesc;
	}
}

[Serializable]
public struct UserExpendRankInfo
{
	public string userId;
	public long expend;
	public string seq;
	public string userName;
	public string gameid;
	public string prize;
	public int prizeType;

	public IdWithCount[] getPrize()
	{
		// The prize field holds a JSON array as text; wrapping it as the value of a list property
		// lets JsonUtility parse it.
		return JsonUtility.FromJson<IdWithCountList>("{\"list\":" + this.prize + "}").list;
	}
}

[Serializable]
public struct PvpGrandQueryInfo
{
	public int selfScore;
	public int selfIndex;
	public int signUpFee;
	public bool isOpen;
	public string weekChampName;
	public int weekChampScore;
	public int month;
	public int day;
	public string[] dayNameList;
	public int[] dayScoreList;

	/// <summary>
	/// _open equal to 1 means open. The literal text "NULL" in a name field becomes a null name.
	/// </summary>
	public PvpGrandQueryInfo(int _sScore, int _sIndex, int _sFee, int _open,
		string _wName, int _wScore, int _month, int _day, string[] _dNameList, int[] _dScoreList) {
		this.selfScore = _sScore;
		this.selfIndex = _sIndex;
		this.signUpFee = _sFee;
		this.isOpen = _open == 1 ? true : false;
		this.weekChampName = _wName == "NULL" ? null : _wName;
		this.weekChampScore = _wScore;
		this.month = _month;
		this.day = _day;
		// Exactly three day names are copied, so _dNameList must have at least three entries; any
		// further entries are ignored. The score array is stored by reference.
		this.dayNameList = new string[3];
		for (int i = 0; i < 3; i++) {
				this.dayNameList[i] = _dNameList[i] == "NULL" ? null : _dNameList[i];
			}
		this.dayScoreList = _dScoreList;
	}
}

[Serializable]
public class PKTicketInfo
{
	public int roomType;
	public SceneDetailType type;
	public IdWithCount[] tickets;
	public int status;
	public int pvpSignupInfoIndex;
	public int count;
	public string desc;
	public string roomMinDesc;
}

[Serializable]
public class RobotContorlSettingInfo
{
	public SceneDetailType sceneType;
	public RobotControl.GunDate gunData;
	public RobotControl.BattaryDate battaryDate;
	public RobotControl.RechangeDate rechangeDate;
	public RobotControl.ShootDate shootDate;
	public RobotControl.RageDate rageDate;
	public int QuiteTimes;
	public Vector2 UserDiamond;
	public Vector2 UserLevel;
}

[Serializable]
public class LocalAuthInfo
{
	public int authType;
	public string userOpenId;
	public string accessTonken;
	public string expiresTime;
	public string userNickName;

	/// <summary>
	/// This field is private and is not serialized by Unity, so it is rebuilt from expiresTime
	/// rather than persisted.
	/// </summary>
	private DateTime expiresDate;
	
	public LocalAuthInfo(int type, string id, string token, string date, string name)
	{
		this.authType = type;
		this.userOpenId = id;
		this.accessTonken = token;
		this.expiresTime = date;
		this.userNickName = name;
		DateTime.TryParse(this.expiresTime, out this.expiresDate);
	}

	public LocalAuthInfo(LoginPlatType type, string id, string token, DateTime date, string name)
	{
		this.authType = (int)type;
		this.userOpenId = id;
		this.accessTonken = token;
		// The DateTime is kept as text using the current culture's ToString and parsed back, so
		// expiresDate loses sub-second precision.
		this.expiresTime = date.ToString();
		this.userNickName = name;
		DateTime.TryParse(this.expiresTime, out this.expiresDate);
	}

	/// <summary>
	/// userOpenId is left null here, so IsOverExpire reports an entry built this way as expired.
	/// </summary>
	public LocalAuthInfo()
	{
		this.authType = 0;
		this.userOpenId = null;
		this.accessTonken = null;
		this.expiresTime = null;
		this.userNickName = null;
	}

	/// <summary>
	/// Re-parses expiresTime on each call because expiresDate is not restored by deserialization.
	/// An unparsable time leaves DateTime.MinValue, which counts as expired, and a null userOpenId
	/// is always expired.
	/// </summary>
	public bool IsOverExpire()
	{
		DateTime now = DateTime.Now;
		DateTime.TryParse(this.expiresTime, out this.expiresDate);
		if (this.userOpenId != null)
			return now > this.expiresDate;
		else
			return true;
	}
}

[Serializable]
public class LocalAuthInfoList
{
	public LocalAuthInfo[] list;
}

[Serializable]
public struct FirstChargeLocalInfo
{
	public string id;
	public string lastDate;

	public FirstChargeLocalInfo(string _id, string _date)
	{
		this.id = _id;
		this.lastDate = _date;
	}
}

[Serializable]
public struct FirstChargeLocalInfoes
{
	public FirstChargeLocalInfo[] list;

	/// <summary>
	/// Upserts the entry for id: lastDate is updated if the id exists, otherwise a new entry is
	/// appended. With duplicate ids, the last match is the one updated. As a struct method, it
	/// changes only the instance it runs on.
	/// </summary>
	public void ChangeLastDate(string id, string lastDate)
	{
		if (this.list == null || this.list.Length == 0)
			this.list = new FirstChargeLocalInfo[1] { new FirstChargeLocalInfo(id, lastDate) };
		else
		{
			List<FirstChargeLocalInfo> infoList = new List<FirstChargeLocalInfo>();
			int needIndex = -1;
			for (int i = 0; i < this.list.Length; i++)
			{
				if (this.list[i].id == id)
					needIndex = i;
				infoList.Add(this.list[i]);
			}
			if (needIndex >= 0)
			{
				// The list indexer returns a copy of the struct, so the entry is read, modified
				// and written back. Changing the copy alone would be lost.
				var info = infoList[needIndex];
				info.lastDate = lastDate;
				infoList[needIndex] = info;
			}
			else
				infoList.Add(new FirstChargeLocalInfo(id, lastDate));
			this.list = infoList.ToArray();
		}
	}
}

[Serializable]
public class ForkInfo
{
	public string id;
	public ForkIdentifier type;
	public UnionGoodsPayType payType;
	public string messageEvroTixOrderType;
	public LoginPlatType loginType;
	public bool isUsingGuestLogin;
	public LoginInterfaceType loginInterface;
	public string channelId;
	public ForkOnLobbyEscape lobbyEscapeAction;
	public bool isShowingResetAuth;
	public string resetAuthText;
	public bool resetAuthGoLogin;
	public bool resetAuthCallFunc;
	public bool provideUserInfo;
	public bool isUsingLobbyLayout;
}

[Serializable]
public class PuppetInfo
{
	public string id;
	public PuppetIdentifier type;

	public string logoImageId;

	public string iosAppId;

	public Texture2D appIcon;
	public string iosProductName;
	public string iosBundleIdentifier;

	public string channelId;
	public string urlschemeName;

	public bool isUsingLobbyLayout;
}

[Serializable]
public struct LogoSetting
{
	public GameObject defaultLogo;
	public BranchWithGameObject[] branchList;
	public PuppetWithGameObject[] puppetList;
	public ForkWithGameObject[] forkList;
	public FiliationWithGameObject[] filiationList;

	/// <summary>
	/// Resolves the logo prefab with the same precedence as getBackgroundId, starting from
	/// defaultLogo.
	/// </summary>
	public GameObject getLogo(BranchIdentifier branch, PuppetIdentifier puppet, ForkIdentifier fork, FiliationIdentifier filiation, BuildTargetPlat target)
	{
		GameObject result = defaultLogo;
		foreach (BranchWithGameObject bwg in branchList)
		{
			if (bwg.identifier == branch)
			{
				result = bwg.go;
				break;
			}
		}
		switch (branch)
		{
			case BranchIdentifier.EvroTix:
				switch (target)
				{
					case BuildTargetPlat.Android:
						foreach (ForkWithGameObject fwg in forkList)
						{
							if (fwg.identifier == fork)
							{
								result = fwg.go;
								break;
							}
						}
						break;
					case BuildTargetPlat.IOS:
						foreach (PuppetWithGameObject pwg in puppetList)
						{
							if (pwg.identifier == puppet)
							{
								result = pwg.go;
								break;
							}
						}
						break;
				}
				break;
			case BranchIdentifier.Sollaren:
				foreach (FiliationWithGameObject fwg in filiationList)
				{
					if (fwg.identifier == filiation)
					{
						result = fwg.go;
						break;
					}
				}
				break;
		}
		return result;
	}
}

[Serializable]
public struct PKSkillInfo
{
	public string id;
	public string name;
	public string desc;
	public string iconName;
	public int selectType;
	public int batteryEffectType;
	public int screenEffectType;
	public int forbiddenType;
	public int externalDropIndex;
	public int internalDropIndex;
	public string dropItemAvator;
	/// <summary>
	/// A private runtime flag that Unity does not serialize; SetCoolDown affects only the struct
	/// instance it is called on.
	/// </summary>
	bool isOnCoolDown;

	public bool IsOnCoolDown()
	{
		return isOnCoolDown;
	}

	public void SetCoolDown(bool startCoolDown)
	{
		this.isOnCoolDown = startCoolDown;
	}
}

[Serializable]
public class SkillSettingInfo
{
	public string id;
	public SkillType type;
	public int duration;
	public int cost;
	public bool needSendToServer;
	public bool useAsSwitch;
	public bool serverRenew;

	public void SetValue(int d, int c, bool server, bool asSwitch, bool renew)
	{
		this.duration = d;
		this.cost = c;
		this.needSendToServer = server;
		this.useAsSwitch = asSwitch;
		this.serverRenew = renew;
	}

	/// <summary>
	/// A negative cost marks a skill that is not reported to the server, except Rage, which is
	/// always reported. For example, cost -1 on a Rage skill still sets needSendToServer to true.
	/// </summary>
	public void SetCost(int _cost)
	{
		this.cost = _cost;
		this.needSendToServer = this.cost < 0 ? false : true;
		if (this.type == SkillType.Rage)
			this.needSendToServer = true;
	}

	/// <summary>
	/// A negative duration makes the skill a toggle; a zero or positive duration clears
	/// useAsSwitch.
	/// </summary>
	public void SetDuration(int _duration)
	{
		this.duration = _duration;
		this.useAsSwitch = _duration < 0 ? true : false;
	}
}

[Serializable]
public class MartItemInfo
{
	public string id;
	public string desc;
	public int index;
	public string image;
	public IdWithCount cost;
}

[Serializable]
public class FishPoolCatalystInfo
{
	public string item_id;
	public int[] prize_list;
	public int count;
	public string effect;
	public IdWithCount[] prizeList;

	/// <summary>
	/// Builds prizeList as one unit of item_id, followed by a currency entry for each positive
	/// FishPoolCatalystPayType value v whose amount prize_list[v-1] exists and is positive.
	/// prize_list must be non-null before this runs.
	/// </summary>
	public void init()
	{
		List<IdWithCount> temp = new List<IdWithCount>();
		temp.Add(new IdWithCount(this.item_id, 1));
		foreach (int _value in Enum.GetValues(typeof(FishPoolCatalystPayType)))
		{
			if (_value > 0 && this.prize_list.Length > _value - 1 && this.prize_list[_value - 1] > 0)
			{
				// Values 1 to 4 map to COIN, DIAMOND, COUPONS and DUST. For example, prize_list
				// {100, 0, 5} yields item×1, COIN×100 and COUPONS×5 when the enum defines 1 and 3.
				switch (_value)
				{
					case 0:
						break;
					case 1:
						temp.Add(new IdWithCount("COIN", this.prize_list[0]));
						break;
					case 2:
						temp.Add(new IdWithCount("DIAMOND", this.prize_list[1]));
						break;
					case 3:
						temp.Add(new IdWithCount("COUPONS", this.prize_list[2]));
						break;
					case 4:
						temp.Add(new IdWithCount("DUST", this.prize_list[3]));
						break;
				}
			}
		}
		this.prizeList = temp.ToArray();
	}
}

[Serializable]
public struct DailyDialItemInfo
{
	public string id;
	public string itemId;
	public int count;

	public DailyDialItemInfo(string _id, string _item, int _count)
	{
		this.id = _id;
		this.itemId = _item;
		this.count = _count;
	}

	public DailyDialItemInfo(DialItemInfo item)
	{
		this.id = item.id;
		this.itemId = item.itemName;
		this.count = item.count;
	}
}

[Serializable]
public struct SevenDialPanelInfo
{
	public string id;
	public int cost;
	public DialItemInfo[] desc;

	/// <summary>
	/// Returns the position of the entry whose id matches. When none matches, the counter stops at
	/// the last index, so ids [a, b, c] give 1 for "b" and 2 for an unknown id. An empty desc gives
	/// 0.
	/// </summary>
	public int getPrizeIndex(string id)
	{
		int result = 0;
		foreach (DialItemInfo ddii in this.desc)
		{
			if (ddii.id == id)
				break;
			result = Mathf.Min(result + 1, this.desc.Length - 1);
		}
		return result;
	}
}

[Serializable]
public struct TopRewardInfo
{
	public string id;
	public TopRewardDetailInfo[] rewardList;

	/// <summary>
	/// Returns the reward of the first tier whose inclusive startIndex..endIndex range contains
	/// index; tiers 1–3 and 4–10 give the second tier for index 5. Outside every tier, the result
	/// has a null id and count 1.
	/// </summary>
	public IdWithCount getRewardInfo(int index)
	{
		IdWithCount result = new IdWithCount(null, 1);
		foreach (TopRewardDetailInfo trdi in this.rewardList)
		{
			if (index >= trdi.startIndex && index <= trdi.endIndex)
			{
				result = trdi.reward;
				break;
			}
		}
		return result;
	}
}

[Serializable]
public struct BatteryInfo
{
	public string id;
	public int index;
	public string name;
	public string desc;
	public int buyValue;
	public WeaponViewShopItemPrice[] buyPrice;
	public int gunRatio;
	public int fireRate;
	public string dateDesc;
	public WeaponViewInfo viewInfo;
	public BatteyWeaponSetting[] weaponSetting;

	/// <summary>
	/// Requires a non-empty weaponSetting. A single entry is returned for any gunValue. Otherwise
	/// the first entry whose inclusive min..max range holds gunValue wins, falling back to the
	/// first entry: ranges 1–50 and 51–100 give the second for 60 and the first for 200.
	/// </summary>
	public string GetWeaponInfoId(int gunValue)
	{
		string result = this.weaponSetting[0].weaponId;
		if (this.weaponSetting.Length > 1)
			foreach (BatteyWeaponSetting bws in this.weaponSetting)
			{
				if (gunValue >= bws.minGunValue && gunValue <= bws.maxGunValue)
				{
					result = bws.weaponId;
					break;
				}
			}
		return result;
	}

	/// <summary>
	/// Takes the view's weapon settings, so GetWeaponInfoId follows the chosen view; as a struct
	/// method it must run on the stored instance.
	/// </summary>
	public void SetWeaponView(WeaponViewInfo info)
	{
		this.viewInfo = info;
		this.weaponSetting = info.weaponSetting;
	}
}

[Serializable]
public struct HttpResponse
{
	public ConnectionHTTPType type;
	public bool success;
	public string responseText;

	public HttpResponse(HttpServerResponse res)
	{
		// Default success text for types that set none of their own; the two send-code types and
		// the two register types override it.
		string successMessage = "操作成功";
		switch (res.type)
		{
			case "EvroTixFastRegisterSendPhoneCode":
				this.type = ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode;
				successMessage = "验证码已发送";
				break;
			case "EvroTixNormalRegisterSendPhoneCode":
				this.type = ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode;
				successMessage = "验证码已发送";
				break;
			case "EvroTixFastRegister":
				this.type = ConnectionHTTPType.EvroTixFastRegister;
				successMessage = "快速注册成功";
				break;
			case "EvroTixNormalRegister":
				this.type = ConnectionHTTPType.EvroTixNormalRegister;
				successMessage = "注册成功";
				break;
			case "Login":
				this.type = ConnectionHTTPType.Login;
				break;
			case "EvroTixSMSLoginSendPhoneCode":
				this.type = ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode;
				break;
			case "EvroTixGetPayOrder":
				this.type = ConnectionHTTPType.EvroTixGetPayOrder;
				break;
			case "EvroTixModifyLoginPassword":
				this.type = ConnectionHTTPType.EvroTixModifyLoginPassword;
				break;
			case "EvroTixIosPayCheck":
				this.type = ConnectionHTTPType.EvroTixIosPayCheck;
				break;
			// Any unrecognized type string maps to SendPhoneCode.
			default:
				this.type = ConnectionHTTPType.SendPhoneCode;
				break;
		}
		if (this.type == ConnectionHTTPType.EvroTixGetPayOrder)
		{
			// Pay-order responses are JSON with a numeric code, where 0 means success.
			HttpServerCodeMsgRespones hsr = JsonUtility.FromJson<HttpServerCodeMsgRespones>(res.respones);
			this.success = hsr.code == 0 ? true : false;
			this.responseText = hsr.msg;
		}
		else if (this.type == ConnectionHTTPType.EvroTixIosPayCheck)
		{
			// iOS pay-check responses carry a string code, and only this one literal code counts
			// as success.
			HttpServerCodeStrMsgRespones hsr = JsonUtility.FromJson<HttpServerCodeStrMsgRespones>(res.respones);
			this.success = hsr.code == "A00005" ? true : false;
			this.responseText = hsr.msg;
		}
		else
		{
			// Other responses are plain text: the first character is the status, "1" means
			// success, and the message starts at index 2, or at index 3 when the text begins with
			// "-". So "1:done" gives success with "done", and "-1:denied" gives failure with
			// "denied". The text needs at least 2 characters, or 3 when it starts with "-", or
			// Substring throws.
			string succ = res.respones.Substring(0, 1);
			this.success = succ == "1" ? true : false;
			string message = res.respones.Substring(2);
			if (succ == "-")
				message = res.respones.Substring(3);
			// An empty message falls back to the per-type success text on success, or to a fixed
			// error text on failure.
			this.responseText = string.IsNullOrEmpty(message) ? (this.success ? successMessage : "系统错误") : message;
		}
	}
}

[Serializable]
public struct TopBoardRankRewardInfo
{
	public bool wasReceive;
	public int rank;
	public int avatar_index;
	public string uid;
	public IdWithCount[] rewards;
}

[Serializable]
public struct WeaponViewShopItem
{
	public string skin_id;
	public string skin_info;
	public WeaponViewShopItemPrice[] skin_price;
	public string version;

	public WeaponViewInfo viewInfo;
	public bool isOverVersion;
	public int[] storageCount;
	public bool isEquiped;
	public bool isActive;
	public bool isCanActive;
	public bool isPermanent;
	public string exprieDate;
	public string activeSkinPojoId;

	/// <summary>
	/// Must run before CheckOwnView: it sets viewInfo, sizes storageCount to one slot per price
	/// option, and resets the ownership flags so CheckOwnView can accumulate. version must parse as
	/// an integer. An app version below it marks the skin over-version and swaps in the default
	/// icon and the given text.
	/// </summary>
	public void InitAfterCreat(int appVersion, Func<string, WeaponViewInfo> getWeaponViewInfo,
		string defalutViewIcon, string overVersionString)
	{
		int needVersion = int.Parse(this.version);
		this.isOverVersion = appVersion < needVersion;
		this.viewInfo = getWeaponViewInfo(this.skin_id);
		if (this.isOverVersion)
		{
			this.viewInfo.iconName = defalutViewIcon;
			this.skin_info = overVersionString;
		}
		this.storageCount = new int[this.skin_price.Length];
		this.isEquiped = false;
		this.isActive = false;
		this.isCanActive = false;
		this.isPermanent = false;
	}

	/// <summary>
	/// Call once per owned record; records for other skins are ignored. Each inactive record whose
	/// price_id matches a price option adds one to that option's stored count and makes the skin
	/// activatable. An active record supplies the expiry date, pojo id and permanence.
	/// </summary>
	public void CheckOwnView(WeaponViewOwnItem ownItem)
	{
		if (this.skin_id == ownItem.skin_id)
		{
			// Recreates storageCount when it was not sized to the price list, which also discards
			// any earlier counts.
			if (this.storageCount == null || this.storageCount.Length != this.skin_price.Length)
				this.storageCount = new int[this.skin_price.Length];
			for (int i = 0; i < this.skin_price.Length; i++)
			{
				WeaponViewShopItemPrice wvsip = this.skin_price[i];
				if (wvsip.price_id == ownItem.price_id && !ownItem.is_active)
				{
					this.storageCount[i]++;
					this.isCanActive = true;
				}
			}

			if (ownItem.is_equiped)
				this.isEquiped = true;
			if (ownItem.is_active)
			{
				this.isActive = true;
				this.exprieDate = ownItem.expire_date;
				this.activeSkinPojoId = ownItem.skin_pojo_id;
				this.isPermanent = ownItem.is_permanent;
			}
		}
	}
}
