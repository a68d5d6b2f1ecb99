/*
 * Pops up a row of battery choices with a scale animation and closes when any item is clicked,
 * because Start gives each item CloseBatterySwitch as its click callback. It also sends equip and
 * buy requests for the skin held in nowItem.
 */
using UnityEngine;

public class UIBatterySwitch : MonoBehaviour
{
    public GameObject holder;

    public UIBatterySwitchItem[] items;
    public WeaponViewShopItem nowItem;

    private int nowSelectBatteryIndex;
    private int nowSelectStorageIndex;

    // Use this for initialization
    void Start()
    {
        // Each item calls the callback after its own action, so a click both acts and closes the
        // panel.
        foreach (UIBatterySwitchItem item in items)
        {
            item.OnInit(CloseBatterySwitch);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ShowBatterySwitch()
    {
        holder.SetActive(true);
        foreach (UIBatterySwitchItem item in items)
        {
            item.gameObject.SetActive(true);
            // Scale is reset first so iTween.ScaleFrom, which animates from the given scale back
            // to the current one, always ends at full size even when reopened mid-animation.
            item.transform.localScale = Vector3.one;
            // Each item grows from a tenth of its size over 0.3 seconds with an overshoot ease.
            iTween.ScaleFrom(item.gameObject, iTween.Hash("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        }
    }

    public void CloseBatterySwitch()
    {
        holder.SetActive(false);
    }

    public void OnEquip(GameObject go)
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.onUserSetWeaponView(nowItem.viewInfo.id);
    }

    public void OnBuy()
    {
        GameCenter.WINDOW.LoadingStart();
        // nowSelectStorageIndex picks which skin_price entry is bought.
        GameCenter.onUserBuyWeaponView(nowItem.skin_price[nowSelectStorageIndex].price_id);
    }
}
