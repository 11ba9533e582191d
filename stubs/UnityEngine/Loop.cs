// Stand-in for the Unity engine (UnityEngine): the engine's core as the player drives it (frame loop, lifecycle messages, coroutines, destruction, copies, triggers, scene switches).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Internal
{
    /// <summary>
    /// The handle the player uses to drive the engine stand-in. Public members are for the player;
    /// internal ones serve the engine types. One frame (Frame) runs: Start for components not yet started,
    /// Update, coroutines, animation/audio/physics state, LateUpdate, trigger messages, due Destroy calls,
    /// then a scene switch requested by Application.LoadLevel(Async).
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<string> reported = new HashSet<string>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int? pendingLevel;
        static AsyncOperation pendingOp;
        static int frame;

        static Engine() => Configure(Environment.GetEnvironmentVariable("UNITY_PLAYER_DATA") is string s && s != "" ? s : "playerdata");

        /// <summary>Sets the data folder (default $UNITY_PLAYER_DATA, else ./playerdata): Application.dataPath is &lt;folder&gt;/Data, persistentDataPath &lt;folder&gt;/persistent, streaming assets &lt;folder&gt;/StreamingAssets. Folders are made when first asked for.</summary>
        public static void Configure(string dataFolder)
        {
            string root = Path.GetFullPath(dataFolder);
            DataPath = Path.Combine(root, "Data"); PersistentDataPath = Path.Combine(root, "persistent"); StreamingAssetsPath = Path.Combine(root, "StreamingAssets");
        }
        internal static string Made(string dir) { Directory.CreateDirectory(dir); return dir; }
        public static string DataPath { get; set; }
        public static string PersistentDataPath { get; set; }
        public static string StreamingAssetsPath { get; set; }
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
        public static int ScreenWidth { get; set; } = 720;
        public static int ScreenHeight { get; set; } = 1280;
        /// <summary>Called with the scene index when a requested scene switch happens, after the old scene's objects are gone.</summary>
        public static Action<int> SceneLoader { get; set; }
        public static int LoadedLevel { get; private set; }
        /// <summary>Where Debug.Log and the engine's own lines go (stdout by default).</summary>
        public static Action<string> Output { get; set; } = Console.WriteLine;
        /// <summary>True while a WWW is downloading or a scene switch is pending.</summary>
        public static bool Busy => WWW.pending > 0 || pendingLevel != null;
        public static int FrameCount => frame;
        /// <summary>Set by Application.Quit: the player should call Quit and stop.</summary>
        public static bool QuitRequested { get; set; }

        internal static void Out(string line) { lock (reported) Output(line); }

        // ---- driving ----

        public static void PressKey(KeyCode key) => Input.down.Add(key);

        /// <summary>Where the finger (or mouse) is on the screen: Input.mousePosition.</summary>
        public static Vector3 PointerPosition { get; set; }

        public static void Frame(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.scale; Time.time += Time.deltaTime; Time.realtimeSinceStartup += dt;
            List<GameObject> live = SceneObjects().Where(g => g.activeInHierarchy).ToList();
            List<MonoBehaviour> mbs = live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            // FixedUpdate is never sent because there is no fixed time step here; Unity calls
            // FixedUpdate on each physics step, which can run several times or not at all in one
            // frame.
            foreach (MonoBehaviour mb in mbs) if (Live(mb) && !mb.started) { mb.started = true; Call(mb, "Start", null); }
            foreach (MonoBehaviour mb in mbs) if (Live(mb) && mb.started) Call(mb, "Update", null);
            foreach (Coroutine co in running.ToArray()) { if (co.done || Object.IsNull(co.owner)) co.done = true; else Step(co); }
            running.RemoveAll(c => c.done);
            float sdt = Time.deltaTime;
            foreach (Component c in live.SelectMany(g => g.components).ToList())
            {
                if (c.destroyed) continue;
                switch (c)
                {
                    case Animation a when a.enabled: a.Tick(sdt); break;
                    case AudioSource s: s.left = Math.Max(0f, s.left - sdt); break;
                    case Animator an when an.enabled: an.stateTime += sdt * an.speed; break;
                    case Rigidbody r: r.Tick(sdt); break;
                }
            }
            foreach (MonoBehaviour mb in mbs) if (Live(mb) && mb.started) Call(mb, "LateUpdate", null);
            // Trigger messages arrive after LateUpdate here; in Unity they come from the physics
            // step, before the frame's Update.
            Triggers();
            foreach (var d in toDestroy.Where(d => d.at <= Time.time).ToList()) { toDestroy.Remove(d); DestroyNow(d.obj); }
            Input.down.Clear();
            if (pendingLevel != null) LoadPendingLevel();
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.go.inScene && mb.go.activeInHierarchy;

        /// <summary>Sends OnApplicationPause(true) and OnApplicationQuit to the live scripts and saves PlayerPrefs.</summary>
        public static void Quit()
        {
            List<MonoBehaviour> mbs = SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in mbs) if (!mb.destroyed) Call(mb, "OnApplicationPause", true);
            foreach (MonoBehaviour mb in mbs) if (!mb.destroyed) Call(mb, "OnApplicationQuit", null);
            // Only OnApplicationPause and OnApplicationQuit reach the scripts. When Unity quits it
            // also tears down the scene and sends OnDisable and OnDestroy, which never happen
            // here.
            PlayerPrefs.Save();
        }

        internal static AsyncOperation RequestLevel(int index) { pendingLevel = index; return pendingOp ??= new AsyncOperation(); }

        static void LoadPendingLevel()
        {
            int level = pendingLevel.Value; AsyncOperation op = pendingOp;
            pendingLevel = null; pendingOp = null;
            foreach (GameObject g in roots.ToArray()) if (!g.dontDestroy) DestroyNow(g);
            LoadedLevel = level;
            SceneLoader?.Invoke(level);
            if (op != null) op.isDone = true;
        }

        // ---- scene building and lookup, for the player ----

        /// <summary>Creates an inactive scene root holding these components, their inspector fields wired to blank children as a placeholder's are; SetActive(true) then wakes it (Awake, OnEnable).</summary>
        public static GameObject CreateSceneRoot(string name, string tag, params Type[] components)
        {
            var go = new GameObject(name) { active = false, tagName = tag ?? "Untagged" };
            foreach (Type t in components) Placeholders.Wire(go.AddComponent(t));
            return go;
        }
        public static void SetTag(GameObject go, string tag) => go.tagName = tag ?? "Untagged";
        public static IEnumerable<GameObject> Roots => roots.ToArray();
        public static IEnumerable<GameObject> Children(GameObject go) => go.tf.children.Select(t => t.go).ToArray();
        public static IEnumerable<Component> ComponentsOf(GameObject go) => go.components.Where(c => !c.destroyed).ToArray();
        /// <summary>The '/'-separated names from the root; the second and later siblings of one name get "#2", "#3"... after it.</summary>
        public static string PathOf(GameObject go) => (go.tf.parentT == null ? "" : PathOf(go.tf.parentT.go) + "/") + NameOf(go);

        static string NameOf(GameObject go)
        {
            int n = Siblings(go.tf.parentT == null ? roots.ToArray() : go.tf.parentT.children.Select(t => t.go)).Where(g => g.name == go.name).ToList().IndexOf(go);
            return n > 0 ? go.name + "#" + (n + 1) : go.name;
        }

        static IEnumerable<GameObject> Siblings(IEnumerable<GameObject> level) => level.Where(g => !g.destroyed);

        /// <summary>The scene object at a path as PathOf writes it, or null.</summary>
        public static GameObject Find(string path)
        {
            GameObject found = null;
            IEnumerable<GameObject> level = roots.ToArray();
            foreach (string part in path.Trim('/').Split('/'))
            {
                int hash = part.LastIndexOf('#'), n = 1;
                string name = hash > 0 && int.TryParse(part.Substring(hash + 1), out n) && n > 1 ? part.Substring(0, hash) : part;
                if (name == part) n = 1;
                found = Siblings(level).Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
                if (found == null) return null;
                level = found.tf.children.Select(t => t.go).ToArray();
            }
            return found;
        }

        internal static IEnumerable<GameObject> SceneObjects() => roots.ToArray().SelectMany(r => Tree(r, true));
        internal static IEnumerable<GameObject> Tree(GameObject go, bool includeInactive)
        {
            if (go.destroyed || !includeInactive && !go.activeInHierarchy) yield break;
            yield return go;
            foreach (Transform t in go.tf.children.ToArray()) foreach (GameObject g in Tree(t.go, includeInactive)) yield return g;
        }

        // ---- lifecycle ----

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.go.activeInHierarchy) { mb.enableCalled = true; Call(mb, "OnEnable", null); }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform t in go.tf.children.ToArray()) if (t.go.active && go.activeInHierarchy) Activate(t.go);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable", null); }
                    StopCoroutines(mb, null);
                }
            foreach (Transform t in go.tf.children.ToArray()) if (t.go.active) Deactivate(t.go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.go == null || !mb.go.inScene || !mb.go.activeInHierarchy || !mb.awoken || mb.destroyed) return;
            if (mb.enabled && !mb.enableCalled) { mb.enableCalled = true; Call(mb, "OnEnable", null); }
            else if (!mb.enabled && mb.enableCalled) { mb.enableCalled = false; Call(mb, "OnDisable", null); }
        }

        internal static void EnterScene(GameObject go)
        {
            foreach (GameObject g in Tree(go, true)) g.inScene = true;
            if (go.tf.parentT == null && !roots.Contains(go)) roots.Add(go);
        }

        internal static void QueueDestroy(Object o, float t) => toDestroy.Add((o, Time.time + t));

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            switch (o)
            {
                case GameObject g:
                    if (g.inScene && g.activeInHierarchy) Deactivate(g);
                    foreach (GameObject x in Tree(g, true).ToList())
                        foreach (Component c in x.components.ToArray())
                        {
                            if (c is MonoBehaviour mb) { StopCoroutines(mb, null); if (mb.awoken && x.inScene) Call(mb, "OnDestroy", null); }
                            c.destroyed = true;
                        }
                    foreach (GameObject x in Tree(g, true).ToList()) x.destroyed = true;
                    if (g.tf.parentT != null) g.tf.parentT.children.Remove(g.tf); else roots.Remove(g);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'."); break;
                case Component c:
                    if (c is MonoBehaviour m)
                    {
                        if (m.enableCalled) { m.enableCalled = false; Call(m, "OnDisable", null); }
                        StopCoroutines(m, null);
                        if (m.awoken && m.go.inScene) Call(m, "OnDestroy", null);
                    }
                    c.destroyed = true; c.go.components.Remove(c); break;
                default: o.destroyed = true; break;
            }
        }

        // ---- copies ----

        internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            copy.tf.lp = pos ?? src.tf.position; copy.tf.lr = rot ?? src.tf.rotation;
            foreach (var kv in map) if (kv.Key is Component c) CopyFields(c, (Component)kv.Value, map);
            EnterScene(copy);
            if (copy.active) Activate(copy);
            return original is Component oc ? map[oc] : copy;
        }

        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var d = new GameObject(s.name, false) { active = s.active, tagName = s.tagName, layer = s.layer, placeholder = s.placeholder };
            map[s] = d; map[s.tf] = d.tf;
            d.tf.lp = s.tf.lp; d.tf.lr = s.tf.lr; d.tf.ls = s.tf.ls;
            if (parent != null) { d.tf.parentT = parent; parent.children.Add(d.tf); }
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = d; n.placeholder = c.placeholder; d.components.Add(n); map[c] = n;
            }
            foreach (Transform t in s.tf.children) if (!t.go.destroyed) CopyTree(t.go, d.tf, map);
            return d;
        }

        /// <summary>Engine components copy their whole state; scripts copy their serialized fields, with references into the copied tree pointing at the copies.</summary>
        static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
        {
            if (s is Transform) return;
            Assembly engine = typeof(Object).Assembly;
            IEnumerable<FieldInfo> fields = Placeholders.Fields(s.GetType());
            for (Type t = s.GetType(); t != null && t.Assembly == engine && t != typeof(Component); t = t.BaseType)
                if (t != typeof(MonoBehaviour))
                    fields = fields.Concat(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsInitOnly));
            foreach (FieldInfo f in fields.Distinct()) f.SetValue(d, Remap(f.GetValue(s), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    var n = (Array)a.Clone();
                    if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
                    return n;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(Remap(e, map));
                    return nl;
                // Any other reference, including a [Serializable] class instance or one held in an
                // array or list, is shared by the original and the copy. Unity's Instantiate gives
                // the copy its own instance of such serialized class data.
                default: return v;
            }
        }

        // ---- messages ----

        /// <summary>The instance method of that name with at most one parameter, private ones and base classes' included (cached per type).</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
                for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                         .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.ContainsGenericParameters)
                         .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                return methods[(type, name)] = m;
            }
        }

        internal static object ConvertArg(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            try
            {
                if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(v));
                if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(v, t);
            }
            catch (Exception) { }
            return v;
        }

        /// <summary>Calls a message method if the script has it; a returned IEnumerator runs as a coroutine. False when there is none.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object r = m.Invoke(mb, ps.Length == 0 ? null : new[] { ConvertArg(arg, ps[0].ParameterType) });
                if (r is IEnumerator it) StartCoroutine(mb, it, name);
            }
            catch (Exception e) { LogException(e, mb.GetType().Name + "." + name); }
            return true;
        }

        internal static void SendMessage(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets.ToList())
            {
                if (go.destroyed || go.inScene && !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) received |= Call(mb, name, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        /// <summary>Prints an exception thrown by a script (each distinct one once), as the engine logs and goes on.</summary>
        public static void LogException(Exception e, string where)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string at = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
            string line = e.GetType().Name + ": " + e.Message + " (in " + where + ") " + at;
            // Each distinct exception line is printed only once for the whole run, whereas Unity
            // logs every occurrence.
            bool first; lock (reported) first = reported.Add(line);
            if (first) Out(line);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (mb.go.inScene && !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, method = method };
            co.stack.Push((routine, frame));
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string method)
        {
            foreach (Coroutine co in running) if (co.owner == (object)mb && (method == null || co.method == method)) co.done = true;
        }

        /// <summary>Runs a coroutine until it waits: null waits for the next frame, WaitForSeconds for game time, a nested IEnumerator runs first, a Coroutine/WWW/AsyncOperation until done. Every wait lasts at least until the next frame.</summary>
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.waitFrame >= frame || co.until != null && !co.until()) return;
                co.until = null;
                var (it, pushed) = co.stack.Peek();
                bool more; object cur = null;
                try { more = it.MoveNext(); if (more) cur = it.Current; }
                catch (Exception e) { LogException(e, co.owner.GetType().Name + "." + (co.method ?? "coroutine")); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true; else if (pushed == frame) co.waitFrame = frame;
                    continue;
                }
                co.waitFrame = frame;
                switch (cur)
                {
                    case IEnumerator nested: co.stack.Push((nested, frame)); co.waitFrame = -1; continue;
                    case WaitForSeconds w: float end = Time.time + w.seconds; co.until = () => Time.time >= end; return;
                    case Coroutine c: co.until = () => c.done; return;
                    case WWW w: co.until = () => w.isDone; return;
                    case AsyncOperation a: co.until = () => a.isDone; return;
                    // Any other yielded value waits one frame, WaitForEndOfFrame and
                    // WaitForFixedUpdate included. Unity resumes WaitForEndOfFrame at the end of
                    // the same frame and WaitForFixedUpdate after the next physics step.
                    default: return;
                }
            }
        }

        // ---- triggers ----

        /// <summary>OnTriggerEnter/OnTriggerExit(Collider other) when the world boxes of two enabled colliders on live objects (one a trigger or with a Rigidbody) start or stop overlapping.</summary>
        static void Triggers()
        {
            List<Collider> cols = SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => !c.destroyed && c.enabled).ToList();
            var centers = new Vector3[cols.Count]; var ext = new Vector3[cols.Count];
            for (int i = 0; i < cols.Count; i++) cols[i].Bounds(out centers[i], out ext[i]);
            var now = new HashSet<(Collider, Collider)>(); var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // A pair qualifies when either collider is a trigger or either object has a
                    // Rigidbody. So two solid colliders with a Rigidbody get OnTriggerEnter here,
                    // where Unity would send OnCollisionEnter, and two triggers without any
                    // Rigidbody fire here, where Unity needs a Rigidbody on one side.
                    if (a.go == b.go || !(a.isTrigger || b.isTrigger || a.go.GetComponent(typeof(Rigidbody), false) != null || b.go.GetComponent(typeof(Rigidbody), false) != null)) continue;
                    Vector3 d = centers[i] - centers[j], e = ext[i] + ext[j];
                    // Only the boxes are compared, so spheres or capsules count as touching once
                    // their boxes overlap, while Unity tests the real shapes; OnTriggerStay is
                    // never sent.
                    if (Math.Abs(d.x) > e.x || Math.Abs(d.y) > e.y || Math.Abs(d.z) > e.z) continue;
                    var key = RuntimeHelpers.GetHashCode(a) < RuntimeHelpers.GetHashCode(b) ? (a, b) : (b, a);
                    now.Add(key); if (!touching.Contains(key)) enter.Add(key);
                }
            var alive = new HashSet<Collider>(cols);
            List<(Collider, Collider)> exit = touching.Where(k => !now.Contains(k) && alive.Contains(k.Item1) && alive.Contains(k.Item2)).ToList();
            touching = now;
            foreach (var (a, b) in enter) { Notify(a, b, "OnTriggerEnter"); Notify(b, a, "OnTriggerEnter"); }
            foreach (var (a, b) in exit) { Notify(a, b, "OnTriggerExit"); Notify(b, a, "OnTriggerExit"); }
        }

        static void Notify(Collider self, Collider other, string message)
        {
            if (!self.destroyed && !other.destroyed && self.go.activeInHierarchy) SendMessage(new[] { self.go }, message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
