/// <summary>
/// The torpedo logo of PK mode.
/// </summary>
public class PKTorpedoLogoDisplayRage : TorpedoLogoDisplayRage
{
}
