/*
 * Holds several game-side helpers that share the GameCenter hub. The first is a UTF-8 text logger
 * that starts a fresh file when enabled and prefixes each entry with a direction tag and a
 * minute:second:millisecond stamp. Next are a component that scrolls normal, formation and wave
 * background layers and slides between them with a coroutine, and a newbie-promotion client that
 * registers four server message ids, parses their JSON into a manager keyed by event id, and
 * drives alerts and UI. A PK buff tracker keys active buffs by fresh GUIDs and recomputes shooting
 * and skill permissions on each change. A path registry maps child object names to path
 * components, and a robot controller builds randomized user data for bots and tears them down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

/*****************************
 * 
 *  Unity Log 紀錄器。
 *  
 *  LogControl (bool) : 啟動後建立新的記錄檔
 *  WriteLog (string,LogType,string) : 紀錄現在時間與訊息
 * 
 * **/
public class LogControl
{

    /** 是否記錄上 **/
    public bool isEnable;

    /** Unity遊戲訊息存檔路徑 **/
    public string savePath = Path.Combine(Application.persistentDataPath, "systemLog.txt");

    /** Create log Writer **/
    public LogControl(bool enable)
    {
        // When disabled the constructor returns before opening the file, so an existing log is
        // left untouched; WriteLog checks the same flag and writes nothing.
        this.isEnable = enable;
        if (!isEnable)
        {
            return;
        }

        // Passing false for append truncates any earlier log, so each enabled session begins with
        // one header line. savePath is already set here because field initializers run before the
        // constructor body.
        using (var sw = new StreamWriter(this.savePath, false, Encoding.UTF8))
        {
            sw.WriteLine("# New Session Start!! @" + System.DateTime.Now.ToString());
            sw.Close();
        }
    }

    /// <summary>
    /// Writes the log from hashtable.用法同WriteLog
    /// </summary>
    /// <param name="msg">Message.</param>
    /// <param name="type">Type.</param>
    public void WriteLog(System.Collections.Hashtable msg, LogType type = LogType.System)
    {
        // The hashtable's "type" entry is read with `as string`, so a missing or non-string value
        // becomes null, which string concatenation in getLogTypeString treats as empty text.
        WriteLog(Zalretec.Base.HashtableToString(msg, true), type, msg["type"] as string);
    }

    /// <summary>
    /// 寫入Log
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="type">Type.</param>
    public void WriteLog(string message, LogType type = LogType.System, string msgType = null)
    {
        if (!isEnable)
        {
            // Return no writing log.
            return;
        }

        // Each call opens, appends and disposes its own writer, so nothing is buffered between
        // entries and each entry is written out before the call returns.
        using (var sw = new StreamWriter(this.savePath, true, Encoding.UTF8))
        {
            // The leading "\n" together with WriteLine's own line end leaves a blank line between
            // consecutive entries.
            sw.WriteLine("\n" + this.getLogTypeString(type, msgType) + message);
            sw.Close();
        }
    }

    /// <summary>
    /// Builds the prefix "## &lt;tag&gt; " followed by the time, with msgType and an opening
    /// backtick inserted only for the two PostOffice directions.
    /// </summary>
    private string getLogTypeString(LogType type, string msg)
    {
        System.DateTime _now = System.DateTime.Now;
        // LogType values with no case below keep this empty tag, so their prefix reads "##  "
        // followed directly by the time.
        string _type = string.Empty;
   
        switch (type)
        {
            case LogType.PostInBox:
                _type = "->||";
                break;
            case LogType.PostOutBox:
                _type = "<-||";
                break;
            case LogType.HttpRequest:
                _type = "|^^|";
                break;
            case LogType.System:
                _type = "||||";
                break;
            default:
                break;
        }

        // Worked example: PostInBox with msg "login" at 12 min 5 s 7 ms gives "## ->|| login
        // `12:05:07`", while System at the same moment gives "## |||| 12:05:07`". The "d2" format
        // only pads to two digits, so 250 ms prints as "250". Hours and the date are not included.
        return "## " + _type + ((type == LogType.PostInBox || type == LogType.PostOutBox) ? " " + msg + " `" : " ") + _now.Minute.ToString("d2") + ":" + _now.Second.ToString("d2") + ":" + _now.Millisecond.ToString("d2") + "`";
    }
}



/*********************************
 * 背景油滴管理container
 * 
 * 主要處理線性移動的背景
 * 
 * ****/
public class MovingBackgroundControl : MonoBehaviour
{
    /** 背景檔(編輯器) **/
    public MovingBackgroundInfo[] backgroundList;
    /// <summary>
    /// Formation layers are built only in Game scenes by setupBackground; elsewhere this list of
    /// runtime layers stays null.
    /// </summary>
    public MovingBackgroundInfo[] formationBackgroundList;
    public MovingBackgroundInfo waveBg;

    /** 背景儲存 **/
    private MovingBackground[] movingList;
    private MovingBackground[] formationList;
    /// <summary>
    /// A single wave layer that is shown only while a transition runs.
    /// </summary>
    private MovingBackground waveList;

    /// <summary>
    /// Holders are parents for the layers, so translating a holder moves all of its layers together
    /// during a transition.
    /// </summary>
    private GameObject normalHolder;
    private GameObject formationHolder;
    private GameObject waveHolder;

    /// <summary>
    /// Tells which set is showing. Update also uses its inverse as the target when changeBG is set.
    /// </summary>
    public bool isFormation;
    private bool onChangingBackground;
    /// <summary>
    /// A one-shot request that can be set from the Inspector: Update toggles to the other set and
    /// clears it in the same frame.
    /// </summary>
    public bool changeBG;
    /// <summary>
    /// Units the holders rise per frame during a transition. At 0.5, the 60-unit starting offset
    /// takes 120 frames.
    /// </summary>
    private float changeBackgroundSpeed = 0.5f;

    private void Awake()
    {
    }

    private void Start()
    {
        // The holders only exist after Start, so setupBackground and ChangeBackground rely on
        // Start having run first.
        normalHolder = new GameObject("NormalBG");
        normalHolder.transform.parent = this.transform;

        formationHolder = new GameObject("FormationBG");
        formationHolder.transform.parent = this.transform;

        waveHolder = new GameObject("WaveBG");
        waveHolder.transform.parent = this.transform;

        // Layers are built and parented before setHolderActive hides one of the holders.
        setupBackground();

        setHolderActive();
    }

