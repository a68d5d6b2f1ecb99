/*
 * Shows daily and weekly spending rankings together with the user's own row. Both lists are
 * fetched from the server and cached until reset. showExpendRank requests whichever list is
 * missing. onResuleUserExpandRand stores each result by sort type (1 for day, 2 for week) and,
 * once both are present, ends loading and draws the day list. rankType records which list is on
 * screen so toggle events for it are ignored, and closing sets it to Idle so the next open draws
 * again.
 */
using UnityEngine;

public class UIExpendRankControl : MonoBehaviour
{
    public ExpendRankType rankType;
    public GameObject holder;
    public UIToggle dayTog;
    public UIToggle weekTog;
    public UIExpendRankItem selfItem;
    public ExpendRankItemManager manager;
    public UIScrollView scroll;
    public UIGrid grid;
    public GameObject ruleHolder;

    public UIExpendRankItem[] items;

    public UserExpendRankInfo[] nowDayInfos;
    public UserExpendRankInfo[] nowWeekInfos;

    public UserExpendRankInfo selfDayInfo;
    public UserExpendRankInfo selfWeekInfo;

    public bool dayResult;
    public bool weekResult;

    void Start()
    {

    }

    void Update()
    {

    }

    public void UpdateDayExpendRank()
    {
        // Draws only when the day toggle is on, the day list is not already shown and the day
        // result has arrived.
        if (dayTog.value && rankType != ExpendRankType.Day && dayResult)
        {
            rankType = ExpendRankType.Day;
            updateExpendRank(nowDayInfos);
        }
    }

    public void UpdateWeekExpendRank()
    {
        if (weekTog.value && rankType != ExpendRankType.Week && weekResult)
        {
            rankType = ExpendRankType.Week;
            updateExpendRank(nowWeekInfos);
        }
    }

    private void updateSelfInfo()
    {
        selfItem.gameObject.SetActive(true);
        if (rankType == ExpendRankType.Day)
        {
            selfItem.UpdateItem(selfDayInfo);
        }
        if (rankType == ExpendRankType.Week)
        {
            selfItem.UpdateItem(selfWeekInfo);
        }
    }

    private void updateExpendRank(UserExpendRankInfo[] infos)
    {

        // The self row is filled even when the list is empty.
        updateSelfInfo();

        if (infos.Length == 0)
        {
            scroll.gameObject.SetActive(false);
            return;
        }
        else
        {
            scroll.gameObject.SetActive(true);
        }


        scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        scroll.transform.localPosition = new Vector3(0, -43);
        // Every row is first activated and stacked at -i × itemSize with nowIndex -i, before
        // either the manager or the direct fill takes over.
        for (int i = 0; i < items.Length; i++)
        {
            items[i].gameObject.SetActive(true);
            items[i].transform.localPosition = new Vector3(0, -i * manager.itemSize, 0);
            items[i].nowIndex = -i;
        }

        // When there are at least as many entries as rows (for example 10 or more with 10 rows),
        // the recycling manager handles the list with scrolling. Fewer entries are filled
        // directly, and the extra rows are hidden.
        if (infos.Length > items.Length - 1)
        {
            manager.enabled = true;
            scroll.enabled = true;
            manager.SetExpendRankInfo(infos);
            manager.RefreshAllChildren(false);
        }
        else
        {
            manager.enabled = false;
            scroll.enabled = false;

            for (int i = 0; i < items.Length; i++)
            {
                items[i].transform.localPosition = new Vector3(0, -i * manager.itemSize, 0);
                items[i].nowIndex = -i;

                if (i < infos.Length)
                {
                    items[i].gameObject.SetActive(true);
                    UserExpendRankInfo info = infos[i];

                    items[i].UpdateItem(info);
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public void showExpendRank()
    {
        holder.SetActive(true);
        dayTog.Set(true, true);

        // Each missing list is requested separately. Lists that are already cached are not
        // requested again until resetExpendRank clears the flags.
        if (!dayResult)
        {
            GameCenter.WINDOW.LoadingStart();
            GameCenter.POST.MsgOut(NetMessageType.UserExpandRank, 1);
        }
        if (!weekResult)
        {
            GameCenter.WINDOW.LoadingStart();
            GameCenter.POST.MsgOut(NetMessageType.UserExpandRank, 2);
        }

        // When both lists are cached, the day list is drawn right away; otherwise drawing waits
        // for onResuleUserExpandRand.
        if (dayResult && weekResult)
        {
            UpdateDayExpendRank();
        }
    }

    public void closeExpendRank()
    {
        scroll.gameObject.SetActive(false);
        selfItem.gameObject.SetActive(false);
        dayTog.Set(false, true);
        weekTog.Set(false, true);
        // Idle lets the next UpdateDayExpendRank call draw again.
        rankType = ExpendRankType.Idle;
        holder.SetActive(false);
    }

    public void resetExpendRank()
    {
        closeExpendRank();
        dayResult = false;
        weekResult = false;
    }

    public void waittingResult()
    {
        scroll.gameObject.SetActive(false);
        selfItem.gameObject.SetActive(false);
    }

    public void showRule()
    {
        ruleHolder.SetActive(true);
    }

    public void closeRule()
    {
        ruleHolder.SetActive(false);
    }

    public void onResuleUserExpandRand(int sortType, UserExpendRankInfo[] infos, UserExpendRankInfo mInfo)
    {
        if (sortType == 1)
        {
            nowDayInfos = infos;
            selfDayInfo = mInfo;
            dayResult = true;
        }
        if (sortType == 2)
        {
            nowWeekInfos = infos;
            selfWeekInfo = mInfo;
            weekResult = true;
        }

        // Loading ends only when both lists have arrived.
        if (dayResult && weekResult)
        {
            GameCenter.WINDOW.LoadingEnd();
            UpdateDayExpendRank();
        }
    }
}
