/// <summary>
/// Applies a chosen gun value as the game's own gun value change does.
/// </summary>
public class DataModelManagerTwo
{
    static DataModelManagerTwo instance;

    public static DataModelManagerTwo GetInstance()
    {
        if (instance == null)
        {
            instance = new DataModelManagerTwo();
        }
        return instance;
    }

    public void ApplyGunValue(int gunValue)
    {
        GameCenter.NowUser.nowGunValue = gunValue;
        GameCenter.UserOnSetGunValue(gunValue);
    }
}
