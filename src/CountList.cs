/// <summary>
/// Serializable wrapper holding one int array so Unity can serialize it.
/// </summary>
[System.Serializable]
public struct CountList
{
    // 索引将做为炮弹数
    public int[] list;
}
