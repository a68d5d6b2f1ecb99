/// <summary>
/// Serializable pair of a ForkIdentifier and its description text.
/// </summary>
[System.Serializable]
public struct ForkWithDesc
{
    public ForkIdentifier identifier;
    public string desc;
}
