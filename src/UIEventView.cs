/*
 * Shows the details of the promo event picked by an event tab button: titles, date, description
 * and an optional remote image. DrawReward events also get a progress bar with target stars and
 * reward items. ShowView places the image, description and prize blocks according to image size
 * and whether there is a description, then calls UpdateReward, then tells the game center the
 * event was viewed. UpdateReward sets the action button state, decides whether the panel scrolls
 * and resets the scroll position. selectIndex holds the shown tab's index, so repeated toggle
 * events for that tab do nothing.
 */
using UnityEngine;
using System;

public class UIEventView : MonoBehaviour
{
    public GameObject holder;
    public UILabel noLabel;

    public PromoEventStatus nowStatus;

    public UILabel titleLabel;
    public UILabel dateLabel;
    public UITexture image;
    public UILabel eventDescLabel;

    public UIButton actionButton;
    public UILabel actionButtonLabel;

    public UIItem[] items;
    public UIProgressBar progress;
    public UILabel progressLabel;
    public UISprite[] stars;
    public UILabel[] starLabels;
    public UILabel rewardLabel;

    public GameObject imageHolder;
    public GameObject descHolder;
    public GameObject prizeHolder;

    public UIScrollView scrollView;

    public int selectIndex = 1;

    /// <summary>
    /// Fallback bar width in pixels. Start replaces it with the real width of the progress
    /// foreground, and star positions are scaled to that width.
    /// </summary>
    int barLength = 942;

    // Use this for initialization
    void Start()
    {
        barLength = (int)progress.foregroundWidget.localSize.x;
    }

    public void ShowView(UIEventButton button)
    {
        // Acts only on a tab that is switched on and differs from the one already shown.
        if (button.buttonTog.value && selectIndex != button.GetRealIndex())
        {
            selectIndex = button.GetRealIndex();
            noLabel.gameObject.SetActive(false);
            PromoEventStatus pes = button.nowStatus;

            holder.SetActive(true);
            nowStatus = pes;
            titleLabel.text = pes.mainTitle;
            dateLabel.text = pes.dateDesc;
            // The event text uses "@n" as its line break marker.
            string eventDesc = pes.eventDesc.Replace("@n", "\n");
            eventDescLabel.text = eventDesc;

            // The length test runs on the raw text before the replacement, so a description
            // shorter than five characters hides the whole block.
            descHolder.SetActive(pes.eventDesc.Length >= 5);

            actionButtonLabel.text = pes.actionButtonText;
            // Notice-type events get no action button.
            actionButton.gameObject.SetActive(button.nowStatus.eventType != PromoEventType.ShowNotice && button.nowStatus.eventType != PromoEventType.HotNotice);

            // An image is shown only when the address starts with "http". The block positions then
            // depend on the image size and on whether the description is empty; for example, a
            // full-size image with text puts the description at y -520.
            if (pes.imgAddress.StartsWith("http"))
            {
                imageHolder.SetActive(true);

                AsyncImageDownload.Instance.SetAsyncImage(pes.imgAddress, image);

                if (pes.imageSize == PromoEventImageSize.FullSize)
                {
                    imageHolder.transform.localPosition = new Vector3(0, -60, 0);

                    if (eventDescLabel.text == string.Empty)
                    {
                        descHolder.transform.localPosition = new Vector3(0, -340, 0);
                    }
                    else
                    {
                        descHolder.transform.localPosition = new Vector3(0, -520, 0);
                    }
                }
                else
                {
                    imageHolder.transform.localPosition = new Vector3(0, 80, 0);

                    if (eventDescLabel.text == string.Empty)
                    {
                        descHolder.transform.localPosition = new Vector3(0, -60, 0);
                    }
                    else
                    {
                        descHolder.transform.localPosition = new Vector3(0, -240, 0);
                    }
                }

                // The prize block is placed at the same height as the description block.
                prizeHolder.transform.localPosition = new Vector3(0, descHolder.transform.localPosition.y, 0);
            }
            else
            {
                imageHolder.transform.localPosition = Vector3.zero;
                imageHolder.SetActive(false);

                descHolder.transform.localPosition = Vector3.zero;

                prizeHolder.transform.localPosition = Vector3.zero;
            }

            UpdateReward(pes);

            // This is sent on every switch to a different event, after the view has been filled.
            GameCenter.onUserViewPromoEvent(pes.eventId);
        }
    }

