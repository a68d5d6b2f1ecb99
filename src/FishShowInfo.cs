/// <summary>
/// Serializable display data per fish id: coin count, coin size and score size.
/// </summary>
[System.Serializable]
public struct FishShowInfo
{
    public string id;
    public int coinCount;
    public float coinSize;
    public float scoreSize;
}
