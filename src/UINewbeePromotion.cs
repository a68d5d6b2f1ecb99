/*
 * Shows a seven-day newcomer promotion panel. Opening it makes the holder visible and then
 * refreshes it. A refresh sets the progress bar from the interface's current progress and fills
 * seven sign-in entries and seven mission entries from the interface's manager, and it does
 * nothing while the holder is hidden.
 */
using UnityEngine;

public class UINewbeePromotion : MonoBehaviour
{
	//节点
	public GameObject holder;
	public GameObject buttonNewbeePromotion;
	public GameObject onlyWXTip;
	public UIProgressBar progress;
	public UISignItem[] signs;
	public UIMissionItem[] missions;
	public NewbeePromotionInterface newbeeInterface;

	void Start ()
	{
		
	}

	//更新新手政策
	public void UpdateNewbeePromotion()
	{
		if(!holder.activeSelf)
			return;
		float tmp = newbeeInterface.nowProgress;
		// Progress is measured out of 6, so a current progress of 3 gives a bar value of 0.5.
		progress.value = tmp/6f;
		for (int i = 0; i < 7; i++)
		{
			signs[i].UpdateSignItem(newbeeInterface.newbeePromotionManager.GetAllLoginEvent()[i]);
			missions[i].UpdateMissionItem(newbeeInterface.newbeePromotionManager.GetAllMissionEvent()[i]);
		}
	}
	public void ShowNewbeePromotion()
	{
		holder.SetActive(true);
		UpdateNewbeePromotion();
	}

	public void CloseNewbeePromotion()
	{
		holder.SetActive(false);
	}
}
