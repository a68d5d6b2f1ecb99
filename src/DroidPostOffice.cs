/*
 * Bridges a socket connection to the bot's controller and fish manager. StartNet opens a TRSocket
 * that feeds a TRMessageControl, and each frame Update drains up to 10 queued messages, each a
 * Hashtable keyed by "type". dealMsgInBox routes each one to a handler that updates DroidControl
 * state or DroidFishManager fish. Some handlers answer through MsgOut, so a login reply chains
 * into a user-info request and user info into an item-list request. Start must run before messages
 * arrive, since the handlers use the components it fetches from the same GameObject.
 */
using UnityEngine;
using System;
using System.Collections;
using Zalretec;
using System.Net;
using System.Net.Sockets;

public class DroidPostOffice : MonoBehaviour
{
	TRMessageControl myMessageControl;
	TRSocket mySocket;
	Hashtable msgHash;
	bool socketStart;

	/// <summary>
	/// Per-frame cap on handled messages; Update resets it to 10 after each drain, so a burst
	/// spreads over several frames.
	/// </summary>
	int receiveCount = 10;

	DroidControl DC;
	DroidFishManager FM;

	// Use this for initialization
	void Start ()
	{
		msgHash = new Hashtable ();
		DC = gameObject.GetComponent<DroidControl> ();
		FM = gameObject.GetComponent<DroidFishManager> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (socketStart && receiveCount > 0) {
			// Stops at the cap or when the queue is empty; GetOneMessage replaces msgHash through
			// its out parameter.
			while (receiveCount > 0 && GetOneMessage(out msgHash)) {
				dealMsgInBox(msgHash);
				msgHash = null;
				receiveCount--;
			}
			receiveCount = 10;
		}
	}

	#region Zalretec.Socket

	public void StartNet (ServerInfo server)
	{
		// With usingIp off, the host name is resolved by DNS and its first address is taken;
		// Dns.GetHostEntry blocks until the lookup returns.
		string targetIp = server.usingIp ? server.ipAdress : Dns.GetHostEntry (server.serverHost).AddressList[0].ToString();
		myMessageControl = new TRMessageControl ();
		mySocket = new TRSocket (myMessageControl, targetIp, server.port);
		// Lets Update begin draining; StopNet clears it again.
		socketStart = true;
	}

	public void StopNet ()
	{
		if (mySocket == null) {
			return;
		}
		mySocket.SocketClose ();
		this.socketStart = false;
	}

	public bool GetNetStatus ()
	{
		if (mySocket == null) {
			return false;
		}
		return mySocket.GetSocketStatus ();
	}

	public void SetApplicationBackStage (bool toBackStage)
	{
		if (mySocket == null) {
			return;
		}
		mySocket.SetBackStage (toBackStage);
	}

	/// <summary>
	/// Returns false with an empty table while no socket exists; otherwise the message controller's
	/// result decides.
	/// </summary>
	public bool GetOneMessage (out Hashtable msg)
	{
		msg = new Hashtable ();
		if (mySocket == null) {
			return false;
		}
		return myMessageControl.ReadMessage (out msg);
	}

	#endregion

	#region 信件分配中心

	void dealMsgInBox (Hashtable msg)
	{
		// Each message is reported to the controller before dispatch, whatever its type; a missing
		// type casts to null and, like unknown types, falls to default and is dropped.
		DC.onPOSTGetMessage ();
		switch ((string)msg ["type"]) {
		case "login":
			OnMsgLogin (msg);
			break;
		case "get_user_info":
			OnMsgGetUserInfo (msg);
			break;
		case "user_item_list":
			OnMsgGetUserItemList (msg);
			break;
		case "into_ship":
			OnMsgIntoShip (msg);
			break;
		case "refresh_dragon":
			OnMsgRefreshDragon (msg);
			break;
		case "bullet_update":
			OnMsgBulletUpdate (msg);
			break;
		case "diamond_update":
			OnMsgDiamondUpdate (msg);
			break;
		case "fish_dead":
			OnMsgFishDead (msg);
			break;
		case "fish_formation_start":
			OnMsgFishFormationStart (msg);
			break;
		case "fish_formation_end":
			OnMsgFishFormationEnd (msg);
			break;
		case "pk_match_end":
			onMsgPKMatchEnd (msg);
			break;
		case "pk_skill_update":
            onMsgPKSkillUpdate (msg);
            break;
        case "pk_match_update_hp":
            onMsgPKUpdateHP (msg);
            break;
        case "pk_match_state":
            onMsgPKSceneState (msg);
            break;
        case "pk_match_start":
            onMsgPKSceneStart (msg);
            break;
        default:
			break;
		}
	}

