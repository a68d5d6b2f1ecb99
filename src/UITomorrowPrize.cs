/*
 * Next-day prize popup and its menu button, driven by postClient. Update polls the client each
 * frame to enable drawing and to show an hh:mm:ss countdown, while UpdateTomorrowPrize sets the
 * title, the prize slots and the menu grid layout.
 */
using UnityEngine;

public class UITomorrowPrize : MonoBehaviour
{

    public GameObject holder;

    public UISprite titleIcon;

    public GameObject menuButtonTomorrowPrize;
    public UILabel menuTomorrowTimeLable;

    public UIButton buttonDraw;
    public UILabel timeLabel;

    public UIItem[] prizeItems;

    public PostOfficeClientForTomorrowPrize postClient;

    void Start()
    {

    }

    void Update()
    {
        // While the popup is open, the draw button follows isReadyToDraw, and for a non-first
        // prize the label counts down. It is blank when timeToDraw is 0.
        if (holder.activeSelf)
        {
            buttonDraw.isEnabled = postClient.isReadyToDraw;
            if (!postClient.isFirstPrize)
            {
                // Splits seconds into hh:mm:ss; for example, 3725 gives 3725/3600 = 1, 125/60 = 2
                // and 3725%60 = 5, which shows "01:02:05".
                timeLabel.text = postClient.timeToDraw == 0 ? string.Empty :
                    "距离领取时间还有    " +
                    (postClient.timeToDraw / 3600).ToString("d2") + ":" +
                    (postClient.timeToDraw % 3600 / 60).ToString("d2") + ":" +
                    (postClient.timeToDraw % 60).ToString("d2");
            }

        }

        menuButtonTomorrowPrize.SetActive(postClient.isShowPrize);
        // The menu label shows the countdown while time remains, otherwise a ready label when
        // drawing is allowed, otherwise nothing.
        menuTomorrowTimeLable.text = postClient.timeToDraw > 0 ?
            (postClient.timeToDraw / 3600).ToString("d2") + ":" +
            (postClient.timeToDraw % 3600 / 60).ToString("d2") + ":" +
            (postClient.timeToDraw % 60).ToString("d2") :
            postClient.isReadyToDraw ? "可领取" : string.Empty;
    }

    public void ShowTomorrowPrizeView()
    {
        holder.SetActive(true);
    }

    public void CloseTomorrowPrizeView()
    {
        holder.SetActive(false);
    }

    public void UpdateTomorrowPrize()
    {
        // The title sprite ends in "2" for the first prize and in "1" otherwise.
        titleIcon.spriteName = "TomorrowGiftTitle_0" + (postClient.isFirstPrize ? "2" : "1");

        if (postClient.isFirstPrize)
        {
            timeLabel.text = "金币没了不要灰心，送你惊喜好礼！";
        }

        // The first prizeList.Length slots are filled and shown, and the remaining slots are
        // hidden; prizes beyond the slot count are not displayed.
        for (int i = 0; i < prizeItems.Length; i++)
        {
            if (i < postClient.prizeList.Length)
            {
                prizeItems[i].gameObject.SetActive(true);
                prizeItems[i].UpdateItem( postClient.prizeList[i]);
            }
            else
            {
                prizeItems[i].gameObject.SetActive(false);
            }
        }

        // The menu grid is laid out again, since the menu button may have changed visibility.
        GameCenter.WINDOW.ResetAllMenuGrid();

    }

}
