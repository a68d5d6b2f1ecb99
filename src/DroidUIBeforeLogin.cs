/*
 * Login form for the bot: onResetForm fills the fields and toggles from DroidControl at Start, and
 * listeners then write each edit back into the controller and its droidUser and droidServer
 * settings. The PK toggle greys out ship type, diamond gun, rage and lock. A server choice above
 * index 2 switches to the SollaRen visitor login and uses the user id as a fixed UUID.
 * onStartConnect only raises the controller's restart flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DroidUIBeforeLogin : MonoBehaviour
{
	public DroidControl DC;

	// Common
	public InputField inputUsername;

	public InputField inputPssword;

	// Since 2017.07.04
	public Toggle isPKLogin;

	// Since 2017.07.20
	public Toggle isEvroTixUseQQLogin;
	// Since 2017.08.11
	public Toggle isEvroTixUsePCLogin;
	// Since 2017.07.09
	public Dropdown serverSelector;

	public Text nowServerAddres;

	public Text isSollarenServer;
	// Since 2017.07.18
	public Dropdown targetShipType;

	// Since 2017.07.09
	public Toggle isUseDiamondGun;
	// Since 2017.07.19
	public Toggle isUseRage;
	// Since 2017.07.27
	public Toggle isUseLock;
	// Since 2017.08.24
	public Toggle notJoinShip;
	// Since 2017.09.12
	public Toggle isFixGunValue;
	public InputField inputFixGunValue;
	public InputField inputCoinLimit;

	// Use this for initialization
	void Start ()
	{
		// Runs before any listener is added, so the values set here do not fire write-backs into
		// the controller.
		onResetForm ();

		inputUsername.onEndEdit.AddListener ((string a) => {
			onUsernameSubmit(inputUsername);
		});

		inputPssword.onEndEdit.AddListener ((string a) => {
			onPasswordSubmit(inputPssword);
		});

		isPKLogin.onValueChanged.AddListener ((bool a) => {
			DC.loginToPKServer = isPKLogin.isOn;
			targetShipType.interactable = !isPKLogin.isOn;
			isUseDiamondGun.interactable = !isPKLogin.isOn;
			isUseRage.interactable = !isPKLogin.isOn;
			isUseLock.interactable = !isPKLogin.isOn;
		});

		isUseDiamondGun.onValueChanged.AddListener ((bool a) => {
			DC.isUseDiamondGun = isUseDiamondGun.isOn;
		});

		isUseRage.onValueChanged.AddListener ((bool a) => {
			DC.isUseRage = isUseRage.isOn;
		});

		isUseLock.onValueChanged.AddListener ((bool a) => {
			DC.isUseLock = isUseLock.isOn;
		});
		isEvroTixUseQQLogin.onValueChanged.AddListener ((bool a) => {
			DC.isEvroTixUseQQLogin = isEvroTixUseQQLogin.isOn;
			// On servers 0 to 2 the login type follows the QQ toggle, 5 when on and 1 when off;
			// above 2 the current type is kept.
			DC.droidUser.loginType = (LoginPlatType)(DC.droidServer.activeServer > 2 ? (int)DC.droidUser.loginType : (DC.isEvroTixUseQQLogin ? 5 : 1));
		});

		isEvroTixUsePCLogin.onValueChanged.AddListener ((bool a) => {
			DC.isUsingPCLogin = isEvroTixUsePCLogin.isOn;
		});

		notJoinShip.onValueChanged.AddListener ((bool a) => {
			DC.notJoinShip = notJoinShip.isOn;
		});

		// Applies the current dropdown entry at start; onResetForm has set it to 0, which maps to
		// PVEMasterI.
		onTargetShipTypeChange(targetShipType.value);

		isFixGunValue.onValueChanged.AddListener ((bool a) => {
			DC.isFixGunValue = isFixGunValue.isOn;
			inputFixGunValue.interactable = isFixGunValue.isOn;
		});

		inputFixGunValue.onValueChanged.AddListener ((string a) => {
			// Runs on every keystroke; a non-numeric entry is not stored.
			onFixGunValueSubmit(inputFixGunValue);
		});

		inputCoinLimit.onValueChanged.AddListener ((string a) => {
			onCoinLimitValueSubmit(inputCoinLimit);
		});
	}

	void Update ()
	{
		// The SollaRen label is switched only while idle, and only when its shown state differs
		// from the controller.
		if (DC.myState == DroidStatus.Idle) {
			if (DC.loginToSollaRenServer && !isSollarenServer.gameObject.activeSelf) {
				isSollarenServer.gameObject.SetActive (true);
			} else if (!DC.loginToSollaRenServer && isSollarenServer.gameObject.activeSelf) {
				isSollarenServer.gameObject.SetActive (false);
			}
		}
	}

	void onResetForm ()
	{
		inputUsername.text = DC.droidUser.userId;
		inputPssword.text = DC.droidUser.userPass;
		isPKLogin.isOn = DC.loginToPKServer;
		isUseRage.isOn = DC.isUseRage;
		isUseDiamondGun.isOn = DC.isUseDiamondGun;
		isUseLock.isOn = DC.isUseLock;
		notJoinShip.isOn = DC.notJoinShip;
		serverSelector.value = DC.droidServer.activeServer;
		nowServerAddres.text = DC.droidServer.getServer();
		targetShipType.value = 0;
		targetShipType.interactable = !isPKLogin.isOn;
		isUseDiamondGun.interactable = !isPKLogin.isOn;
		isUseRage.interactable = !isPKLogin.isOn;
		isUseLock.interactable = !isPKLogin.isOn;
		isEvroTixUseQQLogin.isOn = DC.isEvroTixUseQQLogin;
		isEvroTixUsePCLogin.isOn = DC.isUsingPCLogin;
		isFixGunValue.isOn = DC.isFixGunValue;
		inputFixGunValue.text = DC.fixedGunValue.ToString ();
		inputFixGunValue.interactable = DC.isFixGunValue;
		inputCoinLimit.text = DC.safeBulletLimit.ToString ();
	}

	void onUsernameSubmit (InputField input)
	{
		// An empty entry is refused by writing the stored id back into the field.
		if (input.text.Length > 0) {
			DC.droidUser.userId = input.text;
			// 用户层面的UUID固定也是为了用户的持续化填制
			if (DC.loginToSollaRenServer) {
				DC.droidUser.fixedUUID = true;
				DC.droidUser.userUUID = input.text;
			}
		} else {
			input.text = DC.droidUser.userId;
		}
	}

	void onPasswordSubmit (InputField input)
	{
		if (input.text.Length > 0) {
			DC.droidUser.userPass = input.text;
		} else {
			input.text = DC.droidUser.userPass;
		}
	}

	void onFixGunValueSubmit (InputField input)
	{
		// Because this runs on every keystroke, clearing the field writes the stored number back
		// at once, so the field never stays empty.
		if (input.text.Length > 0) {
			int value;
			if (int.TryParse (input.text, out value)) {
				DC.fixedGunValue = value;
			}
		} else {
			input.text = DC.fixedGunValue.ToString ();
		}
	}

	void onCoinLimitValueSubmit (InputField input)
	{
		// Same rules as the gun value: empty text is refilled at once, and text that does not
		// parse leaves the stored limit as it was.
		if (input.text.Length > 0) {
			int value;
			if (int.TryParse (input.text, out value)) {
				DC.safeBulletLimit = value;
			}
		} else {
			input.text = DC.safeBulletLimit.ToString ();
		}
	}

	public void onLoginServerSelectChange (int index)
	{
        DC.droidServer.activeServer = index;
		// Indexes 0 to 2 use the QQ-or-standard login type; higher ones use the SollaRen visitor
		// type with the user id as UUID.
		if (index > 2) {
			DC.droidUser.loginType = LoginPlatType.SollaRenVisitor;
			DC.loginToSollaRenServer = true;
			// 线上服务器用userId当uuid
			DC.droidUser.fixedUUID = true;
			DC.droidUser.userUUID = DC.droidUser.userId;
		} else {
			// 5 when the QQ toggle is on, 1 otherwise; the fixed UUID is turned off.
			DC.droidUser.loginType = (LoginPlatType)(DC.isEvroTixUseQQLogin ? 5 : 1);
			DC.loginToSollaRenServer = false;
			DC.droidUser.fixedUUID = false;
		}
		nowServerAddres.text = DC.droidServer.getServer();
	}

	public void onLoginEvroTixUseQQChanged ()
	{
		
	}

	public void onTargetShipTypeChange (int index)
	{
		// Indexes outside 0 to 4 leave joinShipType unchanged.
		switch (index) {
		case 0:
			DC.joinShipType = SceneDetailType.PVEMasterI;
			break;
		case 1:
			DC.joinShipType = SceneDetailType.PVEMasterII;
			break;
		case 2:
			DC.joinShipType = SceneDetailType.PVEPro;
			break;
		case 3:
			DC.joinShipType = SceneDetailType.PVEMiddle;
			break;
		case 4:
			DC.joinShipType = SceneDetailType.PVPSpeedNewbie;
			break;
		}
	}

	public void onStartConnect ()
	{
		// Only raises a flag on the controller.
		DC.restart = true;
	}
}
