/*
 * Shows one day of a newcomer sign-in list from a NewbeePromotionInfo, choosing the icon, prize
 * text and action button from isUse and buttonType.
 */
using UnityEngine;

public class UISignItem : MonoBehaviour {

	public UILabel dayLabel;
	public UISprite isUsedIcon;
	public GameObject reward;
	public UILabel prizeLabel;
	public UIButton buttonGet;
	public UIButton buttonSupplySign;
	public GameObject buttonComplete;

	public NewbeePromotionInfo nowInfo;
	public string nowEventId;

	void Start () {
	
	}

	public void UpdateSignItem(NewbeePromotionInfo info) {
		nowInfo = info;
		nowEventId = info.sevenEventId;
		// seq starts at zero, so seq 0 is labelled as day 1.
		dayLabel.text = "第"+(info.seq+1).ToString()+"天";
		if (info.buttonType != 0) {
			isUsedIcon.gameObject.SetActive(true);
			isUsedIcon.spriteName = info.isUse == 1 ? "TaskSignprogress_04" : "TaskSignprogress_05";
			isUsedIcon.MakePixelPerfect();
		} else {
			isUsedIcon.gameObject.SetActive(false);
		}
		reward.SetActive(info.isUse == 1);
		prizeLabel.text = info.isUse == 1 ? info.loginPrize : string.Empty;

		if (info.isUse == 1) {
			// With isUse 1, buttonType 1 shows a disabled get button, 2 an enabled one, 3 the
			// supply-sign button and 4 the complete marker; otherwise all three stay hidden.
			buttonGet.gameObject.SetActive(info.buttonType == 1 || info.buttonType == 2);
			buttonGet.isEnabled = info.buttonType == 2;
			buttonComplete.SetActive(info.buttonType == 4);
			buttonSupplySign.gameObject.SetActive(info.buttonType == 3);
		} else {
			buttonGet.gameObject.SetActive(false);
			buttonSupplySign.gameObject.SetActive(false);
			buttonComplete.SetActive(false);
		}

	}
}
