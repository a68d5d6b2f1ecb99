/*
 * Runs the shop window. Tab toggles and showViewType track which page is open. UpdateItems fills
 * the coin and diamond slots from the current branch settings, and UpdateVipInfo shows charge
 * progress toward the next VIP level plus a card of level benefits that can be browsed.
 * ShowPayment stores the chosen goods in nowInfo, and the W and A handlers later read nowInfo and
 * showViewType to choose the GameCenter charge call, so ShowPayment must run before either.
 * currentVipIndex is shared by UpdateVipInfo and the two arrow handlers, which wrap it within 0 to
 * 8.
 */
using UnityEngine;
using System;
using Zalretec;

public class WindowShop : MonoBehaviour
{
	/// <summary>
	/// The Show* methods skip their work when this already equals their page, and CloseShop resets
	/// it to Idle.
	/// </summary>
	public ShopViewType showViewType;
	public UILabel moneyLabel;
	public UILabel moneyTypeLabel;
	public UISprite nowVipTag;
	public UISprite nextVipTag;
	public UIProgressBar progress;
	public UILabel progressLabel;
	public GameObject tipHolder;
    //支付部分
	 public GameObject paymentHolder;
	 public UILabel aliInfoLabel;
	 public UILabel wxInfoLabel;
     public GameObject selectPayment;
     public UIToggle toggleCoin;//金币
     public UIToggle toggleDiamond;//钻石
     public UIToggle toggleVip;
	 public UIToggle toggleGeneral;//金币聚宝
	 public UIToggle toggleIAP;//钻石聚宝
	public UILabel paymentMoneyLabel;
	public GameObject[] vipTips;//VIP背景图
	public UITexture[] vipTextures;//VIP图标
	public UILabel[] vipDescs;//vip的描述
	public GameObject vipInfoHolder;
    public UIButton buttonGift;
    public UIButton buttonDayReward;

    public GameObject CoinView;
    public GameObject CoinIAPView;
    public GameObject DiamondView;
    public GameObject VipView;
    public GameObject PackageView;
	public GameObject CLPCCoinView;
	 
	public UIShopItem[] coinGeneralItems;
	public UIShopItem[] coinIAPItems;
    public UIShopItem[] diamondItems;
	//捕鱼
	public UIShopBuyuHelper shopBuyuHelper;

	public GameObject weChatCodeHolder;
	public UITexture weChatCodeImage;
	/// <summary>
	/// Card on display, zero-based: index i shows the info for level i + 1.
	/// </summary>
	int currentVipIndex;
	UnionGoodsInfo nowInfo;
	GameObject CoinGrid = null;

	void Start()
	{
		BranchSetting nowBs = GameCenter.NowBranchSetting;
		moneyTypeLabel.text = nowBs.currencySetting.unitName;
		// Slot i gets level i + 1's cover, so slot 0 shows level 1.
		for(int i=0;i<vipTextures.Length;i++)
		{
			VIPInfo info = GameCenter.GD.GetVipInfo(i+1);
			AsyncImageDownload.Instance.SetAsyncImage(info.coverImage,vipTextures[i]);
		}
		UpdateVipInfo();
		selectPayment.SetActive(false);
	}
	
	void Update () {
	
	}

	public void CloseShop()
	{
		// Every tab toggle is switched off, the diamond one only when wired. showViewType goes
		// back to Idle so the next Show* call is not skipped by its already-open check.
		toggleCoin.Set(false, true);
        if (toggleDiamond != null)
            toggleDiamond.Set(false, true);
        toggleVip.Set(false, true);
		toggleGeneral.Set(false, true);
		toggleIAP.Set(false, true); 
		
		CoinView.SetActive(false);
		CoinIAPView.SetActive(false);
        if (toggleDiamond != null)
            DiamondView.SetActive(false);
		VipView.SetActive(false);
        PackageView.SetActive(false);
        showViewType = ShopViewType.Idle;
		GameCenter.WINDOW.CloseShop();
	}
	
	public void ShowCoin()
	{
		// Acts only when the coin tab was switched on and is not already the active page; it also
		// selects the general coin sub-tab.
		if(toggleCoin.value && showViewType != ShopViewType.Coin){
			showViewType = ShopViewType.Coin;
			toggleGeneral.value = true;
			toggleCoin.value=true;
		}
	}

	public void ShowCoinIAP(){
		if(toggleIAP.value && showViewType != ShopViewType.CoinIAP){
			showViewType = ShopViewType.CoinIAP;
			toggleIAP.value=true;
		}
	}

