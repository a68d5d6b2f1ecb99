// Stand-in for the Unity engine's scripting runtime: MonoBehaviour, its magic methods, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public void Invoke(string methodName, float time) => Scene.invokes.Add(new Scene.Timer { owner = this, method = methodName, at = Time.time + time });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scene.invokes.Add(new Scene.Timer { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => Scene.invokes.RemoveAll(t => t.owner == (object)this);
        public void CancelInvoke(string methodName) => Scene.invokes.RemoveAll(t => t.owner == (object)this && t.method == methodName);
        public bool IsInvoking() => Scene.invokes.Any(t => t.owner == (object)this);
        public bool IsInvoking(string methodName) => Scene.invokes.Any(t => t.owner == (object)this && t.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Scene.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Scene.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Scene.StartRoutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Scene.StopRoutines(r => r.owner == (object)this && r.root == routine);
        public void StopCoroutine(Coroutine routine) => Scene.StopRoutines(r => r.owner == (object)this && r.handle == routine);
        public void StopCoroutine(string methodName) => Scene.StopRoutines(r => r.owner == (object)this && r.method == methodName);
        public void StopAllCoroutines() => Scene.StopRoutines(r => r.owner == (object)this);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { internal Scene.Routine routine; }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public virtual bool isDone => done;
    }

    // The scene and the per-frame work of the player loop.
    internal static class Scene
    {
        internal class Timer { public MonoBehaviour owner; public string method; public float at, rate; }
        internal class Routine
        {
            public MonoBehaviour owner; public IEnumerator root; public string method; public Coroutine handle;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait; public float until; public int frame; public bool done;
        }

        internal static bool building;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object r = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (r is IEnumerator e && name == "Start") StartRoutine(mb, e, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's active state.
        internal static void Sync(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.inScene) return;
            bool act = mb.go.activeInHierarchy;
            if (act && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            bool on = act && mb.enabled && !mb.destroyed && mb.go.activeInHierarchy;
            if (on && !mb.live) { mb.live = true; Call(mb, "OnEnable"); if (!mb.started && !startQueue.Contains(mb)) startQueue.Add(mb); }
            else if (!on && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
            if (!act) StopRoutines(r => r.owner == (object)mb);
        }

        internal static void Sync(GameObject go)
        {
            foreach (GameObject g in go.Tree(true).ToArray())
                foreach (MonoBehaviour mb in g.comps.OfType<MonoBehaviour>().ToArray()) Sync(mb);
        }

        internal static void Message(GameObject[] targets, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (GameObject g in targets)
                if (g.activeInHierarchy)
                    foreach (MonoBehaviour mb in g.comps.OfType<MonoBehaviour>().ToArray()) any |= Call(mb, name, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string method)
        {
            if (e == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner, root = e, method = method, handle = new Coroutine() };
            r.handle.routine = r;
            r.stack.Push(e);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopRoutines(Predicate<Routine> match)
        {
            foreach (Routine r in routines.Where(r => match(r)).ToArray()) { r.done = true; routines.Remove(r); }
        }

        static void Step(Routine r)
        {
            while (!r.done)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); r.done = true; routines.Remove(r); return; }
                if (r.done) return;
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { r.done = true; routines.Remove(r); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { r.stack.Push(nested); continue; }
                r.wait = y;
                r.frame = Time.frameCount;
                if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Routine r, bool endOfFrame)
        {
            switch (r.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= r.until;
                case Coroutine c: return !endOfFrame && (c.routine == null || c.routine.done);
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case CustomYieldInstruction cy: return !endOfFrame && !cy.keepWaiting;
                default: return !endOfFrame && Time.frameCount > r.frame;
            }
        }

        internal static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.done) continue;
                if (r.owner.destroyed) { StopRoutines(x => x == r); continue; }
                if (Ready(r, endOfFrame)) Step(r);
            }
        }

        internal static void Frame()
        {
            SceneManagement.SceneManager.RunPending();
            while (startQueue.Count > 0)
            {
                MonoBehaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                    if (!mb.destroyed && mb.live && !mb.started) { mb.started = true; Call(mb, "Start"); }
            }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times per frame on its own fixed timestep.
            Each("FixedUpdate");
            Each("Update");
            RunRoutines(false);
            Each("LateUpdate");
            RunRoutines(true);
            foreach (Timer t in invokes.ToArray())
            {
                if (!invokes.Contains(t) || t.at > Time.time) continue;
                if (t.owner.destroyed) { invokes.Remove(t); continue; }
                if (t.rate > 0) t.at += t.rate; else invokes.Remove(t);
                if (!Call(t.owner, t.method)) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
            }
            foreach (var d in pendingDestroys.ToArray())
                if (d.at <= Time.time) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
        }

        static void Each(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started && !mb.destroyed) Call(mb, name);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (obj is GameObject go)
            {
                GameObject[] tree = go.Tree(true).ToArray();
                foreach (GameObject g in tree) foreach (Component c in g.comps.ToArray()) if (!(c is Transform)) DestroyNow(c);
                foreach (GameObject g in tree) { g.destroyed = true; g.transform.destroyed = true; objects.Remove(g); }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                return;
            }
            if (obj is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                StopRoutines(r => r.owner == (object)mb);
                invokes.RemoveAll(t => t.owner == (object)mb);
                behaviours.Remove(mb);
                startQueue.Remove(mb);
            }
            obj.destroyed = true;
            (obj as Component)?.go.comps.Remove((Component)obj);
        }

        // Instantiate: clones the hierarchy, copies the serialized fields and maps references inside it to the clones.
        internal static Object Clone(Object original, Transform parent, (Vector3 pos, Quaternion rot)? at)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (srcGo == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            building = true;
            GameObject root;
            try { root = CloneTree(srcGo, map); }
            finally { building = false; }
            foreach (var pair in map) if (pair.Key is Component sc) CopyFields(sc, pair.Value, map);
            root.name = srcGo.name + "(Clone)";
            if (at != null) { root.transform.lp = at.Value.pos; root.transform.lr = at.Value.rot; }
            foreach (GameObject g in root.Tree(true)) { g.inScene = true; objects.Add(g); behaviours.AddRange(g.comps.OfType<MonoBehaviour>()); }
            if (parent != null) root.transform.SetParent(parent, false);
            Sync(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name) { layer = src.layer, active = src.active };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.lp = src.transform.lp; g.transform.lr = src.transform.lr; g.transform.ls = src.transform.ls;
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CloneTree(child.go, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serialized.TryGetValue(type, out FieldInfo[] fs)) return fs;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType)));
            return serialized[type] = list.ToArray();
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t))
                || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null field stays null in the clone, whereas Unity's serializer fills a null
                // field of a plain serializable class type with a new instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    IList nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in l) nl.Add(CloneValue(item, map, depth));
                    return nl;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > 7) return v;
            object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
