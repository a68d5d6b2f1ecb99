/*
 * Drives the lobby's popup panels. Each open method checks CheckWindowCanOpen, calls the base
 * openWindow, resets the panel's scale to one, activates it, plays a pop that scales up from a
 * tenth, and often asks GameCenter for fresh data. Results come back through OnRefreshSpecial and
 * the other overrides, which pass the payload to a panel, mostly only if that panel is still
 * active, so replies for closed panels are dropped. Each close method pairs closeWindow with
 * deactivating its panel. The controller registers with GameCenter in Awake, before Start runs
 * InitPrefab.
 */
using UnityEngine;

public class LobbyWindowControl : WindowControl {
	
	/// <summary>
	/// The handlers below dereference most of these panels without null checks, so each is expected
	/// to be assigned in the scene.
	/// </summary>
	public WindowBag windowBag;
	public WindowPVP windowPVP;
	public WindowMail windowMail;
	public WindowRank windowRank;
	public WindowFriend windowFriend;
	public WindowMart windowMart;
	public WindowEvent windowEvent;
	public WindowEventBox windowEventBox;
	public WindowMiniGame windowMiniGame;
	
	public GameObject service;
	public GameObject copyRight;
	public GameObject pcMiniGameHolder;

	void Awake(){
		// Awake runs before Start, so GameCenter holds this controller before InitPrefab builds
		// its content.
		GameCenter.RegistUIWindow(this);
	}

