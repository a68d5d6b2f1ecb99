/*
 * Manages the offline auto-play settings. Start sends the locally stored rule-document version.
 * The offby_init reply fills the strategy list, the auto switch and the default choice, replaces
 * the stored rules only when the server's version is newer, and opens the panel. User changes
 * alter local values and send both the chosen level id and the switch. The offby_setting reply
 * writes back the server's values and redraws the level list.
 */
using System;
using UnityEngine;
using System.Collections;

public class PostOfficeClientForOfflineSaling : PostOfficeClient
{

    private PostOffice POST;
    private UIOfflineSalingControl CONTROL;

    /// <summary>
    /// 自动挂机策略开关
    /// </summary>
    private int autoOfflineSwitch;

    /// <summary>
    /// Strategies from the last init reply; null until one arrives.
    /// </summary>
    public OfflineSalingLevelDesc[] levelList;
    public int nowSelectLevelId;

    public string ruleData;

    #region TEST

    public bool onTest;
    public OfflineSalingPrize offlinePrize;
    public bool testAutoSwitch;
    public bool testSwitchAuto;
    public int testWantSetLevel;
    public bool testSetLevel;

    public bool testSet;


    #endregion

    /// <summary>
    /// 自动挂机是否开启
    /// </summary>
    public bool isAutoSaling
    {
        get
        {
            return autoOfflineSwitch == 1;
        }
    }

    /// <summary>
    /// 获取当前选项的值，若为自动则返回null
    /// </summary>
    public OfflineSalingLevelDesc nowSelectLevel
    {
        get
        {
            return getLevelDesc(nowSelectLevelId);
        }
    }

    // Use this for initialization
    void Start()
    {
        CONTROL = GetComponent<UIOfflineSalingControl>();
        POST = GameCenter.POST;
        POST.RegistPostOfficeClient("offby_init", this);
        POST.RegistPostOfficeClient("offby_setting", this);
        POST.MsgOut(NetMessageType.OfflineSalingInit, GameCenter.OfflineSalingLocalData.docVersion);
    }

    // Update is called once per frame
    void Update()
    {
        if (onTest)
        {
            // With onTest set, the inspector mirrors the switch and the last offline reward, and
            // each test flag is cleared and runs one user action.
            testAutoSwitch = isAutoSaling;
            if (GameCenter.OfflineSalingReward != null)
            {
                offlinePrize = GameCenter.OfflineSalingReward;
            }
            if (testSwitchAuto)
            {
                testSwitchAuto = false;
                onUserChangeAuto();
            }
            if (testSet)
            {
                testSet = false;
                onUserSubmit();
            }

            if (testSetLevel)
            {
                testSetLevel = false;
                onUserChangeLevel(testWantSetLevel);
            }
        }
    }

    public void onUserChangeLevel(int level)
    {
        // Choosing the selected level again clears the choice to -1. For example, with 2 selected,
        // choosing 2 gives -1 and choosing 3 gives 3. The new value is sent at once.
        nowSelectLevelId = nowSelectLevelId == level ? -1 : level;
        onUserSubmit();
    }



    public void onUserChangeAuto()
    {
        // The switch is flipped locally before the server answers; the setting reply then
        // overwrites it.
        autoOfflineSwitch = autoOfflineSwitch == 1 ? 0 : 1;
        onUserSubmit();
    }

    public void onUserSubmit()
    {
        POST.MsgOut(NetMessageType.OfflineSalingSet, nowSelectLevelId, autoOfflineSwitch);
    }

    public void onUserInit()
    {
        POST.MsgOut(NetMessageType.OfflineSalingInit, GameCenter.OfflineSalingLocalData.docVersion);
    }

    public override void onMessage(string typeId, Hashtable msg)
    {
        switch (typeId)
        {
            // 初始化 进入离线挂机界面
            case "offby_init":
                onMsgOfflineInit(msg);
                break;
            case "offby_setting":
                onMsgOfflineSetting(msg);
                break;
        }
    }

