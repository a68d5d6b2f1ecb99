/*
 * Detail panel for one inventory item, with sell and give sub-panels. UpdateItemInfo fills it from
 * the item table. Opening a sub-panel resets the count to 1, and the stepper methods move nowCount
 * and the matching input together, each calling CorrectInput to clamp to the owned count and set
 * the action button. GiveItem and SaleItem read the input text and send the request through
 * GameCenter.
 */
using UnityEngine;

public class UIHandleItem : MonoBehaviour
{

	public UIItem				item;
	public UILabel				nameLabel;
	public UILabel 				saleValueLabel;
	public UILabel 				descLabel;

	public GameObject 			giveHolder;
	public UIItem				giveItem;
	public UIInput				giveInputLabel;
	public UIInput				giveNumInputLabel;

	public GameObject 			saleHolder;
	public UIItem				saleItem;
	public UIInput				saleNumInputLabel;

	public UIButton 			buttonShowSale;
	public UIButton 			buttonShowGive;
	public UIButton				buttonEquip;
	public UIButton 			buttonSale;
	public UIButton 			buttonGive;
	public UIGrid				menuGrid;

	public GameObject			buttonBuyuHelper;

	IdWithCount 	nowIwc;
	/// <summary>
	/// Stepper value, kept in step with the count shown in whichever sub-panel is open.
	/// </summary>
	int				nowCount;
	/// <summary>
	/// Non-null when UpdateItemInfo fixed the recipient; CloseGiveItem then keeps the recipient
	/// text.
	/// </summary>
	string			nowUserId;

	void Start ()
	{
		
	}

	public void SetNowIwc(IdWithCount iwc){
		this.nowIwc = iwc;
	}

	public IdWithCount GetNowIwc(){
		return nowIwc;
	}

	public void UpdateItemInfo (IdWithCount iwc, bool needSale = true, string userId = null)
	{
		nowIwc 			= iwc;
		nowUserId		= userId;
		ItemInfo itemInfo = GameCenter.GD.GetItemInfo (iwc.id);
		item.UpdateItem 		 (iwc);
		nameLabel.text 			 = itemInfo.name;
		saleValueLabel.text 	 = itemInfo.isCanSale ? itemInfo.saleValue.ToString () + " 金币/个" : "不可出售";
		// Sell is shown only when the caller allows it and the item is saleable.
		buttonShowSale.gameObject.SetActive (needSale ? itemInfo.isCanSale : false);
		buttonShowGive.gameObject.SetActive (itemInfo.isCanGive);
		descLabel.text 			 = itemInfo.desc;
		if(userId != null){
			// A fixed recipient is prefilled and made read-only.
			giveInputLabel.value	 = userId;
			giveInputLabel.enabled	 = false;
		}else{
			giveInputLabel.enabled	 = true;
		}
		// buttonEquip and menuGrid are optional, so both are null-checked.
		if(buttonEquip != null) buttonEquip.gameObject.SetActive(false);
		if(menuGrid != null) menuGrid.enabled = true;
	}

	public void AddCountAll ()
	{
		// Only one sub-panel is handled, and the sale panel is checked first.
		if (saleHolder.activeSelf) {
			nowCount 						 = nowIwc.count;
			saleNumInputLabel.value 		 = nowIwc.count.ToString ();
			CorrectInput ();
		} else if (giveHolder.activeSelf) {
			nowCount 						 = nowIwc.count;
			giveNumInputLabel.value			 = nowIwc.count.ToString();
			CorrectInput ();
		}
	}

	public void AddCount ()
	{
		if (saleHolder.activeSelf) {
			// Compares the typed text, not nowCount, with the owned count. The field must hold
			// digits, since int.Parse throws otherwise.
			if(int.Parse(saleNumInputLabel.value) < nowIwc.count){
				nowCount ++;
				saleNumInputLabel.value 	 = nowCount.ToString ();
				CorrectInput ();
			}
		} else if (giveHolder.activeSelf) {
			if(int.Parse(giveNumInputLabel.value) < nowIwc.count){
				nowCount ++;
				giveNumInputLabel.value 	 = nowCount.ToString ();
				CorrectInput ();
			}
		}
	}

