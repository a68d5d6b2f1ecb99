/*
 * Tests of the lobby's mini-game window and each mini-game's client against the in-process server,
 * with helpers to build each game's UI. Each test logs in as a guest, opens a game through
 * WindowMiniGame.gotoGame, and then calls SmallGame to build the MiniGames scene around that
 * game's prefab and return its client. It then drives bets or spins and waits for the client's
 * coins to agree with the server's record, Me.Bullet. Server state is only changed under
 * Server.Gate, and Me and SetCoins need a logged-in user.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SmallGameTests : GameTest
{
    [Fact]
    public void MiniGameWindowShowsTheServersGamesAndEntersOne()
    {
        LoginAsGuest();
        WindowMiniGame win = MiniGameWindow();
        // Waits one frame so the window has updated its buttons before they are read.
        Frames(1);
        // The buttons are numbered 1 to 10 by MiniGameWindow, so this list is the set of game
        // types the default server leaves open.
        Assert.Equal(new[] { 1, 4, 5, 6, 7 }, win.smallGames.Where(g => g.activeSelf).Select(g => g.GetComponent<UIMiniGameButton>().myGameType));
        Assert.True(win.grid.gameObject.activeSelf && !win.noGameHolder.activeSelf);
        win.gotoGame(1);
        // The slot is the game's index in the four-entry prefab array given to SmallGameControl:
        // type 1 uses slot 0, 4 uses 1, 5 uses 2, 7 uses 3, and 6 reuses 0.
        var slots = SmallGame<PostOfficeClientForSmallGameSlotMachines>(0);
        Reach(() => slots.isInit);
    }

    [Fact]
    public void MiniGameWindowWithNoOpenGameShowsItsNotice()
    {
        // This is set before login, so the client sees no open game from the start.
        Server.OpenSmallGames = new int[0];
        LoginAsGuest();
        WindowMiniGame win = MiniGameWindow();
        Frames(1);
        Assert.True(win.noGameHolder.activeSelf && !win.grid.gameObject.activeSelf);
        win.gotoGame(1);
        Reach(() => GameCenter.ALERT.alertLabel.text == "游戏未开放");
        // A refused entry leaves the client in the lobby scene.
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SlotMachinesBet()
    {
        LoginAsGuest();
        SetCoins(1000000);
        Make<WindowMiniGame>().gotoGame(1);
        var slots = SmallGame<PostOfficeClientForSmallGameSlotMachines>(0);
        Reach(() => slots.isInit && slots.isUserCanBet);
        slots.onUserBet("FISH_3", 1);
        // One chip on FISH_3 costs 20000: 1000000 - 20000 = 980000, and the same 20000 appears in
        // the position's tally.
        Reach(() => GameCenter.NowUser.coin == 1000000 - 20000);
        Assert.Equal(20000, slots.slotBetPostionList["FISH_3"]);
    }

    [Fact]
    public void LabaSpin()
    {
        LoginAsGuest();
        Make<WindowMiniGame>().gotoGame(4);
        var laba = SmallGame<PostOfficeClientForSmallGameLaba>(1, typeof(SmallGameSlotMachinesLaBaControl));
        Reach(() => laba.isNowMainActionAvialable && laba.nowUserCoin == 10000);
        laba.onUserAction();
        Reach(() => laba.nowMainActionType == SmallGameLabaActionType.Stop && laba.isNowMainActionAvialable);
        laba.onUserAction();
        Assert.Equal(Me.Bullet, laba.nowUserCoin);
        // A spin is 9 lines x 1000 = 9000, so from 10000 a spin that wins 0 leaves 1000; the win
        // is added on top.
        Assert.Equal(10000 - 9000 + laba.nowBetScore, laba.nowUserCoin);
        // The laba keeps the music stopped.
        SoundManager.getInstance().bgMusicSource.clip = new AudioClip();
        Frames(1);
        Assert.False(SoundManager.getInstance().bgMusicSource.isPlaying);
        // Auto turned on while idle spins at once; turned off while idle again, it bets no more.
        SetCoins(100000);
        // Auto is turned on only once the laba is idle (Start), so the toggle must start a spin at
        // once and move to Stop.
        Reach(() => laba.nowMainActionType == SmallGameLabaActionType.Start, 20);
        laba.onUserToggleAuto();
        Assert.Equal(SmallGameLabaActionType.Stop, laba.nowMainActionType);
        Reach(() => laba.nowMainActionType == SmallGameLabaActionType.Start, 20);
        long coins = Me.Bullet;
        laba.onUserToggleAuto();
        // The condition is never true, so this runs the whole wait, giving any unwanted auto spin
        // time to reach the server.
        Until(() => false, 2);
        Assert.Equal(coins, Me.Bullet);
        Assert.Equal(SmallGameLabaActionType.Start, laba.nowMainActionType);
    }

    [Fact]
    public void SharkBet()
    {
        LoginAsGuest();
        Make<WindowMiniGame>().gotoGame(5);
        var shark = SmallGame<PostOfficeClientForSmallGameShark>(2, typeof(SmallGameSlotMachinesJSYSControl));
        Reach(() => shark.nowState == SmallGameSharkStateType.BetState);
        shark.onUserChangeBetValue(2);
        shark.onUserChangeBetType("FQ_2");
        // In the shark game, chip index 2 is 10000, which takes all of a guest's 10000 coins down
        // to 0.
        Reach(() => shark.getNowUserBetCount("FQ_2") == 10000 && GameCenter.NowUser.coin == 0);
        // The round plays on: the result, then the prize shown and paid.
        var view = shark.GetComponent<SmallGameSlotMachinesJSYSControl>();
        // The coins were 0 after the bet, so once they match the server again the balance equals
        // the prize, which the label below must show.
        Reach(() => shark.nowState == SmallGameSharkStateType.PrizeState && GameCenter.NowUser.coin == Me.Bullet, 30);
        Reach(() => view.resultLabel.text == Me.Bullet.ToString());
    }

    [Fact]
    public void RavineBet()
    {
        LoginAsGuest();
        SetCoins(1000000);
        Make<WindowMiniGame>().gotoGame(6);
        var ravine = SmallGame<PostOfficeClientForRavine>(0, typeof(SmallGameSlotMachines1Control));
        Reach(() => ravine.getStateDuration(SmallGameRavineStateType.BetState) == 15);
        ravine.onUserChangeBetValue(2);
        ravine.onUserChangeBetType("FISH_2");
        // In the ravine game the same chip index 2 is 100000: 1000000 - 100000 = 900000, so chip
        // values differ from game to game.
        Reach(() => ravine.getNowUserBetCount("FISH_2") == 100000 && GameCenter.NowUser.coin == 900000);
    }

    [Fact]
    public void JinHuaBet()
    {
        LoginAsGuest();
        Make<WindowMiniGame>().gotoGame(7);
        var jinhua = SmallGame<PostOfficeClientForSmallGameJinHua>(3, typeof(SmallGameSlotMachinesJinHuaControl));
        Reach(() => jinhua.nowState == SmallGameJinHuaStateType.BetState);
        jinhua.onUserChangeBetValue(1);
        jinhua.onUserChangeBetType("bet_3");
        // Chip index 1 is 1000: 10000 - 1000 = 9000.
        Reach(() => GameCenter.NowUser.coin == 9000);
        Assert.Equal(1000, jinhua.getSelfBetValue("bet_3"));
        // A bet of 10000 on 9000 coins is refused and leaves the tally as it was.
        jinhua.onUserChangeBetValue(2);
        jinhua.onUserChangeBetType("bet_3");
        Reach(() => GameCenter.WINDOW.windowShop.gameObject.activeSelf);
        Assert.Equal(1000, jinhua.getSelfBetValue("bet_3"));
        // Another player takes the bank: the head shown is the banker's; a hand's total may pass the int range.
        var view = jinhua.GetComponent<SmallGameSlotMachinesJinHuaControl>();
        lock (Server.Gate)
        {
            // The sprite expected below is "head-0" followed by img + 1; for example, avatar 1
            // sends img 3 and expects "head-04".
            Me.Online.Send("bomb_bankerData", "system_banker", 1, "cur_banker_user_name", "庄家", "banker_pool", 5000000, "cur_banker_id", "U9", "img", GameCenter.NowUser.userAvatorId + 2);
            Me.Online.Send("bomb_bet_list", "data", "[{\"id\":\"bet_1\",\"desc\":\"3000000000\"},{\"id\":\"bet_2\",\"desc\":\"5\"}]");
        }
        Reach(() => view.bankerName.text == "庄家" && view.resultCard[1].totalCoinLabel.text == "5");
        Assert.Equal("head-0" + (GameCenter.NowUser.userAvatorId + 3), view.bankerHeadImg.spriteName);
        // 3000000000 is above int.MaxValue (2147483647), and it is shown in units of 亿 (10^8) as
        // 30.0; the "5" below that unit is shown as it is.
        Assert.Equal("30.0亿", view.resultCard[0].totalCoinLabel.text);
    }


    [Fact]
    public void BetsOverTheCoinsOfferTheCharge()
    {
        LoginAsGuest();
        // The slots check on the client: a guest's 10000 coins are short of the smallest chip (20000).
        Make<WindowMiniGame>().gotoGame(1);
        var slots = SmallGame<PostOfficeClientForSmallGameSlotMachines>(0);
        Reach(() => slots.isInit && slots.isUserCanBet);
        Assert.False(GameCenter.WINDOW.windowShop.gameObject.activeSelf);
        slots.onUserBet("FISH_1", 1);
        // The shop opens within the same call, with no Reach, so the slots refuse the bet before
        // anything is sent.
        Assert.True(GameCenter.WINDOW.windowShop.gameObject.activeSelf);
        // Thirty frames give any stray reply time to arrive before checking that neither the tally
        // nor the server balance moved.
        Frames(30);
        Assert.Equal(0, slots.slotBetPostionList["FISH_1"]);
        Assert.Equal(10000, Me.Bullet);
        // Leaving goes back to the lobby and off the server's table.
        slots.closeMiniGame();
        LobbyScene();
        // Server.Games is indexed by game type, here the slots (1).
        Assert.Empty(Server.Games[1].Players);
        // The laba leaves the check to the server, which refuses a spin of 9 lines x 1000 on 5000 coins.
        SetCoins(5000);
        Make<WindowMiniGame>().gotoGame(4);
        var laba = SmallGame<PostOfficeClientForSmallGameLaba>(1, typeof(SmallGameSlotMachinesLaBaControl));
        Reach(() => laba.isNowMainActionAvialable && laba.nowUserCoin == 5000);
        Assert.False(GameCenter.WINDOW.windowShop.gameObject.activeSelf);
        laba.onUserAction();
        Reach(() => GameCenter.WINDOW.windowShop.gameObject.activeSelf);
        // After the server refuses, the laba stays idle at Start and the server balance stays at
        // 5000.
        Assert.Equal(SmallGameLabaActionType.Start, laba.nowMainActionType);
        Assert.Equal(5000, Me.Bullet);
    }

    [Fact]
    public void BankerRefused()
    {
        LoginAsGuest();
        Make<WindowMiniGame>().gotoGame(5);
        var shark = SmallGame<PostOfficeClientForSmallGameShark>(2, typeof(SmallGameSlotMachinesJSYSControl));
        Reach(() => shark.nowState == SmallGameSharkStateType.BetState);
        shark.onUserBanker();
        Reach(() => GameCenter.ALERT.alertLabel.text == "上庄需要至少 500 万金币");
        // -1 is the status left after a refused request; a guest's 10000 coins are far below the
        // 5,000,000 needed.
        Assert.Equal(-1, shark.nowUserBankerStatus);
    }
}

public abstract partial class GameTest
{
    /// <summary>The logged-in user as the server stand-in keeps it.</summary>
    internal GameServer.User Me => Server.Users.ById(GameCenter.NowUser.userId);

    /// <summary>Sets the user's coins on the server and tells the client, as a coin change would.</summary>
    protected void SetCoins(long coins)
    {
        lock (Server.Gate)
        {
            // The balance change and its message happen under the same lock, so the server never
            // sees one without the other.
            Me.Bullet = coins;
            Me.Online.Send("bullet_update", "user_id", Me.Id, "value", coins);
        }
        // Blocks until the client shows the new balance, so callers can bet against it right away.
        Reach(() => GameCenter.NowUser.coin == coins);
    }

    /// <summary>The lobby's mini-game window opened by its button, with a game button of each type 1..10.</summary>
    protected WindowMiniGame MiniGameWindow()
    {
        // The cast holds only while the lobby's window control is current, so the user must be in
        // the lobby.
        LobbyWindowControl lobby = (LobbyWindowControl)GameCenter.WINDOW;
        lobby.windowMiniGame = Make<WindowMiniGame>(lobby.transform, setup: w =>
        {
            // Button i gets type i + 1, so index 0 is game type 1.
            for (int i = 0; i < w.smallGames.Length; i++) w.smallGames[i].AddComponent<UIMiniGameButton>().myGameType = i + 1;
        });
        // The window starts hidden, so openWindowMiniGame is what shows it.
        lobby.windowMiniGame.gameObject.SetActive(false);
        lobby.openWindowMiniGame();
        return lobby.windowMiniGame;
    }

    /// <summary>What the MiniGames scene holds: the control that clones the chosen game's prefab (games[slot]); returns the clone's T.</summary>
    protected T SmallGame<T>(int slot, params System.Type[] components) where T : Component
    {
        // Only the requested slot holds a prefab; the other three stay null.
        GameObject[] games = new GameObject[4];
        games[slot] = Prefab<T>(null, components);
        Reach(() => SceneManager.GetActiveScene().name == "MiniGames");
        Transform ui = UIRootWithCamera();
        GameCenter.GD.perfabCollection.perfabForShopWindow.SetActive(false); // the shop prefab, hidden until opened
        Make<WindowControl>(ui, setup: w => w.firstPayHolder.SetActive(false));
        Make<AlertBox>(ui);
        // The prefab array is assigned in setup, before the control looks for a game to clone.
        Make<SmallGameControl>(ui, setup: c => c.games = games);
        T game = null;
        // The lambda keeps the clone it finds, so the loop returns the instance that was actually
        // made.
        Reach(() => (game = Object.FindObjectOfType<T>()) != null);
        return game;
    }
}
