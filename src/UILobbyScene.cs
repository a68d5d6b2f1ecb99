/*
 * A clickable lobby scene entry. Start shows the scene's minimum gun value and, for lockable
 * types, plays a lock or unlock animation against the user's max gun value. Update refreshes the
 * player count, and a click either enters the scene or checks PK tickets.
 */
using UnityEngine;
using Spine.Unity;

public class UILobbyScene : MonoBehaviour 
{
    public SceneDetailType type;
    public UILabel needGunValueLabel;
    public UILabel peopleNumLabel;
    public GameObject sceneNew;
    public GameObject sceneNormarl;
    public SkeletonAnimation sceneAnimation;

	void Awake () 
    {
        UIEventListener.Get(gameObject).onClick = buttonOnClick;
	}
	
	void Start () 
    {
        
        needGunValueLabel.text =  GameCenter.GD.GetSceneInfo(type).minGunValue.ToString();

        // In the EvroTix branch, a newbie entry turns into the middle scene once the user's max
        // gun value reaches that scene's minimum; ChangeScene also updates type, so the lock check
        // below uses the new type.
        if (GameCenter.NowBranchSetting.type == BranchIdentifier.EvroTix)
        {
            if (GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo(SceneDetailType.PVEMiddle).minGunValue && type==SceneDetailType.PVENewbie)
            {
                ChangeScene(SceneDetailType.PVEMiddle);
            }
        }
        
        // Newbie and PKFree are never locked here; other types unlock when maxGunValue is at least
        // the scene's minGunValue.
        if (type != SceneDetailType.PVENewbie&&type!=SceneDetailType.PKFree)
        {
            if (GameCenter.NowUser.maxGunValue >= GameCenter.GD.GetSceneInfo(type).minGunValue)
            {
                sceneAnimation.AnimationName = "Unlock";
                needGunValueLabel.gameObject.SetActive(false);
            }
            else
            {
                sceneAnimation.AnimationName = "lock";
                needGunValueLabel.gameObject.SetActive(true);
            }
        }
	}

    void Update()
    {
        if (type == SceneDetailType.PVENewbie || type == SceneDetailType.PVEMiddle || type == SceneDetailType.PVEPro || type == SceneDetailType.PKFree)
        {
            SetInfo();
        }
    }

    public void ChangeScene(SceneDetailType _type)
    {
        type = _type;

        // Only newbie and middle swap the visible child and animation; other types only change
        // type.
        switch (_type)
        {
            case SceneDetailType.PVENewbie:
                sceneNew.SetActive(true);
                sceneNormarl.SetActive(false);
                sceneAnimation = sceneNew.GetComponent<SkeletonAnimation>();
                break;
            case SceneDetailType.PVEMiddle:
                sceneNew.SetActive(false);
                sceneNormarl.SetActive(true);
                sceneAnimation = sceneNormarl.GetComponent<SkeletonAnimation>();
            	break;
            default:
                break;
        }
    }
    /// <summary>
    /// 设置当前的情况
    /// </summary>
    public void SetInfo()
    {
        if (peopleNumLabel != null)
            peopleNumLabel.text = (GameCenter.GetRoomPlayerCount(type)).ToString();
    }

    /// <summary>
    /// 登陆对应场景
    /// </summary>
    public void buttonOnClick(GameObject go)
    {
        // Newbie, middle and pro enter directly; PKFree acts only while the gun-value label is
        // hidden; other types ignore the click.
        if (type == SceneDetailType.PVENewbie || type == SceneDetailType.PVEMiddle)
        {
            GameCenter.GotoGameScene(type);
        }
		else if (type == SceneDetailType.PKFree)
        {
            if (!needGunValueLabel.gameObject.activeSelf)
            {
                GameCenter.CheckPKTicketInfo();
            }
        }
        else if(type==SceneDetailType.PVEPro)
        {
            GameCenter.GotoGameScene(type);
        }
    }

}
