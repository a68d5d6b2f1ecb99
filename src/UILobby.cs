/*
 * Drives the lobby screen: it registers itself as GameCenter.UILOBBY, builds the lobby scene
 * interface, shows user data and keeps notification badges in step with
 * GameCenter.NowUserNotifySign. Most public methods are button handlers that forward to
 * GameCenter, its window or owned controls. For the daily dial, UserOnOpenDailyDial opens a lazily
 * created turntable whose roll callback starts loading and asks GameCenter to roll.
 * UserOnDailyDialResult later ends loading and hands the result id back to the turntable. QR scans
 * arrive in QRcodeFinishResult and go on through the action set in Start.
 */
using UnityEngine;

public class UILobby : MonoBehaviour 
{
    public UILabel userNameLabel;
    public UISprite userIcon;
    public UILabel userLvLabel;
    public UISprite vipTag;
    public UILabel coinLabel;
    public UILabel diamondLabel;
    public Transform sceneParent;
    public GameObject fryTip;
    public GameObject notifyNewMail;
    public GameObject notifyNewEvent;
    public GameObject notifyHasTorpedo;
    public GameObject notifyBatteryUpgrade;
    public GameObject notifyFirstVoucher;
    public GameObject notifyNewDonTask;
    public GameObject notifyNewVipPrize;
    public GameObject cancelSollarenAuth;
    public GameObject cancelOriginalAuth;
    public GameObject cancelForkAuth;
    public UIButton buttonCancelAuthQQ;
    public UIButton buttonCancelAuthWX;
    public UIButton buttonCancelAuthYHQQ;
    public UIButton buttonCancelAuthWB;
    public Transform turnTableParent;
    WindowTurntable turnTable;
    public GameObject[] buttonDailyDials;
    public LobbyBranchControl lobbyBranchControl;
	public UISceneControl sceneControl;
    public GameObject[] buttonBuyuHelper;
    public QRCodeScan codeScan;
    public GameObject waiting;
    public UISevenDayDialRollControl sevenDayRollControl;
    public UIOfflineSalingControl offlineSalingControl;
    string nowQRscanData;
    /// <summary>
    /// Run by QRcodeFinishResult; it is assigned in Start, so scan results must arrive after Start.
    /// </summary>
    System.Action scanCodeAction;

    public GameObject newGuideHolder;
    public UILabel newGuideLabel;

    public GameObject PointHolder;
    public GameObject GiftBox;
    void Awake()
    {
        // Registered in Awake so it can be reached through GameCenter by the time Start methods
        // run; the waiting overlay stays up until closeWating.
        GameCenter.UILOBBY = this;
        showWaiting();
    }

    void Start () 
    {
        InitPrefab();
        SoundManager.getInstance().PlayLobbyBGM();
        SetUserInfo(GameCenter.NowUser);
		GameCenter.WINDOW.SetFirstCharge();
		// The lobby interface prefab goes under sceneParent, and its local rotation, position and
		// scale are reset so it sits at the parent's origin at its own size.
		sceneControl = Instantiate(GameCenter.GD.nowLobbyInterface).GetComponent<UISceneControl>();
		sceneControl.transform.parent = sceneParent;
		sceneControl.transform.localEulerAngles = Vector3.zero;
		sceneControl.transform.localPosition = Vector3.zero;
		sceneControl.transform.localScale = Vector3.one;
        cancelOriginalAuth.SetActive(true);
        // The QQ and WeChat cancel buttons take their enabled state from stored auth but are then
        // hidden.
        buttonCancelAuthQQ.isEnabled = GameCenter.IsStoredQQAuth;
        buttonCancelAuthWX.isEnabled = GameCenter.IsStoredWechatAuth;
        if (notifyNewVipPrize != null)
        {
            notifyNewVipPrize.SetActive(false);
        }
        buttonCancelAuthQQ.gameObject.SetActive(false);
        buttonCancelAuthWX.gameObject.SetActive(false);

        scanCodeAction = onEvroTixUserScanForLoginPc;

        // Badges are refreshed at once and then every 2 seconds; the waiting overlay closes after
        // 1 second.
        InvokeRepeating("checkNotifySign", 0, 2);
        Invoke("closeWating", 1.0f);
    }

    public void InitPrefab()
    {
        // Creates the seven-day dial only once; later calls keep the existing one.
        if (sevenDayRollControl == null)
        {
            sevenDayRollControl = Instantiate(GameCenter.GD.perfabCollection.perfabForSevenDayDailRoll, UICamera.mainCamera.transform).GetComponent<UISevenDayDialRollControl>();

        }
    }

    public void ResetAllGrid()
    {
		// Uses the LobbyBranchControl on this GameObject, not the lobbyBranchControl field.
		GetComponent<LobbyBranchControl>().ResetAllGrid();
	}

