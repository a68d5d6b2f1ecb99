/*
 * Holds the battery upgrade settings and tears down its info panel. Start runs Init, which caches
 * the upgrade list from SystemSettingInfoManager before the other setup steps, and Destory closes
 * PKBatteryInfoPanelView's UI.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate bool PKBatteryOnChangeGunValueDelegate (bool isPlus, out int newGunValue);

public class PKBatteryControl : MonoBehaviour
{

    public PKBatteryOnChangeGunValueDelegate mOnChangeGunValueCallBack;

    private BatteryUpgradeInfoList mBatteryUpgradeInfoList;

    private int carefully;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    private void Init()
    {
        InitBatteryUpgradeSetting();
        InitComponents();
        InitButtonClick();
        InitGunValue();
    }

    void InitBatteryUpgradeSetting()
    {
        BatteryUpgradeInfoList list = SystemSettingInfoManager.GetInstance()
            .m_BatteryUpgradeInfoList;
        mBatteryUpgradeInfoList = list;
    }



    private void InitComponents()
    {
    }

    void InitButtonClick()
    {
    }

    void InitGunValue()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Destory()
    {
        PKBatteryInfoPanelView.DestroyUI();
    }
}
