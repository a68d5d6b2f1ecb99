/// <summary>
/// Serializable pair mapping a ChargeValue to its integer RMB amount.
/// </summary>
[System.Serializable]
public struct ChargeValueBranchSetting
{
    public ChargeValue type;
    public int rmbValue;
}
