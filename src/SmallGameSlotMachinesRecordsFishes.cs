/*
 * Shows one history record as three icons: the first two both come from the first key, and the
 * third comes from the second key.
 */
using UnityEngine;

public class SmallGameSlotMachinesRecordsFishes : MonoBehaviour {

	public UISprite itemIcon1;
	public UISprite itemIcon2;
	public UISprite itemIcon3;

	void Start () {
		
	}
	
	void Update () {
		
	}

	public void setIcon(string fish_1_2, string fish_3){
		// Only FISH_1 to FISH_6 are mapped, to minigameItem_01 to _06 in order. Any other value,
		// including null, leaves icons 1 and 2 as they were, which on a reused row means the
		// previous record's icons.
		if(fish_1_2 == "FISH_1"){
			itemIcon1.spriteName = "minigameItem_01";
			itemIcon2.spriteName = "minigameItem_01";
		}else if(fish_1_2 == "FISH_2"){
			itemIcon1.spriteName = "minigameItem_02";
			itemIcon2.spriteName = "minigameItem_02";
		}else if(fish_1_2 == "FISH_3"){
			itemIcon1.spriteName = "minigameItem_03";
			itemIcon2.spriteName = "minigameItem_03";
		}else if(fish_1_2 == "FISH_4"){
			itemIcon1.spriteName = "minigameItem_04";
			itemIcon2.spriteName = "minigameItem_04";
		}else if(fish_1_2 == "FISH_5"){
			itemIcon1.spriteName = "minigameItem_05";
			itemIcon2.spriteName = "minigameItem_05";
		}else if(fish_1_2 == "FISH_6"){
			itemIcon1.spriteName = "minigameItem_06";
			itemIcon2.spriteName = "minigameItem_06";
		}

		// Same mapping for the third icon, with the same fallthrough for unknown keys.
		if(fish_3 == "FISH_1"){
			itemIcon3.spriteName = "minigameItem_01";
		}else if(fish_3 == "FISH_2"){
			itemIcon3.spriteName = "minigameItem_02";
		}else if(fish_3 == "FISH_3"){
			itemIcon3.spriteName = "minigameItem_03";
		}else if(fish_3 == "FISH_4"){
			itemIcon3.spriteName = "minigameItem_04";
		}else if(fish_3 == "FISH_5"){
			itemIcon3.spriteName = "minigameItem_05";
		}else if(fish_3 == "FISH_6"){
			itemIcon3.spriteName = "minigameItem_06";
		}
	}

}
