/// <summary>
/// Serializable wrapper for an array of FishPoolCatalystInfo, so Unity can store lists.
/// </summary>
[System.Serializable]
public struct FishPoolCatalystInfoList
{
    public FishPoolCatalystInfo[] list;
}
