/*
 * Drives the fish-pond screen's HUD: coins, diamonds, food, pond capacity, fry buttons and passive
 * attribute lines. Nothing refreshes until InitEnd sets waitInitEnd. After that, Update redraws
 * all of it every frame from fishPoundInterface.fishPoundManger and the current user. It also
 * pages a set of tip panels with wrapping arrows, and shows or hides the pond's fish when loading,
 * alerts or popups start or end. Clicking a fry button hatches that fry if any are held.
 */
using UnityEngine;

public class UIFishPound : MonoBehaviour
{
	public UISprite userIcon;
	public UILabel coinLabel;
	public UILabel diamondLabel;
	public UILabel foodLabel;

	public UILabel poolCapacityLabel;
	public GameObject hungryTip;
	public GameObject fishPoundTipHolder;
	public GameObject[] fishPoundTips;
	public GameObject buttonLeft;
	public GameObject buttonRight;
	public GameObject buttonOldFishPool;
	public UIFryItem[] fryItems;
	public UILabel attributeLvLabel;
	public UILabel[] attributes;
	public UIGrid fryGrid;
	public UIFishPoundItem selectFishItem;
	private int currentVipIndex;
	private bool waitInitEnd;
	public FishPoundInterface fishPoundInterface;
	private UserData nowUser;

	void Start ()
	{
		// The user is cached once here, and SetUserInfo reads coins and diamonds from this
		// reference. The tips open by themselves only on the first visit, because the flag is set
		// right after. Avatar id 0 maps to sprite head-01.
		nowUser = GameCenter.NowUser;
		buttonOldFishPool.SetActive (GameCenter.NowBranchSetting.lobbySetting.isShowingOldFishPool);

		userIcon.spriteName = "head-0" + (nowUser.userAvatorId + 1).ToString ();
		if (!GameCenter.GetUserSignRecorder (UserSignRecorderType.IsFinishFirstFishPoundIntro)) {
			ShowFishPoundTip ();
			GameCenter.SetUserSignRecorder (UserSignRecorderType.IsFinishFirstFishPoundIntro, true);
		}
	}
	
	void Update ()
	{
		// Guarded so the manager's lists are not read before InitEnd. The hunger tip shows while
		// fullFeedFoodCost has any entries.
		if (waitInitEnd) {
			UpdateFryItems ();
			SetAttribute ();
			SetUserInfo ();
			hungryTip.SetActive (fishPoundInterface.fishPoundManger.fullFeedFoodCost.Length > 0);
		}

	}

	public void InitEnd ()
	{
		//关闭返回大厅按钮
		waitInitEnd = true;
		FishPoundWindowControl windowFishPound = (FishPoundWindowControl)GameCenter.WINDOW;
		GameCenter.WINDOW.LoadingEnd ();
		windowFishPound.buttonBackToLobby.SetActive (false);

		// Click handlers are attached only here, and only to slots that have a fry entry at this
		// moment. UpdateFryItems later shows or hides slots but attaches no handlers.
		for (int i = 0; i < fryItems.Length; i++) {
			if (i < fishPoundInterface.fishPoundManger.fryItemCountList.Length) {
				fryItems [i].gameObject.SetActive (true);
				fryItems [i].UpdateItem (fishPoundInterface.fishPoundManger.fryItemCountList [i], false);
				UIEventListener.Get (fryItems [i].gameObject).onClick = onFishPoolActionBirth;
			} else {
				fryItems [i].gameObject.SetActive (false);
			}
		}
	}

	public void SetAttribute ()
	{
		// Label slots beyond passivityList are hidden; with 5 labels and 3 entries, slots 0 to 2
		// show.
		int total = (int)GameCenter.NowUser.passivity_total;

		attributeLvLabel.text = "属性LV" + total.ToString ();
		for (int i = 0; i < attributes.Length; i++) {
			if (i < GameCenter.NowUser.passivityList.Length) {
				attributes [i].gameObject.SetActive (true);
				attributes [i].text = GameCenter.NowUser.passivityList [i];

			} else {
				attributes [i].gameObject.SetActive (false);
			}
		}
	}

	public void UpdateSelectFish ()
	{
		if (selectFishItem.gameObject.activeSelf) {
			selectFishItem.UpdatePoundFish (selectFishItem.nowFish);
		}
	}

