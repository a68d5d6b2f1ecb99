/*
 * Runs the game's socket traffic on Unity's main thread. StartNet builds a TRMessageControl in-box
 * and a TRSocket that fills it. Update drains the in-box a few messages per frame and passes each
 * one to dealMsgInBox, which logs it, lets messageProcesser update GameCenter for the types it
 * knows, and then gives it to the client registered under its "type". Outgoing requests go through
 * MsgOut, which builds a table from a NetMessageType and its arguments and sends it only while a
 * socket exists. The socket's own thread touches only the volatile timeout flag, and
 * OnApplicationPause forwards the pause state to the socket and runs the back-stage actions when
 * the app resumes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Zalretec;

/// <summary>
/// The game's socket office (GameCenter.POST): sends the tables PostOfficeWorker builds, reads the socket on the
/// main thread a few messages a frame, runs the central processor for the replies and pushes no client takes,
/// then hands each message to the PostOfficeClient registered for its type.
/// </summary>
public class PostOffice : MonoBehaviour
{
	/// <summary>
	/// In-box of the current connection. Update reads it, and StopNet sets it to null together with
	/// the socket.
	/// </summary>
	TRMessageControl myMessageControl;
	/// <summary>
	/// Null between StopNet and the next StartNet, so GetNetStatus and MsgOut check it before each
	/// use.
	/// </summary>
	TRSocket mySocket;
	/// <summary>
	/// Written on the socket's thread by onSocketMessage and read on the main thread, so it is
	/// volatile. StartNet clears it for each new connection.
	/// </summary>
	volatile bool isClosedOnTimeOut;
	/// <summary>
	/// Message type mapped to the single client that sees the message after the central processor;
	/// registering a type again overwrites the earlier client.
	/// </summary>
	Dictionary<string, PostOfficeClient> clientList = new Dictionary<string, PostOfficeClient> ();
	/// <summary>
	/// Keyed by action id, so registering an id again replaces its action and it still runs only
	/// once per resume.
	/// </summary>
	Dictionary<string, Action> backStageActionList = new Dictionary<string, Action> ();

	/// <summary>
	/// Cap on messages handled per frame, as in the droid's post office.
	/// </summary>
	int receiveCount = 10;

	/// <summary>
	/// skill_type as onUserUseSkill sends it: 1 lock, 2 auto, 3 rage, 4 diamond.
	/// </summary>
	static readonly SkillType[] skillTypes = { SkillType.Lock, SkillType.Lock, SkillType.Auto, SkillType.Rage, SkillType.Diamond };

	/// <summary>
	/// Target type that list&lt;T&gt; deserializes into. Its field name must stay "list" to match
	/// the {"list":...} text that list&lt;T&gt; builds.
	/// </summary>
	[Serializable]
	struct JsonList<T>
	{
		public T[] list;
	}

	/// <summary>
	/// With receiveCount 10, a burst of 25 queued messages is handled over three frames as 10, 10
	/// and 5; the rest wait in the in-box.
	/// </summary>
	void Update ()
	{
		Hashtable msg;
		// StopNet, which a handler may call, drops the in-box with the socket.
		for (int i = 0; i < receiveCount && myMessageControl != null && myMessageControl.ReadMessage (out msg); i++) {
			// Each message, its client included, is fully handled before the next one is read.
			dealMsgInBox (msg);
		}
	}

	/// <summary>
	/// Unity calls this with true when the app goes to the background and with false when it
	/// returns.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		// The socket learns the new state before any resume action runs. Without a socket the
		// actions still run.
		if (mySocket != null) {
			mySocket.SetBackStage (pauseStatus);
		}
		// Actions run only on resume, never on pause.
		if (!pauseStatus) {
			// Back Stage Notify; a copy, since an action may register or remove actions.
			foreach (Action action in new List<Action> (backStageActionList.Values)) {
				action ();
			}
		}
	}

	#region Zalretec.Socket

	/// <summary>
	/// A pending socket (a retry without StopNet) is closed first. The host resolves on the socket's thread.
	/// </summary>
	public void StartNet (ServerInfo server)
	{
		// Both the in-box and the socket are replaced, so messages still queued from the old
		// connection are discarded and are never handled as if they came from the new one.
		StopNet ();
		// Without this, a timeout from an earlier attempt would still be reported for the new
		// connection.
		isClosedOnTimeOut = false;
		myMessageControl = new TRMessageControl ();
		// usingIp chooses ipAdress over serverHost. onSocketMessage receives the socket's events.
		mySocket = new TRSocket (myMessageControl, server.usingIp ? server.ipAdress : server.serverHost, server.port, onSocketMessage);
	}

	/// <summary>
	/// With no socket this only clears the fields again. The timeout flag is left as it is, so
	/// IsSocketClosedOnTimeOut keeps reporting the last connection's timeout until the next
	/// StartNet.
	/// </summary>
	public void StopNet ()
	{
		if (mySocket != null) {
			mySocket.SocketClose ();
		}
		mySocket = null;
		myMessageControl = null;
	}

	/// <summary>
	/// False when there is no socket; otherwise the value is whatever the socket reports.
	/// </summary>
	public bool GetNetStatus ()
	{
		return mySocket != null && mySocket.GetSocketStatus ();
	}

	public bool IsSocketClosedOnTimeOut ()
	{
		return isClosedOnTimeOut;
	}

	/// <summary>
	/// Called on the socket's own thread, so it only notes the connect timeout.
	/// </summary>
	void onSocketMessage (TRSocketMessage msg)
	{
		// This handler ignores every other socket message type.
		if (msg.type == TRSocketMessageType.StartNetTimeOut) {
			isClosedOnTimeOut = true;
		}
	}

	/// <summary>
	/// The action runs on every resume until RemoveBackStageAction removes its id.
	/// </summary>
	public void RegistBackStageAction (string actionId, Action action)
	{
		backStageActionList [actionId] = action;
	}

	/// <summary>
	/// Removing an id that was never registered does nothing.
	/// </summary>
	public void RemoveBackStageAction (string actionId)
	{
		backStageActionList.Remove (actionId);
	}

	/// <summary>
	/// game_user_count is taken by four small games: the latest registration wins.
	/// </summary>
	public void RegistPostOfficeClient (string typeId, PostOfficeClient client)
	{
		// A null client can be stored here; dealMsgInBox skips it.
		clientList [typeId] = client;
	}

	#endregion

	#region 信件分配中心

	/// <summary>
	/// The type is read with "as string", so a missing or non-string type gives null.
	/// messageProcesser then reaches only its default branch, and no client is asked.
	/// </summary>
	void dealMsgInBox (Hashtable msg)
	{
		string typeId = msg ["type"] as string;
		// The debug counter and the log are optional and are skipped when their objects are
		// absent.
		if (GameCenter.RUNDEBUG != null) {
			GameCenter.RUNDEBUG.messageIntoPostOffice ();
		}
		if (GameCenter.LOG != null) {
			GameCenter.LOG.WriteLog (msg, LogType.PostInBox);
		}
		// The central processor runs before the client, so GameCenter state it sets, such as
		// NowUser from get_user_info, is already in place when the client sees the message.
		messageProcesser (typeId, msg);
		PostOfficeClient client;
		// A destroyed client compares equal to null and is skipped.
		if (typeId != null && clientList.TryGetValue (typeId, out client) && client != null) {
			client.onMessage (typeId, msg);
		}
	}

	/// <summary>
	/// The central processor: state and GameCenter handlers for the types the clients don't register.
	/// </summary>
	void messageProcesser (string typeId, Hashtable msg)
	{
		// Null when the message has no user_id.
		string uid = getHashtableValue (msg, "user_id");
		// A reply carries the user's own id or none; a room push names the user it is about.
		bool isMe = uid == null || (GameCenter.NowUser != null && uid == GameCenter.NowUser.userId);
		// seated needs the room to be ready and the user to be in ShipUserList. seat(null) returns
		// -1, so a message without user_id is never seated.
		bool seated = roomReady && seat (uid) >= 0;
		switch (typeId) {
		//------------< 登录 >------------//
		case "login":
			// On success the login is reported and the user info is requested. Its reply,
			// get_user_info, then asks for the item list and all mail, so the login replies chain
			// in that order.
			if (num (msg, "status") == 0) {
				GameCenter.ReportUserActionLogin (GameCenter.SystemConnectionStatus.storeUserInfo.userName, getHashtableValue (msg, "login_flag") == "1");
				MsgOut (NetMessageType.GetUserInfo);
			} else {
				// The status is cast to ErrorDefine, and errorDesc prefers the server's desc over
				// the local error text.
				GameCenter.SystemConnectionStatus.triggerTokenTimeout ((ErrorDefine)num (msg, "status"), errorDesc (msg));
				GameCenterLoginWorker.OnUserInfoFail ();
			}
			break;
		case "get_user_info":
			GameCenter.NowUser = GameCenter.CreatUser (msg);
			GameCenter.userLogined = true;
			// The value is a comma list of integers. An absent or empty value gives an empty
			// array, because csv returns no elements for empty text.
			GameCenter.SmallGameSwitchList = Array.ConvertAll (csv (msg, "small_game_list"), int.Parse);
			GameCenter.IsMaoLiaoOpen = getHashtableValue (msg, "maoliao_open") == "1";
			GameCenter.MaoLiaoURL = getHashtableValue (msg, "maoliao_url");
			GameCenter.SetLastShowFirstChargeTime ();
			MsgOut (NetMessageType.ItemList);
			GameCenter.QueryAllMail ();
			break;
		case "user_item_list":
			// Each of the three item lists arrives as JSON array text, and userItems wraps each
			// one before parsing.
			GameCenter.NowUser.SetItemList (userItems (msg, "item_user"), userItems (msg, "item_119"), userItems (msg, "item_120"));
			GameCenter.userItemInited = true;
			// The skill bar is refreshed only in the game state and only when it exists.
			if (GameCenter.IsState (SystemStatus.Game) && GameCenter.SKILL != null) {
				GameCenter.SKILL.OnSkillUpdate ();
			}
			if (GameCenter.WINDOW != null) {
				GameCenter.WINDOW.OnRefresh (WindowType.BagWindow);
				// The mart's prizes are bought with items (WindowMart.UpdateItems: "call when beans change").
				GameCenter.WINDOW.OnRefresh (WindowType.MartWindow);
			}
			break;
		case "skill_info":
			GameCenter.SetSkillInfoFromServer (new ServerSkillInfoList { infos = list<ServerSkillInfo> (msg, "infos") });
			break;
		case "charm_gift_list":
			GameCenter.NowCharmGiftList = list<CharmGiftInfo> (msg, "list");
			break;
		case "is_bind_wx3D":
			// A missing res gives "-1" and a missing desc gives empty text.
			GameCenter.wxBindRes = getHashtableValue (msg, "res", "-1");
			GameCenter.wxBindTip = getHashtableValue (msg, "desc", string.Empty);
			// Its reply comes after login clears the helper flag (GameCenterLoginWorker), so the server's answer holds.
			GameCenter.IsSupportBCY = getHashtableValue (msg, "is_support_bcy") == "1";
			if (GameCenter.WINDOW != null) {
				GameCenter.WINDOW.ResultForUserBindWeChat (GameCenter.wxBindRes);
			}
			break;
		case "offby_prize":
			GameCenter.OfflineSalingReward = new OfflineSalingPrize { title = getHashtableValue (msg, "title"), content = getHashtableValue (msg, "content", string.Empty), flag = 1 };
			break;
		//------------< 进出房间 >------------//
		case "check_into_ship":
			// ok reports a failure itself. On success the scene change continues with the room
			// type the server chose.
			if (ok (NetMessageType.IntoShipCheck, msg)) {
				GameCenter.GotoGameSceneCheckDone ((SceneDetailType)num (msg, "room_type"));
			}
			break;
		case "into_ship":
			// This reply uses status 1 for success, not the 0 that ok checks for, so it is tested
			// here directly.
			if (num (msg, "status") != 1) {
				GameCenter.IntoShipErrorDesc = errorDesc (msg);
			} else if (!isMe) {
				// Another player's join is applied only while this client is seated and in
				// transfer or in game; otherwise it is dropped.
				if (inShip) {
					GameCenter.ShipUserJoin (num (msg, "ship_number"), GameCenter.CreatUser (msg, false));
				}
			} else {
				GameCenter.NowSceneInfo = GameCenter.GD.GetSceneInfo ((SceneDetailType)num (msg, "room_type"));
				// Our seat index. The shoot handler later uses it to decide whether coordinates
				// are mirrored.
				GameCenter.ShipNowUserIndex = num (msg, "ship_number");
				// Joining while a formation runs holds fire until it ends.
				GameCenter.SceneOnFormaiton = GameCenter.SceneStartWithFormaiton = num (msg, "formation") == 1;
				// next_time is in milliseconds from now. For example, 5000 sets the ETA five
				// seconds after this message is handled.
				GameCenter.FormationETA = DateTime.Now.AddMilliseconds (num (msg, "next_time"));
				// Starts an empty store for refresh_dragon messages that arrive before the room is
				// ready.
				GameCenter.SceneFishStore = new List<Hashtable> ();
				// The room's skill buttons by SkillType name: -1 hidden, 0 on, n cooling down n s (UISkillManager.showSkill).
				GameCenter.NowSceneSkillLayout = new Dictionary<SkillType, int> ();
				foreach (SceneSkillLayoutInfo layout in list<SceneSkillLayoutInfo> (msg, "skill_layout")) {
					// If two entries share a propId, the later entry's status wins.
					GameCenter.NowSceneSkillLayout [(SkillType)Enum.Parse (typeof (SkillType), layout.propId)] = layout.status;
				}
				// How many fish a torpedo of each level may take (BatteryControl.OnFireTorpedo), by TorpedoType name.
				GameCenter.TorpedoHitCount = new Dictionary<TorpedoType, int> ();
				foreach (IdWithCount hit in list<IdWithCount> (msg, "torpedo_hit_count")) {
					GameCenter.TorpedoHitCount [(TorpedoType)Enum.Parse (typeof (TorpedoType), hit.id)] = hit.count;
				}
				// ShipUserJoin runs before intoShipReady is set, so inShip stays false until our
				// own seat is placed.
				GameCenter.IsPvpEnd = false;
				GameCenter.ShipUserJoin (GameCenter.ShipNowUserIndex, GameCenter.NowUser);
				GameCenter.intoShipReady = true;
			}
			break;
		case "left_ship":
			// Seated players leave through ShipUserLeft. While the scene is not ready yet, their
			// seat is only cleared. Messages about ourselves are ignored here.
			if (!isMe && seated) {
				GameCenter.ShipUserLeft (uid);
			} else if (!isMe && inShip && seat (uid) >= 0) {
				GameCenter.ShipUserList [seat (uid)] = null;
			}
			break;
		//------------< 鱼 >------------//
		case "refresh_dragon":
			string fishType = getHashtableValue (msg, "fish_id"), pathId = getHashtableValue (msg, "path");
			// A fish is created when the room is ready and stored while in transfer; at any other
			// time the message is dropped.
			if (roomReady) {
				GameCenter.FM.CreatFish (fishType, pathId, csv (msg, "ids"), csv (msg, "signs"));
			} else if (inShip) {
				// Kept for GameCenter.ReleaseStoreFish once the game scene is ready.
				GameCenter.SceneFishStore.Add (new Hashtable { { "fishId", fishType }, { "pathId", pathId }, { "idList", csv (msg, "ids") }, { "signList", csv (msg, "signs") } });
			}
			break;
		case "fish_formation_start":
			// The flag and the ETA are always updated. The tide banner needs a ready room and a
			// package that is not simplified.
			GameCenter.SceneOnFormaiton = true;
			GameCenter.FormationETA = DateTime.Now.AddMilliseconds (num (msg, "next_time"));
			if (roomReady && !GameCenter.IsSimplifyPackage) {
				GameCenter.UIGAME.FishTideCome ();
			}
			break;
		case "fish_formation_end":
			// OutFishTide runs only when into_ship set SceneStartWithFormaiton, that is, when the
			// player joined during a formation. Both flags are cleared in every case.
			if (roomReady && !GameCenter.IsSimplifyPackage && GameCenter.SceneStartWithFormaiton) {
				GameCenter.UIGAME.OutFishTide ();
			}
			GameCenter.SceneOnFormaiton = GameCenter.SceneStartWithFormaiton = false;
			break;
		case "shoot":
			if (!isMe && seated) {
				// direction is "x,y" text and is parsed with the invariant culture, so a dot is
				// always the decimal separator.
				string[] xy = csv (msg, "direction");
				float x = float.Parse (xy [0], CultureInfo.InvariantCulture), y = float.Parse (xy [1], CultureInfo.InvariantCulture);
				// The sender mirrored seats 2 and 3 into the shared frame; mirror back for our own seat.
				if (GameCenter.ShipNowUserIndex > 1) {
					// For example, with ScreenWidth 1280 an x of 300 becomes 980. The point is
					// then scaled to the real screen by screenScaleX and screenScaleY.
					x = GameCenter.GS.ScreenWidth - x;
					y = GameCenter.GS.ScreenHeight - y;
				}
				GameCenter.UserOnFire (uid, new Vector3 (x * GameCenter.screenScaleX, y * GameCenter.screenScaleY, 0), num (msg, "bullet_type"), getHashtableValue (msg, "bullet_id"));
			}
			break;
		case "lock_fish":
			if (!isMe && seated) {
				GameCenter.UserOnLockFish (uid, getHashtableValue (msg, "fish_id"));
			}
			break;
		case "hit":
			// Coins show only for a positive coin value on a fish that still exists.
			if (seated && num (msg, "coin") > 0 && GameCenter.FM.GetFish (getHashtableValue (msg, "fish_id")) != null) {
				GameCenter.CoinDropShow (uid, getHashtableValue (msg, "fish_id"), num (msg, "coin"), num (msg, "hp"));
			}
			break;
		case "fish_dead":
			if (seated) {
				string fishId = getHashtableValue (msg, "fish_id");
				// The PK effects look the fish up, so they go before the kill.
				if (msg.ContainsKey ("pk_hp")) {
					GameCenter.OnUserPKHpEffect (uid, fishId, num (msg, "pk_hp"), (PKFishDeadHpType)num (msg, "pk_hp_type"));
				}
				if (msg.ContainsKey ("pk_skill")) {
					GameCenter.UserOnGetPKSkillOnFishDead (uid, fishId, getHashtableValue (msg, "pk_skill"));
				}
				// ratio defaults to 1 when it is absent. items is parsed as an IdWithCount array,
				// and a missing list gives an empty one.
				GameCenter.UserOnFishDead (uid, fishId, num (msg, "coin"), num (msg, "diamond"), num (msg, "ratio", 1), list<IdWithCount> (msg, "items"));
				if (msg.ContainsKey ("exp")) {
					GameCenter.UserOnLevelProgress (num (msg, "exp"), uid);
				}
				// The lottery counters are updated only for our own kills.
				if (isMe && msg.ContainsKey ("coin_fish_hit")) {
					updateLottery (msg);
				}
			}
			break;
		case "hit_torpedo_single":
			if (ok (NetMessageType.TorpedoHitSingle, msg) && seated) {
				// Failure is reported by ok even when the sender is not seated.
				GameCenter.UserOnTorpedoFishDead (uid, csv (msg, "fish_ids"), num (msg, "coin"), num (msg, "ext_coin"));
			}
			break;
		//------------< 玩家数值 >------------//
		case "bullet_update":
			// These value updates have no seat check and go straight to GameCenter with whatever
			// uid is present.
			GameCenter.UserOnCoinChange (uid, num (msg, "value"));
			break;
		case "diamond_update":
			GameCenter.UserOnDiamondChange (uid, num (msg, "value"));
			break;
		case "voucher_update":
			GameCenter.UserOnVoucherChange (uid, num (msg, "value"));
			break;
		case "coupons_update":
			GameCenter.UserOnCouponsChange (uid, num (msg, "value"));
			break;
		case "level_up":
			if (seated) {
				// exp is parsed as a long and defaults to 0.
				GameCenter.UserOnLevelUp (num (msg, "level"), long.Parse (getHashtableValue (msg, "exp", "0")), uid, list<IdWithCount> (msg, "prize"));
			}
			break;
		case "vip_update":
			// friend_number defaults to 10 when absent.
			GameCenter.UserOnVipChange (num (msg, "sum_recharge"), num (msg, "vip"), num (msg, "vip_day_prize"), num (msg, "vip_up_prize"), num (msg, "friend_number", 10));
			break;
		//------------< 技能 >------------//
		case "skill_use":
		case "skill_cancel":
			bool isOn = typeId == "skill_use";
			// Only skill_use has its status checked; a cancel is applied without a status check.
			if (isOn && !ok (NetMessageType.SkillUse, msg)) {
				break;
			}
			// A missing skill_type defaults to 1, Lock. Index 0 also maps to Lock, so the table
			// lines up with the server's 1 to 4. For example, skill_type 3 gives Rage.
			SkillType skill = skillTypes [num (msg, "skill_type", 1)];
			// Our own cancel is already applied locally; the others show only rage and diamond.
			if (isMe) {
				if (isOn) {
					GameCenter.UserOnUseSkill (skill, true);
				}
			} else if (seated && skill == SkillType.Rage) {
				GameCenter.UserOnRage (uid, isOn);
			} else if (seated && skill == SkillType.Diamond) {
				GameCenter.UserOnDiamond (uid, isOn);
			}
			break;
		case "chat":
			if (seated) {
				GameCenter.UserOnChat (uid, getHashtableValue (msg, "content"));
			}
			break;
		case "lottery":
			if (ok (NetMessageType.Lottery, msg)) {
				// The lottery data is updated before the opened result is shown, so the button
				// shows the new counts. A missing item gives "NULL".
				updateLottery (msg);
				GameCenter.UserOnOpenedLottery (num (msg, "coin"), num (msg, "diamond"), getHashtableValue (msg, "item", "NULL"));
			}
			break;
		case "online_prize_start":
			GameCenter.UserOnOnlinePrizeStart ((OnlinePrizeStatus)num (msg, "prize_status"), num (msg, "coin"), num (msg, "time"));
			break;
		case "online_prize_ready":
			if (roomReady) {
				GameCenter.UserOnOnlinePrizeReady (getHashtableValue (msg, "id"));
			}
			break;
		case "online_prize_get":
			if (ok (NetMessageType.GetOnlinePrize, msg)) {
				GameCenter.UserOnOnlinePrizeGet ();
			}
			break;
		case "bribery_status":
			GameCenter.UserOnBriberyPrizeStatus ((OnlinePrizeStatus)num (msg, "prize_status"), num (msg, "now_bullet"), num (msg, "max_bullet"), num (msg, "time"));
			break;
		case "bribery_receive":
			if (ok (NetMessageType.GetBriberyPrize, msg) && roomReady) {
				GameCenter.UserOnBriberyPrizeGet ();
			}
			break;
		case "help_coin_status":
			// A missing token gives empty text. Every status message turns on
			// IsUserCanGetHelpCoin.
			GameCenter.NowUserHelpCoinToken = getHashtableValue (msg, "token", string.Empty);
			GameCenter.NowUserHelpCoinValue = num (msg, "coin");
			GameCenter.NowUserHelpCoinCount = num (msg, "count");
			GameCenter.IsUserCanGetHelpCoin = true;
			break;
		case "receive_help_coin":
			if (ok (NetMessageType.GetHelpCoin, msg) && roomReady) {
				GameCenter.UIGAME.GetHelpCoinResult (num (msg, "coin"));
			}
			break;
		//------------< 炮台与皮肤 >------------//
		case "battery_upgrade":
			if (ok (NetMessageType.BatteryUpgrade, msg)) {
				GameCenter.UserOnBatteryUpgrade (num (msg, "gun_value"));
			}
			break;
		case "battery_buy":
		// Both purchase replies are handled the same way and reported as BatteryBuy.
		case "battery_buy_by_price_id":
			if (ok (NetMessageType.BatteryBuy, msg)) {
				GameCenter.UserOnBuyBattery (num (msg, "battery_type"));
			}
			break;
		case "battery_exchange":
			if (!ok (NetMessageType.BatteryExchange, msg)) {
				break;
			}
			// Our own change and another player's change call different overloads, and the other
			// player's one takes the uid.
			if (isMe) {
				GameCenter.UserOnChangeBattery (num (msg, "battery_type"));
			} else {
				GameCenter.UserOnChangeBattery (uid, num (msg, "battery_type"));
			}
			break;
		case "shop_skin_list":
			// Each list sets its flag and refreshes the market, so the market can update whichever
			// list arrives first.
			GameCenter.WeaponViewShopItemList = list<WeaponViewShopItem> (msg, "list");
			GameCenter.IsGotWeaponViewShopItemList = true;
			GameCenter.UpdateWeaponViewMarket ();
			break;
		case "user_skin_list":
			GameCenter.NowUserOwnWeaponViewList = list<WeaponViewOwnItem> (msg, "list");
			GameCenter.IsGotUserOwnWeaponViewList = true;
			GameCenter.UpdateWeaponViewMarket ();
			// Only the owned list also checks the current skin against what is owned.
			GameCenter.CheckNowUserWeaponView ();
			break;
		case "skin_buy":
		case "skin_change":
			// Another player's change is applied without a status check. Our own reply is checked
			// with the type of request it answers.
			if (!isMe) {
				GameCenter.UserOnChangeWeaponView (uid, getHashtableValue (msg, "skin_id"));
			} else if (ok (typeId == "skin_buy" ? NetMessageType.BuyWeaponView : NetMessageType.ChangeWeaponView, msg)) {
				GameCenter.WINDOW.LoadingEnd ();
				GameCenter.UpdateUserOwnWeaponViewList (list<WeaponViewOwnItemWithStatus> (msg, "list"));
			}
			break;
		case "user_off_table":
			GameCenter.UserOffTableDone (num (msg, "status"), getHashtableValue (msg, "desc"));
			break;
		//------------< 大厅 >------------//
		case "jackpot_pool":
			GameCenter.NowPKPrizePool = num (msg, "prize_pool");
			// If jackpot_item is absent, the previous item id is kept while the count is replaced.
			GameCenter.jackPotItem = new IdWithCount (getHashtableValue (msg, "jackpot_item", GameCenter.jackPotItem.id), num (msg, "jackpot_count"));
			GameCenter.jackPotprogress = float.Parse (getHashtableValue (msg, "jackpot_progress", "0"), CultureInfo.InvariantCulture);
			break;
		case "room_count_new":
			GameCenter.RoomCountListNew = list<SceneDetailTypeWithCount> (msg, "list");
			break;
		case "promo_events_init":
			// The list goes through as raw JSON text, and "[]" is used when it is absent.
			GameCenter.InitPromoEvents (getHashtableValue (msg, "list", "[]"));
			break;
		case "promo_event_update":
		case "promo_event_action":
		case "promo_event_draw":
			// The three promo replies share one handler and are ignored until the promo events
			// have been received.
			if (ok (NetMessageType.PromoEventAction, msg) && GameCenter.IsGotPromoEvents) {
				GameCenter.UpdatePromoEvent (new PromoEventStatusBrief (getHashtableValue (msg, "event_id"), num (msg, "is_ready") == 1, num (msg, "now_target"), num (msg, "now_progress")));
			}
			break;
		case "newVip_doc":
			// The VIP text is saved only when the server's version is newer than the stored one.
			if (num (msg, "doc_version") > GameCenter.VIPStorageInfo.docVersion) {
				GameCenter.VIPStorageInfo.docVersion = num (msg, "doc_version");
				GameCenter.VIPStorageInfo.docData = list<string> (msg, "doc_data");
				GameCenter.SavePrefsSettings (PrefsSettingKey.NewVIPLocalData, JsonUtility.ToJson (GameCenter.VIPStorageInfo));
			}
			break;
		case "seven_dial_init":
			// Panels and rules are kept across runs and replaced only by a newer version.
			if (num (msg, "dial_version") > GameCenter.SevenDialLocalData.dialVersion) {
				GameCenter.SevenDialLocalData.dialVersion = num (msg, "dial_version");
				GameCenter.SevenDialLocalData.dialData = list<SevenDialPanelInfo> (msg, "dial_data");
			}
			if (num (msg, "doc_version") > GameCenter.SevenDialLocalData.docVersion) {
				GameCenter.SevenDialLocalData.docVersion = num (msg, "doc_version");
				GameCenter.SevenDialLocalData.docData = list<string> (msg, "doc_data");
			}
			// Saved on every init, even when neither version changed.
			GameCenter.SavePrefsSettings (PrefsSettingKey.SevenDialLocalData, JsonUtility.ToJson (GameCenter.SevenDialLocalData));
			GameCenter.DailyDialStatus.status = num (msg, "status");
			GameCenter.IsDailyDialResponsed = true;
			break;
		case "get_login_dial_status":
			// Replaces the whole dial status, including its prize list.
			GameCenter.DailyDialStatus = new DailyDialInfo { status = num (msg, "status"), errorText = getHashtableValue (msg, "desc"), prizeList = list<DailyDialItemInfo> (msg, "prize_list") };
			GameCenter.IsDailyDialResponsed = true;
			break;
		case "login_dial_roll":
			if (ok (NetMessageType.DailyDialRoll, msg)) {
				GameCenter.UserOnDailyDialResult (getHashtableValue (msg, "dial_id"));
			}
			break;
		case "task_init":
			// Each init builds a fresh manager, which discards earlier tasks.
			GameCenter.TaskManageCenter = new UserTaskManager ();
			GameCenter.TaskManageCenter.addTask (list<UserOneTask> (msg, "task_list"));
			GameCenter.TaskManageCenter.addTaskCategory (list<UserOneTaskCategory> (msg, "task_category"));
			break;
		case "task_update":
			// Updates that arrive before task_init are ignored.
			if (GameCenter.TaskManageCenter != null) {
				GameCenter.TaskManageCenter.updateOneTask (new UserOneTaskBrief { id = num (msg, "id"), status = num (msg, "status"), progress = num (msg, "progress") });
				if (GameCenter.WINDOW != null && GameCenter.WINDOW.windowTask != null && GameCenter.WINDOW.windowTask.gameObject.activeSelf) {
					GameCenter.WINDOW.windowTask.RefreshTask ();
				}
			}
			break;
		case "task_receive":
			// UITaskItem.GetTaskReward opened the loading overlay for this reply.
			GameCenter.WINDOW.LoadingEnd ();
			if (ok (NetMessageType.TaskDraw, msg)) {
				GameCenter.WINDOW.GetVipItemResult (list<IdWithCount> (msg, "prize"));
				// The item list is requested again after a prize, so bag counts follow the reward.
				MsgOut (NetMessageType.ItemList);
			}
			break;
		//------------< 邮件、好友、物品 >------------//
		case "mail_list":
			foreach (ServerMailInfo smi in list<ServerMailInfo> (msg, "mail_list")) {
				GameCenter.StoreUserMail (new MailInfo (smi));
			}
			// page_num and page_count default to 1, so a reply without them ends the walk. For
			// example, with page_count 3 the replies for pages 1 and 2 ask for the next page, and
			// page 3 refreshes the box.
			GameCenter.NowMailPage = num (msg, "page_num", 1);
			GameCenter.AllMailPage = num (msg, "page_count", 1);
			// QueryAllMail walks every page before the mail box is refreshed.
			if (GameCenter.IsOnQueryAllMail && GameCenter.NowMailPage < GameCenter.AllMailPage) {
				MsgOut (NetMessageType.MailList, GameCenter.NowMailPage + 1, 4);
			} else {
				GameCenter.IsOnQueryAllMail = false;
				if (GameCenter.WINDOW != null) {
					GameCenter.WINDOW.OnRefreshSpecial (WindowType.MailBox, true);
				}
			}
			break;
		case "mail_read":
			if (ok (NetMessageType.MailRead, msg)) {
				GameCenter.UserOnReadMail (getHashtableValue (msg, "mail_id"));
			}
			break;
		case "mail_get":
			if (ok (NetMessageType.MailGet, msg)) {
				GameCenter.UserOnGetMailItem (getHashtableValue (msg, "mail_id"));
			}
			break;
		case "mail_remove":
			if (ok (NetMessageType.MailDelete, msg)) {
				GameCenter.UserOnDeleteMail (getHashtableValue (msg, "mail_id"));
			}
			break;
		case "mail_send":
			if (ok (NetMessageType.MailSend, msg)) {
				GameCenter.UserOnSendMail ();
			}
			break;
		case "friend_list":
			// Each server entry is converted into a FriendInfo.
			GameCenter.UserOnGetFriendsList (Array.ConvertAll (list<ServerFriendInfo> (msg, "list"), f => new FriendInfo (f)));
			break;
		case "friend_req_list":
			GameCenter.UserOnGetRequestList (Array.ConvertAll (list<ServerRequestInfo> (msg, "list"), r => new RequestInfo (r)));
			break;
		case "find_userInfo":
			if (ok (NetMessageType.UserFindUser, msg)) {
				GameCenter.WINDOW.OnRefreshSpecial (WindowType.FriendWindow, FriendViewType.AddFriend, new FriendInfo (JsonUtility.FromJson<ServerFriendInfo> (getHashtableValue (msg, "info", "{}"))));
			}
			break;
		case "friend_add":
			if (ok (NetMessageType.UserAddFriend, msg)) {
				GameCenter.UserOnAddFriend ();
			}
			break;
		case "friend_remove":
			if (ok (NetMessageType.UserRemoveFriend, msg)) {
				GameCenter.UserOnRemoveFriend (getHashtableValue (msg, "friend_id"));
			}
			break;
		case "friend_req_deal":
			if (ok (NetMessageType.UserRequestDeal, msg)) {
				// An accepted request (flag 1) also fetches the friend list again.
				GameCenter.UserOnDealRequest (getHashtableValue (msg, "req_id"), num (msg, "flag") == 1);
				if (num (msg, "flag") == 1) {
					GameCenter.onUserGetFriendList (true);
				}
			}
			break;
		case "item_sale":
			if (ok (NetMessageType.ItemSale, msg)) {
				// item_num defaults to 1 for both sale and gift.
				GameCenter.UserOnSaleItem (getHashtableValue (msg, "item_id"), num (msg, "item_num", 1));
			}
			break;
		case "item_give":
			if (ok (NetMessageType.ItemGive, msg)) {
				GameCenter.UserOnGiveItem (getHashtableValue (msg, "item_id"), num (msg, "item_num", 1));
			}
			break;
		case "item_device":
			if (ok (NetMessageType.EquipTorpedo, msg)) {
				// device_flag 1 equips the item; any other value clears the equipped torpedo.
				GameCenter.NowUser.equipTorpedo = num (msg, "device_flag") == 1 ? getHashtableValue (msg, "item_id") : null;
				GameCenter.WINDOW.OnRefresh (WindowType.BagWindow);
			}
			break;
		case "user_give_list":
			List<GiveRecorderInfo> giveList = new List<GiveRecorderInfo> ();
			// The list is decoded with MiniJSON rather than JsonUtility, and each element is read
			// as an object with string fields and numeric is_give and item_num.
			foreach (Hashtable one in (ArrayList)MiniJSON.jsonDecode (getHashtableValue (msg, "list", "[]"))) {
				giveList.Add (new GiveRecorderInfo ((string)one ["item_id"], (string)one ["user_name"], (string)one ["puid"], Convert.ToInt32 (one ["is_give"]) == 1, (string)one ["time"], Convert.ToInt32 (one ["item_num"])));
			}
			GameCenter.UserOnGetGiveRecorder (giveList.ToArray ());
			break;
		case "top_day":
			GameCenter.UserOnGetTopDayList ((TopBoardDayType)num (msg, "top_type"), Array.ConvertAll (list<ServerTopBoardInfo> (msg, "list"), t => new TopBoardInfo (t)),
				new TopBoardInfo (JsonUtility.FromJson<ServerTopBoardInfo> (getHashtableValue (msg, "self", "{}"))));
			break;
		case "userExpend_rank":
			// The self entry defaults the same way here.
			GameCenter.WINDOW.OnRefreshSpecial (WindowType.ExpendRank, num (msg, "sort_type"), list<UserExpendRankInfo> (msg, "list"), JsonUtility.FromJson<UserExpendRankInfo> (getHashtableValue (msg, "self", "{}")));
			break;
		//------------< 喇叭与广播 >------------//
		case "laba":
			// The sender's reply has a status; the speaker's text comes to everyone with content.
			if (msg.ContainsKey ("content")) {
				GameCenter.SystemOnWorldSpeaker (getHashtableValue (msg, "user_name"), getHashtableValue (msg, "content"));
			} else if (ok (NetMessageType.WorldSpeaker, msg)) {
				GameCenter.UserOnWorldSpeaker ();
			}
			break;
		case "broadcast":
			GameCenter.SystemOnBroadcast (getHashtableValue (msg, "user_name"), getHashtableValue (msg, "content"));
			break;
		case "barrage":
			GameCenter.SystemOnScreenBarrage (getHashtableValue (msg, "user_name"), num (msg, "barrage_type"), getHashtableValue (msg, "item_id"), num (msg, "item_count"), getHashtableValue (msg, "desc"));
			break;
		//------------< 其他大厅请求 >------------//
		case "name_ico_update":
			if (ok (NetMessageType.UserInfoUpdate, msg)) {
				GameCenter.UserOnUpdateUserInfo (getHashtableValue (msg, "name"), num (msg, "avatar_index"));
			}
			break;
		case "open_gift":
			if (ok (NetMessageType.OpenPackage, msg)) {
				GameCenter.UserOnOpenPackage ();
			}
			break;
		case "market_exchange":
		case "charm_gift":
			if (ok (typeId == "charm_gift" ? NetMessageType.CharmGift : NetMessageType.MarketExchange, msg)) {
				GameCenter.WINDOW.LoadingEnd ();
				GameCenter.ALERT.CreatWarningBox (getHashtableValue (msg, "desc"), null, GameCenter.DD.GetText ("T_NormalAlert"), "确定");
			}
			break;
		case "sec_pwd_modify":
			if (ok (NetMessageType.LobbyQuickModifyPass, msg)) {
				GameCenter.NowUser.secondPwdState = true;
				GameCenter.ALERT.CreatWarningBox (getHashtableValue (msg, "desc"), null, GameCenter.DD.GetText ("T_NormalAlert"), "确定");
			}
			break;
		case "get_secondary_password_status":
			// The bag's second password on the Sollaren branch: is_set 1 opens the change form, else the set form.
			if (ok (NetMessageType.SollaRenGetSecondPasswordStatus, msg)) {
				((LobbyWindowControl)GameCenter.WINDOW).windowBag.OpenYHChangeSecondPass (num (msg, "is_set"));
			}
			break;
		case "set_secondary_password":
		case "update_secondary_password":
			// As the other branch's HTTP change: the loading ends, the server's text shows, and a success closes the form.
			GameCenter.WINDOW.LoadingEnd ();
			if (ok (typeId == "set_secondary_password" ? NetMessageType.SollaRenSetSecondPassword : NetMessageType.SollaRenChangeSecondPassword, msg)) {
				GameCenter.NowUser.secondPwdState = true;
				GameCenter.UserOnErrorRespones (NetMessageType.ModifyLoginPass, getHashtableValue (msg, "desc"));
			}
			break;
		case "password_update":
		case "newtask":
		case "pk_match_cancel":
		case "pk_match_ready":
			// Acknowledgements: only a failure is shown.
			ok (NetMessageType.Ping, msg);
			break;
		case "cl_rec_day_vip":
		case "cl_rec_vip_up":
			// Both VIP prize replies show their items and request the item list again.
			if (ok (NetMessageType.GetVipDayPrize, msg)) {
				GameCenter.WINDOW.GetVipItemResult (list<IdWithCount> (msg, "items"));
				MsgOut (NetMessageType.ItemList);
			}
			break;
		case "safe_left":
			// Leaving the bank starts its cool-down (GameSetting.BankCoolDownDuration, in seconds) and goes back to the lobby.
			if (GameCenter.IsState (SystemStatus.Bank)) {
				GameCenter.BankCoolDownETA = DateTime.Now.AddSeconds (GameCenter.GS.BankCoolDownDuration);
				GameCenter.GotoLobbyScene ();
			}
			break;
		case "chests_activity":
			if (GameCenter.InterfaceForEventBox != null) {
				GameCenter.InterfaceForEventBox.onMsgEventBoxStatus (num (msg, "is_open") == 1, JsonUtility.FromJson<EventBoxStatus> (getHashtableValue (msg, "chests_info", "{}")));
			}
			break;
		case "chests_open":
			if (ok (NetMessageType.OpenEventBox, msg) && GameCenter.InterfaceForEventBox != null) {
				GameCenter.InterfaceForEventBox.onMsgEventBoxResult (list<IdWithCount> (msg, "item_list"), list<IdWithDesc> (msg, "weapon_list"));
			}
			break;
		case "samllGame_into":
			if (ok (NetMessageType.SmallGameInto, msg)) {
				GameCenter.NowSmallGameType = num (msg, "game_type");
				// Any web value other than "1" opens the game's scene. A web game of type 4 opens
				// the slot view; other web games open the web page.
				if (getHashtableValue (msg, "web") != "1") {
					GameCenter.GotoSmallGameScene ();
				} else if (GameCenter.NowSmallGameType == 4) {
					GameCenter.OpenSamllGameLaba ();
				} else {
					GameCenter.OpenEvroTixWebGame ();
				}
			}
			break;
		case "get_bcy_url":
			GameCenter.WINDOW.LoadingEnd ();
			if (ok (NetMessageType.GetBCYUrl, msg)) {
				GameCenter.BCYUrl = getHashtableValue (msg, "url");
				// The URL is stored and then opened in the system browser.
				Application.OpenURL (GameCenter.BCYUrl);
			}
			break;
		case "bcy_course":
			GameCenter.BCYCourseUrl = getHashtableValue (msg, "url", string.Empty);
			// A missing or empty URL means no course is needed.
			GameCenter.IsNeedBCYCourse = GameCenter.BCYCourseUrl.Length > 0;
			break;
		case "recharge_package_info":
			GameCenter.NowGiftPackageList = new Dictionary<int, GiftPackageInfo> ();
			foreach (GiftPackageInfo gift in list<GiftPackageInfo> (msg, "recharge_package_list")) {
				// Packages are keyed by their type, so the later of two entries with the same type
				// wins.
				GameCenter.NowGiftPackageList [gift.recharge_package_type] = gift;
			}
			break;
		//------------< 充值 >------------//
		case "evrotix_order":
			GameCenter.WINDOW.LoadingEnd ();
			// Only a failed order reply is shown; success is left to the order check that follows.
			ok (NetMessageType.Buy, msg);
			break;
		case "evrotix_buy":
		case "sollaren_buy":
		case "sollaren_ios_pay_money":
			// A failed check shows nothing: it is counted, and the order timer retries it with back-off.
			string checkedOrder = getHashtableValue (msg, "order", getHashtableValue (msg, "order_id"));
			if (num (msg, "status") == 0) {
				GameCenter.onCheckOrderSuccess (checkedOrder);
			} else {
				GameCenter.onCheckOrderFail (checkedOrder, null);
			}
			break;
		case "sollaren_goods_list":
			// payment_type defaults to -1 when absent.
			GameCenter.SollaRenShopPaymentType = num (msg, "payment_type", -1);
			GameCenter.NowBranchSetting.androidGoodsList = Array.ConvertAll (list<HttpServerResponseSollaRenGoodsListGoods> (msg, "goods"), g => new UnionGoodsInfo (g));
			GameCenter.onEvroTixUserChargeUnionGoodsGotGoods ();
			break;
		//------------< PVP >------------//
		case "signup_pvp":
			if (ok (NetMessageType.SignUpPvp, msg)) {
				GameCenter.WINDOW.UpdatePvpSignUpUserCount (num (msg, "user_count"));
				// The ready flow starts only when the server marks the sign-up ready.
				if (num (msg, "ready") == 1) {
					GameCenter.UserOnSignedUpPvpReady ();
				}
			}
			break;
		case "signup_pvp_cancel":
			if (ok (NetMessageType.SignUpCancel, msg)) {
				GameCenter.WINDOW.OnRefreshSpecial (WindowType.PVPFastWindow);
			}
			break;
		case "signup_grand":
			if (ok (NetMessageType.SignUpGrand, msg)) {
				GameCenter.GotoGameSceneCheckDone (SceneDetailType.PVPGrandPrize);
			}
			break;
		case "pvp_update":
			// A missing bullet keeps the previous value.
			GameCenter.PvpBullet = num (msg, "bullet", GameCenter.PvpBullet);
			if (roomReady) {
				// top_five is a comma list of integers and is shown only in a ready room.
				GameCenter.UIGAME.UpdatePvpTopFive (Array.ConvertAll (csv (msg, "top_five"), int.Parse), num (msg, "self_index"));
			}
			break;
		case "pvp_end":
			GameCenter.IsPvpEnd = true;
			GameCenter.UserOnFinishPvpScene ();
			break;
		case "pvp_grand_query":
			GameCenter.WINDOW.ResultForPVPGrandInfo (new PvpGrandQueryInfo (num (msg, "self_score"), num (msg, "self_index"), num (msg, "sign_up_fee"), num (msg, "is_open"),
				getHashtableValue (msg, "week_champ_name", "NULL"), num (msg, "week_champ_score"), num (msg, "month"), num (msg, "day"),
				csv (msg, "day_name_list"), Array.ConvertAll (csv (msg, "day_score_list"), int.Parse)));
			break;
		case "pvp_opening":
			GameCenter.SetPVPGameOpeningStatus ((PVPGameType)num (msg, "game_type"), num (msg, "is_open") == 1);
			break;
		//------------< PK >------------//
		case "pk_match_check_ticket":
			PKTicketInfo[] tickets = list<PKTicketInfo> (msg, "list");
			// Inside a PK room the answer feeds the play-again panel.
			if (GameCenter.IsPKGameScene ()) {
				// Array.Find gives null when no ticket matches the current PK scene type.
				GameCenter.RestartPKTicketInfo = Array.Find (tickets, t => t.type == GameCenter.NowPKSceneInfo.type);
			} else {
				// index defaults to 11 when absent.
				GameCenter.WINDOW.ResultForPKTicketInfo (tickets, num (msg, "index", 11));
			}
			break;
		case "pk_match_apply":
			if (!ok (NetMessageType.PKMatchSignup, msg)) {
				// A failed sign-up ends the PK route at once.
				GameCenter.EndPKRoute ();
				break;
			}
			GameCenter.IsUserPKSignupDone = true;
			if (GameCenter.UISIGNUPPK != null) {
				// A missing player_count shows 1 here but counts as 0 in the check below, so it
				// never completes the match.
				GameCenter.UISIGNUPPK.SetPlayers (num (msg, "player_count", 1));
			}
			// Four players make the match: SignupPK Done goes to the PK room.
			if (num (msg, "player_count") >= 4) {
				GameCenter.CONTROL.setState (SystemSignupPKStatus.Done);
			}
			break;
		case "pk_match_start":
			// Energy levels are comma-separated floats in the invariant culture.
			GameCenter.PKSceneEnergyLevel = Array.ConvertAll (csv (msg, "energy_level"), s => float.Parse (s, CultureInfo.InvariantCulture));
			if (roomReady) {
				// expectation_time defaults to 3.
				GameCenter.OnPKSceneStart (num (msg, "expectation_time", 3));
			}
			break;
		case "pk_match_state":
			// A missing left_time keeps the previous end time. State 0 never changes the scene.
			GameCenter.PKEndTime = num (msg, "left_time", GameCenter.PKEndTime);
			if (roomReady && num (msg, "state") != 0) {
				GameCenter.OnPKSceneStateChange (num (msg, "state"));
			}
			break;
		case "pk_match_update_hp":
			// HP and energy updates have no seat check.
			GameCenter.OnUserPKHpUpdate (uid, num (msg, "hp"));
			break;
		case "pk_match_update_energy":
			GameCenter.OnUserPKEnergyUpdate (uid, float.Parse (getHashtableValue (msg, "energy", "0"), CultureInfo.InvariantCulture));
			break;
		case "pk_match_dead":
			if (seated) {
				GameCenter.OnUserPKDead (uid);
			}
			break;
		case "pk_match_end":
			// The scene end always runs; the result panels need a ready room.
			GameCenter.OnPKSceneEnd ();
			if (roomReady) {
				GameCenter.UIGAME.OnPKEndResult (list<PKPrizeInfo> (msg, "list"));
				GameCenter.UIGAME.OnPKEndResultFlag (num (msg, "show_dial") == 1, Array.ConvertAll (list<DialItemInfo> (msg, "dial_info"), d => new DailyDialItemInfo (d)),
					getHashtableValue (msg, "dial_result"), num (msg, "show_jp") == 1);
			}
			break;
		case "pk_skill_update":
			if (seated) {
				GameCenter.UserOnPKUpdatePKSkill (uid, csv (msg, "skills"));
			}
			break;
		case "pk_skill_use":
			if (ok (NetMessageType.PKSkillUse, msg) && seated) {
				// cd is parsed as a float and defaults to 0.
				GameCenter.UserOnPKCastSkill (uid, getHashtableValue (msg, "skill_name"), csv (msg, "victims"), float.Parse (getHashtableValue (msg, "cd", "0"), CultureInfo.InvariantCulture));
			}
			break;
		case "pk_skill_hp":
			if (seated) {
				GameCenter.UsersOnPKHpIssue (uid, getHashtableValue (msg, "skill_name"), getHashtableValue (msg, "caster_id"), num (msg, "hp"));
			}
			break;
		case "pk_skill_buffer":
			if (seated) {
				GameCenter.UserOnPKActiveBuffer (uid, getHashtableValue (msg, "skill_name"), getHashtableValue (msg, "caster_id"), float.Parse (getHashtableValue (msg, "duration", "0"), CultureInfo.InvariantCulture));
			}
			break;
		case "pk_skill_buffer_end":
			if (seated) {
				GameCenter.UserOnPKRemoveBuffer (uid, getHashtableValue (msg, "skill_name"));
			}
			break;
		// Unknown types change nothing here, but dealMsgInBox still passes them to their
		// registered client.
		default:
			break;
		}
	}

	#endregion

	#region 消息工厂App->Net

	/// <summary>
	/// Timers and LeftShip can fire around StopNet: with no socket nothing is sent.
	/// </summary>
	public void MsgOut (NetMessageType type, params object[] list)
	{
		// The table is built and logged even when no socket exists.
		Hashtable sendHashtable = PostOfficeWorker.getMessageHashtable (type, list);
		if (GameCenter.LOG != null) {
			GameCenter.LOG.WriteLog (sendHashtable, LogType.PostOutBox);
		}
		if (mySocket != null) {
			mySocket.SendMessage (sendHashtable);
		}
	}

	#endregion

	#region 工具箱

	/// <summary>
	/// In the game scene with the batteries set up (gameSceneReady alone outlives the room).
	/// </summary>
	bool roomReady {
		get { return GameCenter.IsState (SystemStatus.Game) && GameCenter.gameSceneReady; }
	}

	/// <summary>
	/// Seated by into_ship and on the way into (or in) the game scene.
	/// </summary>
	bool inShip {
		get { return GameCenter.intoShipReady && (GameCenter.IsState (SystemStatus.Transfer) || GameCenter.IsState (SystemStatus.Game)); }
	}

	/// <summary>
	/// Returns the index in ShipUserList, for example 2 for a user in the third slot, or -1 for a
	/// null id, a missing list or an unknown user.
	/// </summary>
	int seat (string userId)
	{
		for (int i = 0; userId != null && GameCenter.ShipUserList != null && i < GameCenter.ShipUserList.Length; i++) {
			if (GameCenter.ShipUserList [i] != null && GameCenter.ShipUserList [i].userId == userId) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// status 0 is success; otherwise the error goes to UserOnErrorRespones, with the server's desc when it sent one.
	/// </summary>
	bool ok (NetMessageType type, Hashtable msg)
	{
		// A missing status parses as the default "0", so the reply counts as success.
		int status = num (msg, "status");
		if (status != 0) {
			if (msg.ContainsKey ("desc")) {
				GameCenter.UserOnErrorRespones (type, getHashtableValue (msg, "desc"));
			} else {
				GameCenter.UserOnErrorRespones (type, (ErrorDefine)status);
			}
		}
		return status == 0;
	}

	string errorDesc (Hashtable msg)
	{
		// The server's desc is used when present; otherwise the local text for the status code is
		// used.
		return getHashtableValue (msg, "desc") ?? GameCenter.DD.GetErrorText ((ErrorDefine)num (msg, "status"));
	}

	void updateLottery (Hashtable msg)
	{
		// The counters are updated first and the lottery button is refreshed afterwards.
		GameCenter.NowUser.UpdateUserLotteryData (num (msg, "coin_fish_hit"), num (msg, "coin_fish_prize"), num (msg, "coin_fish_hit_limit"));
		GameCenter.UserOnUpdateLotteryButton ();
	}

	ServerUserItemList userItems (Hashtable msg, string key)
	{
		// Whichever key is read, the text is wrapped under "item_user". For example, item_119's
		// "[...]" becomes {"item_user":[...]}, so one ServerUserItemList type parses all three
		// lists.
		return JsonUtility.FromJson<ServerUserItemList> ("{\"item_user\":" + getHashtableValue (msg, key, "[]") + "}");
	}

	/// <summary>
	/// A JSON array sent as text, wrapped as {"list":...} since JsonUtility reads no top-level array.
	/// </summary>
	T[] list<T> (Hashtable msg, string key)
	{
		// An absent key becomes "[]" and gives an empty array, not null.
		return JsonUtility.FromJson<JsonList<T>> ("{\"list\":" + getHashtableValue (msg, key, "[]") + "}").list;
	}

	string[] csv (Hashtable msg, string key)
	{
		// Without this check, Split would turn empty text into one empty element. "a,b" gives two
		// elements.
		string value = getHashtableValue (msg, key, string.Empty);
		return value.Length == 0 ? new string[0] : value.Split (',');
	}

	int num (Hashtable msg, string key, int def = 0)
	{
		// An absent key parses the default. For example, num(msg, "ratio", 1) gives 1. Text that
		// is not an integer makes int.Parse throw a FormatException.
		return int.Parse (getHashtableValue (msg, key, def.ToString ()));
	}

	string getHashtableValue (Hashtable msg, string key, string defalutReturn = null)
	{
		// The default argument is passed through unchanged to PostOfficeWorker.
		return PostOfficeWorker.getHashtableValue (msg, key, defalutReturn);
	}

	#endregion
}
