using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;


// 这样写是为了方便编辑器查看
public partial class GameCenter : MonoBehaviour
{
	// 应用版本号
	public static string NowGameVersion = "99";
	public static string NewGameVersion = "99";

	// 因热更新而需要的变量
	public static bool IsUpdateSettingXML = false;
	//配置BUY开关
	public static bool IsShowAppleStore = true;

	// 用户当前数据
	public static bool IsOnStateOffline = false;

	public static bool IsStoredMid = false;
	public static bool IsStoredSid = false;
	public static bool IsStoredWechatAuth = false;
	public static bool IsStoredQQAuth = false;
	public static bool IsStoredWeiboAuth = false;

	public static bool IsBankCheckedPassStatus = false;
	public static bool IsBankNeedModifyPassword = false;

	// 用于机器相关
	public static int DiamondPlusRate = 2;

	// 当前系统状态
	public static SystemStatus SystemMainState = SystemStatus.Loading;
	public static SystemLoadingStatus SystemLoadingState = SystemLoadingStatus.Idle;
	public static SystemLoginStatus SystemLoginState = SystemLoginStatus.ConnectToServer;
	public static SystemLobbyStatus SystemLobbyState = SystemLobbyStatus.Idle;
	public static SystemGameStatus SystemGameState = SystemGameStatus.InitEnvironment;
	public static SystemTransferStatus SystemTransferState = SystemTransferStatus.Transfer;
	public static SystemBankStatus SystemBankState = SystemBankStatus.CheckPassStatus;
	public static SystemSignupPKStatus SystemSignupPKStatus = SystemSignupPKStatus.Idle;

	public static GoToPvpStatus SystemPvpSign = GoToPvpStatus.NotGoingPVP;

	//当前是否在做app后台或者唤起操作
	public static bool IsOnBackStageAction = false;

	//标识用户第一次登陆所谓的首充窗口
	public static bool ShowedFirstChargeBox = false;

	//有标记需要记录进服失败原因
	public static string IntoShipErrorDesc = null;

	// 当前邮件列表
	public static Dictionary<string, MailInfo> NowUserMailList = new Dictionary<string, MailInfo>();
	public static bool IsOnQueryAllMail = false;
	public static bool IsHasNewMail = false;
	public static int NowMailPage = 0;
	public static int AllMailPage = 0;

	// 当前场景
	public static SystemSceneType NowSceneType = SystemSceneType.Loading; // 主场景
	public static bool SceneReverse = false; // 场景反向进行
	public static bool IsPvpEnd = false;

	// PVP弹头剩余数量
	public static int PvpBullet = 2000;

	// 第一次获取赠送列表或其它任何原因导致的该列表刷新自带的红点
	private static bool UserGotGiveListAtLeastOnce = false;
	private static bool UserGotFriendsListOnce = false;
	private static bool UserGotRequestListOnce = false;

	#region BATTERYMANIPULATE

	//		  ########################
	//		  #A#   		  #C#   #1#
	//		  #				  #		#
	//		  #				  #		 #
	//	 	  #				  #		  #
	//		  #				  #		# 
	//		  #				  #	   #
	//		  #				  #    #
	//		  #########5#########32#
	//		  #				  #     #
	//		  #				  #    #
	//		  #				  #   #         
	//	      #				  #  #
	//		  #				  # #
	//		  #				  ##
	//		  #B#   		  #D#
	//		  ########################
	//炮塔左为上，文件结构
	//开始下标0，炮塔编号从1开始,5为优先权3号机，3防守2号机，2防3号机

	// 炮塔切换相关
	public static Battery BatteryA = null;
	private static Battery BatteryB = null;
	private static Battery BatteryC = null;
	private static Battery BatteryD = null;

	#endregion

	//全局设置位
	public static bool FishManagerRegisted = false;
	public static bool userLogined = false;
	public static bool userItemInited = false;
	public static bool intoShipReady = false;
	public static bool gameSceneReady = false;
	public static bool BatteryAllRegisted = false;

	//本机开炮数量
	public static int NowUserBulletFireCount = 0;

	private static int[] gunValueList = null;

	public static bool soundMusicOn = true;
	public static bool soundEffectOn = true;
	public static bool soundBulletOn = true;

	public static bool IsOnEvroTixCheckMoney = false;
	public static int PreDiamondCostCoin = 1600;
	public static int PreTicketCostFrag = 5;
	public static bool IsDailyDialResponsed = false;
	public static int NowStoreStatus = 0;
	public static bool IsShowedPromoEventsAfterStart = false;
	public static bool IsToShowPromoEventsAfterInit = false;
	private static bool localIsTombRaider = true;

	public static bool IsUserCanGetHelpCoin = false;
	public static int NowUserHelpCoinValue = 0;
	public static int NowUserHelpCoinCount = 0;
	public static string NowUserHelpCoinToken = string.Empty;

