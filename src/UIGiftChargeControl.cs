/*
 * Shows gift-charge packages from giftChargeClient.giftList one page at a time, with a toggle per
 * page and left and right arrows that wrap around. Each page's recharge_package_type picks which
 * UIGiftPackageItem is visible, and that package is kept in nowGiftPackageInfo for the two charge
 * buttons. UpdateGiftCharge only works while holder is active, which ShowGiftCharge ensures.
 */
using UnityEngine;

public class UIGiftChargeControl : MonoBehaviour {


	public GameObject holder;
	public GameObject payment;
	public GameObject buttonChangeGiftCharge;
	public UIToggle[] pointTogs;
	public UIGrid	pointGrid;

	public UIGiftPackageItem[] items;

	public PostOfficeClientForGiftCharge giftChargeClient;

	int 			 pageIndex;
	GiftPackageInfo  nowGiftPackageInfo;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateGiftCharge(){
		if(!holder.activeSelf) return;
		// -1 marks an empty list, which closes the panel instead.
		pageIndex = giftChargeClient.giftList.Length > 0 ? 0 : -1;
		ClosePayment();
		if(pageIndex == -1){
			CloseGiftCharge();
		}else{
			// pointTogs is indexed with the items count, so it needs at least as many entries as
			// items. A toggle is shown only for pages that exist.
			for(int i = 0;i < items.Length;i ++){
				items[i].gameObject.SetActive(giftChargeClient.giftList[0].recharge_package_type == items[i].type);
				pointTogs[i].gameObject.SetActive(i < giftChargeClient.giftList.Length);
			}
			pointTogs[0].Set(true,true);
			buttonChangeGiftCharge.SetActive(giftChargeClient.giftList.Length > 1);
			pointGrid.enabled = true;
			updateGiftChargeView(pageIndex);
		}
	}

	/// <summary>
	/// Shows the item whose type matches the page's recharge_package_type and records that package
	/// for the charge buttons. With no match, nowGiftPackageInfo keeps its previous value.
	/// </summary>
	void updateGiftChargeView(int page){
		foreach(UIGiftPackageItem item in items){
			if(item.type == giftChargeClient.giftList[page].recharge_package_type){
				item.gameObject.SetActive(true);
				nowGiftPackageInfo = giftChargeClient.giftList[page];
			}else
			{
				item.gameObject.SetActive(false);
			}
		}
		pointTogs[page].Set(true,true);
	}

	public void ShowGiftCharge(){
		holder.SetActive(true);
		UpdateGiftCharge();
	}

	public void CloseGiftCharge(){
		holder.SetActive(false);
	}

	public void ShowPayment(){
		payment.SetActive(true);
	}

	public void ClosePayment(){
		payment.SetActive(false);
	}

	/// <summary>
	/// Wraps around: with 3 pages, left from 0 goes to 2, and right from 2 goes back to 0.
	/// </summary>
	public void clickLeftArrow(){
		if(pageIndex == 0){
			pageIndex = giftChargeClient.giftList.Length - 1;
		}else{
			pageIndex--;
		}
		updateGiftChargeView(pageIndex);
	}

	public void clickLRightArrow(){
		if(pageIndex == giftChargeClient.giftList.Length-1){
			pageIndex = 0;
		}else{
			pageIndex ++;
		}
		updateGiftChargeView(pageIndex);
	}

	public void onEvroTixUserChargeGiftPackageA(){
		// Charges the current package through Ali; the W variant below uses WeChat with the same
		// package type and value.
		GameCenter.onEvroTixUserChargeGiftPackage(ChargePlatType.Ali,nowGiftPackageInfo.recharge_package_type,nowGiftPackageInfo.recharge_package_value);
	}

	public void onEvroTixUserChargeGiftPackageW(){
		GameCenter.onEvroTixUserChargeGiftPackage(ChargePlatType.WeChat,nowGiftPackageInfo.recharge_package_type,nowGiftPackageInfo.recharge_package_value);
	}
}
