// Stand-in for the Unity engine's player loop, Time, Application, Debug and SceneManager.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        const double FrameSeconds = 1.0 / 60.0;
        static double last = -1, next;

        public static void Run()
        {
            while (!Application.quitting) Frame();
            foreach (MonoBehaviour mb in Scene.behaviours.ToArray()) if (mb.live) Scene.Call(mb, "OnApplicationQuit");
            Application.quitting = false;
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static bool RunUntil(Func<bool> done, float seconds)
        {
            double end = Time.clock.Elapsed.TotalSeconds + seconds;
            while (!done())
            {
                if (Time.clock.Elapsed.TotalSeconds >= end) return false;
                Frame();
            }
            return true;
        }

        static void Frame()
        {
            double now = Time.clock.Elapsed.TotalSeconds;
            if (now < next) { Thread.Sleep(TimeSpan.FromSeconds(next - now)); now = Time.clock.Elapsed.TotalSeconds; }
            next = (now - next > FrameSeconds ? now : next) + FrameSeconds;
            Time.deltaTime = last < 0 ? (float)FrameSeconds : (float)Math.Min(now - last, 0.3333333);
            last = now;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Scene.Frame();
        }
    }

    public static class Time
    {
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        internal static volatile bool quitting;
        public static bool isPlaying => true;
        public static bool runInBackground { get; set; }
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Unity derives this path from the platform and the project's company and product names,
        /// whereas this stub reads an environment variable, falls back to a folder under the user
        /// profile, and creates the directory on every read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game", "persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>
        /// Unity opens the URL in the system's handler, whereas this stub only writes it to the
        /// console.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);
        public static void Quit() => quitting = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);

        static void Write(string kind, object message) =>
            Console.Out.WriteLine(kind + (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", " | "));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "Boot";
        static readonly List<(string name, AsyncOperation op)> pending = new List<(string, AsyncOperation)>();

        public static Scene GetActiveScene() => new Scene { name = active };

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            pending.Add((sceneName, op));
            return op;
        }

        // Run at the start of the next frame: the scenes are empty, so a load only clears what is not kept.
        internal static void RunPending()
        {
            foreach (var p in pending.ToArray())
            {
                pending.Remove(p);
                foreach (GameObject g in UnityEngine.Scene.objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray())
                    UnityEngine.Scene.DestroyNow(g);
                active = p.name;
                p.op.done = true;
            }
        }
    }
}
