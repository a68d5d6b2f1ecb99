/// <summary>
/// Serializable pair of a BranchIdentifier and its description text for editor lists.
/// </summary>
[System.Serializable]
public struct BranchWithDesc
{
    public BranchIdentifier identifier;
    public string desc;
}