	#endregion

	#region 461消息存取

		void OnMsgLogin (Hashtable msg)
		{
			// A missing status counts as success (0) and a missing login_flag as 3; int.Parse
			// throws on a non-numeric value.
			int resultStatus = int.Parse (getHashtableValue (msg, "status", "0"));
			string desc = getHashtableValue (msg, "desc", null);
			int flag = int.Parse (getHashtableValue (msg, "login_flag", "3"));
			Debug.Log ("[DROIDPOST] User Login Server Response : " + msg["status"] + " Flag : " + flag + " Desc : " + desc);
			if (resultStatus == 0) {
				// 登录成功索取UserInfo，失败放过去
				MsgOut(NetMessageType.GetUserInfo);
			}
		}

		void checkNowUserTaskSign(int[] list) {
			
		}

		void OnMsgGetUserInfo (Hashtable msg)
		{
			// The user record is built straight from the reply, and isUserLogined is set before
			// the item-list request goes out.
			DC.myUserInfo = new UserData (msg, new Action<int[]> (checkNowUserTaskSign), 5, DC.GD, 122);
			DC.isUserLogined = true;
			MsgOut (NetMessageType.ItemList);
		}

		void OnMsgGetUserItemList (Hashtable msg)
		{
			string itemList = getHashtableValue (msg, "item_user", "[]");
			// The bare array is wrapped in an object with an item_user field because JsonUtility
			// cannot parse a top-level array; the same wrapper is reused for item_119 and
			// item_120, and a missing key becomes an empty list.
			itemList = "{\"item_user\":" + itemList + "}";
			ServerUserItemList itemListInNormal = JsonUtility.FromJson<ServerUserItemList> (itemList);
			itemList = getHashtableValue (msg, "item_119", "[]");
			itemList = "{\"item_user\":" + itemList + "}";
			ServerUserItemList itemListInWeek = JsonUtility.FromJson<ServerUserItemList> (itemList);
			itemList = getHashtableValue (msg, "item_120", "[]");
			itemList = "{\"item_user\":" + itemList + "}";
			ServerUserItemList itemListInTask = JsonUtility.FromJson<ServerUserItemList> (itemList);
			DC.myUserInfo.SetItemList (itemListInNormal, itemListInWeek, itemListInTask);
		}

		void OnMsgIntoShip (Hashtable msg)
		{
			
			int resultStatus = int.Parse (getHashtableValue (msg, "status", "0"));
			// Here status 1 means success, unlike login where 0 does; any other status leaves the
			// controller untouched.
			if (resultStatus == 1) {
				DC.ShipNowUserIndex = int.Parse (getHashtableValue (msg, "ship_number", "0"));
				// room_type has no default, so a reply without it passes null to int.Parse, which
				// throws.
				DC.joinShipType = (SceneDetailType)int.Parse (getHashtableValue (msg, "room_type"));
				int onFormation = int.Parse (getHashtableValue (msg, "formation", "0"));
				DC.SceneOnFormaiton = (onFormation == 1) ? true : false;
				int nextAppearTime = int.Parse (getHashtableValue (msg, "next_time", "0"));
				// next_time is in milliseconds from now; 30000 gives an ETA 30 seconds after the
				// reply is handled.
				DC.FormationETA = DateTime.Now.AddMilliseconds (nextAppearTime);
				// Shooting starts at once only when no formation is running.
				DC.startShoot = DC.SceneOnFormaiton ? false : true;
				// The fish path is set before OnIntoShipReady is signalled.
				FM.SetPath (DC.joinShipType, DC.ShipNowUserIndex);
				DC.OnIntoShipReady ();
			}
		}

		void OnMsgRefreshDragon (Hashtable msg)
		{
			string pathId = getHashtableValue (msg, "path", null);
			string idStr = getHashtableValue (msg, "ids", null);
			string[] ids;
			// ids must be present. IndexOf > 0 means a comma at position 0 does not trigger a
			// split; "12,15" gives two ids, "12" stays one.
			if (idStr.IndexOf (",") > 0) {
				// 有多条鱼
				ids = idStr.Split (',');
			} else {
				// 只有一条
				ids = new string[]{idStr};
			}
			string fish_id = getHashtableValue(msg, "fish_id", null);
			string signStr = getHashtableValue(msg, "signs", null);
			string[] signs;
			// Unlike ids, signs may be missing, which gives a one-element array holding null.
			if (signStr != null && signStr.IndexOf(",") > 0) {
				signs = signStr.Split(',');
			} else {
				signs = new string[]{signStr};
			}
			// Controller and fish manager receive the same ids and signs, controller first.
			DC.AddFish(fish_id, pathId, ids, signs);
			FM.CreatFish(fish_id, pathId, ids, signs);
		}

