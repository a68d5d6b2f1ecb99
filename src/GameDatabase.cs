using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏数据库: the game's data tables (Resources/Database/GameDatabase). The branch tables
/// (batteries, weapons, fish...) sit in branchDatabase. Look-ups scan a table and give the default
/// value (null for classes) when nothing matches. The Set*Info setters take the JSON of the
/// online settings.
/// </summary>
public class GameDatabase : ScriptableObject
{
	public BranchBaseSubDatabse branchDatabase;
	public BranchPerfabCollection perfabCollection;
	public SceneBackgroundSetting backgroundSetting;
	public GameObject nowLogo;
	public GameObject nowLobbyInterface;
	public DefaultUIItem defaultUIItem;

	public SkillSettingInfo[] pveSkillInfoes;
	public SceneInfo[] sceneInfoes;
	public List<ItemInfo> itemInfoes;
	public PvpSignUpInfo[] pvpSignUpInfoes;
	public PvpGameInfo[] pvpGameInfoes;
	public List<LotteryInfo> lotteryInfoes;
	public WeaponUpgradeInfo[] weaponUpgradeInfoes;
	public List<LevelUpgradeInfo> levelUpgradeInfoes;
	public LevelMaxDefineInfo levelMaxDefine;
	public VIPInfo[] vipInfoes;
	public PKSkillInfo[] pkSkillInfoes;
	public PKScoreTitleInfo[] pkScoreTitleInfoes;
	public string[] pkEnergyIconList;
	public MartItemInfo[] martItemInfoes;
	public TorpedoInfo[] torpedoInfoes;
	/// <summary>
	/// Indexed by the fish item sign; an empty slot is null.
	/// </summary>
	public Sprite[] fishItemSignList;
	public PathInfo[] pathInfoes;
	public RobotContorlSettingInfo[] robotSettingInfoes;

	public List<BatteryInfo> batteryInfoes { get { return branchDatabase.batteryInfoes; } }
	public WeaponViewInfo[] weaponViewInfoes { get { return branchDatabase.weaponViewInfoes; } set { branchDatabase.weaponViewInfoes = value; } }
	public List<FishDeadInfo> fishDeadInfoes { get { return branchDatabase.fishDeadInfoes; } }

	/// <summary>
	/// Hands the max-level definition to GameCenter.
	/// </summary>
	public void Init()
	{
		GameCenter.MaxLevelDefine = levelMaxDefine;
	}

	#region Online settings
	public void SetPvpInfo(string json)
	{
		PvpSignUpInfoList list = JsonUtility.FromJson<PvpSignUpInfoList>(json);
		pvpSignUpInfoes = list.signUpInfoes;
		pvpGameInfoes = list.gameInfoes;
	}

	public void SetLotteryInfo(string json)
	{
		lotteryInfoes = new List<LotteryInfo>(JsonUtility.FromJson<LotteryInfoList>(json).lotteryInfoes);
	}

	public void SetBatteryUpgradeInfo(string json)
	{
		weaponUpgradeInfoes = JsonUtility.FromJson<WeaponUpgradeInfoes>(json).weaponUpgradeInfoList;
	}

	public void SetUserLevelInfo(string json)
	{
		levelUpgradeInfoes = new List<LevelUpgradeInfo>(JsonUtility.FromJson<LevelUpgradeInfoList>(json).list);
	}

	/// <summary>
	/// The JSON is a LevelMaxDefineInfo.
	/// </summary>
	public void SetUserLevelExp(string json)
	{
		levelMaxDefine = JsonUtility.FromJson<LevelMaxDefineInfo>(json);
		GameCenter.MaxLevelDefine = levelMaxDefine;
	}

	public void SetVipInfo(string json)
	{
		vipInfoes = JsonUtility.FromJson<VIPInfoes>(json).vipInfoList;
	}

	/// <summary>
	/// Items newer than the app version show the over-version icon.
	/// </summary>
	public void CheckItemInfoList(int appVersion)
	{
		for (int i = 0; i < itemInfoes.Count; i++)
		{
			if (itemInfoes[i].version > appVersion)
			{
				ItemInfo info = itemInfoes[i];
				info.icon = defaultUIItem.OverVersionItemIcon;
				itemInfoes[i] = info;
			}
		}
	}
	#endregion

	#region Look-ups
	public SceneInfo GetSceneInfo(SceneDetailType type)
	{
		return find(sceneInfoes, s => s.type == type);
	}

	public ItemInfo GetItemInfo(string id)
	{
		return find(itemInfoes, s => s.id == id);
	}

	public string GetItemIcon(string id)
	{
		return GetItemInfo(id).icon;
	}

	public PvpSignUpInfo GetPvpSignUpInfo(int index)
	{
		return find(pvpSignUpInfoes, s => s.index == index);
	}

	public PvpGameInfo GetPvpGameInfo(string id)
	{
		return find(pvpGameInfoes, s => s.id == id);
	}

	public WeaponViewInfo GetWeaponViewInfo(string id)
	{
		return find(weaponViewInfoes, s => s.id == id);
	}

	/// <summary>
	/// The base view of a battery.
	/// </summary>
	public WeaponViewInfo GetWeaponViewInfo(int batteryIndex)
	{
		return find(weaponViewInfoes, s => s.isBaseView && s.relatedToBatteryIndex == batteryIndex);
	}