	public void ShowDiamond(){
		if(toggleDiamond.value && showViewType != ShopViewType.Diamond){
			showViewType = ShopViewType.Diamond;
			toggleDiamond.value=true;
            CoinIAPView.SetActive(false);
		}
	}
	
	public void ShowVip()
	{
		if(toggleVip.value && showViewType != ShopViewType.Vip){
			showViewType = ShopViewType.Vip;
			toggleVip.value = true;
            CoinIAPView.SetActive(false);
            // VIP progress is refreshed each time this tab is entered.
            UpdateVipInfo();
        }
    }

    public void ShowPackage()
    {
        // Only records the page; no toggle or view is changed.
        showViewType = ShopViewType.Package;
    }
	
	/// <summary>
	/// Slots past the end of a goods list are hidden. With 6 slots and 4 goods, slots 0 to 3 show
	/// goods 0 to 3 and slots 4 and 5 are hidden. Simplified packages leave the diamond slots
	/// untouched.
	/// </summary>
	public void UpdateItems()
	{
		BranchSetting nowBs = GameCenter.NowBranchSetting;
		moneyTypeLabel.text = nowBs.currencySetting.unitName;
		if(!GameCenter.IsSimplifyPackage)
		{
			for(int i=0;i<diamondItems.Length;i++)
			{
				if (i < nowBs.diamondGoodsList.Length)
				{
					diamondItems[i].gameObject.SetActive(true);
					diamondItems[i].UpdateItemInfo(nowBs.diamondGoodsList[i]);
				}
				else
				{
					diamondItems[i].gameObject.SetActive(false);
				}
			}
		}
		for(int i=0;i<coinGeneralItems.Length;i++)
		{
			if (i < nowBs.androidGoodsList.Length)
			{
				coinGeneralItems[i].gameObject.SetActive(true);
				coinGeneralItems[i].UpdateItemInfo(nowBs.androidGoodsList[i]);
			}
			else
			{
				coinGeneralItems[i].gameObject.SetActive(false);
			}
		}
		// With showViewType Idle or Package, ShowShop changes nothing.
		ShowShop(showViewType);
	}

	/// <summary>
	/// Selects a page's toggle without the already-open check the Show* methods use.
	/// </summary>
	public void ShowShop(ShopViewType type)
	{ 
		switch(type)
		{
		case ShopViewType.Coin:
			// The EvroTix branch also selects the general coin sub-tab.
			if(GameCenter.NowBranchSetting.type == BranchIdentifier.EvroTix){
				toggleGeneral.value=true;
		    	toggleCoin.value=true;
			}else{
				toggleCoin.value=true;
			}
			break;
		case ShopViewType.Diamond:
			toggleDiamond.value = true;
            CoinIAPView.SetActive(false);
            break;
		case ShopViewType.Vip:
			toggleVip.value=true;
            CoinIAPView.SetActive(false);
            UpdateVipInfo();
            break;
        case ShopViewType.Package:
            break;
		}
	}
	
	//更新vip信息
	public void UpdateVipInfo()
	{
		UserData ud = GameCenter.NowUser;
		nowVipTag.spriteName="VIP"+ud.vipLevel.ToString();
		// Below level 9 the next level's charge target drives the display. Example: totalCharge
		// 150, chargeNeed 300 and preRmbCount 10 give the label 1500/3000, a bar at 0.5 and 1500
		// in moneyLabel.
		if(ud.vipLevel<9){
			VIPInfo nextvip = GameCenter.GD.GetVipInfo(ud.vipLevel+1);
			nextVipTag.spriteName=nextvip.name;
			float nowMoeny = ud.totalCharge;
			float nextMoney = nextvip.chargeNeed;
			CurrencyBranchSetting currencySetting = GameCenter.NowBranchSetting.currencySetting;
			progressLabel.text=(nowMoeny*currencySetting.preRmbCount).ToString("f0")+"/"+(nextMoney*currencySetting.preRmbCount).ToString("f0");
			progress.value=nowMoeny/nextMoney;
			moneyLabel.text=((nextMoney-nowMoeny)*currencySetting.preRmbCount).ToString("f0");
			// The card shown first belongs to the next level, because index i holds level i + 1.
			currentVipIndex = ud.vipLevel;
		}else{
			// At level 9 or above there is no next level. The next tag and tip are hidden, the bar
			// is full, and the level 9 card (index 8) is shown.
			nextVipTag.gameObject.SetActive(false);
			tipHolder.SetActive(false);
			progress.value=1;
			progressLabel.text="MAX";
			currentVipIndex = 8;
		}
		updateVipTip(currentVipIndex);
	}
	
