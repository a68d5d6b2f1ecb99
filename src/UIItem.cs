/*
 * Base slot showing an icon and a count. Each Update variant takes the sprite from a different
 * source, sets the label text and records the data for GetSelfIwc or GetSelfIwd. SetNullItem hides
 * both parts for an empty slot, and the Update variants are virtual so subclasses can override
 * them.
 */
using UnityEngine;

public class UIItem : MonoBehaviour {

	public UISprite 	icon;
	public UILabel		countLabel;

	/// <summary>
	/// Each update overwrites only its own field, so the other field keeps data from an earlier
	/// call.
	/// </summary>
	IdWithCount			selfIwc;
	IdWithDesc			selfIwd;

	void Start ()
	{
		
	}

	void Update(){

	}

	public virtual void UpdateItem (IdWithCount iwc, bool hasUnit = false)
	{
		selfIwc = iwc;
		icon.gameObject.SetActive 		 (true);
		countLabel.gameObject.SetActive  (true);
		icon.spriteName 				 = GameCenter.GD.GetItemIcon (iwc.id);
		icon.MakePixelPerfect ();


		// The id "LEVELUP" shows unlock text with the count. Otherwise, with hasUnit set, counts
		// of 10000 or more are cut to whole ten-thousands plus "w", so 25000 shows "2w" and 9999
		// shows "9999".
		countLabel.text 				 = iwc.id == "LEVELUP" ? "解锁" + iwc.count.ToString() + "倍炮台" : hasUnit ? iwc.count < 10000 ? iwc.count.ToString () : (iwc.count / 10000).ToString () + "w" : iwc.count.ToString ();
	}

	public virtual void UpdateItem (IdWithDesc iwd)
	{
		selfIwd = iwd;
		icon.gameObject.SetActive 		 (true);
		countLabel.gameObject.SetActive  (true);
		icon.spriteName 				 = GameCenter.GD.GetItemIcon (iwd.id);
		icon.MakePixelPerfect ();
		countLabel.text 				 = iwd.desc;
	}

	public virtual void UpdateWeaponItem(IdWithDesc iwd){
		selfIwd = iwd;
		icon.gameObject.SetActive 		 (true);
		countLabel.gameObject.SetActive  (true);
		// Weapon icons come from the weapon view info, not from the item table.
		icon.spriteName 				 = GameCenter.GD.GetWeaponViewInfo(iwd.id).iconName;
		icon.MakePixelPerfect ();   
		countLabel.text 				 = iwd.desc;
	}

	public virtual void UpdateItemWithSpriteName(IdWithCount iwc){
		selfIwc = iwc;
		icon.gameObject.SetActive 		 (true);
		countLabel.gameObject.SetActive  (true);
		// The id is used directly as the sprite name.
		icon.spriteName 				 = iwc.id;
		icon.MakePixelPerfect ();
		countLabel.text 				 = iwc.count.ToString ();
	}

	public void SetNullItem ()
	{
		icon.gameObject.SetActive 				 (false);
		countLabel.gameObject.SetActive 		 (false);
	}

	public IdWithCount GetSelfIwc(){
		return selfIwc;
	}

	public IdWithDesc GetSelfIwd(){
		return selfIwd;
	}

}