	public static bool UserCancelSollaRenLogin = false;
	public static int NowDailyDialInterface = 0;
	public static int NowLoginNoticeVersion = 0;
	public static bool IsActiveLoginNotice = true;
	public static bool IsNeedToSaveAutoLoginInfo = false;
	public static bool IsUserAutoLogin = false;
	public static bool IsUserAutoLoginProgress = false;

	public static bool IsUserPKLogin = false;
	public static bool IsLoginPKServer = false;
	public static bool IsUserPKLoginShowSmsUI = false;
	public static bool IsUserPKLoginFail = false;
	public static bool IsUserPKReturnLogin = false;
	public static bool IsUserPKSignupDone = false;
	public static int PKGameTime = 150;
	public static int PKSignupCacelState = 0;
	public static int PKEndTime = -1;
	public static bool IsPKStart = false;
	public static bool IsPKEnd = false;
	public static bool[] PKHpOnFishDeadSwitch = new bool[] { false, false, true };

	public static bool IsWorldSpeakInLobby = false;
	public static bool IsDataCenterReady = false;
	public static bool IsNowUserNewbee = false;
	public static bool IsNowUserGetTutorialGift = false;
	public static bool IsNowUserFinishTutorial = false;

	public static string[] GameServerBlackList = null;
	public static string NowGameServerSocketHost = "0.0.0.0";
	public static string[] BossFishTagList = null;
	public static string MainDomainName = "examplegame";

	public static bool IsGotWeaponViewShopItemList = false;
	public static bool IsGotUserOwnWeaponViewList = false;
	public static EventBoxStatus EventBoxInfo = null;

	public static string AndroidIMEI = null;
	public static bool IsPostWaitingForGetOrderResult = false;
	public static bool IsPassedLoginScene = false;
	public static string NowFriendFilterText = null;
	public static bool IsSimplifyPackage = false;
	public static bool IsSimplifyUpdateVersion = false;
	public static LoginPlatType LastLoginPlatType = LoginPlatType.Visitor;
	public static bool IsExpendRankOn = false;
	public static JPStarStatus JPStarDailStatus = null;
	public static int DiamondToolsRate = 6;

	public static bool IsUserMasterLogin = false;
	public static bool IsLoginMasterServer = false;
	public static bool IsUserMasterReturnLogin = false;

	public static int WebChargeMoney = 0;
	public static ChargePlatType WebChargeType = ChargePlatType.Ali;
	public static int PKDialCount = 0;
	public static GameWebViewType GameWebType = GameWebViewType.Null;
	public static int OfflineDefineId = -1;
	public static int SollaRenShopPaymentType = -1;

	public static bool IsSupportBCY = false;
	public static string BCYUrl = string.Empty;
	public static Action OnLobbyInitDone = null;
	public static bool IsNeedBCYCourse = false;
	public static string BCYCourseUrl = string.Empty;

	public static bool IsMaoLiaoOpen = false;
	public static string MaoLiaoURL = "https://catchatapi.miaobolive.com/H5/video/videopush";
	public static string[] PromoEventOpenWebOutsideIdList = new string[0];
	public static NewVIPStatus VIPStatus = new NewVIPStatus(30);
	public static string wxBindRes = "-1";
	public static string wxBindTip = string.Empty;
	/// <summary>
	/// Comma-separated list of address ranges, each written as "start-end".
	/// </summary>
	public static string IPAddressFilterPoolString = "58.145.192.0-58.145.255.255,58.146.128.0-58.146.191.255";

	#region 场景切换相关

	// 切换到大厅场景
	public static void GotoLobbyScene(Action onInitDone = null)
	{
		// The callback is stored before any early return. It stays set even when the switch waits
		// on a confirm box or goes through the master exit.
		OnLobbyInitDone = onInitDone;

		// 特判PK场景
		if (IsPKGameScene()) {
			ALERT.CreatAlertBox(DD.GetText("S_QuitPvp"), EndPKRoute, DD.GetText("T_NormalAlert"), "确定", "取消");
			return;
		}

		if (IsPvpGameScene()) {
			ALERT.CreatAlertBox(DD.GetText("S_QuitPvp"), UserOnQuitPvpSceneComfirm, DD.GetText("T_NormalAlert"), "确定", "取消");
			return;
		}
		if (IsUserMasterLogin && NowSceneType == SystemSceneType.Game) {
			UserOnEndMasterScene();
			return;
		}

		gotoScene(SystemSceneType.Lobby);
	}

	/// <summary>
	/// Skips the PK, PVP and master exit handling and leaves OnLobbyInitDone as it was.
	/// </summary>
	public static void GotoLobbySceneSimple()
	{
		gotoScene(SystemSceneType.Lobby);
	}

	// 切换到登陆场景
	public static void GotoLoginScene(bool isClearConnectionStatus = true)
	{
		// The offline flag is cleared before the scene switch. The network stops before login
		// status is reset, so no late reply lands on the fresh state.
		GameCenter.IsOnStateOffline = false;
		gotoScene(SystemSceneType.Login);
		POST.StopNet();
		ResetLoginStatus();
        if (isClearConnectionStatus)
        {
            SystemConnectionStatus.initNew();
        }
	}

