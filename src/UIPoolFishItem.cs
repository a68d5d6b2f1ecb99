/*
 * Shows one fish-pool grid cell: the icon, the equipped and marked flags, one state tag and a
 * selection highlight. A null fish shows an empty cell instead.
 */
using UnityEngine;

public class UIPoolFishItem : MonoBehaviour {

	public UISprite stateTagSp;
	public UISprite icon;
	public UISprite mark;
	public GameObject isEquiped;
	
	public GameObject selectEffect;
	
	public int nowRowIndex;
	public int nowIndex;
	
	public PoolFish nowFish;
	
	void Start () {
	
	}
	
	public void UpdatePoolFishItem(PoolFish fish, int rowIndex, int selectRowIndex, int selectColumnIndex)
	{
		nowRowIndex = rowIndex;
		
		// The cell is highlighted only when both row and column match the selection; nowIndex
		// serves as the column and is not set here.
		selectEffect.SetActive(nowRowIndex == selectRowIndex && nowIndex == selectColumnIndex);
		
		UpdatePoolFishItem(fish);
	}
	
	public void UpdatePoolFishItem(PoolFish fish)
	{
		nowFish = fish;
		
		if(fish != null)
		{
			icon.gameObject.SetActive(true);
			
			icon.spriteName = GameCenter.GD.GetFishInfo(fish.fishType).icon;
			
			stateTagSp.gameObject.SetActive(true);
			
			isEquiped.SetActive(fish.isEquiped);
			// Only one tag shows, by priority: grow-up ready, then earning, then old. Otherwise
			// the tag is hidden.
			if(fish.isCanGrownUp)
			{
				stateTagSp.spriteName = "FishGrown";
			}
			else if(fish.isCanEarnMoney)
			{
				stateTagSp.spriteName = "FishEarn";
			}
			else if(fish.fishStage == PoolFishStage.Old)
			{
				stateTagSp.spriteName = "FishOld";
			}
			else
			{
				stateTagSp.gameObject.SetActive(false);
			}
			
			mark.gameObject.SetActive(fish.isMarked);
		}
		else
		{
			SetNullItem();
		}
	}
	
	public void SetNullItem()
	{
		nowFish = null;
		
		stateTagSp.gameObject.SetActive(false);
		icon.gameObject.SetActive(false);
		mark.gameObject.SetActive(false);
		isEquiped.SetActive(false);
		
		// This clears any highlight set just before, so an empty cell is never highlighted.
		selectEffect.SetActive(false);
	}
	
	public int[] GetNowIndex()
	{
		return new int[]{nowRowIndex,nowIndex};
	}
}
