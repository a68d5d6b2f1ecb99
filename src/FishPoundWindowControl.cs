/*
 * Opens, refreshes and closes the fish pool window on top of the shared window handling in
 * WindowControl.
 */
using UnityEngine;

public class FishPoundWindowControl : WindowControl {
	
	public WindowFishPound windowFishPound;
	
	public GameObject buttonBackToLobby;
	
	
	void Start () {
		InitPrefab();
	}
	
	public override void OnRefreshSpecial(WindowType type, params object[] list){
		switch(type){
		case WindowType.FishPoundWindow:
			if(windowFishPound.gameObject.activeSelf){
				windowFishPound.UpdateAllPoolFish();
			}
			break;
		default:
			break;
		}
	}
	
	public void OpenWindowFishPool(){
		openWindow();
		if(!windowFishPound.gameObject.activeSelf){
			// Resetting the scale first makes the pop-in tween run from one tenth of full size up
			// to full size.
			windowFishPound.transform.localScale = Vector3.one;
			windowFishPound.gameObject.SetActive(true);
			iTween.ScaleFrom(windowFishPound.gameObject, iTween.Hash(
				"scale",Vector3.one/10,
				"time",0.3f,
				"easetype",iTween.EaseType.easeOutBack));
			
			// The pool is filled and the looked-at fish cleared only on opening, not when the
			// window is already shown.
			windowFishPound.UpdateAllPoolFish();
			
			windowFishPound.interfaceForFishPound.UIFISHPOUND.LookFish(null);
			
		}
	}
	
	public void CloseWindowFishPool(){
		windowFishPound.gameObject.SetActive(false);
		closeWindow();
	}
	
	public void LookFish(PoolFish fish){
		openWindow();
	}
}