    /** 背景移動 **/
    private void Update()
    {
        // The request flips the current state, so repeated requests alternate between normal and
        // formation.
        if (changeBG)
        {
            ChangeBackground(!isFormation);
            changeBG = false;
        }

        // During a transition both holders are visible, so every layer moves. This needs
        // formationList and waveList, which setupBackground builds only in Game scenes.
        if (onChangingBackground)
        {
            foreach (MovingBackground back in formationList)
            {
                back.move();
            }
            foreach (MovingBackground back in movingList)
            {
                back.move();
            }
            waveList.move();
        }
        else
        {
            // Outside a transition only the layers of the visible set are moved.
            foreach (MovingBackground back in isFormation ? formationList : movingList)
            {
                back.move();
            }
        }
    }

    private void setHolderActive()
    {
        // Normal and formation holders are always opposite here, and the wave holder is hidden.
        normalHolder.SetActive(!isFormation);
        formationHolder.SetActive(isFormation);
        waveHolder.SetActive(false);
    }

    public void ChangeBackground(bool toFormation)
    {
        // While set, Update moves all layers until the coroutine clears it at the end of the
        // slide.
        onChangingBackground = true;

        if (toFormation)
        {
            // The incoming holder starts 60 units below. The wave starts at -52, 8 units above it,
            // and because all three holders then move by the same step, that gap holds for the
            // whole slide.
            formationHolder.transform.position = new Vector3(0f, -60f, 0);
        }
        else
        {
            normalHolder.transform.position = new Vector3(0f, -60f, 0);
        }

        waveHolder.transform.position = new Vector3(0f, -52f, 0);

        // Every holder is shown for the slide; setHolderActive hides the outgoing set and the wave
        // once it ends.
        normalHolder.SetActive(true);
        formationHolder.SetActive(true);
        waveHolder.SetActive(true);

        StartCoroutine(onChangeBackground(toFormation));
    }

    private IEnumerator onChangeBackground(bool toFormation)
    {
        // The loop ends once the incoming holder reaches y >= 0. From -60 at 0.5 per frame that
        // takes exactly 120 iterations.
        while ((toFormation && formationHolder.transform.position.y < 0f) || (!toFormation && normalHolder.transform.position.y < 0f))
        {
            // Both branches give the same value, so the slide speed is the same in both
            // directions.
            float speed = toFormation ? changeBackgroundSpeed : changeBackgroundSpeed;

            // The outgoing holder rises by the same step, so it slides up and out as the incoming
            // holder takes its place.
            normalHolder.transform.Translate(new Vector3(0f, speed, 0f));
            formationHolder.transform.Translate(new Vector3(0f, speed, 0f));
            waveHolder.transform.Translate(new Vector3(0f, speed, 0f));

            // Yielding null advances one step per frame.
            yield return null;
        }

        onChangingBackground = false;

        // Both holders are snapped back to the origin so the next transition starts from known
        // positions. The wave holder is not reset here; ChangeBackground repositions it and
        // setHolderActive hides it.
        normalHolder.transform.position = Vector3.zero;
        formationHolder.transform.position = Vector3.zero;

        // isFormation changes only when the slide completes, and setHolderActive then hides the
        // outgoing set and the wave.
        isFormation = toFormation;
        setHolderActive();
    }

    private void setupBackground()
    {
        // Runtime layers are kept in the same order as the Inspector entries.
        movingList = new MovingBackground[backgroundList.Length];

        for (int i = 0; i < backgroundList.Length; i++)
        {
            MovingBackground newBack = new MovingBackground(backgroundList[i]);
            // Each layer is initialised against this component's transform and then reparented
            // under its holder.
            newBack.init(transform);
            // Entries with a null id are still stored and still receive move calls from Update,
            // but are marked disabled.
            if (newBack.id == null)
            {
                newBack.enable = false;
            }
            movingList[i] = newBack;

            newBack.setParent(normalHolder.transform);
        }

        // Formation and wave layers exist only in Game scenes.
        if (GameCenter.NowSceneType == global::SystemSceneType.Game)
        {
            formationList = new MovingBackground[formationBackgroundList.Length];

            for (int i = 0; i < formationBackgroundList.Length; i++)
            {
                MovingBackground newBack = new MovingBackground(formationBackgroundList[i]);
                newBack.init(transform);
                if (newBack.id == null)
                {
                    newBack.enable = false;
                }
                formationList[i] = newBack;

                newBack.setParent(formationHolder.transform);
            }

            waveList = new MovingBackground(waveBg);
            waveList.init(transform);
            waveList.setParent(waveHolder.transform);
        }
    }

}

/** 新手推廣介面 **/
public class NewbeePromotionInterface : PostOfficeClient
{

    /// <summary>
    /// Created in Start and refreshed from the "seven_init" message.
    /// </summary>
    public NewbeePromotionManager newbeePromotionManager;
    private PostOffice POST;
    private UINewbeePromotion UINEWBEE;
    /// <summary>
    /// Login progress as reported by the init message.
    /// </summary>
    public int nowProgress;


    public NewbeePromotionInfo[] loginEvents;
    public NewbeePromotionInfo[] missionEvents;

    public string testEventId;
    public bool testEventDone;
    /// <summary>
    /// Stays -1 until an init or oper reply sets it. onEventOper branches on it for make-up events:
    /// a positive value offers a free make-up, 0 shows the paid cost, and a negative value asks the
    /// player to raise VIP level.
    /// </summary>
    public int freeMarkupCount = -1;

    void Start()
    {
        // Requires a UINewbeePromotion component on the same object; the init and update handlers
        // use it.
        UINEWBEE = this.GetComponent<UINewbeePromotion>();

        POST = GameCenter.POST;
        // The four ids registered here are the same strings onMessage switches on.
        POST.RegistPostOfficeClient("seven_init", this);
        POST.RegistPostOfficeClient("seven_update_all", this);
        POST.RegistPostOfficeClient("seven_update", this);
        POST.RegistPostOfficeClient("seven_oper", this);
        newbeePromotionManager = new NewbeePromotionManager();

        // The init request is sent after all handlers are registered, so the "seven_init" reply
        // has a receiver.
        POST.MsgOut(NetMessageType.NewbeePromotionInit);

    }

