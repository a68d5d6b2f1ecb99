/// <summary>
/// Boss kinds; Dragon is 0, Siren 1 and LiKui 2 by default numbering.
/// </summary>
public enum BossType
{
    Dragon,
    Siren,
    LiKui
}
