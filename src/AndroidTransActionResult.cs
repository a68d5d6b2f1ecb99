/// <summary>
/// Plain data record of a transaction outcome: pay order, integer result and error text.
/// </summary>
public struct AndroidTransActionResult
{
    public string payOrder;
    public int result;
    public string errorText;
}
