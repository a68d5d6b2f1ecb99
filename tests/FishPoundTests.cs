using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FishPoundTests : GameTest
{
    [Fact]
    public void PoundFryFeedSale()
    {
        UILobby lobby = LoginAsGuest();
        Stock(("FRY_E", 2), ("FISHFOOD", 1));
        lobby.GoToFishPool();
        UIFishPound pound = PoundScene();
        Reach(() => pound.poolCapacityLabel.text == "0/4");
        Assert.Equal("2", pound.fryItems[0].countLabel.text);
        pound.fryItems[0].gameObject.SendMessage("OnClick");
        Reach(() => pound.poolCapacityLabel.text == "1/4");
        Assert.Equal("1", pound.fryItems[0].countLabel.text);
        FishPoundInterface iface = pound.fishPoundInterface;
        PoundFish fish = iface.fishPoundManger.fishList[0];
        Assert.Equal("F001", fish.fishType);
        Assert.True(pound.hungryTip.activeSelf);
        // The fish picked in the list is fed from the food, then sold for its coins.
        pound.LookFish(fish);
        iface.onActionFeedOne();
        Reach(() => pound.foodLabel.text == "0");
        Assert.Equal(fish.fullHunger, fish.curHunger);
        Assert.False(pound.hungryTip.activeSelf);
        Assert.Equal(1f, pound.selectFishItem.hungryProgress.value);
        iface.onActionSaleFish();
        Reach(() => pound.poolCapacityLabel.text == "0/4" && GameCenter.NowUser.coin == 10000 + fish.saleValue);
        Assert.False(pound.selectFishItem.gameObject.activeSelf);
        Assert.Equal(2000, fish.saleValue);
    }

    [Fact]
    public void AquariumFry()
    {
        UILobby lobby = LoginAsGuest();
        Stock(("FRY_G", 1));
        lobby.GoToOldFishPool();
        UIAquarium aquarium = AquariumScene();
        Reach(() => aquarium.poolCapacityLabel.text == "0/4" && aquarium.fryItems[2].countLabel.text == "1");
        aquarium.fryItems[2].gameObject.SendMessage("OnClick");
        Reach(() => aquarium.poolCapacityLabel.text == "1/4" && aquarium.fryItems[2].countLabel.text == "0");
        PoolFish fish = GameCenter.InterfaceForFishPool.fishPoolManager.fishList[0];
        Assert.Equal(("F005", PoolFishStage.Baby, false), (fish.fishType, fish.fishStage, fish.isCanGrownUp));
        Assert.InRange(fish.getEtaTime(), 29 * 60, 30 * 60);
    }

    [Fact]
    public void PondRefusals()
    {
        UILobby lobby = LoginAsGuest();
        Stock(("FRY_E", 6));
        lobby.GoToFishPool();
        UIFishPound pound = PoundScene();
        Reach(() => pound.poolCapacityLabel.text == "0/4");
        FishPoundInterface iface = pound.fishPoundInterface;
        // No fry of a kind: the screen warns and sends nothing.
        pound.fryItems[1].gameObject.SendMessage("OnClick");
        Assert.Equal(GameCenter.DD.GetText("S_FishPoundNewFewCount"), GameCenter.ALERT.alertLabel.text);
        // A full pond refuses the fifth fish and keeps the fry.
        for (int i = 1; i <= 5; i++) iface.onActionBirthFish("FRY_E");
        Reach(() => GameCenter.ALERT.alertLabel.text == "鱼池已满");
        Assert.Equal(4, iface.fishPoundManger.fishList.Length);
        Assert.Equal(2, Me.ItemCount("FRY_E"));
        // No food for a hungry fish; a fed fish is not hungry.
        pound.LookFish(iface.fishPoundManger.fishList[0]);
        iface.onActionFeedOne();
        Reach(() => GameCenter.ALERT.alertLabel.text == "鱼食不足");
        Stock(("FISHFOOD", 1));
        iface.onActionFeedOne();
        Reach(() => Me.ItemCount("FISHFOOD") == 0);
        iface.onActionFeedOne();
        Reach(() => GameCenter.ALERT.alertLabel.text == "鱼儿还不饿");
        // The pond grows by two for 20 diamonds, once on a guest's 20.
        iface.onActionUpgradePound();
        Reach(() => pound.poolCapacityLabel.text == "4/6" && GameCenter.NowUser.diamond == 0);
        iface.onActionUpgradePound();
        Reach(() => GameCenter.ALERT.alertLabel.text == "钻石不足");
        Assert.False(GameCenter.WINDOW.IsOnLoading());
    }
}

public abstract partial class GameTest
{
    /// <summary>Gives the logged-in user items on the server, as a prize or purchase would.</summary>
    protected void Stock(params (string id, int count)[] items)
    {
        lock (Server.Gate) foreach (var i in items) Me.AddItem(i.id, i.count);
    }

    /// <summary>The FishPound scene: its interface prefab (the pond logic, screen and window control, the fish list closed).</summary>
    protected UIFishPound PoundScene()
    {
        Reach(() => SceneManager.GetActiveScene().name == "FishPound");
        GameCenter.GD.perfabCollection.perfabForFishPoundInterface = Prefab<FishPoundInterface>(i => i.GetComponent<FishPoundWindowControl>().windowFishPound.gameObject.SetActive(false),
            typeof(UIFishPound), typeof(FishPoundWindowControl));
        Transform ui = UIRootWithCamera();
        Make<AlertBox>(ui);
        Make<UIInterfaceControl>(ui, setup: c => c.type = SystemSceneType.FishPool);
        UIFishPound pound = null;
        Reach(() => (pound = Object.FindObjectOfType<UIFishPound>()) != null);
        return pound;
    }

    /// <summary>The Aquarium scene: the old pool's logic, screen and window control (the fish list closed).</summary>
    protected UIAquarium AquariumScene()
    {
        Reach(() => SceneManager.GetActiveScene().name == "Aquarium");
        Transform ui = UIRootWithCamera();
        Make<AlertBox>(ui);
        Make<FishPoolInterface>(ui);
        Make<AquariumWindowControl>(ui, setup: w => w.windowFishPool.gameObject.SetActive(false));
        return Make<UIAquarium>(ui);
    }
}
