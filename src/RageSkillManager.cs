/// <summary>
/// Plays the all-in rage ("MakeCrazy"); of its show this program holds the rage sound of
/// SoundManager.
/// </summary>
public class RageSkillManager
{
    static RageSkillManager instance;

    public static RageSkillManager GetInstance()
    {
        if (instance == null)
        {
            instance = new RageSkillManager();
        }
        return instance;
    }

    public void PlayRageAllInAnimation()
    {
        SoundManager.getInstance().PlayRageSound();
    }
}
