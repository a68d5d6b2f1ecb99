/*
 * Drives the fast-registration panel that upgrades a guest account to a phone-based one. Typing a
 * valid phone number enables the code button. Pressing it requests an SMS code and starts a
 * once-per-second countdown that keeps the button disabled. Submitting validates the form, sends
 * the register message and clears the panel. The reply arrives under "up_user", and on success the
 * kept account and password are stored encrypted as the new login.
 */
using UnityEngine;
using System.Collections;
using Zalretec;
using System.Collections.Generic;
using DG.Tweening;

public class UIFastRegister : PostOfficeClient {
	public GameObject fastRegHolder;
	public UIInput phoneInputRegFast;
	public UIInput captchaInputRegFast;
	public UIInput passwordInputRegFast;
	public UIInput passwordInputRegFastRepeat;
	public UIButton buttonRegFast;
	public UIButton buttonPhoneCodeRegFast;
	public UILabel buttonPhoneCodeRegFastLabel;

	public GameObject upUserTip;
	public GameObject buttonBindPhone;
    public GameObject buttonGuestToOfficial;
    public GameObject buttonBindWeChatOfficial;
    public UIGrid grid;
    public UILabel bindInfoTipLabel;
    public GameObject accountBindHolder;

    private PostOffice POST;														//消息队列
	private string account;
	private string password;
	/// <summary>
	/// Seconds left before a new code can be requested; reset to 300 whenever the countdown ends or
	/// the panel closes.
	/// </summary>
	private int reSendTime = 300;

