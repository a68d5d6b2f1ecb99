/*
 * Drives a two-in-one wheel betting mini-game on a 28-slot ring, plus small helpers for bet-type
 * toggles, bet buttons and card sprites. Game state arrives through the public shark* methods of
 * SmallGameSlotMachinesJSYSControl, which reset labels, enable or grey out bet items, and turn a
 * result string into a ring index using tables built in Start. A spin runs as two chained
 * coroutine loops: a head that lights slots and a tail that switches them off 0.5 s later, both
 * passing the target once and stopping on the next lap. When a shark result exists, the shark
 * animation plays first, the spin lands on the shark slot, and a fast single light then runs on to
 * the common result before its animal animation shows. Once sharkInitDone has run, Update
 * refreshes labels, button sprites and bet availability every frame, and user actions are
 * forwarded to sharkControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动物餐厅押注类型选择器
/// </summary>
public class SmallGameSlotMachinesBetTypeSeletor : MonoBehaviour
{
  public int myType;
  public bool IsPitchOn = false;
  public UIToggle Toggle;

  public void updataBetStatus(int type)
  {
  }
  /// <summary>
  /// Only the selector whose myType equals index_type reacts, copying isAvailable into
  /// Toggle.value; every other selector leaves its toggle untouched.
  /// </summary>
  public void setAvailable(bool isAvailable, int index_type)
  {
    if (myType == index_type)
    {
      if (isAvailable)
      {
        Toggle.value = true;
      }
      else
      {
        Toggle.value = false;
      }
    }
  }

  /// <summary>
  /// Unlike setAvailable, every selector writes startsActive: true where myType equals type, false
  /// otherwise.
  /// </summary>
  public void setOnSelect(int type)
  {
    if (myType == type)
    {
      Toggle.startsActive = true;
    }
    else
    {
      Toggle.startsActive = false;
    }
  }
}

/// <summary>
/// 动物餐厅押注按钮控制器
/// </summary>
public class SmallGameSlotMachinesBtnControl : MonoBehaviour
{
  public int betType;
  public UILabel numberLabel;
  public UISprite choiceSprite;

  // Use this for initialization
  void Start()
  {
    // The choice marker starts hidden, and nothing in this class shows it again.
    choiceSprite.gameObject.SetActive(false);
  }

  // Update is called once per frame
  void Update()
  {
  }
}



/// <summary>
/// 风火轮、金鲨银鲨二合一控制脚本
/// </summary>
public class SmallGameSlotMachinesJSYSControl : MonoBehaviour
{
  public bool isInit = false;
  public UIButton bankerBtn;
  /// <summary>
  /// The ring slots, indexed by the values in resultStringAndPosList; every runner wraps its index
  /// at 28, so this array needs at least 28 entries.
  /// </summary>
  public GameObject[] ItemList;
  public UISharkItem[] items;
  public UISharkItem[] betBtnItems;

  public UILabel[] betValueBtn;

  public UISpriteAnimation[] betValueSignAnimation;

  public UISpriteAnimation[] bingoEffectAnimation;

  Dictionary<string, UILabel[]> betWindowList;

  private string[] betTypeString;

  /// <summary>
  /// Step delays in seconds, so a larger value means a slower light. Spins start at runMaxSpeed,
  /// speed up toward runMinSpeed by fluctuation (head) and fluctuation0 (tail), and slow back by
  /// the slow_down_step_fluctuation values.
  /// </summary>
  public float runMaxSpeed = 0.3f;
  public float runMinSpeed = 0.1f;
  public float fluctuation = 0.05f;
  public float fluctuation0 = 0.075f;
  public float slow_down_step_fluctuation = 0.05f;
  public float slow_down_step_fluctuation0 = 0.075f;
  public float runSpeed0 = 0.3f;
  public float runSpeed1 = 0.3f;
  /// <summary>
  /// Per-step delay of the quick light in quickRun, and the slot it stops on. quickAimStep is set
  /// only in the shark branch of sharkOpenResult.
  /// </summary>
  public float quickRunSpeed = 0.01f;
  public int quickAimStep = -1;

  public UISprite[] hisstoryPrize;

  /// <summary>
  /// Ring indices 0..27 of the head light, the tail that switches slots off, and the quick light.
  /// pos0 and pos1 carry over between spins, so each spin starts where the last one stopped.
  /// </summary>
  public int pos0 = 0;
  public int pos1 = 0;
  public int pos2 = 0;
  /// <summary>
  /// Set once a runner reaches its slow-down slot; from then on its delay grows instead of
  /// shrinking.
  /// </summary>
  bool minusSpeed0 = false;
  bool minusSpeed1 = false;

  /// <summary>
  /// Ring index the two-runner spin stops on, taken from resultStringAndPosList.
  /// </summary>
  public int aimStep;
  public bool test = false;
  public bool test1 = false;

  /// <summary>
  /// Each whole_run flag turns true the first time its runner reaches aimStep, so each runner
  /// passes the target once before it may stop. IsStopRun0 tells the tail that the head has
  /// stopped. slow_down_step and slow_down_step0 hold aimStep minus four, wrapped into 0..27.
  /// </summary>
  bool whole_run0 = false;
  bool whole_run1 = false;
  bool IsStopRun0 = false;
  int slow_down_step;
  int slow_down_step0;

  public GameObject AnimalAnimationHolder;
  public GameObject bingoEffectAnimationHolder;

  public UISpriteAnimation[] AnimalAnimationList;

  public GameObject userInfo;
  public UILabel BankerCoin;
  public UILabel BankerName;
  public UILabel timeLabel;
  public GameObject timeObj;
  public UILabel resultLabel;
  public UILabel prizeLabel;
  public UILabel allCoinLabel;
  public UILabel onlineUserCount;

  public GameObject rewardHolder;
  public UILabel rewardLabel;

  public UISprite timeStatusSprite;

  public UIButton AutoBetBtn;

  public GameObject bankerResulHolder;
  public SmallGameSlotMachinesBankerResultItems[] bankerResultItems;
  /// <summary>
  /// Filled in Start. Every result string that arrives must be a key, or the indexer throws
  /// KeyNotFoundException.
  /// </summary>
  private Dictionary<string, int> resultStringAndPosList;
  private Dictionary<string, string> BetTypeAndSpriteStringTable;
  private Dictionary<string, string> BetTypeAndAnimalStringTable;
  /// <summary>
  /// Source of every game value read here and target of every forwarded user action.
  /// </summary>
  public PostOfficeClientForSmallGameShark sharkControl;
  private string prizeType;
  /// <summary>
  /// Seconds the animal animation stays visible: 7 for a plain result and 4 after the quick run.
  /// The shark animation and bingo effect use the 3-second value.
  /// </summary>
  private float animalAnimationDuration = 7.0f;
  private float animalAnimationDurationShark = 3.0f;
  /// <summary>
  /// Non-empty only between a shark result arriving and both runners stopping; StartRunSign1 checks
  /// it to decide whether the quick run follows.
  /// </summary>
  private string prizeSharkType = string.Empty;
  public bool isShowdanmaku;
  public GameObject danmakuOff;
  public GameObject danmakuOn;

  // Use this for initialization
  void Start()
  {
    // Lights the starting slot. The tail switches off its current slot before moving, and pos1
    // starts on the same slot.
    ItemList[pos0].gameObject.SetActive(true);
    resultLabel.text = "0";
    BankerCoin.text = string.Empty;
    BankerName.text = string.Empty;

    // Maps each result string to its ring slot. Shark entries sit between groups of common
    // entries; for example, SHARK_2_2 is slot 3, right after ZS_1_1..ZS_1_3.
    resultStringAndPosList = new Dictionary<string, int>();
    resultStringAndPosList.Add("ZS_1_1", 0);
    resultStringAndPosList.Add("ZS_1_2", 1);
    resultStringAndPosList.Add("ZS_1_3", 2);
    resultStringAndPosList.Add("SHARK_2_2", 3);
    resultStringAndPosList.Add("ZS_2_1", 4);
    resultStringAndPosList.Add("ZS_2_2", 5);
    resultStringAndPosList.Add("SHARK_1_2", 6);
    resultStringAndPosList.Add("ZS_3_1", 7);
    resultStringAndPosList.Add("ZS_3_2", 8);
    resultStringAndPosList.Add("SHARK_2_3", 9);
    resultStringAndPosList.Add("ZS_4_1", 10);
    resultStringAndPosList.Add("ZS_4_2", 11);
    resultStringAndPosList.Add("ZS_4_3", 12);
    resultStringAndPosList.Add("SHARK_1_3", 13);
    resultStringAndPosList.Add("FQ_1_1", 14);
    resultStringAndPosList.Add("FQ_1_2", 15);
    resultStringAndPosList.Add("FQ_1_3", 16);
    resultStringAndPosList.Add("SHARK_2_4", 17);
    resultStringAndPosList.Add("FQ_2_1", 18);
    resultStringAndPosList.Add("FQ_2_2", 19);
    resultStringAndPosList.Add("SHARK_1_4", 20);
    resultStringAndPosList.Add("FQ_3_1", 21);
    resultStringAndPosList.Add("FQ_3_2", 22);
    resultStringAndPosList.Add("SHARK_2_1", 23);
    resultStringAndPosList.Add("FQ_4_1", 24);
    resultStringAndPosList.Add("FQ_4_2", 25);
    resultStringAndPosList.Add("FQ_4_3", 26);
    resultStringAndPosList.Add("SHARK_1_1", 27);

    // History entries must be these two-part keys, such as FQ_1, not full results like FQ_1_2.
    BetTypeAndSpriteStringTable = new Dictionary<string, string>();
    BetTypeAndSpriteStringTable.Add("FQ_1", "history_animal_8");
    BetTypeAndSpriteStringTable.Add("FQ_2", "history_animal_7");
    BetTypeAndSpriteStringTable.Add("FQ_3", "history_animal_6");
    BetTypeAndSpriteStringTable.Add("FQ_4", "history_animal_5");
    BetTypeAndSpriteStringTable.Add("ZS_1", "history_animal_1");
    BetTypeAndSpriteStringTable.Add("ZS_2", "history_animal_2");
    BetTypeAndSpriteStringTable.Add("ZS_3", "history_animal_3");
    BetTypeAndSpriteStringTable.Add("ZS_4", "history_animal_4");
    BetTypeAndSpriteStringTable.Add("SHARK_1", "history_animal_10");
    BetTypeAndSpriteStringTable.Add("SHARK_2", "history_animal_9");

    // Maps a full result string to a name prefix. showAnimalAnimation uses it as the animation
    // prefix, the first sprite name and the sound key.
    BetTypeAndAnimalStringTable = new Dictionary<string, string>();
    BetTypeAndAnimalStringTable.Add("SHARK_1_1", "WIN_GOLD_SHARK_");
    BetTypeAndAnimalStringTable.Add("FQ_1_1", "WIN_SWALLOW_");
    BetTypeAndAnimalStringTable.Add("FQ_1_2", "WIN_SWALLOW_");
    BetTypeAndAnimalStringTable.Add("FQ_1_3", "WIN_SWALLOW_");
    BetTypeAndAnimalStringTable.Add("SHARK_2_1", "WIN_SLIVER_SHARK_");
    BetTypeAndAnimalStringTable.Add("ZS_1_1", "WIN_LION_");
    BetTypeAndAnimalStringTable.Add("ZS_1_2", "WIN_LION_");
    BetTypeAndAnimalStringTable.Add("ZS_1_3", "WIN_LION_");
    BetTypeAndAnimalStringTable.Add("SHARK_1_2", "WIN_GOLD_SHARK_");
    BetTypeAndAnimalStringTable.Add("ZS_2_1", "WIN_PANDA_");
    BetTypeAndAnimalStringTable.Add("ZS_2_2", "WIN_PANDA_");
    BetTypeAndAnimalStringTable.Add("SHARK_2_2", "WIN_SLIVER_SHARK_");
    BetTypeAndAnimalStringTable.Add("ZS_3_1", "WIN_MONKEY_");
    BetTypeAndAnimalStringTable.Add("ZS_3_2", "WIN_MONKEY_");
    BetTypeAndAnimalStringTable.Add("SHARK_1_3", "WIN_GOLD_SHARK_");
    BetTypeAndAnimalStringTable.Add("ZS_4_1", "WIN_RABBIT_");
    BetTypeAndAnimalStringTable.Add("ZS_4_2", "WIN_RABBIT_");
    BetTypeAndAnimalStringTable.Add("ZS_4_3", "WIN_RABBIT_");
    BetTypeAndAnimalStringTable.Add("SHARK_2_3", "WIN_SLIVER_SHARK_");
    BetTypeAndAnimalStringTable.Add("FQ_2_1", "WIN_PIGEON_");
    BetTypeAndAnimalStringTable.Add("FQ_2_2", "WIN_PIGEON_");
    BetTypeAndAnimalStringTable.Add("SHARK_1_4", "WIN_GOLD_SHARK_");
    BetTypeAndAnimalStringTable.Add("FQ_3_1", "WIN_PEACOCK_");
    BetTypeAndAnimalStringTable.Add("FQ_3_2", "WIN_PEACOCK_");
    BetTypeAndAnimalStringTable.Add("SHARK_2_4", "WIN_SLIVER_SHARK_");
    BetTypeAndAnimalStringTable.Add("FQ_4_1", "WIN_EAGLE_");
    BetTypeAndAnimalStringTable.Add("FQ_4_2", "WIN_EAGLE_");
    BetTypeAndAnimalStringTable.Add("FQ_4_3", "WIN_EAGLE_");
  }

  /// <summary>
  /// Sets isInit, which lets Update start refreshing the screen, and hides the history sprites
  /// until sharkHistoryLineChange fills them.
  /// </summary>
  public void sharkInitDone()
  {
    isInit = true;

    foreach (UISprite hisstorypz in hisstoryPrize)
    {
      hisstorypz.gameObject.SetActive(false);
    }

    foreach (UISharkItem item in items)
    {
      // When UISharkItem invokes this callback, it writes the current user's bet count into label
      // 1 and all users' count into label 2.
      item.init(sharkControl.getBetTypeMultiply(item.betType), () => {
        item.labels[1].text = sharkControl.getNowUserBetCount(item.betType).ToString();
        item.labels[2].text = sharkControl.getAllUserBetCount(item.betType).ToString();
      });
    }
    // Button i shows getBetValue(i + 1), so the values are read with indices 1..4, and betValueBtn
    // needs four entries.
    for (int i = 0; i < 4; i++)
    {
      betValueBtn[i].text = sharkControl.getBetValue(i + 1).ToString();
    }
  }

  /// <summary>
  /// Applies a new state in three independent checks: clean-state resets, bet availability with the
  /// start sound, and countdown visibility.
  /// </summary>
  public void sharkStateChange(SmallGameSharkStateType localState)
  {
    if (localState == SmallGameSharkStateType.ClenState)
    {
      resultLabel.text = "0";
      prizeLabel.text = "0";
      rewardLabel.text = "0";
      rewardHolder.SetActive(false);

      bankerResultItems[0].gameObject.SetActive(false);
      bankerResultItems[1].gameObject.SetActive(false);
      bankerResulHolder.gameObject.SetActive(false);

      // For ClenState the countdown block below hides timeStatusSprite again, so for that state
      // only its sprite name changes here.
      timeStatusSprite.gameObject.SetActive(true);
      timeStatusSprite.spriteName = "TimeText_02";
    }
    /// 时间状态显示
    if (localState == SmallGameSharkStateType.BetState)
    {
      // Only BetState enables the bet items and starts the start sound; every other state greys
      // them to 90,90,90 and stops it. Update repeats the enabling each frame from
      // nowUserBankerStatus and nowState.
      foreach (UISharkItem sharkIetm in items)
      {
        sharkIetm.gameObject.GetComponentInChildren<UIButton>().enabled = true;
        sharkIetm.sprite.color = Color.white;

        timeStatusSprite.gameObject.SetActive(true);
        timeStatusSprite.spriteName = "TimeText_01";
      }
      SoundManager.getInstance().PlayJackPotBingoSoundEffect(true, SoundManager.getInstance().jsysStart);
    }
    else
    {
      SoundManager.getInstance().PlayJackPotBingoSoundEffect(false, SoundManager.getInstance().jsysStart);
      foreach (UISharkItem sharkIetm in items)
      {
        sharkIetm.gameObject.GetComponentInChildren<UIButton>().enabled = false;
        sharkIetm.sprite.color = new Color32(90, 90, 90, 255);
      }
    }



    /// 时间显示
    if (localState == SmallGameSharkStateType.ClenState
      || localState == SmallGameSharkStateType.PlayState
      || localState == SmallGameSharkStateType.PrizeState)
    {
      // The countdown is hidden in clean, play and prize states and shown in every other state.
      timeObj.SetActive(false);
      timeStatusSprite.gameObject.SetActive(false);
    }
    else
    {
      timeObj.SetActive(true);
    }
  }

  public void sharkOpenResult(SmallGameSharkResult localSharkResult)
  {
    // With a shark result, the shark animation plays first and schedules MoveAnimation after 3 s,
    // so the aimStep and quickAimStep set just after are in place before the spin starts. That
    // spin stops on the shark slot and the quick run continues to the common slot. Without a
    // shark, the spin goes straight to the common slot.
    if (localSharkResult.openSharkItem != string.Empty)
    {
      prizeType = localSharkResult.openCommonItem;
      prizeSharkType = localSharkResult.openSharkItem;
      showAnimalAnimation(1);
      aimStep = resultStringAndPosList[localSharkResult.openSharkItem];
      quickAimStep = resultStringAndPosList[localSharkResult.openCommonItem];
    }
    else
    {
      aimStep = resultStringAndPosList[localSharkResult.openCommonItem];
      prizeType = localSharkResult.openCommonItem;
      MoveAnimation();
    }

  }

  public void sharkUserPrize(SmallGameSharkPrize localUserPrize)
  {
    // Status 0 sends commonPrize into one of two banker panels by sign and shows its absolute
    // value. For example, -300 shows 300 in panel 1, and 0 counts as a win in panel 0. Other
    // statuses go on to the player totals.
    if(sharkControl.nowUserBankerStatus == 0)
    {
      bankerResulHolder.gameObject.SetActive(true);
      if (localUserPrize.commonPrize >= 0)
      {
        bankerResultItems[0].gameObject.SetActive(true);
        bankerResultItems[0].setBankerLabelNumber(Mathf.Abs(localUserPrize.commonPrize));
      }
      else
      {
        bankerResultItems[1].gameObject.SetActive(true);
        bankerResultItems[1].setBankerLabelNumber(Mathf.Abs(localUserPrize.commonPrize));
      }
      return;
    }
    if (localUserPrize.cjPrize != 0)
    {
      prizeLabel.text = localUserPrize.cjPrize.ToString();
    }
    // prizeCount is common plus shark plus size prize; the zero checks don't change the sum. For
    // example, common 100, shark 0, size 20 and cj 50 give result 120 and reward 170.
    int prizeCount = 0;
    if (localUserPrize.commonPrize != 0)
    {
      prizeCount = localUserPrize.commonPrize;
    }
    if (localUserPrize.sharkPrize != 0)
    {
      prizeCount = prizeCount + localUserPrize.sharkPrize;
    }
    if (localUserPrize.sizePrize != 0)
    {
      prizeCount = prizeCount + localUserPrize.sizePrize;
    }
    resultLabel.text = prizeCount.ToString();
    rewardLabel.text = (localUserPrize.cjPrize + prizeCount).ToString();
    // The reward panel appears 2 s later through showBetReslut; sharkStateChange hides it again on
    // ClenState.
    Invoke("showBetReslut", 2f);
  }

  public void sharkBankerChange(SmallGameSharkBankerStatus localBanker)
  {
    BankerCoin.text = localBanker.pool;
    BankerName.text = localBanker.name;
  }


  /// <summary>
  /// Reads sharkControl.nowHistoryLine. hisstoryPrize needs at least as many entries, and each
  /// entry must be a two-part key like ZS_3.
  /// </summary>
  public void sharkHistoryLineChange(string[] historyLine)
  {
    for (int i = 0; i < sharkControl.nowHistoryLine.Length; i++)
    {
      hisstoryPrize[i].spriteName = BetTypeAndSpriteStringTable[sharkControl.nowHistoryLine[i]];
      hisstoryPrize[i].gameObject.SetActive(true);
    }
  }

  public void notifyUserLessMoney()
  {
    if (GameCenter.IsSimplifyPackage)
    {
      GameCenter.WINDOW.OnlyOpenShopCoin();
    }
    else
    {
      GameCenter.WINDOW.OpenShopCoin();
    }
  }




  // Update is called once per frame
  void Update()
  {
    // test and test1 reset themselves, so setting one in the Inspector triggers MoveAnimation or
    // MoveAnimation0 once.
    if (test)
    {
      test = false;
      MoveAnimation();
    }

    if (test1)
    {
      test1 = false;
      MoveAnimation0();
    }

    // Nothing below runs until sharkInitDone sets isInit.
    if (isInit)
    {


      if (isShowdanmaku)
      {
        GameCenter.WINDOW.worldMessage.YHdanmakuObj.gameObject.SetActive(true);
      }
      else
      {
        GameCenter.WINDOW.worldMessage.YHdanmakuObj.gameObject.SetActive(false);
      }
 
      timeLabel.text = sharkControl.nowStateTimeLeft.ToString();
      allCoinLabel.text = GameCenter.NowUser.coin.ToString();
      // Replaces, on the next frame, the value sharkUserPrize wrote from cjPrize.
      prizeLabel.text = sharkControl.nowCJValue.ToString();
      onlineUserCount.text = sharkControl.nowPlayerCount.ToString();

      // All four button sprites get the same name, so the button keeps one look across hover,
      // press and disabled. Bet items stay clickable only when the status is -1 and the state is
      // BetState; status 0 and any other value grey them out.
      if (sharkControl.nowUserBankerStatus == -1)
      {
        bankerBtn.hoverSprite = "bt_jsys_Banker";
        bankerBtn.disabledSprite = bankerBtn.hoverSprite;
        bankerBtn.normalSprite = bankerBtn.hoverSprite;
        bankerBtn.pressedSprite = bankerBtn.hoverSprite;

        if (sharkControl.nowState == SmallGameSharkStateType.BetState)
        {
          foreach (UISharkItem sharkIetm in items)
          {
            sharkIetm.gameObject.GetComponentInChildren<UIButton>().enabled = true;
            sharkIetm.sprite.color = Color.white;
          }
        }
        else
        {
          foreach (UISharkItem sharkIetm in items)
          {
            sharkIetm.gameObject.GetComponentInChildren<UIButton>().enabled = false;
            sharkIetm.sprite.color = new Color32(90, 90, 90, 255);
          }
        }
      }
      else if (sharkControl.nowUserBankerStatus == 0)
      {
        bankerBtn.hoverSprite = "bt_jsys_Banker2";
        bankerBtn.disabledSprite = bankerBtn.hoverSprite;
        bankerBtn.normalSprite = bankerBtn.hoverSprite;
        bankerBtn.pressedSprite = bankerBtn.hoverSprite;
        foreach (UISharkItem sharkIetm in items)
        {
          sharkIetm.gameObject.GetComponentInChildren<UIButton>().enabled = false;
          sharkIetm.sprite.color = new Color32(90, 90, 90, 255);
        }
      }
      else
      {
        bankerBtn.hoverSprite = "bt_jsys_Banker3";
        bankerBtn.disabledSprite = bankerBtn.hoverSprite;
        bankerBtn.normalSprite = bankerBtn.hoverSprite;
        bankerBtn.pressedSprite = bankerBtn.hoverSprite;
        foreach (UISharkItem sharkIetm in items)
        {
          sharkIetm.gameObject.GetComponentInChildren<UIButton>().enabled = false;
          sharkIetm.sprite.color = new Color32(90, 90, 90, 255);
        }
      }

      if (sharkControl.nowIsAutoBetAgain)
      {
        AutoBetBtn.hoverSprite = "bt_operation_renewal_normal3";
        AutoBetBtn.disabledSprite = AutoBetBtn.hoverSprite;
        AutoBetBtn.normalSprite = AutoBetBtn.hoverSprite;
        AutoBetBtn.pressedSprite = AutoBetBtn.hoverSprite;
      }
      else
      {
        AutoBetBtn.hoverSprite = "bt_operation_renewal_normal2";
        AutoBetBtn.disabledSprite = AutoBetBtn.hoverSprite;
        AutoBetBtn.normalSprite = AutoBetBtn.hoverSprite;
        AutoBetBtn.pressedSprite = AutoBetBtn.hoverSprite;
      }

      // betBtnItems needs at least four entries, and each receives the currently selected bet
      // value.
      for (int i = 0; i < 4; i++)
      {
        betBtnItems[i].setSharkBetNumber(sharkControl.nowUserSelectedBetValue);
      }
    }
  }


  /// <summary>
  /// The head starts after 0.1 s and the tail after 0.6 s, so the tail follows behind and switches
  /// off the slots the head lit.
  /// </summary>
  void MoveAnimation()
  {
    SoundManager.getInstance().PlayJackPotBingoSoundEffect(true, SoundManager.getInstance().JsysTurn);
    Invoke("StartRunSign0", 0.1f);
    Invoke("StartRunSign1", 0.6f);
  }

  /// <summary>
  /// The quick run starts at the slot where the head stopped, which in a shark round is the shark
  /// slot.
  /// </summary>
  void MoveAnimation0()
  {
    pos2 = pos0;
    quickRun();
  }

  /// <summary>
  /// Moves one slot before checking the target, so a quickAimStep equal to the start slot takes a
  /// full 28-step lap. On arrival the slot stays lit and the common-result animal plays for 4 s.
  /// </summary>
  void quickRun()
  {
    pos2++;
    if (pos2 == 28)
    {
      pos2 = 0;
    }
    ItemList[pos2].gameObject.SetActive(true);
    if (quickAimStep == pos2)
    {
      animalAnimationDuration = 4.0f;
      SoundManager.getInstance().PlayJsysStop();
      showAnimalAnimation(0);
      return;
    }
    else
    {
      StartCoroutine(run());
    }
  }

  /// <summary>
  /// Keeps the slot lit for quickRunSpeed, switches it off, then steps again; the chain ends only
  /// when quickRun reaches quickAimStep.
  /// </summary>
  IEnumerator run()
  {
    yield return new WaitForSeconds(quickRunSpeed);
    ItemList[pos2].gameObject.SetActive(false);
    quickRun();
  }

  /// <summary>
  /// Advances with wrap 27 to 0 and lights the new slot without switching any off. On the first lap
  /// it only records slow_down_step; once past aimStep it slows from slow_down_step on and stops on
  /// the next arrival at aimStep, setting IsStopRun0 for the tail. For example, aimStep 2 gives
  /// slow_down_step 26, so the head adds delay at 26, 27, 0, 1 and 2 and stops on 2.
  /// </summary>
  void StartRunSign0()
  {
    pos0++;
    if (pos0 == 28)
    {
      pos0 = 0;
    }
    ItemList[pos0].gameObject.SetActive(true);
    if (whole_run0)
    {
      if (slow_down_step == pos0)
      {
        minusSpeed0 = true;
      }
      if (minusSpeed0)
      {
        // Each slowing step adds slow_down_step_fluctuation to the delay, capped at runMaxSpeed.
        if(runSpeed0 < runMaxSpeed)
        {
          runSpeed0 = runSpeed0 + slow_down_step_fluctuation;
          if (runSpeed0 > runMaxSpeed)
          {
            runSpeed0 = runMaxSpeed;
          }
        }  
      }
      if (pos0 == aimStep)
      {
        IsStopRun0 = true;
        return;
      }

    }
    else
    {
      slow_down_step = aimStep - 4;
      if (slow_down_step < 0)
      {
        slow_down_step = slow_down_step + 28;
      }
    }
    if (pos0 == aimStep)
    {
      whole_run0 = true;
    }
    StartCoroutine(runSign0());
  }

  /// <summary>
  /// Switches off the current slot, then advances. The tail may stop only on aimStep after the head
  /// has stopped; if the head is still running, the tail goes round again.
  /// </summary>
  void StartRunSign1()
  {
    ItemList[pos1].gameObject.SetActive(false);
    pos1++;
    if (pos1 == 28)
    {
      pos1 = 0;
    }
    if (whole_run1)
    {
      if (!minusSpeed1)
      {
        slow_down_step0 = aimStep - 4;
        if (slow_down_step0 < 0)
        {
          slow_down_step0 = slow_down_step0 + 28;
        }
        if (slow_down_step0 == pos1)
        {
          minusSpeed1 = true;
        }
      }
      if (minusSpeed1)
      {
        if (runSpeed1 < runMaxSpeed)
        {
          runSpeed1 = runSpeed1 + slow_down_step_fluctuation0;
          if (runSpeed1 > runMaxSpeed)
          {
            runSpeed1 = runMaxSpeed;
          }
        }
      }
      // The final stop resets every flag and both delays to runMaxSpeed, so the next spin starts
      // slow. The tail has switched off only the slot before aimStep, so the target stays lit and
      // is the first slot the tail turns off on the next spin.
      if (pos1 == aimStep && IsStopRun0)
      {
        whole_run0 = false;
        whole_run1 = false;
        minusSpeed0 = false;
        minusSpeed1 = false;
        IsStopRun0 = false;
        runSpeed0 = runMaxSpeed;
        runSpeed1 = runMaxSpeed;
        SoundManager.getInstance().PlayJackPotBingoSoundEffect(false, SoundManager.getInstance().JsysTurn);
        SoundManager.getInstance().PlayJsysStop();
        // A pending shark type means the spin landed on the shark slot. Clearing it and starting
        // the quick light 1 s later leads on to the common result; otherwise the common animal
        // shows at once for 7 s.
        if (prizeSharkType != string.Empty)
        {
          prizeSharkType = string.Empty;
          Invoke("MoveAnimation0", 1f);
        }
        else
        {
          animalAnimationDuration = 7.0f;
          showAnimalAnimation(0);
        }
        return;
      }
    }

    // Setting whole_run1 only after the stop check means the tail's first arrival at aimStep never
    // stops it.
    if (pos1 == aimStep)
    {
      whole_run1 = true;
    }
    StartCoroutine(runSign1());
  }

  /// <summary>
  /// Waits the current delay, then, unless slowing, cuts it by fluctuation. Any result below
  /// runMinSpeed becomes 0.05 rather than runMinSpeed; for example, 0.12 minus 0.05 gives 0.07,
  /// which is under 0.1, so 0.05 is used.
  /// </summary>
  IEnumerator runSign0()
  {
    yield return new WaitForSeconds(runSpeed0);
    if (!minusSpeed0)
    {
      if (runSpeed0 > runMinSpeed)
      {
        runSpeed0 = runSpeed0 - fluctuation;
        if (runSpeed0 < runMinSpeed)
        {
          runSpeed0 = 0.05f;
        }
      }
    }
    StartRunSign0();
  }

  /// <summary>
  /// Same stepping as runSign0, for the tail, using fluctuation0.
  /// </summary>
  IEnumerator runSign1()
  {
    yield return new WaitForSeconds(runSpeed1);
    if (!minusSpeed1)
    {
      if (runSpeed1 > runMinSpeed)
      {
        runSpeed1 = runSpeed1 - fluctuation0;
        if (runSpeed1 < runMinSpeed)
        {
          runSpeed1 = 0.05f;
        }
      }
    }
    StartRunSign1();
  }

  /// <summary>
  /// Type 0 shows the common result's animal from prizeType. Any other type plays the shark prefix,
  /// with the first sprite still taken from prizeType, shows the bingo effect and schedules
  /// MoveAnimation after animalAnimationDurationShark. Both paths hide the animal holder after
  /// animalAnimationDuration and the bingo effect after the shark duration.
  /// </summary>
  void showAnimalAnimation(int type)
  {
    if (type == 0)
    {
      for (int i = 0; i < AnimalAnimationList.Length;i++)
      {
        AnimalAnimationList[i].namePrefix = BetTypeAndAnimalStringTable[prizeType];
        AnimalAnimationList[i].gameObject.GetComponent<UISprite>().spriteName = BetTypeAndAnimalStringTable[prizeType];
      }
      SoundManager.getInstance().PlayJsysAnimal(BetTypeAndAnimalStringTable[prizeType]);
    }
    else
    {
      for (int i = 0; i < AnimalAnimationList.Length; i++)
      {
        AnimalAnimationList[i].namePrefix = BetTypeAndAnimalStringTable[prizeSharkType];
        AnimalAnimationList[i].gameObject.GetComponent<UISprite>().spriteName = BetTypeAndAnimalStringTable[prizeType];
      }
      SoundManager.getInstance().PlayJsysAnimal(BetTypeAndAnimalStringTable[prizeSharkType]);
      Invoke("MoveAnimation", animalAnimationDurationShark);
      bingoEffectAnimationHolder.SetActive(true);
    }
    AnimalAnimationHolder.SetActive(true);
    Invoke("hideAnimalAnimation", animalAnimationDuration);
    Invoke("hideBingoEffect", animalAnimationDurationShark);
  }

  void hideAnimalAnimation()
  {
    AnimalAnimationHolder.SetActive(false);
  }

  void hideBingoEffect()
  {
    bingoEffectAnimationHolder.SetActive(false);
  }


  void showBetReslut()
  {
    rewardHolder.SetActive(true);
  }

  public void BackToLobby()
  {
    // Stops the turn sound before leaving for the lobby.
    SoundManager.getInstance().PlayJackPotBingoSoundEffect(false, SoundManager.getInstance().JsysTurn);
    GameCenter.GotoLobbyScene(null);
  }

  public void onUserChangeBetType(string type)
  {
    // These handlers only forward the user's action to sharkControl.
    sharkControl.onUserChangeBetType(type);
  }

  public void onUserChangeBetValue(int type)
  {
    sharkControl.onUserChangeBetValue(type);
  }

  public void onUserBetAgain()
  {
    sharkControl.onUserBetAgain();
  }

  public void onUserBanker()
  {
    sharkControl.onUserBanker();
  }

  public void onAutoBet()
  {
    sharkControl.onUserSwitchAutoBetAgain();
  }

  void OnDestroy()
  {
  }

  public void changedanmakuStatus()
  {
    // Only the flag flips here; Update applies it to the danmaku object each frame while isInit is
    // true.
    if (isShowdanmaku)
    {
      isShowdanmaku = false;
    }
    else
    {
      isShowdanmaku = true;
    }
  }
}



/// <summary>
/// 金（方块、草花、红桃、黑桃)
/// </summary>
public class SmallGameSlotMachinesJinHuaCardControl : MonoBehaviour
{
  public UISprite cardSp;
  /// <summary>
  /// Start this instance.
  /// </summary>
  void Start()
  {
  }

  /// <summary>
  /// Update this instance.
  /// </summary>
  void Update()
  {
  }

  /// <summary>
  /// Setups the card sprite spriteName
  /// </summary>
  /// <param name="type"> type：【0-3】表示方块、草花、红桃、黑桃.</param>
  /// <param name="num"> num：表示类型那张牌.</param>
  public void setCardSpriteName(int type, int num)
  {
    // Without cardSp it returns before the card is shown.
    if (cardSp == null)
    {
      return;
    }
    string spriteName = string.Empty;
    // type picks the suit prefix and num is appended, so type 2 with num 5 gives redhearts5. A
    // type outside 0..3 assigns an empty sprite name but still shows the card.
    switch (type)
    {
      case 0: spriteName = "reddiamonds" + num; break;
      case 1: spriteName = "blackclubs" + num; break;
      case 2: spriteName = "redhearts" + num; break;
      case 3: spriteName = "blackspades" + num; break;
    }
    cardSp.spriteName = spriteName;
    gameObject.SetActive(true);
  }
}
