using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    [Fact]
    public void ANewUserIsGuidedThenGetsTheGift()
    {
        // The account marked as a user to guide, as the debugger's "new user" switch does (task flag 4).
        using (Peer me = new Peer(Server, SystemInfo.deviceUniqueIdentifier)) Assert.Equal("0", (string)me.Ask("newtask", "seq", "4")["status"]);
        Boot();
        LoginScene().RandomLogin();
        UILobby lobby = LobbyScene(SystemLobbyStatus.Tutorial);
        Reach(() => lobby.newGuideHolder.activeSelf);
        Assert.Equal(SystemLobbyStatus.Tutorial, GameCenter.SystemLobbyState);

        lobby.SkipGuide();
        Reach(() => lobby == null);
        lobby = LobbyScene(SystemLobbyStatus.Tutorial);
        Reach(() => lobby.GiftBox.activeSelf);
        lobby.ShowGift();
        Assert.False(lobby.GiftBox.activeSelf);
        Reach(() => GameCenter.SystemLobbyState == SystemLobbyStatus.InLobby);
        Assert.True(GameCenter.IsNowUserGetTutorialGift);
        // Done: the server keeps the tutorial flag, so the next login goes straight to the lobby.
        using (Peer again = new Peer(Server, SystemInfo.deviceUniqueIdentifier))
            Assert.Equal('1', ((string)again.Ask("get_user_info")["new_task"])[4]);
    }
}