	void Start () {
		POST = GameCenter.POST;
		// This registration routes the upgrade reply to onMessage.
		POST.RegistPostOfficeClient( "up_user", this );
		
		buttonPhoneCodeRegFast.isEnabled = false;
        checkBindStatus();

        if (GameCenter.IsSimplifyUpdateVersion)
        {
            string key = PrefsSettingKey.SimplifyUpdateVersionLastLoginType.ToString();
            // Opens the form automatically only when the stored last login type is 3 and the last
            // login used the visitor platform.
            if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 3
                && GameCenter.LastLoginPlatType == LoginPlatType.Visitor)
            {
                ShowRegFast();
            }
        }
	}

	//消息事件
	public override void onMessage(string typeId, Hashtable msg) {
		switch(typeId){
			case "up_user":
				onMsgUpUser(msg);
				break;
		}
	}

	void Update () {
		
	}

    public void checkBindStatus()
    {
        if (GameCenter.IsSimplifyPackage)
        {
            upUserTip.SetActive(GameCenter.NowBranchSetting.lobbySetting.IsShowingSimplifyUpUser);
        }
    }

	public void CorrectInput(){
		// Enables the code button only for exactly 11 characters that parse as a long, e.g.
		// 12345678901 passes, while a 10-digit entry or one with letters does not.
		if (phoneInputRegFast.value.Length == 11 && isNumber(phoneInputRegFast.value)) {
			buttonPhoneCodeRegFast.isEnabled = true;
		} else {
			buttonPhoneCodeRegFast.isEnabled = false;
		}
	}

	private bool isNumber(string text){
		long testInt = 0;
		if(long.TryParse(text, out testInt)){
			return true;
		}else{
			return false;
		}
	}

	//绑定手机倒数功能
	IEnumerator startTimer(){
		// Each tick decrements first, so the label shows 299秒 after the first tick and 0秒 after
		// the 300th. The 301st tick drops the count to -1, re-enables the button and resets the
		// count.
		while(reSendTime >= 0){
			timesUpte();
			yield return new WaitForSeconds(1.0f);
		}
	}

	private void timesUpte(){
		reSendTime -- ;
		if(fastRegHolder.activeSelf){
			if(reSendTime >= 0){
				buttonPhoneCodeRegFastLabel.text = reSendTime.ToString() + "秒";
			}else{
				buttonPhoneCodeRegFast.isEnabled = true;
				buttonPhoneCodeRegFastLabel.text = "发送验证码";
				// Stopping the coroutine here ends the startTimer loop, since resetting to 300
				// would otherwise keep its while condition true.
				StopAllCoroutines();
				reSendTime = 300;
			}
		}
	}

	public void ShowRegFast(){
		fastRegHolder.SetActive(true);
	}

	public void CloseRegFast() {
		fastRegHolder.SetActive(false);
		StopAllCoroutines();
		reSendTime = 300;
		phoneInputRegFast.value = string.Empty;
		captchaInputRegFast.value = string.Empty;
		passwordInputRegFast.value = string.Empty;
		passwordInputRegFastRepeat.value = string.Empty;
		buttonPhoneCodeRegFast.isEnabled = false;
		buttonPhoneCodeRegFastLabel.text = "发送验证码";
	}

	/// <summary>
	/// Checks run in the order code, password length, password match, phone length, and only the
	/// first failure is reported.
	/// </summary>
	public void FastRegisterNewUser()
    {
		if(captchaInputRegFast.value.Length == 0 ){
			registerWrongInfo("注册信息错误，请输入手机验证码！");
			return;
		}
		if(passwordInputRegFast.value.Length < 6){
			registerWrongInfo("注册信息错误，密码长度不足6位！");
			return;
		}
		if(passwordInputRegFast.value != passwordInputRegFastRepeat.value){
			registerWrongInfo("注册信息错误，新密码输入不一致！");
			return;
		}
		if(phoneInputRegFast.value.Length != 11){
			registerWrongInfo("注册信息错误，请输入正确的手机号！");
			return;
		}

		// These are kept in fields because CloseRegFast clears the inputs, and onMsgUpUser needs
		// them later to store the credentials.
		account = phoneInputRegFast.value;
		password = passwordInputRegFast.value;

        GameCenter.POST.MsgOut(NetMessageType.SimplifyFastRegister, new object[] { phoneInputRegFast.value, passwordInputRegFast.value, captchaInputRegFast.value });

        CloseRegFast ();
	}

	public void onEvroTixUserSendPhoneCodeForYKBind(){
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.onEvroTixUserSendPhoneCodeForYKBind (phoneInputRegFast.value);
		StartCoroutine (startTimer ());
		buttonPhoneCodeRegFast.isEnabled = false;
	}

	private void registerWrongInfo(string text){
		GameCenter.ALERT.CreatWarningBox (text,null,"提示","确定");
	}

	//玩家升级账号
	public void onMsgUpUser( Hashtable msg )
    {
		// A missing status defaults to "1", so a reply without it is treated as a failure and its
		// desc is shown.
		int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));

		if (status == 0)
        {
			registerWrongInfo ("帐号升级成功！");
            GameCenter.NowBranchSetting.lobbySetting.IsShowingSimplifyUpUser = false;
            checkBindStatus();

			//刷新本地登录记录
			GameCenter.SystemConnectionStatus.storePlatType = LoginPlatType.EvroTix;
			GameCenter.LastLoginPlatType = LoginPlatType.EvroTix;
			GameCenter.SavePrefsSettings (PrefsSettingKey.LastLoginPlatType,(int)LoginPlatType.EvroTix);
            if (GameCenter.IsSimplifyUpdateVersion)
            {
                GameCenter.SavePrefsSettings(PrefsSettingKey.SimplifyUpdateVersionLastLoginType, (int)LoginPlatType.EvroTix);
            }
			GameCenter.SavePrefsSettings (PrefsSettingKey.IsStoreUserInfo, true);
			// Both credentials are DES-encrypted with the local storage key before saving.
			GameCenter.SavePrefsSettings (PrefsSettingKey.StoreUserName, EncryptIssue.DesEncrypt(account, GameCenter.GS.LocalStorageMD5Key));
			GameCenter.SavePrefsSettings (PrefsSettingKey.StoreUserPass, EncryptIssue.DesEncrypt(password, GameCenter.GS.LocalStorageMD5Key));
			GameCenter.LocalUserInfo.updateInfo(account, password,true);

		}else{
			string description = PostOfficeWorker.getHashtableValue( msg,"desc" , null);
			registerWrongInfo (description);
		}
    }

    /// <summary>
    /// Accepts only 18-character strings whose first 16 characters are not ASCII letters, and the
    /// last two may be anything, e.g. 1234567890123456AB passes.
    /// </summary>
    private bool checkCard(string text)
    {
        if (text.Length != 18)
        {
            return false;
        }
        
        char[] codeArray = text.ToCharArray();
        for (int i = 0; i < (text.Length - 2); i++)
        {
            if (codeArray[i] >= 'A' && codeArray[i] <= 'Z' || codeArray[i] >= 'a' && codeArray[i] <= 'z')
            {
                return false;
            }
        }
        return true;
    }
}
