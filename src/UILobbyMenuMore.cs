/*
 * Once the lobby layout set is ready, shows the event box button only when the active layout set
 * has no EventBox action and sizes the more menu to its grid; OpenCloseMore toggles the menu.
 */
using UnityEngine;

public class UILobbyMenuMore : MonoBehaviour 
{
    public UISprite moreMenuSp;
    public GameObject buttonBox;
    public UIGrid grid;
    bool isSet;
	// Use this for initialization
	void Start () 
    {
	}

    void Update()
    {
        if (GameCenter.lobbyLayoutSet != null && GameCenter.lobbyLayoutSet.isSet&&!isSet)
        {
            isSet = true;
            SetLobbyMenuMore();
        }
    }

    public void SetLobbyMenuMore()
    {
        LobbyLayoutSet _set = GameCenter.lobbyLayoutSet;

        buttonBox.SetActive((GameCenter.NowBranchSetting.lobbySetting.isShowingMiniGame) ? !_set.isMainSetHasTargetAction(LobbyLayoutActionType.EventBox) : !_set.isAltSetHasTargetAction(LobbyLayoutActionType.EventBox));

        // 160 per grid child plus 20, e.g. 4 children give 660.
        moreMenuSp.width = (grid.GetChildList().Count * 160) + 20;
    }

	public void OpenCloseMore()
	{
        moreMenuSp.gameObject.SetActive(!moreMenuSp.gameObject.activeSelf);
    }

}
