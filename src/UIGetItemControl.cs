/*
 * Shows a modal reward popup: a full-screen blocker plus a holder that pops in, after which a
 * coroutine reveals reward slots from items one at a time with a scale tween and a particle burst.
 * Each public Show entry stores the rewards in nowIwcs or nowIwds, sets totalTime, hides every
 * slot and starts two coroutines: one that fills the slots, and HideEffect, which later scales the
 * holder out, hides the blocker, clears isShowing and runs onEffectDone. isShowing gates every
 * entry, so a request made while a popup is up is dropped. Tapping the blocker replaces the
 * automatic close with one two seconds later.
 */
using UnityEngine;
using System.Collections;

public class UIGetItemControl : MonoBehaviour
{
	public UIAtlas			itemAtlas;
	public UIAtlas			weaponAtlas;
	public GameObject		blackholder;
	public GameObject		getItemHolder;
	public UIGrid			grid;
	public UIGetItem[]		items;
	/// <summary>
	/// True from a Show call until the close sequence finishes; while it is set, the Show methods
	/// do nothing.
	/// </summary>
	bool 					isShowing;
	/// <summary>
	/// Delay before the first slot appears; spacingTime is the pause between slots and scaleTime
	/// the length of each slot's pop-in.
	/// </summary>
	public float			waitTime	 = 0.2f;
	public float			spacingTime  = 0.7f;
	public float			scaleTime 	 = 0.5f;
	/// <summary>
	/// Seconds HideEffect waits before closing. The Show methods set it to the reward count with a
	/// floor of 4, so 3 rewards give 4 seconds and 6 rewards give 6.
	/// </summary>
	float					totalTime	 = 4f;

	IdWithCount[]			nowIwcs;
	IdWithDesc[]			nowIwds;
	/// <summary>
	/// Runs once when the popup finishes closing, whether by timeout or by tap.
	/// </summary>
	System.Action			onEffectDone;

	/// <summary>
	/// Arrays fed to ShowTestAllItem; testLevel is overwritten by ShowTestEffect.
	/// </summary>
	public IdWithCount[]	testIWC;
	public IdWithDesc[]		testIWD;
	public int				testLevel = 2;

	void Start ()
	{
		// Clicks on the blocker go to CloseEffect.
		UIEventListener.Get(blackholder).onClick = CloseEffect;
	}

	public bool IsOnGetItem ()
	{
		// The blocker stays active from a Show call until the close sequence ends, so this reports
		// whether the popup is up.
		return blackholder.activeSelf;
	}

