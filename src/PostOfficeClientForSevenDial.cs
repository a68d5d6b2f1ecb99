/*
 * Tracks a seven-day sign-in dial. Start registers for its message keys, requests the status and
 * shows the loading window; the status reply fills the roll counts, sign-in list and box states,
 * then opens the UI in the mode the server sent. Roll and box-opening actions show the loading
 * window before sending, and every reply handler ends it, updates the fields and refreshes the
 * matching part of the UISevenDayDialRollControl on the same GameObject, or shows a warning box
 * with the server's description. Box openings also request a fresh item list, and inspector flags
 * in Update trigger the same actions for testing.
 */
using System;
using System.Collections;
using UnityEngine;

public class PostOfficeClientForSevenDial : PostOfficeClient
{
    /// <summary>
    /// Copied as raw text from the status reply; it stays empty until then.
    /// </summary>
    public string freeRollVipAddon = string.Empty;	// 免费抽奖每日可多获得次数
    PostOffice POST;

    /// <summary>
    /// Becomes true once the first status reply has been applied.
    /// </summary>
    public bool isInit;
    public int freeRollLeft;    // 免费抽奖剩余次数
    public int payRollLeft; // 付费抽奖剩余次数
    public SevenDialSignInfo[] signInfoList;    // 签到数据 type=正常日期/活动日期 status=未签到/补签/正常签到 date=具体日期(非UI显示)
    public int sevenBoxStatus;  // 七日宝箱状态 0=抽到活动日/未获得 1=未开启 2=已开启
    public int lastBoxStatus;   // 女神宝箱状态 -1=未签到 0=签到未投票 1=投票未答题 2=答题未开启 3=已开启
    public int makeupFee;   // 补签费用

    // 特殊通知数据
    public string lastBoxContent;   // 女神宝箱开奖内容描述 所以若需要检查数据状态以改变客户端行为采用 主数据ID（sevenBoxStatus、lastBoxStatus) 来判定
    /// <summary>
    /// Local clock time computed from the server's remaining seconds; it is valid only while
    /// isHasLastBoxETA is true.
    /// </summary>
    public DateTime lastBoxETA;
    public bool isHasLastBoxETA;

    /// <summary>
    /// True only when the server sent last_type "chargeCard".
    /// </summary>
    public bool isLastBoxChargeCard { get { return lastBoxType == "chargeCard"; } }

	// 2022/06/29标题改版后新增
	public int uiStatus;	// 0：显示充值界面；1：显示签到界面；2：登陆界面
    public string lastBoxType = string.Empty;   // 女神宝箱发奖类型 text=文本 chargeCard=充值卡
    /// <summary>
    /// The amount that onUserUseChargeCard passes on when the box paid out a charge card.
    /// </summary>
    public int lastBoxValue;    // 女神宝箱发奖数据

    public UISevenDayDialRollControl sevenDayDialRollControl;


    void Start()
    {
        POST = GameCenter.POST;
        POST.RegistPostOfficeClient("seven_dial_status", this);
        POST.RegistPostOfficeClient("seven_dial_roll", this);
        POST.RegistPostOfficeClient("seven_dial_makeUp", this);
        POST.RegistPostOfficeClient("seven_dial_open_seven", this);
        POST.RegistPostOfficeClient("seven_dial_open_last", this);

        POST.MsgOut(NetMessageType.SevenDialStatus);

		// The reply handlers call this control, so the component must be on the same GameObject.
		sevenDayDialRollControl = GetComponent<UISevenDayDialRollControl>();
        GameCenter.WINDOW.LoadingStart();
	}

    /// <summary>
    /// Inspector test triggers: each flag is cleared and then runs the matching user action once.
    /// </summary>
    void Update()
    {
        if (testSevenRoll)
        {
            testSevenRoll = false;
            onUserRollSevenDial(testSevenRollCost);
        }
        if (testSevenMakeup)
        {
            testSevenMakeup = false;
            onUserMakeupSevenDial(testSevenMarkupDate);
        }
        if (testSevenMakeupAll)
        {
            testSevenMakeupAll = false;
            onUserMakeupSevenDial("ALL");
        }
        if (testOpenSevenBox)
        {
            testOpenSevenBox = false;
            onUserOpenSevenBox();
        }
        if (testOpenLastBox)
        {
            testOpenLastBox = false;
            onUserOpenLastBox();
        }
    }

