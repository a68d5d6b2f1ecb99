/*
 * Runs the table screen of a betting mini game. Server callbacks (the public jinHua* methods)
 * update the seat, banker, bet-area and result widgets, and the button handlers pass the player's
 * choices to data. Coins are cloned from one template sprite and tracked per bet area in
 * flyCoinTable. Bet animations fill those lists, result animations empty or double them, and the
 * clean state clears them. A result plays as a chain of coroutines: the banker's cards, the four
 * areas' cards, coins from losing areas flying to the banker, the banker paying winning areas, and
 * finally every remaining coin flying out and being destroyed. Update refreshes labels only after
 * jinHuaInitDone sets isInit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zalretec;

public class SmallGameSlotMachinesJinHuaControl : MonoBehaviour
{
		/// <summary>
		/// Supplies the state, counts and bet values read each frame and in callbacks, and receives
		/// the player's button actions.
		/// </summary>
		public PostOfficeClientForSmallGameJinHua data;

		public UILabel userCoin;
		public UILabel userName;
		public UILabel bankerCoin;
		public UILabel bankerName;
		public UISprite bankerCoinSprite;
		public UISprite bankerHeadImg;
		public SmallGameSlotMachinesJinHuaCardControl[] bankerCard;
		public UISprite bankerCardType;
		public UILabel bankerBtn;

		public SmallGameSlotMachinesJinHuaResultConCtrol[] resultCard;
		public SmallGameSlotMachinesJinHuaUserControl[] users;
		public SmallGameSlotMachinesBtnControl[] betBtnsControl;

		/// <summary>
		/// Maps a result's player.type (0–5) to the sprite name for its card type; a type outside
		/// 0–5 throws KeyNotFoundException where it is looked up.
		/// </summary>
		public Dictionary<int, string> cardDescTable;
		public Dictionary<string, int> betTypeTable;
		/// <summary>
		/// Local positions keyed 0–14. Keys 9–12 are the four bet areas, 14 is where banker-side
		/// coins gather, 13 is the origin of bet coins, and 13 and 0 receive coins at the end of a
		/// round.
		/// </summary>
		public Dictionary<int,Vector3> Position;
		public UISprite coin;
		/// <summary>
		/// Live coin objects per bet area, keyed by area position minus 9, so bet_1 at position 9
		/// uses key 0.
		/// </summary>
		public Dictionary<int,List<GameObject>> flyCoinTable;
		private int flyCoinTable_index = 0;
		/// <summary>
		/// Cursor shared by the result coroutines. It indexes tableResultInfo, where entry 0 is the
		/// banker and 1–4 are the areas, and it indexes resultCard one lower.
		/// </summary>
		private int resultFlyCoin_index;
		public float coinFlyDuration=0.5f;
// object initDone
		private bool isInit = false;
// history records
		public UIPanel window;

		private SmallGameJinHuaResult[] tableResultInfo;
		
		public SmallGameSlotMachinesJinHuaRecordsControl history;
		public bool isShowHistoryRecords = false;

//rule
		public GameObject ruleObj;
		public bool isShowRule = false;

		public UILabel timer;
		public UILabel peopleTotal;
		public UILabel selfPrizeLabel;
		public UILabel bankerPrizeLabel;

		public bool isShowdanmaku=false;

		/// <summary>
		/// Builds the lookup tables and hides the seat, banker and result widgets; flyCoinTable
		/// must exist before any bet callback animates coins.
		/// </summary>
		void Start()
		{
				cardDescTable = new Dictionary<int, string>();
				cardDescTable.Add(0, "pokertype_01");
				cardDescTable.Add(1, "pokertype_02");
				cardDescTable.Add(2, "pokertype_03");
				cardDescTable.Add(3, "pokertype_04");
				cardDescTable.Add(4, "pokertype_05");
				cardDescTable.Add(5, "pokertype_06");

				Position = new Dictionary<int, Vector3>();
				Position.Add(0,new Vector3(-722,-500));
				Position.Add(1,new Vector3(-780,-235));
				Position.Add(2,new Vector3(-800,55));
				Position.Add(3,new Vector3(-800,-135));
				Position.Add(4,new Vector3(-780,-320));
				Position.Add(5,new Vector3(790,235));
				Position.Add(6,new Vector3(830,55));
				Position.Add(7,new Vector3(830,-135));
				Position.Add(8,new Vector3(790,-320));
				Position.Add(9,new Vector3(-400,045));
				Position.Add(10,new Vector3(-135,045));
				Position.Add(11,new Vector3(135,045));
				Position.Add(12,new Vector3(400,045));
				Position.Add(13,new Vector3(722,-500));
				Position.Add(14,new Vector3(-200,615));

				betTypeTable = new Dictionary<string, int>();

				foreach (var item in users) {
						item.setUserInfo(false);
				}
				bankerCoin.text = "0";
				bankerName.text = string.Empty;

				foreach (var item in resultCard) {
						item.setCardInfo(false);
				}

				SoundManager.getInstance().PlayMiniGameZJHBGM();

				timer.text= string.Empty;

				BankerInfo(false);
				tableResultInfo=null;

				// Exactly four keys, one per bet area, which moveToStartPos iterates over.
				flyCoinTable=new Dictionary<int, List<GameObject>>();
				flyCoinTable.Add(0,new List<GameObject>());
				flyCoinTable.Add(1,new List<GameObject>());
				flyCoinTable.Add(2,new List<GameObject>());
				flyCoinTable.Add(3,new List<GameObject>());
				flyCoinTable_index=0;
		}

		public void BankerInfo(bool isShow)
		{
				foreach (var item in bankerCard) {
						item.gameObject.SetActive(isShow);
				}
				bankerCoin.gameObject.SetActive(isShow);
				bankerName.gameObject.SetActive(isShow);
				bankerCoinSprite.gameObject.SetActive(isShow);
				bankerHeadImg.gameObject.SetActive(isShow);
				bankerCardType.gameObject.SetActive (isShow);
		}
		#region coinAnimation
		/// <summary>
		/// Clones the coin template and flies the clones from setPos to toPos. With setPos 14 (the
		/// banker paying a winning area), the count equals the coins already in that area, so the
		/// pile doubles; otherwise the count comes from the bet size. toPos must be 9–12, because
		/// each clone is added to flyCoinTable[toPos-9].
		/// </summary>
		public void coinBetAnimation(int setPos,int toPos,long desc)
		{
			int flyCoinCount=0;
			if(setPos==14)
			{
				flyCoinCount=flyCoinTable[toPos-9].Count;
			}
			else
				flyCoinCount=getflyCoinCount(desc,toPos);
			Vector3 vector=new Vector3();
			for (int i = 0; i < flyCoinCount; i++) {
					GameObject newObj = GameObject.Instantiate(coin.gameObject) as GameObject;
					newObj.transform.parent = coin.gameObject.transform.parent;
					newObj.transform.localScale = Vector3.one;
					newObj.SetActive(true);
						flyCoinTable[toPos-9].Add(newObj);

						// The start point is jittered by about ±50 around the origin so the coins
						// don't stack.
						newObj.transform.localPosition = new Vector3(Position[setPos].x+Random.Range(-50,50),Position[setPos].y+Random.Range(-50,50));
						if(toPos==13||toPos==0)
						{
						vector=Position[setPos];
						}
						else
						vector=new Vector3(Position[toPos].x+Random.Range(-70,70),Position[toPos].y+Random.Range(-20,60));
						// Each coin tweens over coinFlyDuration and stays in its area's list until
						// a result animation or the clean state removes it.
						TweenPosition.Begin(newObj.gameObject,coinFlyDuration,vector);
					SoundManager.getInstance().playZJH_flyCoin();
			}
		}
		/// <summary>
		/// Buckets the amount into one to five coins: below 10000 gives 1, below 100000 gives 2,
		/// below 500000 gives 3, below 1000000 gives 4, and anything else gives 5; for example
		/// 250000 gives 3.
		/// </summary>
		int getflyCoinCount(long desc,int toPos)
		{
			int flyCoinCount=0;
			if(desc<10000)
				flyCoinCount=1;
			else if(desc<100000)
				flyCoinCount=2;
			else if(desc<500000)
				flyCoinCount=3;
			else if(desc<1000000)
				flyCoinCount=4;
			else
				flyCoinCount=5;
			return flyCoinCount;
		}

		/// <summary>
		/// Last stage of the result sequence; it starts one coin-by-coin chain per area, each with
		/// a total budget of coinFlyDuration+0.2 s.
		/// </summary>
		public void moveToStartPos()
		{
			for (int i1 = 0; i1 < flyCoinTable.Count; i1++) {
					StartCoroutine(moveToStartPos1(0,coinFlyDuration+0.2f,i1));
			}
		}

		IEnumerator moveToStartPos1(int index,float time,int bet_num)
		{
			// Spreads an area's coins over time: with the default 0.7 s and 8 coins, each step
			// waits about 0.0875 s. An empty list makes the divisor zero, which gives an infinite
			// wait, so that chain never proceeds.
			yield return new WaitForSeconds(time/flyCoinTable[bet_num].Count);
				// Reads the player's own bet on this area by bet code (bet_num 0 becomes "bet_1");
				// when it is nonzero, half of the area's coins count as the player's.
				int s=data.getSelfBetValue("bet_"+(bet_num+1));
				int selfCoinCount=0;
				if(s!=0)
					selfCoinCount=flyCoinTable[bet_num].Count/2;
				SoundManager.getInstance().playZJH_flyCoin();
				// tableResultInfo is offset by one because entry 0 is the banker. On a draw the
				// first half of the coins go to position 14 and the rest to 13; otherwise the
				// player's share goes to 0 and the rest to 13.
				if(tableResultInfo[bet_num+1].isWin==0)
				{
					if(index<flyCoinTable[bet_num].Count/2)
						TweenPosition.Begin(flyCoinTable[bet_num][index],coinFlyDuration,Position[14]);
					else
						TweenPosition.Begin(flyCoinTable[bet_num][index],coinFlyDuration,Position[13]);
				}
				else
				{
					if(index<selfCoinCount)                   
						TweenPosition.Begin(flyCoinTable[bet_num][index],coinFlyDuration,Position[0]);
					else
						TweenPosition.Begin(flyCoinTable[bet_num][index],coinFlyDuration,Position[13]);
				}
				StartCoroutine(destroyedCoin(flyCoinTable[bet_num][index]));
				index++;
				// The recursion advances one coin per step until the area's list is exhausted.
				if(index<flyCoinTable[bet_num].Count)
						StartCoroutine(moveToStartPos1(index,time, bet_num));
		}

		/// <summary>
		/// Waits 0.2 s longer than the tween so the coin finishes moving before it is deactivated
		/// and destroyed.
		/// </summary>
		IEnumerator destroyedCoin(GameObject obj)
		{
			yield return new WaitForSeconds(coinFlyDuration+0.2f);
				obj.SetActive(false);
				UnityEngine.Object.Destroy(obj,0);
		}
		#endregion

		/// <summary>
		/// Only flips the flag; Update applies it to the world-message object every frame.
		/// </summary>
		public void changedanmakuStatus()
		{
				if(isShowdanmaku==true)
						isShowdanmaku=false;
				else
						isShowdanmaku=true;
		}

		#region ////>
		// Update is called once per frame
		void Update ()
		{
			// Nothing refreshes until jinHuaInitDone sets isInit, so data fields are read only
			// after initialization.
			if (isInit) {
				if(isShowdanmaku)
					GameCenter.WINDOW.worldMessage.YHdanmakuObj.gameObject.SetActive(true);
				else
					GameCenter.WINDOW.worldMessage.YHdanmakuObj.gameObject.SetActive(false);
				
						userName.text = GameCenter.NowUser.userNickname;
						userCoin.text = GameCenter.NowUser.coin.ToString ();

						peopleTotal.text=data.nowUserCount.ToString();
						// The banker button caption follows nowUserBankerStatus: -1, 0 and any
						// other value each get their own text.
						if(data.nowUserBankerStatus==-1)
						bankerBtn.text="我要上庄";                         
						else if(data.nowUserBankerStatus==0)
						bankerBtn.text="我要下庄";                            
						else
						bankerBtn.text="排队中";
						string tempTime="等待时间:";

						// Each state picks the timer prefix, and only the bet state shows the
						// timer label. Init and InitWaiting keep the default prefix and leave the
						// label's visibility as it was.
						switch(data.nowState){
						case SmallGameJinHuaStateType.Init:
							break;
						case SmallGameJinHuaStateType.InitWaiting:							
							break;
						case SmallGameJinHuaStateType.PlayState:
							tempTime = "开奖时间:";
							timer.gameObject.SetActive(false);
							break;
						case SmallGameJinHuaStateType.PrizeState:
							tempTime = string.Empty;
							timer.gameObject.SetActive(false);
							break;
						case SmallGameJinHuaStateType.BetEndState:
							tempTime="押注结束:";
							timer.gameObject.SetActive(false);
							break;
						case SmallGameJinHuaStateType.BetState:
							tempTime = "押注时间:";
							timer.gameObject.SetActive(true);
							break;					
						case SmallGameJinHuaStateType.ClenState:
							tempTime = string.Empty;
							timer.gameObject.SetActive(false);
							break;
						}
						// The prefix and the seconds left are rebuilt every frame, even while the
						// label is hidden.
						timer.text=tempTime +  data.nowStateTimeLeft;
			}
		}
		#endregion







		#region backData
		/// <summary>
		/// Marks initialization done and captions bet buttons 1–5 from data.getBetValue;
		/// betBtnsControl needs at least five entries.
		/// </summary>
		public void jinHuaInitDone()
		{
				isInit = true;
				for (int i = 1; i < 6; i++) {
						int tempBetValue = data.getBetValue (i);
						string tempNum = string.Empty;
						// Integer division truncates: 12345 becomes 1 with the 10^4 suffix,
						// 300000000 becomes 3 with the 10^8 suffix, and values below 10000 print
						// unchanged.
						if (tempBetValue >= 100000000)
								tempNum = tempBetValue / 100000000 + "亿";
						else if (tempBetValue >= 10000)
								tempNum = tempBetValue / 10000 + "万";
						else
								tempNum = tempBetValue.ToString ();
						betBtnsControl [i - 1].numberLabel.text = tempNum;
						// Preselects the first bet button.
						if (i == 1) {
								betBtnsControl [0].choiceSprite.gameObject.SetActive (true);
						}
				}
		}

		/// <summary>
		/// Jins the hua state change.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void jinHuaStateChange(SmallGameJinHuaStateType msg)
		{
			// Only the clean state acts here; Update reads every other state from data.nowState.
			switch(msg){
			case SmallGameJinHuaStateType.Init:
				break;
			case SmallGameJinHuaStateType.InitWaiting:        
				break;
			case SmallGameJinHuaStateType.BetState:         
				break;
			case SmallGameJinHuaStateType.BetEndState:           
				break;
			case SmallGameJinHuaStateType.PlayState:        
				break;
			case SmallGameJinHuaStateType.PrizeState:         
				break;
			case SmallGameJinHuaStateType.ClenState:
					// Resets each area's display and both running totals, so the next round's
					// setSelfCoin and seat-bet sums start from zero.
					foreach (var item in resultCard) {
							item.setCardInfo(false);
		                    item.selfBetCoin=0;
		                    item.totalCoinNumber=0;
					}
		                foreach (var item in bankerCard) {
		                    item.gameObject.SetActive(false);
		                }
		                bankerCardType.gameObject.SetActive(false);
		                // Emptying the lists makes the next round's banker payouts and exit chains
		                // count only that round's coins.
		                for(int v= 0; v < flyCoinTable.Count;v++)
		                    flyCoinTable[v].Clear();
		 

				break;
				}
		}

		/// <summary>
		/// Jins the hua open result.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void jinHuaOpenResult(SmallGameJinHuaResult[] msg)
		{
				// Resets both cursors and keeps the result array. Entry 0 must be the banker and
				// entries 1–4 the areas in bet_1 to bet_4 order.
				flyCoinTable_index=0;
				resultFlyCoin_index=0;
				tableResultInfo=msg;

				// The chain runs showBankerCard, then showUsersCard four times, then
				// resultCoinAnimation with type 0 and then type 1, then moveToStartPos, each step
				// waiting before starting the next.
				StartCoroutine(showBankerCard());
		}

		IEnumerator showBankerCard()
		{
			bankerCardType.gameObject.SetActive(true);
			bankerCardType.spriteName=cardDescTable[tableResultInfo[0].player.type];
			
			// bankerCard must hold at least as many controls as the banker has cards.
			for(int i=0;i<tableResultInfo[0].player.cards.Length;i++)
			{
				bankerCard[i].setCardSpriteName(tableResultInfo[0].player.cards[i].flower,tableResultInfo[0].player.cards[i].number);
			}
			// Leaves the cursor at 1 so showUsersCard starts with the first area.
			resultFlyCoin_index++;
			SoundManager.getInstance().playZJH_cardOpen();
			yield return new WaitForSeconds(coinFlyDuration);
			StartCoroutine(showUsersCard());
		}

		IEnumerator showUsersCard()
		{
				// data is assigned before setCardInfo(true), which shows nothing while data is
				// null; index 1 fills resultCard[0].
				resultCard[resultFlyCoin_index-1].data=tableResultInfo[resultFlyCoin_index];
				resultCard[resultFlyCoin_index-1].cardType.spriteName=cardDescTable[tableResultInfo[resultFlyCoin_index].player.type];
				resultCard[resultFlyCoin_index-1].setCardInfo(true);
				resultFlyCoin_index++;
				SoundManager.getInstance().playZJH_cardOpen();

				yield return new WaitForSeconds(coinFlyDuration);
				// Repeats for indices 1–4, then starts the coin stage with type 0.
				if(resultFlyCoin_index<5)
						StartCoroutine(showUsersCard());
				else
						StartCoroutine(resultCoinAnimation(0));

		}

		/// <summary>
		/// Runs twice. Type 0 sends coins from losing areas (isWin -1) to the banker spot; type 1
		/// has the banker pay winning areas (isWin 1). Drawn areas are left for moveToStartPos. For
		/// example, isWin 1 at index 3 gives toPos 11 and doubles flyCoinTable[2].
		/// </summary>
		IEnumerator resultCoinAnimation(int type)
		{
				int setPos=0;
				int toPos=0;
				resultFlyCoin_index=1;
			while(resultFlyCoin_index<5)
				{
					if(tableResultInfo[resultFlyCoin_index].isWin==1&&type==1)
						{
						setPos=14;
						toPos = resultFlyCoin_index+8;
						// With setPos 14, coinBetAnimation takes the count from the area's
						// existing coins rather than from this total.
						coinBetAnimation(setPos,toPos,resultCard[resultFlyCoin_index-1].totalCoinNumber);
						}
					else if(tableResultInfo[resultFlyCoin_index].isWin==-1&&type==0)
						{
						toPos=14;
						for (int i = 0; i < flyCoinTable[resultFlyCoin_index-1].Count; i++) {					
								SoundManager.getInstance().playZJH_flyCoin();   
								TweenPosition.Begin(flyCoinTable[resultFlyCoin_index- 1][i].gameObject,coinFlyDuration,
				                            new Vector3(Position[toPos].x+Random.Range(-50,50),Position[toPos].y+Random.Range(-50,50)));
								StartCoroutine (destroyedCoin(flyCoinTable[resultFlyCoin_index- 1][i].gameObject));
								// Clearing is delayed past the loop and the tween, so the loop
								// keeps indexing a full list.
								StartCoroutine (ClearCoinList(flyCoinTable[resultFlyCoin_index- 1]));
						}	                  
	                }
					resultFlyCoin_index++;
				}
				// Waiting coinFlyDuration+0.1 lets one pass finish before the next; after type 1,
				// the remaining coins leave through moveToStartPos.
				yield return new WaitForSeconds (coinFlyDuration+0.1f);
				type++;
				resultFlyCoin_index = 0;
				if(type==2)				
					moveToStartPos();
				else				
					StartCoroutine(resultCoinAnimation(type));
				
		}

		IEnumerator ClearCoinList(List<GameObject> list)
		{
				yield return new WaitForSeconds (coinFlyDuration+0.1f);
				list.Clear ();
		}

		public void jinhuaNotifyBankerPrize(SmallGameJinHuaPrize msg)
		{
		}

		/// <summary>
		/// Jins the hua user prize.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void jinHuaUserPrize(SmallGameJinHuaPrize[] msg)
		{
				// Matches each prize to a seated user by id; the break stops at the first matching
				// seat, and prizes for users without a seat change nothing.
				foreach (var item in msg) {
						foreach (var user in this.users) {
								if (user.userInfo != null && item.userId == user.userInfo.userId) {
										user.userCoin.text = item.userCoin;
										user.showPrizeLabel (item.userProfit);
										break;
								}
						}
				}
		}

		/// <summary>
		/// Jins the hua set history records.
		/// </summary>
		/// <param name="isShow">If set to <c>true</c> is show.</param>
		public void jinHuaSetHistoryRecords(bool isShow)
		{
				// The argument is the panel's current state: false shows the window and records,
				// true hides them, and the flag stores the new state. Records are reloaded from
				// data.nowHistoryLine either way.
				window.gameObject.SetActive (!isShow);
				history.gameObject.SetActive (!isShow);
				isShowHistoryRecords = !isShow;
				history.setHistoryRecords (data.nowHistoryLine);
		}

		/// <summary>
		/// Jins the hua set rule.
		/// </summary>
		/// <param name="isShow">If set to <c>true</c> is show.</param>
		public void jinHuaSetRule(bool isShow)
		{
				// Same toggle pattern as the history panel, without a reload.
				window.gameObject.SetActive (!isShow);
				ruleObj.SetActive (!isShow);
				isShowRule = !isShow;
		}

		#region recive
		/// <summary>
		/// Jins the hua banker change.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void jinHuaBankerChange(SmallGameJinHuaBankerStatus msg)
		{
				// A system banker hides the banker widgets; otherwise the pool, name and avatar
				// are shown. img must be an integer string: "2" gives sprite "head-03".
				if(!msg.isSystem) {
						bankerCoin.text = msg.pool;
						bankerName.text = msg.name;
						int headImgId = int.Parse (msg.img);
						bankerHeadImg.spriteName = "head-0" + (headImgId + 1);
						BankerInfo(true);
				} else {
						BankerInfo(false);
				}
		}
		/// <summary>
		/// Jins the hua user change.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void jinHuaUserChange(SmallGameJinHuaPlayerSeatInfo[] msg)
		{
		// position indexes users directly, so it must be a valid seat index.
		foreach (var item in msg) {
						users [item.position].userInfo = item.player;
						users [item.position].setData ();
				}
		}
		public void jinHuaHistoryLineChange(string[] msg)
		{}

		public void jinHuaBankerLineChange(SmallGameJinHuaBankerStatus[] msg)
		{}


		/// <summary>
		/// Jins the hua user less money.
		/// </summary>
		public void jinHuaUserLessMoney()
		{
				// Picks one of two shop openers depending on the package flag.
				if (GameCenter.IsSimplifyPackage) {
						GameCenter.WINDOW.OnlyOpenShopCoin ();
				} else {
						GameCenter.WINDOW.OpenShopCoin ();
				}
		}

		/// <summary>
		/// Jins the hua self bet succeed.
		/// </summary>
		/// <param name="info">Info.</param>
		public void jinHuaSelfBetSucceed(SmallGameJinHuaPlayerCoin info)
		{
				// Animates from position 13 to the area. The result card index comes from the
				// code's last character, so "bet_3" updates resultCard[2], whose own-bet sum grows
				// by the bet value.
				coinBetAnimation (13, betCodeToSendPos (info.bet_code), data.getBetValue (info.bet_coin));
				resultCard [int.Parse (info.bet_code.Substring(info.bet_code.Length - 1)) - 1].setSelfCoin (data.getBetValue (info.bet_coin).ToString ());
		}

		/// <summary>
		/// Maps a bet code to its table position.
		/// </summary>
		/// <param name="s">Bet code.</param>
		private int betCodeToSendPos(string s)
		{
				// Unknown codes fall back to 9, the bet_1 area.
				int betPos = 9;
				if (s == "bet_1")
						betPos = 9;
				else if (s == "bet_2")
						betPos = 10;
				else if (s == "bet_3")
						betPos = 11;
				else if (s == "bet_4")
						betPos = 12;
				return betPos;
		}

		/// <summary>
		/// Jins the hua notify bet up date.
		/// </summary>
		/// <param name="betInfo">Bet info.</param>
		public void jinHuaNotifyBetUpDate(SmallGameJinHuaBetInfo[] betInfo)
		{
				// Server totals replace the area totals outright, unlike jinHuaNotifySeatUserBet,
				// which adds. desc must be numeric for Convert.ToInt64, and unknown ids are
				// skipped.
				foreach (var item in betInfo) {
						long totalCoinnum=System.Convert.ToInt64(item.desc);
						if (item.id == "bet_1") {
								resultCard [0].totalCoinNumber = totalCoinnum; 
								resultCard [0].setTotalCoin (item.desc);
						} else if (item.id == "bet_2") {
								resultCard [1].totalCoinNumber = totalCoinnum; 
								resultCard [1].setTotalCoin (item.desc);
						} else if (item.id == "bet_3") {
								resultCard [2].totalCoinNumber = totalCoinnum;
								resultCard [2].setTotalCoin (item.desc);
						} else if (item.id == "bet_4") {
								resultCard [3].totalCoinNumber = totalCoinnum;
							resultCard [3].setTotalCoin (item.desc);
						}
				}
		}

		/// <summary>
		/// Jins the hua notify user join.
		/// </summary>
		/// <param name="item">Item.</param>
		public void jinHuaNotifyUserJoin(SmallGameJinHuaPlayerSeatInfo item)
		{
				// Same seat update as jinHuaUserChange, for one player.
				users [item.position].userInfo = item.player;
				users [item.position].setData ();
		}

		/// <summary>
		/// Jins the hua notify user left.
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void jinHuaNotifyUserLeft(string id)
		{
				// There is no break, so every seat holding that id is cleared.
				foreach (var user in this.users) {
						if (user.userInfo != null && user.userInfo.userId == id) {
								user.userInfo = null;
								user.setUserInfo (false);
						}
				}
		}

		/// <summary>
		/// Jins the hua notify seat user bet.
		/// </summary>
		/// <param name="info">Info.</param>
		public void jinHuaNotifySeatUserBet(SmallGameJinHuaSelfBetInfo info)
		{
				// Only bets by seated players are applied here: the area total grows by the bet
				// value and coins fly from position 13.
				foreach (var user in this.users) {
						if (user.userInfo != null && user.userInfo.userId == info.user_id) {
								user.userCoin.text = info.coin;
								int position = 9;
								long totalCoinnum=0;
								if (info.bet_code == "bet_1") {
									position= 9;
								} else if (info.bet_code == "bet_2") {
										position = 10;
								} else if (info.bet_code == "bet_3") {
										position = 11;
								} else if (info.bet_code == "bet_4") {
										position = 12;
								}
								// Example: a total of 20000 plus a bet worth 5000 gives 25000,
								// shown with one decimal and the 10^4 suffix.
								totalCoinnum=data.getBetValue(int.Parse(info.bet_coin))+resultCard[position-9].totalCoinNumber;
								resultCard[position-9].totalCoinNumber=totalCoinnum;
								resultCard[position-9].setTotalCoin(totalCoinnum.ToString());
								long desc=System.Convert.ToInt64(data.getBetValue(int.Parse(info.bet_coin)));
								coinBetAnimation(13,position,desc);
						}
				}
		}

		public void jinHuaNotifyUserPrize(SmallGameJinHuaUserPrize userPrize)
		{
				// The banker profit label appears only when the current banker is the system; the
				// player's own label always appears.
				if (data.nowBanker.isSystem)
						StartCoroutine (hideUserPrizeLabel (bankerPrizeLabel, userPrize.banker_profit));
				StartCoroutine (hideUserPrizeLabel (selfPrizeLabel, userPrize.coin));
		}

		/// <summary>
		/// Colors the label by the sign of number (one color for positive, another for zero or
		/// negative) and floats it up 30 over 1.5 s. It then hides the label and moves it back down
		/// 30 so the next call starts from the same spot; number must parse as an int.
		/// </summary>
		IEnumerator hideUserPrizeLabel(UILabel obj,string number)
		{
				if (int.Parse(number) > 0)
						obj.color = new Color32 (244, 180, 7, 255);
				else
						obj.color = new Color32 (244, 47, 7, 255);
				obj.gameObject.SetActive (true);
				obj.text = number;
				TweenPosition.Begin(obj.gameObject,1.5f,new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y+30));
				yield return new WaitForSeconds(1.5f);
				obj.gameObject.SetActive(false);
				obj.transform.localPosition=new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y-30);		
		}

		/// <summary>
		/// Jins the hua notify user coin update.
		/// </summary>
		/// <param name="info">Info.</param>
		public void jinHuaNotifyUserCoinUpdate(SmallGameJinHuaPlayerCoinUpdate info)
		{
				// Updates every seat whose id matches.
				foreach (var item in users) {
						if (item.userInfo != null && item.userInfo.userId == info.user_id)
								item.userCoin.text = info.user_coin;
				}
		}



		#endregion
	#endregion
		#region click event
		public void 	 onBanker()
		{
				data.onUserBanker ();
		}

		public void 	 onExit()
		{
				GameCenter.GotoLobbyScene (null);
		}

		public void 	 onRule()
		{}

		public void 	 onRecords()
		{}
		public void onShop()
		{
				GameCenter.WINDOW.OpenShopCoin();
			
		}
		/// <summary>
		/// Highlights only the button whose betType equals betValue, then passes the choice to
		/// data.
		/// </summary>
		public void 	 onBtnBetVaule(int betValue)
		{
			    SoundManager.getInstance().playZJH_changeBet();

				foreach (var item in betBtnsControl) {
						if (item.betType == betValue) {
								item.choiceSprite.gameObject.SetActive (true);
						} else {
								item.choiceSprite.gameObject.SetActive (false);
						}
				}
				data.onUserChangeBetValue (betValue);
		}

		public void 	 onBtnBetType(string betType)
		{
				data.onUserChangeBetType (betType);
				
		}
		#endregion
}