	// 切换到游戏场景
	public static void GotoGameScene(SceneDetailType type)
	{
		SceneInfo Info = GD.GetSceneInfo(type);

		//非新手场开启实时进服判定
		if (NowBranchSetting.systemSetting.intoShipNeedCheck)
		{
			//25秒内只能发起一次进服请求
			if(false == isOutMessageProtectTime("INTOSHIPCHECK"))
			{
				return;	
			}
			else
			{
				POST.MsgOut(NetMessageType.IntoShipCheck, (int)type);
				return;
			}
		}
		// Equal values pass, e.g. maxGunValue 100 with minGunValue 100 enters the scene.
		if (NowUser.maxGunValue >= Info.minGunValue)
		{
			NowSceneInfo = Info;
			gotoScene(SystemSceneType.Game, type);
		}
		else
		{
			string tips = DD.GetText("S_LessGunValue");
			ALERT.CreatWarningBox(tips, null, DD.GetText("T_NormalAlert"), "确定");
		}
	}
	/// <summary>
	/// 假设GotoGameScene检查完了权限
	/// </summary>
	/// <param name="type"></param>
	public static void GotoGameSceneCheckDone(SceneDetailType type)
	{
		// No gun-value check happens here, so callers must have validated the scene already.
		SceneInfo Info = GD.GetSceneInfo(type);
		NowSceneInfo = Info;
		gotoScene(SystemSceneType.Game, type);
	}

	// 参赛并跳转至PVP场景
	public static bool GotoPvpScene(int index)
	{
		PvpSignUpInfo Info = GD.GetPvpSignUpInfo(index);
		// A true result only means the sign-up message was sent; no scene switch happens here.
		// NowPvpInfo is set before sending so it is ready when the reply arrives.
		if (NowUser.maxGunValue >= Info.requireGunValue)
		{
			NowPvpInfo = Info;
			POST.MsgOut(NetMessageType.SignUpPvp, index);
			return true;
		}

		return false;
	}

	// 参赛并跳转至拿奖场景
	public static void GotoPvpGrand()
	{
		POST.MsgOut(NetMessageType.SignUpGrand);
	}

	public static void GotoBank()
	{
		gotoScene(SystemSceneType.Bank);
	}

	//切换到教学场景 GotoTutorialSceneSimple()
    public static void GotoTutorialScene()
    {
        // The tutorial, fish pool, old fish pool and small game scenes all load the newbie scene
        // info. gotoScene is given no detail type, so it also defaults to the newbie type.
        NowSceneInfo = GD.GetSceneInfo(SceneDetailType.PVENewbie);
		gotoScene(SystemSceneType.Tutorial);
	}

	//切换到渔场
	public static void GotoFishPool()
	{
		NowSceneInfo = GD.GetSceneInfo(SceneDetailType.PVENewbie);
		gotoScene(SystemSceneType.FishPool);
	}

	public static void GotoOldFishPool()
	{
		NowSceneInfo = GD.GetSceneInfo(SceneDetailType.PVENewbie);
		gotoScene(SystemSceneType.OldFishPool);
	}

	#region 

	//跳转至小游戏
	public static void GotoSmallGameScene(int gameType)
	{
		// This overload only asks the server to enter; it does not switch scenes.
		POST.MsgOut(NetMessageType.SmallGameInto, gameType);
	}

	public static void GotoSmallGameScene()
	{
		NowSceneInfo = GD.GetSceneInfo(SceneDetailType.PVENewbie);
		gotoScene(SystemSceneType.SmallGame);
	}

	#endregion

	#endregion

	#region 私有辅助方法

	private static void checkNowUserTaskSign(int[] taskSign)
	{
		// A user already marked as newbee stays newbee, and only the tutorial flag is cleared.
		// taskSign needs at least five entries, since index 4 is read. Example: taskSign[3]=1 and
		// taskSign[4]=0 marks the user as newbee with the tutorial unfinished.
		if(IsNowUserNewbee)
		{
			IsNowUserFinishTutorial = false;
		}
		else
		{
			//最后一个任务编号是4
			if(taskSign[3] == 1 && taskSign[4] == 0)
			{
				IsNowUserNewbee = true;
				IsNowUserFinishTutorial = false;
			}
			else
			{
				IsNowUserFinishTutorial = true;
			}
		}
	}

	#region 

	//邮箱排序
	private static void sortUserMail()
	{
		// Newest sendDate first. OrderBy is stable, so mails with equal dates keep their previous
		// relative order.
		var sort = from pair in NowUserMailList
				   orderby pair.Value.sendDate descending 
				   select pair;
		// This replaces the static reference, so code still holding the old dictionary does not
		// see the new order.
		NowUserMailList = sort.ToDictionary(pair => pair.Key, pair => pair.Value);
	}

