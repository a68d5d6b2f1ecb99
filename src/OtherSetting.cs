/// <summary>
/// isAuthFire: the next touch between the fire and turn lines fires instead of turning.
/// </summary>
[System.Serializable]
public class OtherSetting
{
    public bool isAuthFire;
}
