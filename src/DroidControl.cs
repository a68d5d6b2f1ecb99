/*
 * Drives an automated player from login to shooting. An HTTP login returns a token and a socket
 * address. The socket is opened through DroidPostOffice, the token is sent, a seat is requested,
 * and bullets are then fired at chosen fish until coins run short or a stop is requested. Control
 * is a string-keyed state machine whose current state is run once per frame by the Start
 * coroutine, while Update handles the restart and stop flags and a message-silence watchdog. Fish
 * ids enter through AddFish and leave through KillFish, which DroidFishManager calls on removal;
 * these feed the target lists that switchTarget draws from every five seconds.
 */
using System;
using System.Net;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CI.HttpClient;
using CI.HttpClient.Core;
using PathologicalGames;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

public class DroidControl : MonoBehaviour {
    
    /// <summary>
    /// Login credentials and device fields that getLoginServer places into the login query; hpMax
    /// maps scene types to the PK HP ceiling read in OnIntoShipReady.
    /// </summary>
    [Serializable]
    public struct DroidUserSetting{
        public string userId;
        public string userPass;
        public string userUUID;
        public bool fixedUUID;
        public LoginPlatType loginType;
        public int deviceType;
        public string version;

        public SceneDetailTypeWithCount[] hpMax;

        /// <summary>
        /// Returns the stored id only when fixedUUID is set and userUUID is non-null; otherwise
        /// every call produces a fresh GUID, so each login sends a new mac value.
        /// </summary>
        public string getUUID(){
            return (fixedUUID && userUUID != null) ? userUUID : Guid.NewGuid().ToString();
        }
    }
    [Serializable]
    public struct DroidServerSetting{
        public string[] serverList;
        public int activeServer;
        /// <summary>
        /// An index past the end falls back to the first entry, e.g. activeServer 5 with three
        /// servers gives serverList[0].
        /// </summary>
        public string getServer(){
            return (activeServer < serverList.Length) ? serverList[activeServer] : serverList[0];
        }
    }
    public string            version;
    
    public DroidBatteryControl           posA;
    public DroidBatteryControl           posB;
    /// <summary>
    /// Whichever of posA or posB matches the current seat; set in OnIntoShipReady and cleared by
    /// cleanShip.
    /// </summary>
    public DroidBatteryControl           posNow;
    /// <summary>
    /// Ratios of the real screen size to the design size in GS; onUserFire divides by them to turn
    /// screen points back into design coordinates.
    /// </summary>
    private float               screenScaleX;
    private float               screenScaleY;

    public DroidUserSetting     droidUser;
    public DroidServerSetting   droidServer;
    /// <summary>
    /// One fish type per seat, indexed by ShipNowUserIndex in AddFish, so the index is expected to
    /// be 0 to 3.
    /// </summary>
    public string[]             PKPositionWithFishIdList = new string[]{"F027","F028","F029","F030"};
    public bool                 loginToPKServer;
    public bool                 loginToSollaRenServer;
    public bool                 isEvroTixUseQQLogin;
    public bool                 isUsingPCLogin;

    public bool                 startShoot;
    public float                shootDuration;
    public int                  useGunValue;
    public DroidActionType      myActionType;
    public string               gameId = "DROID";

    public GameDatabase         GD;
    public GameSetting          GS;

    public DroidFishManager     FM;
    public DroidPostOffice      POST;
    private GameStateControl    myStateControl;
    public UserData             myUserInfo;
    public DroidStatus          myState =DroidStatus.Startup;
    public string               localToken;

    public string               loginServerDesc;
    public ServerInfo           loginServerInfo;

    public bool                 isUserLogined;

    public SceneDetailType      joinShipType;
    public bool                 joinShipWhenReady;
    public SceneInfo            joinShipInfo;

    public bool                 intoShipReady;
    public int                  ShipNowUserIndex;

    public bool                 SceneOnFormaiton;
    public DateTime             FormationETA;

    /// <summary>
    /// Counts shots sent by onUserFire; nowBulletId is the next id GetBulletId hands out.
    /// </summary>
    private int                 NowUserBulletFireCount;
    private int                 nowBulletId;
    public int                  safeBulletLimit;

    public DroidRandomRatioCollection ratioCollection;
    private List<string>        targetList;
    public List<string>         lockFishList;
    public List<string>         vipFishList;
    public List<string>         lockFishTypeList;
    public List<string>         vipFishTypeList;

