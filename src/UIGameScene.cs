/*
 * Drives the fishing scene's in-game HUD. Awake registers the instance on GameCenter; Start then
 * wires click listeners, places the lottery menu by seat, fills the PVP open times and gives every
 * battery the shared prefab setting. Outside game logic calls the public methods to show banners
 * such as fish tide, boss arrival, PK countdown, jackpot notice and item gain, and coroutines hide
 * most of them after a fixed delay. Update reads shared GameCenter state each frame to refresh the
 * fish-tide and PK timers and the notification badges. The menu code treats menuHolder's local x
 * of exactly -1 or 149 as the holder's resting positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameVariable;

public class UIGameScene : MonoBehaviour
{
    public GameObject leftMenuHolder;
    public UIButton buttonPVPGrand;
    public UIButton buttonPK;
    public GameObject buttonSHZ;
    public GameObject buttonBCY;
    public GameObject buttonpvpAnimation;
    public GameObject buttonShop;
    public GameObject buttonCheck;
    public UIPlayTween buttonMenuArrow;
    public UIPlayTween buttonYHMenuArrow;
    public GameObject buttonOpen;
    public UILabel lotteryLabel;
    public UIProgressBar hitProgress;
    public UILabel hitProgressLabel;
    public UIProgressBar scoreProgress;
    public UILabel scoreProgressLabel;
    public ParticleSystem fishTideEffect;
    public UISprite fishTideTag;
    public UILabel fishTideTimeLabel;
    /// <summary>
    /// True from InFishTide until OutFishTide; while set, Update rewrites the fish-tide countdown
    /// label every frame.
    /// </summary>
    private bool waitFishTede;
    public GameObject menuLottery;
    public GameObject notifyBatteryUpgrade;
    public GameObject notifyTriple;

    public GameObject menuHolder;
    public GameObject YHMenuHolder;
    public GameObject pkMenuHolder;
    public GameObject menu;
    public UIButton[] menus;
    public UIButton[] YHMenus;
    public UIGrid menusGrid;
    public UIGrid leftMenuGrid;

    public GameObject rank;
    public UIRankItem[] ranks;

    public UILabel pvpTimeLabel;
    public UILabel pkTimeLabel;
    public UILabel waitPKEndLabel;
    public GameObject pkTime;
    /// <summary>
    /// Set only by InitPvpScene from GameCenter.IsPKGameScene(); Update refreshes the PK timer
    /// labels only while it is true.
    /// </summary>
    private bool isPKGame;

    public GameWindowControl gameWindowControl;
    public UIRedPacketControl redpacketControl;
    public OnlineRewards onlineReward;

    public BatteryControl[] batterys;
    public GameObject cardBackCollider;
	public GameObject JLComming;
    public GameObject LKComming;
    public GameObject HYBossComming;

    public GameObject bossEffect;
    public GameObject pkCountDown;
    public GameObject waitPKStartHolder;
    public UIPKRankControl pkRankControl;
    public JackPotControl jackPotControl;
    public GameObject jackPotNoticeHolder;
    public GameObject jackPotRule;
    public UILabel[] ruleTimeLabels;
    public UIPKSkill[] pkSkills;
    public GameObject pkTip;

    public GameObject firstGetTicketHolder;
    public GameObject diamondTripleTip;
    public UISprite firstGetTicketIcon;

    /// <summary>
    /// Lets the siren banner (BossComing type 100) show at most once per instance; the shown code
    /// never clears it.
    /// </summary>
    private bool sirenHasComming;

    //龙骨特效控制器
    public DargonDeadEffectControl ddcontrol;
    public GoldFishDeadEffectControl gfcontrol;

    //获得龙骨打石器动画
    public Animator getFryAnimator;
    public UISprite getFryItemSp;

    public UIPrefabSetting prefabSetting;
    void Awake()
    {
        // Registering here, before any Start runs, lets other components reach this HUD through
        // GameCenter.UIGAME during their own Start.
        GameCenter.UIGAME = this;
    }

    void Start()
    {
        this.InitPrefab();
        GameCenter.ANI.uiskillpanel = GameObject.Find("UIPKSkillPanel").transform; 
        SoundManager.getInstance().PlayGameBGM();

        UIEventListener.Get(cardBackCollider).onClick = HideAllUserCard;
        UIEventListener.Get(buttonMenuArrow.gameObject).onClick = CheckMenuState;
        UIEventListener.Get(buttonYHMenuArrow.gameObject).onClick = CheckMenuState;

        menuHolder.SetActive(true);
        // In the newbie scene the arrow tween plays forward, the menu items pop in one by one, and
        // HideMenu may roll the arrow back two seconds later.
        if (GameCenter.NowSceneInfo.type == SceneDetailType.PVENewbie)
        {
            buttonMenuArrow.Play(true);
            StartCoroutine("showMenu");
            StartCoroutine(HideMenu());
        }

        //如果玩家在左侧，则将菜单弹出模式修改为向右弹出
        if (GameCenter.ShipNowUserIndex == 0)
        {
            // Seat 0 puts the lottery menu at x 30 and seat 1 at x -30, keeping y; any other seat
            // index leaves its position unchanged.
            menuLottery.transform.localPosition = new Vector3(30, menuLottery.transform.localPosition.y);
        }
        else if (GameCenter.ShipNowUserIndex == 1)
        {
            menuLottery.transform.localPosition = new Vector3(-30, menuLottery.transform.localPosition.y);
        }
        ResetPVPButton();
        // The open-time strings come from the game info referenced by sign-up entry 6; the array
        // must hold at least as many strings as ruleTimeLabels has entries.
        SetPVPOpenTime(GameCenter.GD.GetPvpGameInfo(GameCenter.GD.GetPvpSignUpInfo(6).gameInfoId).time);

        // The tip keeps appearing at each scene start until CloseDiamondTripleTip stores the
        // recorder flag.
        if (!GameCenter.GetUserSignRecorder(UserSignRecorderType.IsFinishDiamondGunIntro))
        {
            ShowDiamondTripleTip();
        }

        foreach (var battery in batterys)
        {
            // Every battery receives the same prefabSetting reference.
            battery.prefabSetting = prefabSetting;
        }
        ResetAllGrid();
    }
    public void InitPrefab()
    {
       
    }
    #region grid
    public void ResetAllGrid()
    {
        // Re-enabling the NGUI grid makes it lay out its children again, after items were shown or
        // hidden.
        if (leftMenuGrid != null)
        {
            leftMenuGrid.enabled = true;
        }
    }
    #endregion
    public void GotoMiniGameSH()
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.POST.MsgOut(NetMessageType.SmallGameInto, 4);
    }

    IEnumerator HideMenu()
    {
        yield return new WaitForSeconds(2);
        // The arrow tween is reversed only if the holder sits at local x 149 after the two-second
        // wait; any other position leaves it as is.
        if (menuHolder.transform.localPosition == new Vector3(149, menuHolder.transform.localPosition.y, 0))
        {
            buttonMenuArrow.Play(false);
        }
    }

	public void ShowDiamondTripleTip()
    {
        diamondTripleTip.SetActive(true);
    }
    public void CloseDiamondTripleTip()
    {
        diamondTripleTip.SetActive(false);
        // Storing the flag is what stops Start from showing the tip again.
        GameCenter.SetUserSignRecorder(UserSignRecorderType.IsFinishDiamondGunIntro, true);
    }

    #region PVP按钮相关
    public void ResetPVPButton()
    {
        // Acts only outside PVP scenes, on the EvroTix branch, and while no PK game is opening; in
        // every other case both buttons keep their current state. The PK button is hidden in both
        // inner cases.
        if (!GameCenter.NowSceneInfo.isPvpScene && GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            if (!GameCenter.IsPKGameOpening())
            {
                if (GameCenter.IsPVPGrandGameOpening())
                {
                    buttonPVPGrand.gameObject.SetActive(true);
                    buttonPK.gameObject.SetActive(false);
                }
                else
                {
                    buttonPK.gameObject.SetActive(false);
                    buttonPVPGrand.gameObject.SetActive(false);
                }
            }
        }
    }

    private void showPKTipEffect()
    {
    }
    #endregion

    #region 菜单相关
    //首屏显示处理
    public void CheckMenuState(GameObject go)
    {
        // The click opens the menu items only when the holder rests at local x -1; at any other x
        // it does nothing here.
        if (menuHolder.transform.localPosition == new Vector3(-1, menuHolder.transform.localPosition.y, 0))
        {
            StartCoroutine("showMenu");
        }
    }
    public void ShowMenu()
    {
        StartCoroutine("showMenu");
    }
    public void CloseMenu()
    {
        // Uses the same x of -1 test as CheckMenuState. Each item's scale is reset to one before
        // hiding, because iTween.ScaleFrom animates from the given scale back to the current one,
        // and an interrupted pop-in would otherwise leave a shrunken target.
        if (menuHolder.transform.localPosition == new Vector3(-1, menuHolder.transform.localPosition.y, 0))
        {
            if (GameCenter.NowBranchSetting.type == BranchIdentifier.Sollaren)
            {
                for (int i = 0; i < YHMenus.Length; i++)
                {
                    YHMenus[i].transform.localScale = Vector3.one;
                    YHMenus[i].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < menus.Length; i++)
                {
                    menus[i].transform.localScale = Vector3.one;
                    menus[i].gameObject.SetActive(false);
                }
            }
            leftMenuHolder.gameObject.SetActive(true);
        }
    }
    IEnumerator showMenu()
    {
        leftMenuHolder.SetActive(false);
        // The Sollaren branch uses YHMenus and every other branch uses menus; CloseMenu and
        // checkUpgradeTip make the same split.
        if (GameCenter.NowBranchSetting.type == BranchIdentifier.Sollaren)
        {
            for (int i = 0; i < YHMenus.Length; i++)
            {
                // Each item waits 0.1 s before appearing, so with five items the last one starts
                // at 0.5 s. Each then grows from one tenth of its scale over 0.3 s with an
                // overshooting ease.
                yield return new WaitForSeconds(0.1f);
                YHMenus[i].gameObject.SetActive(true);
                iTween.ScaleFrom(YHMenus[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            }
        }
        else
        {
            for (int i = 0; i < menus.Length; i++)
            {
                yield return new WaitForSeconds(0.1f);
                menus[i].gameObject.SetActive(true);
                iTween.ScaleFrom(menus[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            }
        }
    }

    public void SetMenuEnable(MenuType type, bool enable = true)
    {
        // MenuType values map to fixed slots 0 to 4 of menus, never YHMenus, so menus needs at
        // least five entries. Unlisted types change no button, but the grid is still re-enabled.
        switch (type)
        {
            case MenuType.SelectBattery:
                menus[0].enabled = enable;
                break;
            case MenuType.BatteryUpgrade:
                menus[1].enabled = enable;
                break;
            case MenuType.Chat:
                menus[2].enabled = enable;
                break;
            case MenuType.Setting:
                menus[3].enabled = enable;
                break;
            case MenuType.Exit:
                menus[4].enabled = enable;
                break;
        }
        menusGrid.enabled = true;
    }
    #endregion

    void Update()
    {
        if (waitFishTede)
        {
            System.DateTime now = System.DateTime.Now;
            // The span is measured from local clock time to GameCenter.FormationETA.
            System.TimeSpan span = GameCenter.FormationETA.Subtract(now);
            // Hours are dropped. Minutes, seconds and milliseconds are summed and then rounded by
            // "f0"; for example, 1 min 5.6 s gives 65.6, shown as 66.
            fishTideTimeLabel.text = (span.Minutes * 60 + span.Seconds + span.Milliseconds / 1000.0f).ToString("f0") + "秒后结束";
        }

        if (isPKGame)
        {
            // -1 and -2 are the not-started and ended markers; any other value is seconds shown as
            // mm:ss, so 125 becomes "02:05".
            if (GameCenter.PKEndTime == -1)
            {
                pkTimeLabel.text = "未开始";
            }
            else if (GameCenter.PKEndTime == -2)
            {
                pkTimeLabel.text = "已结束";
            }
            else
            {
                pkTimeLabel.text = (GameCenter.PKEndTime / 60).ToString("d2") + ":" + (GameCenter.PKEndTime % 60).ToString("d2");
            }
            // The waiting overlay mirrors the same text as the PK timer.
            waitPKEndLabel.text = pkTimeLabel.text;
        }

        checkNotifySign();
    }

    private void checkNotifySign()
    {
        // The upgrade badge is hidden on every frame, whatever the notify state is.
        notifyBatteryUpgrade.SetActive(false);

        // Comparing first avoids calling SetActive every frame when nothing changed.
        if (notifyTriple.activeSelf != GameCenter.NowUserNotifySign.notifyBuyTripleGun)
        {
            notifyTriple.SetActive(GameCenter.NowUserNotifySign.notifyBuyTripleGun);
        }
    }

    public void InitPvpScene()
    {
        // In a PK scene the wait holder, timer and PK menu are shown and the normal menu hidden;
        // otherwise the reverse. The lottery menu is hidden in both cases, and the Triple skill
        // status is set only for PK.
        isPKGame = GameCenter.IsPKGameScene();

        waitPKStartHolder.SetActive(isPKGame);
        pkTime.SetActive(isPKGame);
        menuHolder.SetActive(!isPKGame);
        menuLottery.SetActive(false);
        pkMenuHolder.SetActive(isPKGame);

		if(isPKGame)
		{
			GameCenter.SKILL.SetSkillStatus(SkillType.Triple);
		}
    }

    //如果pvp开放变更大奖赛
    public void SetPVPGrand(bool isOpen)
    {
        // isEnabled greys the button out rather than hiding it; the optional animation object
        // follows the same flag.
        buttonPVPGrand.isEnabled = isOpen;
        if (buttonpvpAnimation != null) {
            buttonpvpAnimation.SetActive(isOpen);
        }
        
    }

    public void UpdatePvpTopFive(int[] topFive, int selfIndex)
    {
        // Loops over ranks.Length, so topFive must be at least that long; zero entries are skipped
        // and keep their old display. When selfIndex is 4 or more, slot 4 shows the player with
        // rank selfIndex+1 (selfIndex 9 gives "10") in yellow. Otherwise the player's own slot is
        // highlighted in place and every slot shows i+1.
        for (int i = 0; i < ranks.Length; i++)
        {
            if (topFive[i] == 0)
            {
                continue;
            }
            ranks[i].countLabel.text = topFive[i].ToString();
            if (selfIndex >= 4)
            {
                if (i == 4)
                {
                    ranks[i].icon.spriteName = "PVPtopuser";
                    ranks[i].indexLabel.text = (selfIndex+1).ToString();
                    ranks[i].countLabel.color = Color.yellow;
                }
                else
                {
                    ranks[i].icon.spriteName = "PVPtopother";
                    ranks[i].indexLabel.text = (i+1).ToString();
                    ranks[i].countLabel.color = Color.white;
                }
            }
            else
            {
                if (i == selfIndex)
                {
                    ranks[i].icon.spriteName = "PVPtopuser";
                    ranks[i].countLabel.color = Color.yellow;
                }
                else
                {
                    ranks[i].icon.spriteName = "PVPtopother";
                    ranks[i].countLabel.color = Color.white;
                }

                ranks[i].indexLabel.text = (i + 1).ToString();
            }
        }
    }
    #region 鱼潮
    public void InFishTide()
    {
        waitFishTede = true;

        fishTideTag.spriteName = "fishtide-02";
        // MakePixelPerfect resizes the sprite widget to the new sprite's native size.
        fishTideTag.MakePixelPerfect();

        fishTideTag.gameObject.SetActive(true);
        fishTideTimeLabel.gameObject.SetActive(true);
    }

    public void OutFishTide()
    {
        waitFishTede = false;
        fishTideTag.gameObject.SetActive(false);
        fishTideTimeLabel.gameObject.SetActive(false);

        // The tide effect plays on leaving as well as on arrival.
        fishTideEffect.Play();
    }

    //到达鱼潮的时候那个特效和UI
    public void FishTideCome()
    {
        // The arrival banner shows without its countdown, and hideFishTideCome clears the tag and
        // label four seconds later.
        SoundManager.getInstance().PlayWarningSound();
        
        fishTideTag.spriteName = "fishtide-01";
        fishTideTag.MakePixelPerfect();

        fishTideTag.gameObject.SetActive(true);
        fishTideTimeLabel.gameObject.SetActive(false);

        fishTideEffect.Play();

        StartCoroutine(hideFishTideCome());
    }

    IEnumerator hideFishTideCome()
    {
        yield return new WaitForSeconds(4);
        fishTideTag.gameObject.SetActive(false);
        fishTideTimeLabel.gameObject.SetActive(false);
    }

    #endregion

    //boss出现
    public void BossComing(int type = 0)
    {
        // Type 0 shows the JL banner and hides LK. Type 1 shows LK only when JL is not already
        // active. Type 100 shows the siren once. Any other type does nothing. Every shown banner
        // starts its own five-second hide, and each hide clears all three banners.
        switch (type)
        {
            case 0:
                //活动
                if(LKComming!=null)
                    LKComming.SetActive(false);
                if(JLComming!=null)
                    JLComming.SetActive(true);
                StartCoroutine(hideBossComing());
                break;
            case 1:
                //非活动
                if (!JLComming.activeSelf)
                {
                    LKComming.SetActive(true);
                }
                StartCoroutine(hideBossComing());
                break;
            case 100:
                //海妖
                if (sirenHasComming)
                    return;
                sirenHasComming = true;
                HYBossComming.SetActive(true);
                StartCoroutine(hideBossComing());
                break;
        }
    }
    IEnumerator hideBossComing()
    {
        yield return new WaitForSeconds(5);
        if(JLComming != null)
            JLComming.SetActive(false);
        if(LKComming != null)
            LKComming.SetActive(false);
        HYBossComming.SetActive(false);
    }
    public void OnPKSceneStart()
    {
        // After three seconds, hidePKCountDown removes the countdown and the wait holder, then
        // turns each battery's own fish on.
        pkCountDown.SetActive(true);    
        SoundManager.getInstance().PlayWarningSound();

        StartCoroutine(hidePKCountDown());
    }
    IEnumerator hidePKCountDown()
    {
        yield return new WaitForSeconds(3);
        pkCountDown.SetActive(false);
        waitPKStartHolder.SetActive(false);

        foreach (BatteryControl battery in batterys)
        {
            battery.pkStateControl.setSelfFishActive(true);
        }
    }

    //弹出菜单的时候的提示的调整
    public void checkUpgradeTip()
    {
        if (GameCenter.NowBranchSetting.type == BranchIdentifier.Sollaren)
        {
            // The holder's x sign picks the badge spot: a negative x such as -1 uses the first
            // position, and any other x uses the second.
            notifyTriple.transform.localPosition = menuHolder.transform.localPosition.x < 0 ? new Vector3(0, -182) : new Vector3(-75, 190);
        }
        else
        {
            notifyBatteryUpgrade.transform.localPosition = menuHolder.transform.localPosition.x < 0 ? new Vector3(0, -229) : new Vector3(-75, 135);
        }
    }

    public void GotoLobby()
    {
        GameCenter.GotoLobbyScene(null);
    }

    public void UpdateLotteryButton(bool canOpen, int value, int limit)
    {
        // The hit bar clamps value to limit, so value 130 with limit 100 shows a full bar and
        // "100/100".
        buttonCheck.SetActive(canOpen == false);
        buttonOpen.SetActive(canOpen);

        float v = value;
        float l = limit;

        if (value > limit)
        {
            v = l;
        }
        hitProgress.value = v / l;
        hitProgressLabel.text = v.ToString("f0") + "/" + l.ToString("f0");

        scoreProgressLabel.text = GameCenter.NowUser.LotteryFishHitPrize.ToString();

        // An open lucky-draw window is refreshed so it matches the new totals.
        if (gameWindowControl.windowLuckyDraw.gameObject.activeSelf)
        {
            gameWindowControl.windowLuckyDraw.ShowLuckDraw();
        }

        // Tiers are scanned from the last one down, and the first with poolSize at or below the
        // prize wins. With pool sizes 100, 400 and 1000 and a prize of 500, i is 1, that tier's
        // name is shown, and progress is measured against index 2. Below every tier, the default
        // label and index 1 are used.
        for (int i = GameCenter.GD.lotteryInfoes.Count - 1; i >= 0; i--)
        {
            if (GameCenter.NowUser.LotteryFishHitPrize >= GameCenter.GD.lotteryInfoes[i].poolSize)
            {
                lotteryLabel.text = GameCenter.GD.lotteryInfoes[i].name;
                UpdateScoreProgress(i + 1);

                return;
            }
        }

        lotteryLabel.text = "击杀奖金鱼";
        UpdateScoreProgress(1);
    }

    public void UpdateScoreProgress(int index)
    {
        var next = GameCenter.GD.GetLotteryInfoByIndex(index);

        float now = GameCenter.NowUser.LotteryFishHitPrize;
        float limit = next.poolSize;

        // The ratio is not clamped here, unlike the hit bar.
        scoreProgress.value = now / limit;
    }

    public void LotteryResult(IdWithCount iwc)
    {
        gameWindowControl.openWindowResult(iwc);
    }

    //设置后台发过来的在线领取包像信息
    public void SetOnlinePrize(OnlinePrizeStatus prizeStatus, System.DateTime time, int coin = 0)
    {
        // Online rewards and red-packet updates are ignored entirely on the Sollaren branch.
        if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
        {
            return;
        }
        // GameCenter.onUserGetOnlinePrize is handed over as the callback for when the reward is
        // collected.
        onlineReward.SetData(prizeStatus, time, coin, GameCenter.onUserGetOnlinePrize);
    }

    //设置贿赂能量时时钱后台传过来的红包数据
    public void SetBriberyPrize(OnlinePrizeStatus status, int bullet, int target, System.DateTime date)
    {
        // The same Sollaren gate as in SetOnlinePrize applies to the red-packet updates.
        if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
        {
            return;
        }
        redpacketControl.SetBriberyPrize(status, bullet, target, date);
    }

    //当用户发送了炮弹的时候调用
    public void SetBriberyPrizeProgress(int progress, int target)
    {
        if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
        {
            return;
        }
        redpacketControl.SetBriberyPrizeProgress(progress, target);
    }

    public void HideAllUserCard(GameObject go)
    {
        // Each battery's card and attribute panel is closed, then the full-screen collider that
        // caught this click is turned off so it stops blocking input.
        foreach (var item in batterys)
        {
            item.HideUserCard();
            item.pkStateControl.attribute.SetAttributeActive(false);
        }
        cardBackCollider.SetActive(false);

        //点击之后亲友也关闭
        GameCenter.FC.OnClick();
    }

    //获得救济金后的回调
    public void GetHelpCoinResult(int coin)
    {
        // The helper coin is shown through the shared item-gain effect as a single "COIN" entry.
        IdWithCount iwc = new IdWithCount("COIN", coin);
        IdWithCount[] toShow = { iwc };

        GameCenter.WINDOW.getItemControl.ShowEffect(toShow, null);
    }

    public void GetHelpCoinResultTest()
    {
        // Unity's integer Random.Range excludes its maximum, so the shown amount is between 1 and
        // 9998.
        IdWithCount iwc = new IdWithCount("COIN", Random.Range(1, 9999));
        IdWithCount[] toShow = { iwc };

        GameCenter.WINDOW.getItemControl.ShowEffect(toShow, null);
    }

    //当用户PK结束的时候调用
    public void OnUserPKEnd()
    {
        // The lobby music starts before EndPKRoute hands control back.
        SoundManager.getInstance().PlayLobbyBGM();

        GameCenter.EndPKRoute();
    }

    public void OnPKEndResult(PKPrizeInfo[] infos)
    {
        // The rank panel is opened before its items are filled.
        pkRankControl.openPKRank();
        pkRankControl.UpdatePKRankItem(infos);
    }

    //PK结束之后弹定眼娃娃
    public void OnPKEndResultFlag(bool showDial = false, DailyDialItemInfo[] dialItemList = null, string dialTargetId = null, bool showJP = true)
    {
        jackPotControl.ShowPanel(showDial, dialItemList, dialTargetId, showJP);
    }

    public void ShowJackPotNotice()
    {
        jackPotNoticeHolder.SetActive(true);
        StartCoroutine(hideJackPotNotice());
    }

    IEnumerator hideJackPotNotice()
    {
        yield return new WaitForSeconds(2);
        jackPotNoticeHolder.SetActive(false);
    }

    public void OnCloseJackPot()
    {
        jackPotControl.onCloseClick();
    }

    public void SetBossEffect(bool on)
    {
        bossEffect.SetActive(on);
    }

    public void ShowDragonDeadEffect(int registIndex, int coin, IdWithCount[] items)
    {
        // Only the first item whose id is a torpedo is passed on; when none matches, torpedoId
        // stays null. A torpedo's kill (FishManager.KillTorpedoFishes) has no items (null).
        string torpedoId = null;
        string[] torpedos = { "TORPEDO_1", "TORPEDO_2", "TORPEDO_3"
                           ,"TORPEDO_4", "TORPEDO_5", "TORPEDO_6"};

        if (items != null && items.Length > 0)
        {
            foreach (var item in items)
            {
                // A non-negative index from Zalretec.Base.GetArrayIndex is treated as a match in
                // the torpedo list.
                if (Zalretec.Base.GetArrayIndex(torpedos, item.id) >= 0)
                {
                    torpedoId = item.id;
                    break;
                }

            }
        }

        // registIndex selects the battery whose displayed name label is passed to the dragon
        // effect.
        ddcontrol.ShowEffect(batterys[registIndex].nameLabel.text, coin, torpedoId);
    }

    public void ShowGoldFishDeadEffect(int coin, string fishId, string torpedoId, int ratio)
    {
        gfcontrol.ShowEffect(coin, fishId, torpedoId, ratio);
    }

    //显示额物品获得界面
    public void ShowGetFryEffect(int deskIndex, string id)
    {
        // Calls made while the item animation is still visible are dropped, so a second item
        // within five seconds is not shown.
        if (getFryAnimator.gameObject.activeSelf)
        {
            return;
        }
        getFryAnimator.gameObject.SetActive(true);
        getFryItemSp.spriteName = GameCenter.GD.GetItemInfo(id).icon;
        getFryItemSp.MakePixelPerfect();
        // deskIndex 0 plays the left animation and any other value plays the right; both bools are
        // set so only one is ever true.
        if (deskIndex == 0)
        {
            getFryAnimator.SetBool("isLeft", true);
            getFryAnimator.SetBool("isRight", false);
        }
        else
        {
            getFryAnimator.SetBool("isRight", true);
            getFryAnimator.SetBool("isLeft", false);
        }

        // The coroutine is started by name so the by-name StopCoroutine can cancel a pending hide.
        StopCoroutine("hideGetFryEffect");
        StartCoroutine("hideGetFryEffect");
    }

    IEnumerator hideGetFryEffect()
    {
        yield return new WaitForSeconds(5f);
        getFryAnimator.gameObject.SetActive(false);
    }

    //用来更新玩家附身的技能信息
    public void UserOnPKUpdatePKSkill(PKSkillInfo[] infos)
    {
        // A non-empty array fills the first slots up to the shorter of the two lengths, extra
        // infos are ignored, and slots past the infos count keep their old state. An empty array
        // hides every skill slot.
        if (infos.Length > 0)
        {
            for (int i = 0; i < infos.Length; i++)
            {
                if (i < pkSkills.Length)
                {
                    pkSkills[i].gameObject.SetActive(true);
                    pkSkills[i].SetPKSkill(infos[i]);
                }
                else
                {
                    break;
                }

            }
        }
        else
        {
            foreach (var item in pkSkills)
            {
                item.HidePKSkill();
            }
        }
    }

    //pvp开放时间 服务器应该是分发数组（早中下）
    public void SetPVPOpenTime(string[] _times)
    {
        // Each label takes the string at the same index, so _times must be at least as long as
        // ruleTimeLabels.
        for (int i = 0; i < ruleTimeLabels.Length; i++)
        {
            ruleTimeLabels[i].text = _times[i];
        }
    }

    public void ShowFirstGetTicket(string itemId)
    {
        firstGetTicketHolder.SetActive(true);
        firstGetTicketIcon.spriteName = GameCenter.GD.GetItemIcon(itemId);
        firstGetTicketIcon.MakePixelPerfect();
    }

    public void CloseFirstGetTicket()
    {
        firstGetTicketHolder.SetActive(false);
    }

    public void ShowJackPotRule()
    {
        jackPotRule.SetActive(true);
    }

    public void CloseJackPotRule()
    {
        jackPotRule.SetActive(false);
    }

    public void OnAlertStart()
    {
        GameCenter.WINDOW.OnAlertStart();
    }

    public void OnAlertEnd()
    {
        GameCenter.WINDOW.OnAlertEnd();
    }

    public void OpenBuyuHelper()
    {
        GameCenter.GotoBCY();
    }
}
