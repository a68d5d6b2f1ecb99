/*
 * Fills one day's row of a promotion from a NewbeePromotionInfo and keeps the info and its event
 * id. The row shows the day as seq + 1, a progress bar, the prize labels, and a button set chosen
 * by buttonType.
 */
using UnityEngine;
public class UIMissionItem : MonoBehaviour
{
	public UILabel dayLabel;
	public UIProgressBar missionProgress;
	public UILabel missionProgressLabel;
	public GameObject complete;
	public UILabel[] prizeLabels;

	public UIButton buttonGet;
	public UIButton buttonSupplySign;
	public GameObject buttonUnUsed;
	public UILabel buttonUnUsedLabel;

	public GameObject todayEffect;

	public NewbeePromotionInfo nowInfo;
	public string nowEventId;

	void Start ()
	{
	}

	public void UpdateMissionItem (NewbeePromotionInfo info)
	{
		nowInfo = info;
		nowEventId = info.sevenEventId;
		dayLabel.text = "第" + (info.seq + 1) + "天";

		// Copying the values into floats makes count / target a real division, so 3 and 5 give
		// 0.6. When buttonType is 4, the bar is full and the label reads target/target.
		float count = info.progressBar;
		float target = info.target;
		missionProgress.value = info.buttonType == 4 ? 1 : count / target;
		missionProgressLabel.text = info.buttonType == 4 ? info.target + "/" + info.target : info.progressBar + "/" + info.target;
		complete.SetActive (info.buttonType == 4);
		// Labels beyond the prize count are hidden, so three labels with two prizes leave the
		// third one off.
		for (int i = 0; i < prizeLabels.Length; i++) {
			if (i < info.prize.Length) {
				prizeLabels[i].gameObject.SetActive (true);
				prizeLabels[i].text = info.prize[i].count + GameCenter.GD.GetItemInfo (info.prize[i].id).name;
			}
			else {
				prizeLabels[i].gameObject.SetActive (false);
			}
		}
		// buttonType 1 shows the today effect and a disabled get button, and 2 enables that
		// button. 3 shows the supply-sign button, while 0 and 4 show the unused button with their
		// own label text.
		todayEffect.SetActive (info.buttonType == 1);
		buttonGet.gameObject.SetActive (info.buttonType == 1 || info.buttonType == 2);
		buttonGet.isEnabled = info.buttonType == 2;

		buttonSupplySign.gameObject.SetActive (info.buttonType == 3);

		buttonUnUsed.SetActive (info.buttonType == 0 || info.buttonType == 4);
		if (info.buttonType == 0) {
			buttonUnUsedLabel.text = "未开始";
		}
		else if (info.buttonType == 4) {
			buttonUnUsedLabel.text = "已完成";
		}

	}
}
