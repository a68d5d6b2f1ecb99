using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoomEntryTests : GameTest
{
    static GameVariable.BatteryControl SeatOf(string nick)
    {
        int seat = Array.FindIndex(GameCenter.ShipUserList, u => u != null && u.userNickname == nick);
        return seat < 0 ? null : (GameVariable.BatteryControl)GameCenter.BatteryAll[seat];
    }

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

    [Fact]
    public void InARoomOtherPlayersComeAndGo()
    {
        LoginAsGuest();
        using Peer early = new Peer(Server, "early"), late = new Peer(Server, "late");
        early.Ask("into_ship", "room_type", "1");
        Frames(30);
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        GameScene();
        // Who sat before us is told with our own seat and shown once the room is set up.
        Assert.Equal(early.Nick, SeatOf(early.Nick).nameLabel.text);
        Assert.True(SeatOf(early.Nick).userHolder.activeSelf);
        late.Ask("into_ship", "room_type", "1");
        Reach(() => SeatOf(late.Nick) != null && SeatOf(late.Nick).nameLabel.text == late.Nick);
        GameVariable.BatteryControl seat = SeatOf(early.Nick);
        early.Ask("left_ship");
        Reach(() => SeatOf(early.Nick) == null);
        Assert.True(seat.waitJoin.activeSelf && !seat.userHolder.activeSelf);
        Assert.Same(GameCenter.NowUser, GameCenter.ShipUserList[GameCenter.ShipNowUserIndex]);
    }

    [Fact]
    public void LeavingARoomGoesBackToTheLobby()
    {
        LoginAsGuest();
        using Peer stays = new Peer(Server, "stays");
        stays.Ask("into_ship", "room_type", "1");
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        GameScene().GotoLobby();
        UILobby lobby = LobbyScene();
        // Back in the lobby the room counts are asked again: only the one who stayed is in the room now.
        UIDefaultScene room = RoomButton(lobby, SceneDetailType.PVENewbie);
        Reach(() => room.peopleNumLabel.text == "1");
        Assert.True(GameCenter.TIMER.IsInvoking("checkRoomCount"));
        Assert.True(GameCenter.POST.GetNetStatus());
    }

    [Fact]
    public void DroppedInARoomTheNextLoginGoesBackToIt()
    {
        LoginAsGuest();
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        GameScene();
        Server.Stop();
        Reach(() => GameCenter.IsOnStateOffline, 5);
        Assert.Equal("Connection lost. Please log in again.", GameCenter.ALERT.alertLabel.text);
        // The server comes back; the user confirms and logs in again.
        Server = GameServer.Server.Start(Server.HttpPort, Server.TcpPort);
        GameCenter.ALERT.OnAction();
        LoginScene().RandomLogin();
        GameScene();
        Assert.Equal(SceneDetailType.PVENewbie, GameCenter.NowSceneInfo.type);
        Assert.False(GameCenter.SystemConnectionStatus.isOnOffline);
    }

    [Fact]
    public void MasterRoomLogsInAgainAndBackWhenRefused()
    {
        UILobby lobby = LoginAsGuest();
        GameCenter.NowUser.maxGunValue = 1000;
        lobby.GotoSceneMaster1();
        // The master room is on a server of its own: the client logs in there with the pass the first login
        // gave, and on a refusal logs in back again, all by itself.
        Reach(() => SceneManager.GetActiveScene().name == "Login");
        LobbyScene();
        Assert.Equal("炮值不在本房间范围内", GameCenter.ALERT.alertLabel.text);
        Assert.False(GameCenter.IsUserMasterLogin);
    }
}
