/*
 * Drives a wrapping scroll list of ranking entries, one entry per row. SetTopBoardInfo stores the
 * entries and sets the scroll bound. UpdateItem derives a row number from each child's position,
 * and InitItem passes the matching entry and its reward from rewardInfo to the row widget.
 * RefreshAllChildren redraws all children in place.
 */
using UnityEngine;

public class RankingItemManager : UIWrapContent
{
	public TopBoardInfo[] infos;
	public TopBoardDayType type;
	public TopRewardInfo rewardInfo;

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

	public void SetTopBoardInfo(TopBoardInfo[] _infos)
	{
		infos = _infos;
		// The rows run from 0 down to -(Length-1), so 10 entries give minIndex -9; the list is
		// hidden when the array is empty.
		minIndex = -(infos.Length-1);
		gameObject.SetActive((infos.Length==0 ? false : true));
	}
	
	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// The row is the position along the scroll axis divided by the item size, rounded.
			int realIndex = 
				mScroll.movement == UIScrollView.Movement.Vertical ? 
				Mathf.RoundToInt(item.localPosition.y / itemSize) : 
				Mathf.RoundToInt(item.localPosition.x / itemSize);
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}

	public void InitItem(GameObject go, int index, int realIndex)
	{
		UIRankingItem script = go.GetComponentInChildren<UIRankingItem>();
		// The absolute row number indexes the array, but the entry's own index field is what
		// selects its reward.
		TopBoardInfo tmpInfo = infos[Mathf.Abs(realIndex)];
		script.UpdateItem(go, index, realIndex, tmpInfo,rewardInfo.getRewardInfo(tmpInfo.index));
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
