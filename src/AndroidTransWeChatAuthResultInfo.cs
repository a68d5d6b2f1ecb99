/// <summary>
/// Plain data record of a WeChat auth outcome: result code, token, openid and nickname.
/// </summary>
public struct AndroidTransWeChatAuthResultInfo
{
    public int result;
    public string access_token;
    public string openid;
    public string nick_name;
}
