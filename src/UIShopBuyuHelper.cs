/*
 * Shows or hides a helper panel and passes its button on to GameCenter.GotoBCY.
 */
using UnityEngine;

public class UIShopBuyuHelper : MonoBehaviour {

	public GameObject holder;

	void Start () {
	
	}

	public void GotoBCY() {
		GameCenter.GotoBCY ();
	}

	public void ShowShopBuyuHelper() {
		holder.SetActive (true);
	}

	public void CloseShopBuyuHelper() {
		holder.SetActive (false);
	}
}
