/*
 * Displays one weapon skin cell in a scrolling list; WeaponSkinItemManager calls UpdateItem with
 * the entry that matches the cell's position.
 */
using UnityEngine;

public class UIWeaponSkinItem : MonoBehaviour
{
    public int batteryIndex;
    public int skinIndex;

    public GameObject holder;
    public UISprite icon;
    public GameObject selectTag;
    public GameObject equiped;
    public GameObject canBuy;
    public GameObject isActive;

    public int nowIndex;
    public WeaponViewShopItem nowItem;

    void Start()
    {

    }


    public void UpdateItem(GameObject go, int index, int realIndex, WeaponViewShopItem info)
    {
        nowIndex = realIndex;
        nowItem = info;
        UpdateWeaponSkin(info);
    }


    public void UpdateWeaponSkin(WeaponViewShopItem item)
    {
        nowItem = item;
        icon.spriteName = item.viewInfo.iconName;
        icon.MakePixelPerfect();
        // At most one badge shows, by priority: equipped first, then active, then can-buy.
        equiped.SetActive(item.isEquiped);
        isActive.SetActive(item.isActive && !item.isEquiped);
        canBuy.SetActive(item.isCanActive && !item.isEquiped && !item.isActive);
    }
}
