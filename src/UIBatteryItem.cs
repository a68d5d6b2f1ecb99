/*
 * Shows one battery (weapon skin) entry in the shop: its icon, name, date text and first price,
 * and which of buy, select or the selected tag applies to it. UpdateBatteryItem must run before
 * the buy button is used, because OnUserBuyBattery reads the stored batteryInfo.
 */
using UnityEngine;

public class UIBatteryItem : MonoBehaviour
{
    public GameObject selectTag;
    public UISprite icon;
    public int batteryIndex;

    public UIButton buttonBuy;
    public UIButton buttonSelect;

    public UIItem costItem;

    public UILabel nameLabel;
    public UILabel dataLabel;
    //百倍礼包大标题
    public UILabel prizeTitleLable;
    //百倍礼包折扣标签
    public UILabel pricePromotionLabel;

    private BatteryInfo batteryInfo;

    // Use this for initialization
    void Start()
    {

    }

    public void UpdateBatteryItem()
    {
        // Looks up the display info for this item's batteryIndex and keeps it for
        // OnUserBuyBattery.
        batteryInfo = GameCenter.NowUser.GetBatteryWeaponViewInfo(batteryIndex);
        icon.spriteName = batteryInfo.viewInfo.iconName;
        icon.MakePixelPerfect();

        // Only the first price entry and its first price value are shown; with no price the cost
        // item is hidden.
        if (batteryInfo.buyPrice.Length > 0)
        {
            IdWithCount priceInfo = new IdWithCount();
            WeaponViewShopItemPrice Info = batteryInfo.buyPrice[0];
            priceInfo.id = Info.price_value[0].id;
            priceInfo.count = Info.price_value[0].count;
            costItem.gameObject.SetActive(true);
            prizeTitleLable.text = Info.price_title;
            // The promotion label is optional on the prefab, so it is null-checked.
            if (pricePromotionLabel!=null)
            {
                pricePromotionLabel.text = Info.price_promotion;
            }
            costItem.UpdateItem(priceInfo, false);
        }
        else
        {
            costItem.gameObject.SetActive(false);
        }

        nameLabel.text = batteryInfo.name;
        dataLabel.text = batteryInfo.dateDesc;

        selectTag.SetActive(GameCenter.NowUser.batteryIndex == batteryIndex);
        buttonBuy.gameObject.SetActive(!GameCenter.NowUser.IsHaveBattery(batteryIndex));
        // Select appears only for an owned battery that is not the current one; the selected tag
        // and buy button both hide it.
        buttonSelect.gameObject.SetActive(
            !selectTag.activeSelf && !buttonBuy.gameObject.activeSelf
            );
    }

    public void OnUserBuyBattery()
    {
        // Uses the first price's id, matching the price shown in UpdateBatteryItem.
        GameCenter.onUserBuyBattery(batteryInfo.buyPrice[0].price_id);
    }
    public void OnUserChangeBattery()
    {
        GameCenter.onUserChangeBattery(batteryIndex);
    }

}
