/*
 * Offers a replay after a PK match. Update polls GameCenter.RestartPKTicketInfo and, the first
 * time it is non-null, calls CheckPKRestart. That method shows the entry cost, enables the
 * play-again button only for status 0, and sets a status message. isShowing is not cleared
 * anywhere shown here, so the check fires once per instance.
 */
using UnityEngine;

public class UIPKPlayAgain : MonoBehaviour
{


    public UIButton buttonPlayAgain;
    public UILabel buttonJoinLabel;
    public UILabel statusLabel;
    public UIItem ticketItem;
    public UIItem coinItem;
    public PKTicketInfo nowTicketInfo;
    private bool isShowing;

    void Start()
    {

    }

    void Update()
    {
        if (!isShowing && GameCenter.RestartPKTicketInfo != null)
        {
            isShowing = true;
            CheckPKRestart(GameCenter.RestartPKTicketInfo);
        }
    }

    public void CheckPKRestart(PKTicketInfo info)
    {
        nowTicketInfo = info;
        // Uses the same cost layout as the PK lobby: an empty tickets array means free entry and
        // shows the join label. Two tickets sit side by side at x -105 and 55, and a single ticket
        // is centred.
        if (info.tickets.Length > 0)
        {
            if (info.tickets.Length == 2)
            {
                coinItem.gameObject.SetActive(true);
                ticketItem.gameObject.SetActive(true);
                ticketItem.transform.localPosition = new Vector3(-105f, 0f, 0f);
                coinItem.transform.localPosition = new Vector3(55f, 0f, 0f);
                foreach (var tmp in info.tickets)
                {
                    if (tmp.id == "COIN")
                    {
                        coinItem.UpdateItem(tmp, false);
                        // Coin costs are divided by 10000 and shown with the 万 suffix; for
                        // example, 50000 shows as 5万.
                        coinItem.countLabel.text = tmp.count / 10000 + "万";

                    }
                    else
                    {
                        ticketItem.UpdateItem(tmp, false);
                    }
                }
            }
            else if (info.tickets.Length == 1)
            {
                if (info.tickets[0].id == "COIN")
                {
                    coinItem.gameObject.SetActive(true);
                    coinItem.UpdateItem(info.tickets[0], false);
                    coinItem.countLabel.text = info.tickets[0].count / 10000 + "万";
                    ticketItem.gameObject.SetActive(false);
                    coinItem.transform.localPosition = Vector3.zero;
                }
                else
                {
                    coinItem.gameObject.SetActive(false);
                    ticketItem.gameObject.SetActive(true);
                    ticketItem.UpdateItem(info.tickets[0], false);
                    ticketItem.transform.localPosition = Vector3.zero;
                }

            }
            buttonJoinLabel.gameObject.SetActive(false);
        }
        else
        {
            coinItem.gameObject.SetActive(false);
            ticketItem.gameObject.SetActive(false);
            buttonJoinLabel.gameObject.SetActive(true);
        }

        // Replay is possible only when the status is 0. Every other status disables the button.
        buttonPlayAgain.isEnabled = info.status == 0;
        switch(info.status)
        {
            case 0:
                statusLabel.text = string.Empty;
                break;
            case -1:
                statusLabel.text = "金币不足！";
                break;
            case -2:
                statusLabel.text = string.Empty;
                break;
            case -3:
                statusLabel.text = GameCenter.DD.GetText("S_PKSignupFreeDayOut");
                break;
            // Status -4 and any status not listed leave the label's earlier text unchanged.
            case -4:
                break;
            case -5:
                statusLabel.text = GameCenter.DD.GetText("S_PKSignupFreeAllOut");
                break;
            default:
                break;
        }
    }

    public void RestartPK()
    {
        GameCenter.RestartPK();
    }
}
