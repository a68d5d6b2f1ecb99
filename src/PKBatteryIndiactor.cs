/*
 * Drives the child IndicatorItem buttons that pick a gun value. Refresh stores the given value,
 * reloads the items from the list array, orders them by value and selects one. A click on an item
 * either opens a backdrop window for a locked item or applies the item's value when the user's
 * guanvalue covers it.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public delegate void PKBatteryNotEnoughGunValueHandle ();

public class PKBatteryIndiactor : MonoBehaviour
{
    public PKBatteryNotEnoughGunValueHandle mPKBatteryNotEnoughGunValueHandle;

    public GunValueInfo[] list;
    List<IndicatorItem> items;
    HashSet<IndicatorItem> boundItems = new HashSet<IndicatorItem>();
    int guanValue;
	
    void Start()
    {
        SystemMessageManager.GetInstance().EventHandler +=
            delegate(object sender, SystemMessageManager.SytemManagerMessageArgs e) {
            switch (e.type) {


            case SystemMessageType.BatteryGuanValueNotEnough:
                break;
            }
        };
        Init();
    }
	
    void Init()
    {
        
    }

    /// <summary>
    /// Order matters: the items must be reloaded and sorted before DisableActiveItems and
    /// ActiveToggle, which work on the sorted list.
    /// </summary>
    public void Refresh(int guanValue)
    {
        this.guanValue = guanValue;
        InitGunItems();
        DisableActiveItems();
        ActiveToggle();
    }

    void InitGunItems()
    {
        items = transform.GetComponentsInChildren<IndicatorItem>().ToList();
        for(int i=0; i< items.Count; i ++)
        {
            // Items are paired with list by index, so list needs at least as many entries as there
            // are child items.
            GunValueInfo v = list[i];
            IndicatorItem item = items[i];
            item.Refresh(v.bName, v.bCost);
            item.value = v.bCost;
        }

        // Sorts from highest value to lowest; the loop below then moves each item to the front in
        // turn, which leaves the hierarchy lowest first, so values 100, 50, 10 end up ordered 10,
        // 50, 100.
        items.Sort((a,b)=>{
            return b.value-a.value;	
        });

        //解决非1280-720分辨率下 排序无效的问题
        for (int i = 0, n = items.Count; i < n; i++)
        {
            items[i].transform.SetAsFirstSibling();
        }	

        // Listeners are added once per item, so repeated refreshes do not stack handlers.
        items.ForEach(e => {
            if (boundItems.Add(e)) {
                BindToggleEvent(e);
            }
        });
    }

    void DisableActiveItems()
    {
        items.ForEach(e => {
            e.IsSelected = false;
        });
    }

    void ActiveToggle()
    {
        // In the descending list the first match is the highest value not above guanValue: with
        // 100, 50, 10 and guanValue 60 the 50 item is selected, and with guanValue below 10 none
        // is.
        IndicatorItem current = items.Find(e => e.value <= guanValue);
        if (current == null) {
            return;
        }
        current.IsSelected = true;
    }

    void BindToggleEvent(IndicatorItem item)
    {
        item.button.onClick.AddListener(
            () => {
                if (item.status == BetButtonStatus.Lock) {
                    PopupWindowManager.GetInstance().OpenWinSetBatteryBackdrop(item.value, delegate() {
                        ItemData prop = DataMgrGun.GetInstance().GetPropData(27);
                        CellChangeMsgData ccmd = UserItemInfoManager.GetInstance().GetItemDataById(27);
                        // A count of one or more does nothing; otherwise the buy window is tried,
                        // and the reminder shows only when that window does not open.
                        if (ccmd.Count >= 1) {
                        } else {
                            bool isOpen = PopupWindowManager.GetInstance().OpenWinBuyDCYucaowan();
                            if (!isOpen) {
                                ReminderWindowManager.GetInstance().StartAnimation(SystemMessageType.SetBatteryBackdrop);
                            }
                        }
                    });
                } else {
                    // This check uses the user's current guanvalue, not the value passed to
                    // Refresh.
                    if (item.value > UserManager.GetInstance().myselfUserInfo.guanvalue) {
                        ReminderWindowManager.GetInstance().StartAnimation(SystemMessageType.BatteryGuanValueNotEnough);
                    } else {
                        PKDataModelManager.GetInstance().EnableChangeBattery();
                        DataModelManagerTwo.GetInstance().ApplyGunValue(item.value);
                    }
                }
            });
    }

    void PlayFrameAnimation()
    {

    }
}
