/// <summary>
/// Keys of the locally stored third-party auth (StorageUserAuth). The auth is stored under its
/// login type, so these are the SollaRen QQ and Weibo login types as ints.
/// </summary>
public static class AuthPlatType
{
    public const int QQ = (int)LoginPlatType.SollaRenQQ;
    public const int Weibo = (int)LoginPlatType.SollaRenWeibo;
}
