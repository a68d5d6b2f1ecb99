/// <summary>
/// Serializable dial prize entry: id, item name and integer count.
/// </summary>
[System.Serializable]
public struct DialItemInfo
{
    public string id;
    public string itemName;
    public int    count;
}