    void Update()
    {
        // Inspector test hook: setting testEventDone runs onEventOper once for testEventId.
        if (testEventDone)
        {
            testEventDone = false;
            onEventOper(testEventId);

        }

        // After initialization both lists are rebuilt and re-sorted every frame, so the public
        // arrays always reflect the latest updates.
        if (newbeePromotionManager.isInit)
        {
            loginEvents = newbeePromotionManager.GetAllLoginEvent();
            missionEvents = newbeePromotionManager.GetAllMissionEvent();
        }

    }



    /// <summary>
    /// Acts only on known ids with buttonType 2 or 3; unknown ids and other button types do
    /// nothing.
    /// </summary>
    public void onEventOper(string eventId)
    {
        NewbeePromotionInfo evt;

        if (newbeePromotionManager.IsHaveEvent(eventId, out evt))
        {

            // Type 2 sends the operation straight away.
            if (evt.buttonType == 2/**在此做按鈕是否可點選的判斷**/)
            {
                onStartEventOper(eventId);
            }
            else if (evt.buttonType == 3)
            {
                // Type 3 is a make-up. With free uses left, the confirm callback sends the
                // operation.
                if (freeMarkupCount > 0)
                {
                    GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_NewbeePromotionMarkupWithVIPFree", freeMarkupCount.ToString()), delegate
                    {
                        onStartEventOper(eventId);
                    }, GameCenter.DD.GetText("T_NormalAlert"), "确定", "取消");
                }
                else if (freeMarkupCount == 0)
                {
                    // With no free uses left, the alert shows the count of the first makeupCost
                    // entry, so that array must not be empty.
                    GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("R_NewbeePromotionMarkupWithoutVIPFree", evt.makeupCost[0].count.ToString()), delegate
                    {
                        onStartEventOper(eventId);
                    }, GameCenter.DD.GetText("T_NormalAlert"), "确定", "取消");
                }
                else
                {
                    // A negative count makes confirm open the coin shop instead of sending
                    // anything.
                    GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("S_NewbeePromotionNeedVIP"), GameCenter.WINDOW.OpenShopCoin, GameCenter.DD.GetText("T_NormalAlert"), "确定", "取消");
                }
            }


        }
    }


    private void onStartEventOper(string eventId)
    {
        // This loading indicator is closed in onMsgNewbeePromotionOper when the "seven_oper" reply
        // arrives.
        GameCenter.WINDOW.LoadingStart();
        POST.MsgOut(NetMessageType.NewbeePromotionOpera, eventId);
    }

    /// <summary>
    /// Message ids other than the four registered ones fall through the switch and are ignored.
    /// </summary>
    public override void onMessage(string typeId, System.Collections.Hashtable msg)
    {
        switch (typeId)
        {

            case "seven_init":

                onMsgNewbeePromotionInit(msg);
                break;
            case "seven_update_all":

                onMsgNewbeePromotionUpdateAll(msg);
                break;
            case "seven_update":

                onMsgNewbeePromotionUpdate(msg);
                break;
            case "seven_oper":

                onMsgNewbeePromotionOper(msg);
                break;
        }
    }

    private void onMsgNewbeePromotionInit(System.Collections.Hashtable msg)
    {

        // Values are converted with int.Parse, which throws FormatException on non-numeric text.
        int switchType = int.Parse(PostOfficeWorker.getHashtableValue(msg, "seven_switch", "0"));
        nowProgress = int.Parse(PostOfficeWorker.getHashtableValue(msg, "login_progress", "0"));

        freeMarkupCount = int.Parse(PostOfficeWorker.getHashtableValue(msg, "seven_makeup_count", "-1"));

        string jsonContent = PostOfficeWorker.getHashtableValue(msg, "data", "[]");
        // JsonUtility cannot parse a top-level array, so the array is wrapped into an object whose
        // "list" field matches NewbeePromotionInfoList; for example `[{...},{...}]` becomes
        // `{"list":[{...},{...}]}`.
        jsonContent = "{\"list\":" + jsonContent + "}";

        NewbeePromotionInfo[] eventList = JsonUtility.FromJson<NewbeePromotionInfoList>(jsonContent).list;

        // With an empty list, a manager that was not yet initialized stays so; Update then stops
        // refreshing the lists and UpdateEvents ignores updates.
        newbeePromotionManager.Init(eventList);

        // SwitchType 0 : 關閉, 1 : 開啟, 2 : 僅微信.
        if (switchType == 1)
        {
            // Any switch value other than 1 or 2 hides the button; in that branch onlyWXTip is
            // left as it was.
            UINEWBEE.buttonNewbeePromotion.SetActive(true);
            UINEWBEE.onlyWXTip.SetActive(false);
        }
        else if (switchType == 2)
        {
            UINEWBEE.buttonNewbeePromotion.SetActive(true);
            UINEWBEE.onlyWXTip.SetActive(true);
        }
        else
        {
            UINEWBEE.buttonNewbeePromotion.SetActive(false);
        }

        // The menu grid is reset after the button's visibility changes so its layout matches.
        GameCenter.WINDOW.ResetAllMenuGrid();

    }

    private void onMsgNewbeePromotionUpdateAll(System.Collections.Hashtable msg)
    {

    }

    private void onMsgNewbeePromotionUpdate(System.Collections.Hashtable msg)
    {
        string jsonContent = PostOfficeWorker.getHashtableValue(msg, "data", "{}");
        // An update carries a single event object, so no wrapping is needed here, unlike the init
        // list.
        NewbeePromotionInfo evt = JsonUtility.FromJson<NewbeePromotionInfo>(jsonContent);

        // The manager applies this only after initialization, replacing the event with the same id
        // or adding it.
        newbeePromotionManager.UpdateEvents(new NewbeePromotionInfo[] { evt });

        // The UI is refreshed even when the manager ignored the update.
        UINEWBEE.UpdateNewbeePromotion();

    }

    private void onMsgNewbeePromotionOper(System.Collections.Hashtable msg)
    {

        // Closes the loading indicator opened by onStartEventOper.
        GameCenter.WINDOW.LoadingEnd();

        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        string errDesc = PostOfficeWorker.getHashtableValue(msg, "desc", string.Empty);
        // The current count is passed as the default argument, and a new value from the reply
        // replaces it.
        freeMarkupCount = int.Parse(PostOfficeWorker.getHashtableValue(msg, "seven_makeup_count", freeMarkupCount.ToString()));

        //Enum VIP too low!
        if (status == -1 && (GameCenter.IsState(SystemStatus.Lobby) || GameCenter.IsState(SystemStatus.Game)))
        {
            //使用提示
            GameCenter.ALERT.CreatAlertBox(errDesc, GameCenter.WINDOW.OpenShopCoin, GameCenter.DD.GetText("T_NormalAlert"), "确定", "取消");
        }
        else
        {
            // Every status other than -1, including the default 1, and -1 outside the lobby or
            // game states, goes to UserOnErrorRespones along with desc.
            GameCenter.UserOnErrorRespones(NetMessageType.NewbeePromotionOpera, errDesc);
        }
    }

}
/******** 新手推廣管理******/

