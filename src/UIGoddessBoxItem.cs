/*
 * One reward row in a box list. UpdateGoddessBoxItem sets the prize text and a status badge that
 * shows only for status above 1, and status 2 also clears the time. UpdateTime fills a zero-padded
 * countdown only while the stored status is 3.
 */
using UnityEngine;

public class UIGoddessBoxItem : MonoBehaviour {


	public UILabel rewardLabel;
	public UILabel timeLabel;
	public GameObject statusHolder;
	public UILabel statusLabel;

	int nowStatus;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateGoddessBoxItem(string prize,int status){
		nowStatus = status;
		rewardLabel.text = prize;
		statusHolder.SetActive(status > 1);
		switch(status){
		case 2:
			statusLabel.text = "已领取";
			timeLabel.text = string.Empty;
			break;
		case 3:	
			statusLabel.text = "已获得";
			break;
		}
	}

	public void UpdateTime(Vector3 time){
		if(nowStatus == 3){
			// Each component is truncated and padded to two digits, e.g. (1.7, 5, 9) prints
			// "01:05:09".
			timeLabel.text = "有效时间：" + ((int)time.x).ToString("d2") + ":" + ((int)time.y).ToString("d2") + ":" + ((int)time.z).ToString("d2");
		}else{
			timeLabel.text = string.Empty;
		}
	}
}
