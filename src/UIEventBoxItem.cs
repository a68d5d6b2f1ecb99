/*
 * Displays one event box with its name, icon and price, and sends the open request for the box it
 * stores.
 */
using UnityEngine;
using System;

public class UIEventBoxItem : MonoBehaviour
{
    public UITexture iconImage;
    public UISprite boxIcon;
    public UILabel nameLabel;
    public UIButton button;
    public UIItem costItem;

    public Action openBoxCallBack;
    EventBoxInfo nowInfo;
    void Start()
    {

    }

    public void UpdateEventBoxItem(EventBoxInfo info)
    {
        nowInfo = info;
        // A remote icon is loaded only when custom_icon is 1; otherwise iconImage is left as it
        // was.
        if (info.custom_icon == 1)
        {
            AsyncImageDownload.Instance.SetAsyncImage(info.adderess, iconImage);
        }
        boxIcon.spriteName = info.icon;
        nameLabel.text = info.name;
        costItem.UpdateItem(info.price, false);
    }

    public void onActionOpenBox()
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.InterfaceForEventBox.onActionOpenBox(nowInfo.id);
        // This runs right after the request is sent, not when the server answers, so
        // openBoxCallBack must already be assigned.
        openBoxCallBack();
    }

    public EventBoxInfo GetNowInfo()
    {
        return nowInfo;
    }
}
