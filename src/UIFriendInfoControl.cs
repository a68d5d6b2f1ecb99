/*
 * Runs the friend-detail popup. It shows a friend's profile, lets the user pick a charm gift, set
 * a quantity and send it with a bank password, and has a panel for changing the second password.
 * Picking a gift resets the count to the gift's limitNum. Each count change then passes through
 * CorrectInput, which keeps the count at or above limitNum and enables Give only when the coins
 * cover it.
 */
using UnityEngine;

public class UIFriendInfoControl : MonoBehaviour
{
	public GameObject holder;

	public GameObject hasGiftHolder;
	public GameObject noGiftHolder;
	public UISprite headIcon;
	public UISprite vipIcon;
	public UILabel nameLabel;
	public UILabel idLabel;
	public UILabel coinLabel;
	public UILabel charmLabel;
	public UILabel charmGiftVipLimitLabel;
	public UIInput giveCountInput;
	public GameObject bankPass;
	public UIInput bankPassInput;
	public UIButton buttonChangePass;
	public UIButton buttonGive;

	public GameObject changePassHolder;
	public UIInput passwordInput;
	public UIInput passwordInputRepeat;

	public UIFriendGiftItem[] items;


	private int nowCount;
	private FriendInfo nowFriendInfo;
	private CharmGiftInfo nowCharmGiftInfo;
	private bool nowSecondPwdState;
	private bool isSelectGift;

	void Start ()
	{
		foreach (var item in items) {
			UIEventListener.Get (item.gameObject).onClick = GiftItmOnClick;
		}

		charmGiftVipLimitLabel.text = "提示：赠送礼物需要达到VIP" + GameCenter.NowSystemSetting.charmGiftVipLimit.ToString ();

		// The gift section and its fallback are exact opposites: gifts show only when the branch
		// setting allows them and IsTombRaider is false.
		hasGiftHolder.SetActive (GameCenter.NowBranchSetting.lobbySetting.isShowingCharmGift && !GameCenter.IsTombRaider);
		noGiftHolder.SetActive (!GameCenter.NowBranchSetting.lobbySetting.isShowingCharmGift || GameCenter.IsTombRaider);
	}

	void Update ()
	{
		// Re-rendering through ShowFriendInfo also clears the gift selection and disables Give.
		if (nowSecondPwdState != GameCenter.NowUser.secondPwdState && holder.activeSelf) {
			nowSecondPwdState = GameCenter.NowUser.secondPwdState;
			ShowFriendInfo (nowFriendInfo);
		}
	}

	public void ShowFriendInfo (FriendInfo info)
	{
		nowSecondPwdState = GameCenter.NowUser.secondPwdState;
		holder.SetActive (true);
		isSelectGift = false;
		// Give stays disabled until a gift is picked and CorrectInput accepts the count.
		buttonGive.isEnabled = false;
		nowFriendInfo = info;
		if (headIcon != null) {
			headIcon.spriteName = "head-0" + (info.avatarId + 1).ToString ();
		}

		vipIcon.spriteName = "VIP" + info.vipLevel.ToString ();
		nameLabel.text = info.userName;
		idLabel.text = info.puid;
		coinLabel.text = info.coin.ToString ();
		charmLabel.text = info.charm.ToString ();
		if (GameCenter.NowCharmGiftList != null) {
			for (int i = 0; i < items.Length; i++) {
				items [i].UpdateFriendGiftInfo (GameCenter.NowCharmGiftList [i]);
				items [i].selectEff.SetActive (false);
			}
		}
	}

	public void CloseFriendInfo ()
	{
		holder.SetActive (false);
		nowCount = 0;

		// Both inputs are cleared so the next friend starts empty; isSelectGift is reset by the
		// next ShowFriendInfo.
		giveCountInput.value = string.Empty;
		bankPassInput.value = string.Empty;
	}

	public void AddCount ()
	{
		// Nothing happens until a gift is selected, or once the field already reads the 999 cap.
		if (isSelectGift && giveCountInput.value != "999") {
			giveCountInput.value = ((int.Parse (giveCountInput.value)) + 1).ToString ();
			nowCount = int.Parse (giveCountInput.value);
			CorrectInput ();
		}

	}

	public void AddCount10 ()
	{
		if (isSelectGift && giveCountInput.value != "999") {
			// Steps of 10 stop at the cap, so 995 becomes 999 rather than 1005.
			if ((int.Parse (giveCountInput.value)) + 10 <= 999) {
				giveCountInput.value = ((int.Parse (giveCountInput.value)) + 10).ToString ();
			} else {
				giveCountInput.value = "999";
			}
			nowCount = int.Parse (giveCountInput.value);
			CorrectInput ();
		}

	}

