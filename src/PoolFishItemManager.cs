/*
 * Feeds a wrapping scroll list in which each row shows up to three fish, taken in order from
 * infos. SetPoolFishInfos stores the fish and sets the scroll bound. UpdateItem turns a child's
 * position into a row number, and InitItem passes that row's fish and the selected cell to the row
 * widget. RefreshAllChildren redraws every child after the data or selection changes.
 */
using UnityEngine;

public class PoolFishItemManager : UIWrapContent
{
	public PoolFish[] infos;
	public int selectRowIndex = 1;
	public int selectColumnIndex = -1;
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

	public void SetPoolFishInfos(PoolFish[] _infos)
	{
		infos = _infos;
		float a = _infos.Length;
		float b = Mathf.Ceil(a / 3);
		// Rows hold three fish, so the bound comes from the row count, not the fish count: 7 fish
		// give Ceil(7/3) = 3 rows and minIndex -2.
		minIndex = -((int)b - 1);

		gameObject.SetActive((infos.Length==0 ? false : true));
	}
	
	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// The row number is the child's offset along the scroll axis divided by the item size,
			// rounded; InitItem uses its absolute value.
			int realIndex = 
				mScroll.movement == UIScrollView.Movement.Vertical ? 
				Mathf.RoundToInt(item.localPosition.y / itemSize) : 
				Mathf.RoundToInt(item.localPosition.x / itemSize);
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}

	public void InitItem(GameObject go, int index, int realIndex)
	{
		UIFishPoolItemRow script = go.GetComponentInChildren<UIFishPoolItemRow>();

		var tmpl = new System.Collections.Generic.List<PoolFish>();
		// Integer division groups the fish by three: realIndex -2 picks indices 6, 7 and 8, so the
		// last row can hold fewer than three.
		for (int i = 0; i < infos.Length; i++)
		{
			if (i / 3 == Mathf.Abs(realIndex))
			{
				tmpl.Add(infos[i]);
			}
		}
		script.UpdateItem(go, index, realIndex, tmpl.ToArray(),selectRowIndex,selectColumnIndex);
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
