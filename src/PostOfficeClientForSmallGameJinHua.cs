/*
 * Client side of a banker-versus-players card betting table. It registers for the table's server
 * message types and keeps a local copy of the round: state, banker, banker queue, history, bet
 * tiers and the user's own bets. Each change is rebroadcast to components on the same GameObject
 * with SendMessage. onMessage routes every type id to a handler that reads Hashtable values, wraps
 * JSON arrays for JsonUtility, updates fields and fires the matching notify method. User actions
 * go the other way as PostOffice requests, and the own-bet tally grows only when the server's bet
 * reply arrives. setState is the single place the phase changes, and Start must run first because
 * it builds the tables and the banker object that the init reply writes into.
 */
using UnityEngine;
using System.Collections;
using Zalretec;


public class PostOfficeClientForSmallGameJinHua : PostOfficeClient
{
    /// <summary>
    /// Message hub taken from GameCenter in Start; every registration and every outgoing request
    /// goes through it, so nothing can be sent before Start runs.
    /// </summary>
    private PostOffice POST = null;

    /// <summary>
    /// Holds only the state reported by the init message; the rest of the class reads localState,
    /// which setState keeps.
    /// </summary>
    SmallGameJinHuaStateType cur_state;
    /// <summary>
    /// Created in Start and filled in place by the init reply, but replaced by a new object on
    /// every banker-data message. Its isSystem default of true makes nowUserBankerStatus return -1
    /// until a message says otherwise, unless the user is queued.
    /// </summary>
    SmallGameJinHuaBankerStatus localBanker;
    /// <summary>
    /// Last parsed open result for the current round; it is kept even outside PlayState but only
    /// broadcast when it arrives during PlayState.
    /// </summary>
    SmallGameJinHuaResult[] localJinHuaResultList;
    /// <summary>
    /// Per-seat prize list from the seat-prize message; cleanData sets it to null, so listeners may
    /// receive null between rounds.
    /// </summary>
    SmallGameJinHuaPrize[] localSeatsPrize;
    SmallGameJinHuaBetInfo[] allBetInfo;
    SmallGameJinHuaPlayerSeatInfo[] playerList;
    string[] localHistoryLine;
    /// <summary>
    /// Banker queue as player objects from the queue-update message; consulted for queue membership
    /// only when localBankerIdLine is null or empty.
    /// </summary>
    SmallGameJinHuaPlayerInfo[] localBankerLine;

    /// <summary>
    /// Countdown length per state, seeded in Start and overwritten from the init message's
    /// state_duration array; setState uses -1 for any state with no entry.
    /// </summary>
    System.Collections.Generic.Dictionary<SmallGameJinHuaStateType, int> localStateDurationTabble;

    SmallGameJinHuaStateType localState;
    /// <summary>
    /// Banker queue as user ids from the init message; every queue update sets it to null, so later
    /// membership checks use localBankerLine instead.
    /// </summary>
    string[] localBankerIdLine;
    int localPlayerCount = 0;
    /// <summary>
    /// Seconds left in the current state, reset by setState and lowered by one each second, never
    /// below zero.
    /// </summary>
    int localStateTimeLeft = 0;
    int localUserCount = 0;
    /// <summary>
    /// Round identifier: set by init and whenever a BetState message arrives, reset to "xxx" by
    /// cleanData. Open, seat-bet and prize messages are dropped unless their round_sign equals it.
    /// </summary>
    string localRoundSign = "xxx";
    /// <summary>
    /// A tier key, not an amount: it indexes localBetValueTable and is sent unchanged with a bet; a
    /// value of 0 blocks betting in onUserChangeBetType.
    /// </summary>
    int localUserSelectBetValue = 1;
    /// <summary>
    /// Own accepted bet total per area, fixed to the keys bet_1 to bet_4; any other bet_code makes
    /// getSelfBetValue or the bet reply handler throw KeyNotFoundException.
    /// </summary>
    System.Collections.Generic.Dictionary<string, int> selfBetDictionary;

    /// <summary>
    /// Maps a tier key to a coin amount; the Start defaults map 1..5 to 1000..1000000 until the
    /// init message overwrites keys from 1 upward.
    /// </summary>
    System.Collections.Generic.Dictionary<int, int> localBetValueTable;
    static System.Collections.Generic.Dictionary<string, int> pb;
    private bool isShowLog = true;

    public SmallGameJinHuaBankerStatus nowBanker { get { return localBanker; } }
    public SmallGameJinHuaPlayerInfo[] nowBankerLine { get { return localBankerLine; } }
    public string[] nowHistoryLine { get { return localHistoryLine; } }
    public SmallGameJinHuaStateType nowState { get { return localState; } }
    public int nowPlayerCount { get { return localPlayerCount; } }

