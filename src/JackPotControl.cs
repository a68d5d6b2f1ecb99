/*
 * Runs a jackpot screen in two stages: a prize dial that spins to a chosen entry, and a three-reel
 * slot "run panel" with a pull lever. ShowPanel stores its arguments and then either fills the
 * dial and spins it (ShowPanel1 → ShowTurnTableContent → RunJackPotTurnTable → showReward) or
 * opens the run panel directly. The reel outcome is set before the pull: InitStatus picks the reel
 * icon indices and a losing end action, and InitItemIwc installs a winning one. StartJackPot then
 * starts the reels 0.3 s apart. RunStatus gates the reels (0 ready, 1 running, 2 finished), and
 * only ResetJackPotRunPanel returns it to 0.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class JackPotControl : MonoBehaviour {
    public UIPanel win;
    public GameObject fail;
    public UISprite sprite;
    public UIPanel ScrollPanl1;
    public UIPanel ScrollPanl2;
    public UIPanel ScrollPanl3;
    public UIPanel RunPanel;
    /// <summary>
    /// Reel state: 0 lets runIcon start, 1 while reels spin, 2 once an end action or onCloseClick
    /// has run.
    /// </summary>
    public int RunStatus;
    public UILabel label;
    private LotteryItemManager IconItem1;
    private LotteryItemManager IconItem2;
    private LotteryItemManager IconItem3;
    private BoxCollider RunIconCollider;
    private BoxCollider WinCollider;
    public string Coin;
    public GameObject EffJack;

    public UIItem item;
    public UIProgressBar progressbar;
    public UIPanel RulePanel;
    public string BingoStatus = "10";
    public ParticleSystem BingoEffect;
    public UILabel[] ruleTimeLabels;

    /// <summary>
    /// Count of flying coins still to spawn; ShowGetItemEffect overwrites it with the reward count
    /// divided by 10,000.
    /// </summary>
    private int MoveTimes = 20;
    public float waittime = 3;
    private float MoveDuration = 0.3f;
    public GameObject JackPotGetItem;
    public UISprite GetItemIcon;
    public UILabel LabelCount;
    public UIPanel GetItemPanel;
    public UISprite GetItemSprite;
    public GameObject MoveObj;
    private BoxCollider GetItemPanelCollider;

    public GameObject JackPotTurntablePanel;
    public GameObject WinEffect;

    public GameObject JackPotTurntable;
    public int RotateNum = 1;
    public UITurntableItem[] tableItems;
    public bool IsRotate = false;
    private DailyDialItemInfo[] TurnTableItemInfoList;
    private bool IsOpenJP = false;
    IdWithCount[] items;
    private bool isShowGetCoin = false;
    public int StopDistance = 0;

    void Start() {
        // Each scroll panel must carry a LotteryItemManager, because every later reel call goes
        // through these three references.
        IconItem1 = ScrollPanl1.transform.GetComponent<LotteryItemManager>();
        IconItem2 = ScrollPanl2.transform.GetComponent<LotteryItemManager>();
        IconItem3 = ScrollPanl3.transform.GetComponent<LotteryItemManager>();

        ResetJackPotRunPanel();
        // Chains the stop flags: when reel 1's callback runs it flags reel 2 to stop, and reel 2's
        // callback flags reel 3, so the reels are flagged in order 1, 2, 3.
        IconItem1.setcallback(() => { IconItem2.IsStop = true; });
        IconItem2.setcallback(() => { IconItem3.IsStop = true; });

        label.text = GameCenter.NowPKPrizePool.ToString();

        // Rule time labels are filled from the PVP game linked to the SPECIALTIME sign-up.
        var info = GameCenter.GD.GetPvpSignUpInfo (PVPSignUpType.SPECIALTIME);
        var pvpInfo = GameCenter.GD.GetPvpGameInfo (info.gameInfoId);
        SetPVPOpenTime(pvpInfo.time);
    }

    #region 重置JP
    public void ResetJackPotRunPanel() {
        fail.SetActive(false);
        IconItem1.ResetSelf();
        IconItem2.ResetSelf();
        IconItem3.ResetSelf();
        // Random.Range with int arguments excludes the max, so each offset is one of 0, 300, 600
        // or 900.
        int index1 = Random.Range(0, 4) * 300;
        int index2 = Random.Range(0, 4) * 300;
        int index3 = 0;
        // Forces reel 3 to differ from both other reels. For example, with index1 = 0 and index2 =
        // 300, the loop repeats until it draws 600 or 900; if neither of the first two is 0,
        // index3 keeps its starting 0.
        while (index3 == index2 || index3 == index1) {
            index3 = Random.Range(0, 4) * 300;
        }
        ScrollPanl1.gameObject.transform.localPosition = new Vector3(0, index1, 0);
        // The clip offset is set to the negative of the position, so the visible window stays put
        // while the strip content moves.
        ScrollPanl1.clipOffset = new Vector2(0, -index1);
        ScrollPanl2.gameObject.transform.localPosition = new Vector3(0, index2, 0);
        ScrollPanl2.clipOffset = new Vector2(0, -index2);
        ScrollPanl3.gameObject.transform.localPosition = new Vector3(0, index3, 0);
        ScrollPanl3.clipOffset = new Vector2(0, -index3);

        // Removes the TweenPosition that PullLottery and toInit leave on the lever sprite.
        Destroy(sprite.GetComponent<TweenPosition>());
        // Back to 0 so runIcon will accept the next pull.
        RunStatus = 0;
    }

    #endregion

    #region 设置规则里时间
    public void SetPVPOpenTime(string[] _times) {
        // _times needs at least as many entries as there are rule labels.
        for (int i = 0; i < ruleTimeLabels.Length; i++) {
            ruleTimeLabels[i].text = _times[i];
        }
    }
    #endregion


    #region 收集界面
    public void onCloseClick() {
        // Marks the reels finished, but ResetJackPotRunPanel then sets RunStatus back to 0. The
        // dial root is hidden as well.
        RunStatus = 2;
        if (RunStatus == 2) {
            ResetJackPotRunPanel();
            RunPanel.gameObject.SetActive(false);

            this.turntable.SetActive(false);
            SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
        }
    }

    #endregion

    #region 抽奖盘
    private bool _showDial;
    private DailyDialItemInfo[] _dialItemList;
    private string _dialTargetId;
    private bool _showJP;
    /// <summary>
    /// Nothing is shown unless both the item list and the target id are non-null; with showDial
    /// false, the run panel opens without a spin.
    /// </summary>
    public void ShowPanel(bool showDial, DailyDialItemInfo[] dialItemList,string dialTargetId,bool showJP) {
        _showDial = showDial;
        _dialItemList = dialItemList;
        _dialTargetId = dialTargetId;
        _showJP = showJP;

        if (_dialItemList != null && _dialTargetId != null) {
            if (_showDial) {
                JackPotTurntablePanel.gameObject.SetActive (true);
                if (GameCenter.NowSceneInfo.isPKScene) {
                    this.rankEffect.SetActive (true);
                    this.dialTitleHolder.SetActive (false);
                    // The rank sprite name is built from the player's PK index, e.g. index 3 gives
                    // "PKrank_03".
                    this.rankIndex.spriteName = "PKrank_0" + GameCenter.NowFireStatus.nowUserPKIndex;
                } else {
                    this.rankEffect.SetActive (false);
                    this.dialTitleHolder.SetActive (true);
                }
                ShowPanel1 ();
            } else {
                ShowRunPanel ();
            }
        }
    }
    public GameObject rankEffect;
    public GameObject dialTitleHolder;

    public GameObject turntable;
    public UISprite rankIndex;
    public void ShowPanel1()
    {
        if (_showDial && _dialItemList != null && _dialTargetId != null) {
            TurnTableItemInfoList = _dialItemList;
            isShowGetCoin = false;
            // Finds the entry whose id matches the target; items is allocated on a match but
            // filled only when that entry is a COIN reward, which is also what makes showReward
            // show the coin effect.
            for (int i = 0; i < TurnTableItemInfoList.Length; i++) {
                if (TurnTableItemInfoList [i].id == _dialTargetId) {
                    items = new IdWithCount[1];
                    // isShowGetCoin is set to true here for a coin result and cleared at the
                    // start of each spin.
                    if (TurnTableItemInfoList [i].id == _dialTargetId && TurnTableItemInfoList [i].itemId == "COIN") {
                        isShowGetCoin = true;
                        items [0].id = TurnTableItemInfoList [i].itemId;
                        items [0].count = TurnTableItemInfoList [i].count;
                    }
                    RotateNum = i;
                    StopDistance = i * 60;
                }
            }
            // Decides whether the run panel opens after the dial finishes.
            IsOpenJP = _showJP;
            turntable.gameObject.SetActive(true);
            // Zeroing the rotation makes the DORotate target in RunJackPotTurnTable an absolute
            // angle.
            JackPotTurntable.transform.localEulerAngles = Vector3.zero;
            StartCoroutine(ShowTurnTableContent());
        }
        else if(!_showDial && _showJP){
            ShowRunPanel();
        }
    }

    /// <summary>
    /// Reveals the dial slots 0.35 s apart, each scaling up from a tenth of its size; slot i reads
    /// TurnTableItemInfoList[i], so the list must be at least as long as tableItems. The spin
    /// starts 0.5 s after the last slot.
    /// </summary>
    IEnumerator ShowTurnTableContent() {
        for (int i = 0; i < tableItems.Length; i++) {
            yield return new WaitForSeconds(0.35f);
            tableItems[i].gameObject.SetActive(true);
            tableItems[i].transform.localScale = Vector3.one;
            tableItems[i].UpDataItemInfo(TurnTableItemInfoList[i],true);
            iTween.ScaleFrom(tableItems[i].gameObject, iTween.Hash("scale", Vector3.one / 10,"time",0.35f));
        }
        yield return new WaitForSeconds(0.5f);
        RunJackPotTurnTable();
    }

    public void RunJackPotTurnTable() {
        IsRotate = true;

        var iDx = getPrizeIndex(_dialTargetId);
        // -1800 is five full turns, then 60 degrees per slot back; for iDx = 2 the target is
        // -1680. FastBeyond360 keeps the full turns, and the 5 s duration matches the first wait
        // in showReward.
        JackPotTurntable.transform.DORotate(new Vector3(0, 0, -1800 + 60 * iDx), 5.0f, RotateMode.FastBeyond360).SetEase(Ease.InOutCirc);
        iTween.ShakePosition(JackPotTurntable, new Vector3(0.01f,0.01f,0), 4);
        StartCoroutine(showReward());
    }
    IEnumerator showReward() {
        // Waits out the 5 s rotation before showing the win effect.
        yield return new WaitForSeconds(5f);
        WinEffect.SetActive(true);
        yield return new WaitForSeconds(2.5f);

        // Unless a coin result waits for its display, the dial panel closes at once; a JP result
        // then shows the run panel.
        if (isShowGetCoin && IsOpenJP == false) {
            ShowGetCoin();
            yield return new WaitForSeconds(4.3f);
            CloseJackPotTurntablePanel();
            IsRotate = false;
        } else {
            CloseJackPotTurntablePanel();
            IsRotate = false;
            if (IsOpenJP) ShowRunPanel();
        }
    }

    /// <summary>
    /// Returns the position of the first entry with the given id; if no entry matches, the index
    /// stops at the last slot, e.g. 5 for six entries.
    /// </summary>
    int getPrizeIndex(string id) {
        int index = 0;
        foreach (var iter in _dialItemList) {
            if (iter.id == id) {
                break;
            }
            index = Mathf.Min (index + 1, _dialItemList.Length - 1);
        }
        return index;
    }

    #endregion

    #region  显示JackPot界面
    public void ShowRunPanel() {
        this.RunPanel.gameObject.SetActive(true);
    }

    public void StartJackPot() {
        runIcon();
    }
    //初始化一共几个图片
    public void InitStatus(string status) {
        BingoStatus = status;
        if (BingoStatus == "0") {
            setIconIndex(1, 1, 1);
        } else {
            // Random.Range(1, 25) yields 1..24, and ReRandomIndex keeps only 2..5, so index1 is
            // usually 1. index3 is redrawn from 1..4 until it differs from both other reels.
            int index1 = ReRandomIndex(Random.Range(1, 25));
            int index2 = ReRandomIndex(Random.Range(1, 20));
            int index3 = 1;
            while (index1 == index3 || index2 == index3) {
                index3 = Random.Range(1, 5);
            }
            setIconIndex(index1, index2, index3);
            IconItem3.setEndAction(() => {
                RunStatus = 2;
                Showfail();
            });
        }
    }

    /// <summary>
    /// Maps 1 and anything above 5 to 1 and keeps 2..5, e.g. 7 → 1 and 4 → 4.
    /// </summary>
    private int ReRandomIndex(int index) {
        int moth = 1;
        if (index > 5 || index == moth) {
            return moth;
        } else 
            return index;
    }

    /// <summary>
    /// Installs the winning end action on the last reel so ShowWin receives this reward once reel 3
    /// finishes.
    /// </summary>
    public void InitItemIwc(IdWithCount iwc) {
        IconItem3.setEndAction(() => {
            RunStatus = 2;
            ShowWin(iwc);
        });
    }

    public void setIconIndex(int index1, int index2, int index3) {
        IconItem1.IconIndex = index1;
        IconItem2.IconIndex = index2;
        IconItem3.IconIndex = index3;
    }

    void Update() {
        // While the run panel is visible, the item slot and progress bar are refreshed every frame
        // from GameCenter's jackpot values.
        if (RunPanel.gameObject.activeSelf) {
            item.UpdateItem(GameCenter.jackPotItem);
            progressbar.value = GameCenter.jackPotprogress;
        }
    }
    #endregion

    #region 抽奖盘显示和隐藏
    void ShowGetCoin() {
        // Shows the coin reward that ShowPanel1 stored in items.
        GameCenter.WINDOW.getItemControl.ShowEffect (items, null);
    }

    void CloseJackPotTurntablePanel() {
        WinEffect.SetActive(false);
        for (int i = 0; i < tableItems.Length; i++) {
            tableItems[i].gameObject.SetActive(false);
        }
        JackPotTurntablePanel.gameObject.SetActive(false);
    }
    #endregion

    #region 得奖界面

    /// <summary>
    /// Clicking the win panel's collider runs CloseWin; the coin animation starts before the panel
    /// is activated.
    /// </summary>
    public void ShowWin(IdWithCount iwc) {
        EffJack.SetActive(true);
        WinCollider = win.gameObject.GetComponent<BoxCollider>();
        UIEventListener.Get(WinCollider.gameObject).onClick = CloseWin;
        Debug.Log("ShowGetItemEffect");
        ShowGetItemEffect(iwc);
        win.gameObject.SetActive(true);
        BingoEffect.Play();
        SoundManager.getInstance().PlayJackPotSoundEffect(true);

        SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
    }

    public void ShowGetItemEffect(IdWithCount iwc) {
        // One flying coin is spawned for each 10,000 of count, the unit the label shows. This
        // starts after waittime seconds, then repeats every MoveDuration seconds.
        MoveTimes = iwc.count/10000;
        // Integer division drops the remainder, e.g. count 35000 shows "x 3万" and spawns three
        // coins.
        LabelCount.text = "x " + (iwc.count/10000).ToString()+"万";
        GetItemIcon.spriteName = GameCenter.GD.GetItemIcon(iwc.id);
        GetItemIcon.MakePixelPerfect();
        JackPotGetItem.gameObject.SetActive(true);
        iTween.ScaleFrom(GetItemPanel.gameObject, iTween.Hash("scale", Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
        StartCoroutine(CloseGetItemPanel());
        // The first coin spawns after waittime seconds, then another every MoveDuration seconds.
        InvokeRepeating("CreateObjectMove", waittime, MoveDuration);
    }


    public void CreateObjectMove()
    {
        // With no coins left, the repeat is cancelled and the panel closes 2 s later.
        if (MoveTimes < 1){
            CancelInvoke("CreateObjectMove");
            Invoke("closeGetItemPanelDelayed", 2);
            return;
        }
        MoveTimes--;
        SoundManager.getInstance().PlayJackPotReward();
        GameObject mObj = (GameObject)Instantiate(MoveObj.gameObject);
        mObj.transform.parent = GetItemPanel.transform;
        mObj.transform.position = GetItemIcon.transform.position;
        mObj.transform.localScale = GetItemIcon.transform.localScale;
        // Each coin tweens to a fixed point and is destroyed after the same MoveDuration.
        TweenPosition.Begin(mObj, MoveDuration, new Vector3(850, -430, 0));
        StartCoroutine(DestroyObj(mObj));
    }

    /// <summary>
    /// The GameObject parameter lets this method be assigned to UIEventListener's onClick; it is
    /// not read.
    /// </summary>
    void closeGetItemPanel(GameObject go) {
        win.gameObject.SetActive(false);
        JackPotGetItem.gameObject.SetActive(false);
    }

    private void closeGetItemPanelDelayed() {
        closeGetItemPanel(null);
    }

    IEnumerator DestroyObj(GameObject obj) {
        yield return new WaitForSeconds(MoveDuration);
        Destroy(obj);
    }

    /// <summary>
    /// The get-item panel only becomes click-to-close 2 s after it opens.
    /// </summary>
    IEnumerator CloseGetItemPanel() {
        yield return new WaitForSeconds(2f);
        GetItemPanelCollider = GetItemPanel.gameObject.GetComponent<BoxCollider>();
        UIEventListener.Get(GetItemPanelCollider.gameObject).onClick = closeGetItemPanel;
    }

    private void Showfail() {
        fail.SetActive(true);
        SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
    }

    private void CloseWin(GameObject go) {
        // Calls GameCenter.TIMER.getPrizePool before hiding the win panel and stopping its sounds.
        GameCenter.TIMER.getPrizePool();
        win.gameObject.SetActive(false);
        SoundManager.getInstance().StopPlayJackPotHanbiSoundEffect();
        SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
    }
    #endregion

    #region 拉杆动画

    private void PullLottery() {
        // Lever animation: the sprite snaps to zero over 0.15 s, and toInit then returns it to (0,
        // 100, 0) over 0.6 s.
        TweenPosition.Begin(sprite.gameObject, 0.15f, Vector3.zero);
        Invoke("toInit", 0.15f);
        SoundManager.getInstance().PlayJackPotBingoSoundEffect(true);
    }

    void toInit() {
        TweenPosition.Begin(sprite.gameObject, 0.6f, new Vector3(0, 100, 0));
    }

    void runIcon() {
        // Ignores pulls unless the reels are ready; this is the only place RunStatus becomes 1.
        if (RunStatus == 0) {
            RunStatus = 1;
            PullLottery();
            // If any reel has no icon index yet, all three fall back to 2, 3 and 4.
            if (IconItem1.IconIndex == 0 || IconItem2.IconIndex == 0 || IconItem3.IconIndex == 0) {
                IconItem1.IconIndex = 2;
                IconItem2.IconIndex = 3;
                IconItem3.IconIndex = 4;
            }
            runIcon1();
        }
    }

    private void runIcon1() {
        // Only reel 1 gets IsStop directly; reels 2 and 3 get it through the callbacks set in
        // Start.
        IconItem1.status = 1;
        IconItem1.IsStop = true;
        Invoke("runIcon2", 0.3f);
    }

    private void runIcon2() {
        IconItem2.status = 1;
        Invoke("runIcon3", 0.3f);
    }

    private void runIcon3() {
        IconItem3.status = 1;
    }
    #endregion

    #region 规则面板
    public void showRule()
    {
        // Opens the rules panel whose time labels SetPVPOpenTime filled.
        this.RulePanel.gameObject.SetActive(true);
    }
    public void closeRule()
    {
        this.RulePanel.gameObject.SetActive(false);
    }
    #endregion
}
