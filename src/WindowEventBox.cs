using UnityEngine;

/// <summary>
/// The event-box window: lists the boxes of the event box the lobby got (EventBoxInterface) each time
/// it opens. Opening a box closes the box tip.
/// </summary>
public class WindowEventBox : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel descLabel;
	public UIEventBoxItem[] items;
	public GameObject eventBoxTip;

	void OnEnable()
	{
		// The window can be enabled at load, before the lobby has the box status.
		if(GameCenter.InterfaceForEventBox == null || GameCenter.InterfaceForEventBox.eventBoxStatus == null) {
			return;
		}
		EventBoxStatus status = GameCenter.InterfaceForEventBox.eventBoxStatus;
		titleLabel.text = status.title;
		descLabel.text = status.desc;
		for(int i = 0; i < items.Length; i++) {
			items[i].gameObject.SetActive(i < status.boxList.Length);
			if(i < status.boxList.Length) {
				items[i].UpdateEventBoxItem(status.boxList[i]);
				items[i].openBoxCallBack = HideEventBoxTip;
			}
		}
	}

	public void HideEventBoxTip()
	{
		eventBoxTip.SetActive(false);
	}
}
