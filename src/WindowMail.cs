/*
 * Drives the mailbox window with two tabs, system mail and gift records, each shown in a fixed
 * pool of rows that scroll only when there are more than four entries. UpdateMail and UpdateRecord
 * refill the rows from fresh data. Row clicks store a selection in the item managers and fill one
 * shared detail panel, including its attachment rows. The selection is kept as a negated row
 * index, with 1 meaning nothing selected, so -selectIndex indexes the info arrays. GetMailAnnex
 * and DelMail act on the selected mail, and the tab handlers switch views.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class WindowMail : MonoBehaviour 
{
	/// <summary>
	/// Current tab; ClickMailBox and ClickRecordBox act only when the tab actually changes.
	/// </summary>
	public WindowType type = WindowType.MailBox;
	public MailItemManager manager;
	public RecordItemManager recordManager;
	public AnnexItemManager annexManager;
	public UIScrollView scrollView;
	public UIScrollView recordScrollView;
	public UIScrollView annexScrollView;
	
	public UIButton buttonGetAll;	// 暂时先不要了(多设备同步问题未解决)
	public UIButton buttonDelAll;	// 暂时先不要了(多设备同步问题未解决)
	public UIButton buttonGetOne;
	public UIButton buttonDelOne;
	public UILabel buttonGetOneLabel;
	public GameObject detailHolder;
	public GameObject mailMenu;
	
	/// <summary>
	/// Fixed pool of mail rows; each row's nowIndex is its negated list position, and its y
	/// position is nowIndex times itemSize.
	/// </summary>
	public UIMailItem[] items;
	public UIMailItem[] recordItems;
	public UIAnnexItem[] annexItems;
	
	public UIToggle toggleMail;
	public UIToggle toggleRecord;
	public UILabel nameLabel;
	public UILabel dateLabel;
	public UILabel descLabel;
	
	/// <summary>
	/// Currently highlighted rows, kept so their sprite highlight can be undone when another row is
	/// picked or the detail is cleared.
	/// </summary>
	private UIMailItem nowClickMailItem;
	private UIMailItem nowClickRecordItem;
	public MailInfo[] nowInfos;
	
	/// <summary>
	/// Scroll view start positions captured in Awake and restored when a short list turns scrolling
	/// off, so a leftover scroll offset does not hide rows.
	/// </summary>
	private Vector3 mailScrollViewPos;
	private Vector3 recordScrollViewPos;
	
	void Awake()
	{
		mailScrollViewPos = scrollView.transform.localPosition;
		recordScrollViewPos = recordScrollView.transform.localPosition;
	}
	
	// Use this for initialization
	void Start () 
	{		
		buttonGetAll.gameObject.SetActive(false);
		buttonDelAll.gameObject.SetActive(false);
		
		// Handlers are attached once, because the pooled rows are reused as the data changes.
		for(int i = 0; i < items.Length; i++)
			UIEventListener.Get(items[i].gameObject).onClick = clickShowMailDetail;
		for(int i = 0; i < recordItems.Length; i++)
			UIEventListener.Get(recordItems[i].gameObject).onClick = clickShowRecordDetail;
	}
	
	// 收到邮件列表消息回復召喚
	public void UpdateMail(bool needRefresh = false, bool isDel = false)
	{
		MailInfo[] infos = GameCenter.GetUserMailList(MailType.SystemMail);
		nowInfos = infos;
		
		// For an empty list the scroll view is hidden, and updateMailDetail(null) resets the
		// selection to 1.
		if(infos.Length == 0)
		{
			scrollView.gameObject.SetActive(false);
			updateMailDetail(null);
		}
		else
		{
			scrollView.gameObject.SetActive(true);
			manager.SetMailInfo(infos);
			
			// With more than four mails the manager takes over, scrolling and recycling the rows.
			if(infos.Length > 4)
			{
				manager.enabled = true;
				scrollView.enabled = true;
				
				if(needRefresh)
				{
					if(!isDel)
					{
						// After a refresh that is not a deletion, the still-selected mail is
						// redrawn; for example, selectIndex -2 shows infos[2].
						manager.RefreshAllChildren(false);
						if(manager.selectIndex != 1)
							updateMailDetail(infos[-manager.selectIndex]);
					}
					else
					{
						// 刪除後預設不顯示任何內容
						updateMailDetail(null);
						// If any row sits at nowIndex -infos.Length, one slot past the last mail,
						// every row moves up one slot before a forced refresh; with 6 mails left,
						// a row at -6 moves to -5, at y = -5 * itemSize.
						bool needChange = false;
						for(int i = 0; i < items.Length; i++)
							if(items[i].nowIndex == -infos.Length)
								needChange = true;
						// 刪到剩四個的時候 做微調
						if(needChange)
						{
							for(int i = 0; i < items.Length; i++)
							{
								items[i].nowIndex++;
								items[i].transform.localPosition = new Vector3(0, items[i].nowIndex * manager.itemSize, 0);
							}
							manager.selectIndex = 1;
							manager.RefreshAllChildren(true);
						}
						else
						{
							manager.selectIndex = 1;
							manager.RefreshAllChildren(false);
						}
					}
				}
			}
			else
			{
				// Four or fewer: reset clip offset and position, disable scrolling and lay the
				// rows out statically at y = -i * itemSize, hiding rows past the end of the list.
				scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
				scrollView.transform.localPosition = mailScrollViewPos;
				
				manager.enabled = false;
				scrollView.enabled = false;
				
				for(int i = 0; i < items.Length; i++)
				{
					items[i].transform.localPosition = new Vector3(0, -i * manager.itemSize, 0);
					items[i].nowIndex = -i;
					if(i < infos.Length)
					{
						items[i].gameObject.SetActive(true);
						items[i].UpdateItem(infos[i]);
					}
					else
						items[i].gameObject.SetActive(false);	
				}
				
				// A deletion always drops the selection; otherwise the surviving selection is
				// redrawn.
				if(!isDel)
				{
					if(manager.selectIndex != 1)
						updateMailDetail(infos[-manager.selectIndex]);
				}
				else
				{
					manager.selectIndex = 1;
					updateMailDetail(null);	
				}
			}
		}
		// Final sync: the detail panel and mail menu are shown only while a mail is selected.
		if(manager.selectIndex == 1)
		{
			detailHolder.SetActive(false);
			mailMenu.SetActive(false);
		}
		else
		{
			detailHolder.SetActive(true);
			mailMenu.SetActive(true);
		}
	}
	
	// 收到贈送紀錄消息回復召喚
	public void UpdateRecord(GiveRecorderInfo[] infos)
	{
		// An empty record list hides the list and detail and returns before any selection
		// handling.
		if(infos.Length == 0)
		{
			recordScrollView.gameObject.SetActive(false);
			detailHolder.SetActive(false);
			return;
		}
		recordScrollView.gameObject.SetActive(true);
		
		// Same four-row threshold as the mail tab.
		if(infos.Length > 4)
		{
			recordManager.enabled = true;
			recordScrollView.enabled = true;
			
			recordManager.SetRecordInfo(infos);
			recordManager.RefreshAllChildren(false);
		}
		else
		{
			recordScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			recordScrollView.transform.localPosition = recordScrollViewPos;
			
			recordManager.enabled = false;
			recordScrollView.enabled = false;
			for(int i = 0; i < recordItems.Length; i++)
			{
				recordItems[i].transform.localPosition = new Vector3(0, -i * recordManager.itemSize, 0);
				recordItems[i].nowIndex = -i;
				if(i < infos.Length)
				{
					recordItems[i].gameObject.SetActive(true);
					recordItems[i].UpdateRecordItem(infos[i]);
				}
				else
					recordItems[i].gameObject.SetActive(false);	
			}
		}
		// 刷新後才更新原細節
		if(nowClickRecordItem != null)
		{
			// The earlier record selection is redrawn from the new data through the negated
			// selectIndex.
			updateRecordDetail(infos[-recordManager.selectIndex]);
		}
		detailHolder.SetActive(recordManager.selectIndex == 1 ? false : true);
	}
	
	// touch mail item, show detail
	private void clickShowMailDetail(GameObject go)
	{
		// The previous row's sprite gets its '9' characters swapped back to '2', then the new row
		// is highlighted by the reverse swap.
		if(nowClickMailItem != null)
			nowClickMailItem.bgr.spriteName = nowClickMailItem.bgr.spriteName.Replace('9', '2');
		
		UIMailItem item = go.GetComponent<UIMailItem>();
		nowClickMailItem = item;
		item.bgr.spriteName = item.bgr.spriteName.Replace('2', '9');
		// The selection is stored before updateMailDetail runs, and GetMailAnnex and DelMail later
		// read it.
		manager.selectIndex = item.GetRealIndex();
		MailInfo info = item.GetMailInfo();
		updateMailDetail(info);
		
		// 在點擊時決定要不要發送已讀
		if(!info.isRead) // 如果未讀 發送已讀
		{
			GameCenter.onUserReadMail(info.id);
		}
	}
	/// <summary>
	/// Mirrors clickShowMailDetail for gift records, sharing the detail labels and annex rows.
	/// </summary>
	private void clickShowRecordDetail(GameObject go)
	{
		if(nowClickRecordItem != null)
			nowClickRecordItem.bgr.spriteName = nowClickRecordItem.bgr.spriteName.Replace('9', '2');
		
		UIMailItem item = go.GetComponent<UIMailItem>();
		nowClickRecordItem = item;
		item.bgr.spriteName = item.bgr.spriteName.Replace('2', '9');
		recordManager.selectIndex = item.GetRealIndex();
		GiveRecorderInfo info = item.GetRecorderInfo();
		updateRecordDetail(info);
	}
	
	/// <summary>
	/// A null info clears the highlight and selection and hides the panel; otherwise labels,
	/// buttons and attachments are filled from info.
	/// </summary>
	private void updateMailDetail(MailInfo info)
	{
		if(info == null)
		{
			if(nowClickMailItem != null)
				nowClickMailItem.bgr.spriteName = nowClickMailItem.bgr.spriteName.Replace('9', '2');
			nowClickMailItem = null;
			
			manager.selectIndex = 1;
			detailHolder.SetActive(false);
			mailMenu.SetActive(false);
		}
		else
		{
			detailHolder.SetActive(true);
			mailMenu.SetActive(true);
			
			nameLabel.text = info.senderName;
			dateLabel.text = info.sendDate.ToString();
			descLabel.text = info.content;
			// Mails with attachments show the claim button and others show the delete button; once
			// claimed, the button is disabled, its label changes and the icons are tinted black.
			buttonGetOne.gameObject.SetActive(info.hasItem);
			buttonDelOne.gameObject.SetActive(!info.hasItem);
			buttonGetOne.isEnabled = !info.isGet;
			buttonGetOneLabel.text = info.isGet ? "已领取" : "领取附件";
			foreach(UIAnnexItem item in annexItems)
				item.icon.color = info.isGet ? Color.black : Color.white;
			
			// update annex 
			for(int i = 0; i < annexItems.Length; i++)
			{
				// All annex rows are activated and placed side by side at x = i * itemSize before
				// the attachment count decides whether the manager or a static layout fills them.
				annexItems[i].gameObject.SetActive(true);
				annexItems[i].nowIndex = i;
				annexItems[i].transform.localPosition = new Vector3(i * annexManager.itemSize, 0, 0);
			}
			annexScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			// The attachment view is reset to a fixed start position with zero clip offset, so
			// each mail shows its attachments from the first one.
			annexScrollView.transform.localPosition = new Vector3(706, -127, 0);
			// More than four attachments scroll through the manager; otherwise rows past
			// info.items.Length are hidden.
			if(info.items.Length > 4)
			{
				annexManager.enabled = true;
				annexScrollView.enabled = true;
				
				annexManager.SetAnnexItem(info.items);
				annexManager.RefreshAllChildren();
			}
			else
			{
				annexManager.enabled = false;
				annexScrollView.enabled = false;
				
				for(int i = 0; i < annexItems.Length; i++)
				{
					if(i < info.items.Length)
					{
						annexItems[i].gameObject.SetActive(true);
						annexItems[i].UpdateItem(info.items[i], false);
					}
					else
						annexItems[i].gameObject.SetActive(false);
				}
			}
			annexManager.GetComponent<UIGrid>().enabled = true;
			
		}
	}
	
	private void updateRecordDetail(GiveRecorderInfo info)
	{
		// A record with a null itemId hides the detail panel and undoes its row highlight, while
		// nowClickRecordItem stays set.
		if(info.itemId == null)
		{
			if(nowClickRecordItem != null)
				nowClickRecordItem.bgr.spriteName = nowClickRecordItem.bgr.spriteName.Replace('9', '2');
			detailHolder.SetActive(false);
		}
		else
		{
			detailHolder.SetActive(true);
			
			// For gifts sent, the name shown is the current user's nickname; for gifts received,
			// it is the other user's name, which the description wraps in angle brackets.
			nameLabel.text = info.isGiveOut ? GameCenter.NowUser.userNickname : info.userName;
			dateLabel.text = info.sendDate.ToString();
			descLabel.text = info.isGiveOut ? "赠送礼物给<" + info.userName + ">" : "收到来自<" + info.userName + ">的礼物";
			
			foreach(UIAnnexItem item in annexItems)
				item.icon.color = Color.white;
			
			// A record carries a single item, so only the first annex row is filled and scrolling
			// stays off.
			annexManager.enabled = false;
			annexScrollView.enabled = false;
			for(int i = 0; i < annexItems.Length; i++)
			{
				if(i < 1)
				{
					annexItems[i].gameObject.SetActive(true);
					annexItems[i].UpdateItem(new IdWithCount(info.itemId, info.itemCount), false);
				}
				else
					annexItems[i].gameObject.SetActive(false);
			}
		}
	}
	
	// 領取按鈕(附件)
	public void GetMailAnnex()
	{
		// Needs a selected mail: a selectIndex of 1 maps to index -1, which is not a valid
		// position in mainInfos.
		GameCenter.onUserGetMailItem(manager.mainInfos[-manager.selectIndex].id);
	}
	
	// 刪除按鈕
	public void DelMail()
	{
		// Same precondition as GetMailAnnex; sends a delete for the selected mail.
		GameCenter.onUserDeleteMail(manager.mainInfos[-manager.selectIndex].id);
	}
	
	// 全部領取按鈕(暫不考慮)
	public void GetAllMail()
	{
		
	}
	
	// 全部刪除按鈕(暫不考慮)
	public void DelAllMail()
	{
		
	}
	
	// 點擊郵箱
	public void ClickMailBox()
	{
		// Acts only when the mail toggle is on and the tab changes; after reloading, the earlier
		// selection is redrawn.
		if(toggleMail.value && type != WindowType.MailBox)
		{
			type = WindowType.MailBox;
			UpdateMail();
			if(nowClickMailItem != null)
				updateMailDetail(manager.mainInfos[-manager.selectIndex]);
		}
	}
	
	public void ClickRecordBox()
	{
		if(toggleRecord.value && type != WindowType.RecordBox)
		{
			type = WindowType.RecordBox;
			// The mail menu is hidden at once, and then record data is requested.
			mailMenu.SetActive(false);
			GameCenter.onUserGetGiveRecorder();
		}
	}
}