	#endregion

	//返回绝对池名字
	private static string getPoolName(SystemPoolType type)
	{
		// Returns null for pool types not listed below.
		string name = null;
		switch (type)
		{
			case SystemPoolType.FishPool:
				name = "FishPool";
				break;
			case SystemPoolType.BulletPool:
				name = "BulletPool";
				break;
			case SystemPoolType.ParticlePool:
				name = "ParticlePool";
				break;
			case SystemPoolType.AnimationPool:
				name = "AnimationPool";
				break;
			case SystemPoolType.UIPool:
				name = "UIPool";
				break;
		}

		return name;
	}
	 
	private static void gotoScene(SystemSceneType mainType, SceneDetailType type = SceneDetailType.PVENewbie)
	{
		// Master scene types never reach the transfer path. NowSceneType stays unchanged and the
		// master login flow starts instead, whatever mainType was passed.
		if (type == SceneDetailType.PVEMasterI || type == SceneDetailType.PVEMasterII) {
			UserMasterSceneType = type;
			UserOnStartMasterLogin();
		}
		else {
			WINDOW.ResetScanCodeCam();
			NowSceneType = mainType;
			NowDetailSceneType = type;
			// The main state must move to Transfer before the transfer sub-state is set to Init.
			// The scene fields above are written first so the transfer reads the new target.
			SetState(SystemStatus.Transfer);
			SetState(SystemTransferStatus.Init);
		}
	}

	#region 

	//游戏退出
	private static void QuitGame()
	{
		Application.Quit();
	}

	#endregion

	//实时检查锁定对象相关状态
	private static bool onBatteryCheckLockFish(int registedIndex, out FishControl fish)
	{
		// Goes on if either the fish manager or all batteries are registered; it returns false
		// only when both flags are still false.
		if (!(FishManagerRegisted || BatteryAllRegisted))
		{
			fish = null;
			return false;
		}

		int userIndex = getUserIndexFromBattery(registedIndex);
		string userId = ShipUserList[userIndex].userId;
		bool isMainUser = IsUserMainUser(ShipUserList[userIndex].userId);

		// 收到锁定指令 且 本机未锁定
		if (isMainUser && NowFireStatus.isLockFish != true)
		{
			fish = null;
			return false;
		}

		fish = FM.GetUserLockFish(userId, isMainUser);
		return fish != null;
	}

	#region 

	private static int getUserIndexFromBattery(int index)
	{
		// BatteryIndexList maps a battery registration index to a ShipUserList slot. An index
		// outside the list throws instead of returning -1.
		return BatteryIndexList[index];
	}

	//
	private static int getUserIndexFromUserId(string userId)
	{
		// Returns -1 when no slot matches. Null slots are skipped, and since the loop never
		// breaks, the last matching slot wins on duplicate ids.
		int index = -1;

		for (int i = 0; i < ShipUserList.Length; ++i)
		{
			if (ShipUserList[i] == null) continue;
			if (ShipUserList[i].userId == userId)
			{
				index = i;
			}
		}

		return index;
	}

	//帮助函数
	private static void removeOneFriend(string friendId)
	{
		// Removes every entry with this id, not just the first. The array is always rebuilt, even
		// when nothing matched, and the storage array must be non-null.
		List<FriendInfo> friendStorageTest = new List<FriendInfo>();

		if (UserFriendsListStorage.Length > 0)
		{
			foreach (FriendInfo oneFriend in UserFriendsListStorage)
			{
				if (oneFriend.id != friendId)
				{
					friendStorageTest.Add(oneFriend);
				}
			}
		}

		UserFriendsListStorage = friendStorageTest.ToArray();
	}

	private static void removeOneRequest(string requsetId)
	{
		// Same rule as removeOneFriend: all entries with this id are dropped and the array is
		// always replaced.
		List<RequestInfo> friendRequestStorageTest = new List<RequestInfo>();

		if (UserRequestListStorage.Length > 0)
		{
			foreach (RequestInfo oneFriend in UserRequestListStorage)
			{
				if (oneFriend.id != requsetId)
				{
					friendRequestStorageTest.Add(oneFriend);
				}
			}
		}

		UserRequestListStorage = friendRequestStorageTest.ToArray();
	}

	#endregion

	#endregion

	#region 排行榜本地保存

	private static void initTopDayLocalStorage()
	{
		TopDayStorage = new Dictionary<string, TopBoardLocalStorage>();

		// 绑定全局和本地的当日排行榜，操作全局Topday实际上已经操作到本地保存的日期
		System.Array valueList = System.Enum.GetValues(typeof(TopBoardDayType));
		// Each enum value must have a distinct name, because names are the keys. Two members
		// sharing a value would make Add throw.
		foreach (int val in valueList)
		{
			TopBoardDayType type = (TopBoardDayType)val;
			TopDayStorage.Add(type.ToString(), new TopBoardLocalStorage(type, val));
		}
	}

