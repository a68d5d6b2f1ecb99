using Xunit;

public class TutorialTests : GameTest
{
    // A new user is guided; the guide shows nothing of the gift, which the account holds once it is taken.
    [Fact]
    public void ANewUserIsGuidedThenGetsTheGift()
    {
        Boot();
        LoginScene().RandomLogin();
        UILobby lobby = LobbyScene(SystemLobbyStatus.Tutorial);
        Reach(() => lobby.newGuideHolder.activeSelf);
        Assert.Equal(new[] { "0", "0" }, new[] { lobby.coinLabel.text, lobby.diamondLabel.text });

        lobby.SkipGuide();
        Reach(() => lobby == null);
        lobby = LobbyScene(SystemLobbyStatus.Tutorial);
        Reach(() => lobby.GiftBox.activeSelf);
        lobby.ShowGift();
        Assert.False(lobby.GiftBox.activeSelf);
        // The player taps the reward pop-up away; its close hands out the gift.
        GameCenter.WINDOW.getItemControl.blackholder.SendMessage("OnClick");
        Reach(() => GameCenter.SystemLobbyState == SystemLobbyStatus.InLobby);
        Assert.True(GameCenter.IsNowUserGetTutorialGift);
        Assert.Equal(new[] { Me.Bullet.ToString(), Me.Diamond.ToString() }, new[] { lobby.coinLabel.text, lobby.diamondLabel.text });
        // Done: the server keeps the tutorial flag, so the next login goes straight to the lobby.
        Assert.Equal('1', Me.NewTask[4]);

        // The gift is handed out once: a purse change after the close still shows once the pop-up's own timer has passed.
        SetCoins(Me.Bullet + 500);
        Until(() => false, 3);
        Assert.Equal(new[] { Me.Bullet.ToString(), Me.Diamond.ToString() }, new[] { lobby.coinLabel.text, lobby.diamondLabel.text });
    }
}
