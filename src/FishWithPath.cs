/// <summary>
/// Serializable spawn entry: fish id and size, count bounds, weight, allowed scenes and durations
/// per path.
/// </summary>
[System.Serializable]
public struct FishWithPath
{
    public string fishId;
    public int fishSize;
    public int minCount;
    public int maxCount;
    public int weight;
    public SceneDetailType[] sceneList;

    public PathDurationInfo[] pathList;
}
