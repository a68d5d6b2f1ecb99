/*
 * Resets a sprite 2 s after isDoAnimation is set. closeAnimation sets the sprite to
 * "ButtonStake_0" plus myIndex, so index 3 gives ButtonStake_03, and then clears the flag.
 */
using UnityEngine;

public class SmallGameSlotMachinesResultIconAnimation : MonoBehaviour {

	public bool isDoAnimation;

	public UISprite obj;

	public int myIndex;

	void Start () {
		
	}
	
	void Update () {
		if (isDoAnimation) {
			// Every frame the flag stays true schedules another closeAnimation call, and each of
			// them sets the same sprite.
			Invoke("closeAnimation", 2);
		}
	}

	public void closeAnimation(){
		obj.spriteName = "ButtonStake_0"+myIndex;
		isDoAnimation = false;
	}
}
