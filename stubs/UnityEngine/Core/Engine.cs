// Plain stand-in for the Unity engine (UnityEngine): the frame loop (Engine, which Unity lacks), messages, coroutines, Invoke, Destroy, Instantiate, Time and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Runs what Unity's player loop runs: a host or a test calls Frame once per frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> s_Methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
        static bool s_EndOfFrame, s_QuitSent;

        /// <summary>Set by Application.Quit; OnApplicationQuit is sent at the end of that frame.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs one frame of deltaTime real seconds: Start, Update, coroutines, Invoke timers, LateUpdate, OnGUI, end-of-frame coroutines, pending Destroys, a pending scene load.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            for (int pass = 0; pass < 10; pass++)
            {
                var starting = s_Behaviours.Where(b => b.m_OnEnabled && !b.m_Started && Object.Alive(b)).ToList();
                if (starting.Count == 0) break;
                foreach (var b in starting)
                {
                    if (b.m_Started || !b.m_OnEnabled || !Object.Alive(b)) continue;
                    b.m_Started = true;
                    var r = Send(b, "Start") as IEnumerator;
                    if (r != null && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, r, null);
                }
            }
            // No FixedUpdate is sent and no physics step runs here; Unity's loop runs both, zero
            // or more times a frame, before Update.
            SendAll("Update");
            RunCoroutines();
            RunInvokes();
            SendAll("LateUpdate");
            // Sent once per frame here, with no GUI event; Unity calls OnGUI several times a
            // frame, at least once for layout and once for repaint, plus once per input event.
            SendAll("OnGUI");
            s_EndOfFrame = true;
            try { RunCoroutines(); } finally { s_EndOfFrame = false; }

            var due = s_Destroys.Where(d => d.Value <= Time.time).ToList();
            s_Destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) DestroyNow(d.Key);
            SceneManager.LoadPending();
            if (QuitRequested && !s_QuitSent)
            {
                // Nothing else follows here: objects stay alive and are neither disabled nor
                // destroyed; in Unity the player shuts down after OnApplicationQuit, disabling and
                // destroying every object.
                s_QuitSent = true;
                foreach (var b in Live()) Send(b, "OnApplicationQuit");
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }

        /// <summary>The app goes to the background (true) or comes back (false), as on a phone.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in Live())
            {
                Send(b, "OnApplicationPause", paused);
                if (Object.Alive(b)) Send(b, "OnApplicationFocus", !paused);
            }
        }

        /// <summary>A clean slate for a test: log listeners and sceneLoaded listeners dropped, every scene object destroyed (OnDisable/OnDestroy are sent), no pending work, an empty scene named "", Time back to 0.</summary>
        public static void Reset()
        {
            Application.ClearLogListeners();
            foreach (var g in s_Objects.Where(g => g.m_Transform.m_Parent == null && !g.m_Asset).ToList()) DestroyNow(g);
            SceneManager.Reset();
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            Time.Reset();
            QuitRequested = s_QuitSent = false;
            Application.targetFrameRate = -1;
        }

        /// <summary>Makes go (with its children) a prefab asset: out of the scene (no messages, not found, kept over scene loads and Reset), for Instantiate to copy.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.m_Asset = true;
            RefreshActive(go);
            return go;
        }

        static IEnumerable<Behaviour> Live()
        {
            return s_Behaviours.Where(b => Object.Alive(b) && b.m_GameObject.activeInHierarchy).ToList();
        }

        static void SendAll(string message)
        {
            foreach (var b in s_Behaviours.ToList())
                if (b.m_Started && b.m_OnEnabled && Object.Alive(b)) Send(b, message);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = Tuple.Create(type, name, argc);
            MethodInfo m;
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out m)) return m;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
                s_Methods[key] = m;
            }
            return m;
        }

        internal static object Send(Behaviour b, string name, params object[] args)
        {
            var m = FindMethod(b.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(b, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is Behaviour) s_Behaviours.Add((Behaviour)c);
        }

        /// <summary>Awake/OnEnable/OnDisable as b's object and enabled flag now say.</summary>
        internal static void Refresh(Behaviour b)
        {
            if (b.m_Destroyed) return;
            if (!b.m_Awoken && b.m_GameObject.activeInHierarchy)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
            }
            bool active = b.m_GameObject.activeInHierarchy;
            bool on = active && b.m_Enabled && !b.m_Destroyed && b.m_Awoken;
            if (on && !b.m_OnEnabled) { b.m_OnEnabled = true; Send(b, "OnEnable"); }
            else if (!on && b.m_OnEnabled) { b.m_OnEnabled = false; Send(b, "OnDisable"); }
            if (!active && b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, c => true);
        }

        internal static void RefreshActive(GameObject go)
        {
            if (go == null || go.m_Destroyed) return;
            foreach (var c in go.m_Components.ToArray())
                if (c is Behaviour) Refresh((Behaviour)c);
            foreach (var t in go.m_Transform.m_Children.ToArray()) RefreshActive(t.m_GameObject);
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            return s_Objects.Where(g => Object.Alive(g) && g.activeInHierarchy).SelectMany(g => g.m_Components)
                .Where(c => Object.Alive(c) && type.IsInstanceOfType(c)).Cast<Object>()
                .Concat(s_Objects.Where(g => type == typeof(GameObject) && Object.Alive(g) && g.activeInHierarchy));
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.Alive(obj)) s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.m_Destroying) return;
                var all = new List<GameObject>();
                Collect(go, all);
                foreach (var g in all) g.m_Destroying = true;
                var behaviours = all.SelectMany(g => g.m_Components.OfType<Behaviour>()).ToList();
                foreach (var b in behaviours) if (b.m_OnEnabled) { b.m_OnEnabled = false; Send(b, "OnDisable"); }
                foreach (var b in behaviours) if (b.m_Awoken) Send(b, "OnDestroy");
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                foreach (var g in all)
                {
                    g.m_Destroyed = true;
                    foreach (var c in g.m_Components) Forget(c);
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component)
            {
                var c = (Component)obj;
                var b = c as Behaviour;
                if (b != null && b.m_OnEnabled) { b.m_OnEnabled = false; Send(b, "OnDisable"); }
                if (b != null && b.m_Awoken) Send(b, "OnDestroy");
                c.m_GameObject.m_Components.Remove(c);
                Forget(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var t in go.m_Transform.m_Children) Collect(t.m_GameObject, all);
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            var m = c as MonoBehaviour;
            if (m == null) return;
            StopCoroutines(m, x => true);
            CancelInvokes(m, null);
        }

        // ---- instantiate ----

        internal static Object Clone(Object original, Transform parent, bool place = false, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original is Component ? ((Component)original).m_GameObject : null);
            if (src == null)
            {
                var o = original.CloneShallow();
                o.m_Name = original.m_Name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneObject(src, null, map, pairs);
            root.m_Building = true;
            root.m_Name = src.m_Name + "(Clone)";
            foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map);
            if (parent != null) root.m_Transform.SetParent(parent, false);
            if (place) { root.m_Transform.position = position; root.m_Transform.rotation = rotation; }
            root.m_Building = false;
            RefreshActive(root);
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.m_Name) { m_Active = src.m_Active, m_Building = parent == null, tag = src.tag, layer = src.layer };
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            go.m_Transform.CopyFrom(src.m_Transform);
            if (parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, copy);
                if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var t in src.m_Transform.m_Children) CloneObject(t.m_GameObject, go.m_Transform, map, pairs);
            return go;
        }

        static readonly Type[] s_Bases = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object), typeof(object) };

        /// <summary>
        /// Every instance field except [NonSerialized] ones is copied, private ones included;
        /// Unity's Instantiate copies only serialized fields (public or [SerializeField] ones of
        /// serializable types), so there other fields, dictionaries and plain delegates among them,
        /// keep the values the new instance was constructed with.
        /// </summary>
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && Array.IndexOf(s_Bases, t) < 0; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        // Unity's rule for what a clone gets: references into the copied hierarchy point at the copies;
        // arrays, lists, dictionaries and serializable classes are copied; other references are shared.
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object done;
            if (map.TryGetValue(v, out done)) return done;
            var type = v.GetType();
            var d = v as Delegate;
            if (d != null)
                return d.Target is Object && map.TryGetValue(d.Target, out done) && d.GetInvocationList().Length == 1
                    ? Delegate.CreateDelegate(type, done, d.Method) : d;
            if (v is Object || v is string || type.IsValueType) return v;
            var array = v as Array;
            if (array != null && array.Rank == 1)
            {
                var a = (Array)array.Clone();
                map[v] = a;
                for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
                return a;
            }
            if (type.GetConstructor(Type.EmptyTypes) == null) return v;
            if (type.IsGenericType && (v is IList || v is IDictionary))
            {
                var c = Activator.CreateInstance(type);
                map[v] = c;
                if (v is IList) foreach (var e in (IList)v) ((IList)c).Add(CopyValue(e, map));
                else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)c).Add(e.Key, CopyValue(e.Value, map));
                return c;
            }
            if (type.Assembly == typeof(Object).Assembly && (type.Namespace ?? "").StartsWith("UnityEngine") || type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                var c = Activator.CreateInstance(type);
                map[v] = c;
                CopyFields(v, c, type, map);
                return c;
            }
            return v;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Object.Alive(owner) || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_Method = method };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                var top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_Done = true; return; }
                if (c.m_Done) return;
                if (!more) { c.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.m_Stack.Push((IEnumerator)y); continue; }
                c.m_Wait = y;
                c.m_Frame = Time.frameCount + (y is WaitForEndOfFrame && !s_EndOfFrame ? 0 : 1);
                if (y is WaitForSeconds) c.m_Until = Time.time + ((WaitForSeconds)y).m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount < c.m_Frame) return false;
            var y = c.m_Wait;
            if (y is WaitForEndOfFrame) return s_EndOfFrame;
            if (s_EndOfFrame) return false;
            if (y is WaitForSeconds) return Time.time >= c.m_Until;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            if (y is Coroutine) return ((Coroutine)y).m_Done;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (var c in s_Coroutines.ToList())
            {
                if (c.m_Done) continue;
                if (!Object.Alive(c.m_Owner) || !c.m_Owner.m_GameObject.activeInHierarchy) c.m_Done = true;
                else if (Ready(c)) Step(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_Coroutines) if (c.m_Owner == (object)owner && which(c)) c.m_Done = true;
        }

        // ---- Invoke ----

        class Invocation { public MonoBehaviour owner; public string method; public float time, rate; public bool cancelled; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (var i in s_Invokes) if (i.owner == (object)owner && (method == null || i.method == method)) i.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Any(i => !i.cancelled && i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToList())
            {
                if (i.cancelled || Time.time < i.time) continue;
                if (!Object.Alive(i.owner)) { i.cancelled = true; continue; }
                if (i.rate > 0) i.time += i.rate; else i.cancelled = true;
                if (FindMethod(i.owner.GetType(), i.method, 0) == null)
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Send(i.owner, i.method);
            }
            s_Invokes.RemoveAll(i => i.cancelled);
        }
    }

    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // No cap here: Unity clamps deltaTime to Time.maximumDeltaTime (a third of a second by
            // default), so after a 2 s stall at timeScale 1 Unity adds about 0.33 s to time while
            // this adds 2 s.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            timeScale = 1;
            frameCount = 0;
            s_Clock.Restart();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_Method;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Frame;
        internal float m_Until;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_Seconds, m_Until = -1;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0) m_Until = Time.unscaledTime + m_Seconds;
                if (Time.unscaledTime < m_Until) return true;
                m_Until = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;

        /// <summary>Marks the operation done (progress 1) and raises completed.</summary>
        internal void Complete()
        {
            isDone = true;
            progress = 1;
            var h = completed;
            if (h != null) h(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name;
        public string name { get { return m_Name ?? ""; } }
        /// <summary>
        /// Both isLoaded and IsValid are always true here; in Unity a default Scene value reports
        /// false for both.
        /// </summary>
        public bool isLoaded { get { return true; } }
        public bool IsValid() { return true; }
    }

    public static class SceneManager
    {
        static Scene s_Active;
        static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

        /// <summary>Raised after a load has destroyed the old scene's objects; whoever builds the named scene listens here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }
        public static void LoadScene(string sceneName) { s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, null)); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // With activation allowed this finishes at the end of the current frame, progress
            // going straight from 0 to 1; Unity loads in the background over later frames.
            var op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void LoadPending()
        {
            while (s_Pending.Count > 0)
            {
                var p = s_Pending[0];
                if (p.Value != null && !p.Value.allowSceneActivation) { p.Value.progress = 0.9f; return; }
                s_Pending.RemoveAt(0);
                foreach (var g in Engine.s_Objects.Where(g => g.m_Transform.m_Parent == null && !g.m_Asset && !g.m_DontDestroy).ToList())
                    Engine.DestroyNow(g);
                // Only the active scene's name changes; no objects are built from a scene asset
                // and any name is accepted, whereas Unity loads the scene's saved objects and
                // refuses a name that is not in the build.
                s_Active = new Scene { m_Name = p.Key };
                try { var h = sceneLoaded; if (h != null) h(s_Active, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
                try { if (p.Value != null) p.Value.Complete(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Reset()
        {
            s_Active = new Scene { m_Name = "" };
            s_Pending.Clear();
            sceneLoaded = null;
        }
    }
}
