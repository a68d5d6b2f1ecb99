/*
 * Drives the client's top-level flow as a persistent MonoBehaviour. Awake builds the shared
 * GameCenter object and its service components, then registers enter, update and exit callbacks
 * for each sub-state in a GameStateControl under string keys such as "Lobby_InitEnvironment".
 * Every frame the Start coroutine reads GameCenter.SystemMainState and runs the key of the
 * matching sub-state, while the callbacks move between states through setState and
 * executeStateExit. Scene changes go through the Transfer sub-states, which load a scene
 * asynchronously and advance only once SceneManager reports it active, then hand over to the
 * Lobby, Game, Login or SignupPK states. Update watches for offline status, the Android Escape key
 * and connection timeouts, and OnGUI draws debug panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.SceneManagement;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.Cryptography;

/// <summary>
/// Awake marks this GameObject DontDestroyOnLoad, so its state machine and the fields below persist
/// across every scene load that the Transfer states issue.
/// </summary>
public class GameControl : MonoBehaviour {

    /// <summary>
    /// Captured from GameCenter.NowSceneInfo when Game InitEnvironment is entered, and read in that
    /// state's exit to decide whether the scene is PvP.
    /// </summary>
    private SceneInfo sceneInfo;
    /// <summary>
    /// Holds every registered sub-state; built in initStateControlDelegate and stepped each frame
    /// by Start.
    /// </summary>
    private GameStateControl stateControl;
    /// <summary>
    /// Set once Transfer's update has requested the game scene, so LoadSceneAsync is issued only
    /// once per trip; cleared in Transfer Init and in Transfer enter for the Game scene type.
    /// </summary>
    private bool stateSignLoadingGameScene = false;

    /// <summary>
    /// Frame counter for Update's offline check. It is reset to 0 after each check, so the check
    /// runs once every 101 frames.
    /// </summary>
    private int offlineCount;

    public string loginServerResponse;
    public bool loginServerHasResponsed;
    /// <summary>
    /// Whole seconds left before the pending connection timeout, refreshed by Update; 0 when no
    /// timeout is pending.
    /// </summary>
    public int timeForConnectionTimeout;
    public int loginRetryCount;
    public GameControlDataViewer GCVIEWER;
    
    #region IP Switch 用到的參數
    public Ping SocketPing;
    public GameControlPingStatus SocketPingStatus;
    public int SocketPingFaultCount;
    #endregion

    /// <summary>
    /// Scene names used by the Transfer states. Awake swaps each one for its "2" variant when
    /// GameCenter.IsSimplifyPackage is set, while the Tutorial, SignupPK and fish pool scenes use
    /// fixed names.
    /// </summary>
    private string LOGINNAME = "Login";
    private string LOBBYNAME = "Lobby";
    private string GAMENAME = "Game";
    private string BANKNAME = "Bank";
    private string MINIGAMENAME = "MiniGames";
    private string TRANSFERNAME = "Transfer";
    
    /// <summary>
    /// GameCenter setup runs only when no GameCenter object exists yet, so a GameControl that wakes
    /// later skips it and GameCenter.CONTROL keeps pointing at the first instance.
    /// </summary>
    void Awake()
    {
        if (FindObjectOfType(typeof(GameCenter)))
        {
        }
        else
        {
            Debug.Log("Screen width: " + Screen.width + " height: " + Screen.height);
            GameObject gameCenter = new GameObject("Game Center");
            gameCenter.AddComponent<GameCenter>();

            // GameSetting is an asset loaded from Resources; its ScreenWidth and ScreenHeight are
            // the design resolution the scale factors below divide by.
            GameSetting gameSetting = Resources.Load("Database/GameSetting") as GameSetting;

            GameCenter.POST = gameCenter.AddComponent<PostOffice>();
            GameCenter.TIMER = gameCenter.AddComponent<TimerControl>();
            GameCenter.CONTROL = this;
            GameCenter.WEBREQUEST = gameCenter.AddComponent<WebRequestControl>();

            // Scale factors map design coordinates to the device: a 1920-pixel-wide screen with a
            // 1280 design width gives 1.5.
            GameCenter.screenScaleX = (float)Screen.width / gameSetting.ScreenWidth;
            GameCenter.screenScaleY = (float)Screen.height / gameSetting.ScreenHeight;

            GameCenter.GetPrefsSettings();

            if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
            {
                GameCenter.IsWorldSpeakInLobby = true;
            }

            GameCenter.InitMessageProtectSystem();

            // NeverSleep keeps the device screen on while the app runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
            {
                // The server "Mid" setting comes from the filiation default for the
                // BranchIdentifier.Sollaren branch and from the fork's channelId for
                // BranchIdentifier.EvroTix; other branches leave it untouched here.
                GameCenter.NowBranchSetting.SetServerSetting("Mid", GameCenter.NowFiliationInfo.defaultMid);
            }
            else if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
            {
                GameCenter.NowBranchSetting.SetServerSetting("Mid", GameCenter.NowForkInfo.channelId);
            }

            // Lobby Layout Default
            if (GameConstant.LOBBY_LAYOUT_DEFAULT.ContainsKey(GameCenter.GameId))
            {
                // JsonUtility cannot parse a top-level JSON array, so the stored array text is
                // wrapped as the "list" field of an object before it is read into
                // LobbyLayoutItemList. Game ids with no entry in LOBBY_LAYOUT_DEFAULT skip this
                // assignment.
                GameCenter.lobbyLayoutSet = new LobbyLayoutSet(
                    JsonUtility.FromJson<LobbyLayoutItemList>(
                        "{\"list\":" + GameConstant.LOBBY_LAYOUT_DEFAULT[GameCenter.GameId] + "}"
                    ).list
                    ) { isSet = GameCenter.IsUsingLobbyLayout };
            }

            // Style for the FPS and clipboard labels that OnGUI draws in debug mode.
            style.fontSize = 30;
            style.normal.textColor = Color.white;

            AsyncImageDownload.CreateSingleton();

            // Adds a handler that accepts a server certificate only when SslPolicyErrors is None.
            // Because it is combined with +=, when several handlers are attached, the caller sees
            // the result of the last one invoked.
            ServicePointManager.ServerCertificateValidationCallback +=
            ((o, certificate, chain, errors) =>
            {
                return errors == SslPolicyErrors.None;
            });
            Debug.Log("Now Define: EVROTIX");
        }

        // Runs for every GameControl instance, not only the one that built GameCenter.
        if (GameCenter.IsSimplifyPackage)
        {
            LOGINNAME = "Login2";
            LOBBYNAME = "Lobby2";
            GAMENAME = "Game2";
            BANKNAME = "Bank2";
            MINIGAMENAME = "MiniGames2";
            TRANSFERNAME = "Transfer2";
        }

        // The state table must exist before Start's first pass, which looks up the key of the
        // current sub-state.
        initStateControlDelegate();
        DontDestroyOnLoad(transform.gameObject);
    }

    /// <summary>
    /// Accepts when there are no policy errors. Otherwise, for each chain status other than
    /// RevocationStatusUnknown, it rebuilds the chain with online revocation checking over the
    /// entire chain, a one-minute URL timeout and VerificationFlags set to AllFlags, and rejects if
    /// a rebuild fails. A chain whose only status is unknown revocation passes.
    /// </summary>
    public bool MyRemoteCertificateValidationCallback(System.Object sender,
       X509Certificate certificate,
       X509Chain chain,
       SslPolicyErrors sslPolicyErrors)
    {
        bool isOk = true;
        // If there are errors in the certificate chain, look at each error to determine the cause.
        if (sslPolicyErrors != SslPolicyErrors.None)
        {
            for (int i = 0; i < chain.ChainStatus.Length; i++)
            {
                if (chain.ChainStatus[i].Status != X509ChainStatusFlags.RevocationStatusUnknown)
                {
                    chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                    chain.ChainPolicy.UrlRetrievalTimeout = new System.TimeSpan(0, 1, 0);
                    chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllFlags;
                    bool chainIsValid = chain.Build((X509Certificate2)certificate);
                    if (!chainIsValid)
                    {
                        isOk = false;
                    }
                }
            }
        }
        return isOk;
    }

    void LateUpdate()
    {
        // Runs only while the FPS overlay is on; otherwise textField keeps its last value.
        if (GameCenter.DEBUG.IsGCShowFPS)
        {
            // Exponential smoothing whose weight grows with frame time. At 60 FPS (deltaTime about
            // 0.0167), f is about 0.032, so each frame moves fps about 3% toward the instant rate
            // 1/deltaTime.
            float f = Time.deltaTime / (0.5f + Time.deltaTime);
            float f2 = 1f / Time.deltaTime;
            fps = Mathf.Lerp(fps, f2, f);
            // Converts the smoothed FPS to milliseconds per frame. At fps 50 the label reads "20
            // msf" over "(50 FPS)", because the #.# format drops a zero decimal.
            float f3 = MS_PER_SEC / fps;
            textField = string.Format(DISPLAY_TEXT_FORMAT, f3.ToString(MSF_FORMAT), Mathf.RoundToInt(fps));
        }
    }

    /// <summary>
    /// Seed for the smoothing in LateUpdate; early readings start near 60 and drift toward the
    /// measured rate.
    /// </summary>
    private float fps = 60f;
    private const string DISPLAY_TEXT_FORMAT = "{0} msf\n({1} FPS)";
    private const string MSF_FORMAT = "#.#";
    private const float MS_PER_SEC = 1000f;
    private GUIStyle style = new GUIStyle();
    private string textField;

    public IdWithTexture2D[] preLoadingImageList;
        
    private bool showGuestModify;
    /// <summary>
    /// Suffix for the test guest UDID built in OnGUI; the minus button can take it below zero,
    /// giving an id that ends in a negative number.
    /// </summary>
    private int testGuestAddonNumber = 0;

    /// <summary>
    /// Debug overlay drawn only when GameCenter.DEBUG enables the ping or FPS panel. With the ping
    /// panel, a toggle button shows or hides the guest-account buttons, which rewrite
    /// SystemConnectionStatus.storeUDID as a fixed prefix plus testGuestAddonNumber.
    /// </summary>
    private void OnGUI()
    {
        if (GameCenter.DEBUG.IsGCShowPING)
        {
            if (showGuestModify)
            {
                // The button label falls back to a fixed placeholder while SystemConnectionStatus
                // is null.
                string text = GameCenter.SystemConnectionStatus != null ? GameCenter.SystemConnectionStatus.storeUDID : "未知";
                string text2 = GameCenter.SystemConnectionStatus != null ? (GameCenter.DEBUG.IsUsingNewUDID ? "开启中" : "关闭中") : "未知";
                if (GUILayout.Button("重设Guest账户\n当前：" + text + "\n是否生效：" + text2, GUILayout.Width(250f), GUILayout.Height(50f)))
                {
                    // The reset button also turns on IsUsingNewUDID, whose state the label's
                    // second value reports.
                    GameCenter.DEBUG.IsUsingNewUDID = true;
                    GameCenter.SystemConnectionStatus.storeUDID = "test-user-uuid-" + testGuestAddonNumber.ToString();
                }
                if (GUILayout.Button("Guest账户-序号+1", GUILayout.Width(250f), GUILayout.Height(50f)))
                {
                    testGuestAddonNumber++;
                    GameCenter.SystemConnectionStatus.storeUDID = "test-user-uuid-" + testGuestAddonNumber.ToString();
                }
                if (GUILayout.Button("Guest账户-序号-1", GUILayout.Width(250f), GUILayout.Height(50f)))
                {
                    testGuestAddonNumber--;
                    GameCenter.SystemConnectionStatus.storeUDID = "test-user-uuid-" + testGuestAddonNumber.ToString();
                }
            }
            if (GUILayout.Button((!showGuestModify) ? "显示配置" : "隐藏配置", GUILayout.Width(250f), GUILayout.Height(50f)))
            {
                showGuestModify = !showGuestModify;
            }
        }
        if (GameCenter.DEBUG.IsGCShowFPS)
        {
            GUI.Label(new Rect(500f, 0f, 200f, 100f), textField, style);
            // Shows the current clipboard text beside the FPS label.
            GUI.Label(new Rect(50f, 0f, 200f, 100f), UniClipboard.GetText(), style);
            if (GUILayout.Button("打开客服", new GUILayoutOption[0]))
            {
                // Reaches the running Android activity through UnityPlayer.currentActivity and
                // calls its OpenCsView method with a fixed address.
                AndroidJavaClass android3 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject androidJava2 = android3.GetStatic<AndroidJavaObject>("currentActivity");
                androidJava2.Call("OpenCsView", "http://support.example/client_phone_new.aspx?type=button&uid=all&siteid=1&style=default&name=&qtype=&mobilephone=&cid=508");
            }
            // The PlayerPrefs key is the enum member's name, so renaming LastLoginPlatType changes
            // which stored value is read.
            string text3 = PrefsSettingKey.LastLoginPlatType.ToString();
            if (PlayerPrefs.HasKey(text3))
            {
                GUILayout.Label("Last Login Type : " + PlayerPrefs.GetInt(text3), new GUILayoutOption[0]);
            }
            else
            {
                GUILayout.Label("NO KEY for LastLoginPlatType!", new GUILayoutOption[0]);
            }
        }
    }

    /// <summary>
    /// Unity runs Start as a coroutine. The loop never ends and yields once per frame, each time
    /// running the update step of the sub-state that matches the main state. Bank, Tutorial,
    /// FishPool and SmallGame dispatch nothing here, so while in them this machine runs no
    /// callbacks.
    /// </summary>
    IEnumerator Start()
    {
        for (; ; )
        {
            switch (GameCenter.SystemMainState)
            {
                case SystemStatus.Loading:
                    // Each case reads the sub-state field that belongs to its main state, so both
                    // must be current for the next frame to run the intended callbacks.
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemLoadingState));
                    break;
                case SystemStatus.Login:
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemLoginState));
                    break;
                case SystemStatus.Lobby:
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemLobbyState));
                    break;
                case SystemStatus.Game:
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemGameState));
                    break;
                case SystemStatus.Transfer:
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemTransferState));
                    break;
                case SystemStatus.Bank:
                    break;
                case SystemStatus.SignupPK:
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemSignupPKStatus));
                    break;
                case SystemStatus.Tutorial:
                    break;
                case SystemStatus.FishPool:
                    break;
                case SystemStatus.SmallGame:
                    break;
            }
			yield return null;
        }
    }

    /// <summary>
    /// Runs three checks: a throttled offline check, the Android back key, and the connection
    /// timeout countdown.
    /// </summary>
    void Update()
    {
        offlineCount++;
        if (offlineCount > 100)
        {
            // Offline handling covers only these connected states; states outside this list are
            // not flagged here.
            if (GameCenter.IsState(SystemStatus.Lobby) ||
                GameCenter.IsState(SystemStatus.Game) ||
                GameCenter.IsState(SystemStatus.Bank) ||
                GameCenter.IsState(SystemStatus.FishPool) ||
                GameCenter.IsState(SystemStatus.SignupPK) ||
                GameCenter.IsState(SystemStatus.SmallGame))
            {
                // IsOnStateOffline makes this fire once: after it is set, later checks skip until
                // it is cleared.
                if (!GameCenter.IsOnStateOffline && !GameCenter.POST.GetNetStatus())
                {
                    GameCenter.IsOnStateOffline = true;
                    GameCenter.SystemConnectionStatus.triggerOffline(
                        GameCenter.NowSceneType,
                        GameCenter.NowDetailSceneType,
                        GameCenter.IsPvpGameScene()
                        );
                    GameCenter.NetworkOnOffline();
                }
            }
            offlineCount = 0;
        }

        // Android 特規處理 Esc 鍵
        if (Application.platform == RuntimePlatform.Android)
        {
            // Escape is ignored while a back-stage action runs or a loading window is shown.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!GameCenter.IsOnBackStageAction)
                {
                    if (!GameCenter.WINDOW.IsOnLoading())
                    {
                        GameCenter.UserOnAndroidEscapeKey();
                    }
                }
            }
        }

        if (GameCenter.SystemConnectionStatus != null && GameCenter.SystemConnectionStatus.isOnTimeOutIssue)
        {
            // Seconds left come from timeOutETA minus now. The cast applies to TotalMilliseconds
            // before the integer division, so 2500 ms gives 2 and -800 ms gives 0. The timeout
            // therefore fires only once the ETA is at least a full second past.
            System.TimeSpan ETA = GameCenter.SystemConnectionStatus.timeOutETA.Subtract(System.DateTime.Now);
            timeForConnectionTimeout = (int)ETA.TotalMilliseconds / 1000;
            GameCenter.SetNowSystemTimeoutIssueTimeLeft(timeForConnectionTimeout);
            if (timeForConnectionTimeout < 0)
            {
                // Fires the timeout, releases the back-stage flag so input such as Escape works
                // again, then reports the error with the issue type.
                GameCenter.SystemConnectionStatus.triggerTimeOut();
                GameCenter.IsOnBackStageAction = false;
                GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.timeOutIssue);

                // For the union-goods request, its MessageProtectTimeList entry is dropped after
                // the timeout is reported.
                if (GameCenter.SystemConnectionStatus.timeOutIssue == SystemTimeOutIssue.UnionGoodsGetGoods)
                {
                    if(GameCenter.MessageProtectTimeList.ContainsKey("UNIONGOODSGETGOODS")){
                        GameCenter.MessageProtectTimeList.Remove("UNIONGOODSGETGOODS");
                    }
                }
            }
        }
        else
        {
            timeForConnectionTimeout = 0;
        }
    }

    #region state control delegate
    /// <summary>
    /// Registers each sub-state under a prefixed key from getStateKey, with enter, update and exit
    /// callbacks; null means that phase does nothing. A chain usually runs so: the update sees its
    /// work is done and calls executeStateExit, and the exit callback calls setState for the next
    /// sub-state.
    /// </summary>
    private void initStateControlDelegate()
    {
        stateControl = new GameStateControl();
        stateControl.Init();

        // Keys are the prefix plus the enum member name, for example "Loading_Idle".
        stateControl.AddState(getStateKey(SystemLoadingStatus.Idle),
            new GameState(onStateLoadingIdleEnter, onStateLoadingIdleUpdate, null));

        stateControl.AddState(getStateKey(SystemLoginStatus.Idle),
            new GameState(onStateLoginIdleEnter, onStateLoginIdleUpdate, null));

        stateControl.AddState(getStateKey(SystemLobbyStatus.InitEnvironment),
            new GameState(onStateLobbyInitEnvironmentEnter, onStateLobbyInitEnvironmentUpdate, onStateLobbyInitEnvironmentExit));

        stateControl.AddState(getStateKey(SystemLobbyStatus.DailyPopup),
            new GameState(onStateLobbyDailyPopupEnter, onStateLobbyDailyPopupUpdate, onStateLobbyDailyPopupExit));

        stateControl.AddState(getStateKey(SystemLobbyStatus.InLobby),
            new GameState(onStateLobbyInLobbyEnter, onStateLobbyInLobbyUpdate, null));

        stateControl.AddState(getStateKey(SystemTransferStatus.Init),
            new GameState(onStateTransferInitEnter, onStateTransferInitUpdate, onStateTransferInitExit));
        stateControl.AddState(getStateKey(SystemTransferStatus.Transfer),
            new GameState(onStateTransferTransferEnter, onStateTransferTransferUpdate, onStateTransferTransferExit));

        stateControl.AddState(getStateKey(SystemGameStatus.InitEnvironment),
            new GameState(onStateGameInitEnvironmentEnter, onStateGameInitEnvironmentUpdate, onStateGameInitEnvironmentExit));

        stateControl.AddState(getStateKey(SystemGameStatus.InGame),
            new GameState(onStateGameInGameEnter, onStateGameInGameUpdate, null));

        stateControl.AddState(getStateKey(SystemLobbyStatus.Tutorial),
            new GameState(onStateLobbyTutorialEnter, onStateLobbyTutorialUpdate, onStateLobbyTutorialExit));

        stateControl.AddState(getStateKey(SystemTransferStatus.LoginServer),
            new GameState(onStateTransferLoginServerEnter, onStateTransferLoginServerUpdate, onStateTransferLoginServerExit));

        stateControl.AddState(getStateKey(SystemTransferStatus.GameServer),
            new GameState(onStateTransferGameServerEnter, onStateTransferGameServerUpdate, onStateTransferGameServerExit));

        stateControl.AddState(getStateKey(SystemSignupPKStatus.Idle),
            new GameState(onStateSignupPKIdleEnter, onStateSignupPKIdleUpdate, onStateSignupPKIdleExit));
        stateControl.AddState(getStateKey(SystemSignupPKStatus.Waiting),
            new GameState(onStateSignupPKWaitingEnter, null, null));
        stateControl.AddState(getStateKey(SystemSignupPKStatus.Done),
            new GameState(onStateSignupPKDoneEnter, null, null));
    }

    /// <summary>
    /// The completion callback only logs; no callback in this class sets a state after Loading.
    /// </summary>
    private void onStateLoadingIdleEnter()
    {
        GameCenterLoadingWorker.OnInit(
            delegate() {
                Debug.Log("Loading Done");
            });
    }

    private void onStateLoadingIdleUpdate()
    {
        GameCenterLoadingWorker.OnUpdate();
    }

    /// <summary>
    /// Entering login clears RUNDEBUG, cancels a pending checkPostOfficeAlive invoke and stops the
    /// order-list, user-item, prize-pool, keep-alive and robot timers, several of which the lobby
    /// and game states start.
    /// </summary>
    private void onStateLoginIdleEnter()
    {
        GameCenter.RUNDEBUG = null;
        GameCenterLoginWorker.OnInit();
        if (IsInvoking("checkPostOfficeAlive"))
        {
            Debug.Log("[GAMECONTROL] Cancel Check PostOffice Alive");
            CancelInvoke("checkPostOfficeAlive");
        }

        // The login tip is cleared only while IsPassedLoginScene is false.
        if (!GameCenter.IsPassedLoginScene)
        {
            GameCenter.UILOGIN.SetLoginTip(null);
        }

        GameCenter.TIMER.StopCheckOrderList();
        GameCenter.TIMER.StopCheckUserItem();
        GameCenter.TIMER.StopGetPrizePool();
        GameCenter.TIMER.StopSocketKeepAlive();
        GameCenter.TIMER.StopCheckRobotNeed();
    }

    private void onStateLoginIdleUpdate()
    {
        GameCenterLoginWorker.OnUpdate();
    }

    /// <summary>
    /// First Transfer step: stops the room-count, notify and bribery-progress timers, sends
    /// LeftShip when leaving the game scene, and loads the Transfer scene unless it is already
    /// active.
    /// </summary>
    private void onStateTransferInitEnter()
    {
        GameCenter.TIMER.StopCheckRoomCount();
        GameCenter.TIMER.StopCheckUserNotify();
        GameCenter.TIMER.StopCheckBriberyPrizeProgress();
        // Cleared here so each new trip to the game scene issues its own load.
        stateSignLoadingGameScene = false;
        if (SceneManager.GetActiveScene().name == GAMENAME)
        {
            GameCenter.POST.MsgOut(NetMessageType.LeftShip);
        }

        if (SceneManager.GetActiveScene().name != TRANSFERNAME)
        {
            // The load is asynchronous; the active scene name changes later, which the update
            // polls for.
            SceneManager.LoadSceneAsync(TRANSFERNAME);
        }
    }

    /// <summary>
    /// Polls each frame; the exit runs only once the Transfer scene is active.
    /// </summary>
    private void onStateTransferInitUpdate()
    {
        if (SceneManager.GetActiveScene().name == TRANSFERNAME)
        {
            executeStateExit(SystemTransferStatus.Init);
        }
    }

    /// <summary>
    /// SignupPK goes to GameServer, which passes on to Transfer; every other scene type goes to
    /// Transfer directly.
    /// </summary>
    private void onStateTransferInitExit()
    {
        if (GameCenter.NowSceneType == SystemSceneType.SignupPK)
        {
            setState(SystemTransferStatus.GameServer);
        }
        else
        {
            setState(SystemTransferStatus.Transfer);
        }
    }

    /// <summary>
    /// LoginServer and GameServer call executeStateExit from their enter step and have empty
    /// updates, so they pass straight on: LoginServer leads to GameServer, which leads to Transfer.
    /// </summary>
    private void onStateTransferLoginServerEnter()
    {
        executeStateExit(SystemTransferStatus.LoginServer);
    }

    private void onStateTransferLoginServerUpdate()
    {

    }

    private void onStateTransferLoginServerExit()
    {
        setState(SystemTransferStatus.GameServer);
    }

    private void onStateTransferGameServerEnter()
    {
        executeStateExit(SystemTransferStatus.GameServer);
    }

    private void onStateTransferGameServerUpdate()
    {

    }

    private void onStateTransferGameServerExit()
    {
        setState(SystemTransferStatus.Transfer);
    }

    /// <summary>
    /// Starts loading the target scene for GameCenter.NowSceneType unless it is already active, and
    /// the update then waits for it. The Game type differs: it sends IntoShip first and leaves the
    /// scene load to the update once GameCenter.intoShipReady is set.
    /// </summary>
    private void onStateTransferTransferEnter()
    {
        switch (GameCenter.NowSceneType)
        {
            case SystemSceneType.Login:
                if (SceneManager.GetActiveScene().name != LOGINNAME)
                {
                    SceneManager.LoadSceneAsync(LOGINNAME);
                }
                break;
            case SystemSceneType.Lobby:
                if (SceneManager.GetActiveScene().name != LOBBYNAME)
                {
                    SceneManager.LoadSceneAsync(LOBBYNAME);
                    // UILOBBY is cleared so Lobby InitEnvironment waits for the new lobby scene to
                    // register its UI instead of using the old reference.
                    GameCenter.UILOBBY = null;
                }
                break;
            case SystemSceneType.Game:
                // When already in PvP, the game request becomes a return to the lobby;
                // NowSceneType is rewritten so the update and exit take the Lobby branch.
                if (GameCenter.SystemPvpSign == GoToPvpStatus.AlreadyInPVP)
                {
                    if (SceneManager.GetActiveScene().name != LOBBYNAME)
                    {
                        SceneManager.LoadSceneAsync(LOBBYNAME);
                    }
                    GameCenter.NowSceneType = SystemSceneType.Lobby;
                }
                else
                {
                    stateSignLoadingGameScene = false;
                    // Resets ship users, robot control and the previous IntoShip error before
                    // sending IntoShip with the detail scene type, so the update reacts only to
                    // this request's result.
                    GameCenter.ResetRegistSetting();
                    GameCenter.InitShipUserList();
                    GameCenter.InitRobotControl();
                    GameCenter.IntoShipErrorDesc = null;
                    GameCenter.POST.MsgOut(NetMessageType.IntoShip, (int)GameCenter.NowDetailSceneType);
                }
                break;
            case SystemSceneType.Bank:
                if (SceneManager.GetActiveScene().name != BANKNAME)
                {
                    SceneManager.LoadSceneAsync(BANKNAME);
                }
                break;
            case SystemSceneType.Tutorial:
                if (SceneManager.GetActiveScene().name != "NewGuide")
                {
                    SceneManager.LoadSceneAsync("NewGuide");
                }
                break;
            case SystemSceneType.SignupPK:
                if (SceneManager.GetActiveScene().name != "SignupPK")
                {
                    SceneManager.LoadSceneAsync("SignupPK");
                }
                break;
            case SystemSceneType.FishPool:
                if (SceneManager.GetActiveScene().name != "FishPound")
                {
                    SceneManager.LoadSceneAsync("FishPound");
                }
                break;
            case SystemSceneType.OldFishPool:
                if (SceneManager.GetActiveScene().name != "Aquarium")
                {
                    SceneManager.LoadSceneAsync("Aquarium");
                }
                break;
            case SystemSceneType.SmallGame:
                if (SceneManager.GetActiveScene().name != MINIGAMENAME)
                {
                    SceneManager.LoadSceneAsync(MINIGAMENAME);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Polls each frame until the active scene name matches the target, then exits; the exit picks
    /// the main state and first sub-state.
    /// </summary>
    private void onStateTransferTransferUpdate()
    {
        switch (GameCenter.NowSceneType)
        {
            case SystemSceneType.Login:
                if (SceneManager.GetActiveScene().name == LOGINNAME)
                {
                    executeStateExit(SystemTransferStatus.Transfer);
                }
                break;
            case SystemSceneType.Lobby:
                if (SceneManager.GetActiveScene().name == LOBBYNAME)
                {
                    executeStateExit(SystemTransferStatus.Transfer);
                }
                break;
            case SystemSceneType.Bank:
                if (SceneManager.GetActiveScene().name == BANKNAME)
                {
                    executeStateExit(SystemTransferStatus.Transfer);
                }
                break;
            case SystemSceneType.Tutorial:
                if (SceneManager.GetActiveScene().name == "NewGuide")
                {
                    executeStateExit(SystemTransferStatus.Transfer);
                }
                break;
            case SystemSceneType.FishPool:
                if (SceneManager.GetActiveScene().name == "FishPound")
                {
                    executeStateExit(SystemTransferStatus.Transfer);
                }
                break;
            case SystemSceneType.OldFishPool:
                if (SceneManager.GetActiveScene().name == "Aquarium")
                {
                    executeStateExit(SystemTransferStatus.Transfer);
                }
                break;
            case SystemSceneType.SmallGame:
                if (SceneManager.GetActiveScene().name == MINIGAMENAME)
                {
                    executeStateExit(SystemTransferStatus.Transfer);
                }
                break;
            case SystemSceneType.SignupPK:
                if (SceneManager.GetActiveScene().name == "SignupPK")
                {
                    executeStateExit(SystemTransferStatus.Transfer);
                }
                break;
            case SystemSceneType.Game:
                if (GameCenter.intoShipReady)
                {
                    // This flag keeps LoadSceneAsync from being issued on every frame. Once it is
                    // set, a later pass exits once the game scene has become active. Game
                    // InitEnvironment then waits for the fish manager and batteries to register.
                    if (!stateSignLoadingGameScene)
                    {
                        if (SceneManager.GetActiveScene().name != GAMENAME)
                        {
                            stateSignLoadingGameScene = true;
                            SceneManager.LoadSceneAsync(GAMENAME);
                        }
                        else
                        {
                            executeStateExit(SystemTransferStatus.Transfer);
                        }
                    }
                    else if (SceneManager.GetActiveScene().name == GAMENAME)
                    {
                        executeStateExit(SystemTransferStatus.Transfer);
                    }
                }
                else if (GameCenter.IntoShipErrorDesc != null)
                {
                    // A failed IntoShip leaves its error text in IntoShipErrorDesc. A master login
                    // ends the master scene; otherwise the flow restarts at Transfer Init with
                    // Lobby as target, and Lobby InitEnvironment's exit reports and clears the
                    // error. While neither flag is set, the update keeps waiting.
                    if (GameCenter.IsUserMasterLogin)
                    {
                        GameCenter.UserOnEndMasterScene();
                    }
                    else
                    {
                        GameCenter.NowSceneType = SystemSceneType.Lobby;
                        setState(SystemTransferStatus.Init);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Maps the scene type to the main state and, for Login, Lobby, Game, Bank and SignupPK, to a
    /// first sub-state. Tutorial, FishPool, OldFishPool and SmallGame set only the main state, and
    /// both fish pool types share FishPool.
    /// </summary>
    private void onStateTransferTransferExit()
    {
        switch (GameCenter.NowSceneType)
        {
            case SystemSceneType.Login:
                setState(SystemStatus.Login);
                setState(SystemLoginStatus.Idle);
                break;
            case SystemSceneType.Lobby:
                setState(SystemStatus.Lobby);
                setState(SystemLobbyStatus.InitEnvironment);
                break;
            case SystemSceneType.Game:
                setState(SystemStatus.Game);
                setState(SystemGameStatus.InitEnvironment);
                break;
            case SystemSceneType.Bank:
                setState(SystemStatus.Bank);
                setState(SystemBankStatus.CheckPassStatus);
                break;
            case SystemSceneType.Tutorial:
                setState(SystemStatus.Tutorial);
                break;
            case SystemSceneType.FishPool:
                setState(SystemStatus.FishPool);
                break;
            case SystemSceneType.OldFishPool:
                setState(SystemStatus.FishPool);
                break;
            case SystemSceneType.SmallGame:
                setState(SystemStatus.SmallGame);
                break;
            case SystemSceneType.SignupPK:
                setState(SystemStatus.SignupPK);
                setState(SystemSignupPKStatus.Idle);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Opening SignupPK step: resets the PvP sign and signup flags, shows the signing-up text with
    /// the cancel button hidden, and sends PKMatchSignup with the PK scene type. The update waits
    /// for IsUserPKSignupDone, after which Waiting shows the signed-up text.
    /// </summary>
    public void onStateSignupPKIdleEnter()
    {
        GameCenter.SystemPvpSign = GoToPvpStatus.NotGoingPVP;
        GameCenter.IsUserPKSignupDone = false;
        GameCenter.UISIGNUPPK.SetWaitText(GameCenter.DD.GetText("S_SignupPKSigningup"));
        GameCenter.UISIGNUPPK.SetButtonCancelActive(false);
        GameCenter.PKSignupCacelState = 0;
        GameCenter.POST.MsgOut(NetMessageType.PKMatchSignup, (int)GameCenter.NowPKSceneInfo.type);
    }

    public void onStateSignupPKIdleUpdate()
    {
        if (GameCenter.IsUserPKSignupDone)
        {
            executeStateExit(SystemSignupPKStatus.Idle);
        }
    }

    public void onStateSignupPKIdleExit()
    {
        setState(SystemSignupPKStatus.Waiting);
    }

    public void onStateSignupPKWaitingEnter()
    {
        GameCenter.UISIGNUPPK.SetWaitText(GameCenter.DD.GetText("S_SignupPKSignuped"));
    }

    /// <summary>
    /// Moves on to the PK game scene through GameCenter.GotoPKGameScene; no callback in this class
    /// sets the Done sub-state.
    /// </summary>
    public void onStateSignupPKDoneEnter()
    {
        GameCenter.GotoPKGameScene();
    }

    /// <summary>
    /// Lobby setup: resets the PvP sign, starts the order-list and prize-pool timers, stops the
    /// robot timer, resets the online and bribery prize states, and queries promo events in full
    /// the first time and as an update afterward.
    /// </summary>
    private void onStateLobbyInitEnvironmentEnter()
    {
        GameCenter.SystemPvpSign = GoToPvpStatus.NotGoingPVP;
        GameCenter.TIMER.StartCheckOrderList();
        GameCenter.TIMER.StartGetPrizePool();
        GameCenter.TIMER.StopCheckRobotNeed();
        if (GameCenter.JPStarDailStatus != null)
        {
            GameCenter.JPStarDailStatus.isStartCounting = false;
        }
        GameCenter.GameWebType = GameWebViewType.Null;
        GameCenter.NowOnlinePrizeState = OnlinePrizeStatus.Idle;
        GameCenter.NowBriberyPrizeState = OnlinePrizeStatus.Idle;
        if (GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents)
        {
            GameCenter.IsToShowPromoEventsAfterInit = false;
            if (!GameCenter.IsGotPromoEvents)
            {
                GameCenter.QueryPromoEvent();
            }
            else
            {
                GameCenter.QueryPromoEventUpdate();
            }
        }

        // User info for the fork is built from SystemConnectionStatus.storeUserInfo and NowUser,
        // serialized with JsonUtility and handed to GameCenter.NotifyForkUserInfo, so both sources
        // must be set before the lobby is entered.
        if (GameCenter.NowForkInfo.provideUserInfo)
        {
            AndroidSDKUserInfo SDKInfo = new AndroidSDKUserInfo();
            SDKInfo.userId = GameCenter.SystemConnectionStatus.storeUserInfo.userPuid;
            SDKInfo.userName = GameCenter.NowUser.userNickname;
            SDKInfo.level = GameCenter.NowUser.level;
            SDKInfo.creatTime = GameCenter.SystemConnectionStatus.storeUserInfo.userCreatTime;
            SDKInfo.ip = GameCenter.SystemConnectionStatus.storeLoginIP;
            Debug.Log("[GAMECENTER] Notify Fork User Info!");
            GameCenter.NotifyForkUserInfo(JsonUtility.ToJson(SDKInfo));
        }

        // 點擊進入大廳即更新
        GameCenter.POST.MsgOut(NetMessageType.NewVipDoc, GameCenter.VIPStorageInfo.docVersion);
    }
    #endregion

    /// <summary>
    /// Exits at once in the simplified package; otherwise it waits until the lobby scene has set
    /// GameCenter.UILOBBY, which Transfer clears when it loads the lobby.
    /// </summary>
    private void onStateLobbyInitEnvironmentUpdate()
    {
        if (GameCenter.IsSimplifyPackage)
        {
            executeStateExit(SystemLobbyStatus.InitEnvironment);
        }
        else if (GameCenter.UILOBBY != null)
        {
            executeStateExit(SystemLobbyStatus.InitEnvironment);
        }
    }

    /// <summary>
    /// Picks Tutorial for a new user outside the simplified package and update version, otherwise
    /// DailyPopup. It then reports an IntoShip error carried over from a failed game entry, and
    /// runs OnLobbyInitDone once, clearing it so it fires for a single lobby entry.
    /// </summary>
    private void onStateLobbyInitEnvironmentExit()
    {
        if (GameCenter.IsNowUserNewbee && !GameCenter.IsSimplifyPackage && !GameCenter.IsSimplifyUpdateVersion)
        {
            setState(SystemLobbyStatus.Tutorial);
        }
        else
        {
            setState(SystemLobbyStatus.DailyPopup);
        }
        if (GameCenter.IntoShipErrorDesc != null)
        {
            GameCenter.UserOnErrorRespones(NetMessageType.IntoShip, GameCenter.IntoShipErrorDesc);
            GameCenter.IntoShipErrorDesc = null;
        }

        if (GameCenter.OnLobbyInitDone != null)
        {
            GameCenter.OnLobbyInitDone();
            GameCenter.OnLobbyInitDone = null;
        }
    }

    /// <summary>
    /// Returns early in the simplified package, where InitEnvironment's exit does not pick
    /// Tutorial. A user who already finished the tutorial gets the gift and loses the newbie flag;
    /// others start the new guide.
    /// </summary>
    private void onStateLobbyTutorialEnter()
    {
        if (GameCenter.IsSimplifyPackage)
        {
            return;
        }
        if (GameCenter.IsNowUserFinishTutorial)
        {
            GameCenter.UILOBBY.GetGift();
            GameCenter.IsNowUserNewbee = false;
        }
        else
        {
            GameCenter.UserOnBeforTutorial();
            GameCenter.UILOBBY.StartNewGuide();
        }
    }

    /// <summary>
    /// Stays in Tutorial until the gift flag is set, then moves on to DailyPopup.
    /// </summary>
    private void onStateLobbyTutorialUpdate()
    {
        if (GameCenter.IsNowUserGetTutorialGift)
        {
            executeStateExit(SystemLobbyStatus.Tutorial);
        }
    }

    private void onStateLobbyTutorialExit()
    {
        setState(SystemLobbyStatus.DailyPopup);
    }

    /// <summary>
    /// Shows a pending offline-sailing reward, opens the offline-sailing setup the first time for
    /// the user, then requests dial data per branch and starts a two-second timeout. Branches other
    /// than the two named here send no request and rely on the timeout.
    /// </summary>
    private void onStateLobbyDailyPopupEnter()
    {
        // The alert shows only when flag is 1, and flag is set to 0 first, so a later lobby entry
        // does not repeat it.
        if (GameCenter.OfflineSalingReward != null && GameCenter.OfflineSalingReward.flag == 1)
        {
            GameCenter.OfflineSalingReward.flag = 0;
            GameCenter.ALERT.CreatAlertBox(
                GameCenter.OfflineSalingReward.content.Replace("@n", "\n"),
                null,
                GameCenter.OfflineSalingReward.title,
                "确定",
                "取消",
                null
                );
        }

        if (!GameCenter.GetUserSignRecorder(UserSignRecorderType.IsFinishFirstOfflineSailingSetting) &&
            GameCenter.NowBranchSetting.lobbySetting.IsShowingOfflineSaling)
        {
            GameCenter.UILOBBY.OpenOfflineSaling();
            GameCenter.SetUserSignRecorder(UserSignRecorderType.IsFinishFirstOfflineSailingSetting, true);
        }

        // The response flag and status are reset before the request, so an answer left from an
        // earlier lobby entry cannot end this step.
        GameCenter.IsDailyDialResponsed = false;
        GameCenter.DailyDialStatus = new DailyDialInfo();
        if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            GameCenter.POST.MsgOut(NetMessageType.SevenDialInit,
            GameCenter.SevenDialLocalData.dialVersion,
            GameCenter.SevenDialLocalData.docVersion);
        }
        else if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
        {
            GameCenter.POST.MsgOut(NetMessageType.DailyDialStatus);
        }

        StartCoroutine(onDailyPopupTimeout());

    }

    /// <summary>
    /// Waits for a dial response or the timeout, opens the dial as the branch and status call for,
    /// handles promo events, then moves to InLobby.
    /// </summary>
    private void onStateLobbyDailyPopupUpdate()
    {
        if (GameCenter.IsDailyDialResponsed)
        {
            switch (GameCenter.NowBranchSetting.type)
            {
                case BranchIdentifier.EvroTix:
                    switch (GameCenter.DailyDialStatus.status)
                    {
                        case 0:
                            // For BranchIdentifier.EvroTix with status 0, the first time a puid is
                            // seen in IsShowedSevenDialAfterStart the dial opens and status stays
                            // 0. On later entries status becomes -1 before opening, so promo
                            // events below open at once instead of being queued.
                            if (GameCenter.IsShowedSevenDialAfterStart.ContainsKey(GameCenter.NowUser.puid))
                            {
                                GameCenter.DailyDialStatus.status = -1;
                                GameCenter.UserOnOpenDailyDial(DailyDialType.SevenDial);
                            }
                            else
                            {
                                GameCenter.IsShowedSevenDialAfterStart.Add(GameCenter.NowUser.puid, true);
                                GameCenter.UserOnOpenDailyDial(DailyDialType.SevenDial);
                            }
                            break;
                        case -1:
                            GameCenter.UserOnOpenDailyDial(DailyDialType.SevenDial);
                            break;
                        default:
                            Debug.Log("[GAMECONTROL] Daily Dial Passed By Message Status :: " + GameCenter.DailyDialStatus.status);
                            break;
                    }
                    break;
                case BranchIdentifier.Sollaren:
                    switch (GameCenter.DailyDialStatus.status)
                    {
                        case 0:
                            GameCenter.UserOnOpenDailyDial(DailyDialType.DailyDial);
                            break;
                        case -1:
                            GameCenter.UserOnOpenDailyDial(DailyDialType.DailyDial);
                            break;
                        case -2:// 當作請求失敗 不顯示
                            break;
                        default:
                            Debug.Log("[GAMECONTROL] Daily Dial Passed By Message Status :: " + GameCenter.DailyDialStatus.status);
                            break;
                    }
                    break;
            }

            // 放送推廣活動頁面
            if (GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents)
            {
                // Promo events show only while IsShowedPromoEventsAfterStart is false. A non-zero
                // status opens them directly, as notice or page per promoEventsDefaultShowNotice.
                // Status 0, where a dial is opening, queues an EventBox popup instead.
                if (!GameCenter.IsShowedPromoEventsAfterStart)
                {
                    if (GameCenter.DailyDialStatus.status != 0)
                    {
                        GameCenter.IsShowedPromoEventsAfterStart = true;
                        GameCenter.onUserInternalAction(
                            GameCenter.NowBranchSetting.systemSetting.promoEventsDefaultShowNotice ?
                            InternalActionType.PromoEventsNotice : InternalActionType.PromoEvents);
                    }
                    else
                    {
                        GameCenter.AddPopupWindowToOpen(PopupWindowType.EventBox);
                    }
                }
            }

            if (GameCenter.DailyDialStatus.status != 0)
            {
                // 放送推廣活動頁面
                if (GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents)
                {
                    if (!GameCenter.IsShowedPromoEventsAfterStart)
                    {
                        GameCenter.IsShowedPromoEventsAfterStart = true;
                        GameCenter.onUserInternalAction(
                            GameCenter.NowBranchSetting.systemSetting.promoEventsDefaultShowNotice ?
                            InternalActionType.PromoEventsNotice : InternalActionType.PromoEvents);
                    }
                }
            }
            else
            {
            }

            // Exits on the same frame the response is handled, so this handling runs once per
            // lobby entry.
            executeStateExit(SystemLobbyStatus.DailyPopup);
        }
    }

    private void onStateLobbyDailyPopupExit()
    {
        setState(SystemLobbyStatus.InLobby);
    }

    /// <summary>
    /// Started from DailyPopup's enter; if a response arrives within two seconds, the received
    /// status is left as is.
    /// </summary>
    private IEnumerator onDailyPopupTimeout()
    {
        yield return new WaitForSeconds(2f);
        if (!GameCenter.IsDailyDialResponsed)
        {
            Debug.Log("[GAMECONTROL] Seven/Daily Dial Cancel By Message Timeout!");
            // A timeout marks the request as answered with a branch-specific code. EvroTix gets
            // -2 and others get -10. Both fall to the logging default in the update switch, and
            // both are non-zero, so promo events still show.
            GameCenter.DailyDialStatus.status = GameCenter.IsNowBranch(BranchIdentifier.EvroTix) ? -2 : -10;
            GameCenter.IsDailyDialResponsed = true;
        }
        yield break;
    }

    /// <summary>
    /// InLobby starts the room-count, notify and user-item timers; Transfer Init and Login stop
    /// them again.
    /// </summary>
    private void onStateLobbyInLobbyEnter()
    {
        GameCenter.TIMER.StartCheckRoomCount();
        GameCenter.TIMER.StartCheckUserNotify();
        GameCenter.TIMER.StartCheckUserItem();
    }

    private void onStateLobbyInLobbyUpdate()
    {

    }

    /// <summary>
    /// Creates a Robot Control object under the scene's System object and keeps the scene info for
    /// the exit step.
    /// </summary>
    private void onStateGameInitEnvironmentEnter()
    {
        GameObject RobotController = new GameObject("Robot Control");
        RobotController.transform.parent = GameObject.Find("System").transform;
        RobotController.AddComponent<RobotControl>();
        sceneInfo = GameCenter.NowSceneInfo;
    }

    /// <summary>
    /// Waits until the game scene has registered the fish manager and all batteries; fish tide and
    /// path reversal follow in the same call.
    /// </summary>
    private void onStateGameInitEnvironmentUpdate()
    {
        if (GameCenter.FishManagerRegisted && GameCenter.BatteryAllRegisted)
        {
            executeStateExit(SystemGameStatus.InitEnvironment);
            if (GameCenter.SceneOnFormaiton && (!GameCenter.IsSimplifyPackage))
            {
                GameCenter.UIGAME.InFishTide();
            }
            else
            {
            }
            // A reversed scene mirrors both path sets with ReverseAllPath and turns their
            // transforms 180 degrees about the x and y axes.
            if (GameCenter.SceneReverse)
            {
                GameCenter.PATH.ReverseAllPath();
                GameCenter.PATH.transform.localEulerAngles = new Vector3(180, 180, 0);
                GameCenter.FFM.ReverseAllPath();
                GameCenter.FFM.transform.localEulerAngles = new Vector3(180, 180, 0);
            }
        }
    }

    /// <summary>
    /// Finishes game entry: sets up ship users, marks gameSceneReady, releases stored fish and
    /// moves to InGame. It also clears rage, lock, diamond and the three fire modes, so nothing
    /// from the last session carries over.
    /// </summary>
    private void onStateGameInitEnvironmentExit()
    {
        GameCenter.SetupShipUser();
        GameCenter.gameSceneReady = true;
        GameCenter.ReleaseStoreFish();
        GameCenter.UserOnUpdateLotteryButton();
        GameCenter.UserOnSetSkillStatus(true);
        setState(SystemGameStatus.InGame);
        GameCenter.NowUser.rage = false;
        GameCenter.NowUser.lockFish = false;
        GameCenter.NowUser.onDiamond = false;
        GameCenter.SKILL.OnSkillUpdate();

        GameCenter.NowFireStatus.isAutoFire = false;
        GameCenter.NowFireStatus.isRageFire = false;
        GameCenter.NowFireStatus.isDiamondFire = false;

        if (!GameCenter.IsSimplifyPackage)
        {
            GameCenter.UIGAME.SetOnlinePrize(
                GameCenter.NowOnlinePrizeState,
                GameCenter.NowOnlinePrizeETA,
                GameCenter.NowOnlinePrizeCoin
                );
            // The bribery progress timer restarts only for a non-idle state; Transfer Init stopped
            // it on the way in.
            if (GameCenter.NowBriberyPrizeState != OnlinePrizeStatus.Idle)
            {
                GameCenter.TIMER.StartCheckBriberyPrizeProgress();
                GameCenter.UIGAME.SetBriberyPrize(
                    GameCenter.NowBriberyPrizeState,
                    GameCenter.NowBriberyNowProgress,
                    GameCenter.NowBriberyTarget,
                    GameCenter.NowBriberyPrizeETA
                    );
            }
        }

        // A PvP scene sets AlreadyInPVP, which makes the next transfer to the Game type go to the
        // lobby instead. Robots switch on only in non-PvP scenes, and only when
        // GameCenter.IsNeedSwitchOnRobot allows.
        if (sceneInfo.isPvpScene)
        {
            GameCenter.SystemPvpSign = GoToPvpStatus.AlreadyInPVP;
            GameCenter.UIGAME.InitPvpScene();
        }
        else if (GameCenter.IsNeedSwitchOnRobot())
        {
            Debug.Log("[GAMECONTROL] Robot Switch On!");
            GameCenter.TIMER.StartCheckRobotNeed();
        }

        // PK scenes report readiness and start with IsPKStart false.
        if (GameCenter.NowSceneInfo.isPKScene)
        {
            GameCenter.OnPKSceneReady();
            GameCenter.IsPKStart = false;
        }
    }

    private void onStateGameInGameEnter()
    {

    }

    private void onStateGameInGameUpdate()
    {

    }

    #region xml doc
    /// <summary>
    /// Bool read: a missing key gives defaultResult and is logged here, since the null default
    /// passed on suppresses the inner log. A present value is true only when its text is exactly
    /// "true", so "True" or "1" read as false.
    /// </summary>
    public bool getXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey key, bool defaultResult)
    {
        string temp = getXmlDocAttribute(
            xmlDoc,
            GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion),
            null);

        if (temp == null)
        {
            Debug.Log("[GAMECONTROL] Ask XML For " + GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion) + ", XML Don't Has This Key, Use Default Value : " + defaultResult);
        }

        return temp == null ? defaultResult : ((temp == "true") ? true : false);
    }

    /// <summary>
    /// Maps the setting key to its XPath with GetXmlDocKey for PuppetIdentifier.OriginalVersion,
    /// then reads it as text.
    /// </summary>
    public string getXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey key, string defaultResult = null)
    {
        return getXmlDocAttribute(
            xmlDoc,
            GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion),
            defaultResult);
    }

    /// <summary>
    /// Treats key as an XPath for SelectSingleNode. A missing node returns defaultResult, logged
    /// only when that default is not null; a present node returns its InnerText.
    /// </summary>
    public string getXmlDocAttribute(XmlDocument xmlDoc, string key, string defaultResult = null)
    {
        bool flag = xmlDoc.SelectSingleNode(key) == null;
        if (flag == true && defaultResult != null)
        {
            Debug.Log("[GAMECONTROL] Ask XML For " + key + ", XML Don't Has This Key, Use Default Value : " + defaultResult);
        }

        return flag == true ? defaultResult : xmlDoc.SelectSingleNode(key).InnerText;
    }

    /// <summary>
    /// Returns the InnerText of each node matching the key's XPath, in document order, or an empty
    /// array when none match, so callers never get null.
    /// </summary>
    public string[] getXmlDocAttributeList(XmlDocument xmlDoc, XMLSettingKey key)
    {
        XmlNodeList itemList = xmlDoc.SelectNodes(GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion));
        if (itemList.Count > 0)
        {
            string[] resultList = new string[itemList.Count];
            for (int i = 0; i < itemList.Count; i++)
            {
                resultList[i] = itemList.Item(i).InnerText;
            }
            return resultList;
        }
        else
        {
            return new string[0];
        }
    }
    #endregion

    #region stateControl
    #region setState
    /// <summary>
    /// Changes only the main state and resets no sub-state, so callers follow it with a sub-state
    /// setState, as onStateTransferTransferExit does.
    /// </summary>
    public void setState(SystemStatus state)
    {
        GameCenter.SetState(state);
    }

    /// <summary>
    /// Each sub-state overload resets the target's entry in stateControl before recording it in
    /// GameCenter.
    /// </summary>
    public void setState(SystemLoadingStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }

    public void setState(SystemLoginStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }

    public void setState(SystemLobbyStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }

    public void setState(SystemGameStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }

    public void setState(SystemTransferStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }

    public void setState(SystemBankStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }

    public void setState(SystemSignupPKStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }
    #endregion

    #region stateKey
    /// <summary>
    /// Prefixes keep equal member names from different enums apart: Idle under Loading and Login
    /// becomes "Loading_Idle" and "Login_Idle".
    /// </summary>
    private string getStateKey(SystemLoadingStatus state)
    {
        return "Loading_" + state.ToString();
    }

    private string getStateKey(SystemLoginStatus state)
    {
        return "Login_" + state.ToString();
    }

    private string getStateKey(SystemLobbyStatus state)
    {
        return "Lobby_" + state.ToString();
    }

    private string getStateKey(SystemGameStatus state)
    {
        return "Game_" + state.ToString();
    }

    private string getStateKey(SystemTransferStatus state)
    {
        return "Transfer_" + state.ToString();
    }

    private string getStateKey(SystemBankStatus state)
    {
        return "Bank_" + state.ToString();
    }

    private string getStateKey(SystemSignupPKStatus state)
    {
        return "SignupPK_" + state.ToString();
    }
    #endregion

    #region resetState
    /// <summary>
    /// Every typed resetState overload funnels here through getStateKey.
    /// </summary>
    public void resetState(string key)
    {
        stateControl.ResetState(key);
    }

    public void resetState(SystemLoadingStatus state)
    {
        resetState(getStateKey(state));
    }

    public void resetState(SystemLoginStatus state)
    {
        resetState(getStateKey(state));
    }

    public void resetState(SystemLobbyStatus state)
    {
        resetState(getStateKey(state));
    }

    public void resetState(SystemGameStatus state)
    {
        resetState(getStateKey(state));
    }

    public void resetState(SystemTransferStatus state)
    {
        resetState(getStateKey(state));
    }

    public void resetState(SystemBankStatus state)
    {
        resetState(getStateKey(state));
    }

    public void resetState(SystemSignupPKStatus state)
    {
        resetState(getStateKey(state));
    }
    #endregion

    #region executeStateExit
    /// <summary>
    /// Typed overloads build keys the same way as the registrations in initStateControlDelegate, so
    /// the same enum member names the same entry.
    /// </summary>
    public void executeStateExit(string key)
    {
        stateControl.ExecuteStateExit(key);
    }

    public void executeStateExit(SystemLoadingStatus state)
    {
        executeStateExit(getStateKey(state));
    }

    public void executeStateExit(SystemLoginStatus state)
    {
        executeStateExit(getStateKey(state));
    }

    public void executeStateExit(SystemLobbyStatus state)
    {
        executeStateExit(getStateKey(state));
    }

    public void executeStateExit(SystemGameStatus state)
    {
        executeStateExit(getStateKey(state));
    }

    public void executeStateExit(SystemTransferStatus state)
    {
        executeStateExit(getStateKey(state));
    }

    public void executeStateExit(SystemBankStatus state)
    {
        executeStateExit(getStateKey(state));
    }

    public void executeStateExit(SystemSignupPKStatus state)
    {
        executeStateExit(getStateKey(state));
    }
    #endregion
    #endregion
}
