/*
 * Drives the bank panel as a guest, from the lobby through the Bank scene and back. Each test logs
 * in, then calls OpenBankWithPass, which dismisses the guest's second-password prompt, sets that
 * password through the panel and waits until the panel shows 10000 coins on hand. The test then
 * fills the panel's input fields, calls its handlers, and checks the labels, the alert text,
 * NowUser and the window's loading flag. BankScene builds the UI the panel needs (window control,
 * alert box, bank panel), but only once both the scene name and GameCenter's state say Bank. The
 * tests cover deposits and withdrawals, refusals, the panel's own input checks, the cool-down
 * after leaving, and the charm dial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BankTests : GameTest
{
    /// <summary>What the Bank scene holds; returns its panel, which joins the bank on Start.</summary>
    UIBank BankScene()
    {
        Reach(() => SceneManager.GetActiveScene().name == "Bank" && GameCenter.IsState(SystemStatus.Bank));
        Transform ui = UIRootWithCamera();
        Make<WindowControl>(ui);
        Make<AlertBox>(ui);
        return Make<UIBank>(ui);
    }

    /// <summary>From the lobby into the bank, where a guest must first set the second password.</summary>
    UIBank OpenBankWithPass(string pass)
    {
        GameCenter.UILOBBY.OnUserJoinBank();
        UIBank bank = BankScene();
        // The prompt has to be dismissed with OnAction before the fields are filled. Both password
        // fields get the same value so that the repeat check passes.
        Reach(() => Alert == GameCenter.DD.GetText("S_BankSameSecondPass"));
        GameCenter.ALERT.OnAction();
        bank.passwordInput.value = bank.passwordInputRepeat.value = pass;
        bank.OnUserChangeSecondPass();
        Reach(() => Alert == "二级密码设置成功");
        Assert.True(GameCenter.NowUser.secondPwdState);
        GameCenter.ALERT.OnAction();
        // 10000 is the starting coin every test's numbers build on. For example, depositing 4000
        // leaves 6000 on hand.
        Reach(() => bank.coinLabel.text == "10000");
        return bank;
    }

    [Fact]
    public void DepositAndWithdrawThenBackToLobby()
    {
        LoginAsGuest();
        UIBank bank = OpenBankWithPass("secret1");
        bank.depositCoinInput.value = "4000";
        bank.OnUserBankDeposit();
        // 10000 on hand minus the 4000 deposited gives 4000 in the bank and 6000 on hand. The
        // alert reports success.
        Reach(() => bank.bankCoinLabel.text == "4000");
        Assert.Equal("6000", bank.coinLabel.text);
        Assert.Equal("存入成功", Alert);
        bank.withdrawalCoinInput.value = "1000";
        bank.withdrawalSecondPassInput.value = "secret1";
        bank.OnUserBankDraw();
        // Withdrawing 1000 of the 4000 leaves 3000 in the bank and returns it to the hand: 6000 +
        // 1000 = 7000, which the lobby shows after ExitBank.
        Reach(() => bank.bankCoinLabel.text == "3000");
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        bank.ExitBank();
        UILobby lobby = LobbyScene();
        Assert.Equal(7000, GameCenter.NowUser.coin);
        Assert.Equal("7000", lobby.coinLabel.text);
    }

    [Fact]
    public void WrongPasswordAndWrongAmountsAreRefused()
    {
        LoginAsGuest();
        UIBank bank = OpenBankWithPass("secret1");
        bank.depositCoinInput.value = "4000";
        bank.OnUserBankDeposit();
        Reach(() => bank.bankCoinLabel.text == "4000");
        // The first refusal is a wrong password. The second is 5000, which is more than the 4000
        // in the bank. In both cases the bank balance must stay 4000.
        foreach (var (coin, pass, refusal) in new[] { ("1000", "secret2", "二级密码错误"), ("5000", "secret1", "取出金额不正确") })
        {
            bank.withdrawalCoinInput.value = coin;
            bank.withdrawalSecondPassInput.value = pass;
            bank.OnUserBankDraw();
            Reach(() => Alert == refusal);
            Assert.Equal("4000", bank.bankCoinLabel.text);
        }
        // 6001 is one more than the 6000 on hand, so the deposit is refused and the coin is
        // unchanged.
        bank.depositCoinInput.value = "6001";
        bank.OnUserBankDeposit();
        Reach(() => Alert == "存入金额不正确");
        Assert.Equal("6000", bank.coinLabel.text);
        Assert.False(GameCenter.WINDOW.IsOnLoading());
        Assert.Equal(6000, GameCenter.NowUser.coin);
    }

    [Fact]
    public void PanelKeepsSmallAmountsAndShortPasswordsOut()
    {
        LoginAsGuest();
        UIBank bank = OpenBankWithPass("secret1");
        // A 999 deposit and a 5-character password keep both buttons off. 1000 and 6 characters
        // turn them on, so CorrectInput alone decides this, with no server call.
        bank.depositCoinInput.value = "999";
        bank.withdrawalCoinInput.value = "1000";
        bank.withdrawalSecondPassInput.value = "12345";
        bank.CorrectInput();
        Assert.False(bank.buttonDeposit.isEnabled);
        Assert.False(bank.buttonWithdrawal.isEnabled);
        bank.depositCoinInput.value = "1000";
        bank.withdrawalSecondPassInput.value = "123456";
        bank.CorrectInput();
        Assert.True(bank.buttonDeposit.isEnabled && bank.buttonWithdrawal.isEnabled);
        // These alerts are asserted right after the call, with no waiting. The length and repeat
        // checks therefore run on the client, and the length check comes before the repeat
        // comparison.
        bank.passwordInput.value = "abcde";
        bank.OnUserChangeSecondPass();
        Assert.Equal("信息错误，密码长度不足6位！", Alert);
        bank.passwordInput.value = "abcdef";
        bank.passwordInputRepeat.value = "abcdeg";
        bank.OnUserChangeSecondPass();
        Assert.Equal("信息错误，新密码输入不一致！", Alert);
    }

    [Fact]
    public void LeavingStartsTheCoolDown()
    {
        LoginAsGuest();
        OpenBankWithPass("secret1").ExitBank();
        UILobby lobby = LobbyScene();
        lobby.OnUserJoinBank();
        // Joining right after leaving is refused with the cool-down alert, and two frames later
        // the state is still Lobby.
        Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.BANK_ON_COOLDOWN), Alert);
        Frames(2);
        Assert.True(GameCenter.IsState(SystemStatus.Lobby));
        // The version list sets the cool-down to 3 s.
        Assert.True(Until(() => GameCenter.IsBankFinishCoolDown(), 4));
        lobby.OnUserJoinBank();
        // Once the cool-down has passed, the same call reaches the Bank scene again.
        BankScene();
    }

    [Fact]
    public void CharmDialSpendsCharmGiven()
    {
        LoginAsGuest();
        using Peer fan = new Peer(Server, "fan");
        fan.Ask("sec_pwd_modify", "pwd", "fanpass");
        Assert.Equal("0", (string)fan.Ask("charm_gift", "receive_puid", GameCenter.NowUser.puid, "gift_id", "3", "num", "1", "pwd", "fanpass")["status"]);
        UIBank bank = OpenBankWithPass("secret1");
        // That one gift shows up as 10 charm. Exchanging 5 on the dial leaves 5.
        Assert.Equal("10", bank.bankCharm.charmLabel.text);
        bank.bankCharm.exchangeCharmInput.value = "5";
        bank.bankCharm.passInput.value = "secret1";
        bank.bankCharm.CorrectInput();
        Assert.True(bank.bankCharm.buttonExchange.isEnabled);
        bank.bankCharm.onUserClickChramDail();
        Reach(() => bank.turnTable.holder.activeSelf && !GameCenter.WINDOW.IsOnLoading());
        // The wheel turns for 5 s before its prize shows; closing it asks the bank again.
        Frames(400);
        bank.turnTable.onFinished();
        Reach(() => bank.bankCharm.charmLabel.text == "5");
        Assert.Equal("1", bank.bankCharm.leftCountLabel.text);
        // The second password was not kept, so the field comes back empty.
        Assert.Equal(string.Empty, bank.bankCharm.passInput.value);
        Assert.False(bank.bankCharm.buttonExchange.isEnabled);
    }
}
