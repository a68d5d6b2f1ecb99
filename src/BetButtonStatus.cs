/// <summary>
/// Using: the button can be used; Lock: it must be unlocked first.
/// </summary>
public enum BetButtonStatus
{
    Using,
    Lock,
}
