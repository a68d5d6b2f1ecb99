/// <summary>
/// The PK-mode play state: whether the gun value may be changed.
/// </summary>
public class PKDataModelManager
{
    static PKDataModelManager instance;

    public static PKDataModelManager GetInstance()
    {
        if (instance == null)
        {
            instance = new PKDataModelManager();
        }
        return instance;
    }

    public bool isAbleChangeBattery = true;

    public void EnableChangeBattery()
    {
        isAbleChangeBattery = true;
    }
}
