// Stand-in for the Unity engine (UnityEngine player loop, Time, Input, SceneManagement).
// Scenes are not written. The host's sceneBuilder creates a scene's objects; after it returns, every null
// serialized reference (public or [SerializeField] field of GameObject/Component/asset type, arrays and lists of them)
// of the game's components made in that scene is filled: with a host-made object named like the field (a root, or in the
// owner's hierarchy), else for the game's own types with an object of that type in the owner's hierarchy or a live active
// one, else with a new blank active object named after the field, parented under the owner (so Instantiate copies it
// with the owner) and carrying that component; blanks get their references filled too. Asset fields get blank assets.
// Null arrays/lists become empty; null elements are filled. Then Awake/OnEnable run and sceneLoaded is raised.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static Action<string> sceneBuilder;
        public static Action<string> log = Console.WriteLine;
        // A frame runs as on Unity's main thread: task continuations started in it (Firebase's ContinueWith) run at once.
        public static void Frame(float deltaTime = 0.1f) { var t = new System.Threading.Tasks.Task(() => Engine.Frame(deltaTime)); t.RunSynchronously(MainThread.instance); t.GetAwaiter().GetResult(); }
        public static void Reset() { Engine.Reset(); }
        public static List<GameObject> AllObjects() { return new List<GameObject>(Engine.objects); }
    }

    sealed class MainThread : System.Threading.Tasks.TaskScheduler
    {
        internal static readonly MainThread instance = new MainThread();
        protected override void QueueTask(System.Threading.Tasks.Task task) { TryExecuteTask(task); }
        protected override bool TryExecuteTaskInline(System.Threading.Tasks.Task task, bool queued) { return TryExecuteTask(task); }
        protected override IEnumerable<System.Threading.Tasks.Task> GetScheduledTasks() { return new System.Threading.Tasks.Task[0]; }
    }

    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static HashSet<GameObject> ddol = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        internal static List<MonoBehaviour> pendingAwake;
        internal static string pendingScene;
        internal static AsyncOperation pendingOp;
        internal static int frame;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void RemoveRef<T>(List<T> l, T x) where T : class { int i = l.FindIndex(y => ReferenceEquals(y, x)); if (i >= 0) l.RemoveAt(i); }

        internal static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); ddol.Clear();
            pendingAwake = null; pendingScene = null; pendingOp = null; frame = 0;
            Time.Reset();
            SceneManager.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            RemoteSettings.Reload();
            Resources.cache.Clear();
            Application.quitRequested = false; Application.lastOpenedURL = null;
        }

        internal static object Send(MonoBehaviour mb, string msg)
        {
            var type = mb.GetType();
            var key = (type, msg);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(msg, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Added(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Add(mb);
            if (pendingAwake != null) pendingAwake.Add(mb);
            else if (c.go.activeInHierarchy) Activate(mb);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.en && !mb.live && !mb.destroyed && mb.go.activeInHierarchy) { mb.live = true; Send(mb, "OnEnable"); }
        }

        internal static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
            if (stopCoroutines) StopCoroutines(mb);
        }

        static void Subtree(GameObject g, List<GameObject> l) { l.Add(g); foreach (var c in g.transform.children.ToArray()) Subtree(c.go, l); }

        internal static void Propagate(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (was == now) return;
            var l = new List<GameObject>();
            Subtree(g, l);
            foreach (var o in l)
                foreach (var c in o.components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    if (now && o.activeInHierarchy && (pendingAwake == null || mb.awoken)) Activate(mb);
                    else if (!now) Deactivate(mb, true);
                }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            var g = o as GameObject;
            if (g != null)
            {
                var l = new List<GameObject>();
                Subtree(g, l);
                foreach (var x in l) foreach (var c in x.components) if (c is MonoBehaviour mb) Deactivate(mb, true);
                foreach (var x in l) foreach (var c in x.components) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                foreach (var x in l)
                {
                    x.destroyed = true;
                    foreach (var c in x.components) { c.destroyed = true; if (c is MonoBehaviour mb) RemoveRef(behaviours, mb); }
                    RemoveRef(objects, x);
                }
                if (g.transform.par != null) RemoveRef(g.transform.par.children, g.transform);
                ddol.Remove(g);
                return;
            }
            var comp = o as Component;
            // Destroying a Transform quietly does nothing here; Unity logs an error and leaves the
            // object as it is.
            if (comp is Transform) return;
            if (comp is MonoBehaviour b)
            {
                Deactivate(b, true);
                if (b.awoken) Send(b, "OnDestroy");
                RemoveRef(behaviours, b);
            }
            if (comp != null) RemoveRef(comp.go.components, comp);
            o.destroyed = true;
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
        {
            if (e == null) return null;
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb };
            c.stack.Push(e);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb) { foreach (var c in coroutines) if (ReferenceEquals(c.owner, mb)) c.done = true; }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                var e = c.stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (c.done) return;
                if (!moved) { c.stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator ie) { c.stack.Push(ie); continue; }
                c.wait = y;
                c.frame = frame + 1;
                if (y is WaitForSeconds w) c.until = Time.now + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (c.wait is WaitForSeconds) return Time.now >= c.until - 1e-5;
            if (c.wait is Coroutine o) return o.done;
            if (c.wait is AsyncOperation a) return a.isDone;
            return frame >= c.frame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- frame
        internal static void Frame(float dt)
        {
            frame++;
            Time.Advance(dt);
            Input.BeginFrame();
            if (pendingScene != null) LoadNow();
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.live && !mb.started)
                {
                    mb.started = true;
                    var r = Send(mb, "Start") as IEnumerator;
                    if (r != null) mb.StartCoroutine(r);
                }
            // Only Start and Update are sent each frame; FixedUpdate and LateUpdate, which Unity
            // calls, never run in this stub.
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.live && mb.started) Send(mb, "Update");
            RunCoroutines(false);
            RunCoroutines(true);
            for (int guard = 0; guard < 100; guard++)
            {
                var due = destroyQueue.FindAll(p => p.Value <= Time.now + 1e-5);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(p => p.Value <= Time.now + 1e-5);
                foreach (var p in due) DestroyNow(p.Key);
            }
            Input.EndFrame();
        }

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingScene = name;
            pendingOp = op;
        }

        static void LoadNow()
        {
            string name = pendingScene;
            var op = pendingOp;
            pendingScene = null; pendingOp = null;
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.par == null && !ddol.Contains(g)) DestroyNow(g);
            SceneManager.SetActive(name);
            Time.levelLoad = Time.now;
            int first = objects.Count;
            pendingAwake = new List<MonoBehaviour>();
            var awake = pendingAwake;
            try
            {
                if (EngineHost.sceneBuilder != null) EngineHost.sceneBuilder(name);
                var built = objects.GetRange(first, objects.Count - first);
                var blanks = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
                for (int i = first; i < objects.Count; i++)
                    foreach (var c in objects[i].components.ToArray()) Fill(c, built, blanks);
            }
            finally { pendingAwake = null; }
            foreach (var mb in awake) if (!mb.destroyed && mb.go.activeInHierarchy) Activate(mb);
            // An asynchronous load finishes in the same single frame that builds the scene; in
            // Unity it can take several frames.
            if (op != null) op.isDone = true;
            SceneManager.RaiseLoaded();
        }

        // ---- scene reference filling
        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static Type RefType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return t;
        }

        static bool Fillable(Type t)
        {
            if (!typeof(Object).IsAssignableFrom(t) || t == typeof(Object)) return false;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return !t.IsAbstract && !t.IsInterface;
            return !t.IsAbstract && t != typeof(TextAsset) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        static void Fill(Component c, List<GameObject> built, HashSet<GameObject> blanks)
        {
            for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    var et = RefType(f.FieldType);
                    if (!Fillable(et)) continue;
                    var v = f.GetValue(c);
                    if (f.FieldType.IsArray)
                    {
                        var a = (Array)v;
                        if (a == null) { f.SetValue(c, Array.CreateInstance(et, 0)); continue; }
                        for (int i = 0; i < a.Length; i++) if (a.GetValue(i) as Object == null) a.SetValue(Make(et, f.Name, c.go, built, blanks), i);
                    }
                    else if (et != f.FieldType)
                    {
                        var l = (IList)v;
                        if (l == null) { f.SetValue(c, Activator.CreateInstance(f.FieldType)); continue; }
                        for (int i = 0; i < l.Count; i++) if (l[i] as Object == null) l[i] = Make(et, f.Name, c.go, built, blanks);
                    }
                    else if (v as Object == null) f.SetValue(c, Make(et, f.Name, c.go, built, blanks));
                }
        }

        static Object Make(Type t, string field, GameObject owner, List<GameObject> built, HashSet<GameObject> blanks)
        {
            bool isGo = t == typeof(GameObject), isComp = typeof(Component).IsAssignableFrom(t);
            if (!isGo && !isComp) { var asset = (Object)Activator.CreateInstance(t); asset.name = field; return asset; }
            var scope = owner.transform;
            while (scope.par != null && scope.par.go.active) scope = scope.par;
            foreach (var g in built)
                if (!g.destroyed && !blanks.Contains(g) && string.Equals(g.name, field, StringComparison.OrdinalIgnoreCase)
                    && (g.transform.par == null || g.transform.IsChildOf(scope)))
                {
                    if (isGo) return g;
                    var have = g.GetComponent(t);
                    if (have != null) return have;
                }
            if (isComp && t.Assembly != typeof(Object).Assembly)
            {
                var l = new List<Component>();
                scope.go.Collect(l, true, t);
                if (l.Count > 0) return l[0];
                var found = Object.FindObjectOfType(t);
                if (found != null) return found;
            }
            var b = new GameObject(field);
            blanks.Add(b);
            b.transform.SetParent(owner.transform, false);
            if (isGo) return b;
            return b.AddComponent(t);
        }

        // ---- Instantiate
        internal static Object Clone(Object original, Transform parent, Vector3? pos)
        {
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (pos.HasValue) root.transform.position = pos.Value;
            foreach (var p in map)
                if (p.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)p.Value, map);
            var l = new List<GameObject>();
            Subtree(root, l);
            foreach (var g in l) foreach (var c in g.components.ToArray()) Added(c);
            return map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name);
            g.tag = s.tag; g.layer = s.layer; g.active = s.active;
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.CopyFrom(s.transform);
            foreach (var c in s.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var ch in s.transform.children)
            {
                var cg = CloneTree(ch.go, map);
                cg.transform.par = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
        {
            if (s is Behaviour sb) ((Behaviour)d).en = sb.en;
            var stubs = typeof(Object).Assembly;
            for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t.Assembly == stubs ? typeof(Delegate).IsAssignableFrom(f.FieldType) : !Serialized(f)) continue;
                    f.SetValue(d, MapValue(f.GetValue(s), map));
                }
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            Object m;
            if (v is Object o) return map.TryGetValue(o, out m) ? m : o;
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) if (n.GetValue(i) is Object e && map.TryGetValue(e, out m)) n.SetValue(m, i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(e is Object eo && map.TryGetValue(eo, out m) ? m : e);
                return n;
            }
            // Dictionaries are copied entry by entry into the clone here; Unity does not serialize
            // dictionaries, so its clone keeps whatever its constructor set.
            if (v is IDictionary d && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), d);
            // Other reference values, such as instances of serializable classes, are shared with
            // the original here; Unity serializes them, so the clone gets its own copy.
            return v;
        }
    }

    public static class Time
    {
        internal static double now, unscaledNow, levelLoad;
        static float dt;
        public static float timeScale = 1f;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return dt; } }
        public static float timeSinceLevelLoad { get { return (float)(now - levelLoad); } }
        internal static void Advance(float d) { dt = d * timeScale; now += dt; unscaledNow += d; }
        internal static void Reset() { now = unscaledNow = levelLoad = 0; dt = 0; timeScale = 1f; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static void PressKey(KeyCode k) { pending.Add(k); }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        internal static void BeginFrame() { down = pending; pending = new HashSet<KeyCode>(); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { pending.Clear(); down.Clear(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string sceneName;
        public string name { get { return sceneName ?? ""; } }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static Scene active;
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName, null); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { var op = new AsyncOperation(); Engine.RequestLoad(sceneName, op); return op; }
        internal static void SetActive(string n) { active = new Scene { sceneName = n }; }
        internal static void RaiseLoaded() { if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single); }
        internal static void Reset() { active = new Scene(); sceneLoaded = null; }
    }
}