	private static TopBoardLocalStorage getTopBoardByType(TopBoardDayType type)
	{
		// Throws if the storage has not been built or the type has no entry.
		return TopDayStorage[type.ToString()];
	}


	#endregion

	#region XML支撑

	/// <summary>
	/// Builds the config path for a setting key. Most keys give "update/" plus a name, and
	/// "settings/..." keys replace the whole string. The fork folder is added only for DailyDial,
	/// ScanCode, PromoEvents and EventBox. Example: DailyDial on the XiaoMi fork gives
	/// "update/fork/xiaomi/dailydialA". An unlisted key returns just "update/".
	/// </summary>
	private static string getXmlDocKey(XMLSettingKey key, PuppetIdentifier puppet = PuppetIdentifier.OriginalVersion)
	{
		// 得到的是对应分支类型下支持的当前的子分支版本
		string str = "update/";

		string puppetKey = string.Empty;
		string forkKey = string.Empty;

		// 假面文档中心
		puppetKey = string.Empty;

		switch (puppet)
		{
			case PuppetIdentifier.ArcadeVersion:
				puppetKey = "puppet/acade/";
				break;
			case PuppetIdentifier.ClassVersion:
				puppetKey = "puppet/class/";
				break;
			case PuppetIdentifier.ThousandVersion:
				puppetKey = "puppet/thousand/";
				break;
			case PuppetIdentifier.OriginalVersion:
				break;
			default:
				// 默认添加
				puppetKey = "puppet/" + puppet.ToString().ToLower() + "/";
				break;
		}

		// 因为是日常setting的xmlconfig，所以暂时去掉
		puppetKey = string.Empty;

		// 支撑文档中心(此处添加主支分类，忽略子支区别)
		forkKey = string.Empty;

		// Forks not listed here leave forkKey empty, so their fork-aware keys resolve without a
		// fork folder, e.g. "update/scancode". HuaweiMJ, OppoMJ and VivoMJ share the folder of
		// their base fork.
		switch (NowForkInfo.type)
		{
			case ForkIdentifier.OriginalVersion:
				forkKey = "fork/ori/";
				break;
			case ForkIdentifier.BaiduVersion:
				forkKey = "fork/baidu/";
				break;
			case ForkIdentifier.QQVersion:
				forkKey = "fork/qq/";
				break;
			case ForkIdentifier.HuaWeiVersion:
				forkKey = "fork/huawei/";
				break;
			case ForkIdentifier.HuaweiMJVersion:
				forkKey = "fork/huawei/";
				break;
			case ForkIdentifier.LenovoVersion:
				forkKey = "fork/lenovo/";
				break;
			case ForkIdentifier.OppoVersion:
				forkKey = "fork/oppo/";
				break;
			case ForkIdentifier.OppoMJVersion:
				forkKey = "fork/oppo/";
				break;
			case ForkIdentifier.U360Version:
				forkKey = "fork/qihoo/";
				break;
			case ForkIdentifier.VivoVersion:
				forkKey = "fork/vivo/";
				break;
			case ForkIdentifier.VivoMJVersion:
				forkKey = "fork/vivo/";
				break;
			case ForkIdentifier.XiaoMiVersion:
				forkKey = "fork/xiaomi/";
				break;
			case ForkIdentifier.CoolpadVersion:
				forkKey = "fork/coolpad/";
				break;
			case ForkIdentifier.MeizuVersion:
				forkKey = "fork/meizu/";
				break;
			case ForkIdentifier.QianbaoVersion:
				forkKey = "fork/qianbao/";
				break;
            case ForkIdentifier.AliPlatformVersion:
                forkKey = "fork/aliplat/";
                break;
			}

		// 实际操作的文档中心类型
		// 原来key
		switch (key)
		{
			// Domain <string> splitKey: ';'
            case XMLSettingKey.Domain:
                str += "domain";
				break;
			// EnterpriseUrl <string>
            case XMLSettingKey.EnterpriseUrl:
                str += "enterpriseurl";
				break;
			// WechatPublicService <string>
            case XMLSettingKey.WechatPublicService:
                str += "wechatpublicservice";
				break;
			// AllowSystemBroadcastInLobby <bool>
			case XMLSettingKey.AllowSystemBroadcastInLobby:
				str += "allowsystembroadcastinlobby";
				break;
			//OpenMasterI
			case XMLSettingKey.OpenMasterI:
				str += "openmasterinew";
				break;
			//OpenMasterII
			case XMLSettingKey.OpenMasterII:
				str += "openmasteriinew";
				break;
			//小游戏功能
			case XMLSettingKey.MiniGame:
				str += "minigame";
				break;
			//审核期间小游戏审核位
			case XMLSettingKey.MiniGameOnVerify:
				str += "minigameonverify";
				break;
			// GuestLogin <bool>
            case XMLSettingKey.GuestLogin:
                str += "guestlogin";
				break;
			// WeixinLogin <bool>
            case XMLSettingKey.WeixinLogin:
                str += "weixinlogin";
				break;
			// QQLogin <bool>
            case XMLSettingKey.QQLogin:
                str += "qqlogin";
				break;
			// FastRegister <bool>
            case XMLSettingKey.FastRegister:
                str += "fastregister";
				break;
			// NormalRegister <bool>
            case XMLSettingKey.NormalRegister:
                str += "normalregister";
				break;
			// ShowTopboard <bool>
            case XMLSettingKey.ShowTopboard:
				str += "topboard";
				break;
			// ShowSystemBroadcast <bool>
            case XMLSettingKey.ShowSystemBroadcast:
                str += "systembroadcast";
				break;
			// ShowWorldSpeaker <bool>
            case XMLSettingKey.ShowWorldSpeaker:
                str += "worldspeaker";
				break;
			//通天宝箱
			case XMLSettingKey.ShowOpenPackage:
				str += "openpackage";
				break;
			//物品兑换
			case XMLSettingKey.ItemExchange:
				str += "itemexchange";
				break;
			//在线银行
			case XMLSettingKey.ShowBank:
				str += "bank";
				break;
			//每日一转
			case XMLSettingKey.DailyDial:
				str += forkKey;
				str += "dailydialA";
				break;
			//扫描二维码配置
			case XMLSettingKey.ScanCode:
				str += forkKey;
				str += "scancode";
				break;
			//苹果是否显示修改
			case XMLSettingKey.IosShowAppleStore:
				str += puppetKey;
				str += "iosshowapplestore";
				break;
			//审核专项，审核版本号
			case XMLSettingKey.AppleCodeVersion:
				str += puppetKey;
				str += "applecodeversion";
				break;
			//苹果版本号
			case XMLSettingKey.IosVersion:
				str += puppetKey;
				str += "iosversion";
				break;
			//银行存钱时间延迟
			case XMLSettingKey.BankCoolDownDuration:
				str += "bankcooldownduration";
				break;
			//公用登陆服务器地址
			case XMLSettingKey.PublicLoginServerAddress:
				str += "publicloginserver";
				break;
			//iOS 游客最低充值额度
			case XMLSettingKey.GuestCharge:
				str += "iosguestcharge";
				break;
			//各类型炮塔数量【1，2，3】
			//异常的变色分支，不用处理
			case XMLSettingKey.PVETripleBattery:
				str += "pvetriplebattery";
				break;
			case XMLSettingKey.PVPTripleBattery:
				str += "pvptriplebattery";
				break;
			case XMLSettingKey.PKTripleBattery:
				str += "pktriplebattery";
				break;
			case XMLSettingKey.PVPGrandTripleBattery:
				str += "pvpgrandtriplebattery";
				break;
			//机器人模块
			case XMLSettingKey.ApplyRobotSystem:
				str += "applyrobotsystem";
				break;
			case XMLSettingKey.RobotSystemSetting:
				str += "robotsystemsetting";
				// The Sollaren branch drops the "update/" prefix and reads the settings document
				// instead.
				if (IsNowBranch(BranchIdentifier.Sollaren))
				{
					str = "settings/robotsystemsetting";
				}
				break;
			case XMLSettingKey.MaxRobotCount:
				str += "maxrobotcount";
				break;
			//android平台apk版本
			case XMLSettingKey.AndroidVersion:
				str += "version";
				break;
			//angroid平台sdk版本
			case XMLSettingKey.AndroidSDKVersion:
				str += "sdkversion";
				break;
			//市场交易
			case XMLSettingKey.MarketExchange:
				str += "marketexchange";
				break;
			case XMLSettingKey.IosMarketExchange:
				str += "iosmarketexchange";
				break;
			case XMLSettingKey.AndroidMarketExchange:
				str += "androidmarketexchange";
				break;
			//IOS绑定手机
			case XMLSettingKey.IosBindPhone:
				str += "iosbindphone";
				break;
			case XMLSettingKey.IosBindWechat:
				str += "iosbindwechat";
				break;

			//公用备用登陆服地址
			case XMLSettingKey.PublicLoginServerBackupAddress:
				str += "publicloginserverbackup/loginserver";
				break;

			//公用活动列表
			case XMLSettingKey.PromoEvents:
				str += forkKey;
				str += "promoevents";
				break;

			//盲盒配置，资源切换用
			case XMLSettingKey.EventBox:
				str += forkKey;
				str += "eventbox";
				break;

			//公用对战服地址
			case XMLSettingKey.PublicGameServerAddress:
				str += "publicgameserver/gameserver";
				break;

			//(iOSM)兑换商品价格
			case XMLSettingKey.FrozenGunValue:
				str += "frozengunvalue";
				break;

			//(iOSM)兑换币种相关
			case XMLSettingKey.DailyDialInterface:
				str += "dailydialinterface";
				break;

			//(iOSM)活动签到相关
			case XMLSettingKey.ActiveLoginNotice:
				str += "activeloginnotice";
				break;

			//PVP拿奖场配置
			case XMLSettingKey.SettingPvpGrandPrizeMinGunValue:
				str = "settings/pvpgrandprizemingunvalue";
				break;

			//钻石转买币单价
			case XMLSettingKey.SettingPreDiamondCostCoin:
				str = "settings/prediamondcostcoin";
				break;

			//PVP实时人数
			case XMLSettingKey.SettingPvpInfoes:
				str = "settings/pvpinfoes";
				break;

			//奖章兑换池
			case  XMLSettingKey.SettingIosGoodsIdList:
				str = "settings/iosgoodsidlist";
				break;

			//ios炮值礼包池
			case XMLSettingKey.SettingIosGiftPackageList:
				str = "settings/iospackagelist";
				break;

			//摇现金相关
			case XMLSettingKey.SettingLotteryInfoes:
				str = "settings/lotteryinfoes";
				break;

			//炮塔升级描述符
			case XMLSettingKey.SettingBatteryUpgradeInfoes:
				str = "settings/batteryupgradeinfo";
				break;

			case XMLSettingKey.SettingBatteryUpgradeInfoesPC:
				str = "settings/batteryupgradeinfopc";
				break;

			// 等级描述
			case XMLSettingKey.UserLevelInfoes:
				str = "settings/userlevelinfo";
				break;

			// 旧版渔场VIP描述符
			case XMLSettingKey.VipInfoes:
				// This key always resolves to settings/newvipinfo, because the first assignment is
				// overwritten.
				str = "settings/vipinfo";
				//临时换上新VIP体系
				str = "settings/newvipinfo";
				break;

			// BOSS来袭定时器
			case XMLSettingKey.BossComingList:
				str = "settings/bosscominglist";
				break;

			case XMLSettingKey.NewBossComingList:
				str = "settings/newbosscominglist";
				break;

			// 新手礼包
			case XMLSettingKey.NewbeeGift:
				str = "settings/newbeegift";
				break;

            //物品池
            case XMLSettingKey.ItemInfoList:
                str = "settings/iteminfoes";
                break;

			//炮台皮肤列表
			case XMLSettingKey.WeaponViewInfoList:
				str = "settings/weaponview";
				break;

			//PK技能列表
			case XMLSettingKey.PKSkillInfoList:
				str = "settings/pkskillinfoes";
				break;
		}

		return str;
	}