	public void MinusCount ()
	{
		if (saleHolder.activeSelf) {
			// Floors at 1: at 1 or below, both the text and nowCount are set back to 1.
			if(int.Parse(saleNumInputLabel.value) > 1){
				nowCount --;
				saleNumInputLabel.value 	 = nowCount.ToString();
			}else{
				saleNumInputLabel.value		 = "1";
				nowCount					 = 1;
			}
		} else if (giveHolder.activeSelf) {
			if(int.Parse(giveNumInputLabel.value) > 1){
				nowCount --;
				giveNumInputLabel.value  = nowCount.ToString();
			}else{
				giveNumInputLabel.value  = "1";
				nowCount				 = 1;
			}
		}
		CorrectInput ();
	}

	/// <summary>
	/// Clamps the open panel's count to the owned count, e.g. owning 5 and typing 12 gives "5".
	/// Give is enabled only when both a count and a recipient are present.
	/// </summary>
	public void CorrectInput ()
	{
		if (giveHolder.activeSelf) {
			if (giveNumInputLabel.value == string.Empty || giveInputLabel.value == string.Empty) {
				buttonGive.isEnabled 			 = false;
			}
			if (giveNumInputLabel.value.Length > 0) {
				if (int.Parse (giveNumInputLabel.value) > nowIwc.count) {
					giveNumInputLabel.value 	 = nowIwc.count.ToString ();
				}
				buttonGive.isEnabled 			 = giveInputLabel.value.Length > 0;
			}
		}
		if (saleHolder.activeSelf && saleNumInputLabel.value.Length > 0) {
			if (int.Parse (saleNumInputLabel.value) > nowIwc.count) {
				saleNumInputLabel.value 	 	 = nowIwc.count.ToString ();
			}
			// A leading zero, as in "0" or "05", disables Sell.
			buttonSale.isEnabled 				 = saleNumInputLabel.value.Substring (0, 1) == "0" ? false : true;
		}
	}

	public void OpenGiveItem ()
	{
		nowCount							 = 1;
		giveNumInputLabel.value 			 = "1";
		giveHolder.SetActive 				 (true);
		// Give stays disabled until CorrectInput sees a recipient.
		buttonGive.isEnabled				 = false;
		giveItem.UpdateItem					 (nowIwc);
	}

	public void CloseGiveItem ()
	{
		// A fixed recipient is kept for the next time the panel opens.
		if(nowUserId == null){
			giveInputLabel.value	 		 = string.Empty;
		}
		giveNumInputLabel.value 			 = string.Empty;
		giveHolder.SetActive 				 (false);
	}

	public void OpenSaleItem ()
	{
		nowCount							 = 1;
		saleNumInputLabel.value 			 = "1";
		saleHolder.SetActive 				 (true);
		saleItem.UpdateItem					 (nowIwc);
	}

	public void CloseSaleItem ()
	{
		saleNumInputLabel.value 			 = string.Empty;
		saleHolder.SetActive 				 (false);
	}

	public void GiveItem ()
	{
		GameCenter.onUserGiveItem(nowIwc.id,giveInputLabel.value,int.Parse(giveNumInputLabel.value));
	}

	public void SaleItem(){
		GameCenter.onUserSaleItem(nowIwc.id,int.Parse(saleNumInputLabel.value));
	}

	public void SaleAllItem(){
		// Sells the whole stack, regardless of the count field.
		GameCenter.onUserSaleItem(nowIwc.id,nowIwc.count);
	}

	public void OnUserEquipOn(){
		GameCenter.onUserEquipTorepdo(nowIwc.id,true);
	}

}
