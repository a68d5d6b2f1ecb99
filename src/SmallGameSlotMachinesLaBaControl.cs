/*
 * Shows the slot machine's reel grid and its bet UI. After setInit, Update copies labaPostOffice's
 * coin, level, bet, online count and auto/start state into labels and button sprites every frame.
 * A spin runs in this order: setStart gives every cell its final symbol and starts it spinning.
 * setStop waits runToStopDuration and then stops the cells one after another, unless onClickStop
 * stops them all at once. showResult then plays either the chained per-line highlight or the
 * all-cells effect, and both paths end in showReward, which shows the payout and then calls the
 * stored callback. The fields lineIndex, statusIndex, lineResult and readyCallback carry progress
 * between the chained coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmallGameSlotMachinesLaBaControl : MonoBehaviour {
	public SmallGameSlotMachinesLabaLine[] lineSprite;
	/// <summary>
	/// Built in Start from keys that must match the lineId of each prize line, so lineSprite needs
	/// at least nine entries.
	/// </summary>
	private Dictionary<string, SmallGameSlotMachinesLabaLine> lineList;
	public SmallGameSlotMachinesLabaItemControl[] labaItems;
	public PostOfficeClientForSmallGameLaba labaPostOffice;

	//UI
	public UILabel userCoin , userLevel , userLineCount , userBetScore , userTotalBetScore , userPerLineBet;
	public UIButton btnMax , btnAuto , btnStart;
	public GameObject rewardObj;
	public UILabel rewardLabel;
	public GameObject windowHolder;
	public GameObject ruleObj;
	public UILabel onlineUserCount;

	//runing stop
	private int statusIndex = 0;
	private int lineIndex = 0;
	private bool isAlreadyStoping = false;
	private Coroutine goStop;
	/// <summary>
	/// Maps server symbol keys to sprite names in reverse order: FISH_1 gives the _9 sprite and
	/// FISH_9 gives the _1 sprite. setStart throws KeyNotFoundException for any other key.
	/// </summary>
	private Dictionary<string, string> FMT;
	/// <summary>
	/// Ensures only one winning cell plays its sound per result; setStart clears it.
	/// </summary>
	private bool isPlayAnimationSoundEffect;
	/// <summary>
	/// Update writes nothing to the UI until setInit sets this.
	/// </summary>
	private bool isInit;

	//shuidao
	public bool isShowdanmaku;
	public GameObject danmakuOff;
	public GameObject danmakuOn;

	void Start(){
		lineList = new Dictionary<string, SmallGameSlotMachinesLabaLine>();
		lineList.Add("prize_line_1" , lineSprite[0]);
		lineList.Add("prize_line_2" , lineSprite[1]);
		lineList.Add("prize_line_3" , lineSprite[2]);
		lineList.Add("prize_line_4" , lineSprite[3]);
		lineList.Add("prize_line_5" , lineSprite[4]);
		lineList.Add("prize_line_6" , lineSprite[5]);
		lineList.Add("prize_line_7" , lineSprite[6]);
		lineList.Add("prize_line_8" , lineSprite[7]);
		lineList.Add("prize_line_9" , lineSprite[8]);

		FMT = new Dictionary<string, string>();
		FMT.Add("FISH_1", "gamesshzresslotsItemresult_9");
		FMT.Add("FISH_2", "gamesshzresslotsItemresult_8");
		FMT.Add("FISH_3", "gamesshzresslotsItemresult_7");
		FMT.Add("FISH_4", "gamesshzresslotsItemresult_6");
		FMT.Add("FISH_5", "gamesshzresslotsItemresult_5");
		FMT.Add("FISH_6", "gamesshzresslotsItemresult_4");
		FMT.Add("FISH_7", "gamesshzresslotsItemresult_3");
		FMT.Add("FISH_8", "gamesshzresslotsItemresult_2");
		FMT.Add("FISH_9", "gamesshzresslotsItemresult_1");

		//背景音樂處理

		SoundManager.getInstance().playShz_BigWin();

	}

	void Update(){
		if(isInit){
			userCoin.text = labaPostOffice.nowUserCoin.ToString();
			userLevel.text = labaPostOffice.nowUserLevel.ToString();
			userLineCount.text = labaPostOffice.nowBetLineCount.ToString();
			userPerLineBet.text = labaPostOffice.nowUserPerLineBet.ToString();

			// Only totals above 100000 are divided by 10000 and given the suffix: 250000 shows as
			// 25 with the suffix, while exactly 100000 shows as is.
			if(labaPostOffice.nowBetTotal > 100000){ userTotalBetScore.text = (labaPostOffice.nowBetTotal / 10000).ToString() + "万";
			}else{ userTotalBetScore.text = labaPostOffice.nowBetTotal.ToString();}

			if(labaPostOffice.nowBetScore > 100000){ userBetScore.text = (labaPostOffice.nowBetScore / 10000).ToString() + "万";
			}else{ userBetScore.text = labaPostOffice.nowBetScore.ToString();}

			// All four button states get the same sprite, so the button looks the same whether
			// hovered, pressed or disabled.
			if(!labaPostOffice.nowBetIsAuto){
				btnAuto.hoverSprite = "automatic_01";
				btnAuto.disabledSprite = btnAuto.hoverSprite;
				btnAuto.normalSprite = btnAuto.hoverSprite;
				btnAuto.pressedSprite = btnAuto.hoverSprite;
			}else{
				btnAuto.hoverSprite = "automatic_02";
				btnAuto.disabledSprite = btnAuto.hoverSprite;
				btnAuto.normalSprite = btnAuto.hoverSprite;
				btnAuto.pressedSprite = btnAuto.hoverSprite;
			}

			onlineUserCount.text = labaPostOffice.nowUserCount.ToString();

			if((int)labaPostOffice.nowMainActionType == (int)SmallGameLabaActionType.Start){
				btnStart.hoverSprite = "star";
				btnStart.disabledSprite = btnStart.hoverSprite;
				btnStart.normalSprite = btnStart.hoverSprite;
				btnStart.pressedSprite = btnStart.hoverSprite;
			}else{
				btnStart.hoverSprite = "stop";
				btnStart.disabledSprite = btnStart.hoverSprite;
				btnStart.normalSprite = btnStart.hoverSprite;
				btnStart.pressedSprite = btnStart.hoverSprite;
			}
			// The start/stop button follows the post office's availability flag every frame.
			btnStart.isEnabled = labaPostOffice.isNowMainActionAvialable;

			//彈幕
			if(isShowdanmaku)
			{
				// The danmaku object is set every frame from isShowdanmaku, so changedanmakuStatus
				// takes effect on the next frame. GameCenter.WINDOW.worldMessage must exist.
				GameCenter.WINDOW.worldMessage.YHdanmakuObj.gameObject.SetActive(true);
			}else
			{
				GameCenter.WINDOW.worldMessage.YHdanmakuObj.gameObject.SetActive(false);
			}
				
		}

	}

	//各種按鈕
	public void plusBetType(){
		labaPostOffice.changeBetLevel(1);
		// Right after the bet level is raised, the max button is forced back to its Normal visual
		// state.
		btnMax.SetState(UIButtonColor.State.Normal, true);

	}

	public void minusBetType(){
		labaPostOffice.changeBetLevel(-1);
	}

	public void maxBetType(){
		labaPostOffice.changeBetLevel(100);
	}

	public void onClick(){
		labaPostOffice.onUserAction();
	}

	public void setAuto(){
		
		labaPostOffice.onUserToggleAuto();
	}

	//顯示結果
	public void showResult(SmallGameLabaResult localResult, System.Action callback){
		// Resets the line cursor. readyCallback is called by showReward at the end of either
		// branch.
		lineIndex = 0;
		readyCallback = callback;
		// The all-win branch does not update lineResult, so that field keeps the previous result's
		// value.
		if(localResult.isAllWin == 1){
			StartCoroutine(showAlleffect());
		}else{
			lineResult = localResult;
			StartCoroutine(showLineAndPointEffect());
		}
	}

	//顯示連線結果
	float itemAnimationDuration = 0.02f;
	float lineAnimationDuration = 0.2f;
	float showRewardDuration = 2f;	
	IEnumerator showLineAndPointEffect(){
		yield return new WaitForSeconds(lineIndex == 0 ? 0.5f : 0f);
		if(lineIndex >= lineResult.prizeLine.Length){
			// With no winning lines the icons stay white. Otherwise they are darkened on the first
			// line, and each winning cell is turned white again by showPointCoroutines.
			if(lineIndex == 0){
				for(int a = 0; a < labaItems.Length; a++){
					labaItems[a].iconToWhite();
				}
			}
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(showReward());
		}else{
			if(lineIndex == 0){
				for(int a = 0; a < labaItems.Length; a++){
					labaItems[a].iconToBlack();
				}
			}
			lineList[lineResult.prizeLine[lineIndex].lineId].showDelayHide();
			SmallGameLabaPrizeLine itemPointData = lineResult.prizeLine[lineIndex];

			SoundManager.getInstance().playShz_Stop();
			foreach(SmallGameLabaPoint s in itemPointData.points){
				// Point (x, y) maps to the flat index x*5+y, so (1, 2) is cell 7. labaItems must
				// be ordered row by row in rows of five.
				labaItems[s.x * 5 + s.y].showPointCoroutines();
				// Marks the cell as a winner so that showReward plays its result animation and may
				// pick its sound.
				labaItems[s.x * 5 + s.y].isResultShowAnimation = true;
			}

			lineIndex ++;
			yield return new WaitForSeconds(lineAnimationDuration);
			StartCoroutine(showLineAndPointEffect());
		}
	}
	//顯示無連線結果
	IEnumerator showAlleffect(){
		yield return new WaitForSeconds(0.5f);
		for(int a = 0; a < labaItems.Length; a++){
			Debug.Log("showAlleffect:" + a);
			labaItems[a].showPointCoroutines();
		}
		yield return new WaitForSeconds(2.5f);
		StartCoroutine(showReward());
	}

	public void setInit(){
		isInit = true;
		for(int a = 0; a < labaItems.Length; a++){
			// Each cell's own spin ends 0.5 s before the controller's stop timer. With
			// betPlayTotalTime 3, cells reveal their icon at 2.5 s and setStop fires at 3 s.
			labaItems[a].runAnimationDuration = labaPostOffice.betPlayTotalTime - 0.5f;
		}
		runToStopDuration = labaPostOffice.betPlayTotalTime;
	}

	//啟動滾動
	public void setStart(string[] array){
		SoundManager.getInstance().playShz_Start();
		statusIndex = 0;
		isPlayAnimationSoundEffect = false;
		for (int a = 0; a < labaItems.Length; a++){
			labaItems[a].hideResultAnimation();
			labaItems[a].iconToWhite();
			// array is indexed per cell, so it needs at least labaItems.Length entries, and each
			// entry must be a key in FMT.
			labaItems[a].setIconString(FMT[array[a]]);
			labaItems[a].runCoroutine();
		}
		isAlreadyStoping = false;
		// The handle is kept so that onClickStop can cancel the timed stop.
		goStop = StartCoroutine(setStop());
	}

	//按下停止按鈕
	public void onClickStop(){
		Debug.Log("onClickStop");
		// Once setStop has fired, the staggered stop is already running, so a click does nothing.
		if(isAlreadyStoping == true){
			return;
		}
		// Cancels the timed stop and halts every cell at once instead of one by one.
		StopCoroutine(goStop);
		for(int a = 0; a < labaItems.Length; a++){
			labaItems[a].stopRunCoroutine();
			labaItems[a].stopItemAnimation();
		}
	}

	//自然停止啟動
	private float runToStopDuration = 2.5f;
	IEnumerator setStop(){
		yield return new WaitForSeconds(runToStopDuration);
		isAlreadyStoping = true;
		statusIndex = 0;
		StartCoroutine(setItemStop());
	}

	//依序停止
	IEnumerator setItemStop(){
		Debug.Log("setItemStop");
		if(statusIndex >= labaItems.Length){
			// End of the chain: nothing more is started once every cell has stopped.
			yield return new WaitForSeconds(0f);
		}else{
			labaItems[statusIndex].stopRunCoroutine();
			labaItems[statusIndex].stopItemAnimation();
			statusIndex ++;
			yield return new WaitForSeconds(itemAnimationDuration);
			StartCoroutine(setItemStop());
		}
	}

	//顯示最後結果
	IEnumerator showReward(){
		for(int a = 0; a < labaItems.Length; a++){
			// Only the first winning cell in index order plays its sound, because the flag stays
			// true until the next setStart.
			if(labaItems[a].isResultShowAnimation == true && isPlayAnimationSoundEffect == false){
				isPlayAnimationSoundEffect = true;
				labaItems[a].playSoundEffect();
			}
			// showResultAnimation clears each winner's flag and plays its result frames, and hides
			// the animation on every other cell.
			labaItems[a].showResultAnimation();
		}
		rewardObj.gameObject.SetActive(true);
		// Shows the post office's current bet score as the payout, read at this moment.
		rewardLabel.text = labaPostOffice.nowBetScore.ToString();
		yield return new WaitForSeconds(showRewardDuration);
		rewardObj.gameObject.SetActive(false);
		// Called 2 s after the payout appears, so the callback passed to showResult must not be
		// null.
		readyCallback();
	}

	public void showRule(){
		windowHolder.SetActive(true);
		ruleObj.SetActive(true);
	}

	public void hideRule(){
		windowHolder.SetActive(false);
		ruleObj.SetActive(false);
	}

	public void closeMiniGame(){
		GameCenter.GotoLobbyScene(null);
	}

	private SmallGameLabaResult lineResult;
	private System.Action readyCallback;

	//彈幕
	public void changedanmakuStatus(){
		// Only flips the flag; Update applies the visibility on the next frame.
		if(isShowdanmaku)
		{
			isShowdanmaku = false;
		}else
		{
			isShowdanmaku = true;
		}
	}
}
