/*
 * Drives a wrapping scroll list of task categories, one per row. SetTaskCategoryInfo stores the
 * categories and sets the scroll bound. UpdateItem maps each child's position to a row number, and
 * InitItem passes the category and selectIndex to the category button. RefreshAllChildren redraws
 * all children, for example after the selection changes.
 */
using UnityEngine;

public class TaskCategoryItemManager : UIWrapContent
{
	public UserOneTaskCategory[] list;
	public int selectIndex = 1;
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

	public void SetTaskCategoryInfo(UserOneTaskCategory[] _list)
	{
		list = _list;
		// 4 categories give rows 0 to -3, so minIndex is -3; no categories hide the list.
		minIndex = -(_list.Length-1);
		gameObject.SetActive((_list.Length==0 ? false : true));
	}
	
	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// The row is the axis offset over the item size, rounded.
			int realIndex = 
				mScroll.movement == UIScrollView.Movement.Vertical ? 
				Mathf.RoundToInt(item.localPosition.y / itemSize) : 
				Mathf.RoundToInt(item.localPosition.x / itemSize);
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}

	public void InitItem(GameObject go, int index, int realIndex)
	{
		UITaskCategoryButton script = go.GetComponentInChildren<UITaskCategoryButton>();
		// The absolute row number indexes the list directly.
		script.UpdateItem(go, index, realIndex, list[Mathf.Abs(realIndex)],selectIndex);
	}
	
	public void RefreshAllChildren()
	{
		for (int index = 0, imax = mChildren.Count; index < imax; ++index)
		{
			Transform trans = mChildren[index];
			UpdateItem(trans, index);
		}
	}
}