public class NewbeePromotionManager
{

    /// <summary>
    /// Set only by Init with a non-empty list and never cleared.
    /// </summary>
    public bool isInit;

    /// <summary>
    /// Keyed by sevenEventId.
    /// </summary>
    private Dictionary<string, NewbeePromotionInfo> eventList;

    public NewbeePromotionManager()
    {
    }

    public void Init(NewbeePromotionInfo[] events)
    {
        // An empty array leaves eventList null, so getEventByType would throw.
        // Duplicate sevenEventIds make Add throw partway through the loop.
        if (events.Length > 0)
        {
            // Each non-empty Init builds a new dictionary, so events from an earlier Init are
            // dropped.
            eventList = new Dictionary<string, NewbeePromotionInfo>();
            foreach (NewbeePromotionInfo evt in events)
            {
                eventList.Add(evt.sevenEventId, evt);
            }

            isInit = true;
        }
    }

    public NewbeePromotionInfo[] GetAllLoginEvent()
    {
        return getEventByType(NewbeePromotionEventType.Login);
    }

    public NewbeePromotionInfo[] GetAllMissionEvent()
    {
        return getEventByType(NewbeePromotionEventType.Mission);
    }

    /// <summary>
    /// 取得Id對應的事件
    /// </summary>
    /// <param name="eventId">Event identifier.</param>
    /// <param name="info">Info.</param>
    public bool IsHaveEvent(string eventId, out NewbeePromotionInfo info)
    {
        // The null and count checks let lookups made before Init return false.
        if (eventList != null && eventList.Count > 0 && eventList.ContainsKey(eventId))
        {
            info = eventList[eventId];
            return true;
        }
        else
        {
            // On a miss, info is a newly constructed object rather than null, so callers can read
            // its fields without a null check.
            info = new NewbeePromotionInfo();
            return false;
        }
    }

    /// <summary>
    /// 更新事件
    /// </summary>
    /// <param name="events">Events.</param>
    public void UpdateEvents(NewbeePromotionInfo[] events)
    {
        // Updates that arrive before initialization are dropped.
        if (!isInit)
        {
            return;
        }

        foreach (NewbeePromotionInfo evt in events)
        {
            // Existing ids are replaced and new ones added, so a later duplicate in the same array
            // overwrites an earlier one.
            if (eventList.ContainsKey(evt.sevenEventId))
            {
                eventList[evt.sevenEventId] = evt;
            }
            else
            {
                eventList.Add(evt.sevenEventId, evt);
            }
        }
    }

    private NewbeePromotionInfo[] getEventByType(NewbeePromotionEventType type)
    {
        // Any enum value without a case below falls back to the login type string.
        string typeString = "SEVENLOGIN";

        switch (type)
        {
            case NewbeePromotionEventType.Login:
                typeString = "SEVENLOGIN";
                break;
            case NewbeePromotionEventType.Mission:
                typeString = "SEVENDROPFISH";
                break;
        }

        List<NewbeePromotionInfo> eventlist = new List<NewbeePromotionInfo>();

        if (eventList.Count > 0)
        {
            foreach (KeyValuePair<string, NewbeePromotionInfo> pair in eventList)
            {

                // Matching is an exact, case-sensitive comparison of sevenEventType.
                if (pair.Value.sevenEventType == typeString)
                {

                    eventlist.Add(pair.Value);
                }
            }
        }

        //根據順序sequence 排序
        eventlist.Sort((a, b) => { return a.seq.CompareTo(b.seq); });

        // The list was sorted ascending by seq. List.Sort is not stable, so events that share a
        // seq value can come out in any order. Each call returns a new array.
        return eventlist.ToArray();
    }


}

/******** PK Status 維護 ***********/
[System.Serializable]
public class PKStatusControl
{
    /// <summary>
    /// Both flags are recomputed by checkFireStatus from the active buffs.
    /// </summary>
    public bool canShoot = true;

    public bool canUseSkill = true;

    /** 靈活技能列表 **/
    public PKSkillInfo[] flexibleSkillList;

    /** 固定技能列表 **/
    public PKSkillInfo[] fixedSkillList;

    /** 技能組 **/
    public System.Collections.Generic.Dictionary<string, PKSkillInfo> bufferList;

    public System.Collections.Generic.Dictionary<string, PKSkillInfo> coolDownSkillList;

    private System.Action<PKSkillInfo> onBufferEnd;
    private System.Action<PKSkillInfo, float> onBufferStart;
    /// <summary>
    /// Receives a duration and a callback; activeBuffer passes it the removal of the buff it just
    /// added.
    /// </summary>
    private System.Action<float, System.Action> timer;

    /// <summary>
    /// Any of the three callbacks may be null; every use is guarded.
    /// </summary>
    public PKStatusControl(System.Action<float, System.Action> _timer, System.Action<PKSkillInfo, float> _onBufferStart, System.Action<PKSkillInfo> _onBufferEnd)
    {
        canShoot = true;
        canUseSkill = true;
        bufferList = new Dictionary<string, PKSkillInfo>();
        coolDownSkillList = new Dictionary<string, PKSkillInfo>();
        onBufferEnd = _onBufferEnd;
        onBufferStart = _onBufferStart;

        timer = _timer;

    }