	public void MinusCount ()
	{
		if (isSelectGift) {
			// The count never drops below the gift's limitNum; at or under it, the field is reset
			// to limitNum.
			if (int.Parse (giveCountInput.value) > nowCharmGiftInfo.limitNum) {
				giveCountInput.value = ((int.Parse (giveCountInput.value)) - 1).ToString ();
				nowCount = int.Parse (giveCountInput.value);
			} else {
				giveCountInput.value = nowCharmGiftInfo.limitNum.ToString ();
				nowCount = nowCharmGiftInfo.limitNum;
			}

			CorrectInput ();
		}

	}

	public void MinusCount10 ()
	{
		if (isSelectGift) {
			// With limitNum 5, a count of 12 drops to 5 rather than 2, and 20 drops to 10.
			if ((int.Parse (giveCountInput.value)) - 10 >= nowCharmGiftInfo.limitNum) {
				giveCountInput.value = ((int.Parse (giveCountInput.value)) - 10).ToString ();
				nowCount = int.Parse (giveCountInput.value);
			} else {
				giveCountInput.value = nowCharmGiftInfo.limitNum.ToString ();
				nowCount = nowCharmGiftInfo.limitNum;
			}

			CorrectInput ();
		}

	}

	public void CorrectInput ()
	{
		if (holder.activeSelf && isSelectGift) {
			if (giveCountInput.value.Length > 0) {
				// A count below limitNum is raised to limitNum, and nowCount is kept in step with
				// the field.
				if (int.Parse (giveCountInput.value) < nowCharmGiftInfo.limitNum) {
					giveCountInput.value = nowCharmGiftInfo.limitNum.ToString ();
					nowCount = nowCharmGiftInfo.limitNum;
				} else {
					nowCount = int.Parse (giveCountInput.value);
				}

				// Integer division gives how many gifts the coins buy: 1000 coins at worth 300
				// allow 3, so a count of 4 disables Give.
				if (int.Parse (giveCountInput.value) <= GameCenter.NowUser.coin / nowCharmGiftInfo.worth) {
					if (!buttonGive.isEnabled) {
						buttonGive.isEnabled = true;
					}
				} else {
					if (buttonGive.isEnabled) {
						buttonGive.isEnabled = false;
					}
				}
			} else {
				// An empty field disables Give.
				buttonGive.isEnabled = false;
			}

		}
	}



	public void GiftItmOnClick (GameObject go)
	{
		isSelectGift = true;
		// Only the clicked item is marked as selected, and its count starts at limitNum.
		foreach (var item in items) {
			if (item.gameObject == go) {
				item.selectEff.SetActive (true);
				nowCharmGiftInfo = item.GetNowCharmGiftInfo ();
				nowCount = nowCharmGiftInfo.limitNum;
				giveCountInput.value = nowCharmGiftInfo.limitNum.ToString ();
				CorrectInput ();
			} else {
				item.selectEff.SetActive (false);
			}
		}
	}

	#region 修改密码逻辑

	public void ShowChangePass ()
	{
		changePassHolder.SetActive (true);
	}

	public void CloseChangePass ()
	{
		changePassHolder.SetActive (false);
		passwordInput.value = string.Empty;
		passwordInputRepeat.value = string.Empty;
	}

	public void OnUserChangeSecondPass ()
	{
		// The length check of at least 6 runs first, then the check that both entries match. Only
		// when both pass is the password sent and the panel closed, which also clears both fields.
		if (passwordInput.value.Length < 6) {
			registerWrongInfo ("信息错误，密码长度不足6位！");
		} else if (passwordInput.value != passwordInputRepeat.value) {
			registerWrongInfo ("信息错误，新密码输入不一致！");
		} else {
			GameCenter.onUserLobbyQuickModifySecondPass (passwordInput.value);
			CloseChangePass ();
		}
	}

	private void registerWrongInfo (string text)
	{
		GameCenter.ALERT.CreatWarningBox (text, null, "提示", "确定");
	}

	#endregion

	public void OnUserGiveCharmGift ()
	{
		// Sends the friend's puid, the selected gift id, nowCount and the bank password exactly as
		// typed.
		GameCenter.onUserSendCharmGift (nowFriendInfo.puid, nowCharmGiftInfo.id, nowCount,bankPassInput.value);
	}

}
