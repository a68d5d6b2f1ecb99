/*
 * Fills one event tab button from a promo event status and records the tab's list index for the
 * event view.
 */
using UnityEngine;

public class UIEventButton : MonoBehaviour
{
    public UIToggle buttonTog;
    public UILabel buttonLabel;
    public GameObject hotTag;
    public GameObject hasNewTag;

    public PromoEventStatus nowStatus;
    public int nowIndex;

	void Start()
    {

    }

    public void UpdateEventButtonInfo(PromoEventStatus pes)
    {
        nowStatus = pes;
        buttonLabel.text = pes.subTitle;
        hotTag.SetActive(pes.isHotEvent);
        // The new tag shows when the event is ready or has not been read yet.
        hasNewTag.SetActive(pes.isReady || !pes.isReaded);
    }

    public void UpdateItem(GameObject go, int index, int realIndex, PromoEventStatus info, int selectIndex)
    {
        nowIndex = realIndex;
        // Only the row whose realIndex equals selectIndex ends up toggled on.
        buttonTog.Set(nowIndex == selectIndex, true);

        UpdateEventButtonInfo(info);
    }

    public int GetRealIndex()
    {
        return nowIndex;
    }
}
