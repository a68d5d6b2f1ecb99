/// <summary>
/// Plain data record of a named result: integer status plus an info string.
/// </summary>
public struct AndroidTransResultInfo
{
    public string name;
    public int status;
    public string info;
}
