// The tests' harness: a fresh game and a fresh server stand-in (on free loopback ports) for each test, the player
// loop driven from the test, and a screen's objects built where a scene would hold them.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract partial class GameTest : IDisposable
{
    protected GameServer.Server Server;
    protected StringWriter Log = new StringWriter();
    static readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        ResetEngine();
        ResetStatics(typeof(GameControl).Assembly);
        string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
        Console.SetOut(Log);
        Server = GameServer.Server.Start(FreePort(), FreePort());
        // The shipped settings name the stand-in's default ports; this test's server listens on others.
        BranchSetting branch = (Resources.Load("Database/PackageSetting") as PackageSetting).GetBranchSetting();
        for (int i = 0; i < branch.serverList.Length; i++)
            branch.serverList[i].address = branch.serverList[i].address.Replace(":17080", ":" + Server.HttpPort);
        for (int i = 0; i < branch.serverSettingList.Length; i++)
            branch.serverSettingList[i].desc = branch.serverSettingList[i].desc.Replace(":17080", ":" + Server.HttpPort);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Server.Stop();
        if (Environment.GetEnvironmentVariable("GAME_TEST_LOG") is string dir) File.WriteAllText(Path.Combine(dir, GetType().Name + ".log"), Log.ToString());
    }

    /// <summary>
    /// Starts the game as the host does: one GameObject with GameControl. The project's prefabs are art with
    /// components on it; here each carries the component that its callers take from it.
    /// </summary>
    protected void Boot()
    {
        new GameObject("Game Control").AddComponent<GameControl>();
        BranchPerfabCollection p = GameCenter.GD.perfabCollection;
        p.perfabForShopWindow = Prefab<WindowShop>();
        p.perfabForWorldMessage = Prefab<WorldMessage>();
        p.perfabForWeChatAuthor = Prefab<UIWeChatAuthorControl>();
        p.perfabForGetItemEffect = Prefab<UIGetItemControl>();
        p.perfabForOfflineSaling = Prefab<UIOfflineSalingControl>();
        p.perfabForSevenDayDailRoll = Prefab<UISevenDayDialRollControl>(SevenDialParts);
        GameCenter.GD.nowLobbyInterface = Prefab<UISceneControl>();
        foreach (WeaponInfo w in GameCenter.GD.branchDatabase.weaponInfoes)
        {
            w.prefab = Prefab<Animator>();
            w.bullet = w.rageBullet = w.diamondBullet = Prefab<BulletControl>(b => b.fishNetPrefab = Effect()).transform;
        }
        FishPrefabs();
    }

    /// <summary>What the Login scene holds.</summary>
    protected UILogin LoginScene()
    {
        Reach(() => SceneManager.GetActiveScene().name == "Login");
        Transform ui = UIRootWithCamera();
        Make<WindowControl>(ui);
        Make<AlertBox>(ui);
        UILogin login = Make<UILogin>(ui);
        Reach(() => GameCenterLoginWorker.isInit && GameCenterLoginWorker.workerState == GameCenterLoginStatus.Idle);
        return login;
    }

    /// <summary>What the Lobby scene holds; returns once the lobby is entered (or reaches the given step).</summary>
    protected UILobby LobbyScene(SystemLobbyStatus reach = SystemLobbyStatus.InLobby)
    {
        Reach(() => SceneManager.GetActiveScene().name == "Lobby");
        Transform ui = UIRootWithCamera();
        Make<SoundManager>(setup: Sounds); // a root object: it outlives scene loads (DontDestroyOnLoad), the UI does not
        Make<LobbyWindowControl>(ui);
        Make<AlertBox>(ui);
        // The guide and the tutorial gift's box are hidden until a new user is guided.
        UILobby lobby = Make<UILobby>(ui, setup: l => { l.newGuideHolder.SetActive(false); l.GiftBox.SetActive(false); }, components: typeof(LobbyBranchControl));
        // On the way to the lobby a new user is guided: the player skips the guide, then takes the gift and taps it away.
        Reach(() => GameCenter.SystemLobbyState == reach || lobby.newGuideHolder.activeSelf || lobby.GiftBox.activeSelf);
        if (GameCenter.SystemLobbyState != reach && lobby.newGuideHolder.activeSelf)
        {
            lobby.SkipGuide();
            Reach(() => lobby == null);
            return LobbyScene(reach);
        }
        if (GameCenter.SystemLobbyState != reach)
        {
            lobby.ShowGift();
            GameCenter.WINDOW.getItemControl.blackholder.SendMessage("OnClick");
        }
        Reach(() => GameCenter.SystemLobbyState == reach);
        return lobby;
    }

    /// <summary>What the Game scene holds; returns once the room is entered.</summary>
    protected UIGameScene GameScene()
    {
        Reach(() => SceneManager.GetActiveScene().name == "Game");
        Transform ui = UIRootWithCamera();
        new GameObject("System");
        new GameObject("UIPKSkillPanel").transform.SetParent(ui);
        Make<AlertBox>(ui);
        Make<PathControl>(setup: FishPaths);
        Make<FishFormaitionManager>();
        Make<AnimationManager>(setup: Effects);
        Make<FishManager>();
        Make<FireControl>(ui);
        Make<UISkillManager>(ui, setup: SkillButtons);
        GameVariable.BatteryControl[] seats = Enumerable.Range(0, 4).Select(i => Make<GameVariable.BatteryControl>(ui, setup: b => Seat(b, i))).ToArray();
        UIGameScene game = Make<UIGameScene>(ui, setup: g => GameHud(g, seats));
        Reach(() => GameCenter.SystemGameState == SystemGameStatus.InGame);
        return game;
    }

    /// <summary>Boots and logs in as a guest from the Login screen, as the guest button does; returns in the lobby.</summary>
    protected UILobby LoginAsGuest()
    {
        Boot();
        LoginScene().RandomLogin();
        return LobbyScene();
    }

    protected bool Until(Func<bool> done, float seconds = 15) => EngineLoop.RunUntil(done, seconds);

    protected void Frames(int n) => EngineLoop.RunFrames(n);

    /// <summary>Runs the player loop until done, failing with the log when it doesn't come.</summary>
    protected void Reach(Func<bool> done, float seconds = 15)
    {
        Assert.True(Until(done, seconds), "not reached; log:\n" + Log);
    }

    /// <summary>
    /// Builds the object a scene would hold: a GameObject with T, whose engine and NGUI fields (and GameObject
    /// fields) get objects of their own, as the scene's inspector would link them. Awake runs once it is filled.
    /// </summary>
    protected static T Make<T>(Transform parent = null, bool keep = false, Action<T> setup = null, params Type[] components) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent);
        T c = go.AddComponent<T>();
        Fill(c, go.transform);
        foreach (Type t in components) Fill(go.AddComponent(t), go.transform);
        setup?.Invoke(c);
        if (keep) UnityEngine.Object.DontDestroyOnLoad(go);
        go.SetActive(true);
        return c;
    }

    /// <summary>A prefab, as a project would hold it: T (and other components) and their parts on an object outside the scene, cloned into the scene by Instantiate.</summary>
    protected static GameObject Prefab<T>(Action<T> setup = null, params Type[] components) where T : Component
    {
        FieldInfo building = typeof(GameObject).Assembly.GetType("UnityEngine.Scene").GetField("building", BindingFlags.Static | BindingFlags.NonPublic);
        building.SetValue(null, true);
        try
        {
            GameObject go = new GameObject(typeof(T).Name);
            T c = go.AddComponent<T>();
            foreach (Component x in components.Select(go.AddComponent).Prepend(c).ToArray()) Fill(x, go.transform, own: components.Length > 0);
            setup?.Invoke(c);
            return go;
        }
        finally { building.SetValue(null, false); }
    }

    /// <summary>The UI root with its camera that every scene holds; returns the camera, under which windows go.</summary>
    protected static Transform UIRootWithCamera()
    {
        UIRoot root = new GameObject("UI Root").AddComponent<UIRoot>();
        GameObject cam = new GameObject("Camera");
        cam.transform.SetParent(root.transform);
        cam.AddComponent<Camera>();
        cam.AddComponent<UICamera>();
        return cam.transform;
    }

    static void Fill(object target, Transform parent, int depth = 2, bool own = false)
    {
        for (Type t = target.GetType(); t != null && t.Assembly == typeof(GameControl).Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(target) is UnityEngine.Object o && o) continue;
                Type ft = f.FieldType;
                if (ft.IsArray && IsPart(ft.GetElementType(), depth))
                {
                    Array a = Array.CreateInstance(ft.GetElementType(), 10);
                    for (int i = 0; i < a.Length; i++) a.SetValue(Part(ft.GetElementType(), f.Name + i, parent, depth), i);
                    f.SetValue(target, a);
                }
                else if (IsPart(ft, depth)) f.SetValue(target, (own ? Own(ft, parent) : null) ?? Part(ft, f.Name, parent, depth, own));
            }
    }

    // In a prefab of several components, a game component on this object or one above it is the one linked.
    static Component Own(Type t, Transform at)
    {
        for (; t.Assembly == typeof(GameControl).Assembly && at != null; at = at.parent)
            if (at.GetComponent(t) is Component c) return c;
        return null;
    }

    // Windows that the code makes from a prefab when it needs them are not linked in a scene.
    static readonly Type[] fromPrefab = { typeof(WindowShop), typeof(WorldMessage), typeof(UIWeChatAuthorControl), typeof(UIGetItemControl),
        typeof(UIOfflineSalingControl), typeof(UISevenDayDialRollControl), typeof(UISceneControl) };

    // The engine's and NGUI's components are always linked; the game's own ones down to a depth, as a scene nests them.
    static bool IsPart(Type t, int depth) => t == typeof(GameObject) || t == typeof(Transform)
        || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !fromPrefab.Contains(t) && (t.Assembly == typeof(GameObject).Assembly || depth > 0
            || typeof(UIRect).IsAssignableFrom(t) || typeof(UIWidgetContainer).IsAssignableFrom(t) || t == typeof(UIInput)
            || t == typeof(UIScrollView) || t == typeof(UIPlayTween) || t == typeof(UISpriteAnimation) || typeof(UITweener).IsAssignableFrom(t)));

    static object Part(Type t, string name, Transform parent, int depth, bool own = false)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        if (t == typeof(GameObject)) return go;
        if (t == typeof(Transform)) return go.transform;
        Component c = go.AddComponent(t);
        if (c is UIWidget w) w.gameObject.AddComponent<BoxCollider>();
        if (c is UIScrollView) go.AddComponent<UIPanel>();
        if (t.Assembly == typeof(GameControl).Assembly) Fill(c, go.transform, depth - 1, own);
        return c;
    }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Forgets every object of the last test's scene, with its coroutines, timers and loaded assets.</summary>
    static void ResetEngine()
    {
        Assembly engine = typeof(GameObject).Assembly;
        foreach (string type in new[] { "UnityEngine.Scene", "UnityEngine.Resources", "UnityEngine.SceneManagement.SceneManager" })
            foreach (FieldInfo f in engine.GetType(type).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (f.GetValue(null) is IList l) l.Clear();
                else if (f.GetValue(null) is IDictionary d && f.Name == "loaded") d.Clear();
        engine.GetType("UnityEngine.SceneManagement.SceneManager").GetField("active", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "Boot");
    }

    /// <summary>The game keeps its state in statics: each test starts them anew, as a new process would.</summary>
    static void ResetStatics(Assembly game)
    {
        Type[] types = game.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains('<')
            && t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.IsLiteral && !f.IsInitOnly)).ToArray();
        foreach (Type t in types)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        // A type initializer runs once by reflection's rules, so it is called through its entry point again.
        foreach (Type t in types)
            if (t.TypeInitializer != null) unsafe { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
    }
}
