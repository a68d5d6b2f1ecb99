using UnityEngine;

public class SaveLoginButtonStatus : MonoBehaviour 
{
	public GameObject startGameTip;
	public GameObject lessAccountTip;
	public UIGrid grid;
	// Use this for initialization
	void Start () 
	{
		
	}

	public void setSaveLoginButtonStatus(LoginPlatType type)
	{
		// && binds tighter than ||: visitors always qualify, other EvroTix users only with stored
		// info.
		startGameTip.SetActive(type == LoginPlatType.Visitor || type == LoginPlatType.EvroTix && GameCenter.LocalUserInfo.isStoreUserInfo);
		// Exactly one of the two tips is shown.
		lessAccountTip.SetActive(!startGameTip.activeSelf);
	}
}
