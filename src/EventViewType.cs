/// <summary>
/// Idle is 0, so a default-initialized view type reads as Idle.
/// </summary>
public enum EventViewType
{
    /// <summary>
    /// 初始
    /// </summary>
    Idle,
    /// <summary>
    /// 活动
    /// </summary>
    Event,
    /// <summary>
    /// 公告
    /// </summary>
    Notic,
    /// <summary>
    /// 财神榜
    /// </summary>
    ExpendRank,
    Default = Event,
}