	public void SetUserInfo ()
	{
		
		coinLabel.text = nowUser.coin.ToString ();
		diamondLabel.text = nowUser.diamond.ToString ();
		// Food shows the count of the first food entry, or 0 when the list is empty.
		foodLabel.text = fishPoundInterface.fishPoundManger.fishFoodCountList.Length > 0 ? fishPoundInterface.fishPoundManger.fishFoodCountList [0].count.ToString () : "0";
		poolCapacityLabel.text = fishPoundInterface.fishPoundManger.poolHolding.ToString () + "/" + fishPoundInterface.fishPoundManger.poolCapacity.ToString ();
	}

	public void UpdateFryItems ()
	{
		for (int i = 0; i < fryItems.Length; i++) {
			if (i < fishPoundInterface.fishPoundManger.fryItemCountList.Length) {
				fryItems [i].gameObject.SetActive (true);
				fryItems [i].UpdateItem (fishPoundInterface.fishPoundManger.fryItemCountList [i], false);
			} else {
				fryItems [i].gameObject.SetActive (false);
			}
		}

	}

	public void clickLeftArrow ()
	{
		// The index wraps around: with 4 tips, left from 0 goes to 3, and right from 3 goes back
		// to 0.
		if (currentVipIndex == 0) {
			currentVipIndex = fishPoundTips.Length - 1;
		} else {
			currentVipIndex--;
		}
		
		updateFishPoundTip (currentVipIndex);
	}
	
	public void clickLRightArrow ()
	{
		if (currentVipIndex == fishPoundTips.Length - 1) {
			currentVipIndex = 0;
		} else {
			currentVipIndex++;
		}
		
		updateFishPoundTip (currentVipIndex);
	}
	
	private void updateFishPoundTip (int index)
	{
		currentVipIndex = index;
		for (int i = 0; i < fishPoundTips.Length; i++) {
			// SetActive is called only when a panel's state differs, which leaves only the panel
			// at index active.
			if (fishPoundTips [i].activeSelf != (i == currentVipIndex)) {
				fishPoundTips [i].SetActive (i == currentVipIndex);
			}
		}
	}

	public void GotoLobby ()
	{
		GameCenter.GotoLobbyScene (null);
	}

	public void GotoOldFishPool ()
	{
		GameCenter.GotoOldFishPool ();
	}

	public void ShowFishPoundTip ()
	{
		fishPoundTipHolder.SetActive (true);
		updateFishPoundTip (0);
	}

	public void HideFishPoundTip ()
	{
		fishPoundTipHolder.SetActive (false);
	}

	public void onFishPoolCapactiyUpgrade ()
	{
		fishPoundInterface.onActionUpgradePound ();
	}

	#region 各种弹窗中需要隐藏UI上的按钮

	public void OnBlackScreenLoadingStart ()
	{
		
		setFishPoolFishActive ();
	}

	public void OnBlackScreenLoadingEnd ()
	{
		setFishPoolFishActive ();
	}

	public void OnAlertStart ()
	{
		setFishPoolFishActive ();
	}

	public void OnAlertEnd ()
	{
		setFishPoolFishActive ();
	}

	public void setFishPoolFishActive ()
	{
		FishPoundWindowControl windowFishPound = (FishPoundWindowControl)GameCenter.WINDOW;
		if (windowFishPound.windowFishPound.gameObject.activeSelf) {
			// Fish show only while no loading, alert or item-get popup is open. All four start/end
			// hooks route here, so the state is recomputed from scratch each time.
			windowFishPound.windowFishPound.SetFishGoActive (!GameCenter.WINDOW.IsOnLoading () && !GameCenter.ALERT.IsOnAlert () && !GameCenter.WINDOW.getItemControl.IsOnGetItem ());
		}
	}

	#endregion

	public void onFishPoolActionBirth (GameObject go)
	{
		UIFryItem item = go.GetComponent<UIFryItem> ();
		// Hatching is requested by the fry's id only when its count is positive; a count of zero
		// shows a text-table warning instead.
		if (item.GetSelfIwc ().count > 0) {
			fishPoundInterface.onActionBirthFish (item.GetSelfIwc ().id);
		} else {
			GameCenter.ALERT.CreatWarningBox (GameCenter.DD.GetText ("S_FishPoundNewFewCount"), null, "确认信息", "确定");
		}
	}

	public void LookFish (PoundFish fish)
	{
		// A null fish hides the detail panel, and UpdateSelectFish refreshes the panel only while
		// it stays visible.
		selectFishItem.gameObject.SetActive (fish != null);
		if (fish != null) {
			selectFishItem.UpdatePoundFish (fish);
		}
	}
}
