/*
 * Shows one shop entry and enables its button only when the user holds enough of the cost item.
 */
using UnityEngine;
public class UIMartItem : MonoBehaviour
{
	public MartItemInfo itemInfo;
	public UILabel titleLabel;
	public UILabel costLabel;
	public UILabel lessItemLabel;
	public UISprite icon;

	private UIButton button;

	/// <summary>
	/// The button is cached here so that SetMartItemInfo can use it.
	/// </summary>
	private void Awake ()
	{
		button = GetComponent<UIButton>();
	}

	private void Start ()
	{

	}

	public void SetMartItemInfo (MartItemInfo info)
	{
		itemInfo = info;
		icon.spriteName = info.image;
		icon.MakePixelPerfect ();
		titleLabel.text = info.desc;
		costLabel.text = GameCenter.GD.GetItemInfo (info.cost.id).name + "x" + info.cost.count.ToString ();
		CheckItemCanConfirm ();
	}

	public void CheckItemCanConfirm ()
	{
		// A cost of 5 with 3 held disables the button, shows lessItemLabel and tints the icon
		// black.
		button.isEnabled = GameCenter.NowUser.GetItemCount (itemInfo.cost.id) >= itemInfo.cost.count ? true : false;
		lessItemLabel.gameObject.SetActive (!button.isEnabled);
		icon.color = button.isEnabled ? Color.white : Color.black;
	}

}
