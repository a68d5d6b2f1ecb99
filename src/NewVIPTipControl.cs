/*
 * Works as a toggle: a call while the tip is visible only hides it. Otherwise, an id found in
 * NEW_VIP_JP_LOTTERY_TEXT shows that text with @1 replaced by the count, and any other id shows
 * the item icon with its count.
 */
using UnityEngine;

public class NewVIPTipControl : MonoBehaviour {

	public GameObject rewardItem;
	public UILabel rewardItemCount;
	public UISprite rewardItemItem;
	public UILabel rewardDesc;
	public UILabel taskChargeProgress;
	public UILabel taskFireProgress;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void showInfo(IdWithCount reward, string[] taskProgress = null) {
		if(gameObject.activeSelf) {
			gameObject.SetActive(false);
			return;
		}
		if(GameConstant.NEW_VIP_JP_LOTTERY_TEXT.ContainsKey (reward.id)) {
			rewardItem.SetActive(false);
			rewardDesc.gameObject.SetActive(true);
			
			rewardDesc.text = GameConstant.NEW_VIP_JP_LOTTERY_TEXT[reward.id].Replace("@1",reward.count.ToString());
			

			
		}
		else {
			rewardItem.SetActive(true);
			rewardDesc.gameObject.SetActive(false);
			rewardItemItem.spriteName = GameCenter.GD.GetItemIcon(reward.id);
			rewardItemCount.text = reward.count.ToString();
		}
		// The progress labels change only when both exist and at least two strings are given;
		// otherwise they keep their old text.
		if(taskProgress != null && taskProgress.Length > 1 && taskChargeProgress != null && taskFireProgress != null) {
			taskChargeProgress.text = taskProgress[0];
			taskFireProgress.text = taskProgress[1];
		}
		gameObject.SetActive(true);
	}
}
