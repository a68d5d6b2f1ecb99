/*
 * Runs the WeChat official-account binding popup. Opening it asks GameCenter for the binding
 * state, and ResultForUserBindWeChat replaces the loading view with the bound or unbound view. The
 * unbound view shows a code that StartWeChatBind copies before opening WeChat, while the
 * find-account and authorization popups only show and hide.
 */
using UnityEngine;

public class UIWeChatAuthorControl : MonoBehaviour
{
    public GameObject weChatOfficialAccountHolder;
    public UILabel weChatBindCodeLabel;
    public GameObject weChatNotBindHolder;
    public GameObject weChatIsBindHolder;
    public GameObject weChatFindAccountHolder;
    public GameObject weChatBindLoading;
    public GameObject weChatAuthorizationHolder;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OpenWeChatOfficialAccount()
    {
        weChatOfficialAccountHolder.SetActive(true);
        GameCenter.onUserBindWechat();
    }

    public void CloseWeChatOfficialAccount()
    {
        // Returns to the loading view with both result views hidden, so the next open shows
        // loading until a new result arrives.
        weChatIsBindHolder.SetActive(false);
        weChatNotBindHolder.SetActive(false);
        weChatBindLoading.SetActive(true);
        weChatOfficialAccountHolder.SetActive(false);
    }

    public void ResultForUserBindWeChat(string res)
    {
        weChatBindLoading.SetActive(false);
        // "0" means already bound; any other string is taken as the bind code and displayed.
        if (res == "0")
        {
            weChatIsBindHolder.SetActive(true);
        }
        else
        {
            weChatNotBindHolder.SetActive(true);
            weChatBindCodeLabel.text = res;
        }
    }

    public void StartWeChatBind()
    {
        UniClipboard.SetText(weChatBindCodeLabel.text);
        GameCenter.onUserOpenWechat();
    }

    public void OpenWeChatFindAccount()
    {
        weChatFindAccountHolder.SetActive(true);
    }

    public void CloseWeChatFindAccout()
    {
        weChatFindAccountHolder.SetActive(false);
    }

    public void OpenWeChatAuthorization()
    {
        weChatAuthorizationHolder.SetActive(true);
    }

    public void CloseWeChatAuthorization()
    {
        weChatAuthorizationHolder.SetActive(false);
    }

    public void StartWeChatAuthor()
    {
        GameCenter.onUserOpenWechat();
    }

}
