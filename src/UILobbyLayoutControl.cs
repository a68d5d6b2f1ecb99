/*
 * Fills three lobby buttons from the lobby layout set once it is ready, and runs each button's
 * configured action when it is clicked. Update polls GameCenter.lobbyLayoutSet every frame and
 * applies it once. UpdateLayoutSet picks the main or alternate items depending on whether mini
 * games are shown. It then loads their images and enables only the buttons whose action is
 * nonzero.
 */
using UnityEngine;

public class UILobbyLayoutControl : MonoBehaviour
{
	public UITexture buttonTextureCenter;
	public UITexture buttonTextureLeft;
	public UITexture buttonTextureRight;

	public LobbyLayoutItem center;
	public LobbyLayoutItem left;
	public LobbyLayoutItem right;
    bool isSet;

	// Use this for initialization
	void Start ()
    {
        
	}

	void Update()
	{
		// isSet keeps the layout from being applied again on later frames.
		if (GameCenter.lobbyLayoutSet != null && GameCenter.lobbyLayoutSet.isSet && !isSet)
		{
			UpdateLayoutSet();
			isSet = true;
		}
	}

	public void UpdateLayoutSet()
	{
		LobbyLayoutSet _set = GameCenter.lobbyLayoutSet;
		if (_set != null)
		{
			center = GameCenter.NowBranchSetting.lobbySetting.isShowingMiniGame?_set.mainCenterItem:_set.altCentterItem;
			left = GameCenter.NowBranchSetting.lobbySetting.isShowingMiniGame?_set.mainLeftItem: _set.altLeftItem;
			right = GameCenter.NowBranchSetting.lobbySetting.isShowingMiniGame ? _set.mainRightItem : _set.altRightItem;


			AsyncImageDownload.Instance.SetAsyncImage(center.image, buttonTextureCenter);
			AsyncImageDownload.Instance.SetAsyncImage(left.image, buttonTextureLeft);
			AsyncImageDownload.Instance.SetAsyncImage(right.image, buttonTextureRight);

            // An action of 0 leaves the button disabled.
            buttonTextureCenter.GetComponent<UIButton>().isEnabled = (center.action != 0);
            buttonTextureLeft.GetComponent<UIButton>().isEnabled = (left.action != 0);
            buttonTextureRight.GetComponent<UIButton>().isEnabled = (right.action != 0);
		}
		else
		{
			Debug.Log("Lobby Layout Set Is Null!");
		}
	}

    public void buttonCenterClick()
    {
        layoutAction(center);
    }

    public void buttonLeftClick()
    {
        layoutAction(left);
    }

    public void buttonRightClick()
    {
        layoutAction(right);
    }

    /// <summary>
    /// layout物体点击动作
    /// </summary>
    private void layoutAction(LobbyLayoutItem item)
    {
        // A button whose item was never assigned does nothing.
        if (item == null)
        {
            return;
        }

        // The cast runs for every action, so GameCenter.WINDOW must be a LobbyWindowControl
        // whenever a layout button is clicked.
        LobbyWindowControl window = (LobbyWindowControl)GameCenter.WINDOW;
        switch ((LobbyLayoutActionType)item.action)
        {
			case LobbyLayoutActionType.Match:
				GameCenter.UILOBBY.ShowPVP();
				break;
			case LobbyLayoutActionType.PK:
					GameCenter.CheckPKTicketInfo();
				break;
			case LobbyLayoutActionType.Normal:
                // A gameType of -1 opens the classic scene list; any other value is used as a
                // SceneDetailType.
                if (item.gameType == -1)
                {
                    GameCenter.UILOBBY.sceneControl.ShowClassicScene();
                }
                else
                {
				    GameCenter.GotoGameScene((SceneDetailType)item.gameType);
                }
				break;
            case LobbyLayoutActionType.FishPool:
                GameCenter.UILOBBY.GoToFishPool();
                break;
            case LobbyLayoutActionType.Game:
                // Starts loading and sends the item's gameType in a SmallGameInto message.
                GameCenter.WINDOW.LoadingStart();
                GameCenter.POST.MsgOut(NetMessageType.SmallGameInto, new object[] { item.gameType });
				break;
			case LobbyLayoutActionType.WebGame:
				GameCenter.LobbyWebGameAction(item);
				break;
			case LobbyLayoutActionType.WebPage:
				GameCenter.onUserOpenEventWebPage(item.gameAddress);
				break;
			case LobbyLayoutActionType.GamePage:
				window.openWindowMiniGame();
                break;
			case LobbyLayoutActionType.EventBox:
				window.openWindowEventBox();
				break;
            case LobbyLayoutActionType.GrandPix:
                window.openPVPGrand();
                break;
        }
    }
}
