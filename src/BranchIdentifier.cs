/// <summary>
/// Sollaren is 0 and the default value. Reordering the members changes stored values.
/// </summary>
public enum BranchIdentifier
{
    Sollaren,
    EvroTix
}
