global using BatteryUpgradeInfoList = WeaponUpgradeInfoes;

/// <summary>
/// The server's settings as the PK battery reads them: the battery upgrade table is GameDatabase's,
/// which the online settings set.
/// </summary>
public class SystemSettingInfoManager
{
    static SystemSettingInfoManager instance;

    public static SystemSettingInfoManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SystemSettingInfoManager();
        }
        return instance;
    }

    public BatteryUpgradeInfoList m_BatteryUpgradeInfoList
    {
        get { return new BatteryUpgradeInfoList { weaponUpgradeInfoList = GameCenter.GD.weaponUpgradeInfoes }; }
    }
}
