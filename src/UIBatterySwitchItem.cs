/*
 * Shows one battery choice in the switch panel, refreshed every frame while active. Clicking opens
 * the battery shop if the battery is locked or equips it if it is owned, then runs the callback
 * set by OnInit.
 */
using UnityEngine;

public class UIBatterySwitchItem : MonoBehaviour
{
    public GameObject selectTag;
    public GameObject lockTag;
    public UISprite icon;
    public int batteryIndex;

    private BatteryInfo batteryInfo;

    /// <summary>
    /// Set through OnInit by UIBatterySwitch; it is invoked without a null check, so OnInit must
    /// run before any click.
    /// </summary>
    public System.Action clickItemAction;

    // Use this for initialization
    void Start()
    {
    }

    public void OnInit(System.Action _action)
    {
        clickItemAction = _action;
    }

    public void UpdateBatteryItem()
    {
        batteryInfo = GameCenter.NowUser.GetBatteryWeaponViewInfo(batteryIndex);

        icon.spriteName = batteryInfo.viewInfo.iconName;
        icon.MakePixelPerfect();
        selectTag.SetActive(GameCenter.NowUser.batteryIndex == batteryIndex);
        // The lock tag marks batteries the user does not own, and the click handler reads it to
        // decide between buying and equipping.
        lockTag.SetActive(!GameCenter.NowUser.IsHaveBattery(batteryIndex));
    }

    void Update()
    {
        // Polling keeps the selected and locked tags current after a battery change or purchase
        // made elsewhere.
        if (gameObject.activeSelf)
        {
            UpdateBatteryItem();
        }
    }
    public void OnUserClickBatterySwitchItem()
    {

        if (lockTag.activeSelf)
        {
            OnUserBuyBattery();
        }
        else
        {
            OnUserChangeBattery();
        }

        clickItemAction();
    }

    public void OnUserBuyBattery()
    {
        GameCenter.WINDOW.OpenBattery();
    }

    public void OnUserChangeBattery()
    {
        GameCenter.onUserChangeBattery(batteryIndex);
    }

}
