/*
 * Prize wheel: startTurn maps the result id to a slot, spins the dial there over five seconds,
 * then shows the reward or a no-win alert. onFinished closes everything and runs the callback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class UITurnTable : MonoBehaviour
{

    public UITurntableItem[] items;

    /// <summary>
    /// The slot order for result ids; the index found here sets the dial's end angle.
    /// </summary>
    public string[] prizeIdList = new string[10];

    public GameObject holder;
    

    public GameObject rewardHolder;
    public UIItem rewardItem;


    public UISprite dialBg;

    public Ease esae;

    public UIButton buttonPoint;

    private int turnTableResult = 0;

    private IdWithCount resultIwc;

    private Action onFinish;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void startTurn(string res, IdWithCount iwc, Action callback = null)
    {
        GameCenter.WINDOW.LoadingEnd();

        holder.SetActive(true);
        resultIwc = iwc;
        onFinish = callback;
        // The index of res in prizeIdList picks the stop angle: each slot adds 36 degrees, so
        // index 3 ends at -1782 + 108 = -1674 degrees, spun fully through FastBeyond360.
        turnTableResult = Zalretec.Base.GetArrayIndex(prizeIdList, res);
        
        dialBg.transform.DORotate(new Vector3(0.0f, 0.0f, -1782 + 36 * turnTableResult), 5.0f, RotateMode.FastBeyond360)
            .SetEase(esae);

        StartCoroutine(showReward());
    }

    IEnumerator showReward()
    {
        // The wait runs one second past the five-second spin, so the result appears after the dial
        // stops.
        yield return new WaitForSeconds(6.0f);

        // The "THANKS" id is the no-win result, and it shows an alert whose confirm calls
        // onFinished; any other id shows the reward panel.
        if (resultIwc.id == "THANKS")
        {
            GameCenter.ALERT.CreatWarningBox("很遗憾，本次没有抽中。", onFinished, "提示", "确定");
        }
        else
        {
            rewardHolder.SetActive(true);
            rewardItem.UpdateItem(resultIwc, false);
        }
    }

    public void onFinished()
    {
        rewardHolder.SetActive(false);
        holder.SetActive(false);
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
