/*
 * Lists mini game buttons, showing each only when its game type is in the switch list, or shows a
 * placeholder when the list is empty; a click shows loading and asks to enter that game.
 */
using UnityEngine;


public class WindowMiniGame : MonoBehaviour
{
	public GameObject[] smallGames;
	public UIGrid grid;
	
	// 还没有小游戏时 显示的物件
	public GameObject noGameHolder;
	
	// Use this for initialization
	void Start()
	{
		if(GameCenter.SmallGameSwitchList.Length > 0)
		{
			grid.gameObject.SetActive(true);
			noGameHolder.SetActive(false);
			
			foreach(GameObject go in smallGames)
			{
				// A button stays visible when GetArrayIndex returns a non-negative index for its
				// game type.
				go.SetActive(Zalretec.Base.GetArrayIndex(GameCenter.SmallGameSwitchList, go.GetComponent<UIMiniGameButton>().myGameType) >= 0);
			}
			
			grid.enabled = true;
		}
		else
		{
			grid.gameObject.SetActive(false);
			noGameHolder.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void gotoGame(int type)
	{
		GameCenter.WINDOW.LoadingStart();
		// The game type is sent as the message's only argument.
		GameCenter.POST.MsgOut(NetMessageType.SmallGameInto,new object[]{type});
	}
}
