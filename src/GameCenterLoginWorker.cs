/*
 * Runs the lobby login as a polled state machine. OnInit builds the login and game server lists,
 * their retry limits, the login-notice handler and one FlowState per GameCenterLoginStatus. After
 * that, OnUpdate runs the FlowState stored under workerState each time it is called. Inside this
 * class, states change through setState, which is called from the state delegates and from public
 * callbacks such as OnLoginSuccess, OnLoginFail, OnSocketFail and OnUserInfoFail. The usual path
 * is Entrance, CheckVersion, LoginNotice, LoginPrepare, LoginUser, ConnectUser and GetUserInfo,
 * and failures fall back to LoginInterface or SmsLoginInterface. All state is static flags and
 * counters shared by the delegates and callbacks, so OnInit must run before OnUpdate or any
 * setState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using DG.Tweening;

// 大厅登入流程
public class GameCenterLoginWorker 
{	
	#region Inits

	// 轮询登入流程物件是否已经初始化
	public static bool isInit;
	// 轮询登入流程物件目前状态
	public static GameCenterLoginStatus workerState;
	// 版本检查与登入公告状态
	private static bool isCheckVersionPassed;
	/// <summary>
	/// Set from bit 0 of the notice's newFlag. While true, LoginPrepare skips automatic login and
	/// shows the login interface instead.
	/// </summary>
	private static bool isLoginNoticeForbidAutoLogin;
	/// <summary>
	/// LoginNotice's completion test. Both the notice handler and OnLoginNoticeError set it to
	/// true.
	/// </summary>
	private static bool isLoginNoticeGot;
	// 登入服务器状态
	private static int loginServerFaileCount;
	/// <summary>
	/// LoginUser ends on this, on isLoginFailMaxCount, on isLoginNeedSmsLogin or on
	/// isLoginFatalFail.
	/// </summary>
	public static bool isLoginSuccessed;
	/// <summary>
	/// Allows one HTTP login request per attempt. OnLoginFail clears it so the polling step sends
	/// the next try.
	/// </summary>
	public static bool isSentLoginRequest;
	/// <summary>
	/// The primary address comes first and any backups follow. getLoginServer indexes this array
	/// with the failure count.
	/// </summary>
	private static string[] loginServerList;
	private static bool isLoginFailMaxCount;
	private static bool isLoginNeedSmsLogin;
	private static bool isLoginFatalFail;
	// 游戏服务器 Socket 状态
	private static int socketServerFailCount;
	/// <summary>
	/// Allows one connection attempt per try. OnSocketFail clears it to start the next one.
	/// </summary>
	private static bool isSentSocketPostMessage;
	private static bool isSocketFailMaxCount;
	/// <summary>
	/// Sum of Time.deltaTime since the current connection attempt began, compared against
	/// socketTimeoutLength.
	/// </summary>
	private static float socketTimeoutCounter;
	private static string[] socketServerList;
	// 用户资讯状态
	private static float userInfoTimeoutCounter;
	private static bool isUserInfoFail;
	private static bool isUserInfoFatelError;
	// 授权与身份验证状态
	private static bool isSentQueryAuth;
	private static bool isAuthAuthorized;
	private static bool isAuthFatalError;
	private static bool isIdVerifyPassed;
	// 轮询登入更新参数
	private static int loginMaxRetryCount = 1;
	/// <summary>
	/// The initial values of these limits are replaced in OnInit once the server lists are known.
	/// </summary>
	private static int socketMaxRetryCount = 2;
	private static float socketTimeoutLength = 5.5f;
	/// <summary>
	/// GetUserInfo stops retrying once the game-server blacklist holds at least this many hosts.
	/// </summary>
	private static int socketBlackServeraMaxCount = 1;
	private static float userInfoTimeoutLength = 5.5f;
	// 轮询登入状态池
	private static Dictionary<GameCenterLoginStatus, FlowState> stateList;
	// 轮询登入品牌特定调整轻启动
	private static Dictionary<string, bool> branchStateList;

	#endregion

	#region Game Center Update 
	/// <summary>
	/// 当前登入流程更新动作
	/// </summary>
	public static void OnUpdate()
	{
		// A status with no registered FlowState does nothing. stateList is null until OnInit has
		// run.
		if (stateList.ContainsKey(workerState)) 
		{ 
			stateList[workerState].OnExecuteState ();
		}
	}
	#endregion
	
	#region Game Center Init
	/// <summary> 
	/// 流程前置资样初始化
	/// </summary>
	public static void OnInit()
	{
		// A repeat call keeps the lists, handler and states from the first call and only restarts
		// the flow at Entrance.
		if (isInit) 
		{ 
			Debug.Log ("[GAMECENTER] [LOGINWORKER] Pass Login Worker Init!");

			setState (GameCenterLoginStatus.Entrance);

			return;
		}

		Debug.Log ("[GAMECENTER] [LOGINWORKER] Start Login Worker Init!");

		#region Create Login Server List

		// 初始为尚未通过版本检查
		isCheckVersionPassed = false;
		
		// 初始为允许自动登入
		isLoginNoticeForbidAutoLogin = false;

		// 建立登入服务器清单
		List<string> loginServerTempList = new List<string>();

		// 添加主要目前登入服务器
		loginServerTempList.Add (GameCenter.NowBranchSetting.GetServerAddress ());

		// 根据品牌添加服务器清单
		if (GameCenter.NowBranchSetting.nowLoginServerBackupAddress != null && GameCenter.NowBranchSetting.nowLoginServerBackupAddress.Length > 0 &&
			GameCenter.NowBranchSetting.activeServerType == BranchServerType.PublicServer) 
		{ 
			// Backups are used only for public servers with a non-empty backup array; otherwise
			// the list has just the primary.
			foreach (string address in GameCenter.NowBranchSetting.nowLoginServerBackupAddress) { 
				loginServerTempList.Add (address);
			}
		}

		// 转换成静态登入服务器清单内容
		loginServerList = loginServerTempList.ToArray ();

		// 更新保证重复 2 次的失败上限
		loginMaxRetryCount = loginServerList.Length * 2;

		// 根据品牌添加 Or 不允许链接 Game 服务器 Socket
		if (GameCenter.NowBranchSetting.activeServerType == BranchServerType.PublicServer) 
		{ 
			// A null game-server array becomes empty, so socketServerList.Length is always safe to
			// read.
			socketServerList = GameCenter.NowBranchSetting.nowGameServerAddress != null ? 
				GameCenter.NowBranchSetting.nowGameServerAddress : new string[0];
		} 
		else 
		{ 
			socketServerList = new string[0];
		}

		// 更新保证 1 + 1 次 + N 个服务器的失败上限
		socketMaxRetryCount = 2 + socketServerList.Length;
		// Example: with 3 game servers, sockets get 5 failures and the blacklist threshold is 3.
		// With none, the values are 2 and 1.
		socketBlackServeraMaxCount = socketServerList.Length == 0 ? 1 : socketServerList.Length;

		#endregion

		#region Notifier Listener

		// Login Notice 启动时通知器
		GameCenterHttpWorker.onLoginNotice = delegate(string response) 
		{
			// 是否要显示登入公告
			bool isShowNotice = false;
			string noticeContent = string.Empty;
			
			// 解析登入公告回传资料
			Hashtable receivedHash = (Hashtable)MiniJSON.jsonDecode (response);
			// A missing "flag" key gives null, which Convert.ToInt32 turns into 0, so no notice is
			// shown.
			int noticeFlag = Convert.ToInt32 (receivedHash ["flag"]);

			// 测试是否是要显示登入公告
			if (noticeFlag == 1) 
			{
				noticeContent 		= (string)receivedHash ["content"];
				int isShowCount 	= Convert.ToInt32 (receivedHash ["showCount"]);
				int versionCount 	= Convert.ToInt32 (receivedHash ["version"]);
				if (receivedHash.ContainsKey ("newFlag")) 
				{ 
					int newFlag = Convert.ToInt32 (receivedHash["newFlag"]);
					// Only the lowest bit of newFlag is read here.
					bool[] newFlagToBinary = toBinarySystem (newFlag);
					// 禁止登入公告自动登入
					isLoginNoticeForbidAutoLogin = newFlagToBinary[0];
				}

				// 查看开启公告次数 和 公告版本来准备是否显示公告
				if (versionCount == GameCenter.NowLoginNoticeVersion) 
				{ 
					// For the version already stored, the notice shows again unless showCount is
					// 1.
					if (isShowCount != 1) { 
						isShowNotice = true;
					}
				} 
				else if (versionCount > GameCenter.NowLoginNoticeVersion) 
				{ 
					// A newer version is stored and always shown. An older version shows nothing.
					GameCenter.NowLoginNoticeVersion = versionCount;

					GameCenter.SavePrefsSettings (PrefsSettingKey.LoginNoticeVersion, versionCount);

					isShowNotice = true;
				}
			}

			// 登入公告成功回传相对应的动作
			if (isShowNotice) 
			{ 
				GameCenter.ALERT.CreatUrgentNotice (noticeContent, null, GameCenter.DD.GetText("T_LoginNotice"), "确定", "取消", null);
			}

			// 轮询登入流程执行登入准备状态
			setState (GameCenterLoginStatus.LoginPrepare);
			// The flag is set after the switch to LoginPrepare. Either way the flow leaves
			// LoginNotice once the response has been handled.
			isLoginNoticeGot = true;
		};

		#endregion

		// 添加登入流程品牌特定调整
		addBranchWithState (BranchIdentifier.EvroTix, 	GameCenterLoginStatus.CheckVersion);
		addBranchWithState (BranchIdentifier.EvroTix, 	GameCenterLoginStatus.LoginNotice);
		addBranchWithState (BranchIdentifier.EvroTix, 	GameCenterLoginStatus.PcPrepare);

		#region Create Login Stat List

		// Each FlowState gets up to four delegates. Judging by their bodies, they are an entry
		// action, a completion test, a repeated step and a completion action.
		stateList = new Dictionary<GameCenterLoginStatus, FlowState> ();

		// 开始切换到检查版本
		stateList.Add (GameCenterLoginStatus.Entrance, new FlowState (
			delegate() {
				Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker @ Entrance!");
				
				// 进行不需要再进行版本检查的推进
				if (isCheckVersionPassed) 
				{ 
					// Once the version has passed, PK and master logins go straight to
					// LoginPrepare and skip the login notice.
					if (GameCenter.IsUserPKLogin || GameCenter.IsUserPKReturnLogin || GameCenter.IsUserMasterLogin || GameCenter.IsUserMasterReturnLogin) 
					{ 
						setState (GameCenterLoginStatus.LoginPrepare);
					} 
					else 
					{
						setState (GameCenterLoginStatus.LoginNotice);
					}
				}
				else 
				{ 
					setState (GameCenterLoginStatus.CheckVersion);
				}
			},
			delegate() {
				return true;
			},
			null, 
			null
		));

		// 进入 Idle
		stateList.Add (GameCenterLoginStatus.Idle, new FlowState (
			null,
			null, 
			null, 
			null
		));

		// 检查各品牌版本 
		stateList.Add (GameCenterLoginStatus.CheckVersion, new FlowState (
			delegate() {
				Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker @ Check Version!");

				// Branches that are not registered skip the version check.
				if (!isBranchWithState (GameCenter.NowBranchSetting.type, GameCenterLoginStatus.CheckVersion)) 
				{ 
					setState (GameCenterLoginStatus.LoginNotice);
					return;
				}

				if (GameCenter.DEBUG.IsTestCommandLineLogin) 
				{ 
					// If the command-line start throws, the error is logged and no setState
					// follows, so the worker stays in CheckVersion.
					try
					{ 
						GameCenter.SystemConnectionStatus.triggerStartWithCommandLineArgs (GameCenter.DEBUG.commandLineArgs);
						setState (GameCenterLoginStatus.LoginNotice);
					}
					catch(Exception e)
					{ 
						Debug.Log ("[GAMECONTROL] Base64 Decode Fail! :: " + e.ToString ());
					}
					return;
				}

				// Both versions must be integer strings; int.Parse throws FormatException
				// otherwise. Example: "105" against "104" counts as outdated.
				int serverVresion = int.Parse (GameCenter.NewGameVersion);
				int nowVersion 	  = int.Parse (GameCenter.NowGameVersion);

				Debug.Log ("[GAMECONTROL] Check Version! Version Now : " + nowVersion + " Version New : " + serverVresion);

				// Idle stops the flow, and the warning box quits the application when confirmed.
				if (serverVresion > nowVersion) 
				{ 
					setState (GameCenterLoginStatus.Idle);

					GameCenter.ALERT.CreatWarningBox (GameCenter.DD.GetText("S_LessVersion"), delegate() 
					{
						Application.Quit ();
					}, GameCenter.DD.GetText ("T_NormalAlert"), "确定");
				} 
				else 
				{ 
					setState (GameCenterLoginStatus.LoginNotice);
				}
			},
			delegate() {
				return true;
			},
			null, 
			delegate() {
				// 结束版本检查成功 防止再次检查
				isCheckVersionPassed = true;
			}
		));

		// 检查不确定的 PC 登入
		stateList.Add (GameCenterLoginStatus.PcPrepare, new FlowState (
			delegate() {
				Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker @ PC Prepare!");
				
				// Both outcomes lead to LoginNotice.
				if (!isBranchWithState (GameCenter.NowBranchSetting.type, GameCenterLoginStatus.PcPrepare)) 
				{ 
					setState (GameCenterLoginStatus.LoginNotice);
					return;
				}

				setState (GameCenterLoginStatus.LoginNotice);
			},
			delegate() {
				return true;
			},
			null, 
			null
		));
		
		// 检查各品牌登入通知 
		stateList.Add (GameCenterLoginStatus.LoginNotice, new FlowState (
			delegate() {

				// 有指定要登入特定大厅时 禁止获取登入公告
				if (GameCenter.IsUserPKLogin || GameCenter.IsUserPKReturnLogin || GameCenter.IsUserMasterLogin || GameCenter.IsUserMasterReturnLogin) 
				{ 
					setState (GameCenterLoginStatus.LoginPrepare);
					return;
				}

				Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker @ Login Notice!");

				// 初始化登入公告参数
				isLoginNoticeForbidAutoLogin = false;
				isLoginNoticeGot = false;

				// 检查品牌是否要登入公告任务或登入公告开关关闭 直接跳过准备登入服务器
				if (!isBranchWithState (GameCenter.NowBranchSetting.type, GameCenterLoginStatus.LoginNotice) || !GameCenter.IsActiveLoginNotice) 
				{ 
					// The notice is skipped for unregistered branches or when the notice switch is
					// off.
					Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker Passed Login Notice!");

					setState (GameCenterLoginStatus.LoginPrepare);
					return;
				}

				// 开启登入公告轮询
				GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.EvroTixLoginNotice, 5000);
			},
			delegate() {
				// Stays true only until the next LoginNotice entry resets it.
				return isLoginNoticeGot;
			},
			null, 
			null
		));
		
		// 检查登入流程的前置
		stateList.Add (GameCenterLoginStatus.LoginPrepare, new FlowState (
			delegate() {
				Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker @ Login Prepare!");

				// 清空登入提示
				if (!GameCenter.IsPassedLoginScene) { 
					GameCenter.UILOGIN.SetLoginTip (string.Empty);
				}

				// 优先登入PVP
				if (GameCenter.IsUserPKLogin || GameCenter.IsUserPKReturnLogin || GameCenter.IsUserMasterLogin || GameCenter.IsUserMasterReturnLogin) 
				{ 
					// In that branch, PK and master logins go through StartSollaRenLogin with the
					// stored platform type, not through the LoginUser state.
					if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren)) 
					{ 
						GameCenter.StartSollaRenLogin (GameCenter.SystemConnectionStatus.storePlatType);
					} 
					else 
					{
						setState (GameCenterLoginStatus.LoginUser);
					}
					return;
				}
				else if (GameCenter.DEBUG.IsTestCommandLineLogin) 
				{ 
					setState (GameCenterLoginStatus.LoginUser);

					if (!GameCenter.IsPassedLoginScene) { 
						GameCenter.UILOGIN.SetLoginTip (GameCenter.DD.GetText ("S_Login_PC"));
					}
					return;
				}
				else if (GameCenter.IsNowBranch (BranchIdentifier.Sollaren) && GameCenter.NowFiliationInfo.isAutoGuestLogin) 
				{ 
					if (!GameCenter.IsPassedLoginScene) { 
						GameCenter.UILOGIN.SetLoginTip (GameCenter.DD.GetText ("S_Login_Auto"));
					}
					
					GameCenter.StartSollaRenLogin (LoginPlatType.SollaRenVisitor);
					return;
				}
				else if (GameCenter.IsUserAutoLogin && !isLoginNoticeForbidAutoLogin && GameCenter.UserAutoLogin ()) 
				{ 
					// UserAutoLogin is called only when auto login is enabled and the notice
					// allows it. Because of short-circuiting, when it returns false the login
					// interface is shown and no call is lost.
					if (!GameCenter.IsPassedLoginScene) { 
						GameCenter.UILOGIN.SetLoginTip (GameCenter.DD.GetText ("S_Login_Auto"));
					}
				} 
				else 
				{
					setState (GameCenterLoginStatus.LoginInterface);
				}
			},
			delegate() {
				// This test never completes the state. It is left only through a setState from its
				// entry, or later from callers such as StartLogin.
				return false;
			},
			null, 
			null
		));

		// 设置登入界面
		stateList.Add (GameCenterLoginStatus.LoginInterface, new FlowState (
			delegate() {
				Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker @ Login Interface!");

				if (!GameCenter.IsPassedLoginScene) {
					GameCenter.WINDOW.LoadingEnd ();
				}
				if (!GameCenter.IsPassedLoginScene) { 
					GameCenter.UILOGIN.SetLoginTip (string.Empty);
				}
				if (!GameCenter.IsPassedLoginScene) { 
					GameCenter.UILOGIN.ShowLogin ();
				}

				// 重置黑名单
				GameCenter.GameServerBlackList = new string[0];

				// 通知登入就绪
				Debug.Log ("[GAMECENTER] Notify Fork Login Ready!");
				// The blacklist reset and the ready notice happen even after the login scene has
				// passed; only the UI calls are skipped.
				GameCenter.NotifyForkLoginReady ();
				
				setState (GameCenterLoginStatus.Idle);
			},
			delegate() {
				return true;
			}, 
			null, 
			null
		));

		// 设置 SMS 验证登入界面
		stateList.Add (GameCenterLoginStatus.SmsLoginInterface, new FlowState (
			delegate() {
				Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker @ SMS Login Interface!");

				// Unlike the other UI calls, LoadingEnd runs whatever the login-scene status. The
				// SMS window's callback goes back to LoginInterface.
				GameCenter.WINDOW.LoadingEnd ();
				if (!GameCenter.IsPassedLoginScene) { 
					GameCenter.UILOGIN.ShowSMSLogin (delegate() { 
						setState (GameCenterLoginStatus.LoginInterface);
					});
				}
			}, 
			null,
			null, 
			null
		));
		
		// 发送请求 Http Login 服务器 Ready for 403 Retry
		stateList.Add (GameCenterLoginStatus.LoginUser, new FlowState (
			delegate() {
				Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker @ Login Http Server!");

				// These are the flags that the completion test and the polling step read, cleared
				// for a fresh round of attempts.
				isLoginSuccessed 	 	= false;
				isLoginFailMaxCount 	= false;
				isSentLoginRequest 	 	= false;
				isLoginNeedSmsLogin  	= false;
				isLoginFatalFail		= false;
				loginServerFaileCount 	= 0;
			},
			delegate() {
				// The test ends on the first flag that is set. The completion action below checks
				// success first, then the failure limit, then a fatal failure, then SMS.
				return isLoginSuccessed || isLoginFailMaxCount || isLoginNeedSmsLogin || isLoginFatalFail;
			},
			delegate() {
				// The request is sent once. Whatever the request type, only OnLoginFail clearing
				// this flag causes another send.
				if (!isSentLoginRequest) 
				{ 
					isSentLoginRequest = true;
					
					Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker # Login Try # " + loginServerFaileCount + " @ " + GetLoginServer());

					// PC 测试模式
					if (GameCenter.DEBUG.IsTestCommandLineLogin) 
					{ 
						GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.LoginPC, 5000);
					}
					else 
					{
						GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.Login, 5000);
					}
				}
			}, 
			delegate() {
				if (isLoginSuccessed) 
				{ 
					setState (GameCenterLoginStatus.ConnectUser);
				} 
				else if (isLoginFailMaxCount) 
				{ 
					GameCenter.UserOnErrorRespones (GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText (ErrorDefine.LOGIN_SERVER_DOWN));
					setState (GameCenterLoginStatus.LoginInterface);
				}
				else if (isLoginFatalFail) 
				{ 
					setState (GameCenterLoginStatus.LoginInterface);
				}
				else if (isLoginNeedSmsLogin) 
				{ 
					// Cleared before the switch, because the ConnectUser and GetUserInfo tests
					// also check this flag.
					isLoginNeedSmsLogin = false;
					setState (GameCenterLoginStatus.SmsLoginInterface);
				}
			}
		));

		// 发送请求 Socket Login 服务器 Ready for 403 Retry
		stateList.Add (GameCenterLoginStatus.ConnectUser, new FlowState (
			delegate() {
				Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker @ Login Socket Server!");
				
				// A socket left open by a failed user-info step would count as connected below.
				GameCenter.POST.StopNet ();
				// These are reset so a retry reached from GetUserInfo starts a new count and a new
				// timeout.
				socketServerFailCount 	= 0;
				socketTimeoutCounter 	= 0;
				isSocketFailMaxCount 	= false;
				isSentSocketPostMessage = false;
			},
			delegate() {
				// Ends when the socket reports connected, when retries run out, or when an SMS
				// login is requested.
				return GameCenter.POST.GetNetStatus () || isSocketFailMaxCount || isLoginNeedSmsLogin;
			},
			delegate() {
				if (!isSentSocketPostMessage) 
				{ 
					Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker # Socket Connect Try # " + socketServerFailCount + " @ " + GameCenter.SystemConnectionStatus.storeServer.serverHost);
					isSentSocketPostMessage = true;
					socketTimeoutCounter 	= 0;

					// A blacklisted host counts as a failure at once without connecting, which
					// moves the attempt to the next server.
					if (isSocketServerBlackServer ()) {
						Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker # Socket Pass Black Server @ " + GameCenter.SystemConnectionStatus.storeServer.serverHost);
						OnSocketFail ();
					} else {
						GameCenter.POST.StartNet (GameCenter.SystemConnectionStatus.storeServer);
					}
				}
				// The counter still runs in the frame where a new attempt starts. Once it reaches
				// 5.5 seconds, OnSocketFail triggers a retry, and that retry sets it back to zero.
				socketTimeoutCounter += Time.deltaTime;

				if (socketTimeoutCounter >= socketTimeoutLength) { 
					OnSocketFail ();
				}
			}, 
			delegate() {
				// SMS takes priority. When neither flag is set, the socket connected and the flow
				// moves to GetUserInfo.
				if (isLoginNeedSmsLogin) 
				{ 
					isLoginNeedSmsLogin = false;
					setState (GameCenterLoginStatus.SmsLoginInterface);
				}
				else if (isSocketFailMaxCount) 
				{ 
					GameCenter.UserOnErrorRespones (NetMessageType.TokenLogin, GameCenter.DD.GetErrorText (ErrorDefine.SOCKET_SERVER_TIMEOUT));
					setState (GameCenterLoginStatus.LoginInterface);
				}
				else 
				{ 
					setState (GameCenterLoginStatus.GetUserInfo);
				}
			}
		));
		
		// 检查登入完成度
		stateList.Add (GameCenterLoginStatus.GetUserInfo, new FlowState (
			delegate() {
				Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker @ Socket Get User Info!");
				
				userInfoTimeoutCounter 	= 0;
				isUserInfoFail 			= false;
				isUserInfoFatelError	= false;

				Debug.Log ("[GAMECONTROL] Socket Connected! Try Token Login.");

				GameCenter.POST.MsgOut (NetMessageType.TokenLogin, GameCenter.SystemConnectionStatus.storeToken, GameCenter.SystemConnectionStatus.storeDeviceType);
			},
			delegate() {
				// Because && binds tighter than ||, success needs both userLogined and
				// userItemInited. Any failure flag, or SMS, also ends the state.
				return GameCenter.userLogined && GameCenter.userItemInited || (isUserInfoFail || isUserInfoFatelError) || isLoginNeedSmsLogin;
			},
			delegate() {
				// After 5.5 seconds without completion, the attempt fails and the current host is
				// blacklisted.
				userInfoTimeoutCounter += Time.deltaTime;
				
				if (userInfoTimeoutCounter >= userInfoTimeoutLength) 
				{ 
					Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker Token Login Timeout!");
					OnUserInfoFail ();
				}
			}, 
			delegate() {
				if (isLoginNeedSmsLogin) 
				{ 
					isLoginNeedSmsLogin = false;
					setState (GameCenterLoginStatus.SmsLoginInterface);
				}
				else if (isUserInfoFatelError) 
				{ 
					// A token timeout is reported with its error code. Any other fatal error shows
					// the stored error text.
					if (GameCenter.SystemConnectionStatus.storeError == ErrorDefine.TOKEN_TIME_OUT)
					{ 
						GameCenter.UserOnErrorRespones (NetMessageType.LoginServer, ErrorDefine.TOKEN_TIME_OUT, true);
					}
					else 
					{ 
						GameCenter.UserOnErrorRespones (NetMessageType.LoginServer, GameCenter.SystemConnectionStatus.storeErrorText);
					}
					setState (GameCenterLoginStatus.LoginInterface);
				}
				else if (isUserInfoFail) 
				{ 
					// Example: with 3 game servers the flow retries from LoginUser until three
					// hosts are blacklisted, then shows the login interface.
					if (GameCenter.GameServerBlackList.Length >= socketBlackServeraMaxCount) { 
						setState (GameCenterLoginStatus.LoginInterface);
					} else { 
						setState (GameCenterLoginStatus.LoginUser);
					}
				}
				else 
				{
					// Auto-login info is saved only for a manual login that asks to save it.
					if (!GameCenter.IsUserAutoLoginProgress && GameCenter.IsNeedToSaveAutoLoginInfo) 
					{ 
						GameCenter.SaveUserAutoLoginInfo ();
					}
					
					// 登入完成成功先清空黑名单
					GameCenter.GameServerBlackList = new string[0];
					
					// 进入门户时 限定 PVP 类型指定大厅码
					if (GameCenter.IsUserPKLogin) 
					{ 
						// 进入 PVP 报名场景
						GameCenter.NowSceneType = SystemSceneType.SignupPK;
						// Only the PK flag is cleared here. The master-login flag stays as it is.
						GameCenter.IsUserPKLogin = false;
					} 
					else if (GameCenter.IsUserMasterLogin) 
					{ 
						GameCenter.NowSceneType = SystemSceneType.Game;
						GameCenter.NowDetailSceneType = GameCenter.UserMasterSceneType;
					}
					else if (GameCenter.IsUserPKReturnLogin || GameCenter.IsUserMasterReturnLogin) 
					{ 
						// 再次登入 PK 需要初始化登入状态
						GameCenter.IsUserPKReturnLogin = false;
						GameCenter.IsUserMasterReturnLogin = false;
						GameCenter.NowSceneType = SystemSceneType.Lobby;
					}
			        else if (GameCenter.SystemConnectionStatus.isOnOffline) 
					{ 
						GameCenter.SystemConnectionStatus.isOnOffline = false;

						// PVP 游戏断线返回大厅
						if (GameCenter.SystemConnectionStatus.offlineState == SystemSceneType.Game && 
							GameCenter.SystemConnectionStatus.isOfflinePvpScene) 
						{ 
							GameCenter.NowSceneType = SystemSceneType.Lobby;
						}
						else if (GameCenter.SystemConnectionStatus.offlineState == SystemSceneType.SmallGame)
						{
							// 小游戏回传大厅
							GameCenter.NowSceneType = SystemSceneType.Lobby;
						}
						else 
						{ 
							// Other disconnects return to the exact scene and detail scene that
							// were stored when the connection dropped.
							GameCenter.NowSceneType = GameCenter.SystemConnectionStatus.offlineState;
							GameCenter.NowDetailSceneType = GameCenter.SystemConnectionStatus.offlineScene;
						}
						
						// 清空断线紀錄
						GameCenter.SystemConnectionStatus.triggerFinishOfflineConnect ();
					}
					else 
					{ 
						if (GameCenter.IsSimplifyPackage)
						{ 
							// The simplified package sends the user back to the last scene
							// recorded for their puid, or to PVENewbie for a first login.
							if (GameCenter.LastSceneTypeDic.Count > 0) // 表示有记录以往进入的场景
							{ 
								// Multiple Login
								if (GameCenter.LastSceneTypeDic.ContainsKey (GameCenter.NowUser.puid)) 
								{  
									SceneDetailType oriType = GameCenter.LastSceneTypeDic[GameCenter.NowUser.puid];
									// The x value of each scene's limit is used as the minimum
									// coin count needed to enter it.
									if (GameCenter.NowUser.coin >= GameCenter.SecneCoinLimit[oriType].x) 
									{ 
										GameCenter.NowDetailSceneType = GameCenter.LastSceneTypeDic [GameCenter.NowUser.puid]; 
									} 
									else 
									{ 
										switch(oriType)
										{ 
										case SceneDetailType.PVENewbie:
											// PVENewbie has no lower tier, so NowDetailSceneType
											// is left unchanged.
											break;
										case SceneDetailType.PVEMiddle:
											GameCenter.NowDetailSceneType = SceneDetailType.PVENewbie;
											break;
										case SceneDetailType.PVEPro:
											// Each case falls back to the highest lower tier whose
											// limit the coins meet. Example: a former PVEPro user
											// with enough coins for PVEMiddle but not PVEPro gets
											// PVEMiddle.
											GameCenter.NowDetailSceneType = GameCenter.NowUser.coin >= GameCenter.SecneCoinLimit[SceneDetailType.PVEMiddle].x ? SceneDetailType.PVEMiddle : SceneDetailType.PVENewbie;
											break;
										case SceneDetailType.PVEMasterI:
											GameCenter.NowDetailSceneType = GameCenter.NowUser.coin >= GameCenter.SecneCoinLimit[SceneDetailType.PVEPro].x ? SceneDetailType.PVEPro :
												GameCenter.NowUser.coin >= GameCenter.SecneCoinLimit[SceneDetailType.PVEMiddle].x ? SceneDetailType.PVEMiddle : SceneDetailType.PVENewbie;
											break;
										case SceneDetailType.PVEMasterII:
											GameCenter.NowDetailSceneType = GameCenter.NowUser.coin >= GameCenter.SecneCoinLimit[SceneDetailType.PVEMasterI].x ? SceneDetailType.PVEMasterI :
												GameCenter.NowUser.coin >= GameCenter.SecneCoinLimit[SceneDetailType.PVEPro].x ? SceneDetailType.PVEPro :
												GameCenter.NowUser.coin >= GameCenter.SecneCoinLimit[SceneDetailType.PVEMiddle].x ? SceneDetailType.PVEMiddle : SceneDetailType.PVENewbie;
											break;
										}
									}
								}
								// 第一次登入
								else 
								{ 
									GameCenter.NowDetailSceneType = SceneDetailType.PVENewbie;
								}
							} 
							else  // 第一次登入
							{ 
								GameCenter.NowDetailSceneType = SceneDetailType.PVENewbie;
							}
						}

						// The simplified package enters the game scene directly; otherwise the
						// user goes to the lobby.
						GameCenter.NowSceneType = GameCenter.IsSimplifyPackage ? SystemSceneType.Game : SystemSceneType.Lobby;
					}

					if (GameCenter.IsNowBranch (BranchIdentifier.EvroTix) && GameCenter.IsNowFork (ForkIdentifier.OriginalVersion)) 
					{ 
						GameCenter.GetLocalAuthStatus ();
					}

					GameCenter.POST.MsgOut (NetMessageType.BindWechatState);

					if (GameCenter.IsNowBranch (BranchIdentifier.Sollaren)) 
					{ 
						GameCenter.GetLocalAuthStatus ();

						if (!GameCenter.IsUpdateSettingXML) 
						{ 
							GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.GetOnlineSetting, 5000);
							GameCenter.IsUpdateSettingXML = true;
						}
					}

					// Users who still need ID verification go to IdVerify, and its completion
					// action starts the transfer there.
					if (GameCenter.NowBranchSetting.systemSetting.needIdVerify && !GameCenter.GetUserSignRecorder (UserSignRecorderType.IsUserPassedIDVerify)) 
					{ 
						setState (GameCenterLoginStatus.IdVerify);
					} 
					else 
					{ 
						// This matches IdVerify's completion action: it moves the system into
						// transfer and starts the prize-pool and keep-alive timers.
						GameCenter.IsSupportBCY = false;
						GameCenter.RoomChatToleranceETA = DateTime.Now;

						GameCenter.SetState (SystemStatus.Transfer);
						GameCenter.SetState (SystemTransferStatus.Init);
			
						GameCenter.RUNDEBUG = new RuntimeDebugInfo ();

						// 开启取得奖池资讯
						GameCenter.TIMER.StartGetPrizePool();

						// 开启 Socket 保持连线
						GameCenter.TIMER.StartSocketKeepAlive ();
					}
				}
			}
		));

		#region Auth & Id Verify
		
		// 查询授权信息
		stateList.Add (GameCenterLoginStatus.QueryAuth, new FlowState (
			delegate() {
				// Clears the flags that the completion test and the polling step read before a new
				// query.
				isSentQueryAuth		= false;
				isAuthAuthorized	= false;
				isAuthFatalError	= false;
			},
			delegate() {
				// A cancel by the user also ends the query and returns to the login interface.
				return GameCenter.UserCancelSollaRenLogin || isAuthAuthorized || isAuthFatalError;
			},
			delegate() {
				if (!isSentQueryAuth) 
				{ 
					GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.SollaRenQueryAuth, 5000);
					isSentQueryAuth = true;
				}
			}, 
			delegate() {
				// After authorization the flow continues with the HTTP login.
				if (isAuthAuthorized) 
				{ 
					setState (GameCenterLoginStatus.LoginUser);
				} 
				else if (GameCenter.UserCancelSollaRenLogin || isAuthFatalError) 
				{ 
					setState (GameCenterLoginStatus.LoginInterface);
				}
			}
		));

		// 检查 ID Verify 身份验证
		stateList.Add (GameCenterLoginStatus.IdVerify, new FlowState (
			delegate() {
				Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Worker @ Check ID Verify Info!");

				// The HTTP call is started before isIdVerifyPassed is cleared. OnIdVerifyCheckOk
				// sets it to complete the state.
				GameCenterHttpWorker.StartHttpCall (ConnectionHTTPType.EvroTixIDVerify, 5000);
				isIdVerifyPassed = false;
			},
			delegate() {
				return isIdVerifyPassed;
			}, 
			null, 
			delegate() {
				// 進入門戶時 結束 Id Verify 驗證
				GameCenter.SetUserSignRecorder (UserSignRecorderType.IsUserPassedIDVerify, true);

				GameCenter.SetState (SystemStatus.Transfer);
				GameCenter.SetState (SystemTransferStatus.Init);

				GameCenter.RUNDEBUG = new RuntimeDebugInfo ();

				// 開啟取得獎池資訊
				GameCenter.TIMER.StartGetPrizePool ();
				
				// 開啟 Socket 保持連線
				GameCenter.TIMER.StartSocketKeepAlive ();
			}
		));

		#endregion

		#endregion

		#region Login Worker Debug For Format Log

		// Debug Teh LoginWorker Init
		StringBuilder newContent = new StringBuilder ();
		// The report lists each login and game server together with its failure limit.
		newContent.Append ("Login Worker Init Report : ").Append ("\n");
		newContent.Append ("Get Login Server Count : ").Append (loginServerList.Length).Append ("\n");
		foreach (string serverAddress in loginServerList) { 
			newContent.Append ("Login Server @ ").Append (serverAddress).Append ("\n");
		}
		newContent.Append ("Login Server Fail Max Count : ").Append (loginMaxRetryCount).Append ("\n");
		newContent.Append ("Get Game Server Count : ").Append (socketServerList.Length).Append ("\n");
		foreach (string serverAddress in socketServerList) { 
			newContent.Append ("Game Server @ ").Append (serverAddress).Append ("\n");
		}
		newContent.Append ("Game Server Fail Max Count : ").Append (socketMaxRetryCount).Append ("\n");

		#endregion

		// Set last, so OnInit is only treated as done after every state has been registered.
		isInit = true;
	}
	#endregion
	
	#region Login Notice
	
	/// <summary>
	/// 启动时获取并设置登入公告过 继续
	/// </summary>
	public static void OnLoginNoticeError() 
	{ 
		// The same end as a handled notice, but nothing is shown.
		isLoginNoticeGot = true;
		setState (GameCenterLoginStatus.LoginPrepare);
	}
	
	#endregion
	
	#region Login & Get UserInfo From Login Server
	/// <summary>
	/// 根据指定登入通知器以及登入伺服器
	/// </summary>
	public static void StartLogin()
	{
		// Entering LoginUser resets its flags and failure count.
		setState (GameCenterLoginStatus.LoginUser);
	}

	/// <summary>
	/// 取得目前登入伺服器
	/// </summary>
	public static string GetLoginServer()
	{
		return getLoginServer (loginServerFaileCount);
	}

	private static string getLoginServer (int index)
	{
		// Wraps around once. Example: with 3 servers, counts 0 to 5 map to indices 0, 1, 2, 0, 1,
		// 2, and count 6 reaches loginMaxRetryCount so no request is sent.
		return loginServerList [index >= loginServerList.Length ? index - loginServerList.Length : index];
	}
	
	/// <summary>
	/// 处理在登入伺服器登入成功后的对应句柄
	/// </summary>
	public static void OnLoginSuccess()
	{
		isLoginSuccessed = true;
	}
	
	/// <summary>
	/// 设置强制登入界面
	/// </summary>
	public static void OnSetLoginInterface()
	{
		setState (GameCenterLoginStatus.LoginInterface);
	}

	/// <summary>
	/// 处理在登入伺服器登入失败后的对应句柄
	/// </summary>
	public static void OnLoginFail(bool isNeedSmsLogin = false, bool isFatalFail = false)
	{
		Debug.Log ("[GAMECENTER] [LOGINWORKER] Login Fail isNeedSmsLogin : " + isNeedSmsLogin + "  isFatalFail : " + isFatalFail);
		
		// SMS takes priority over a fatal failure. Only failures that are neither count toward the
		// retry limit.
		if (isNeedSmsLogin) { 
			isLoginNeedSmsLogin = true;
		}
		else if (isFatalFail) { 
			isLoginFatalFail = true;
		}
		else { 
			loginServerFaileCount++;
			// Example: with 3 login servers the limit is 6. The sixth failure ends LoginUser with
			// a server-down error, and earlier failures clear isSentLoginRequest to send the next
			// try.
			if (loginServerFaileCount >= loginMaxRetryCount) {
				isLoginFailMaxCount = true;
			} else {
				isSentLoginRequest = false;
			}
		}
	}
	
	/// <summary>
	/// 处理在登入伺服器登入失败后的对应句柄 Alert 阻止 403 持续 Loop Retry
	/// </summary>
	public static void OnLoginFailPC(string desc)
	{
		// Idle stops further retries while the warning box waits for confirmation, which then
		// quits the application.
		setState (GameCenterLoginStatus.Idle);

		GameCenter.ALERT.CreatWarningBox (GameCenter.DD.GetText ("S_PCLoginFail") + " " + desc, delegate() {
			Debug.Log ("[GAMECENTER] [LOGINWORKER] Warning Before Application Quit!");
			Application.Quit ();
		}, GameCenter.DD.GetText ("T_NormalAlert"), "确定");
	}
	#endregion
	
	#region Start Send Socket Login & Get UserInfo

	/// <summary>
	/// 处理连接游戏伺服器异常的对应句柄
	/// </summary>
	public static void OnSocketFail(bool isNeedSmsLogin = false)
	{
		// An SMS request does not count as a socket failure.
		if (isNeedSmsLogin) 
		{ 
			isLoginNeedSmsLogin = true;
		} 
		else 
		{ 
			socketServerFailCount++;
			
			if (socketServerFailCount >= socketMaxRetryCount) {
				isSocketFailMaxCount = true;
			} else {
				// 恢复发送状态 + 只有第一次失败沿用原服务器
				isSentSocketPostMessage = false;
				// The first failure retries the same host. Failure k (k ≥ 2) moves to
				// socketServerList[k-2]. Example: with 3 servers, failures 1 to 4 try the same
				// host, then indices 0, 1 and 2, and failure 5 reaches the limit.
				GameCenter.SystemConnectionStatus.storeServer.serverHost = socketServerFailCount > 1 ? socketServerList[socketServerFailCount - 2] : GameCenter.SystemConnectionStatus.storeServer.serverHost;
			}
		}
	}

	/// <summary>
	/// 身份验证通过
	/// </summary>
	public static void OnIdVerifyCheckOk()
	{
		isIdVerifyPassed = true;
	}

	/// <summary>
	/// 身份验证未通过 显示身份验证界面
	/// </summary>
	public static void OnIdVerifyCheckFail()
	{
		GameCenter.UILOGIN.showIdVerify ();
	}

	/// <summary>
	/// 开始查询授权
	/// </summary>
	public static void StartQueryAuth()
	{
		setState (GameCenterLoginStatus.QueryAuth);
	}

	/// <summary>
	/// 授权成功
	/// </summary>
	public static void OnAuthAuthorized()
	{
		isAuthAuthorized = true;
	}

	/// <summary>
	/// 授权失败 需要时延迟重新查询
	/// </summary>
	public static void OnAuthAuthorizedFail(bool isNeedRetry = true, bool isFatalError = false)
	{
		// A retry takes precedence over isFatalError. After a delay of 1 unit, the flag is cleared
		// so the QueryAuth polling step sends a new query. With both arguments false, nothing
		// changes.
		if (isNeedRetry) 
		{ 
			GameCenter.TIMER.StartCoroutineJob (1, delegate() {
				isSentQueryAuth = false;
			});
		}
		else if (isFatalError) 
		{ 
			isAuthFatalError = true;
		}
	}

	/// <summary>
	/// 目前游戏服务器是否在黑名单中
	/// </summary>
	private static bool isSocketServerBlackServer()
	{
		// A non-negative index means the current host is already in the blacklist.
		return Zalretec.Base.GetArrayIndex (GameCenter.GameServerBlackList, GameCenter.SystemConnectionStatus.storeServer.serverHost) >= 0;
	}
	
	/// <summary>
	/// 处理取得用户资讯失败的对应句柄
	/// </summary>
	public static void OnUserInfoFail()
	{
		// Without a token a retry cannot succeed, so the error is fatal and no host is
		// blacklisted.
		if (!GameCenter.SystemConnectionStatus.isHaveToken) 
		{ 
			isUserInfoFatelError = true;
			return;
		}

		// 加入黑名单
		addToBlackServer ();

		isUserInfoFail = true;
	}
	#endregion

	#region Black Server
	
	/// <summary>
	/// 加入黑名单
	/// </summary>
	private static void addToBlackServer()
	{
		// Adding only missing hosts keeps the blacklist length equal to the number of distinct
		// failed hosts, which GetUserInfo compares against its threshold.
		if (Zalretec.Base.GetArrayIndex (GameCenter.GameServerBlackList, GameCenter.SystemConnectionStatus.storeServer.serverHost) < 0) 
		{ 
			GameCenter.GameServerBlackList = Zalretec.Base.AddItemToArray (GameCenter.GameServerBlackList, GameCenter.SystemConnectionStatus.storeServer.serverHost);
		}
	}
	#endregion

	#region Other Usage
	
	private static void setState(GameCenterLoginStatus state)
	{
		workerState = state;
		// The Dictionary indexer throws KeyNotFoundException for a status that was never added.
		// Calling Reset here makes each entry restart the state's cycle.
		stateList [state].Reset ();
	}
	
	private static void addBranchWithState(BranchIdentifier id, GameCenterLoginStatus state)
	{
		if (branchStateList == null) { 
			branchStateList = new Dictionary<string, bool> ();
		}

		// The key joins the branch name and the status name. Dictionary.Add throws on a duplicate
		// key, so each pair may only be registered once.
		branchStateList.Add (id.ToString () + state.ToString(), true);
	}
	
	private static bool isBranchWithState(BranchIdentifier id, GameCenterLoginStatus state)
	{
		if (branchStateList == null) 
		{
			// With nothing registered, no branch-specific state runs its body.
			return false;
		}

		return branchStateList.ContainsKey(id.ToString () + state.ToString ());
	}

	private static bool[] toBinarySystem (int newFlag)
	{ 
		bool[] result = new bool[8];

		for (int i = 0; i < result.Length; i++) 
		{ 
			// Bit i of the low eight bits goes to result[i]. Example: 5 gives true, false, true,
			// then false for the rest.
			int r = newFlag & (1 << i);
			result[i] = !(r == 0);
		}

		return result;
	}
	#endregion
}
