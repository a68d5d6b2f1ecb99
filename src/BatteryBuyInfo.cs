/// <summary>
/// Serializable shop entry for one battery: style index, name, data and price array.
/// </summary>
[System.Serializable]
public struct BatteryBuyInfo
{
    public int battery_index;               // 炮台款式
    public string battery_name;
    public string battery_data;             // 炮台修饰
    public WeaponViewShopItemPrice[] battery_price;
}
