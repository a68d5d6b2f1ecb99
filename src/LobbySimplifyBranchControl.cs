/*
 * Sets up the lobby panel that lets the user remove stored login authorization, and shows the
 * customer service phone number from the current branch setting.
 */
using UnityEngine;

public class LobbySimplifyBranchControl : MonoBehaviour {
	public GameObject cancelOriginalAuth;
	public UIButton buttonCancelAuthQQ;
	public UIButton buttonCancelAuthWX;
	public UILabel serviceLabel;
	// Use this for initialization
	void Start () {
		cancelOriginalAuth.SetActive (true);
		// Each cancel button is only enabled when GameCenter reports a stored authorization for
		// that login.
		buttonCancelAuthQQ.isEnabled = GameCenter.IsStoredQQAuth;
		buttonCancelAuthWX.isEnabled = GameCenter.IsStoredWechatAuth;
		CustomServiceBranchSetting cssb = GameCenter.NowBranchSetting.customServiceSetting;
		serviceLabel.text = cssb.phone400;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void CancelQQAuth()
	{
		// The button is disabled before the cancel call, so repeat clicks do nothing.
		buttonCancelAuthQQ.isEnabled = false;
		GameCenter.CancelQQAuth ();

	}

	public void CancelWeChatAuth()
	{
		buttonCancelAuthWX.isEnabled = false;
		GameCenter.CancelWeChatAuth ();
	}
}
