/// <summary>
/// Serializable daily dial response: status code, error text and prize list.
/// </summary>
[System.Serializable]
public struct DailyDialInfo
{
    public int     status;
    public string  errorText;
    public DailyDialItemInfo[] prizeList;
}
