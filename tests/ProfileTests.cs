using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
    [Fact]
    public void ProfileNamePasswordsAndPhone()
    {
        LoginAsGuest();
        LobbyWindowControl w = LobbyWindows();
        w.openWindowBag();
        Frames(1);
        WindowBag bag = w.windowBag;

        bag.openChangeName();
        bag.nameInputLabel.value = "Captain";
        bag.OnChangeUserName();
        Reach(() => GameCenter.NowUser.userNickname == "Captain");

        // A guest has no login password to change.
        bag.changePassHolder.SetActive(false);
        bag.OpenChangePass();
        Assert.False(bag.changePassHolder.activeSelf);
        Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.VISITOR_CAN_NOT_MODIFY_PASSWORD), Alert);
        GameCenter.ALERT.closeAlertBox();

        // The second password: set (none yet, any old one passes), then a change with a wrong old one is refused.
        bag.OpenChangeSecondPass();
        Assert.True(bag.changePassHolder.activeSelf);
        SecondPass(bag, "000000", "654321");
        Reach(() => Alert == "二级密码修改成功");
        GameCenter.ALERT.closeAlertBox();
        SecondPass(bag, "111111", "222222");
        Reach(() => Alert == "原二级密码错误");
        GameCenter.ALERT.closeAlertBox();

        // Phone: a wrong code is refused, the right one binds.
        bag.openBindPhone();
        Reach(() => bag.notBindHolder.activeSelf);
        bag.bindPhoneInput.value = "13800001111";
        bag.OnEvroTixUserSendPhoneCodeForBindingPhone();
        Reach(() => Server.PhoneCode("13800001111") != null);
        // While the resend countdown runs, editing the number does not offer the send button again.
        Reach(() => bag.bindPhoneCodeLabel.text == "299秒");
        bag.CorrectInput();
        Assert.False(bag.buttonSendCode.isEnabled);
        bag.bindPhoneCaptchaInput.value = "000000" == Server.PhoneCode("13800001111") ? "111111" : "000000";
        bag.OnEvroTixUserBindPhone();
        Reach(() => Alert == "验证码错误" && bag.bindPhoneCaptchaInput.value == "");
        bag.bindPhoneCaptchaInput.value = Server.PhoneCode("13800001111");
        bag.OnEvroTixUserBindPhone();
        Reach(() => bag.isBindHolder.activeSelf);
        Assert.Equal("*******1111", bag.bindPhoneNumberLabel.text);
    }

    static void SecondPass(WindowBag bag, string old, string now)
    {
        bag.oldPassInput.value = old;
        bag.newPassInput.value = bag.newPassRepInput.value = now;
        bag.ChangePass();
    }
}
