/// <summary>
/// Serializable wrapper for an array of FishPoolCapacityCost, so Unity can store lists.
/// </summary>
[System.Serializable]
public struct FishPoolCapacityCostList
{
    public FishPoolCapacityCost[] list;
}
