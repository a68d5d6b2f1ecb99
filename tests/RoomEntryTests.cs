using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoomEntryTests : GameTest
{
    /// <summary>A room button of the lobby's scene list.</summary>
    UIDefaultScene RoomButton(UILobby lobby, SceneDetailType type)
    {
        UIDefaultScene room = Make<UIDefaultScene>(lobby.sceneParent, setup: s => s.type = type);
        Frames(2);
        return room;
    }

    [Fact]
    public void ChoosingARoomTakesTheUserIntoIt()
    {
        UIDefaultScene room = RoomButton(LoginAsGuest(), SceneDetailType.PVENewbie);
        Assert.Equal("1", room.needGunValueLabel.text);
        Assert.Equal("0", room.peopleNumLabel.text);
        room.SendMessage("OnClick");
        Reach(() => SceneManager.GetActiveScene().name == "Game");
        Assert.Equal(SceneDetailType.PVENewbie, GameCenter.NowSceneInfo.type);
        Assert.Same(GameCenter.NowUser, GameCenter.ShipUserList[GameCenter.ShipNowUserIndex]);
    }

    [Fact]
    public void RoomAboveTheGunValueIsLockedAndRefused()
    {
        UILobby lobby = LoginAsGuest();
        UIDefaultScene middle = RoomButton(lobby, SceneDetailType.PVEMiddle);
        Assert.Equal(Color.black, middle.sceneSp.color);
        middle.SendMessage("OnClick");
        // The pro room's own button has no lock: the gun value is checked on the way in.
        lobby.GotoScenePro();
        Assert.Equal("Your gun value is too low for this room.", GameCenter.ALERT.alertLabel.text);
        Frames(30);
        Assert.True(GameCenter.IsState(SystemStatus.Lobby) && GameCenter.IsState(SystemLobbyStatus.InLobby));
    }

    [Fact]
    public void RoomRefusedByTheServerLeadsBackToTheLobbyWithItsReason()
    {
        UILobby lobby = LoginAsGuest();
        // The server has the last word: here it knows a lower gun value than the client shows.
        GameCenter.NowUser.maxGunValue = 100;
        RoomButton(lobby, SceneDetailType.PVEMiddle).SendMessage("OnClick");
        Reach(() => GameCenter.IntoShipErrorDesc != null || GameCenter.intoShipReady);
        Assert.False(GameCenter.intoShipReady);
        LobbyScene();
        Assert.Equal("炮值不在本房间范围内", GameCenter.ALERT.alertLabel.text);
        Assert.Null(GameCenter.IntoShipErrorDesc);
    }

    [Theory]
    [InlineData(SceneDetailType.PVENewbie, true)]
    [InlineData(SceneDetailType.PVEPro, false)]
    public void CheckedRoomEntryAsksTheServerFirst(SceneDetailType type, bool enters)
    {
        UILobby lobby = LoginAsGuest();
        GameCenter.NowBranchSetting.systemSetting.intoShipNeedCheck = true;
        GameCenter.GotoGameScene(type);
        if (enters)
        {
            Reach(() => SceneManager.GetActiveScene().name == "Game");
            return;
        }
        Reach(() => GameCenter.ALERT.alertLabel.text == "炮值不在本房间范围内");
        // One check per 25 s: a second tap sends nothing.
        GameCenter.GotoGameScene(type);
        Assert.Contains("Not Send Message: INTOSHIPCHECK", Log.ToString());
        Assert.True(GameCenter.IsState(SystemStatus.Lobby));
    }
}
