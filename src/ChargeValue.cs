/// <summary>
/// The recharge tier that a ChargeValueBranchSetting prices; the code names no tier.
/// </summary>
public enum ChargeValue
{
}
