/// <summary>
/// Four formation directions: ToTop 0, ToBottom 1, ToLeft 2, ToRight 3.
/// </summary>
public enum FishFormationGroupDirection 
{
    ToTop,
    ToBottom,
    ToLeft,
    ToRight,
}
