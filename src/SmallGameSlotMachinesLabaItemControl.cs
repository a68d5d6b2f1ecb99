/*
 * One reel cell that shows a static icon, a running animation object while it spins, and a sprite
 * animation for win highlights. The controller sets iconString and then calls runCoroutine. The
 * cell reveals iconString either when runWaitTime finishes or earlier through stopItemAnimation.
 * The highlight and result animations build their frame prefix from iconString.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmallGameSlotMachinesLabaItemControl : MonoBehaviour {
	private string iconString;

	//runing stop
	public GameObject animatRun;
	public UISpriteAnimation animatPoint;
	public UISprite itemIcon;
	private Coroutine runCoroutineObj;
	public bool isResultShowAnimation;
	public float runAnimationDuration;

	void Start() {
		animatRun.gameObject.SetActive(false);
		// Range with int arguments excludes the maximum, so the starting icon is one of _1 to _8.
		int num = UnityEngine.Random.Range(1, 9);
		iconString = "gamesshzresslotsItemresult_"+ num;
		itemIcon.spriteName = iconString;
		itemIcon.gameObject.SetActive(true);
		isResultShowAnimation = false;
	}

	void Update() {
	}

	public void setIconString(string s) {
		iconString = s;
	}

	public void runCoroutine() {
		animatRun.gameObject.SetActive(true);
		runCoroutineObj = StartCoroutine(runWaitTime());
	}

	// 停止按下後停止跑馬燈
	public void stopRunCoroutine() {
        // Stops only the reveal timer; the icon is set by stopItemAnimation, which the controller
        // calls right after.
        StopCoroutine(runCoroutineObj);
	}

	IEnumerator runWaitTime(){
		if (iconString != null) {
		} else {
			Debug.Log ("iconString error:" + iconString);
		}
		// runAnimationDuration is set by the controller's setInit; until then it is the serialized
		// value.
		yield return new WaitForSeconds(runAnimationDuration);
		animatRun.gameObject.SetActive(false);
		itemIcon.spriteName = iconString;
	}

	// 倒數時間後停止跑馬燈
	public void stopItemAnimation() {
		animatRun.gameObject.SetActive(false);
		itemIcon.spriteName = iconString;
		animatPoint.enabled = false;
	}

	public void showPointCoroutines() {
		iconToWhite();		
		// The prefix is the full name plus its last character. For "gamesshzresslotsItemresult_3"
		// it gives "gamesshzresslotsItemresult_3result_3_1_". Only one character is taken, so a
		// two-digit suffix would contribute just its final digit.
		animatPoint.namePrefix = iconString+ "result_" + iconString.Substring(iconString.Length - 1, 1) +"_1_";
		itemIcon.enabled = true;
		animatPoint.enabled = true; 
		StartCoroutine(pointWaitTime());
	}

	IEnumerator pointWaitTime() {
		yield return new WaitForSeconds(2f);
		itemIcon.enabled = true;
	}

	public void iconToBlack() {
		itemIcon.color=Color.black;
	}

	public void iconToWhite() {
		itemIcon.color=Color.white;
	}

	public void showResultAnimation() {
		if(isResultShowAnimation == true){
			isResultShowAnimation = false;
			// Same scheme without the "_1" part, for example
			// "gamesshzresslotsItemresult_3result_3_". The flag is cleared so the next result
			// starts unmarked.
			animatPoint.namePrefix = iconString+ "result_" + iconString.Substring(iconString.Length - 1, 1) +"_";
			iconToWhite();
			animatPoint.enabled = true;
		}else{
			hideResultAnimation();
		}
	}

	public void hideResultAnimation() {
		animatPoint.enabled = false;
	}

	public void playSoundEffect() {
    SoundManager.getInstance().playShz_icon(iconString);
	}

}
