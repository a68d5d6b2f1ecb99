/*
 * Feeds an array of event statuses into a recycled scrolling list. SetEventInfo stores the array
 * and sets the scroll bound. Each pooled row's position is mapped to an array slot, and that entry
 * is handed to the row's button along with the selected index.
 */
using UnityEngine;

public class EventItemManager : UIWrapContent
{
	public PromoEventStatus[] events;
	public int selectIndex = 1;
	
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

	public void SetEventInfo(PromoEventStatus[] _events)
	{
		events = _events;
		// Rows sit at 0 down to -(Length-1), so 5 events give minIndex -4; an empty array hides
		// the list instead.
		minIndex = - (events.Length -1);
		gameObject.SetActive( events.Length == 0 ? false : true);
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
		// Rows past the end of a list shorter than the pool are hidden.
		go.SetActive(Mathf.Abs(realIndex) < events.Length);
		if (!go.activeSelf) return;
		UIEventButton bt = go.GetComponentInChildren<UIEventButton>();
		// The absolute realIndex picks the event, and selectIndex is passed through to the button
		// unchanged.
		bt.UpdateItem(go, index, realIndex, events[Mathf.Abs(realIndex)], this.selectIndex);
	}

	public void RefreshAllChildren(){
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			UpdateItem(t, i);
		}
	}
	

}
