/// <summary>
/// Serializable pair of icon names used for over-version weapon views and items.
/// </summary>
[System.Serializable]
public struct DefaultUIItem
{
    public string OverVersionWeaponViewIcon;
    public string OverVersionItemIcon;
}