    #region 网络消息处理

    /// <summary>
    /// Message keys not listed here are ignored.
    /// </summary>
    public override void onMessage(string typeId, Hashtable msg)
    {
        switch (typeId)
        {
            /// 基础数据相关
            case "seven_dial_status":
                onMessageSevenDialStatus(msg);
                break;
            /// 用户推动游戏方面相关
            case "seven_dial_roll":
                onMessageSevenDialRoll(msg);
                break;
            case "seven_dial_makeUp":
                onMessageSevenDialMakeup(msg);
                break;
            case "seven_dial_open_seven":
                onMessageSevenDialOpenSeven(msg);
                break;
            case "seven_dial_open_last":
                onMessageSevenDialOpenLast(msg);
                break;
            default:
                break;
        }
    }
    private void onMessageSevenDialStatus(Hashtable msg)
    {
        freeRollLeft = int.Parse(PostOfficeWorker.getHashtableValue(msg, "free_count", "0"));
        payRollLeft = int.Parse(PostOfficeWorker.getHashtableValue(msg, "pay_count", "0"));
        // A missing makeup_cost falls back to 10000.
        makeupFee = int.Parse(PostOfficeWorker.getHashtableValue(msg, "makeup_cost", "10000"));
        sevenBoxStatus = int.Parse(PostOfficeWorker.getHashtableValue(msg, "seven_box", "0"));
        lastBoxStatus = int.Parse(PostOfficeWorker.getHashtableValue(msg, "last_box", "0"));
        lastBoxContent = PostOfficeWorker.getHashtableValue(msg, "last_msg", null);
		uiStatus = int.Parse(PostOfficeWorker.getHashtableValue(msg, "ui_status", "0"));
        lastBoxType = PostOfficeWorker.getHashtableValue(msg, "last_type", "text");
        lastBoxValue = int.Parse(PostOfficeWorker.getHashtableValue(msg, "last_value", "0"));
        freeRollVipAddon = PostOfficeWorker.getHashtableValue(msg, "free_roll_vip_addon", string.Empty);

		// Wrapped in a list object so that JsonUtility can parse the array.
		string signInfoStr = PostOfficeWorker.getHashtableValue(msg, "signIn_data", "[]");
		signInfoStr = "{\"list\":" + signInfoStr + "}";
		signInfoList = JsonUtility.FromJson<SevenDialSignInfoList>(signInfoStr).list;

        isInit = true;
		
		/// 读取女神宝箱开奖倒计时
		int time = int.Parse(PostOfficeWorker.getHashtableValue(msg, "last_time", "-1"));
        // last_time is in seconds; for example, 3725 sets the ETA 1 h 2 min 5 s from now, while 0
        // or a missing value clears it.
        if (time > 0)
        {
            isHasLastBoxETA = true;
            lastBoxETA = DateTime.Now.AddSeconds(time);
        }
        else
        {
            isHasLastBoxETA = false;
        }

		// Ends the loading window opened in Start before the UI opens.
		GameCenter.WINDOW.LoadingEnd();

		/// 读取UI状态开启UI
		sevenDayDialRollControl.OpenSevenDayDialRoll(uiStatus);
    }
    private void onMessageSevenDialRoll(Hashtable msg)
    {
        GameCenter.WINDOW.LoadingEnd();
        string alarmStr = "系统错误";
		int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        // A prize is shown only on status 0 with a prize string; a successful reply without one
        // gets the generic alert.
        if (status == 0)
        {
			string prizeStr = PostOfficeWorker.getHashtableValue(msg, "prize", null);
            if (prizeStr != null)
			{
                sevenDayDialRollControl.ResultForSevenDialRoll(prizeStr);
				/// 更新抽奖次数
				int iCost = int.Parse(PostOfficeWorker.getHashtableValue(msg, "cost", "0"));
				// A positive cost means a paid roll, so that count drops; otherwise the free count
				// drops. Both are floored at 0 until the next status reply.
				if (iCost > 0)
				{
					payRollLeft = Mathf.Max(payRollLeft - 1, 0);
				}
				else
				{
					freeRollLeft = Mathf.Max(freeRollLeft - 1, 0);
				}

				int vipAdd = int.Parse(PostOfficeWorker.getHashtableValue(msg, "vip_addon", "0"));
				sevenDayDialRollControl.UpdateLeftCount(freeRollLeft, payRollLeft, vipAdd);
			}
            else
            {
                GameCenter.ALERT.CreatWarningBox(alarmStr, null, GameCenter.DD.GetText("T_Warning"), "确定");
            }
        }
        else
        {
			// Status -1 gets a fixed message; any other failure shows the server's desc.
			if (status == -1)
			{
				alarmStr = "金币不足！";
			}
			else
			{
				alarmStr = PostOfficeWorker.getHashtableValue(msg, "desc", null);
			}
			GameCenter.ALERT.CreatWarningBox(alarmStr, null, GameCenter.DD.GetText("T_Warning"), "确定");
		}
	}
    private void onMessageSevenDialMakeup(Hashtable msg)
    {
        GameCenter.WINDOW.LoadingEnd();
		int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        // A successful makeup refreshes both the sign-in list and the seven-day box, since filling
        // the last gap can change the box state.
        if (status == 0)
        {
			/// 更新签到表
			string signInfoStr = PostOfficeWorker.getHashtableValue(msg, "signIn_data", "[]");
			signInfoStr = "{\"list\":" + signInfoStr + "}";
			signInfoList = JsonUtility.FromJson<SevenDialSignInfoList>(signInfoStr).list;
			/// 显示UI
			sevenDayDialRollControl.UpdateSevenDaySign(signInfoList);

			/// 显示七日宝箱
			sevenBoxStatus = int.Parse(PostOfficeWorker.getHashtableValue(msg, "seven_box", "0"));
			sevenDayDialRollControl.UpdateSevenBox(sevenBoxStatus);
        }
        else
        {
			GameCenter.ALERT.CreatWarningBox(PostOfficeWorker.getHashtableValue(msg, "desc", null), null, GameCenter.DD.GetText("T_Warning"), "确定");
		}
    }
    private void onMessageSevenDialOpenSeven(Hashtable msg)
    {
        GameCenter.WINDOW.LoadingEnd();
		int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
		if (status == 0)
		{
            // Items and weapons arrive as two separate arrays, each wrapped for JsonUtility before
            // parsing.
            string prizeStr = PostOfficeWorker.getHashtableValue(msg, "prize", "[]");
            prizeStr = "{\"list\":" + prizeStr + "}";
            IdWithCount[] itemList = JsonUtility.FromJson<IdWithCountList>(prizeStr).list;

            string prizeStr2 = PostOfficeWorker.getHashtableValue(msg, "weapon_prize", "[]");
            prizeStr2 = "{\"list\":" + prizeStr2 + "}";
            IdWithDesc[] weaponList = JsonUtility.FromJson<IdWithDescList>(prizeStr2).list;

            GameCenter.WINDOW.getItemControl.ShowOpenEventBoxResult(itemList, weaponList);
            sevenBoxStatus = int.Parse(PostOfficeWorker.getHashtableValue(msg, "box_status", "0"));
			// Asks for the item list again so the inventory reflects the opened box.
			POST.MsgOut(NetMessageType.ItemList);
            
            sevenDayDialRollControl.UpdateSevenBox(sevenBoxStatus);
		}
		else
		{
			GameCenter.ALERT.CreatWarningBox(PostOfficeWorker.getHashtableValue(msg, "desc", null), null, GameCenter.DD.GetText("T_Warning"), "确定");
		}
	}
    private void onMessageSevenDialOpenLast(Hashtable msg)
    {
        GameCenter.WINDOW.LoadingEnd();
		int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
		if (status == 0)
		{
            // Stores the box content, type, value and countdown the same way the status reply
            // does, so getLastBoxETA and onUserUseChargeCard see the new payout.
            lastBoxContent = PostOfficeWorker.getHashtableValue(msg, "prize", null);
            lastBoxStatus = int.Parse(PostOfficeWorker.getHashtableValue(msg, "box_status", "0"));
            lastBoxType = PostOfficeWorker.getHashtableValue(msg, "last_type", "text");
            lastBoxValue = int.Parse(PostOfficeWorker.getHashtableValue(msg, "last_value", "0"));
            int time = int.Parse(PostOfficeWorker.getHashtableValue(msg, "last_time", "-1"));
            if (time > 0)
            {
                isHasLastBoxETA = true;
                lastBoxETA = DateTime.Now.AddSeconds(time);
            }
            else
            {
                isHasLastBoxETA = false;
            }
            POST.MsgOut(NetMessageType.ItemList);
            
            sevenDayDialRollControl.UpdateGoddessBox(lastBoxStatus);
		}
		else
		{
			GameCenter.ALERT.CreatWarningBox(PostOfficeWorker.getHashtableValue(msg, "desc", null), null, GameCenter.DD.GetText("T_Warning"), "确定");
		}
	}

