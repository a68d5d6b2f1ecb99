/// <summary>
/// Holds one payment request's account, order id, whole-number amount, currency and pay type, each
/// set in turn by the single constructor.
/// </summary>
public struct AndroidTDPayInfo//支付信息结构
{
    public string account;//ID
    public string orderid;//商户用于标记订单的唯一号，如果不传，则由td平台生成，
    public int amount;//amount表示订单金额，当传amount为大于0的数字时使用传入金额，当没有传amount或者得不到amount或者传入0时，以后台设置为准，若后台也未设置，则使用默认值0.1
    public string currency;//amount货币币种
    public string payType;//支付方式，wxoffline为微信扫码,alipay_direct为支付宝扫码

    public AndroidTDPayInfo(string id, string order, int money, string curr, string type)
    {
        account=id;
        orderid=order;
        amount=money;
        currency=curr;
        payType=type;
    }
}