	/// <summary>
	/// Wraps from 0 to 8; clickLRightArrow wraps from 8 to 0, so nine cards are covered.
	/// </summary>
	public void clickLeftArrow()
	{
		if(currentVipIndex == 0){
			currentVipIndex = 8;
		}else{
			currentVipIndex--;
		}
		updateVipTip(currentVipIndex);
		
	}
	
	public void clickLRightArrow()
	{
		if(currentVipIndex == 8){
			currentVipIndex = 0;
		}else{
			currentVipIndex ++;
		}
		updateVipTip(currentVipIndex);
	}
	
	/// <summary>
	/// Shows only the background and texture at index. The description labels get that level's
	/// benefits and the extra labels are hidden. The gift and daily-reward buttons are enabled only
	/// on the user's own level card with the matching prize flag at 1.
	/// </summary>
	void updateVipTip(int index)
	{
		UserData ud = GameCenter.NowUser;
		VIPInfo info = GameCenter.GD.GetVipInfo(index + 1);
		for(int i=0;i<vipTips.Length;i++)
		{
			if(vipTips[i].activeSelf != (i == index)){
				vipTips[i].SetActive(i == index);
			}
			vipTextures[i].gameObject.SetActive(i==index);
		}
		for(int j=0;j<vipDescs.Length;j++)
		{
			if(j < info.benefit.Length)
			{
				vipDescs[j].text = info.benefit[j];
				vipDescs[j].gameObject.SetActive(true);
			}
			else
			{
				vipDescs[j].gameObject.SetActive(false);
			}
		}
		buttonGift.isEnabled = (ud.vipUpPrize == 1 && info.index == ud.vipLevel);
        buttonDayReward.isEnabled = (ud.vipDayPrize == 1 && info.index == ud.vipLevel);
    }
	
	#region WindowPayment
	/// <summary>
	/// Each platform's promotion text is used only when the dictionary exists and holds that key.
	/// Both texts are then cleared unless GameCenter.IsNowFork accepts the fork tested here.
	/// </summary>
	public void ShowPayment(UnionGoodsInfo info,ChargeTargetType type)
	{
		nowInfo = info;
		paymentMoneyLabel.text=info.rmbDesc;
		paymentHolder.SetActive(true);
		string aliInfo = string.Empty;
		string wxInfo = string.Empty;
		if(GameCenter.EvroTixMarketPromotionDesc != null && GameCenter.EvroTixMarketPromotionDesc.ContainsKey(ChargePlatType.Ali))
		{
			aliInfo = GameCenter.EvroTixMarketPromotionDesc[ChargePlatType.Ali];
		}
		if(GameCenter.EvroTixMarketPromotionDesc != null && GameCenter.EvroTixMarketPromotionDesc.ContainsKey(ChargePlatType.WeChat))
		{
			wxInfo = GameCenter.EvroTixMarketPromotionDesc[ChargePlatType.WeChat];
		}
		if(!GameCenter.IsNowFork(ForkIdentifier.OriginalVersion)){
			aliInfo = string.Empty;
			wxInfo = string.Empty;
		}
		aliInfoLabel.text = aliInfo;
		wxInfoLabel.text = wxInfo; 
	}

	public void ClosePayment()
	{
		paymentHolder.SetActive(false);
	}
	
	/// <summary>
	/// Coin charges name the WeChat platform. Diamond charges make the same platform-free call as
	/// OnUserChargeMoneyByA.
	/// </summary>
	public void OnUserChargeMoneyByW()
	{
		ClosePayment();
		GameCenter.WINDOW.LoadingStart();
		switch(showViewType)
		{
		case ShopViewType.Coin:
			GameCenter.onEvroTixUserChargeUnionGoodsCoin(nowInfo,ChargePlatType.WeChat);
			break;
		case ShopViewType.Diamond:
			GameCenter.onEvroTixUserChargeUnionGoodsDiamond(nowInfo);
			break;
		}
	}
	
	/// <summary>
	/// Same as OnUserChargeMoneyByW, but coin charges name the Ali platform.
	/// </summary>
	public void OnUserChargeMoneyByA()
	{
		ClosePayment();
		GameCenter.WINDOW.LoadingStart();
		switch(showViewType)
		{
		case ShopViewType.Coin:
			GameCenter.onEvroTixUserChargeUnionGoodsCoin(nowInfo,ChargePlatType.Ali);
			break;
		case ShopViewType.Diamond:
			GameCenter.onEvroTixUserChargeUnionGoodsDiamond(nowInfo);
			break;
		}
	}
	