	public void ShowEffect (IdWithCount[] iwcs, System.Action _onEffectDone = null)
	{
		if (!isShowing) {
			totalTime 	 = iwcs.Length > 4 ? iwcs.Length : 4f;
			onEffectDone = _onEffectDone;
			nowIwcs 	 = iwcs;
			isShowing 	 = true;
			// Cancels any pending tap-close and stops earlier coroutines so a leftover close
			// cannot hide the new popup.
			CancelInvoke ("closeEffect");
			StopAllCoroutines ();
			blackholder.SetActive (true);
			getItemHolder.SetActive (true);
			// iTween.ScaleFrom animates from the given scale back to the current one, so the scale
			// is reset to one first; the previous close left it at zero.
			getItemHolder.transform.localScale = Vector3.one;
			iTween.ScaleFrom (getItemHolder, iTween.Hash ("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			// Slots start hidden and are switched on one by one by the reveal coroutine.
			for (int i = 0; i < items.Length; i++) items[i].gameObject.SetActive (false);
			grid.enabled = true;
			StartCoroutine (showItems ());
			// Started by name so that CloseEffect can stop it on its own.
			StartCoroutine ("HideEffect");

		}
	}

	public void ShowWeaponItems (IdWithDesc[] iwds, System.Action _onEffectDone = null)
	{
		if (!isShowing) {
			totalTime 	 = iwds.Length > 4 ? iwds.Length : 4f;
			onEffectDone = _onEffectDone;
			nowIwds 	 = iwds;
			isShowing 	 = true;
			CancelInvoke ("closeEffect");
			StopAllCoroutines ();
			blackholder.SetActive (true);
			getItemHolder.SetActive (true);
			getItemHolder.transform.localScale = Vector3.one;
			iTween.ScaleFrom (getItemHolder, iTween.Hash ("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			for (int i = 0; i < items.Length; i++) items[i].gameObject.SetActive (false);
			grid.enabled = true;
			StartCoroutine (showWeaponItems ());
			StartCoroutine ("HideEffect");

		}
	}

	public void ShowItemWithSpriteName (IdWithCount[] iwcs, System.Action _onEffectDone = null)
	{
		if (!isShowing) {
			totalTime 	 = iwcs.Length > 4 ? iwcs.Length : 4f;
			onEffectDone = _onEffectDone;
			nowIwcs 	 = iwcs;
			isShowing 	 = true;
			CancelInvoke ("closeEffect");
			StopAllCoroutines ();
			blackholder.SetActive (true);
			getItemHolder.SetActive (true);
			getItemHolder.transform.localScale = Vector3.one;
			iTween.ScaleFrom (getItemHolder, iTween.Hash ("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			for (int i = 0; i < items.Length; i++) items[i].gameObject.SetActive (false);
			grid.enabled = true;
			StartCoroutine (showItemWithSpriteName ());
			StartCoroutine ("HideEffect");
		}
	}

	public void ShowOpenEventBoxResult (IdWithCount[] itemList, IdWithDesc[] WeaponList)
	{
		// The arrays are replaced before the isShowing check, so they change even when the call is
		// otherwise ignored; onEffectDone is not assigned here.
		nowIwcs = itemList;
		nowIwds = WeaponList;
		if (!isShowing) {
			// Both arrays count toward the wait, e.g. 2 items and 3 weapons give 5 seconds.
			totalTime = (itemList.Length + WeaponList.Length) > 4 ? (itemList.Length + WeaponList.Length) : 4f;
			isShowing = true;
			CancelInvoke ("closeEffect");
			StopAllCoroutines ();
			blackholder.SetActive (true);
			getItemHolder.SetActive (true);
			getItemHolder.transform.localScale = Vector3.one;
			iTween.ScaleFrom (getItemHolder, iTween.Hash ("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			for (int i = 0; i < items.Length; i++) items[i].gameObject.SetActive (false);
			grid.enabled = true;
			StartCoroutine (ShowAllItems ());
			StartCoroutine ("HideEffect");
		}
	}

	/// <summary>
	/// Fills slots with the items first, then the weapons. With 2 items and 3 weapons, slots 0 and
	/// 1 use itemAtlas and nowIwcs, and slots 2 to 4 use weaponAtlas and nowIwds[i - 2]. Rewards
	/// past items.Length are not shown.
	/// </summary>
	IEnumerator ShowAllItems ()
	{
		yield return new WaitForSeconds (waitTime);
		for (int i = 0; i < items.Length; i++) {
			if (i < nowIwcs.Length + nowIwds.Length) {
				items [i].gameObject.SetActive (true);
				if (i < nowIwcs.Length) {
					items [i].icon.atlas = itemAtlas;
					items [i].UpdateItem (nowIwcs [i]);
					items [i].bgr.SetActive (true);
				} else {
					items [i].icon.atlas = weaponAtlas;
					items [i].UpdateWeaponItem (nowIwds [i - nowIwcs.Length]);
					// Weapon slots hide the background that ordinary item slots show.
					items [i].bgr.SetActive (false);
				}
				items [i].transform.localScale = Vector3.one;
				iTween.ScaleFrom (items [i].gameObject, iTween.Hash ("scale", Vector3.one / 10f, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
				items [i].GetComponentInChildren<ParticleSystem> ().Play ();
				// Re-enabled after each slot appears so the grid lays out the newly active slots.
				grid.enabled = true;
				// Each reveal adds spacingTime, so with many rewards slots can still be appearing
				// when totalTime runs out.
				yield return new WaitForSeconds (spacingTime);
			}
		}
	}

	public void ShowTestAllItem ()
	{
		ShowOpenEventBoxResult (testIWC, testIWD);
	}

	/// <summary>
	/// Shows the rewards of a random level from the level-upgrade table. totalTime is not set here,
	/// so HideEffect uses the value left by the last show, which starts at 4.
	/// </summary>
	public void ShowTestEffect ()
	{
		if (!isShowing) {
			isShowing = true;
			CancelInvoke ("closeEffect");
			StopAllCoroutines ();
			blackholder.SetActive (true);
			// Random.Range with ints excludes the upper bound, so testLevel is 1 to 98 and
			// showTestItems reads table entries 0 to 97.
			testLevel = Random.Range (1, 99);
			getItemHolder.SetActive (true);
			getItemHolder.transform.localScale = Vector3.one;
			iTween.ScaleFrom (getItemHolder, iTween.Hash ("scale", Vector3.one / 10f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
			for (int i = 0; i < items.Length; i++) {
				items [i].transform.localScale = Vector3.one;
				items [i].gameObject.SetActive (false);
			}
			grid.enabled = true;
			StartCoroutine (showTestItems ());
			StartCoroutine ("HideEffect");
		}
	}

	IEnumerator showTestItems ()
	{
		// The level is 1-based, so level 1 reads entry 0.
		LevelUpgradeInfo info = GameCenter.GD.levelUpgradeInfoes [testLevel - 1];
		yield return new WaitForSeconds (waitTime);
		for (int i = 0; i < items.Length; i++) {
			if (i < info.prize.Length) {
				items [i].gameObject.SetActive (true);
				// No atlas is assigned here, so each slot keeps the atlas it last used.
				items [i].UpdateItem (info.prize [i]);
				items [i].transform.localScale = Vector3.one;
				iTween.ScaleFrom (items [i].gameObject, iTween.Hash ("scale", Vector3.one / 10f, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
				items [i].GetComponentInChildren<ParticleSystem> ().Play ();
				grid.enabled = true;
				yield return new WaitForSeconds (spacingTime);
			}
		}
	}

	/// <summary>
	/// Reveals only nowIwcs, with itemAtlas and its background, following the same per-slot steps
	/// as ShowAllItems.
	/// </summary>
	IEnumerator showItems ()
	{
		yield return new WaitForSeconds (waitTime);
		for (int i = 0; i < items.Length; i++) {
			if (i < nowIwcs.Length) {
				items [i].gameObject.SetActive (true);
				items [i].icon.atlas = itemAtlas;
				items [i].UpdateItem (nowIwcs [i]);
				items [i].bgr.SetActive (true);
				items [i].transform.localScale = Vector3.one;
				iTween.ScaleFrom (items [i].gameObject, iTween.Hash ("scale", Vector3.one / 10f, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
				items [i].GetComponentInChildren<ParticleSystem> ().Play ();
				grid.enabled = true;
				yield return new WaitForSeconds (spacingTime);
			}
		}
	}

	IEnumerator showWeaponItems ()
	{
		yield return new WaitForSeconds (waitTime);
		for (int i = 0; i < items.Length; i++) {
			if (i < nowIwds.Length) {
				items [i].gameObject.SetActive (true);
				items [i].icon.atlas = weaponAtlas;
				items [i].UpdateWeaponItem (nowIwds [i]);
				items [i].bgr.SetActive (false);
				items [i].transform.localScale = Vector3.one;
				iTween.ScaleFrom (items [i].gameObject, iTween.Hash ("scale", Vector3.one / 10f, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
				items [i].GetComponentInChildren<ParticleSystem> ().Play ();
				grid.enabled = true;
				yield return new WaitForSeconds (spacingTime);
			}
		}
	}

	/// <summary>
	/// Like showItems, except the reward id itself is used as the sprite name.
	/// </summary>
	IEnumerator showItemWithSpriteName ()
	{
		yield return new WaitForSeconds (waitTime);
		for (int i = 0; i < items.Length; i++) {
			if (i < nowIwcs.Length) {
				items [i].gameObject.SetActive (true);
				items [i].icon.atlas = itemAtlas;
				items [i].UpdateItemWithSpriteName (nowIwcs [i]);
				items [i].bgr.SetActive (true);
				items [i].transform.localScale = Vector3.one;
				iTween.ScaleFrom (items [i].gameObject, iTween.Hash ("scale", Vector3.one / 10f, "time", scaleTime, "easetype", iTween.EaseType.easeOutBack));
				items [i].GetComponentInChildren<ParticleSystem> ().Play ();
				grid.enabled = true;
				yield return new WaitForSeconds (spacingTime);
			}
		}
	}

	/// <summary>
	/// Scales the holder to zero over 0.3 seconds and waits that long before hiding the blocker;
	/// the holder stays active at zero scale until the next Show resets it.
	/// </summary>
	IEnumerator HideEffect ()
	{
		yield return new WaitForSeconds (totalTime);
		iTween.ScaleTo (getItemHolder, iTween.Hash ("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
		yield return new WaitForSeconds (0.3f);
		blackholder.SetActive (false);
		isShowing = false;
		if (onEffectDone != null) onEffectDone ();
	}

	public void CloseEffect (GameObject go)
	{
		// A close is scheduled only once per popup. Further taps while it is pending, and taps
		// after the popup has closed, do nothing.
		if (!IsInvoking ("closeEffect") && isShowing) {
			// HideEffect is started by name, so this stops the auto-close timer.
			StopCoroutine ("HideEffect");
			Invoke ("closeEffect", 2f);
		}
	}

	void closeEffect ()
	{
		StartCoroutine (waitCloseEffect ());
	}

	/// <summary>
	/// Runs the same close sequence as the end of HideEffect, without the totalTime wait.
	/// </summary>
	IEnumerator waitCloseEffect ()
	{
		iTween.ScaleTo (getItemHolder, iTween.Hash ("scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
		yield return new WaitForSeconds (0.3f);
		blackholder.SetActive (false);
		isShowing = false;
		if (onEffectDone != null) onEffectDone ();
	}

}
