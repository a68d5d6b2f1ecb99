using UnityEngine;

/// <summary>
/// The pond's fish list. A click on a row shows that fish in the pond screen's detail panel. The
/// rows' fish models (under fishNode) are drawn in front of the panel, so they are hidden while
/// anything covers the window.
/// </summary>
public class WindowFishPound : MonoBehaviour
{
	public FishPoundInterface interfaceForFishPound;
	public FishPoundItemManager manager;

	void Start ()
	{
		foreach (UIFishPoundItem item in manager.GetComponentsInChildren<UIFishPoundItem> (true)) {
			UIEventListener.Get (item.gameObject).onClick = clickLookFish;
		}
	}

	public void UpdateAllPoolFish ()
	{
		manager.SetPoundFishInfos (interfaceForFishPound.fishPoundManger.fishList);
		manager.RefreshAllChildren ();
	}

	public void SetFishGoActive (bool active)
	{
		foreach (UIFishPoundItem item in manager.GetComponentsInChildren<UIFishPoundItem> (true)) {
			item.fishNode.gameObject.SetActive (active);
		}
	}

	void clickLookFish (GameObject go)
	{
		interfaceForFishPound.UIFISHPOUND.LookFish (go.GetComponent<UIFishPoundItem> ().nowFish);
	}
}
