/*
 * Shows an online reward's countdown and claim button. SetData sets the state. A coroutine started
 * in Start ticks each second and, only in Cooldown, draws the time left to targetETA as hh:mm:ss,
 * or 00:00:00 once it has passed. GetRewards acts only in Ready: it runs the callback given to
 * SetData, goes Idle and shows a coin alert.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class OnlineRewards : MonoBehaviour {
	public UILabel TimeLabel;
	public UILabel CoinLabel;
	public UIButton ButtonAward;
	private System.Action onReady = null;
	private OnlinePrizeStatus status;
	private DateTime targetETA;
	private int nowCoin;
	// Use this for initialization
	void Start () {
		StartCoroutine (startTimer ());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	IEnumerator startTimer(){
		while(true){
			timesUpte();
			yield return new WaitForSeconds(1);
		}
	}
	void timesUpte(){
		if(status == OnlinePrizeStatus.Cooldown){
			int hours = 0;
			int minutes = 0;
			int seconds = 0;
			
			DateTime timeNow = DateTime.Now;
			TimeSpan ts = targetETA.Subtract (timeNow);
			if(ts.TotalMilliseconds > 0)
			{
				// Hours is the TimeSpan component, so whole days are dropped: 1 day 2 h shows as
				// 02:00:00.
				hours = ((TimeSpan)ts).Hours;
				minutes = ((TimeSpan)ts).Minutes;
				seconds = ((TimeSpan)ts).Seconds;
			}
			TimeLabel.text = hours.ToString("d2") + ":" + minutes.ToString("d2") + ":" + seconds.ToString("d2");
		}
	}
	public void GetRewards(){
		if(status == OnlinePrizeStatus.Ready){
			onReady();
			status = OnlinePrizeStatus.Idle;
			GameCenter.ALERT.CreatWarningBox("获得"+nowCoin.ToString()+"金币！", null, "提示", "确定" );
		}
		
	}
	public void SetData(OnlinePrizeStatus sta, DateTime time, int coin = 0, System.Action _ready = null){
		// The button is disabled first and turned back on only for Ready; targetETA is stored only
		// for Cooldown.
		ButtonAward.isEnabled = false;
		nowCoin = coin;
		status = sta;
		switch(sta){
		case OnlinePrizeStatus.Cooldown:
			CoinLabel.text = coin.ToString ();
			targetETA = time;
			break;
		case OnlinePrizeStatus.Finish:
			CoinLabel.text = "已领完";
			TimeLabel.text = string.Empty;
			break;
		case OnlinePrizeStatus.Ready:
			TimeLabel.text = "可领取";
			CoinLabel.text = coin.ToString ();
			ButtonAward.isEnabled = true;
			onReady = _ready;
			break;
		case OnlinePrizeStatus.Idle:
			CoinLabel.text = string.Empty;
			TimeLabel.text = string.Empty;
			break;
		}
	}
}
