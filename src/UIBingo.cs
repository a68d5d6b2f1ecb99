/*
 * Shows a big-win popup with the coin amount and an optional item icon, and hides it on a timer.
 * Each new show restarts the timer, and closeBingo hides it at once.
 */
using UnityEngine;

public class UIBingo : MonoBehaviour {
    public GameObject holder;

    public GameObject itemHolder;
    public UILabel coinLabel;
    public UISprite coinBgr;
    public UISprite item;
    public UILabel itemCountLabel;
    public UILabel ratioLabel;
    
	// Use this for initialization
	void Start () {
	}

    public void showBingo(long coin, string id ,bool isTorpedo = false)
    {
        holder.SetActive(true);

        // The item icon area is shown only when an item id is given.
        itemHolder.gameObject.SetActive(id!=null);
        if (id != null)
        {
            item.spriteName = GameCenter.GD.GetItemIcon(id);
            item.MakePixelPerfect();
        }
        coinLabel.text = coin.ToString();
        if (isTorpedo)
        {
            // The torpedo variant uses its own background sprite; otherwise the default background
            // is used.
            coinBgr.spriteName = "bigfishbg-03";
        }
        else
        {
            coinBgr.spriteName = "bigfishbg-01";
        }
        coinBgr.MakePixelPerfect();
        // Cancelling the pending hide gives a repeated win the full 6 seconds instead of the
        // remainder of the earlier timer.
        if (IsInvoking("hideBingo"))
        {
            CancelInvoke("hideBingo");
        }
        Invoke("hideBingo", 6);
	}

    /// <summary>
    /// Gold-fish variant: it adds the multiplier text, for example ratio 5 shows as "5倍奖励", and
    /// hides after 3 seconds. It does not set the background sprite, so the one from the last
    /// showBingo remains.
    /// </summary>
    public void showGoldFishDeadBingo(long coin,string torpedoId,int ratio)
    {
        holder.SetActive(true);

        itemHolder.gameObject.SetActive(torpedoId!=null);
        if (torpedoId != null)
        {
            item.spriteName = GameCenter.GD.GetItemIcon(torpedoId);
            item.MakePixelPerfect();
        }
        coinLabel.text = coin.ToString();
        ratioLabel.text = ratio.ToString() + "倍奖励";
        coinBgr.MakePixelPerfect();
        if (IsInvoking("hideBingo"))
        {
            CancelInvoke("hideBingo");
        }
        Invoke("hideBingo", 3);
    }

    void hideBingo()
    {
        holder.SetActive(false);
    }

    public void closeBingo()
    {
        // Cancels the timer so a pending hide cannot fire after a later show.
        CancelInvoke("hideBingo");
        hideBingo();
    }
}
