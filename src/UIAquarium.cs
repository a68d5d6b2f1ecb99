/*
 * Runs the aquarium screen's header and fry panel. Start caches the fish pool interface and calls
 * SetUserInfo every second, which refreshes currency labels and, once the pool is initialised, the
 * capacity, honor and fry items. Update ends the loading screen the first time the pool reports it
 * is ready. The arrow methods cycle through the fish pool tip pages, and the loading and alert
 * hooks all call setFishPoolFishActive so pool fish are hidden while an overlay is up.
 */
using UnityEngine;

public class UIAquarium : MonoBehaviour {

	public UISprite userIcon;
	public UILabel  coinLabel;
	public UILabel  diamondLabel;
	public UILabel	dustLabel;
	public UILabel  poolCapacityLabel;
	public UILabel  honorLabel;
	public GameObject dustTip;
	public GameObject fishPoolTipHolder;
	public GameObject[] fishPoolTips;
	public GameObject buttonLeft;
	public GameObject buttonRight;
	public GameObject buttonFishPound;
	public UIFryItem[] fryItems;
	public UIGrid fryGrid;

	int currentVipIndex;
	bool waitInitEnd;
	FishPoolInterface fishPoolInterface;
	// Use this for initialization
	void Start () 
	{
		fishPoolInterface = GameCenter.InterfaceForFishPool;
		buttonFishPound.SetActive(GameCenter.NowBranchSetting.lobbySetting.isShowingNewFishPool);
		if(!GameCenter.GetUserSignRecorder(UserSignRecorderType.IsFinishFirstFishPoolIntro))
		{
			GameCenter.SetUserSignRecorder(UserSignRecorderType.IsFinishFirstFishPoolIntro, true);
		}
		// Repeats every second starting now, so the labels track coin, diamond and dust changes
		// without any event.
		InvokeRepeating("SetUserInfo",0,1.0f);
	}

	void Update()
	{
		if(fishPoolInterface.isInit)
		{
			// waitInitEnd makes this run only once, on the first frame after the pool reports it
			// is initialised.
			if(!waitInitEnd)
			{
				waitInitEnd = true;
				GameCenter.WINDOW.LoadingEnd();
				AquariumWindowControl awc = (AquariumWindowControl)GameCenter.WINDOW;
				awc.buttonBackToLobby.SetActive(false);
			}
		}
	}

	public void SetUserInfo()
	{
		UserData userData = GameCenter.NowUser;
		// Avatar ids start at 0, while sprite names count from 1: id 2 gives "head-03".
		userIcon.spriteName = "head-0"+(userData.userAvatorId+1).ToString();
		coinLabel.text = userData.coin.ToString();
		diamondLabel.text = userData.diamond.ToString();
		dustLabel.text = userData.dust.ToString();
		UpdateFryItems();
	}

	public void UpdateFryItems()
	{	
		if(fishPoolInterface.isInit)
		{
			poolCapacityLabel.text = fishPoolInterface.fishPoolManager.poolHolding.ToString()+"/"+fishPoolInterface.fishPoolManager.poolCapacity.ToString();
			honorLabel.text = fishPoolInterface.fishPoolManager.honorCount.ToString();
			for(int i = 0; i< fryItems.Length; i++)
			{
				// Fry slots beyond the manager's list are hidden, so 3 entries with 5 slots shows
				// the first three.
				if(i<fishPoolInterface.fishPoolManager.fryItemCountList.Length)
				{
					fryItems[i].gameObject.SetActive(true);
					fryItems[i].UpdateItem(fishPoolInterface.fishPoolManager.fryItemCountList[i], false);
					UIEventListener.Get(fryItems[i].gameObject).onClick = onFishPoolActionBirth;
				}
				else
				{
					fryItems[i].gameObject.SetActive(false);
				}
			}
			// Enabling the grid makes it lay out again around the slots that are now hidden.
			fryGrid.enabled  = true;
		}
	}

	public void clickLeftArrow()
	{
		// Wraps around: from the first tip, left goes to the last one.
		if(currentVipIndex == 0)
		{
			currentVipIndex = fishPoolTips.Length -1;
		}
		else
		{
			currentVipIndex--;
		}
		updateFishPoolTip(currentVipIndex);
	}

	public void clickLRightArrow()
	{
		// Wraps around: from the last tip, right goes back to the first one.
		if(currentVipIndex == fishPoolTips.Length -1)
		{
			currentVipIndex = 0;
		}
		else
		{
			currentVipIndex++;
		}
		updateFishPoolTip(currentVipIndex);
	}

	void updateFishPoolTip(int index)
	{
		currentVipIndex = index;
		for(int i = 0;i<fishPoolTips.Length;i++)
		{
			// Only tips whose state differs are toggled, leaving exactly the current one active.
			if(fishPoolTips[i].activeSelf != (i == currentVipIndex))
			{
				fishPoolTips[i].SetActive(i==currentVipIndex);
			}
		}
	}

	public void GotoLobby()
	{
		GameCenter.GotoLobbyScene(null);
	}
	public void GotoFishPound()
	{
		GameCenter.GotoFishPool();
	}
	public void ShowFishPoolTip()
	{
		fishPoolTipHolder.SetActive(true);
		updateFishPoolTip(0);

	}
	public void HideFishPoolTip()
	{
		fishPoolTipHolder.SetActive(false);
	}
	public void onFishPoolCapactiyUpgrade()
	{
		GameCenter.InterfaceForFishPool.onFishPoolCapactiyUpgrade();
	}

	public void OnBlackScreenLoadingStart()
	{
		setFishPoolFishActive();
	}
	
	public void OnBlackScreenLoadingEnd()
	{
		setFishPoolFishActive();
	}
	
	public void OnAlertStart()
	{
		setFishPoolFishActive();
	}
	
	public void OnAlertEnd()
	{
		setFishPoolFishActive();
	}

	public void ShowDustTip()
	{
		dustTip.SetActive(true);
	}

	public void CloseDustTip()
	{
		dustTip.SetActive(false);
	}

	public void setFishPoolFishActive()
	{
		AquariumWindowControl wc = (AquariumWindowControl)GameCenter.WINDOW;
		if(wc.windowFishPool.gameObject.activeSelf)
		{
			// Fish show only when no loading screen, alert or get-item view is open.
			wc.windowFishPool.SetFishGoActive(!(GameCenter.WINDOW.IsOnLoading()|| GameCenter.ALERT.IsOnAlert() || GameCenter.WINDOW.getItemControl.IsOnGetItem()));
		}
	}
	public void onFishPoolActionBirth(GameObject go)
	{
		fishPoolInterface.onFishPoolActionBirth(go.GetComponent<UIFryItem>().GetSelfIwc().id);
	}
}
