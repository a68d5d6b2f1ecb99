/*
 * Lobby component for the event box. On Start, if the branch setting shows event boxes, it uses
 * the status already cached in GameCenter or asks the server for it. The server's answers come in
 * through onMsgEventBoxStatus and onMsgEventBoxResult. The component registers itself as
 * GameCenter.InterfaceForEventBox only while enabled. Setting openIt sends one open request for
 * boxId on the next frame.
 */
using UnityEngine;
using GameVariable;

public class EventBoxInterface : MonoBehaviour {

    public EventBoxStatus eventBoxStatus;
    public bool isInit;
    public bool isAble;
    public string boxId;
    public bool openIt;

    private PostOffice post;

    // Use this for initialization
    void Start ()
    {
        if (GameCenter.NowBranchSetting.lobbySetting.isShowingEventBox)
        {
            post = GameCenter.POST;

            if (GameCenter.EventBoxInfo != null)
            {
                eventBoxStatus = GameCenter.EventBoxInfo;
                isAble = true;
                isInit = true;
                delegateOnShowEventBoxButton();
            }
            else
            {
                isInit = false;
                post.MsgOut(NetMessageType.CheckEventBoxStatus);
            }
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // openIt is cleared first, so each time it is set only one open request is sent.
        if (openIt)
        {
            openIt = false;
            onActionOpenBox(boxId);
        }
    }

    void OnEnable()
    {
        GameCenter.InterfaceForEventBox = this;
    }
    void OnDisable()
    {
        GameCenter.InterfaceForEventBox = null;
    }

    public void onActionOpenBox(string boxId)
    {
        post.MsgOut(NetMessageType.OpenEventBox, boxId);
    }

    void delegateOnShowEventBoxButton()
    {
        GameCenter.UILOBBY.SetEventBoxActive(true);
    }


    void delegateOnOpenBoxResult(IdWithCount[] itemList, IdWithDesc[] WeaponList)
    {
        GameCenter.WINDOW.LoadingEnd();
        GameCenter.WINDOW.getItemControl.ShowOpenEventBoxResult(itemList, WeaponList);
    }

    public void onMsgEventBoxStatus(bool isOpen, EventBoxStatus status = null)
    {
        // Caches the status both in GameCenter and locally before showing the lobby button. A
        // closed or missing status switches event boxes off in the current branch setting, so
        // later Start calls skip the request.
        if (isOpen && status != null)
        {
            GameCenter.EventBoxInfo = status;
            eventBoxStatus = status;
            isInit = true;
            isAble = true;

            delegateOnShowEventBoxButton();
        }
        else
        {
            isAble = false;
            GameCenter.NowBranchSetting.lobbySetting.isShowingEventBox = false;
        }
    }

    public void onMsgEventBoxResult(IdWithCount[] itemList, IdWithDesc[] WeaponList)
    {
        // Adds every received item to the current user before the result window opens. A null or
        // empty item list skips this step but still shows the result.
        if (itemList != null && itemList.Length > 0)
        {
            foreach (var i in itemList)
            {
                GameCenter.NowUser.GetItem(i.id, i.count);
            }
        }


        delegateOnOpenBoxResult(itemList, WeaponList);
    }
}

[System.Serializable]
public class EventBoxStatus
{
    public string id;
    public string title;
    public int custom_title;
    public string title_address;
    public string desc;
    public EventBoxInfo[] boxList;
}
