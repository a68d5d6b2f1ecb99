using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The bot client: DroidControl, DroidPostOffice and DroidFishManager on one object, as its scene holds them.</summary>
public class DroidTests : GameTest
{
    [Fact]
    public void DroidLogsInEntersARoomLocksAndShoots()
    {
        DroidControl dc = Droid();
        dc.restart = true;
        Reach(() => dc.myState == DroidStatus.InGame, 20);
        Assert.NotNull(dc.posNow);
        Reach(() => dc.isTagetFishLockFish, 20);
        Assert.True(dc.targetFish.canLock);
        Reach(() => dc.posNow.coin != 10000, 20);
    }
}

public abstract partial class GameTest
{
    /// <summary>
    /// What the bot's scene holds: a camera, the bot's object with its seats and path sets (paths P001..P004 of three lanes
    /// across the screen), fish prefabs in the database, and the form's settings for a guest account on this test's server.
    /// </summary>
    protected DroidControl Droid(Action<DroidControl> setup = null)
    {
        GameDatabase gd = Resources.Load("Database/GameDatabase") as GameDatabase;
        GameObject fish = Prefab<FishControl>();
        fish.AddComponent<BoxCollider>();
        fish.GetComponent<FishControl>().animator = null;
        List<FishInfo> fishes = gd.branchDatabase.fishInfoes;
        for (int i = 0; i < fishes.Count; i++) { FishInfo f = fishes[i]; f.prefab = fish; fishes[i] = f; }
        new GameObject("Main Camera").AddComponent<Camera>();
        return Make<DroidControl>(setup: d =>
        {
            UnityEngine.Object.DestroyImmediate(d.FM.gameObject);
            UnityEngine.Object.DestroyImmediate(d.POST.gameObject);
            UnityEngine.Object.DestroyImmediate(d.targetFish.gameObject);
            UnityEngine.Object.DestroyImmediate(d.posNow.gameObject);
            DroidFishManager fm = d.GetComponent<DroidFishManager>();
            foreach (PathControl pc in new[] { fm.NormalGamePathControl, fm.PKGamePathControl })
            {
                pc.pathControlType = PathControlType.TestIssue;
                foreach (PathInfo p in gd.pathInfoes)
                {
                    Transform set = new GameObject(p.id).transform;
                    set.SetParent(pc.transform);
                    for (int lane = 0; lane < p.assignList.Length; lane++)
                    {
                        Transform path = new GameObject(p.id + "_" + lane).AddComponent<SWS.PathManager>().transform;
                        path.SetParent(set);
                        for (int i = 0; i < 2; i++)
                        {
                            Transform point = new GameObject("W" + i).transform;
                            point.SetParent(path);
                            point.position = new Vector3(i == 0 ? -6 : 6, lane - 1, 0);
                        }
                    }
                }
            }
            d.droidServer.serverList = new[] { "http://127.0.0.1:" + Server.HttpPort + "/" };
            d.droidUser.userId = "droid-1";
            d.droidUser.userPass = "droid";
            d.droidUser.loginType = LoginPlatType.Visitor;
            d.droidUser.deviceType = 1;
            d.droidUser.version = "120";
            d.droidUser.hpMax = new SceneDetailTypeWithCount[0];
            d.joinShipType = SceneDetailType.PVENewbie;
            d.lockFishTypeList = new List<string>();
            d.vipFishTypeList = new List<string>();
            setup?.Invoke(d);
        }, components: new[] { typeof(DroidPostOffice), typeof(DroidFishManager) });
    }
}