    /// <summary>
    /// -1：当前用户不在上庄列表里 ; 0: 当前用户庄家 ；1 ：当前用户上庄了
    /// </summary>
    public int nowUserBankerStatus
    {
        get
        {
            // Queue membership is checked first, so a queued user reports 1 even if they are also
            // the banker. With a system banker any non-queued user gets -1; otherwise the current
            // user id is compared with the banker id.
            if (localIsNowUserInBankerList) return 1;
            if (localBanker.isSystem) return -1;
            if (GameCenter.NowUser.userId == localBanker.id)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }

    }

    /// <summary>
    /// The button label follows the status: -1 offers joining the queue, 1 offers leaving it, and 0
    /// offers stepping down as banker.
    /// </summary>
    public string nowBankerBtnText { get { return nowUserBankerStatus == -1 ? "上庄" : (nowUserBankerStatus == 1 ? "取消上庄" : "下庄"); } }

    bool localIsNowUserInBankerList
    {
        get
        {
            // The id list from the init message is preferred. The player-object queue is consulted
            // only when that list is missing or empty; a queue update clears it.
            if (localBankerIdLine != null && localBankerIdLine.Length > 0)
            {
                return localBankerIdLine.Length > 0 && Base.GetArrayIndex(localBankerIdLine, GameCenter.NowUser.userId) >= 0;
            }
            else
            {
                // Linear scan with no early exit; any entry matching the current user id makes the
                // result true, so duplicate entries change nothing.
                bool result = false;
                if (localBankerLine != null)
                    foreach (var item in localBankerLine)
                    {
                        if (GameCenter.NowUser.userId == item.userId)
                        {
                            result = true;
                        }
                    }
                return result;
            }
        }
    }

    public int nowUserSelectedBetValue { get { return localUserSelectBetValue; } }
    public int nowStateTimeLeft { get { return localStateTimeLeft; } }
    public int nowUserCount { get { return localUserCount; } }



    #region EVENT

    /// <summary>
    /// READ: 使用这个函数得到下注档位对应的下注值
    /// </summary>
    /// <param name="valueType"></param>
    /// <returns></returns>
    public int getBetValue(int valueType)
    {
        // Throws KeyNotFoundException for a tier that neither the Start defaults nor the init
        // message defined.
        return this.localBetValueTable[valueType];
    }

    /// <summary>
    /// READ: 获取玩家本间押注value
    /// </summary>
    /// <param name="tyoe"></param>
    /// <returns></returns>
    public int getSelfBetValue(string tyoe)
    {
        // Reads the running total kept by the bet reply handler; it is zero after cleanData.
        return this.selfBetDictionary[tyoe];
    }

    /// <summary>
    /// NOTIFY: 初始化完成时
    /// </summary>
    public void notifyInitDone()
    {
        // Each notify method posts a named message to components on this GameObject;
        // DontRequireReceiver means nothing happens when no component defines that method.
        gameObject.SendMessage("jinHuaInitDone", null, SendMessageOptions.DontRequireReceiver);
    }


