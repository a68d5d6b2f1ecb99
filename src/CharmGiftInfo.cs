/// <summary>
/// Serializable gift entry: worth, limit count, id and description text.
/// </summary>
[System.Serializable]
public struct CharmGiftInfo
{
    public int worth;
    public int limitNum;
    public string id;
    public string desc;
}
