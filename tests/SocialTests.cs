/*
 * Checks charm gifts on the friend panel, the world chat and speaker, and the coin and expense
 * rank boards against the running server after a guest login. LookUpFriend opens the friend
 * window's add view on its first call, searches by puid and returns the panel that the look button
 * fills; SetSecondPass sets the second password that the gift send later asks for. Peer instances
 * are the other players whose names, charm, coins or speaker messages the tests expect to see.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
    /// <summary>The friend panel opened on a user found by puid in the friend window, as the find view's look button does.</summary>
    UIFriendInfoControl LookUpFriend(string puid)
    {
        // The cast requires the lobby scene to be active.
        LobbyWindowControl window = (LobbyWindowControl)GameCenter.WINDOW;
        WindowFriend friends = window.windowFriend;
        // The panel is rebuilt and the add view opened only when the view is not already
        // AddFriend, so a second lookup in the same test reuses them.
        if (friends.type != FriendViewType.AddFriend)
        {
            // The scene's panel has a gift slot for each gift the server lists.
            UnityEngine.Object.Destroy(friends.friendInfoControl.gameObject);
            // Take keeps the first gift slots, one per gift in NowCharmGiftList.
            friends.friendInfoControl = Make<UIFriendInfoControl>(window.holder.transform, setup: c => c.items = c.items.Take(GameCenter.NowCharmGiftList.Length).ToArray());
            window.openWindowFriend();
            Reach(() => friends.nowFriendInfos != null);
            friends.toggleAdd.value = true;
            friends.ShowAdd();
        }
        // Clearing the found id makes the Reach below wait for this search's answer rather than
        // match an earlier one.
        friends.findFriendItem.idLable.text = string.Empty;
        friends.idInputLable.value = puid;
        friends.FindUser();
        Reach(() => friends.findFriendItem.idLable.text == puid);
        friends.findFriendItem.OnUserLookFriend();
        return friends.friendInfoControl;
    }

    /// <summary>Sets the second password on the friend panel, as its change-password view does.</summary>
    void SetSecondPass(UIFriendInfoControl panel, string pass)
    {
        panel.ShowChangePass();
        panel.passwordInput.value = panel.passwordInputRepeat.value = pass;
        panel.OnUserChangeSecondPass();
        Reach(() => GameCenter.NowUser.secondPwdState);
    }

    [Fact]
    public void CharmGiftToAFriend()
    {
        LoginAsGuest();
        using Peer friend = new Peer(Server, "friend");
        UIFriendInfoControl panel = LookUpFriend(friend.Puid);
        // The panel shows the name the peer's own get_user_info reports, and a charm of 0 before
        // any gift.
        Assert.Equal((string)friend.Ask("get_user_info")["name"], panel.nameLabel.text);
        Assert.Equal("0", panel.charmLabel.text);
        Assert.Equal("香水", panel.items[1].titleLabel.text);
        SetSecondPass(panel, "secret1");
        panel.GiftItmOnClick(panel.items[1].gameObject);
        panel.AddCount();
        Assert.True(panel.buttonGive.isEnabled);
        panel.bankPassInput.value = "secret1";
        panel.OnUserGiveCharmGift();
        Reach(() => Alert == "赠送成功");
        // The gift costs the guest's whole coin balance, and the friend's charm reads 10 on a
        // fresh lookup.
        Reach(() => GameCenter.NowUser.coin == 0);
        Assert.Equal("10", LookUpFriend(friend.Puid).charmLabel.text);
    }

    [Fact]
    public void CharmGiftNeedsTheSecondPasswordAndTheCoins()
    {
        LoginAsGuest();
        using Peer friend = new Peer(Server, "friend");
        UIFriendInfoControl panel = LookUpFriend(friend.Puid);
        SetSecondPass(panel, "secret1");
        panel.GiftItmOnClick(panel.items[0].gameObject);
        // Adding ten to the count gives 11 and disables the give button; one fewer enables it
        // again.
        panel.AddCount10();
        Assert.Equal("11", panel.giveCountInput.value);
        Assert.False(panel.buttonGive.isEnabled);
        panel.MinusCount();
        Assert.True(panel.buttonGive.isEnabled);
        panel.bankPassInput.value = "secret2";
        panel.OnUserGiveCharmGift();
        Reach(() => Alert == "二级密码错误");
        // Ten frames let a wrongly applied gift show up before checking that the coins are still
        // 10000 and the charm is still 0.
        Frames(10);
        Assert.Equal(10000, GameCenter.NowUser.coin);
        Assert.Equal("0", LookUpFriend(friend.Puid).charmLabel.text);
    }

    [Fact]
    public void WorldChatFromARoom()
    {
        LoginAsGuest();
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        GameWindowControl window = GameScene().gameWindowControl;
        window.openWindowChat();
        WindowChat chat = window.windowChat;
        // Turning the channel toggle off and applying it selects the world channel.
        chat.channelTog.value = false;
        chat.SwitchChannelChange();
        chat.chatInputLabel.value = "大家好";
        chat.onUserChat();
        // The chat window closes as soon as the message is sent.
        Assert.False(chat.gameObject.activeSelf);
        Reach(() => Alert == GameCenter.DD.GetText("S_WorldSpeakerFinish"));
        // The server says it to all who are on, the speaker too.
        Reach(() => window.worldMessage.PlayerTitleLabel.text == "大家好");
    }

    [Fact]
    public void OthersWorldSpeakerShowsInTheLobby()
    {
        LoginAsGuest();
        using Peer fan = new Peer(Server, "fan");
        // The peer's speaker reply has status "0", and the guest's lobby banner then shows its
        // message.
        Assert.Equal("0", (string)fan.Ask("laba", "content", "欢迎")["status"]);
        Reach(() => GameCenter.WINDOW.worldMessage.PlayerTitleLabel.text == "欢迎");
        Assert.True(GameCenter.WINDOW.worldMessage.PlayerHolder.activeSelf);
    }

    /// <summary>The send is the GameCenter call the chat window's world channel makes.</summary>
    [Fact]
    public void WorldSpeakerNeedsDiamonds()
    {
        UILobby lobby = LoginAsGuest();
        // Ten speaker uses drain the guest's diamonds to 0; the eleventh is refused with the
        // low-diamond text and a Buy button.
        for (int i = 0; i < 10; i++)
            GameCenter.onUserUseWorldSpeaker("第" + i + "声");
        Reach(() => lobby.diamondLabel.text == "0");
        GameCenter.onUserUseWorldSpeaker("再来一声");
        Reach(() => Alert == GameCenter.DD.GetErrorText(ErrorDefine.WORLD_SPEAKER_LESS_DIAMOND));
        Assert.Equal(GameCenter.DD.GetText("B_Buy"), GameCenter.ALERT.buttonActionLabel.text);
        Assert.Equal(0, GameCenter.NowUser.diamond);
    }

    [Fact]
    public void RankBoardsListTheUsers()
    {
        LoginAsGuest();
        using Peer rich = new Peer(Server, "rich");
        // Taking mail 1 raises the peer's coins to the 15000 that the board shows for it.
        rich.Ask("mail_get", "mail_id", "1");
        string richName = (string)rich.Ask("get_user_info")["name"];
        LobbyWindowControl window = (LobbyWindowControl)GameCenter.WINDOW;
        WindowRank rank = window.windowRank;
        window.openWindowRank();
        Reach(() => rank.selfTorpedoItem.nameLabel.text == GameCenter.NowUser.userNickname);
        rank.toggleCoin.value = true;
        rank.ClickCoinBox();
        // The peer ranks first and the guest second, the third row is hidden, and the guest's own
        // row shows its rank sprite and its 10000 coins.
        Reach(() => rank.coinItems[0].nameLabel.text == richName);
        Assert.Equal("15000", rank.coinItems[0].valueLabel.text);
        Assert.Equal(GameCenter.NowUser.userNickname, rank.coinItems[1].nameLabel.text);
        Assert.False(rank.coinItems[2].gameObject.activeSelf);
        Assert.Equal("PVPranking2", rank.selfCoinItem.rankSp.spriteName);
        Assert.Equal("10000", rank.selfCoinItem.valueLabel.text);
    }

    [Fact]
    public void RankBoardSeenWithinTheProtectTimeComesFromTheCache()
    {
        LoginAsGuest();
        LobbyWindowControl window = (LobbyWindowControl)GameCenter.WINDOW;
        WindowRank rank = window.windowRank;
        window.openWindowRank();
        rank.toggleCoin.value = true;
        rank.ClickCoinBox();
        Reach(() => rank.selfCoinItem.valueLabel.text == "10000");
        // Coins change on the server, but within MessageProtectTimeInSecond the board is shown again as it was.
        GameCenter.onUserGetMailItem(GameCenter.GetUserMailList()[0].id);
        Reach(() => GameCenter.NowUser.coin == 15000);
        rank.toggleTorpedo.value = true;
        rank.ClickTorpedoBox();
        rank.toggleCoin.value = true;
        // Clearing the label shows that ClickCoinBox refills it at once with the old 10000 instead
        // of the new balance.
        rank.selfCoinItem.valueLabel.text = string.Empty;
        rank.ClickCoinBox();
        Assert.Equal("10000", rank.selfCoinItem.valueLabel.text);
    }

    [Fact]
    public void ExpenseRankShowsDayAndWeek()
    {
        LoginAsGuest();
        WindowEvent events = EventWindow();
        ((LobbyWindowControl)GameCenter.WINDOW).openWindowEvent(EventViewType.ExpendRank);
        UIExpendRankControl rank = events.expendRankControl;
        // Both the day and the week answers must be in and the loading cover gone before the rows
        // are read.
        Reach(() => rank.dayResult && rank.weekResult && !GameCenter.WINDOW.IsOnLoading());
        Assert.Equal(GameCenter.NowUser.userNickname, rank.selfItem.nameLabel.text);
        Assert.Equal(GameCenter.NowUser.userNickname, rank.items[0].nameLabel.text);
        // Only the guest is listed, so the second row is hidden.
        Assert.False(rank.items[1].gameObject.activeSelf);
        rank.weekTog.value = true;
        // Switching to the week board sets the rank type to Week, and the guest's own row shows
        // its puid.
        rank.UpdateWeekExpendRank();
        Assert.Equal(ExpendRankType.Week, rank.rankType);
        Assert.Equal(GameCenter.NowUser.puid, rank.selfItem.idLabel.text);
    }
}
