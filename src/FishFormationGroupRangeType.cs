/// <summary>
/// Range shapes numbered from SingleLine at 0 through Cruise at 3.
/// </summary>
public enum FishFormationGroupRangeType
{
    SingleLine,
    Circle,
    Cube,
    Cruise,
}