	// Use this for initialization
	void Start () {
		InitPrefab();
		
		if(copyRight != null) {
			copyRight.SetActive(GameCenter.IsNowBranch(BranchIdentifier.EvroTix));
		}	
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Both PVP sub-views are closed before the PVP panel itself is hidden, so the lobby returns
	/// with no PVP view open.
	/// </summary>
	public override void ResetWindowActive(){
		if(windowPVP != null){
			windowPVP.ClosePKGame();
			windowPVP.ClosePVPGrand();
			windowPVP.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// list is positional and its element types depend on type; for example, TopBoardDayBox expects
	/// (TopBoardDayType, TopBoardInfo[], TopBoardInfo). A type with no branch is ignored.
	/// </summary>
	public override void OnRefreshSpecial(WindowType type, params object[] list) {
		if(type == WindowType.MailBox) {
			if(windowMail.gameObject.activeSelf) {
				windowMail.UpdateMail(true,(bool)list[0]);
			}
		} else if(type == WindowType.RecordBox) {
			if(windowMail.gameObject.activeSelf) {
				windowMail.UpdateRecord((GiveRecorderInfo[])list[0]);
			}
		} else if(type == WindowType.BagWindow) {
			if(windowBag.gameObject.activeSelf) {
				windowBag.UpdateItems();
				windowBag.UpdateUserInfo();
			}
		} else if(type == WindowType.TopBoardDayBox) {
			if(windowRank.gameObject.activeSelf) {
				// The rank panel takes precedence; only when it is hidden does the same board data
				// go to the PK game view inside the PVP panel.
				windowRank.UpdateItems((TopBoardDayType)list[0],(TopBoardInfo[])list[1],(TopBoardInfo)list[2]);
			} else if(windowPVP.pkGame.gameObject.activeSelf) {
				windowPVP.pkGame.ShowPKTopBoard((TopBoardDayType)list[0],(TopBoardInfo[])list[1],(TopBoardInfo)list[2]);
			}
		} else if(type == WindowType.FriendWindow) {
			if(windowFriend.gameObject.activeSelf) {
				// list[0] names the friend sub-view the data belongs to, and it is applied only
				// while the friend panel shows that sub-view, so a reply for a tab the user has
				// left is ignored; list[1]'s type differs per sub-view.
				if((FriendViewType)list[0] == FriendViewType.Normal) {
					if((FriendViewType)list[0] == windowFriend.type) {
						windowFriend.UpdateFriend((FriendInfo[])list[1]);
					}
				}	
				if((FriendViewType)list[0] == FriendViewType.Request) {
					if((FriendViewType)list[0] == windowFriend.type) {
						windowFriend.UpdateRequest((RequestInfo[])list[1]);
					}
				}
				if((FriendViewType)list[0] == FriendViewType.Message) {
					if((FriendViewType)list[0] == windowFriend.type) {
						windowFriend.UpdateMessage(true,(bool)list[1]);
					}
				}
				if((FriendViewType)list[0] == FriendViewType.ItemBox) {
					if((FriendViewType)list[0] == windowFriend.type) {
						windowFriend.UpdateItems();
					}
				}
				if((FriendViewType)list[0] == FriendViewType.AddFriend) {
					if((FriendViewType)list[0] == windowFriend.type) {
						windowFriend.userOnFindUser((FriendInfo)list[1]);
					}
				}
			}
		} else if(type == WindowType.PVPFastWindow) { // 开始快速PK
			if(windowPVP.gameObject.activeSelf) {
				// A fast PK match has started, so the waiting-to-join view is closed.
				windowPVP.pkGame.CloseWaitJoinPVP();
			}
		} else if(type == WindowType.PVPGrandWindow) {

		} else if(type == WindowType.MartWindow) {
			if(windowMart.gameObject.activeSelf) {
				windowMart.UpdateItems();
			}
		} else if(type == WindowType.BindPhoneWindow) {
			if(windowBag.gameObject.activeSelf) {
				windowBag.CheckBindingPhoneResult((bool)list[0],(string)list[1]);
			}
		} else if(type == WindowType.ShopWindow) {
			if(windowShop.gameObject.activeSelf) {
				windowShop.UpdateItems();
				// LoadingEnd is called only on this path, so if the shop is not active when its
				// items arrive, this branch does not end the loading.
				GameCenter.WINDOW.LoadingEnd();
			}
		} else if(type == WindowType.EventsWindow) {
			if(windowEvent.gameObject.activeSelf) {
				windowEvent.UpdateEventStatus((bool)list[0]);
			}
		} else if(type == WindowType.ExpendRank) {
			if(windowEvent.gameObject.activeSelf) {
				// list is (int, UserExpendRankInfo[], UserExpendRankInfo), handed to the event
				// panel's expend rank control.
				windowEvent.expendRankControl.onResuleUserExpandRand((int)list[0],(UserExpendRankInfo[])list[1],(UserExpendRankInfo)list[2]);
			}
		}
	}
	public override void OnOpenWindowSpecial(WindowType type, params object[] list) {
		
		switch(type) {
		case WindowType.FriendWindow:
			break;
		}
	}

	public void UpdateItems() {
		windowBag.UpdateItems();
	}
	
	public override void UpdateUserInfo() {
		windowBag.UpdateUserInfo();
	}
	
	public override void UpdatePvpSignUpUserCount(int count) {
		if(windowPVP.gameObject.activeSelf) {
			windowPVP.pkGame.UpdatePvpSignUpUserCount(count);
		}
	}
	
	public override void ResultForPVPGrandInfo(PvpGrandQueryInfo info) {
		windowPVP.ResultForPVPGrandInfo(info);
	}
	
	/// <summary>
	/// Unlike the other open paths, this skips CheckWindowCanOpen, the scale reset and the pop,
	/// then passes infos and index (11 when omitted) to the PVP panel.
	/// </summary>
	public override void ResultForPKTicketInfo(PKTicketInfo[] infos,int index = 11) {
		openWindow();
		windowPVP.gameObject.SetActive(true);
		if(windowPVP.gameObject.activeSelf) {
			windowPVP.ResultForPKTicketInfo(infos,index);
		}	
	}
	
	public override void ResultForModifyLoginPass() {
		windowBag.CloseChangePass();
	}
	public override void SendPhoneCodeForBindResult() {
		// The send-code result is forwarded only while the bag's bind-phone view is showing.
		if(windowBag.bindPhoneHolder.activeSelf) {
			windowBag.SendPhoneCodeForBindResult();
		}
	}
	public override void BindPhoneResult(bool bindResult) {
		windowBag.BindPhoneResult(bindResult);
	}

	public void openWindowBag() {
		if(!CheckWindowCanOpen()) {
			return;
		}

		openWindow();
		// ScaleFrom animates from a tenth back to the current scale, so the scale is reset to one
		// first; a panel closed mid-tween would otherwise settle at a smaller size.
		windowBag.transform.localScale = Vector3.one;
		windowBag.gameObject.SetActive(true);
		// Notifies GameCenter of the OpenBag action on each successful open.
		GameCenter.onUserNotifyAction(UserTaskAction.OpenBag);
		iTween.ScaleFrom(windowBag.gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
		if(windowBag.gameObject.activeSelf) {
			// User info and items are filled after activation; UpdateItems forwards to the bag's
			// own UpdateItems.
			windowBag.UpdateUserInfo();
			UpdateItems();
		}
	}

	public void closeWindowBag() {
		closeWindow();
		windowBag.gameObject.SetActive(false);
	}

	public void openWindowPVP() {
		if(!CheckWindowCanOpen()) {
			return;
		}
		
		openWindow();
		windowPVP.transform.localScale = Vector3.one;
		windowPVP.gameObject.SetActive(true);
		iTween.ScaleFrom(windowPVP.gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
	}

	public void closeWindowPVP() {
		closeWindow();
		windowPVP.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens PVP straight into the PK game view, with no scale reset and no pop.
	/// </summary>
	public void openPVPFast() {
		if(!CheckWindowCanOpen()) {
			return;
		}
		
		openWindow();
		windowPVP.gameObject.SetActive(true);
		if(windowPVP.gameObject.activeSelf) {
			windowPVP.OpenPKGameWithoutEffect();
		}
	}
	
	public void openPVPGrand() {
		if(!CheckWindowCanOpen()) {
			return;
		}
		
		openWindow();
		windowPVP.gameObject.SetActive(true);
		if(windowPVP.gameObject.activeSelf) {
			
			// Requests grand PVP info; ResultForPVPGrandInfo forwards such results to the PVP
			// panel.
			GameCenter.GetPvpGrandInfo();
		}
	}

	public void openWindowMail() {
		if(!CheckWindowCanOpen()) {
			return;
		}
		
		openWindow();
		windowMail.transform.localScale = Vector3.one;
		windowMail.gameObject.SetActive(true);
		iTween.ScaleFrom(windowMail.gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
		if(windowMail.gameObject.activeSelf) {
			// The mail panel keeps its last tab. The mail tab is refreshed locally, while the
			// record tab requests give records from GameCenter, which the RecordBox branch of
			// OnRefreshSpecial passes to UpdateRecord.
			if(windowMail.type == WindowType.MailBox) {
				windowMail.UpdateMail(false, false);
			}
			if(windowMail.type == WindowType.RecordBox) {
				GameCenter.onUserGetGiveRecorder();
			}
		}
	}

	public void closeWindowMail() {
		closeWindow();
		windowMail.gameObject.SetActive(false);
	}

	public void openWindowRank() {
		if(!CheckWindowCanOpen()) {
			return;
		}

		openWindow();
		windowRank.transform.localScale = Vector3.one;
		windowRank.gameObject.SetActive(true);
		iTween.ScaleFrom(windowRank.gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
		if(windowRank.gameObject.activeSelf) {
			// Requests the board for the panel's current viewType; the TopBoardDayBox branch of
			// OnRefreshSpecial fills it.
			GameCenter.onUserGetTopDayList(windowRank.viewType);
		}
	}
	
	public void closeWindowRank() {
		closeWindow();
		windowRank.gameObject.SetActive(false);
	}

	public void openWindowFriend() {
		if(!CheckWindowCanOpen()) {
			return;
		}
		
		openWindow();
		windowFriend.transform.localScale = Vector3.one;
		windowFriend.gameObject.SetActive(true);
		iTween.ScaleFrom(windowFriend.gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
		if(windowFriend.gameObject.activeSelf) {
			GameCenter.onUserGetFriendList(false);
		}
	}
	
	public void closeWindowFriend(){
		
		// The friend list filter is cleared with null and the view is reset before hiding, so a
		// later open starts from the reset view.
		GameCenter.onUserFilteFriendList(null,false);
		closeWindow();
		windowFriend.resetView();
		windowFriend.gameObject.SetActive(false);
	}

	public void openWindowService() {
		if(!CheckWindowCanOpen()) {
			return;
		}
		openWindow();
		service.transform.localScale = Vector3.one;
		service.SetActive(true);
		iTween.ScaleFrom(service,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
	}
	
	public void closeWindowService() {
		closeWindow();
		service.SetActive(false);
	}
	
	public void openWindowMart() {
		if(!CheckWindowCanOpen()) {
			return;
		}
		
		openWindow();
		windowMart.transform.localScale = Vector3.one;
		windowMart.gameObject.SetActive(true);
		iTween.ScaleFrom(windowMart.gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
	}
	
	public void closeWindowMart() {
		closeWindow();
		windowMart.gameObject.SetActive(false);
	}

	public void openWindowEvent(EventViewType type) {
		if(!CheckWindowCanOpen()) {
			return;
		}
		// PVP is always hidden first. If the event panel is already active, that is all this call
		// does, so it neither replays the pop nor switches to the requested type.
		windowPVP.gameObject.SetActive(false);
		if(!windowEvent.gameObject.activeSelf) {
			openWindow();
			windowEvent.transform.localScale = Vector3.one;
			windowEvent.gameObject.SetActive(true);
			iTween.ScaleFrom(windowEvent.gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
			windowEvent.RefreshEventStatus(type);
		}
	}

	
	public void openWindowOncomplete() {
		Debug.Log("#####openWindowOncomplete###");
	}
	
	public void openWindowEventDefault() {
			// Uses the ExpendRank view when GameCenter.IsExpendRankOn, and Default otherwise.
			openWindowEvent(GameCenter.IsExpendRankOn ? EventViewType.ExpendRank : EventViewType.Default );
	}

	public void closeWindowEvent() {
		// Resets the view, buttons and expend rank before hiding, then closes the window and tells
		// GameCenter the EventBox popup is closed.
		windowEvent.ResetViewType();
		windowEvent.ResetButtons();
		windowEvent.expendRankControl.resetExpendRank();
		windowEvent.gameObject.SetActive(false);
		closeWindow();	
		GameCenter.UserClosePopupWindow(PopupWindowType.EventBox);
	}
	public void closeEvent() {
		// Does the same resets as closeWindowEvent, but calls closeWindow only while the alert
		// holder is active and does not notify GameCenter.
		windowEvent.ResetViewType();
		windowEvent.ResetButtons();
		windowEvent.expendRankControl.resetExpendRank();
		windowEvent.gameObject.SetActive(false);
		if(GameCenter.ALERT.holder.activeSelf) {
			closeWindow();	
		}
	}
	
	public void openWindowEventBox() {
		if(!CheckWindowCanOpen()) {
			return;
		}
		
		openWindow();
		windowEventBox.transform.localScale = Vector3.one;
		windowEventBox.gameObject.SetActive(true);
		iTween.ScaleFrom(windowEventBox.gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
	}
	
	public void closeWindowEventBox() {
		// Hides the event box tip before the window is closed.
		windowEventBox.HideEventBoxTip();
		closeWindow();	
		windowEventBox.gameObject.SetActive(false);
	}

	public void openWindowMiniGame() {
		if(!CheckWindowCanOpen()) {
			return;
		}

		if(GameCenter.IsNowBranch(BranchIdentifier.EvroTix)) {
		}
		
		openWindow();
		windowMiniGame.transform.localScale = Vector3.one;
		windowMiniGame.gameObject.SetActive(true);
		iTween.ScaleFrom(windowMiniGame.gameObject,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
	}
	public void closeWindowMiniGame() {
		
		if(GameCenter.IsNowBranch(BranchIdentifier.EvroTix)) {
		}
		closeWindow();	
		windowMiniGame.gameObject.SetActive(false);	
	}

	public void closeWindowOnHolder() {
		// Only the mini game panel is handled here, and only when it is active.
		if(windowMiniGame.gameObject.activeSelf) {
			closeWindowMiniGame();
		}
	}
}
