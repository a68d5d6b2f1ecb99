/// <summary>
/// The sound settings, handed on to the ones GameCenter keeps.
/// </summary>
public class SoundBgManager
{
    static SoundBgManager instance;

    public static SoundBgManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SoundBgManager();
        }
        return instance;
    }

    public SoundBgConfig mSoundBgConfig = new SoundBgConfig();

    public class SoundBgConfig
    {
        public bool SoundEffectOn { get { return GameCenter.soundEffectOn; } }
    }
}