    public FishControl          targetFish;
    public bool                 isTagetFishLockFish;
    public string               nowLockFishId;

    public bool                 isUseDiamondGun;
    public bool                 isUseRage;

    public bool                 startLogin = false;
    public bool                 syncLogin = false;
    public bool                 notJoinShip;
    public bool                 isFixGunValue;
    public bool                 stopDroid = false;
    public bool                 isOffline = true;
    public bool                 restart = false;
    private bool                isTryToRestart = false;

    private bool                weaponCooldowned = true;

    public bool                 isUseLock = true;

    /// <summary>
    /// Watchdog state: onPOSTGetMessage refreshes lastPostOfficeMessage, and Update counts each
    /// 10-second silence in lastPostOfficeMessageTimeout.
    /// </summary>
    private DateTime            lastPostOfficeMessage;
    public double               lastPostOfficeMessagePast;
    public int                  lastPostOfficeMessageTimeout;

    //error message
    public string               errorMessage;


    //防止初始状态 射击
    public int                  fixedGunValue = 9900;
    /// <summary>
    /// Starts high, so onInGameUpdate will not fire until coin reaches it; only non-PK play
    /// recomputes it in OnIntoShipReady, and PK play keeps whatever value it last held.
    /// </summary>
    int                         oneShootCost = 9900;
    
    /// <summary>
    /// Loads the database assets and sibling components first, because the screen scale divides by
    /// sizes read from GS. It then registers the states, hides both seat views, and starts checkNet
    /// after 10 s, repeating every 5 s.
    /// </summary>
    void Awake(){
        GD = Resources.Load("Database/GameDatabase") as GameDatabase;
        GS = Resources.Load("Database/GameSetting") as GameSetting;

        FM = this.gameObject.GetComponent<DroidFishManager>();
        POST = this.gameObject.GetComponent<DroidPostOffice>();
        screenScaleX = (float)Screen.width / (float)GS.ScreenWidth;
        screenScaleY = (float)Screen.height / (float)GS.ScreenHeight;

        Application.runInBackground = true;

        initStateControl();

        myState = DroidStatus.Idle;

        posA.OnUserLeft();
        posB.OnUserLeft();
        posA.gameObject.SetActive(false);
        posB.gameObject.SetActive(false);

        InvokeRepeating("checkNet", 10, 5);

        // Process-wide callback on ServicePointManager: a server certificate is accepted only when
        // no SSL policy error was reported.
        ServicePointManager.ServerCertificateValidationCallback += delegate (  
            object o,   
            X509Certificate certificate,   
            X509Chain chain,   
            SslPolicyErrors errors)   
        {   
            return errors == SslPolicyErrors.None;  
        };
    }

    //这是主循环
    IEnumerator Start(){
        // Passes the current state's name to the state machine every frame, so a setState made
        // inside a handler is picked up on a later frame.
        while (true) {
            myStateControl.ExecuteState (myState.ToString ());
            yield return null;
        }
    }
    //主循环
    void Update () {
        // Both flags are public, and stopDroid is also set by the watchdog; each is cleared as
        // soon as it is acted on, so it fires once.
        if (restart) {
            restart = false;
            reStart ();
        }
        if (stopDroid) {
            stopDroid = false;
            setState (DroidStatus.Idle);
            if (POST != null) {
                POST.StopNet ();
            }
        }
        // Each 10-second stretch without a message from the post office increments the counter. On
        // the fourth stretch, after about 40 s of silence, stopDroid is set, and on the next frame
        // the droid idles and stops networking. The counter is reset only in onIntoShipEnter.
        if (myState == DroidStatus.IntoShip || myState == DroidStatus.InGame) {
            lastPostOfficeMessagePast = DateTime.Now.Subtract (lastPostOfficeMessage).TotalMilliseconds;
            if (lastPostOfficeMessagePast > 10000) {
                lastPostOfficeMessage = DateTime.Now;
                lastPostOfficeMessageTimeout++;
                if (lastPostOfficeMessageTimeout > 3) {
                    stopDroid = true;
                }
            }
        }
    }
    public void onPOSTGetMessage(){
        lastPostOfficeMessage = DateTime.Now;
    }


