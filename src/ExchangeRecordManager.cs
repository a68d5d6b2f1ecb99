/*
 * Shows item exchange records in a recycled scrolling list, mapping each pooled row's position to
 * a record. RefreshAllChildren rebinds every row and can spring the view toward the end of the
 * list.
 */
using UnityEngine;

public class ExchangeRecordManager : UIWrapContent
{
	private ItemExchangeRecorder[] infos;
	
	// Use this for initialization
	protected override void Start ()
	{
		onInitializeItem = initItem;
		SortBasedOnScrollMovement();
		WrapContent();
		
		if (mScroll != null)
		{
			mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		}
		
		mFirstTime = false;
	}
	
	
	public  void SetExchangeRecorder(ItemExchangeRecorder[] _infos)
	{
		infos = _infos;
		// Rows run from 0 down to -(Length-1), and initItem indexes the array with the absolute
		// value.
		minIndex = - (_infos.Length -1);
		gameObject.SetActive( _infos.Length == 0 ? false : true);
	}
	
	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// The position divided by itemSize and rounded gives the slot: y = -300 with itemSize
			// 100 yields -3, which is record 3.
			int realIndex = (mScroll.movement == UIScrollView.Movement.Vertical) ?
				Mathf.RoundToInt(item.localPosition.y / itemSize) :Mathf.RoundToInt(item.localPosition.x / itemSize);
			
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}
	
	public void initItem(GameObject go, int index, int realIndex)
	{
		UIExchangeRecorderItem bt = go.GetComponentInChildren<UIExchangeRecorderItem>();
		bt.UpdateItem(go, index, realIndex, infos[Mathf.Abs(realIndex)]);
	}
	
	public void RefreshAllChildren(bool delInEnd = false){
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			UpdateItem(t, i);
		}
		if (delInEnd) {
			SpringPanel p = mScroll.GetComponent<SpringPanel>();
			if( p == null){
				p = mScroll.gameObject.AddComponent<SpringPanel>();
			}
			// The ternary covers the whole sum: minIndex -4 targets y 48, otherwise 160 +
			// (|minIndex| - 4) * itemSize, so 7 records with itemSize 100 give 360.
			p.target = new Vector3(0, minIndex == -4 ? 48:160 + (Mathf.Abs(minIndex) - 4) * itemSize, 0);
			p.enabled = true;
		}
	}
}
