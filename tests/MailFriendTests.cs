/*
 * Drives the lobby's mail, bag and friend windows against a test server, with Peer accounts acting
 * as other players that send mail, give items and ask for friendship. Each test first sets up
 * server state through Peers, then logs in as a guest and works the windows by calling their
 * handlers or sending OnClick. It checks the window state, the alert text and the server's own
 * lists as seen from the peers. Changes that follow a server reply are checked through Reach
 * conditions rather than at once, and Frames lets a freshly opened window lay out its rows before
 * they are read.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class MailFriendTests : GameTest
{
    /// <summary>The account this device will log in to, made before the game logs in so others can reach it.</summary>
    Peer Me() => new Peer(Server, SystemInfo.deviceUniqueIdentifier);

    /// <summary>A peer with a torpedo, given to puid.</summary>
    void GiveTorpedo(string puid)
    {
        // The giver first opens the TORPEDO gift code to hold a torpedo, then hands one TORPEDO_1
        // to puid. Both calls must answer status "0", so a failed setup stops the test here rather
        // than later in the window checks.
        using (Peer c = new Peer(Server, "giver"))
        {
            Assert.Equal("0", (string)c.Ask("open_gift", "code", "TORPEDO")["status"]);
            Assert.Equal("0", (string)c.Ask("item_give", "item_id", "TORPEDO_1", "puid", puid, "item_num", "1")["status"]);
        }
    }

    [Fact]
    public void MailIsReadItsItemsTakenAndMessagesDeleted()
    {
        // Me() is made and disposed before LoginAsGuest, so the device's account already exists
        // with a Puid that peerB can address; the game then logs in to that same account.
        using (Peer me = Me())
        using (Peer b = new Peer(Server, "peerB"))
            b.Ask("mail_send", "rec_puid", me.Puid, "title", "hi", "content", "see you at sea");
        LoginAsGuest();
        LobbyWindowControl w = LobbyWindows();
        // Two mails are expected: peerB's message and a welcome mail whose annex is taken below.
        Reach(() => GameCenter.NowUserMailList.Count == 2);

        w.openWindowMail();
        Frames(1);
        WindowMail mail = w.windowMail;
        // The mail window shows only the first row, because the second mail is a friend message
        // that the friend window lists instead.
        Assert.True(mail.items[0].gameObject.activeSelf);
        Assert.False(mail.items[1].gameObject.activeSelf);
        mail.items[0].gameObject.SendMessage("OnClick");
        Assert.Equal("欢迎来到渔场，附上新手礼物。", mail.descLabel.text);
        // For this mail the delete-one button stays hidden; taking its annex is what removes it.
        Assert.False(mail.buttonDelOne.gameObject.activeSelf);
        // The MailInfo is held here because the mail leaves nowInfos and the mail list once its
        // annex is taken.
        MailInfo welcome = mail.nowInfos[0];
        Reach(() => welcome.isRead);

        // coins is read just before taking the annex, so the 5000 is measured from this balance.
        long coins = GameCenter.NowUser.coin;
        mail.GetMailAnnex();
        Reach(() => GameCenter.NowUser.coin == coins + 5000 && GameCenter.NowUser.GetItemCount("TOOLSLOCK") == 2);
        // A taken mail leaves the box.
        Assert.DoesNotContain(welcome.id, GameCenter.NowUserMailList.Keys);
        // With the only mail row gone, the scroll view is hidden.
        Assert.False(mail.scrollView.gameObject.activeSelf);
        GameCenter.ALERT.closeAlertBox();
        w.closeWindowMail();

        // The friend's message is in the friend window, where it is read and deleted.
        w.openWindowFriend();
        Frames(1);
        WindowFriend f = w.windowFriend;
        // The message tab is switched on by setting its toggle and calling ShowMessage directly,
        // as a click on the tab would.
        f.toggleMessage.value = true;
        f.ShowMessage();
        f.messageItems[0].gameObject.SendMessage("OnClick");
        Assert.Equal("see you at sea", f.descLabel.text);
        f.DelMessage();
        // Deleting the message empties the whole mail list, since the welcome mail was already
        // taken, and the empty label replaces the list.
        Reach(() => GameCenter.NowUserMailList.Count == 0 && f.noMsgLabel.gameObject.activeSelf);
        Assert.False(f.messageScrollView.gameObject.activeSelf);
    }

    [Fact]
    public void BagSellsAndRefusesWhatCannotBeDone()
    {
        // The torpedo reaches this account before login, so the bag below holds it from the start.
        using (Peer me = Me()) GiveTorpedo(me.Puid);
        LoginAsGuest();
        LobbyWindowControl w = LobbyWindows();
        Reach(() => GameCenter.NowUserMailList.Count == 1 && GameCenter.NowUser.GetItemCount("TORPEDO_1") == 1);
        long coins = GameCenter.NowUser.coin;
        // Taking the welcome mail's annex supplies the two TOOLSLOCK that the bag sells below.
        GameCenter.onUserGetMailItem(GameCenter.NowUserMailList.Keys.First());
        Reach(() => GameCenter.NowUser.GetItemCount("TOOLSLOCK") == 2 && GameCenter.NowUser.coin == coins + 5000);
        w.openWindowBag();
        WindowBag bag = w.windowBag;
        UIHandleItem h = bag.handleItem;
        // The lock is found by item id rather than by slot, so the bag's order does not matter.
        UIItem lockItem = bag.items.First(i => i.GetSelfIwc().id == "TOOLSLOCK");

        // Sell: the count typed is held to what the bag has.
        lockItem.gameObject.SendMessage("OnClick");
        Assert.True(h.gameObject.activeSelf);
        Assert.False(h.buttonShowGive.gameObject.activeSelf);
        h.OpenSaleItem();
        h.saleNumInputLabel.value = "5";
        // CorrectInput holds the typed count to what the bag has: 5 typed with 2 held becomes 2.
        h.CorrectInput();
        Assert.Equal("2", h.saleNumInputLabel.value);
        coins = GameCenter.NowUser.coin;
        // SaleItem only raises a confirm alert; OnAction answers it and sends the sale.
        h.SaleItem();
        Assert.Equal(GameCenter.DD.GetText("S_SaleComfirm"), Alert);
        GameCenter.ALERT.OnAction();
        // Two locks bring 200 coins, measured from the balance read just before the sale.
        Reach(() => GameCenter.NowUser.GetItemCount("TOOLSLOCK") == 0 && GameCenter.NowUser.coin == coins + 200);
        Assert.Equal(GameCenter.DD.GetText("R_SaleFinish", "200"), Alert);
        // The panel (kept for a bag of twelve or fewer) still offers the sold stack: the server refuses it.
        h.SaleAllItem();
        GameCenter.ALERT.OnAction();
        Reach(() => Alert == "Not enough items to sell.");
        Assert.Equal(coins + 200, GameCenter.NowUser.coin);
        GameCenter.ALERT.closeAlertBox();

        // Give to a player who does not exist: refused, the torpedo stays.
        bag.items.First(i => i.GetSelfIwc().id == "TORPEDO_1").gameObject.SendMessage("OnClick");
        h.OpenGiveItem();
        h.giveInputLabel.value = "1";
        h.CorrectInput();
        // CorrectInput keeps 1 as typed, since one torpedo is held, and the give button is
        // enabled.
        Assert.True(h.buttonGive.isEnabled);
        h.GiveItem();
        Assert.Equal(GameCenter.DD.GetText("S_GiftComfirmFree"), Alert);
        GameCenter.ALERT.OnAction();
        Reach(() => Alert == "No player with this ID to give to.");
        Assert.Equal(1, GameCenter.NowUser.GetItemCount("TORPEDO_1"));
    }

    [Fact]
    public void FriendsAreFoundAddedAcceptedGivenToAndRemoved()
    {
        string mine;
        // mine keeps the puid after Me() is disposed, because the peers address their requests to
        // it.
        using (Peer me = Me()) { mine = me.Puid; GiveTorpedo(mine); }
        // b is the one searched for and asked; c is the one that asks. Both stay open for the
        // whole test and are disposed at its end.
        Peer b = new Peer(Server, "peerB"), c = new Peer(Server, "peerC");
        LoginAsGuest();
        LobbyWindowControl w = LobbyWindows();
        w.openWindowFriend();
        Frames(1);
        WindowFriend f = w.windowFriend;
        Reach(() => f.noDataLabel.text == "暂无好友");

        // Search and add; asking twice is refused.
        f.toggleAdd.value = true;
        f.ShowAdd();
        f.idInputLable.value = b.Puid;
        f.FindUser();
        Reach(() => f.findFriendItem.gameObject.activeSelf);
        Assert.Equal(b.Puid, f.findFriendItem.idLable.text);
        f.AddFriend();
        Reach(() => Alert == GameCenter.DD.GetText("S_AddFrindFinish"));
        // A second request to the same puid is refused, and b's request list still holds a single
        // entry.
        f.AddFriend();
        Reach(() => Alert == "Request sent. Waiting for the answer.");
        Assert.Single((JArray)JToken.Parse((string)b.Ask("friend_req_list")["list"]));

        // Another player's request, accepted here.
        c.Ask("friend_add", "puid", mine);
        f.toggleRequest.value = true;
        f.ShowRequest();
        Reach(() => f.requestItems[0].gameObject.activeSelf && f.requestItems[0].idLable.text == c.Puid);
        f.requestItems[0].Agree();
        Reach(() => GameCenter.UserFriendsListStorage?.Length == 1);
        f.toggleFriend.value = true;
        f.ShowFriend();
        Reach(() => f.friendItems[0].gameObject.activeSelf && f.friendItems[0].idLable.text == c.Puid);
        // numLabel reads friends over the limit: one friend out of ten.
        Assert.Equal("1/10", f.numLabel.text);

        // A gift to the friend from its row.
        f.friendItems[0].OnUserOpenGiveitem();
        Assert.True(f.itemHolder.activeSelf);
        f.itemList.First(i => i.gameObject.activeSelf && i.GetSelfIwc().id == "TORPEDO_1").gameObject.SendMessage("OnClick");
        f.handleItem.OpenGiveItem();
        f.handleItem.CorrectInput();
        f.handleItem.GiveItem();
        GameCenter.ALERT.OnAction();
        Reach(() => Alert == GameCenter.DD.GetText("S_GiftFinish") && GameCenter.NowUser.GetItemCount("TORPEDO_1") == 0);
        // c's own item list confirms the torpedo arrived on the server side.
        Assert.Contains("TORPEDO_1", (string)c.Ask("user_item_list")["item_user"]);
        f.CloseItemHolder();

        // Removed after the confirm.
        f.friendItems[0].RemoveFriend();
        GameCenter.ALERT.OnAction();
        Reach(() => !f.friendScrollView.gameObject.activeSelf && f.noDataLabel.text == "暂无好友");
        Assert.Equal("[]", (string)c.Ask("friend_list")["list"]);
        b.Dispose();
        c.Dispose();
    }

    [Fact]
    public void AFullFriendListTakesNoMore()
    {
        string mine;
        using (Peer me = Me()) mine = me.Puid;
        // Eleven peers: the first ten fill the friend list by asking this account, and the
        // eleventh is the one refused.
        Peer[] peers = Enumerable.Range(0, 11).Select(i => new Peer(Server, "peer" + i)).ToArray();
        foreach (Peer p in peers.Take(10)) p.Ask("friend_add", "puid", mine);
        LoginAsGuest();
        // The request list is fetched directly instead of through the friend window.
        GameCenter.onUserGetRequestList(true);
        Reach(() => GameCenter.UserRequestListStorage?.Length == 10);
        // The stored requests are copied before the loop, so it walks the ten requests as fetched
        // while each accept is answered.
        foreach (RequestInfo r in GameCenter.UserRequestListStorage.ToArray()) GameCenter.onUserDealRequest(r.id, true);
        Reach(() => GameCenter.UserFriendsListStorage?.Length == 10);
        // With ten friends the request to the eleventh is refused, and nothing lands in
        // peers[10]'s request list.
        GameCenter.onUserAddFriend(peers[10].Puid);
        Reach(() => Alert == "Too many friend requests. Try again later.");
        Assert.Equal("[]", (string)peers[10].Ask("friend_req_list")["list"]);
        foreach (Peer p in peers) p.Dispose();
    }
}
