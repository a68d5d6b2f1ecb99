/// <summary>
/// Which wheel the lobby opens; the value indexes UILobby.buttonDailyDials.
/// </summary>
public static class DailyDialType
{
    public const int DailyDial = 0;
    public const int SevenDial = 1;
}
