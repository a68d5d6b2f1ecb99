/*
 * Banner that shows a coin total and an optional bonus, then hides itself after six seconds unless
 * closed sooner.
 */
using UnityEngine;

public class UITorpedoBingo : MonoBehaviour
{
    public GameObject holder;

    public UILabel coinLabel;
    public UILabel coinAddonLabel;

    void Start()
    {

    }

    public void showBingo(long coin, int coinAddon = 0)
    {
        holder.SetActive(true);

        coinLabel.text = coin.ToString();
        coinAddonLabel.text = "+" + coinAddon.ToString();
        // The bonus label is hidden when the bonus is 0.
        coinAddonLabel.gameObject.SetActive(coinAddon != 0);
        
        // A repeat call restarts the six-second timer rather than keeping the earlier deadline.
        if (IsInvoking("hideBingo"))
        {
            CancelInvoke("hideBingo");
        }
        Invoke("hideBingo", 6f);
    }

    void hideBingo()
    {
        holder.SetActive(false);
    }

    public void closeBingo()
    {
        CancelInvoke("hideBingo");
        hideBingo();
    }
}
