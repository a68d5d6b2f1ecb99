/*
 * Exchange shop window: rows are filled from game data, a contact form must pass CorrectInput
 * before ConfirmItem sends the exchange for the chosen item, and torpedo counts are refreshed when
 * balances change.
 */
using UnityEngine;

public class WindowMart : MonoBehaviour 
{
	public GameObject connectHolder;
	public UIButton buttonConfirm;
	public UIMartItem[] items;
	
	public UIInput nameInput;
	public UIInput phoneInput;
	public UIInput qqInput;
	public UIInput cardInput;
	public UILabel torpedo05Label;
	public UILabel torpedo06Label;
	
	private MartItemInfo nowInfo;
	
	// Use this for initialization
	void Start () 
	{
		for(int i = 0; i < items.Length; i++)
		{
			// Row i takes martItemInfoes[i], so the data needs at least items.Length entries.
			items[i].SetMartItemInfo(GameCenter.GD.martItemInfoes[i]);	
		}
		UpdateCurBomb();
	}
	
	public void CorrectInput()
	{
		// Confirm is enabled only when the name and QQ are non-empty, the phone has more than 8
		// characters and the card has exactly 18; an 8-digit phone keeps it disabled.
		if(nameInput.value.Length > 0 && phoneInput.value.Length > 8 && qqInput.value.Length > 0 && cardInput.value.Length == 18 )
			buttonConfirm.isEnabled = true;
		else
			buttonConfirm.isEnabled = false;
	}
	
	public void ShowConnectView(MartItemInfo info)
	{
		// Kept for ConfirmItem; the form is cleared and confirm disabled so each opening starts
		// over.
		nowInfo = info;
		
		buttonConfirm.isEnabled = false;
		
		nameInput.value = string.Empty;
		phoneInput.value = string.Empty;
		qqInput.value = string.Empty;
		cardInput.value = string.Empty;
		
		connectHolder.SetActive(true);
	}
	
	public void CloseConnectView()
	{
		connectHolder.SetActive(false);
	}
	
	// 按下確定可兌換
	public void ConfirmItem()
	{
		GameCenter.WINDOW.LoadingStart();
		// The loading indicator starts before sending, and the form closes without waiting for a
		// reply.
		GameCenter.onUserMarketExchange(nowInfo, nameInput.value, phoneInput.value, qqInput.value, cardInput.value);
		connectHolder.SetActive(false);
	}
	
	// call when beans change
	public void UpdateItems()
	{
		for(int i = 0; i < items.Length; i++)
			items[i].CheckItemCanConfirm();
		UpdateCurBomb();
	}
	
	public void UpdateCurBomb()
	{
		// Each label reads as the item name, then "x", then the user's count.
		torpedo05Label.text = GameCenter.GD.GetItemInfo("TORPEDO_5").name + "x" + GameCenter.NowUser.GetItemCount("TORPEDO_5");
		torpedo06Label.text = GameCenter.GD.GetItemInfo("TORPEDO_6").name + "x" + GameCenter.NowUser.GetItemCount("TORPEDO_6");
	}
}
