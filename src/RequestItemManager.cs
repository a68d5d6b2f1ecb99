/*
 * Drives a wrapping scroll list of friend requests, one per row. SetRequestInfos stores the
 * requests and sets how far the list may scroll. UpdateItem derives a row number from each child's
 * position, and InitItem gives the matching request to the friend item widget. RefreshAllChildren
 * redraws every child.
 */
using UnityEngine;

public class RequestItemManager : UIWrapContent
{
	public RequestInfo[] infos;
	protected override void Start()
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
	
	void Update()
	{
	}

	public void SetRequestInfos(RequestInfo[] _infos)
	{
		infos = _infos;
		// The bound is minus the last index: 3 requests give minIndex -2; an empty array hides the
		// object.
		minIndex = -(infos.Length-1);

		gameObject.SetActive((infos.Length==0 ? false : true));
	}
	
	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// The row is the child's axis offset divided by the item size, rounded.
			int realIndex = 
				mScroll.movement == UIScrollView.Movement.Vertical ? 
				Mathf.RoundToInt(item.localPosition.y / itemSize) : 
				Mathf.RoundToInt(item.localPosition.x / itemSize);
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}

	public void InitItem(GameObject go, int index, int realIndex)
	{
		UIFriendItem script = go.GetComponentInChildren<UIFriendItem>();
		// Negative row numbers become positive array indices here.
		RequestInfo tmpInfo = infos[Mathf.Abs(realIndex)];
		script.UpdateItem(go, index, realIndex, tmpInfo);
	}
	
	public void RefreshAllChildren(bool delInEnd = false)
	{
		for (int index = 0, imax = mChildren.Count; index < imax; ++index)
		{
			Transform trans = mChildren[index];
			UpdateItem(trans, index);
		}
	}
}
