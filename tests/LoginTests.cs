using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void GuestLoginReachesLobby()
    {
        UILobby lobby = LoginAsGuest();
        Assert.Equal(GameCenter.NowUser.userNickname, lobby.userNameLabel.text);
    }
}
