/// <summary>
/// Serializable wrapper for an array of BatteryBuyInfo, so Unity can store lists.
/// </summary>
[System.Serializable]
public struct BatteryBuyInfoList
{
    public BatteryBuyInfo[] list;
}
