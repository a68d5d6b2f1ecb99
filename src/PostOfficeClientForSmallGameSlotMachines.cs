/*
 * Client side of a timed, round-based betting mini game. It registers for six server message
 * types, keeps the player's bet totals per position and the cost of each bet type, and drives the
 * reel, torpedo and result-panel animations. Stage messages go through onSetState, which allows
 * betting only in stage 1 and resets the bets in stage 4, while Update turns nextETA into a
 * countdown. A bet is checked locally in onUserBet and sent to the server, and only the server's
 * bet_put reply adds to the totals. The bet_res message spins the reels through startRun, which
 * ends by opening the result panel with the player's result stored earlier by the openPrize
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The player's own outcome for a round, filled by JsonUtility from the "res" field of the
/// openPrize message, so the field names must match the JSON keys.
/// </summary>
[Serializable]
public class SmallGameSlotMachinesResult
{
	public int type;
	public long betLastCoin;
	public long betPrizeWorth;
	public int swFlag;
	public long swPrizeWorth;
	public long swSysPrizeWorth;
	public int doubleFlag;
	public string message;
}

/// <summary>
/// One round's public outcome, read both from the bet_res message and from the history array in the
/// init message.
/// </summary>
[Serializable]
public class SmallGameSlotMachinesRecorder
{
	public string betPrizeDoubleKey;
	public string betSysPrizeKey;
	public long betSysPrizeWorth;
	public int doubleFlag;
	public int swSysFlag;
}

/// <summary>
/// Wrapper object so JsonUtility, which cannot parse a top-level JSON array, can read the history
/// array once it is wrapped as {"list":[...]}.
/// </summary>
[Serializable]
public class SmallGameSlotMachinesRecorderList
{
	public SmallGameSlotMachinesRecorder[] list;
}

public class PostOfficeClientForSmallGameSlotMachines : PostOfficeClient
{
	private PostOffice POST;
	/// <summary>
	/// Maps bet type (worth type 1..6) to coin cost; Start fills defaults and the init message may
	/// overwrite the cost of any type already present.
	/// </summary>
	private Dictionary<int, int> slotBetTypeCostList;
	/// <summary>
	/// The player's total coins bet this round on each of the seven positions FISH_1..FISH_6 and
	/// SW.
	/// </summary>
	public Dictionary<string, int> slotBetPostionList;
	public IdWithCount[] testList;
	public bool isInit;
	public bool isUserCanBet;
	public List<SmallGameSlotMachinesRecorder> history;
	/// <summary>
	/// Set by the openPrize message and read by openResultPanel only while isGetUserResult is true.
	/// </summary>
	public SmallGameSlotMachinesResult nowUserResult;
	/// <summary>
	/// Set by the bet_res message and read during the reel animation and the result panel.
	/// </summary>
	public SmallGameSlotMachinesRecorder nowPublicResult;
	/// <summary>
	/// Local clock time when the current stage ends; Update and getNextStateTime count down to it.
	/// </summary>
	public DateTime nextETA;
	public bool isOnTest;
	public int nextTime;
	public string testBetPostion;
	public int testBetType;
	public bool testBet;
	public UILabel timeLabel;
	public UILabel timeTip;
	public UILabel userCoin;
	public UILabel userName;
	private string timeTipString;
	public SmallGameSlotMachinesBetTypeSeletor[] betTypeSeletorList;
	public SmallGameSlotMachinesRecordControl fishRecordControl;
	public SmallGameSlotMachinesLottery IconItem0;
	public SmallGameSlotMachinesLottery IconItem1;
	public SmallGameSlotMachinesLottery IconItem2;
	/// <summary>
	/// Reel icon indexes 1..6 from getIconIndex; reels 0 and 1 always get the same value.
	/// </summary>
	public int iconIndex0;
	public int iconIndex1;
	public int iconIndex2;
	public GameObject[] resultList;
	public UISprite[] resultHalo;
	public UIPanel resultPanel;
	public UILabel resultBetCoin;
	public GameObject sorryTip;
	public UILabel resultSystemSWCoin;
	public UILabel resultSWCoin;
	public UIGrid resultAtion;
	public UISprite[] resultSpList;
	public UISprite resultMultipleSp;
	public GameObject resultMultipleDouble;
	public GameObject scorllView0;
	public GameObject scorllView1;
	public GameObject scorllView2;
	public GameObject viewNormarlEffect;
	public GameObject viewDoubleEffect;
	public GameObject resultNormarlEffect;
	public GameObject resultDoubleEffect;
	public GameObject resultDoubleTite;
	public UISprite[] torpedoSpriteList;
	public UIPanel windowPanel;
	public GameObject rulePanel;
	public UIPanel torpedoPanel;
	/// <summary>
	/// Becomes true when an openPrize result arrives and false again once openResultPanel has used
	/// it, so a round without one hides the prize rows.
	/// </summary>
	private bool isGetUserResult;
	public GameObject[] effectList;
	public GameObject loadingPanel;
	public GameObject bottomMenu;
	/// <summary>
	/// Current stage number from the server; only 1 enables betting, and the countdown is shown
	/// only in stages 1 and 3.
	/// </summary>
	public int betState = 3;
	/// <summary>
	/// Selected bet type; -1 would block position clicks in onPositionTypeSelectionChange.
	/// </summary>
	public int bet_Type = 1;
	/// <summary>
	/// Every torpedo clone, from the player or ambient, goes here so the next stage 1 can destroy
	/// them all.
	/// </summary>
	public List<UISprite> torpedoSpriteListPool = new List<UISprite>();
	/// <summary>
	/// Base local y of the bet row that torpedoes fly to.
	/// </summary>
	private float bottomMenuHeight = -875f;
	public int autoBetMinTimes = 30;
	public int autoBetMaxTimes = 60;
	public float autoBetIntervalTimeMin = 0.05f;
	public float autoBetIntervalTimeMax = 0.7f;
	public int autoBetCountMin = 1;
	public int autoBetCountMax = 5;
	public float autoBetFlyTime = 0.2f;
	public float autoBetDelayTimeMin = 0.01f;
	public float autoBetDelayTimeMax = 0.15f;
	public float waitToShowReultDuration = 1f;
	/// <summary>
	/// Height above the target at which ambient torpedoes start before they drop.
	/// </summary>
	[Tooltip("子弹飞行获得的高度")]
	public float torpedoMoveHeight = 200f;

	/// <summary>
	/// The init request is sent first; its reply fills history, costs, bet totals and the stage,
	/// and only then sets isInit and hides the loading panel.
	/// </summary>
	private void Start()
	{
		POST = GameCenter.POST;
		POST.RegistPostOfficeClient("smallGame_bet_put", this);
		POST.RegistPostOfficeClient("smallGame_bet_cancel", this);
		POST.RegistPostOfficeClient("smallGame_bet_init", this);
		POST.RegistPostOfficeClient("smallGame_bet_status", this);
		POST.RegistPostOfficeClient("smallGame_bet_openPrize", this);
		POST.RegistPostOfficeClient("smallGame_bet_res", this);
		POST.MsgOut(NetMessageType.SmallGameSlotMachinesInit);
		slotBetTypeCostList = new Dictionary<int, int>();
		// Default costs, which stay in use for any type the init message's bet_worth_list leaves
		// out.
		slotBetTypeCostList.Add(1, 20000);
		slotBetTypeCostList.Add(2, 100000);
		slotBetTypeCostList.Add(3, 500000);
		slotBetTypeCostList.Add(4, 1000000);
		slotBetTypeCostList.Add(5, 2000000);
		slotBetTypeCostList.Add(6, 4000000);
		// Creates the position dictionary with all seven positions at zero.
		onResetUserBetList();
		userName.text = GameCenter.NowUser.userNickname;
		history = new List<SmallGameSlotMachinesRecorder>();
		setBetButtonstate(true, bet_Type);
	}

	private void Update()
	{
		// Inspector switch for testing: places one bet with testBetPostion and testBetType, then
		// clears itself so it fires only once.
		if (testBet)
		{
			testBet = false;
			onUserBet(testBetPostion, testBetType);
		}
		// Nothing updates until the init message has set a valid stage.
		if (isInit)
		{
			userCoin.text = GameCenter.NowUser.coin.ToString();
			nextTime = getNextStateTime();
			// The label is blank when no time is left or the stage has no countdown.
			if (nextTime > 0 && (betState == 1 || betState == 3))
			{
				timeLabel.text = nextTime.ToString();
			}
			else
			{
				timeLabel.text = string.Empty;
			}
		}
	}

	public override void onMessage(string typeId, Hashtable msg)
	{
		switch (typeId)
		{
		case "smallGame_bet_put":
			onMsgSlotMechinesBet(msg);
			break;
		case "smallGame_bet_cancel":
			onMsgSlotMechinesBetCancel(msg);
			break;
		case "smallGame_bet_init":
			onMsgSlotMechinesInit(msg);
			break;
		case "smallGame_bet_status":
			onMsgSlotMechinesStatus(msg);
			break;
		case "smallGame_bet_openPrize":
			onMsgSlotMechinesOpenPrize(msg);
			break;
		case "smallGame_bet_res":
			onMsgSlotMechinesBetResult(msg);
			break;
		}
	}

	private void onMsgSlotMechinesBet(Hashtable msg)
	{
		// A missing status defaults to "1", which matches none of the branches, so the message is
		// ignored.
		int num = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
		if (num == 0)
		{
			string hashtableValue = PostOfficeWorker.getHashtableValue(msg, "bet_type");
			int num2 = int.Parse(PostOfficeWorker.getHashtableValue(msg, "worth_type", "-1"));
			// Unknown positions or worth types are ignored; the cost comes from the local table,
			// not from the message.
			if (hashtableValue != null && slotBetPostionList.ContainsKey(hashtableValue) && slotBetTypeCostList.ContainsKey(num2))
			{
				// Example: worth type 2 on FISH_3 adds 100000 (the default cost) to that
				// position's total.
				slotBetPostionList[hashtableValue] += slotBetTypeCostList[num2];
				Debug.Log("[SLOTMECHINES] Bet successed : @ " + hashtableValue + " == " + num2 + " :: " + slotBetTypeCostList[num2]);
				// isUserBet true makes the torpedo fly from its template's spot in the panel.
				torpedoMoveAnimation(num2, hashtableValue, true);
			}
		}
		else if (num == -2)
		{
			if (isOnTest)
			{
				Debug.Log("[SLOTMECHINES] Bet faild : @  Less Coin");
			}
			GameCenter.WINDOW.OpenShopCoin();
		}
		else if (num == -99)
		{
			GameCenter.ALERT.CreatWarningBox(PostOfficeWorker.getHashtableValue(msg, "desc"), null, GameCenter.DD.GetText("T_Warning"), "确定");
		}
	}

	private void onMsgSlotMechinesBetCancel(Hashtable msg)
	{
		int num = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
		if (num == 0)
		{
			onResetUserBetList();
		}
	}

	private void onMsgSlotMechinesInit(Hashtable msg)
	{
		// Each JSON array is wrapped in {"list":...} before parsing, since JsonUtility needs an
		// object at the root.
		string hashtableValue = PostOfficeWorker.getHashtableValue(msg, "history", "[]");
		hashtableValue = "{\"list\":" + hashtableValue + "}";
		SmallGameSlotMachinesRecorder[] list = JsonUtility.FromJson<SmallGameSlotMachinesRecorderList>(hashtableValue).list;
		// The whole history is replaced, not merged; the newest round is first, matching the
		// Insert(0) in onMsgSlotMechinesBetResult.
		history = new List<SmallGameSlotMachinesRecorder>();
		if (list.Length > 0)
		{
			SmallGameSlotMachinesRecorder[] array = list;
			foreach (SmallGameSlotMachinesRecorder item in array)
			{
				history.Add(item);
			}
		}
		if (isOnTest)
		{
			Debug.Log("[SLOTMECHINES] Notify History Change  ");
		}
		string hashtableValue2 = PostOfficeWorker.getHashtableValue(msg, "bet_worth_list", "[]");
		hashtableValue2 = "{\"list\":" + hashtableValue2 + "}";
		IdWithCount[] array2 = (testList = JsonUtility.FromJson<IdWithCountList>(hashtableValue2).list);
		if (array2.Length > 0)
		{
			IdWithCount[] array3 = array2;
			foreach (IdWithCount idWithCount in array3)
			{
				// Ids come as strings; only existing bet types are updated, and a non-numeric id
				// makes int.Parse throw.
				if (slotBetTypeCostList.ContainsKey(int.Parse(idWithCount.id)))
				{
					slotBetTypeCostList[int.Parse(idWithCount.id)] = idWithCount.count;
				}
			}
		}
		string hashtableValue3 = PostOfficeWorker.getHashtableValue(msg, "user_history_bet", "[]");
		hashtableValue3 = "{\"list\":" + hashtableValue3 + "}";
		IdWithCount[] list2 = JsonUtility.FromJson<IdWithCountList>(hashtableValue3).list;
		if (list2.Length > 0)
		{
			IdWithCount[] array4 = list2;
			foreach (IdWithCount idWithCount2 in array4)
			{
				// Restores the player's totals from earlier in the round, for example after
				// reconnecting; unknown positions are skipped.
				if (slotBetPostionList.ContainsKey(idWithCount2.id))
				{
					slotBetPostionList[idWithCount2.id] = idWithCount2.count;
				}
			}
		}
		int num = int.Parse(PostOfficeWorker.getHashtableValue(msg, "cur_stage", "-1"));
		// A missing or negative stage returns before isInit is set, so the loading panel stays and
		// Update does nothing.
		if (num < 0)
		{
			Debug.Log("[Small Game Slot Machines] Wrong Now State @ " + num);
			return;
		}
		onSetState(num);
		// next_time is in milliseconds, unlike the seconds shown in the countdown.
		int millisecond = int.Parse(PostOfficeWorker.getHashtableValue(msg, "next_time", "0"));
		nextETA = DateTime.Now.AddMilliseconds(millisecond);
		isInit = true;
		loadingPanel.gameObject.SetActive(false);
	}

	private void onMsgSlotMechinesStatus(Hashtable msg)
	{
		// Same handling as the init stage, but the key here is bet_stage instead of cur_stage.
		int num = int.Parse(PostOfficeWorker.getHashtableValue(msg, "bet_stage", "-1"));
		if (num < 0)
		{
			Debug.Log("[Small Game Slot Machines] Wrong Now State @ " + num);
			return;
		}
		onSetState(num);
		int millisecond = int.Parse(PostOfficeWorker.getHashtableValue(msg, "next_time", "0"));
		nextETA = DateTime.Now.AddMilliseconds(millisecond);
	}

	private void onMsgSlotMechinesOpenPrize(Hashtable msg)
	{
		string hashtableValue = PostOfficeWorker.getHashtableValue(msg, "res", "{}");
		// Only stored here; it is shown when the reels stop, in openResultPanel.
		nowUserResult = JsonUtility.FromJson<SmallGameSlotMachinesResult>(hashtableValue);
		Debug.Log("[SLOTMECHINES] User Bet Result : @ " + nowUserResult.ToString());
		isGetUserResult = true;
	}

	private void onMsgSlotMechinesBetResult(Hashtable msg)
	{
		string hashtableValue = PostOfficeWorker.getHashtableValue(msg, "res", "{}");
		nowPublicResult = JsonUtility.FromJson<SmallGameSlotMachinesRecorder>(hashtableValue);
		if (isOnTest)
		{
			Debug.Log("[SLOTMECHINES] Public Bet Result : @ " + nowPublicResult.ToString());
		}
		// The first two reels show betSysPrizeKey and the third shows betPrizeDoubleKey.
		iconIndex0 = getIconIndex(nowPublicResult.betSysPrizeKey);
		iconIndex1 = iconIndex0;
		iconIndex2 = getIconIndex(nowPublicResult.betPrizeDoubleKey);
		history.Insert(0, nowPublicResult);
		// The reel animation ends by opening the result panel after waitToShowReultDuration.
		StartCoroutine(startRun());
	}

	public int getNextStateTime()
	{
		if (isInit)
		{
			// The cast to int truncates toward zero, and negative values are clamped: 2.7 s left
			// shows 2, and an overdue stage shows 0.
			return Mathf.Max(0, (int)nextETA.Subtract(DateTime.Now).TotalSeconds);
		}
		// -1 tells callers that the game is not initialised yet.
		return -1;
	}

	public IdWithCount[] getUserBetList()
	{
		if (!isInit)
		{
			// Empty before init, so callers never see the default zeros.
			return new IdWithCount[0];
		}
		List<IdWithCount> list = new List<IdWithCount>();
		foreach (KeyValuePair<string, int> slotBetPostion in slotBetPostionList)
		{
			list.Add(new IdWithCount(slotBetPostion.Key, slotBetPostion.Value));
		}
		return list.ToArray();
	}

	/// <summary>
	/// Checks the stage, the bet type, the position and the coin balance locally before sending;
	/// the totals only change when the server replies to onMsgSlotMechinesBet.
	/// </summary>
	public void onUserBet(string betPosition, int betType)
	{
		if (!isUserCanBet)
		{
			return;
		}
		if (slotBetTypeCostList.ContainsKey(betType) && slotBetPostionList.ContainsKey(betPosition))
		{
			int num = slotBetTypeCostList[betType];
			// Compares against the local cost table, so a cost changed on the server but not sent
			// in init could pass here and still be refused by the server.
			if (GameCenter.NowUser.coin >= num)
			{
				if (isOnTest)
				{
					Debug.Log("onUserBet" + betPosition + "  " + betType);
				}
				POST.MsgOut(NetMessageType.SmallGameSlotMachinesBet, betPosition, betType);
			}
			else
			{
				if (isOnTest)
				{
					Debug.Log("[SLOTMECHINES] Bet faild (Local) : @ " + betPosition + " == " + betType + " :: " + slotBetTypeCostList[betType]);
				}
				if (GameCenter.IsSimplifyPackage)
				{
					GameCenter.WINDOW.OnlyOpenShopCoin();
				}
				else
				{
					GameCenter.WINDOW.OpenShopCoin();
				}
			}
		}
		else if (isOnTest)
		{
			Debug.Log("[Small Game Slot Machines] Wrong Bet Type or Position  @ " + betPosition + "  " + betType);
		}
	}

	private void onResetUserBetList()
	{
		// Replaces the dictionary instead of clearing it, so any caller still holding the old
		// reference keeps the old totals.
		slotBetPostionList = new Dictionary<string, int>();
		slotBetPostionList.Add("FISH_1", 0);
		slotBetPostionList.Add("FISH_2", 0);
		slotBetPostionList.Add("FISH_3", 0);
		slotBetPostionList.Add("FISH_4", 0);
		slotBetPostionList.Add("FISH_5", 0);
		slotBetPostionList.Add("FISH_6", 0);
		slotBetPostionList.Add("SW", 0);
	}

	private void onSetState(int state)
	{
		betState = state;
		// Every stage except 1 closes betting, which also ends the doRandomToBetAnmation loop.
		isUserCanBet = false;
		switch (state)
		{
		case 1:
			timeTipString = "押注时间";
			isUserCanBet = true;
			// Torpedoes from the previous round are destroyed before the ambient torpedo loop
			// starts again.
			for (int num = torpedoSpriteListPool.Count - 1; num >= 0; num--)
			{
				UnityEngine.Object.Destroy(torpedoSpriteListPool[num].gameObject);
			}
			torpedoSpriteListPool.Clear();
			StartCoroutine(doRandomToBetAnmation());
			break;
		case 2:
			timeTipString = string.Empty;
			break;
		case 3:
			timeTipString = "开奖时间";
			break;
		case 4:
			timeTipString = string.Empty;
			// Stage 4 hides the last result and zeroes the bets for the next round.
			closeResultPanel();
			onResetUserBetList();
			if (isOnTest)
			{
				Debug.Log("[SLOTMECHINES] Notify History Change  ");
			}
			break;
		}
		timeTip.text = timeTipString;
		if (isOnTest)
		{
			Debug.Log("[SLOTMECHINES] Notify State Change  ");
		}
	}

	private IEnumerator doRandomToBetAnmation()
	{
		// The flag is checked again after each random wait, so the loop stops within one wait once
		// betting closes.
		while (isUserCanBet)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(autoBetDelayTimeMin, autoBetDelayTimeMax));
			randomToBetAnmation();
		}
	}

	public void onBetTypeSelectionChange(int type)
	{
		// Acts only when the toggle for that type is switched on; the type is 1-based, so
		// betTypeSeletorList needs at least type entries.
		if (bet_Type != type && betTypeSeletorList[type - 1].Toggle.value)
		{
			bet_Type = type;
			betTypeSeletorList[type - 1].Toggle.value = true;
		}
	}

	public void randomToBetAnmation()
	{
		if (!isUserCanBet)
		{
			return;
		}
		string text = "FISH_";
		int num = 1;
		string betPositonType = "FISH_1";
		betPositonType = "FISH_1";
		// Random.Range with ints excludes the top value: num is 1..6 and num2 is 1..7, so num <= 6
		// always holds.
		num = UnityEngine.Random.Range(1, 7);
		int num2 = UnityEngine.Random.Range(1, 7 + 1);
		if (num <= 6)
		{
			// Example: num 5, num2 7 gives a type-6 torpedo to SW; num 3, num2 7 sends a type-3
			// torpedo to FISH_1; num 2, num2 4 sends a type-2 torpedo to FISH_4.
			if (num2 >= 7 && num >= 5)
			{
				num = 6;
				betPositonType = "SW";
			}
			else if (num2 <= 6)
			{
				betPositonType = text + num2;
			}
		}
		torpedoMoveAnimation(num, betPositonType);
	}

	public void onPositionTypeSelectionChange(string positon)
	{
		// Forwards a position click as a bet of the selected type.
		if (bet_Type != -1)
		{
			onUserBet(positon, bet_Type);
		}
	}

	public void setBetButtonstate(bool type, int index_type)
	{
		SmallGameSlotMachinesBetTypeSeletor[] array = betTypeSeletorList;
		foreach (SmallGameSlotMachinesBetTypeSeletor smallGameSlotMachinesBetTypeSeletor in array)
		{
			smallGameSlotMachinesBetTypeSeletor.setAvailable(type, index_type);
		}
	}

	private IEnumerator startRun()
	{
		// Two steps 0.3 s apart: reels 0 and 1 start first, then reel 2.
		for (int i = 0; i < 2; i++)
		{
			yield return new WaitForSeconds(0.3f);
			if (i == 0)
			{
				SoundManager.getInstance().PlayJackPotBingoSoundEffect(true);
				IconItem0.IconIndex = iconIndex0;
				IconItem0.resetRunDistance(1800f);
				IconItem0.status = 1;
				IconItem0.IsStop = true;
				shakeAnimation(scorllView0, 5f);
				IconItem1.IconIndex = iconIndex1;
				IconItem1.resetRunDistance(1800f);
				IconItem1.status = 1;
				IconItem1.IsStop = true;
				shakeAnimation(scorllView1, 5f);
				// When reel 1 finishes, reel 2 is marked to stop and the shaking and effects of
				// the first two reels end.
				IconItem1.setcallback(delegate
				{
					IconItem2.IsStop = true;
					stopshakeAnimation(scorllView0);
					stopshakeAnimation(scorllView1);
					effectList[0].gameObject.SetActive(false);
					effectList[1].gameObject.SetActive(false);
				});
				effectList[0].gameObject.SetActive(true);
				effectList[1].gameObject.SetActive(true);
			}
			else if (i == 1)
			{
				IconItem2.IconIndex = iconIndex2;
				// Reel 2 runs four times as far (7200 against 1800) and shakes longer, so it
				// finishes last; its end action leads to the result panel.
				IconItem2.resetRunDistance(7200f);
				IconItem2.status = 1;
				shakeAnimation(scorllView2, 8.5f);
				IconItem2.setEndAction(delegate
				{
					IconItem0.IsStop = false;
					IconItem1.IsStop = false;
					IconItem2.IsStop = false;
					resultBetCoin.text = "0";
					resultSWCoin.text = "0";
					SoundManager.getInstance().PlayJackPotBingoSoundEffect(false);
					stopshakeAnimation(scorllView2);
					GameObject[] array = effectList;
					foreach (GameObject gameObject in array)
					{
						gameObject.gameObject.SetActive(false);
					}
					// doubleFlag 1 selects the double effect and 0 the normal one; any other value
					// shows neither.
					viewNormarlEffect.SetActive(nowPublicResult.doubleFlag == 0);
					viewDoubleEffect.SetActive(nowPublicResult.doubleFlag == 1);
					StartCoroutine(waitOpen());
				});
				effectList[2].gameObject.SetActive(true);
			}
		}
	}

	private IEnumerator waitOpen()
	{
		yield return new WaitForSeconds(waitToShowReultDuration);
		openResultPanel();
	}

	public void openResultPanel()
	{
		SoundManager.getInstance().PlayJackPotSoundEffect(false);
		resultPanel.gameObject.SetActive(true);
		if (isOnTest)
		{
			Debug.Log("nowUserResult.doubleFlag:" + nowUserResult.doubleFlag);
		}
		if (isOnTest)
		{
			Debug.Log("nowPublicResult.doubleFlag:" + nowPublicResult.doubleFlag);
		}
		for (int i = 0; i < resultSpList.Length; i++)
		{
			// The first two result sprites use the system key and the rest use the double key,
			// mirroring the reels.
			if (i < 2)
			{
				resultSpList[i].spriteName = "minigameItem_0" + getIconIndex(nowPublicResult.betSysPrizeKey);
			}
			else
			{
				resultSpList[i].spriteName = "minigameItem_0" + getIconIndex(nowPublicResult.betPrizeDoubleKey);
			}
		}
		resultMultipleDouble.SetActive(nowPublicResult.doubleFlag == 1);
		// getIconIndex gives 1..6, so the sprite names end in a single digit.
		resultMultipleSp.spriteName = "minifish_0" + getIconIndex(nowPublicResult.betSysPrizeKey);
		resultMultipleSp.MakePixelPerfect();
		resultNormarlEffect.SetActive(nowPublicResult.doubleFlag == 0);
		resultDoubleEffect.SetActive(nowPublicResult.doubleFlag == 1);
		resultDoubleTite.SetActive(nowPublicResult.doubleFlag == 1);
		// Indexed by icon index minus one, so resultHalo needs at least six entries;
		// closeResultPanel hides them again.
		resultHalo[getIconIndex(nowPublicResult.betSysPrizeKey) - 1].gameObject.SetActive(true);
		if (isGetUserResult)
		{
			// Cleared so the next round shows no prize unless a new openPrize arrives.
			isGetUserResult = false;
			// swFlag 1 also shows the SW prize row.
			if (nowUserResult.swFlag == 1)
			{
				resultList[0].gameObject.SetActive(nowUserResult.betPrizeWorth > 0);
				resultList[2].gameObject.SetActive(true);
				// Amounts of 100000 or more are shown in units of 10000 with a "w" suffix, using
				// integer division: 250000 gives "25w", 156789 gives "15w", 99999 stays "99999".
				resultBetCoin.text = ((nowUserResult.betPrizeWorth / 100000 <= 0) ? nowUserResult.betPrizeWorth.ToString() : (nowUserResult.betPrizeWorth / 10000 + "w"));
				resultSWCoin.text = ((nowUserResult.swPrizeWorth / 100000 <= 0) ? nowUserResult.swPrizeWorth.ToString() : (nowUserResult.swPrizeWorth / 10000 + "w"));
				resultSystemSWCoin.text = ((nowUserResult.swSysPrizeWorth / 100000 <= 0) ? nowUserResult.swSysPrizeWorth.ToString() : (nowUserResult.swSysPrizeWorth / 10000 + "w"));
			}
			else
			{
				resultList[0].gameObject.SetActive(nowUserResult.betPrizeWorth > 0);
				resultBetCoin.text = ((nowUserResult.betPrizeWorth / 100000 <= 0) ? nowUserResult.betPrizeWorth.ToString() : (nowUserResult.betPrizeWorth / 10000 + "w"));
				// The sorry tip appears only when no bet prize row is shown.
				sorryTip.SetActive(!resultList[0].gameObject.activeSelf);
				resultList[2].gameObject.SetActive(false);
			}
		}
		else
		{
			// With no player result received, every prize row is hidden.
			GameObject[] array = resultList;
			foreach (GameObject gameObject in array)
			{
				gameObject.SetActive(false);
			}
		}
	}

	public void closeResultPanel()
	{
		UISprite[] array = resultHalo;
		foreach (UISprite uISprite in array)
		{
			uISprite.gameObject.SetActive(false);
		}
		resultPanel.gameObject.SetActive(false);
		viewNormarlEffect.SetActive(false);
		viewDoubleEffect.SetActive(false);
		resultNormarlEffect.SetActive(false);
		resultDoubleEffect.SetActive(false);
		sorryTip.SetActive(false);
	}

	public void closeResultIconList()
	{
	}

	/// <summary>
	/// Maps FISH_1..FISH_6 to 1..6; any other key, including "SW" and null, maps to 1.
	/// </summary>
	private int getIconIndex(string betSysPrizeKey)
	{
		int result = 0;
		if (betSysPrizeKey == "FISH_1")
		{
			result = 1;
		}
		else if (betSysPrizeKey == "FISH_2")
		{
			result = 2;
		}
		else if (betSysPrizeKey == "FISH_3")
		{
			result = 3;
		}
		else if (betSysPrizeKey == "FISH_4")
		{
			result = 4;
		}
		else if (betSysPrizeKey == "FISH_5")
		{
			result = 5;
		}
		else if (betSysPrizeKey == "FISH_6")
		{
			result = 6;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// iTween shake with a small offset for the given duration; stopshakeAnimation ends it early.
	/// </summary>
	private void shakeAnimation(GameObject obj, float duration)
	{
		Vector3 amount = new Vector3(0.02f, 0.03f, 0f);
		iTween.ShakePosition(obj, amount, duration);
	}

	private void stopshakeAnimation(GameObject obj)
	{
		iTween.Stop(obj);
	}

	/// <summary>
	/// Clones a torpedo sprite of the given type and tweens it to a jittered spot under the chosen
	/// bet position.
	/// </summary>
	private void torpedoMoveAnimation(int torpedoType, string betPositonType, bool isUserBet = false)
	{
		if (isOnTest)
		{
			Debug.Log("----------------------------------------------------torpedoType:" + torpedoType + "betPositonType:" + betPositonType);
		}
		// Types below 1 are ignored; the type is also used as a 1-based index into
		// torpedoSpriteList.
		if (torpedoType < 1)
		{
			return;
		}
		Vector3 vector;
		switch (betPositonType)
		{
		case "FISH_1":
			// Random.Range(0, 60) with ints gives 0..59, so FISH_1 targets x -1605..-1546 and y
			// -875..-919 with the default bottomMenuHeight.
			vector = new Vector3((float)(-1605 + UnityEngine.Random.Range(0, 60)), (float)bottomMenuHeight - (float)UnityEngine.Random.Range(0, 45), 0f);
			break;
		case "FISH_2":
			vector = new Vector3((float)(-1355 + UnityEngine.Random.Range(0, 60)), (float)bottomMenuHeight - (float)UnityEngine.Random.Range(0, 45), 0f);
			break;
		case "FISH_3":
			vector = new Vector3((float)(-1095 + UnityEngine.Random.Range(0, 60)), (float)bottomMenuHeight - (float)UnityEngine.Random.Range(0, 45), 0f);
			break;
		case "SW":
			// The SW column is jittered over a taller band: y ranges from 25 above
			// bottomMenuHeight down to 39 below it.
			vector = new Vector3((float)(-795 + UnityEngine.Random.Range(0, 60)), (float)bottomMenuHeight + 25f - (float)UnityEngine.Random.Range(0, 65), 0f);
			break;
		case "FISH_4":
			vector = new Vector3((float)(-475 + UnityEngine.Random.Range(0, 60)), (float)bottomMenuHeight - (float)UnityEngine.Random.Range(0, 45), 0f);
			break;
		case "FISH_5":
			vector = new Vector3((float)(-215 + UnityEngine.Random.Range(0, 60)), (float)bottomMenuHeight - (float)UnityEngine.Random.Range(0, 45), 0f);
			break;
		case "FISH_6":
			vector = new Vector3((float)(15 + UnityEngine.Random.Range(0, 60)), (float)bottomMenuHeight - (float)UnityEngine.Random.Range(0, 45), 0f);
			break;
		default:
			// Any unknown position uses the FISH_1 column.
			vector = new Vector3((float)(-1605 + UnityEngine.Random.Range(0, 60)), (float)bottomMenuHeight - (float)UnityEngine.Random.Range(0, 45), 0f);
			break;
		}
		UISprite uISprite = UnityEngine.Object.Instantiate(torpedoSpriteList[torpedoType - 1]);
		uISprite.transform.parent = torpedoPanel.transform;
		// The player's torpedoes start where their template sits; ambient ones start
		// torpedoMoveHeight above the target and drop onto it.
		uISprite.transform.localPosition = (isUserBet ? torpedoSpriteList[torpedoType - 1].transform.localPosition : new Vector3(vector.x, vector.y + (float)torpedoMoveHeight, vector.z));
		uISprite.transform.localScale = Vector3.one;
		uISprite.gameObject.SetActive(true);
		// Tracked so onSetState can destroy it when the next betting stage begins.
		torpedoSpriteListPool.Add(uISprite);
		if (isUserBet)
		{
			// The player's torpedoes are drawn above others and fly in autoBetFlyTime; ambient
			// ones are greyed and take a random 0.1..0.5 s.
			uISprite.depth = 10;
			TweenPosition.Begin(uISprite.gameObject, autoBetFlyTime, vector);
		}
		else
		{
			uISprite.color = new Color(0.7f, 0.7f, 0.7f);
			TweenPosition.Begin(uISprite.gameObject, UnityEngine.Random.Range(0.1f, 0.5f), vector);
		}
	}

	public void closeMiniGame()
	{
		Debug.Log("closeMiniGame");
		GameCenter.GotoLobbyScene();
	}

	public void openRulePanel()
	{
		windowPanel.gameObject.SetActive(true);
		rulePanel.gameObject.SetActive(true);
	}

	public void closeRulePanel()
	{
		windowPanel.gameObject.SetActive(false);
		rulePanel.gameObject.SetActive(false);
	}
}
