/// <summary>
/// Item is 0 and the default. Dust is 4, the last in order.
/// </summary>
public enum FishPoolCatalystPayType
{
    /// <summary>
    /// 需求替代品
    /// </summary>
    Item,
    /// <summary>
    /// 金币
    /// </summary>
    Coin,
    /// <summary>
    /// 钻石
    /// </summary>
    Diamond,
    /// <summary>
    /// 礼券
    /// </summary>
    Coupons,
    /// <summary>
    /// 粉尘
    /// </summary>
    Dust
}
