/*
 * Spins a reel strip by moving a clipped UIPanel down by speed units each physics tick, shifting
 * clipOffset by the same amount so the visible window stays put while the contents scroll.
 * resetRunDistance only sets the target and phase times and arms the run. Motion begins once other
 * code sets status to 1. The reel then speeds up, slows to 60, and waits for external code to set
 * IsStop. It finally creeps onto the target position modulo 1800 and calls onEnd, then
 * onBeforeEnd.
 */
using UnityEngine;

public class SmallGameSlotMachinesLottery : MonoBehaviour {	
	public UIPanel panel;            

	public int status = 0; 		 
	public int speedmax = 100;    // 最大速度
	private int speed = 30;		 // 速度	
	private float destination = 0f;	 // 目標值	
	private float stop_distance = 800f; 	// 靜態距離

	private bool isStartRun = false;
	public int IconIndex = 0;

	public bool IsStop = false;

	private System.Action onBeforeEnd;
	public void setcallback(System.Action ation) {
		onBeforeEnd = ation;
	}
	private System.Action onEnd;
	public void setEndAction(System.Action ation) {
		onEnd = ation;
	}

	private float positionY = 0f;
	private float slow_down_time = 0f;
	private float speed_up  = 0f;
	private float time = 0f; 

	void Start () {
		panel = this.gameObject.transform.GetComponent<UIPanel>();
		this.transform.localPosition = new Vector3(0, 300, 0);
		panel.clipOffset = new Vector2 (0f, -300f);
	}

	/// <summary>
	/// 抽獎</summary>
	public void resetRunDistance(float duration) {
		if (IconIndex == 1) {
			destination = 0;
		}else {
			// Icons are 300 units apart on an 1800-unit loop. IconIndex 4 gives -900 and IconIndex
			// 6 gives -300. IconIndex 1 uses 0, which case 4 matches near a remainder of -1800.
			destination = -((7 - IconIndex) * 300);
		}
		//加速時間
		speed_up = duration * 0.2f;

		//一般滾動速率時間
		slow_down_time = duration * 0.65f;
		
		// Phase times scale with duration: with duration 5, speeding up lasts until 1 s and no
		// stop can be chosen before 3.25 s.
		isStartRun = true;

	}
	/// <summary>
	/// 動畫狀態</summary>
	/// status = 0 -> 初始值
	/// status = 1 -> 尚未達到加速滾動時間 speed_up
	/// status = 2 -> 加速時間已經結束 需要往下減速
	/// status = 3 -> 開始等待電腦亂數結束
	/// status = 4 -> 滾軸動畫結束
	/// 			
	void FixedUpdate () {
		if (isStartRun) {
			// time 開始
			time += Time.deltaTime;
			// positionY is read from the panel each tick and reused below for the next move.
			positionY = this.panel.gameObject.transform.localPosition.y;

			switch (status) {
			case 0: { // 等待
				break;
			}
			case 1:	{ // 開始動畫
					// 加速滾動
					if(time < speed_up) {
						// 速度加速
						if(speed < speedmax) {
							// Speed grows by one per physics tick until speedmax; case 2 begins
							// once time passes speed_up.
							speed ++;
						}
					} else if (time > speed_up) {
						// 結束加速時間
						status = 2;
					}
					break;
				}
			case 2: { // 準備停止動畫
					// 加速結束 減速到一定速度
					if (speed > 60) {
						// Speed first drops by one per tick down to 60. C# remainder keeps the
						// sign of the position, so for IconIndex 4 the target is -1700 and the
						// reel must pass below -1700 modulo 1800 after slow_down_time.
						speed -= 1;
					}else if ((destination - stop_distance) % 1800 > positionY % 1800 && time > slow_down_time) {
						status = 3;
					}
					break;
				}
			case 3: { // 判斷停止動畫
					if (IsStop) {
						// IsStop is set only by other code and is not cleared here.
						status = 4;
					}
					break;
				}
			case 4: { // 減速
					// Finishes within 2 units of the target. Other remainders never reach a target
					// of 0 from below, so IconIndex 1 is matched near -1800 instead.
					if(Mathf.Abs(destination - positionY % 1800) <= 2 
						||(IconIndex == 1 && Mathf.Abs(1800 + positionY % 1800) <= 2)) {
						Debug.Log("speed:"+speed);
						speed = 0;
						status = 0;
						isStartRun = false;
						time = 0;
						if(onEnd != null){
							// onEnd runs before onBeforeEnd. Both fields are kept, so later spins
							// call the same callbacks.
							onEnd();						
						}
						if(onBeforeEnd != null){
							onBeforeEnd();						
						}
					} else if(Mathf.Abs(destination - positionY % 1800) < 50
								|| (IconIndex == 1 && Mathf.Abs(1800 + positionY % 1800)  < 50)) {
						// Closer to the target, speed steps down to 10, 5 and then 1 below 200,
						// 100 and 50 units. Beyond 200 units it keeps the value case 2 left.
						speed = 1;	
					} else if (Mathf.Abs(destination - positionY % 1800) < 100
								|| (IconIndex == 1 && Mathf.Abs(1800 + positionY % 1800)  < 100)) {
						speed = 5;
					} else if (Mathf.Abs(destination - positionY % 1800) < 200
								|| (IconIndex == 1 && Mathf.Abs(1800 + positionY % 1800)  < 200)) {
						speed = 10;
					} 				

					break;
			}
		}

		// Status 0 applies no movement, so after a finish the panel stays where it stopped.
		if (status != 0) {	
			// 設定動畫
			this.panel.gameObject.transform.localPosition = new Vector3(0, positionY - speed, 0);
			// clipOffset is kept equal to the negative of the panel's y, so the clip rectangle
			// stays fixed on screen.
			panel.clipOffset = new Vector2(0f, -this.panel.gameObject.transform.localPosition.y);
		} 

		}
	}

	 


}
