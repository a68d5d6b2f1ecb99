/// <summary>
/// Two flags that say whether the diamond and rage effects are on.
/// </summary>
public struct BatteryForceEffectInfo
{
    public bool isDiamondOn;
    public bool isRageOn;
}
