/*
 * Rolls a slot-style icon strip by moving the panel down speed units per frame and shifting its
 * clip offset to match. status 1 speeds up, 2 slows after RunDistance, 3 waits for IsStop with the
 * target near, 4 creeps in and snaps, and 0 is idle.
 */
using UnityEngine;

public class LotteryItemManager : MonoBehaviour {
	public UIPanel panel;
	public UISprite[] icons;
	public int status = 0;
	int speed = 38;
	public int speedmax = 40;
	int speedtime = 0;
	int speedholdtime = 10;
	int RunDistance = 3000;

	public int IconIndex = 0;
	public bool IsStop = false;
	System.Action onBeforeEnd;
	System.Action onEnd;

	// Use this for initialization
	void Start () {

		panel = transform.GetComponent<UIPanel>();

	}

	public void setcallback(System.Action ation) {
		onBeforeEnd = ation;
	}
	public void setEndAction(System.Action ation) {
		onEnd = ation;
	}

	// Update is called once per frame
	void Update () {
		float cy = panel.gameObject.transform.localPosition.y ;
		// c is the target icon's offset from the view, with icons 300 apart on a 1500 cycle: at cy
		// = -1500, (1500 - 1200) % 1500 = 300, so IconIndex 1 gives c = 0.
		float c = IconIndex * 300 - ((-cy-1200) % 1500);

		switch(status) {
		case 0:
			break;
		case 1:
			// Speed goes up by one each time speedtime passes speedholdtime; braking starts only
			// at full speed once travel exceeds RunDistance.
			if(speedtime > speedholdtime)
			{
				if(speed < speedmax)
				{
					speed ++;
					speedtime = 0;
				}
				else{
					speedtime ++;
					if(-cy > RunDistance)
						status = 2;
				}
				
			}
			else{
				speedtime ++;
			}
			break;
		case 2:
			if(speedtime > speedholdtime)
			{
				
				if(speed > 10)
				{
					speed -= 2;
					speedtime = 0;
				}
				else{
					status = 3;				
				}
				
			}
			else{
				speedtime ++;
			}
			
			break;
		case 3:
			if(Mathf.Abs(c) < 300 && IsStop){
				status = 4;
			}
			break;
		case 4:
			
			// Within 2 units at speed 1, the panel is nudged one unit toward the icon, then onEnd
			// and onBeforeEnd fire in that order; with status 0, the move below is skipped this
			// frame.
			if(Mathf.Abs(c) < 2 && speed == 1){
				if(c > 0)
					panel.gameObject.transform.localPosition = new Vector3(0, cy -1 , 0);
				else
					panel.gameObject.transform.localPosition = new Vector3(0, cy +1 , 0);
				speed = 0;
				status = 0;


				if(null != onEnd) {
					onEnd();
				}
				if(null != onBeforeEnd) {
					onBeforeEnd();
				}

			}
			else if(Mathf.Abs(c) < 50){
				speed = 1;
			}
			else if(Mathf.Abs(c) < 100){
				speed = 3;
			}
			else if(Mathf.Abs(c) < 200){
				speed = 6;
			}
			break;
			
		}
		
		
		
		
		if(status != 0) {
			panel.gameObject.transform.localPosition = new Vector3(0, cy- speed, 0);
			panel.clipOffset = new Vector2(0, -panel.gameObject.transform.localPosition.y);
		}
	}
	public void ResetSelf()
	{
		status = 0;
		IsStop = false;
		// Restores the start speed and lays out the icons 300 apart downward; the panel position
		// is left as it is.
		speed = 38; 
		for(int i=0;i<icons.Length;i++)
		{
			icons[i].transform.localPosition = new Vector3(0,-300*i, 0);
		}
	}
}
