/*
 * Scene-level manager for popup windows. It registers itself with GameCenter in Awake and creates
 * prefabs for the current scene in Start. Popups such as upgrade, settings, task, battery and shop
 * open under one shared holder, and the openers that call CheckWindowCanOpen refuse while
 * isOpening is set. The shop may replace an open upgrade or battery window and restores it when
 * closed. Opening the shop starts a loading overlay and a market request, and the overlay ends
 * when shop items arrive or the shop closes. Virtual hooks let subclasses add handling for their
 * own scenes.
 */
using UnityEngine;

public class WindowControl : MonoBehaviour
{
    /// <summary>
    /// Parent of every popup; openWindow and closeWindow switch it together with isOpening.
    /// </summary>
    public GameObject holder;
    public WindowUpgrade windowUpgrade;
    public WindowShop windowShop;
    public WindowSetting windowSetting;
    public WindowBattery windowBattery;
    public WorldMessage worldMessage;
    public WindowTask windowTask;
    public GameObject loading;
    public GameObject sollarenPayWaiting;
    public UIGetItemControl getItemControl;

    public UILabel loadingTipLabel;
    /// <summary>
    /// Callback stored by OnInit and run by UpgradeBattery.
    /// </summary>
    private event System.Action _Upgrade;

    public GameObject LoadingCloseButton;
    public GameObject firstPayHolder;
    public GameObject firstPayButton;
    public GameObject firstPayView;
    public GameObject firstPayMentHolder;
    public GameObject giftChargeButton;

    public UIWeChatAuthorControl weChatAuthorControl;
    public bool isOpening = false;
    private void Awake()
    {
        // Registration happens in Awake, before this object's Start creates its prefabs.
        GameCenter.RegistUIWindow(this);
    }
    void Start()
    {
        InitPrefab();
    }