    /// <summary>
    /// Returns flexible skills first, then fixed ones; null arrays are skipped.
    /// </summary>
    public PKSkillInfo[] getSkillList()
    {
        List<PKSkillInfo> skillList = new List<global::PKSkillInfo>();

        if (flexibleSkillList != null && flexibleSkillList.Length > 0)
        {
            foreach (var skill in flexibleSkillList)
            {
                skillList.Add(skill);
            }
        }

        if (fixedSkillList != null && fixedSkillList.Length > 0)
        {
            foreach (var skill in fixedSkillList)
            {
                skillList.Add(skill);
            }
        }

        return skillList.ToArray();
    }

    /// <summary>
    /// A linear scan that returns the first entry whose skill id matches; guid stays empty when
    /// none does.
    /// </summary>
    private bool isHaveBuffer(string skillId, out string guid)
    {
        guid = string.Empty;

        bool ihb = false;

        if (bufferList.Count > 0)
        {
            foreach (var skill in bufferList)
            {
                if (skill.Value.id == skillId)
                {
                    guid = skill.Key;
                    ihb = true;
                    break;
                }
            }
        }

        return ihb;
    }

    /// <summary>
    /// Reactivating a skill replaces its earlier entry without calling onBufferEnd for it, so
    /// activeBuffer keeps at most one entry per skill id.
    /// </summary>
    public void activeBuffer(PKSkillInfo skill, float duration)
    {
        string guid;
        if (isHaveBuffer(skill.id, out guid))
        {
            bufferList.Remove(guid);
        }

        // A fresh GUID key per activation means a pending timer from an earlier activation of the
        // same skill finds its key gone and cannot remove the newer buff.
        guid = System.Guid.NewGuid().ToString();
        this.bufferList.Add(guid, skill);

        // With a duration of 0 or less, or no timer, the buff stays until removeBuffer is called.
        if (duration > 0 && timer != null)
        {
            timer(duration, delegate { removeBufferByGuid(guid); });
        }

        // Flags are recomputed before onBufferStart, so the callback sees the updated permissions.
        checkFireStatus();

        if (onBufferStart != null)
        {
            onBufferStart(skill, duration);
        }
    }

    /// <summary>
    /// Does nothing when the key is already gone, which is how stale timers are ignored.
    /// </summary>
    private void removeBufferByGuid(string guid)
    {
        if (this.bufferList.ContainsKey(guid))
        {
            if (onBufferEnd != null)
            {
                // onBufferEnd runs before removal, so the callback can still find the buff in
                // bufferList.
                onBufferEnd(this.bufferList[guid]);
            }

            this.bufferList.Remove(guid);

            checkFireStatus();
        }
    }

    /// <summary>
    /// Removes the entry for skillId, if any, with the same end callback and flag refresh as a
    /// timed removal.
    /// </summary>
    public void removeBuffer(string skillId)
    {
        string guid;
        if (isHaveBuffer(skillId, out guid))
        {
            if (onBufferEnd != null)
            {
                onBufferEnd(bufferList[guid]);
            }

            bufferList.Remove(guid);

            checkFireStatus();
        }
    }

    public void removeBuffer(PKSkillInfo skill)
    {
        removeBuffer(skill.id);
    }

    /// <summary>
    /// Both flags are reset and then cleared by each active buff. For example, buffs with
    /// forbiddenType 1 and 2 together block both actions, like a single type 3; other values have
    /// no effect.
    /// </summary>
    private void checkFireStatus()
    {
        canShoot = true;
        canUseSkill = true;
        if (bufferList.Count > 0)
        {
            foreach (var skill in bufferList)
            {
                switch (skill.Value.forbiddenType)
                {
                    case 0:
                        break;
                    case 1:
                        canShoot = false;
                        break;
                    case 2:
                        canUseSkill = false;
                        break;
                    case 3:
                        canShoot = false;
                        canUseSkill = false;
                        break;
                }

            }
        }
    }


}


/** 路徑管理 **/
public class PathControl : MonoBehaviour
{

    /// <summary>
    /// 指示這個路徑檔案是什麼展場，如果不對會自殺(誤觸保護機制)
    /// </summary>
    public PathControlType pathControlType;

    /// <summary>
    /// 所有路徑綁定ＩＤ
    /// </summary>
    public PathRegisteInfo[] pathRegisteInfoes;

    /// <summary>
    /// 所有路徑儲存區. 查詢對應表用
    /// </summary>
    private Dictionary<string, PathRegisteInfo> allPath;

    /// <summary>
    /// Game Database 參考
    /// </summary>
    private GameDatabase GD;

