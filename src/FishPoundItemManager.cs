using UnityEngine;

public class FishPoundItemManager : UIWrapContent
{
	public PoundFish[] infos;
	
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

	public void SetPoundFishInfos(PoundFish[] _infos)
	{
		infos = _infos;
		// This list grows in the positive direction, so it sets maxIndex instead of minIndex. For
		// example, 6 fish give a maxIndex of 5.
		maxIndex = _infos.Length-1;
		gameObject.SetActive( _infos.Length == 0 ? false : true);
		
		// The clip-move handler is bound again on every data update, in addition to Start.
		if (mScroll != null)
		{
			mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		}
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
		UIFishPoundItem bt = go.GetComponentInChildren<UIFishPoundItem>();
		// realIndex is already non-negative here, so Abs leaves it unchanged.
		if (infos == null || Mathf.Abs(realIndex) >= infos.Length) return;
		bt.UpdatePoundFish(go, index, realIndex, infos[Mathf.Abs(realIndex)]);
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
			// Springs horizontally to the end of the list. Five or fewer fish target x=0; otherwise
			// x = -(maxIndex-4)*itemSize - 928. For example, with 7 fish and itemSize 200, the
			// target is -2*200 - 928 = -1328.
			p.target = new Vector3(maxIndex <= 4 ? 0 : - (Mathf.Abs(maxIndex) - 4) * itemSize - 928, 0, 0);
			p.enabled = true;
		}
	}
}
