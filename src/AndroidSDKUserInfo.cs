/// <summary>
/// Plain data record for an Android SDK user: id, name, level, creation time and IP.
/// </summary>
public struct AndroidSDKUserInfo
{
    public string userId;
    public string userName;
    public int level;
    public string creatTime;
    public string ip;
}
