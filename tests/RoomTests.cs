// The fishing room's jobs (J21-J30): shooting, gun value, skills, torpedoes, fish, catches, levels and chat, played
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
    public void NoShotAtTheBulletLimitOrWithoutCoins()
    {
        EnterRoom();
        Vector3 water = new Vector3(0, 0.5f, 20);
        int coin = GameCenter.NowUser.coin;
        // 30 bullets still in flight are the most: no shot goes out.
        GameCenter.NowUserBulletFireCount = GameCenter.GS.UserMaxBulletCount;
        Tap(water);
        Assert.Equal(coin, Served(u => u.Bullet));
        GameCenter.NowUserBulletFireCount = 0;
        // The server has no coins left: it refuses the shot and says so; the next tap opens the coin shop.
        OnServer(u => u.Bullet = 0);
        Tap(water);
        Reach(() => GameCenter.NowUser.coin == 0);
        int shots = GameCenter.NowUserBulletFireCount;
        Tap(water);
        Assert.Equal(shots, GameCenter.NowUserBulletFireCount);
        Assert.True(GameCenter.WINDOW.windowShop.gameObject.activeSelf);
    }
}
