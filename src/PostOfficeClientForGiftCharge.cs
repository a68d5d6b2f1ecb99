/*
 * Requests recharge gift packages when the component starts and keeps giftList in step with the
 * reply. By status, it either parses the package list and shows the gift-charge window, or empties
 * the list and hides the window.
 */
using UnityEngine;
using System.Collections;

public class PostOfficeClientForGiftCharge : PostOfficeClient
{

    private PostOffice POST;
    public GiftPackageInfo[] giftList;
    private UIGiftChargeControl giftChargeControl;

    // Use this for initialization
    void Start()
    {
        giftChargeControl = GetComponent<UIGiftChargeControl>();
        POST = GameCenter.POST;
        POST.RegistPostOfficeClient("recharge_package_info", this);
        POST.MsgOut(NetMessageType.RechargePackage);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void onMessage(string typeId, Hashtable msg)
    {
        switch (typeId)
        {
            case "recharge_package_info":
                onMsgRechargePackageInfo(msg);
                break;
        }
    }

    private void onMsgRechargePackageInfo(Hashtable msg)
    {
        int status = int.Parse(getHashtableValue(msg, "status", "1"));
        status = -100;
        if (status == 0)
        {
            string packageInfoListStr = getHashtableValue(msg, "recharge_package_list", null);
            // JsonUtility cannot read a top-level JSON array, so the array is wrapped as the list
            // field of an object.
            packageInfoListStr = "{\"list\":" + packageInfoListStr + "}";
            giftList = JsonUtility.FromJson<GiftPackageInfoList>(packageInfoListStr).list;
            GameCenter.WINDOW.ShowGiftCharge();
        }
        else
        {
            giftList = new GiftPackageInfo[0];
            GameCenter.WINDOW.HideGiftCharge();
        }
        // Runs after either branch, so the control always redraws from the current giftList.
        giftChargeControl.UpdateGiftCharge();
    }
}