    public void showWaiting()
    {
        waiting.SetActive(true);
    }

    public void closeWating()
    {
        waiting.SetActive(false);
    }

    void Update()
    {
        // Checked every frame, but fryTip is toggled only when its state differs from the flag.
        if (fryTip != null && fryTip.activeSelf != GameCenter.NowUserNotifySign.notifyHasNewTypeFry)
        {
            fryTip.SetActive(GameCenter.NowUserNotifySign.notifyHasNewTypeFry);
        }
    }

    void checkNotifySign()
    {
        // notifyNewVipPrize is not set here; showNewVipTip shows it and hides it again.
        notifyNewMail.SetActive(GameCenter.NowUserNotifySign.notifyNewMail);
        notifyHasTorpedo.SetActive(GameCenter.NowUserNotifySign.notifyHasTorpedo);
        notifyBatteryUpgrade.SetActive(GameCenter.NowUserNotifySign.notifyBatteryUpgrade);
        notifyNewEvent.SetActive(GameCenter.NowUserNotifySign.notifyEventIsReady);
        notifyFirstVoucher.SetActive(GameCenter.NowUserNotifySign.notifyHasVoucher);
        if (notifyNewDonTask != null)
        {
            notifyNewDonTask.SetActive(GameCenter.NowUserNotifySign.notifyHasDoneTask);
        }
    }

    public void SetUserInfo(UserData user)
    {
        userNameLabel.text = user.userNickname;
        userLvLabel.text = user.level.ToString();
        // Sprite names are built by concatenation, e.g. vipLevel 3 gives VIP3, avatar id 0 gives
        // head-01 and id 9 gives head-010.
        vipTag.spriteName = "VIP" + user.vipLevel.ToString();
        userIcon.spriteName ="head-0"+ (user.userAvatorId+1).ToString();
        coinLabel.text = user.coin.ToString();
        diamondLabel.text = user.diamond.ToString();
    }

    public void CreatDailyDialRoll()
    {
        GameObject _go = Instantiate(GameCenter.GetDailyDialInterface());
        _go.transform.parent = turnTableParent;
        _go.transform.localPosition = Vector3.zero;
        _go.transform.localScale = Vector3.one;
        // Kept for later opens and results; OpenDailDialRoll calls this only when no turntable
        // exists yet.
        turnTable = _go.GetComponent<WindowTurntable>();
    }

    public void showNewVipTip()
    {
        notifyNewVipPrize.SetActive(true);
        GameCenter.TIMER.StartCoroutineJob(3, () =>
        {
            notifyNewVipPrize.SetActive(false);
        });
    }

    public void CheckLayout()
    {

    }

    public void ShowPVP()
    {
        sceneControl.pvpSelectHolder.SetActive(true);
        sceneControl.SetPVPTime();
    }

    public void OpenOfflineSaling()
    {
        // Loading starts in both branches; the first call instantiates the offline saling prefab
        // under the UI camera, and later calls reinitialise the existing instance's client.
        GameCenter.WINDOW.LoadingStart();
        if (offlineSalingControl == null)
        {
            offlineSalingControl = Instantiate(GameCenter.GD.perfabCollection.perfabForOfflineSaling).GetComponent<UIOfflineSalingControl>();
            offlineSalingControl.transform.parent = UICamera.mainCamera.transform;
            offlineSalingControl.transform.localScale = Vector3.one;
            offlineSalingControl.transform.localPosition = Vector3.zero;
        }
        else
        {
            offlineSalingControl.offlineSalingClient.onUserInit();
        }
    }

    public void GotoScenePro()
    {
        gotoScene(SceneDetailType.PVEPro);
    }

    public void GotoSceneMaster1()
    {
        gotoScene(SceneDetailType.PVEMasterI);
    }

    public void GotoSceneMaster2()
    {
        gotoScene(SceneDetailType.PVEMasterII);
    }

    void gotoScene(SceneDetailType type)
    {
        GameCenter.GotoGameScene(type);
    }

    public void OnUserJoinBank()
    {
        GameCenter.onUserJoinBank();
    }

    public void LoginOut()
    {
        GameCenter.UserOnAndroidEscapeKey();
    }

    public void CancelQQAuth()
    {
        // Each cancel button is disabled before its request so it cannot be pressed again; the YH
        // QQ button uses the same QQ cancel call.
        buttonCancelAuthQQ.isEnabled = false;
        GameCenter.CancelQQAuth();
    }

    public void CancelQQYHAuth()
    {
        buttonCancelAuthYHQQ.isEnabled = false;
        GameCenter.CancelQQAuth();
    }

    public void CancelWBAuth()
    {
        buttonCancelAuthWB.isEnabled = false;
        GameCenter.CancelWeiboAuth();
    }

