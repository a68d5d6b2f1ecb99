// The fishing room's jobs: shooting, gun value, skills, torpedoes, fish, catches, levels and chat, played
// from the room's own buttons and taps against the server stand-in.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests : GameTest
{
    static Battery Mine => GameCenter.BatteryAll[GameCenter.ShipNowUserIndex];
    static UISkill Skill(SkillType type) => GameCenter.SKILL.skills.Concat(GameCenter.SKILL.skillTorpedoList).First(s => s.skilltype == type);
    GameServer.Room ServerRoom => Server.Rooms.Single();

    void OnServer(Action<GameServer.User> change)
    {
        lock (Server.Gate) change(Server.Users.ById(GameCenter.NowUser.userId));
    }

    T Served<T>(Func<GameServer.User, T> read)
    {
        lock (Server.Gate) return read(Server.Users.ById(GameCenter.NowUser.userId));
    }

    static float Apart(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, a.y, 0), new Vector3(b.x, b.y, 0));

    static void Click(Component button) => button.gameObject.SendMessage("OnClick");

    /// <summary>Waits for a skill button to pop in (they come one by one) and take clicks.</summary>
    void Shown(UISkill button)
    {
        Reach(() => button.gameObject.activeSelf);
        Frames(2);
    }

    /// <summary>Level with the gun, to the side: bullets sent there fly under the fish and never come down.</summary>
    static Vector3 Water => Mine.muzzle.transform.position + Vector3.right;

    /// <summary>A tap on the water at a point of the fish's world, as FireControl takes it.</summary>
    void Tap(Vector3 world)
    {
        UICamera.currentTouch.pos = Camera.main.WorldToScreenPoint(world);
        GameCenter.FC.OnClick();
        Frames(15);
    }

    /// <summary>A fish in view that a bullet from our gun can reach (farther than the barrel).</summary>
    FishControl Target(Func<FishControl, bool> also = null)
    {
        FishControl fish = null;
        Reach(() => (fish = GameCenter.FM.GetAllAliveFish().Select(GameCenter.FM.GetFish).FirstOrDefault(f => !f.isDeadFish
            && Mathf.Abs(f.transform.position.x) < 1.2f && Apart(f.transform.position, Mine.muzzle.transform.position) > 1.6f
            && (also == null || also(f)))) != null, 40);
        return fish;
    }

    /// <summary>Holds fire and drags along after the fish, a bullet's flight ahead of it, until done.</summary>
    void FireAt(FishControl fish, Func<bool> done)
    {
        Vector3 last = fish.transform.position;
        GameCenter.FC.OnPress(true);
        Reach(() =>
        {
            Vector3 at = fish.transform.position, ahead = at + (at - last) * 8;
            last = at;
            UICamera.currentTouch.pos = Camera.main.WorldToScreenPoint(ahead);
            GameCenter.FC.OnDrag();
            return done();
        }, 30);
        GameCenter.FC.OnPress(false);
    }

    /// <summary>Shoots small fish until one is caught; returns it (dead, its id as it was).</summary>
    FishControl Catch()
    {
        FishControl fish;
        string id;
        do
        {
            fish = Target(f => f.fishInfo.value <= 5);
            id = fish.id;
            FireAt(fish, () => fish.id != id || fish.isDeadFish || !fish.gameObject.activeSelf);
        } while (fish.id != id || !fish.isDeadFish);
        return fish;
    }

    [Fact]
    public void ShootSpendsCoinsAndReportsTheHit()
    {
        EnterRoom();
        FishControl fish = Target();
        int coin = GameCenter.NowUser.coin, gun = GameCenter.NowUser.nowGunValue;
        UICamera.currentTouch.pos = Camera.main.WorldToScreenPoint(fish.transform.position);
        GameCenter.FC.OnClick();
        Assert.Single(PathologicalGames.PoolManager.Pools["BulletPool"].GetComponentsInChildren<BulletControl>(), b => b.gameObject.activeSelf);
        Reach(() => GameCenter.NowUser.coin == coin - gun);
        Assert.Equal((coin - gun).ToString(), Mine.coinLabel.text);
        // The bullet comes down on a fish, the hit goes out and the server settles that bullet.
        Reach(() => GameCenter.NowUserBulletFireCount == 0);
        Reach(() => { lock (Server.Gate) return ServerRoom.Bullets.Count == 0; });
    }

    [Fact]
    public void NoShotAtTheBulletLimitOrWithoutCoinsAndSkillsEnd()
    {
        EnterRoom();
        UISkill rage = Skill(SkillType.Rage);
        Shown(rage);
        Click(rage);
        Reach(() => GameCenter.NowFireStatus.isRageFire);
        int coin = GameCenter.NowUser.coin;
        // 30 bullets still in flight are the most: no shot goes out.
        GameCenter.NowUserBulletFireCount = GameCenter.GS.UserMaxBulletCount;
        Tap(Water);
        Assert.Equal(coin, Served(u => u.Bullet));
        GameCenter.NowUserBulletFireCount = 0;
        // The server has a coin left, short of a shot in rage: it refuses and says so. The next tap goes
        // nowhere, ends the paid skill and opens the coin shop.
        OnServer(u => u.Bullet = 1);
        Tap(Water);
        Reach(() => GameCenter.NowUser.coin == 1);
        Tap(Water);
        Assert.Equal(1, GameCenter.NowUserBulletFireCount);
        Assert.False(GameCenter.NowFireStatus.isRageFire);
        Assert.True(GameCenter.WINDOW.windowShop.gameObject.activeSelf);
    }

    [Fact]
    public void GunValueUpAndDown()
    {
        EnterRoom();
        GameCenter.onUserUpgradeBattery();
        Reach(() => GameCenter.NowUser.maxGunValue == 10);
        Assert.Equal(10, GameCenter.NowUser.nowGunValue);
        Mine.MinusGunValue();
        Assert.Equal(1, GameCenter.NowUser.nowGunValue);
        Assert.Equal("1", Mine.gunValueLabel.text);
        Mine.AddGunValue();
        Assert.Equal("10", Mine.gunValueLabel.text);
        int coin = GameCenter.NowUser.coin;
        Tap(Water);
        Reach(() => GameCenter.NowUser.coin == coin - 10);
        // Above the max gun value the upgrade window opens and the value stays.
        Mine.AddGunValue();
        Assert.Equal(10, GameCenter.NowUser.nowGunValue);
        Assert.True(GameCenter.WINDOW.windowUpgrade.gameObject.activeSelf);
    }

    [Fact]
    public void LockSkillLocksAFish()
    {
        EnterRoom();
        Target(f => f.canLock);
        UISkill lockButton = Skill(SkillType.Lock);
        Shown(lockButton);
        Click(lockButton);
        Reach(() => GameCenter.NowFireStatus.isLockFish && Mine.lockFish != null);
        Assert.Equal(Mine.lockFish.id, GameCenter.NowFireStatus.lockFishId);
        Assert.True(Mine.lockFish.canLock);
        Assert.True(Mine.lockBarControl.gameObject.activeSelf);
        Assert.Equal(SkillStatus.OnCooldown, lockButton.status);
        Reach(() => GameCenter.NowUser.diamond == 18);
        // A shot along the water, which never comes down by itself, turns after the locked fish and hits it.
        Tap(Water);
        Reach(() => GameCenter.NowUserBulletFireCount == 0);
    }

    [Fact]
    public void RageDiamondAndAutoSkills()
    {
        EnterRoom();
        int gun = GameCenter.NowUser.nowGunValue, coin;
        UISkill rage = Skill(SkillType.Rage), diamond = Skill(SkillType.Diamond), auto = Skill(SkillType.Auto);
        Shown(diamond);
        Click(rage);
        Reach(() => GameCenter.NowFireStatus.isRageFire);
        Assert.True(Mine.rageEffect.activeSelf);
        coin = GameCenter.NowUser.coin;
        Tap(Water);
        Reach(() => GameCenter.NowUser.coin == coin - 2 * gun);
        Click(diamond);
        Reach(() => GameCenter.NowFireStatus.isDiamondFire);
        Assert.True(Mine.diamondBulletEffect.activeSelf);
        Reach(() => GameCenter.NowUser.diamond == 20 - 5 - 10);
        coin = GameCenter.NowUser.coin;
        Tap(Water);
        Reach(() => GameCenter.NowUser.coin == coin - 4 * gun);
        // Auto fires on its own until it is switched off.
        Click(auto);
        Reach(() => GameCenter.NowFireStatus.isAutoFire);
        coin = GameCenter.NowUser.coin;
        Reach(() => GameCenter.NowUser.coin <= coin - 3 * 4 * gun);
        Click(auto);
        Assert.False(GameCenter.NowFireStatus.isAutoFire);
        Frames(20);
        coin = GameCenter.NowUser.coin;
        Frames(30);
        Assert.Equal(coin, GameCenter.NowUser.coin);
    }

    [Fact]
    public void SkillSentOnceInItsProtectWindowAndRefusedWithoutDiamonds()
    {
        EnterRoom();
        UISkill rage = Skill(SkillType.Rage), diamond = Skill(SkillType.Diamond);
        Shown(diamond);
        Click(rage);
        Click(rage);
        Reach(() => GameCenter.NowFireStatus.isRageFire && GameCenter.NowUser.diamond == 15);
        Assert.Contains("Not Send Message: SKILLRAGE", Log.ToString());
        Frames(30);
        Assert.Equal(15, Served(u => u.Diamond));
        // The diamond gun costs 10 diamonds; with 3 the server refuses it and the room tells why.
        OnServer(u => u.Diamond = 3);
        Click(diamond);
        Reach(() => GameCenter.ALERT.alertLabel.text == "Not enough diamonds for the skill.");
        Assert.False(GameCenter.NowFireStatus.isDiamondFire);
    }

    [Fact]
    public void TorpedoTakesFishAndIsUsedUp()
    {
        LoginAsGuest();
        GameCenter.onUserOpenPackage("TORPEDO");
        Reach(() => GameCenter.NowUser.GetItemCount("TORPEDO_1") == 1);
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        GameScene();
        Reach(() => GameCenter.FM.GetAllAliveFish().Length > 0, 30);
        string[] alive = GameCenter.FM.GetAllAliveFish();
        UISkill panel = Skill(SkillType.Mutiple);
        Shown(panel);
        Click(panel);
        Assert.True(GameCenter.SKILL.allTorpedo.activeSelf);
        Assert.Equal("1", GameCenter.SKILL.skillTorpedoList[0].countLabel.text);
        int coin = GameCenter.NowUser.coin;
        Click(GameCenter.SKILL.skillTorpedoList[0]);
        Reach(() => GameCenter.ANI.uiAward.holder.activeSelf);
        int won = int.Parse(GameCenter.ANI.uiAward.awardLabel.text);
        Assert.True(won >= 1000);
        Reach(() => GameCenter.NowUser.coin == coin + won && GameCenter.NowUser.GetItemCount("TORPEDO_1") == 0);
        Assert.True(GameCenter.FM.GetFish(alive[0]) == null || GameCenter.FM.GetFish(alive[0]).isDeadFish);
    }

    [Fact]
    public void TorpedoNotOwnedGoesNowhere()
    {
        LoginAsGuest();
        GameCenter.onUserOpenPackage("TORPEDO");
        Reach(() => GameCenter.NowUser.GetItemCount("TORPEDO_1") == 1);
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        GameScene();
        UISkill panel = Skill(SkillType.Mutiple);
        Shown(panel);
        Click(panel);
        // None of level 2: the button only shows its tip.
        Click(GameCenter.SKILL.skillTorpedoList[1]);
        Assert.True(GameCenter.SKILL.skillTorpedoTip.activeSelf);
        Frames(30);
        Assert.False(GameCenter.ANI.uiAward.holder.activeSelf);
        // Two taps on the one level-1 torpedo before the bag is told: the server takes one and refuses the other.
        Click(GameCenter.SKILL.skillTorpedoList[0]);
        Click(GameCenter.SKILL.skillTorpedoList[0]);
        Reach(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText(ErrorDefine.LESS_ITEM));
        Reach(() => GameCenter.NowUser.GetItemCount("TORPEDO_1") == 0);
    }

    [Fact]
    public void EquipAndUnequipATorpedo()
    {
        LoginAsGuest();
        GameCenter.onUserOpenPackage("TORPEDO");
        Reach(() => GameCenter.NowUser.GetItemCount("TORPEDO_1") == 1);
        UIHandleItem handle = Make<UIHandleItem>();
        handle.SetNowIwc(new IdWithCount("TORPEDO_1", 1));
        handle.OnUserEquipOn();
        Reach(() => GameCenter.NowUser.equipTorpedo == "TORPEDO_1");
        UIEquipTorpedo equipped = Make<UIEquipTorpedo>(setup: e => e.descs = new IdWithDesc[0]);
        equipped.UpdateEquipTorpedo(GameCenter.NowUser.equipTorpedo);
        Assert.Equal("已装备", equipped.stateLabel.text);
        equipped.OnUserEquipOff();
        Reach(() => GameCenter.NowUser.equipTorpedo == null);
        Assert.Null(Served(u => u.EquipTorpedo));
        // One not owned is refused.
        handle.SetNowIwc(new IdWithCount("TORPEDO_2", 1));
        handle.OnUserEquipOn();
        Reach(() => GameCenter.ALERT.alertLabel.text == GameCenter.DD.GetErrorText(ErrorDefine.LESS_ITEM));
        Assert.Null(GameCenter.NowUser.equipTorpedo);
    }

    [Fact]
    public void FishSwimFormationsComeAndBossesAreAnnounced()
    {
        UIGameScene game = EnterRoom();
        Reach(() => GameCenter.FM.GetAllAliveFish().Length > 0, 30);
        FishControl fish = GameCenter.FM.GetFish(GameCenter.FM.GetAllAliveFish()[0]);
        Vector3 at = fish.transform.position;
        Frames(30);
        Assert.NotEqual(at, fish.transform.position);
        // A boss fish (the dragon) is announced as it comes.
        lock (Server.Gate) ServerRoom.Send("refresh_dragon", "fish_id", "F101", "path", "P001", "ids", "boss_1", "signs", "0");
        Reach(() => GameCenter.FM.GetFish("boss_1") != null);
        Assert.True(game.JLComming.activeSelf);
        // The server's clock brings the fish tide, and later ends it.
        lock (Server.Gate) ServerRoom.FormationAt = DateTime.Now;
        Reach(() => GameCenter.SceneOnFormaiton);
        Assert.True(game.fishTideTag.gameObject.activeSelf);
        Assert.Equal("fishtide-01", game.fishTideTag.spriteName);
        lock (Server.Gate) ServerRoom.FormationAt = DateTime.Now;
        Reach(() => !GameCenter.SceneOnFormaiton);
    }

    [Fact]
    public void CatchingAFishPaysAndRemovesIt()
    {
        EnterRoom();
        int gun = GameCenter.NowUser.nowGunValue;
        FishControl fish = Catch();
        string id = fish.id, won = (fish.fishInfo.value * gun).ToString();
        Assert.Contains(PathologicalGames.PoolManager.Pools["AnimationPool"].GetComponentsInChildren<tk2dTextMesh>(), t => t.text == won);
        Reach(() => GameCenter.FM.GetFish(id) == null);
        Assert.False(fish.gameObject.activeSelf);
        Reach(() => GameCenter.NowUser.coin == Served(u => u.Bullet));
        Assert.True(GameCenter.NowUser.coin > 10000 - Served(u => u.Spent));
        Assert.Equal(GameCenter.NowUser.coin.ToString(), Mine.coinLabel.text);
    }

    [Fact]
    public void LevelUpFromACatch()
    {
        EnterRoom();
        OnServer(u => u.Exp = 999);
        Catch();
        Reach(() => GameCenter.NowUser.level == 2);
        // The level's prize is paid in coins, which the client learns of.
        Reach(() => GameCenter.NowUser.coin == Served(u => u.Bullet));
        var seat = (GameVariable.BatteryControl)Mine;
        Assert.Equal("2", seat.levelEffect.lvLabel.text);
        Reach(() => seat.levelControl.LevelNumLabel.text == "2");
    }

    [Fact]
    public void RoomChatShowsOverTheSeat()
    {
        UIGameScene game = EnterRoom();
        GameWindowControl windows = game.gameWindowControl;
        WindowChat chat = windows.windowChat;
        foreach (string line in new[] { "hello", "again" })
        {
            windows.openWindowChat();
            chat.chatInputLabel.value = line;
            chat.CorrectInput();
            chat.onUserChat();
            Assert.False(chat.gameObject.activeSelf);
            Assert.Equal(string.Empty, chat.chatInputLabel.value);
            // Nothing sets the room's chat tolerance, so a second line right after the first goes too.
            Reach(() => Mine.chatLabel.text == line);
        }
        Assert.True(Mine.chatHolder.activeSelf);
    }
}
