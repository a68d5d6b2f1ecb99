/*
 * Holds a game player's client-side data, a few small local records, and the scene background
 * loader. UserData is built from a server Hashtable plus optional positional extras. It resolves
 * owned batteries and their weapon skins through a GameDatabase, keeps the item inventory ordered
 * by database item index, and turns ticket fragments into entry tickets as they arrive.
 * UserPKRecorderList and UserSignRecorderList keep per-gameId arrays that grow on demand.
 * UserTaskManager caches tasks and categories and tracks which categories hold status-1 tasks.
 * BackgroundLoader creates a background prefab in Awake and switches it each frame when
 * GameCenter's formation flag changes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Zalretec;

//////////////数据模块//////////////

//第一版的用户信息
[Serializable]
public class UserData
{
	public string userId;
	public string puid;
	public string gameid;
	public string userNickname; //用户昵称

	public int coin;
	public int diamond;
	public int coupons;
	public int vipLevel;
	public int totalCharge;

	public int userAvatorId; //用户头像符号
	public string userAvatorAddress;//头像图片本地地址
	public int maxGunValue;
	public int nowGunValue;
	
	public bool rage;
	public bool onDiamond;
	public bool lockFish;
	
	public WeaponInfo nowWeapon;
	public int[] taskSign;

	public IdWithCount[] itemList;

	public int LotteryFishHitCount;
	/// <summary>
	/// The default of 5 applies only to the parameterless constructor; the Hashtable constructor
	/// overwrites it from coin_fish_hit_limit, which also falls back to 5.
	/// </summary>
	public int LotteryFishHitLimit=5;
	public int LotteryFishHitPrize;

	public bool finishFirstCharge;
	public bool passedTutorial;
	
	/// <summary>
	/// Grown one id at a time by SetFilterItem; adding an id here does not change itemList.
	/// </summary>
	private string[] filteItemList;
	
	public BatteryInfo batteryInfo;
	public int batteryIndex;  //炮塔星级
	public int[] batteryArmory;

	public int level;
	public long exp;
	private long levelMaxExp;

	public int vipDayPrize;
	public int vipUpPrize;
	public int pkHpMax;
	public int pkHpNow;
	public float pkEnergy;
	public int pkScore;

	public int charm;

	private string sec_pwd_state;
	public bool secondPwdState;

	public int maxFriends;
	public string[] weaponSkinList;

	public int dust;

	public string equipTorpedo;
	
	/// <summary>
	/// The number of TICKET_PK_FRAG pieces that combineTicket consumes per ticket; it is 5 unless
	/// the constructor's list[1] supplies another value.
	/// </summary>
	private int preTicketCostFrag = 5;

	public int voucher;

	public float passivity_total;
	public string passivity_add;
	public string[] passivityList;
	public Dictionary<int, WeaponViewInfo> activeWeaponViewList;
	public int nowGameVersion;

	private string ticketName = "TICKET_PK_ENTRY";
	private string fragName = "TICKET_PK_FRAG";

	/// <summary>
	/// The lookup source for battery, weapon, view, item and torpedo data, so it must be set by the
	/// constructor or SetGD before any method that resolves an id.
	/// </summary>
	private GameDatabase GD;
	/// <summary>
	/// Leaves every field at its default, including a null GD, itemList and activeWeaponViewList,
	/// so these must be filled before the inventory or battery methods are used.
	/// </summary>
	public UserData()
	{
	}
	/// <summary>
	/// Missing keys take the defaults passed to Base.GetHashValue. The list is positional: [0] is
	/// an Action&lt;int[]&gt; given taskSign, [1] is the int fragment cost per ticket, [2] is a
	/// GameDatabase (otherwise loaded from Resources at Database/GameDatabase), and [3] is the game
	/// version, which defaults to 120. Null entries count as absent.
	/// </summary>
	public UserData(Hashtable hash, params object[] list)
	{
		userId = Base.GetHashValue<string>(hash, "user_id", null);
		puid = Base.GetHashValue<string>(hash, "puid", null);
		gameid = Base.GetHashValue<string>(hash, "gameid", null);
		userNickname = Base.GetHashValue<string>(hash, "name", null);
		coin = Base.GetHashValue<int>(hash, "bullet", 0);
		diamond = Base.GetHashValue<int>(hash, "diamond", 0);
		maxGunValue = Base.GetHashValue<int>(hash, "maxGunValue", 1);
		LotteryFishHitCount = Base.GetHashValue<int>(hash, "coin_fish_hit", 0);
		LotteryFishHitLimit = Base.GetHashValue<int>(hash, "coin_fish_hit_limit", 5);
		LotteryFishHitPrize = Base.GetHashValue<int>(hash, "coin_fish_prize", 0);
		vipLevel = Base.GetHashValue<int>(hash, "vip", 0);
		totalCharge = Base.GetHashValue<int>(hash, "sum_recharge", 0);
		userAvatorId = Base.GetHashValue<int>(hash, "avatar_index", 0);
		userAvatorAddress = Base.GetHashValue<string>(hash, "userAvatorAddress", null);
		batteryIndex = Base.GetHashValue<int>(hash, "battery_index", 0);
		level = Base.GetHashValue<int>(hash, "level", 1);
		// exp arrives as a string and is parsed to long; a non-numeric value makes Convert.ToInt64
		// throw.
		exp = Convert.ToInt64(Base.GetHashValue<string>(hash, "exp", "0"));
		vipDayPrize = Base.GetHashValue<int>(hash, "vip_day_prize", 0);
		vipUpPrize = Base.GetHashValue<int>(hash, "vip_up_prize", 0);
		pkHpMax = Base.GetHashValue<int>(hash, "pk_hp", 0);
		pkEnergy = Base.GetHashValue<float>(hash, "pk_energy", 0);
		pkHpNow = pkHpMax;
		pkScore = Base.GetHashValue<int>(hash, "pk_score", 0);
		voucher = Base.GetHashValue<int>(hash, "voucher", 0);
		passivity_add = Base.GetHashValue<string>(hash, "passivity_add",string.Empty);
		// Parsing with the invariant culture reads a decimal point the same way on every device
		// locale, so "12.5" gives 12.5f.
		passivity_total = float.Parse(Base.GetHashValue<string>(hash, "passivity_total", "0"), System.Globalization.CultureInfo.InvariantCulture);
		// An empty passivity_add still yields a one-element array holding the empty string,
		// because Split on a string without separators returns that string alone.
		passivityList=passivity_add.Split(',');

		//不是一定添加的值
		coupons = Base.GetHashValue<int>(hash, "coupons",0);
		dust = Base.GetHashValue<int>(hash, "dust", 0);
		equipTorpedo = Base.GetHashValue<string>(hash, "equip_torpedo", null);
		charm = Base.GetHashValue<int>(hash, "charm",0);

		secondPwdState = false;
		// sec_pwd_state is itself a JSON string. secondPwdState becomes true only when its code is
		// 0 and its data is not 1: {"code":0,"data":0} sets it, while data 1 or a non-zero code
		// leaves it false.
		sec_pwd_state = Base.GetHashValue<string>(hash, "sec_pwd_state", null);
		if(sec_pwd_state != null){
			Hashtable testHash = (Hashtable)MiniJSON.jsonDecode(sec_pwd_state);
			int code=Convert.ToInt32(testHash["code"]);
			if(code == 0)
			{
				int state=Convert.ToInt32(testHash["data"]);
				if(state!=1)
				{
					secondPwdState=true;
				}
			}
		}
		maxFriends = Base.GetHashValue<int>(hash, "friend_number", 10);

		// armory is a comma list of owned battery indexes, so "0,2,5" becomes [0,2,5] and "3"
		// becomes [3]; every part must parse as an int.
		String armoryString = Base.GetHashValue<string>(hash, "armory", "0");
		if (armoryString.IndexOf(",")>0) {
			string[] armoryArray = armoryString.Split(',');
			batteryArmory = new int[armoryArray.Length];
			for (int i=0; i<armoryArray.Length; i++) {
				batteryArmory[i] = int.Parse(armoryArray[i]);
			}
		}else{
			batteryArmory =  new int[]{int.Parse(armoryString)};
		}

		// new_task holds one digit per task flag, so "100…" gives taskSign [1,0,0,…]. Every
		// character must be a digit or int.Parse throws, and the first flag decides
		// finishFirstCharge.
		string newTask = Base.GetHashValue<string>(hash, "new_task", "000000000000000000000000000000");
		char[] tempChar=newTask.ToCharArray();
		taskSign =new int[tempChar.Length];
		for(int i=0;i<tempChar.Length;i++)
		{
			taskSign[i]=int.Parse(tempChar[i].ToString());
		}
		rage = false;
		nowGunValue = 1;
		itemList = new IdWithCount[]{};
		finishFirstCharge = taskSign[0]==1?true:false;
		// The callback sees taskSign after finishFirstCharge is set, but before the database and
		// weapon views are resolved.
		if (list.Length > 0 && list[0] != null)
		{
			((Action<int[]>)list[0])(taskSign);
		}
		if(list.Length>1 && list[1]!=null)
		{
			preTicketCostFrag = (int)list[1];
		}
		if(list.Length>2 && list[2]!=null)
		{
			GD=(GameDatabase)list[2];
		}
		else
		{
			GD = Resources.Load("Database/GameDatabase") as GameDatabase;
		}
		if(list.Length>3 && list[3]!=null)
		{
			// Convert.ToInt16 throws OverflowException for values outside the Int16 range.
			nowGameVersion=Convert.ToInt16(list[3]);
		}
		else
		{
			nowGameVersion=120;
		}
		// skin_list is read in step with batteryArmory: entry i is the preferred view for battery
		// batteryArmory[i], so it needs at least as many entries as the armory.
		string skinString = Base.GetHashValue<string>(hash, "skin_list", "WS0,WS1");
		weaponSkinList = Base.GetListFromString(skinString,',');
		activeWeaponViewList = new Dictionary<int, WeaponViewInfo>();
		for(int i=0;i<batteryArmory.Length;i++){
			WeaponViewInfo weaponViewInfo=GD.GetWeaponViewInfo(weaponSkinList[i]);
			// The preferred skin is replaced by the battery's default view only when it belongs to
			// another battery and its version exceeds nowGameVersion. With version 120, a skin of
			// version "121" tied to battery 2 in battery 3's slot falls back to battery 3's view;
			// the same skin at "118" is kept.
			if(weaponViewInfo.relatedToBatteryIndex!=batteryArmory[i] && int.Parse(weaponViewInfo.version)>nowGameVersion)
			{
				weaponViewInfo=GD.GetWeaponViewInfo(batteryArmory[i]);
			}
			// Dictionary.Add throws if the armory lists a battery twice. The keys of this
			// dictionary are what IsHaveBattery treats as owned batteries.
			activeWeaponViewList.Add(batteryArmory[i],weaponViewInfo);
		}
		// An index past the database's battery list resets to 0. If battery 0 is not owned either,
		// SetBattery leaves batteryInfo and nowWeapon unset.
		if (batteryIndex >= GD.batteryInfoes.Count) {
			batteryIndex = 0;
		}
		SetBattery(batteryIndex);
	}
	//设置数据中心
	public void SetGD(GameDatabase gd)
	{
		GD = gd;
	}
	//设置炮塔
	public void SetBattery(int index)
	{
		// Unowned indexes are ignored and the current battery stays. Otherwise the database
		// battery info receives the player's active view, and nowWeapon is looked up for that
		// battery at nowGunValue as it stands during this call.
		if (IsHaveBattery(index)){
			batteryIndex = index;//炮台星数
			batteryInfo = GD.GetBatteryInfo(batteryIndex);
			WeaponViewInfo viewInfo=activeWeaponViewList[batteryIndex];
			batteryInfo.SetWeaponView(viewInfo);
			nowWeapon=GD.GetWeaponInfo(batteryInfo, nowGunValue); //获取当前炮塔
		}
	}
	//用来判定玩家是否拥有该种炮台
	public bool IsHaveBattery( int batteryIndex)
	{
		return activeWeaponViewList.ContainsKey(batteryIndex);
	}
	public void AddBatteryToArmory(int batteryIndex)
	{
		if (!IsHaveBattery(batteryIndex)){
			// A newly added battery starts with the database's default view for its index.
			activeWeaponViewList.Add(batteryIndex, GD.GetWeaponViewInfo(batteryIndex));
		}
	}
	public void SetWeapnView(string viewId)
	{
		WeaponViewInfo tempView=GD.GetWeaponViewInfo(viewId);
		// A skin newer than nowGameVersion is swapped for its battery's default view. The result
		// is stored under relatedToBatteryIndex, so setting a skin also adds that battery to the
		// owned set if it was missing.
		if(int.Parse(tempView.version)>nowGameVersion)
		{
			tempView=GD.GetWeaponViewInfo(tempView.relatedToBatteryIndex);
		}
		if (activeWeaponViewList.ContainsKey(tempView.relatedToBatteryIndex))
		{
			activeWeaponViewList[tempView.relatedToBatteryIndex] = tempView;
		}else{
			activeWeaponViewList.Add(tempView.relatedToBatteryIndex,tempView);
		}
	}
	//根据炮塔id从数据中心获取炮塔信息
	public BatteryInfo GetBatteryWeaponViewInfo( int batteryIndex)
	{
		// Works for unowned batteries too: they get the database default view, while owned ones
		// get their active view.
		BatteryInfo info = GD.GetBatteryInfo(batteryIndex);
		WeaponViewInfo view=GD.GetWeaponViewInfo(batteryIndex);
		if (IsHaveBattery(batteryIndex))
		{
			view = activeWeaponViewList[batteryIndex];
		}
		info.SetWeaponView(view);
		return info;
	}
	public void UpdateUserLotteryData(int hit,int prize,int limit=0)
	{
		// A limit of 0 keeps the current limit, so callers can update only the hit count and
		// prize.
		LotteryFishHitLimit=limit==0?LotteryFishHitLimit:limit;
		LotteryFishHitCount=hit;
		LotteryFishHitPrize=prize;
	}
	//过滤某些物品，为实现弹出物品详细信息框时一些物品不显示，但取其他物品列表不会受影响的功能
	public void SetFilterItem(string itemId)
	{
		// Rebuilds the array with the new id appended; duplicates are not checked.
		List<string> temp=new List<string>();
		if(filteItemList == null)
		{
			filteItemList = new string[]{};
		}
		if(filteItemList.Length>0)
		{
			foreach(string one in filteItemList)
			{
				temp.Add(one);
			}
		}
		temp.Add(itemId);
		filteItemList = temp.ToArray();
	}
	public void SetItemList(ServerUserItemList serverList, ServerUserItemList serverList_119,ServerUserItemList serverList_120)
	{
		// The three server lists are joined in order, and sortItemList then reorders and filters
		// the result.
		List<IdWithCount> result=new List<IdWithCount>();
		if(serverList.item_user.Length>0)
		{
			foreach(ServerUserItem one in serverList.item_user)
			{
				result.Add(new IdWithCount(one.propId,one.count));
			}
		}
		if(serverList_119.item_user.Length>0)
		{
			foreach(ServerUserItem one in serverList_119.item_user)
			{
				result.Add(new IdWithCount(one.propId,one.count));
			}
		}
		if(serverList_120.item_user.Length>0)
		{
			foreach(ServerUserItem one in serverList_120.item_user)
			{
				result.Add(new IdWithCount(one.propId,one.count));
			}
		}
		itemList = result.ToArray();
		sortItemList();
	}
	public void GetItem (string id, int count = 1)
	{
		int index;
		// An existing entry only gains count. A new id is appended and the list re-sorted, which
		// drops it again if its ItemInfo is not shown in the bag.
		if (hasItem(id,out index))
		{
			itemList[index].count += count;
		}else{
			List<IdWithCount> temp = getItemListArray();
			temp.Add(new IdWithCount(id,count));
			itemList = temp.ToArray();
			sortItemList();
		}
		// Receiving fragments may at once convert some of them into a ticket.
		if(id == fragName){
			combineTicket();
		}
	}
	public void GetItem(IdWithCount idw)
	{
		GetItem (idw.id, idw.count);
	}
	public bool UseItem (string id, int count = 1)
	{
		// Returns false and changes nothing when the item is missing or holds fewer than count. An
		// entry that reaches exactly zero is removed; no re-sort is needed because removal keeps
		// the order.
		bool isSucc = false;
		int index;
		if (hasItem(id,out index)) {
			if(itemList[index].count >= count){
				itemList[index].count -= count;
				if(itemList[index].count==0){
					List<IdWithCount> temp = getItemListArray();
					temp.RemoveAt(index);
					itemList=temp.ToArray();
				}
				isSucc = true;
			}else{
				isSucc = false;
			}
		}
		return isSucc;
	}
	//合成比赛入场券，如果碎片超过数量
	private void combineTicket(){
		// Converts at most one ticket per call: with cost 5 and 12 fragments held, 5 are used and
		// one ticket is added, leaving 7. The ticket goes through GetItem with ticketName, so it
		// does not lead back here.
		if(GetItemCount(fragName)>= preTicketCostFrag){
			UseItem(fragName,preTicketCostFrag);
			GetItem(ticketName,1);
		}
	}
	//整理物品,让其按title顺序排序，为了和废弃的goodsWeight图片排序方式兼容
	private void sortItemList()
	{
		// Entries are rebuilt from database ItemInfo. Items with a null ItemInfo id or with
		// isShowInBag false are left out, the rest are ordered by ItemInfo.index, and each count
		// is looked up again by id.
		if(itemList.Length>0)
		{
			List<ItemInfo> temp = getItemInfoListArray();
			temp.Sort(sortItemListByIndex);
			List<IdWithCount> resultTemp=new List<IdWithCount>();
			foreach(ItemInfo one in temp)
			{
				resultTemp.Add(new IdWithCount(one.id,GetItemCount(one.id)));
			}
			itemList=resultTemp.ToArray();
		}
	}
	//指定顺序算法
	private int sortItemListByIndex(ItemInfo A,ItemInfo B)
	{
		return A.index.CompareTo(B.index);
	}
	private bool hasItem(string id,out int index)
	{
		// Searches the current id list; a negative index means not found.
		index = Base.GetArrayIndex(getItemStringList(),id);
		return index >= 0;
	}
	private List<IdWithCount> getItemListArray()
	{
		// Returns the entries as a List so callers can add or remove entries before assigning a
		// new array back to itemList.
		List<IdWithCount> temp = new List<IdWithCount>();
		if (itemList.Length > 0)
		{
			foreach (IdWithCount one in itemList){
				temp.Add(one);
			}
		}
		return temp;
	}
	private List<ItemInfo> getItemInfoListArray()
	{
		List<ItemInfo> temp = new List<ItemInfo>();
		if (itemList.Length > 0)
		{
			foreach (IdWithCount one in itemList){
				ItemInfo itemInfoTemp=GD.GetItemInfo(one.id);
				if(itemInfoTemp.id != null && itemInfoTemp.isShowInBag)
				{
					temp.Add(itemInfoTemp);
				}
			}
		}
		return temp;
	}
	public int GetItemCount(string id)
	{
		int index;
		if(hasItem(id,out index))
		{
			return itemList[index].count;
		}
		return 0;
	}
	public int GetOneTorpedoCount(TorpedoType type)
	{
		// A torpedo count is an ordinary inventory count under the item id the database maps to
		// each TorpedoType.
		string id=GD.GetTorpedoItemId(type);
		return GetItemCount(id);
	}
	public TorpedoWithCount[] GetAllTorpedoCount()
	{
		List<TorpedoWithCount> result=new List<TorpedoWithCount>();
		// Adds one entry per TorpedoType value in enum order, including types with a count of
		// zero.
		foreach(TorpedoType one in Enum.GetValues(typeof(TorpedoType)))
		{
			result.Add(new TorpedoWithCount(one,GetOneTorpedoCount(one)));
		}
		return result.ToArray();
	}
	public bool HasTorpedo()
	{
		bool has=false;
		// Stops at the first torpedo type with a positive count.
		foreach(TorpedoType one in Enum.GetValues(typeof(TorpedoType)))
		{
			if(GetOneTorpedoCount(one)>0)
			{
				has=true;
				break;
			}
		}
		return has;
	}
	public SkillWithCount[] GetAllSkillCount(out TorpedoWithCount[] torpedoList)
	{
		torpedoList=GetAllTorpedoCount();
		// Skill counts are inventory counts of three fixed item ids, always in the order Lock,
		// Auto, Rage.
		SkillWithCount[] result=new SkillWithCount[3];
		result[0]=new SkillWithCount(SkillType.Lock,GetItemCount("TOOLSLOCK"));
		result[1]=new SkillWithCount(SkillType.Auto,GetItemCount("TOOLSAUTO"));
		result[2]=new SkillWithCount(SkillType.Rage,GetItemCount("TOOLSRAGE"));
		return result;
	}
	public void levelUp(int newLevel, long newExp)
	{
		// -1 keeps the current level and only replaces exp.
		if(newLevel!=-1)
		{
			level=newLevel;
		}
		exp=newExp;
	}
	//在list[]中查找的函数
	private string[] getItemStringList()
	{
		if (itemList.Length > 0)
		{
			List<string> result = new List<string>();
			foreach (IdWithCount one in itemList){
				result.Add(one.id);
			}
			return result.ToArray();
		}
		return new string[]{} ;
	}
}

[Serializable]
public class UserNotifySign
{
	public bool notifyNewMail;
	public bool notifyHasTorpedo;
	public bool notifyBatteryUpgrade;
	public bool notifyBuyTripleGun;
	public bool notifyEventIsReady;
	public bool notifyEventHotHasUnRead;
	public bool notifyEventNoticeHasUnRead;
	public bool notifyHasNewTypeFry;
	public bool notifyHasVoucher;
	public bool notifyHasDoneTask;
}

[Serializable]
public class UserPKRecorder
{
	public string gameId;
	//[模式类型，低级，中级，高级]
	public int[] pkRecorder; 
}
[Serializable]
public class UserPKRecorderList
{
	/// <summary>
	/// Starts empty rather than null, so the Length checks below work on a fresh instance.
	/// </summary>
	public UserPKRecorder[] list = new UserPKRecorder[0];
	public bool checkPKCount(string gameId, SceneDetailType sceneType, out int count)
	{
		count = 0;
		return false;
	}
	
	//获取玩家游戏记录，没有则新建
	public bool getUserRecorder(string gameId, out UserPKRecorder recorder)
	{
		// Returns true with the matching record when gameId is found. Otherwise it creates a
		// record with counts [11,0,0,0], appends it to list, and returns false.
		bool isAlreadyExist = false;
		if (list.Length > 0)
		{
			foreach (UserPKRecorder one in list)
			{
				if (one.gameId == gameId)
				{
					recorder = one;
					isAlreadyExist = true;
					return isAlreadyExist;
				}
			}
		}
		recorder = new UserPKRecorder();
		recorder.gameId = gameId;
		recorder.pkRecorder = new int[] {11, 0, 0 ,0};
		list = Base.AddItemToArray<UserPKRecorder>(list,recorder);
		return isAlreadyExist;
	}
	public bool updateUserRecorder(string gameId, SceneDetailType type)
	{
		bool isAlreadyExist=true;
		int sceneType=0;
		// The slot comes from GameCenter.NowPKSceneInfo.type: PKFree, PKNormal and PKPro map to
		// slots 1, 2 and 3, and any other type maps to slot 0.
		switch (GameCenter.NowPKSceneInfo.type)
		{
		case SceneDetailType.PKFree:
			sceneType = 1;
			break;
		case SceneDetailType.PKNormal:
			sceneType = 2;
			break;
		case SceneDetailType.PKPro:
			sceneType = 3;
			break;
		default:
			break;
		}
		if(list.Length>0)
		{
			foreach(UserPKRecorder one in list)
			{
				if(one.gameId == gameId)
				{
					// Slot 0 records the most recent mode as its enum value.
					one.pkRecorder[0]=(int)GameCenter.NowPKSceneInfo.type;
					one.pkRecorder[sceneType]++;
					return isAlreadyExist;

				}
			}
		}
		// With no record for gameId, a new one is created and appended; the return value is true
		// on both paths.
		UserPKRecorder tempRecorder=new UserPKRecorder();
		tempRecorder.gameId=gameId;
		tempRecorder.pkRecorder = new int[] { 11,0,0,0 };
		tempRecorder.pkRecorder[sceneType]++;
		tempRecorder.pkRecorder[0]=(int)GameCenter.NowPKSceneInfo.type;
		list = Base.AddItemToArray<UserPKRecorder>(list,tempRecorder);
		return isAlreadyExist;
	}
}

//记录是否打开过各种界面的记录，为了对付冗长的服务器check任务，特设立此record能让用户本地记录状态
[Serializable]
public class UserSignRecorder
{
	public string gameId;
	public int[] signList;
	/// <summary>
	/// Starts with an empty signList, which setSignRecorder grows on demand.
	/// </summary>
	public UserSignRecorder(string id)
	{
		gameId=id;
		signList = new int[]{};
	}
	public void setSignRecorder(UserSignRecorderType type,bool sign)
	{
		int tempId=(int)type;
		// Slots not yet written read as 0. A list of length 2 given type 4 gets three zeros
		// appended to reach length 5 before slot 4 is set. An empty list is replaced by an array
		// of length type+1.
		if(signList==null || signList.Length<=0)
		{
			signList=new int[tempId+1];
		}
		else if(tempId>=signList.Length)
		{
			for(int i=signList.Length;i<tempId+1;i++){
				signList=Base.AddItemToArray<int>(signList,0);
			}
		}
		signList[tempId]=sign?1:0;
	}
}
[Serializable]
public class UserSignRecorderList
{

	public UserSignRecorder[] list = new UserSignRecorder[]{};
	public bool getSign(string id,UserSignRecorderType type)
	{
		UserSignRecorder userRecorder=getSignRecorder(id);
		// A missing record or a type beyond the stored array reads as false, so a sign that was
		// never set needs no storage.
		if(userRecorder != null && userRecorder.signList != null  && userRecorder.signList.Length > (int)type)
		{
			return userRecorder.signList[(int)type]==1;
		}
		return false;
	}
	/// <summary>
	/// Returns null when no record has this gameId.
	/// </summary>
	public UserSignRecorder getSignRecorder(string id)
	{
		if(list != null && list.Length>0)
		{
			foreach(UserSignRecorder one in list)
			{
				if(one.gameId==id)
				{
					return one;
				}
			}
		}
		return null;
	}
	public void setSignRecorder(string id,UserSignRecorderType type,bool sign)
	{
		UserSignRecorder userRecorder=getSignRecorder(id);
		// The first set for a gameId creates and appends its record.
		if(userRecorder == null)
		{
			userRecorder=new UserSignRecorder(id);
			list=Base.AddItemToArray<UserSignRecorder>(list,userRecorder);
		}
		userRecorder.setSignRecorder(type,sign);
	}
}

public class UserTaskManager{
	/// <summary>
	/// Tasks keyed by id; addTask replaces the whole dictionary.
	/// </summary>
	private Dictionary<int,UserOneTask> allTask;
	private List<UserOneTaskCategory> allTaskCategory;
	private bool isHasNewData;
	private bool isInit;

	private bool isHasDoneTask;
	/// <summary>
	/// Maps each category type to the ids of its status-1 tasks. A category stays while it has at
	/// least one such task. It is null until addTask runs.
	/// </summary>
	private Dictionary<int, List<int>> categoryHasDoneTask;

	public UserTaskManager(){
		allTask=new Dictionary<int, UserOneTask>();
		allTaskCategory=new List<UserOneTaskCategory>();
		isHasNewData = false;
	}
	public UserOneTaskCategory[] AllTaskCategory{
		// Recomputes each category's hasDoneTask from categoryHasDoneTask on every read, so
		// addTask must have run first; categories come back in weight order.
		get{
			foreach(UserOneTaskCategory userOneTaskCategory in allTaskCategory){
				if(categoryHasDoneTask.ContainsKey(userOneTaskCategory.type)){
					userOneTaskCategory.hasDoneTask = true;
				}
				else{
					userOneTaskCategory.hasDoneTask = false;
				}
			}
			return allTaskCategory.ToArray();
		}
	}
	public bool IsHasNewData{
		get{
			return isHasNewData;
		}
	}
	public bool IsInit{
		get{
			return isInit;
		}
	}
	public bool IsHasDoneTask{
		get{
			return (categoryHasDoneTask != null) && categoryHasDoneTask.Count > 0;
		}
	}
	public void addTask(UserOneTask[] tasks){
		// Replaces all tasks and rebuilds the done-task index from scratch; a repeated task id
		// makes Dictionary.Add throw.
		allTask = new Dictionary<int, UserOneTask>();
		categoryHasDoneTask = new Dictionary<int, List<int>>();
		foreach(UserOneTask one in tasks){
			if(one.status == 1){
				markOneDoneTask(one);
			}
			allTask.Add(one.id,one);
		}
		if(allTask.Count>0)
		{
			isHasNewData = true;
		}
		// isInit becomes true only once both tasks and categories are loaded, whichever of addTask
		// and addTaskCategory runs second.
		if(allTaskCategory.Count>0)
		{
			isInit=true;
		}
	}
	public void addTaskCategory(UserOneTaskCategory[] categories){
		allTaskCategory = new List<UserOneTaskCategory>();
		foreach(UserOneTaskCategory one in categories){
			allTaskCategory.Add(one);
		}

		//根据权重表排序
		allTaskCategory.Sort(delegate(UserOneTaskCategory A, UserOneTaskCategory B){  
			                     return A.weight.CompareTo(B.weight);
		                     }
		);
		if(allTask.Count>0)
		{
			isInit=true;
		}
	}
	//更新某个任务的信息，免得再从服务器拉
	public void updateOneTask(UserOneTaskBrief brief){
		// Unknown ids are ignored. Status 1 adds the task to its category's done list; status 2
		// removes it and drops the category once that list is empty. Any known id raises
		// isHasNewData.
		if(allTask.ContainsKey(brief.id)){
			allTask[brief.id].update(brief);
			if(brief.status == 1){
				markOneDoneTask(allTask[brief.id]);
			}
			else if(brief.status == 2){
				markOneFinishTask(allTask[brief.id]);
			}
			isHasNewData = true;
		}
	}
	private void markOneDoneTask(UserOneTask task){
		if(categoryHasDoneTask.ContainsKey(task.type)){
			categoryHasDoneTask[task.type].Add(task.id);
		}
		else{
			categoryHasDoneTask.Add(task.type,new List<int>(){task.id});
		}
	}
	private void markOneFinishTask(UserOneTask task){
		if(categoryHasDoneTask.ContainsKey(task.type)){
			categoryHasDoneTask[task.type].Remove(task.id);
			if(categoryHasDoneTask[task.type].Count == 0){
				categoryHasDoneTask.Remove(task.type);
			}
		}
	}
	//返回某个类别的任务
	public UserOneTask[] GetTaskByCategory(int type){
		List<UserOneTask> result=new List<UserOneTask>();
		foreach(UserOneTask one in allTask.Values){
			if(one.type==type){
				result.Add(one);
			}
		}
		// Ordering by tureWeight puts status-1 tasks ahead of others and sinks status-2 tasks to
		// the end.
		result.Sort(delegate(UserOneTask A,UserOneTask B){
			return A.tureWeight.CompareTo(B.tureWeight);
			});

		// Reading any category clears the new-data flag.
		isHasNewData = false;
		return result.ToArray();
	}
	//返回某个任务的详细数据
	public UserOneTask GetOneTask(int id){
		if(allTask.ContainsKey(id)){
			return allTask[id];
		}
		return null;
	}
	//记录的各种东西
	public void GetDesc(){
		// Logs the categories and each category's tasks as JSON; because it calls
		// GetTaskByCategory, it also clears isHasNewData.
		UserOneTaskCategoryList ca=new UserOneTaskCategoryList();
		ca.list = AllTaskCategory;
		Debug.Log(JsonUtility.ToJson(ca));
		foreach(UserOneTaskCategory one in AllTaskCategory){
			UserOneTaskList taskList=new UserOneTaskList (){list = GetTaskByCategory(one.type)};
			Debug.Log(JsonUtility.ToJson(taskList));
		}
	}
}

[Serializable]
public class UserOneTask{
	public int id;
	public int status;
	
	public int type;// 任务类型
	public int target;// 完成目标
	public int progress;// 任务进度
	public int showType;// 所需显示模式
	public string title;// 标题
	public string desc;// 描述
	public int weight;// 优先级
	
	public IdWithCount[] prize;
	public void update(UserOneTaskBrief brief){
		// A brief for another id is ignored; only progress and status of the matching task change.
		if(brief.id != id){
			return;
		}
		progress = brief.progress;
		status = brief.status;
	}
	public int tureWeight{
		get{
			// Shifts the weight by status: weight 10 gives -40 at status 1, 60 at status 2, and 10
			// otherwise.
			int newWeight = 0;
			if(status == 1){//未领取
				newWeight = -50;
			}
			else if(status == 2){//已完成
				newWeight = 50;
			}
			return weight + newWeight;
		}
	}
}
[Serializable]
public class UserOneTaskCategory{
	public int type;// 任务类型
	public string desc;// 描述
	public int weight;// 权重
	public bool hasDoneTask;
}
[Serializable]
public class UserOneTaskBrief{
	public int id;
	public int status;
	public int progress;
}

public class WeekCardStatus
{
	public int androidValue;
	public string iosGoodsId;
	public int iosValue;
	public IdWithDesc[] itemList;
	public string name;
	public int oldValue;
	public int status;
	public int type;
	public int expireTime;
}

public class BackgroundLoader : MonoBehaviour {
	private bool gameOnFishFormation;
	private GameDatabase GD;
	private MovingBackgroundControl nowBackgroundControl;
	private GravityBacakgroundControl nowGravityBackgroundControl;
	private bool isWatchFishFormation;
	/// <summary>
	/// Runs before this object's Start and parents the new background under this object as
	/// "Background". In the Game scene the prefab is chosen by detail scene type, elsewhere by
	/// scene type.
	/// </summary>
	void Awake()
	{
		GD = Resources.Load("Database/GameDatabase") as GameDatabase;
		GameObject nowBackground;
		if (GameCenter.NowSceneType == SystemSceneType.Game)
		{
			nowBackground = Instantiate(GD.backgroundSetting.getBackground(GameCenter.NowDetailSceneType)) as GameObject;
			nowBackgroundControl = nowBackground.GetComponent<MovingBackgroundControl>();
			nowGravityBackgroundControl= nowBackground.GetComponent<GravityBacakgroundControl>();

			// Formation changes are followed only for a moving background, or for a gravity
			// background with isUseFormationBackground set. The moving control takes precedence if
			// both exist. Each starts in the current GameCenter.SceneOnFormaiton state.
			if (nowBackgroundControl != null)
			{
				gameOnFishFormation = GameCenter.SceneOnFormaiton;
				nowBackgroundControl.isFormation = gameOnFishFormation;
				isWatchFishFormation = true;
			}else if( nowGravityBackgroundControl!=null && nowGravityBackgroundControl.isUseFormationBackground)
			{
				gameOnFishFormation = GameCenter.SceneOnFormaiton;
				nowGravityBackgroundControl.isFormation = gameOnFishFormation;
				isWatchFishFormation = true;
			}
			else{
				isWatchFishFormation = false;
			}
		
		}
		else {
			nowBackground = Instantiate(GD.backgroundSetting.getBackground(GameCenter.NowSceneType)) as GameObject;
		}
		nowBackground.name = "Background";
		nowBackground.transform.parent=transform;
	}
	void Start()
	{
	}
	void Update()
	{
		// Acts only when the flag differs from the stored value, and stores the new value first so
		// the switch fires once per change.
		if (isWatchFishFormation && GameCenter.SceneOnFormaiton != gameOnFishFormation)
		{

			gameOnFishFormation = GameCenter.SceneOnFormaiton;
			if (nowBackgroundControl != null)
			{
				nowBackgroundControl.ChangeBackground(gameOnFishFormation);
				return;
			}
			if(nowGravityBackgroundControl!=null)
			{
				// The gravity background switch is scheduled through GameCenter.TIMER with
				// argument 1 rather than run now. The lambda reads the gameOnFishFormation field
				// when it runs, so a flip that happens before then changes what it applies.
				GameCenter.TIMER.StartCoroutineJob(1,() =>{
					nowGravityBackgroundControl.ChangeBackground(gameOnFishFormation);
				});
				return;
			}

		}
	}
}
