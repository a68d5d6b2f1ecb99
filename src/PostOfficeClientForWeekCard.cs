/*
 * Keeps the week-card offer in sync with server pushes. Start registers this component with the
 * game's post office under "week_card_status", and onMessage routes that type to
 * onMsgWeekCardInfo. That method parses the JSON payload, fixes a local expiry moment and
 * refreshes the UIWeekCard on the same GameObject. The read-only properties then derive remaining
 * time, a day count and button visibility from the stored status, and onUserBuyWeekCard hands the
 * card's type and value to GameCenter's charge call.
 */
using Zalretec;
using UnityEngine;

public class PostOfficeClientForWeekCard : PostOfficeClient {
	private PostOffice POST;

	private WeekCardStatus weekCardStatus;
	private UIWeekCard uiWeekCard;

	/// <summary>
	/// Local clock time at which the card runs out, set to the moment of receipt plus the server's
	/// expireTime seconds.
	/// </summary>
	private System.DateTime expireETA;

	public bool isInit = false;

	public bool onTest = false;
	public bool testPrint = false;
	public bool testBuy = false;
	public bool testETA = false;
	public bool testETADesc = false;

	// Use this for initialization
	void Start () {
		POST = GameCenter.POST;
		POST.RegistPostOfficeClient("week_card_status", this);
		uiWeekCard = GetComponent<UIWeekCard>();
	}
	// Update is called once per frame
	void Update () {
		// Each test flag clears itself after acting, so ticking it in the inspector fires its
		// action once.
		if(onTest) {
			if(testPrint) {
				testPrint = false;
				Debug.Log(JsonUtility.ToJson(weekCardStatus));
			}
			if(testBuy) {
				testBuy = false;
				this.onUserBuyWeekCard(ChargePlatType.Direct);
			}

			if(testETA) {
				testETA = false;
				Debug.Log("Time Left: " + this.timeToExpire);
			}
			if(testETADesc) {
				testETADesc = false;
				Debug.Log("Time Left: " + this.timeDescToExpire);
			}
		}
	}

	// receive msg from postoffice
	public override void onMessage(string typeId, System.Collections.Hashtable msg) {
		switch(typeId) {
			case "week_card_status": {
				this.onMsgWeekCardInfo(msg);
			} break;
		}
	}

	/// internal logic handler

	private void onMsgWeekCardInfo(System.Collections.Hashtable msg) {

		// A missing status defaults to "1", so only an explicit 0 is handled as a successful
		// update.
		int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
		if(status == 0) {
			string wkStr = PostOfficeWorker.getHashtableValue(msg, "data", null);
			this.weekCardStatus = JsonUtility.FromJson<WeekCardStatus>(wkStr);

			expireETA = System.DateTime.Now.AddSeconds(weekCardStatus.expireTime);

			isInit = true;
			// 更新 绑定在界面上的礼包数据
			this.uiWeekCard.UpdateWeekCardInfo();
		} else {
			this.isInit = false;
		}
	}

	// CALL BACK & Action
	public void onUserBuyWeekCard(ChargePlatType platType = ChargePlatType.Direct) {
		GameCenter.onEvroTixUserChargeGiftPackage(platType, this.weekCardStatus.type, this.weekCardStatus.androidValue);
	}

	// Property & Getter 

	public int timeToExpire { get { return this.isInit ? (this.weekCardStatus.status == 0 ? 0 : Mathf.Max(0, (int)expireETA.Subtract(System.DateTime.Now).TotalSeconds)) : 0; } }
	/// <summary>
	/// Rounds the remaining seconds up to whole days, e.g. 90000 s is 1.04 days and shows "2天";
	/// zero seconds give an empty string.
	/// </summary>
	public string timeDescToExpire { get { return this.timeToExpire == 0 ? string.Empty : Mathf.CeilToInt(this.timeToExpire / 3600f / 24f) +"天"; } }

	/// <summary>
	/// True only after a successful message and when the parsed status field is 0, the same case in
	/// which timeToExpire reports 0.
	/// </summary>
	public bool isShowBuyButton { get { return this.isInit && this.weekCardStatus.status == 0; } }

	public int nowValue { get { return this.weekCardStatus.androidValue; } }
	public int oldValue { get { return this.weekCardStatus.oldValue; } }
	public IdWithDesc[] prizeList { get { return this.weekCardStatus.itemList; } }
}
