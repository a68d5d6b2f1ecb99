/*
 * Ranking window with five daily boards, each with its own manager, scroll view, row pool and row
 * for the current user. UpdateItems points shared fields at the matching set and fills the user's
 * own row. It then either hands the list to the manager for scrolling or lays out up to three rows
 * statically. Awake tags each manager with its board type so Start can fetch its reward table, and
 * the Click handlers request a new list when a tab is switched on.
 */
using UnityEngine;

public class WindowRank : MonoBehaviour 
{
	// CURRENT WINDOW TYPE
	public WindowType windowType = WindowType.TopBoardDayBox;	
	/// <summary>
	/// The board last requested; each Click handler does nothing when its board is already this
	/// one.
	/// </summary>
	public TopBoardDayType viewType = TopBoardDayType.AllTorpedo;
	
	public RankingItemManager torpedoManager;
	public RankingItemManager useManager;
	public RankingItemManager giveManager;
	public RankingItemManager coinManager;
	public RankingItemManager charmManager;
	
	public UIRankingItem selfTorpedoItem;
	public UIRankingItem selfUseItem;
	public UIRankingItem selfGiveItem;
	public UIRankingItem selfCoinItem;
	public UIRankingItem selfCharmItem;
	public UIScrollView torpedoScrollView;
	public UIScrollView itemUseScrollView;
	public UIScrollView itemGiveScrollView;
	public UIScrollView coinScrollView;
	public UIScrollView charmScrollView;
	
	public UIToggle toggleTorpedo;
	public UIToggle toggleUse;
	public UIToggle toggleGive;
	public UIToggle toggleCoin;
	public UIToggle toggleCharm;
	
	public UIRankingItem[] torpedoItems;
	public UIRankingItem[] useItems;
	public UIRankingItem[] giveItems;
	public UIRankingItem[] coinItems;
	public UIRankingItem[] charmItems;
	
	public TopBoardInfo[] nowInfos;
	
	/// <summary>
	/// Shared fields set by the switch in UpdateItems; getRewardInfo reads manager, so it must run
	/// after the switch.
	/// </summary>
	private UIRankingItem[] items;
	private UIRankingItem selfItem;
	private RankingItemManager manager;
	
	private UIScrollView scroll;
	
	void Awake()
	{
		torpedoManager.type = TopBoardDayType.AllTorpedo;
		useManager.type = TopBoardDayType.ItemUseSale;
		giveManager.type = TopBoardDayType.ItemGive;
		coinManager.type = TopBoardDayType.MostCoin;
		charmManager.type = TopBoardDayType.CharmNumber;
	}
	
	// Use this for initialization
	void Start () 
	{
		// Uses the types set in Awake; each reward table turns a rank index into an item id and
		// count.
		torpedoManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(torpedoManager.type);
		useManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(useManager.type);
		giveManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(giveManager.type);
		coinManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(coinManager.type);
		charmManager.rewardInfo = GameCenter.GD.GetTopBoardRewardInfo(charmManager.type);
		
		// 判斷是否是該分支 有則顯示魅力 無則繼續之前格式
		toggleCharm.gameObject.SetActive(GameCenter.IsNowBranch(BranchIdentifier.EvroTix));
		// The use-item tab is shown exactly when the charm tab is hidden.
		toggleUse.gameObject.SetActive(!toggleCharm.gameObject.activeSelf);
	}
	
	// 點開建構此視窗的時後收到的訊息
	public void UpdateItems(TopBoardDayType type, TopBoardInfo[] infos, TopBoardInfo self)
	{
		// nowInfos holds the latest list, whichever board it belongs to.
		nowInfos = infos;
		// A type with no case leaves the previous set in place, or null on the first call.
		switch(type)
		{
		case TopBoardDayType.ItemUseSale:
				items = useItems;
				selfItem = selfUseItem;
				manager = useManager;
				scroll = itemUseScrollView;
				break;
		case TopBoardDayType.ItemGive:
				items = giveItems;
				selfItem = selfGiveItem;
				manager = giveManager;
				scroll = itemGiveScrollView;
				break;
		case TopBoardDayType.MostCoin:
				items = coinItems;
				selfItem = selfCoinItem;
				manager = coinManager;
				scroll = coinScrollView;
				break;
		case TopBoardDayType.AllTorpedo:
				items = torpedoItems;
				selfItem = selfTorpedoItem;
				manager = torpedoManager;
				scroll = torpedoScrollView;
				break;
		case TopBoardDayType.CharmNumber:
				items = charmItems;
				selfItem = selfCharmItem;
				manager = charmManager;
				scroll = charmScrollView;
				break;
		}
		
		// The user's own row is filled before the empty check, so it is shown even when the list
		// is empty.
		selfItem.UpdateItem(self, getRewardInfo(self.index));
		
		if(infos.Length == 0)
		{
			scroll.gameObject.SetActive(false);
			return;
		}
		
		scroll.gameObject.SetActive(true);
		
		// More than three entries scroll through the manager; three or fewer are placed
		// statically.
		if(infos.Length > 3)
		{
			manager.enabled = true;
			scroll.enabled = true;
			
			manager.SetTopBoardInfo(infos);
			manager.RefreshAllChildren(false);
		}
		else
		{
			scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			scroll.transform.localPosition = Vector3.zero;
			
			manager.enabled = false;
			// With exactly three rows the scroll view stays enabled while the manager is off; with
			// one or two rows it is disabled.
			scroll.enabled = infos.Length == 3 ? true : false;
			for(int i = 0; i < items.Length; i++)
			{
				items[i].transform.localPosition = new Vector3(0, -i * manager.itemSize, 0);
				items[i].nowIndex = -i;
				if(i < infos.Length)
				{
					items[i].gameObject.SetActive(true);
					TopBoardInfo info = infos[i];
					items[i].UpdateItem(info, getRewardInfo(info.index));
				}
				else
					items[i].gameObject.SetActive(false);	
			}
		}
	}
	
	private IdWithCount getRewardInfo(int index)
	{
		return manager.rewardInfo.getRewardInfo(index);
	}
	
	public void ClickItemUseBox()
	{
		// Acts only when the toggle turns on and the board differs, so reselecting the same tab
		// sends no new request.
		if(toggleUse.value && viewType != TopBoardDayType.ItemUseSale)
		{
			viewType = TopBoardDayType.ItemUseSale;
			GameCenter.onUserGetTopDayList(viewType);
		}
	}
	
	public void ClickTorpedoBox()
	{
		if(toggleTorpedo.value && viewType != TopBoardDayType.AllTorpedo)
		{
			viewType = TopBoardDayType.AllTorpedo;
			GameCenter.onUserGetTopDayList(viewType);
		}
	}
	
	public void ClickItemGiveBox()
	{
		if(toggleGive.value && viewType != TopBoardDayType.ItemGive)
		{
			viewType = TopBoardDayType.ItemGive;
			GameCenter.onUserGetTopDayList(viewType);
		}
	}
	
	public void ClickCoinBox()
	{
		if(toggleCoin.value && viewType != TopBoardDayType.MostCoin)
		{
			viewType = TopBoardDayType.MostCoin;
			GameCenter.onUserGetTopDayList(viewType);
		}
	}
	
	public void ClickCharmBox()
	{
		if(toggleCharm.value && viewType != TopBoardDayType.CharmNumber)
		{
			viewType = TopBoardDayType.CharmNumber;
			GameCenter.onUserGetTopDayList(viewType);
		}
	}
}
