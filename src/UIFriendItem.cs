/*
 * One row in a friends list or a friend-request list. It fills the avatar, name, id and VIP tag
 * from either a FriendInfo or a RequestInfo. Its buttons call the callbacks given to OnInit, or
 * call GameCenter to remove a friend or accept or refuse a request.
 */
using UnityEngine;
using System;

public class UIFriendItem : MonoBehaviour
{
	public UISprite userIcon;
	public UILabel nameLabel;
	public UILabel idLable;
	public UISprite vipTag;
	public UIButton[] buttons;
	public UILabel stateLabel;
	public int nowIndex;

	private FriendInfo nowFriendInfo;
	private RequestInfo nowRequestInfo;
	private Action<string> OnSendMessage;
	private Action<string> OnOpenGiveItem;
	private Action<FriendInfo> OnLookFriend;

	void Start ()
	{
	
	}

	public void OnInit (Action<string> m, Action<string> g, Action<FriendInfo> l)
	{
		// OnInit must run before any button is used, because the handlers invoke these delegates
		// directly.
		OnSendMessage = m;
		OnOpenGiveItem = g;
		OnLookFriend = l;
	}

	public void UpdateItem (GameObject go, int index, int realIndex, FriendInfo info)
	{
		nowIndex = realIndex;
		UpdateItem (info);
	}

	public void UpdateItem (GameObject go, int index, int realIndex, RequestInfo info)
	{
		nowIndex = realIndex;
		UpdateItem (info);
	}

	public void UpdateItem (FriendInfo info)
	{
		this.nowFriendInfo = info;
		if (userIcon != null) {
			userIcon.spriteName = "head-0" + (info.avatarId + 1).ToString ();
		}
		nameLabel.text = info.userName;
		idLable.text = info.puid;
		vipTag.spriteName = "VIP" + info.vipLevel.ToString ();
	}

	public void UpdateItem (RequestInfo info)
	{
		this.nowRequestInfo = info;
		if (userIcon != null) {
			userIcon.spriteName = "head-0" + (info.avatarId + 1).ToString ();
		}
		nameLabel.text = info.userName;
		idLable.text = info.puid;
		vipTag.spriteName = "VIP" + info.vipLevel.ToString ();
	}

	public void OnUserSendMessage ()
	{
		// Passes the id text on screen, which is the puid of the info shown last.
		OnSendMessage (idLable.text);
	}

	public void OnUserOpenGiveitem ()
	{
		OnOpenGiveItem (idLable.text);
	}

	public void OnUserLookFriend ()
	{
		OnLookFriend (nowFriendInfo);
	}

	public void RemoveFriend ()
	{
		// Uses the FriendInfo's id rather than its puid; Agree and Refuse likewise use the
		// request's id.
		GameCenter.onUserRemoveFriend (nowFriendInfo.id);
	}

	public void Agree ()
	{
		GameCenter.onUserDealRequest (nowRequestInfo.id, true);
	}

	public void Refuse ()
	{
		GameCenter.onUserDealRequest (nowRequestInfo.id, false);
	}
}
