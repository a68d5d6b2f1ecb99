/// <summary>
/// Serializable pair of an integer capacity and its integer cost.
/// </summary>
[System.Serializable]
public struct FishPoolCapacityCost
{
    public int capacity;
    public int cost;
}
