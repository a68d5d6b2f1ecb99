/*
 * Shows a level-up popup that scales in, reveals reward items one by one, and closes after a fixed
 * delay or shortly after a click on the holder. ShowEffect, or ShowTestEffect with a random level
 * and table rewards, runs only while no popup is showing. It cancels any pending close and starts
 * two coroutines: one reveals the items, the other shrinks and hides the popup after 4 seconds.
 * isShowing is cleared only when one of the closing paths finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILevelUpEffect : MonoBehaviour 
{
	public GameObject holder;
    public GameObject lvUpEffHolder;
    public UIGrid grid;
    public UIItem[] items;
    public UILabel lvLabel;
    public UILabel tipLabel;
    public float waitTime = 0.2f;
    public float spacingTime = 0.7f;
    public float scaleTime = 0.5f;

    bool isShowing;
    /// <summary>
    /// Rewards of the current popup, read by showItems after its initial wait.
    /// </summary>
    IdWithCount[] nowIwcs;

    int testLevel = 2;
	// Use this for initialization
	void Start () 
    {
        // Any click on the holder asks for an early close through CloseEffect.
        UIEventListener.Get(holder).onClick = CloseEffect;
	}
	
	public void ShowEffect(int level,IdWithCount[] iwc)
    {
        if (!isShowing)
        {
            nowIwcs = iwc;
            isShowing = true;
            // Clears a pending close and coroutines left over from an earlier popup before
            // reopening.
            CancelInvoke("closeEffect");
            StopAllCoroutines();
            holder.SetActive(true);

            // Scale is reset to one because the closing paths leave the popup shrunk to zero;
            // ScaleFrom then grows it from a tenth of that size.
            lvUpEffHolder.transform.localScale = Vector3.one;
            lvUpEffHolder.SetActive(true);

            iTween.ScaleFrom(lvUpEffHolder,iTween.Hash("scale",Vector3.one/10,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));

            // Level -1 shows the max-level reward text with no number; otherwise lvLabel gets the
            // level number and tipLabel its fixed text.
            if (level == -1)
            {
                lvLabel.text = string.Empty;
                tipLabel.text = "获得满级奖励";
            }
            else
            {
                tipLabel.text = "提升至        级";
                lvLabel.text = level.ToString();
            }

            // All slots start hidden; the reveal coroutine re-enables only as many as there are
            // rewards.
            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(false);
            }

            grid.enabled = true;
            StartCoroutine(showItems());
            StartCoroutine(HideEffect());
        }
    }

    public void ShowTestEffect()
    {
        if (!isShowing)
        {
            isShowing = true;
            CancelInvoke("closeEffect");
            StopAllCoroutines();
            holder.SetActive(true);

            // Random.Range with integers excludes the upper bound, so test levels run from 1 to
            // 98, and level n reads table entry n - 1.
            testLevel = Random.Range(1, 99);


            lvUpEffHolder.transform.localScale = Vector3.one;
            lvUpEffHolder.SetActive(true);

            iTween.ScaleFrom(lvUpEffHolder, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

            lvLabel.text = testLevel.ToString();

            for (int i = 0; i < items.Length; i++)
            {
                items[i].transform.localScale = Vector3.one;
                items[i].gameObject.SetActive(false);
            }

            grid.enabled = true;
            StartCoroutine(showTestItems());
            StartCoroutine(HideEffect());
        }
    }

    IEnumerator showTestItems()
    {
        LevelUpgradeInfo info = GameCenter.GD.levelUpgradeInfoes[testLevel - 1];
        yield return new WaitForSeconds(waitTime);

        for (int i = 0; i < items.Length; i++)
        {
            if (i < info.prize.Length)
            {
                items[i].transform.localScale = Vector3.one;
                items[i].gameObject.SetActive(true);
                items[i].UpdateItem(info.prize[i], false);
                iTween.ScaleFrom(items[i].gameObject, iTween.Hash("scale", Vector3.one / 10, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
                items[i].GetComponentInChildren<ParticleSystem>().Play();
                grid.enabled = true;
                yield return new WaitForSeconds(spacingTime);
            }
        }
    }

	IEnumerator showItems()
	{
		yield return new WaitForSeconds(waitTime);

        // Each reward fills one slot after waitTime, spaced by spacingTime; rewards beyond
        // items.Length are not shown, and each item needs a ParticleSystem among its children.
        for (int i = 0; i < items.Length; i++)
        {
            if (i < nowIwcs.Length)
            {
				items[i].transform.localScale = Vector3.one;
                items[i].gameObject.SetActive(true);
                items[i].UpdateItem(nowIwcs[i],false);
                iTween.ScaleFrom(items[i].gameObject, iTween.Hash("scale", Vector3.one/10, "time", scaleTime,"easetype",iTween.EaseType.easeOutBack));
                items[i].GetComponentInChildren<ParticleSystem>().Play();
                grid.enabled = true;
                yield return new WaitForSeconds(spacingTime);
            }
        }
    }

    IEnumerator HideEffect()
    {
        // Auto-close: after 4 seconds the popup shrinks over 0.3 seconds and is then hidden.
        yield return new WaitForSeconds(4);
       iTween.ScaleTo(lvUpEffHolder, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.3f);
        holder.SetActive(false);
        isShowing = false;
    }

	public void CloseEffect(GameObject go)
    {
        // Acts only while a popup is showing and no close is pending; the close runs 1 second
        // after the click.
        if (!IsInvoking("closeEffect") && isShowing)
        {
            StopCoroutine("HideEffect");
            Invoke("closeEffect",1.0f);
        }

    }
	
	void closeEffect()
    {
        StartCoroutine(waitCloseEffect());
    }

    IEnumerator waitCloseEffect()
    {
        iTween.ScaleTo(lvUpEffHolder, iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        yield return new WaitForSeconds(0.3f);
        holder.SetActive(false);
        isShowing = false;
    }
}
