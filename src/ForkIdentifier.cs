/// <summary>
/// Values are implicit, with OriginalVersion at 0 and each member counting up. Inserting one shifts
/// every later stored value.
/// </summary>
[System.Serializable]
public enum ForkIdentifier
{
    /// <summary>
    /// 原版
    /// </summary>
    OriginalVersion,
    /// <summary>
    /// 百度渠道版
    /// </summary>
    BaiduVersion,
    /// <summary>
    /// QQ渠道版
    /// </summary>
    QQVersion,
    /// <summary>
    /// 360帐户渠道版
    /// </summary>
    U360Version,
    /// <summary>
    /// 小米渠道版
    /// </summary>
    XiaoMiVersion,
    /// <summary>
    /// 阿里游戏渠道版
    /// </summary>
    AliGameVersion,
    /// <summary>
    /// 联想渠道版
    /// </summary>
    LenovoVersion,
    /// <summary>
    /// 华为渠道版
    /// </summary>
    HuaWeiVersion,
    /// <summary>
    /// Oppo渠道版
    /// </summary>
    OppoVersion,    
    /// <summary>
    /// Vivo渠道版
    /// </summary>
    VivoVersion,
    /// <summary>
    /// 酷派渠道版
    /// </summary>
    CoolpadVersion,
    /// <summary>
    /// 魅族渠道版
    /// </summary>
    MeizuVersion,
    /// <summary>
    /// 钱包钱包渠道版
    /// </summary>
    QianbaoVersion,
    /// <summary>
    /// 阿里平台市场
    /// </summary>
    AliPlatformVersion,
    /// <summary>
    /// 三星市场
    /// </summary>
    SamsungVersion,
    /// <summary>
    /// These three have no summary. They take 15, 16 and 17, after SamsungVersion at 14.
    /// </summary>
    VivoMJVersion,
    OppoMJVersion,
    HuaweiMJVersion,
}
