/*
 * While the bot is in game, shows the fish type of the controller's current target, rewriting the
 * text only when the type changes and clearing it once when the target goes away.
 */
using UnityEngine;
using UnityEngine.UI;

public class DroidUIIngameInfo : MonoBehaviour {
	public DroidControl DC;
	public Text fishInfo;
	string targetFish;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (DC.myState == DroidStatus.InGame) {
			if (DC.targetFish != null) {
				if (DC.targetFish.fishType != targetFish) {
					targetFish = DC.targetFish.fishType;
					fishInfo.text = targetFish;
				}
			} else {
				if (targetFish != null) {
					targetFish = null;
					fishInfo.text = string.Empty;
				}
			}
		}
	}
}
