/*
 * A bet button item. init writes the multiplier into the first label and stores a callback that
 * Update then runs every frame. Update also shows the halo only while betNumber equals the value
 * last given to setSharkBetNumber.
 */
using UnityEngine;

public class UISharkItem : MonoBehaviour {

	public UILabel[] labels;
	public UISprite sprite;
	public string betType;
	public GameObject betBtnValueItemshalo;
	public int betNumber;


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// After init, the callback runs on every frame, not once.
		if (isStart && countArriveAction != null) {
			countArriveAction();
		}

		// The halo is optional; when it is assigned, it is switched on or off every frame.
		if (betBtnValueItemshalo != null) {
			if (betNumber == nowBetNum) {
				betBtnValueItemshalo.SetActive(true);
			} else {
				betBtnValueItemshalo.SetActive(false);
			}
		}
	}


	private bool isStart;
	private int nowBetNum;
	private System.Action countArriveAction;
	public void init(int multiply, System.Action call){
		labels[0].text = multiply.ToString();
		countArriveAction = call;
		isStart = true;
	}


	public void setSharkBetNumber(int betValue){
		nowBetNum = betValue;
	}



}