	public WeaponInfo GetWeaponInfo(string id)
	{
		return find(branchDatabase.weaponInfoes, s => s.id == id);
	}

	/// <summary>
	/// The default weapon, the first in the table.
	/// </summary>
	public WeaponInfo GetWeaponInfo()
	{
		return branchDatabase.weaponInfoes[0];
	}

	public WeaponInfo GetWeaponInfo(BatteryInfo battery, int gunValue)
	{
		return GetWeaponInfo(battery.GetWeaponInfoId(gunValue));
	}

	public bool GetPKSkillInfo(string id, out PKSkillInfo info)
	{
		int index = Array.FindIndex(pkSkillInfoes, s => s.id == id);
		info = index >= 0 ? pkSkillInfoes[index] : default(PKSkillInfo);
		return index >= 0;
	}

	/// <summary>
	/// The reward table whose id is the board type's name, e.g. "PKMatch".
	/// </summary>
	public TopRewardInfo GetTopBoardRewardInfo(TopBoardDayType type)
	{
		return find(branchDatabase.topBoardRewardInfoes, s => s.id == type.ToString());
	}

	public VIPInfo GetVipInfo(int index)
	{
		return find(vipInfoes, s => s.index == index);
	}

	public FishInfo GetFishInfo(string id)
	{
		return find(branchDatabase.fishInfoes, s => s.id == id);
	}

	public GameObject GetFishPrefab(string id)
	{
		return GetFishInfo(id).prefab;
	}

	public Sprite GetFishItemSign(int sign)
	{
		return sign >= 0 && sign < fishItemSignList.Length ? fishItemSignList[sign] : null;
	}

	/// <summary>
	/// Level n is the item TORPEDO_n.
	/// </summary>
	public string GetTorpedoItemId(TorpedoType type)
	{
		return "TORPEDO_" + (int)type;
	}

	public Transform GetTorpedoPrefab(TorpedoType type)
	{
		TorpedoInfo info = find(torpedoInfoes, s => s.type == type);
		return info != null ? info.prefab : null;
	}

	public long GetLevelMaxExp(int level)
	{
		LevelUpgradeInfo info = find(levelUpgradeInfoes, s => s.index == level);
		return info != null ? info.exp : 0;
	}

	/// <summary>
	/// Every gun value of the upgrade chain, ascending: the first start value, then each result.
	/// </summary>
	public int[] GetWeaponGunValueList()
	{
		List<int> list = new List<int>();
		foreach (WeaponUpgradeInfo info in weaponUpgradeInfoes)
		{
			if (list.Count == 0)
			{
				list.Add(info.needGunValue);
			}
			list.Add(info.resultGunValue);
		}
		return list.ToArray();
	}

	/// <summary>
	/// The upgrade that starts from this gun value; at the top of the chain the default, with cost
	/// and result 0.
	/// </summary>
	public WeaponUpgradeInfo GetNextWeaponUpgradeGunInfo(int gunValue)
	{
		return find(weaponUpgradeInfoes, s => s.needGunValue == gunValue);
	}

	public int GetNextWeaponUpgradeGunValue(int gunValue)
	{
		return GetNextWeaponUpgradeGunInfo(gunValue).resultGunValue;
	}

	public int GetNextWeaponUpgradeCost(int gunValue)
	{
		return GetNextWeaponUpgradeGunInfo(gunValue).needDiamond;
	}

	/// <summary>
	/// The whole upgrade chain; index is the upgrade that starts from this gun value, -1 at the top.
	/// </summary>
	public WeaponUpgradeInfo[] GetWeaponUpgradeInfoList(int gunValue, out int index)
	{
		index = Array.FindIndex(weaponUpgradeInfoes, s => s.needGunValue == gunValue);
		return weaponUpgradeInfoes;
	}

	public BatteryInfo GetBatteryInfo(int index)
	{
		return find(batteryInfoes, s => s.index == index);
	}

	/// <summary>
	/// The position in batteryInfoes of the battery with this index.
	/// </summary>
	public int GetBatteryInfoIndex(int index)
	{
		return batteryInfoes.FindIndex(s => s.index == index);
	}

	public LotteryInfo GetLotteryInfoByIndex(int index)
	{
		return find(lotteryInfoes, s => s.index == index);
	}

	public PKScoreTitleInfo GetPKScoreTitleInfo(int score)
	{
		return find(pkScoreTitleInfoes, s => score >= s.scoreRangeMin && score <= s.scoreRangeMax);
	}

	public RobotContorlSettingInfo GetRobotSettings(SceneDetailType type)
	{
		return find(robotSettingInfoes, s => s.sceneType == type);
	}

	public PoolFishShowInfo GetPoolFishShowInfo(string id)
	{
		return find(branchDatabase.poolFishShowInfoes, s => s.id == id);
	}

	public PathInfo GetPathInfo(string id)
	{
		return find(pathInfoes, s => s.id == id);
	}

	public GameObject GetDailyDialInterface(int index)
	{
		return branchDatabase.dailyDialInterface[index];
	}

	static T find<T>(IEnumerable<T> list, Predicate<T> match)
	{
		foreach (T one in list)
		{
			if (match(one))
			{
				return one;
			}
		}
		return default(T);
	}
	#endregion
}

/// <summary>
/// Wraps the user level table for JsonUtility: {"list":[...]}.
/// </summary>
[Serializable]
public struct LevelUpgradeInfoList
{
	public LevelUpgradeInfo[] list;
}
