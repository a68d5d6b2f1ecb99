/*
 * Fills one row of pool-fish cells from an array of fish, where slot i shows fish i and slots
 * beyond the array are hidden.
 */
using UnityEngine;

public class UIFishPoolItemRow : MonoBehaviour
{
	public int nowIndex;
	public UIPoolFishItem[] items;

	public PoolFish[] nowFishs;

	void Start ()
	{
	
	}

	/// <summary>
	/// nowIndex is set before the refresh because UpdatePoolFishItemRow passes it to every cell.
	/// </summary>
	public void UpdateItem (GameObject go, int index, int realIndex, PoolFish[] fishs, int selectIndex,int selectColumnIndex)
	{
		nowIndex = realIndex;
		nowFishs = fishs;
		UpdatePoolFishItemRow (fishs, selectIndex, selectColumnIndex);
	}

	public void UpdatePoolFishItemRow (PoolFish[] fishs, int selectIndex,int selectColumnIndex)
	{
		for (int i = 0; i < items.Length; i++) {
			if (i < fishs.Length) {
				items [i].gameObject.SetActive (true);
				items [i].UpdatePoolFishItem (fishs [i], nowIndex, selectIndex,selectColumnIndex);
			} else {
				items [i].gameObject.SetActive (false);
			}

		}
	}

	public int GetRealIndex ()
	{
		return nowIndex;
	}
}
