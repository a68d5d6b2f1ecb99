/// <summary>
/// The normal-mode play state. Rage is the player's rage fire (GameCenter.NowFireStatus), and it is
/// cancelled as the skill bar cancels it. Aiming locks the gun value change, a shot unlocks it.
/// </summary>
public class NGDataModelManager
{
    static NGDataModelManager instance;

    public static NGDataModelManager GetInstance()
    {
        if (instance == null)
        {
            instance = new NGDataModelManager();
        }
        return instance;
    }

    /// <summary>
    /// A battery rage skill is being started; nothing in this program starts one.
    /// </summary>
    public bool isBatteryRageSkillActiving;

    public bool isAbleChangeBattery = true;

    public bool RageActive { get { return GameCenter.NowFireStatus.isRageFire; } }

    public bool isBatteryRageFire { get { return GameCenter.NowFireStatus.isRageFire; } }

    public void CancleRage()
    {
        GameCenter.SKILL.onSkillClicked(null, SkillType.Rage, SkillStatus.OnSelected);
    }

    public void EnableChangeBattery()
    {
        isAbleChangeBattery = true;
    }

    public void DisableChangeBattery()
    {
        isAbleChangeBattery = false;
    }
}
