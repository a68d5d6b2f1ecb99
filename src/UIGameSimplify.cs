/*
 * Wires the game screen's controls. On start it plays game music and hooks up the card backdrop
 * and weapon button. The other methods switch battery, close user cards, or leave for the lobby or
 * the mini game.
 */
using UnityEngine;

public class UIGameSimplify : MonoBehaviour {
	public Battery[] batterys;
	public GameObject cardBackCollider;
	public UIGetItemControl getItemControl;
	public UISprite buttonChangeWeapon;
	public GameObject buttonMiniGame;
	public UIGrid menuGrid;


	void Start () {
		SoundManager.getInstance ().PlayGameBGM ();
		UIEventListener.Get (cardBackCollider).onClick = HideAllUserCard;

		UIEventListener.Get (buttonChangeWeapon.gameObject).onClick = changeWeapon;
		// Sets the sprite name's digit from batteryIndex, with index 0 mapped to 1.
		buttonChangeWeapon.spriteName = GameCenter.NowUser.batteryIndex == 0 ? 
			buttonChangeWeapon.spriteName.Replace ("2", "1") : buttonChangeWeapon.spriteName.Replace("1","2");
	}

	void Update () {
		
	}


	/// <summary>
	/// Toggles between battery 0 and 1, and any other index switches to 0.
	/// </summary>
	public void changeWeapon(GameObject go){
		int useIndex;
		if (GameCenter.NowUser.batteryIndex == 0) {
			useIndex = 1;
		} else {
			useIndex = 0;
		}
		GameCenter.onUserChangeBattery (useIndex);
		buttonChangeWeapon.spriteName = GameCenter.NowUser.batteryIndex == 0 ? 
			buttonChangeWeapon.spriteName.Replace ("1", "2") : buttonChangeWeapon.spriteName.Replace("2","1");
	}

	public void HideAllUserCard(GameObject go){
		foreach(Battery battery in batterys)
		{
			battery.HideUserCard();
		}
		// Hides every battery's card first, then the backdrop collider that received the click.
		cardBackCollider.SetActive(false);
		GameCenter.FC.OnClick ();
	}

	public void GotoLobby(){
		GameCenter.GotoLobbyScene(null);
	}

	public void GotoMiniGame(){
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.POST.MsgOut (NetMessageType.SmallGameInto, new object[]{ 1 });
	}
}
