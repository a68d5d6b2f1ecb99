/*
 * Keeps the jackpot-star dial in step with the server. Start asks for the star data, each update
 * reply rebuilds GameCenter.JPStarDailStatus, and Update has the control refresh every frame.
 * onUserOpenJPStar sends one open request at a time, and the open reply passes the dial result to
 * the control or shows a warning.
 */
using UnityEngine;
using System.Collections;

public class PostOfficeClientForJPStarStatus : PostOfficeClient
{

    private PostOffice POST;
    /// <summary>
    /// True while an open request waits. It is cleared by the reply, or by delayResetOpenStar after
    /// 20 seconds, so a lost reply blocks opening for at most that long.
    /// </summary>
    private bool isOnOpenStar;
    /// <summary>
    /// 在收到服务器响应后启动一次转盘动画
    /// </summary>
    public UIJPStarControl jpStarControl;

    // Use this for initialization
    void Start()
    {
        POST = GameCenter.POST;
        POST.RegistPostOfficeClient("jp_star_update_info", this);
        POST.RegistPostOfficeClient("jp_star_open", this);
        POST.MsgOut(NetMessageType.UpdateJPStar);
    }

    // Update is called once per frame
    void Update()
    {
        if (jpStarControl != null)
        {
            jpStarControl.UpdataJPStarStatus();
        }
    }

    public override void onMessage(string typeId, Hashtable msg)
    {
        switch (typeId)
        {
            // 计量器数据
            case "jp_star_update_info":
                onMessageJPStarUpdate(msg);
                break;
            // 开始一次计量器转盘
            case "jp_star_open":
                onMessageJPStarOpen(msg);
                break;
        }
    }

    private void onMessageJPStarUpdate(Hashtable msg)
    {
        string jsonText = getHashtableValue(msg, "jp_star_info", "[]");
        jsonText = "{\"list\":" + jsonText + "}";
        JPStarOneList obj = JsonUtility.FromJson<JPStarOneList>(jsonText);
        int countDownSeconds = int.Parse(getHashtableValue(msg, "count_down", "0"));
        // A new status object replaces the old one on every update rather than being changed in
        // place.
        GameCenter.JPStarDailStatus = new JPStarStatus();
        GameCenter.JPStarDailStatus.updateStars(obj.list, countDownSeconds);
    }

    private void onMessageJPStarOpen(Hashtable msg)
    {
        isOnOpenStar = false;
        // Stops the pending 20-second reset now that the reply has come; the flag is cleared
        // whatever the status.
        StopCoroutine("delayResetOpenStar");
        int status = int.Parse(getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            int type = int.Parse(getHashtableValue(msg, "dial_type", "0"));
            string name = getHashtableValue(msg, "dial_result", null);
            string itemListString = getHashtableValue(msg, "dial_info", "[]");
            itemListString = "{\"list\":" + itemListString + "}";
            DialItemInfo[] itemList = JsonUtility.FromJson<DialItemInfoList>(itemListString).list;
            jpStarControl.ResultForAutoJPStarDialRoll(type, itemList, name);
        }
        else
        {
            // On failure, the server's desc text is shown as a warning.
            GameCenter.ALERT.CreatWarningBox(getHashtableValue(msg, "desc", null), null, GameCenter.DD.GetText("T_Warning"), "确定");
        }
    }

    public void onUserOpenJPStar(int index)
    {
        if (isOnOpenStar)
        {
            return;
        }
        isOnOpenStar = true;
        POST.MsgOut(NetMessageType.OpenJPStar, index);
        // Started as a coroutine by name so the 20-second reset can be stopped when a reply
        // arrives.
        StartCoroutine("delayResetOpenStar");
    }

    IEnumerator delayResetOpenStar()
    {
        yield return new WaitForSeconds(20);
        isOnOpenStar = false;
    }
}
