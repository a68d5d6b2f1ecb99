/// <summary>
/// Payment channels numbered from Direct at 0 through Baidu at 5.
/// </summary>
public enum ChargePlatType
{
    Direct,
    WeChat,
    Ali,
    IOS,
    PCCOin,
    Baidu
}