	#endregion


	#region 外部通用逻辑

	/// 计算未签到的日期个数
	int getUnsignedDateCount()
    {
        int count = 0;
		// Counts entries with status -1; signInfoList must already be set by a status reply,
		// because foreach over null throws.
		foreach (SevenDialSignInfo buf in signInfoList)
		{
			if (buf.status == -1)
			{
				count = count + 1;
			}
		}
        return count;
    }
	/// 等待女神开奖时间计时方法
	public Vector3 getLastBoxETA()
    {
        // Returns (hours, minutes, seconds) remaining only for box status 2 or 3 with an ETA set;
        // otherwise it returns zero. For 3725 s left: TotalHours 1.03 gives 1, 62 minutes minus 60
        // gives 2, and 3725 minus 62×60 gives 5, so the result is (1, 2, 5). A passed ETA clamps
        // each part to 0.
        if (lastBoxStatus == 2 || lastBoxStatus == 3)
        {
            if (isHasLastBoxETA)
            {
                return new Vector3(
                    Mathf.Max((int)lastBoxETA.Subtract(DateTime.Now).TotalHours, 0),
                    Mathf.Max((int)lastBoxETA.Subtract(DateTime.Now).TotalMinutes - (int)lastBoxETA.Subtract(DateTime.Now).TotalHours * 60, 0),
                    Mathf.Max((int)lastBoxETA.Subtract(DateTime.Now).TotalSeconds - (int)lastBoxETA.Subtract(DateTime.Now).TotalMinutes * 60, 0));
            }
        }
        return Vector3.zero;
    }

