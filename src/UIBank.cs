/*
 * Runs the bank screen: it shows the player's carried and banked coins, sends deposit, withdrawal,
 * second-password and charm-dial requests through the shared PostOffice, and handles their
 * replies. On Start it joins the bank and arms a 5-second timeout. A successful join reply checks
 * the second-password state. That either forces a password change or queries the balances, and the
 * balances then fill every coin label through SetUserAssets. Deposit and withdrawal replies share
 * one parser that also refreshes the balances. Most failure replies lead to a warning box that
 * leaves the bank.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Receives the reply types registered in Start through onMessage and routes each one to a handler
/// by its type string.
/// </summary>
public class UIBank : PostOfficeClient
{

    public UILabel userNameLabel;
    public UISprite userIcon;
    public UISprite vipTag;
    /// <summary>
    /// 个人账户的金币数量
    /// </summary>
    public UILabel coinLabel;
    /// <summary>
    /// 银行账户的金币数量
    /// </summary>
    public UILabel bankCoinLabel;

    /// <summary>
    /// 银行存款界面显示的数量
    /// </summary>
    public UILabel bankCoinInDepositViewLabel;

    /// <summary>
    /// 银行取款界面显示的数量
    /// </summary>
    public UILabel bankCoinInWithDrawalViewLabel;

    /// <summary>
    /// 银行存款toggle
    /// </summary>
    public UIToggle depositTog;
    /// <summary>
    /// 银行取款toggle
    /// </summary>
    public UIToggle withdrawalTog;
    /// <summary>
    /// 魅力兑换toggle
    /// </summary>
    public UIToggle charmTog;
    /// <summary>
    /// 查询ID按钮
    /// </summary>
    public GameObject buttonFindID;

    public UIInput depositCoinInput;

    public UIInput withdrawalSecondPassInput;
    public UIInput withdrawalCoinInput;

    public UIButton buttonDeposit;
    public UIButton buttonWithdrawal;
    public UIButton buttonDepositAll;
    public UIButton buttonWithdrawalAll;

    public GameObject passHolder;


    public UIInput passwordInput;
    public UIInput passwordInputRepeat;

    public UIButton buttonChangePass;



    public UIBankCharm bankCharm;

    public UITurnTable turnTable;


    #region 服务器数据

    /// <summary>
    /// Shared PostOffice taken from GameCenter in Start; every request and registration below goes
    /// through it, so Start must run first.
    /// </summary>
    private PostOffice POST;

    //当前玩家金币数量
    private int selfCoin;

    //当前玩家银行金币数量
    private int selfBankCoin;

    //魅力
    private int selfCharm;

    //魅力兑换抽奖的次数
    private int selfDialCount;

    //魅力兑换抽奖成功时返回
    private string selfDialTarget;    //抽奖的目标或类型
    private int selfDialResult;       //抽奖结果-数量
    private string selfDialResultId;  //抽奖的结果-ID类型
    #endregion

    // Use this for initialization
    void Start()
    {
        POST = GameCenter.POST;
        // Each reply type must be registered here, or onMessage never sees it; charm_dial replies
        // come here even though UIBankCharm sends that request itself.
        POST.RegistPostOfficeClient("safe_coin_in", this);
        POST.RegistPostOfficeClient("safe_coin_out", this);
        POST.RegistPostOfficeClient("safe_pwd_state", this);
        POST.RegistPostOfficeClient("safe_coin_query", this);
        POST.RegistPostOfficeClient("safe_pwd_modify", this);
        POST.RegistPostOfficeClient("safe_join", this);
        POST.RegistPostOfficeClient("charm_dial", this);
        // Publishes this screen globally, so other code can reach it, for example through the
        // public SetUserAssets(int, int).
        GameCenter.UIBANK = this;

        UserData userData = GameCenter.NowUser;
        if (userIcon != null)
        {
            // Avatar ids are zero-based and sprite names one-based, so id 0 maps to "head-01" and
            // id 2 to "head-03".
            userIcon.spriteName = "head-0" + (userData.userAvatorId + 1);
        }
        userNameLabel.text = userData.userNickname;
        vipTag.spriteName = "VIP" + userData.vipLevel;
        // Action buttons stay off until CorrectInput validates the matching inputs.
        buttonDeposit.isEnabled = false;
        buttonWithdrawal.isEnabled = false;
        buttonChangePass.isEnabled = false;

        // Starts the join, check-password, query chain that fills the screen.
        onUserJoinBank();
    }


    /// <summary>
    /// Dispatches by reply type; a type not listed in the switch is ignored.
    /// </summary>
    public override void onMessage(string typeId, Hashtable msg)
    {
        switch (typeId)
        {
            case "safe_coin_in":
                onMsgBankDeposit(msg);
                break;
            case "safe_coin_out":
                onMsgBankDraw(msg);
                break;
            case "safe_pwd_state":
                onMsgBankCheckPassStatus(msg);
                break;
            case "safe_coin_query":
                onMsgBankQuery(msg);
                break;
            case "safe_pwd_modify":
                onMsgBankQuickModifyPass(msg);
                break;
            case "charm_dial":
                onMsgBankCharmDial(msg);
                break;
            case "safe_join":
                onMsgBankJoin(msg);
                break;

        }
    }

    /// <summary>
    /// Shared handler for deposit and withdrawal replies. On code 0 it takes score (carried coins)
    /// and insurescore (banked coins) from data, redraws the labels, and passes the server's
    /// errordescribe text to GameCenter.UserOnErrorRespones with the request type. Any other code
    /// shows the server-error box.
    /// </summary>
    private void onMsgBankOperation(string result, NetMessageType messageType)
    {
        Hashtable response = (Hashtable)MiniJSON.jsonDecode(result);

        int code = System.Convert.ToInt32(response["code"]);

        if (code == 0)
        {
            selfCoin = System.Convert.ToInt32(((Hashtable)response["data"])["score"]);
            selfBankCoin = System.Convert.ToInt32(((Hashtable)response["data"])["insurescore"]);
            string OptionTip = (string)((Hashtable)response["data"])["errordescribe"];
            SetUserAssets();
            GameCenter.UserOnErrorRespones(messageType, OptionTip);
        }
        else
        {
            onMsgBankServerError();
        }

    }

    /// <summary>
    /// Its confirm button calls onUserLeaveBank, so dismissing this box sends a leave request.
    /// </summary>
    private void onMsgBankServerError()
    {
        GameCenter.ALERT.CreatWarningBox(GameCenter.DD.GetText("S_OperateBankServerError"), onUserLeaveBank, GameCenter.DD.GetText("T_Warning"), "确定");
    }

    #region 网络接口
    /// <summary>
    /// 用户进入银行
    /// </summary>
    private void onUserJoinBank()
    {
        // Sends the join request and arms a timeout: if no safe_join reply cancels it within 5
        // seconds, the screen leaves the bank.
        POST.MsgOut(NetMessageType.BankJoin);
        Invoke("onUserLeaveBank", 5);
    }
    /// <summary>
    /// 用户检查银行二级密码
    /// </summary>
    private void onUserCheckPassword()
    {
        POST.MsgOut(NetMessageType.BankCheckPassStatus);
    }
    /// <summary>
    /// 用户离开银行
    /// </summary>
    private void onUserLeaveBank()
    {
        POST.MsgOut(NetMessageType.BankLeave);
        // After the leave request, onMsgBankServerError is scheduled for 5 seconds later; no code
        // in this class cancels it.
        Invoke("onMsgBankServerError", 5);
    }
    /// <summary>
    /// 用户修改银行密码
    /// </summary>
    /// <param name="password"></param>
    private void onUserForceChangeBankPassword(string password)
    {
        // This string overload sends the new password; the parameterless overload of the same name
        // only shows the forced-change prompt.
        POST.MsgOut(NetMessageType.BankQuickModifyPass, password);
    }

    /// <summary>
    /// 用户在银行存款
    /// </summary>
    /// <param name="coin"></param>
    private void onUserBankDeposit(int coin)
    {
        POST.MsgOut(NetMessageType.BankDeposit, coin);

    }
    /// <summary>
    /// 用户在银行取款
    /// </summary>
    /// <param name="coin"></param>
    /// <param name="password"></param>
    private void onUserBankDraw(int coin, string password)
    {
        POST.MsgOut(NetMessageType.BankDraw, coin, password);


    }





    /// <summary>
    /// 用户刷新银行数据
    /// </summary>
    private void onUserQueryBank()
    {
        POST.MsgOut(NetMessageType.BankQuery);
    }

    /// <summary>
    /// 发送魅力兑换抽奖-参数为 魅力值、二级密码
    /// </summary>
    /// <param name="charm"></param>
    /// <param name="password"></param>
    private void onUserChramDail(int charm, string password)
    {
        GameCenter.WINDOW.LoadingStart();
        POST.MsgOut(NetMessageType.BankCharmDial, charm, password);
    }

    #endregion

    #region 网络回调

    /// <summary>
    /// Prompt shown when the server reports that the second password must change: one button opens
    /// the change panel and the other leaves the bank.
    /// </summary>
    private void onUserForceChangeBankPassword()
    {
        GameCenter.ALERT.CreatAlertBox(
                GameCenter.DD.GetText("S_BankSameSecondPass"),
                ShowSecondPassChange,
                GameCenter.DD.GetText("T_NormalAlert"),
                GameCenter.DD.GetText("B_ChangeSecondPass"),
                GameCenter.DD.GetText("B_LeaveBank"),
                onUserLeaveBank);
    }

    /// <summary>
    /// Reply to the password-state check. Data 1 forces the change prompt, any other value goes on
    /// to query the balances, and a non-zero code is treated as a server error.
    /// </summary>
    private void onMsgBankCheckPassStatus(Hashtable msg)
    {
        string result = PostOfficeWorker.getHashtableValue(msg, "result", null);
        UnityEngine.Debug.Log("onMsgBankCheckPassStatus Result: " + result);

        Hashtable response = (Hashtable)MiniJSON.jsonDecode(result);
        int code = System.Convert.ToInt32(response["code"]);
        if (code == 0)
        {
            int status = System.Convert.ToInt32(response["data"]);
            if (status == 1)
            {
                onUserForceChangeBankPassword();
            }
            else
            {
                onUserQueryBank();
            }
        }
        else
        {
            onMsgBankServerError();
        }
    }

    /// <summary>
    /// Loading was started by OnUserBankDeposit; the result is parsed by onMsgBankOperation.
    /// </summary>
    private void onMsgBankDeposit(Hashtable msg)
    {
        string result = PostOfficeWorker.getHashtableValue(msg, "result", null);
        onMsgBankOperation(result, NetMessageType.BankDeposit);
    }
    private void onMsgBankDraw(Hashtable msg)
    {

        string result = PostOfficeWorker.getHashtableValue(msg, "result", null);
        onMsgBankOperation(result, NetMessageType.BankDraw);
    }

    /// <summary>
    /// Charm and dial count are read from the outer message, not from the JSON result, and default
    /// to 0 when absent. The loading overlay is closed only on a successful reply.
    /// </summary>
    private void onMsgBankQuery(Hashtable msg)
    {
        //魅力相关
        selfCharm = int.Parse(PostOfficeWorker.getHashtableValue(msg, "charm", "0"));
        selfDialCount = int.Parse(PostOfficeWorker.getHashtableValue(msg, "charm_dial_count", "0"));
        //魅力相关

        string result = PostOfficeWorker.getHashtableValue(msg, "result", null);
        Hashtable response = (Hashtable)MiniJSON.jsonDecode(result);
        int code = System.Convert.ToInt32(response["code"]);


        if (code == 0)
        {
            selfCoin = System.Convert.ToInt32(((Hashtable)response["data"])["score"]);
            selfBankCoin = System.Convert.ToInt32(((Hashtable)response["data"])["insurescore"]);
            GameCenter.WINDOW.LoadingEnd();
            SetUserAssets();
        }
        else
        {
            onMsgBankServerError();
        }
    }

    /// <summary>
    /// On success it shows the server's text, or a default text when that is empty. Confirming the
    /// box re-queries the balances, and the user is marked as having a second password set.
    /// </summary>
    private void onMsgBankQuickModifyPass(Hashtable msg)
    {
        string result = PostOfficeWorker.getHashtableValue(msg, "result", null);
        UnityEngine.Debug.Log("onMsgBankQuickModifyPass Result: " + result);
        Hashtable response = (Hashtable)MiniJSON.jsonDecode(result);

        int code = System.Convert.ToInt32(response["code"]);


        if (code == 0)
        {
            string alertText = (string)response["data"];
            if (string.IsNullOrEmpty(alertText))
            {
                alertText = GameCenter.DD.GetText("S_BankChangePassSuccess");
            }
            GameCenter.ALERT.CreatWarningBox(alertText, onUserQueryBank, GameCenter.DD.GetText("T_NormalAlert"), "确定");
            GameCenter.NowUser.secondPwdState = true;
        }
        else
        {
            onMsgBankServerError();
        }


    }

    /// <summary>
    /// 魅力兑换抽奖奖励返回
    /// </summary>
    /// <param name="msg"></param>
    private void onMsgBankCharmDial(Hashtable msg)
    {
        //status //0成功，1失败，
        //dial_id //抽奖的目标或类型
        //count //抽奖结果-数量
        //item_id //抽奖的结果-ID类型
        //desc
        int code = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        // A missing status defaults to "1", so a reply without it counts as a failure.
        if (code == 0)
        {
            selfDialTarget = PostOfficeWorker.getHashtableValue(msg, "dial_id", null);
            selfDialResult = int.Parse(PostOfficeWorker.getHashtableValue(msg, "count", "0"));
            selfDialResultId = PostOfficeWorker.getHashtableValue(msg, "item_id", null);

            //保存用户二级密码
            bankCharm.saveBankSecondPass();

            // The password is saved before the wheel spins, and the wheel re-queries the balances
            // when it finishes, so the labels update after the animation and not before.
            turnTable.startTurn(selfDialTarget, new IdWithCount(selfDialResultId, selfDialResult), onUserQueryBank);

        }
        else
        {
            GameCenter.WINDOW.LoadingEnd();
            // On failure the password field is cleared, so the user must type it again.
            bankCharm.passInput.value = string.Empty;
            string rests = PostOfficeWorker.getHashtableValue(msg, "desc", null);
            GameCenter.UserOnErrorRespones(NetMessageType.BankCharmDial, rests);
        }

    }

    /// <summary>
    /// Cancels the join timeout armed in onUserJoinBank. Status 0 continues to the password check;
    /// any other status, including a missing one, shows the server's desc text with a box that
    /// leaves the bank.
    /// </summary>
    private void onMsgBankJoin(Hashtable msg)
    {
        if (IsInvoking("onUserLeaveBank"))
        {
            CancelInvoke("onUserLeaveBank");
        }


        int status = int.Parse(PostOfficeWorker.getHashtableValue(msg, "status", "1"));
        if (status == 0)
        {
            onUserCheckPassword();
        }
        else
        {
            GameCenter.ALERT.CreatWarningBox(
                PostOfficeWorker.getHashtableValue(msg, "desc", null),
                onUserLeaveBank,
                GameCenter.DD.GetText("T_Warning"),
                "确定");
        }
    }

    /// <summary>
    /// Redraws every coin label from the stored fields and passes the banked coins, charm and dial
    /// count to the charm panel. "All" buttons are enabled only when there is something to move;
    /// for example, 0 carried coins disables deposit-all.
    /// </summary>
    private void SetUserAssets()
    {
        coinLabel.text = selfCoin.ToString();
        bankCoinLabel.text = selfBankCoin.ToString();
        //取款界面以及存款界面显示总额
        bankCoinInDepositViewLabel.text = selfBankCoin.ToString();
        bankCoinInWithDrawalViewLabel.text = selfBankCoin.ToString();

        bankCharm.UpdateCharmView(selfBankCoin, selfCharm, selfDialCount);

        buttonDepositAll.isEnabled = selfCoin > 0;
        buttonWithdrawalAll.isEnabled = selfBankCoin > 0;
    }

    /// <summary>
    /// 强制使用重新设置当前携带和银行的财富
    /// </summary>
    public void SetUserAssets(int _coin, int _bankCoin)
    {
        selfCoin = _coin;
        selfBankCoin = _bankCoin;
        coinLabel.text = _coin.ToString();
        bankCoinLabel.text = _bankCoin.ToString();
        //取款界面以及存款界面显示总额
        bankCoinInDepositViewLabel.text = _bankCoin.ToString();
        bankCoinInWithDrawalViewLabel.text = _bankCoin.ToString();


        buttonDepositAll.isEnabled = selfCoin > 0;
        buttonWithdrawalAll.isEnabled = selfBankCoin > 0;
    }
    #endregion
    #region 自身方法

    /// <summary>
    /// 显示二级密码修改UI
    /// </summary>
    public void ShowSecondPassChange()
    {
        // Opened from the forced-change prompt; the panel stays open until a valid change closes
        // it.
        passHolder.SetActive(true);
    }

    /// <summary>
    /// 关闭二级密码修改UI
    /// </summary>
    private void closeChangeSecondPass()
    {
        passHolder.SetActive(false);
        passwordInput.value = string.Empty;
        passwordInputRepeat.value = string.Empty;
    }

    /// <summary>
    /// 显示魅力兑换区域
    /// </summary>
    public void ShowCharm()
    {
        // Shows the charm panel only when it is hidden and the charm toggle is on, so an extra
        // toggle event does not re-open it.
        if (!bankCharm.holder.activeSelf && charmTog.value)
        {
            bankCharm.ShowCharm();
        }
    }



    /// <summary>
    /// Called on input changes and relies on the coin inputs holding only digits, since int.Parse
    /// runs on them. A leading zero clears the whole field: "05" becomes empty.
    /// </summary>
    public void CorrectInput()
    {
        if (depositCoinInput.value.Length > 0 && depositCoinInput.value.Substring(0, 1) == "0")
        {
            depositCoinInput.value = string.Empty;
        }
        if (withdrawalCoinInput.value.Length > 0 && withdrawalCoinInput.value.Substring(0, 1) == "0")
        {
            withdrawalCoinInput.value = string.Empty;
        }

        // Deposits need at least 1000 coins: "999" leaves the button off, "1000" turns it on.
        buttonDeposit.isEnabled = depositCoinInput.value.Length > 0 && int.Parse(depositCoinInput.value) >= 1000;

        // Withdrawals also need a password of at least 6 characters.
        buttonWithdrawal.isEnabled = withdrawalCoinInput.value.Length > 0 && int.Parse(withdrawalCoinInput.value) >= 1000 && withdrawalSecondPassInput.value.Length >= 6;

        // Both password fields need at least 6 characters; checking that they match is left to
        // OnUserChangeSecondPass.
        buttonChangePass.isEnabled = passwordInput.value.Length > 5 && passwordInputRepeat.value.Length > 5;
    }

    /// <summary>
    /// Rejects a password shorter than 6 characters or one that differs from the repeat field.
    /// Otherwise it sends the request and clears and closes the panel without waiting for the
    /// reply.
    /// </summary>
    public void OnUserChangeSecondPass()
    {
        if (passwordInput.value.Length < 6)
        {
            registerWrongInfo("信息错误，密码长度不足6位！");
        }
        else if (passwordInput.value != passwordInputRepeat.value)
        {
            registerWrongInfo("信息错误，新密码输入不一致！");
        }
        else
        {
            onUserForceChangeBankPassword(passwordInput.value);
            closeChangeSecondPass();
        }
    }

    /// <summary>
    /// 存款按钮
    /// </summary>
    public void OnUserBankDeposit()
    {
        GameCenter.WINDOW.LoadingStart();
        // The field is cleared and the button disabled right after sending, so a second click
        // cannot resend the same amount.
        onUserBankDeposit(int.Parse(depositCoinInput.value));
        depositCoinInput.value = string.Empty;
        buttonDeposit.isEnabled = false;
    }

    public void OnUserBankDepositAll()
    {
        // Only fills the field; the button state is left to CorrectInput.
        depositCoinInput.value = selfCoin.ToString();
    }

    /// <summary>
    /// 取款按钮
    /// </summary>
    public void OnUserBankDraw()
    {
        GameCenter.WINDOW.LoadingStart();
        // The amount and password are sent together, then both fields are cleared.
        onUserBankDraw(int.Parse(withdrawalCoinInput.value), withdrawalSecondPassInput.value);
        withdrawalCoinInput.value = string.Empty;
        withdrawalSecondPassInput.value = string.Empty;
        buttonWithdrawal.isEnabled = false;
    }

    public void OnUserBankDrawAll()
    {
        // Fills the withdrawal field with the full bank balance; the password must still be typed.
        withdrawalCoinInput.value = selfBankCoin.ToString();
    }

    /// <summary>
    /// 信息输入错误的提示
    /// </summary>
    /// <param name="text"></param>
    private void registerWrongInfo(string text)
    {
        GameCenter.ALERT.CreatWarningBox(text, null, "提示", "确定");
    }

    /// <summary>
    /// 退出银行界面
    /// </summary>
    public void ExitBank()
    {
        // Starts the same leave request and 5-second follow-up as the other exit paths.
        onUserLeaveBank();
    }
    #endregion
}
