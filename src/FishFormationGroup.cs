/// <summary>
/// Serializable formation group: candidate fish ids, range and array layouts, a count and spacing.
/// </summary>
[System.Serializable]
public struct FishFormationGroup
{
    public string[] fishIdList;
    public FishFormationGroupRangeType rangeType;
    public FishFormationGroupArrayType arrayType;
    public int fishCount;
    public float fishDistance;
}
