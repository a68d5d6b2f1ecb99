/*
 * Lobby screen: plays lobby music on start and forwards the bank and logout buttons to GameCenter.
 */
using UnityEngine;

public class UILobbySimplify : PostOfficeClient {
	void Start () {
		SoundManager.getInstance ().PlayLobbyBGM ();
	}


	void Update () {
		
	}

	public void OnUserJoinBank()
	{
		GameCenter.onUserJoinBank ();
	}

	public void LoginOut(){
		GameCenter.UserOnAndroidEscapeKey ();
	}
}