    public void CancelWeChatAuth()
    {
        buttonCancelAuthWX.isEnabled = false;
        GameCenter.CancelWeChatAuth();
    }

    public void CancelForkAuth()
    {
        GameCenter.ResetForkAuth();
    }

    public void UserOnOpenDailyDial(int dialType=0)
    {
        // Status 0 shows the button for dialType and opens that dial (0 daily, 1 seven-day, other
        // types open nothing); -1 only shows the button, -2 hides it, and any other status leaves
        // it. The grid is reset afterwards in every case.
        switch (GameCenter.DailyDialStatus.status)
        {
            case 0:
                buttonDailyDials[dialType].SetActive(true);
                switch (dialType)
                {
                    case 0:
                        OpenDailDialRoll();
                        break;
                    case 1:
                        OpenSevenDaysDialRoll();
                        break;
                }
                break;
            case -1:
                buttonDailyDials[dialType].SetActive(true);
                break;
            case -2:
                buttonDailyDials[dialType].SetActive(false);
                break;
            default:
                break;
        }
        ResetAllGrid();
    }

    public void OpenSevenDaysDialRoll()
    {
        sevenDayRollControl.OpenSevenDayDialRoll(0);
    }

    public void UserOnDailyDialResult(string id)
    {
        GameCenter.WINDOW.LoadingEnd();
        // Needs the turntable created by OpenDailDialRoll.
        turnTable.SetTurnTableResult(id);
    }

    public void OpenDailDialRoll()
    {
        if (turnTable == null)
        {
            CreatDailyDialRoll();
        }
        // onDialRoll is the turntable's roll callback.
        turnTable.InitTurnTable(GameCenter.DailyDialStatus, onDialRoll);
        turnTable.OpenTurnTable();
    }

    public void CloseDailyDialRoll()
    {
        GameCenter.WINDOW.LoadingEnd();

        turnTable.CloseTurnTable();
    }

    void onDialRoll()
    {
        // Loading stays on until UserOnDailyDialResult or CloseDailyDialRoll ends it.
        GameCenter.WINDOW.LoadingStart();
        GameCenter.onUserRollDailyDial();
    }

    public void OpenQRCode()
    {
        codeScan.OpenQRCode();
    }

    public void CloseQRCode()
    {
        codeScan.CloseQRCode();
    }

    public void QRcodeFinishResult(string data) 
    {
        nowQRscanData = data;
        // The scan is stored before the action runs, because the action reads nowQRscanData.
        scanCodeAction();
    }

    public void OpenBuyuHelper()
    {
        GameCenter.GotoBCY();
    }

    void onEvroTixUserScanForLoginPc()
    {
        GameCenter.onEvroTixUserScanForLoginPc(nowQRscanData);
    }

    public void ShowEventsGetItems(IdWithCount[] iwcs, System.Action action = null)
    {
        GameCenter.WINDOW.getItemControl.ShowEffect(iwcs, action);
    }

    /// <summary>
    /// GameCenter.WINDOW must be a LobbyWindowControl here; the as cast yields null for any other
    /// type.
    /// </summary>
    public void CloseEvents()
    {
        (GameCenter.WINDOW as LobbyWindowControl).closeEvent();
    }

    public void TestNewGuide()
    {
        GameCenter.GotoTutorialScene();
    }

    public void GetGift()
    {
        newGuideHolder.SetActive(false);
        GiftBox.SetActive(true);
    }

    public void StartNewGuide()
    {
        // Guide flow: a click on this overlay shows PointHolder through BgrOnClick; GetGift and
        // ShowGift then reveal the box and hand out NewbeeGiftList with UserOnGetTutorialGift as
        // the callback.
        newGuideHolder.SetActive(true);
        UIEventListener.Get(newGuideHolder).onClick = BgrOnClick;
        sceneControl.ShowClassicScene();
    }

    public void BgrOnClick(GameObject go)
    {
        PointHolder.SetActive(true);
        newGuideHolder.SetActive(false);
    }

    public void ShowGift()
    {
        ShowEventsGetItems(GameCenter.NewbeeGiftList, GameCenter.UserOnGetTutorialGift);
        GiftBox.SetActive(false);
    }

    public void SkipGuide()
    {
        GameCenter.UserOnFinishTutorialScene();
        newGuideHolder.SetActive(false);
    }

    public void SetEventBoxActive(bool active)
    {
        lobbyBranchControl.SetEventBoxActive(active);
    }

    public void GoToFishPool()
    {
        GameCenter.GotoFishPool();
    }

    public void GoToOldFishPool()
    {
        GameCenter.GotoOldFishPool();
    }

    public void OnAlertStart()
    {
        GameCenter.WINDOW.OnAlertStart();
    }
    public void OnAlertEnd()
    {
        GameCenter.WINDOW.OnAlertEnd();
    }
}
