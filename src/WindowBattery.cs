/*
 * Shows the battery slots and, for a selected battery, a detail view of its weapon skins. Clicking
 * the icon of a battery whose select tag is active requests the skin market. UpdateBatteryState
 * then refreshes the slots and, in skin view, rebuilds the skin list and opens the detail of the
 * equipped skin. UpdateDetail picks one of four states for nowItem: out of version, equipped,
 * active but unequipped, or purchasable. The storage toggles record a price option in
 * nowSelectStorageIndex, which OnBuy sends. CheckSkinSelect, SelectDate, OnEquip and OnBuy all
 * read nowItem.
 */
using UnityEngine;

public class WindowBattery : MonoBehaviour {

    public UIBatteryItem[] items;
    public GameObject selectHolder, detailHolder;
    public UILabel nameLabel, coinLabel, diamondLabel, couponsLabel, descLabel, dateLabel;
    public GameObject selectEffect;
    public UISprite icon;
    public UIStorageItem[] storages;
    public UIGrid storageGrid;
    public UIButton buttonEquip;
    public UIButton buttonBuy;
    public UILabel buttonBuyLabel;
    public UIItem[] buyItems;
    public UIGrid buyItemGrid;
    public UILabel buyInfoLabel;
    public UILabel infoLabel;
    public UIWeaponSkinItem[] skins;
    public UIScrollView scrollView;
    public WeaponSkinItemManager manager;
    /// <summary>
    /// Skin currently shown in the detail view; set by UpdateDetail.
    /// </summary>
    public WeaponViewShopItem nowItem;

