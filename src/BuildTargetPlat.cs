/// <summary>
/// Build platforms: Android is 0, IOS 1 and PC 2.
/// </summary>
public enum BuildTargetPlat
{
    Android,
    IOS,
    PC
}
