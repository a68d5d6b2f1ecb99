/// <summary>
/// Result codes of a payment (Android bridge or pay-check reply). Constants, not an enum, because
/// the results arrive as plain ints and are switched on directly; 0 is success, as the pay-check
/// server answers it.
/// </summary>
public static class ActionResult
{
    public const int Succeess = 0;
    public const int Fail = 1;
    public const int Cancel = 2;
    public const int Inprogress = 3;
    public const int CannotStart = 4;
    public const int Webfinish = 5;
    public const int UnKnowResult = 6;
    public const int SendToServerError = -1;
}
