/*
 * Opens and closes the aquarium's fish pool window with a scale-in tween, and answers
 * FishPoolWindow refreshes by redrawing the pool fish only while that window is shown; every other
 * refresh type goes to WindowControl.
 */
using UnityEngine;

/// <summary>
/// Window controller of the old aquarium scene, like FishPoundWindowControl for the pond.
/// </summary>
public class AquariumWindowControl : WindowControl {

	public WindowFishPool windowFishPool;

	public GameObject buttonBackToLobby;

	void Start () {
		InitPrefab();
	}

	public override void OnRefreshSpecial(WindowType type, params object[] list){
		if(type != WindowType.FishPoolWindow){
			base.OnRefreshSpecial(type, list);
		}else if(windowFishPool.gameObject.activeSelf){
			windowFishPool.UpdateAllPoolFish();
		}
	}

	public void OpenWindowFishPool(){
		openWindow();
		if(!windowFishPool.gameObject.activeSelf){
			// ScaleFrom tweens from one tenth up to the current scale, so the scale is reset to
			// one first.
			windowFishPool.transform.localScale = Vector3.one;
			windowFishPool.gameObject.SetActive(true);
			iTween.ScaleFrom(windowFishPool.gameObject, iTween.Hash(
				"scale",Vector3.one/10,
				"time",0.3f,
				"easetype",iTween.EaseType.easeOutBack));
			// Refreshes are skipped while the window is hidden, so the fish are drawn on opening.
			windowFishPool.UpdateAllPoolFish();
		}
	}

	public void CloseWindowFishPool(){
		windowFishPool.gameObject.SetActive(false);
		closeWindow();
	}
}
