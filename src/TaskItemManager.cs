/*
 * Drives a wrapping scroll list of tasks, one per row. SetTaskInfo stores the tasks and sets the
 * scroll bound. UpdateItem turns each child's position into a row number, and InitItem gives the
 * matching task to the task item widget. RefreshAllChildren reactivates and redraws every child.
 */
using UnityEngine;

public class TaskItemManager : UIWrapContent
{
	public UserOneTask[] list;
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

	public void SetTaskInfo(UserOneTask[] _list)
	{
		list = _list;
		// The bound is minus the last index: 6 tasks give minIndex -5; an empty list hides the
		// object.
		minIndex = -(list.Length-1);
		gameObject.SetActive((list.Length==0 ? false : true));
	}
	
	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// The row comes from the child's offset along the scroll axis divided by the item
			// size, rounded.
			int realIndex = 
				mScroll.movement == UIScrollView.Movement.Vertical ? 
				Mathf.RoundToInt(item.localPosition.y / itemSize) : 
				Mathf.RoundToInt(item.localPosition.x / itemSize);
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}

	public void InitItem(GameObject go, int index, int realIndex)
	{
		UITaskItem script = go.GetComponentInChildren<UITaskItem>();
		script.UpdateTaskItem(go, index, realIndex, list[Mathf.Abs(realIndex)]);
	}
	
	public void RefreshAllChildren()
	{
		for (int index = 0, imax = mChildren.Count; index < imax; ++index)
		{
			Transform trans = mChildren[index];
			// Children are switched back on before redrawing, so ones hidden earlier show again.
			trans.gameObject.SetActive(true);
			UpdateItem(trans, index);
		}
	}
}
