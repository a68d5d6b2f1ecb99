/*
 * Shows one row of either a mail list or a gift record list. It keeps the shown record and its
 * real list index for the getters to return. The overloads that take an index also mark selection
 * in the background sprite name before passing the record on.
 */
using System;
using UnityEngine;
public class UIMailItem : MonoBehaviour
{
	public UISprite icon;
	public UISprite bgr;
	public UILabel titleLabel;
	public UILabel dateLabel;
	public UILabel annexLabel;

	public int nowIndex;
	MailInfo nowInfo;
	GiveRecorderInfo nowRecordInfo;
	private void Start ()
	{

	}

	public void UpdateItem (GameObject go, int index, int realIndex, MailInfo info, int selectIndex)
	{
		nowIndex = realIndex;
		// A selected row turns every '2' in the sprite name into '9', and any other row does the
		// reverse, so bg_2 becomes bg_9 when realIndex equals selectIndex.
		bgr.spriteName = selectIndex == realIndex ? bgr.spriteName.Replace ('2', '9') : bgr.spriteName.Replace ('9', '2');
		UpdateItem (info);
	}

	public void UpdateItem (MailInfo info)
	{
		nowInfo = info;
		// Read mail gets a black icon and unread mail a white one. The annex label appears only
		// for mail with items, and isGet chooses its text.
		icon.color = info.isRead ? Color.black : Color.white;
		titleLabel.text = info.title;
		dateLabel.text = info.sendDate.ToString ();
		annexLabel.gameObject.SetActive (info.hasItem);
		annexLabel.text = info.isGet ? "已领取" : "附件";
	}

	public void UpdateRecordItem (GameObject go, int index, int realIndex, GiveRecorderInfo info, int selectIndex)
	{
		nowIndex = realIndex;
		bgr.spriteName = selectIndex == realIndex ? bgr.spriteName.Replace ('2', '9') : bgr.spriteName.Replace ('9', '2');
		UpdateRecordItem (info);
	}

	public void UpdateRecordItem (GiveRecorderInfo info)
	{
		nowRecordInfo = info;
		titleLabel.text = info.isGiveOut ? "赠送礼物给<" + info.userName + ">" : "收到来自<" + info.userName + ">的礼物";
		dateLabel.text = info.sendDate.ToString ();
		// Gift records always hide the annex label.
		annexLabel.gameObject.SetActive (false);
	}

	public MailInfo GetMailInfo ()
	{
		return nowInfo;
	}

	public int GetRealIndex ()
	{
		return nowIndex;
	}

	public GiveRecorderInfo GetRecorderInfo(){
		return nowRecordInfo;
	}
}
