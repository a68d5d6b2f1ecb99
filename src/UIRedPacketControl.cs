/*
 * Runs the online red-packet widget. SetBriberyPrize applies each status, and while the status is
 * not Idle a one-second coroutine redraws the countdown to the first target time received.
 * Clicking claims the prize once Ready has been seen; otherwise it shows a tip, which a click on
 * the dark background hides.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIRedPacketControl : MonoBehaviour {
	
	public UIProgressBar Progress;
	public UILabel TimeLabel;
	public UILabel StatusLabel;
	public UIButton redPacketBtn;
	public GameObject statusHolder;
	public GameObject holder;
	public GameObject tipHolder;
	public GameObject blackBgr;
	
	private bool hasGot = false;
	private bool hasTime = false;
	OnlinePrizeStatus status = OnlinePrizeStatus.Idle;
	System.DateTime targetETA = new System.DateTime();
	
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(blackBgr).onClick = HideTip;
		statusHolder.SetActive(false);
		StartCoroutine(startTimer());
	}
	
	IEnumerator startTimer()
	{
		while(true)
		{
			timesUpte();
			
			yield return new WaitForSeconds(1f);
		}
	}
	
	void timesUpte()
	{
		if(status != OnlinePrizeStatus.Idle)
		{
			int hour = 0; 
			int min = 0; 
			int sec = 0;
			
			DateTime now = DateTime.Now;
			TimeSpan ts = targetETA.Subtract(now);
			
			// A target already passed shows 00:00:00; otherwise 1 h 5 min 9 s shows "01:05:09".
			if(ts.TotalMilliseconds > 0)
			{
				hour = ts.Hours;
				min = ts.Minutes;
				sec = ts.Seconds;
			}
			
			
			
			TimeLabel.text = hour.ToString("d2") + ":" + min.ToString("d2") + ":" + sec.ToString("d2");
		}
	}
	
	public void SetBriberyPrize(OnlinePrizeStatus sta,int bullet, int target, DateTime time)
	{
		status = sta;
		// Only the first call records the target time and shows the holder. Later calls keep that
		// time even when a new one is passed.
		if(!hasTime)
		{
			holder.SetActive(true);
			targetETA = time;
			hasTime = true;
		}
		switch(sta)
		{
		case OnlinePrizeStatus.Idle:
			StatusLabel.text = string.Empty;
			statusHolder.SetActive(false);
			holder.SetActive(false);
			break;
		case OnlinePrizeStatus.Ready:
			statusHolder.SetActive(true);
			StatusLabel.text = "可领取";
			SetBriberyPrizeProgress(1,1);
			// hasGot is set only here; once it is true, clicks call the claim instead of showing
			// the tip.
			hasGot = true;
			break;
		case OnlinePrizeStatus.Finish:
			statusHolder.SetActive(false);
			StatusLabel.text = "已领取";
			SetBriberyPrizeProgress(0,0);
			redPacketBtn.isEnabled = false;
			holder.SetActive(false);
			break;
		case OnlinePrizeStatus.Cooldown:
			statusHolder.SetActive(false);
			SetBriberyPrizeProgress(bullet, target);
			break;
		}
	}
	public void SetBriberyPrizeProgress(int bullet, int target)
	{
		// bullet over target fills the bar, so 30 of 120 gives 0.25.
		Progress.value = (float)bullet/(float)target;
	}
	
	public void RedPacketBtnOnClick()
	{
		Debug.Log("REDPACKET IS REDEAY");
		if(hasGot)
		{
			GameCenter.onUserGetBriberyPrize();
		}
		else
		{
			ShowTip();
		}
	}
	public void ShowTip()
	{
		tipHolder.SetActive(true);
	}
	public void HideTip(GameObject go)
	{
		tipHolder.SetActive(false);
	}
}
