/// <summary>
/// Both balances are int, so amounts above int.MaxValue cannot be held.
/// </summary>
public struct BankAccountInfo
{
    /// <summary>
    /// 储蓄账户金额
    /// </summary>
    public int score;
    /// <summary>
    /// 保险账户金额，尽在可提取座位费的情况下保险账户减少
    /// </summary>
    public int insurescore;
}
