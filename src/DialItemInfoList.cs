/// <summary>
/// Serializable wrapper for an array of DialItemInfo, so Unity can store lists.
/// </summary>
[System.Serializable]
public struct DialItemInfoList
{
    public DialItemInfo[] list;
}