    /// <summary>
    /// Cancels the repeating switchTarget call and resets both seat views, leaving no active seat.
    /// </summary>
    void cleanShip () {
        if (IsInvoking ("switchTarget")) {			//清除锁定的屏蔽
            CancelInvoke ("switchTarget");
        }
        posA.OnUserLeft ();
        posB.OnUserLeft ();
        posA.gameObject.SetActive (false);
        posB.gameObject.SetActive (false);
        posNow = null;
    }
    public bool IsPKGameScene(){
        return (joinShipType==SceneDetailType.PKFree || joinShipType==SceneDetailType.PKPro || joinShipType==SceneDetailType.PKNormal);
    }

    /// <summary>
    /// Types with no pool name are ignored here, and GetFromtoPool returns null for them.
    /// </summary>
    public void PutIntoPool (SystemPoolType type, Transform trans) {
        string poolName = getPoolName (type);
        if (poolName != null) {
            PoolManager.Pools [poolName].Despawn (trans);
        }
    }
    public Transform GetFromtoPool (SystemPoolType type, Transform trans) {
        string poolName = getPoolName (type);
        if (poolName != null) {
            return PoolManager.Pools [poolName].Spawn (trans);
        }
        return null;
    }
    private string getPoolName (SystemPoolType type) {
        string poolName = null;
        switch (type) {
            case SystemPoolType.FishPool:
                poolName = "FishPool";
                break;
            case SystemPoolType.BulletPool:
                poolName = "BulletPool";
                break;
            case SystemPoolType.ParticlePool:
                poolName = "ParticlePool";
                break;
            case SystemPoolType.AnimationPool:
                poolName = "AnimationPool";
                break;
            case SystemPoolType.UIPool:
                poolName = "UIPool";
                break;
        }
        return poolName;
    }

