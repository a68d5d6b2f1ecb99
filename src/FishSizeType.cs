/// <summary>
/// Small is 0 and Large is 2, following declaration order.
/// </summary>
public enum FishSizeType
{
    /// <summary>
    /// 小型鱼
    /// </summary>
    Small,
    /// <summary>
    /// 中型鱼
    /// </summary>
    Middle,
    /// <summary>
    /// 大型鱼
    /// </summary>
    Large
}
