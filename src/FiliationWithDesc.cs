/// <summary>
/// Serializable pair of a FiliationIdentifier and its description text.
/// </summary>
[System.Serializable]
public struct FiliationWithDesc
{
    public FiliationIdentifier identifier;
    public string desc;
}
