using UnityEngine;
/// <summary>
/// List entry for a draw prize: shows the item's name, icon and count.
/// </summary>
public class UILuckyDrawItem : UIItem
{
	public UILabel nameLabel;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public virtual void UpdateItem (IdWithCount iwc)
	{
		// The item id is assumed to exist in GD; a missing entry would fail when its name is read.
		ItemInfo info = GameCenter.GD.GetItemInfo (iwc.id);
		nameLabel.text = info.name;
		icon.spriteName = info.icon;
		icon.MakePixelPerfect ();

		countLabel.text = iwc.count.ToString ();
	}
}
