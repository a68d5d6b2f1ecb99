/*
 * Static GameCenter logic for promo events, the login popup queue, the PK match flow, weapon view
 * (skin) market data and the registration of scene components. Promo events live in NowPromoEvents
 * and are kept sorted by weight; read marks are kept per user name in EventsReadedList and saved
 * to prefs as JSON. PK and skill handlers turn a user id into a seat index, then use that index on
 * ShipUserList, BatteryAll and ShipPKStatusList, and use BatteryIndexList to get the on-screen
 * battery for animations. InitShipUserList and the Regist methods must run before SetupShipUser,
 * because seating and joins write into the arrays and battery slots they fill.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine.UI;
using GameVariable;
using Zalretec;

public partial class GameCenter : MonoBehaviour
{
	/**************************Promo Events**************************/
	public static PromoEventStatus GetPromoEvent(string eventId)
	{
		return getPromoEvent(eventId);
	}

	public static void UpdatePromoEvent(PromoEventStatusBrief brief)
	{
		// An unknown id is only logged by getPromoEvent, and nothing is refreshed in that case.
		PromoEventStatus onePromoEvent = getPromoEvent(brief.eventId);
		if (onePromoEvent != null) {
			onePromoEvent.UpdateStatus (brief);
			// The order is re-sorted after each update because UpdateStatus may change sortWeight,
			// and the window lists events in dictionary order.
			sortPromoEvents ();
			// The one argument tells the events window whether the changed entry is a public
			// notice or a normal event.
			WINDOW.OnRefreshSpecial(WindowType.EventsWindow, new object[]{onePromoEvent.eventType == PromoEventType.PublicNotice});
		}
	}

	//拼接PromoEventStatus的WebActionAddress参数
	public static string onEvroTixGetPromoEventWebAcionUrl(string original, bool isAddQuestionMark = false)
	{
		// isAddQuestionMark picks the separator, so it should be true only when original has no
		// query yet. For example "page" with true gives "page?type=T&UserID=P&pwd=..&uname=..".
		// Password and nickname are URL-escaped; token type and puid are appended as they are.
		StringBuilder sb = new StringBuilder();
		sb.Append (original)
		.Append (isAddQuestionMark ? "?" : "&")
		.Append ("type=")
		.Append (SystemConnectionStatus.storeUserInfo.userTokenType)
		.Append ("&UserID=")
		.Append (SystemConnectionStatus.storeUserInfo.userPuid)
		.Append ("&pwd=")
		.Append (WWW.EscapeURL (SystemConnectionStatus.storeUserInfo.userPwd))
		.Append ("&uname=")
		.Append (WWW.EscapeURL (NowUser.userNickname));
		Debug.Log ("[GAMECENTER] Promo Event Web Action Address : " + original);
		return sb.ToString ();
	}

	public static void BackFromWebEventPage()
	{
		UserBackTable ();
	}

	private static PromoEventStatus getPromoEvent(string eventId)
	{
		PromoEventStatus re = null;
		// A missing id returns null after a log line instead of throwing, so every caller must
		// check for null.
		if (NowPromoEvents.ContainsKey (eventId)) {
			re = NowPromoEvents [eventId];
		} else {
			Debug.Log ("[GAMECENTER] Unknow Event id : " + eventId);
		}
		return re;
	}

	private static void sortPromoEvents()
	{
		// A new dictionary is built by inserting pairs in descending sortWeight order, so
		// enumerating NowPromoEvents follows that order. OrderByDescending is stable: weights
		// {a:1, b:5, c:5} give b, c, a.
		var ordered = NowPromoEvents.OrderByDescending (pair => pair.Value.sortWeight);
		NowPromoEvents = ordered.ToDictionary(pair => pair.Key, pair => pair.Value);
	}

	private static bool IsUserHasReadyEvent()
	{
		bool re = false;
		// Returns false unless the lobby shows promo events and the list has arrived. Otherwise it
		// returns true as soon as any event reports isReady.
		if (NowBranchSetting.lobbySetting.isShowingPromoEvents && IsGotPromoEvents) {
			var detail = NowPromoEvents.Values;
			foreach (var item in detail) {
				if (item.isReady) {
					re = true;
					break;
				}
			}
		}
		return re;
	}

	private static void readOneEvent(string eventId)
	{
		// An unknown id does nothing. Otherwise the in-memory flag is set and the id is added to
		// the current user's saved list.
		PromoEventStatus onePromoEvent = getPromoEvent (eventId);
		if (onePromoEvent != null) {
			onePromoEvent.isReaded = true;
			string nowUserName = SystemConnectionStatus.storeUserInfo.userName;
			if (EventsReadedList.ContainsKey (nowUserName)) {
				// The id is added only when the lookup gives a negative index, meaning it is not
				// yet in the list, so each id is stored once per user.
				if (Base.GetArrayIndex (EventsReadedList [nowUserName].ToArray (), eventId) < 0) {
					EventsReadedList [nowUserName].Add (eventId);
				}
			} else {
				List<string> list = new List<string> ();
				list.Add (eventId);
				EventsReadedList.Add (nowUserName, list);
			}
			// Saving happens on every read so the marks last across restarts, and then the
			// matching window tab is refreshed.
			saveLocalEventsReadStatus ();
			WINDOW.OnRefreshSpecial(WindowType.EventsWindow, new object[]{onePromoEvent.eventType == PromoEventType.PublicNotice});
		}
	}

	private static void saveLocalEventsReadStatus()
	{
		// With no user entries nothing is written. Otherwise there is one LocalEventStatus per
		// user name, and the whole set is serialized with JsonUtility under LocalEventsReaded.
		if (EventsReadedList.Count > 0) {
			List<LocalEventStatus> temp = new List<LocalEventStatus> ();
			foreach (var item in EventsReadedList) {
				var temp2 = new LocalEventStatus ();
				temp2.userId = item.Key;
				temp2.eventsList = item.Value.ToArray ();
				temp.Add (temp2);
			}
			var temp3 = new LocalEventStatusList ();
			temp3.list = temp.ToArray ();
			SavePrefsSettings (PrefsSettingKey.LocalEventsReaded, JsonUtility.ToJson (temp3));
		}
	}

	private static bool isUserReadEvent(string eventId)
	{
		bool re = false;
		string nowUserName = SystemConnectionStatus.storeUserInfo.userName;
		// Checks the saved per-user list, not the isReaded flag on the event object.
		if (EventsReadedList.ContainsKey (nowUserName) && Base.GetArrayIndex (EventsReadedList [nowUserName].ToArray (), eventId) >= 0) {
			re = true;
		}
		return re;
	}

	private static bool isUserHasUnReadEvent(bool isEventNotice)
	{
		bool re = false;
		string nowUserName = SystemConnectionStatus.storeUserInfo.userName;
		// With no stored user name there is nobody to check against, so the result is no unread
		// events.
		if (nowUserName == null) {
			return re;
		}
		if (NowBranchSetting.lobbySetting.isShowingPromoEvents && IsGotPromoEvents) {
			var detail = NowPromoEvents.Values;
			foreach (var item in detail) {
				if (!item.isReaded) {
					// isEventNotice true counts only unread PublicNotice entries, and false counts
					// only unread entries of other types. For example, an unread notice plus read
					// promos gives true for true and false for false.
					if ((isEventNotice && item.eventType == PromoEventType.PublicNotice) ||
						(!isEventNotice && item.eventType != PromoEventType.PublicNotice)) {
						re = true;
						break;
					}
				}
			}
		}
		return re;
	}

	public static void UserClosePopupWindow(PopupWindowType type)
	{
		// The type argument is not read. Each call handles the head of LoginPopupWindowList and
		// removes it, so popups run in queue order; an empty queue does nothing.
		if (LoginPopupWindowList.Length > 0) {
			dealPopupWindowType (LoginPopupWindowList [0]);
			LoginPopupWindowList = Base.RemoveAtFromArray<PopupWindowType> (LoginPopupWindowList, 0);
		}
	}

	private static void dealPopupWindowType(PopupWindowType type)
	{
		switch (type) {
		case PopupWindowType.SevenBox:
			break;
		case PopupWindowType.EventBox:
			// The flag is set before the action so the events open on start only once. The system
			// setting picks whether the notice tab or the event tab opens first.
			IsShowedPromoEventsAfterStart = true;
			onUserInternalAction (NowBranchSetting.systemSetting.promoEventsDefaultShowNotice ? InternalActionType.TableMessageEvent : InternalActionType.ShowTableEvent);
			break;
		default:
			break;
		}
	}

	public static void AddPopupWindowToOpen(PopupWindowType type)
	{
		// Appends to the end, so popups are handled first-in, first-out by UserClosePopupWindow.
		LoginPopupWindowList = Base.AddItemToArray<PopupWindowType> (LoginPopupWindowList, type);
	}

	/**************************PK**************************/
	public static void StartPKRoute(int pkIndex)
	{
		// The PK scene is resolved from the sign-up entry's type before switching login, so the
		// login flow can read NowPKSceneInfo. The three flags mark an outbound PK login with no
		// SMS UI.
		NowPKSceneInfo = GD.GetSceneInfo(GD.GetPvpSignUpInfo (pkIndex).type);
		IsUserPKLogin = true;
		IsUserPKLoginShowSmsUI = false;
		IsUserPKReturnLogin = false;
		SystemConnectionStatus.actionEvroTixSwitchLogin ();
		GotoLoginScene (false);
	}
		
	public static void RestartPK()
	{
		// Restart only applies while logged in to the PK server; otherwise the call does nothing.
		if (IsLoginPKServer) {
			gotoScene (SystemSceneType.SignupPK, SceneDetailType.PVENewbie);
		}
	}

	public static void EndPKRoute()
	{
		// Mirrors StartPKRoute but sets the return flag, so the login scene knows it is coming
		// back from PK. NowPKSceneInfo is left as it was.
		IsUserPKLogin = false;
		IsUserPKLoginShowSmsUI = false;
		IsUserPKReturnLogin = true;
		SystemConnectionStatus.actionEvroTixSwitchLogin ();
		GotoLoginScene (false);
	}

	public static void GotoPKGameScene()
	{
		NowUserNotifySign.notifyBatteryUpgrade = false;
		gotoScene (SystemSceneType.Game, NowPKSceneInfo.type);
		// PKEndTime is set to -1 on entering the game scene; OnPKSceneEnd later sets it to -2.
		PKEndTime = -1;
	}

	public static float GetPKUserEnergy(float nowEnergy)
	{
		// A negative lookup result is complemented into an index. The result is index plus the
		// fraction of that level's box already filled.
		int index = Base.GetRangeIndexOfTarget (PKSceneEnergyLevel, nowEnergy);
		if (index < 0) {
			index = ~index;
		}
		// Past the last threshold the value is the level count, which means every box is full.
		if (index == PKSceneEnergyLevel.Length) {
			return index;
		}
		// Box 0 starts at zero, and later boxes span from the previous threshold. With levels {10,
		// 30, 60} and index 1, energy 20 gives width 20, offset 10 and result 1.5; index 0 with
		// energy 5 gives 0.5.
		float boxInterval = index == 0 ? PKSceneEnergyLevel[0] : PKSceneEnergyLevel [index] - PKSceneEnergyLevel [index - 1];
		float nowBox = index == 0 ? nowEnergy : nowEnergy - PKSceneEnergyLevel [index - 1];
		return index + (nowBox / boxInterval);
	}

	public static void CheckPKTicketInfo()
	{
		POST.MsgOut (NetMessageType.PKMatchCheckTickets);
	}

	public static void OnUserPKHpUpdate(string userId, int hp)
	{
		// Updates apply only in-game in a PK scene, and only for a seated user once the scene is
		// ready. The float cast keeps the ratio: hp 30 of max 120 gives 0.25, not 0.
		if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame) && NowSceneInfo.isPKScene) {
			int index = getUserIndexFromUserId (userId);
			if (index >= 0 && gameSceneReady) {
				ShipUserList [index].pkHpNow = hp;
				(BatteryAll [index] as BatteryControl).OnHpChange ((float)hp / ShipUserList[index].pkHpMax);
			}
		}
	}

	public static void OnUserPKEnergyUpdate(string userId, float energy)
	{
		if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame) && NowSceneInfo.isPKScene) {
			int index = getUserIndexFromUserId (userId);
			if (index >= 0 && gameSceneReady) {
				// The raw energy is stored on the user, while the battery receives the level
				// position from GetPKUserEnergy.
				ShipUserList [index].pkEnergy = energy;
				(BatteryAll [index] as BatteryControl).OnEnergyChange (GetPKUserEnergy(energy));
			}
		}
	}

	public static void OnPKSceneStart(int prepareTime)
	{
		IsPKEnd = false;
		UIGAME.OnPKSceneStart ();
		RestartPKTicketInfo = null;
		// prepareTime is not read. IsPKStart turns true only when the TIMER job with argument 3
		// fires, not at once.
		TIMER.StartCoroutineJob(3, () => {
			IsPKStart = true;
		});
	}

	public static void OnPKSceneReady()
	{
		POST.MsgOut (NetMessageType.PKUserJoinReady);
	}

	public static void OnPKSceneEnd()
	{
		// Ticket status is requested again at the end so the UI can offer a rematch.
		POST.MsgOut (NetMessageType.PKMatchCheckTickets);
		IsPKEnd = true;
		PKEndTime = -2;
	}

	public static void OnPKSceneStateChange(int state)
	{
		// The state value is not used; any state change speeds up every fish.
		FM.SpeedUpAllFish ();
	}

	public static void OnPKSignupCancel ()
	{
		// The PK route is left first. The cancel message still carries the scene type because
		// EndPKRoute does not clear NowPKSceneInfo.
		EndPKRoute ();
		POST.MsgOut (NetMessageType.PKSignupCancel, (int)NowPKSceneInfo.type, PKSignupCacelState);
	}

	public static void OnUserPKDead (string userId, bool showWait = true)
	{
		// Does nothing for users not seated or before the scene is ready. The battery shows death,
		// and that user's fish are released.
		int index = getUserIndexFromUserId (userId);
		if (index >= 0 && gameSceneReady) {
			(BatteryAll [index] as BatteryControl).OnUserDead (showWait);
			FM.OnUserLeft (userId);
			if (IsUserMainUser (userId)) {
				// Only the local player's death stops firing, asks for ticket status and ends an
				// active Diamond skill.
				NowFireStatus.isPKUserDead = true;
				POST.MsgOut (NetMessageType.PKMatchCheckTickets);
				if (NowUser.onDiamond) {
					onUserCancelSkill (SkillType.Diamond);
				}
			}
		}
	}

	public static void OnUserPKLeft(string userId)
	{
	}

	public static void OnUserPKHpEffect(string userId, string fishId, int hp, PKFishDeadHpType hpType)
	{
		// Needs both the fish and a seated user. BatteryIndexList turns the seat into the
		// on-screen battery, which differs from the seat when the scene is reversed.
		FishControl fish = FM.GetFish(fishId);
		int uIndex = getUserIndexFromUserId (userId);
		if (fish != null && uIndex >= 0) {
			int bIndex = BatteryIndexList [uIndex];
			bool isHeal = hpType == PKFishDeadHpType.Heal;
			// The soul animation is shown only if the switch for this hpType is on; the battery hp
			// effects are always shown.
			if (PKHpOnFishDeadSwitch [(int)hpType]) {
				ANI.ShowPKSoul (bIndex, fish.transform.position, hp, isHeal);
			}
			UIGAME.batterys[bIndex].OnUserHpEffect(isHeal);
			UIGAME.batterys[bIndex].OnHpChangeEffectText(hp, isHeal);
		}
	}

	public static int GetRoomPlayerCount(SceneDetailType type)
	{
		int re = 0;
		if (GameCenter.RoomCountListNew.Length > 0) {
			// The loop does not break, so if several entries share a type the last one wins; no
			// match gives 0.
			foreach (var item in GameCenter.RoomCountListNew) {
				if (item.type == type) {
					re = item.count;
				}
			}
		}
		return re;
	}

	public static string GetUDID()
	{
		// A stored Android IMEI, when present, takes the place of Unity's device identifier.
		string re = SystemInfo.deviceUniqueIdentifier;
		if (GameCenter.AndroidIMEI != null) {
			re = GameCenter.AndroidIMEI;
		}
		return re;
	}

	public static MailInfo[] GetUserMailList(MailType type = MailType.SystemMail)
	{
		List<MailInfo> list = new List<MailInfo> ();
		// Mail is sorted before filtering, so the result keeps the sorted order of
		// NowUserMailList.
		sortUserMail ();
		if (NowUserMailList.Count > 0) {
			foreach (var item in NowUserMailList) {
				MailInfo temp = item.Value;
				if (temp.mailType == type) {
					list.Add (temp);
				}
			}
		}
		return list.ToArray();
	}

	public static IdWithCount[] GetNowUserItemList(bool isValueable = false)
	{
		List<IdWithCount> _targetItems = new List<IdWithCount> ();
		if (NowUser.itemList.Length > 0) {
			foreach (var item in NowUser.itemList) {
				// In valuable mode only items whose item info has a positive saleValue are
				// returned; otherwise all items are returned.
				if (isValueable) {
					ItemInfo oneItem = GD.GetItemInfo (item.id);
					if (oneItem.saleValue > 0) {
						_targetItems.Add (item);
					}
				} else {
					_targetItems.Add (item);
				}
			}
		}
		return _targetItems.ToArray ();
	}

	public static MailInfo[] GetUserMessagelList()
	{
		return GetUserMailList (MailType.FriendMail);
	}
		
	public static void GetPvpGrandInfo()
	{
		POST.MsgOut (NetMessageType.PvpGrandQuery);
	}

	/***********************Skill******************************/
	public static SkillSettingInfo GetSkillInfo(string skillId)
	{
		SkillSettingInfo re = null;
		return re;
	}

	public static SkillSettingInfo GetSkillInfo(SkillType type)
	{
		SkillSettingInfo re = null;
		// Returns null for a type with no setting. RegistFireControl and ShipUserJoin read
		// duration from Lock, Auto, Diamond and Rage, so those must be loaded first.
		if (SkillSettings.ContainsKey (type)) {
			re = SkillSettings[type];
		}
		return re;
	}

	public static void UserOnGetPKSkillOnFishDead(string userId, string fishId, string skillId)
	{
		PKSkillInfo skillInfo;
		FishControl fish = FM.GetFish(fishId);
		// An unknown skill id, a missing fish or an unseated user shows nothing. The drop starts
		// at the fish's drop item and goes to the user's battery.
		if (GD.GetPKSkillInfo (skillId, out skillInfo)) {
			int uIndex = getUserIndexFromUserId(userId);
			if (fish != null && uIndex >= 0) {
				int bIndex = BatteryIndexList [uIndex];
				ANI.ShowPKSkillItem (bIndex, fish.dropItem.transform.position, skillInfo, IsUserMainUser(userId));
			}
		}
	}

	public static void onUserCastSkill(string skillId)
	{
		PKSkillInfo skillInfo;
		// The request is sent only if the local seat's PK status allows skills and the skill's
		// selectType is 0, which is sent with an empty target.
		if (ShipPKStatusList [ShipNowUserIndex].canUseSkill &&
			GD.GetPKSkillInfo (skillId, out skillInfo) && skillInfo.selectType == 0) {
			POST.MsgOut(NetMessageType.PKSkillUse, skillId, string.Empty);
		}
	}

	public static void UserOnPKCastSkill(string userId, string skillId, string[] victims, float cd)
	{
		PKSkillInfo skillInfo;
		if (GD.GetPKSkillInfo (skillId, out skillInfo)) {
			List<int> bIndexes = new List<int> ();
			int uIndex = getUserIndexFromUserId (userId);
			// BatteryAll is already rotated to seat order and takes the seat index, while
			// animations take the on-screen battery index from BatteryIndexList.
			int myBIndex = BatteryIndexList [uIndex];
			(BatteryAll [uIndex] as BatteryControl).UserOnPKCastSkill (skillInfo);
			// Each victim id is mapped to its on-screen battery so the screen effect can point at
			// every target.
			foreach (var item in victims) {
				int tempUIndex = getUserIndexFromUserId (item);
				int tempBIndex = BatteryIndexList [tempUIndex];
				bIndexes.Add (tempBIndex);
			}
			// The sound is played for every cast, but the screen effect only when screenEffectType
			// is above 0.
			SoundManager.getInstance ().PlayPKSkillSoundEffect (skillInfo.screenEffectType);
			if (skillInfo.screenEffectType > 0) {
				ANI.ShowUIPKSkillEffect (myBIndex, bIndexes.ToArray (), skillInfo);
			}
		}
	}

	public static void UsersOnPKHpIssue(string userId, string skillId, string casterUserId, int hp)
	{
		PKSkillInfo skillInfo;
		if (GD.GetPKSkillInfo (skillId, out skillInfo)) {
			int uIndex = getUserIndexFromUserId (userId);
			(BatteryAll [uIndex] as BatteryControl).onPKSkillHpChange (ShipUserList [getUserIndexFromUserId (casterUserId)], skillInfo.name, hp);
		}
	}

	public static void UserOnPKActiveBuffer(string userId, string skillId, string casterUserId, float duration)
	{
		PKSkillInfo skillInfo;
		if (GD.GetPKSkillInfo (skillId, out skillInfo)) {
			int uIndex = getUserIndexFromUserId (userId);
			// Buffer timing is handled by the seat's PKStatusControl, which InitUserPKStatus wires
			// to TIMER and to the battery's start and end callbacks.
			ShipPKStatusList [uIndex].activeBuffer (skillInfo, duration);
		}
	}

	public static void UserOnPKRemoveBuffer(string userId, string skillId)
	{
		PKSkillInfo skillInfo;
		if (GD.GetPKSkillInfo (skillId, out skillInfo)) {
			int uIndex = getUserIndexFromUserId (userId);
			ShipPKStatusList [uIndex].removeBuffer (skillInfo);
		}
	}

	public static void UserOnPKUpdatePKSkill(string userId, string[] skillList)
	{
		int uIndex = getUserIndexFromUserId (userId);
		List<PKSkillInfo> list = new List<PKSkillInfo> ();
		// Unknown skill ids are dropped, and an empty list clears the seat's flexible skills.
		if (skillList.Length > 0) {
			foreach (var item in skillList) {
				PKSkillInfo tempSkill;
				if (GD.GetPKSkillInfo (item, out tempSkill)) {
					list.Add (tempSkill);
				}
			}
		}
		ShipPKStatusList [uIndex].flexibleSkillList = list.ToArray ();
		// Only the local player's skill bar in the UI is updated.
		if (IsUserMainUser(userId)) {
			UIGAME.UserOnPKUpdatePKSkill (list.ToArray ());
		}
	}

	/**********************************************************/
	public static void UserOnStartMasterLogin()
	{
		// Same switch-login pattern as the PK route, using the master flags.
		IsUserMasterLogin = true;
		IsUserMasterReturnLogin = false;
		SystemConnectionStatus.actionEvroTixSwitchLogin ();
		GotoLoginScene (false);
	}

	public static void UserOnEndMasterScene()
	{
		IsUserMasterLogin = false;
		IsUserMasterReturnLogin = true;
		SystemConnectionStatus.actionEvroTixSwitchLogin ();
		GotoLoginScene (false);
	}

	/**********************************************************/
	public static void onUserRequstWeaponViewMarket()
	{
		// The window is refreshed only when both lists are present; otherwise only the missing
		// ones are requested.
		if (IsGotWeaponViewShopItemList && IsGotUserOwnWeaponViewList) {
			WINDOW.OnRefresh (WindowType.BatteryManager);
		} else {
			if (!IsGotWeaponViewShopItemList) {
				POST.MsgOut (NetMessageType.GetWeaponViewMarket);
			}
			if (!IsGotUserOwnWeaponViewList) {
				POST.MsgOut (NetMessageType.GetUserOwnWeaponViewList);
			}
		}
	}

	public static WeaponViewShopItem[] GetWeaponViewShopMarket(int batteryIndex)
	{
		List<WeaponViewShopItem> list = new List<WeaponViewShopItem> ();
		// Returns an empty array until the shop list has arrived, and only items tied to the given
		// battery index.
		if (IsGotWeaponViewShopItemList && WeaponViewShopItemList.Length > 0) {
			foreach (var item in WeaponViewShopItemList) {
				if (item.viewInfo.relatedToBatteryIndex == batteryIndex) {
					list.Add (item);
				}
			}
		}
		return list.ToArray ();
	}

	public static void onUserBuyWeaponView(string priceId)
	{
		string pojoid = null;
		// If a skin with this price id is already owned, it is equipped by its pojo id instead of
		// being bought again.
		if (isHaveWeaponViewWithPriceId (priceId, out pojoid)) {
			POST.MsgOut(NetMessageType.ChangeWeaponView, pojoid);
		} else {
			POST.MsgOut (NetMessageType.BuyWeaponView, priceId);
		}
	}

	public static void onUserSetWeaponView(string viewId)
	{
		WeaponViewShopItem shopItem;
		// Changes the view only for an active skin that is not yet equipped; any other case
		// rebuilds the market state and refreshes the window.
		if (isMarketHaveWeaponViewWithId (viewId, out shopItem)) {
			if (shopItem.isActive && !shopItem.isEquiped) {
				POST.MsgOut (NetMessageType.ChangeWeaponView, shopItem.activeSkinPojoId);
			} else {
				UpdateWeaponViewMarket ();
			}
		} else {
			UpdateWeaponViewMarket ();
		}
	}

	private static bool isMarketHaveWeaponViewWithId(string viewId, out WeaponViewShopItem targetShopItem)
	{
		// The out value is a new default item when nothing matches, so callers must check the
		// return value.
		targetShopItem = new WeaponViewShopItem ();
		bool re = false;
		if (IsGotWeaponViewShopItemList && WeaponViewShopItemList.Length > 0) {
			foreach (var item in WeaponViewShopItemList) {
				if (item.skin_id == viewId) {
					targetShopItem = item;
					re = true;
					break;
				}
			}
		}
		return re;
	}

	private static bool isHaveWeaponViewWithPriceId(string priceId, out string pojoid)
	{
		pojoid = null;
		bool re = false;
		// The first owned entry with a matching price_id wins.
		foreach (var item in NowUserOwnWeaponViewList) {
			if (item.price_id == priceId) {
				re = true;
				pojoid = item.skin_pojo_id;
				break;
			}
		}
		return re;
	}

	public static void UpdateWeaponViewMarket()
	{
		// Returns only when neither list has arrived; with just one list the window is still
		// refreshed.
		if (!IsGotUserOwnWeaponViewList && !IsGotWeaponViewShopItemList) {
			return;
		} else {
			// Items are rebuilt only when both arrays exist and at least one skin is owned.
			if (NowUserOwnWeaponViewList != null && WeaponViewShopItemList != null && NowUserOwnWeaponViewList.Length > 0) {
				for (int i = 0; i < WeaponViewShopItemList.Length; i++) {
					WeaponViewShopItem item = WeaponViewShopItemList [i];
					// iosNowVersion must be a plain integer string, or int.Parse throws a
					// FormatException.
					item.InitAfterCreat (int.Parse (GameCenter.NowBranchSetting.iosNowVersion), GD.GetWeaponViewInfo, GD.defaultUIItem.OverVersionWeaponViewIcon, DD.GetText ("S_WeaponViewOverVersion"));
					// Each shop item is checked against every owned skin, so the work grows with
					// shop size times owned count.
					foreach (var own in NowUserOwnWeaponViewList) {
						item.CheckOwnView (own);
					}
					WeaponViewShopItemList [i] = item;
				}
			}
		}
		WINDOW.OnRefresh (WindowType.BatteryManager);
	}

	public static void UpdateUserOwnWeaponViewList(WeaponViewOwnItemWithStatus[] statusList)
	{
		// Changes that arrive before the full owned list are dropped, and the full list is
		// requested instead.
		if (!IsGotUserOwnWeaponViewList) {
			POST.MsgOut (NetMessageType.GetUserOwnWeaponViewList);
			return;
		} else {
			foreach (var item in statusList) {
				WeaponViewOwnItem tempInfo = item.skin_info;
				// Status 0 adds, 1 removes and 2 replaces an entry; other codes are ignored.
				switch (item.status) {
				case 0:
					addOneOwnWeaponView (tempInfo);
					break;
				case 1:
					removeOneOwnWeaponView (tempInfo);
					break;
				case 2:
					modifyOneOwnWeaponView (tempInfo);
					break;
				default:
					break;
				}
			}
		}
		UpdateWeaponViewMarket ();
		CheckNowUserWeaponView ();
	}
		
	private static void removeOneOwnWeaponView(WeaponViewOwnItem view)
	{
		// Entries are matched by skin_pojo_id; a missing id leaves the list unchanged.
		int targetIndex = -1;
		for (int i = 0; i < NowUserOwnWeaponViewList.Length; i++) {
			if (NowUserOwnWeaponViewList [i].skin_pojo_id == view.skin_pojo_id) {
				targetIndex = i;
				break;
			}
		}
		if (targetIndex >= 0) {
			var temp = Base.GetListFromArray<WeaponViewOwnItem> (NowUserOwnWeaponViewList);
			temp.RemoveAt (targetIndex);
			NowUserOwnWeaponViewList = temp.ToArray ();
		}
	}
		
	private static void addOneOwnWeaponView(WeaponViewOwnItem view)
	{
		// The new view is appended at the end of the owned list.
		var temp = Base.GetListFromArray<WeaponViewOwnItem> (NowUserOwnWeaponViewList);
		temp.Add (view);
		NowUserOwnWeaponViewList = temp.ToArray ();
	}
		
	private static void modifyOneOwnWeaponView(WeaponViewOwnItem view)
	{
		int targetIndex = -1;
		for (int i = 0; i < NowUserOwnWeaponViewList.Length; i++) {
			if (NowUserOwnWeaponViewList [i].skin_pojo_id == view.skin_pojo_id) {
				targetIndex = i;
				break;
			}
		}
		if (targetIndex >= 0) {
			NowUserOwnWeaponViewList [targetIndex] = view;
		}
	}
		
	public static void CheckNowUserWeaponView()
	{
		// Each equipped skin is applied to the user and to the battery info of its battery. If
		// several are equipped, the last one sets the user's view.
		foreach (var item in NowUserOwnWeaponViewList) {
			if (item.is_equiped) {
				WeaponViewInfo view = GD.GetWeaponViewInfo (item.skin_id);
				NowUser.SetWeapnView (item.skin_id);
				GD.batteryInfoes [GD.GetBatteryInfoIndex (view.relatedToBatteryIndex)].SetWeaponView (view);
			}
		}
		// The current battery is applied again so the battery info picks up the new view.
		NowUser.SetBattery (NowUser.batteryIndex);
		UserOnChangeBattery (NowUser.batteryIndex);
	}
		
	public static void UserOnChangeWeaponView(string userId, string viewId)
	{
		// Only matters in-game for a seated user. The battery index is set again so batteryInfo
		// reflects the new view before the battery is refreshed.
		if (IsState(SystemStatus.Game) && IsState(SystemGameStatus.InGame)) {
			int index = getUserIndexFromUserId (userId);
			if (index >= 0) {
				ShipUserList [index].SetWeapnView (viewId);
				ShipUserList [index].SetBattery (ShipUserList [index].batteryIndex);
				BatteryAll [index].OnSetBattery (ShipUserList [index].batteryInfo);
			}
		}
	}
	/**********************************************************/

	public static void ResetRegistSetting()
	{
		// Clears the battery slots and readiness flags, so all four batteries must register again
		// before BatteryAllRegisted turns true.
		BatteryA = null;
		BatteryB = null;
		BatteryC = null;
		BatteryD = null;
		BatteryAllRegisted = false;
		FishManagerRegisted = false;
		intoShipReady = false;
		gameSceneReady = false;
		IsUserCanGetHelpCoin = false;
	}

	public static void ResetLoginStatus()
	{
		// Clearing the "got" flags makes the next login request promo events and weapon view lists
		// again.
		userLogined = false;
		userItemInited = false;
		IsGotPromoEvents = false;
		IsGotWeaponViewShopItemList = false;
		IsGotUserOwnWeaponViewList = false;
		EventBoxInfo = null;
		Debug.Log ("[TESTING] Check Different User Friends List! Remove this log when test passed");
		UserGotFriendsListOnce = false;
		UserGotRequestListOnce = false;
		UserGotGiveListAtLeastOnce = false;
		GameCenter.wxBindRes = "-1";
		VIPStatus.actPrizeStatus = -1;
		VIPStatus.actProPrizeStatus = -1;
	}

	public static void RegistBattery(int i, Battery battery)
	{
		// Indexes 0 to 3 fill slots A to D. Any other index fills no slot, but the battery is
		// still initialized.
		switch (i)
		{
		case 0:
			BatteryA = battery;
			break;
		case 1:
			BatteryB = battery;
			break;
		case 2:
			BatteryC = battery;
			break;
		case 3:
			BatteryD = battery;
			break;
		default:
			break;
		}
		battery.OnInit (onUserChangeGunValue, onBatteryCheckLockFish);
		// All four slots must be filled, in any order, before the batteries count as registered.
		if (BatteryA != null && BatteryB != null && BatteryC != null && BatteryD != null) {
			BatteryAllRegisted = true;
		}
	}

	public static void RegistFireControl(FireControl fireControl)
	{
		// FireStatus is built from the current battery and skill durations, so NowUser and
		// SkillSettings must be ready first.
		FC = fireControl;
		fireControl.OnInit (onUserLockFish, onUserFire, onUserFireTorpedo, onUserRotate);
		NowFireStatus = new FireStatus ((float)NowUser.batteryInfo.fireRate, 
			(float)DiamondToolsRate, 
			NowUser.batteryInfo.index, 
			(float)GetSkillInfo(SkillType.Lock).duration, 
			(float)GetSkillInfo(SkillType.Auto).duration, 
			(float)GetSkillInfo(SkillType.Diamond).duration,
			(float)GetSkillInfo(SkillType.Rage).duration);
		NowUserBulletFireCount = 0;
	}

	public static void RegistFishManager(FishManager fishManager)
	{
		FM = fishManager;
		FishManagerRegisted = true;
		fishManager.OnInit (onUserLockFish);
	}

	public static void RegistUISkillManager(UISkillManager skillManager)
	{
		SKILL = skillManager;
		skillManager.OnInit (onUserUseSkillTorpedo, onUserUseSkill, onUserCancelSkill);
	}

	public static void RegistUIWindow(WindowControl window)
	{
		WINDOW = window;
		WINDOW.OnInit (onUserUpgradeBattery);
	}

	public static void SetupBatteryList(int hostIndex)
	{
		// Host seats 2 and 3 rotate the layout: with hostIndex 2, seat 0 uses BatteryC and
		// BatteryIndexList[0] is 2, so the local side appears at the bottom.
		if (hostIndex > 1) {
			BatteryAll = new Battery[]{ BatteryC, BatteryD, BatteryA, BatteryB };
			BatteryIndexList = new int[]{ 2, 3, 0, 1 };
			SceneReverse = true;
		} else {
			BatteryAll = new Battery[]{ BatteryA, BatteryB, BatteryC, BatteryD };
			BatteryIndexList = new int[]{ 0, 1, 2, 3 };
			SceneReverse = false;
		}
	}

	public static void InitShipUserList()
	{
		// The room has four fixed seats, and each array is indexed by seat.
		ShipUserList = new UserData[4];
		ShipPKStatusList = new PKStatusControl[4];
	}

	public static void SetupShipUser()
	{
		// The gun value is clamped to the scene range: with a minimum of 10 and a maximum of 100,
		// a user max of 50 gives 50, 500 gives 100 and 5 gives 10.
		SetupBatteryList (ShipNowUserIndex);
		for (int i = 0; i < 4; i++) {
			if (ShipUserList [i] != null && ShipUserList[i].userId != null) {
				int minGunValue = Mathf.Max (NowSceneInfo.minGunValue, ShipUserList [i].maxGunValue);
				ShipUserList [i].nowGunValue = Mathf.Min (minGunValue, NowSceneInfo.maxGunValue);
				BatteryAll [i].OnUserJoin (ShipUserList [i], i);
				InitUserPKStatus (i);
			}
		}
	}

	public static void ReleaseStoreFish()
	{
		// Fish buffered before the scene was ready are created from their Hashtable fields. The
		// store is then replaced by an empty list, even when it was null.
		if (GameCenter.SceneFishStore != null && GameCenter.SceneFishStore.Count > 0) {
			foreach (Hashtable item in GameCenter.SceneFishStore) {
				FM.CreatFish (item ["fishId"] as string, item ["pathId"] as string, item ["idList"] as string[], item ["signList"] as string[]);
			}
		}
		GameCenter.SceneFishStore = new List<Hashtable>();
	}

	public static void ShipUserJoin(int roomIndex, UserData user, bool isRobot = false)
	{
		// A real player taking a seat deactivates any robot there.
		if (!isRobot) {
			onDeactiveRobot (roomIndex);
		}
		ShipUserList [roomIndex] = user;
		int minGunValue = Mathf.Max (NowSceneInfo.minGunValue, user.maxGunValue);
		user.nowGunValue = Mathf.Min (minGunValue, NowSceneInfo.maxGunValue);
		user.nowWeapon = GD.GetWeaponInfo();
		// When the local seat is joined, fire status is rebuilt and the Diamond and Rage states
		// are cleared.
		if (roomIndex == ShipNowUserIndex) {
			NowFireStatus = new FireStatus ((float)NowUser.batteryInfo.fireRate, (float)DiamondToolsRate, NowUser.batteryInfo.index, 
				(float)GetSkillInfo(SkillType.Lock).duration,
				(float)GetSkillInfo(SkillType.Auto).duration,
				(float)GetSkillInfo(SkillType.Diamond).duration,
				(float)GetSkillInfo(SkillType.Rage).duration);
			NowUser.onDiamond = false;
			NowUser.rage = false;
		}
		// Before the scene is ready, only the seat data is stored, and SetupShipUser attaches
		// batteries later.
		if (gameSceneReady) {
			BatteryAll [roomIndex].OnUserJoin (user, roomIndex);
			InitUserPKStatus (roomIndex);
		}
	}

	public static void ShipUserLeft(string userId)
	{
		// Unknown ids are ignored. The seat is cleared and that user's battery and fish are
		// released.
		int index = getUserIndexFromUserId (userId);
		if (index >= 0) {
			ShipUserList [index] = null;
			BatteryAll [index].OnUserLeft ();
			FM.OnUserLeft (userId);
		}
	}

	public static void InitUserPKStatus(int roomIndex)
	{
		// PK status exists only in PK scenes, and it is wired to that seat's BatteryControl buffer
		// callbacks.
		if (NowSceneInfo.isPKScene) {
			ShipPKStatusList [roomIndex] = new PKStatusControl (TIMER.StartCoroutineJob,
				(BatteryAll [roomIndex] as BatteryControl).onPKSkillStartBuffer,
				(BatteryAll [roomIndex] as BatteryControl).onPKSkillEndBuffer);
		}
	}

	public static void onUserUpdateUserInfo(string newName)
	{
		// The current avatar is kept, and only the name changes.
		onUserUpdateUserInfo (newName, NowUser.userAvatorId);
	}

	public static void onUserUpdateUserInfo(int avatarIndex)
	{
		// The current nickname is kept, and only the avatar changes.
		onUserUpdateUserInfo (NowUser.userNickname, avatarIndex);
	}
}
