/// <summary>
/// Plain data record of an action's name, parameter string and goods id.
/// </summary>
public struct AndroidTransActionInfo
{
    public string name;
    public string param;
    public string goodsId;
}
