/// <summary>
/// Plain data record pairing an integer message type with its text.
/// </summary>
public struct AndroidTransMessage
{
    public int type;
    public string message;
}
