/// <summary>
/// longPressSwitch: the player's switch for firing on a long press, under which a touch-down is
/// not a tap. No setting of this program turns it on.
/// </summary>
public static class UnityTips
{
    public static bool longPressSwitch;

    public static bool IsOnLongPressSwitch()
    {
        return longPressSwitch;
    }
}
