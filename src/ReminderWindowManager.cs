/// <summary>
/// Reminds the player of a system message in the alert box's warning; the text is DescDatabase's
/// entry "S_" + the message type, e.g. "S_BatteryLevelIsMax".
/// </summary>
public class ReminderWindowManager
{
    static ReminderWindowManager instance;

    public static ReminderWindowManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ReminderWindowManager();
        }
        return instance;
    }

    public void StartAnimation(SystemMessageType type)
    {
        GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_" + type));
    }
}
