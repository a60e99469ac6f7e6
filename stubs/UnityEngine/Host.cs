// Stand-in for the Unity engine's player loop, scene loading and message sending (UnityEngine).
// Host is what a host program (the example, the tests) uses in place of the engine: it builds
// scenes, steps frames, presses keys and clicks buttons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> Objects = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static List<MonoBehaviour> deferred;
        static int pendingScene = -1;
        static float fixedAccumulator;

        class InvokeTimer { public MonoBehaviour target; public string method; public float at; }

        /// <summary>Forgets every object, scene, timer and key; time and the time scale start again.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToList()) go.destroyed = true;
            Objects.Clear(); scenes.Clear(); pendingDestroy.Clear(); invokes.Clear();
            Coroutines.All.Clear();
            Physics.Reset();
            deferred = null; pendingScene = -1; fixedAccumulator = 0;
            Time.Reset(); Input.Reset(); Application.Reset();
            RenderSettings.fog = false;
        }

        /// <summary>Turns a built object into a prefab: outside every scene, it only serves Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            foreach (var t in go.GetComponentsInChildren<Transform>(true)) Objects.Remove(t.gameObject);
            return go;
        }

        /// <summary>The first object of the scene with this name, active or not (for the host's own checks).</summary>
        public static GameObject FindAny(string name)
        {
            foreach (var go in Objects) if (go.name == name) return go;
            throw new InvalidOperationException("No object named " + name);
        }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Builds objects as a scene does: Awake and OnEnable run once the whole build is done.</summary>
        public static void Build(Action build)
        {
            bool outer = deferred == null;
            if (outer) deferred = new List<MonoBehaviour>();
            try { build(); }
            finally
            {
                if (outer)
                {
                    var list = deferred; deferred = null;
                    foreach (var mb in list)
                        if (!mb.destroyed && mb.gameObject.activeInHierarchy && !mb.awoken) Awaken(mb);
                }
            }
        }

        /// <summary>Unloads every object and builds scene n now.</summary>
        public static void LoadScene(int n)
        {
            if (!scenes.ContainsKey(n)) throw new ArgumentException("No scene registered with index " + n);
            foreach (var go in Objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            pendingDestroy.Clear(); invokes.Clear();
            Application.loadedLevel = n;
            Build(scenes[n]);
        }
        internal static void RequestScene(int n) { pendingScene = n; }

        public static void Step(float dt)
        {
            Time.BeginFrame(dt);
            RunStarts();
            fixedAccumulator += dt * Time.timeScale;
            // Every fixed step the accumulated time allows runs in this frame, however many that
            // is. Unity also caps a frame's time at Time.maximumDeltaTime, which this loop does
            // not.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixed();
                Each("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.EndFixed();
            }
            RunStarts();
            Each("Update");
            foreach (var go in Objects.ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToList())
                        if (!c.destroyed && (!(c is Behaviour b) || b.enabled) && !(c is MonoBehaviour)) c.EngineUpdate();
            RunInvokes();
            Coroutines.Resume();
            Each("LateUpdate");
            EndOfFrame();
        }

        /// <summary>Steps frames of dt until the given seconds of real time have passed.</summary>
        public static void Run(float seconds, float dt = 0.05f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>A click on a button: its onClick runs if it is active and interactable.</summary>
        public static void Click(UI.Button button)
        {
            if (button.gameObject.activeInHierarchy && button.enabled && button.interactable) button.onClick.Invoke();
        }
        public static void Click(GameObject go)
        {
            var b = go.GetComponent<UI.Button>();
            if (b != null) { Click(b); return; }
            if (go.activeInHierarchy) go.SendMessage("OnMouseDown");
        }

        static void RunStarts()
        {
            foreach (var mb in Behaviours())
                if (!mb.started && mb.awoken)
                {
                    mb.started = true;
                    var r = Messages.Call(mb, "Start", null);
                    if (r is IEnumerator e) Coroutines.Start(mb, e, null);
                }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in Objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) yield return mb;
            }
        }

        static void Each(string message)
        {
            foreach (var mb in Behaviours()) if (mb.started) Messages.Call(mb, message, null);
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (Time.time < inv.at) continue;
                invokes.Remove(inv);
                Messages.Call(inv.target, inv.method, null);
            }
        }

        static void EndOfFrame()
        {
            foreach (var p in pendingDestroy.ToList())
                if (Time.time >= p.Value) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
            Input.EndFrame();
            if (pendingScene >= 0) { int n = pendingScene; pendingScene = -1; LoadScene(n); }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            invokes.Add(new InvokeTimer { target = mb, method = method, at = Time.time + delay });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Any(i => i.target == mb && i.method == method);
        }

        internal static void Register(GameObject go) { Objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            if (c is Collider col) Physics.Add(col);
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy)
            {
                if (deferred != null) deferred.Add(mb); else Awaken(mb);
            }
        }

        static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Messages.Call(mb, "Awake", null);
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnEnable", null);
        }

        internal static void ActivationChanged(GameObject root, bool nowActive)
        {
            var all = new List<GameObject>();
            Gather(root.transform, all, nowActive);
            foreach (var go in all)
                foreach (var c in go.components.ToList())
                {
                    if (c.destroyed) continue;
                    if (c is MonoBehaviour mb)
                    {
                        if (nowActive)
                        {
                            if (!go.activeInHierarchy || mb.destroyed) continue;
                            if (!mb.awoken)
                            {
                                if (deferred != null) deferred.Add(mb); else Awaken(mb);
                            }
                            else if (mb.enabled) Messages.Call(mb, "OnEnable", null);
                        }
                        else
                        {
                            // Deactivating an object stops all coroutines of its scripts, enabled
                            // or not, as in Unity.
                            Coroutines.Stop(mb, x => true);
                            if (mb.awoken && mb.enabled) Messages.Call(mb, "OnDisable", null);
                        }
                    }
                    else if (c is Behaviour b && nowActive && b.enabled) b.OnEngineEnable();
                }
        }

        static void Gather(Transform t, List<GameObject> all, bool nowActive)
        {
            // Children that are themselves inactive do not change state with their parent.
            all.Add(t.gameObject);
            foreach (var ch in t.children.ToList()) if (ch.gameObject.active) Gather(ch, all, nowActive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy) return;
            if (b is MonoBehaviour mb)
            {
                if (!mb.awoken) return;
                Messages.Call(mb, b.enabled ? "OnEnable" : "OnDisable", null);
            }
            else if (b.enabled) b.OnEngineEnable();
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var ch in go.transform.children.ToList()) DestroyNow(ch.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToList()) DestroyComponent(c, active);
                go.destroyed = true;
                if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
                Objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.Stop(mb, x => true);
                if (active && mb.awoken && mb.enabled) Messages.Call(mb, "OnDisable", null);
                if (mb.awoken) Messages.Call(mb, "OnDestroy", null);
                invokes.RemoveAll(i => i.target == mb);
            }
            if (c is Collider col) Physics.Remove(col);
            c.destroyed = true;
        }
    }

    /// <summary>Calls a script's message method by name, public or private, with or without an argument.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
            return cache[(type, name)] = list.ToArray();
        }

        public static bool Has(MonoBehaviour mb, string name) { return Find(mb.GetType(), name).Length > 0; }

        public static object Call(MonoBehaviour mb, string name, object arg, bool required = false)
        {
            var methods = Find(mb.GetType(), name);
            foreach (var m in methods)
            {
                var ps = m.GetParameters();
                object[] args;
                if (ps.Length == 0) args = null;
                else if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) args = new[] { arg };
                else continue;
                try { return m.Invoke(mb, args); }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            if (required || (methods.Length > 0 && arg != null))
                Debug.LogError("Method " + name + (arg != null ? "(" + arg.GetType().Name + ")" : "") + " not found on " + mb.GetType().Name);
            return null;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal bool done;
    }

    internal static class Coroutines
    {
        internal static List<Coroutine> All = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            // As in Unity, a coroutine on an inactive object is not started: an error is logged
            // and null is returned.
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            co.stack.Push(routine);
            All.Add(co);
            Advance(co);
            return co;
        }

        public static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in All.Where(c => c.owner == owner && which(c)).ToList()) { co.done = true; All.Remove(co); }
        }

        static bool Ready(object w)
        {
            switch (w)
            {
                case null: return true;
                case WaitForSeconds s: return Time.time >= s.until;
                case Coroutine c: return c.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        public static void Resume()
        {
            foreach (var co in All.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; All.Remove(co); continue; }
                if (!Ready(co.waiting)) continue;
                Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                var top = co.stack.Peek();
                if (!top.MoveNext()) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (co.done) return;
                if (y is WaitForSeconds s) s.until = Time.time + s.seconds;
                if (y is WaitForSecondsRealtime r) r.until = Time.realtimeSinceStartup + r.seconds;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waiting = y;
                return;
            }
            co.done = true;
            All.Remove(co);
        }
    }

    /// <summary>Copies an object's hierarchy as Unity's Instantiate does: serialized fields are copied,
    /// and references into the original hierarchy point into the copy.</summary>
    internal static class Cloner
    {
        public static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Host.Build(() =>
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                foreach (var pair in map) if (pair.Value is Collider col) Physics.Add(col);
                foreach (var go in map.Values.OfType<GameObject>())
                    foreach (var mb in go.components.OfType<MonoBehaviour>())
                        if (go.activeInHierarchy) Host.ComponentAdded(mb);
            });
            return original is Component c2 ? (Object)map[c2] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in src.transform.children)
            {
                var cc = CopyTree(ch.gameObject, map);
                cc.transform.m_Parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(Map(e, map));
                return n;
            }
            // Other reference values, such as instances of a [Serializable] class, are shared with
            // the original here. Unity's Instantiate gives the copy its own instances.
            return v;
        }
    }
}
