/*
 * Fills a row of item slots from a reward list and hides slots beyond the list's length. JACKPOT
 * entries are shown as a text description chosen by their count instead of as a counted item.
 */
using UnityEngine;

public class UIPKReward : MonoBehaviour {
    public UIItem[] items;
    public IdWithCount[] nowIwcs;

	void Start () {
	
	}

    public void UpdateItems(IdWithCount[] iwcs)
    {
        nowIwcs = iwcs;
        for (int i = 0; i < items.Length; i++)
        {
            if (i < iwcs.Length)
            {
                items[i].gameObject.SetActive(true);
                if (iwcs[i].id == "JACKPOT")
                {
                    string desc = "乐透 抽奖机会";
                    // Counts 6, 3, 2 and 1 map to 100%, 60%, 40% and 20%. Any other count keeps
                    // the default text without a percentage.
                    switch(iwcs[i].count)
                    {
                        case 6:
                            desc = "乐透抽奖机会 100%";
                            break;
                        case 3:
                            desc = "乐透抽奖机会 60%";
                            break;
                        case 2:
                            desc = "乐透抽奖机会 40%";
                            break;
                        case 1:
                            desc = "乐透抽奖机会 20%";
                            break;
                    }
                    items[i].UpdateItem(new IdWithDesc(iwcs[i].id, desc));
                }
                else
                    items[i].UpdateItem(iwcs[i], false);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
    }
}
