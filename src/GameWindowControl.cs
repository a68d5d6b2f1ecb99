/*
 * Manages the in-game chat, lucky draw, draw result and PVP windows. It registers with GameCenter
 * in Awake, opens windows with a pop-in tween after CheckWindowCanOpen, and routes refreshes and
 * server results to the right sub-window.
 */
using UnityEngine;

public class GameWindowControl : WindowControl {

	public WindowLuckyDraw windowLuckyDraw;
	public WindowDrawResult windowDrawResult;	
	public WindowChat windowChat;
	public WindowPVP windowPVP;
	
	void Awake () {
		GameCenter.RegistUIWindow(this);
	}
	// Use this for initialization
	void Start () {
		InitPrefab();
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public override void ResetWindowActive(){
		// Closes the PK game and grand views before hiding the PVP window; each window is skipped
		// when it is unassigned.
		if(windowPVP != null) {
			windowPVP.ClosePKGame();
			windowPVP.ClosePVPGrand();
			windowPVP.gameObject.SetActive (false);
		}
		if(windowChat != null) {
			windowChat.gameObject.SetActive (false);
		}
	}
	
	public override void OnRefreshSpecial(WindowType type, params object[] list){
		switch(type){
		case WindowType.ShopWindow:
			// Shop items refresh and loading ends only while the shop is visible.
			if(windowShop.gameObject.activeSelf){
				windowShop.UpdateItems();
				GameCenter.WINDOW.LoadingEnd();
			}
			break;
		case WindowType.TopBoardDayBox:
			if(this.windowPVP.pkGame.gameObject.activeSelf){
				// list must hold a TopBoardDayType, a TopBoardInfo array and a TopBoardInfo in
				// that order, or the casts throw.
				this.windowPVP.pkGame.ShowPKTopBoard((TopBoardDayType)list[0], (TopBoardInfo[])list[1], (TopBoardInfo)list[2]);
			}
			break;
		default:
			break;
		}
	}
	
	public override void OnOpenWindowSpecial(WindowType type, params object[] list){
		switch(type){
			default:
				break;
		}
	}

	public void openWindowChat() {
		if(!CheckWindowCanOpen())
			return;
		openWindow();
		windowChat.gameObject.SetActive(true);
		iTween.ScaleFrom(windowChat.gameObject, iTween.Hash(
			"scale",Vector3.one/10,
			"time",0.3f,
			"easetype",iTween.EaseType.easeOutBack));
	}

	public void openWindowLuckyDraw(){
		if(!CheckWindowCanOpen())
			return;
		openWindow();
		windowLuckyDraw.gameObject.SetActive(true);
		
		iTween.ScaleFrom(windowLuckyDraw.gameObject, iTween.Hash(
			"scale",Vector3.one/10,
			"time",0.3f,
			"easetype",iTween.EaseType.easeOutBack));
		
		windowLuckyDraw.ShowLuckDraw();
	}

	public void closeWindowChat() {
		closeWindow();
		// The tip is optional, so it is hidden only when assigned.
		if(windowChat.tooFastTip != null) {
			windowChat.tooFastTip.SetActive(false);
		}
		windowChat.gameObject.SetActive(false);
	}

	public void closeWindowLuckyDraw(){
		closeWindow();
		windowLuckyDraw.gameObject.SetActive(false);
	}

	public void openWindowResult(IdWithCount iwc){
		// Shows the result without calling openWindow or running the open check.
		windowDrawResult.ShowResult(iwc);
	}
	
	public void openPVPGrand(){
		if(!CheckWindowCanOpen())
			return;
		openWindow();
		windowPVP.gameObject.SetActive(true);
		if(windowPVP.gameObject.activeSelf){
			GameCenter.GetPvpGrandInfo();
		}
	}
	
	public void openPKGame(){
		if(!CheckWindowCanOpen())
			return;
		// Does not open the window itself; the PVP window opens in ResultForPKTicketInfo, which
		// receives the ticket infos.
		GameCenter.CheckPKTicketInfo();
	}
	
	public override void ResultForPKTicketInfo(PKTicketInfo[] infos, int index = 11){
		openWindow();
		windowPVP.gameObject.SetActive(true);
		if(windowPVP.gameObject.activeSelf){
			windowPVP.ResultForPKTicketInfo(infos, index);
		}
	}
	
	public override void ResultForPVPGrandInfo(PvpGrandQueryInfo info){
		windowPVP.ResultForPVPGrandInfo(info);
	}
}
