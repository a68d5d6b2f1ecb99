/*
 * Lobby panel for PVP and PK matches. Selecting a match index through UpdatePVPInfo or its
 * numbered wrappers fills in the player's name, rank, score and ticket counts. It also shows the
 * gun requirement and grouped rewards, highlights the chosen tab, and picks the PKTicketInfo whose
 * sign-up index matches to show the entry cost. SetPKTicketInfos must have run first, because
 * UpdatePVPInfo walks that list. PKStart turns the chosen info's status into either a match start
 * or an alert. The panel also runs the PK top board, rule and tip pop-ups paged by one shared
 * index, and a jackpot display that is refreshed every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPKGame : MonoBehaviour
{

    public UILabel userNameLabel;
    public UISprite userRankIcon;
    public UISprite userRankFrameIcon;
    public UILabel userScoreLabel;
    public UILabel userTicketLabel;
    public UILabel userTicketfragment;
    public UILabel requireLabel;
    public UIItem freeCostItem;
    public UIItem maxCostItem;
    public UILabel maxCostTipLabel;
    public UILabel playerLabel;
    public UIItem ticketItem;
    public UIItem coinItem;
    public UILabel[] timeLabels;
    public UILabel[] ruleTimeLabels;
    public UIPKReward[] rewards;

    public UIButton[] buttons;
    
    public UIButton buttonJoin;
    public UILabel buttonJoinLabel;
    public UISprite buttonJoinTipSp;

    public GameObject waitJoinHolder;
    public UILabel playerCountLabel;
    public GameObject ruleHolder;
    public GameObject pkRankRuleHolder;
    public GameObject ticketTipHolder;
    public GameObject buttonTicketRule;

    public UILabel prizePoolLabel;

    public GameObject pkRankHolder;
    public PKRankItemManager pkTopBoardManager;
    public UIPKTopBoardItem selfTopBoardItem;
    public UIScrollView scroll;
    public UIPKTopBoardItem[] items;
    /// <summary>
    /// Last board entries passed to UpdateItems.
    /// </summary>
    public TopBoardInfo[] nowInfos;

    public GameObject jackPotRule;

    /// <summary>
    /// Sign-up info for the match chosen by the last UpdatePVPInfo; UpdatePvpSignUpUserCount reads
    /// its required player count.
    /// </summary>
    private PvpSignUpInfo nowInfo;
    private int pvpIndex;
    /// <summary>
    /// List supplied by SetPKTicketInfos. nowPKInfo is the entry in it that matches pvpIndex, and
    /// PKStart acts on it.
    /// </summary>
    private PKTicketInfo[] nowPKInfos;
    private PKTicketInfo nowPKInfo;
    public UIItem item;
    public UIProgressBar progressbar;

    public GameObject[] tips;
    public GameObject tipsHolder;
    /// <summary>
    /// Index of the tip page currently shown in tips. The arrow handlers and updateTip share it.
    /// </summary>
    private int currentVipIndex = 0;

    void Start()
    {
        // Loads the PK-match reward table once. getRewardInfo looks board rewards up in it later.
        pkTopBoardManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(TopBoardDayType.PKMatch);
        prizePoolLabel.text = GameCenter.NowPKPrizePool.ToString();
    }

    private void setPrizePoolValue()
    {

    }

    /// <summary>
    /// Button i is enabled from sign-up info i + 6, so buttons[0] follows info 6. Then 11, 12 and
    /// 13 select the PK matches with infos 6, 7 and 8. Any other index only refreshes the enabled
    /// states.
    /// </summary>
    public void SetPKGameInfo(int index = 11)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            var info = GameCenter.GD.GetPvpSignUpInfo(i + 6);
            buttons[i].isEnabled = info.isActive;
        }
        switch (index)
        {
            case 11:
                UpdatePKInfo1();
                break;
            case 12:
                UpdatePKInfo2();
                break;
            case 13:
                UpdatePKInfo3();
                break;
        }
    }

    void Update()
    {
        // Refreshed every frame so the jackpot item and bar follow GameCenter's values without
        // needing a callback.
        item.UpdateItem(GameCenter.jackPotItem, false);
        progressbar.value = GameCenter.jackPotprogress;
    }
    public void SetPKTicketInfos(PKTicketInfo[] infos)
    {
        nowPKInfos = infos;
    }

    /// <summary>
    /// An empty tickets array means free entry, and the free-count line shows in place of a cost.
    /// With two tickets, both items are shown side by side at x -105 and 55. With one, only the
    /// matching item is shown, centred.
    /// </summary>
    public void UpdatePKTicketInfo(PKTicketInfo info)
    {
        freeCostItem.gameObject.SetActive(info.tickets.Length == 0);
        maxCostItem.gameObject.SetActive(info.tickets.Length > 0);
        maxCostTipLabel.text = info.roomMinDesc;
        if (info.tickets.Length > 0)
        {
            if (info.tickets.Length == 2)
            {
                coinItem.gameObject.SetActive(true);
                ticketItem.gameObject.SetActive(true);
                ticketItem.transform.localPosition = new Vector3(-105f, 0f, 0f);
                coinItem.transform.localPosition = new Vector3(55f, 0f, 0f);
                foreach (var tmp in info.tickets)
                {
                    if (tmp.id == "COIN")
                    {
                        coinItem.UpdateItem(tmp, false);
                        // Coin costs are shown divided by 10000 with the 万 suffix; for example,
                        // 50000 shows as 5万.
                        coinItem.countLabel.text = tmp.count / 10000 + "万";

                    }
                    else
                    {
                        ticketItem.UpdateItem(tmp, false);
                    }
                }
            }
            else if (info.tickets.Length == 1)
            {
                if (info.tickets[0].id == "COIN")
                {
                    coinItem.gameObject.SetActive(true);
                    coinItem.UpdateItem(info.tickets[0], false);
                    coinItem.countLabel.text = info.tickets[0].count / 10000 + "万";
                    ticketItem.gameObject.SetActive(false);
                    coinItem.transform.localPosition = Vector3.zero;
                }
                else
                {
                    coinItem.gameObject.SetActive(false);
                    ticketItem.gameObject.SetActive(true);
                    ticketItem.UpdateItem(info.tickets[0], false);
                    ticketItem.transform.localPosition = Vector3.zero;
                }

            }
            buttonJoinLabel.gameObject.SetActive(false);
            // In the paid case, the max-cost item shows the sign-up fee of the match this ticket
            // info belongs to.
            maxCostItem.UpdateItem(GameCenter.GD.GetPvpSignUpInfo(info.pvpSignupInfoIndex).signUpFee, false);
        }
        else
        {
            coinItem.gameObject.SetActive(false);
            ticketItem.gameObject.SetActive(false);
            // Reads nowPKInfo, not info. UpdatePVPInfo sets nowPKInfo to the same object just
            // before calling this. Status -3 and -5 show the two "out of free entries" texts; any
            // other status shows the remaining free count.
            switch (nowPKInfo.status)
            {
                case -3:
                    freeCostItem.countLabel.text = GameCenter.DD.GetText("S_PKSignupFreeDayOut");
                    break;
                case -5:
                    freeCostItem.countLabel.text = GameCenter.DD.GetText("S_PKSignupFreeAllOut");
                    break;
                default:
                    freeCostItem.countLabel.text = GameCenter.DD.GetText("R_PKSignupFreeCount", info.count.ToString());
                    break;
            }
            buttonJoinLabel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Updates every part of the panel for one sign-up index. Indices 6 to 8 are the PK tabs and 1
    /// to 4 are reached through UpdatePVPInfo1 to UpdatePVPInfo4.
    /// </summary>
    public void UpdatePVPInfo(int index)
    {
        pvpIndex = index;
        PvpSignUpInfo info = GameCenter.GD.GetPvpSignUpInfo(index);
        nowInfo = info;
        userNameLabel.text = GameCenter.NowUser.userNickname;
        userScoreLabel.text = GameCenter.NowUser.pkScore.ToString();
        var desc = GameCenter.GD.GetPKScoreTitleInfo(GameCenter.NowUser.pkScore);
        userRankIcon.spriteName = desc.titleIcon;
        userRankFrameIcon.spriteName = desc.titleFrameName;
        var passId = "TICKET_PK_ENTRY";
        var fragId = "TICKET_PK_FRAG";
        var tmp1 = GameCenter.NowUser.GetItemCount(passId);
        var tmp2 = GameCenter.NowUser.GetItemCount(fragId);
        userTicketLabel.text = tmp1.ToString();
        userTicketfragment.text = tmp2.ToString();
        requireLabel.text = "解锁" + info.requireGunValue.ToString() + "倍炮台";
        // Index 6 always shows the join tip and hides the ticket-rule button, whatever the
        // player's gun value.
        if (pvpIndex == 6)
        {
            buttonJoinTipSp.gameObject.SetActive(true);
            buttonJoinTipSp.spriteName = "Join Tip";
            buttonJoinTipSp.MakePixelPerfect();
            buttonTicketRule.SetActive(false);
        }
        else if (GameCenter.NowUser.maxGunValue < info.requireGunValue)
        {
            buttonJoinTipSp.gameObject.SetActive(true);
            buttonJoinTipSp.spriteName = "PKupTip_01";
            buttonJoinTipSp.MakePixelPerfect();
        }
        else
        {
            // The ticket-rule button appears only when the player holds neither entry tickets nor
            // fragments; otherwise the join tip shows.
            buttonTicketRule.SetActive(tmp1 == 0 && tmp2 == 0);
            buttonJoinTipSp.gameObject.SetActive(!buttonTicketRule.activeSelf);
            if (buttonJoinTipSp.gameObject.activeSelf)
            {
                buttonJoinTipSp.spriteName = "Join Tip";
                buttonJoinTipSp.MakePixelPerfect();
            }
        }
        playerLabel.text = info.requirePlayer.ToString();
        // Rewards are grouped by rank: rewardList[j] goes to rewards[i] when rewardIndexList[j]
        // equals the string of i + 1. For example, entries tagged "2" land in rewards[1]. Rows
        // with no entries are hidden.
        for (int i = 0; i < rewards.Length; i++)
        {
            List<IdWithCount> rewardList = new List<IdWithCount>();
            for (int j = 0; j < info.rewardList.Length; j++)
            {
                if (info.rewardIndexList[j] == (i + 1).ToString())
                {
                    rewardList.Add(info.rewardList[j]);
                }
            }
            if (rewardList.Count > 0)
            {
                rewards[i].gameObject.SetActive(true);
                rewards[i].UpdateItems(rewardList.ToArray());
            }
            else
            {
                rewards[i].gameObject.SetActive(false);
            }
        }
        // The tab for this index is button index - 6. For example, index 7 highlights buttons[1]
        // with "ButtonPK_02p". For indices below 6 no tab matches, so no tab is highlighted and
        // buttonJoin keeps its previous state.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (i == index - 6)
            {
                buttons[i].transform.localScale = Vector3.one;
                buttons[i].normalSprite = "ButtonPK_0" + (i + 1) + "p";
                buttons[i].hoverSprite = buttons[i].normalSprite;
                // Join is enabled only if the gun requirement is met and that tab's button is
                // enabled.
                buttonJoin.isEnabled = GameCenter.NowUser.maxGunValue >= info.requireGunValue && buttons[i].isEnabled ? true : false;
            }
            else
            {
                buttons[i].normalSprite = "ButtonPK_0" + (i + 1);
                buttons[i].hoverSprite = buttons[i].normalSprite;
            }
        }

        // The first ticket info with a matching sign-up index is used. If none matches, the cost
        // display and nowPKInfo stay as they were.
        foreach (var tmpInfo in nowPKInfos)
        {
            if (pvpIndex == tmpInfo.pvpSignupInfoIndex)
            {
                nowPKInfo = tmpInfo;
                UpdatePKTicketInfo(tmpInfo);
                return;
            }
        }

        return;
    }

    public void PKStart()
    {
        // Status 0 starts the PK route, and -1 offers the coin shop through a confirm box. -2 to
        // -5 show fixed warnings, and -99 shows the info's own desc text. Any other status does
        // nothing.
        switch (nowPKInfo.status)
        {
            case 0:
                GameCenter.StartPKRoute(nowPKInfo.pvpSignupInfoIndex);
                break;
            case -1:
                {
                    GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("S_SignupPKLessCoin"), GameCenter.WINDOW.OpenShopCoin, "确认信息", "确定", "取消");
                }
                break;
            case -2:
                GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_SignupPKLessItem"));
                break;
            case -3:
                GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_SignupPKLessChance"));
                break;
            case -4:
                GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_PKNotOpening"));
                break;
            case -5:
                GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_SignupPKLessChanceAll"));
                break;
            case -99:
                GameCenter.ALERT.CreatWarningBox(nowPKInfo.desc);
                break;
        }
    }

    public void PVPStart()
    {
        // The waiting panel opens only when GotoPvpScene reports success.
        bool result = GameCenter.GotoPvpScene(pvpIndex);
        if (result)
        {
            WaitJoinPVP();
        }
    }

    public void SetPVPOpenTime(string[] _times)
    {
        // _times must have at least as many entries as timeLabels, and ruleTimeLabels as many as
        // timeLabels.
        for (int i = 0; i < timeLabels.Length; i++)
        {
            timeLabels[i].text = _times[i];
            ruleTimeLabels[i].text = _times[i];
        }
    }

    public void WaitJoinPVP()
    {
        playerCountLabel.text = "请稍等...";
        waitJoinHolder.SetActive(true);
    }
    public void CloseWaitJoinPVP()
    {
        waitJoinHolder.SetActive(false);
    }

    public void CancelJoinPVP()
    {
        CloseWaitJoinPVP();
        GameCenter.onUserCancelSignUpPvp();
    }

    public void UpdatePvpSignUpUserCount(int count)
    {
        // Shows joined players against the requirement of the match last chosen in UpdatePVPInfo;
        // for example, "3/4".
        playerCountLabel.text = "加入人数： " + count.ToString() + "/" + nowInfo.requirePlayer.ToString();
    }

    public void UpdatePVPInfo1()
    {
        UpdatePVPInfo(1);
    }

    public void UpdatePVPInfo2()
    {
        UpdatePVPInfo(2);
    }

    public void UpdatePVPInfo3()
    {
        UpdatePVPInfo(3);
    }

    public void UpdatePVPInfo4()
    {
        UpdatePVPInfo(4);
    }

    public void UpdatePKInfo1()
    {
        UpdatePVPInfo(6);
    }

    public void UpdatePKInfo2()
    {
        UpdatePVPInfo(7);
    }

    public void UpdatePKInfo3()
    {
        UpdatePVPInfo(8);
    }

    /// <summary>
    /// The player's own row is always updated first, even when the list is empty. More than 4
    /// entries go to the recycling manager with scrolling on. Up to 4 are laid out in the fixed
    /// items with scrolling off.
    /// </summary>
    public void UpdateItems(TopBoardDayType type, TopBoardInfo[] infos, TopBoardInfo self)
    {
        nowInfos = infos;
        selfTopBoardItem.UpdateItem(self, getRewardInfo(self.index));

        if (infos.Length == 0)
        {
            scroll.gameObject.SetActive(false);
            return;
        }
        scroll.gameObject.SetActive(true);
        if (infos.Length > 4)
        {
            pkTopBoardManager.enabled = true;
            scroll.enabled = true;
            pkTopBoardManager.SetTopBoardInfo(infos);
            pkTopBoardManager.RefreshAllChildren(false);
        }
        else
        {
            // Resets the clip offset and scroll position so an earlier scrolled list does not
            // leave the short list shifted.
            scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            scroll.transform.localPosition = Vector3.zero;
            pkTopBoardManager.enabled = false;
            scroll.enabled = false;
            for (int i = 0; i < items.Length; i++)
            {
                // Rows are stacked downward one itemSize apart; for example, with itemSize 100,
                // items[2] sits at y -200.
                items[i].transform.localPosition = new Vector3(0f, -i * pkTopBoardManager.itemSize, 0f);
                items[i].nowIndex = -i;
                if (i < infos.Length)
                {
                    items[i].gameObject.SetActive(true);
                    TopBoardInfo info = infos[i];
                    items[i].UpdateItem(info, getRewardInfo(info.index));
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }
        }


    }

    /// <summary>
    /// Looks the board index up in the reward table loaded in Start.
    /// </summary>
    private IdWithCount getRewardInfo(int index)
    {
        return pkTopBoardManager.rewardInfo.getRewardInfo(index);
    }

    public void OnUserGetPKTopList()
    {
        GameCenter.onUserGetTopDayList(TopBoardDayType.PKMatch);
    }

    public void ShowPKTopBoard(TopBoardDayType type, TopBoardInfo[] infos, TopBoardInfo self)
    {
        pkRankHolder.SetActive(true);
        UpdateItems(type, infos, self);
    }

    public void ClosePKTopBoard()
    {
        pkRankHolder.SetActive(false);
    }

    public void ShowRule()
    {
        tipsHolder.SetActive(true);
        ruleHolder.SetActive(true);
        // Each pop-up opens the shared tips holder and selects its own page: 0 for rules, 1 for
        // the jackpot and 2 for tickets.
        updateTip(0);
    }
    public void CloseRule()
    {
        ruleHolder.SetActive(false);
        tipsHolder.SetActive(false);
    }
    public void ShowPKRankRule()
    {
        pkRankRuleHolder.SetActive(true);
    }

    public void ClosePKRankRule()
    {
        pkRankRuleHolder.SetActive(false);
    }

    public void ShowJackPotRule()
    {
        tipsHolder.SetActive(true);
        jackPotRule.SetActive(true);
        updateTip(1);
    }
    public void CloseJackPotRule()
    {
        jackPotRule.SetActive(false);
        tipsHolder.SetActive(false);
    }

    public void ShowTicketTip()
    {
        tipsHolder.SetActive(true);
        ticketTipHolder.SetActive(true);
        updateTip(2);
    }
    public void CloseTicketTip()
    {
        ticketTipHolder.SetActive(false);
        tipsHolder.SetActive(false);
    }

    public void clickLeftArrow()
    {
        // Wraps around: going left from page 0 moves to the last page.
        if (currentVipIndex == 0)
        {
            currentVipIndex = tips.Length - 1;
        }
        else
        {
            currentVipIndex--;
        }
        updateTip(currentVipIndex);
    }

    public void clickLRightArrow()
    {
        // Going right from the last page wraps to page 0.
        if (currentVipIndex == tips.Length - 1)
        {
            currentVipIndex = 0;
        }
        else
        {
            currentVipIndex++;
        }
        updateTip(currentVipIndex);

    }

    private void updateTip(int index)
    {
        // Records the page and activates only tips[index]. SetActive is called only on pages whose
        // state actually changes.
        currentVipIndex = index;
        for (int i = 0; i < tips.Length; i++)
        {
            if (tips[i].activeSelf != (i == index))
            {
                tips[i].SetActive(i == index);
            }
        }
    }
}
