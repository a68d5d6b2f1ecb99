/*
 * Drives the VIP panel: it shows the user's level, the charge still needed for the next level, and
 * a browsable page of per-level perks and prize buttons. OpenVip works out the user's progress and
 * picks a starting page. updateVipTip redraws a page from the level data in GameCenter.GD and the
 * claim status from the PostOfficeClientForNewVIP on the same object. The arrow handlers cycle
 * currentVipIndex through 1 to 9. The prize click handlers act on the status and info cached by
 * the last redraw, and the callbacks onUserGotPrize, onUserOpenJP and onUserJPResult end loading
 * or pass jackpot data to JPControl.
 */
using UnityEngine;

public class UIVipControl : MonoBehaviour
{
    public GameObject holder;
    public UILabel moneyLabel;
    public UILabel moneyTypeLabel;

    public UISprite nowVipTag;
    public UISprite nextVipTag;

    public UIProgressBar progress;
    public UILabel progressLabel;

    public GameObject tipHolder;

    /// <summary>
    /// 当前VIP等级提示
    /// </summary>
    public GameObject[] vipTips;
    /// <summary>
    /// 当前VIP人物立绘
    /// </summary>
    public UITexture[] vipTextures;

    /// <summary>
    /// 当前VIP等级对应描述
    /// </summary>
    public UILabel[] vipDescs;

    /// <summary>
    /// 当前VIP等级对应描述表
    /// </summary>
    public UIGrid vipDescGrid;

    public GameObject vipInfoHolder;
    public UILabel vipRuleLabel;
    public GameObject vipBoxTip;
    public GameObject VipView;

    public UISprite vipIcon;

    /// <summary>
    /// 每日返利按钮 显示颜色灰色 和可购买 ！
    /// </summary>
    public UIButton btnPrizeDay;
    /// <summary>
    /// 等级临界按钮
    /// </summary>
    public UIButton btnPrizeUp;
    /// <summary>
    /// 等级活跃按钮
    /// </summary>
    public UIButton btnPrizeAct;
    /// <summary>
    /// 等级活跃PRO按钮
    /// </summary>
    public UIButton btnPrizeActPro;

    public UILabel labelPrizeAct;
    public UILabel labelPrizeActPro;

    public UILabel actPrizeProgress;
    public UIProgressBar actPrizeProgressBar;

    public NewVIPTipControl actPrizeTip;
    public NewVIPTipControl actProPrizeTipSelfVip;
    public NewVIPTipControl actProPrizeTip;


    /// <summary>
    /// Page being viewed, kept in the range 1 to 9 by OpenVip and the arrow handlers; it selects
    /// the vipTips and vipTextures slot at index - 1.
    /// </summary>
    private int currentVipIndex;
    /// <summary>
    /// Cached by updateVipTip together with currentVIPInfo, so the prize click handlers act on the
    /// page last shown, which is not necessarily the user's own level.
    /// </summary>
    private NewVIPStatus currentVIPStatus;
    private VIPInfo currentVIPInfo;

    private PostOfficeClientForNewVIP postClientNewVip;

    void Start()
    {
        // Cached here, so OpenVip and updateVipTip need Start to have run before they are called.
        postClientNewVip = GetComponent<PostOfficeClientForNewVIP>();
    }
    void Update()
    {

    }

