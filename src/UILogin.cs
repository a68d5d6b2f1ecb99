/*
 * Runs the login screen. Start fills in any saved credentials and sets the starting button states,
 * and CorrectInput recomputes those states from the current field text. The button handlers check
 * their fields, start the loading window and pass the data to GameCenter for account, SMS, WeChat,
 * QQ, visitor, Fork, SollaRen and registration logins. The Send*Result methods start a one-second
 * countdown coroutine, and all three phone panels share its single reSendTime counter. The Close
 * method of each phone panel stops all coroutines, puts the counter back to 300 and clears that
 * panel's fields.
 */
using System;
using System.Collections;
using UnityEngine;

public class UILogin : MonoBehaviour
{
	public UIButton buttonLogin;
	public UIButton buttonLoginReview;
	public UIInput accountInput;
	public UIInput passwordInput;
	public UIInput accountInputReview;
	public UIInput passwordInputReview;
	public UIToggle toggleSaveInfo;
	public UIToggle toggleSaveInfoReview;

	public UIInput accountInputReg;
	public UIInput passwordInputReg;
	public UIInput passwordInputRegRepeat;
	public UIInput nickNameInputReg;
	public UIInput phoneInputReg;
	public UIInput mailInputReg;
	public UIInput cardInputReg;
	public UIInput captchaInputReg;
	public UIToggle toggleAgreeReg;
	public UIButton buttonReg;
	public UIButton buttonPhoneCodeReg;
	public UILabel buttonPhoneCodeRegLabel;

	public UIInput phoneInputRegFast;
	public UIInput captchaInputRegFast;
	public UIInput passwordInputRegFast;
	public UIInput passwordInputRegFastRepeat;
	public UIToggle toggleAgreeRegFast;
	public UIButton buttonRegFast;
	public UIButton buttonPhoneCodeRegFast;
	public UILabel buttonPhoneCodeRegFastLabel;

	public UIInput phoneInputSMS;
	public UIInput captchaInputSMS;
	public UIButton buttonPhoneCodeSMS;
	public UILabel buttonPhoneCodeSMSLabel;

	public GameObject idVerifyHolder;
	public UIInput idVerifyName;
	public UIInput idVerifyId;

	public GameObject loginHolderA;
	public GameObject loginHolderB;
	public GameObject loginHolderC;
	public GameObject loginHolderFork;
	public GameObject loginHolderYH;
	public GameObject loginHolderReview;
	public GameObject otherLoginHolder;
	public GameObject selectLoginHolder;
	public GameObject accountLoginHolder;
	public GameObject buttonCancelYHLogin;

	public GameObject regHolder;
	public GameObject fastRegHolder;
	public GameObject smsLoginHolder;
	public GameObject agreementHolder;
	public GameObject logo;

	public GameObject randomLoginButton;
	public GameObject normalRegButton;
	public GameObject fastRegButton;

	public UIButton weChatLoginButton;
	public UIButton qqLoginButton;

	public GameObject YHRandomLoginButton;
	public GameObject YHQQLoginButton;
	public GameObject YHWBLoginButton;
	public GameObject YHWXLoginButton;

	public UIGrid YHLoginGrid;

	public UILabel versionLabel;
	public UILabel loginTipLabel;

