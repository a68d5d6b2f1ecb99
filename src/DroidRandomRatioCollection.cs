/// <summary>
/// Serializable pair of float ratios for locking and for adding fish to a lock list.
/// </summary>
[System.Serializable]
public struct DroidRandomRatioCollection
{
    public float RatioForLock;
    public float RatioForPutMyHeadFishInLockList;
}
