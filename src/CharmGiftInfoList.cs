/// <summary>
/// Serializable wrapper for an array of CharmGiftInfo, so Unity can store lists.
/// </summary>
[System.Serializable]
public struct CharmGiftInfoList
{
    public CharmGiftInfo[] list;
}
