/// <summary>
/// preRmbCount is an int, so only whole-number ratios to RMB fit.
/// </summary>
[System.Serializable]
public struct CurrencyBranchSetting
{
    /// <summary>
    /// 货币符号
    /// </summary>
    public string unitName;
    /// <summary>
    /// 与人民币的比值
    /// </summary>
    public int preRmbCount;
}
