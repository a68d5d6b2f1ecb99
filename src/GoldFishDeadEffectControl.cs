/*
 * Hides every bingo slot, then shows the one chosen by fish id with the coin, item and ratio.
 */
using UnityEngine;

public class GoldFishDeadEffectControl : MonoBehaviour {
	public UIBingo[] items;
	// Use this for initialization
	void Start () {
	
	}
	
	public void ShowEffect(int coin, string fishId, string torpedoId, int ratio){
		foreach(UIBingo i in items){
			i.holder.SetActive(false);
		}

		// Ids other than the three listed fall back to slot 0.
		int id = 0;
		switch(fishId){
		case "F014":
			id = 0;
			break;
		case "F016":
			id = 1;
			break;
		case "F018":
			id = 2;
			break;
		}
		items[id].showGoldFishDeadBingo (coin, torpedoId, ratio);
	}
	
//	test
	public void ShowTestEffect(){
		ShowEffect (Random.Range (10000, 1000000), "F014", null, 30);
	}
}
