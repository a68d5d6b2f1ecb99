/*
 * Fills one turntable slot with a count label and an item icon looked up in GameCenter.GD, and
 * lights an effect for the "JACKPOT" item when an effect object is assigned.
 */
using UnityEngine;

public class UITurntableItem : MonoBehaviour
{
    public int index;

    public UILabel lab;
    public UISprite sp;

    public GameObject eff;

    void Start()
    {
    }

    void Update()
    {
    }

    public void UpDataItemInfo(DailyDialItemInfo info, bool doNotCount1 = false)
    {
        // With doNotCount1, a count of exactly 1 shows no number, while other counts show as
        // usual.
        if (doNotCount1)
        {
            if (info.count == 1)
            {
                lab.text = string.Empty;
            }
            else
            {
                // Adding to string.Empty turns the count into its text, such as 5 into "5".
                lab.text = string.Empty + info.count;
            }
        }
        else
        {
            lab.text = string.Empty + info.count;
        }

        sp.spriteName = GameCenter.GD.GetItemInfo(info.itemId).icon;

        if (eff != null)
        {
            eff.SetActive(info.itemId == "JACKPOT");
        }
    }

    public void UpdateItemInfo(DialItemInfo info)
    {
        lab.text = string.Empty + info.count;
        sp.spriteName = GameCenter.GD.GetItemInfo(info.itemName).icon;
    }

}
