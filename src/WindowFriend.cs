/*
 * Runs a friend window with four tabs (friends, messages, requests, add by id), an item box and a
 * send-message popup. Each tab handler switches `type`, clears the inputs and either asks
 * GameCenter for data or reads it directly. UpdateFriend, UpdateRequest and userOnFindUser receive
 * their lists as arguments, while UpdateMessage reads the mail list itself. A list that is longer
 * than its pooled row objects goes to a recycling item manager; a shorter one is laid out here
 * with the manager disabled. Row indices are stored negated (0, -1, -2…), and the message
 * selection uses 1 to mean nothing is selected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class WindowFriend : MonoBehaviour {

	/// <summary>
	/// The current view. Tab handlers compare against it, so selecting the tab that is already
	/// active does nothing. OpenGiveItem sets it to ItemBox and CloseItemHolder sets it back to
	/// Friend.
	/// </summary>
	public FriendViewType type;

	public GameObject sendMsgHolder;

	public UIInput sendMsgInputLabel;
	public UIInput serchInputLabel;
	
	public UIToggle toggleFriend;
	public UIToggle toggleMessage;
	public UIToggle toggleRequest;
	public UIToggle toggleAdd;

	public UILabel noDataLabel;
	public UILabel noMsgLabel;
	public UILabel selfPuidLabel;
	public UIInput idInputLable;

	public UIButton buttenAdd;
	public UIButton buttonSendMsg;

	public UIScrollView friendScrollView;
	public UIScrollView requestScrollView;
	public UIScrollView messageScrollView;
	public FriendItemManager friendManager;
	public RequestItemManager requestManager;
	public MailItemManager messageManager;

	public GameObject itemHolder;
	public UIGrid grid;
	public UIScrollView itemScrollView;
	public GameObject noItemHolder;

	public GameObject itemPrefab;
	/// <summary>
	/// Item rows created under `grid`. updateItems only adds to this list; rows beyond the current
	/// item count are hidden rather than destroyed.
	/// </summary>
	public List<UIItem> itemList = new List<UIItem>();

	public UIHandleItem handleItem;
	/// <summary>
	/// Pooled row objects. Their count is the threshold above which the matching item manager takes
	/// over recycling.
	/// </summary>
	public UIFriendItem[] friendItems;
	public UIFriendItem[] requestItems;
	public UIMailItem[] messageItems;
	
	/// <summary>
	/// The last array passed to UpdateFriend. userOnFindUser scans it to tell whether a found user
	/// is already a friend.
	/// </summary>
	public FriendInfo[] nowFriendInfos;
	public RequestInfo[] nowRequestInfos;
	public MailInfo[] nowMailInfos;

	public GameObject detailHolder;
	public GameObject messageMenu;
	public UILabel descLabel;

	public UILabel numLabel;

	public UIFriendItem findFriendItem;

	public UIFriendInfoControl friendInfoControl;

	/// <summary>
	/// The mail row that is highlighted. Its sprite name is switched back when another row is
	/// clicked or the detail is cleared.
	/// </summary>
	private UIMailItem nowClickMailItem;
	/// <summary>
	/// Recipient for OnUserSendMessage and for the item panel. It is set by a friend row's message
	/// or give callback, or by clicking a mail, which sets it to the sender.
	/// </summary>
	private string nowUserId;

	/// <summary>
	/// Wires the friend rows and the search-result row to the message, give and look callbacks, and
	/// wires the mail rows to the detail handler.
	/// </summary>
	void Start () {

		foreach(var item in friendItems){
			item.OnInit(OpenSendMessageWindow,OpenGiveItem,LookFriend);
		}

		findFriendItem.OnInit(OpenSendMessageWindow,OpenGiveItem,LookFriend);

		foreach(var item in messageItems){
			UIEventListener.Get(item.gameObject).onClick = clickShowMailDetail;
		}

		selfPuidLabel.text = GameCenter.NowUser.puid;
	}
	
	void Update () {
		

	}

	//====================================== 好友 =======================================

	public void ShowFriend(){
		// Checking the toggle value makes only the newly checked tab act. The type guard stops an
		// already shown list from being requested again.
		if(toggleFriend.value && type != FriendViewType.Friend){
			type = FriendViewType.Friend;
			resetView();
			GameCenter.onUserGetFriendList();
		}
	}

	//====================================== 消息 =======================================
	
	public void ShowMessage(){
		if(toggleMessage.value && type != FriendViewType.Message){
			type = FriendViewType.Message;
			// Messages are read locally by UpdateMessage instead of being requested like friends
			// and requests.
			resetView();
			UpdateMessage();
			noDataLabel.text = string.Empty;
		}
	}

	//====================================== 请求 =======================================
	
	public void ShowRequest(){
		if(toggleRequest.value && type != FriendViewType.Request){
			type = FriendViewType.Request;
			resetView();
			GameCenter.onUserGetRequestList();
		}
	}
	
	//====================================== 搜索 =======================================

	public void ShowAdd(){
		if(toggleAdd.value && type != FriendViewType.AddFriend){
			type = FriendViewType.AddFriend;
			resetView();
			noDataLabel.text = string.Empty;
		}
	}


	//============================= 更新两种视图，两种方法执行相同任务 ==============================

	/// <summary>
	/// 更新好友信息，适用大数量和普通数量
	/// </summary>
	/// <param name="infos">Infos.</param>
	public void UpdateFriend(FriendInfo[] infos){

		nowFriendInfos = infos;

		// The count comes from GameCenter and not from infos.Length, so the label does not follow
		// the length of the array passed in.
		numLabel.text = GameCenter.GetUserFriendsCount().ToString() + "/" + GameCenter.NowUser.maxFriends.ToString();

		if(infos.Length == 0){
			noDataLabel.text = "暂无好友";
			if(friendScrollView.gameObject.activeSelf)
				friendScrollView.gameObject.SetActive(false);
		}
		else{
			noDataLabel.text = string.Empty;
			friendScrollView.gameObject.SetActive(true);
			// Resets the clip and position so a refilled list starts at the top.
			friendScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			friendScrollView.transform.localPosition = Vector3.zero;

			// Stacks rows one itemSize apart. With itemSize 100, row 2 sits at y = -200 with
			// nowIndex -2.
			for(int i=0; i<friendItems.Length; i++){
				friendItems[i].gameObject.SetActive(true);
				friendItems[i].transform.localPosition = new Vector3(0, -i * friendManager.itemSize, 0);
				friendItems[i].nowIndex = -i;
			}

			// More infos than rows means the manager recycles rows while scrolling. Otherwise the
			// manager is off and onClipMove is cleared, so scrolling no longer triggers row
			// updates.
			if(infos.Length > friendItems.Length){
				friendManager.enabled = true;
				friendScrollView.enabled = true;
				
				friendManager.SetFriendInfos(infos);
				friendManager.RefreshAllChildren();
			}
			else{
				friendManager.enabled = false;
				// Scrolling stays on only when the list fills at least all rows but one. With 6
				// rows, 5 or 6 infos scroll and 4 or fewer stay fixed.
				friendScrollView.enabled = infos.Length >= friendItems.Length - 1;
				friendScrollView.GetComponent<UIPanel>().onClipMove = null;

				for(int i=0; i<friendItems.Length; i++){
					friendItems[i].transform.localPosition = new Vector3(0, -i * friendManager.itemSize, 0);
					friendItems[i].nowIndex = -i;
					if(i < infos.Length){
						friendItems[i].gameObject.SetActive(true);
						friendItems[i].UpdateItem(infos[i]);
					}
					else
						friendItems[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Follows UpdateFriend, but has no count label and rests the short-list panel at y = 40.
	/// </summary>
	public void UpdateRequest(RequestInfo[] infos){

		nowRequestInfos = infos;

		if(infos.Length == 0){
			noDataLabel.text = "暂无请求记录";
			requestScrollView.gameObject.SetActive(false);
		}
		else{
			noDataLabel.text = string.Empty;
			requestScrollView.gameObject.SetActive(true);
			
			if(infos.Length > requestItems.Length){
				requestManager.enabled = true;
				requestScrollView.enabled = true;
				
				requestManager.SetRequestInfos(infos);
				requestManager.RefreshAllChildren();
			}
			else{
				requestScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
				requestScrollView.transform.localPosition = new Vector3(0, 40, 0);
				requestManager.enabled = false;
				requestScrollView.enabled = infos.Length >= requestItems.Length - 1;
				requestScrollView.GetComponent<UIPanel>().onClipMove = null;

				for(int i=0; i<requestItems.Length; i++){
					requestItems[i].transform.localPosition = new Vector3(0, -i * requestManager.itemSize, 0);
					requestItems[i].nowIndex = -i;
					if(i < infos.Length){
						requestItems[i].gameObject.SetActive(true);
						requestItems[i].UpdateItem(infos[i]);
					}
					else
						requestItems[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// needRefresh matters only when the manager is recycling rows. isDel clears the selection
	/// after a deletion instead of restoring it.
	/// </summary>
	public void UpdateMessage(bool needRefresh = false, bool isDel = false){

		// Reads the list from GameCenter rather than taking it as an argument.
		MailInfo[] infos = GameCenter.GetUserMessagelList();

		nowMailInfos = infos;

		if(infos.Length == 0){
			noMsgLabel.gameObject.SetActive(true);
			messageScrollView.gameObject.SetActive(false);
			updateMailDetail(null);
		}
		else{
			noDataLabel.text = string.Empty;
			noMsgLabel.gameObject.SetActive(false);
			messageScrollView.gameObject.SetActive(true);

			messageManager.SetMailInfo(infos);

			if(infos.Length > messageItems.Length){

				messageManager.enabled = true;
				messageScrollView.enabled = true;

				if(needRefresh){
					if(!isDel){
						messageManager.RefreshAllChildren();
						// A selectIndex other than 1 is a negated array index. For example, -3
						// shows infos[3].
						if(messageManager.selectIndex != 1)
							updateMailDetail(infos[-messageManager.selectIndex]);
					}
					else{
						updateMailDetail(null);
						// After a deletion, a row whose nowIndex equals -infos.Length sits one
						// slot past the new last mail. With 12 mails left, the last valid index is
						// 11, so a row at -12 would be empty.
						bool hasLast = false;
						for (int i=0; i<messageItems.Length; i++) {
							if(messageItems[i].nowIndex == -infos.Length){
								hasLast = true;
							}
						}
						if(hasLast){
							// Moves every row one slot toward the top (y = nowIndex * itemSize) so
							// the list closes the gap, then refreshes with the flag set.
							for (int i=0; i<messageItems.Length; i++) {
								messageItems[i].nowIndex += 1 ;
								messageItems[i].transform.localPosition = new Vector3(0, messageItems[i].nowIndex * messageManager.itemSize,0);
							}
							messageManager.selectIndex = 1;
							messageManager.RefreshAllChildren(true);
						}
						else{
							messageManager.selectIndex = 1;
							messageManager.RefreshAllChildren();
						}
					}
				}
			}
			else{
				// The short message list resets its clip and rests at y = 20.
				messageScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
				messageScrollView.transform.localPosition = new Vector3(0, 20, 0);
				messageManager.enabled = false;
				messageScrollView.enabled = infos.Length >= messageItems.Length - 1;
				messageScrollView.GetComponent<UIPanel>().onClipMove = null;

				for(int i=0; i<messageItems.Length; i++){
					messageItems[i].transform.localPosition = new Vector3(0, -i * messageManager.itemSize, 0);
					messageItems[i].nowIndex = -i;
					if(i < infos.Length){
						messageItems[i].gameObject.SetActive(true);
						messageItems[i].UpdateItem(infos[i]);
					}
					else
						messageItems[i].gameObject.SetActive(false);
				}
				// Restores the detail of the selected mail on a plain refresh. After a deletion it
				// clears the selection.
				if(!isDel){
					if(messageManager.selectIndex != 1)
						updateMailDetail(infos[-messageManager.selectIndex]);
				}
				else{
					messageManager.selectIndex = 1;
					updateMailDetail(null);
				}
			}
			// Final panel visibility follows the selection left by the branches above.
			if(messageManager.selectIndex == 1){
				detailHolder.SetActive(false);
				messageMenu.SetActive(false);
			}
			else{
				detailHolder.SetActive(true);
				messageMenu.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Swaps '9' back to '2' in the previous row's sprite name and '2' to '9' in the clicked one,
	/// so exactly one row shows the other sprite variant.
	/// </summary>
	void clickShowMailDetail(GameObject go){
		
		if(nowClickMailItem != null){
			nowClickMailItem.bgr.spriteName = nowClickMailItem.bgr.spriteName.Replace('9','2');
		}
		
		var mailItem = go.GetComponent<UIMailItem>();
		nowClickMailItem = mailItem;
		mailItem.bgr.spriteName = mailItem.bgr.spriteName.Replace('2','9');

		messageManager.selectIndex = mailItem.GetRealIndex();

		var mailInfo = mailItem.GetMailInfo();
		updateMailDetail(mailInfo);
		// Aims a reply or a gift at this mail's sender.
		nowUserId = mailInfo.senderPuid;
		// Reports a read only for unread mail, so reopening the mail sends nothing.
		if(!mailInfo.isRead)
			GameCenter.onUserReadMail(mailInfo.id);
	}

	/// <summary>
	/// A null argument clears the highlight, resets selectIndex to the no-selection value 1 and
	/// hides the detail and menu.
	/// </summary>
	void updateMailDetail(MailInfo info){
		if(info == null){
			if(nowClickMailItem != null)
				nowClickMailItem.bgr.spriteName = nowClickMailItem.bgr.spriteName.Replace('9','2');
			nowClickMailItem = null;
			messageManager.selectIndex = 1;
			detailHolder.SetActive(false);
			messageMenu.SetActive(false);
		}
		else{
			detailHolder.SetActive(true);
			messageMenu.SetActive(true);
			descLabel.text = info.content;
		}
	}

	//====================================== 物品栏 =======================================
	
	public void UpdateItems(){
		updateItems(GameCenter.GetNowUserItemList());
	}

	/// <summary>
	/// The first call builds a row for each entry. Later calls reuse the existing rows, hide the
	/// surplus, create any missing ones and rebind all of them.
	/// </summary>
	void updateItems(IdWithCount[] iwc){

		noItemHolder.SetActive(iwc.Length <= 0);
		// Only more than 9 entries enable scrolling. For example, 9 items stay fixed and 10
		// scroll.
		itemScrollView.enabled = iwc.Length > 9 ? true : false;

		if(itemList.Count == 0){

			for (int i=0; i<iwc.Length; i++) {
				UIItem item = Instantiate(itemPrefab).GetComponent<UIItem>();
				item.UpdateItem(iwc[i],false);
				item.transform.parent = grid.transform;
				item.transform.localEulerAngles = Vector3.zero;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				itemList.Add(item);
				UIEventListener.Get(item.gameObject).onClick = clickItem;
			}
		}
		else{

			for (int i=0; i<itemList.Count; i++) {
				itemList[i].gameObject.SetActive(i < iwc.Length);
			}

			for (int i=0; i<iwc.Length; i++) {
				UIItem item;
				if(i <= itemList.Count-1){
					item = itemList[i];
				}
				else{
					item = Instantiate(itemPrefab).GetComponent<UIItem>();
					item.transform.parent = grid.transform;
					item.transform.localEulerAngles = Vector3.zero;
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;
					itemList.Add(item);
				}
				item.UpdateItem(iwc[i],false);
				UIEventListener.Get(item.gameObject).onClick = clickItem;
			}

			// If the item panel is open, it is rebound to the refreshed entry while the user still
			// owns that item. Otherwise the give and sale panels are closed with it.
			if(handleItem.gameObject.activeSelf){

				var nowIwc = handleItem.GetNowIwc();
				
				if(GameCenter.NowUser.GetItemCount(nowIwc.id) > 0){
					foreach(var item in iwc){
						if(nowIwc.id == item.id){
							handleItem.SetNowIwc(item);
						}
					}
				}
				else{
					handleItem.CloseGiveItem();
					handleItem.CloseSaleItem();
					closeHandleItem();
				}
			}
		}

		grid.enabled = true;
		
	}

	/// <summary>
	/// Opens the item panel for the clicked entry with nowUserId as the recipient.
	/// </summary>
	void clickItem(GameObject go){
		
		handleItem.gameObject.SetActive(true);
		var tmp = go.GetComponent<UIItem>();
		handleItem.UpdateItemInfo(tmp.GetSelfIwc(),false, nowUserId);
	}
	
	public void closeHandleItem(){
		handleItem.gameObject.SetActive(false);
	}

	//====================================== 发消息 =======================================

	public void OpenSendMessageWindow(string id){
		nowUserId = id;
		sendMsgHolder.SetActive(true);
		sendMsgInputLabel.value = string.Empty;
		// Send stays disabled until CorrectInput sees text.
		buttonSendMsg.isEnabled = false;
	}

	/// <summary>
	/// Keeps nowUserId as set by clickShowMailDetail, so the reply goes to that mail's sender.
	/// </summary>
	public void OpenReturnMessageWindow(){
		sendMsgHolder.SetActive(true);
		sendMsgInputLabel.value = string.Empty;
		buttonSendMsg.isEnabled = false;
	}

	//close itemView
	public void CloseItemHolder(){
		itemHolder.SetActive(false);
		type = FriendViewType.Friend;
	}

	public void CloseSendMessageWindow(){
		sendMsgHolder.SetActive(false);
	}

	public void OnUserSendMessage(){
		GameCenter.onUserSendMail(nowUserId,sendMsgInputLabel.value);
		CloseSendMessageWindow();
	}
	
	public void OpenGiveItem(string id){
		nowUserId = id;
		itemHolder.SetActive(true);
		type = FriendViewType.ItemBox;
		UpdateItems();
	}

	public void LookFriend(FriendInfo info){
		friendInfoControl.ShowFriendInfo(info);
	}

	public void CloseLookFriend(){
		friendInfoControl.CloseFriendInfo();
	}

	public void AddFriend(){
		GameCenter.onUserAddFriend(idInputLable.value);
	}

	/// <summary>
	/// Hides the previous result and restores its add button before a new lookup. Searching one's
	/// own puid only shows a warning.
	/// </summary>
	public void FindUser(){
		findFriendItem.gameObject.SetActive(false);
		findFriendItem.buttons[0].gameObject.SetActive(true);
		if(idInputLable.value == GameCenter.NowUser.puid){
			GameCenter.ALERT.CreatWarningBox("无法查询自己！", null, "确认信息","确定");
		}
		else
			GameCenter.onUserFindFriend(idInputLable.value);
	}

	/// <summary>
	/// Hides the add button when the found puid is already in nowFriendInfos.
	/// </summary>
	public void userOnFindUser(FriendInfo info){
		findFriendItem.gameObject.SetActive(true);
		findFriendItem.UpdateItem(info);
		foreach(var item in nowFriendInfos){
			if(item.puid == info.puid){
				findFriendItem.buttons[0].gameObject.SetActive(false);
				break;
			}
		}
	}

	/// <summary>
	/// Runs on input changes. It enables each button only for non-empty text and filters the friend
	/// list, passing null when the search box is empty.
	/// </summary>
	public void CorrectInput(){
		buttenAdd.isEnabled = idInputLable.value.Length > 0;
		buttonSendMsg.isEnabled = sendMsgInputLabel.value.Length > 0;
		if(serchInputLabel.value.Length > 0)
			GameCenter.onUserFilteFriendList(serchInputLabel.value, true);
		else
			GameCenter.onUserFilteFriendList(null, true);
	}

	public void resetView(){
		serchInputLabel.value = string.Empty;
		idInputLable.value = string.Empty;
		findFriendItem.gameObject.SetActive(false);
	}

	public void copyPuid(){
		UniClipboard.SetText(selfPuidLabel.text);
		GameCenter.ALERT.CreatWarningBox("复制成功", null, "确认信息","确定");
	}

	/// <summary>
	/// Negates selectIndex to index the manager's mail list, so it expects a mail to be selected.
	/// </summary>
	public void DelMessage(){
		GameCenter.onUserDeleteMail(messageManager.mainInfos[-messageManager.selectIndex].id);
	}
}
