/*
 * Displays expend-rank entries in a recycled scrolling list. SetExpendRankInfo stores the array,
 * sets minIndex and hides the list when it is empty, and each row's position picks the entry
 * passed to its item component.
 */
using UnityEngine;

public class ExpendRankItemManager : UIWrapContent
{
	public UserExpendRankInfo[] infos;
	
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
	
	public void SetExpendRankInfo(UserExpendRankInfo[] _infos)
	{
		infos = _infos;
		minIndex = - (infos.Length -1);
		gameObject.SetActive( infos.Length == 0 ? false : true);
	}
	
	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// Uses the y position for vertical scroll views and x otherwise, divided by itemSize
			// and rounded.
			int realIndex = (mScroll.movement == UIScrollView.Movement.Vertical) ?
				Mathf.RoundToInt(item.localPosition.y / itemSize) :Mathf.RoundToInt(item.localPosition.x / itemSize);
			
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}
	
	public void InitItem(GameObject go, int index, int realIndex){
		UIExpendRankItem bt = go.GetComponentInChildren<UIExpendRankItem>();
		// realIndex must lie between minIndex and 0, because its absolute value is the array slot.
		UserExpendRankInfo char_info = infos[Mathf.Abs(realIndex)];
		bt.UpdateItem(go, index, realIndex, char_info);
	}
	
	public void RefreshAllChildren(bool delInEnd = false){
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform t = mChildren[i];
			UpdateItem(t, i);
		}
	}
}