    /// <summary>
    /// True from a battery click until CloseDetail; only then does UpdateBatteryState rebuild the
    /// skin list.
    /// </summary>
    private bool isSkinView=false;
    private int nowSelectBatteryIndex = 0;
    private int nowSelectStorageIndex = 0;
	// Use this for initialization
	void Start ()
    {
        // Clicks are taken on each battery's icon object, so ShowBatteryInfo searches upward for
        // the owning UIBatteryItem.
        foreach (UIBatteryItem item in items)
        {
            UIEventListener.Get(item.icon.gameObject).onClick = ShowBatteryInfo;
        }
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateBatteryState()
    {
        UpdateBattery();
        if (isSkinView)
        {
            WeaponViewShopItem[] skins = GameCenter.GetWeaponViewShopMarket(nowSelectBatteryIndex);
            UpdateSkins(skins);
            // The detail is only refreshed when some skin is equipped; otherwise the previous
            // detail stays.
            foreach (WeaponViewShopItem ws in skins)
            {
                if (ws.isEquiped)
                {
                    UpdateDetail(ws);
                    break;
                }
            }
        }
    }

    public void ShowBatteryInfo(GameObject  go)
    {
        // Skin browsing is disabled on the Sollaren branch.
        if (GameCenter.IsNowBranch(BranchIdentifier.Sollaren))
        {
            return;
        }
        UIBatteryItem item = go.GetComponentInParent<UIBatteryItem>();
        // Only a battery whose select tag is showing opens its skins.
        if (item.selectTag.activeSelf)
        {
            GameCenter.WINDOW.LoadingStart();
            isSkinView = true;
            nowSelectBatteryIndex = item.batteryIndex;
            GameCenter.onUserRequstWeaponViewMarket();
        }
    }
    
    public void UpdateBattery()
    {
        foreach (UIBatteryItem item in items)
        {
            item.UpdateBatteryItem();
        }
    }

    public void UpdateDetail(WeaponViewShopItem item)
    {
        GameCenter.WINDOW.LoadingEnd();
        selectHolder.SetActive(false);
        detailHolder.SetActive(true);
        nowItem = item;
        nameLabel.text = item.viewInfo.name;
        coinLabel.text = GameCenter.NowUser.coin.ToString ();
        diamondLabel.text = GameCenter.NowUser.diamond.ToString();
        couponsLabel.text = GameCenter.NowUser.coupons.ToString();
        icon.spriteName = item.viewInfo.iconName;
        icon.MakePixelPerfect();
        descLabel.text = item.viewInfo.desc;
        infoLabel.text = item.skin_info;
        buyInfoLabel.gameObject.SetActive(false);
        // Out-of-version skins show no date and no equip, buy, storage or price controls.
        if (item.isOverVersion)
        {
            dateLabel.text = string.Empty;
            buttonEquip.gameObject.SetActive(false);
            buttonBuy.gameObject.SetActive(false);
            selectEffect.SetActive(false);
            storageGrid.gameObject.SetActive(false);
            buyItemGrid.gameObject.SetActive(false);
        }
        else
        {
            dateLabel.text = item.isPermanent ? GameCenter.DD.GetText("S_WeaponViewIsPermanent") : GameCenter.DD.GetText("R_WeapnViewExpireDate", item.exprieDate);
            if (item.isEquiped)
            {//如果是已经装备，那么显示请空

                buttonEquip.gameObject.SetActive(false);
                buttonBuy.gameObject.SetActive(false);
                selectEffect.SetActive(true);
                storageGrid.gameObject.SetActive(false);
                buyItemGrid.gameObject.SetActive(false);
            }
            else
            {
                selectEffect.SetActive(false);
                if (item.isActive)
                {//如果是没有装备，但是已经激活，那么显示贮藏库
                    buttonEquip.gameObject.SetActive(true);
                    storageGrid.gameObject.SetActive(false);
                    buyItemGrid.gameObject.SetActive(false);
                    buttonBuy.gameObject.SetActive(false);
                }
                else
                {//购买栏目
                    dateLabel.text = string.Empty;
                    buttonEquip.gameObject.SetActive(false);
                    buttonBuy.gameObject.SetActive(true);
                    storageGrid.gameObject.SetActive(true);
                    // Writing true to a toggle that is already on does not change it, so that case
                    // runs the first price option directly.
                    if (storages[0].toggle.value)
                    {
                        nowSelectStorageIndex = 0;
                        SelectDate(0);
                    }
                    else
                    {
                        storages[0].toggle.value = true;
                    }
                    // One storage toggle per price option. Toggles beyond the option count are
                    // hidden, and stored counts above zero are shown on their toggle. storageCount
                    // is read at each option index.
                    for (int i = 0; i < storages.Length; i++)
                    {
                        if (i < item.skin_price.Length)
                        {
                            storages[i].gameObject.SetActive(true);
                            storages[i].titleLabel.text = item.skin_price[i].price_title;
                            if (item.storageCount[i] > 0)
                            {
                                storages[i].SetCountActive(true);
                                storages[i].SetCount(item.storageCount[i].ToString());
                            }
                            else
                            {
                                storages[i].SetCountActive(false);
                            }
                        }
                        else
                        {
                            storages[i].gameObject.SetActive(false);
                        }
                    }
                    storageGrid.enabled = true;
                }
            }
        }
        CheckSkinSelect();
    }


    public void UpdateSkins(WeaponViewShopItem[] marketItems)
    {
        // More than nine skins go through the scrolling manager. Nine or fewer are placed by hand
        // in fixed cells with scrolling off.
        if (marketItems.Length > 9)
        {
            manager.SetRequestInfos(marketItems);
            manager.enabled = true;
            scrollView.enabled = true;
            manager.RefreshAllChildren (false);
        }
        else
        {
            scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            scrollView.transform.localPosition = new Vector3(417, 0, 0);
            manager.enabled = false;
            scrollView.enabled = false;
            for (int i = 0; i < skins.Length; i++)
            {
                // Three columns 230 apart and one row per three cells. Cell 4 sits at x 230 and y
                // minus one itemSize.
                skins[i].transform.localPosition = new Vector3(i % 3 * 230, -i / 3 * manager.itemSize, 0);
                skins[i].nowIndex = -i;
                if (i < marketItems.Length)
                {
                    skins[i].gameObject.SetActive(true);
                    WeaponViewShopItem item = marketItems[i];
                    skins[i].UpdateWeaponSkin(item);
                }
                else
                {
                    skins[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Marks each skin cell whose skin_id matches the detail's skin.
    /// </summary>
    public void CheckSkinSelect()
    {
        foreach (UIWeaponSkinItem skin in skins)
        {
            skin.selectTag.SetActive(nowItem.skin_id == skin.nowItem.skin_id);
        }
    }


    public void SelectDate(int index)
    {
        if (nowItem.isActive)
        {
            buyItemGrid.gameObject.SetActive(false);
            buyInfoLabel.gameObject.SetActive(false);
        }
        else
        {
            // A stored copy at this option turns the button into activation instead of purchase.
            buttonBuyLabel.text = nowItem.storageCount[index] > 0 ? "激活" : "购买";
            if (nowItem.storageCount[index] > 0)    //如果已经存有此枪械了
            {
                buyItemGrid.gameObject.SetActive(false);
                buyInfoLabel.gameObject.SetActive(true);
                buyInfoLabel.text = GameCenter.DD.GetText("S_UserWeaponViewItemActive");
            }
            else if(nowItem.skin_price[index].price_value.Length>0)     //如果是可以购买的枪械皮肤
            {
                buyItemGrid.gameObject.SetActive(true);
                buyInfoLabel.gameObject.SetActive(false);
                // Shows one cost entry per price value, up to the number of buyItems slots.
                for (int i = 0; i < buyItems.Length; i++)
                {
                    if (i < nowItem.skin_price[index].price_value.Length)
                    {
                        buyItems[i].gameObject.SetActive(true);
                        buyItems[i].UpdateItem(nowItem.skin_price[index].price_value[i], false);
                    }
                    else
                    {
                        buyItems[i].gameObject.SetActive(false);
                    }
                }
                buyItemGrid.enabled = true;
            }
            else  //如果是不能购买的枪械皮肤
            {
                buyItemGrid.gameObject.SetActive(false);
                buyInfoLabel.gameObject.SetActive(true);
                buyInfoLabel.text = GameCenter.DD.GetText("S_CannotBuyOneWeaponView");
            }
        }
    }

    /// <summary>
    /// Toggles also notify when they switch off, so each handler only acts when its own toggle is
    /// on.
    /// </summary>
    public void SelectData1()
    {
        if (storages[0].toggle.value)
        {
            nowSelectStorageIndex = 0;
            SelectDate(0);
        }
    }
    public void SelectData2()
    {
        if (storages[1].toggle.value)
        {
            nowSelectStorageIndex = 1;
            SelectDate(1);
        }
    }
    public void SelectData3()
    {
        if (storages[2].toggle.value)
        {
            nowSelectStorageIndex = 2;
            SelectDate(2);
        }
    }


    public void OnEquip()
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.onUserSetWeaponView(nowItem.viewInfo.id);
    }

    public void OnBuy()
    {
        GameCenter.WINDOW.LoadingStart();
        // Buys the price option last chosen through the storage toggles.
        GameCenter.onUserBuyWeaponView(nowItem.skin_price[nowSelectStorageIndex].price_id);
    }

    public void CloseDetail()
    {
        detailHolder.SetActive(false);
        selectHolder.SetActive(true);
        // Leaving skin view stops UpdateBatteryState from rebuilding the skin list.
        isSkinView = false;
    }
}
