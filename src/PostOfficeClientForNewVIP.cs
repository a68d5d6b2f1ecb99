/*
 * Loads VIP state into GameCenter.VIPStatus and drives the VIP panel. Start requests the data, and
 * each newVip_data reply refreshes the shared status and the panel. A newVip_rec reply shows the
 * prizes received, and the two jackpot messages pass the dial contents and the jackpot prize to
 * UIVipControl. The lobby VIP tip is shown at most once per component. getVIPStatus reads
 * GameCenter.VIPStatus, so it needs that object to be set first, for example by a data reply.
 */
using UnityEngine;
using System.Collections;

public class PostOfficeClientForNewVIP : PostOfficeClient
{
    private PostOffice POST;
    private IdWithCount[] JPPrize;
    private UIVipControl vipControl;
    /// <summary>
    /// Set once the lobby tip has been shown, so later data replies do not show it again.
    /// </summary>
    private bool isNotifyVIPTip=false;

    #region Test Params
    /// <summary>
    /// Master switch for the test flags below. Each flag is cleared after it feeds made-up prizes
    /// or dial items to the control.
    /// </summary>
    public bool onTest = false;
    public bool testSendPrizeGot;
    public bool testShowJPFail;
    public bool testShowJPSuccess;

    #endregion

    // Use this for initialization
    void Start()
    {
        vipControl = GetComponent<UIVipControl>();
        POST = GameCenter.POST;
        POST.RegistPostOfficeClient("newVip_data", this);
        POST.RegistPostOfficeClient("newVip_rec", this);
        POST.RegistPostOfficeClient("newVip_jpDial", this);
        POST.RegistPostOfficeClient("newVip_jpPrize", this);
        POST.MsgOut(NetMessageType.NewVipData);
    }

    // Update is called once per frame
    void Update()
    {
        if (onTest)
        {
            if (testSendPrizeGot)
            {
                testSendPrizeGot = false;
                vipControl.onUserGotPrize(new IdWithCount[] { new IdWithCount("COIN", 5000), new IdWithCount("TOOLSLOCK", 2) });
            }

            if (testShowJPFail)
            {
                testShowJPFail = false;
                DialItemInfo tempA = new DialItemInfo();
                tempA.id = "A-001";
                tempA.itemName = "COIN";  // 龙币
                tempA.count = 5000;
                DialItemInfo tempB = new DialItemInfo();
                tempB.id = "A-111";
                tempB.itemName = "COIN";  // 龙币
                tempB.count = 10000;
                DialItemInfo tempJP = new DialItemInfo();
                tempJP.id = "A-222";
                tempJP.itemName = "JACKPOT";
                tempJP.count = 1;
                vipControl.onUserOpenJP(new DialItemInfo[] { tempA, tempA, tempA, tempA, tempB, tempJP }, "A-111", false);
            }
            if (testShowJPSuccess)
            {
                testShowJPSuccess = false;
                DialItemInfo tempA = new DialItemInfo();
                tempA.id = "A-001";
                tempA.itemName = "COIN";  // 龙币
                tempA.count = 5000;
                DialItemInfo tempB = new DialItemInfo();
                tempB.id = "A-111";
                tempB.itemName = "COIN";  // 龙币
                tempB.count = 10000;
                DialItemInfo tempJP = new DialItemInfo();
                tempJP.id = "A-222";
                tempJP.itemName = "JACKPOT";
                tempJP.count = 1;
                vipControl.onUserOpenJP(new DialItemInfo[] { tempA, tempA, tempA, tempA, tempB, tempJP }, "A-222", true);
                vipControl.onUserJPResult(0, new IdWithCount("COIN", 100000));
            }
        }

    }

    /// <summary>
    /// 获取指定VIP当前的状态，若是用户当前VIP，则返回当前VIP信息
    /// </summary>
    /// <param name="nowShowingVIP">指定查询的VIPID</param>
    /// <param name="userVIP">用户当前的VIPID</param>
    /// <returns>VIP状态信息</returns>
    public NewVIPStatus getVIPStatus(int nowShowingVIP, int userVIP)
    {
        // For the player's own level, the shared object itself is returned, not a copy.
        if (nowShowingVIP == userVIP)
        {
            return GameCenter.VIPStatus;
        }
        else
        {
            // Other levels get a fresh status with the constructor's 30-day defaults, copying only
            // the daily and level-up prize states from the shared status.
            return new NewVIPStatus(30)
            {
                dayPrizeStatus = GameCenter.VIPStatus.dayPrizeStatus,
                upPrizeStatus = GameCenter.VIPStatus.upPrizeStatus
            };
        }
    }

    public void onUserRewquestPrize(int type)
    {
        // Only types 1 to 4 are sent; for example, 0 or 5 is ignored and no request goes out.
        if (type > 0 && type < 5)
        {
            POST.MsgOut(NetMessageType.NewVipRec, type);
        }
    }

    public void onUserGetVipData()
    {
        POST.MsgOut(NetMessageType.NewVipData);
    }

