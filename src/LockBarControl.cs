/*
 * Shows a fill bar tied to a locked fish: setLockFish stores a new fish and shows the bar, or
 * hides it when given null, and LateUpdate maps the fish's collider centre into the bar's local
 * space to set the sprite fill.
 */
using UnityEngine;

public class LockBarControl : MonoBehaviour {
	FishControl fc = null;
	UISprite sp = null;

	public void setLockFish(FishControl _fc){
		if(fc != null && !fc.Equals(_fc) || fc == null){
			fc = _fc;
			if(_fc != null){
				gameObject.SetActive(true);

			}
			else{
				gameObject.SetActive(false);
				
			}
		}
		
	}

	void Start () {
		sp = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {

	}

	void LateUpdate(){
		Vector3 fishPosOnWorld = fc.MainBoxCollider.bounds.center;
		Vector3 fishPosOnScreen = Camera.main.WorldToScreenPoint(fishPosOnWorld);        
		Vector3 fishPosInUI = UICamera.mainCamera.ScreenToWorldPoint (fishPosOnScreen);
		Vector3 tar = transform.InverseTransformPoint(fishPosInUI);

		// The vertical distance is floored to a multiple of 79, less one step, over 1500: if |y| =
		// 400, then 395 - 79 = 316 and the fill is about 0.21. Any |y| below 158 gives zero.
		float ddd = Mathf.Abs(tar.y) % 79.0f;
		ddd = Mathf.Abs(tar.y) - ddd - 79.0f;
		if(ddd < 0.0f){
			ddd = 0.0f;
		}
		sp.fillAmount = (ddd)/1500.0f;

	}
}
