/// <summary>
/// Rank periods: Idle is 0, Day 1 and Week 2.
/// </summary>
public enum ExpendRankType
{
    Idle,
    Day,
    Week
}
