/*
 * Fills one PK leaderboard row from a TopBoardInfo and its reward. Places one to three get a
 * ranking sprite, other places a number, and index -1 a no-rank marker with no reward. The name,
 * score-title icon, frame and score are set in every case.
 */
using UnityEngine;

public class UIPKTopBoardItem : MonoBehaviour {

	public UISprite rankSp;
	public UISprite frameIcon;
	public UILabel rankLabel;
	
	public GameObject noRank;
	
	public UILabel nameLabel;
	public UISprite rankNameIcon;
	public UILabel valueLabel;
	
	public UISprite rewardIcon;
	public UILabel rewardValueLabel;
	public int nowIndex;
	
	public TopBoardInfo nowInfo;
	public IdWithCount nowIwc;
	
	// Use this for initialization
	void Start () {
	
	}

	public void UpdateItem(GameObject go, int index, int realIndex, TopBoardInfo info, IdWithCount iwc)
	{
		// realIndex is stored as the row's position; go and index are not read.
		nowIndex = realIndex;
		
		UpdateItem(info,iwc);
	}
	
	
	public void UpdateItem(TopBoardInfo info, IdWithCount iwc)
	{
		nowInfo = info;
		nowIwc = iwc;
		// Index 2 gives sprite "PVPranking2" and index 7 the label "7". An index of 0, or a
		// negative other than -1, matches neither branch and leaves the rank and reward widgets as
		// they were.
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
			rewardIcon.MakePixelPerfect();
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
		
		PKScoreTitleInfo sInfo = GameCenter.GD.GetPKScoreTitleInfo(info.value);
		rankNameIcon.spriteName = sInfo.titleIcon;
		frameIcon.spriteName = sInfo.titleFrameName;
		valueLabel.text = info.value.ToString();
	}
}
