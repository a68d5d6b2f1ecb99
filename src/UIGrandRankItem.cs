/*
 * One leaderboard row showing the reward icon and count, the player name and score, and a rank tag
 * for the first three positions.
 */
using UnityEngine;

public class UIGrandRankItem : UIItem {

	public UISprite 		rankTagSp;
	public UISprite			rewardIcon;
	public UILabel			rewardCountLabel;
	public UILabel			nameLabel;
	public UILabel			scoreLabel;

	public GameObject		nameHolder;
	public GameObject		scoreHolder;
		
	void Start () {
		
	}

	public void UpdateItem (GameObject go, int index,int realIndex, IdWithCount iwc,string name,int score) {

				// realIndex 0, 1 and 2 get the tag.
				rankTagSp.gameObject.SetActive(realIndex < 3 ? true : false);
				rewardIcon.spriteName 	 = GameCenter.GD.GetItemIcon(iwc.id);
				rewardCountLabel.text 	 = "x" + iwc.count.ToString();
				nameLabel.text		     = name;
				// Scores of zero or below show as "--".
				scoreLabel.text		     = score > 0 ? score.ToString() : "--";
	}
}