    public void UpdateReward(PromoEventStatus pes)
    {
        if (pes.eventType == PromoEventType.DrawReward)
        {
            float nowProgress = pes.nowProgress;
            // The last target sets the bar's full length. For example, targets 100, 300, 500 with
            // progress 250 give a bar value of 0.5, put the 300 star at 300 / 500 × barLength, and
            // make the label "250/500".
            float target = pes.targetList.Length > 0 ? pes.targetList[pes.targetList.Length - 1] : 0;

            // With no targets, the prize block is not touched here and the label shows the
            // progress over 0.
            if (pes.targetList.Length > 0)
            {
                prizeHolder.SetActive(true);
                progress.value = nowProgress / target;
                int[] targetStatus = pes.GetTargetStatus();
                for (int i = 0; i < stars.Length; i++)
                {
                    if (i < pes.targetList.Length)
                    {
                        stars[i].gameObject.SetActive(true);
                        starLabels[i].gameObject.SetActive(true);
                        float _t = pes.targetList[i];
                        stars[i].transform.localPosition = new Vector3(_t / target * barLength, 0, 0);
                        starLabels[i].transform.localPosition = new Vector3(_t / target * barLength, -55, 0);
                        // GetTargetStatus is indexed in step with targetList. A target that can be
                        // claimed gets a ping-pong tween that bobs its star up to y 10 every 0.35
                        // s. The other two states turn off any tween left on that star.
                        switch (targetStatus[i])
                        {
                            case (int)TargetStatus.AlreadyGeted:
                                stars[i].spriteName = "star_01";
                                starLabels[i].text = "已领取";
                                if (stars[i].GetComponent<TweenPosition>() != null)
                                {
                                    stars[i].GetComponent<TweenPosition>().enabled = false;
                                }
                                break;

                            case (int)TargetStatus.NotGetYet:
                                stars[i].spriteName = "star_02";
                                starLabels[i].text = pes.targetList[i].ToString();
                                if (stars[i].GetComponent<TweenPosition>() != null)
                                {
                                    stars[i].GetComponent<TweenPosition>().enabled = false;
                                }
                                break;

                            case (int)TargetStatus.CanGet:
                                stars[i].spriteName = "star_01";
                                starLabels[i].text = pes.targetList[i].ToString();
                                TweenPosition.Begin(stars[i].gameObject, 0.35f, new Vector3(stars[i].transform.localPosition.x, 10, 0)).style = UITweener.Style.PingPong;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        stars[i].gameObject.SetActive(false);
                        starLabels[i].gameObject.SetActive(false);
                    }
                }

                IdWithCount[] rewards = pes.GetNowReward();
                for (int i = 0; i < items.Length; i++)
                {
                    if (i < rewards.Length)
                    {
                        items[i].gameObject.SetActive(true);
                        items[i].UpdateItem(rewards[i], false);
                    }
                    else
                    {
                        items[i].gameObject.SetActive(false);
                    }
                }
            }

            // A nowTarget of -1 disables the button and sets the claimed text. Any other value
            // lets isReady decide whether the button is enabled.
            if (pes.nowTarget == -1)
            {
                actionButtonLabel.text = "已领完";
                actionButton.isEnabled = false;
            }
            else
            {
                actionButton.isEnabled = pes.isReady;
            }

            progressLabel.text = nowProgress.ToString("f0") + "/" + target.ToString("f0");
        }
        else
        {
            actionButton.isEnabled = true;
            prizeHolder.transform.localPosition = Vector3.zero;
            prizeHolder.SetActive(false);
        }

        // Scrolling is allowed for DrawReward events with an image, or for other events that have
        // a full-size image and a description of five or more characters.
        if (pes.imgAddress.StartsWith("http") && pes.eventType == PromoEventType.DrawReward)
        {
            scrollView.enabled = true;
        }
        else if (pes.eventType != PromoEventType.DrawReward && pes.imgAddress.StartsWith("http") && pes.imageSize == PromoEventImageSize.FullSize && pes.eventDesc.Length >= 5)
        {
            scrollView.enabled = true;
        }
        else
        {
            scrollView.enabled = false;
        }

        // Stopping any SpringPanel, zeroing the clip offset and moving the view back to (227, 8)
        // makes each newly shown event start from the same scroll position.
        SpringPanel scrollSpring = scrollView.GetComponent<SpringPanel>();
        if (scrollSpring != null)
        {
            scrollSpring.enabled = false;
        }
        scrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        scrollView.transform.localPosition = new Vector3(227, 8);
    }

    public void HideView()
    {
        holder.SetActive(false);
        actionButton.gameObject.SetActive(false);
        noLabel.gameObject.SetActive(true);
    }

    public void onUserDealPromoEvent()
    {
        GameCenter.onUserDealPromoEvent(nowStatus.eventId);
    }
}