    public void InitPrefab()
    {
        // Shop and world-message prefabs are made only in scenes that show them, and the WeChat
        // control only in login, lobby and bank scenes on the EvroTix branch; elsewhere those
        // fields stay null unless set in the inspector.
        SystemSceneType nowSceneType = GameCenter.NowSceneType;
        if (nowSceneType == SystemSceneType.Lobby || nowSceneType == SystemSceneType.Game
            || nowSceneType == SystemSceneType.FishPool || nowSceneType == SystemSceneType.OldFishPool
            || nowSceneType == SystemSceneType.GamePK||nowSceneType==SystemSceneType.SmallGame)
        {
            if (windowShop == null)
            {
                windowShop = ((GameObject)Object.Instantiate(GameCenter.GD.perfabCollection.perfabForShopWindow, holder.transform)).GetComponent<WindowShop>();
            }
            if (worldMessage == null)
            {
                worldMessage = ((GameObject)Object.Instantiate(GameCenter.GD.perfabCollection.perfabForWorldMessage, UICamera.mainCamera.transform)).GetComponent<WorldMessage>();
            }
        }
         if (nowSceneType == SystemSceneType.Login || nowSceneType == SystemSceneType.Lobby || nowSceneType == SystemSceneType.Bank)
        {
            if (weChatAuthorControl == null && GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
            {
                weChatAuthorControl = ((GameObject)Object.Instantiate(GameCenter.GD.perfabCollection.perfabForWeChatAuthor, UICamera.mainCamera.transform)).GetComponent<UIWeChatAuthorControl>();
            }
        }
        // The item-effect control and an alert window are created on every call whatever the
        // scene, so each further call to InitPrefab adds another copy.
        getItemControl = ((GameObject)Object.Instantiate(GameCenter.GD.perfabCollection.perfabForGetItemEffect, UICamera.mainCamera.transform)).GetComponent<UIGetItemControl>();
        Object.Instantiate(GameCenter.GD.perfabCollection.perfabForAlertWindow, UICamera.mainCamera.transform);
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void OnInit(System.Action upgrade)
    {
        this._Upgrade = upgrade;
    }

    /// <summary>
    /// Each case acts only while its window is active. Types without a case go to OnRefreshSpecial,
    /// so ShopWindow never reaches it from here.
    /// </summary>
    public virtual void OnRefresh(WindowType type)
    {
        switch (type)
        {
            case WindowType.UpgradeWindow:
                if (this.windowUpgrade.gameObject.activeSelf)
                {
                    this.windowUpgrade.UpgradeEffect();
                }
                break;
            case WindowType.ShopWindow:
                if (this.windowShop.gameObject.activeSelf)
                {
                    this.windowShop.UpdateVipInfo();
                }
                break;
            case WindowType.BatteryManager:
                if (this.windowBattery.gameObject.activeSelf)
                {
                    this.windowBattery.UpdateBatteryState();
                }
                break;
            default:
                this.OnRefreshSpecial(type);
                break;
        }
    }
    /// <summary>
    /// Only UpgradeWindow is handled; other types are ignored.
    /// </summary>
    public virtual void OnOnpenWindow(WindowType type, params object[] list)
    {
        switch (type)
        {
            case WindowType.UpgradeWindow:
                this.openWindowUpgrade();
                break;
        }
    }
    /// <summary>
    /// Refreshes the shop items and ends the loading overlay started by openShop. ShopWindow
    /// reaches this only by a direct call, since OnRefresh handles that type itself.
    /// </summary>
    public virtual void OnRefreshSpecial(WindowType type, params object[] list)
    {

        if (type == WindowType.ShopWindow)
        {
            if (this.windowShop.gameObject.activeSelf)
            {
                this.windowShop.UpdateItems();
                GameCenter.WINDOW.LoadingEnd();
            }
        }
    }
    public virtual void OnOpenWindowSpecial(WindowType type, params object[] list)
    {

    }
    //window control
    public void openWindow()
    {
        // Marks a popup as open so CheckWindowCanOpen refuses others, shows the shared holder and
        // closes the VIP control if one is set.
        isOpening = true;
        this.holder.SetActive(true);
        if (windowVIP != null) windowVIP.CloseVip();
    }
    public void openWindowUpgrade()
    {
        // Returns without action while another popup holds the holder.
        if (!CheckWindowCanOpen()) return;
        openWindow();
        this.windowUpgrade.gameObject.SetActive(true);
        // Lets openShop hide this window and lets CloseShop show it again.
        isShowingUpgrade = true;
        // Grows from a tenth of its size to its current scale over 0.3 s with a slight overshoot;
        // every popup uses the same pop-in.
        iTween.ScaleFrom(this.windowUpgrade.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        this.windowUpgrade.UpdateUpgradeItems();
    }

    public void openWindowSetting()
    {
        if (!CheckWindowCanOpen()) return;
        openWindow();
        this.windowSetting.gameObject.SetActive(true);
        this.windowSetting.CheckSoundSetting();
        iTween.ScaleFrom(this.windowSetting.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }
    public void openWindowTask()
    {
        if (!CheckWindowCanOpen()) return;
        openWindow();
        this.windowTask.gameObject.SetActive(true);
        this.windowTask.UpdateButtonInfo();
        iTween.ScaleFrom(this.windowTask.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }

    public void closeWindowTask()
    {
        // Child windows are hidden before closeWindow runs, because closeWindow only hides the
        // holder and clears isOpening.
        this.windowTask.gameObject.SetActive(false);
        this.closeWindow();
    }

    public void closeWindowSetting()
    {
        this.windowSetting.gameObject.SetActive(false);
        this.closeWindow();
    }
    public void closeWindow()
    {
        this.holder.SetActive(false);
        isOpening = false;
    }
    public void closeWindowUpgrade()
    {
        this.windowUpgrade.gameObject.SetActive(false);
        isShowingUpgrade = false;
        this.closeWindow();
    }
    public void ShowFirstPayView()
    {
        if (firstPayHolder == null) return;
        // The view is shown and animated only when the holder is hidden, so repeated calls do not
        // restart the animation.
        if (!firstPayHolder.activeSelf)
        {
            firstPayHolder.SetActive(true);
            firstPayView.SetActive(true);
            iTween.ScaleFrom(firstPayView, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
        }
    }
    public void CloseFirstPayView()
    {
        if (firstPayView != null)
        {
            firstPayView.SetActive(false);
        }
        if (firstPayHolder != null) firstPayHolder.SetActive(false);
        ClosePayMent();
    }
    public void OnEvroTixUserChargeFirstChargePackage()
    {
        firstPayMentHolder.SetActive(true);
    }
    public void FirstPA()
    {
        // Closes the payment panel and the first-pay view, then sends the first-charge package
        // request through GameCenter with the Ali platform; FirstPW does the same with WeChat.
        ClosePayMent();
        CloseFirstPayView();
        GameCenter.onEvroTixUserChargeFirstChargePackage(ChargePlatType.Ali);
    }
    public void FirstPW()
    {
        ClosePayMent();
        CloseFirstPayView();
        GameCenter.onEvroTixUserChargeFirstChargePackage(ChargePlatType.WeChat);
    }
    public void ClosePayMent()
    {
        if (firstPayMentHolder != null) firstPayMentHolder.SetActive(false);
    }
    public void HideFirstCharge()
    {
        // Hides the button and re-lays out the menu grid; nothing happens when the button is not
        // assigned.
        if (this.firstPayButton != null)
        {
            firstPayButton.SetActive(false);
            this.ResetAllMenuGrid();
        }
    }
    public void SetFirstCharge()
    {
        if (this.firstPayButton != null)
        {
            // Visibility follows the branch's lobby setting flag.
            this.firstPayButton.SetActive(GameCenter.NowBranchSetting.lobbySetting.isShowingFirstCharge);
            this.ResetAllMenuGrid();
        }
    }

    public void ShowGiftCharge()
    {
        // The gift button is shown only while the first-charge button is hidden, and
        // firstPayButton must be assigned for this check.
        if (giftChargeButton != null && !this.firstPayButton.activeSelf)
        {
            this.giftChargeButton.SetActive(true);
            this.ResetAllMenuGrid();
        }
    }
    public void HideGiftCharge()
    {
        if (this.giftChargeButton != null)
        {
            this.giftChargeButton.SetActive(false);
            this.ResetAllMenuGrid();
        }
    }

    public void OpenShopCoin()
    {
        // When first charge is enabled and the package is not simplified, the coin button leads to
        // the first-pay view instead of the shop.
        if (GameCenter.NowBranchSetting.lobbySetting.isShowingFirstCharge && !GameCenter.IsSimplifyPackage)
        {
            GameCenter.WINDOW.ShowFirstPayView();
        }
        else
        {
            this.OnlyOpenShopCoin();
        }
    }
    public void ResetAllMenuGrid()
    {
        // Only lobby and game scenes have a menu grid to re-lay out; other scenes are skipped.
        if (GameCenter.NowSceneType == SystemSceneType.Lobby)
        {
            GameCenter.UILOBBY.ResetAllGrid();
        }
        if (GameCenter.NowSceneType == SystemSceneType.Game)
        {
            GameCenter.UIGAME.ResetAllGrid();
        }
    }

    public void OnlyOpenShopCoin()
    {
        this.openShop(ShopViewType.Coin);
    }
    public void OpenShopDiamond()
    {
        this.openShop(ShopViewType.Diamond);
    }
    public void OpenShopVip()
    {
        this.openShop(ShopViewType.Vip);
    }
    public void OpenShopPackage()
    {
        this.openShop(ShopViewType.Package);
    }

    private void openShop(ShopViewType type)
    {
        // Returns only when a popup is open and it is neither the upgrade nor the battery window.
        // For example, with the upgrade window open, isOpening and isShowingUpgrade are both true,
        // so the shop replaces it.
        if (!CheckWindowCanOpen() && !this.isShowingUpgrade && !this.isShowingBattery) return;
        // The replaced windows are hidden, but their isShowing flags stay set so CloseShop can
        // restore them.
        if (this.windowUpgrade != null) this.windowUpgrade.gameObject.SetActive(false);
        if (this.windowBattery != null) this.windowBattery.gameObject.SetActive(false);
        // Hook for subclasses to hide their own windows before the shop shows.
        ResetWindowActive();
        // If the shop is already visible, only the other windows are hidden and showViewType is
        // left unchanged.
        if (!this.windowShop.gameObject.activeSelf)
        {
            openWindow();
            this.windowShop.gameObject.SetActive(true);
            // Full scale is restored first, because ScaleFrom animates back to whatever scale the
            // object has when it starts.
            this.windowShop.gameObject.transform.localScale = Vector3.one;
            iTween.ScaleFrom(this.windowShop.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
            this.windowShop.showViewType = type;
            // The overlay stays until OnRefreshSpecial receives the shop items or CloseShop runs;
            // the close button lets the user leave the wait.
            GameCenter.WINDOW.LoadingStart();
            if (this.LoadingCloseButton != null)
            {
                this.LoadingCloseButton.SetActive(true);
            }
            GameCenter.onEvroTixUserChargeUnionGoodsRequestMarket();
        }
    }
    public virtual void ResetWindowActive()
    {

    }
    public void CloseShop()
    {
        // Ends any pending shop loading, then shows again the window the shop replaced, or closes
        // the holder if there was none.
        this.LoadingEnd();
        this.windowShop.gameObject.SetActive(false);
        if (this.isShowingUpgrade)
        {
            this.windowUpgrade.gameObject.SetActive(true);
        }
        else if (this.isShowingBattery)
        {
            this.windowBattery.gameObject.SetActive(true);
        }
        else
        {
            this.closeWindow();
        }
    }
    public void OnEvroTixUserChargeUnionGoodsCancelRequestMarket()
    {
        GameCenter.onEvroTixUserChargeUnionGoodsCancelRequestMarket();
    }
    public void OpenBattery()
    {
        // Opens without checking CheckWindowCanOpen; the flag set below lets openShop replace this
        // window and CloseShop bring it back.
        this.openWindow();
        this.windowBattery.gameObject.SetActive(true);
        this.windowBattery.UpdateBattery();
        isShowingBattery = true;
        iTween.ScaleFrom(this.windowBattery.gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
    }
    public void CloserBattery()
    {
        this.windowBattery.gameObject.SetActive(false);
        isShowingBattery = false;
        this.closeWindow();
    }
    public void UpgradeBattery()
    {
        // Runs the callback given to OnInit, so OnInit must be called first.
        this._Upgrade();
    }
    public void LoadingStart()
    {
        loading.SetActive(true);
        // Notifies components on the UIRoot object; DontRequireReceiver keeps the call from
        // failing when none of them handles the message.
        FindObjectOfType<UIRoot>().gameObject.SendMessage("OnBlackScreenLoadingStart", null, SendMessageOptions.DontRequireReceiver);
    }
    public void LoadingEnd()
    {
        if (this.LoadingCloseButton != null)
        {
            this.LoadingCloseButton.SetActive(false);
        }
        // Clears any tip set by SetLoadingTip so it does not appear during the next loading.
        this.loadingTipLabel.text = string.Empty;
        loading.SetActive(false);
        FindObjectOfType<UIRoot>().gameObject.SendMessage("OnBlackScreenLoadingEnd", null, SendMessageOptions.DontRequireReceiver);
    }
    public void OnUserFinishSollarenPay()
    {
        // Hides the payment wait panel, ends loading, clears the connection timeout and clears the
        // flag for waiting on the order result.
        this.sollarenPayWaiting.SetActive(false);
        GameCenter.WINDOW.LoadingEnd();
        GameCenter.SystemConnectionStatus.triggerClearTimeOut();

        GameCenter.IsPostWaitingForGetOrderResult = false;
    }
    public bool IsOnLoading()
    {
        // Loading state is read from the overlay's active flag rather than from a separate field.
        return loading.activeSelf;
    }
    public void SetLoadingTip(string text)
    {
        // Wraps the text in parentheses, so "abc" shows as "(abc)".
        this.loadingTipLabel.text = "(" + text + ")";
    }
    public void OnWorldSpeaker(string text)
    {
        // Messages are dropped when no world-message object exists in this scene; the two methods
        // below behave the same way.
        if (worldMessage != null)
        {
            worldMessage.PlayerMessage(text);
        }
    }
    public void OnBroadcast(string text)
    {
        if (worldMessage != null)
        {
            worldMessage.SystemMessage(text);
        }
    }
    //押屏弹幕
    public void OnScreenBarrage(string userName, int type, IdWithCount item, string desc = null)
    {
        if (worldMessage != null)
        {
            worldMessage.addGetInfo(userName, type, item, desc);
        }
    }

    public void ResetScanCodeCam()
    {
    }

    public void GetVipItemResult(IdWithCount[] iwcs)
    {
        // getItemControl is always set by InitPrefab, so this works only after Start.
        this.getItemControl.ShowEffect(iwcs, null);
    }
    public bool CheckWindowCanOpen()
    {
        // True while no popup holds the holder open.
        return !this.isOpening;
    }

    public UIVipControl windowVIP;
    private bool webViewIsFullScreen = false;
    /// <summary>
    /// Record which window the shop replaced, so CloseShop knows what to show again.
    /// </summary>
    private bool isShowingUpgrade = false;
    private bool isShowingBattery = false;

    public void OpenWeChatOfficialAccount()
    {
        // This and the other WeChat calls are dropped when no WeChat control exists in the scene.
        if (weChatAuthorControl != null)
        {
            weChatAuthorControl.OpenWeChatOfficialAccount();
        }
    }
    public void OpenWeChatFindAccount()
    {
        if (weChatAuthorControl != null)
        {
            weChatAuthorControl.OpenWeChatFindAccount();
        }
    }
    public void OpenWeChatAuthorization()
    {
        if (weChatAuthorControl != null)
        {
            weChatAuthorControl.OpenWeChatAuthorization();
        }
    }

    public void ResultForUserBindWeChat(string res)
    {
        if (weChatAuthorControl != null)
        {
            weChatAuthorControl.ResultForUserBindWeChat(res);
        }
    }
    /// <summary>
    /// These empty virtual hooks are for subclasses to fill with result handling for their own
    /// scenes.
    /// </summary>
    public virtual void UpdatePvpSignUpUserCount(int count)
    {

    }
    public virtual void ResultForPVPGrandInfo(PvpGrandQueryInfo info)
    {

    }

    public virtual void ResultForPKTicketInfo(PKTicketInfo[] infos, int index = 11)
    {

    }

    public virtual void UpdateUserInfo()
    {

    }
    public virtual void ResultForModifyLoginPass()
    {

    }
    public virtual void SendPhoneCodeForBindResult()
    {

    }
    public virtual void BindPhoneResult(bool bindResult)
    {

    }

    public void OnAlertStart()
    {
    }

    public void OnAlertEnd()
    {
    }
}
