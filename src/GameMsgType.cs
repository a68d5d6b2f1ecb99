using UnityEngine;

/// <summary>
/// Serializable so it appears in the Inspector through the test fields. Defaults describe a system
/// banker.
/// </summary>
[System.Serializable]
public class SmallGameSharkBankerStatus
{
    /// <summary>
    /// 是否是系统庄
    /// </summary>
    public bool isSystem = true;
    /// <summary>
    /// 庄家的名字
    /// </summary>
    public string name = string.Empty;
    /// <summary>
    /// 庄家的唯一Id
    /// </summary>
    public string id = string.Empty;
    /// <summary>
    /// 庄家的电池金额数
    /// </summary>
    public string pool = "0";
    /// <summary>
    /// 庄家的次数
    /// </summary>
    public int count = 0;
}
/// <summary>
/// Filled by JsonUtility from shark_open data; missing fields stay null or 0.
/// </summary>
[System.Serializable]
public class SmallGameSharkResult
{
    /// <summary>
    /// 出了那些一般普通牌
    /// </summary>
    public string openCommonItem;
    /// <summary>
    /// 出了那些一般鲨鱼牌
    /// </summary>
    public string openSharkItem;
    /// <summary>
    /// 出了哪些一般大小牌
    /// </summary>
    public string openSizeItem;
    /// <summary>
    /// 当前奖池金币数
    /// </summary>
    public int cjPrizeValue;
}
/// <summary>
/// Filled by JsonUtility from shark_prize data; absent prize parts read as 0.
/// </summary>
[System.Serializable]
public class SmallGameSharkPrize
{
    /// <summary>
    /// 普通奖金
    /// </summary>
    public int commonPrize;
    /// <summary>
    /// 鲨鱼奖金
    /// </summary>
    public int sharkPrize;
    /// <summary>
    /// 大小奖金
    /// </summary>
    public int sizePrize;
    /// <summary>
    /// 奖池奖金
    /// </summary>
    public int cjPrize;
}
