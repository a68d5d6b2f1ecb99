/*
 * Runs a slot-machine mini game on the client. On Start it registers with the post office for
 * init, bet-result, recharge and user-count messages, then requests init. A state machine moves
 * through ready, betting, playing, playingCanStop, showing and back to ready, driven by setState
 * and by timed coroutines. Player input through onUserAction, changeBetLevel and onUserToggleAuto
 * sends bets and moves the state forward. Server replies fill the coin, plate and prize fields,
 * which the UI reads through the read-only properties. Auto mode keeps spinning because each
 * return to ready schedules another action.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 小遊戲-拉霸
/// </summary>
public class PostOfficeClientForSmallGameLaba : PostOfficeClient
{

    //==============================================================
    // PostOffice
    //==============================================================
    private PostOffice POST;


    //==============================================================
    // 前端自己處理的UI行為控制(部分行為與遊戲本體互動)
    //==============================================================
    public SmallGameSlotMachinesLaBaControl UiControl;


    //==============================================================
    // 本機端狀態　與　本機貼圖邏輯
    //==============================================================
    private int[] betLevelValueList = new int[] { 1000, 5000, 10000, 50000 };
    /// <summary>
    /// Index into betLevelValueList, not an amount; changeBetLevel keeps it within 0..Length-1 and
    /// init resets it to 0.
    /// </summary>
    private int localBetLevel = 0;
    /// <summary>
    /// Fifteen symbol names shown on the reels; init replaces them only when the server sends
    /// exactly 15, and each bet result replaces them with its plate.
    /// </summary>
    private string[] localPlat = new string[] { "FISH_1", "FISH_4", "FISH_7", "FISH_7", "FISH_6", "FISH_2", "FISH_7", "FISH_6", "FISH_3", "FISH_5", "FISH_6", "FISH_5", "FISH_4", "FISH_4", "FISH_5" };
    public bool localIsAuto = false;
    private int localUserCoin = 0;
    /// <summary>
    /// Holds end_coin from the bet reply; showing copies it into localUserCoin, so the displayed
    /// coin is the post-bet amount while spinning and includes the prize only once the reels stop.
    /// </summary>
    private int localUserCoinAfterPrize = 0;
    private SmallGameLabaStatus localStatus = SmallGameLabaStatus.ready;
    /// <summary>
    /// Durations are milliseconds; AfterPlaying is how long a spin runs before Stop is allowed,
    /// TotalPlaying is how long it runs before stopping by itself.
    /// </summary>
    private int localDurationAfterPlaying = 500;
    private int localDurationTotoalPlaying = 3000;
    private int localDurationShowingStop = 500;//賞金顯示時間
    private int localDurationAutoBet = 1000;//自動轉動時間
    private int localLineCount = 9;
    private int localScore = 0;
    private bool localIsHasPrize = false;
    private int localUserLevel = 1;
    private SmallGameLabaResult localResult;
    private SmallGameLabaPrizeLine[] localPrizeLine = new SmallGameLabaPrizeLine[] { };
    private Coroutine gotoStop;
    private Coroutine gotStart;
    private Coroutine gotoCanStop;
    private int localUserCount;

    //==============================================================
    // UNITY INTERFACE
    //==============================================================
    void Start()
    {
        // Registration happens before the init request goes out so that the init reply can be
        // dispatched to onMessage.
        POST = GameCenter.POST;
        POST.RegistPostOfficeClient("smallGame_laba_init", this);
        POST.RegistPostOfficeClient("smallGame_laba_start", this);
        POST.RegistPostOfficeClient("smallGame_recharge", this);
        POST.RegistPostOfficeClient("game_user_count", this);
        POST.MsgOut(NetMessageType.SmallGameLabaInit);
        // Requests the user count at once and then every 60 seconds; the method is named by
        // string, so renaming it silently stops the calls.
        InvokeRepeating("modifyLocalUserCount", 0, 60);
    }

    //==============================================================
    // 測試專用
    //==============================================================
    public bool onTest = false;
    public SmallGameLabaTestInfo testInfo = new SmallGameLabaTestInfo();
    public bool testLowerBet;
    public bool testHigherBet;
    public bool testMaxBet;
    public bool testToggleAuto;
    public bool testMainAction;
    /// <summary>
    /// Mirrors state into testInfo only when onTest is set, but the test flags below work
    /// regardless.
    /// </summary>
    void Update()
    {
        //testing
        if (onTest)
        {
            testInfo.nowStatus = localStatus;
            testInfo.isNowMainActionAvialable = this.isNowMainActionAvialable;
            testInfo.nowBetIsAuto = this.nowBetIsAuto;
            testInfo.nowBetLineCount = this.nowBetLineCount;
            testInfo.nowBetScore = this.nowBetScore;
            testInfo.nowBetTotal = this.nowBetTotal;
            testInfo.nowUserPerLineBet = this.nowUserPerLineBet;
            testInfo.nowMainActionType = this.nowMainActionType;
            testInfo.nowPlat = this.nowPlat;
            testInfo.nowUserCoin = this.nowUserCoin;
            testInfo.nowUserLevel = this.nowUserLevel;
            testInfo.durationForFixPlaying = localDurationAfterPlaying;
            testInfo.nowUserCount = this.localUserCount;
        }
        // Each flag acts as a one-shot button: it is cleared before its handler runs, so it fires
        // once per set; changeBetLevel(100) clamps to the top level.
        if (testLowerBet) { testLowerBet = false; changeBetLevel(-1); }
        if (testHigherBet) { testHigherBet = false; changeBetLevel(1); }
        if (testMaxBet) { testMaxBet = false; changeBetLevel(100); }
        if (testToggleAuto) { testToggleAuto = false; onUserToggleAuto(); }
        if (testMainAction) { testMainAction = false; onUserAction(); }
    }

    //==============================================================
    // 中控區
    //==============================================================
    /// <summary>
    /// 狀態設定控制中心
    /// </summary>
    /// <param name="status"></param>
    private void setState(SmallGameLabaStatus status)
    {
        // The status is stored before the switch so that properties and callbacks see the new
        // state; betting and playing have no case and are only recorded.
        localStatus = status;
        switch (status)
        {
            case SmallGameLabaStatus.ready:
                // In auto mode, ready schedules onSetStart, which waits localDurationAutoBet (1000
                // ms) and bets again only if auto is still on.
                if (localIsAuto) StartCoroutine(onSetStart());
                break;
            case SmallGameLabaStatus.showing:
                // Reached either by the onSetStop timer or by the user pressing Stop.
                UiControl.onClickStop();//停止
                localUserCoin = localUserCoinAfterPrize;// 對帳
                // Without a prize, onSetReady returns to ready after 500 ms; with a prize, the
                // UI's showResult callback returns to ready, and in test mode a 2-second coroutine
                // also calls ready.
                if (!localIsHasPrize)
                {
                    StartCoroutine(onSetReady());
                }
                else
                {
                    UiControl.showResult(localResult, () => setState(SmallGameLabaStatus.ready));
                    if (onTest)
                    {
                        foreach (SmallGameLabaPrizeLine line in localPrizeLine)
                        {
                            UnityEngine.Debug.Log("Prize Line : " + line.lineId + " @@ " + line.points.Length);
                            foreach (SmallGameLabaPoint point in line.points)
                            {
                                UnityEngine.Debug.Log("Point @ x:" + point.x + ",y:" + point.y);
                            }
                        }
                        StartCoroutine(onTestPrizing(() => setState(SmallGameLabaStatus.ready)));
                    }
                }
                break;
            case SmallGameLabaStatus.playingCanStop:
                // Remaining spin time, floored at 0: for example 3000 − 500 = 2500 waits 2.5 s;
                // with init's defaults of 1000 and 1000 it is 0 and showing begins at once.
                int restTime = Mathf.Max(localDurationTotoalPlaying - localDurationAfterPlaying, 0);
                if (restTime > 0)
                {
                    StartCoroutine(onSetStop(restTime / 1000.0f));
                }
                else
                {
                    setState(SmallGameLabaStatus.showing);
                }
                break;
        }
    }

    //==============================================================
    // 使用者行為
    //==============================================================
    /// <summary>
    /// 使用者調整下注金額
    /// </summary>
    /// <param name="type"></param>
    public void changeBetLevel(int type)
    {
        // Clamps the stepped level: at 3 of 4 entries, +1 gives min(4, 3) = 3; at 0, −1 gives
        // max(−1, 0) = 0.
        localBetLevel = Mathf.Min(Mathf.Max(localBetLevel + type, 0), betLevelValueList.Length - 1);
    }

    /// <summary>
    /// 使用者執行主動作
    /// </summary>
    public void onUserAction()
    {
        if (isNowMainActionAvialable)
        {
            // Cancels pending timers such as onSetStart, onCanStop and onSetStop, so a manual
            // action is not followed by the scheduled one.
            StopAllCoroutines();
            switch (this.nowMainActionType)
            {
                case SmallGameLabaActionType.Start:
                    // Sends the level index; the betting state makes the main action unavailable
                    // until the server replies.
                    POST.MsgOut(NetMessageType.SmallGameLabaBet, localBetLevel);
                    setState(SmallGameLabaStatus.betting);
                    break;
                case SmallGameLabaActionType.Stop:
                    setState(SmallGameLabaStatus.showing);
                    break;
            }
        }
    }

    /// <summary>
    /// 使用者切換自動
    /// </summary>
    public void onUserToggleAuto()
    {
        // Turning auto off mid-spin lets the current spin finish and prevents the next one,
        // because onSetStart checks localIsAuto.
        localIsAuto = !localIsAuto;
        // Turning auto on while idle starts a spin immediately; turning it off while idle starts
        // nothing.
        if (localIsAuto && localStatus == SmallGameLabaStatus.ready) onUserAction();
    }

    //==============================================================
    // 接收event
    //==============================================================
    override public void onMessage(string typeId, Hashtable msg)
    {
        switch (typeId)
        {
            case "smallGame_laba_init": onMsgSmallGameLabaInit(msg); break;
            case "smallGame_laba_start": onMsgSmallGameLabaBet(msg); break;
            case "smallGame_recharge": onMsgSmallGameLabaRecharge(msg); break;
            case "game_user_count": onMessageGameUserCount(msg); break;
        }
    }

    public void onMessageGameUserCount(Hashtable msg)
    {
        // Keeps the previous count when the reply lacks user_count.
        this.localUserCount = int.Parse(PostOfficeWorker.getHashtableValue(msg, "user_count", this.localUserCount.ToString()));
    }

    /// <summary>
    /// 遊戲初始化
    /// </summary>
    /// <param name="msg"></param>
    private void onMsgSmallGameLabaInit(Hashtable msg)
    {
        //取數值
        localUserCoin = int.Parse(PostOfficeWorker.getHashtableValue(msg, "current_coin", "0"));
        // Missing keys fall back to defaults; int.Parse throws if a value is not numeric.
        localUserLevel = int.Parse(PostOfficeWorker.getHashtableValue(msg, "level", "1"));

        //取資料
        string defaultPlatJson = "{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "default_plate", "[]") + "}";
        // The raw JSON array is wrapped in an object because JsonUtility cannot parse a top-level
        // array.
        string[] plateList = JsonUtility.FromJson<StringList>(defaultPlatJson).list;
        localPlat = plateList.Length == 15 ? plateList : localPlat;

        string betTypeJson = "{\"list\":" + PostOfficeWorker.getHashtableValue(msg, "bet_type", "[]") + "}";
        // The list is taken as sent; localBetLevel is reset to 0 below, so it indexes the first
        // entry.
        betLevelValueList = JsonUtility.FromJson<CountList>(betTypeJson).list;

        //取時間值
        localDurationAfterPlaying = int.Parse(PostOfficeWorker.getHashtableValue(msg, "bet_time", "1000"));
        // Both durations default to 1000 ms, which makes playingCanStop go straight to showing.
        localDurationTotoalPlaying = int.Parse(PostOfficeWorker.getHashtableValue(msg, "bet_total_time", "1000"));

        //初始化一些設定
        localLineCount = 9;
        localBetLevel = 0;
        localIsAuto = false;

        //初始化UI
        setState(SmallGameLabaStatus.ready);
        // The UI is initialised after the state is set to ready, so it reads the fresh values.
        UiControl.setInit();
    }

    /// <summary>
    /// 下注啦～
    /// </summary>
    /// <param name="msg"></param>
    private void onMsgSmallGameLabaBet(Hashtable msg)
    {
        // 0 means success; a missing status defaults to 1 and takes the failure branch.
        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            // The after-bet coin is shown while spinning, and end_coin is held until showing.
            localUserCoin = int.Parse(PostOfficeWorker.getHashtableValue(msg, "after_bet_coin", localUserCoin.ToString()));
            localUserCoinAfterPrize = int.Parse(PostOfficeWorker.getHashtableValue(msg, "end_coin", localUserCoinAfterPrize.ToString()));

            string resultJson = PostOfficeWorker.getHashtableValue(msg, "laba_info", "{}");
            localResult = JsonUtility.FromJson<SmallGameLabaResult>(resultJson);

            localPlat = localResult.nowPlat;
            localScore = localResult.prize;
            // Decides which branch showing takes.
            localIsHasPrize = localResult.prize > 0;
            localPrizeLine = localResult.prizeLine;
            UiControl.setStart(localResult.nowPlat);
            setState(SmallGameLabaStatus.playing);
            // After bet_time, onCanStop enables Stop by moving to playingCanStop.
            StartCoroutine(onCanStop());
        }
        else
        {
            // Auto is cleared before returning to ready; otherwise ready would schedule another
            // bet right after the failure.
            localIsAuto = false;
            setState(SmallGameLabaStatus.ready);

            // −1 opens the coin shop, choosing the shop window by package type; −99 only logs the
            // server's desc.
            if (status == -1)
            {
                localIsAuto = false;

                if (GameCenter.IsSimplifyPackage)
                {
                    GameCenter.WINDOW.OnlyOpenShopCoin();
                }
                else
                {
                    GameCenter.WINDOW.OpenShopCoin();
                }
            }
            else if (status == -99)
            {
                string desc = PostOfficeWorker.getHashtableValue(msg, "desc", string.Empty);
                UnityEngine.Debug.Log("[SMALLGAME LABA] Bet Fail @ " + desc);
            }
        }
    }       


    /// <summary>
    /// 會額度
    /// </summary>
    /// <param name="msg"></param>
    private void onMsgSmallGameLabaRecharge(Hashtable msg)
    {
        // Both values are set so that the next showing does not overwrite the recharged amount
        // with an older end_coin.
        localUserCoin = int.Parse(PostOfficeWorker.getHashtableValue(msg, "current_coin", "0"));
        localUserCoinAfterPrize = localUserCoin;
    }

    //==============================================================
    // 延遲機制
    //==============================================================
    IEnumerator onCanStop()
    { yield return new WaitForSeconds((float)localDurationAfterPlaying / 1000.0f); setState(SmallGameLabaStatus.playingCanStop); }

    /// <summary>
    /// Fired from playingCanStop with the remaining seconds; it ends the spin by entering showing.
    /// </summary>
    IEnumerator onSetStop(float duration)
    { yield return new WaitForSeconds(duration); setState(SmallGameLabaStatus.showing); }

    /// <summary>
    /// The localIsAuto check lets a toggle-off during the wait cancel the next bet.
    /// </summary>
    IEnumerator onSetStart()
    { yield return new WaitForSeconds((float)localDurationAutoBet / 1000.0f); if (localIsAuto) onUserAction(); }

    IEnumerator onSetReady()
    { yield return new WaitForSeconds((float)localDurationShowingStop / 1000.0f); setState(SmallGameLabaStatus.ready); }

    /// <summary>
    /// Used only in test mode to return to ready after a fixed 2 seconds.
    /// </summary>
    IEnumerator onTestPrizing(System.Action callback)
    {
        yield return new WaitForSeconds(2);
        callback.Invoke();
    }

    //==============================================================
    // 隨機人數機制
    //==============================================================
    private void modifyLocalUserCount()
    {
        // Its reply arrives as game_user_count and updates localUserCount.
        POST.MsgOut(NetMessageType.GameUserCount, 1, 4);
    }

    //==============================================================
    // 取值
    //==============================================================
    public int nowBetLineCount{get{return localLineCount;}}
	public int nowBetTotal {
		get {
			// Lines × per-line amount, for example 9 × 5000 = 45000.
			return localLineCount * betLevelValueList[localBetLevel];
		}
	}
    public string[] nowPlat { get { return localPlat; } }
    public int nowUserCoin { get { return localUserCoin; } }
    public int nowUserLevel { get { return localUserLevel; } }
    public int nowUserPerLineBet { get { return betLevelValueList[localBetLevel]; } }
    /// <summary>
    /// The prize shows only while in showing and reads 0 in every other state.
    /// </summary>
    public int nowBetScore { get { return localStatus == SmallGameLabaStatus.showing ? localScore : 0; } }
    public bool nowBetIsAuto { get { return this.localIsAuto; } }
    public bool isNowMainActionAvialable {
        get {
            // The main action exists only in ready, where it starts a spin, and in playingCanStop,
            // where it stops one.
            return localStatus == SmallGameLabaStatus.ready || localStatus == SmallGameLabaStatus.playingCanStop;
        }
    }
    public SmallGameLabaActionType nowMainActionType {
        get {
            return localStatus == SmallGameLabaStatus.ready ?
            SmallGameLabaActionType.Start : SmallGameLabaActionType.Stop;
        }
    }
    public int nowUserCount { get { return localUserCount; } }
    public int betPlayTotalTime { get { return localDurationTotoalPlaying; } }
}

/// <summary>
/// 遊戲結果資訊
/// </summary>
[System.Serializable]
public struct SmallGameLabaResult
{
    /// <summary>
    /// Filled by JsonUtility from the laba_info string of a successful bet reply.
    /// </summary>
    public int isAllWin;
    public int multiple;
    public int prize;
    public string plate;
    public string prizeLineData;
    public string[] nowPlat
    {
        get
        {
            // plate is comma-separated; IndexOf > 0 requires a comma after the first character, so
            // a plate without one yields an empty array.
            return plate.IndexOf(",") > 0 ? plate.Split(',') : new string[0];
        }
    }
    public SmallGameLabaPrizeLine[] prizeLine
    {
        get
        {
            // Null or empty data yields no prize lines; otherwise the array is wrapped as a list,
            // as in init.
            if (string.IsNullOrEmpty(prizeLineData))
                return new SmallGameLabaPrizeLine[0];
            string jsonString = "{\"list\":" + prizeLineData + "}";
            return JsonUtility.FromJson<SmallGameLabaPrizeLineList>(jsonString).list;
        }
    }
}