    /// <summary>
    /// Unity awake function override.
    /// </summary>
    void Awake()
    {
        // TestIssue paths skip the scene check and always load the database.
        if (pathControlType != PathControlType.TestIssue)
        {
            // 檢查路徑是否和目前場景類型相同
            // 如果相同啟動，否則砍啟動自殺
            // PK模式逕行處理
            if (GameCenter.NowSceneInfo.type == SceneDetailType.PKTest)
            {
                // In PKTest scenes only PKGame paths stay active. This branch does not return, so
                // the database is loaded either way.
                if (pathControlType == PathControlType.PKGame)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else if (GameCenter.NowSceneInfo.isPKScene && pathControlType != PathControlType.PKGame)
            {
                // Deactivating in Awake stops Unity from calling Start, so GameCenter.PATH is not
                // set by a path object that belongs to another scene type.
                gameObject.SetActive(false);
                return;
            }
            else if (!GameCenter.NowSceneInfo.isPKScene && pathControlType == PathControlType.PKGame)
            {
                gameObject.SetActive(false);
                return;

            }
        }

        // The "as" cast gives null if the asset is missing or of another type.
        GD = Resources.Load("Database/GameDatabase") as GameDatabase;
    }

    /// <summary>
    /// Unity start function override.
    /// </summary>
    void Start()
    {
        // Registers itself globally; if several active PathControls start, the last one to run
        // Start is kept.
        GameCenter.PATH = this;

        this.getAllPath();

    }
    /// <summary>
    /// 取得所有路徑的對應表
    /// </summary>
    private void getAllPath()
    {

        // 初始路徑。
        allPath = new Dictionary<string, PathRegisteInfo>();

        //找到所有孩子節點。
        Transform[] allTransForms = Zalretec.UnityIssue.GetFirstChildren(this.transform, true);

        //加入孩子節點。
        for (int idx = 0; idx < allTransForms.Length; idx++)
        {
            PathRegisteInfo pathRegInfo;

            pathRegInfo = new PathRegisteInfo();
            // The child's object name is the path id, so two children with the same name make Add
            // throw.
            pathRegInfo.systemPathId = allTransForms[idx].gameObject.name;
            // The true argument includes PathManagers on inactive objects.
            pathRegInfo.pathList = allTransForms[idx].GetComponentsInChildren<SWS.PathManager>(true);
            allPath.Add(pathRegInfo.systemPathId, pathRegInfo);
        }

        Debug.Log("[PATHCONTROL] Get Path Count : " + allPath.Count);

    }

    /// <summary>
    /// 是不是有註冊。
    /// </summary>
    /// <returns><c>true</c>, if path was hased, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    private bool hasPathRegisted(string id)
    {
        return allPath.ContainsKey(id);
    }

    /// <summary>
    /// 取出對應路徑註冊檔
    /// </summary>
    /// <returns>The reg info.</returns>
    /// <param name="id">Identifier.</param>
    private PathRegisteInfo getRegInfo(string id)
    {
        // The indexer throws KeyNotFoundException for unknown ids, so callers check
        // hasPathRegisted first.
        return allPath[id];
    }

    /// <summary>
    /// 重取所有的路徑資料，如果後來新路徑有變動把這個撈著打
    /// </summary>
    public void renewAllPath()
    {
        // Rebuilds the table from the current hierarchy; call it after path children are added,
        // removed or renamed.
        this.getAllPath();
    }


    /// <summary>
    /// 電子圍籬取得魚群路徑介面，提供照群內直線順序取得對應路徑用
    /// </summary>
    /// <returns>The path.</returns>
    /// <param name="id">Identifier.</param>
    public SWS.PathManager GetPath(string id, out float delayTime, int i = 0)
    {
        // Returns null with a delay of 0 when the id is unknown or the index is out of range.
        SWS.PathManager path = null;
        delayTime = 0f;
        //check if path is exist
        if (hasPathRegisted(id))
        {
            // 取得路徑資訊
            PathInfo pathInfo = GD.GetPathInfo(id);

            //取得路徑實體檔.
            PathRegisteInfo registInfo = getRegInfo(id);

            // Index i picks an entry of the group's assignList from the database, and that entry
            // names the PathManager index and its delay.
            if (i >= pathInfo.assignList.Length)
            {
                Debug.LogWarning("[Path Control] Path ingroup index over range!  Path Id:" + id + " Path Index:" + i);
            }
            else
            {
                // 每個路徑群內的魚路徑分配，這個分配是死的。
                // Example: A群兩隻魚.  A1 A2
                // ID : A -> AssignList[2] -> A1_1 : Gameobject[0] , A2_1 : Gameobject[1]
                //
                path = registInfo.pathList[pathInfo.assignList[i].index];
                // The delay comes from the same assignment entry as the path.
                delayTime = pathInfo.assignList[i].delay;
            }

        }
        else
        {
            Debug.LogWarning("[Path Control] Path has wrong id!  Path Id:" + id);

        }

        return path;
    }

    /// <summary>
    /// 取得路徑長度陣列
    /// </summary>
    /// <param name="id"></param>
    public float[] GetPathLengthList(string id)
    {
        // Unknown ids and ids without paths yield an empty array rather than null.
        float[] pathLengthList = new float[0];

        if (hasPathRegisted(id))
        {
            PathRegisteInfo registInfo = getRegInfo(id);

            if (registInfo.pathList.Length > 0)
            {
                pathLengthList = new float[registInfo.pathList.Length];

                int i = 0;

                foreach (SWS.PathManager pathManager in registInfo.pathList)
                {
                    Vector3[] vArray = pathManager.GetPathPoints(false);

                    // Lengths are stored in pathList order, so the position of a length matches
                    // the PathManager index used by assignList.
                    pathLengthList[i] = SWS.WaypointManager.GetPathLength(vArray);
                    i++;
                }
            }
        }

        return pathLengthList;
    }

    /// <summary>
    /// Negates each PathManager's local X rotation, so a second call restores the original angles;
    /// for example 30 becomes -30, which Unity reports as 330.
    /// </summary>
    public void ReverseAllPath()
    {
        foreach (KeyValuePair<string, PathRegisteInfo> _path in allPath)
        {
            PathRegisteInfo registInfo = _path.Value;

            foreach (SWS.PathManager pathManager in registInfo.pathList)
            {
                pathManager.transform.localEulerAngles = new Vector3(-pathManager.transform.localEulerAngles.x,
                                                                      pathManager.transform.localEulerAngles.y,
                                                                      pathManager.transform.localEulerAngles.z);
            }

        }
    }

}


//This class is attacked to the each fish object in pool fish.
// Editor fish with path node.
public class PoolFishWithNode : MonoBehaviour
{

    private FishControlWithNode FC;

    public PoolFishStage fishStage;

    /** PoolFish實體 **/
    public PoolFish nowPoolFish;

    public SpriteRenderer dropItem;

    private propObject po;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 手動設定魚實體資訊，為了相容用 資訊由 poolFishControl 處理時使用。
    /// </summary>
    /// <param name="fish">Fish.</param>
    public void setFishInfo(PoolFish fish)
    {
        nowPoolFish = fish;

        // Falls back to the dropItem of the FishControl on this object when none was set in the
        // Inspector.
        if (dropItem==null)
        {
            dropItem = GetComponent<FishControl>().dropItem;
        }
        po = dropItem.GetComponent<propObject>();

        if (po != null)
        {
            // The stage comes from this component's field, not from the fish passed in.
            po.fishStage = fishStage ;

        }
    }

    /// <summary>
    /// PoolFishControl 動態更新。
    /// </summary>
    /// <param name="fishInfo">Fish info.</param>
    /// <param name="itemSignList">Item sign list.</param>
    public void updateInfo(PoolFish fishInfo, Sprite[] itemSignList)
    { 

        this.nowPoolFish = fishInfo;
        // The stage is taken from fishInfo and then pushed to the scale and the prop.
        this.fishStage = fishInfo.fishStage;

        if (FC==null)
        {
            FC = this.gameObject.GetComponent<FishControlWithNode>();
        }

        FC.changeLocalScale(this.fishStage);
       

        // At this point po still holds the object found by the previous setFishInfo or setItemSign
        // call; setItemSign below fetches it again.
        if (po != null)
        {
            po.fishStage = fishStage;

        }

        setItemSign(fishInfo, itemSignList);
    }

