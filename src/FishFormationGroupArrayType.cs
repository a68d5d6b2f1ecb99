/// <summary>
/// Array layouts numbered from Single at 0 through CenterAlternate at 3.
/// </summary>
public enum FishFormationGroupArrayType
{
    Single,
    Alternate,
    Ordered,
    CenterAlternate,
}
