/// <summary>
/// Serializable cross-server login record: user name, password, nickname and platform type.
/// </summary>
[System.Serializable]
public struct CrossServerLoginInfo
{
    public string user_name;
    public string password;
    public string nickname;
    public string plat_type;
}
