/*
 * Plays a lucky-draw result card as two-stage flips around the Y axis with iTween. UpdateItem
 * shows the item, turns the card to 90 degrees, swaps the face for the unKnowSp cover and turns it
 * back, which enables canClick. SelectItem writes the new item onto the hidden card, turns it face
 * up and then runs the stored callback.
 */
using UnityEngine;
public class UILuckyDrawResultItem : UILuckyDrawItem
{
	public GameObject unKnowSp;
	public bool canClick = false;

	/// <summary>
	/// Callback given to UpdateItem, run once the reveal started by SelectItem has finished.
	/// </summary>
	private event OnResultOver _OnResultOver;

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void UpdateItem (IdWithCount iwc, OnResultOver onresultover)
	{
		_OnResultOver = onresultover;
		unKnowSp.SetActive (false);
		nameLabel.gameObject.SetActive (true);
		icon.gameObject.SetActive (true);
		countLabel.gameObject.SetActive (true);
		ItemInfo info = GameCenter.GD.GetItemInfo (iwc.id);
		nameLabel.text = info.name;
		icon.spriteName = info.icon;
		icon.MakePixelPerfect ();
		countLabel.text = iwc.count.ToString ();
		ChangeToSelect ();
	}

	public void ChangeToSelect ()
	{
		canClick = false;
		 // Each half-turn takes 0.35 s after a 0.1 s delay. iTween calls the oncomplete method by
		 // name on this GameObject, so these callback method names must stay as written.
		 iTween.RotateTo (gameObject, iTween.Hash ("rotation", new Vector3 (0, 90, 0), "time", 0.35f, "delay", 0.1f, "easetype", iTween.EaseType.easeInSine, "oncomplete", "onRotation"));
	}
	void onRotation(){
		nameLabel.gameObject.SetActive(false);
		countLabel.gameObject.SetActive(false);
		icon.gameObject.SetActive(false);
		unKnowSp.SetActive(true);

		iTween.RotateTo (gameObject, iTween.Hash ("rotation", Vector3.zero, "time", 0.35f, "delay", 0.1f, "easetype", iTween.EaseType.easeInSine, "oncomplete", "onRotationEnd"));
	}
	/// <summary>
	/// Only the end of the hiding flip sets canClick; ChangeToSelect clears it at the start.
	/// </summary>
	void onRotationEnd(){
		canClick = true;
	}

	/// <summary>
	/// The data is written while the cover still shows, so the new face appears only after the
	/// first half-turn, in selectOnRotation.
	/// </summary>
	public void SelectItem (IdWithCount iwc)
	{
		ItemInfo info = GameCenter.GD.GetItemInfo (iwc.id);
		nameLabel.text = info.name;
		icon.spriteName = info.icon;
		icon.MakePixelPerfect ();
		countLabel.text = iwc.count.ToString ();
		waitRotation ();
	}

	private void waitRotation ()
	{
		iTween.RotateTo (gameObject, iTween.Hash ("rotation", new Vector3 (0, 90, 0), "time", 0.35f, "delay", 0.1f, "easetype", iTween.EaseType.easeInSine, "oncomplete", "selectOnRotation"));
	}

	private void selectOnRotation ()
	{
		unKnowSp.SetActive (false);
		nameLabel.gameObject.SetActive (true);
		countLabel.gameObject.SetActive (true);
		icon.gameObject.SetActive (true);
		iTween.RotateTo (gameObject, iTween.Hash ("rotation", Vector3.zero, "time", 0.35f, "delay", 0.1f, "easetype", iTween.EaseType.easeInSine, "oncomplete", "selectOnRotationEnd"));
	}

	private void selectOnRotationEnd ()
	{
		_OnResultOver ();
	}


}