    public void OpenVip()
    {
        // The pop-in animation and the data request happen only when the panel was closed; a
        // refresh through updateVip skips both and only redraws.
        if (!holder.activeSelf)
        {
            holder.SetActive(true);
            holder.transform.localScale = Vector3.one;
            // ScaleFrom starts at one tenth size and grows back to the scale just set, over 0.3
            // seconds with an overshooting ease.
            iTween.ScaleFrom(holder.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            postClientNewVip.onUserGetVipData();
        }

        LobbyWindowControl wind = (LobbyWindowControl)GameCenter.WINDOW;
        wind.closeWindow();

        UserData userData = GameCenter.NowUser;

        nowVipTag.spriteName = "VIP" + userData.vipLevel;

        // Level 9 is treated as the top; below it, the next level's charge target drives the
        // progress display.
        if (userData.vipLevel < 9)
        {
            VIPInfo nextVip = GameCenter.GD.GetVipInfo(userData.vipLevel + 1);

            nextVipTag.spriteName = nextVip.name;
            float hasCharge = userData.totalCharge;
            float needCharge = nextVip.chargeNeed;
            CurrencyBranchSetting c = GameCenter.NowBranchSetting.currencySetting;
            // Amounts are multiplied by preRmbCount for display, e.g. totalCharge 30, chargeNeed
            // 100 and preRmbCount 10 give "300/1000", a bar of 0.3 and a remaining amount of
            // "700".
            progressLabel.text = (hasCharge * c.preRmbCount).ToString("f0") + "/" + (needCharge * c.preRmbCount).ToString("f0");
            progress.value = (float)hasCharge / (float)needCharge;
            moneyLabel.text = ((needCharge - hasCharge) * c.preRmbCount).ToString("f0");
            // Level 0 has no page of its own, so a level-0 user starts on page 1; everyone else
            // starts on their own level.
            currentVipIndex = userData.vipLevel == 0 ? 1 : userData.vipLevel;
        }
        else
        {
            // At the top level the next tag and the remaining-charge tip are hidden and the bar is
            // shown full.
            nextVipTag.gameObject.SetActive(false);
            tipHolder.SetActive(false);
            progress.value = 1;
            progressLabel.text = "MAX";
            currentVipIndex = 9;
        }

        vipIcon.spriteName = "VIPbadge_0" + currentVipIndex;
        updateVipTip(currentVipIndex);

    }

    public void updateVip()
    {
        // Redraws only while the panel is open, so calling this while closed neither opens the
        // panel nor sends a data request.
        if (holder.activeSelf)
        {
            OpenVip();
        }
    }

    public void CloseVip()
    {
        holder.SetActive(false);
    }

    public void clickLeftArrow()
    {
        // Wraps around: going left from page 1 lands on 9, and going right from 9 (below) lands on
        // 1.
        if (currentVipIndex == 1)
        {
            currentVipIndex = 9;
        }
        else
        {
            currentVipIndex -= 1;
        }
        updateVipTip(currentVipIndex);

    }
    public void clickLRightArrow()
    {
        if (currentVipIndex == 9)
        {
            currentVipIndex = 1;
        }
        else
        {
            currentVipIndex += 1;
        }
        updateVipTip(currentVipIndex);
    }

    /// <summary>
    /// 更新立绘 和 当前VIP信息 
    /// </summary>
    /// <param name="index"></param>
    private void updateVipTip(int index)
    {
        // Shows the tip and portrait at slot index - 1 and hides the rest, so vipTextures needs at
        // least as many entries as vipTips. Benefit lines fill vipDescs in order and spare labels
        // are hidden, e.g. 3 benefits with 5 labels leave labels 3 and 4 hidden.
        UserData userData = GameCenter.NowUser;
        currentVIPInfo = GameCenter.GD.GetVipInfo(index);
        currentVIPStatus = postClientNewVip.getVIPStatus(index, userData.vipLevel);
        vipIcon.spriteName = "VIPbadge_0" + currentVipIndex;
        for (int i = 0; i < vipTips.Length; i++)
        {
            // activeSelf is checked first so tips already in the right state are not toggled
            // again.
            if (vipTips[i].activeSelf != (i == index - 1))
            {
                vipTips[i].SetActive(i == index - 1);
            }
            vipTextures[i].gameObject.SetActive(i == index - 1);
        }

        for (int i = 0; i < vipDescs.Length; i++)
        {
            if (i < currentVIPInfo.benefit.Length)
            {
                vipDescs[i].text = currentVIPInfo.benefit[i];
                vipDescs[i].gameObject.SetActive(true);
            }
            else
            {
                vipDescs[i].gameObject.SetActive(false);
            }
        }

        if (vipDescGrid != null)
        {
            // The grid is re-enabled after the label visibility changes, so it works with the
            // newly visible set.
            vipDescGrid.enabled = true;
        }

        // Any prize tip left open from an earlier page is closed before the buttons are redrawn.
        actPrizeTip.gameObject.SetActive(false);
        actProPrizeTip.gameObject.SetActive(false);
        actProPrizeTipSelfVip.gameObject.SetActive(false);

        //更新按钮状态
        actPrizeProgress.text = currentVIPStatus.nowActiveDays + "/" + currentVIPStatus.maxActiveDays;
        // E.g. 3 of 7 active days gives the text "3/7" and a bar value of about 0.43.
        actPrizeProgressBar.value = (float)currentVIPStatus.nowActiveDays / (float)currentVIPStatus.maxActiveDays;

        // Status 0 means claimable: that button is tinted white in its normal, hover and pressed
        // states, and any other status tints it black.
        btnPrizeDay.defaultColor = currentVIPStatus.dayPrizeStatus == 0 ? Color.white : Color.black;
        btnPrizeUp.defaultColor = currentVIPStatus.upPrizeStatus == 0 ? Color.white : Color.black;
        btnPrizeAct.defaultColor = currentVIPStatus.actPrizeStatus == 0 ? Color.white : Color.black;
        btnPrizeActPro.defaultColor = currentVIPStatus.actProPrizeStatus == 0 ? Color.white : Color.black;

        btnPrizeDay.hover = currentVIPStatus.dayPrizeStatus == 0 ? Color.white : Color.black;
        btnPrizeUp.hover = currentVIPStatus.upPrizeStatus == 0 ? Color.white : Color.black;

        btnPrizeAct.hover = currentVIPStatus.actPrizeStatus == 0 ? Color.white : Color.black;
        btnPrizeActPro.hover = currentVIPStatus.actProPrizeStatus == 0 ? Color.white : Color.black;

        btnPrizeUp.pressed = currentVIPStatus.upPrizeStatus == 0 ? Color.white : Color.black;
        btnPrizeDay.pressed = currentVIPStatus.dayPrizeStatus == 0 ? Color.white : Color.black;
        btnPrizeAct.pressed = currentVIPStatus.actPrizeStatus == 0 ? Color.white : Color.black;
        btnPrizeActPro.pressed = currentVIPStatus.actProPrizeStatus == 0 ? Color.white : Color.black;

        // The labels read claimable for 0, claimed for 1 and not claimable for any other value.
        labelPrizeAct.text = currentVIPStatus.actPrizeStatus == 0 ? "可领取" : currentVIPStatus.actPrizeStatus == 1 ? "已领取" : "不可领";
        labelPrizeActPro.text = currentVIPStatus.actProPrizeStatus == 0 ? "可领取" : currentVIPStatus.actProPrizeStatus == 1 ? "已领取" : "不可领";

        // The daily button appears only when the level prize status is 1 and the level button in
        // every other case, so exactly one of the two is visible.
        btnPrizeDay.gameObject.SetActive(currentVIPStatus.upPrizeStatus == 1);
        btnPrizeUp.gameObject.SetActive(!(currentVIPStatus.upPrizeStatus == 1));
    }

    public void onClickPrizeAct()
    {
        // Only status 0 sends a claim, with a loading overlay that onUserGotPrize ends; otherwise
        // the first entry of the level's active prize list is shown as a tip.
        if (currentVIPStatus.actPrizeStatus == 0)
        {
            Debug.Log("NEVIP POST 开奖 活跃");
            GameCenter.WINDOW.LoadingStart();
            postClientNewVip.onUserRewquestPrize(PrizeType.Act);
        }
        else
        {
            actPrizeTip.showInfo(currentVIPInfo.actPrizeList[0], null);
        }
    }

    public void onClickPrizeActPro()
    {
        if (currentVIPStatus.actProPrizeStatus == 0)
        {
            Debug.Log("NEVIP POST 开奖 活跃 PRO");
            GameCenter.WINDOW.LoadingStart();
            postClientNewVip.onUserRewquestPrize(PrizeType.ActPro);
            // The jackpot flag is cleared when the request is sent; onUserGotPrize sets it again
            // if the returned prize is a jackpot item.
            gotoJPContorl = false;
        }
        else
        {
            // The user's own level page uses a separate tip; both tips get needCharge and needFire
            // as the strings to substitute into their text.
            NewVIPTipControl tipControl = currentVipIndex == GameCenter.NowUser.vipLevel ? actProPrizeTipSelfVip : actProPrizeTip;

            string[] replace = new string[] { currentVIPStatus.needCharge.ToString(), currentVIPStatus.needFire.ToString() };

            tipControl.showInfo(currentVIPInfo.actProPrizeList[0], replace);
        }
    }

    public void onClickPrizeDay()
    {
        // Daily and level prizes send a request only at status 0; any other status makes the click
        // do nothing.
        if (currentVIPStatus.dayPrizeStatus == 0)
        {
            Debug.Log("NEVIP POST 开奖 每日");
            GameCenter.WINDOW.LoadingStart();
            postClientNewVip.onUserRewquestPrize(PrizeType.Day);
        }
    }
    public void onClickPrizeUp()
    {
        if (currentVIPStatus.upPrizeStatus == 0)
        {
            Debug.Log("NEVIP POST 开奖 尊享");
            GameCenter.WINDOW.LoadingStart();
            postClientNewVip.onUserRewquestPrize(PrizeType.Up);
        }
    }

    /// <summary>
    /// 领取成功
    /// </summary>
    /// <param name="list"></param>
    public void onUserGotPrize(IdWithCount[] list)
    {
        // Only the first returned item decides the path, so the list must hold at least one item.
        // If its id is a key of NEW_VIP_JP_LOTTERY_TEXT, gotoJPContorl is set and no result window
        // opens; otherwise the whole list goes to the result window.
        GameCenter.WINDOW.LoadingEnd();
        if (GameConstant.NEW_VIP_JP_LOTTERY_TEXT.ContainsKey(list[0].id))
        {
            gotoJPContorl = true;
        }
        else
        {
            GameCenter.WINDOW.GetVipItemResult(list);
        }
    }

    public JackPotControl JPControl;

    /// <summary>
    /// Set by onUserGotPrize when a jackpot item arrives and cleared when a pro prize is requested.
    /// </summary>
    public bool gotoJPContorl = false;

    /// <summary>
    /// 开JP
    /// </summary>
    /// <param name="list">转盘JP列表</param>
    /// <param name="result">领到JP结果</param>
    /// <param name="showJP">是否显示JP</param>
    public void onUserOpenJP(DialItemInfo[] list, string result, bool showJP)
    {
        // Each dial entry is wrapped as a DailyDialItemInfo for JPControl; an empty list leaves
        // the panel untouched.
        if (list.Length > 0)
        {
            DailyDialItemInfo[] dList = new DailyDialItemInfo[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                dList[i] = new DailyDialItemInfo(list[i]);
            }
            JPControl.ShowPanel(true, dList, result, showJP);
        }


    }
    /// <summary>
    /// 领到JP结果
    /// </summary>
    /// <param name="status"></param>
    public void onUserJPResult(int status, IdWithCount item)
    {
        // Status 0 becomes "0" and also passes the won item; any other status becomes "1" and the
        // item is ignored.
        JPControl.InitStatus(status == 0 ? "0" : "1");
        if (status == 0)
        {
            JPControl.InitItemIwc(item);
        }
    }

    public void ShowVipRule()
    {
        // The "@n" markers in the first rule document become line breaks before display.
        vipRuleLabel.text = GameCenter.VIPStorageInfo.docData[0].Replace("@n", "\n");
        vipInfoHolder.SetActive(true);
    }

    public void CloseVipRule()
    {
        vipInfoHolder.SetActive(false);
    }

    public void CheckVipBox(bool active)
    {
        vipBoxTip.SetActive(active);
    }

    public void OpenShop()
    {
        // Closes the VIP panel before opening the coin shop.
        holder.SetActive(false);
        GameCenter.WINDOW.OnlyOpenShopCoin();
    }
}