    #endregion

    #region 用户操作

    public void onUserRollSevenDial(int cost)
    {
        // && binds tighter than ||, so a paid roll needs pay rolls left and a free roll (cost 0)
        // needs free rolls left; a negative cost or no remaining rolls sends nothing and shows no
        // loading window.
        if (cost > 0 && payRollLeft > 0 || cost == 0 && freeRollLeft > 0)
        {
            GameCenter.WINDOW.LoadingStart();
            POST.MsgOut(NetMessageType.SevenDialRoll, cost);
        }
    }
    public void onUserMakeupSevenDial(string date = "ALL")
    {
        // The alert offers two choices: the first button sends the given date and the second
        // always sends "ALL".
        GameCenter.ALERT.CreatAlertBoxNeedButtonX(
            string.Concat("补签1天，点亮能量条，需要花费", makeupFee.ToString(), "金币。点亮所有能量条即可开启七日宝箱哦！"),
            delegate ()
            {
                POST.MsgOut(NetMessageType.SevenDialMakeup, date);
            },
            "补签",
            "补签当天",
            "补签全部",
            delegate ()
            {
                POST.MsgOut(NetMessageType.SevenDialMakeup, "ALL");
            }
        );
    }
    public void onUserOpenSevenBox()
    {
        GameCenter.WINDOW.LoadingStart();
        POST.MsgOut(NetMessageType.SevenDialOpenSeven);
    }
    public void onUserOpenLastBox()
    {
        GameCenter.WINDOW.LoadingStart();
        POST.MsgOut(NetMessageType.SevenDialOpenLast);
    }

    /// 新增女神充值卡充值方法 2022/07/26
    public void onUserUseChargeCard(ChargePlatType type)
    {
        // Does nothing unless the last box paid a charge card with a positive value.
        if (!isLastBoxChargeCard || lastBoxValue <= 0)
        {
            return;
        }

        GameCenter.onEvroTixUserChargeLastBoxChargeCard(lastBoxValue, type);
    }

    #endregion

    #region 端测试

    /// <summary>
    /// Inspector inputs for the test triggers in Update; testSevenRollCost follows the same
    /// paid-or-free rule as onUserRollSevenDial.
    /// </summary>
    public int testSevenRollCost;
    public bool testSevenRoll = false;
    public string testSevenMarkupDate;
    public bool testSevenMakeup = false;
    public bool testSevenMakeupAll = false;
    public bool testOpenSevenBox = false;
    public bool testOpenLastBox = false;

    #endregion
}
