/*
 * Runs the slot-machine betting mini game scene. Public ravine* methods receive round states,
 * results, prizes and bets, and Update copies the post client's coin, countdown and banker values
 * to labels every frame once ravineInitDone has set isInit. During BetState it spawns random grey
 * torpedo sprites as background bets and animates the user's own bets; PlayState spins the three
 * reels to indices set by ravineOpenResult; ravineUserPrize fills and opens the result panel;
 * ClenState closes it and resets the bet table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmallGameSlotMachines1Control : MonoBehaviour
{
    public PostOfficeClientForRavine post;   
    public SmallGameSlotMachinesRecordControl fishRecordControl;
    public SmallGameSlotMachinesBetTypeSeletor[] betTypeSeletorList;

    public SmallGameSlotMachinesLottery IconItem0;
    public SmallGameSlotMachinesLottery IconItem1;
    public SmallGameSlotMachinesLottery IconItem2;

    //service推送的本期开奖结果
    public SmallGameRavineResult nowPublicResult;
    //service推送的本人中奖结果
    private SmallGameRavinePrize UserPrize;


    //各个按钮类型与对应分值
    private Dictionary<int, int> slotBetTypeCostList;
    //保存整局押注的结果
    public Dictionary<string, int> slotBetPostionList;


    public bool isInit = false;
    public bool isUserCanBet = false;

    /// <summary>
    /// Bounds in seconds of the random pause between two background bets.
    /// </summary>
    public float autoBetDelayTimeMin = 0.01f;
    public float autoBetDelayTimeMax = 0.15f;
    private float bottomMenuHeight = -875;
    public float autoBetFlyTime = 0.2f;
    public float waitToShowReultDuration = 1;
    /// <summary>
    /// Reel indices 1 to 6 from getIconIndex, set by ravineOpenResult and read by startRun.
    /// </summary>
    public int iconIndex0 = 0;
    public int iconIndex1 = 0;
    public int iconIndex2 = 0;
    /// <summary>
    /// Height above its landing point at which a background torpedo spawns before falling.
    /// </summary>
    public float torpedoMoveHeight = 200;
    //场景文本显示
    //场景倒计时
    public UILabel timeLabel;
    //场景用提示
    public UILabel timeTip;
    //用户金币
    public UILabel userCoin;
    //用户姓名
    public UILabel userName;
    public int test1 = 160000;

    //飞弹位置
    public UIPanel torpedoPanel;

    /// <summary>
    /// Every spawned torpedo clone, destroyed when the next BetState begins.
    /// </summary>
    public List<UISprite> torpedoSpriteListPool = new List<UISprite>();
    //  结果光圈
    public UISprite[] resultHalo;
    //  获得分数
    public UILabel resultBetCoin;
    //  赠送分数
    public UILabel resultSWCoin;

    //  结算面板
    public UIPanel resultPanel;
    public GameObject viewNormarlEffect;
    public GameObject viewDoubleEffect;
    public GameObject resultNormarlEffect;
    public GameObject resultDoubleEffect;
    public GameObject resultDoubleTite;
    public GameObject sorryTip;

    public GameObject scorllView0;
    public GameObject scorllView1;
    public GameObject scorllView2;
    public GameObject[] effectList;
    //结果图片装载器
    public UISprite[] resultSpList;
    //可用魚雷图片装载器
    public UISprite[] torpedoSpriteList;
    //  倍数图片
    public UISprite resultMultipleSp;
    public GameObject resultMultipleDouble;

    public GameObject[] resultList;

    //  庄赠送分数
    public UILabel resultSystemSWCoin;

    public UIButton bankerBtn;
    public UILabel backerLabel;
    public GameObject loading;


    void Start()
    {
        SoundManager.getInstance ().isGame1BGM = true;
        SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
        SoundManager.getInstance ().PlayMiniGameBGM ();
        // Fills the cost table for bet types 1 to 6, resets the bet table and marks the bet
        // buttons available with the post client's current bet value, so post must be assigned
        // before Start.
        slotBetTypeCostList = new Dictionary<int, int> ();
        slotBetTypeCostList.Add (1, 20000);
        slotBetTypeCostList.Add (2, 100000);
        slotBetTypeCostList.Add (3, 500000);
        slotBetTypeCostList.Add (4, 1000000);
        slotBetTypeCostList.Add (5, 2000000);
        slotBetTypeCostList.Add (6, 4000000);

        onResetUserBetList ();
        setBetButtonstate (true, post.nowUserSelectedBetValue);

    }

    void onResetUserBetList()
    {
        // Builds a new dictionary rather than clearing the old one, with all six FISH keys at 0.
        slotBetPostionList = new Dictionary<string, int> ();
        slotBetPostionList.Add ("FISH_1", 0);
        slotBetPostionList.Add ("FISH_2", 0);
        slotBetPostionList.Add ("FISH_3", 0);
        slotBetPostionList.Add ("FISH_4", 0);
        slotBetPostionList.Add ("FISH_5", 0);
        slotBetPostionList.Add ("FISH_6", 0);
    }

    public void setBetButtonstate(bool type,int index_type)
    {
        foreach (SmallGameSlotMachinesBetTypeSeletor seletor in betTypeSeletorList) {
            seletor.setAvailable (type, index_type);
        }
    }

    void Update()
    {
        // Nothing is copied to the labels until ravineInitDone sets isInit.
        if (isInit) {
            userCoin.text = GameCenter.NowUser.coin.ToString();
            timeLabel.text = post.nowStateTimeLeft.ToString ();

            // All four button sprites get the same name, so the banker button looks the same in
            // every state; the name depends on whether the post client's banker text equals this
            // literal.
            if (post.nowBankerBtnText == "下庄") {
                bankerBtn.hoverSprite = "ButtonStake_08";
            } else {
                bankerBtn.hoverSprite = "ButtonStake_07";
            }
            bankerBtn.disabledSprite = bankerBtn.hoverSprite;
            bankerBtn.normalSprite = bankerBtn.hoverSprite;
            bankerBtn.pressedSprite = bankerBtn.hoverSprite;
            backerLabel.text = post.nowBankerPool.ToString ();
            // The danmaku object follows isShowdanmaku every frame, so changedanmakuStatus takes
            // effect on the next frame.
            if (isShowdanmaku) {
                GameCenter.WINDOW.worldMessage.YHdanmakuObj.gameObject.SetActive (true);
            } else {
                GameCenter.WINDOW.worldMessage.YHdanmakuObj.gameObject.SetActive (false);
            }
        }
    }

    public void ravineInitDone()
    {
        isInit = true;
        loading.SetActive (false);
        userName.text = GameCenter.NowUser.userNickname;
    }

    public void ravineStateChange(SmallGameRavineStateType localState)
    {
        string tipStr = string.Empty;
        // Cleared for every state so the random bet loop ends at its next check; only BetState
        // turns it back on.
        isUserCanBet = false;
        switch (localState) {
            case SmallGameRavineStateType.Init:
            break;
            case SmallGameRavineStateType.InitWaiting:
                tipStr = "等待中";
            break;
            case SmallGameRavineStateType.BetState:
                    tipStr = "押注时间";
                    // Destroys clones from the end, then empties the list, so last round's
                    // torpedoes vanish when betting reopens.
                    for(var i = torpedoSpriteListPool.Count - 1 ; i >=0 ; i --)
                    {
                        Destroy(torpedoSpriteListPool[i].gameObject);
                    }
                    torpedoSpriteListPool.Clear();

                
                isUserCanBet = true;
                StartCoroutine (doRandomToBetAnmation ());
            break;
            case SmallGameRavineStateType.PlayState:
                    tipStr = "开奖中";
                // startRun reads the indices 0.3 s after it starts, so ravineOpenResult must have
                // run by then or the previous round's indices are shown.
                StartCoroutine (startRun());
            break;
            case SmallGameRavineStateType.PrizeState:
                tipStr = "获奖时间";
            break;
            case SmallGameRavineStateType.ClenState:
                    closeResultPanel();
                    onResetUserBetList ();
                    tipStr = "空闲时间";
            break;
        }
        timeTip.text = tipStr;
        // The countdown is blanked here and rewritten by Update on the next frame once isInit is
        // set.
        timeLabel.text = string.Empty;
    }

    public void ravineOpenResult(SmallGameRavineResult localRavineResult)
    {
        nowPublicResult = localRavineResult;
        // The first two reels both show the system prize; the third shows the double prize.
        iconIndex0 = getIconIndex (localRavineResult.betSysPrizeKey);

            iconIndex1 = iconIndex0;
            iconIndex2 = getIconIndex(localRavineResult.betPrizeDoubleKey);



    }

    /// <summary>
    /// Maps FISH_1 to FISH_6 onto 1 to 6, e.g. FISH_4 gives 4; any other key, null included, gives
    /// 1.
    /// </summary>
    int getIconIndex(string betSysPrizeKey)
    {
        int resultIndex = 0;
        if (betSysPrizeKey == "FISH_1") {
            resultIndex = 1;
        } else if (betSysPrizeKey == "FISH_2") {
            resultIndex = 2;
        } else if (betSysPrizeKey == "FISH_3") {
            resultIndex = 3;
        } else if (betSysPrizeKey == "FISH_4") {
            resultIndex = 4;
        } else if (betSysPrizeKey == "FISH_5") {
            resultIndex = 5;
        } else if(betSysPrizeKey == "FISH_6"){
            resultIndex = 6;
        } else{
            resultIndex = 1;
        }
        return resultIndex;
    }



    public void ravineUserPrize(SmallGameRavinePrize localUserPrize)
    {
        //  先隐藏结果面板
        foreach(GameObject obj in resultList)
        {
            obj.gameObject.SetActive(false);
        }

        // When isBanker is 0, resultList[0] appears only for a positive userPrize; otherwise
        // swBalance picks resultList[2] for zero or more and resultList[1] for a loss.
        if (localUserPrize.isBanker == 0) {
            resultList [0].gameObject.SetActive (localUserPrize.userPrize > 0 ? true : false);
            Debug.Log("userPrize:"+ localUserPrize.userPrize);
            // Amounts of 100000 or more are shown in units of 10000 with a w suffix using integer
            // division, e.g. 250000 becomes 25w while 99999 stays 99999.
            resultBetCoin.text = localUserPrize.userPrize / (1000 *100) > 0 ? (localUserPrize.userPrize / 10000).ToString() + "w" : localUserPrize.userPrize.ToString();
        } else {
            Debug.Log("swBalance:"+localUserPrize.swBalance);
            if (localUserPrize.swBalance >= 0) {
                resultList [2].gameObject.SetActive (true);
                resultSWCoin.text = localUserPrize.swBalance / (1000 *100) > 0 ? (localUserPrize.swBalance / 10000).ToString() + "w" : localUserPrize.swBalance.ToString();
            } else {
                resultList [1].gameObject.SetActive (true);

                // A negative balance is shown as its absolute value in the same format.
                int num = Mathf.Abs(localUserPrize.swBalance);
                Debug.Log("num:"+num);
                resultSystemSWCoin.text= (num/ (1000 *100) > 0 ? (num / 10000).ToString() + "w" : num.ToString()).ToString();

            }
        }

        // The first two result sprites use the system prize icon and the rest the double prize
        // icon, named minigameItem_0 plus the index, e.g. minigameItem_03.
        for (int i = 0; i < resultSpList.Length; i++) {
            if (i < 2) {
                resultSpList [i].spriteName = "minigameItem_0" + (getIconIndex (localUserPrize.betSysPrizeKey)).ToString ();
            } else {
                resultSpList [i].spriteName = "minigameItem_0" + (getIconIndex (localUserPrize.betPrizeDoubleKey)).ToString ();
            }
            
        }
        resultMultipleDouble.SetActive (localUserPrize.doubleFlag == 1);
        resultMultipleSp.spriteName ="minifish_0" + (getIconIndex (localUserPrize.betSysPrizeKey)).ToString ();
        resultMultipleSp.MakePixelPerfect ();


        resultNormarlEffect.SetActive (localUserPrize.doubleFlag == 0);
        resultDoubleEffect.SetActive (localUserPrize.doubleFlag == 1);
        resultDoubleTite.SetActive (localUserPrize.doubleFlag == 1);
            // Halo index is the icon index minus 1, so resultHalo needs six entries; halos are
            // hidden again only by closeResultPanel.
            resultHalo [getIconIndex (localUserPrize.betSysPrizeKey) - 1].gameObject.SetActive (true);


        resultPanel.gameObject.SetActive (true);
    }

    public void ravineHistoryLineChange(SmallGameRavineHistoryRecorder[] localHistoryLine)
    {
        fishRecordControl.setFishesRecordIcon(localHistoryLine);
    }

    public void ravineUserLessMoney()
    {
        if (GameCenter.IsSimplifyPackage) {
            GameCenter.WINDOW.OnlyOpenShopCoin ();
        } else {
            GameCenter.WINDOW.OpenShopCoin ();
        }
    }


    IEnumerator doRandomToBetAnmation()
    {
        // Loops until ravineStateChange clears isUserCanBet; each wait is a random float between
        // the min and max, both inclusive.
        while (isUserCanBet) {
            yield return new WaitForSeconds(Random.Range (autoBetDelayTimeMin, autoBetDelayTimeMax));   
            randomToBetAnmation();
        }
    }

    public void randomToBetAnmation()
    {
        if (!isUserCanBet) {
            return;
        }
        string localBetType = "FISH_";
        int localBetValue = 1;
        string localBetPositionType = "FISH_" + 1;

        localBetPositionType = "FISH_" + 1;
        // Integer Random.Range excludes its upper bound, so both the torpedo type and the spot are
        // 1 to 6; the SW spot is never picked here.
        localBetValue = Random.Range (1, 7);
        int betPositionValue = Random.Range (1, 7);
        localBetPositionType = localBetType + betPositionValue;
        torpedoMoveAnimation (localBetValue, localBetPositionType,false);
    }

    private void torpedoMoveAnimation(int torpedoType,string betPositonType,bool isUserBet)
    {
        // Types below 1 spawn nothing; torpedoType minus 1 indexes torpedoSpriteList.
        if (torpedoType >= 1) {

           
            Vector3 position;
            switch (betPositonType) {
            case "FISH_1":
                // Each spot gives x as its base plus 0 to 59 and y as bottomMenuHeight minus 0 to
                // 44, e.g. FISH_2 lands at x -1355 to -1296, y -919 to -875; unknown keys use the
                // FISH_1 area.
                position = new Vector3 ( -1605 + Random.Range (0, 60), bottomMenuHeight - Random.Range (0, 45));
                break;
            case "FISH_2":
                position = new Vector3 ( -1355 + Random.Range (0, 60), bottomMenuHeight - Random.Range (0, 45));
                break;
            case "FISH_3":
                position = new Vector3 ( -1095 + Random.Range (0, 60), bottomMenuHeight - Random.Range (0, 45));
                break;
            case "SW":
                // SW uses a taller band, with y from 25 above bottomMenuHeight down to 39 below
                // it.
                position = new Vector3 ( -795 + Random.Range (0, 60), bottomMenuHeight + 25 - Random.Range (0, 65));
                break;
            case "FISH_4":
                position = new Vector3 ( -475 + Random.Range (0, 60), bottomMenuHeight - Random.Range (0, 45));
                break;
            case "FISH_5":
                position = new Vector3 ( -215 + Random.Range (0, 60), bottomMenuHeight - Random.Range (0, 45));
                break;
            case "FISH_6":
                position = new Vector3 ( 15 + Random.Range (0, 60), bottomMenuHeight - Random.Range (0, 45));
                break;
            default:
                position = new Vector3 (-1605 + Random.Range (0, 60), bottomMenuHeight - Random.Range (0, 45));
                    break;    
            }


            UISprite torpedoSp = (UISprite)Instantiate (torpedoSpriteList [torpedoType - 1]);
            torpedoSp.transform.parent = torpedoPanel.transform;
            // User bets start at the template sprite's own position; background bets start
            // torpedoMoveHeight above their landing point.
            torpedoSp.transform.localPosition = isUserBet ? torpedoSpriteList [torpedoType - 1].transform.localPosition :
                new Vector3 (position.x, position.y + torpedoMoveHeight, position.z);
            torpedoSp.transform.localScale = Vector3.one;
            torpedoSp.gameObject.SetActive (true);
            torpedoSpriteListPool.Add (torpedoSp);

            // User torpedoes are drawn at depth 20 and 1.5 times size and fly for autoBetFlyTime;
            // background ones are grey and fly for a random 0.1 to 0.5 s.
            if (isUserBet) {
                Debug.Log("isUserBet1:"+isUserBet);
                torpedoSp.depth = 20;
                torpedoSp.transform.localScale = new Vector2(1.5f, 1.5f);
                TweenPosition.Begin (torpedoSp.gameObject, autoBetFlyTime, position);
            } else {
                torpedoSp.color = new Color(0.7f, 0.7f, 0.7f);
                TweenPosition.Begin (torpedoSp.gameObject, Random.Range (0.1f, 0.5f), position);
            }
        }
    }

    public void closeResultPanel()
    {
        foreach (UISprite halo in resultHalo) {
            halo.gameObject.SetActive (false);
        }
        resultPanel.gameObject.SetActive (false);
        viewNormarlEffect.SetActive (false);
        viewDoubleEffect.SetActive (false);
        resultNormarlEffect.SetActive (false);

        resultDoubleEffect.SetActive (false);
        sorryTip.SetActive (false);
    }

    IEnumerator startRun()
    {
        Debug.Log("iconIndex0:"+iconIndex0);
        Debug.Log("iconIndex2:"+iconIndex2);
        // resetRunDistance receives 70% of the PlayState duration for reels 0 and 1 and all of it
        // for reel 2, e.g. 10 s gives 7 and 10; reel 2 starts 0.3 s after the others.
        float time = post.getStateDuration (SmallGameRavineStateType.PlayState);
        for(int i = 0; i < 2; ++ i) {
            yield return new WaitForSeconds(0.3f);
            if (i == 0) {
                SoundManager.getInstance().PlayJackPotBingoSoundEffect(true);
                IconItem0.IconIndex = iconIndex0;
                IconItem0.resetRunDistance (time *0.7f);
                IconItem0.status = 1;
                IconItem0.IsStop = true;
                shakeAnimation (scorllView0, time*0.7f);

                    
                IconItem1.IconIndex = iconIndex1;
                IconItem1.resetRunDistance (time *0.7f);
                IconItem1.status = 1;
                IconItem1.IsStop = true;
                shakeAnimation (scorllView1, time*0.7f);

                // Reel 2 gets IsStop only from this callback, which also stops the first two
                // reels' shake and hides their effects.
                IconItem1.setcallback (() => {
                    IconItem2.IsStop = true;
                    stopshakeAnimation(scorllView0);
                    stopshakeAnimation(scorllView1);
                    effectList[0].gameObject.SetActive(false);
                    effectList[1].gameObject.SetActive(false);
                }); 

                effectList[0].gameObject.SetActive(true);
                effectList[1].gameObject.SetActive(true);
            } else if (i == 1) {
                IconItem2.IconIndex = iconIndex2;
                IconItem2.resetRunDistance (time *1f);
                IconItem2.status = 1;
                shakeAnimation (scorllView2, time *1);

                // Clears IsStop on all reels, stops the spin sound and shake, hides every effect,
                // shows the normal or double effect by doubleFlag, then waits
                // waitToShowReultDuration before openResultPanel.
                IconItem2.setEndAction(() => { 
                    IconItem0.IsStop = false;
                    IconItem1.IsStop = false;
                    IconItem2.IsStop = false;
                    SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
                    stopshakeAnimation(scorllView2);
                    foreach (GameObject obj in effectList) {
                        obj.gameObject.SetActive(false);
                    }

                    viewNormarlEffect.SetActive (nowPublicResult.doubleFlag == 0);
                    viewDoubleEffect.SetActive (nowPublicResult.doubleFlag == 1);
                    StartCoroutine (waitOpen ());
                });

                effectList[2].gameObject.SetActive(true);

            }
        }

    }

    IEnumerator waitOpen()
    {
        yield return new WaitForSeconds (waitToShowReultDuration);
        openResultPanel ();
    }

    /// <summary>
    /// Only stops the jackpot sound; the panel itself is shown by ravineUserPrize.
    /// </summary>
    public void openResultPanel()
    {
        SoundManager.getInstance().PlayJackPotSoundEffect(false);
    }
    private void shakeAnimation(GameObject obj, float duration) {
        Vector3 amount = new Vector3(0.02f, 0.03f, 0);
        iTween.ShakePosition(obj, amount, duration);
    }

    /// <summary>
    /// iTween.Stop ends every iTween running on obj, not only the shake.
    /// </summary>
    private void stopshakeAnimation(GameObject obj) {
        iTween.Stop(obj);
    }

    public void onUserChangeBetValue(bool b,int betValue)
    {
        // The bet value reaches the post client only when b is true.
        if (b) {
            post.onUserChangeBetValue (betValue);
        }

    }
    public void onUserChangeBetType(string betType)
    {
        post.onUserChangeBetType (betType);
    } 
    public void onUserBanker()
    {
        post.onUserBanker ();
    }

    public int getNowUserBetCount(string type)
    {
        return post.getNowUserBetCount (type);
    }



    /// <summary>
    /// betInfo.count is used as the torpedo type, which picks the sprite, and betInfo.id as the
    /// spot key.
    /// </summary>
    public void ravineUserBetDone(IdWithCount betInfo)
    {
        //  主角下注动效显示
        torpedoMoveAnimation (betInfo.count, betInfo.id, true);
    }
    public bool isShowdanmaku;

    /// <summary>
    /// Flips isShowdanmaku; Update applies it to the danmaku object each frame.
    /// </summary>
    public void changedanmakuStatus()
    {
        if (isShowdanmaku) {
            isShowdanmaku = false;
        } else {
            isShowdanmaku = true;
        }
    }
}