    /// <summary>
    /// Reports a hit to the server only when a fish id is given.
    /// </summary>
    public void onUserBulletHit(string fishId, string bulletId){
        if (fishId != null) {
            POST.MsgOut (NetMessageType.BulletHit, new object[]{fishId, bulletId});
        }
    }
    ////////////////////////////////////////////////////////////////////////////////////
    //
    //network control
    //
    void checkNet () {
        // Pings only while seated or about to be seated; at other times the repeating call does
        // nothing.
        if (myState == DroidStatus.IntoShip || myState == DroidStatus.InGame) {
            POST.MsgOut (NetMessageType.Ping);
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////
    //
    //state control
    //
    void reStart(){
        if (IsInvoking ("checkUseSkill")) {
            CancelInvoke ("checkUseSkill");
        }
        isTryToRestart = true;
        setState (DroidStatus.LoginServer);
    }
    /// <summary>
    /// Each state gets enter, update and exit handlers. Transitions happen by calling exitState,
    /// whose exit handler then calls setState for the next state.
    /// </summary>
    void initStateControl(){
        myStateControl = new GameStateControl ();
        myStateControl.Init ();
        
        myStateControl.AddState (DroidStatus.Startup.ToString (), new GameState (onStartupEnter, null, onStartupExit));
        myStateControl.AddState (DroidStatus.LoginServer.ToString (), new GameState (onLoginServerEnter, null, null));
        myStateControl.AddState (DroidStatus.ConnectServer.ToString (), new GameState (onConnectServerEnter, onConnectServerUpdate, onConnectServerExit));
        myStateControl.AddState (DroidStatus.GameServer.ToString (), new GameState (onGameServerEnter, onGameServerUpdate, onGameServerExit));
        myStateControl.AddState (DroidStatus.IntoShip.ToString (), new GameState (onIntoShipEnter, onIntoShipUpdate, onIntoShipExit));
        myStateControl.AddState (DroidStatus.InGame.ToString (), new GameState (onInGameEnter, onInGameUpdate, onInGameExit));
    }
    /// <summary>
    /// Records the state for the Start loop and resets it by name in the state machine; exitState
    /// instead runs only the exit handler.
    /// </summary>
    void setState(DroidStatus state){
        myState = state;
        myStateControl.ResetState (state.ToString ());
    }
    void exitState(DroidStatus state){
        myStateControl.ExecuteStateExit(state.ToString());
    }

    ////////////////////////////////////////////////////////////////////////////////////
    //
    //state LoginServer
    //
    void onLoginServerEnter () {
        // The 5-second delay applies only to restarts; the flag is cleared so later logins start
        // at once.
        if (isTryToRestart) {
            Invoke ("beginLoginServer", 5);
            isTryToRestart = false;
        } else {
            beginLoginServer ();
        }
    }
    /// <summary>
    /// The response arrives through the callback. On an exception it is only logged, and the state
    /// stays LoginServer.
    /// </summary>
    void beginLoginServer () {
        HttpClient client = new HttpClient ();
        string uri = getLoginServer ();
        Debug.Log ("Http Login @ " + uri);
        client.GetString (new Uri (uri), response => {
            if (response.Exception != null) {
                Debug.Log (response.Exception.ToString ());
            } else {
                Debug.Log ("Http Call Response : " + response.Data);
                dealLoginResult (response.Data);
            }
        });
    }
    string getLoginServer(){
        StringBuilder sb = new StringBuilder ();
        string server = droidServer.getServer ();
        string uuid = droidUser.getUUID ();
        // Only the password is URL-escaped. loginType=1 asks for the PK server and 0 for the
        // normal one.
        sb.Append (server).Append (loginToSollaRenServer ? "login?" : isUsingPCLogin ? "login_pc?" : "login?")
            .Append ("user_name=").Append (droidUser.userId).Append ("&")
            .Append ("password=").Append (WWW.EscapeURL (droidUser.userPass)).Append ("&")
            .Append ("mac=").Append (uuid).Append ("&")
            .Append ("plat_type=").Append ((int)droidUser.loginType).Append ("&")
            .Append ("nickname=").Append (String.Empty).Append ("&")
            .Append ("mid=").Append (0).Append ("&")
            .Append ("sid=").Append (0).Append ("&")
            .Append ("deviceType=").Append (droidUser.deviceType).Append ("&")
            .Append ("version=").Append (droidUser.version).Append ("&")
            .Append ("loginType=").Append (loginToPKServer ? 1 : 0);
        return sb.ToString ();
    }
    void dealLoginResult (string response) {
        // Expects JSON with status, desc, token and info.socketIp/socketPort, where the port is a
        // string that is then parsed. Status 0 stores the token and address and moves to
        // ConnectServer; any other status marks the droid offline and idles it.
        Hashtable data = (Hashtable) MiniJSON.jsonDecode (response);
        loginServerDesc = (string)data ["desc"];
        int result = Convert.ToInt32(data ["status"]);
        if (result == 0) {
            isOffline = false;
            localToken = (string)data ["token"];
            Hashtable info = (Hashtable) data ["info"];
            loginServerInfo = new ServerInfo ();
            loginServerInfo.id = "LocalServer";
            loginServerInfo.usingIp = false;
            loginServerInfo.serverHost = (string)info ["socketIp"];
            loginServerInfo.port = (int.Parse ((string)info ["socketPort"]));
            setState (DroidStatus.ConnectServer);
        } else {
            isOffline = true;
            setState (DroidStatus.Idle);
        }
    }
    IEnumerator loginServerTimeout () {
        yield return new WaitForSeconds (5f);
        setState (DroidStatus.Idle);
    }

    ////////////////////////////////////////////////////////////////////////////////////
    //
    //state ConnectServer
    //
    void onConnectServerEnter () {
        // With syncLogin set, the connection waits until startLogin is raised; in either case the
        // update handler polls GetNetStatus until the link is up.
        if (!syncLogin) {
            POST.StartNet (loginServerInfo);
        }
    }
    void onConnectServerUpdate () {
        if (startLogin) {
            POST.StartNet (loginServerInfo);
            startLogin = false;
        }
        if (POST.GetNetStatus ()) {
            exitState (DroidStatus.ConnectServer);
        }
    }
    void onConnectServerExit () {
        setState (DroidStatus.GameServer);
    }


    ////////////////////////////////////////////////////////////////////////////////////
    //
    //state GameServer
    //
    void onGameServerEnter(){
        // Clears isUserLogined so that onGameServerUpdate waits until it becomes true again after
        // this token message.
        isUserLogined = false;
        POST.MsgOut(NetMessageType.TokenLoginDroid, new object[]{localToken, "12", gameId});
    }
    void onGameServerUpdate(){
        if (isUserLogined) {
            myUserInfo.nowGunValue = useGunValue;
            // Requests the item list at once and then every 10 s; getUserItem skips the request
            // while the link is down.
            InvokeRepeating ("getUserItem", 0, 10);
            exitState (DroidStatus.GameServer);
        }
    }
    void onGameServerExit(){
        // notJoinShip routes to GhostInGame instead of requesting a seat.
        if (notJoinShip) {
            setState (DroidStatus.GhostInGame);
        } else {
            setState (DroidStatus.IntoShip);
        }
    }
    void getUserItem () {
        if (POST.GetNetStatus ()) {
            POST.MsgOut (NetMessageType.ItemList);
        }
    }
    //////////////////////////////////////////////////////////////////////////
    //
    //state Startup
    //
    void onStartupEnter(){
        // Fetches POST again in case Awake ran before the component was present.
        POST = this.gameObject.GetComponent<DroidPostOffice>();
        exitState(DroidStatus.Startup);
    }
    void onStartupExit(){
        setState(DroidStatus.LoginServer);
    }

    ////////////////////////////////////////////////////////////////////////////////////
    //
    //state IntoShip
    //
    void onIntoShipEnter () {
        // Restarts the watchdog so silence from earlier stages does not count against the new
        // seat.
        lastPostOfficeMessageTimeout = 0;
        lastPostOfficeMessage = DateTime.Now;
        cleanShip ();
        intoShipReady = false;
        // In PK mode no IntoShip request is sent from here.
        if(!loginToPKServer)
            POST.MsgOut (NetMessageType.IntoShip, new object[]{(int)joinShipType});
    }
    void onIntoShipUpdate () {
    }
    bool changeGunValue(bool isPlus, out int nowGunValue){
        nowGunValue = 1000;
        return false;
    }
 
    /// <summary>
    /// Ignores registedIndex. It reports true whenever any lock id is set, including the "NULL"
    /// string from switchTarget, in which case fish comes back null.
    /// </summary>
    bool checkLockFish(int registedIndex, out FishControl fish){
        //如果没有锁定过 该索引 返回假
        //如果有 输出当前鱼ID
        fish = nowLockFishId != null ? FM.GetFish (nowLockFishId) : null;
        return nowLockFishId != null;
    }
    void onIntoShipExit(){
        setState(DroidStatus.InGame);
    }
    //////////////////////////////////////////////////////////////////////////
    //
    //state InGame
    //
    void onInGameEnter () {
        // Target lists are rebuilt on every InGame entry, while the type lists that AddFish checks
        // persist.
        targetList = new List<string> ();
        lockFishList = new List<string> ();
        vipFishList = new List<string> ();
        InvokeRepeating ("switchTarget", 0, 5);
    }

    void onInGameUpdate(){
        // With too few coins, PK play restarts the login and other play just waits. Otherwise a
        // shot needs the cooldown to be over, shooting to be enabled, and the coin ceiling not to
        // be reached.
        if (myUserInfo.coin < oneShootCost) {
            if (loginToPKServer) {
                reStart ();
            } 
        } else if(weaponCooldowned && startShoot && !isCoinTouchLimit){
            StartCoroutine (FireOnce ());
        }
    }
    void onInGameExit(){
    }
    /// <summary>
    /// Outside PK play, a nonzero safeBulletLimit stops firing once coin exceeds it, e.g. limit
    /// 500000 and coin 600000 means no shot.
    /// </summary>
    private bool isCoinTouchLimit{
        get{
            return (!loginToPKServer) && (safeBulletLimit != 0) && (myUserInfo.coin > safeBulletLimit);
        }
    }
    /// <summary>
    /// Outside PK play the target is the manager's heaviest lockable fish, and the lock id becomes
    /// the string "NULL" when there is none. In PK play the newest lock-list fish is taken with
    /// probability RatioForLock. An on-screen target is announced as a lock; otherwise the lock is
    /// cleared and a random fish is taken from the VIP list, or failing that from the general list.
    /// </summary>
    void switchTarget(){
        bool n = false;
        if(!loginToPKServer){
            if (isUseLock) {
                targetFish = FM.GetFishToLock ();
                nowLockFishId = targetFish != null ? targetFish.id : "NULL";
            }
        }else if(lockFishList.Count > 0 && UnityEngine.Random.Range(0f,1f)<ratioCollection.RatioForLock){
            nowLockFishId = lockFishList [0];
            targetFish = FM.GetFish (nowLockFishId);
        }
        if(targetFish != null){
            if (FM.IsInScreen (targetFish.MainBoxCollider.bounds.center)) {
                POST.MsgOut (NetMessageType.LockFish, new object[]{targetFish.fishInfo.id});
                isTagetFishLockFish = true;
                n = true;
            }
        }
        if(!n){
            isTagetFishLockFish = false;
            // Because non-PK play stores "NULL" rather than null, this path sends an unlock
            // message on each miss.
            if(nowLockFishId != null){
                nowLockFishId = null;
                POST.MsgOut (NetMessageType.LockFish, new object[]{"NULL"});
            }
            if (vipFishList.Count > 0) {
                targetFish = FM.GetFish (vipFishList [UnityEngine.Random.Range (0, vipFishList.Count - 1)]);
            } else if (targetList.Count > 0) {
                
                targetFish = FM.GetFish (targetList [UnityEngine.Random.Range (0, targetList.Count - 1)]);
                
            } 
        }
    }

    public void AddFish (string fishType, string pathId, string[] ids, string[] signList) {
        for (int i = 0; i < ids.Length; i++) {
            AddFish (ids [i], fishType, pathId, int.Parse (signList [i]));
        }
    }
    /// <summary>
    /// Routes by priority: this seat's PK fish type goes to the lock list with probability
    /// RatioForPutMyHeadFishInLockList, then VIP types, then lock types, then everything else.
    /// Inserting at index 0 keeps the newest fish first, and that is the fish switchTarget takes
    /// from lockFishList.
    /// </summary>
    void AddFish (string fishId, string fishType, string pathId, int sign) {
        //优先打自己的锁定鱼
        if (UnityEngine.Random.Range (0f, 1f) < ratioCollection.RatioForPutMyHeadFishInLockList && fishType == PKPositionWithFishIdList [ShipNowUserIndex]) {
            // The lists are null until onInGameEnter creates them, so fish arriving earlier are
            // dropped.
            if (lockFishList != null) {
                lockFishList.Insert (0, fishId);
            }
        } else if (vipFishTypeList.Contains (fishType)) {
            if (vipFishList != null) {
                vipFishList.Insert (0, fishId);
            }
        } else if (lockFishTypeList.Contains (fishType)) {
            if (lockFishList != null) {
                lockFishList.Insert (0, fishId);
            }
        }else{
            if(targetList != null) {
                targetList.Insert (0, fishId);
            }
        }
    }
    /// <summary>
    /// If the dead fish was the target, its lock is released and a new target is chosen. The id is
    /// then removed from the first list that holds it.
    /// </summary>
    public void KillFish (string fishId) {
        if (targetFish != null) {
            if(fishId == targetFish.id){
                if (nowLockFishId == fishId) {
                    nowLockFishId = null;
                }
                switchTarget ();
            }
        }

        if (lockFishList.Contains (fishId)) {
            lockFishList.Remove (fishId);
            // In PK play the server is also told to drop the lock.
            if (loginToPKServer) {
                POST.MsgOut (NetMessageType.LockFish, new object[]{"NULL"});
            }
        } else if (vipFishList.Contains (fishId)) {
            vipFishList.Remove (fishId);
        } else {
            targetList.Remove (fishId);
        }
    }
    /// <summary>
    /// A formation clears the general targets and pauses shooting until FormationEnd clears them
    /// again and resumes.
    /// </summary>
    public void FormationStart () {
        targetList = new List<string> ();
        startShoot = false;
    }
    public void FormationEnd () {
        targetList = new List<string> ();
        startShoot = true;
    }

    public void OnIntoShipReady () {
        // Seats 0 and 2 use posA, and seats 1 and 3 use posB.
        if (ShipNowUserIndex == 0 || ShipNowUserIndex == 2) {
            posNow = posA;
        } else {
            posNow = posB;
        }
        posNow.gameObject.SetActive (true);
        posNow.OnInit (this, IsPKGameScene (),changeGunValue, checkLockFish);
        posNow.OnUserJoin (myUserInfo, ShipNowUserIndex);
        joinShipInfo = GD.GetSceneInfo (joinShipType);
        // The gun value is clamped into the scene's range, e.g. maxGunValue 500 with a scene range
        // of 1000 to 9900 gives 1000.
        myUserInfo.nowGunValue =
            isFixGunValue ? fixedGunValue
            : Mathf.Min(Mathf.Max(myUserInfo.maxGunValue,joinShipInfo.minGunValue), joinShipInfo.maxGunValue);
        int defaultHpMax = 1000;
        // The last hpMax entry that matches the scene wins; with no match the value stays 1000.
        foreach(SceneDetailTypeWithCount item in droidUser.hpMax){
            if(item.type == joinShipType){
                defaultHpMax = item.count;
            }
        }
        myUserInfo.pkHpMax = defaultHpMax;
        //start shoot is controled from posNow this gamestart is control by startShoot
        startShoot = true;
        
        setState (DroidStatus.InGame);
        if(!loginToPKServer){
            // For example, gun 1000 with the diamond gun, no rage and gunRatio 1 gives
            // 1000×2×1×1×3 = 6000 coins needed per shot.
            oneShootCost = myUserInfo.nowGunValue * (isUseDiamondGun ? 2 : 1) * (isUseRage ? 2 : 1)  * joinShipInfo.gunRatio * 3;
            // Skills are requested 5 s after seating; reStart cancels a pending request.
            Invoke ("checkUseSkill", 5);
        }
    }
    public void checkUseSkill(){
        if (isUseDiamondGun) {
            POST.MsgOut (NetMessageType.SkillUse, new object[]{(int)SkillType.DiamondGun});
        }
        if (isUseRage) {
            POST.MsgOut (NetMessageType.SkillUse, new object[]{(int)SkillType.Rage});
        }
    }
    /// <summary>
    /// Re-entering IntoShip clears the seat and asks for a new one.
    /// </summary>
    public void OnLeaveShip(){
        POST.MsgOut (NetMessageType.LeftShip);
        setState (DroidStatus.IntoShip);
    }

    /// <summary>
    /// If no target is found, nothing fires and the cooldown stays open, so the next frame tries
    /// again. The cooldown is 0.25 s (4 shots/s) in PK play or with no diamond gun, and about 0.167
    /// s (6 shots/s) with it.
    /// </summary>
    IEnumerator FireOnce () {
        if (targetFish == null) {
            switchTarget ();
        }
        if (targetFish != null) {
            Vector3 worldPos = targetFish.MainBoxCollider.bounds.center;
            Vector2 screenPos = Camera.main.WorldToScreenPoint (worldPos);
            onUserFire (screenPos);
            weaponCooldowned = false;
            yield return new WaitForSeconds (1f / ((loginToPKServer) ? 4f : ((isUseDiamondGun) ? 6f : 4f)));
            weaponCooldowned = true;
        }
    }
    /// <summary>
    /// Converts the point to design coordinates. Seats 2 and 3 see a mirrored view, so on a
    /// 1280×720 design a point at (100, 50) is sent as "1180,670". The view gets a lock target only
    /// outside PK play and when a lock id is set.
    /// </summary>
    void onUserFire (Vector3 pos) {
        string fireAt;
        Vector3 firePos = Vector3.zero;
        firePos.x = (pos.x / screenScaleX);
        firePos.y = (pos.y / screenScaleY);
        if (ShipNowUserIndex > 1) {
            fireAt = (GS.ScreenWidth - firePos.x).ToString () + "," + (GS.ScreenHeight - firePos.y).ToString ();
        } else {
            fireAt = firePos.x.ToString () + "," + firePos.y.ToString ();
        }
        string bulletId = GetBulletId ();
        POST.MsgOut (NetMessageType.Shoot, new object[]{myUserInfo.nowGunValue, fireAt, bulletId});
        posNow.OnFire (pos, myUserInfo.nowGunValue, bulletId, loginToPKServer ? null : (nowLockFishId != null ? targetFish : null));
        NowUserBulletFireCount++;
    }
    /// <summary>
    /// Hands out the current id and advances, wrapping to 0; with a limit of 1000 the ids run from
    /// 0 to 999.
    /// </summary>
    public string GetBulletId () {
        int preId = nowBulletId;
        nowBulletId++;
        if (nowBulletId >= GS.BulletIdMaxNumber) {
            nowBulletId = 0;
        }
        return preId.ToString ();
    }
    /// <summary>
    /// Builds the base id plus two suffixed ids from GS; a null base gives three nulls.
    /// </summary>
    public string[] GetTripleBulletId (string bulletId) {
        if (bulletId == null) {
            return new string[3] { null, null, null };
        }
        string[] ids = new string[3] { bulletId, bulletId + GS.TripleBulletIdSuffix [0], bulletId + GS.TripleBulletIdSuffix [1] };
        return ids;
    }
}
