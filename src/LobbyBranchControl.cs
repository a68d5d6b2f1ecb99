/*
 * Shows or hides lobby buttons in Start according to the current branch's lobby settings. Each
 * reference is optional and skipped when null. The password buttons are toggled only on the
 * Sollaren branch. The find-ID button shows only for EvroTix on the original fork outside
 * TombRaider. Every grid is enabled once all the toggles are done.
 */
using UnityEngine;

public class LobbyBranchControl : MonoBehaviour {

    public UIGrid[] grids;

    public GameObject rank;     //排行榜
    public GameObject bank;     //银行
    public GameObject friends;  //好友
    public GameObject mail;     //邮件
    public GameObject promoEvent;    //优惠活动
    public GameObject eventBox;     //未知事件按钮
    public GameObject firstPassword;    // 一级密码按钮
    public GameObject secondPassword;   // 二级密码按钮
    public GameObject buttonFindID; // 找回ID按钮
    public UILabel bagBoxBottomLabel;   // 包包箱下方的文字
    public GameObject buttonBindPhone;  // 绑定手机按钮
    public GameObject buttonWeChat;     // 绑定微信按钮
    public GameObject buttonCodeScan;   // 扫码按钮
    public GameObject buttonExchange;   // 兑换券商城按钮
    public UILabel voucherCountLabel;   // 显示兑换券数量
    public GameObject miniGame;     // 兑换区入口
    public GameObject buttonPVP; // PVP 按钮

	void Start () {

        var lobbySetting = GameCenter.NowBranchSetting.lobbySetting;

        if (rank != null) {
            rank.SetActive (lobbySetting.isShowingTopboard);
        }
        if (bank != null) {
            bank.SetActive (lobbySetting.isShowingBank);
        }
        if (friends != null) {
            friends.SetActive (lobbySetting.isShowingFriends);
        }
        if (mail != null) {
            mail.SetActive (lobbySetting.isShowingMail);
        }
        if (promoEvent != null) {
            promoEvent.SetActive (lobbySetting.isShowingPromoEvents);
        }

        // Outside the Sollaren branch, the password buttons keep whatever active state they
        // already have.
        if (GameCenter.IsNowBranch (BranchIdentifier.Sollaren)) {
            if (firstPassword != null) {
                firstPassword.SetActive (lobbySetting.isShowingFirstPassword);
            }
            if (secondPassword != null) {
                secondPassword.SetActive (lobbySetting.isShowingSecondPassword);
            }
        }

        if (buttonFindID != null) {
            buttonFindID.SetActive (
                GameCenter.IsNowBranch (BranchIdentifier.EvroTix)
                && GameCenter.IsNowFork(ForkIdentifier.OriginalVersion)
                    && !GameCenter.IsTombRaider
            );
        }

        if (buttonExchange != null) {
            buttonExchange.SetActive (lobbySetting.isShowingItemExchange);
        }

        // 电竞入口
        if(buttonPVP != null){
            // The PVP button uses the mini-game flag and is also hidden when IsTombRaider is set.
            buttonPVP.SetActive(!GameCenter.IsTombRaider && lobbySetting.isShowingMiniGame);
        }

        // 兑换区入口
        if (miniGame != null) {
            // The exchange-area entry is also hidden whenever the lobby layout is in use.
            miniGame.SetActive (
                lobbySetting.isShowingMiniGame
                && !GameCenter.IsUsingLobbyLayout);
        }

        if (bagBoxBottomLabel != null) {
            bagBoxBottomLabel.gameObject.SetActive (true);
            bagBoxBottomLabel.text = lobbySetting.bagBoxBottomText;
        }

        if (buttonBindPhone != null) {
            buttonBindPhone.SetActive (lobbySetting.isShowingBindPhone);
        }

        if (buttonWeChat != null) {
            buttonWeChat.SetActive (lobbySetting.isShowingBindWeChat);
        }

        // Grids are enabled only after every child's active state is final.
        foreach (var grid in grids) {
            grid.enabled = true;
        }
	}

    /// <summary>
    /// Enables every grid in grids, the same as ResetAllGrid.
    /// </summary>
    public void SetEventBoxActive(bool active) {
        foreach (var grid in grids) {
            grid.enabled = true;
        }
    }

    public void ResetAllGrid() {
        foreach (var grid in grids) {
            grid.enabled = true;
        }
    }
    
	void Update () {
	
	}
}