    /// <summary>
    /// 設定提示標(可升級，可賺錢的可視提示)
    /// </summary>
    /// <param name="fish">Fish.</param>
    /// <param name="itemSignList">Item sign list.</param>
    public void setItemSign(PoolFish fish, Sprite[] itemSignList)
    {

        if (dropItem == null)
        {
            dropItem = GetComponent<FishControl>().dropItem;
        }

        po = dropItem.GetComponent<propObject>();

        Sprite showSprite = null;

        // Earning money takes priority over growing up. Index 0 is the earn sign and index 1 the
        // grow sign, so itemSignList needs two entries when those flags are set.
        if (fish.isCanEarnMoney)
        {
            showSprite = itemSignList[0];
        }
        else if (fish.isCanGrownUp)
        {
            showSprite = itemSignList[1];
        }

        // The drop item is hidden when the fish has neither flag.
        if (showSprite != null)
        {
            dropItem.gameObject.SetActive(true);
            dropItem.sprite = showSprite;
        }
        else
        {
            dropItem.gameObject.SetActive(false);
        }


    }






}

public class PoundFishWithNode : MonoBehaviour
{

    /// <summary>
    /// 指向這隻魚的內部實體參考
    /// </summary>
    public PoundFish nowPoundFish;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 更新實體 將不再採JS模式，改為直接傳遞。
    /// </summary>
    /// <param name="info">Info.</param>
    public void updateInfo(PoundFish info)
    {
        // The reference is stored directly, with no copy or conversion.
        nowPoundFish = info;
    }

}

/// <summary>
/// 機器人系統 Beat Version 0.001
/// 
/// 1. 機器人親和度 : 以士低率控制。
/// 
/// 
/// 
/// </summary>
public class RobotControl : MonoBehaviour
{

    /// <summary>
    /// A one-shot request handled in the next Update, using RobotAction and RobotActionUserId.
    /// </summary>
    public bool IsAction = false;
    /// <summary>
    /// Active robots by user id, filled by OnRobotActive and emptied by OnRobotDeactive.
    /// </summary>
    public Dictionary<string, RobotDateControl> robotDate = new Dictionary<string, RobotDateControl>();

    public enum RobotActionEnum
    {
        RemoveRobot = 0,
        Idle,
        Shooting
    }

    public RobotActionEnum RobotAction = RobotActionEnum.Idle;
    public string RobotActionUserId = string.Empty;

    #region RobotParam
    [Serializable]
    public class GunDate
    {
        /// <summary>
        /// 機器人換砲台持續時間 25.0f
        /// </summary>
        public float GunValueDuration = 25f;
        /// <summary>
        /// 機器人換砲台幾率 50
        /// </summary>
        public int GunValuePorbability = 50;
        /// <summary>
        /// 機域人隨機發射機率 50
        /// </summary>
        public int GunRandomPorbability = 50;
    }

    [Serializable]
    public class BattaryDate
    {
        /// <summary>
        /// 機器人換子彈持續時間 20.0f
        /// </summary>
        public float BattaryDuration = 20.0f;

        /// <summary>
        /// 機器人換子彈幾率 30
        /// </summary>
        public int BatteryPorbability = 30;
    }

    /// <summary>
    /// 機器人充值數據
    /// </summary>
    [Serializable]
    public class RechangeDate
    {
        /// <summary>
        /// 充值持續時間 20 30 秒
        /// </summary>
        public Vector2 RechangeDuration = new Vector2(20f,30f);

        /// <summary>
        /// 充值幾率 25
        /// </summary>
        public int RechangeProbability = 25;
    }

    /// <summary>
    /// 暴走數據
    /// </summary>
    [Serializable]
    public class RageDate
    {
        /// <summary>
        /// 暴走持續最長時間 30秒
        /// </summary>
        public int RageMaxDuration = 30;

        /// <summary>
        /// 暴走幾率 15
        /// </summary>
        public int RageProbability = 15;
    }


    /// <summary>
    /// 射擊數據
    /// </summary>
    [Serializable]
    public class ShootDate
    {
        /// <summary>
        /// 暫停射擊(沒發射子彈)持續時間 30 50 秒
        /// </summary>
        public Vector2 IsStopShootDuration = new Vector2 (30f,50f);

        /// <summary>
        /// 射擊幾率 80
        /// </summary>
        public int ShootProbability = 80;

        /// <summary>
        /// 休息持續時間 10 15 秒
        /// </summary>
        public Vector2 RestDuration = new Vector2 (10f,15f);
    }

    public GunDate _GunDate = new GunDate();

    public BattaryDate _BattaryDate = new BattaryDate();

    public RechangeDate _RechangeDate = new RechangeDate();

    public RageDate _RageDate = new RageDate();

    public ShootDate _ShootDate = new ShootDate();

    /// <summary>
    /// Vector2 ranges below use x as minimum and y as maximum. The int Random.Range excludes the
    /// maximum, so diamonds 30..299 and levels 1..19 with these defaults.
    /// </summary>
    public int QuiteTimes = 3;
    public Vector2 UserDiamond = new Vector2(30,300);
    public Vector2 UserLevel = new Vector2(1,20);

    #endregion

    private void Start()
    {
        // Settings for the current scene type replace the defaults when they exist.
        GameCenter.ROBOT = this;

        RobotContorlSettingInfo RCSInfo = GameCenter.GD.GetRobotSettings(GameCenter.NowSceneInfo.type);
        if (RCSInfo != null)
        {
            _GunDate = RCSInfo.gunData;
            _BattaryDate = RCSInfo.battaryDate;
            _RechangeDate = RCSInfo.rechangeDate;
            _RageDate = RCSInfo.rageDate;

            if (GameCenter.IsSimplifyPackage)
            {
                // RageDate is a class, so this also changes the object held by the settings
                // returned above.
                _RageDate.RageProbability = 0;
            }
           
            _ShootDate = RCSInfo.shootDate;
            QuiteTimes = RCSInfo.QuiteTimes;
            UserDiamond = RCSInfo.UserDiamond;
            UserLevel = RCSInfo.UserLevel;
        }
        
    }

