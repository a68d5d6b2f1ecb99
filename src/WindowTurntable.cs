/*
 * Runs a daily prize wheel. InitTurnTable stores the dial data and the roll callback, fills the
 * wheel slots and prizeIdList, and sets the locked or open look from the status. A click on the
 * holder or pointer calls the roll callback once. The result comes back through
 * SetTurnTableResult, which spins the dial to that slot and shows the prize once the spin is done.
 */
using System;
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class WindowTurntable : MonoBehaviour
{
    DailyDialInfo dialInfo;
    public UITurntableItem[] dialItems;
    public UILabel statusLabel;
    public UIItem rewardItem;

    public GameObject holder;
    public GameObject rewardHolder;
    public GameObject LabelHolder;
    public GameObject LockHolder;

    public GameObject closeBtnHolder;
    public UIButton closeBtn;

    public GameObject tipGo;

    private int turnTableResult;
    public string[] prizeIdList = new string[10];
    private Action _roll;
    /// <summary>
    /// Starts true and is cleared after the first roll, so each instance rolls at most once here.
    /// </summary>
    private bool isRolling = true;

    public UISprite dialBg;
    public Ease esae;

    public UIButton pointerSp;

    // Use this for initialization
    void Start()
    {
    }

    public void InitTurnTable(DailyDialInfo info, Action roll)
    {
        dialInfo = info;
        _roll = roll;
        UIEventListener.Get(holder).onClick = HolderOnClick;
        statusLabel.text = info.errorText;
        // Status 0 is open, and -1 is locked with the close button shown. -10 returns before the
        // slots are filled, and any other value fills them with no change of look.
        if (info.status == 0)
        {
            //正常
            LabelHolder.SetActive(true);
            LockHolder.SetActive(false);
            dialInfo.prizeList = info.prizeList;
            closeBtnHolder.SetActive(false);
        }
        else if (info.status == -1)
        {
            //不能领取
            LabelHolder.SetActive(false);
            LockHolder.SetActive(true);
            closeBtnHolder.SetActive(true);
        }
        else if (info.status == -10)
        {
            return;
        }

        SetDialInfo();
    }

    public void SetTurnTableResult(string res)
    {
        turnTableResult = Zalretec.Base.GetArrayIndex(prizeIdList, res);
        // Each slot is 36 degrees, so ten slots fill the circle, and the base of -1782 gives
        // almost five full turns. Example: result 3 stops at -1782 + 108 = -1674 degrees.
        // FastBeyond360 lets the 5-second tween turn past 360 instead of taking the shortest path.
        dialBg.transform.DORotate(new Vector3(0, 0, -1782 + 36 * turnTableResult), 5, RotateMode.FastBeyond360).SetEase(esae);
        StartCoroutine(showReward());
    }

    IEnumerator showReward()
    {
        // Waits 6 seconds, longer than the 5-second spin, before revealing the prize.
        yield return new WaitForSeconds(6);

        // turnTableResult also indexes prizeList, so prizeIdList must line up with it.
        DailyDialItemInfo dialItemInfo = dialInfo.prizeList[turnTableResult];
        IdWithCount riwc = default(IdWithCount);
        riwc.id = dialItemInfo.itemId;
        riwc.count = dialItemInfo.count;
        rewardItem.UpdateItem(riwc, false);
        rewardHolder.SetActive(true);
    }

    void SetDialInfo()
    {
        // prizeList must not be longer than dialItems or prizeIdList.
        for (int i = 0; i < dialInfo.prizeList.Length; i++)
        {
            dialItems[i].UpDataItemInfo(dialInfo.prizeList[i], false);
            prizeIdList[i] = dialInfo.prizeList[i].id;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OpenTurnTable()
    {
        holder.SetActive(true);
    }

    public void CloseTurnTable()
    {
        holder.SetActive(false);
    }

    public void CloseRewardHolder()
    {
        rewardHolder.SetActive(false);
    }

    public void PointerSpOnClick(GameObject go)
    {
        // Reads GameCenter.DailyDialStatus rather than dialInfo. Status -1 pulses the tip from
        // about 1.33 times its size back to 1 in 0.3 seconds, and -2 does nothing.
        switch (GameCenter.DailyDialStatus.status)
        {
            case 0:
                if (isRolling)
                {
                    _roll();
                    isRolling = false;
                    pointerSp.isEnabled = false;
                }

                break;
            case -1:
                tipGo.transform.localScale = Vector3.one;
                iTween.ScaleFrom(tipGo, iTween.Hash("scale", Vector3.one / 0.75f, "time", 0.3f, "easetype",
                    iTween.EaseType.easeInBack));
                break;

            case -2:
                break;
        }
    }

    /// <summary>
    /// Same handling as PointerSpOnClick; InitTurnTable wires it to holder.
    /// </summary>
    public void HolderOnClick(GameObject go)
    {
        switch (GameCenter.DailyDialStatus.status)
        {
            case 0:
                if (isRolling)
                {
                    _roll();
                    isRolling = false;
                    pointerSp.isEnabled = false;
                }

                break;
            case -1:
                tipGo.transform.localScale = Vector3.one;
                iTween.ScaleFrom(tipGo, iTween.Hash("scale", Vector3.one / 0.75f, "time", 0.3f, "easetype",
                    iTween.EaseType.easeInBack));
                break;

            case -2:
                break;
        }
    }
}
