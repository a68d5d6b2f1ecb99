/*
 * Client for a next-day prize: it asks for the status on start, keeps the server's prize data, and
 * gives the UI properties and a draw request. Every property reads false or 0 until the status
 * reply sets isInit. The draw countdown comes from remainTime turned into a local deadline. The
 * receive reply either shows the prize items and refreshes the item list, or shows a warning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PostOfficeClientForTomorrowPrize : PostOfficeClient
{
	private PostOffice POST;
	private TomorrowPrize prize;
	private UITomorrowPrize uiTomorrowPrize;
	private DateTime drawETA;
	public bool isInit;
	public bool onTest;
	public bool testPrint;
	public bool testDraw;
	public bool testETA;

	public bool isReadyToDraw
	{
		get
		{
			// recState 1 means the prize can be drawn now.
			return (!isInit) ? false : (prize.recState == 1);
		}
	}

	public bool isShowPrize
	{
		get
		{
			// Any non-zero recState shows the prize.
			return (!isInit) ? false : (prize.recState != 0);
		}
	}

	public bool isTodayPrize
	{
		get
		{
			return (!isInit) ? false : (prize.state == 1);
		}
	}

	public bool isFirstPrize
	{
		get
		{
			return (!isInit) ? false : (prize.first == 1);
		}
	}

	public int timeToDraw
	{
		get
		{
			// Counts down only while the prize is shown but not yet ready; otherwise 0.
			return (!isInit) ? 0 : ((isShowPrize && !isReadyToDraw) ? Mathf.Max(0, (int)drawETA.Subtract(DateTime.Now).TotalSeconds) : 0);
		}
	}

	public IdWithDesc[] prizeList
	{
		get
		{
			// Not guarded by isInit; prize is null until the status message arrives.
			return prize.prizes;
		}
	}

	private void Start()
	{
		POST = GameCenter.POST;
		POST.RegistPostOfficeClient("tomorrow_prize", this);
		POST.RegistPostOfficeClient("tomorrow_receive", this);
		POST.MsgOut(NetMessageType.TomorrowPrizeStatus);
		uiTomorrowPrize = base.GetComponent<UITomorrowPrize>();
	}

	private void Update()
	{
		if (onTest)
		{
			if (testPrint)
			{
				testPrint = false;
				Debug.Log(JsonUtility.ToJson(prize));
			}
			if (testDraw)
			{
				testDraw = false;
				onUserDrawPrize();
			}
			if (testETA)
			{
				testETA = false;
				Debug.Log("Time Left: " + timeToDraw);
			}
		}
	}

	public override void onMessage(string typeId, Hashtable msg)
	{
		switch (typeId)
		{
		case "tomorrow_prize":
			onMsgTomorrowPrizeStatus(msg);
			break;
		case "tomorrow_receive":
			onMsgTomorrowPrizeDraw(msg);
			break;
		}
	}

	private void onMsgTomorrowPrizeStatus(Hashtable msg)
	{
		string json = PostOfficeWorker.getHashtableValue(msg, "data");
		prize = JsonUtility.FromJson<TomorrowPrize>(json);
		// remainTime is in seconds.
		drawETA = DateTime.Now.AddSeconds(prize.remainTime);
		isInit = true;
		uiTomorrowPrize.UpdateTomorrowPrize();
	}

	private void onMsgTomorrowPrizeDraw(Hashtable msg)
	{
		int num = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
		// A missing status defaults to 1, so it goes to the warning branch.
		if (num == 0)
		{
			string hashtableValue = PostOfficeWorker.getHashtableValue(msg, "prize", "[]");
			hashtableValue = "{\"list\":" + hashtableValue + "}";
			IdWithCount[] list = JsonUtility.FromJson<IdWithCountList>(hashtableValue).list;
			// Asks for a fresh item list so the inventory includes the drawn prizes.
			POST.MsgOut(NetMessageType.ItemList);
			GameCenter.WINDOW.getItemControl.ShowEffect(list);
			if (onTest)
			{
				Debug.Log("Prize List Length : " + list.Length);
			}
		}
		else
		{
			GameCenter.ALERT.CreatWarningBox(PostOfficeWorker.getHashtableValue(msg, "desc"), null, GameCenter.DD.GetText("T_Warning"), "确定");
		}
	}

	public void onUserDrawPrize()
	{
		// Sends the draw and closes the view at once, without waiting for the reply.
		if (isInit && isReadyToDraw)
		{
			POST.MsgOut(NetMessageType.TomorrowPrizeDraw);
			uiTomorrowPrize.CloseTomorrowPrizeView();
		}
	}
}
