/*
 * Builds a serializable payment record from an order id and a whole amount, storing total_fee as
 * text at 100 times that amount, e.g. 6 becomes "600".
 */
using System;

[Serializable]
public struct AndroidTransWeChatAuthLocalPayInfo
{
    public string out_trade_no;
    public string body;
    public string total_fee;
    public string sign;
    public string return_url;

    public AndroidTransWeChatAuthLocalPayInfo(string payOrder, int rmb, int type,string signStr = null)
    {
        out_trade_no = payOrder;
        total_fee = (rmb * 100).ToString();
        // Type 1 labels the body with rmb × 16000 coins (金币), and any other type with rmb × 10
        // diamonds (钻石), e.g. 6 gives 60.
        body = type == 1 ? "金币" + (rmb * 16000).ToString() : "钻石" + (rmb * 10).ToString();
        sign = signStr;
        return_url = null;
    }
    public AndroidTransWeChatAuthLocalPayInfo(string payOrder, int rmb,int coin,string url, string signStr)
    {
        out_trade_no = payOrder;
        total_fee = (rmb * 100).ToString();
        body = "金币" + coin.ToString();
        sign = signStr;
        return_url = url;
    }
}
