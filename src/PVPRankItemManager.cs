using UnityEngine;

/// <summary>
/// Grand-PK rank list, with rewards read from sign-up info 5.
/// </summary>
public class PVPRankItemManager : UIWrapContent {
	
	PvpSignUpInfo info;
	/// <summary>
	/// Names cover the top three rows and scores cover ten, so real indices must fall in 0..9
	/// unless the setters pass larger arrays.
	/// </summary>
	string[] nameList = new string[3];
	int[] scoreList = new int[10];
	protected override void  Start () {
		info = GameCenter.GD.GetPvpSignUpInfo(5);

		onInitializeItem = initItem;
		SortBasedOnScrollMovement();
		WrapContent();
		if (mScroll != null) mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		mFirstTime = false;
	}
	
	public void SetNameList(string[] _namelist) {
		nameList = _namelist;
	}
	public void SetScoreList(int[] _scorelist) {
		scoreList = _scorelist;
	}

	protected override void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem != null)
		{
			// If there is an onInitializeItem callback, simply call it. The callback function should
			// update the contents of the item according to the index or realIndex, whichever is desired.
			int realIndex = 
				mScroll.movement == UIScrollView.Movement.Vertical ? 
					Mathf.RoundToInt(-item.localPosition.y / this.itemSize) : 
						Mathf.RoundToInt(item.localPosition.x / this.itemSize);
			
			onInitializeItem(item.gameObject, index, realIndex);
		}
	}
	
	public void initItem(GameObject go, int index,int realIndex){
		UIGrandRankItem item = go.GetComponentInChildren<UIGrandRankItem>();
		// Reward arrays are offset by one from the row. The top three rows show player names;
		// lower rows show the reward index list entry instead.
		item.UpdateItem(go,index,realIndex,info.rewardList[realIndex+1],realIndex < 3 ?nameList[realIndex]:info.rewardIndexList[realIndex + 1] ,scoreList[realIndex]);
		
	}
}