	/// <summary>
	/// Set by ShowSMSLogin and run by CloseSMSLogin before the SMS panel hides; it may be null.
	/// </summary>
	private Action smsCloseCallback;
	public GameObject service;
	/// <summary>
	/// Seconds left on the verification-code countdown, shared by the register, fast register and
	/// SMS panels. 300 is the resting value, restored when a countdown ends or a panel closes.
	/// timesUpte decrements it before showing it, so the first label reads 299.
	/// </summary>
	private int reSendTime = 300; 
    /// <summary>
    /// Only checkSimplifyUpdateVersionLogin assigns this; LastSaveLogin reads it instead of
    /// GameCenter.LastLoginPlatType when IsSimplifyUpdateVersion is set.
    /// </summary>
    private LoginPlatType simplifyUpdateVerLoginType;
	void Start ()
	{
		GameCenter.UILOGIN = this;
		// With stored credentials, both the normal and review forms are filled in and both save
		// toggles checked. Otherwise both login buttons start disabled until CorrectInput sees
		// text in both fields.
		if (GameCenter.LocalUserInfo.isStoreUserInfo) {
			toggleSaveInfo.value = true;
			toggleSaveInfoReview.value = true;
			accountInput.value = GameCenter.LocalUserInfo.userName;
			passwordInput.value = GameCenter.LocalUserInfo.userPass;
			accountInputReview.value = GameCenter.LocalUserInfo.userName;
			passwordInputReview.value = GameCenter.LocalUserInfo.userPass;
		}
		else {
			buttonLogin.isEnabled = false;
			buttonLoginReview.isEnabled = false;
		}
        
		// Outside the simplify package the three phone-code buttons start disabled and only
		// CorrectInput turns them on; in the simplify package they keep their scene state.
		if (!GameCenter.IsSimplifyPackage) {
			buttonPhoneCodeReg.isEnabled = false;
			buttonPhoneCodeRegFast.isEnabled = false;
			buttonPhoneCodeSMS.isEnabled = false;
		}
		// Clicking the otherLoginHolder area closes the select and account login panels through
		// CloseSelectLogin.
		UIEventListener.Get (otherLoginHolder).onClick = CloseSelectLogin;
		versionLabel.text = "版本号：" + GameCenter.NowGameVersion + " (" + GameCenter.NowBranchSetting.nowSelfVersion + ")    " +
			"渠道号：[" + GameCenter.NowBranchSetting.GetServerSetting ("Mid") + "]";
	}

	void Update ()
	{

	}

	public void CorrectInput ()
	{
		// Each login button is enabled only when both its account and its password text are
		// non-empty.
		buttonLogin.isEnabled = accountInput.value.Length == 0 || passwordInput.value.Length == 0 ? false : true;
		buttonLoginReview.isEnabled = accountInputReview.value.Length == 0 || passwordInputReview.value.Length == 0 ? false : true;
		if (!GameCenter.IsSimplifyPackage) {
			// The normal register button checks only for a length of 11. Fast register and SMS
			// also need the text to parse as a long, so 12345678901 passes and 1234567890a fails.
			buttonPhoneCodeReg.isEnabled = phoneInputReg.value.Length == 11 ? true : false;
			buttonPhoneCodeRegFast.isEnabled = phoneInputRegFast.value.Length == 11 && isNumber (phoneInputRegFast.value);
			buttonPhoneCodeSMS.isEnabled = phoneInputSMS.value.Length == 11 && isNumber (phoneInputSMS.value);
		}
	}