    private void onMsgOfflineInit(Hashtable msg)
    {
        autoOfflineSwitch = int.Parse(getHashtableValue(msg, "offby_every_switch", "0"));
        string jsonText = "{\"list\":" + getHashtableValue(msg, "offby_desc", "[]") + "}";
        levelList = JsonUtility.FromJson<OfflineSalingLevelDescList>(jsonText).list;
        nowSelectLevelId = int.Parse(getHashtableValue(msg, "offby_def_id", "0"));

        int docVersion = int.Parse(getHashtableValue(msg, "doc_version", "0"));
        string docData = getHashtableValue(msg, "doc_data", string.Empty);
        // Rules are cached by version: only a higher version replaces and saves the local copy, so
        // ruleData always comes from the local store.
        if (docVersion > GameCenter.OfflineSalingLocalData.docVersion)
        {
            GameCenter.OfflineSalingLocalData.docVersion = docVersion;
            GameCenter.OfflineSalingLocalData.docData = docData;
            GameCenter.SavePrefsSettings(PrefsSettingKey.OfflineSalingLocalData, JsonUtility.ToJson(GameCenter.OfflineSalingLocalData));
        }
        ruleData = GameCenter.OfflineSalingLocalData.docData;
        GameCenter.WINDOW.LoadingEnd();
        CONTROL.UpdateLevels(levelList);
        CONTROL.ShowOfflineSaling();
    }

    private void onMsgOfflineSetting(Hashtable msg)
    {
        int status = int.Parse(getHashtableValue(msg, "status", "1"));
        // Missing keys keep the current local values, so a reply without them leaves the local
        // change in place.
        autoOfflineSwitch = int.Parse(getHashtableValue(msg, "every_switch", autoOfflineSwitch.ToString()));
        nowSelectLevelId = int.Parse(getHashtableValue(msg, "id", nowSelectLevelId.ToString()));
        // GameCenter.OfflineDefineId is updated whatever the status.
        GameCenter.OfflineDefineId = nowSelectLevelId;
        if (status == 0)
        {
            GameCenter.WINDOW.LoadingEnd();
            GameCenter.ALERT.CreatWarningBox("设置成功！", null, "确认信息", "确定");
        }
        else
        {
            GameCenter.WINDOW.LoadingEnd();
        }
        CONTROL.UpdateLevels(levelList);
    }

    /// <summary>
    /// 获取一个挂机选项
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public OfflineSalingLevelDesc getLevelDesc(int id)
    {
        // Returns null when there is no list, or for -1, which means no choice.
        if (levelList == null || levelList.Length == 0)
        {
            return null;
        }
        if (id == -1)
        {
            return null;
        }
        // With no matching id, the first strategy is returned; if ids repeat, the last match wins.
        // For example, ids 1, 2, 3 and a requested id of 5 give the entry with id 1.
        OfflineSalingLevelDesc result = levelList[0];

        foreach (var item in levelList)
        {
            if (item.id == id)
            {
                result = item;
            }
        }
        return result;
    }
}

[Serializable]
public class OfflineSalingLevelDesc
{
    /// <summary>
    /// 识别码
    /// </summary>
    public int id;
    /// <summary>
    /// 策略名称
    /// </summary>
    public string name;
    /// <summary>
    /// 收益
    /// </summary>
    public string profit;
    /// <summary>
    /// 风险程度 0-无风险，1-低风险，2-高风险
    /// </summary>
    public int risk;
    /// <summary>
    /// 描述
    /// </summary>
    public string desc;

    public string riskText
    {
        get
        {
            // Any value other than 1 or 2 reads as no risk.
            switch (risk)
            {
                case 1:
                    return "低风险";
                case 2:
                    return "高风险";
                default:
                    return "无风险";
            }
        }
    }
}

[Serializable]
public class OfflineSalingPrize
{
    public string title;
    public string content;
    public int flag;
}
