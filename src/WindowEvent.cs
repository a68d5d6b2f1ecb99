using UnityEngine;
using System.Linq;

/// <summary>
/// The events window, with three tabs: events, notices (the PublicNotice events) and the spending
/// ranking (expendRankControl). The event and notice tabs list their promo events in eventManager;
/// the row picked is shown in eventView.
/// </summary>
public class WindowEvent : MonoBehaviour
{
	public EventItemManager eventManager;
	public UIEventView eventView;
	public UIExpendRankControl expendRankControl;
	public UIToggle eventTog;
	public UIToggle noticTog;
	public UIToggle expendRankTog;

	public EventViewType viewType;

	/// <summary>
	/// Opens the window on a tab; Default is the events tab.
	/// </summary>
	public void RefreshEventStatus(EventViewType type)
	{
		eventTog.Set(type == EventViewType.Event, false);
		noticTog.Set(type == EventViewType.Notic, false);
		expendRankTog.Set(type == EventViewType.ExpendRank, false);
		showView(type);
	}

	// NGUI toggles fire on both check and uncheck; only a newly checked, different tab changes the
	// view.
	public void ShowEvent()
	{
		if(eventTog.value && viewType != EventViewType.Event) {
			showView(EventViewType.Event);
		}
	}

	public void ShowNotic()
	{
		if(noticTog.value && viewType != EventViewType.Notic) {
			showView(EventViewType.Notic);
		}
	}

	public void ShowExpendRank()
	{
		if(expendRankTog.value && viewType != EventViewType.ExpendRank) {
			showView(EventViewType.ExpendRank);
		}
	}

	void showView(EventViewType type)
	{
		viewType = type;
		ResetButtons();
		if(type == EventViewType.ExpendRank) {
			eventManager.gameObject.SetActive(false);
			expendRankControl.showExpendRank();
		} else {
			expendRankControl.closeExpendRank();
			UpdateEventStatus(type == EventViewType.Notic);
		}
	}

	/// <summary>
	/// A promo event changed (isNotice tells its kind): the list of that tab is rebuilt if it is open,
	/// keeping the row picked, and the event shown gets its new progress.
	/// </summary>
	public void UpdateEventStatus(bool isNotice)
	{
		if(viewType == EventViewType.ExpendRank || isNotice != (viewType == EventViewType.Notic)) {
			return;
		}
		PromoEventStatus[] events = GameCenter.NowPromoEvents == null ? new PromoEventStatus[0] :
			GameCenter.NowPromoEvents.Values.Where(e => (e.eventType == PromoEventType.PublicNotice) == isNotice).ToArray();
		eventManager.SetEventInfo(events);
		eventManager.selectIndex = eventView.selectIndex;
		eventManager.RefreshAllChildren();
		if(eventView.holder.activeSelf) {
			eventView.UpdateReward(eventView.nowStatus);
		}
	}

	/// <summary>
	/// Clears the row picked and the event shown.
	/// </summary>
	public void ResetButtons()
	{
		eventView.selectIndex = 1;
		eventManager.selectIndex = 1;
		eventView.HideView();
	}

	public void ResetViewType()
	{
		viewType = EventViewType.Idle;
	}
}
