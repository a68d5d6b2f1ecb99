/*
 * Drives a profile-and-bag window. It fills user labels from GameCenter.NowUser, lays the
 * inventory out over a reusable pool of UIItem slots, and hosts sub-panels for changing the
 * avatar, nickname, login or second password, and for binding a phone. Actions go out through
 * GameCenter calls. Public methods such as OpenYHChangeSecondPass, CheckBindingPhoneResult,
 * SendPhoneCodeForBindResult and BindPhoneResult then switch the panels to match the outcome. Two
 * fields carry state between calls. isChangeSecondPass, set by the open methods, decides which
 * request ChangePass sends. reSendTime holds the verification-code countdown shared by startTimer,
 * timesUpte, CorrectInput and closeBindPhone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowBag : MonoBehaviour {

	public UILabel nickNameLabel, lvLabel;
	public UIProgressBar expProgress;
	public UISprite vipTag;
	public UILabel idLabel;
    public UILabel guidLabel;
	public UILabel coinLabel, diamondLabel;
	
	public UIGrid grid;
	public UIScrollView scrollView;
	public GameObject noItemHolder;
	public GameObject itemPrefab;

    public GameObject changePassHolder;
    public GameObject YHSetSecondPassHolder;
    public UIInput oldPassInput, newPassInput, newPassRepInput;
    public UIInput YHNewPassInput, YHNewPassRepInput;
    public UISprite userIcon;
    public UIInput nameInputLabel;
    public UIHandleItem handleItem;
    public GameObject changeIconHolder;
    public GameObject changeNameHolder;
    public UILabel changeNameNoticLabel;
    public GameObject bindPhoneHolder;
    public UIInput bindPhoneInput, bindPhoneCaptchaInput;
    public UILabel bindPhoneCodeLabel;
    public GameObject checkBindWaitingHolder, notBindHolder, isBindHolder;
    public UILabel bindPhoneNumberLabel;
    public UIButton buttonBindPhone;
    public UIButton buttonSendCode;
    public UIButton buttonChangeName;
    public GameObject wxTip;
    public UILabel wxTipText;

    /// <summary>
    /// Pool of inventory slots under the grid; updateItems reuses these and only appends new
    /// instances when the item list outgrows the pool.
    /// </summary>
    public List<UIItem> items = new List<UIItem>();

    public UIToggle[] userIcons;

    /// <summary>
    /// Avatar index that OnChangeUserIcon sends; CheckUserIcon and UpdateUserInfo overwrite it.
    /// </summary>
    private int iconIndex;
    public UIEquipTorpedo equipTorpedo;
    //切换二次密码时为true
    private bool isChangeSecondPass = false;

    /// <summary>
    /// Seconds left before another code may be sent. Exactly 300 means no countdown is running.
    /// CorrectInput only enables the send button at that value, and OnEnable restarts the timer
    /// when it is lower.
    /// </summary>
    int reSendTime = 5 * 60;
    /// <summary>
    /// Both phone buttons start disabled; CorrectInput enables them once the inputs qualify.
    /// </summary>
    void Start()
    {
        if (buttonBindPhone != null)
        {
            buttonBindPhone.isEnabled = false;
        }
        if (buttonSendCode != null)
        {
            buttonSendCode.isEnabled = false;
        }
    }

    // Closing the bag stops the resend countdown; it goes on when the bag opens again.
    void OnEnable()
    {
        if (reSendTime < 5 * 60)
        {
            StartCoroutine(startTimer());
        }
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    /// <summary>
    /// Diamonds, game id and avatar are only shown outside the simplified package. In that case the
    /// torpedo panel is hidden.
    /// </summary>
    public void UpdateUserInfo()
    {
        UserData user = GameCenter.NowUser;
        if (!GameCenter.IsSimplifyPackage)
        {
            guidLabel.text = user.gameid;
            diamondLabel.text = user.diamond.ToString();
            iconIndex = user.userAvatorId;
            // Sprite names are one-based, so avatar index 0 gives "head-01".
            userIcon.spriteName = "head-0" + (iconIndex + 1).ToString();
            equipTorpedo.gameObject.SetActive(false);
        }
        nickNameLabel.text = user.userNickname;
        float userExp = user.exp;
        float levelExp = GameCenter.GetLevelMaxExp(user.level);
        // Fraction of the current level's maximum, e.g. 50 exp at a level needing 200 gives 0.25.
        expProgress.value = userExp / levelExp;
        lvLabel.text = user.level.ToString();
        // VIP level 3 selects sprite "VIPbadge_03".
        vipTag.spriteName = "VIPbadge_0" + user.vipLevel;
        idLabel.text = user.puid;
        coinLabel.text = user.coin.ToString();

        if (wxTip != null)
        {
            // The tip shows only when there is tip text; a bind result of "0" replaces the text
            // with the bound message.
            wxTip.SetActive(!string.IsNullOrEmpty(GameCenter.wxBindTip));
            wxTipText.text = GameCenter.wxBindRes == "0" ? "已绑定" : GameCenter.wxBindTip;
        }
    }

    public void UpdateItems()
    {
        updateItems(GameCenter.NowUser.itemList);
    }

    /// <summary>
    /// Every slot that receives an item gets clickItem as its click handler. Emptied slots have the
    /// handler cleared so clicking them does nothing. After the slots change, any open item panel
    /// is resynced through updataHanelItem.
    /// </summary>
    void updateItems(IdWithCount[] iwcs)
    {
        // The simplified package shows only ids containing "TORPEDO_", and only within the
        // existing pool; it never creates slots, so equipment beyond the pool size is not
        // displayed.
        if (GameCenter.IsSimplifyPackage)
        {
            List<IdWithCount> equipments = new List<IdWithCount>();
            foreach(IdWithCount iwc in iwcs)
            {
                if(iwc.id.Contains("TORPEDO_"))
                {
                    equipments.Add(iwc);
                }
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (i < equipments.ToArray().Length)
                {
                    items[i].UpdateItem(equipments[i], false);
					UIEventListener.Get(items[i].gameObject).onClick = clickItem;
                }
                else
                {
                    items[i].SetNullItem();
					UIEventListener.Get(items[i].gameObject).onClick = null;
                }
            }
            updataHanelItem(iwcs);
        }
        else
        {
            // Up to 12 items: slots past index 11 are hidden and the rest are filled or emptied.
            if (iwcs.Length <= 12)
            {
                //不需要重复生成
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].gameObject.SetActive(i<12);
                    if (i < iwcs.Length)
                    {
                        items[i].UpdateItem(iwcs[i], false);
						UIEventListener.Get(items[i].gameObject).onClick = clickItem;
                    }
                    else
                    {
                        items[i].SetNullItem();
						UIEventListener.Get(items[i].gameObject).onClick = null;
                    }
                }
                updataHanelItem(iwcs);
            }
            else
            {
                // More than 12 items that still fit in the pool: surplus slots are emptied rather
                // than destroyed. They stay active, and slots hidden by the previous branch are
                // re-activated.
                if (iwcs.Length <= items.Count)
                {
                    //只需要开启UI
                    for (int i = 0; i < items.Count; i++)
                    {
                        items[i].gameObject.SetActive(true);
                        if (i < iwcs.Length)
                        {
                            items[i].UpdateItem(iwcs[i], false);
                           UIEventListener.Get(items[i].gameObject).onClick = clickItem;
                        }
                        else
                        {
                            items[i].SetNullItem();
							UIEventListener.Get(items[i].gameObject).onClick = null;
                        }
                    }
                }
                else
                {
                    //需要重新生成
                    for (int i = 0; i < iwcs.Length; i++)
                    {
                        if (i >= items.Count)
                        {
                            UIItem newFriend = Instantiate(itemPrefab).GetComponent<UIItem>();
                            // Assigning transform.parent keeps the world transform, so the local
                            // rotation, position and scale are reset to sit the slot neutrally
                            // inside the grid.
                            newFriend.transform.parent = grid.transform;
                            newFriend.transform.localEulerAngles = Vector3.zero;
                            newFriend.transform.localPosition = Vector3.zero;
                            newFriend.transform.localScale = Vector3.one;
                            items.Add(newFriend);
                        }
                        items[i].gameObject.SetActive(true);
                        items[i].UpdateItem(iwcs[i], false);
                        UIEventListener.Get(items[i].gameObject).onClick = clickItem;
                    }
                }
                //刷新完毕之后自动刷新handleItem界面
                updataHanelItem(iwcs);
            }
            grid.enabled = true;
        }
    }

    /// <summary>
    /// Keeps an open item panel in step with a refreshed list. If the user still holds the shown
    /// item, the panel gets the fresh entry with its new count. If the count dropped to zero, the
    /// give and sale sub-panels and the panel itself are closed.
    /// </summary>
    void updataHanelItem(IdWithCount[] iwcs)
    {
        if (handleItem.gameObject.activeSelf)
        {
            IdWithCount handleIwc = handleItem.GetNowIwc();
            if (GameCenter.NowUser.GetItemCount(handleIwc.id) > 0)
            {
                foreach (IdWithCount iwc in iwcs)
                {
                    if (handleIwc.id == iwc.id)
                    {
                        handleItem.SetNowIwc(iwc);
                    }
                }
            }
            else
            {
                handleItem.CloseGiveItem();
                handleItem.CloseSaleItem();
                closeHandleItem();
            }
        }
    }

    /// <summary>
    /// Opens the item panel for the clicked slot's current item.
    /// </summary>
    void clickItem(GameObject go)
    {
        handleItem.gameObject.SetActive(true);
        UIItem item = go.GetComponent<UIItem>();
        handleItem.UpdateItemInfo(item.GetSelfIwc(), true, null);
    }


    /// <summary>
    /// Takes the first avatar toggle that is on; if none is on, iconIndex keeps its previous value.
    /// OnChangeUserIcon sends whatever iconIndex holds, so this has to run after the toggles
    /// change.
    /// </summary>
    public void CheckUserIcon()
    {
        for (int i = 0; i < userIcons.Length; i++)
        {
            if (userIcons[i].value)
            {
                this.iconIndex = i;
                return;
            }
        }
    }

    /// <summary>
    /// Enables buttons from input lengths: a nickname needs at least one character. Sending a code
    /// needs exactly 11 characters and no running countdown. Binding needs 11 characters plus a
    /// non-empty captcha.
    /// </summary>
    public void CorrectInput()
    {
        if (changeNameHolder.activeSelf)
        {
            buttonChangeName.isEnabled = nameInputLabel.value.Length > 0 ? true : false;
        }
        if (bindPhoneHolder.activeSelf)
        {
            buttonSendCode.isEnabled = bindPhoneInput.value.Length == 11 && reSendTime == 5 * 60 ? true : false;
            buttonBindPhone.isEnabled = bindPhoneInput.value.Length == 11 && bindPhoneCaptchaInput.value.Length > 0 ? true : false;
        }
    }

    public void OnChangeUserIcon()
    {
        GameCenter.onUserUpdateUserInfo(this.iconIndex);
    }

    public void OnChangeUserName()
    {
        GameCenter.onUserUpdateUserInfo(nameInputLabel.value);
        closeChangeName();
    }

    public void openChangeIcon()
    {
        changeIconHolder.SetActive(true);
        // userAvatorId indexes the toggle array directly, so it must be below userIcons.Length.
        userIcons[GameCenter.NowUser.userAvatorId].value = true;
    }

    public void openChangeName()
    {
        changeNameHolder.SetActive(true);
        nameInputLabel.value = GameCenter.NowUser.userNickname;
        string tag=string.Empty;
        // COIN and DIAMOND map to their currency word; any other id leaves the suffix empty.
        switch (GameCenter.ModifyNicknameCost.id)
        {
            case "COIN":
                tag = "金币";
                break;
            case "DIAMOND":
                tag = "钻石";
                break;
        }
        // The cost notice is only shown when changing costs something. A cost of 100 COIN reads as
        // the first change being free and then 100 gold coins each time.
        changeNameNoticLabel.gameObject.SetActive( GameCenter.ModifyNicknameCost.count>0);
        changeNameNoticLabel.text = "第一次修改免费，此后每次" + GameCenter.ModifyNicknameCost.count + tag;
    }

    /// <summary>
    /// The panel opens in its waiting state; CheckBindingPhoneResult later replaces that with the
    /// bound or unbound view.
    /// </summary>
    public void openBindPhone()
    {
        bindPhoneHolder.SetActive(true);
        GameCenter.onEvrotixUserGetPhoneBindStatus();
    }

    public void closeHandleItem()
    {
        handleItem.gameObject.SetActive(false);
    }


    public void closeChangeIcon()
    {
        changeIconHolder.SetActive(false);
    }

    public void closeChangeName()
    {
        changeNameHolder.SetActive(false);
    }

    /// <summary>
    /// Stops the countdown and restores reSendTime to 300 so a new code can be requested as soon as
    /// the panel reopens. It also resets inputs, buttons and sub-panels to the waiting state that
    /// openBindPhone expects.
    /// </summary>
    public void closeBindPhone()
    {
        StopAllCoroutines();
        bindPhoneCodeLabel.text = "发送验证码";
        reSendTime = 5 * 60;
        bindPhoneInput.value = string.Empty;
        bindPhoneCaptchaInput.value = string.Empty;
        buttonBindPhone.isEnabled = false;
        buttonSendCode.isEnabled = false;
        checkBindWaitingHolder.SetActive(true);
        isBindHolder.SetActive(false);
        notBindHolder.SetActive(false);
        bindPhoneHolder.SetActive(false);
    }

    /// <summary>
    /// Checks run in order and only the first failure is reported, nothing being sent. Old and new
    /// "abc" report the same-password message, not the length one.
    /// </summary>
    public void ChangePass()
    {
        if (oldPassInput.value == newPassInput.value)
        {
            registerWrongInfo("新密码不能与旧密码相同，请重新输入。");
        }
        else if (oldPassInput.value.Length < 6)
        {
            registerWrongInfo("旧密码长度不足6位，请重新输入。");
        }
        else if (newPassInput.value.Length < 6)
        {
            registerWrongInfo("新密码长度不足6位，请重新输入。");
        }
        else if (newPassInput.value != newPassRepInput.value)
        {
            registerWrongInfo("密码输入不一致，请重新输入。");
        }
        else
        {
            GameCenter.WINDOW.LoadingStart();
            // The same form serves both the login and second password. The SOLLAREN branch sends
            // its own message for the second password.
            if (!isChangeSecondPass)
            {
                GameCenter.onUserModifyLoginPassword(oldPassInput.value, newPassInput.value);
            }
            else
            {
                if (GameCenter.NowBranchSetting.type == BranchIdentifier.Sollaren)
                {
                    GameCenter.POST.MsgOut(NetMessageType.SollaRenChangeSecondPassword, new object[] { oldPassInput.value, newPassInput.value });
                }
                else
                {
                    GameCenter.onUserModifySecondPassword(oldPassInput.value, newPassInput.value);
                }
            }
         }
    }

    /// <summary>
    /// Sets a second password where none exists yet, so there is no old password to check, only
    /// length and confirmation.
    /// </summary>
    public void ChangeYHPass()
    {
        if (YHNewPassInput.value.Length < 6)
        {
            registerWrongInfo("新密码长度不足6位，请重新输入。");
        }
        else if (YHNewPassInput.value != YHNewPassRepInput.value)
        {
            registerWrongInfo("密码输入不一致，请重新输入。");
        }
        else
        {
            GameCenter.WINDOW.LoadingStart();
            GameCenter.POST.MsgOut(NetMessageType.SollaRenSetSecondPassword,new object[]{YHNewPassInput.value});
        }
    }

    void registerWrongInfo(string text)
    {
        GameCenter.ALERT.CreatWarningBox(text, null, "提示", "确定");
    }

    /// <summary>
    /// Clears isChangeSecondPass so ChangePass sends a login-password change; if modification is
    /// not allowed the form stays closed.
    /// </summary>
    public void OpenChangePass()
    {
        if (GameCenter.IsUserCanModifyLoginPassword())
        {
            isChangeSecondPass = false;
            changePassHolder.SetActive(true);
        }
    }

    public void OpenChangeSecondPass()
    {
        // SOLLAREN asks the server for status first. The reply arrives in OpenYHChangeSecondPass,
        // which picks the form to show.
        if (GameCenter.NowBranchSetting.type == BranchIdentifier.Sollaren)
        {
            GameCenter.WINDOW.LoadingStart();
            GameCenter.POST.MsgOut(NetMessageType.SollaRenGetSecondPasswordStatus);
        }
        else
        {
            isChangeSecondPass = true;
            changePassHolder.SetActive(true);
        }
    }

    /// <summary>
    /// Status 1 shows the change form. Any other value shows the form for setting a new second
    /// password. Either way ChangePass will target the second password.
    /// </summary>
    public void OpenYHChangeSecondPass(int status)
    {
        GameCenter.WINDOW.LoadingEnd();
        isChangeSecondPass = true;
        if (status == 1)
        {
            changePassHolder.SetActive(true);
            YHSetSecondPassHolder.SetActive(false);
        }
        else
        {
            YHSetSecondPassHolder.SetActive(true);
            changePassHolder.SetActive(false);
        }
    }

    /// <summary>
    /// Clears both password forms; isChangeSecondPass is left for the next open method to set.
    /// </summary>
    public void CloseChangePass()
    {
        changePassHolder.SetActive(false);
        YHSetSecondPassHolder.SetActive(false);

        oldPassInput.value = string.Empty;
        newPassInput.value = string.Empty;
        newPassRepInput.value = string.Empty;

        YHNewPassInput.value = string.Empty;
        YHNewPassRepInput.value = string.Empty;
    }

    public void OnEvroTixUserBindPhone()
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.onEvroTixUserBindPhone(bindPhoneInput.value, bindPhoneCaptchaInput.value);
    }

    public void OnEvroTixUserSendPhoneCodeForBindingPhone()
    {
        GameCenter.WINDOW.LoadingStart();
        GameCenter.onEvroTixUserSendPhoneCodeForBindPhone(bindPhoneInput.value);
    }

    /// <summary>
    /// Replaces the waiting view with exactly one of the bound or unbound views; the number is only
    /// written when bound.
    /// </summary>
    public void CheckBindingPhoneResult(bool isBindinged, string phoneNumber)
    {
        checkBindWaitingHolder.SetActive(false);
        isBindHolder.SetActive(isBindinged);
        notBindHolder.SetActive(!isBindinged);
        if (isBindinged)
        {
            bindPhoneNumberLabel.text = phoneNumber;
        }
    }

    /// <summary>
    /// Starts the countdown from the current reSendTime and blocks resending until timesUpte
    /// re-enables the button.
    /// </summary>
    public void SendPhoneCodeForBindResult()
    {
        StartCoroutine(startTimer());
        buttonSendCode.isEnabled = false;
    }

    /// <summary>
    /// On success the bind status is queried again, and CheckBindingPhoneResult then switches to
    /// the bound view. On failure only the captcha is cleared for re-entry.
    /// </summary>
    public void BindPhoneResult(bool bindResult)
    {
        GameCenter.WINDOW.LoadingEnd();
        if (bindResult)
        {
            GameCenter.onEvrotixUserGetPhoneBindStatus();
        }
        else
        {
            bindPhoneCaptchaInput.value = string.Empty;
        }
    }
    /// <summary>
    /// Ticks once per second while reSendTime is not negative. Starting at 300, the first tick
    /// shows 299.
    /// </summary>
    IEnumerator startTimer()
    {
        while (reSendTime >= 0)
        {
           timesUpte();
           yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// The count keeps falling while the panel is hidden, but the label only updates while it is
    /// visible. At -1 with the panel visible, the send button is restored, the coroutine stops and
    /// the value returns to 300.
    /// </summary>
    void timesUpte()
    {
        reSendTime--;
        if (bindPhoneHolder.activeSelf)
        {
            if (reSendTime >= 0)
            {
                bindPhoneCodeLabel.text = reSendTime.ToString() + "秒";
            }
            else
            {
                buttonSendCode.isEnabled = true;
                bindPhoneCodeLabel.text = "发送验证码";
                StopAllCoroutines();
                reSendTime = 5 * 60;
            }
        }
    }

    public void copyGameId()
    {
        // idLabel holds the puid written by UpdateUserInfo.
        UniClipboard.SetText(idLabel.text);
        GameCenter.ALERT.CreatWarningBox("复制成功", null, "确认信息", "确定");
    }
}
