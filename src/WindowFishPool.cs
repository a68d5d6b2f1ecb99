using UnityEngine;

/// <summary>
/// The old aquarium's fish list, three fish to a row. Its fish models (under fishHolder) are drawn in
/// front of the panel, so they are hidden while anything covers the window.
/// </summary>
public class WindowFishPool : MonoBehaviour
{
	public PoolFishItemManager manager;
	public GameObject fishHolder;

	public void UpdateAllPoolFish ()
	{
		manager.SetPoolFishInfos (GameCenter.InterfaceForFishPool.fishPoolManager.fishList);
		manager.RefreshAllChildren ();
	}

	public void SetFishGoActive (bool active)
	{
		fishHolder.SetActive (active);
	}
}
