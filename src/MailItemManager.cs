using UnityEngine;

/// <summary>
/// Wrap list of mail. Item positions map to negative real indices, so Mathf.Abs gives the array
/// slot.
/// </summary>
public class MailItemManager : UIWrapContent {

	public MailInfo[] mainInfos;
	public int selectIndex = 1;
	
	// Use this for initialization
	protected override void Start () {
		onInitializeItem = InitItem;
		SortBasedOnScrollMovement();
		WrapContent();
		if (mScroll != null) mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		mFirstTime = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetMailInfo(MailInfo[] _infos) {
		mainInfos = _infos;
		// minIndex of −(n−1) keeps scrolling inside the n mails; an empty array hides the list.
		this.minIndex = -(mainInfos.Length - 1);
		this.gameObject.SetActive(mainInfos.Length == 0 ? false : true);
		if (mScroll != null) mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
	}

	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// If there is an onInitializeItem callback, simply call it. The callback function should
			// update the contents of the item according to the index or realIndex, whichever is desired.
			int realIndex = 
				mScroll.movement == UIScrollView.Movement.Vertical ? 
					Mathf.RoundToInt(item.localPosition.y / this.itemSize) : 
						Mathf.RoundToInt(item.localPosition.x / this.itemSize);
			
                             
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}
	
	public void InitItem(GameObject go, int index,int realIndex){
		UIMailItem tempItem2 = go.GetComponentInChildren<UIMailItem>();
		tempItem2.UpdateItem(go,index,realIndex,mainInfos[ Mathf.Abs(realIndex) ],selectIndex);
		
	}
	public void RefreshAllChildren(bool delInEnd = false)
	{
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform child = mChildren[i];
			UpdateItem(child,i);
		}
		if(delInEnd)
		{
			SpringPanel sp = mScroll.GetComponent<SpringPanel>();
			if(sp == null)
				sp = mScroll.gameObject.AddComponent<SpringPanel>();
			// Springs toward the list end: 48 when there are exactly 5 mails (minIndex −4),
			// otherwise 160 plus one itemSize for each mail beyond 5.
			sp.target = new Vector3(0,minIndex == -4?48:160+(Mathf.Abs(minIndex)-4)*itemSize , 0);
			sp.enabled = true;
		}
	}

}