	#endregion

	#region 错误响应管理

	// 用来匹配各类非预期错误
	public static void UserOnErrorRespones(SystemTimeOutIssue type)
	{
		// Unmatched issues fall back to the payment timeout text. The loading indicator ends for
		// every issue before the alert shows.
		ErrorDefine _def = ErrorDefine.SYSTEM;

		WINDOW.LoadingEnd();

		switch (type)
		{
			case SystemTimeOutIssue.WechatAuth:
				_def = ErrorDefine.WECHAT_AUTH_TIMEOUT;
				break;
			case SystemTimeOutIssue.UnionGoodsPay:
				_def = ErrorDefine.PAY_MONEY_TIMEOUT;
				break;
			case SystemTimeOutIssue.QQAuth:
				_def = ErrorDefine.QQ_AUTH_TIMEOUT;
				break;
			case SystemTimeOutIssue.PayMoneyIos:
				_def = ErrorDefine.PAY_MONEY_TIMEOUT;
				break;
			case SystemTimeOutIssue.UnionGoodsGetGoods:
				_def = ErrorDefine.UNION_GOODS_GET_GOODS_TIMEOUT;
				//让订单的逻辑提前关闭支付窗口
				WINDOW.CloseShop();
				break;
			default:
				_def = ErrorDefine.PAY_MONEY_TIMEOUT;
				break;
		}
		ALERT.CreatWarningBox(DD.GetErrorText(_def), null, DD.GetText("T_NormalAlert"), "确定");
	}

