using UnityEngine;

/// <summary>
/// Wrap list for the PK top board; each row is paired with the reward for its board index.
/// </summary>
public class PKRankItemManager : UIWrapContent {
	
	public TopBoardInfo[] infos;
	public TopBoardDayType type;
	public TopRewardInfo rewardInfo;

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
	
	public void SetTopBoardInfo(TopBoardInfo[] _infos) {
		this.infos = _infos;
		
		// Keeps scrolling within the data; an empty board hides the list.
		this.minIndex = -(infos.Length-1);
		this.gameObject.SetActive(infos.Length == 0 ? false : true);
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

		UIPKTopBoardItem item = go.GetComponentInChildren<UIPKTopBoardItem>();
		
		// Real indices run 0, −1, −2… as rows go down, so the absolute value is the array index.
		TopBoardInfo boardInfo = ((TopBoardInfo)(infos[Mathf.Abs(realIndex)]));

				
		// rewardInfo has to be set before rows are drawn, because every row looks up its reward
		// through it.
		item.UpdateItem(go,index,realIndex,boardInfo,rewardInfo.getRewardInfo(boardInfo.index));
		
		
	}

	/// <summary>
	/// Redraws every pooled child at its current position after the data changes.
	/// </summary>
	public void RefreshAllChildren(bool delInEnd = false)
	{
		for (int i = 0, imax = mChildren.Count; i < imax; ++i)
		{
			Transform child = mChildren[i];
			UpdateItem(child,i);
		}

	}
}
