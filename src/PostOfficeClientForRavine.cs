/*
 * Runs the client side of a timed betting-round game that is driven by server messages. Start
 * registers for the game's message keys, loads default odds, chip and phase-duration tables, and
 * asks the server for initial data. onMessage routes each reply to a handler that updates local
 * round state, and setState moves the round through its phases, clearing per-round data in the
 * clean phase. A result or prize is kept only when its round sign matches the current one, and it
 * is announced when its phase is reached, whichever of the two comes first. Each change is
 * announced with SendMessage to components on the same GameObject, and a one-second repeating tick
 * counts the phase time down for display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// JsonUtility fills these fields by matching their names to JSON keys, so renaming a field stops
/// it from being read.
/// </summary>
[Serializable]
public class SmallGameRavineHistoryRecorder
{
    public string betSysPrizeKey;   // 走地鸡赔率Id（值=payout or odds_up）
    public string betPrizeDoubleKey;    // 翻倍赔率Id（值=payout or odds_up）
}

/// <summary>
/// Holds a single list field because JsonUtility cannot parse a top-level JSON array; the handlers
/// wrap the incoming array text as {"list":...} before parsing it into this type.
/// </summary>
[Serializable]
public class SmallGameRavineHistoryRecorderList
{
    public SmallGameRavineHistoryRecorder[] list;
}

/// <summary>
/// The open result of one round, parsed from the "res" JSON of a ravine_open message and stored
/// only when that message's round sign matches the current round.
/// </summary>
[Serializable]
public class SmallGameRavineResult
{
    public int doubleFlag;  // 本局是否开启翻倍模式
    public string betSysPrizeKey;   // 走地鸡赔率Id（值=payout）
    public string betPrizeDoubleKey;    // 翻倍赔率Id（值=payout or odds_up）
}

/// <summary>
/// The settlement for one round, parsed from the "res" JSON of a ravine_prize message under the
/// same round-sign check as the result.
/// </summary>
[Serializable]
public class SmallGameRavinePrize
{
    public int doubleFlag;  // 本局是否开启翻倍模式
    public string betSysPrizeKey;   // 走地鸡赔率Id（值=payout）
    public string betPrizeDoubleKey;    // 翻倍赔率Id（值=payout or odds_up）
    public int userPrize;   // 结算的奖金值 
    public int swBalance;   // 结算后余额(非本人则-1)
    public int newBankerPool;   // 结算后奖池值
    public int isBanker;    // 是否为庄家，1=普通下注, 0=庄家下注
}

public class PostOfficeClientForRavine : PostOfficeClient
{
    /// <summary>
    /// Assigned in Start, so any send before Start has run would find it null.
    /// </summary>
    private PostOffice POST;
    /// <summary>
    /// Prefix for the log lines written when onTestDebug is on.
    /// </summary>
    private string debugKey = "[SMALLGAMERAVINE]";

    // 游戏基础数据存储区
    Dictionary<string, int> localBetMultipleTable;  // 倍率值/赔率对照表
    /// <summary>
    /// Maps a chip index (1 to 6 by default) to a coin amount; the user's selection and each bet
    /// carry the index, and confirmOneUserBet converts it to an amount through this table.
    /// </summary>
    Dictionary<int, int> localBetValueTable;    // 筹码值对照表
    /// <summary>
    /// Seconds each phase lasts; setState copies the entry into localStateTimeLeft, or 0 for a
    /// phase with no entry.
    /// </summary>
    Dictionary<SmallGameRavineStateType, int> localStateDurationTabble; //状态持续时间对照表
    SmallGameRavineStateType localState;    // 游戏状态
    int localStateTimeLeft; // 剩余时间(用于倒计时显示)
    /// <summary>
    /// Set by the init message and on entering BetState, reset by cleanData, and compared against
    /// the sign carried by result and prize messages.
    /// </summary>
    string localRoundSign = "xxx";  // 游戏本期id
    int localUserSelectBetValue = 1;    // 玩家选择的筹码值
    /// <summary>
    /// Decremented by each confirmed bet and floored at 0; the banker button is available only
    /// while this is exactly 1, so the first confirmed bet of a round locks it until cleanData
    /// resets the counter.
    /// </summary>
    int localUserActionInBetState = 1;  // 玩家再下注环节下注次数队列(初始值为1，MODE02下改为4)
    SmallGameRavineHistoryRecorder[] localHistoryLine;  // 历史开奖结果序列
    SmallGameRavineResult localRavineResult;    // 本局开奖结果数据
    SmallGameRavinePrize localUserPrize; // 玩家本局获得奖金数据
    bool localIsUserBanker; // 本局玩家是否为庄家
    int localBankerPool;    // 本局庄家奖池量
    int localUserCount; // 玩家在线量
    /// <summary>
    /// Total coin amount the user has bet on each bet type this round; cleanData replaces it with
    /// an empty dictionary.
    /// </summary>
    Dictionary<string, int> localNowUserBetCount;   // 玩家在本局均压分布

    public bool nowIsUserBanker { get { return localIsUserBanker; } }
    public int nowBankerPool { get { return localBankerPool; } }
    public string nowBankerBtnText { get { return localIsUserBanker ? "下庄" : "上庄"; } }
    public bool nowIsBankerBtnAvialble { get { return localState == SmallGameRavineStateType.BetState && localUserActionInBetState == 1; } } // 现阶段可用
    /// <summary>
    /// Reports the selected chip index during BetState and 0 in any other phase.
    /// </summary>
    public int nowUserSelectedBetValue { get { return localState == SmallGameRavineStateType.BetState ? localUserSelectBetValue : 0; } }
    public int nowStateTimeLeft { get { return localStateTimeLeft; } }  // 当前状态持续剩余时间
    public int nowUserCount { get { return localUserCount; } }  // 玩家在线量

    // 端测试用参数
    /// 改此参数来打开全部端测试模式
    public bool onTest = false;
    /// <summary>
    /// When on, each notify method logs before sending.
    /// </summary>
    public bool onTestDebug = false;
    /// 控制走地鸡小游戏
    public IdWithCount[] testBetMultipleTable;
    public IdWithCount[] testBetValueTable;
    public IdWithCount[] testStateDurationTabble;
    public SmallGameRavineStateType testState;
    public int testStateTimeLeft;
    public int testUserCount;
    public int testUserSelectBetValue;
    public SmallGameRavineResult testRavineResult;
    public SmallGameRavinePrize testUserPrize;
    public bool testIsUserBanker;
    public int testBankerPool;
    public string testBankeBtnText;
    public bool testIsBankerBtnAvialble;
    // 伪下注行为
    public bool onTestChangeBetValue;
    /// <summary>
    /// One-shot test triggers: Update clears each flag and then runs the matching user action;
    /// testInputBetValue is a chip index, not a coin amount.
    /// </summary>
    public int testInputBetValue = 2;
    public bool onTestBetOne;
    public string testInputBetType = "FISH_2";
    public bool onTestBanker;

    #region External Method

    /// <summary>
    /// Throws KeyNotFoundException for a bet type that is not in the table; the init handler only
    /// updates existing keys, so the six FISH keys added in Start are the only valid ones.
    /// </summary>
    public int getBetTypeMultiply(string betType)
    {
        return localBetMultipleTable[betType];
    }
    /// <summary>
    /// Throws for a phase with no entry in the duration table.
    /// </summary>
    public int getStateDuration(SmallGameRavineStateType state)
    {
        return localStateDurationTabble[state];
    }
    /// <summary>
    /// Returns 0 for a type the user has not bet on this round.
    /// </summary>
    public int getNowUserBetCount(string betType)
    {
        return (localNowUserBetCount.ContainsKey(betType) ? localNowUserBetCount[betType] : 0);
    }

    #endregion

    #region Notify Chain

    /// <summary>
    /// Every notify method logs when debugging is on and then calls SendMessage on this GameObject;
    /// DontRequireReceiver means no error is raised when no component handles that method name.
    /// </summary>
    public void notifyInitDone()
    {
        if (onTestDebug)
        {
            Debug.Log(debugKey + " ::NOTIFY::InitDone:: ");
        }
        gameObject.SendMessage("ravineInitDone", null, SendMessageOptions.DontRequireReceiver);
    }
    public void notifyStateChange()
    {
        if (onTestDebug)
        {
            Debug.Log(debugKey + " ::NOTIFY::StateChange:: ");
        }
        // Receivers get the newly set phase as their argument.
        gameObject.SendMessage("ravineStateChange", localState, SendMessageOptions.DontRequireReceiver);
    }
    public void notifyOpenResult()
    {
        if (onTestDebug)
        {
            Debug.Log(debugKey + " ::NOTIFY::OpenResult:: ");
        }
        gameObject.SendMessage("ravineOpenResult", localRavineResult, SendMessageOptions.DontRequireReceiver);
    }
    public void notifyUserPrize()
    {
        if (onTestDebug)
        {
            Debug.Log(debugKey + " ::NOTIFY::UserPrize:: ");
        }
        gameObject.SendMessage("ravineUserPrize", localUserPrize, SendMessageOptions.DontRequireReceiver);
    }
    public void notifyHistoryLineChange()
    {
        if (onTestDebug)
        {
            Debug.Log(debugKey + " ::NOTIFY::HistoryChange:: ");
        }
        gameObject.SendMessage("ravineHistoryLineChange", localHistoryLine, SendMessageOptions.DontRequireReceiver);
    }
    public void notifyUserLessMoney()
    {
        if (onTestDebug)
        {
            Debug.Log(debugKey + " ::NOTIFY::LessMoney:: ");
        }
        gameObject.SendMessage("ravineUserLessMoney", null, SendMessageOptions.DontRequireReceiver);
    }
    public void notifyUserBetDone(IdWithCount betInfo)
    {
        if (onTestDebug)
        {
            Debug.Log(debugKey + " ::NOTIFY::UserBetDone:: ");
        }
        gameObject.SendMessage("ravineUserBetDone", betInfo, SendMessageOptions.DontRequireReceiver);
    }

    #endregion

    #region User Operate Cmd
    /// <summary>
    /// Applies a bet that the server has accepted. It lowers the action counter, then adds the
    /// chip's coin amount to the total for that bet type. With the default tables, two accepted
    /// bets on FISH_2 with chip index 2 leave FISH_2 at 200000 and the counter at 0. The
    /// notification carries the chip index, not the amount.
    /// </summary>
    private void confirmOneUserBet(string betType, int betValue)
    {
        localUserActionInBetState = Mathf.Max(localUserActionInBetState - 1, 0);
        if (!localNowUserBetCount.ContainsKey(betType))
        {
            localNowUserBetCount.Add(betType, localBetValueTable[betValue]);
        }
        else
        {
            localNowUserBetCount[betType] = localNowUserBetCount[betType] + localBetValueTable[betValue];
        }
        notifyUserBetDone(new IdWithCount(betType, betValue));
    }
    /// <summary>
    /// Stores the chip index as given; confirmOneUserBet looks it up in localBetValueTable only
    /// after the server confirms a bet.
    /// </summary>
    public void onUserChangeBetValue(int betValue)
    {
        localUserSelectBetValue = betValue;
    }
    /// <summary>
    /// Choosing a bet type places a bet. Nothing is sent while the user is banker or the selection
    /// is 0; otherwise a request goes out, and local totals change only when the server confirms
    /// the bet in onMsgSmallGameRavineBet.
    /// </summary>
    public void onUserChangeBetType(string betType)
    {
        if (localIsUserBanker)
        {
            return;
        }
        if (localUserSelectBetValue != 0)
        {
            postUserBetOne(betType, localUserSelectBetValue);
        }
    }
    /// <summary>
    /// The server's reply arrives in onMsgSmallGameRavineBanker, which updates the banker flag and
    /// pool.
    /// </summary>
    public void onUserBanker()
    {
        postUserBanker();
    }
    #endregion

    #region Network Msg Handle

    /// <summary>
    /// Runs once a second through InvokeRepeating and only drives the countdown display; phases
    /// change only through setState calls from the init and state handlers.
    /// </summary>
    void modifyLocalStateTime()
    {
        localStateTimeLeft = Mathf.Max(localStateTimeLeft - 1, 0);
    }
    /// <summary>
    /// Runs every 60 seconds; the reply is handled by onMessageGameUserCount.
    /// </summary>
    void modifyLocalUserCount()
    {
        POST.MsgOut(NetMessageType.GameUserCount, 1, 6);
    }
    void postUserBetOne(string betType, int betValue)
    {
        POST.MsgOut(NetMessageType.SmallGameRavineBet, betType, betValue);
    }
    void postUserBanker()
    {
        POST.MsgOut(NetMessageType.SmallGameRavineBanker);
    }
    /// <summary>
    /// Clears per-round data; it runs in Start and on entering ClenState. Resetting the round sign
    /// means result and prize messages from the old round no longer match.
    /// </summary>
    void cleanData()
    {
        localRavineResult = null;
        localUserPrize = null;
        localRoundSign = "xxx";
        localUserActionInBetState = 1;  // 注意默认MODE01下为1 MODE02下为4
        localNowUserBetCount = new Dictionary<string, int>();
    }

    /// <summary>
    /// Sets the phase and its countdown, runs the entry action for that phase, then notifies
    /// listeners. Entering PlayState or PrizeState directly from Init redirects to InitWaiting
    /// through a recursive call, which sends the only state notification; the return prevents a
    /// second one. Otherwise, a result or prize that arrived before its phase began is announced
    /// here.
    /// </summary>
    void setState(SmallGameRavineStateType state)
    {
        // Captured before localState is overwritten so that the PlayState and PrizeState cases can
        // check which phase the round came from.
        SmallGameRavineStateType localLastState = localState;
        localStateTimeLeft = localStateDurationTabble.ContainsKey(state) ? localStateDurationTabble[state] : 0;
        localState = state;
        switch (localState)
        {
            case SmallGameRavineStateType.InitWaiting:
                break;
            case SmallGameRavineStateType.BetState:
                break;
            case SmallGameRavineStateType.PlayState:
                if (localLastState == SmallGameRavineStateType.Init)
                {
                    setState(SmallGameRavineStateType.InitWaiting);
                    return;
                }
                if (localRavineResult != null)
                {
                    notifyOpenResult();
                }
                break;
            case SmallGameRavineStateType.PrizeState:
                if (localLastState == SmallGameRavineStateType.Init)
                {
                    setState(SmallGameRavineStateType.InitWaiting);
                    return;
                }
                if (localUserPrize != null)
                {
                    notifyUserPrize();
                }
                break;
            case SmallGameRavineStateType.ClenState:
                cleanData();
                break;
            default:
                break;
        }
        notifyStateChange();
    }
    #endregion

    #region Unity Func
    /// <summary>
    /// Tables are built and cleanData runs before SmallGameRavineInit is sent, so the init handler
    /// can overwrite table entries and confirmed bets have a dictionary to add to. A repeat delay
    /// of 0 makes both timers fire immediately.
    /// </summary>
    void Start()
    {
        // Init
        POST = GameCenter.POST;
        POST.RegistPostOfficeClient("ravine_init", this);
        POST.RegistPostOfficeClient("ravine_state", this);
        POST.RegistPostOfficeClient("ravine_bet", this);
        POST.RegistPostOfficeClient("ravine_open", this);
        POST.RegistPostOfficeClient("ravine_prize", this);
        POST.RegistPostOfficeClient("ravine_update_historyLine", this);
        POST.RegistPostOfficeClient("ravine_banker", this);
        POST.RegistPostOfficeClient("game_user_count", this);
        // These are defaults: the init message may replace bet values and durations by position
        // and odds by key.
        localBetMultipleTable = new Dictionary<string, int>();
        localBetMultipleTable.Add("FISH_1", 2);
        localBetMultipleTable.Add("FISH_2", 4);
        localBetMultipleTable.Add("FISH_3", 5);
        localBetMultipleTable.Add("FISH_4", 12);
        localBetMultipleTable.Add("FISH_5", 20);
        localBetMultipleTable.Add("FISH_6", 30);
        localBetValueTable = new Dictionary<int, int>();
        localBetValueTable.Add(1, 20000);
        localBetValueTable.Add(2, 100000);
        localBetValueTable.Add(3, 500000);
        localBetValueTable.Add(4, 1000000);
        localBetValueTable.Add(5, 2000000);
        localBetValueTable.Add(6, 4000000);
        localStateDurationTabble = new Dictionary<SmallGameRavineStateType, int>();
        localStateDurationTabble.Add(SmallGameRavineStateType.Init, 1000);
        localStateDurationTabble.Add(SmallGameRavineStateType.BetState, 10);
        localStateDurationTabble.Add(SmallGameRavineStateType.PlayState, 10);
        localStateDurationTabble.Add(SmallGameRavineStateType.PrizeState, 10);
        localStateDurationTabble.Add(SmallGameRavineStateType.ClenState, 5);
        cleanData();

        // Start
        POST.MsgOut(NetMessageType.SmallGameRavineInit);
        InvokeRepeating("modifyLocalStateTime", 0, 1.0f);
        InvokeRepeating("modifyLocalUserCount", 0, 60f); //1分钟刷新一次
    }

    /// <summary>
    /// While onTest is on, this copies the tables and state into the inspector fields each frame,
    /// then runs any test trigger that has been set.
    /// </summary>
    void Update()
    {
        if (onTest)
        {
            List<IdWithCount> tmpList;
            tmpList = new List<IdWithCount>();
            if (localBetMultipleTable.Count > 0)
            {
                foreach (KeyValuePair<string, int> kv in localBetMultipleTable)
                {
                    tmpList.Add(new IdWithCount(kv.Key, kv.Value));
                }
            }
            testBetMultipleTable = tmpList.ToArray();
            tmpList = new List<IdWithCount>();
            if (localBetValueTable.Count > 0)
            {
                foreach (KeyValuePair<int, int> kv in localBetValueTable)
                {
                    tmpList.Add(new IdWithCount(kv.Key.ToString(), kv.Value));
                }
            }
            testBetValueTable = tmpList.ToArray();
            tmpList = new List<IdWithCount>();
            if (localStateDurationTabble.Count > 0)
            {
                foreach (KeyValuePair<SmallGameRavineStateType, int> kv in localStateDurationTabble)
                {
                    tmpList.Add(new IdWithCount(kv.Key.ToString(), kv.Value));
                }
            }
            testStateDurationTabble = tmpList.ToArray();
            testState = localState;
            testStateTimeLeft = localStateTimeLeft;
            testUserSelectBetValue = localUserSelectBetValue;
            testRavineResult = localRavineResult;
            testUserPrize = localUserPrize;
            testIsUserBanker = localIsUserBanker;
            testBankerPool = localBankerPool;
            testBankeBtnText = nowBankerBtnText;
            testIsBankerBtnAvialble = nowIsBankerBtnAvialble;
            testUserCount = localUserCount;
            // Each flag is cleared before its action runs, so the action fires once per tick of
            // the checkbox.
            if (onTestChangeBetValue)
            {
                onTestChangeBetValue = false;
                onUserChangeBetValue(testInputBetValue);
            }
            if (onTestBetOne)
            {
                onTestBetOne = false;
                onUserChangeBetType(testInputBetType);
            }
            if (onTestBanker)
            {
                onTestBanker = false;
                postUserBanker();
            }
        }
    }
    #endregion

    #region Network Event Listen

    /// <summary>
    /// Message keys not listed here are ignored.
    /// </summary>
    public override void onMessage(string typeId, Hashtable msg)
    {
        switch (typeId)
        {
            case "ravine_init":
                onMsgSmallGameRavineInit(msg);
                break;
            case "ravine_state":
                onMsgSmallGameRavineState(msg);
                break;
            case "ravine_bet":
                onMsgSmallGameRavineBet(msg);
                break;
            case "ravine_open":
                onMsgSmallGameRavineResult(msg);
                break;
            case "ravine_prize":
                onMsgSmallGameRavinePrize(msg);
                break;
            case "ravine_update_historyLine":
                onMsgSmallGameRavineHistory(msg);
                break;
            case "ravine_banker":
                onMsgSmallGameRavineBanker(msg);
                break;
            case "game_user_count":
                onMessageGameUserCount(msg);
                break;
        }
    }


    public void onMessageGameUserCount(Hashtable msg)
    {
        // The current count is passed as the default, so a reply without user_count keeps the old
        // value.
        localUserCount = int.Parse(PostOfficeWorker.getHashtableValue(msg, "user_count", localUserCount.ToString()));
    }

    private void onMsgSmallGameRavineInit(Hashtable msg)
    {
        localRoundSign = PostOfficeWorker.getHashtableValue(msg, "round_sign", "xxx");
        // The history array is wrapped in a list object so that JsonUtility can parse it.
        localHistoryLine = JsonUtility.FromJson<SmallGameRavineHistoryRecorderList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "history_line", "[]") + "}").list;
        notifyHistoryLineChange();
        // cur_state is sent as an integer and cast straight to the enum.
        SmallGameRavineStateType curState = (SmallGameRavineStateType)int.Parse(PostOfficeWorker.getHashtableValue(msg, "cur_state", "0"));
        localIsUserBanker = int.Parse(PostOfficeWorker.getHashtableValue(msg, "banker", "0")) == 1;
        localBankerPool = int.Parse(PostOfficeWorker.getHashtableValue(msg, "banker_pool", "0"));

        /// Init custom config
        int[] buf;
        // StateDuration
        buf = JsonUtility.FromJson<CountList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "state_duration", "[]") + "}").list;
        // Durations arrive as a positional array: element i sets the phase whose enum value is i +
        // 1. A shorter array keeps the defaults for the remaining phases.
        for (int i = 0; i < buf.Length; i++)
        {
            localStateDurationTabble[(SmallGameRavineStateType)(i + 1)] = buf[i];
        }
        // BetValue
        buf = JsonUtility.FromJson<CountList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "bet_value", "[]") + "}").list;
        for (int i = 0; i < buf.Length; i++)
        {
            // Element i sets chip index i + 1; for example, [50000, 200000] replaces chips 1 and 2
            // and keeps 3 to 6.
            localBetValueTable[i + 1] = buf[i];
        }
        // Odds Table
        IdWithCount[] multipleTable = JsonUtility.FromJson<IdWithCountList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "multiple_value", "[]") + "}").list;
        // Odds arrive keyed by id; an id not already in the table is logged and skipped rather
        // than added.
        foreach (IdWithCount buf2 in multipleTable)
        {
            if (localBetMultipleTable.ContainsKey(buf2.id))
            {
                localBetMultipleTable[buf2.id] = buf2.count;
            }
            else
            {
                Debug.Log(debugKey + " 错误的倍率标志 @ " + buf2.id);
            }
        }

        // Listeners learn that the configuration and history are ready before setState announces
        // the current phase.
        notifyInitDone();
        setState(curState);
    }
    private void onMsgSmallGameRavineState(Hashtable msg)
    {
        SmallGameRavineStateType nowState = (SmallGameRavineStateType)int.Parse(PostOfficeWorker.getHashtableValue(msg, "cur_state", "0"));
        string newRoundSign = PostOfficeWorker.getHashtableValue(msg, "round_sign", "xxx");
        // Only a new BetState brings a new round sign, banker flag and pool; other phases keep the
        // current sign, so the result and prize for this round still match.
        if (nowState == SmallGameRavineStateType.BetState)
        {
            localRoundSign = newRoundSign;
            localIsUserBanker = int.Parse(PostOfficeWorker.getHashtableValue(msg, "banker", "0")) == 1;
            localBankerPool = int.Parse(PostOfficeWorker.getHashtableValue(msg, "banker_pool", "0"));
        }
        setState(nowState);
    }
    private void onMsgSmallGameRavineBet(Hashtable msg)
    {
        // A missing status defaults to 1, which is treated as neither success nor lack of money,
        // so nothing happens.
        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            string betType = PostOfficeWorker.getHashtableValue(msg, "bet_type", string.Empty);
            int betValue = int.Parse(PostOfficeWorker.getHashtableValue(msg, "bet_value", "0"));
            // bet_value is a chip index, which confirmOneUserBet converts to coins.
            confirmOneUserBet(betType, betValue);
        }
        else if (status == -2)
        {
            notifyUserLessMoney();
        }
    }
    private void onMsgSmallGameRavineResult(Hashtable msg)
    {
        string ravineSign = PostOfficeWorker.getHashtableValue(msg, "round_sign", "xxx");
        // Messages for any other round are dropped.
        if (ravineSign == localRoundSign)
        {
            localRavineResult = JsonUtility.FromJson<SmallGameRavineResult>(PostOfficeWorker.getHashtableValue(msg, "res", "{}"));
            // The result is stored even when it arrives before PlayState; setState announces it
            // when that phase begins.
            if (localState == SmallGameRavineStateType.PlayState)
            {
                notifyOpenResult();
            }
        }
    }
    private void onMsgSmallGameRavinePrize(Hashtable msg)
    {
        string ravineSign = PostOfficeWorker.getHashtableValue(msg, "round_sign", "xxx");
        if (ravineSign == localRoundSign)
        {
            localUserPrize = JsonUtility.FromJson<SmallGameRavinePrize>(PostOfficeWorker.getHashtableValue(msg, "res", "{}"));
            // As with results, a prize that arrives early is held until setState enters
            // PrizeState.
            if (localState == SmallGameRavineStateType.PrizeState)
            {
                notifyUserPrize();
            }
        }
    }
    private void onMsgSmallGameRavineHistory(Hashtable msg)
    {
        // Replaces the whole history with the server's list.
        localHistoryLine = JsonUtility.FromJson<SmallGameRavineHistoryRecorderList>("{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "history_line", "[]") + "}").list;
        notifyHistoryLineChange();
    }
    private void onMsgSmallGameRavineBanker(Hashtable msg)
    {
        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            // Any now_status other than 1 clears the banker flag.
            localIsUserBanker = int.Parse(PostOfficeWorker.getHashtableValue(msg, "now_status", "0")) == 1;
            localBankerPool = int.Parse(PostOfficeWorker.getHashtableValue(msg, "banker_pool", "0"));
        }
        else
        {
            // On failure, the server's desc text is shown in a warning box and local banker state
            // is left unchanged.
            GameCenter.ALERT.CreatWarningBox(PostOfficeWorker.getHashtableValue(msg, "desc", null), null, GameCenter.DD.GetText("T_Warning"), "确定");
        }
    }
    #endregion
}
