/*
 * Prepares the login screen. It fills the normal and review login forms from stored credentials,
 * writes a version and channel label, and closes the login selection panels when their backdrop is
 * clicked.
 */
using UnityEngine;


public class UILoginSimplify : MonoBehaviour {
	public UIButton buttonLogin;
    public UIButton buttonLoginReview;

    public UIInput accountInput;
	public UIInput passwordInput;
    public UIInput accountInputReview;
    public UIInput passwordInputReview;

    public UIToggle toggleSaveInfo;
    public UIToggle toggleSaveInfoReview;

    public GameObject loginHolderCL;
    public GameObject loginHolderReview;
    public GameObject otherLoginHolder;
	public GameObject selectLoginHolder;
	public GameObject accountLoginHolder;
	public GameObject buttonCancelYHLogin;
    public GameObject logo;
	public GameObject randomLoginButton;
    public UILabel versionLabel;
    public UILabel loginTipLabel;

    public GameObject service;

    void Start () {
		// Both form variants are filled together from the same stored user. Without stored info,
		// both login buttons start disabled.
		if (GameCenter.LocalUserInfo.isStoreUserInfo){
			toggleSaveInfo.value = true;
            toggleSaveInfoReview.value = true;
            accountInput.value = GameCenter.LocalUserInfo.userName;
            passwordInput.value = GameCenter.LocalUserInfo.userPass;
            accountInputReview.value = GameCenter.LocalUserInfo.userName;
            passwordInputReview.value = GameCenter.LocalUserInfo.userPass;
        }else{
            buttonLogin.isEnabled = false;
            buttonLoginReview.isEnabled = false;
        }
		
		// Clicking otherLoginHolder runs CloseSelectLogin, which hides it along with the selection
		// and account panels.
		UIEventListener.Get (otherLoginHolder).onClick = CloseSelectLogin;

		// For the Sollaren branch the channel part lists Mid and Sid separated by |, while other
		// branches show Mid only.
		if( GameCenter.IsNowBranch (BranchIdentifier.Sollaren) ) {
			versionLabel.text = "版本号：" + GameCenter.NowGameVersion + " ("+ GameCenter.NowBranchSetting.nowSelfVersion +")  渠道号：[" + GameCenter.NowBranchSetting.GetServerSetting ("Mid") + " | " + GameCenter.NowBranchSetting.GetServerSetting ("Sid") + "]";
		} else {
			versionLabel.text = "版本号：" + GameCenter.NowGameVersion + " ("+ GameCenter.NowBranchSetting.nowSelfVersion +")    渠道号：[" + GameCenter.NowBranchSetting.GetServerSetting ("Mid") + "]";
		}
    }

	void Update () {
		
	}

	public void CloseSelectLogin(GameObject go){
		otherLoginHolder.SetActive (false);
		selectLoginHolder.SetActive (false);
		accountLoginHolder.SetActive (false);
	}
}
