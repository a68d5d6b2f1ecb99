/// <summary>
/// Indexes of PvpSignUpInfo in the game database; 6 is the timed match whose opening hours the
/// lobby and game scenes show.
/// </summary>
public static class PVPSignUpType
{
    public const int SPECIALTIME = 6;
}
