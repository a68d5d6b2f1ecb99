/*
 * Fills one ranking-list row from a TopBoardInfo and its reward: avatar, rank or no-rank marker,
 * reward, name, VIP tag and value.
 */
using UnityEngine;

public class UIRankingItem : MonoBehaviour {
	
	
	public UISprite userIcon;
	
	public UISprite rankSp;
	public UILabel rankLabel;
	
	public GameObject noRank;
	
	public UISprite avatarIcon;
	public UILabel nameLabel;
	public UISprite vipTag;
	
	public UILabel valueLabel;
	
	public UISprite rewardIcon;
	public UILabel rewardValueLabel;
	
	public int nowIndex;
	TopBoardInfo nowInfo;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void UpdateItem(GameObject go, int index, int realIndex, TopBoardInfo info, IdWithCount iwc)
	{
		nowIndex = realIndex;
		
		UpdateItem(info,iwc);
	}
	
	
	public void UpdateItem(TopBoardInfo info, IdWithCount iwc)
	{
		// avatarIndex is zero-based: 0 gives "head-01" and 9 gives "head-010".
		userIcon.spriteName = "head-0" + (info.avatarIndex + 1);
		
		// Places 1–3 use a ranking sprite, higher places a number, and -1 the no-rank marker with
		// no reward. Any other value leaves these widgets unchanged.
		if(info.index > 0)
		{
			noRank.gameObject.SetActive(false);
			if(info.index <= 3)
			{
				rankSp.gameObject.SetActive(true);
				rankSp.spriteName = "PVPranking" + info.index;
				rankLabel.gameObject.SetActive(false);
			}
			else
			{
				rankSp.gameObject.SetActive(false);
				rankLabel.gameObject.SetActive(true);
				rankLabel.text = (info.index) + "";
			}
			
			rewardIcon.gameObject.SetActive(true);
			rewardIcon.spriteName = GameCenter.GD.GetItemIcon(iwc.id);
			rewardValueLabel.text = iwc.count.ToString();
		}
		else if(info.index == -1)
		{
			//invalid
			noRank.gameObject.SetActive(true);
			rankSp.gameObject.SetActive(false);
			rankLabel.gameObject.SetActive(false);
			
			rewardIcon.gameObject.SetActive(false);
			rewardValueLabel.text = "无";
		}
		
		nameLabel.text = info.nickName;
		
		// vipLevel 3 gives sprite "VIP3".
		vipTag.spriteName = "VIP" + info.vipLevel;
		
		valueLabel.text = info.value.ToString();
	}
}
