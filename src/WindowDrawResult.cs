/*
 * Shows lottery prize cards and lets the user open one. UpdateItem fills every card from
 * prizeList, which needs at least as many entries as there are cards, and hides the confirm
 * button. The first click on a clickable card locks all cards and sends the open request with the
 * index stored earlier by SetLotteryIndex. ShowResult then reveals the won prize on that card, and
 * its completion callback shows the confirm button.
 */
using UnityEngine;

public class WindowDrawResult : MonoBehaviour {

    public UILuckyDrawResultItem[] items;
    public GameObject buttonSure;
    private UILuckyDrawResultItem selectItem;
    private int lotteryIndex;
    private IdWithCount resultIwc;

	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateItem(LotteryInfo info)
    {
        buttonSure.SetActive(false);
        for (int i = 0; i < items.Length; i++)
        {
            items[i].UpdateItem(info.prizeList[i],onResultOver);
            UIEventListener.Get(items[i].gameObject).onClick=selectLottery;
        }
	}

    void selectLottery(GameObject go)
    {
        UILuckyDrawResultItem item = go.GetComponent<UILuckyDrawResultItem>();
        // Disabling every card before the request ensures only one card is chosen per draw.
        if (item.canClick)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].canClick = false;
            }
            selectItem = item;
            GameCenter.onUserOpenLottery(lotteryIndex);
        }
    }

    public void ShowResult(IdWithCount iwc)
    {
        // Requires a prior card click; selectItem is only set in selectLottery.
        selectItem.SelectItem(iwc);
    }

    public void CloseLottery()
    {
        gameObject.SetActive(false);
        GameCenter.WINDOW.closeWindow();
    }

    public void SetLotteryIndex(int index)
    { 
        lotteryIndex = index;
    }

    void onResultOver()
    {
        buttonSure.SetActive(true);
    }
}
