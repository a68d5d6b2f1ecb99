/*
 * Shows a name, coin count and optional item icon in a panel for four seconds; ShowEffect fills
 * the labels and restarts the coroutine that shows and later hides the panel.
 */
using UnityEngine;
using System.Collections;

public class DargonDeadEffectControl : MonoBehaviour {
	public GameObject holder;
	public UILabel nameLabel;
	public UILabel coinLabel;
	public GameObject itemHolder;
	public UISprite torpedoSp;
	// Use this for initialization
	void Start () {
	
	}
	
	public void ShowEffect(string name, int coin, string torpedoId){
		holder.SetActive (false);
		itemHolder.SetActive (torpedoId != null);
		if (torpedoId != null) {
			torpedoSp.spriteName = GameCenter.GD.GetItemIcon(torpedoId);
			torpedoSp.MakePixelPerfect();
		}

		nameLabel.text = name;
		coinLabel.text = coin.ToString ();

		// Stopping by name first makes a repeat call restart the four-second countdown.
		StopCoroutine ("waitEffectEnd");
		StartCoroutine ("waitEffectEnd");
	}
	
	IEnumerator waitEffectEnd(){
		holder.SetActive (true);
		yield return new WaitForSeconds (4);
		holder.SetActive (false);
	}
}