		void OnMsgFishDead (Hashtable msg)
		{
			string fish_id = getHashtableValue(msg, "fish_id", null);
			DC.KillFish(fish_id);
			FM.KillFish(fish_id);
		}

		void OnMsgFishFormationStart (Hashtable msg)
		{
			DC.SceneOnFormaiton = true;
			int nextAppearTime = int.Parse (getHashtableValue (msg, "next_time", "0"));
			DC.FormationETA = DateTime.Now.AddMilliseconds (nextAppearTime);
			DC.FormationStart ();
		}

		void OnMsgFishFormationEnd (Hashtable msg)
		{
			DC.SceneOnFormaiton = false;
			DC.FormationEnd ();
		}

		void OnMsgBulletUpdate (Hashtable msg)
		{
			string uid = getHashtableValue(msg, "user_id", null);
			int coinValue = int.Parse (getHashtableValue (msg, "value", "0"));
			// Only updates for this bot's own user id are applied; other players' updates are
			// ignored.
			if (uid == DC.myUserInfo.userId) {
				DC.myUserInfo.coin = coinValue;
				// The coin display is touched only while in game.
				if (DC.myState == DroidStatus.InGame) {
					DC.posNow.OnCoinChange (coinValue);
				}
			}
		}

		void OnMsgDiamondUpdate (Hashtable msg)
		{
			string uid = getHashtableValue(msg, "user_id", null);
			int diamondValue = int.Parse (getHashtableValue (msg, "value", "0"));
			if (uid == DC.myUserInfo.userId) {
				DC.myUserInfo.diamond = diamondValue;
				DC.posNow.OnDiamondChange (diamondValue);
			}
		}

		void onMsgPKMatchEnd (Hashtable msg)
		{
			// 把鱼群速度设置成快速
			FM.SpeedUpAllFish ();
			// 离开船
			DC.OnLeaveShip ();
		}

		public void onMsgPKSkillUpdate (Hashtable msg)
		{
			string uid = getHashtableValue(msg, "user_id", null);
			string skills = getHashtableValue(msg, "skills", null);
			// A skills update for this user is sent straight back as a PKSkillUse request with an
			// empty second argument.
			if (uid == DC.myUserInfo.userId && skills != null) {
				// 技能类型中新增的技能
				MsgOut(NetMessageType.PKSkillUse, skills, string.Empty);
			}
		}

		public void onMsgPKUpdateHP (Hashtable msg)
		{
			int hp = Convert.ToInt32(getHashtableValue(msg, "hp", "0"));
			string uid = getHashtableValue(msg, "user_id", null);
			if (uid != null) {
				// 原本设计跟玩家uid做区分，不过多服务器的情况下，
				// 每个机器人的数据可能会不完整，可能只有自己的数据
				DC.posNow.OnHpChange((float)hp / (float)DC.myUserInfo.pkHpMax);
			}
		}

		public void onMsgPKSceneState (Hashtable msg)
		{
			FM.SpeedUpAllFish ();
		}

		public void onMsgPKSceneStart (Hashtable msg)
		{
			// Shooting is enabled after expectation_time seconds, 3 if absent, by invoking
			// delayStart by name.
			int sec = Convert.ToInt32(getHashtableValue(msg, "expectation_time", "3"));
			Invoke ("delayStart", sec);
		}

		void delayStart ()
		{
			DC.startShoot = true;
		}

	#endregion

	#region 消息工厂App->Net

	public void MsgOut (NetMessageType type, params object[] list)
	{
		// Needs StartNet to have run, since mySocket is used without a null check.
		Hashtable sendHashtable = PostOfficeWorker.getMessageHashtable (type, list);
		mySocket.SendMessage (sendHashtable);
	}

	#endregion

	#region 工具箱

	string getHashtableValue (Hashtable msg, string key, string defalutReturn = null)
	{
		// A key that is present but whose value is not a string yields null, not the default.
		return msg.ContainsKey (key) ? msg [key] as string : defalutReturn;
	}

	#endregion
}
