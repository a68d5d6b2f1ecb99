// What the Game scene and the fish, bullet and effect prefabs hold, as GameScene() and Boot() build them. The one
// camera sees x in +-1.78 and y in +-1 (half-height 1); the fish swim 20 in front of it, where the batteries' bullets fly.
using System;
using System.Linq;
using UnityEngine;

public abstract partial class GameTest
{
    /// <summary>Logs in as a guest and enters the newbie room as a room button does; returns in the room.</summary>
    protected UIGameScene EnterRoom()
    {
        LoginAsGuest();
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        return GameScene();
    }

    /// <summary>The sound manager's clips (music, shots, rage, torpedo...): one each.</summary>
    static void Sounds(SoundManager s)
    {
        foreach (var f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioClip[])) f.SetValue(s, new[] { new AudioClip() });
    }

    /// <summary>Fish pool prefabs: FishControl with its collider on the Fish layer; no animator controller to wait on.</summary>
    static void FishPrefabs()
    {
        var fishes = GameCenter.GD.branchDatabase.fishInfoes;
        for (int i = 0; i < fishes.Count; i++)
        {
            FishInfo f = fishes[i];
            f.prefab = Prefab<FishControl>(c =>
            {
                c.name = f.id;
                c.gameObject.layer = LayerMask.NameToLayer("Fish");
                c.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 1f);
                c.animator = null;
            });
            fishes[i] = f;
        }
    }

    /// <summary>A particle effect prefab (fish net, fish death, coin end) that returns to its pool when played.</summary>
    static Transform Effect() => Prefab<UIParticle>(p =>
    {
        p.target = p.gameObject.AddComponent<ParticleSystem>();
        p.delays = new Delay[0];
    }).transform;

    /// <summary>The scene's fish paths: one child a path id of the data, one SWS path a lane, crossing the view three times.</summary>
    static void FishPaths(PathControl control)
    {
        for (int p = 0; p < GameCenter.GD.pathInfoes.Length; p++)
        {
            PathInfo info = GameCenter.GD.pathInfoes[p];
            Transform group = new GameObject(info.id).transform;
            group.SetParent(control.transform);
            for (int lane = 0; lane < info.assignList.Length; lane++)
            {
                Transform path = new GameObject(info.id + "_" + lane).AddComponent<SWS.PathManager>().transform;
                path.SetParent(group);
                float y = -0.5f + 0.3f * p + 0.1f * lane;
                for (int w = 0; w < 4; w++)
                {
                    Transform point = new GameObject("Waypoint").transform;
                    point.SetParent(path);
                    point.position = new Vector3(w % 2 == 0 ? -2.2f : 2.2f, y + 0.1f * w, 20f);
                }
            }
        }
    }

    /// <summary>Coins, diamonds, items and scores fly from the animation pool; deaths play effects.</summary>
    static void Effects(AnimationManager a)
    {
        Transform Fly(params Type[] parts) => Prefab<flyObject>(f => { foreach (Type t in parts) f.gameObject.AddComponent(t); f.endEffect = null; }).transform;
        a.coinPrefab = Fly(typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
        a.diamondPrefab = a.itemPrefab = a.pkSoulPrefab = a.pkSkillItemPrefab = Fly(typeof(tk2dSprite));
        a.scorePrefab = Fly(typeof(tk2dTextMesh));
        a.fishDeadParticles = new[] { Effect(), Effect(), Effect() };
        a.uiAward.holder.SetActive(false);
    }

    /// <summary>The skill buttons: Lock, Auto, torpedo panel, Rage, Diamond; five torpedo levels; the triple battery.</summary>
    static void SkillButtons(UISkillManager m)
    {
        SkillType[] types = { SkillType.Lock, SkillType.Auto, SkillType.Mutiple, SkillType.Rage, SkillType.Diamond };
        m.skills = Keep(m.skills, types.Length);
        m.skillTorpedoList = Keep(m.skillTorpedoList, 5);
        for (int i = 0; i < m.skills.Length; i++) m.skills[i].skilltype = types[i];
        for (int i = 0; i < m.skillTorpedoList.Length; i++)
        {
            UISkill t = m.skillTorpedoList[i];
            t.skilltype = SkillType.Torpedo;
            t.paramsList = new[] { (i + 1).ToString() };
            t.countLabel.text = "0";
        }
        m.skillTriple.skilltype = SkillType.Triple;
        m.torpedoTipList = m.torpedoTipList.Take(5).ToArray();
        foreach (UISkill s in m.skills.Concat(m.skillTorpedoList).Append(m.skillTriple))
        {
            s.gameObject.AddComponent<BoxCollider>();
            s.skillSp.spriteName = "skill1";
            s.lockHolder.SetActive(false);
            s.coolDown.gameObject.SetActive(false);
            s.status = SkillStatus.Enabled;
        }
    }

    /// <summary>A battery seat: bottom two seats, top two turned round; the lock bar shows only with a locked fish; level-up prizes sparkle.</summary>
    static void Seat(GameVariable.BatteryControl b, int seat)
    {
        b.registIndex = seat;
        b.transform.position = new Vector3(seat % 2 == 0 ? -0.6f : 0.6f, seat > 1 ? 0.9f : -0.9f, 0);
        if (seat > 1) b.transform.localEulerAngles = new Vector3(0, 0, 180);
        b.lockBarControl.gameObject.AddComponent<UISprite>();
        b.lockBarControl.gameObject.SetActive(false);
        foreach (UIItem prize in b.levelEffect.items) new GameObject("Sparkle").AddComponent<ParticleSystem>().transform.SetParent(prize.transform);
    }

    /// <summary>The HUD links the four seats; its windows, alerts and the jackpot reels are hidden until shown.</summary>
    static void GameHud(UIGameScene g, GameVariable.BatteryControl[] seats)
    {
        Keep(g.batterys, 0);
        g.prefabSetting.UISlefFish = Prefab<UIPKSelfFishControl>();
        g.batterys = seats;
        g.ruleTimeLabels = Keep(g.ruleTimeLabels, 4);
        foreach (JackPotControl j in g.GetComponentsInChildren<JackPotControl>(true)) j.RunPanel.gameObject.SetActive(false);
        foreach (GameObject alert in new[] { g.JLComming, g.LKComming, g.HYBossComming, g.fishTideTag.gameObject }) alert.SetActive(false);
        foreach (var f in typeof(GameWindowControl).GetFields())
            if (f.GetValue(g.gameWindowControl) is MonoBehaviour w && f.FieldType.Name.StartsWith("Window")) w.gameObject.SetActive(false);
        WindowUpgrade upgrade = g.gameWindowControl.windowUpgrade;
        Fill(upgrade, upgrade.transform, 1);
        Fill(g.gameWindowControl.windowPVP, g.gameWindowControl.windowPVP.transform, 1);
        upgrade.items = Keep(upgrade.items, GameCenter.GD.weaponUpgradeInfoes.Length);
    }

    // Keeps the first n of the parts filled in for an array field and removes the others from the scene.
    static T[] Keep<T>(T[] parts, int n) where T : Component
    {
        foreach (T p in parts.Skip(n)) UnityEngine.Object.DestroyImmediate(p.gameObject);
        return parts.Take(n).ToArray();
    }
}
