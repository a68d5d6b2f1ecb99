/*
 * Drives a wrapping scroll list of give records, one per row. SetRecordInfo stores the array and
 * sets the scroll bound. UpdateItem maps each child's position to a row number, and InitItem hands
 * the matching record and selectIndex to the mail item widget. RefreshAllChildren redraws every
 * visible child.
 */
using UnityEngine;

public class RecordItemManager : UIWrapContent
{
	public GiveRecorderInfo[] recordInfos;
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

	public void SetRecordInfo(GiveRecorderInfo[] _infos)
	{
		recordInfos = _infos;
		// With 5 records the rows span 0 to -4, so minIndex is -4; an empty array hides the list.
		minIndex = -(recordInfos.Length-1);
		gameObject.SetActive((recordInfos.Length==0 ? false : true));
	}
	
	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// Rounded offset over item size gives the row, which InitItem makes positive before
			// indexing.
			int realIndex = 
				mScroll.movement == UIScrollView.Movement.Vertical ? 
				Mathf.RoundToInt(item.localPosition.y / itemSize) : 
				Mathf.RoundToInt(item.localPosition.x / itemSize);
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}

	public void InitItem(GameObject go, int index, int realIndex)
	{
		UIMailItem script = go.GetComponentInChildren<UIMailItem>();
		// selectIndex is passed on unchanged, so changing it needs RefreshAllChildren to show.
		script.UpdateRecordItem(go, index, realIndex, recordInfos[Mathf.Abs(realIndex)],selectIndex);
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
