/// <summary>
/// Serializable record of order fields, all held as strings, including the timestamp and the
/// signature.
/// </summary>
[System.Serializable]
public struct AndroidTransOrderInfo
{
    public string out_trade_no;
    public string appid;
    public string partnerid;
    public string prepayid;
    public string package;
    public string noncestr;
    public string timestamp;
    public string sign;
}
