using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public abstract partial class GameTest
{
    /// <summary>
    /// Another user of the same server, as a second client would be: signed in as a guest over HTTP and, once it
    /// sends, on the game socket. Only the test's own thread uses it.
    /// </summary>
    protected sealed class OtherPlayer : IDisposable
    {
        public readonly string Puid, Nick;
        readonly string token;
        readonly int port;
        TcpClient socket;
        StreamWriter writer;
        StreamReader reader;

        public OtherPlayer(GameServer.Server server, string name)
        {
            using HttpClient http = new HttpClient();
            JObject login = JObject.Parse(http.GetStringAsync($"http://127.0.0.1:{server.HttpPort}/login?user_name={name}&password=x&plat_type=3&mac={name}").Result);
            Puid = (string)login["puid"];
            Nick = (string)login["second_login"]["nickname"];
            token = (string)login["token"];
            port = server.TcpPort;
        }

        /// <summary>One message to the game server (the first one after the token check).</summary>
        public void Send(string type, params string[] kv)
        {
            if (socket == null)
            {
                socket = new TcpClient("127.0.0.1", port);
                socket.ReceiveTimeout = 10000;
                writer = new StreamWriter(socket.GetStream()) { AutoFlush = true, NewLine = "\n" };
                reader = new StreamReader(socket.GetStream());
                Send("check_token", "token", token);
            }
            JObject o = new JObject { ["type"] = type, ["ACTION_NAME"] = "USER_ACTION" };
            for (int i = 0; i + 1 < kv.Length; i += 2) o[kv[i]] = kv[i + 1];
            writer.WriteLine(o.ToString(Formatting.None));
        }

        /// <summary>The next message of this type the server sends it (others are passed over).</summary>
        public JObject Read(string type)
        {
            for (; ; )
            {
                JObject o = JObject.Parse(reader.ReadLine());
                if ((string)o["type"] == type) return o;
            }
        }

        public void Dispose() => socket?.Close();
    }
}

public class SocialTests : GameTest
{
    static string Alert => GameCenter.ALERT.alertLabel.text;

    /// <summary>The friend panel opened on a user found by puid in the friend window, as the find view's look button does.</summary>
    UIFriendInfoControl LookUpFriend(string puid)
    {
        LobbyWindowControl window = (LobbyWindowControl)GameCenter.WINDOW;
        WindowFriend friends = window.windowFriend;
        if (friends.type != FriendViewType.AddFriend)
        {
            // The scene's panel has a gift slot for each gift the server lists.
            UnityEngine.Object.Destroy(friends.friendInfoControl.gameObject);
            friends.friendInfoControl = Make<UIFriendInfoControl>(window.holder.transform, setup: c => c.items = c.items.Take(GameCenter.NowCharmGiftList.Length).ToArray());
            window.openWindowFriend();
            Reach(() => friends.nowFriendInfos != null);
            friends.toggleAdd.value = true;
            friends.ShowAdd();
        }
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
        using OtherPlayer friend = new OtherPlayer(Server, "friend");
        UIFriendInfoControl panel = LookUpFriend(friend.Puid);
        Assert.Equal(friend.Nick, panel.nameLabel.text);
        Assert.Equal("0", panel.charmLabel.text);
        Assert.Equal("香水", panel.items[1].titleLabel.text);
        SetSecondPass(panel, "secret1");
        panel.GiftItmOnClick(panel.items[1].gameObject);
        panel.AddCount();
        Assert.True(panel.buttonGive.isEnabled);
        panel.bankPassInput.value = "secret1";
        panel.OnUserGiveCharmGift();
        Reach(() => Alert == "赠送成功");
        Reach(() => GameCenter.NowUser.coin == 0);
        Assert.Equal("10", LookUpFriend(friend.Puid).charmLabel.text);
    }

    [Fact]
    public void CharmGiftNeedsTheSecondPasswordAndTheCoins()
    {
        LoginAsGuest();
        using OtherPlayer friend = new OtherPlayer(Server, "friend");
        UIFriendInfoControl panel = LookUpFriend(friend.Puid);
        SetSecondPass(panel, "secret1");
        panel.GiftItmOnClick(panel.items[0].gameObject);
        panel.AddCount10();
        Assert.Equal("11", panel.giveCountInput.value);
        Assert.False(panel.buttonGive.isEnabled);
        panel.MinusCount();
        Assert.True(panel.buttonGive.isEnabled);
        panel.bankPassInput.value = "secret2";
        panel.OnUserGiveCharmGift();
        Reach(() => Alert == "二级密码错误");
        Frames(10);
        Assert.Equal(10000, GameCenter.NowUser.coin);
        Assert.Equal("0", LookUpFriend(friend.Puid).charmLabel.text);
    }

    [Fact]
    public void WorldChatFromARoomReachesEveryone()
    {
        LoginAsGuest();
        using OtherPlayer fan = new OtherPlayer(Server, "fan");
        fan.Send("ping");
        fan.Read("ping");
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        GameWindowControl window = GameScene().gameWindowControl;
        window.openWindowChat();
        WindowChat chat = window.windowChat;
        chat.channelTog.value = false;
        chat.SwitchChannelChange();
        chat.chatInputLabel.value = "大家好";
        chat.onUserChat();
        Assert.False(chat.gameObject.activeSelf);
        Reach(() => Alert == GameCenter.DD.GetText("S_WorldSpeakerFinish"));
        Reach(() => window.worldMessage.PlayerTitleLabel.text == "大家好");
        JObject heard = fan.Read("laba");
        Assert.Equal("大家好", (string)heard["content"]);
        Assert.Equal(GameCenter.NowUser.userNickname, (string)heard["user_name"]);
    }

    [Fact]
    public void OthersWorldSpeakerShowsInTheLobby()
    {
        LoginAsGuest();
        using OtherPlayer fan = new OtherPlayer(Server, "fan");
        fan.Send("laba", "content", "欢迎");
        Reach(() => GameCenter.WINDOW.worldMessage.PlayerTitleLabel.text == "欢迎");
        Assert.True(GameCenter.WINDOW.worldMessage.PlayerHolder.activeSelf);
    }

    /// <summary>The send is the GameCenter call the chat window's world channel makes.</summary>
    [Fact]
    public void WorldSpeakerNeedsDiamonds()
    {
        UILobby lobby = LoginAsGuest();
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
        using OtherPlayer rich = new OtherPlayer(Server, "rich");
        rich.Send("mail_get", "mail_id", "1");
        rich.Read("mail_get");
        LobbyWindowControl window = (LobbyWindowControl)GameCenter.WINDOW;
        WindowRank rank = window.windowRank;
        window.openWindowRank();
        Reach(() => rank.selfTorpedoItem.nameLabel.text == GameCenter.NowUser.userNickname);
        rank.toggleCoin.value = true;
        rank.ClickCoinBox();
        Reach(() => rank.coinItems[0].nameLabel.text == rich.Nick);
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
        rank.toggleCoin.value = true;
        rank.ClickCoinBox();
        Reach(() => rank.selfCoinItem.valueLabel.text == "10000");
        // Coins change on the server, but within MessageProtectTimeInSecond the board is shown again as it was.
        GameCenter.onUserGetMailItem(GameCenter.GetUserMailList()[0].id);
        Reach(() => GameCenter.NowUser.coin == 15000);
        rank.toggleTorpedo.value = true;
        rank.ClickTorpedoBox();
        rank.toggleCoin.value = true;
        rank.selfCoinItem.valueLabel.text = string.Empty;
        rank.ClickCoinBox();
        Assert.Equal("10000", rank.selfCoinItem.valueLabel.text);
    }
}
