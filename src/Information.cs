/*
 * Holds client-side settings and state objects for a game, mostly plain serializable data that
 * callers fill and read through public fields. BranchSetting keeps per-branch configuration and
 * resolves server addresses, preferring addresses the server supplied while their flags are set
 * over its configured list. ConnectionStatus is a login and connection record: the action methods
 * copy request inputs in, and the trigger methods set or clear the is-flags that describe where
 * login, timeout and offline handling stand. FireStatus derives a fire rate from battery and
 * diamond mode, JPStarStatus tracks star consumption and a restore countdown, and LobbyLayoutSet
 * picks layout items by position. FlowState and MovingBackground advance one step per call.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// Serializable so DeepClone can round-trip it through BinaryFormatter; every type reachable from
/// these fields must also be serializable or cloning throws.
/// </summary>
[Serializable]
public class BranchSetting
{
	public string id;

	public BranchIdentifier type;

	public string desc;

	public SystemBranchSetting systemSetting;

	public LoginPlatTypeBranchSetting[] loginTypeList;

	public DisplayBranchSetting displaySetting;

	public LobbyBranchSetting lobbySetting;

	public CustomServiceBranchSetting customServiceSetting;

	public string iosNowVersion;

	public string nowVersionString;

	public string nowSelfVersion;

	public string iosCodeVersion;

	public string iosAppId;

	public string iosURLScheme;

	public UnionGoodsInfo[] androidGoodsList;

	public UnionGoodsInfo[] iosGeneralGoodsList;

	public UnionGoodsInfo[] iosIAPGoodsList;
    
	public UnionGoodsInfo[] diamondGoodsList;

	public CurrencyBranchSetting currencySetting;

	public PVEMasterBranchSetting PVEMasterSetting;

	public ServerAddressBranchSetting[] serverList;

	/// <summary>
	/// Selects which serverList entry GetServerAddress returns when no server-provided login
	/// address is set.
	/// </summary>
	public BranchServerType activeServerType;

	/// <summary>
	/// Id/desc pairs read by GetServerSetting and edited in place by SetServerSetting; both throw
	/// if this is null.
	/// </summary>
	public IdWithDesc[] serverSettingList;

	/// <summary>
	/// Server-pushed login address, returned only while hasServerLoginServerAddress is true;
	/// clearing the flag leaves the string in place, so GetServerAddressList still reports it.
	/// </summary>
	private string nowLoginServerAddress;

	private bool hasServerLoginServerAddress;

	/// <summary>
	/// Public, but the address getters honour it only while hasServerLoginServerBackupAddress is
	/// true.
	/// </summary>
	public string[] nowLoginServerBackupAddress;

	private bool hasServerLoginServerBackupAddress;

	/// <summary>
	/// Assigned by SetGameServerAddress; GetGameServerAddress assumes it is non-null and non-empty.
	/// </summary>
	public string[] nowGameServerAddress;

    public BranchSetting()
    {
    }

    /// <summary>
    /// Returns an independent copy by serializing into a memory stream and reading it back;
    /// BinaryFormatter writes all instance fields not marked NonSerialized, so the private address
    /// flags are copied too.
    /// </summary>
    public BranchSetting DeepClone()
    {
        using (Stream objStream = new MemoryStream())
        {
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(objStream, this);
            // Rewinds to the start, otherwise Deserialize would begin reading at the end of the
            // stream.
            objStream.Seek(0, SeekOrigin.Begin);
            return formatter.Deserialize(objStream) as BranchSetting;
        }
    }

	public string GetServerSetting(string id)
	{
		string settingDesc = null;
		// No early exit, so when ids repeat the last matching entry wins.
		foreach (IdWithDesc setting in serverSettingList)
		{
			if (setting.id == id)
			{
				settingDesc = setting.desc;
			}
		}
		// Mid and Sid fall back to "0" when absent; any other missing id returns null.
		if (settingDesc == null && (id == "Mid" || id == "Sid"))
		{
			settingDesc = "0";
		}

		// Every occurrence of the placeholder token is replaced with GameCenter.MainDomainName; a
		// null result skips this.
		if (settingDesc != null && settingDesc.IndexOf("cl0579") >= 0)
		{
			settingDesc = settingDesc.Replace("cl0579", GameCenter.MainDomainName);
		}

		return settingDesc;
	}

	/// <summary>
	/// Changes only the first entry with a matching id, unlike GetServerSetting, which reads the
	/// last; an unknown id is ignored and nothing is added.
	/// </summary>
	public void SetServerSetting(string id, string value)
	{
		int index = 0;
		int value2 = -1;
		foreach (IdWithDesc setting in serverSettingList)
		{
			if (setting.id == id)
			{
				value2 = index;
				break;
			}
			index++;
		}
		if (value2 >= 0)
		{
			// Writes through the array index, so the change sticks whether IdWithDesc is a class
			// or a struct; assigning through the foreach variable would not alter a struct
			// element.
			serverSettingList[value2].desc = value;
		}
	}

	public void SetGameServerAddress(string[] list)
	{
		nowGameServerAddress = list;
	}

	/// <summary>
	/// Any out-of-range index, negative or too large, falls back to entry 0; for example index 5 on
	/// a three-entry array returns element 0. An empty array still throws.
	/// </summary>
	public string GetGameServerAddress(int index)
	{
		if (index >= nowGameServerAddress.Length || index < 0)
		{
			index = 0;
		}
		return nowGameServerAddress[index];
	}

	/// <summary>
	/// Raises the flag so this address overrides serverList until
	/// ClearServerProvideLoginServerAddress is called.
	/// </summary>
	public void SetServerProvideLoginServerAddress(string address)
	{
		hasServerLoginServerAddress = true;
		nowLoginServerAddress = address;
	}

	public void SetServerProvideLoginServerBackupAddress(string[] address)
	{
		hasServerLoginServerBackupAddress = true;
		nowLoginServerBackupAddress = address;
	}

	/// <summary>
	/// Lowers both flags only; the stored arrays and strings are kept.
	/// </summary>
	public void ClearServerProvideLoginServerAddress()
	{
		hasServerLoginServerAddress = false;
		hasServerLoginServerBackupAddress = false;
	}

	/// <summary>
	/// Rewrites each diamond goods display text to coinValue times the given rate followed by a
	/// fixed suffix; for example coinValue 10 at rate 100 gives "1000" plus the suffix.
	/// </summary>
	public void SetPreDiamondCostCoin(int preDiamondCost)
	{
		UnityEngine.Debug.Log("[BRANCHSETTING] Set Pre Diamond Cost Coin :: " + preDiamondCost);

		for (int i = 0; i < diamondGoodsList.Length; i++)
		{
			diamondGoodsList[i].rmbDesc = (diamondGoodsList[i].coinValue * preDiamondCost) + "金币";
		}
	}

	/// <summary>
	/// A server-provided address wins; otherwise the last serverList entry whose type equals
	/// activeServerType, or entry 0 when none matches. An empty serverList throws.
	/// </summary>
	public string GetServerAddress()
	{
		if (hasServerLoginServerAddress)
		{
			return nowLoginServerAddress;
		}
		string result = serverList[0].address;
		ServerAddressBranchSetting[] array = serverList;
		foreach (ServerAddressBranchSetting setting in array)
		{
			if (setting.type == activeServerType)
			{
				result = setting.address;
			}
		}
		return result;
	}

	/// <summary>
	/// Indexes 2 and 3 map to backup entries 0 and 1 when the server has provided backups; any
	/// other index, or no backups, gives GetServerAddress(). Index 3 needs at least two backup
	/// entries.
	/// </summary>
	public string GetServerAddress(int index)
	{
		bool isUseOld = false;
		if (index == 2 || index == 3)	// 0：总入口第一个；1：总入口第二个；2：总入口线路一第三个；3：总入口线路二第四个
		{
			if (hasServerLoginServerBackupAddress)
			{
				isUseOld = true;
			}
		}
		if (isUseOld)
		{
			return nowLoginServerBackupAddress[index - 2];
		}
		return GetServerAddress();
	}

	/// <summary>
	/// Returns an empty array rather than the stored one when no backups were provided, so callers
	/// can iterate without a null check.
	/// </summary>
	public string[] GetServerBackupAddress()
	{
		return hasServerLoginServerBackupAddress ? nowLoginServerBackupAddress : new string[0];
	}

	/// <summary>
	/// The last matching entry wins; a login type with no entry gives LoginPlatType.System.
	/// </summary>
	public LoginPlatType GetLoginPlatType(BranchLoginType type)
	{
		LoginPlatType result = LoginPlatType.System;
		LoginPlatTypeBranchSetting[] array = loginTypeList;
		foreach (LoginPlatTypeBranchSetting setting in array)
		{
			if (setting.type == type)
			{
				result = setting.platType;
			}
		}
		return result;
	}

	/// <summary>
	/// Serializes the stored login, backup and game addresses to JSON with JsonUtility, regardless
	/// of the has-flags.
	/// </summary>
	public string GetServerAddressList()
	{
		ServerAddressListBranchSetting obj = new ServerAddressListBranchSetting();
		obj.nowLoginServerAddress = nowLoginServerAddress;
		obj.nowLoginServerBackupAddress = nowLoginServerBackupAddress;
		obj.nowGameServerAddress = nowGameServerAddress;
		return UnityEngine.JsonUtility.ToJson(obj);
	}
}

/// <summary>
/// Shared login record; most members are flags that later steps read, so the order of action and
/// trigger calls decides what they say.
/// </summary>
[Serializable]
public class ConnectionStatus
{
	public string storeUserName;

	public string storeUserPass;

	public string storeOldUserPass;

	public string storeNewUserPass;

	public string storeToken;

	public string storeNickName;

    public int storePayMoney;

    public int storePayBuyType;

    public string storePayOrder;

	public string storeGoodsId = "renminbi6a_3da";

	public string storeUnionGoodsId;

	public string storeTransctionId;

	public string storeTransctionData;

	public string storeLoginIP = "0,0,0,0";

	public int storeDeviceType = 11;

	public string storeScanClientId;

	public string storeUDID;

	public ErrorDefine storeError;

	public string storeErrorText;

	public int storePsId;

	public int storePayType;

	public ServerInfo storeServer;

	public string storeGameId = "508";

	public SceneDetailType offlineScene = SceneDetailType.PVENewbie;
    
    public ConnectionUserInfo storeUserInfo;

	public string storeSollaRenAuthToken;

	public ConnectionHTTPType HTTPRequestType = ConnectionHTTPType.SendPhoneCode;

	public LoginPlatType storePlatType = LoginPlatType.EvroTix;

	public bool isOnOffline;

	public SystemSceneType offlineState;

	public bool isOfflinePvpScene;

	public bool isHaveToken;

	public bool isHaveUserInfo;

	public bool isHaveTryUserInfo;

	public bool isToRegister;

	public bool isToChangeNickName;

	public bool isSecondTokenError;

	public bool isEvroTixNeedSMSLogin;

	public bool isVisitorLogin;

	public bool isWechatLogin;

	public bool isQQLogin;

	public bool isPKLogin;

	public string storeGeTuiCID;

	public bool isHaveCrossServerInfo;

	public CrossServerLoginInfo storeCorssServerLoginInfo;

	public DateTime timeOutETA;

	public bool isOnTimeOutIssue;

	public bool isTriggerdTimeout;

	public SystemTimeOutIssue timeOutIssue;

	public ConnectionCommandLineArgs commandLineArgs;

	public string storeJson;

	public ConnectionStatus()
	{
	}

	/// <summary>
	/// Clears login progress flags and creates a fresh storeUserInfo; the udid constructor does not
	/// create storeUserInfo, so methods writing into it need this or another assignment first.
	/// </summary>
	public void initNew()
	{
		isHaveToken = false;
		isHaveUserInfo = false;
		isToRegister = false;
		isToChangeNickName = false;
		storeUserInfo = new ConnectionUserInfo();
	}
	public ConnectionStatus(string udid)
	{
		storeUDID = udid;
		commandLineArgs = new ConnectionCommandLineArgs();
        // Device type is reset to 11 here and set to 0 in test command-line login mode.
        storeDeviceType = 11;
        storePsId = 0;

		if(GameCenter.DEBUG.IsTestCommandLineLogin){
			storeDeviceType = 0;
		}

		if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
		{
			storeGameId = "508";
		}

		// Checked after the EvroTix branch, so the Sollaren branch takes its game id from
		// NowFiliationInfo.
		if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
		{
			storeGameId = GameCenter.NowFiliationInfo.gameId;
		}

		// Restores a saved value from PlayerPrefs when present; otherwise storeGeTuiCID stays
		// null.
		string key = PrefsSettingKey.GeTuiCID.ToString();
		if (UnityEngine.PlayerPrefs.HasKey(key))
		{
			storeGeTuiCID = UnityEngine.PlayerPrefs.GetString(key);
		}
	}

    /// <summary>
    /// Arms a timeout at local wall-clock now plus the given seconds and clears isTriggerdTimeout
    /// so a fresh timeout can fire; triggerClearTimeOut and triggerTimeOut both disarm it and
    /// differ only in isTriggerdTimeout.
    /// </summary>
    public void triggerSetTimeOut(int seconds, SystemTimeOutIssue issue)
	{
		timeOutETA = DateTime.Now.AddSeconds(seconds);
        isOnTimeOutIssue = true;
		isTriggerdTimeout = false;
		timeOutIssue = issue;
	}

	public void triggerClearTimeOut()
	{
		isOnTimeOutIssue = false;
		isTriggerdTimeout = false;
	}

	public void triggerTimeOut()
	{
		isOnTimeOutIssue = false;
		isTriggerdTimeout = true;
	}

	public void actionEvroTixSendPhoneCode(string phoneNumber, ConnectionHTTPType requestType = ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode, string idCard = null, string email = null, string userName = null)
	{
		// Only the four send-code request types store the contact details; any other type leaves
		// storeUserInfo untouched, and only normal registration also stores the user name.
		if (requestType == ConnectionHTTPType.EvroTixFastRegisterSendPhoneCode || requestType == ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode || requestType == ConnectionHTTPType.EvroTixBindPhoneSendPhoneCode || requestType == ConnectionHTTPType.EvroTixSMSLoginSendPhoneCode)
		{
			storeUserInfo.userPhoneNumber = phoneNumber;
			storeUserInfo.userIdCard = idCard;
			storeUserInfo.userEmail = email;
			if (requestType == ConnectionHTTPType.EvroTixNormalRegisterSendPhoneCode)
			{
				storeUserInfo.userName = userName;
				storeUserInfo.userInputName = userName;
			}
		}
	}

	public void actionEvroTixBindPhone(string phoneNumber, string phoneCode, string newPass)
	{
		storeNewUserPass = newPass;
		storeUserInfo.userPhoneCode = phoneCode;
		storeUserInfo.userPhoneNumber = phoneNumber;
	}

	public void actionEvroTixModifyPassword(string oldPass, string newPass)
	{
		storeOldUserPass = oldPass;
		storeNewUserPass = newPass;
	}

	public void actionEvroTixLogin(string userName, string userPass, LoginPlatType type = LoginPlatType.EvroTix, string nickName = null)
	{
		// SMS login reuses the parameters: userName carries the phone number and userPass the
		// code; other types URL-escape the password before storing it.
		if (type == LoginPlatType.SMS)
		{
			storeUserInfo.userPhoneCode = userPass;
			storeUserInfo.userPhoneNumber = userName;
		}
		else
        {
			storeUserInfo.userName = userName;
			storeUserInfo.userInputName = userName;
			storeUserInfo.userPass = UnityEngine.WWW.EscapeURL(userPass);
		}
		storeUserInfo.userNickName = nickName;
		storePlatType = type;
		// Both paths reset the token and user-info flags, so a result from an earlier login no
		// longer counts.
		isHaveUserInfo = false;
        isHaveToken = false;
    }

	/// <summary>
	/// Sets the flag only for SMS; nothing in this class clears it.
	/// </summary>
	public void actionEvroTixSwitchLogin()
	{
		if (storePlatType == LoginPlatType.SMS)
		{
			isEvroTixNeedSMSLogin = true;
		}
	}

	public void actionEvroTixIosPayMoney(string transctionId, string transctionData)
	{
        storeTransctionId = transctionId;
		storeTransctionData = transctionData;
	}

	public void actionEvroTixLoginFromMobile(string clientId)
	{
		storeScanClientId = clientId;
	}

	public void actionEvroTixTencentPayMoney(string json)
	{
		storeJson = json;
	}

	public void triggerEvroTixSendPhoneCodeForRegister()
	{
	}

	/// <summary>
	/// Copies the pending new password into the user info; actionEvroTixModifyPassword or
	/// actionEvroTixBindPhone must have stored it first, or a null is copied.
	/// </summary>
	public void triggerFinishModifyLoginPassword()
	{
		storeUserInfo.userPass = storeNewUserPass;
	}

	/// <summary>
	/// Confirming clears the nickname-change flag and leaves storeNickName as is; otherwise the
	/// flag is raised and the nickname stored.
	/// </summary>
	public void triggerRigisterWithNickName(string nickName = null, bool isConfirm = false)
	{
		if (isConfirm)
		{
			isToChangeNickName = false;
		}
		else
		{
			isToChangeNickName = true;
			storeNickName = nickName;
		}
	}

	public void triggerOffline(SystemSceneType state, SceneDetailType scene = SceneDetailType.PVENewbie, bool isPvp = false)
	{
		isOnOffline = true;
		// Bank is recorded as Lobby, so offlineState is never Bank.
		if (state == SystemSceneType.Bank)
		{
			state = SystemSceneType.Lobby;
		}
		offlineState = state;
		isOfflinePvpScene = isPvp;
		offlineScene = scene;
	}

	/// <summary>
	/// Marks a login attempt in flight through isHaveTryUserInfo until triggerConfirmLogin or
	/// triggerLoginTryLoginFail clears it.
	/// </summary>
	public void triggerBeforeLogin(string username, string password, LoginPlatType platType, bool isRegister)
	{
        storeUserName = username;
        storeUserPass = password;
        isHaveUserInfo = false;
        isHaveToken = false;
        isHaveTryUserInfo = true;
        storePlatType = platType;
        isToRegister = isRegister;
	}

	public void triggerLoginTryLoginFail()
	{
		isHaveCrossServerInfo = false;
		isHaveTryUserInfo = false;
		isHaveUserInfo = false;
		isHaveToken = false;
	}

	/// <summary>
	/// Copies the login response into this record and sets the success flags; storeUserInfo must
	/// already exist.
	/// </summary>
	public void triggerConfirmLogin(LoginServerStatus status)
	{
		storeToken = status.token;
		storeServer = new ServerInfo(status.info);
		storeCorssServerLoginInfo = status.second_login;
		isHaveCrossServerInfo = true;
		isHaveToken = true;
		isHaveUserInfo = true;
		isHaveTryUserInfo = false;
		isToRegister = false;
		// A loginname of "-1" keeps the user name already stored.
		if (status.loginname != "-1")
		{
			storeUserInfo.userName = status.loginname;
		}
		storeUserInfo.userPuid = status.puid;
		storeLoginIP = status.loginip;
		if (status.ipcheck == "1")
		{
			GameCenter.SetAttributeForFiltedIP();
		}
		isPKLogin = status.loginType == "1";
		storeUserInfo.userCreatTime = status.reg_time;
		storeUserInfo.userPwd = status.room_pwd;
		storeUserInfo.userTokenType = status.room_token_type;
		// Visitor and WeChat flags are recomputed on each confirmed login from storePlatType, so
		// they reflect the most recent login type.
		if (storePlatType == LoginPlatType.Visitor || storePlatType == LoginPlatType.ZhuiShuVisitor || storePlatType == LoginPlatType.Five126Visitor)
		{
			isVisitorLogin = true;
		}
		else
		{
			isVisitorLogin = false;
		}
		if (storePlatType == LoginPlatType.WeChat)
		{
			isWechatLogin = true;
		}
		else
		{
			isWechatLogin = false;
		}
	}

	/// <summary>
	/// Drops only the token and records the error; user info and the other flags are kept.
	/// </summary>
	public void triggerTokenTimeout(ErrorDefine error = ErrorDefine.TOKEN_TIME_OUT, string errorText = null)
	{
		storeError = error;
		storeErrorText = errorText;
		storeToken = null;
		isHaveToken = false;
	}

	public void triggerFinishOfflineConnect()
	{
		if (isOnOffline)
		{
			isOnOffline = false;
		}
	}

	/// <summary>
	/// Dispatches each argument on the key returned together with its out value; keys without a
	/// case here are ignored. Needs commandLineArgs and storeUserInfo to exist.
	/// </summary>
	public void triggerStartWithCommandLineArgs(string[] args)
	{
		string[] array = args;
		foreach (string arg in array)
		{
			string value = arg;
			switch (GameCenter.GS.GetCommandLineArgKey(arg, out value))
			{
			case CommandLineArgsKey.UnNamed:
				commandLineArgs.AddArgs(value);
				break;
			case CommandLineArgsKey.UserName:
				commandLineArgs.userName = value;
				storeUserInfo.userName = value;
				storeUserInfo.userInputName = value;
				break;
			case CommandLineArgsKey.UserSign:
				// Only the EvroTix branch passes the sign through Base64Decrypt.
				if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
				{
					commandLineArgs.userSign = Zalretec.EncryptIssue.Base64Decrypt(value, 0);
				}
				else
				{
					commandLineArgs.userSign = value;
				}
				break;
			case CommandLineArgsKey.MacUUID:
				storeUDID = value;
				break;
			case CommandLineArgsKey.LoginType:
				// Numeric codes map to LoginPlatType; an unrecognized code leaves
				// commandLineArgs.logintype unchanged.
				switch (value)
				{
				case "0":
					commandLineArgs.logintype = LoginPlatType.EvroTix;
					break;
				case "1":
					commandLineArgs.logintype = LoginPlatType.WechatCode;
					break;
				case "2":
					commandLineArgs.logintype = LoginPlatType.SMS;
					break;
				case "3":
					commandLineArgs.logintype = LoginPlatType.WeChat;
					break;
				case "4":
					commandLineArgs.logintype = LoginPlatType.QQ;
					break;
				case "201":
					commandLineArgs.logintype = LoginPlatType.AppScan;
					break;
				}
				break;
			}
		}
	}

	public void actionSollaRenGetAuth(LoginPlatType type)
	{
		storePlatType = type;
		GameCenter.UserCancelSollaRenLogin = false;
	}

	/// <summary>
	/// Removes the stored auth entry for the current platform, keyed by its int value, then
	/// restarts auth with that same platform.
	/// </summary>
	public void actionSollaRenReGetAuth()
	{
		GameCenter.LocalUserAuth.RemoveAuthInfo((int)storePlatType);
        actionSollaRenGetAuth(storePlatType);
	}

	public void actionSollaRenQueryAuth(string token)
	{
		storeSollaRenAuthToken = token;
	}

	/// <summary>
	/// Overwrites the default storeGoodsId with the item's iOS id and keeps the union goods id
	/// alongside it.
	/// </summary>
	public void actionSollaRenGetPayOrder(UnionGoodsInfo goods, int payType)
	{
		storeUnionGoodsId = goods.goodsId;
		storeGoodsId = goods.iosItemId;
		storePayType = payType;
	}

	public void actionSollaRenAuthLogin(LoginPlatType type, string openId, string token, string nickName)
	{
		storeUserInfo.userName = openId;
		storeUserInfo.userInputName = openId;
		storeUserInfo.userPass = token;
		storeUserInfo.userNickName = nickName;
		storePlatType = type;
		isHaveUserInfo = false;
		isHaveToken = false;
	}

	/// <summary>
	/// Casts authType straight to LoginPlatType, so its int value must match an enum member.
	/// </summary>
	public void actionSollaRenAuthLogin(LocalAuthInfo info)
	{
		this.actionSollaRenAuthLogin((LoginPlatType)info.authType, info.userOpenId, info.accessTonken, info.userNickName);
	}
}

[Serializable]
public class FireStatus
{
	public TorpedoType torpedoType = TorpedoType.Level1;

	public FireAmmoType nextShoot;

	public bool isAutoFire;

	public bool isLockFish;

	public string lockFishId;

	public bool isRageFire;

	public bool isDiamondFire;

	public int batteryIndex;

	public float nowWeaponFireRate = 4f;

	public float diamondToolFireRate = 6f;

	public int nowUserPKIndex = -1;

	public float rageDuration = 30f;

	public float lockDuration = 30f;

	public float autoDuration = 30f;

	public float diamondDuration = 30f;

	public bool isPKUserDead;

	/// <summary>
	/// Batteries 2 and 3 always use the weapon rate; other batteries take the larger of the weapon
	/// and diamond rates while isDiamondFire is set. For example rates 4 and 6 with diamond fire on
	/// battery 0 give 6.
	/// </summary>
	public float fireRate
	{
		get
		{
			return (batteryIndex == 2 || batteryIndex == 3) ? nowWeaponFireRate : (isDiamondFire ? Math.Max(nowWeaponFireRate, diamondToolFireRate) : nowWeaponFireRate);
		}
	}

    /// <summary>
    /// Leaves batteryIndex at 0 and keeps the field-initialized rates of 4 and 6.
    /// </summary>
    public FireStatus()
    {
        isPKUserDead = false;
        nowUserPKIndex = -1;
        isDiamondFire=false;
        rageDuration = 30f;
        autoDuration=30f;
        lockDuration=30f;
        diamondDuration=30f;
        isAutoFire = false;
        isLockFish = false;
        isRageFire = false;
        isDiamondFire = false;
        nextShoot = FireAmmoType.Bullet;
    }
	public FireStatus(float weaponFireRate, float diamondFireRate, int battery, float lockFish, float auto, float diamond, float rage)
	{
		nowWeaponFireRate = weaponFireRate;
		diamondToolFireRate = diamondFireRate;
		isPKUserDead = false;
		nowUserPKIndex = -1;
		isDiamondFire = false;
        isAutoFire = false;
        isLockFish = false;
        isRageFire = false;
		isDiamondFire = false;
		nextShoot = FireAmmoType.Bullet;
		rageDuration = rage;
        autoDuration = auto;
        lockDuration = lockFish;
        diamondDuration = diamond;
        batteryIndex = battery;
    }
}

/// <summary>
/// Runs one phase per OnExecuteState call: Enter runs the enter callback once and moves to Update;
/// Update runs the update callback until isDone returns true; Exit runs the exit callback and wraps
/// back to Enter, so the flow cycles. Without isDone it stays in Update.
/// </summary>
public class FlowState
{
	private Action _enter;

	private Action _update;

	private Action _exit;

	private Func<bool> _isDone;

	/// <summary>
	/// Starts at Enter so the first OnExecuteState call runs the enter callback.
	/// </summary>
	private StateInState InternalState = StateInState.Enter;

	public FlowState(Action onEnter, Func<bool> isDone = null, Action onUpdate = null, Action onExit = null)
	{
		_isDone = isDone;
		_enter = onEnter;
		_update = onUpdate;
		_exit = onExit;
	}

	public void OnExecuteState()
	{
		switch (InternalState)
		{
		case StateInState.Enter:
			if (_enter != null)
			{
				_enter();
			}
			setState(StateInState.Update);
			break;
		case StateInState.Update:
			if (_isDone != null)
			{
				// The call that sees isDone true skips _update and only switches phase; _exit runs
				// on the following call.
				if (_isDone())
				{
					setState(StateInState.Exit);
				}
				else if (_update != null)
				{
					_update();
				}
			}
			else if (_update != null)
			{
				_update();
			}
			break;
		case StateInState.Exit:
			if (_exit != null)
			{
				_exit();
			}
			setState(StateInState.Enter);
			break;
		}
	}

	private void setState(StateInState state)
	{
		InternalState = state;
	}

	/// <summary>
	/// Jumps back to Enter without running the exit callback.
	/// </summary>
	public void Reset()
	{
		setState(StateInState.Enter);
	}
}

[Serializable]
public class JPStarOne
{
	public int index;

	public int oper_type;

	public int special_type;

	public int cur_consume;

	public int limit_consume;

	/// <summary>
	/// Adds and caps at limit_consume; for example cur 90, limit 100, add 20 gives 100. A negative
	/// value is not floored.
	/// </summary>
	public void addConsume(int value)
	{
		cur_consume += value;
		if (cur_consume >= limit_consume)
		{
			cur_consume = limit_consume;
		}
	}
}

[Serializable]
public class JPStarOneList
{
	public JPStarOne[] list;
}

[Serializable]
public class JPStarStatus
{
	public JPStarOne[] starList;

	public DateTime restoreETA;

	public bool isStartCounting;

	public JPStarOne nowStar;

	/// <summary>
	/// The last star with oper_type 1 or 2 becomes nowStar; if none matches, the previous nowStar
	/// is kept. The restore ETA is local now plus etaSeconds.
	/// </summary>
	public void updateStars(JPStarOne[] list, int etaSeconds)
	{
		starList = list;
		isStartCounting = true;
		JPStarOne[] array = starList;
		foreach (JPStarOne star in array)
		{
			if (star.oper_type == 1 || star.oper_type == 2)
			{
				nowStar = star;
			}
		}
		restoreETA = DateTime.Now.AddSeconds(etaSeconds);
	}

	public void addConsume(int value)
	{
		if (nowStar != null)
		{
			nowStar.addConsume(value);
		}
	}

	/// <summary>
	/// Packs the remaining time into x, y, z as hours, minutes and seconds, where minutes are total
	/// minutes minus whole hours times 60; for example 3725 seconds left gives (1, 2, 5). Each part
	/// clamps to 0 once the ETA passes, and the result is zero before updateStars starts counting.
	/// </summary>
	public UnityEngine.Vector3 getETA()
	{
		return (!isStartCounting) ? UnityEngine.Vector3.zero : new UnityEngine.Vector3((int)Math.Max(restoreETA.Subtract(DateTime.Now).TotalHours, 0.0), (int)Math.Max(restoreETA.Subtract(DateTime.Now).TotalMinutes - (int)restoreETA.Subtract(DateTime.Now).TotalHours * 60, 0.0), (int)Math.Max(restoreETA.Subtract(DateTime.Now).TotalSeconds - (int)restoreETA.Subtract(DateTime.Now).TotalMinutes * 60, 0.0));
	}
}

[Serializable]
public class LobbyLayoutItem
{
	public string name;

	public bool isMain;

	public int position;

	public int action;

	public string image;

	public int gameType;

	public string gameAddress;
}

[Serializable]
public class LobbyLayoutItemList
{
	public LobbyLayoutItem[] list;
}

public class LobbyLayoutSet
{
	public LobbyLayoutItem[] list;

	public bool isSet;

	public LobbyLayoutSet(LobbyLayoutItem[] l)
	{
		list = l;
	}

	/// <summary>
	/// Main-set items by position, 1 left, 2 right, 0 center; these getters return the first match,
	/// or null when none matches.
	/// </summary>
	public LobbyLayoutItem mainLeftItem
	{
		get
		{
			LobbyLayoutItem result = null;
			LobbyLayoutItem[] array = list;
			foreach (LobbyLayoutItem item in array)
			{
				if (item.isMain && item.position == 1)
				{
					result = item;
					break;
				}
			}
			return result;
		}
	}

	public LobbyLayoutItem mainRightItem
	{
		get
		{
			LobbyLayoutItem result = null;
			LobbyLayoutItem[] array = list;
			foreach (LobbyLayoutItem item in array)
			{
				if (item.isMain && item.position == 2)
				{
					result = item;
					break;
				}
			}
			return result;
		}
	}

	public LobbyLayoutItem mainCenterItem
	{
		get
		{
			LobbyLayoutItem result = null;
			LobbyLayoutItem[] array = list;
			foreach (LobbyLayoutItem item in array)
			{
				if (item.isMain && item.position == 0)
				{
					result = item;
					break;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Prefers the last non-main item at the position and falls back to the last main item there,
	/// so a layout without alternates yields the main item.
	/// </summary>
	public LobbyLayoutItem altLeftItem
	{
		get
		{
			LobbyLayoutItem result = null;
			LobbyLayoutItem result2 = null;
			LobbyLayoutItem[] array = list;
			foreach (LobbyLayoutItem item in array)
			{
				if (!item.isMain && item.position == 1)
				{
					result = item;
				}
				if (item.isMain && item.position == 1)
				{
					result2 = item;
				}
			}
			return (result != null) ? result : result2;
		}
	}

	public LobbyLayoutItem altRightItem
	{
		get
		{
			LobbyLayoutItem result = null;
			LobbyLayoutItem result2 = null;
			LobbyLayoutItem[] array = list;
			foreach (LobbyLayoutItem item in array)
			{
				if (!item.isMain && item.position == 2)
				{
					result = item;
				}
				if (item.isMain && item.position == 2)
				{
					result2 = item;
				}
			}
			return (result != null) ? result : result2;
		}
	}

	public LobbyLayoutItem altCentterItem
	{
		get
		{
			LobbyLayoutItem result = null;
			LobbyLayoutItem result2 = null;
			LobbyLayoutItem[] array = list;
			foreach (LobbyLayoutItem item in array)
			{
				if (!item.isMain && item.position == 0)
				{
					result = item;
				}
				if (item.isMain && item.position == 0)
				{
					result2 = item;
				}
			}
			return (result != null) ? result : result2;
		}
	}

	/// <summary>
	/// Each getter result is dereferenced directly, so all three positions must resolve to an item
	/// or this throws NullReferenceException.
	/// </summary>
	public bool isMainSetHasTargetAction(LobbyLayoutActionType type)
	{
		int actionForCompare = (int)type;
		return mainLeftItem.action == actionForCompare || mainRightItem.action == actionForCompare || mainCenterItem.action == actionForCompare;
	}

	/// <summary>
	/// Same precondition; because the alt getters fall back to main items, a missing alternate
	/// compares the main item's action instead.
	/// </summary>
	public bool isAltSetHasTargetAction(LobbyLayoutActionType type)
	{
		int actionForCompare = (int)type;
		return altLeftItem.action == actionForCompare || altRightItem.action == actionForCompare || altCentterItem.action == actionForCompare;
	}
}

/// <summary>
/// Scrolling strip of image instances spaced one width apart; move shifts them all by speed times
/// frame time, and each time the travelled distance reaches one width, transpos sends the next
/// instance in order to the far end of the strip.
/// </summary>
public class MovingBackground
{
	public string id;

	public UnityEngine.Vector3 offset;

	public float width;

	public float speed;

	public float direction;

	public UnityEngine.GameObject[] images;

	public bool enable;

    private int count;

	private float distance;

	private int index;

	public UnityEngine.GameObject[] insts;

	private UnityEngine.Transform parent;

	private MovingBackground()
	{
	}

	public MovingBackground(MovingBackgroundInfo setting)
	{
		id = setting.id;
		offset = setting.offset;
		width = setting.width;
		speed = setting.speed;
		direction = setting.direction;
		images = setting.images;
		enable = setting.enable;
	}

	/// <summary>
	/// Must run before move or setParent. Exactly two images yield four instances using images 0,
	/// 1, 0, 1, so the pair repeats across four slots; no images disables the strip and leaves
	/// insts null.
	/// </summary>
	public void init(UnityEngine.Transform p)
	{
		bool isYueQi = false;
		count = images.Length;
		if (count == 0)
		{
			enable = false;
		}
		else
		{
			if (count == 2)
			{
				count = 4;
				isYueQi = true;
			}
			insts = new UnityEngine.GameObject[count];
		}
		parent = p;
		distance = 0f;
		index = 0;
		for (int i = 0; i < count; i++)
		{
			if (isYueQi)
			{
				if(i >= 2)
				{
					instOne(i - 2, i);
				}
				else
				{
					instOne(i, i);
				}

			}
			else
			{
				instOne(i, i);
			}
		}
	}

	public void setParent(UnityEngine.Transform parent)
	{
		UnityEngine.GameObject[] array = insts;
		foreach (UnityEngine.GameObject inst in array)
		{
			inst.transform.parent = parent;
		}
	}

	public void instOne(int i, int j)
    {
		UnityEngine.GameObject image = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(images[i]);
		// Instance j sits at x = -direction * (offset.x - 50 + j * width); for example direction
		// 1, offset.x 0 and width 20 place instances at 50, 30, 10 and so on, keeping offset's y
		// and z.
		image.transform.position = new UnityEngine.Vector3(-direction * (offset.x - 50f + (float)j * width), offset.y, offset.z);
        image.transform.parent = parent;
        insts[j] = image;
    }

	public void move()
	{
		if (enable && count > 0)
		{
            UnityEngine.GameObject[] array = insts;
			foreach (UnityEngine.GameObject go in array)
			{
                go.transform.Translate(new UnityEngine.Vector3(-direction * speed * UnityEngine.Time.deltaTime, 0f, 0f));
			}
			// One width of travel triggers one recycle, and the remainder carries over to the next
			// frame.
			distance += speed * UnityEngine.Time.deltaTime;
			if (UnityEngine.Mathf.Abs(distance) >= width)
			{
				distance -= width;
				transpos();
			}
		}
	}

	public void transpos()
	{
		// Moves the instance at index by count widths against the scroll direction, past the last
		// tile, then advances index cyclically through insts.
		insts[index].transform.Translate(new UnityEngine.Vector3(direction * (float)count * width, 0f, 0f));
        index++;
		if (index == insts.Length)
		{
			index = 0;
		}
    }
}

public class OnlineSettingIsSetFlag
{
	/// <summary>
	/// Defaults to false; nothing in this file sets it.
	/// </summary>
	public bool BCYUrl = false;
}
