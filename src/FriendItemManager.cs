/*
 * Shows friend entries in a recycled scrolling list. SetFriendInfos stores the array, sets
 * minIndex, hides the list when it is empty and rebinds the clip-move handler, and each row maps
 * its position to an entry.
 */
using UnityEngine;

public class FriendItemManager : UIWrapContent
{
	public FriendInfo[] infos;
	
	// Use this for initialization
	protected override void Start ()
	{
		onInitializeItem = InitItem;
		SortBasedOnScrollMovement();
		WrapContent();
		
		if (mScroll != null)
		{
			mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		}
		
		mFirstTime = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void SetFriendInfos(FriendInfo[] _infos)
	{
		infos = _infos;
		// Rows occupy 0 down to -(Length-1), so 3 friends give minIndex -2.
		minIndex = - (infos.Length -1);
		gameObject.SetActive( infos.Length == 0 ? false : true);
		
		if (mScroll != null)
		{
			mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		}
	}
	
	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			int realIndex = (mScroll.movement == UIScrollView.Movement.Vertical) ?
				Mathf.RoundToInt(item.localPosition.y / itemSize) :Mathf.RoundToInt(item.localPosition.x / itemSize);
			
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}
	
	public void InitItem(GameObject go, int index, int realIndex){
		UIFriendItem bt = go.GetComponentInChildren<UIFriendItem>();
		// Expects realIndex within minIndex..0, since its absolute value indexes infos.
		FriendInfo char_info = infos[Mathf.Abs(realIndex)];
		bt.UpdateItem(go, index, realIndex, char_info);
	}

	public void RefreshAllChildren(bool delInEnd = false){
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			// Each pooled row is reactivated before it is rebound, so rows hidden earlier show
			// again.
			t.gameObject.SetActive (true);
			UpdateItem(t, i);
		}
	}
}