    private void Update()
    {
        if (IsAction)
        {
            IsAction = false;
            // RobotActionUserId must name a robot in robotDate. The status is first reset to Idle,
            // and only Shooting sets it again.
            robotDate[RobotActionUserId].RobotStatus = RobotDateControl.RobotStatusEnum.Idle;

            switch (RobotAction)
            {
                case RobotActionEnum.Idle:
                    break;
                case RobotActionEnum.RemoveRobot:
                    // RemoveRobot destroys the robot and notifies GameCenter.
                    OnRobotDeactive(RobotActionUserId);
                    break;
                case RobotActionEnum.Shooting:
                    robotDate[RobotActionUserId].RobotStatus = RobotDateControl.RobotStatusEnum.Shooting;
                    break;
            }
        }
        
    }

    public UserData OnRobotActive(string userId , int roomIndex)
    {
        #region User Data
        UserData data = new UserData();
        data.SetGD(GameCenter.GD);

        // Load Me Data.
        data.userId = userId;

        //隨機產生帳號金額額度
        data.coin = UnityEngine.Random.Range(GameCenter.NowSceneInfo.minGunValue*((GameCenter.NowSceneInfo.type == SceneDetailType.PVEMasterI || GameCenter.NowSceneInfo.type == SceneDetailType.PVEMasterII) ? 10000 : 500), GameCenter.NowSceneInfo.maxGunValue * ((GameCenter.NowSceneInfo.type == SceneDetailType.PVEMasterI || GameCenter.NowSceneInfo.type == SceneDetailType.PVEMasterII) ? 2000 : 1000));

        // The coin amount above scales the scene's gun range: in a PVEMaster scene with min 10 and
        // max 100 it is drawn from 100000 to 200000, elsewhere from 5000 to 100000.
        data.diamond = UnityEngine.Random.Range((int)UserDiamond.x , (int)UserDiamond.y);
        data.maxGunValue = 9000;    //設定上限砲彈
        // Robots start at the scene's minimum gun value.
        data.nowGunValue = GameCenter.NowSceneInfo.minGunValue; //設定最低砲彈
        // Int ranges exclude the maximum: avatar 0..5 and VIP level 0..1.
        data.userAvatorId = UnityEngine.Random.Range(0, 6);
        data.vipLevel = UnityEngine.Random.Range(0, 2);


        data.userNickname = GameCenter.getRobotName();
        // Parts are joined without separators, so the length varies: 345, room 2 and 781 give
        // "3452781". The same string is used as both puid and gameid.
        string userGuid = UnityEngine.Random.Range(100, 789).ToString() + roomIndex.ToString() + UnityEngine.Random.Range(0, 99999).ToString();
        data.puid = userGuid;
        data.gameid = userGuid;
        data.batteryIndex = 1;  //先把Current Battery Index設定為1

        /**以下是把服務端送過來的武器型態做對應處理.
         * WeaponSet[0] 為一般砲
         * WeaponSet[1] 為雷射砲
         * WeaponSet[5] 核彈砲
         * **/
        data.batteryArmory = new int[3] { 0, 1, 2 };
        data.rage = false;




        data.level = UnityEngine.Random.Range((int)UserLevel.x, (int)UserLevel.y);
        // Experience is 0 to 40% of the level's maximum, truncated to long.
        data.exp = (long)(UnityEngine.Random.Range(0.0f, 0.4f) * GameCenter.GD.GetLevelMaxExp(data.level));

        // 強行改
        data.activeWeaponViewList = new System.Collections.Generic.Dictionary<int, WeaponViewInfo>();
        // These view ids pair by index with batteryArmory 0, 1 and 2.
        string[] _defaultWeaponSet = new string[3] { "WS0", "WS1", "WS5" };

        for (int idx = 0; idx < data.batteryArmory.Length; idx++)
        {
            WeaponViewInfo weaponViewInfo = GameCenter.GD.GetWeaponViewInfo(_defaultWeaponSet[idx]);

            // Falls back to the view for the battery index only when the view's battery does not
            // match and its version, parsed with int.Parse, is newer than data.nowGameVersion.
            if (weaponViewInfo.relatedToBatteryIndex != data.batteryArmory[idx] && int.Parse(weaponViewInfo.version) > data.nowGameVersion)
            {
                weaponViewInfo = GameCenter.GD.GetWeaponViewInfo(data.batteryArmory[idx]);

            }

            // Views are keyed by battery index, so SetBattery(1) below can find its view.
            data.activeWeaponViewList.Add(data.batteryArmory[idx], weaponViewInfo);
        }


        data.SetBattery(1);
        #endregion

        // Each robot gets a child object named by its user id.
        GameObject robot = new GameObject(userId);
        robot.transform.parent = this.transform;
        RobotDateControl rdc = robot.AddComponent<RobotDateControl>();
        rdc.Init(data, onRobotReportQuit);
        // Add throws if the id is already active, so an id can be used again only after
        // OnRobotDeactive.
        robotDate.Add(userId, rdc);

        return data;
    }

    /// <summary>
    /// Passed to RobotDateControl.Init so a robot can ask to be removed.
    /// </summary>
    private void onRobotReportQuit(string userId)
    {
        OnRobotDeactive(userId);
    }

    public void OnRobotDeactive(string userId)
    {
        if (robotDate.ContainsKey(userId))
        {
            RobotDateControl rdc = robotDate[userId];
            // The entry is removed before the object is destroyed and GameCenter is notified.
            robotDate.Remove(userId);

            // DestroyImmediate removes the object at once instead of at the end of the frame.
            DestroyImmediate(rdc.gameObject);

            

            
            GameCenter.onDeactiveRobot(userId);
        }
        else
        {
            // Unknown ids are only logged.
            Debug.Log("Robot User Id Error @ " + userId);
        }
        
    }

    public void OnRobotFishDead(string userId, int coin , int diamond)
    {
        // The deltas are added to the robot's current values and the new totals are reported,
        // diamond before coin. The id must be present in robotDate.
        GameCenter.UserOnDiamondChange(userId, robotDate[userId]._user.diamond + diamond);
        GameCenter.UserOnCoinChange(userId, robotDate[userId]._user.coin + coin);
    }
}
