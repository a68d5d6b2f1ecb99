/*
 * Shows a pop-up with the award amount and, when addon is non-zero, a delayed "+addon" label. Both
 * scale in with iTween, then hide after a timed coroutine.
 */
using UnityEngine;
using System.Collections;

public class UIAward : MonoBehaviour
{
	public GameObject holder;
	public UILabel awardLabel;
	public UILabel awardAddonLabel;
	bool haveAddCoin = false;
	// Use this for initialization
	void Start () 
	{
		GameCenter.ANI.uiAward = this;
	}
	
	void OnEnable()
	{

	}

	// Update is called once per frame
	void Update () 
	{

	}

	public void showAward(int award,int addon = 0)
	{
		holder.SetActive(true);
		awardAddonLabel.gameObject.SetActive(false);
		awardLabel.text = award.ToString();
		awardAddonLabel.text = "+"+ addon.ToString();

		holder.transform.localScale = Vector3.one;
		// The scale is reset to one first, so a repeated call animates from a tenth size again.
		iTween.ScaleFrom(holder, iTween.Hash("scale",Vector3.one /10f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
		haveAddCoin = addon == 0 ? false : true;
		// Stopping the earlier coroutine keeps an older timer from hiding a newly shown award.
		StopAllCoroutines();
		StartCoroutine(waitFinish());

	}
	IEnumerator waitFinish()
	{
		if(haveAddCoin)
		{
			yield return new WaitForSeconds(0.5f);
			awardAddonLabel.gameObject.SetActive(true);
			awardAddonLabel.transform.localScale = Vector3.one;
			iTween.ScaleFrom(awardAddonLabel.gameObject, iTween.Hash("scale",Vector3.one /10f,"time",0.3f,"easetype",iTween.EaseType.easeOutBack));
		}
		// Without an addon, the pop-up hides 4.3 seconds after the call; with one, 4.8 seconds.
		yield return new WaitForSeconds(4.3f);
		awardAddonLabel.gameObject.SetActive(false);
		holder.SetActive(false);
	}
}
