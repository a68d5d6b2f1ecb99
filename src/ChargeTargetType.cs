/// <summary>
/// What a charge buys: Coin is 0 and Diamond is 1.
/// </summary>
public enum ChargeTargetType
{
    Coin,
    Diamond    
}
