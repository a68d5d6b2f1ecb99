/*
 * Keeps the client-side state of a round-based betting game that is fed by a post office message
 * hub. Start registers this client for twelve message ids, seeds default payout, chip and
 * state-duration tables, and asks the server to start the game. Server messages arrive through
 * onMessage, which routes each id to a handler that parses Hashtable fields, often JSON arrays,
 * into local tables, banker data, history and bet counts, then calls setState or a notify method.
 * Each notify method forwards one piece of state to the other components on this GameObject
 * through SendMessage. User commands check banker status and game state before sending bets, and
 * bets reach the local counts only once the server confirms them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 邮局的鲨鱼敲金蛋游戏客户端
/// </summary>
public class PostOfficeClientForSmallGameShark: PostOfficeClient {
    //--- CONST ---
    //Debug Key
    private string debugKey = "[SMALLGAMESHARK]";
    //PostOffice
    private PostOffice POST;
	//*** 全局数据 ***
    /* 注意：全局数据是在游戏开始时，或者游戏中有改变时，才会被服务器发送的数据
     * 当对局数据重置，或者客户端的鲨鱼敲金蛋游戏数据重置时，也应该重置全局数据
     * */
    //下注倍率表
    private Dictionary<string, int> localBetMultipleTable;
    //下注金额表
    private Dictionary<int, int> localBetValueTable;
    //游戏状态持续时间
    private Dictionary<SmallGameSharkStateType, int> localStateDurationTabble;


    //*** 本局数据 ***
    /* 注意：本局数据是在服务器连接成功时，或者每一场新局开始时被服务器发送的数据
     * 当对局数据重置时，应该重置本局数据
     * */
    //当前游戏状态
    private SmallGameSharkStateType localState;
    //当前游戏状态持续时间
    private int localStateTimeLeft = 0;
    //近几局游戏结果列表
    private string[] localHistoryLine;
    //庄家列表
    private string[] localBankerLine;
    //庄家ID列表
    private string[] localBankerIdLine;
    //当前玩家庄家状态
    private SmallGameSharkBankerStatus localBanker;

    //*** 分局数据 ***
    /* 注意：本对局数据是在游戏开始投注或本局游戏结束时被重置的数据，其中也包括客户端数据
     * 当对局数据重置时，应该重置本对局数据
     * */
    //每局开始的标示符
    private string localRoundSign = "xxx";
    //用户的历史下注表
    private List<IdWithCount> localUserBetHistory;
    //玩家是否用过历史下注
    private bool localIsUserUsedHistoryBet = false;
    //玩家的当前下注表
    private Dictionary<string, int> localNowUserBetCount;
    //玩家的所有下注表
    private Dictionary<string, string> localAllUserBetCount;
    //玩家当前选择的下注金额
    private int localUserSelectBetValue = 1;
    //本局游戏的开奖结果
    private SmallGameSharkResult localSharkResult;
    //本局用户的获得奖金
    private SmallGameSharkPrize localUserPrize;
    //本局游戏的池中人数
    private int localPlayerCount;
    //当前奖池数据 - 客户端数据
    private int localCJValue = 0;
    //当前游戏的在线人数
    private int localUserCount = 0;
    //是否自动续压
    private bool localIsAutoBetAgain = false;

    //-- 测试数据 --
    public bool onTest;
    /// <summary>
    /// Test switches act only while onTest is set: onTestDebug adds a log line to each notify
    /// method, and onTestAutoBet makes notifyStateChange try three random bets on every state
    /// change.
    /// </summary>
    public bool onTestDebug;
    public bool onTestAutoBet;
    /// <summary>
    /// From here to testPrize, the test fields (apart from the test trigger inputs) are overwritten
    /// every frame by Update while onTest is set, so they mirror the private state rather than feed
    /// it.
    /// </summary>
    public IdWithCount[] testMultipleTable;
    public IdWithCount[] testBetValueTable;
    public IdWithCount[] testStateDuration;
    public string[] testHistoryLine;
    public string[] testBankerLine;
    public string[] testBankerIdLine;
    public bool testIsNowUserInBankerList;
    public int testUserBankerStatus;
    public SmallGameSharkBankerStatus testBanker;
    public string testBankerText;
    public SmallGameSharkStateType testState;
    public int testStateTimeLeft;
    public int testCJPrize;
    public string testRoundSign;
    public int testUserSelectedBetValue;
    public bool testIsBetAgainAviable;
    public IdWithCount[] testUserBetHistory;
    public IdWithCount[] testUserBetCount;
    public IdWithDesc[] testAllUserBetCount;
    public SmallGameSharkResult testResult;
    public SmallGameSharkPrize testPrize;
    /// <summary>
    /// Inputs for the one-shot test triggers: testInputBetValue is passed to onUserChangeBetValue
    /// as a chip number, and testInputBetType is passed to onUserChangeBetType.
    /// </summary>
    public int testInputBetValue;
    public string testInputBetType = "FQ_1";
    /// <summary>
    /// Update clears each of these trigger flags before running its action, so switching one on in
    /// the inspector fires the action once.
    /// </summary>
    public bool onTestChangeBetValue;
    public bool onTestBetOne;
    public bool onTestBetAgain;
    public bool onTestBetList;
    public bool onTestBanker;
    /// <summary>
    /// Unlike the other triggers, onTestBankerStatus is never cleared, so it logs the banker id
    /// data every frame while it is set.
    /// </summary>
    public bool onTestBankerStatus;
    //自动测试时可选的下注类型
    private string[] testBetType = new string[] { "FQ_1", "FQ_2", "FQ_3", "FQ_4", "SIZE_1", "SIZE_2", "SHARK_1", "SHARK_2", "ZS_1", "ZS_2", "ZS_3", "ZS_4" };

    //玩家是否在庄家列表中
    private bool localIsNowUserInBankerList {
        get {
            // An empty id list returns false before any lookup. A negative index from the lookup
            // means the current user id is not in the banker id list.
            if (localBankerIdLine.Length > 0) {
                return (Zalretec.Base.GetArrayIndex(localBankerIdLine, GameCenter.NowUser.userId) < 0) ? false : true;
            }
            return false;
        }
    }


    //-- 外部可用数据 ---

    /// <summary>
    /// 当前的庄家信息
    /// </summary>
    public SmallGameSharkBankerStatus nowBanker {
        get { return localBanker; }
    }
    /// <summary>
    /// 庄家的列表
    /// </summary>
    public string[] nowBankerLine {
        get { return localBankerLine; }
    }
    /// <summary>
    /// 近几局游戏结果列表
    /// </summary>
    public string[] nowHistoryLine {
        get { return localHistoryLine; }
    }
    /// <summary>
    /// 当前状态
    /// </summary>
    public SmallGameSharkStateType nowState {
        get { return localState; }
    }
    /// <summary>
    /// 池中的玩家数量
    /// </summary>
    public int nowPlayerCount {
        get { return localPlayerCount; }
    }
    /// <summary>
    /// 当前玩家的庄家状态 -1.不是  0.是庄家  1.在庄家池中
    /// </summary>
    public int nowUserBankerStatus {
        get {
            // Status 1 (in the banker list) is checked first, so a listed user reports 1 even if
            // their id also matches the current banker. Status 0 needs a non-system banker whose
            // id equals the current user's id. Every other case gives -1.
            if (localIsNowUserInBankerList) {
                return 1;
            } else {
                if (localBanker.isSystem) {
                    return -1;
                } else {
                    if (GameCenter.NowUser.userId == localBanker.id) {
                        return 0;
                    } else {
                        return -1;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 到庄家的文字
    /// </summary>
    public string nowBankerBtnText {
        get {
            // Maps the status to the button label: -1 gives the apply label, 1 gives the
            // cancel-application label, and 0 gives the step-down label.
            return ((nowUserBankerStatus == -1) ? ("上庄") : ((nowUserBankerStatus == 1) ? ("取消上庄") : ("下庄")));
        }
    }
    /// <summary>
    /// 当前奖池数
    /// </summary>
    public int nowCJValue {
        get {
            // In the bet and play states the value is the client-side random number that
            // modifyLocalCJValue refreshes each second. In the prize state it switches to the pool
            // value from the server's round result, or 0 if no result has arrived. Other states
            // show 0.
            if (localState == SmallGameSharkStateType.PlayState || localState == SmallGameSharkStateType.BetState) {
                return localCJValue;
            } else if (localState == SmallGameSharkStateType.PrizeState) {
                return (localSharkResult != null) ? localSharkResult.cjPrizeValue : 0;
            } else {
                return 0;
            }
        }
    }
    /// <summary>
    /// 续压按钮是否有效
    /// </summary>
    public bool isBetAgainAviable {
        get {
            // Rebet is offered only to a non-banker (status -1) during the bet state. It also
            // requires that no manual bet or rebet has happened yet this round, and that a
            // confirmed bet history is left from the user's last betting.
            if (nowUserBankerStatus == -1) {
                if (localState == SmallGameSharkStateType.BetState) {
                    if (!localIsUserUsedHistoryBet && localUserBetHistory.Count > 0) {
                        return true;
                    } else {
                        return false;
                    }
                } else {
                    return false;
                }
            } else {
                return false;
            }
        }
    }
    /// <summary>
    /// 下注筹码值
    /// </summary>
    public int nowUserSelectedBetValue {
        get { return localUserSelectBetValue; }
    }
    /// <summary>
    /// 当前状态的持续时间
    /// </summary>
    public int nowStateTimeLeft {
        get { return localStateTimeLeft; }
    }
    /// <summary>
    /// 试玩人数
    /// </summary>
    public int nowUserCount {
        get { return localUserCount; }
    }
    /// <summary>
    /// 当前是否自动续压
    /// </summary>
    public bool nowIsAutoBetAgain {
        get { return localIsAutoBetAgain; }
    }

    // -- FUNCTION --
    /// <summary>
    /// 获取当前玩家对某种下注类型的下注值
    /// </summary>
    public int getNowUserBetCount(string betType) {
        // Returns the summed amount of this user's confirmed bets on the type, or 0 when nothing
        // has been confirmed for it since the last cleanData.
        return localNowUserBetCount.ContainsKey(betType) ? localNowUserBetCount[betType] : 0;
    }
    /// <summary>
    /// 获取整个游戏对某种下注类型的下注值
    /// </summary>
    public string getAllUserBetCount(string betType) {
        // Returns the server's total for the type as last received, or "0" if no update has named
        // that type since the last cleanData. The total stays as text and is never parsed here.
        return localAllUserBetCount.ContainsKey(betType) ? localAllUserBetCount[betType] : "0";
    }
    /// <summary>
    /// 获取某种射灯类型的下注盈利倍率
    /// </summary>
    public int getBetTypeMultiply(string betType) {
        // Uses the indexer directly, so betType must be one of the keys seeded in Start, and an
        // unknown key throws KeyNotFoundException. The init message can change the values but
        // never adds keys.
        return localBetMultipleTable[betType];
    }
    /// <summary>
    /// 获取某种游戏状态的持续时间
    /// </summary>
    public int getStateDuration(SmallGameSharkStateType state) {
        // Throws KeyNotFoundException for a state with no entry. The default table has no
        // InitWaiting entry, though the init message may add entries by numeric position.
        return localStateDurationTabble[state];
    }
    /// <summary>
    /// 获取某种筹码的价值数
    /// </summary>
    public int getBetValue(int valueType) {
        // valueType is the chip number. For example, 3 gives 100000 with the defaults, unless the
        // init message has replaced it.
        return localBetValueTable[valueType];
    }

    // -- NOTIFICATION ---
    /// <summary>
    /// 通知外界可以使用游戏了
    /// </summary>
    public void notifyInitDone() {
        if (onTest && onTestDebug) Debug.Log(debugKey +" ::NOTIFY::InitDone:: ");
        // SendMessage calls a method of this name on each component of this GameObject, and
        // DontRequireReceiver keeps it silent if none has one. The other notify methods use the
        // same pattern, each with its own payload.
        gameObject.SendMessage("sharkInitDone", null, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// 通知游戏状态改变
    /// </summary>
    public void notifyStateChange() {
        if (onTest) {
            if (onTestDebug) Debug.Log(debugKey + " ::NOTIFY::StateChange:: ");
            if (onTestAutoBet) {
                // Auto-test picks a random chip number from 1 to 4 (the int overload of
                // Random.Range excludes the upper bound) and a random bet type, three times. Each
                // bet still passes the guards in onUserChangeBetType, so nothing is sent outside
                // the bet state.
                for (int i = 0; i < 3; i++) {
                    onUserChangeBetValue(UnityEngine.Random.Range(1, 5));
                    onUserChangeBetType(testBetType[UnityEngine.Random.Range(0, testBetType.Length)]);
                }
            }
        }
        // The state goes out after the test bets. When called from setState, it also goes out
        // after any auto rebet or cleanData done for the new state.
        gameObject.SendMessage("sharkStateChange", localState, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// 通知开奖结果
    /// </summary>
    public void notifyOpenResult() {
        if (onTest && onTestDebug) Debug.Log(debugKey + " ::NOTIFY::OpenResult:: ");
        gameObject.SendMessage("sharkOpenResult", localSharkResult, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// 通知用户获得奖金
    /// </summary>
    public void notifyUserPrize() {
        if (onTest && onTestDebug) Debug.Log(debugKey + " ::NOTIFY::UserPrize:: ");
        gameObject.SendMessage("sharkUserPrize", localUserPrize, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// 通知庄家信息改变了
    /// </summary>
    public void notifyBankerChange() {
        if (onTest && onTestDebug) Debug.Log(debugKey + " ::NOTIFY::BankerChange:: ");
        gameObject.SendMessage("sharkBankerChange", localBanker, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// 通知历史列表改变
    /// </summary>
    public void notifyHistoryLineChange() {
        if (onTest && onTestDebug) Debug.Log(debugKey + " ::NOTIFY::HistoryChange:: ");
        gameObject.SendMessage("sharkHistoryLineChange", localHistoryLine, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// 通知庄家列表改变
    /// </summary>
    public void notifyBankerLineChange() {
        if (onTest && onTestDebug) Debug.Log(debugKey + " ::NOTIFY::BankerLineChange:: ");
        gameObject.SendMessage("sharkBankerLineChange", localBankerLine, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// 通知用户的金额不足
    /// </summary>
    public void notifyUserLessMoney() {
        if (onTest && onTestDebug) Debug.Log(debugKey + " ::NOTIFY::LessMoney:: ");
        gameObject.SendMessage("sharkUserLessMoney", null, SendMessageOptions.DontRequireReceiver);
    }

    //-- BEHAVHIOR --
    void Start() {
        // The tables, banker object, id list and bet history are created, and cleanData allocates
        // the bet dictionaries, before the init request is sent, because the init handler writes
        // into all of them. The repeating timers start only after that.
        POST = GameCenter.POST;

        // Each id registered here has a matching case in onMessage. An id registered without a
        // case would be received and ignored.
        POST.RegistPostOfficeClient("shark_init", this);
        POST.RegistPostOfficeClient("shark_state", this);
        POST.RegistPostOfficeClient("shark_bet", this);
        POST.RegistPostOfficeClient("shark_bet_all", this);
        POST.RegistPostOfficeClient("shark_update_bet_list", this);
        POST.RegistPostOfficeClient("shark_open", this);
        POST.RegistPostOfficeClient("shark_prize", this);
        POST.RegistPostOfficeClient("shark_bankerData", this);
        POST.RegistPostOfficeClient("shark_update_bankerLine", this);
        POST.RegistPostOfficeClient("shark_update_historyLine", this);
        POST.RegistPostOfficeClient("shark_banker", this);
        POST.RegistPostOfficeClient("game_user_count", this);

        //初始下注倍率标志与倍率的对应关系
        localBetMultipleTable = new Dictionary<string, int>();
        // Default payout multiples keyed by bet type. The init message may overwrite values for
        // these keys but cannot add new ones, so this key set is the set of types
        // getBetTypeMultiply accepts.
        localBetMultipleTable.Add("FQ_1", 4);
        localBetMultipleTable.Add("FQ_2", 6);
        localBetMultipleTable.Add("FQ_3", 12);
        localBetMultipleTable.Add("FQ_4", 24);
        localBetMultipleTable.Add("SIZE_1", 2);
        localBetMultipleTable.Add("SIZE_2", 2);
        localBetMultipleTable.Add("SHARK_1", 72);
        localBetMultipleTable.Add("SHARK_2", 36);
        localBetMultipleTable.Add("ZS_1", 24);
        localBetMultipleTable.Add("ZS_2", 12);
        localBetMultipleTable.Add("ZS_3", 6);
        localBetMultipleTable.Add("ZS_4", 4);

        //初始下注筹码值与筹码的对应关系
        localBetValueTable = new Dictionary<int, int>();
        // Default chip amounts keyed by chip number 1 to 4. Bets carry the chip number, and
        // confirmOneUserBet converts it through this table. The init message overwrites entries by
        // position (element 0 goes to key 1, and so on) and can add higher keys.
        localBetValueTable.Add(1, 1000);
        localBetValueTable.Add(2, 10000);
        localBetValueTable.Add(3, 100000);
        localBetValueTable.Add(4, 1000000);

        //初始状态持续时间的对应关系
        localStateDurationTabble = new Dictionary<SmallGameSharkStateType, int>();
        // Default durations per state, in the one-second ticks counted down by
        // modifyLocalStateTime. setState copies the entry for the new state into the time left, or
        // uses -1 when the state has no entry.
        localStateDurationTabble.Add(SmallGameSharkStateType.Init, 1000);
        localStateDurationTabble.Add(SmallGameSharkStateType.BetState, 10);
        localStateDurationTabble.Add(SmallGameSharkStateType.PlayState, 10);
        localStateDurationTabble.Add(SmallGameSharkStateType.PrizeState, 10);
        localStateDurationTabble.Add(SmallGameSharkStateType.ClenState, 5);

        //初始化庄家状态
        localBanker = new SmallGameSharkBankerStatus();

        //初始化庄家数据
        localBankerIdLine = new string[0];

        //初始玩家的下注历史
        localUserBetHistory = new List<IdWithCount>();

        //重置数据
        cleanData();

        //向服务端，发信息告知已经进入鲨鱼敲金蛋游戏
        POST.MsgOut(NetMessageType.SmallGameSharkInit);

        //创建一个计算时间的计时器每秒触发
        InvokeRepeating("modifyLocalStateTime", 0, 1);
        //创建一个计算进奖池金额的计时器每秒触发
        InvokeRepeating("modifyLocalCJValue", 0, 1);
        //创建一个计算玩家在线数量的计时器每分钟触发
        InvokeRepeating("modifyLocalUserCount", 0, 60);
    }

    /// <summary>
    /// Does work only in test mode. Each frame it copies private state into the public test fields
    /// for inspection, then runs any test trigger that has been switched on.
    /// </summary>
    void Update() {
        //Testing Field
        if (onTest) {
            //转化一下测试属性
            List<IdWithCount> tempFoeTest = new List<IdWithCount>();
            // Dictionaries are flattened into IdWithCount arrays so the inspector can show them.
            // Int and enum keys are turned into their text form.
            if (localBetMultipleTable.Count > 0) {
                foreach (KeyValuePair<string, int> kp in localBetMultipleTable) {
                    tempFoeTest.Add(new IdWithCount(kp.Key, kp.Value));
                }
            }
            testMultipleTable = tempFoeTest.ToArray();

            tempFoeTest = new List<IdWithCount>();
            if (localBetValueTable.Count > 0) {
                foreach (KeyValuePair<int, int> kp in localBetValueTable) {
                    tempFoeTest.Add(new IdWithCount(kp.Key.ToString(), kp.Value));
                }
            }
            testBetValueTable = tempFoeTest.ToArray();

            tempFoeTest = new List<IdWithCount>();
            if (localStateDurationTabble.Count > 0) {
                foreach (KeyValuePair<SmallGameSharkStateType, int> kp in localStateDurationTabble) {
                    tempFoeTest.Add(new IdWithCount(kp.Key.ToString(), kp.Value));
                }
            }
            testStateDuration = tempFoeTest.ToArray();

            // These assignments copy references, so the test fields share the live arrays and
            // objects instead of holding snapshots.
            testHistoryLine = localHistoryLine;
            testBankerLine = localBankerLine;
            testBankerIdLine = localBankerIdLine;
            testBanker = localBanker;
            testResult = localSharkResult;
            testPrize = localUserPrize;

            testState = localState;
            // The computed properties are evaluated here every frame, so their shown results
            // follow banker status and state as they change.
            testIsBetAgainAviable = isBetAgainAviable;
            testCJPrize = nowCJValue;
            testStateTimeLeft = localStateTimeLeft;
            testBankerText = nowBankerBtnText;
            testRoundSign = localRoundSign;
            testUserSelectedBetValue = localUserSelectBetValue;
            testIsNowUserInBankerList = localIsNowUserInBankerList;
            testUserBankerStatus = nowUserBankerStatus;

            testUserBetHistory = localUserBetHistory.ToArray();

            tempFoeTest = new List<IdWithCount>();
            if (localNowUserBetCount.Count > 0) {
                foreach (KeyValuePair<string, int> kp in localNowUserBetCount) {
                    tempFoeTest.Add(new IdWithCount(kp.Key, kp.Value));
                }
            }
            testUserBetCount = tempFoeTest.ToArray();

            List<IdWithDesc> tempFoeTest2 = new List<IdWithDesc>();
            if (localAllUserBetCount.Count > 0) {
                foreach (KeyValuePair<string, string> kp in localAllUserBetCount) {
                    tempFoeTest2.Add(new IdWithDesc(kp.Key, kp.Value));
                }
            }
            testAllUserBetCount = tempFoeTest2.ToArray();


            // -- ON TEST FUNCTION --
            //改变下注金额
            if (onTestChangeBetValue) {
                onTestChangeBetValue = false;
                onUserChangeBetValue(testInputBetValue);
            }
            //对某类型进行下注
            if (onTestBetOne) {
                onTestBetOne = false;
                onUserChangeBetType(testInputBetType);
            }
            //续压
            if (onTestBetAgain) {
                onTestBetAgain = false;
                onUserBetAgain();
            }
            //下注列表
            if (onTestBetList) {
                onTestBetList = false;

                // Builds the fixed test list "FQ_1|1,FQ_2|1,FQ_3|1,FQ_4|1,SIZE_2|2". Each entry is
                // a type, a bar and a chip number, with a comma after every entry except the last,
                // the same format postUserBetAll uses.
                string saveBetString = string.Empty;
                List<IdWithCount> bets = new List<IdWithCount>();
                bets.Add(new IdWithCount("FQ_1", 1));
                bets.Add(new IdWithCount("FQ_2", 1));
                bets.Add(new IdWithCount("FQ_3", 1));
                bets.Add(new IdWithCount("FQ_4", 1));
                bets.Add(new IdWithCount("SIZE_2", 2));

                int betCount = bets.Count;
                int index = 1;

                foreach (IdWithCount iwc in bets) {
                    saveBetString += iwc.id + "|" + iwc.count;
                    saveBetString += (index < betCount) ? "," : string.Empty;
                    index++;
                }

                // Sent straight to the server without the banker and state checks that the user
                // commands apply.
                POST.MsgOut(NetMessageType.SmallGameSharkBetAll, saveBetString);
            }
            //测试上庄
            if (onTestBanker) {
                onTestBanker = false;
                postUserBanker();
            }
            // 测试庄家状态
            if (onTestBankerStatus) {
                // Reads element 0 directly, so this trigger expects a non-empty id list.
                Debug.Log(localBankerIdLine.Length);
                Debug.Log(localBankerIdLine[0]);
                Debug.Log(GameCenter.NowUser.userId);
                Debug.Log(Zalretec.Base.GetArrayIndex(localBankerIdLine, GameCenter.NowUser.userId));
            }
        }
        //Testing Field
    }


    //-- 设置游戏状态 --
    /// <summary>
    /// 设置游戏的全局状态(注意，换状态有时间的)
    /// </summary>
    private void setState(SmallGameSharkStateType state) {

        //保存旧状态
        SmallGameSharkStateType oldState = localState;
        //设置持续时间
        localStateTimeLeft = (localStateDurationTabble.ContainsKey(state)) ? (localStateDurationTabble[state]) : (-1);

        //设置游戏状态
        localState = state;

        //根据不同状态，不同的状态内容
        switch (localState) {
            // A state with no duration entry, such as InitWaiting with the defaults, gets -1 as
            // its time left. modifyLocalStateTime turns that into 0 on its next tick.
            case SmallGameSharkStateType.InitWaiting:
                break;
            // localState is already BetState at this point, so the auto rebet passes the state
            // check in onUserBetAgain. It still needs status -1 and an unused history.
            case SmallGameSharkStateType.BetState: {
                    // 自动续压游戏
                    if (localIsAutoBetAgain) onUserBetAgain();
                    break;
                }
            // Reaching play straight from InitWaiting means this client did not see this round's
            // bet state, so the call falls back to InitWaiting and returns. The nested call has
            // already sent the state change, so the return avoids a second notify. Otherwise, a
            // result already received for this round is shown now.
            case SmallGameSharkStateType.PlayState: {
                    //提示出牌动作
                    if (oldState == SmallGameSharkStateType.InitWaiting) {
                        //如果隔了一场，那么按初始状态走
                        setState(SmallGameSharkStateType.InitWaiting);
                        return;
                    } else {
                        //通知游戏本局的开奖结果
                        if (localSharkResult != null) notifyOpenResult();
                    }
                    break;
                }
            // Same rule as the play state: after InitWaiting the client stays waiting. Otherwise,
            // a prize already received for this round is shown now. A prize that arrives later is
            // shown by onMsgSmallGameSharkPrize instead.
            case SmallGameSharkStateType.PrizeState: {
                    //提示出玩家输赢动作
                    if (oldState == SmallGameSharkStateType.InitWaiting) {
                        //如果隔了一场，那么按初始状态走
                        setState(SmallGameSharkStateType.InitWaiting);
                        return;
                    } else {
                        //通知游戏本局的开奖结果
                        if (localUserPrize != null) notifyUserPrize();
                    }
                    break;
                }
            // cleanData resets the round sign, the used-history flag, both bet tables, the result
            // and the prize. It keeps localUserBetHistory, so the next bet state can offer a
            // rebet.
            case SmallGameSharkStateType.ClenState: {
                    //收掉玩家的筹码
                    cleanData();
                    break;
                }
        }

        //通知状态改变
        notifyStateChange();
    }


    //-- 重置本对局数据 ---
    /// <summary>
    /// 确认了一个用户的下注数
    /// </summary>
    private void confirmOneUserBet(string betType, int betValue) {
        //添加用户的下注历史
        localUserBetHistory.Add(new IdWithCount(betType, betValue));
        //添加本地的玩家下注表
        if (!localNowUserBetCount.ContainsKey(betType)) {
            // betValue is a chip number, so the amount added comes from the chip table. With
            // defaults, FQ_1 confirmed with chip 2 adds 10000, and a later chip 1 on FQ_1 makes it
            // 11000. The history stores the raw chip number.
            localNowUserBetCount.Add(betType, localBetValueTable[betValue]);
        } else {
            localNowUserBetCount[betType] += localBetValueTable[betValue];
        }
    }
    /// <summary>
    /// 更新所有玩家的下注状态(本地的有服务器的玩家下注)
    /// </summary>
    private void updateAllUserBet(string betType, string betValue) {
        // The server sends totals as text, and each update replaces the stored total for that type
        // instead of adding to it.
        if (!localAllUserBetCount.ContainsKey(betType)) {
            localAllUserBetCount.Add(betType, betValue);
        } else {
            localAllUserBetCount[betType] = betValue;
        }
    }
    /// <summary>
    /// 每秒更新本地时间
    /// </summary>
    private void modifyLocalStateTime() {
        // Clamped at 0 so the countdown never goes negative; this also turns a -1 from setState
        // into 0.
        localStateTimeLeft = Mathf.Max(localStateTimeLeft - 1, 0);
    }
    /// <summary>
    /// 每秒更新本地奖池数值
    /// </summary>
    private void modifyLocalCJValue() {
        // Not taken from the server. Each second it sets a new random number from 1000 to 99999999
        // (the int overload of Random.Range excludes the upper bound), which nowCJValue shows
        // during the bet and play states.
        localCJValue = UnityEngine.Random.Range(1000, 100000000);
    }
    /// <summary>
    /// 每分钟更新本地试玩人数
    /// </summary>
    private void modifyLocalUserCount() {
        // Requests the user count every minute. The reply arrives as game_user_count and is stored
        // by onMessageGameUserCount.
        POST.MsgOut(NetMessageType.GameUserCount, 1, 5);
    }
    /// <summary>
    /// 玩家对某个下注类型下注
    /// </summary>
    private void postUserBetOne(string betType, int betValue) {
        // Uses the same message type and type|chip format as postUserBetAll, as a list of one
        // entry.
        POST.MsgOut(NetMessageType.SmallGameSharkBetAll, betType + "|" + betValue);
    }
    /// <summary>
    /// 玩家上庄或者下庄
    /// </summary>
    private void postUserBanker() {
        // The same request serves applying, cancelling and stepping down. The server's answer
        // arrives as shark_banker and is shown by onMsgSmallGameSharkBanker.
        POST.MsgOut(NetMessageType.SmallGameSharkBanker);
    }
    /// <summary>
    /// 玩家对下注列表的续压
    /// </summary>
    private void postUserBetAll() {
        // Joins the history into type|chip entries separated by commas. For example, FQ_1 with
        // chip 2 followed by SIZE_2 with chip 1 gives "FQ_1|2,SIZE_2|1". An empty history gives an
        // empty string.
        string saveBetString = string.Empty;
        int betCount = localUserBetHistory.Count;
        int index = 1;

        foreach (IdWithCount iwc in localUserBetHistory) {
            saveBetString += iwc.id + "|" + iwc.count;
            saveBetString += (index < betCount) ? "," : string.Empty;
            index++;
        }
        // The history is emptied before sending. confirmOneUserBet refills it as the server
        // confirms each bet, so it ends up holding only the confirmed rebets.
        localUserBetHistory = new List<IdWithCount>();

        POST.MsgOut(NetMessageType.SmallGameSharkBetAll, saveBetString);
    }
    /// <summary>
    /// 清理数据，在初始化状态时，并且开局时
    /// </summary>
    private void cleanData() {
        //重置本局数据
        localRoundSign = "xxx";
        // Leaves the bet history, the chip choice and the auto-rebet switch untouched, so those
        // carry over into the next round.
        localIsUserUsedHistoryBet = false;
        localNowUserBetCount = new Dictionary<string, int>();
        localAllUserBetCount = new Dictionary<string, string>();
        localSharkResult = null;
        localUserPrize = null;
    }
    //---

    // -- USER COMMAND --
    /// <summary>
    /// 玩家修改将要下注的筹码
    /// </summary>
    public void onUserChangeBetValue(int betValue) {
        // Stores a chip number, not an amount; the amount is looked up only when the server
        // confirms the bet. A value of 0 makes onUserChangeBetType ignore bets.
        localUserSelectBetValue = betValue;
    }
    /// <summary>
    /// 玩家修改将要下话的类型口
    /// </summary>
    public void onUserChangeBetType(string betType) {
        //必须是非庄家
        if (nowUserBankerStatus != -1) return;

        //检查游戏状态
        if (localState != SmallGameSharkStateType.BetState) return;
        //检查是否选中了筹码
        if (localUserSelectBetValue == 0) return;

        //更改状态
        if (!localIsUserUsedHistoryBet) {
            // The first manual bet of a round drops the previous history. Later confirmations then
            // build a fresh history for the next rebet, and the rebet button stays off for the
            // rest of this round.
            localIsUserUsedHistoryBet = true;
            localUserBetHistory = new List<IdWithCount>();
        }

        //投注
        postUserBetOne(betType, localUserSelectBetValue);
    }
    /// <summary>
    /// 玩家直接续压下注列表
    /// </summary>
    public void onUserBetAgain() {
        //必须是非庄家
        if (nowUserBankerStatus != -1) return;

        //检查游戏状态
        if (localState != SmallGameSharkStateType.BetState) return;
        //检查是否存在上局的下注列表
        if (localIsUserUsedHistoryBet) return;

        //重置下注历史
        if (!localIsUserUsedHistoryBet) {
            // Setting the flag before sending blocks a second rebet in the same bet state,
            // including one from the auto rebet, until cleanData clears it.
            localIsUserUsedHistoryBet = true;
        }

        //续压
        postUserBetAll();
    }
    /// <summary>
    /// 玩家点击庄家按钮
    /// </summary>
    public void onUserBanker() {
        // Makes no local check of status or state before sending.
        postUserBanker();
    }
    /// <summary>
    /// 玩家切换自动续压的状态
    /// </summary>
    public void onUserSwitchAutoBetAgain() {
        // Only flips the switch. It takes effect the next time setState enters the bet state, and
        // the init handler turns it off again.
        localIsAutoBetAgain = !localIsAutoBetAgain;
    }
    // -- USER COMMAND --


    // -- MESSAGE --
    public override void onMessage(string typeId, Hashtable msg) {
        // Routes each registered id to its handler; any other id falls through and is ignored.
        switch (typeId) {
            //游戏初始化
            case "shark_init":
                onMsgSmallGameSharkInit(msg);
                break;
            //游戏状态内容
            case "shark_state":
                onMsgSmallGameSharkState(msg);
                break;
            //游戏下注返回数据
            case "shark_bet":
                onMsgSmallGameSharkBet(msg);
                break;
            //游戏下注列表的返回数据
            case "shark_bet_all":
                onMsgSmallGameSharkBetAll(msg);
                break;
            //游戏下注改变的数据
            case "shark_update_bet_list":
                onMsgSmallGameSharkBetUpdate(msg);
                break;
            //游戏开奖数据
            case "shark_open":
                onMsgSmallGameSharkOpen(msg);
                break;
            //游戏中奖数据
            case "shark_prize":
                onMsgSmallGameSharkPrize(msg);
                break;
            //游戏庄家数据
            case "shark_bankerData":
                onMsgSmallGameSharkBankerData(msg);
                break;
            //庄家列表改变
            case "shark_update_bankerLine":
                onMsgSmallGameSharkUpdateBankerLine(msg);
                break;
            //历史列表改变
            case "shark_update_historyLine":
                onMsgSmallGameSharkUpdateHistory(msg);
                break;
            //申请上庄
            case "shark_banker":
                onMsgSmallGameSharkBanker(msg);
                break;
            //在线玩家数据
            case "game_user_count":
                onMessageGameUserCount(msg);
                break;
        }
    }
    // -- MESSAGE --

    //About on game user count
    public void onMessageGameUserCount(Hashtable msg) {
        // The current count is passed as the default text. int.Parse throws FormatException on
        // text that is not a whole number.
        localUserCount = int.Parse(PostOfficeWorker.getHashtableValue(msg, "user_count", localUserCount.ToString()));
    }



    //-- HANDLER ---
    //服务器的数据结构
    private void onMsgSmallGameSharkInit(Hashtable msg) {

        //重置一下自动续压
        localIsAutoBetAgain = false;

        //线状态
        localRoundSign = PostOfficeWorker.getHashtableValue(msg, "round_sign", "xxx");
        // JsonUtility cannot read a top-level JSON array, so each array field is wrapped as a
        // "list" property and read through a wrapper type; every list field below uses the same
        // wrapping. Here the init banker_line fills the id list used for banker status, not the
        // display list.
        localHistoryLine = JsonUtility.FromJson<StringList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "history_line", "[]") + "}").list;

        //庄线状态
        localBankerIdLine = JsonUtility.FromJson<StringList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "banker_line", "[]") + "}").list;

        //游戏状态
        SmallGameSharkStateType curState = (SmallGameSharkStateType)int.Parse(PostOfficeWorker.getHashtableValue(msg, "cur_state", "0"));

        //庄家状态
        localBanker.isSystem = int.Parse(PostOfficeWorker.getHashtableValue(msg, "system_banker", "0")) == 0;
        // system_banker 0 marks a system banker. The existing banker object is updated in place,
        // and name, pool and id are read only for a non-system banker, so for a system banker they
        // keep their earlier values. count is not read here, unlike in
        // onMsgSmallGameSharkBankerData.
        if (!localBanker.isSystem) {
            localBanker.name = PostOfficeWorker.getHashtableValue(msg, "cur_banker_user_name", string.Empty);
            localBanker.pool = PostOfficeWorker.getHashtableValue(msg, "banker_pool", "0");
            localBanker.id = PostOfficeWorker.getHashtableValue(msg, "cur_banker_id", string.Empty);
        }

        //读取状态持续时间的数据
        int[] state_duration = JsonUtility.FromJson<CountList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "state_duration", "[]") + "}").list;
        // Durations are positional: element i goes to the state whose numeric value is i + 1, so
        // the array must follow the enum order starting at value 1. Extra elements add entries for
        // higher values.
        for (int i = 0; i < state_duration.Length; i++) {
            localStateDurationTabble[(SmallGameSharkStateType)(i + 1)] = state_duration[i];
        }
        //读取下注筹码值数据
        int[] bet_value = JsonUtility.FromJson<CountList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "bet_value", "[]") + "}").list;
        // Chip amounts are positional too: element 0 sets chip 1, element 1 sets chip 2, and so
        // on.
        for (int i = 0; i < bet_value.Length; i++) {
            localBetValueTable[i + 1] = bet_value[i];
        }
        //读取下注倍率标志数据
        IdWithCount[] multiple_value = JsonUtility.FromJson<IdWithCountList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "multiple_value", "[]") + "}").list;
        // Multiples arrive as id/count pairs. Only ids already seeded in Start are updated; an
        // unknown id is logged and skipped.
        foreach (IdWithCount iwc in multiple_value) {
            if (localBetMultipleTable.ContainsKey(iwc.id)) {
                localBetMultipleTable[iwc.id] = iwc.count;
            } else {
                Debug.Log(debugKey + " 错误的倍率标志 @ " + iwc.id);
            }
        }

        //通知界面，可以使用服务器
        notifyInitDone();

        //通知界面，初始化现有的数据
        notifyHistoryLineChange();
        // Listeners get the init-done signal, the history, the banker line and the banker before
        // setState runs, so they already hold this data when the state change arrives.
        notifyBankerLineChange();
        notifyBankerChange();

        //设置游戏的状态
        setState(curState);
    }
    //游戏的状态内容
    private void onMsgSmallGameSharkState(Hashtable msg) {
        //读取新状态
        SmallGameSharkStateType newState = (SmallGameSharkStateType)int.Parse(PostOfficeWorker.getHashtableValue(msg, "cur_state", "0"));
        //读取局号
        string roundSign = PostOfficeWorker.getHashtableValue(msg, "round_sign", "xxx");

        //如果是状态一：下注状态，修改一下玩家的当前局数
        if (newState == SmallGameSharkStateType.BetState) {
            // The round sign is taken only from a bet state message. Open and prize messages are
            // therefore accepted only for a round whose bet state this client saw, or whose sign
            // came in the init message.
            localRoundSign = roundSign;
        }

        //读取本局的玩家数
        localPlayerCount = int.Parse(PostOfficeWorker.getHashtableValue(msg, "player_count", "0"));

        //修改状态
        setState(newState);
    }
    //玩家下注返回的数据
    private void onMsgSmallGameSharkBet(Hashtable msg) {

    }
    //玩家下注列表的返回数据
    private void onMsgSmallGameSharkBetAll(Hashtable msg) {
        //下注成功 or 不成功
        int succeedState = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));

        // Status 0 means success, and each confirmed entry is then added to the local bet counts
        // and the history. Any other status is logged.
        if (succeedState == 0) {
            //提取下注结果
            IdWithCount[] batchingBet = JsonUtility.FromJson<IdWithCountList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "bet_content", "[]") + "}").list;
            foreach (IdWithCount iwc in batchingBet) {
                confirmOneUserBet(iwc.id, iwc.count);
            }
        } else {
            string msgDesc = PostOfficeWorker.getHashtableValue(msg, "desc", string.Empty);
            Debug.Log(debugKey + " (shark_bet_all) 服务器返回错误 @ " + msgDesc);

            // Only status -3 gets its own notification, for insufficient funds; other error
            // statuses are only logged.
            if (succeedState == -3) {
                notifyUserLessMoney();
            }
        }
    }
    //玩家下注列表改变的数据
    private void onMsgSmallGameSharkBetUpdate(Hashtable msg) {
        //提取下注结果
        IdWithDesc[] betUpdate = JsonUtility.FromJson<IdWithDescList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "data", "[]") + "}").list;
        // Each entry replaces the total for one bet type. Types not named in the update keep their
        // previous totals.
        foreach (IdWithDesc iwd in betUpdate) {
            updateAllUserBet(iwd.id, iwd.desc);
        }
    }
    //玩家游戏开奖数据
    private void onMsgSmallGameSharkOpen(Hashtable msg) {
        // Data for any round other than the current sign is dropped. The result is stored so
        // setState can show it on entering the play state, and it is shown at once if the client
        // is already in that state.
        string roundSign = PostOfficeWorker.getHashtableValue(msg, "round_sign", "xxx");
        if (roundSign == localRoundSign) {
            localSharkResult = JsonUtility.FromJson<SmallGameSharkResult>(PostOfficeWorker.getHashtableValue(msg, "data", "{}"));
            if (localState == SmallGameSharkStateType.PlayState) {
                //实时显示结果
                notifyOpenResult();
            }
        }
    }
    //玩家游戏中奖数据
    private void onMsgSmallGameSharkPrize(Hashtable msg) {
        // Same round check as the open result. A matching prize is stored and shown now if the
        // client is in the prize state; otherwise setState shows it on entering that state.
        string roundSign = PostOfficeWorker.getHashtableValue(msg, "round_sign", "xxx");
        if (roundSign == localRoundSign) {
            localUserPrize = JsonUtility.FromJson<SmallGameSharkPrize>(PostOfficeWorker.getHashtableValue(msg, "data", "{}"));
            if (localState == SmallGameSharkStateType.PrizeState) {
                //实时显示结果
                notifyUserPrize();
            }
        }
    }
    //游戏庄家数据
    private void onMsgSmallGameSharkBankerData(Hashtable msg) {
        //重新认识一下庄家
        localBanker = new SmallGameSharkBankerStatus();
        // Unlike the init handler, this replaces the banker with a fresh object, so a system
        // banker gets the default name, id, pool and count.
        localBanker.isSystem = int.Parse(PostOfficeWorker.getHashtableValue(msg, "system_banker", "0")) == 0;
        if (!localBanker.isSystem) {
            localBanker.name = PostOfficeWorker.getHashtableValue(msg, "cur_banker_user_name", string.Empty);
            localBanker.pool = PostOfficeWorker.getHashtableValue(msg, "banker_pool", "0");
            localBanker.count = int.Parse(PostOfficeWorker.getHashtableValue(msg, "banker_count", "0"));
            localBanker.id = PostOfficeWorker.getHashtableValue(msg, "cur_banker_id", string.Empty);
        }

        //显示庄家信息
        notifyBankerChange();
    }
    //庄列表改变
    private void onMsgSmallGameSharkUpdateBankerLine(Hashtable msg) {
        //重新读取庄线状态
        localBankerLine = JsonUtility.FromJson<StringList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "banker_line", "[]") + "}").list;
        // The notification goes out before the id list is replaced, so a listener that reads
        // banker status during it sees the previous id list.
        notifyBankerLineChange();
        // localIsNowUserInBankerList searches this id list, so banker status changes only after
        // this line.
        localBankerIdLine = JsonUtility.FromJson<StringList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "banker_id_line", "[]") + "}").list;

    }
    //历史列表改变
    private void onMsgSmallGameSharkUpdateHistory(Hashtable msg) {
        //重新读取历史状态
        localHistoryLine = JsonUtility.FromJson<StringList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "history_line", "[]") + "}").list;
        // Replaces the whole history list and then tells listeners.
        notifyHistoryLineChange();
    }
    //申请上庄
    private void onMsgSmallGameSharkBanker(Hashtable msg) {
        // Shows the server's desc text in a warning box with a confirm button. This handler
        // changes no local state; banker status changes only through the banker data and banker
        // line messages.
        GameCenter.ALERT.CreatWarningBox(
            PostOfficeWorker.getHashtableValue(msg, "desc", null),
            null,
            GameCenter.DD.GetText("T_Warning"),
            "确定");
    }
    //---
}
