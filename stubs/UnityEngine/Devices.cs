// Stand-in for the Unity engine's devices and renderer: rendering, physics, audio, particles, animators,
// cameras, screen, input, the Android bridge and the immediate-mode GUI. They hold their values and show nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue;
        public Material(Shader shader) { name = shader?.name; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        byte[] data;
        public Texture2D(int width, int height) { }
        /// <summary>
        /// Width and height are ignored and no image is decoded; any non-empty bytes count as
        /// success, where Unity returns false for data it cannot decode.
        /// </summary>
        public bool LoadImage(byte[] data) { this.data = data; return data != null && data.Length > 0; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Avatar : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Renderer : Component
    {
        Material mat;
        public Material sharedMaterial { get => mat; set => mat = value; }
        /// <summary>
        /// material and sharedMaterial are one object here; Unity gives the renderer its own copy
        /// of the shared material on first use of material.
        /// </summary>
        public Material material { get => mat ?? (mat = new Material(null)); set => mat = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public void SetVertexCount(int count) => Array.Resize(ref points, count);
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public void SetWidth(float start, float end) { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioBehaviour : Behaviour { }

    public class AudioSource : AudioBehaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, since no clip ever ends here, and PlayOneShot plays
        /// nothing.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public bool IsTag(string tag) => false;
    }

    // No controller is played: a state only counts its time, one second a loop.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        float started = Time.time;
        public Avatar avatar;
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        /// <summary>
        /// string.GetHashCode is randomized per process in .NET, so unlike Unity's hash these
        /// values change from run to run.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => bools[name] = value;
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => started = Time.time - normalizedTime;
        public void Update(float deltaTime) => started -= deltaTime;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = (Time.time - started) * speed };
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public struct Bounds
    {
        public Vector3 center;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public Bounds bounds => new Bounds { center = transform.TransformPoint(center) };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        // Project layers are not known here, so each new name takes the next free user layer.
        public static int NameToLayer(string layerName)
        {
            lock (names)
            {
                // Unity returns -1 for a layer name the project does not define; here the name is
                // added instead.
                if (!names.Contains(layerName)) names.Add(layerName);
                return names.IndexOf(layerName);
            }
        }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);

        // Box colliders of active objects on the mask, each a box in its transform's space.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider box in Scene.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.GetComponents<BoxCollider>()))
            {
                if (!box.enabled) continue;
                Vector3 o = box.transform.InverseTransformPoint(origin) - box.center;
                Vector3 d = box.transform.InverseTransformPoint(origin + dir) - box.transform.InverseTransformPoint(origin);
                float near = 0f, far = maxDistance;
                if (Slab(o.x, d.x, box.size.x / 2, ref near, ref far) && Slab(o.y, d.y, box.size.y / 2, ref near, ref far) && Slab(o.z, d.z, box.size.z / 2, ref near, ref far))
                    hits.Add(new RaycastHit { collider = box, point = origin + dir * near });
            }
            return hits.ToArray();
        }

        static bool Slab(float o, float d, float half, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-8f) return Math.Abs(o) <= half;
            float a = (-half - o) / d, b = (half - o) / d;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }

    // An orthographic camera of half-height 1 (NGUI's convention) looking down its forward axis.
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first camera found is taken, whatever its tag; Unity takes the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((v.x / Aspect + 1f) / 2f * Screen.width, (v.y + 1f) / 2f * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 v = new Vector3((position.x / Screen.width * 2f - 1f) * Aspect, position.y / Screen.height * 2f - 1f, position.z);
            return transform.position + transform.rotation * v;
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);

        static float Aspect => (float)Screen.width / Screen.height;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static Resolution currentResolution => new Resolution { width = 1280, height = 720 };
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50, Q = 113, S = 115,
        Keypad1 = 257, Keypad2 = 258, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    public static class Input
    {
        /// <summary>
        /// No input ever arrives: the mouse stays at zero and every key reads as up.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
    }

    public static class SystemInfo
    {
        // Stable for one machine and data folder.
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Application.persistentDataPath))).ToLowerInvariant();
    }

    public sealed class Ping { }

    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        /// <summary>
        /// Nothing is called in Java; the call is only logged, and GetStatic gives the default
        /// value except for AndroidJavaObject.
        /// </summary>
        public void Call(string methodName, params object[] args) => Debug.Log("[Android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("[Android] " + className + "." + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public static class GUILayout
    {
        /// <summary>
        /// A button is never pressed here and nothing is drawn.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }
}