	public static void UserOnErrorRespones(ConnectionHTTPType type, string desc)
	{
		// Passing LoginServerRegister with alert off only ends the loading indicator. Every HTTP
		// error therefore ends loading on top of its own UI callback.
		ALERT.CreatWarningBox(desc, null, DD.GetText("T_NormalAlert"), "确定");
		//对HTTP强行Result0,界面，提示框已经打开，状态量DD在之前就已经进行更改
		UserOnErrorRespones(NetMessageType.LoginServerRegister, ErrorDefine.SUCCESS, false);
		switch (type)
		{
			case ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode:
				UILOGIN.SendPhoneCodeForFastResult();
				break;
			case ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode:
				UILOGIN.SendPhoneCodeForNormalResult();
				break;
			case ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode:
				UILOGIN.SendPhoneCodeForSMSResult();
				break;
			case ConnectionHTTPType.EvroTixUnionGoodsGetOrder:
                SystemConnectionStatus.triggerClearTimeOut();
                WINDOW.CloseShop();
				break;
		}
		
	}

	/// <summary>
	/// 客户端强行触发服务端不会主动发送的消息时使用，必须自行判定alert显示文本
	/// </summary>
	/// <param name="type"></param>
	/// <param name="desc"></param>
	public static void UserOnErrorRespones(NetMessageType type, string desc)
	{
		ALERT.CreatWarningBox(desc, null, DD.GetText("T_NormalAlert"), "确定");
		// Alert is off because the caller's text was already shown. Only the per-type cleanup
		// below runs.
		UserOnErrorRespones(type, ErrorDefine.SUCCESS, false);
	}