	/// <summary>
	/// True when long.TryParse accepts the whole string; 11 digits always fit in a long.
	/// </summary>
	private bool isNumber (string text)
	{
		long number;
		if (long.TryParse (text, out number)) {
			return true;
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// Calls timesUpte once a second while the counter is not negative. When the count runs past
	/// zero on a visible panel, timesUpte stops all coroutines, and this loop with them.
	/// </summary>
	IEnumerator startTimer ()
	{
		while (reSendTime >= 0) {
			timesUpte ();
			yield return new WaitForSeconds (1);
		}
	}

	/// <summary>
	/// Decrements the shared counter and updates only the first active panel, checked in the order
	/// fast register, register, SMS. Trace: from 300 the label counts 299 down to 0, and the tick
	/// that reaches -1 re-enables that panel's button and restores its label.
	/// </summary>
	private void timesUpte ()
	{
		reSendTime--;
		if (fastRegHolder != null && fastRegHolder.activeSelf) {
			if (reSendTime >= 0) {
				buttonPhoneCodeRegFastLabel.text = reSendTime.ToString () + "秒";
			}
			else {
				buttonPhoneCodeRegFast.isEnabled = true;
				buttonPhoneCodeRegFastLabel.text = "发送验证码";
				// StopAllCoroutines ends every coroutine on this component, not just the timer;
				// the reset to 300 lets the next send start a full countdown.
				StopAllCoroutines ();
				reSendTime = 300;
			}
		}
		else if (regHolder != null && regHolder.activeSelf) {
			if (reSendTime >= 0) {
				buttonPhoneCodeRegLabel.text = reSendTime.ToString () + "秒";
			}
			else {
				buttonPhoneCodeReg.isEnabled = true;
				buttonPhoneCodeRegLabel.text = "发送验证码";
				StopAllCoroutines ();
				reSendTime = 300;
			}
		}
		else if (smsLoginHolder != null && smsLoginHolder.activeSelf) {
			if (reSendTime >= 0) {
				buttonPhoneCodeSMSLabel.text = reSendTime.ToString () + "秒";
			}
			else {
				buttonPhoneCodeSMS.isEnabled = true;
				buttonPhoneCodeSMSLabel.text = "发送验证码";
				StopAllCoroutines ();
				reSendTime = 300;
			}
		}
	}

	/// <summary>
	/// Each register button follows its agreement toggle directly, whatever the fields contain.
	/// </summary>
	public void CheckToggleAgree ()
	{
		buttonReg.isEnabled = toggleAgreeReg.value;
		buttonRegFast.isEnabled = toggleAgreeRegFast.value;
	}

	public void UserLogin ()
	{
		// Starts the loading window, then logs in as EvroTix and passes the save toggle along;
		// UserLoginReview does the same with the review form.
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.LoginUser (accountInput.value, passwordInput.value, LoginPlatType.EvroTix, toggleSaveInfo.value);
	}

	public void UserLoginReview ()
	{
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.LoginUser (accountInputReview.value, passwordInputReview.value, LoginPlatType.EvroTix, toggleSaveInfoReview.value);
	}

	public void SMSLogin ()
	{
		// The phone must be exactly 11 characters and the code exactly 6. The first failed check
		// shows a warning and nothing is sent.
		if (phoneInputSMS.value.Length != 11) {
			registerWrongInfo ("验证错误，请输正确的手机号码！");
		}
		else if (captchaInputSMS.value.Length != 6) {
			registerWrongInfo ("验证错误，请输入手机验证码！");
		}
		else {
			GameCenter.WINDOW.LoadingStart ();
			GameCenter.LoginUserWithSMS (phoneInputSMS.value, captchaInputSMS.value);
		}
	}
    //使用微信登录
	public void WXLogin ()
	{
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.StartWechatLogin ();
	}
	//使用QQ登录
	public void QQLogin ()
	{
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.StartQQLogin ();
	}

	public void RandomLogin ()
	{
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.LoginUser ();
	}

	public void ForkLogin ()
	{
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.StartForkLogin ();
	}

	public void YHRandomLogin ()
	{
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.StartSollaRenLogin (LoginPlatType.SollaRenVisitor);
	}

	/// <summary>
	/// Hides the cancel button that YHQQLogin and YHWBLogin show, then cancels through GameCenter;
	/// YHRandomLogin never shows that button.
	/// </summary>
	public void CancelYHLogin ()
	{
		buttonCancelYHLogin.SetActive (false);
		GameCenter.CancelSollaRenLogin ();
	}

	public void YHQQLogin ()
	{
		GameCenter.WINDOW.LoadingStart ();
		buttonCancelYHLogin.SetActive (true);
		GameCenter.StartSollaRenLogin (LoginPlatType.SollaRenQQ);
	}

	public void YHWBLogin ()
	{
		GameCenter.WINDOW.LoadingStart ();
		buttonCancelYHLogin.SetActive (true);
		GameCenter.StartSollaRenLogin (LoginPlatType.SollaRenWeibo);
	}

	public void LastSaveLogin ()
	{
		// EvroTix logs in directly only when credentials are stored, and otherwise opens the
		// account panel. Any type other than the four cases does nothing.
		switch (GameCenter.IsSimplifyUpdateVersion?simplifyUpdateVerLoginType:GameCenter.LastLoginPlatType) {
		case LoginPlatType.Visitor:
			RandomLogin ();
			break;
		case LoginPlatType.EvroTix:
			if (GameCenter.LocalUserInfo.isStoreUserInfo) {
				UserLogin ();
			}
			else {
				ShowAccountLogin ();
			}
			break;
		case LoginPlatType.WeChat:
			WXLogin ();
			break;
		case LoginPlatType.QQ:
			QQLogin ();
			break;
		}
	}
    //取商店包的上次登录平台
    private void checkSimplifyUpdateVersionLogin()
    {
        // A saved PlayerPrefs value wins; the first time, the current last login type is used and
        // written out.
        if (GameCenter.IsSimplifyUpdateVersion)
        {
            string key = PrefsSettingKey.SimplifyUpdateVersionLastLoginType.ToString();
            if (PlayerPrefs.HasKey(key))
            {
                simplifyUpdateVerLoginType = (LoginPlatType)PlayerPrefs.GetInt(key);

            }
            else
            {
                simplifyUpdateVerLoginType = GameCenter.LastLoginPlatType;
                // Only Visitor or EvroTix are stored as they are; any other type is stored as
                // System, while this session still uses the real type.
                GameCenter.SavePrefsSettings(PrefsSettingKey.SimplifyUpdateVersionLastLoginType, (int)(simplifyUpdateVerLoginType == LoginPlatType.Visitor || simplifyUpdateVerLoginType == LoginPlatType.EvroTix ? simplifyUpdateVerLoginType : LoginPlatType.System));
            
            }
            // The random login button is shown only for Visitor or EvroTix. These lines need a
            // SaveLoginButtonStatus component on this GameObject, which gets its grid enabled and
            // receives the type.
            randomLoginButton.SetActive(simplifyUpdateVerLoginType == LoginPlatType.Visitor || simplifyUpdateVerLoginType == LoginPlatType.EvroTix);
            GetComponent<SaveLoginButtonStatus>().grid.enabled = true;
            GetComponent<SaveLoginButtonStatus>().setSaveLoginButtonStatus(simplifyUpdateVerLoginType);
        }
    }
	public void ShowLogin ()
	{
		// The logo jumps to the local origin and then tweens over 0.3 s to y 150 at scale 1.
		// Meanwhile the Fork login panel is shown and the tip text cleared.
		float selfY = 0;
		float logoScale = 1;
		loginTipLabel.text = string.Empty;
		logo.transform.localPosition = Vector3.zero;
		selfY = 150;
		loginHolderFork.SetActive (true);
		TweenScale.Begin (logo, 0.3f, Vector3.one * logoScale);
		TweenPosition.Begin (logo, 0.3f, new Vector3 (0, selfY, 0));
	}

	public void ShowSelectLogin ()
	{
		otherLoginHolder.SetActive (true);
		selectLoginHolder.SetActive (true);
		accountLoginHolder.SetActive (false);
	}

	/// <summary>
	/// Hides all three panels. It takes a GameObject so that it can serve as the click handler set
	/// in Start; ShowSelectLogin and ShowAccountLogin each show one of the two inner panels.
	/// </summary>
	public void CloseSelectLogin (GameObject go)
	{
		otherLoginHolder.SetActive (false);
		selectLoginHolder.SetActive (false);
		accountLoginHolder.SetActive (false);
	}

	public void ShowAccountLogin ()
	{
		otherLoginHolder.SetActive (true);
		selectLoginHolder.SetActive (false);
		accountLoginHolder.SetActive (true);
	}

	public void ShowReg ()
	{
		regHolder.SetActive (true);
	}

	public void CloseReg ()
	{
		// Besides hiding the panel, it stops the countdown, resets the counter and empties every
		// register field, so reopening starts blank. The code button stays disabled until
		// CorrectInput enables it again.
		regHolder.SetActive (false);
		StopAllCoroutines ();
		reSendTime = 300;
		accountInputReg.value = string.Empty;
		passwordInputReg.value = string.Empty;
		passwordInputRegRepeat.value = string.Empty;
		nickNameInputReg.value = string.Empty;
		phoneInputReg.value = string.Empty;
		mailInputReg.value = string.Empty;
		cardInputReg.value = string.Empty;
		captchaInputReg.value = string.Empty;
		buttonPhoneCodeReg.isEnabled = false;
		buttonPhoneCodeRegLabel.text = "发送验证码";
	}

	public void ShowRegFast ()
	{
		fastRegHolder.SetActive (true);
	}

	public void CloseRegFast ()
	{
		fastRegHolder.SetActive (false);
		StopAllCoroutines ();
		reSendTime = 300;
		phoneInputRegFast.value = string.Empty;
		captchaInputRegFast.value = string.Empty;
		passwordInputRegFast.value = string.Empty;
		passwordInputRegFastRepeat.value = string.Empty;
		buttonPhoneCodeRegFast.isEnabled = false;
		buttonPhoneCodeRegFastLabel.text = "发送验证码";
	}

	/// <summary>
	/// Stores the callback and replaces any earlier one, even with null; in command-line test login
	/// mode loginHolderA is shown too.
	/// </summary>
	public void ShowSMSLogin (Action callback = null)
	{
		if(GameCenter.DEBUG.IsTestCommandLineLogin){
			loginHolderA.SetActive(true);
		}
		smsCloseCallback = callback;
		smsLoginHolder.SetActive (true);
	}

	public void CloseSMSLogin ()
	{
		// In command-line test login mode closing does nothing: the panel stays open and the
		// callback does not run.
		if(GameCenter.DEBUG.IsTestCommandLineLogin){
			return;
		}
		// The callback runs before the panel hides and its fields are cleared.
		if (smsCloseCallback != null) {
			smsCloseCallback ();
		}
		smsLoginHolder.SetActive (false);
		StopAllCoroutines ();
		reSendTime = 300;
		phoneInputSMS.value = string.Empty;
		captchaInputSMS.value = string.Empty;
		buttonPhoneCodeSMS.isEnabled = false;
		buttonPhoneCodeSMSLabel.text = "发送验证码";
	}

	public void ShowAgreement ()
	{
		agreementHolder.SetActive (true);
	}

	public void CloseAgreement ()
	{
		agreementHolder.SetActive (false);
	}

	public void RegisterNewUser ()
	{
		// The checks run in a fixed order and stop at the first failure: account, password,
		// repeat, nickname, phone, code, email, then checkCard. A 3-character account therefore
		// reports only the account error, even if every other field is also wrong. The email check
		// only needs both '@' and '.' to be present.
		if (accountInputReg.value.Length < 4) {
			registerWrongInfo ("注册信息错误，账号长度不足4位！");
		}
		else if (passwordInputReg.value.Length < 6) {
			registerWrongInfo ("注册信息错误，密码长度不足6位！");
		}
		else if (passwordInputReg.value != passwordInputRegRepeat.value) {
			registerWrongInfo ("注册信息错误，新密码输入不一致！");
		}
		else if (nickNameInputReg.value.Length == 0) {
			registerWrongInfo ("注册信息错误，必须输入昵称！");
		}
		else if (phoneInputReg.value.Length != 11) {
			registerWrongInfo ("注册信息错误，请输入正确的手机号！");
		}
		else if (captchaInputReg.value.Length == 0) {
			registerWrongInfo ("注册信息错误，请输入手机验证码！");
		}
		else if (!mailInputReg.value.Contains ("@")||!mailInputReg.value.Contains (".")) {
			registerWrongInfo ("注册信息错误，请输入正确的邮箱地址！");
		}
		else if (!checkCard (cardInputReg.value)) {
			registerWrongInfo ("注册信息错误，请输入正确的身份证号码！");
		}
		else {
			// CloseReg runs straight after the call, which clears the form and stops the
			// countdown.
			GameCenter.onEvroTixUserNormalRegister (
				accountInputReg.value, cardInputReg.value, mailInputReg.value, phoneInputReg.value,
				captchaInputReg.value, passwordInputReg.value);
			CloseReg ();
		}
	}

	public void FastRegisterNewUser ()
	{
		// Same first-failure pattern, in this order: code present, password at least 6 characters
		// and matching its repeat, phone exactly 11 characters.
		if (captchaInputRegFast.value.Length == 0) {
			registerWrongInfo ("注册信息错误，请输入手机验证码！");
		}

		else if (passwordInputRegFast.value.Length < 6) {
			registerWrongInfo ("注册信息错误，密码长度不足6位！");
		}
		else if (passwordInputRegFast.value != passwordInputRegFastRepeat.value) {
			registerWrongInfo ("注册信息错误，新密码输入不一致！");
		}
		else if (phoneInputRegFast.value.Length != 11) {
			registerWrongInfo ("注册信息错误，请输入正确的手机号！");
		}
		else {
			GameCenter.onEvroTixUserFastRegister (phoneInputRegFast.value, captchaInputRegFast.value, passwordInputRegFast.value);
			CloseRegFast ();
		}
	}

	public void onEvroTixUserSendPhoneCodeForNormalRegister ()
	{
		// Requesting a code needs the account, email and ID card to pass the same checks as
		// registration. The phone number itself is not validated here.
		if (accountInputReg.value.Length < 4
			|| !mailInputReg.value.Contains ("@") || !mailInputReg.value.Contains (".")
			|| !checkCard (cardInputReg.value)) {
			registerWrongInfo ("获取验证码错误，请正确输入账号，邮箱和身份证！");
		}
		else {
			GameCenter.onEvroTixUserSendPhoneCodeForNormalRegister (phoneInputReg.value, cardInputReg.value, mailInputReg.value, accountInputReg.value);
			GameCenter.WINDOW.LoadingStart ();
		}
	}

	public void onEvroTixUserSendPhoneCodeForFastRegister ()
	{
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.onEvroTixUserSendPhoneCodeForFastRegister (
			phoneInputRegFast.value);
	}

	public void onEvroTixUserSendPhoneCodeForComfirmLogin ()
	{
		GameCenter.WINDOW.LoadingStart ();
		GameCenter.onEvroTixUserSendPhoneCodeForComfirmLogin (
			phoneInputSMS.value);
	}


	/// <summary>
	/// Every validation failure goes through this one warning box with fixed title and button
	/// texts.
	/// </summary>
	private void registerWrongInfo (string text)
	{
		GameCenter.ALERT.CreatWarningBox (text, null, "提示", "确定");
	}

	/// <summary>
	/// Each Send*Result starts the shared countdown and disables its own panel's code button;
	/// timesUpte re-enables it once the count passes zero.
	/// </summary>
	public void SendPhoneCodeForNormalResult ()
	{
		StartCoroutine (startTimer ());
		buttonPhoneCodeReg.isEnabled = false;
	}

	public void SendPhoneCodeForFastResult ()
	{
		StartCoroutine (startTimer ());
		buttonPhoneCodeRegFast.isEnabled = false;
	}

	public void SendPhoneCodeForSMSResult ()
	{
		StartCoroutine (startTimer ());
		buttonPhoneCodeSMS.isEnabled = false;
	}

	/// <summary>
	/// Accepts only 18-character strings with no ASCII letter in the first 16 positions. The last
	/// two characters are not examined, so an ID ending in X passes, while one with a letter in
	/// position 5 fails.
	/// </summary>
	private bool checkCard (string text)
	{
		if (text.Length != 18) {
			return false;
		}
		char[] CharList = text.ToCharArray ();
		for (int i = 0; i < 16; i++) {
			if ((CharList [i] >= 'A' && CharList [i] <= 'Z') || (CharList [i] >= 'a' && CharList [i] <= 'z')) {
				return false;
			}
		}
		return true;
	}

	public void SetLoginTip (string desc)
	{
		loginTipLabel.text = desc;
	}

	public void showService ()
	{
		service.SetActive (true);
	}

	public void closeService ()
	{
		service.SetActive (false);
	}

	public void ExitGame ()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Ends the loading window and shows both loginHolderA and the ID verification panel.
	/// </summary>
	public void showIdVerify ()
	{
		GameCenter.WINDOW.LoadingEnd ();
		loginHolderA.SetActive (true);
		idVerifyHolder.SetActive (true);
	}

	public void hideIdVerify ()
	{
		idVerifyHolder.SetActive (false);
	}

	public void submitIdVerify ()
	{
		// The name must be non-empty and the ID must pass checkCard; only then does the loading
		// window start and the pair get sent.
		if (idVerifyName.value.Length < 1) {
			GameCenter.ALERT.CreatWarningBox ("姓名信息不正确！", null, "确认信息", "确定");
		}
		else 
		if (!checkCard (idVerifyId.value)) {
			GameCenter.ALERT.CreatWarningBox ("身份证信息不正确！", null, "确认信息", "确定");
		}else{
			GameCenter.WINDOW.LoadingStart ();
			GameCenter.SubmitIdVerifyInfo (idVerifyName.value, idVerifyId.value);
		}
	}
}
