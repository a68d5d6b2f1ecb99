/*
 * Status panel that polls DroidControl every frame. It redraws the status line when the state
 * changes, and shows the last post-office message age and timeout while boarding or in game. It
 * shows the login panel only when idle and the in-game panel only in game, and refreshes the coin
 * count. onSwitchOff raises the controller's stop flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DroidUIStatusInfo : MonoBehaviour {
	public DroidControl DC;

	public DroidUIBeforeLogin DCLOGIN;

	public DroidUIIngameInfo DCINGAME;

	/// <summary>
	/// Last state drawn; compared each frame so setStatusInfo runs only on a change.
	/// </summary>
	DroidStatus myStatus;
	public Text statusInfo;
	public Button offLine;

	public Text postMessage;

	public Text userCoin;

	public Text nowLoginServer;

	public Text version;

	// Use this for initialization
	void Start () {
		myStatus = DroidStatus.Idle;
		setStatusInfo (myStatus);
		version.text = "Version : " + DC.version;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (myStatus != DC.myState) {
			myStatus = DC.myState;
			setStatusInfo (myStatus);
		}
		if (myStatus == DroidStatus.IntoShip || myStatus == DroidStatus.InGame) {
			postMessage.text = DC.lastPostOfficeMessagePast + " [ " + DC.lastPostOfficeMessageTimeout + " ] ";
		}
		if (DC.myState == DroidStatus.Idle) {
			if (!DCLOGIN.gameObject.activeSelf) {
				DCLOGIN.gameObject.SetActive (true);
			}
		} else {
			if (DCLOGIN.gameObject.activeSelf) {
				DCLOGIN.gameObject.SetActive (false);
			}
		}
		if (DC.myState == DroidStatus.InGame) {
			if (!DCINGAME.gameObject.activeSelf) {
				DCINGAME.gameObject.SetActive (true);
			}
		} else {
			if (DCINGAME.gameObject.activeSelf) {
				DCINGAME.gameObject.SetActive (false);
			}
		}
		// Read every frame in all states, so myUserInfo must be non-null from the first frame.
		userCoin.text = DC.myUserInfo.coin.ToString ();
	}

	void setStatusInfo (DroidStatus status)
	{
		switch (status) {
		case DroidStatus.Idle:
			statusInfo.text = "初始化：等待连接服务器。";
			nowLoginServer.text = string.Empty;
			break;
		case DroidStatus.LoginServer:
			statusInfo.text = "正在登录服务器。。。。。";
			nowLoginServer.text = string.Empty;
			break;
		case DroidStatus.GameServer:
			// From here on the text shows the login server port; later states add the player's
			// puid.
			statusInfo.text = "@[" + DC.loginServerInfo.port + "] 连接Socket。。。。。";
			nowLoginServer.text = DC.droidServer.getServer ();
			break;
		case DroidStatus.ConnectServer:
			statusInfo.text = "@[" + DC.loginServerInfo.port + "] 正在获取用户数据。。。。。";
			// ConnectServer and later states leave nowLoginServer as the GameServer case set it.
			break;
		case DroidStatus.IntoShip:
			statusInfo.text = "@[" + DC.loginServerInfo.port + "] [ " + DC.myUserInfo.puid + " ] 等待进船消息。。。。";
			break;
		case DroidStatus.InGame:
			statusInfo.text = "@[" + DC.loginServerInfo.port + "] [ " + DC.myUserInfo.puid + " ] 正在游戏中";
			break;
		case DroidStatus.GhostInGame:
			statusInfo.text = "@[" + DC.loginServerInfo.port + "] [ " + DC.myUserInfo.puid + " ] 正在阴影运行中。。。";
			break;
		}
	} 

	public void onSwitchOff ()
	{
		DC.stopDroid = true;
	}
}
