/// <summary>
/// Serializable weapon setting: an id with a minimum and maximum gun value.
/// </summary>
[System.Serializable]
public struct BatteyWeaponSetting
{
    public int minGunValue;
    public int maxGunValue;
    public string weaponId;
}