    public override void onMessage(string typeId, Hashtable msg)
    {
        switch (typeId)
        {
            // VIP状态
            case "newVip_data":
                onMessageNewVipData(msg);
                break;
            // 请求Vip礼物
            case "newVip_rec":
                onMessageNewVipRec(msg);
                break;
            // 请求Vip礼包中JP物品
            case "newVip_jpDial":
                onMessageNewVipJPDial(msg);
                break;
            // 打开VIP礼包中出现JP返回的物品信息
            case "newVip_jpPrize":
                onMessageNewVipJPPrize(msg);
                break;
        }
    }

    private void onMessageNewVipData(Hashtable msg)
    {
        // Created on the first data reply so the fields below have a target; later replies update
        // the same object.
        if (GameCenter.VIPStatus == null)
        {
            GameCenter.VIPStatus = new NewVIPStatus(30);
        }
        GameCenter.VIPStatus.maxActiveDays = int.Parse(getHashtableValue(msg, "max_activeDay", "30"));
        GameCenter.VIPStatus.nowActiveDays = int.Parse(getHashtableValue(msg, "user_activeDay", "0"));
        // Missing prize flags read as -2, unlike the -1 the constructor sets. Missing money
        // targets read as 100 and 10000.
        GameCenter.VIPStatus.dayPrizeStatus = int.Parse(getHashtableValue(msg, "mark_day", "-2"));
        GameCenter.VIPStatus.upPrizeStatus = int.Parse(getHashtableValue(msg, "mark_up", "-2"));
        GameCenter.VIPStatus.actPrizeStatus = int.Parse(getHashtableValue(msg, "mark_actDay", "-2"));
        GameCenter.VIPStatus.actProPrizeStatus = int.Parse(getHashtableValue(msg, "mark_actHigh", "-2"));
        GameCenter.VIPStatus.needCharge = int.Parse(getHashtableValue(msg, "remain_rmb", "100"));
        GameCenter.VIPStatus.needFire = int.Parse(getHashtableValue(msg, "remain_water", "10000"));
        if (!isNotifyVIPTip)
        {
            // The tip shows when either activity prize state equals 0.
            if (GameCenter.VIPStatus.actPrizeStatus == 0 || GameCenter.VIPStatus.actProPrizeStatus == 0)
            {
                GameCenter.UILOBBY.showNewVipTip();
                isNotifyVIPTip = true;
            }
        }
        vipControl.updateVip();
    }

    private void onMessageNewVipRec(Hashtable msg)
    {
        int status = int.Parse(getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {

            string itemListString = getHashtableValue(msg, "prizes", "[]");
            itemListString = "{\"list\":" + itemListString + "}";
            IdWithCount[] itemList = JsonUtility.FromJson<IdWithCountList>(itemListString).list;
            // After a successful claim, the item list is requested again, and then the prizes are
            // shown.
            POST.MsgOut(NetMessageType.ItemList);
            vipControl.onUserGotPrize(itemList);
        }
        else
        {
            // Only the failure path ends the loading window here.
            GameCenter.WINDOW.LoadingEnd();
            GameCenter.ALERT.CreatWarningBox(getHashtableValue(msg, "desc", null), null, GameCenter.DD.GetText("T_Warning"), "确定");
        }
    }

    private void onMessageNewVipJPDial(Hashtable msg)
    {
        int type = int.Parse(getHashtableValue(msg, "dial_type", "0"));
        // Only an is_openJp value of 1 counts as a jackpot hit.
        int success = int.Parse(getHashtableValue(msg, "is_openJp", "0"));
        string dialResult = getHashtableValue(msg, "dial_openid", null);
        string itemListString = getHashtableValue(msg, "dial_info", "[]");
        itemListString = "{\"list\":" + itemListString + "}";
        DialItemInfo[] itemList = JsonUtility.FromJson<DialItemInfoList>(itemListString).list;
        vipControl.onUserOpenJP(itemList, dialResult, success == 1);  
    }

    private void onMessageNewVipJPPrize(Hashtable msgHash)
    {
        int status = int.Parse(getHashtableValue(msgHash, "status", "1"));
        string jsonText = getHashtableValue(msgHash, "items", "[]");
        jsonText = "{\"list\":" + jsonText + "}";
        JPPrize = JsonUtility.FromJson<IdWithCountList>(jsonText).list;
        // Only the first prize is passed on; an empty list yields a placeholder with an empty id
        // and count 1. The status is passed through as received.
        vipControl.onUserJPResult(status, JPPrize.Length > 0 ? JPPrize[0] : new IdWithCount(string.Empty, 1));
    }
}

public class NewVIPStatus
{
    public int maxActiveDays;
    public int nowActiveDays;
    public int dayPrizeStatus;
    public int upPrizeStatus;
    public int actPrizeStatus;
    public int actProPrizeStatus;
    public int needCharge;
    public int needFire;

    /// <summary>
    /// Both day counts start at the given days and the four prize states at -1; needCharge and
    /// needFire stay 0.
    /// </summary>
    public NewVIPStatus(int days = 30)
    {
        this.maxActiveDays = days;
        this.nowActiveDays = days;
        this.dayPrizeStatus = -1;
        this.upPrizeStatus = -1;
        this.actPrizeStatus = -1;
        this.actProPrizeStatus = -1;
    }
}
