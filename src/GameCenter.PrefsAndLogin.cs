/*
 * Loads saved player settings, cached game data and stored credentials from PlayerPrefs into
 * GameCenter's static state, and runs the login flows for local accounts, visitors, WeChat, QQ,
 * fork and SollaRen accounts. GetPrefsSettings is the startup read. For many keys it either reads
 * the stored value or writes the current default back, and it reads the cached server and database
 * entries only for certain branches. The SavePrefsSettings overloads and DeletPrefsSettings are
 * the shared write path, keyed by the PrefsSettingKey enum name. A login entry point either asks
 * the Android side for a third-party auth, whose JSON answer comes back through a
 * UserOn...AuthResult method, or stages credentials on SystemConnectionStatus before starting
 * GameCenterLoginWorker. IsUserAutoLogin, IsUserAutoLoginProgress, IsNeedToSaveAutoLoginInfo and
 * UserAutoLoginType are shared by all of these methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 遊戲中央作業 （坦克大戰） 
/// <para>用於控制遊戲內各項物件、資料、及伺服器連線。</para>
/// </summary>
public partial class GameCenter : MonoBehaviour
{
	//User :: Store User Settings
	public static void GetPrefsSettings()
	{
		//Sound
		string key = PrefsSettingKey.SoundMusicOn.ToString();
		// Booleans are stored as ints, 1 for on and anything else for off. When the key is
		// missing, the current in-memory value is written so the next launch finds it.
		if (PlayerPrefs.HasKey (key)) {
			soundMusicOn = PlayerPrefs.GetInt (key) == 1;
		} else {
			SavePrefsSettings (PrefsSettingKey.SoundMusicOn, soundMusicOn);
		}
		
		key = PrefsSettingKey.SoundEffectOn.ToString();
		if (PlayerPrefs.HasKey (key)) {
			soundEffectOn = PlayerPrefs.GetInt (key) == 1;
		} else {
			SavePrefsSettings (PrefsSettingKey.SoundEffectOn, soundEffectOn);
		}
		
		key = PrefsSettingKey.SoundBulletOn.ToString();
		if (PlayerPrefs.HasKey (key)) {
			soundBulletOn = PlayerPrefs.GetInt (key) == 1;
		} else {
			SavePrefsSettings (PrefsSettingKey.SoundBulletOn, soundBulletOn);
		}

		//Auto Login
		key = PrefsSettingKey.IsUserAutoLogin.ToString();
		// In a simplified package a stored auto-login flag is ignored and auto-login starts
		// disabled.
		if (PlayerPrefs.HasKey (key) && !IsSimplifyPackage) {
			IsUserAutoLogin = PlayerPrefs.GetInt (key) == 1;
		} else {
			IsUserAutoLogin = false;
		}

        //Last Login Type
        key = PrefsSettingKey.LastLoginPlatType.ToString();
        if (PlayerPrefs.HasKey(key))
        {
            // The enum is stored as its int value, so changing the order of LoginPlatType members
            // would change what stored numbers mean.
            LastLoginPlatType = (LoginPlatType)PlayerPrefs.GetInt(key);
        }
        else
        {
            // First launch defaults to Visitor and saves that choice right away.
            LastLoginPlatType = LoginPlatType.Visitor;
            SavePrefsSettings(PrefsSettingKey.LastLoginPlatType, (int)LoginPlatType.Visitor);
        }

        //Last Scene Type
        LastSceneTypeDic = new Dictionary<string, SceneDetailType>();
		// The dictionary is rebuilt on every call, so earlier entries are discarded. Stored JSON
		// is an IdWithCountList, and each count is cast back to a SceneDetailType.
		key = PrefsSettingKey.UserLastSceneType.ToString();
		if (PlayerPrefs.HasKey (key)) {
			string json = PlayerPrefs.GetString(key);
			IdWithCountList list = JsonUtility.FromJson<IdWithCountList>(json);
			if(list.list.Length > 0){
				foreach(IdWithCount item in list.list){
					// Dictionary.Add throws if the stored list holds the same id twice.
					LastSceneTypeDic.Add(item.id, (SceneDetailType)item.count);
				}
			}
		}

		// Same pattern as the scene map, but it reads id/desc pairs into a string-to-string map.
		SaveBankSecondPassDic = new Dictionary<string, string>();
		key = PrefsSettingKey.SaveBankSecondPass.ToString();
		if (PlayerPrefs.HasKey (key)) {
			string json = PlayerPrefs.GetString(key);
			IdWithDescList list = JsonUtility.FromJson<IdWithDescList>(json);
			if(list.list.Length > 0){
				foreach(IdWithDesc item in list.list){
					SaveBankSecondPassDic.Add(item.id, item.desc);
				}
			}
		}

        //Disable Auto Login
        IsUserAutoLogin = false;

		// IsUserAutoLogin has already been forced to false above, so the type read here only
		// matters once SaveUserAutoLoginInfo turns auto-login back on. If nothing is stored, it
		// defaults to the EvroTix account type.
		key = PrefsSettingKey.UserAutoLoginType.ToString();
		if (PlayerPrefs.HasKey (key)) {
			UserAutoLoginType = (LoginPlatType)PlayerPrefs.GetInt (key);
		} else {
			UserAutoLoginType = LoginPlatType.EvroTix;
		}

		//Server Address Backup
		key = PrefsSettingKey.ServerAddress.ToString();
		// The cached server list is used only on the EvroTix branch. On any other branch the
		// stored entry is deleted so it is not read later.
		if (PlayerPrefs.HasKey (key)) {
			if(IsNowBranch(BranchIdentifier.EvroTix)) {
				string address = PlayerPrefs.GetString (key);
				// The stored string is MiniJSON with three fields: a single login address, a login
				// backup address array and a game address array.
				Hashtable result = (Hashtable)MiniJSON.jsonDecode(address);
				string loginServerAddress = (string)result["nowLoginServerAddress"];
				NowBranchSetting.SetServerProvideLoginServerAddress(loginServerAddress);

				ArrayList loginAddress = (ArrayList)result["nowLoginServerBackupAddress"];
				List<string> theStore = new List<string>();
				// Each element is cast to string while copying, so a non-string entry throws here.
				if(loginAddress.Count > 0){
					foreach(string item in loginAddress){
						theStore.Add(item);
					}
				}

				string[] serverLoginAddress = theStore.ToArray();
				// Empty arrays leave the branch's existing backup addresses in place.
				if(serverLoginAddress.Length > 0){
					NowBranchSetting.SetServerProvideLoginServerBackupAddress(serverLoginAddress);
				}
				
				ArrayList gameAddress = (ArrayList)result["nowGameServerAddress"];
				theStore = new List<string>();
				if(gameAddress.Count > 0){
					foreach(string item in gameAddress){
						theStore.Add(item);
					}
				}
				
				string[] serverGameAddress = theStore.ToArray();
				if(serverGameAddress.Length > 0){
					NowBranchSetting.SetGameServerAddress(serverGameAddress);
				}
				// The retry count is one more than the number of game addresses. For example, two
				// stored addresses give 3 tries, and an empty list still gives 1.
				GS.SocketMaxRetryCount = serverGameAddress.Length + 1;
			}else{
				DeletPrefsSettings(PrefsSettingKey.ServerAddress);
			}
		}

		//Sign Recorder
		key = PrefsSettingKey.UserSignRecorder.ToString();
		if (PlayerPrefs.HasKey (key)) {
			string json = PlayerPrefs.GetString(key);
			// If the key is missing, an empty recorder is created and saved as JSON so the key
			// exists from then on.
			AllUserSignRecorder = JsonUtility.FromJson<UserSignRecorderList>(json);
		} else {
			AllUserSignRecorder = new UserSignRecorderList();
			SavePrefsSettings (PrefsSettingKey.UserSignRecorder, JsonUtility.ToJson(AllUserSignRecorder));
		}

		//Local Data
		key = PrefsSettingKey.SevenDialLocalData.ToString();
		if (PlayerPrefs.HasKey (key)) {
			string json = PlayerPrefs.GetString(key);
			SevenDialLocalData = JsonUtility.FromJson<SevenDialStorageInfo>(json);
		} else {
			// Without stored data, both versions start at 0. Later code that compares versions
			// will then treat any server version above 0 as newer.
			SevenDialLocalData = new SevenDialStorageInfo();
			SevenDialLocalData.dialVersion = 0;
			SevenDialLocalData.docVersion = 0;
		}

		key = PrefsSettingKey.NewVIPLocalData.ToString();
		if (PlayerPrefs.HasKey (key)) {
			string json = PlayerPrefs.GetString(key);
			VIPStorageInfo = JsonUtility.FromJson<NewVIPStorageInfo>(json);
		} else {
			VIPStorageInfo = new NewVIPStorageInfo();
			VIPStorageInfo.docVersion = 0;
			// An empty array rather than null, so code can read docData.Length without a null
			// check.
			VIPStorageInfo.docData = new string[0] {};
		}

		key = PrefsSettingKey.OfflineSalingLocalData.ToString();
		if (PlayerPrefs.HasKey (key)) {
			string json = PlayerPrefs.GetString(key);
			OfflineSalingLocalData = JsonUtility.FromJson<OfflineSalingStorageInfo>(json);
		} else {
			OfflineSalingLocalData = new OfflineSalingStorageInfo();
			// Only docVersion is reset here. Other fields keep their constructor defaults.
			OfflineSalingLocalData.docVersion = 0;
		}

		//PlayerPrefs GameDatabase

		if (IsNowBranch (BranchIdentifier.EvroTix) || 
			IsNowBranch (BranchIdentifier.Sollaren) && !DEBUG.DonotUpdateUserDatabase) {
			// The condition parses as EvroTix OR (Sollaren AND NOT DonotUpdateUserDatabase),
			// because && binds tighter than ||. So EvroTix always loads the cached database, and
			// Sollaren loads it only when that debug flag is off.
			Debug.Log ("[GAMECENTER] Setting Database With PlayerPrefs");
			key = PrefsSettingKey.PreDiamondCostCoin.ToString();
			if (PlayerPrefs.HasKey (key)) {
				PreDiamondCostCoin = PlayerPrefs.GetInt (key);
				// The cached diamond cost is kept in the static field and also pushed into the
				// branch setting.
				NowBranchSetting.SetPreDiamondCostCoin(PreDiamondCostCoin);
			}

			key = PrefsSettingKey.PvpInfoJSON.ToString();
			if (PlayerPrefs.HasKey (key)) {
				string result = PlayerPrefs.GetString (key);
				// Each cached JSON blob is passed as raw text to its GD setter, which parses it.
				GD.SetPvpInfo(result);
			}

			key = PrefsSettingKey.LotteryInfoJSON.ToString();
			if (PlayerPrefs.HasKey (key)) {
				string result = PlayerPrefs.GetString (key);
				GD.SetLotteryInfo(result);
			}

			key = PrefsSettingKey.BatteryUpgradeInfoJSON.ToString();
			if (PlayerPrefs.HasKey (key)) {
				string result = PlayerPrefs.GetString (key);
				GD.SetBatteryUpgradeInfo(result);
			}

			key = PrefsSettingKey.UserLevelInfoJSON.ToString();
			if (PlayerPrefs.HasKey (key)) {
				string result = PlayerPrefs.GetString (key);
				GD.SetUserLevelInfo(result);
			}

			key = PrefsSettingKey.UserLevelExp.ToString();
			if (PlayerPrefs.HasKey (key)) {
				string result = PlayerPrefs.GetString (key);
				GD.SetUserLevelExp(result);
			}

			key = PrefsSettingKey.VipInfoJSON.ToString();
			if (PlayerPrefs.HasKey (key)) {
				string result = PlayerPrefs.GetString (key);
				GD.SetVipInfo(result);
			}

			// Read-event state is kept per user id: each LocalEventStatus becomes one user id
			// mapped to the list of event ids that user has read.
			EventsReadedList = new Dictionary<string, List<string>>();
			key = PrefsSettingKey.LocalEventsReaded.ToString();
			if (PlayerPrefs.HasKey (key)) {
				string result = PlayerPrefs.GetString (key);
				LocalEventStatusList list = JsonUtility.FromJson<LocalEventStatusList>(result);
				foreach(LocalEventStatus status in list.list){
					List<string> eventsName = new List<string>();
					foreach(string eventId in status.eventsList){
						eventsName.Add(eventId);
					}
					EventsReadedList.Add(status.userId, eventsName);
				}
			}

			key = PrefsSettingKey.AllowSystemBroadcastInLobby.ToString();
			// The lobby broadcast flag can only be switched on here. If the key is missing or not
			// 1, IsWorldSpeakInLobby keeps its previous value.
			if (PlayerPrefs.HasKey (key) && PlayerPrefs.GetInt(key) == 1) {
				IsWorldSpeakInLobby = true;
			}

			key = PrefsSettingKey.NewbeeGiftList.ToString();
			if (PlayerPrefs.HasKey (key)) {
				string result = PlayerPrefs.GetString (key);
				NewbeeGiftList = JsonUtility.FromJson<LocalItemList>(result).list;
			}

			key = PrefsSettingKey.ItemInfoList.ToString();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString(key);
				// The stored array is converted to a list before it is assigned.
				GD.itemInfoes = Zalretec.Base.GetListFromArray<ItemInfo>(JsonUtility.FromJson<ItemInfoList>(json).list);

                // The cached item list is checked against the current iOS version number.
                // int.Parse throws if iosNowVersion is not an integer string.
                GD.CheckItemInfoList(int.Parse(NowBranchSetting.iosNowVersion));
			}

			key = PrefsSettingKey.WeaponViewInfoList.ToString();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString(key);
				GD.weaponViewInfoes = JsonUtility.FromJson<WeaponViewInfoList>(json).list;
			}

			key = PrefsSettingKey.PKSkillInfoList.ToString();
			if (PlayerPrefs.HasKey (key)) {
				string json = PlayerPrefs.GetString(key);
				GD.pkSkillInfoes = JsonUtility.FromJson<PKSkillInfoList>(json).list;
			}
		}

		//Auth For Sollaren
		if (IsNowBranch (BranchIdentifier.Sollaren)) {
			key = PrefsSettingKey.StoreUserAuth.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				Debug.Log ("[GAMECENTER] Has Local Auth Info.");
				string result = PlayerPrefs.GetString (key);
				// Stored SollaRen auth entries are read back here. GotSollaRenAuthLogin and
				// startSollaRenLogin write them through LocalUserAuth.GetString.
				LocalUserAuth.Init (result);
			}
		}

		if (IsNowBranch (BranchIdentifier.EvroTix)) {
			key = PrefsSettingKey.LoginNoticeVersion.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				// Each of these three keys is read only on the EvroTix branch and replaces the
				// in-memory value only when it is present.
				NowLoginNoticeVersion = PlayerPrefs.GetInt(key);
				Debug.Log ("[GAMECENTER] Has Login Notice. Version : " + NowLoginNoticeVersion);
			}

			key = PrefsSettingKey.MainDomain.ToString ();
			if (PlayerPrefs.HasKey (key)) {
				MainDomainName = PlayerPrefs.GetString(key);
				Debug.Log ("[GAMECENTER] Get Local Main Domain. Domain Name : " + MainDomainName);
			}

			key = PrefsSettingKey.WechatPublicService.ToString();
			if (PlayerPrefs.HasKey (key)) {
				NowBranchSetting.lobbySetting.bagBoxBottomText = PlayerPrefs.GetString(key);
				Debug.Log ("[GAMECENTER] Get Local Wechat Public Service Text. Bag Bottom Text : " + NowBranchSetting.lobbySetting.bagBoxBottomText);
			}
		}

		string storeUserName = PrefsSettingKey.StoreUserName.ToString();
		string storeUserPass = PrefsSettingKey.StoreUserPass.ToString();
		string isStoreUserInfo = PrefsSettingKey.IsStoreUserInfo.ToString();
		// Stored names and passwords are DES-encrypted with GS.LocalStorageMD5Key. A missing key
		// becomes null instead of an empty string.
		string userName = PlayerPrefs.HasKey (storeUserName) ? Zalretec.EncryptIssue.DesDecrypt (PlayerPrefs.GetString (storeUserName), GS.LocalStorageMD5Key) : null;
		string userPass = PlayerPrefs.HasKey (storeUserPass) ? Zalretec.EncryptIssue.DesDecrypt (PlayerPrefs.GetString (storeUserPass), GS.LocalStorageMD5Key) : null;
		bool isSaveUserInfo = PlayerPrefs.HasKey (isStoreUserInfo) ? PlayerPrefs.GetInt (isStoreUserInfo) == 1 : false;
		// Only the presence of these keys is recorded. Their values are not read here.
		IsStoredMid = PlayerPrefs.HasKey (PrefsSettingKey.StoreMid.ToString());
		IsStoredSid = PlayerPrefs.HasKey (PrefsSettingKey.StoreSid.ToString());

		// LocalUserInfo is created once and updated on later calls, so a second call keeps the
		// same object.
		if (LocalUserInfo == null) {
			LocalUserInfo = new StorageUserInfo();
		}
		LocalUserInfo.updateInfo (userName, userPass, isSaveUserInfo);

		// The log controller is created last, after all settings are loaded.
		LOG = new LogControl (DEBUG.IsWriteLogFile);
	}

	//Storage User Setting And Info
	public static void SavePrefsSettings(PrefsSettingKey settingKey, bool settingValue)
	{
		// true is stored as 1 and false as 0, matching the == 1 checks in GetPrefsSettings.
		PlayerPrefs.SetInt (settingKey.ToString (), settingValue ? 1 : 0);
	}
	public static void SavePrefsSettings(PrefsSettingKey settingKey, int settingValue)
	{
		PlayerPrefs.SetInt (settingKey.ToString (), settingValue);
	}
	public static void SavePrefsSettings(PrefsSettingKey settingKey, float settingValue)
	{
		PlayerPrefs.SetFloat (settingKey.ToString (), settingValue);
	}
	public static void SavePrefsSettings(PrefsSettingKey settingKey, string settingValue)
	{
		PlayerPrefs.SetString (settingKey.ToString (), settingValue);
	}

	public static void DeletPrefsSettings(PrefsSettingKey settingKey){
		// Checks that the key exists before deleting it, so deleting a missing key does nothing.
		if (PlayerPrefs.HasKey (settingKey.ToString ())) {
			PlayerPrefs.DeleteKey(settingKey.ToString ());
		}
	}

	//User Auto Login
	public static bool UserAutoLogin(){
		// Returns true only when a login attempt was actually started. Every case also needs the
		// EvroTix branch, so other branches always get false.
		if (!IsUserAutoLogin) return false;
		
		bool result = false;
		switch (UserAutoLoginType) { 
		case LoginPlatType.WeChat:
			if (IsNowBranch(BranchIdentifier.EvroTix)) {
				StartWechatLogin();
				result = true;
			}
			break;
		case LoginPlatType.QQ:
			if (IsNowBranch(BranchIdentifier.EvroTix)) {
				StartQQLogin();
				result = true;
			}
			break;
		case LoginPlatType.Visitor:
			if (IsNowBranch(BranchIdentifier.EvroTix)) {
				LoginUser ();
				result = true;
			}
			break;
		case LoginPlatType.EvroTix:
			if (IsNowBranch(BranchIdentifier.EvroTix)) {
				string storeUserName = PrefsSettingKey.StoreUserName.ToString();
				string storeUserPass = PrefsSettingKey.StoreUserPass.ToString();
				string userName = PlayerPrefs.HasKey (storeUserName) ? Zalretec.EncryptIssue.DesDecrypt (PlayerPrefs.GetString (storeUserName), GS.LocalStorageMD5Key) : null;
				string userPass = PlayerPrefs.HasKey (storeUserPass) ? Zalretec.EncryptIssue.DesDecrypt (PlayerPrefs.GetString (storeUserPass), GS.LocalStorageMD5Key) : null;
				// Login proceeds when at least one stored credential exists. If only one is
				// present, LoginUser gets a null and goes to its error path.
				if (!(userName == null && userPass == null)) {
					LoginUser(userName, userPass, LoginPlatType.EvroTix, true);
					result = true;
				}
			}
			break;
		}
		
		return result;
	}
	
	public static void SaveUserAutoLoginInfo()
	{
		// Saves the auto-login flag and the type chosen during the last login together, so
		// UserAutoLogin can replay that login on a later launch.
		SavePrefsSettings (PrefsSettingKey.IsUserAutoLogin, true);
		SavePrefsSettings (PrefsSettingKey.UserAutoLoginType, (int)UserAutoLoginType);
		IsUserAutoLogin = true;
	}
	
	public static void CancelUserAutoLoginInfo()
	{
		SavePrefsSettings (PrefsSettingKey.IsUserAutoLogin, false);
		IsUserAutoLogin = false;
	}

	public static void LoginUser(string name, string password, LoginPlatType loginType = LoginPlatType.EvroTix, bool saveLoginInfo = false)
	{
		// A null name or password skips all storage and login work and reports a system error on
		// the login server channel.
		if (name != null && password != null) {
			// Visitors never have their UDID-based credentials written to PlayerPrefs.
			if(loginType != LoginPlatType.Visitor){
				//Record User Name And Pass
				SavePrefsSettings (PrefsSettingKey.IsStoreUserInfo, saveLoginInfo);
				// The IsStoreUserInfo flag is always written, but name and password are only
				// written, encrypted, when the caller asks for them to be saved.
				if (saveLoginInfo) {
					SavePrefsSettings (PrefsSettingKey.StoreUserName, Zalretec.EncryptIssue.DesEncrypt (name, GS.LocalStorageMD5Key));
					SavePrefsSettings (PrefsSettingKey.StoreUserPass, Zalretec.EncryptIssue.DesEncrypt (password, GS.LocalStorageMD5Key));
				}
				
				LocalUserInfo.updateInfo (name, password, saveLoginInfo);
			}

			// Only the EvroTix branch starts a network login from here. Other branches stop after
			// the local updates above.
			switch(NowBranchSetting.type){
			case BranchIdentifier.EvroTix:
				// During an auto-login the saved UserAutoLoginType is kept. A manual login instead
				// records the type used, and decides whether that login should be saved as the
				// auto-login.
				if(IsUserAutoLogin){
					IsUserAutoLoginProgress = true;
				}else{
					bool isNeedToSaveInfo = false;
					// For example, an EvroTix login with saveLoginInfo true sets the flag, a
					// visitor login always sets it, and other types leave it false.
					if(loginType == LoginPlatType.EvroTix && saveLoginInfo)
						isNeedToSaveInfo = true;
					if(loginType == LoginPlatType.Visitor)
						isNeedToSaveInfo = true;
					
					IsNeedToSaveAutoLoginInfo = isNeedToSaveInfo;
					
					IsUserAutoLoginProgress = false;
					UserAutoLoginType = loginType;
				}

				// Credentials are staged on SystemConnectionStatus before the login worker starts,
				// so the worker picks them up.
				SystemConnectionStatus.actionEvroTixLogin (name, password, loginType, null);
				GameCenterLoginWorker.StartLogin();
				break;
			}
		} else {
			UserOnErrorRespones(NetMessageType.LoginServer, ErrorDefine.SYSTEM, true);
		}
	}

	public static void LoginUser()
	{
		//Get UDID
		string udid = GetUDID ();
		
		// A visitor login sends the device UDID as the name and a fixed password string, using the
		// platform type the branch setting maps to visitor logins.
		LoginUser (
			udid,
			"LocalLogin",
			NowBranchSetting.GetLoginPlatType(BranchLoginType.Visitor)
		);
	}

	public static void LoginUserWithSMS(string phoneNumber, string phoneCode) 
	{
		// SMS login sends the phone number and code as the credentials. It leaves the auto-login
		// flags unchanged.
		SystemConnectionStatus.actionEvroTixLogin (phoneNumber, phoneCode, LoginPlatType.SMS, null);
		GameCenterLoginWorker.StartLogin ();
	}

	public static void LoginUserWithWX(string openId, string token, string nickName)
	{
		if(IsUserAutoLogin){
			IsUserAutoLoginProgress = true;
		}else{
			// Only the original fork marks a WeChat login to be saved for auto-login.
			IsNeedToSaveAutoLoginInfo = IsNowFork(ForkIdentifier.OriginalVersion) ? true : false;
			
			IsUserAutoLoginProgress = false;

			// The branch decides which WeChat platform type is recorded, and that same type is
			// sent in the login request below.
			switch(NowBranchSetting.type){
			case BranchIdentifier.EvroTix:
				UserAutoLoginType = LoginPlatType.WeChat;
				break;
			case BranchIdentifier.Sollaren:
				UserAutoLoginType = LoginPlatType.SollaRenWeChat;
				break;
			default:
				UserAutoLoginType = LoginPlatType.WeChat;
				break;
			}
		}
		
		SystemConnectionStatus.actionEvroTixLogin (openId, token, UserAutoLoginType, nickName);
		GameCenterLoginWorker.StartLogin ();
	}

	public static void LoginUserWithQQ(string openId, string token, string nickName)
	{
		if(IsUserAutoLogin){
			IsUserAutoLoginProgress = true;
		}else{
			// A manual QQ login is always marked to be saved for auto-login.
			IsNeedToSaveAutoLoginInfo = true;
			
			IsUserAutoLoginProgress = false;
			
			UserAutoLoginType = LoginPlatType.QQ;
		}

		// The platform type is always QQ here, even during an auto-login.
		SystemConnectionStatus.actionEvroTixLogin (openId, token, LoginPlatType.QQ, nickName);
		GameCenterLoginWorker.StartLogin ();
	}

	public static void LoginUserWithFork(string openId, string token, string nickName)
	{
		// The login type comes from the current fork's settings. The auto-login flags are not
		// touched.
		SystemConnectionStatus.actionEvroTixLogin (openId, token, NowForkInfo.loginType, nickName);
		GameCenterLoginWorker.StartLogin ();
	}

	public static void onEvroTixUserGetForkAuth()
	{
		//Set On BackStageAction For Android
		IsOnBackStageAction = true;
		
		//Setting TimeOut Before Login
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.ForkAuth);
		
		//Pass Infos To Android For Get Auth
		CallAnroid ("ForkGetAuth", null);
	}

	/// <summary>
	/// Marks that the app is waiting on a background action and starts a 120-unit timeout, then
	/// asks Android for WeChat auth. The result comes back through UserOnWechatAuthResult.
	/// </summary>
	public static void onEvroTixUserGetWeChatAuth()
	{
		//Set On BackStageAction For Android
		IsOnBackStageAction = true;
		
		//Setting TimeOut Before Login
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.WechatAuth);
		
		//Pass Infos To Android For Get Auth
		CallAnroid ("WeChatGetAuth", null);
	}

	public static void onEvroTixUserGetQQAuth()
	{
		//Set On BackStageAction For Android
		IsOnBackStageAction = true;
		
		//Setting TimeOut Before Login
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.QQAuth);
		
		//Pass Infos To Android For Get Auth
		CallAnroid ("QQGetAuth", null);
	}

	public static void StartWechatLogin()
	{
		// Sollaren has its own handler. Every other branch uses the EvroTix handler.
		switch (NowBranchSetting.type) {
		case BranchIdentifier.EvroTix:
			onEvroTixUserGetWeChatAuth();
			break;
		case BranchIdentifier.Sollaren:
			onSollarenUserGetWeChatAuth();
			break;
		default:
			onEvroTixUserGetWeChatAuth();
			break;
		}
	}

	public static void StartQQLogin()
	{
		switch (NowBranchSetting.type) {
		case BranchIdentifier.EvroTix:
			onEvroTixUserGetQQAuth();
			break;
		default:
			onEvroTixUserGetQQAuth();
			break;
		}
	}

	public static void StartForkLogin()
	{
		// Forks that allow guest login skip the auth step and log in as a visitor with the stored
		// UDID, using the fork type name as the password.
		if(NowForkInfo.isUsingGuestLogin){
			LoginUser(
				SystemConnectionStatus.storeUDID, 
				NowForkInfo.type.ToString(), 
				LoginPlatType.Visitor
			);
		}else{
			onEvroTixUserGetForkAuth();
		}
	}

	public static void onSollarenUserGetWeChatAuth()
	{
		//Set On BackStageAction For Android
		IsOnBackStageAction = true;

		//Setting TimeOut Before Login
		SystemConnectionStatus.triggerSetTimeOut(120, SystemTimeOutIssue.WechatAuth);
		
		//Pass Infos To Android For Get Auth
		CallAnroid ("WeChatGetAuth", null);
	}
	
	public static void StartSollaRenLogin(LoginPlatType loginType = LoginPlatType.SollaRenVisitor)
	{
		switch(loginType){
		case LoginPlatType.SollaRenVisitor:
			// A SollaRen visitor login needs no prior auth and goes straight to the login worker
			// with the stored UDID.
			SystemConnectionStatus.actionSollaRenAuthLogin(
				LoginPlatType.SollaRenVisitor,
				SystemConnectionStatus.storeUDID,
				"SollaRenLocal",
				string.Empty
			);
			GameCenterLoginWorker.StartLogin ();
			break;
		case LoginPlatType.SollaRenQQ:
			startSollaRenLogin(loginType);
			break;
		case LoginPlatType.SollaRenWeibo:
			startSollaRenLogin(loginType);
			break;
		case LoginPlatType.SollaRenWeChat:
			// SollaRen WeChat only starts the worker. The auth must already be staged, for example
			// by LoginUserWithWX.
			GameCenterLoginWorker.StartLogin ();
			break;
		}
	}

	static void startSollaRenLogin(LoginPlatType loginType){
		// A stored auth that has not expired is reused directly. An expired one triggers a new
		// auth request, and the stale entry is removed and the updated set saved.
		if (LocalUserAuth.IsHaveAuth ((int)loginType)) {
			LocalAuthInfo item = LocalUserAuth.GetAuthInfo ((int)loginType);

			if (!item.IsOverExpire ()) {
				SystemConnectionStatus.actionSollaRenAuthLogin (item);
				GameCenterLoginWorker.StartLogin ();
			} else {
				SystemConnectionStatus.actionSollaRenGetAuth (loginType);
				// Requests a new auth over HTTP with a value of 5000. The login only continues
				// once that auth is obtained.
				GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.SollaRenGetAuth, 5000);

				LocalUserAuth.RemoveAuthInfo ((int)loginType);
				SavePrefsSettings (PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString ());
			}
		} else {
			SystemConnectionStatus.actionSollaRenGetAuth (loginType);
			GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.SollaRenGetAuth, 5000);
		}
	}

	public static void CancelSollaRenLogin(){
		WINDOW.LoadingEnd ();
		// Closes the loading window and sets a flag that other code can check to drop a SollaRen
		// login already in progress.
		UserCancelSollaRenLogin = true;
	}

	public static void GotSollaRenAuthLogin(LocalAuthInfo info){
		// The full auth set is saved again after each addition, so the stored string always
		// matches LocalUserAuth.
		LocalUserAuth.AddAuthInfo (info);
		SavePrefsSettings (PrefsSettingKey.StoreUserAuth, LocalUserAuth.GetString ());
	}

	public static void ResetForkAuth()
	{
		Debug.Log ("[GAMECENTER] Reset Fork Auth Info!");
		
		// Both fork settings are checked on their own, so a reset can return to the login scene,
		// notify Android, do both, or do neither.
		if(NowForkInfo.resetAuthGoLogin){
			GotoLoginScene (true);
		}

		if (NowForkInfo.resetAuthCallFunc) {
			CallAnroid("ForkResetAuth", null);
		}
	}

	public static void NotifyForkLoginReady()
	{
		CallAnroid ("ForkLoginReady", null);
	}

	public static void UserOnWechatAuthResult(string json)
	{
		try{
			// Android sends the result as JSON. A parse failure is reported as a WeChat auth
			// failure instead of being thrown.
			AndroidTransWeChatAuthResultInfo info = JsonUtility.FromJson<AndroidTransWeChatAuthResultInfo> (json);
			UserOnWechatAuthResult(info);
		}catch(System.Exception e){
			Debug.Log ("[GAMECENTER] Get Message :: WeChat Auth :: JSON Error :" + e.ToString ());
			UserOnErrorRespones(NetMessageType.WeChatAuth, DD.GetErrorText(ErrorDefine.WECHAT_AUTH_FAIL));
		}
	}

	public static void UserOnQQAuthResult(string json)
	{
		try{
			// QQ results use the same shape as WeChat auth results.
			AndroidTransWeChatAuthResultInfo info = JsonUtility.FromJson<AndroidTransWeChatAuthResultInfo> (json);
			UserOnQQAuthResult (info);
		}catch(System.Exception e){
			Debug.Log ("[GAMECENTER] Get Message :: QQ Auth :: JSON Error :" + e.ToString ());
			UserOnErrorRespones(NetMessageType.QQAuth, DD.GetErrorText(ErrorDefine.QQ_AUTH_FAIL));
		}
	}

	public static void UserOnForkAuthResult(string json)
	{
		try{
			// Fork auth results use the same shape as well, and a parse failure is reported under
			// the fork auth error.
			AndroidTransWeChatAuthResultInfo info = JsonUtility.FromJson<AndroidTransWeChatAuthResultInfo> (json);
			UserOnForkAuthResult (info);
		}catch(System.Exception e){
			Debug.Log ("[GAMECENTER] Get Message :: Fork Auth :: JSON Error :" + e.ToString ());
			UserOnErrorRespones(NetMessageType.ForkAuth, DD.GetErrorText(ErrorDefine.FORK_AUTH_FAIL));
		}
	}

	public static void NotifyForkUserInfo(string userInfo)
	{
		CallAnroid ("ForkUserInfo", userInfo);
	}

	public static void NotifyUserId(string puid)
	{
		CallAnroid ("NotifyLoginUserId", puid);
	}

	public static void UserOnWebPayMoneyResult(string json)
	{
		try{
			// A web payment result is parsed into WebTransActionResult and passed to the overload
			// for that type.
			WebTransActionResult result = JsonUtility.FromJson<WebTransActionResult>(json);
			UserOnPayMoneyResult(result);
		}catch(System.Exception e){
			Debug.Log ("[GAMECENTER] Get Message :: Web Charge :: JSON Error :" + e.ToString ());
			UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_FAIL));
		}
	}

	public static void UserOnTencentPayMoneyResult(string json)
	{
		// The raw payment JSON is sent for a server check over HTTP, without being parsed on this
		// side.
		SystemConnectionStatus.actionEvroTixTencentPayMoney (json);
		GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.EvroTixTencentCheck, 5000);
	}

	public static void UserOnTencentPayMoneyRecharge()
	{
		Debug.Log ("[GAMECENTER] EvroTix Charge Called From Server to Recharge!");
		// The server asks for a recharge, which is passed on to Android with no extra data.
		CallAnroid ("EvroTixChargeMoneyForkRecharge", null);
	}

	public static void UserOnPayMoneyResult(string json)
	{
		try{
			// This overload takes Android payment JSON. Web and Android results report parse
			// failures with the same PAY_MONEY_FAIL text.
			AndroidTransActionResult result = JsonUtility.FromJson<AndroidTransActionResult>(json);
			UserOnPayMoneyResult(result);
		}catch(System.Exception e){
			Debug.Log ("[GAMECENTER] Get Message :: Pay Money Result :: JSON Error :" + e.ToString ());
			UserOnErrorRespones(NetMessageType.Buy, DD.GetErrorText(ErrorDefine.PAY_MONEY_FAIL));
		}
	}
}
