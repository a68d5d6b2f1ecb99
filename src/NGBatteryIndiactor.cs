/// <summary>
/// The normal-mode gun value indicator; it works as the PK one.
/// </summary>
public class NGBatteryIndiactor : PKBatteryIndiactor
{
}
