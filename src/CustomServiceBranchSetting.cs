/// <summary>
/// All five fields are plain strings. No format is checked for phone or QQ.
/// </summary>
[System.Serializable]
public struct CustomServiceBranchSetting
{
    /// <summary>
    /// 官网链接
    /// </summary>
    public string webSite;
    /// <summary>
    /// 客户电话
    /// </summary>
    public string phone400;
    /// <summary>
    /// QQ号
    /// </summary>
    public string qqNumber;
    /// <summary>
    /// 版权保护
    /// </summary>
    public string copyright;
    /// <summary>
    /// 公司名称
    /// </summary>
    public string companyName;
}