	public static void UserOnErrorRespones(NetMessageType type, ErrorDefine error, bool alert = true)
	{
		string desc = DD.GetErrorText(error);
		if (alert) {
			int buyType = -1;
			// buyType 1 opens the coin shop, and 2 or 3 open the diamond shop. Any other buyType
			// shows no box at all, even though the error asks for a purchase.
			if (IsErrorNeedBuyMoney(error, out buyType)) {
				switch (buyType) {
					case 1:
						ALERT.CreatAlertBox(desc,WINDOW.OpenShopCoin, DD.GetText("T_Warning"), DD.GetText("B_Charge"), "取消");
						break;
					case 2: 
						ALERT.CreatAlertBox(desc, WINDOW.OpenShopDiamond, DD.GetText("T_Warning"), DD.GetText("B_Buy"), "取消");
						break;
					case 3:
                        ALERT.CreatAlertBox(DD.GetErrorText(error), WINDOW.OpenShopDiamond, DD.GetText("T_Warning"), DD.GetText("B_Buy"), "取消");
						break;
				}
			} else {
				ALERT.CreatWarningBox(desc, null, DD.GetText("T_Warning"), "确定");
			}
		}
		// Types listed with an empty body, and types not listed at all, do no cleanup here.
		switch (type)
		{
			case NetMessageType.TokenLogin:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.ModifyLoginPass:
				{
					WINDOW.ResultForModifyLoginPass();
					break;
				}
			case NetMessageType.WeChatAuth:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.QQAuth:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.ForkAuth:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.LoginServer:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.LoginServerRegister:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.Buy:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.IntoShip:
				{
					// 取消进服
					break;
				}
			case NetMessageType.BatteryUpgrade:
				{
					// 勾选状态已经由操作的当事人（称后）取消掉,同时也出发了结果提示框的错误提示
					break;
				}

			case NetMessageType.Lottery:
				{
					// 勾选状态已经由操作的当事人（称后）取消掉
					break;
				}
			case NetMessageType.SignUpPvp:
				{
					// 发起参赛的当事人（称后），发送错误结果消息
					WINDOW.OnRefreshSpecial(WindowType.PVPFastWindow, error);
					break;
				}
			case NetMessageType.SignUpGrand:
				{
					break;
				}
			case NetMessageType.MailRead:
				{
					break;
				}
			case NetMessageType.MailGet:
				{
					break;
				}
			case NetMessageType.MailDelete:
				{
					break;
				}
			case NetMessageType.MailSend:
				{
					break;
				}

			case NetMessageType.ItemSale:
				{
					break;
				}
			case NetMessageType.ItemGive:
				{
					break;
				}

			case NetMessageType.SkillUse:
				{
					break;
				}
			case NetMessageType.UserAddFriend:
				{
					break;
				}
			case NetMessageType.UserRequestDeal:
				{
					break;
				}
			case NetMessageType.WorldSpeaker:
				{
					break;
				}
			case NetMessageType.OpenPackage:
				{
					break;
				}
			case NetMessageType.BankDeposit:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.BankDraw:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.BankQuickModifyPass:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.MarketExchange:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.BuyWeaponView:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.ChangeWeaponView:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.FishPoolAction:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.OpenEventBox:
                {
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.FishPoolUpgrade:
				{
					WINDOW.LoadingEnd();
					break;
				}
			case NetMessageType.SimplifyFastRegister:
				{
					WINDOW.LoadingEnd();
					break;
				}
		}
	}

	#endregion

	#region 转地址相关

	//获取强制格式AndroidJavaObject
	private static AndroidJavaObject getAnroidTarget()
	{
		// Reads UnityPlayer.currentActivity, so it only works on an Android build.
		var androidClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		return androidClass.GetStatic<AndroidJavaObject>("currentActivity");
	}

	private static void CallAnroid(string method, string param = null)
	{
		AndroidJavaObject curAndroidActivity = GameCenter.getAnroidTarget();
		// A null param calls the Java method with no arguments. An empty string still passes one
		// argument and so selects the one-argument overload.
		if (param == null)
		{
			curAndroidActivity.Call(method);
		}
		else
		{
			curAndroidActivity.Call(method, param);
		}
	}

	#endregion
}