    /// <summary>
    /// NOTIFY：状态变化时（必定）
    /// </summary>
    public void notifyStateChange()
    {
        // Carries the new state; setState calls this once per change, after resetting the
        // countdown and any round cleanup.
        gameObject.SendMessage("jinHuaStateChange", this.localState, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// NOTIFY: 游戏结果开奖
    /// </summary>
    public void notifyOpenResult()
    {
        gameObject.SendMessage("jinHuaOpenResult", this.localJinHuaResultList, SendMessageOptions.DontRequireReceiver);
    }


    /// <summary>
    /// NOTIFY: 本局庄家盈亏
    /// </summary>
    public void notifyBankerPrize()
    {
        gameObject.SendMessage("jinhuaNotifyBankerPrize", this.localJinHuaResultList, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// NOTIFY: 本局用户盈亏
    /// </summary>
    public void notifyUserPrize()
    {
        // The payload can be null after cleanData has run.
        gameObject.SendMessage("jinHuaUserPrize", this.localSeatsPrize, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// NOTIFY: 庄家变化时
    /// </summary>
    public void notifyBankerChange()
    {
        gameObject.SendMessage("jinHuaBankerChange", this.localBanker, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// NOTIFY:  玩家列表变化时
    /// </summary>
    public void notifyUserChange()
    {
        // Sends the whole seat list from init; single joins and leaves go through notifyPlayerJoin
        // and notifyPlayerLeft without editing playerList.
        gameObject.SendMessage("jinHuaUserChange", this.playerList, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// NOTIFY：历史记录变化时
    /// </summary>
    public void notifyHistoryLineChange()
    {
        gameObject.SendMessage("jinHuaHistoryLineChange", this.localHistoryLine, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// NOTIFY: 整体押注变化时
    /// </summary>
    public void notifyBetUpDate()
    {
        this.gameObject.SendMessage("jinHuaNotifyBetUpDate", this.allBetInfo, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// NOTIFY:  上庄列表变化时
    /// </summary>
    public void notifyBankerLineChange()
    {
        this.gameObject.SendMessage("jinHuaBankerLineChange", this.localBankerLine, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// NOTIFY:  登录账号余额不足，不能下注
    /// </summary>
    public void notifyUserLessMoney()
    {
        this.gameObject.SendMessage("jinHuaUserLessMoney", null, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// NOTIFY: 本机下注成功
    /// </summary>
    public void notifySelfBetSucceed(SmallGameJinHuaPlayerCoin info)
    {
        // info.bet_coin is the tier key echoed by the server, not a coin amount.
        this.gameObject.SendMessage("jinHuaSelfBetSucceed", info, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// NOTIFY: 有 玩家 加入.
    /// </summary>
    public void notifyPlayerJoin(SmallGameJinHuaPlayerSeatInfo info)
    {
        this.gameObject.SendMessage("jinHuaNotifyUserJoin", info, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// NOTIFY: 有 玩家 离开.
    /// </summary>
    public void notifyPlayerLeft(string id)
    {
        this.gameObject.SendMessage("jinHuaNotifyUserLeft", id, SendMessageOptions.DontRequireReceiver);
    }


    /// <summary>
    /// NOTIFY: 有 玩家 下注.
    /// </summary>
    public void notifyPlayerBet(SmallGameJinHuaSelfBetInfo info)
    {
        this.gameObject.SendMessage("jinHuaNotifySeatUserBet", info, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// NOTIFY: 有 玩家 派奖.
    /// </summary>
    public void notifyPlayerPrize(SmallGameJinHuaUserPrize info)
    {
        this.gameObject.SendMessage("jinHuaNotifyUserPrize", info, SendMessageOptions.DontRequireReceiver);

    }
    /// <summary>
    /// NOTIFY: 有 玩家 金额 更新.
    /// </summary>
    public void notifyPlayerCoinUpdate(SmallGameJinHuaPlayerCoinUpdate info)
    {
        this.gameObject.SendMessage("jinHuaNotifyUserCoinUpdate", info, SendMessageOptions.DontRequireReceiver);

    }

    #endregion

    void Start()
    {
        POST = GameCenter.POST;
        // Each of these sixteen type ids has a matching case in onMessage.
        POST.RegistPostOfficeClient("bomb_init", this);
        POST.RegistPostOfficeClient("bomb_state", this);
        POST.RegistPostOfficeClient("bomb_bet", this);
        POST.RegistPostOfficeClient("bomb_open", this);
        POST.RegistPostOfficeClient("bomb_prize", this);
        POST.RegistPostOfficeClient("bomb_bankerData", this);
        POST.RegistPostOfficeClient("bomb_banker", this);
        POST.RegistPostOfficeClient("bomb_update_bankerLine", this);
        POST.RegistPostOfficeClient("bomb_update_history", this);
        POST.RegistPostOfficeClient("bomb_bet_list", this);
        POST.RegistPostOfficeClient("bomb_seat_join", this);
        POST.RegistPostOfficeClient("bomb_seat_left", this);
        POST.RegistPostOfficeClient("bomb_seat_bet", this);
        POST.RegistPostOfficeClient("bomb_seatPrize", this);
        POST.RegistPostOfficeClient("bomb_seat_coin_update", this);
        POST.RegistPostOfficeClient("game_user_count", this);


        // Default tier table, used until the init message supplies bet_value.
        localBetValueTable = new System.Collections.Generic.Dictionary<int, int>();

        localBetValueTable.Add(1, 1000);
        localBetValueTable.Add(2, 10000);
        localBetValueTable.Add(3, 100000);
        localBetValueTable.Add(4, 500000);
        localBetValueTable.Add(5, 1000000);

        // Created before the init request because the init handler writes into this object instead
        // of replacing it.
        localBanker = new SmallGameJinHuaBankerStatus();

        // Fallback durations; entries present in the init message's state_duration replace them by
        // position.
        localStateDurationTabble = new System.Collections.Generic.Dictionary<SmallGameJinHuaStateType, int>();
        localStateDurationTabble.Add(SmallGameJinHuaStateType.Init, 1000);
        localStateDurationTabble.Add(SmallGameJinHuaStateType.BetState, 10);
        localStateDurationTabble.Add(SmallGameJinHuaStateType.PlayState, 10);
        localStateDurationTabble.Add(SmallGameJinHuaStateType.PrizeState, 10);
        localStateDurationTabble.Add(SmallGameJinHuaStateType.ClenState, 5);

        // The four bet areas the own-bet tally accepts.
        selfBetDictionary = new System.Collections.Generic.Dictionary<string, int>();
        selfBetDictionary.Add("bet_1", 0);
        selfBetDictionary.Add("bet_2", 0);
        selfBetDictionary.Add("bet_3", 0);
        selfBetDictionary.Add("bet_4", 0);

        // Sent only after all tables exist, so the init reply has objects to write into.
        postUserInit();

        // Sets the round sign to "xxx" and zeroes the tally before any round data arrives.
        cleanData();


        // With zero delay, the countdown ticks once immediately and the user-count request goes
        // out at once, then every 60 seconds.
        InvokeRepeating("modifyLocalStateTime", 0, 1f);
        InvokeRepeating("modifyLocalUserCount", 0, 60);
    }


    #region 用户接口

    /// <summary>
    /// 用户改变下注值
    /// </summary>
    /// <param name="betValue"></param>
    public void onUserChangeBetValue(int betValue)
    {
        // Stored without checks; the value must be a key of localBetValueTable, or the later bet
        // reply throws when it is counted.
        this.localUserSelectBetValue = betValue;
    }

    /// <summary>
    /// 用户改变下注类型
    /// </summary>
    /// <param name="betType"></param>
    public void onUserChangeBetType(string betType)
    {
        // A bet is sent only when the user is neither banker nor queued, the table is in BetState
        // and a tier is chosen; otherwise the tap is ignored. The tally is not changed here but
        // when the server's bomb_bet reply reports status 0.
        if (nowUserBankerStatus == -1)
        {
            if (localState == SmallGameJinHuaStateType.BetState)
            {
                if (localUserSelectBetValue != 0)
                {
                    postUserBetOne(betType, localUserSelectBetValue);
                }
            }
        }
    }
    /// <summary>
    /// 用户再次下注
    /// </summary>
    public void onUserBetAgain()
    {

    }
    /// <summary>
    /// 用户要求上下庄
    /// </summary>
    public void onUserBanker()
    {
        // The request carries no argument, so joining, leaving the queue and stepping down are not
        // told apart here; a refusal comes back as bomb_banker with status -1.
        postUserBanker();
    }
    #endregion

    #region 我的请求封装


    private void postUserInit()
    {
        POST.MsgOut(NetMessageType.SmallGameJinhuaInit);
    }


    private void postUserBanker()
    {
        POST.MsgOut(NetMessageType.SmallGameJinhuaBanker);
    }

    /// <summary>
    /// The payload order is area code, then tier key.
    /// </summary>
    private void postUserBetOne(string betType, int betValue)
    {
        // betValue is a tier key, not an amount: the server receives the tier.
        this.POST.MsgOut(NetMessageType.SmallGameJinhuaBet, new object[] { betType, betValue });
    }
    #endregion

    #region Local时间维护
    void modifyLocalStateTime()
    {
        // Called once a second; the -1 that setState gives an unlisted state becomes 0 on the next
        // tick.
        localStateTimeLeft = Mathf.Max(localStateTimeLeft - 1, 0);
    }

    void modifyLocalUserCount()
    {
        // Requests the online user count; the reply is handled by onMessageGameUserCount.
        POST.MsgOut(NetMessageType.GameUserCount, new object[] { 1, 7 });
    }

    #endregion



    #region MESSAGE
    public override void onMessage(string typeId, Hashtable msg)
    {
        // Unknown type ids fall through to default and are ignored.
        switch (typeId)
        {
            case "bomb_init":
                onMsgSmallGameBombInit(msg);
                break;
            case "bomb_state":
                onMsgSmallGameBombState(msg);
                break;
            case "bomb_bet":
                onMsgSmallGameBombBet(msg);
                break;
            case "bomb_open":
                onMsgSmallGameBombOpen(msg);
                break;
            case "bomb_seatPrize":
                onMsgSmallGameBombSeatPrize(msg);
                break;
            case "bomb_bankerData":
                onMsgSmallGameBombBankerData(msg);
                break;
            case "bomb_banker":
                onMsgSmallGameBombBankerPrize(msg);
                break;
            case "bomb_update_bankerLine":
                onMsgSmallGameBombUpdateBankerLine(msg);
                break;
            case "bomb_update_history":
                onMsgSmallGameBombUpdateHistory(msg);
                break;
            case "bomb_bet_list":
                onMsgSmallGameBetList(msg);
                break;
            case "bomb_seat_join":
                onMsgSmallGameBombJoin(msg);
                break;
            case "bomb_seat_left":
                onMsgSmallGameBombLeft(msg);
                break;
            case "bomb_seat_bet":
                onMsgSmallGameBombPlayerBet(msg);
                break;
            case "bomb_prize":
                onMsgSmallGameBombPlayerPrize(msg);
                break;
            case "bomb_seat_coin_update":
                onMsgSmallGameBombPlayerCoinUpdate(msg);
                break;
            case "game_user_count":
                onMessageGameUserCount(msg);
                break;
            default:
                break;
        }
    }

    public void onMessageGameUserCount(Hashtable msg)
    {
        // A missing user_count keeps the current value, because the default passed in is the
        // current count as text; a non-numeric value makes int.Parse throw.
        localUserCount = int.Parse(PostOfficeWorker.getHashtableValue(msg, "user_count", localUserCount.ToString()));

    }
    #endregion

    #region （第一类：每个用户接受的消息）
    void onMsgSmallGameBombInit(Hashtable msg)
    {

        // An init message resets the round sign; "xxx" is used when round_sign is missing.
        localRoundSign = PostOfficeWorker.getHashtableValue(msg, "round_sign", "xxx");
        var _historLine = PostOfficeWorker.getHashtableValue(msg, "history_line", "[]");
        // JsonUtility cannot parse a bare top-level array, so each array field is wrapped as
        // {"list":...} and read into a class with a list field; every array handler below uses the
        // same pattern.
        _historLine = "{\"list\":" + _historLine + "}";
        StringList _hl = UnityEngine.JsonUtility.FromJson<StringList>(_historLine);
        localHistoryLine = _hl.list;

        var _stt = PostOfficeWorker.getHashtableValue(msg, "cur_state", "0");
        this.cur_state = (SmallGameJinHuaStateType)int.Parse(_stt);

        var _bankerLine = PostOfficeWorker.getHashtableValue(msg, "banker_line", "[]");
        _bankerLine = "{\"list\":" + _bankerLine + "}";
        StringList _bl = JsonUtility.FromJson<StringList>(_bankerLine);
        localBankerIdLine = _bl.list;

        // A system_banker of 0, or a missing key, means a system banker; any other number means a
        // player banker whose details follow. For a system banker the existing name, image, pool
        // and id are left as they were.
        localBanker.isSystem = int.Parse(PostOfficeWorker.getHashtableValue(msg, "system_banker", "0")) == 0;
        if (!localBanker.isSystem)
        {
            localBanker.name = PostOfficeWorker.getHashtableValue(msg, "cur_banker_user_name", string.Empty);
            localBanker.img = PostOfficeWorker.getHashtableValue(msg, "banker_img", string.Empty);
            localBanker.pool = PostOfficeWorker.getHashtableValue(msg, "banker_pool", "0");
            localBanker.id = PostOfficeWorker.getHashtableValue(msg, "cur_banker_id", string.Empty);
        }

        var _stateDuration = PostOfficeWorker.getHashtableValue(msg, "state_duration", "[]");
        _stateDuration = "{\"list\":" + _stateDuration + "}";
        CountList _sd = UnityEngine.JsonUtility.FromJson<CountList>(_stateDuration);
        // Element i becomes the duration of the state numbered i + 1; for example, [10,15,5]
        // overwrites states 1, 2 and 3 and leaves the others at their Start values.
        for (int i = 0; i < _sd.list.Length; i++)
        {
            localStateDurationTabble[(SmallGameJinHuaStateType)(i + 1)] = _sd.list[i];
        }

        var _betValue = PostOfficeWorker.getHashtableValue(msg, "bet_value", "[]");
        _betValue = "{\"list\":" + _betValue + "}";
        CountList _bv = UnityEngine.JsonUtility.FromJson<CountList>(_betValue);
        // Element i becomes tier i + 1; the indexer adds keys beyond 5, and tiers the array does
        // not reach keep their defaults.
        for (int i = 0; i < _bv.list.Length; i++)
        {
            localBetValueTable[i + 1] = _bv.list[i];
        }

        var _seatUserData = PostOfficeWorker.getHashtableValue(msg, "seat_user_data", "[]");
        _seatUserData = "{\"list\":" + _seatUserData + "}";
        SmallGameJinHuaPlayerSeatInfoList _ud = UnityEngine.JsonUtility.FromJson<SmallGameJinHuaPlayerSeatInfoList>(_seatUserData);
        // Replaces the seat list wholesale.
        this.playerList = _ud.list;

        // Listeners hear init done, history, banker and seats first; setState then sends the state
        // change with a fresh countdown.
        notifyInitDone();
        notifyHistoryLineChange();
        notifyBankerChange();
        notifyUserChange();
        setState(cur_state);
    }

    void onMsgSmallGameBombState(Hashtable msg)
    {
        var _stt = PostOfficeWorker.getHashtableValue(msg, "cur_state", "0");
        var _stt2 = PostOfficeWorker.getHashtableValue(msg, "round_sign", "xxx");

        // The round sign is taken only when entering BetState, so the new round's messages are
        // accepted from the betting phase onward.
        SmallGameJinHuaStateType _ss = (SmallGameJinHuaStateType)int.Parse(_stt);

        if (_ss == SmallGameJinHuaStateType.BetState)
        {
            localRoundSign = _stt2;
        }

        // setState runs even when the state equals the current one, which restarts its countdown
        // and resends the change.
        setState(_ss);
    }

    void onMsgSmallGameBombBet(Hashtable msg)
    {
        var _st = PostOfficeWorker.getHashtableValue(msg, "status", "-99");
        var _t1 = int.Parse(_st);

        SmallGameJinHuaPlayerCoin info = new SmallGameJinHuaPlayerCoin();
        info.bet_code = PostOfficeWorker.getHashtableValue(msg, "bet_code", "-99");
        info.bet_coin = int.Parse(PostOfficeWorker.getHashtableValue(msg, "bet_coin", "-99"));

        var _desc = PostOfficeWorker.getHashtableValue(msg, "desc", "服务器返回押注描述");
        // Status 0 is an accepted bet and -1 a lack of funds; any other status, including the -99
        // used for a missing key, does nothing.
        if (_t1 == 0)
        {
            // The tally grows by the accepted tier's value. For example, tier 2 on "bet_1" adds
            // 10000 with the default table.
            selfBetDictionary[info.bet_code] = selfBetDictionary[info.bet_code] + localBetValueTable[info.bet_coin];
            SoundManager.getInstance().playZJH_selfBet();
            notifySelfBetSucceed(info);
        }
        else if (_t1 == -1)
        {
            notifyUserLessMoney();
        }
    }

    void onMsgSmallGameBombSeatPrize(Hashtable msg)
    {
        var _seatPrize = PostOfficeWorker.getHashtableValue(msg, "prize_list", "[]");
        _seatPrize = "{\"list\":" + _seatPrize + "}";
        SmallGameJinHuaPrizeList _sp = UnityEngine.JsonUtility.FromJson<SmallGameJinHuaPrizeList>(_seatPrize);
        localSeatsPrize = _sp.list;
        notifyUserPrize();
    }

    void onMsgSmallGameBombOpen(Hashtable msg)
    {
        var _round = PostOfficeWorker.getHashtableValue(msg, "round_sign", "xxx");
        // Results tagged with any other round are ignored.
        if (_round == localRoundSign)
        {
            var _open = PostOfficeWorker.getHashtableValue(msg, "data", "[]");
            _open = "{\"list\":" + _open + "}";
            SmallGameJinHuaResultList _op = UnityEngine.JsonUtility.FromJson<SmallGameJinHuaResultList>(_open);

            localJinHuaResultList = _op.list;
            if (localState == SmallGameJinHuaStateType.PlayState)
            {
                notifyOpenResult();
            }
        }
    }

    /// <summary>
    /// 上下庄请求的结果（失败时提示）
    /// </summary>
    /// <param name="msg"></param>
    void onMsgSmallGameBombBankerPrize(Hashtable msg)
    {
        var _desc = PostOfficeWorker.getHashtableValue(msg, "desc", "xxx");
        var _status = PostOfficeWorker.getHashtableValue(msg, "status", "xxx");
        // Only the string "-1" shows a warning box with the server's desc; success and other
        // statuses show nothing.
        if (_status == "-1")
        {
            GameCenter.ALERT.CreatWarningBox(_desc, null, "确认信息", "确定");
        }
    }

    void onMsgSmallGameBombBankerData(Hashtable msg)
    {
        // Unlike the init handler, this builds a new object, so for a system banker the name, id,
        // pool and img keep their class defaults. This is the only place count is read.
        localBanker = new SmallGameJinHuaBankerStatus();
        localBanker.isSystem = int.Parse(PostOfficeWorker.getHashtableValue(msg, "system_banker", "0")) == 0;
        if (!localBanker.isSystem)
        {
            localBanker.name = PostOfficeWorker.getHashtableValue(msg, "cur_banker_user_name", string.Empty);
            localBanker.pool = PostOfficeWorker.getHashtableValue(msg, "banker_pool", "0");
            localBanker.count = int.Parse(PostOfficeWorker.getHashtableValue(msg, "banker_count", "0"));
            localBanker.id = PostOfficeWorker.getHashtableValue(msg, "cur_banker_id", string.Empty);
            localBanker.img = PostOfficeWorker.getHashtableValue(msg, "img", string.Empty);
        }

        notifyBankerChange();
    }

    void onMsgSmallGameBombUpdateBankerLine(Hashtable msg)
    {
        var _strPlayerList = PostOfficeWorker.getHashtableValue(msg, "data", "[]");
        _strPlayerList = "{\"list\":" + _strPlayerList + "}";
        SmallGameJinHuaPlayerInfoList _plst = UnityEngine.JsonUtility.FromJson<SmallGameJinHuaPlayerInfoList>(_strPlayerList);
        // Clearing localBankerIdLine makes localIsNowUserInBankerList use this object list from
        // now on.
        this.localBankerLine = _plst.list;
        this.localBankerIdLine = null;
    }

    void onMsgSmallGameBombUpdateHistory(Hashtable msg)
    {
        var _historLine = PostOfficeWorker.getHashtableValue(msg, "data", "[]");
        _historLine = "{\"list\":" + _historLine + "}";
        StringList _hl = JsonUtility.FromJson<StringList>(_historLine);
        // The history is replaced, not appended to.
        localHistoryLine = _hl.list;

        notifyHistoryLineChange();
    }

    void onMsgSmallGameBetList(Hashtable msg)
    {
        var _allBetInfo = PostOfficeWorker.getHashtableValue(msg, "data", "[]");
        _allBetInfo = "{\"list\":" + _allBetInfo + "}";
        SmallGameJinHuaBetInfoList _bil = JsonUtility.FromJson<SmallGameJinHuaBetInfoList>(_allBetInfo);
        allBetInfo = _bil.list;

        notifyBetUpDate();
    }

    #endregion

    #region （第二类：每个玩家接受的消息）
    void onMsgSmallGameBombJoin(Hashtable msg)
    {
        var _player = PostOfficeWorker.getHashtableValue(msg, "player", "{}");

        // The player field is a single JSON object, not an array, so it is parsed directly without
        // the list wrapper.
        SmallGameJinHuaPlayerSeatInfo _seatInfo = JsonUtility.FromJson<SmallGameJinHuaPlayerSeatInfo>(_player);

        notifyPlayerJoin(_seatInfo);
    }

    void onMsgSmallGameBombLeft(Hashtable msg)
    {
        // Only the user id is forwarded; playerList is not changed.
        var _player = PostOfficeWorker.getHashtableValue(msg, "user_id", "[]");

        notifyPlayerLeft(_player);
    }

    void onMsgSmallGameBombPlayerBet(Hashtable msg)
    {
        SmallGameJinHuaSelfBetInfo info = new SmallGameJinHuaSelfBetInfo();

        // All four values stay strings as read from the hashtable.
        info.user_id = PostOfficeWorker.getHashtableValue(msg, "user_id", "[]");
        info.bet_coin = PostOfficeWorker.getHashtableValue(msg, "bet_coin", "[]");
        info.bet_code = PostOfficeWorker.getHashtableValue(msg, "bet_code", "[]");
        info.coin = PostOfficeWorker.getHashtableValue(msg, "coin", "[]");

        var _round = PostOfficeWorker.getHashtableValue(msg, "round_sign", "[]");
        // Bets from another round are dropped; the own-bet tally is not touched here.
        if (_round == localRoundSign)
        {
            notifyPlayerBet(info);
        }
    }

    void onMsgSmallGameBombPlayerPrize(Hashtable msg)
    {
        SmallGameJinHuaUserPrize info = new SmallGameJinHuaUserPrize();

        info.coin = PostOfficeWorker.getHashtableValue(msg, "coin", string.Empty);
        info.banker_profit = PostOfficeWorker.getHashtableValue(msg, "banker_profit", string.Empty);
        var _round = PostOfficeWorker.getHashtableValue(msg, "round_sign", null);
        if (_round == localRoundSign)
        {
            notifyPlayerPrize(info);
        }
    }

    void onMsgSmallGameBombPlayerCoinUpdate(Hashtable msg)
    {
        SmallGameJinHuaPlayerCoinUpdate info = new SmallGameJinHuaPlayerCoinUpdate();

        info.user_coin = PostOfficeWorker.getHashtableValue(msg, "user_coin", "[]");
        info.user_id = PostOfficeWorker.getHashtableValue(msg, "user_id", "[]");

        // Forwarded without a round check.
        notifyPlayerCoinUpdate(info);

    }
    #endregion

    void Update()
    {
    }


    #region 本地数据处理

    void setState(SmallGameJinHuaStateType state)
    {
        // Captured before the update so PlayState and PrizeState can tell whether any state was
        // set before; the field starts at the enum's zero value.
        var _oldStatus = this.localState;

        // A state missing from the table gets -1, which the per-second tick turns into 0.
        this.localStateTimeLeft = localStateDurationTabble.ContainsKey(state) ? localStateDurationTabble[state] : -1;
        this.localState = state;

        switch (this.localState)
        {
            case SmallGameJinHuaStateType.InitWaiting:
                break;
            case SmallGameJinHuaStateType.BetState:
                break;
            case SmallGameJinHuaStateType.PlayState:
                // Entering PlayState or PrizeState straight from the zero state, such as when the
                // init message reports it, becomes a recursive switch to InitWaiting. The return
                // stops this outer call from sending a second state change.
                if (_oldStatus == 0)
                {
                    setState(SmallGameJinHuaStateType.InitWaiting);
                    return;
                }
                break;
            case SmallGameJinHuaStateType.PrizeState:
                if (_oldStatus == 0)
                {
                    setState(SmallGameJinHuaStateType.InitWaiting);
                    return;
                }
                break;
            case SmallGameJinHuaStateType.ClenState:
                // Per-round data is cleared before listeners hear of the cleaning state.
                cleanData();
                break;
            default:
                break;
        }

        this.notifyStateChange();
    }

    private void cleanData()
    {
        // Resetting the sign makes messages tagged with the finished round stop matching.
        localRoundSign = "xxx";
        selfBetDictionary["bet_1"] = 0;
        selfBetDictionary["bet_2"] = 0;
        selfBetDictionary["bet_3"] = 0;
        selfBetDictionary["bet_4"] = 0;

        // Only the seat prizes are dropped; results, bet info and history stay until they are
        // replaced.
        localSeatsPrize = null;
    }


    #endregion
}



// 复杂类型
#region 类型和数据结构

/// <summary>
/// 
/// 庄 状态 信息
/// 
/// </summary>
[System.Serializable]
public class SmallGameJinHuaBankerStatus
{
    /// <summary>
    /// Set only by the banker-data message.
    /// </summary>
    public int count = 0;
    /// <summary>
    /// Defaults to true, so a freshly created object describes a system banker.
    /// </summary>
    public bool isSystem = true;
    public string name = string.Empty;
    public string id = string.Empty;
    /// <summary>
    /// The pool is kept as the text the server sent.
    /// </summary>
    public string pool = "0";
    public string img = "-1";
}

[System.Serializable]
public class SmallGameJinHuaBankerStatusList
{
    public SmallGameJinHuaBankerStatus[] list;
}


[System.Serializable]
public class SmallGameJinHuaPlayerSeatInfo
{
    /// <summary>
    /// Parsed from the init message's seat_user_data entries and from single join messages.
    /// </summary>
    public SmallGameJinHuaPlayerInfo player;
    public int position;
}



[System.Serializable]
public class SmallGameJinHuaPlayerSeatInfoList
{
    /// <summary>
    /// Wrapper with a list field that matches the {"list":...} form built before JsonUtility
    /// parsing; the other list classes serve the same purpose.
    /// </summary>
    public SmallGameJinHuaPlayerSeatInfo[] list;
}



/// <summary>
/// 
/// 玩家信息
/// 
/// </summary>
[System.Serializable]
public class SmallGameJinHuaPlayerInfo
{
    public string userId;
    public string img;
    public string coin;
    public string userName;
}

[System.Serializable]
public class SmallGameJinHuaPlayerInfoList
{
    public SmallGameJinHuaPlayerInfo[] list;
}




[System.Serializable]
public class SmallGameJinHuaResult
{
    public string desc;
    public int isWin;
    public SmallGameJinHuaPaiInfo player;
    public string special;
    public int playerType;// -1：庄家，1：用户
}


[System.Serializable]
public class SmallGameJinHuaResultList
{
    public SmallGameJinHuaResult[] list;
}




[System.Serializable]
public class SmallGameJinHuaPaiInfo
{
    public bool a32;
    public SmallGameJinHuaPai[] cards;
    public int type;
    public int value;
}

[System.Serializable]
public class SmallGameJinHuaPai
{

    public int flower;
    public int number;
}


[System.Serializable]
public class SmallGameJinHuaPrize
{
    /// <summary>
    /// Coin and profit are kept as text from the seat-prize message.
    /// </summary>
    public string userCoin;
    public string userProfit;
    public string userId;
}


[System.Serializable]
public class SmallGameJinHuaPrizeList
{
    public SmallGameJinHuaPrize[] list;
}




[System.Serializable]
public class SmallGameJinHuaBetInfo
{
    public string desc;
    public string id;
}

[System.Serializable]
public class SmallGameJinHuaSelfBetInfo
{
    /// <summary>
    /// Built field by field by the seat-bet handler, not by JsonUtility, so every value stays the
    /// text read from the message.
    /// </summary>
    public string user_id;
    public string coin;
    public string bet_code;
    public string bet_coin;
}


[System.Serializable]
public class SmallGameJinHuaBetInfoList
{
    public SmallGameJinHuaBetInfo[] list;
}

[System.Serializable]
public class SmallGameJinHuaPlayerPrize
{
    public string userId;
    public string userCoin;
    public int prize;
}

[System.Serializable]
public class SmallGameJinHuaPlayerPrizeList
{
    public SmallGameJinHuaPlayerPrize[] list;
}
[System.Serializable]
public class SmallGameJinHuaPlayerCoinUpdate
{
    public string user_id;
    public string user_coin;
}

[System.Serializable]
public class SmallGameJinHuaPlayerCoin
{
    public string bet_code;
    /// <summary>
    /// The tier key echoed by the bet reply, used to look up the amount in localBetValueTable.
    /// </summary>
    public int bet_coin;
}


[System.Serializable]
public class SmallGameJinHuaUserPrize
{
    /// <summary>
    /// Filled as text by the prize handler from coin and banker_profit.
    /// </summary>
    public string coin;
    public string banker_profit;

}



#endregion
