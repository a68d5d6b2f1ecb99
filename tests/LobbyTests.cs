using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LobbyTests : GameTest
{
    [Fact]
    public void EnteringLobbyStartsItsTimersAndShowsTheUser()
    {
        UILobby lobby = LoginAsGuest();
        // Room counts, the jackpot and the VIP rules come back from the timers and the entry itself.
        Reach(() => GameCenter.RoomCountListNew.Length > 0 && GameCenter.jackPotItem.count == 1 && GameCenter.VIPStorageInfo.docVersion == 1);
        Assert.True(GameCenter.userItemInited);
        foreach (string timer in new[] { "checkRoomCount", "checkUserNotify", "checkUserItem", "getPrizePool", "checkOrderList", "socketKeepAlive" })
            Assert.True(GameCenter.TIMER.IsInvoking(timer), timer);
        Assert.Equal("TORPEDO_3", GameCenter.jackPotItem.id);
        Assert.Equal("10000", lobby.coinLabel.text);
        Assert.Equal("20", lobby.diamondLabel.text);
        Assert.Equal(GameCenter.NowUser.userNickname, lobby.userNameLabel.text);
    }

    [Fact]
    public void LobbyLayoutButtonsActByTheirItemType()
    {
        UILobby lobby = LoginAsGuest();
        UILobbyLayoutControl layout = Make<UILobbyLayoutControl>(lobby.transform, setup: l =>
        {
            foreach (UITexture button in new[] { l.buttonTextureCenter, l.buttonTextureLeft, l.buttonTextureRight }) button.gameObject.AddComponent<UIButton>();
        });
        lobby.sceneControl.classicHolder.SetActive(false); // a pop-up, hidden in the prefab
        // This package (channel 508) has no layout and nothing sends one: the buttons do nothing.
        Frames(2);
        Assert.Null(GameCenter.lobbyLayoutSet);
        layout.buttonCenterClick();
        Assert.False(lobby.sceneControl.classicHolder.activeSelf);

        // A layout in the format of GameConstant's defaults (what would send one is not in the tree): classic rooms
        // in the centre, a web event left, a small game right.
        string page = Server.Web + "event";
        GameCenter.lobbyLayoutSet = new LobbyLayoutSet(JsonUtility.FromJson<LobbyLayoutItemList>("{\"list\":["
            + "{\"action\":3,\"gameType\":-1,\"isMain\":1,\"position\":0,\"image\":\"" + page + "\"},"
            + "{\"action\":8,\"gameType\":-1,\"isMain\":1,\"position\":1,\"gameAddress\":\"" + page + "\",\"image\":\"" + page + "\"},"
            + "{\"action\":6,\"gameType\":5,\"isMain\":1,\"position\":2,\"image\":\"" + page + "\"}]}").list) { isSet = true };
        Frames(2);
        Assert.True(layout.buttonTextureRight.GetComponent<UIButton>().isEnabled);
        layout.buttonCenterClick();
        Assert.True(lobby.sceneControl.classicHolder.activeSelf);
        layout.buttonLeftClick();
        Reach(() => Log.ToString().Contains("OpenGameView(" + page + "?type="));
        Assert.True(GameCenter.IsOnBackStageAction);
        layout.buttonRightClick();
        Reach(() => SceneManager.GetActiveScene().name == "MiniGames" && GameCenter.IsState(SystemStatus.SmallGame));
        Assert.Equal(5, GameCenter.NowSmallGameType);
    }

    [Fact]
    public void LosingTheServerGoesBackToLoginWithTheAlert()
    {
        LoginAsGuest();
        Server.Stop();
        // The socket's end is seen within the 101-frame offline check.
        Reach(() => GameCenter.IsOnStateOffline, 5);
        Assert.Equal("Connection lost. Please log in again.", GameCenter.ALERT.alertLabel.text);
        // A dropped link (no connect timeout) puts its host on the black list; where it dropped is kept for the next login.
        Assert.Equal(new[] { "127.0.0.1" }, GameCenter.GameServerBlackList);
        Assert.Equal(SystemSceneType.Lobby, GameCenter.SystemConnectionStatus.offlineState);
        GameCenter.ALERT.OnAction();
        LoginScene();
        Assert.False(GameCenter.IsOnStateOffline);
        Assert.False(GameCenter.POST.GetNetStatus());
        foreach (string timer in new[] { "socketKeepAlive", "getPrizePool", "checkUserItem", "checkOrderList" })
            Assert.False(GameCenter.TIMER.IsInvoking(timer), timer);
        Assert.Empty(GameCenter.GameServerBlackList);
    }

    [Fact]
    public void ComingBackFromTheBackgroundRestartsTheSmallGame()
    {
        LoginAsGuest();
        ((LobbyWindowControl)GameCenter.WINDOW).windowMiniGame.gotoGame(5);
        Reach(() => SceneManager.GetActiveScene().name == "MiniGames");
        SmallGameControl control = Make<SmallGameControl>(UIRootWithCamera());
        Frames(1);
        Transform game = control.transform.Find("games2(Clone)");
        Assert.NotNull(game);
        GameCenter.POST.SendMessage("OnApplicationPause", true);
        Frames(10);
        Assert.True(game != null);
        GameCenter.POST.SendMessage("OnApplicationPause", false);
        Assert.True(game == null);
        Assert.NotNull(control.transform.Find("games2(Clone)"));
        Assert.True(GameCenter.POST.GetNetStatus());
    }
}
