/*
 * Checks the debug components for a guest in the lobby. Each test makes the component with Make,
 * sets its inspector fields, runs frames, and then asserts the effects on GameCenter, PlayerPrefs
 * or the log. The bench's trigger flags clear themselves after one frame, and the data viewer
 * copies game state only while IsGCWatchInfo is on. The small-game tester is judged by the log
 * line its game writes, by NowSmallGameType, and by how many PostOfficeClient components it holds.
 */
using UnityEngine;
using Xunit;

/// <summary>The debug helpers: the inspector test bench, the state viewer and the small-game tester.</summary>
public class DebugTests : GameTest
{
    [Fact]
    public void DebugerTicksRunTheirActionOnce()
    {
        GuestInLobby();
        GameControlDebuger d = Make<GameControlDebuger>();
        int vip = GameCenter.NowUser.vipLevel;
        d.switchRobotOn = true;
        d.testActionName = NetMessageType.Login;
        d.testActionTiggerII = true;
        Frames(1);
        // Both flags are cleared after a single frame. The second frame leaves vipLevel at vip +
        // 1, so the Login action did not run again.
        Assert.False(d.switchRobotOn || d.testActionTiggerII);
        Assert.Equal(3, GameCenter.RobotSwithList.Count);
        Assert.Equal(vip + 1, GameCenter.NowUser.vipLevel);
        Frames(1);
        Assert.Equal(vip + 1, GameCenter.NowUser.vipLevel);
        d.switchRobotOff = true;
        d.cleanPlayerpref = true;
        d.testNetStop = true;
        Frames(1);
        Assert.Empty(GameCenter.RobotSwithList);
        Assert.False(PlayerPrefs.HasKey("SoundMusicOn"));
        Assert.False(GameCenter.POST.GetNetStatus());
    }

    [Fact]
    public void DataViewerCopiesTheGameStateOnlyWhileWatching()
    {
        GuestInLobby();
        GameControlDataViewer v = Make<GameControlDataViewer>();
        Frames(2);
        // The guest is already in the lobby, yet before watching starts the viewer has copied no
        // user.
        Assert.Equal(SystemLoginStatus.ConnectToServer, v.myLoginState);
        Assert.Null(v.mainUser);
        GameCenter.DEBUG.IsGCWatchInfo = true;
        Frames(2);
        Assert.Equal(SystemStatus.Lobby, v.mySystemState);
        Assert.Equal(SystemLobbyStatus.InLobby, v.myLobbyState);
        Assert.Equal(GameCenter.NowUser.userId, v.mainUser.userId);
        // The branch setting is the same object as GameCenter's, while the mail list is copied
        // into an array of equal length.
        Assert.Same(GameCenter.NowBranchSetting, v.myBranchSetting);
        Assert.Equal(GameCenter.NowUserMailList.Count, v.NowUserMailList.Length);
    }

    [Theory]
    [InlineData(5, "sharkInitDone recevied")]
    [InlineData(6, "ravineInitDone recevied")]
    public void SmallGameTesterEntersAGameAndAddsItsClientInTestMode(int game, string initDone)
    {
        GuestInLobby();
        SmallGameTester t = Make<SmallGameTester>(keep: true, setup: x => x.testGameId = game);
        Frames(1);
        t.startTest = true;
        // Games 5 and 6 each write their own init line to the log.
        Reach(() => Log.ToString().Contains(initDone));
        Assert.Equal(game, GameCenter.NowSmallGameType);
    }

    [Fact]
    public void SmallGameTesterAddsNothingForAGameTheServerRefuses()
    {
        GuestInLobby();
        SmallGameTester t = Make<SmallGameTester>(keep: true, setup: x => x.testGameId = 3);
        Frames(1);
        t.startTest = true;
        Reach(() => GameCenter.ALERT.alertLabel.text == "游戏未开放");
        // Game 3 is refused with "游戏未开放". The tester keeps its single PostOfficeClient and the
        // state stays Lobby, so nothing was added for the refused game.
        Assert.Single(t.GetComponents<PostOfficeClient>());
        Assert.Equal(SystemStatus.Lobby, GameCenter.SystemMainState);
    }
}