	public void OnUserChargeMoneyByIAP()
	{
		ClosePayment();
		GameCenter.WINDOW.LoadingStart();
	}
	#endregion
	
	public void OnUserGetVipUpPrize()
	{
		GameCenter.onUserGetVipUpPrize();
	}
	
	public void OnUserGetVipDayPrize()
	{
		GameCenter.onUserGetVipDayPrize();
	}

	public void ShowWeChatCodeYH()
	{
		weChatCodeHolder.SetActive(true);
		// A new texture is built from the embedded Base64 image each time the popup opens.
		weChatCodeImage.mainTexture = Base64ToTexter2d("iVBORw0KGgoAAAANSUhEUgAAAIwAAACMCAIAAAAhotZpAAADpUlEQVR42u3aQXaDMBAEUd//0skyuwRNVw/YKZaJjQWfx0jTen15PP54eQveBumVHT+nu/CX8MNH4/nl61fOfOXrVy4nvasiiSRSAensXUlfzOw81HMQDvXK14c/KpJIIjWRwgo0+zD16p/9aHjCsEqJJJJI74U0m/uGZe/IOLyD4QWKJJJIH4PUu07qoCpi7/6IJJJIy0iztTE14cYr4uxfs2fu6W0hkUQSaStP+od/eb/QTySRPhdpde8LHXuHvxXOvMMK9NAtXSKJ9LlI1DYd6r1MDaM3Tcfj/IOJg0giiRQg4ZWj5zcLsMOw/JbnUiSRRLoLiUqOqThq9uHeriOqXEU1SSSRRLqM1EvE8ZbBwplnk3I+ORNJJJE4JAqg16wMO6TU0xNW6GGpFkkkkTgkapPQ2SaY0QWHkRW1tMBpRRJJpNuR8FctFWnjz0GvZ5o+NCKJJBKHRLUme3uDwiiaahNTHeTWHgeRRBLpvHd3b2rey2aoJgKeS03aQiKJJFJnMYvvzsEbBPc+B7PmyKWlhUgiiVRAovqGYZORut2b1YW6ZJFEEqmKtBCc9Eg2U3OqFJ39ukgiicQhhd2EhcqB/3pYpfD+y6TjIJJIIhENVqre4Dn6ZuZ0S2n8e+IgkkgirSPN1uHpiOnW7awi4oH6JD4XSSSRzpF6LUUqGertKKKCebxmiySSSA2k3lJ/IaDiV/i1YQwrokgiiVRA2sytN3sHVNnrGTPxuUgiiRT07mYlJOwLhFeFPzTUTRhO3EUSSSQOaaGEULd71hcInye8OJ2NUCSRRGoihYUHT9YpP2rb0GpTWCSRRGoi4W0FavmNt1xn48E3GzFTcJFEEinoOCy0XHtbecK5+GbMJpJIIu0gzV794eodv3LqwaLaLlTxFkkkkUAkqqhQU1WqT0G1S8IuSXqBIokkEocUHrN39+aGpIUFQPEhFkkkkXaRqBkzldbg4wkLWFiumJokkkgiBcksvsYOs/Ze3cJHiNUtkUQSiUN6WrcxDLB7qTneCz6YgoskkkgEEnWE89rercTbJfh44NBPJJFE+mt2t/GGvWP1PiszC+O5NDCRRBKpgIRXICrAPjrzrIFCGfP9F5FEEqmJtPnOxYPnXqxFjeesIookkkgPRgprG14IeyuBhc0EIokk0gOR8NRndi9CbKo0YjdBJJFEaiL1YmYqZaGejFsm9yKJJNLtSLfkSb1GbSgRdhzCEYokkkgNJI8nHyKJ5EEc32gLg7/IDlSeAAAAAElFTkSuQmCC");
	}

	public void CloseWeChatCodeYH()
	{
		weChatCodeHolder.SetActive(false);
	}

	
	/// <summary>
	/// LoadImage resizes the texture to the decoded image, so the 700 by 700 starting size does not
	/// carry over. Invalid Base64 makes Convert.FromBase64String throw a FormatException.
	/// </summary>
	private Texture2D Base64ToTexter2d(string Base64STR)
	{
		Texture2D mTexture2D = new Texture2D(700,700);
		byte[] data = Convert.FromBase64String(Base64STR);
		mTexture2D.LoadImage(data);
		return mTexture2D;
	}
	
} // end of class
