/*
 * Runs the game center's loading sequence as a static state machine that is polled once per frame.
 * OnInit builds the map from loading status to FlowState, and OnUpdate runs whichever state is
 * current. The EvroTix branch goes Entrance, CheckVersion, CheckSetting, FinishLoading; other
 * branches skip from Entrance straight to FinishLoading. The two check states start HTTP calls,
 * then wait until onCheckVersionDone or onCheckSettingDone raises their flag. OnInit must run
 * before OnUpdate, since the map is null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameCenterLoadingWorker {
    /// <summary>
    /// Once true, later OnInit calls only restart at Entrance; the onFinish they pass is ignored
    /// and the first callback stays.
    /// </summary>
    public static bool isInit = false;
    public static GameCenterLoadingStatus workerState;

    private static bool isCheckVersionDone;
    private static bool isCheckSettingDone;

    private static Dictionary<GameCenterLoadingStatus, FlowState> stateList;
    private static Action onFinishCallback;

    public static void OnUpdate() {
        // A status with no entry in the map does nothing on each update.
        if (stateList.ContainsKey(workerState)) {
            stateList[workerState].OnExecuteState();
        }
    }

    public static void OnInit(Action onFinish = null) {
        if (isInit) {
            Debug.Log("[GAMECENTER] [LADINGWORKER] Pass Loading Worker Init!");
            // The states are added in order Entrance, CheckVersion, CheckSetting, FinishLoading.
            setState(GameCenterLoadingStatus.Entrance);
            return;
        }
        Debug.Log("[GAMECENTER] [LADINGWORKER] Start Loading Worker Init!");
        onFinishCallback = onFinish;
        stateList = new Dictionary<GameCenterLoadingStatus, FlowState>();
        // Loading Step 1, Entrance Setting.
        stateList.Add(
            GameCenterLoadingStatus.Entrance,
            new FlowState(
                ()=>{
                    Debug.Log("[GAMECENTER] [LOADINGWORKER] Loading Worker @ Entrance!");
                    GameCenter.NowBranchSetting.ClearServerProvideLoginServerAddress();
                    // 在固定的遊戲公司渠道
                    if (GameCenter.IsNowBranch(BranchIdentifier.EvroTix)) {
                        // 檢查版本
                        setState(GameCenterLoadingStatus.CheckVersion);
                        return;
                    }
                    setState(GameCenterLoadingStatus.FinishLoading);
                },
                ()=>{
                    // 1 frame then next state. Assume no action to stop.
                    return true;
                }
            )
        );
        // Loading Step 2, Check Version.
        stateList.Add(
            GameCenterLoadingStatus.CheckVersion,
            new FlowState(
                ()=>{
                    Debug.Log("[GAMECENTER] [LOADINGWORKER] Loading Worker @ CheckVersion!");
                    // The flag is cleared before the call starts, so a completion left over from
                    // an earlier run cannot end the wait at once.
                    isCheckVersionDone = false;
                    GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.GetOnlineVersion, 5000);
                },
                ()=>{
                    return isCheckVersionDone;
                },
                onExit : ()=>{
                    // The exit action is what chains to the next step, after the condition above
                    // has reported done.
                    setState(GameCenterLoadingStatus.CheckSetting);
                }
                )
            );
        // Loading Step 3, Check Setting.
        stateList.Add(
            GameCenterLoadingStatus.CheckSetting,
            new FlowState(
                ()=>{
                    Debug.Log("[GAMECENTER] [LOADINGWORKER] Loading Worker @ CheckSetting!");
                    // The flag is cleared here for the same reason as the version flag.
                    isCheckSettingDone = false;
                    GameCenterHttpWorker.StartHttpCall(ConnectionHTTPType.GetOnlineSetting, 5000);
                },
                ()=>{
                    return isCheckSettingDone;
                },
                onExit : ()=>{
                    setState(GameCenterLoadingStatus.FinishLoading);
                }
            )
        );
        // Loading Step 4, Finish Loading.
        stateList.Add(
            GameCenterLoadingStatus.FinishLoading,
            new FlowState(
                ()=>{
                    Debug.Log("[GAMECENTER] [LOADINGWORKER] Loading Worker @ FinishLoading!");
                    // A fresh connection status is built from the device UDID on every pass
                    // through this state.
                    GameCenter.SystemConnectionStatus = new ConnectionStatus(GameCenter.GetUDID());
                    Debug.Log("[GAMECENTER] [LOADINGWORKER] UDID:"+GameCenter.SystemConnectionStatus.storeUDID);
                    GameCenter.SystemConnectionStatus.initNew();
                    // 清除黑名單紀錄
                    GameCenter.GameServerBlackList = new string[] { };
                    // 進入到登入系統
                    GameCenter.NowSceneType = SystemSceneType.Login;
                    // The callback is the one stored on the first OnInit.
                    if (onFinishCallback != null) onFinishCallback();
                    // The transfer system state is set before its sub-state is set to Init.
                    GameCenter.SetState(SystemStatus.Transfer);
                    GameCenter.SetState(SystemTransferStatus.Init);
                },
                ()=>{
                    // 1 frame then next state. Assume no action to stop.
                    return true;
                }
            )
        );
        isInit = true;
    }

    /// <summary>
    /// This only sets the flag that the CheckVersion condition polls, so the state ends on a later
    /// update rather than inside this call.
    /// </summary>
    public static void onCheckVersionDone() {
        isCheckVersionDone = true;
    }

    public static void onCheckSettingDone() {
        isCheckSettingDone = true;
    }

    /// <summary>
    /// Every transition goes through here, so the target FlowState is reset each time it becomes
    /// current, including Entrance on a repeated OnInit.
    /// </summary>
    private static void setState(GameCenterLoadingStatus state) {
        workerState = state;
        stateList[state].Reset();
    }

    /// <summary>
    /// Switches off eleven features in the current branch setting: nine lobby entries plus system
    /// broadcast and world speaker.
    /// </summary>
    private static void setIosVerifySetting() {
        Debug.Log("[GAMECENTER] [LOADINGWORKER] Set GameCenter Setting to Verify Version!");
        GameCenter.NowBranchSetting.lobbySetting.isShowingTopboard = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingOpenPackage = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingMarketExchange = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingBindPhone = false;
        GameCenter.NowBranchSetting.systemSetting.allowSystemBroadcast = false;
        GameCenter.NowBranchSetting.systemSetting.allowWorldSpeaker = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingScanCode = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingItemExchange = false;
        GameCenter.NowBranchSetting.lobbySetting.isShowingBindWeChat = false;
    }
}
