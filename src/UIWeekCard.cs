/*
 * Shows the week card offer and keeps its menu button in step with PostOfficeClientForWeekCard.
 * Update polls the client every frame to decide whether the menu button exists and whether a
 * remaining-time label or a buy effect shows. UpdateWeekCardInfo copies prices, buy state and
 * prize items from the same client into the view. The two charge handlers start a purchase through
 * the client with ChargePlatType.Ali or ChargePlatType.WeChat.
 */
using UnityEngine;

public class UIWeekCard : MonoBehaviour
{

    public GameObject holder;
    public UIButton buttonBuy;
    public UILabel buttonLabel;
    public GameObject menuButtonWeekCard;
    public GameObject menuButtonEffect;
    public UILabel menuButtonWeekCardLabel;
    public UIItem[] items;
    public UILabel oldValueLabel;
    public UILabel nowValueLabel;
    public GameObject payMentHolder;

    public PostOfficeClientForWeekCard postClient;

    void Start()
    {

    }
    void Update()
    {
        menuButtonWeekCard.SetActive(postClient.isInit);
        // The remaining-time label and the buy effect never show together: the label shows when no
        // purchase is offered, and the effect shows when one is.
        menuButtonWeekCardLabel.gameObject.SetActive(!postClient.isShowBuyButton);
        menuButtonWeekCardLabel.text = "剩余" + postClient.timeDescToExpire;
        menuButtonEffect.SetActive(postClient.isShowBuyButton);
    }
    public void ShowWeekCardView()
    {
        holder.SetActive(true);
    }
    public void CloseWeekCardView()
    {
        holder.SetActive(false);
    }
    public void UpdateWeekCardInfo()
    {
        // Any open payment choice is dismissed whenever the info refreshes.
        ClosePayMent();
        oldValueLabel.text = "礼包原价合计：" + postClient.oldValue + "元";
        nowValueLabel.text = "现价：" + postClient.nowValue + "元";
        buttonBuy.isEnabled = postClient.isShowBuyButton;
        buttonLabel.text = postClient.isShowBuyButton ? "立即拥有" : "已拥有";
        // Item slots beyond the prize count are hidden, and each remaining slot gets the prize at
        // the same position.
        for (int i = 0; i < items.Length; i++)
        {
            if (i < postClient.prizeList.Length)
            {
                items[i].gameObject.SetActive(true);
                items[i].UpdateItem(postClient.prizeList[i]);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }

        GameCenter.WINDOW.ResetAllMenuGrid();
    }

    public void ShowPayMent()
    {
        payMentHolder.SetActive(true);
    }
    public void ClosePayMent()
    {
        payMentHolder.SetActive(false);
    }

    public void onEvroTixUserChargeWeekCardA()
    {
        postClient.onUserBuyWeekCard(ChargePlatType.Ali);
    }
    public void onEvroTixUserChargeWeekCardW()
    {
        postClient.onUserBuyWeekCard(ChargePlatType.WeChat);
    }
}
