// Stand-in for the Unity player (the host): loads the game assembly, builds scenes 0 and 1 from the game's boot components, runs the frame loop and turns stdin lines into input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using UnityEngine;
using UnityEngine.Internal;

namespace Player
{
    /// <summary>
    /// Usage: Player [--game Game.dll] [--data folder] [--fast]
    ///   --game  the game assembly (else $UNITY_PLAYER_GAME, else Game.dll next to the player); when absent the loop runs an empty scene.
    ///   --data  the data folder (else $UNITY_PLAYER_DATA, else ./playerdata): Data/, persistent/ (PlayerPrefs.json), StreamingAssets/.
    ///   --fast  runs frames as fast as possible instead of in real time.
    /// Frames are 1/30 s. After start and after each stdin line the player runs 0.5 s of frames, then more while
    /// a WWW download or a scene switch is pending (at most 10 s more), and prints every open screen.
    /// Commands: click PATH | press PATH | release PATH | drag PATH DX DY | type PATH TEXT | slide PATH VALUE | key KEYCODE | wait SECONDS |
    /// look [PATH] (what the screen would draw there: the object and its active parts, or every active root) | quit (EOF = quit).
    /// </summary>
    public static class Program
    {
        const float Step = 1f / 30f, SettleTime = 0.5f, MaxBusyTime = 10f;
        static readonly List<Assembly> scripts = new List<Assembly>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double gameClock;
        static bool fast;

        public static int Main(string[] args)
        {
            string gamePath = Environment.GetEnvironmentVariable("UNITY_PLAYER_GAME");
            for (int i = 0; i < args.Length; i++)
                switch (args[i])
                {
                    case "--game" when i + 1 < args.Length: gamePath = args[++i]; break;
                    case "--data" when i + 1 < args.Length: Engine.Configure(args[++i]); break;
                    case "--fast": fast = true; break;
                    default: Console.WriteLine("unknown option: " + args[i]); break;
                }
            if (string.IsNullOrEmpty(gamePath)) gamePath = Path.Combine(AppContext.BaseDirectory, "Game.dll");
            LoadGame(Path.GetFullPath(gamePath));
            Engine.SceneLoader = BuildScene;
            BuildScene(0);
            Settle(); PrintScreens();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                Console.WriteLine("> " + line);
                // Input arrives within a frame, after the scripts that the last frame turned on have started.
                Frame();
                if (!Command(line)) break;
                Settle(); PrintScreens();
            }
            Engine.Quit();
            return 0;
        }

        static void LoadGame(string path)
        {
            try { scripts.Add(Assembly.Load(new AssemblyName("Plugins"))); } catch (Exception) { }
            if (!File.Exists(path)) { Console.WriteLine("no game assembly at " + path + ": running an empty scene"); return; }
            string dir = Path.GetDirectoryName(path);
            AssemblyLoadContext.Default.Resolving += (ctx, name) =>
            {
                string p = Path.Combine(dir, name.Name + ".dll");
                return File.Exists(p) ? ctx.LoadFromAssemblyPath(p) : null;
            };
            scripts.Insert(0, AssemblyLoadContext.Default.LoadFromAssemblyPath(path));
        }

        static Type GameType(string name)
        {
            foreach (Assembly a in scripts)
            {
                Type[] types; try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                Type t = types.FirstOrDefault(x => x.Name == name && typeof(MonoBehaviour).IsAssignableFrom(x));
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>
        /// Scene 0 is one root, "UIManage", holding the game's UIManage and QuitGame. Scene 1 (the round) is the "Main Camera"
        /// root, tagged MainCamera, with a Camera and GamePlayUI (found by MainManage.GetGamePlayUI), and the
        /// "GamePlay" root with GamePlay; GamePlay's player transform (m_traPlayer) is tagged Player (found by MainManage.GetPlayer).
        /// </summary>
        static void BuildScene(int level)
        {
            if (level == 0)
            {
                Type boot = GameType("UIManage");
                if (boot == null) { Console.WriteLine("no UIManage in the game assembly: scene 0 is empty"); return; }
                // The scene's root also carries QuitGame (the back key asks the billing SDK's exit dialog).
                Type quit = GameType("QuitGame");
                Engine.CreateSceneRoot("UIManage", null, quit == null ? new[] { boot } : new[] { boot, quit }).SetActive(true);
            }
            else if (level == 1)
            {
                Type ui = GameType("GamePlayUI"), play = GameType("GamePlay");
                if (ui == null || play == null) Console.WriteLine("no GamePlayUI or GamePlay in the game assembly: scene 1 goes without it");
                GameObject cam = Engine.CreateSceneRoot("Main Camera", "MainCamera", new[] { typeof(Camera), ui }.Where(t => t != null).ToArray());
                cam.SetActive(true);
                if (play == null) return;
                // GamePlay runs the round's start on an object of its own (with the entrance animation) that it destroys
                // when play begins; the scene objects it points at (the player, the characters) stay, under the camera.
                // It starts loading in its Awake, over the pools that the other scene objects make in theirs: it wakes after them.
                GameObject start = Engine.CreateSceneRoot("GamePlay", null, typeof(Animation), play);
                if (Get(start.GetComponent(play), "m_traPlayer") is Transform player) Engine.SetTag(player.gameObject, "Player");
                foreach (GameObject child in Engine.Children(start)) child.transform.parent = cam.transform;
                start.SetActive(true);
                // The round's equipment effects run on a scene object of their own, which goes when the role has none.
                Type equip = GameType("GameEquipManage");
                if (equip != null) Engine.CreateSceneRoot("GameEquipManage", null, equip).SetActive(true);
            }
            else Console.WriteLine("scene " + level + " does not exist: the scene is empty");
        }

        // ---- commands ----

        static bool Command(string line)
        {
            int sp = line.IndexOf(' ');
            string verb = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (verb)
            {
                case "quit": return false;
                case "wait":
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) && s >= 0) RunFor(s);
                    else Console.WriteLine("wait needs a number of seconds: " + rest);
                    return true;
                case "key":
                    if (Enum.TryParse(rest, true, out KeyCode k) && Enum.IsDefined(typeof(KeyCode), k)) Engine.PressKey(k);
                    else Console.WriteLine("unknown key: " + rest);
                    return true;
                case "click":
                {
                    GameObject go = Find(rest);
                    if (go != null) go.SendMessage("OnClick", null, SendMessageOptions.RequireReceiver);
                    return true;
                }
                case "press":
                case "release":
                {
                    // A finger held on an object (NGUI's OnPress(true)) until it is lifted (OnPress(false)).
                    GameObject go = Find(rest);
                    if (go != null) go.SendMessage("OnPress", verb == "press", SendMessageOptions.DontRequireReceiver);
                    return true;
                }
                case "drag":
                {
                    // A finger put down on an object at the screen's middle, moved by DX DY in five steps (NGUI's
                    // OnDrag(delta) each, with Input.mousePosition following) and lifted.
                    string[] parts = rest.Split(' ');
                    if (parts.Length < 3 || !float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                        || !float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
                    { Console.WriteLine("drag needs a path and a move DX DY: " + rest); return true; }
                    GameObject go = Find(string.Join(" ", parts.Take(parts.Length - 2)));
                    if (go == null) return true;
                    Engine.PointerPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                    go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    Vector2 step = new Vector2(dx / 5, dy / 5);
                    for (int i = 0; i < 5 && go.activeInHierarchy; i++)
                    {
                        Engine.PointerPosition += new Vector3(step.x, step.y, 0);
                        go.SendMessage("OnDrag", step, SendMessageOptions.DontRequireReceiver);
                        RunFor(0.02f);
                    }
                    go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                    return true;
                }
                case "type":
                {
                    GameObject go = FindPrefix(rest, out string text);
                    // Typing goes to the object's UIInput, then Enter submits it; a bare label shows the text itself.
                    Component input = go == null ? null : Engine.ComponentsOf(go).FirstOrDefault(c => IsA(c.GetType(), "UIInput"));
                    if (go != null) SetOn(go, input != null ? "UIInput" : "UILabel", "text", text);
                    input?.GetType().GetMethod("Submit")?.Invoke(input, null);
                    return true;
                }
                case "slide":
                {
                    int last = rest.LastIndexOf(' ');
                    if (last < 0 || !float.TryParse(rest.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
                    { Console.WriteLine("slide needs a path and a value: " + rest); return true; }
                    GameObject go = Find(rest.Substring(0, last).Trim());
                    if (go != null) SetOn(go, "UISlider", "sliderValue", v);
                    return true;
                }
                case "look":
                {
                    // The round draws nothing: a user reads what stands where (each active object, its scripts and its place) instead.
                    GameObject go = rest.Length == 0 ? null : Engine.Find(rest);
                    if (rest.Length > 0 && go == null) Console.WriteLine("no object at " + rest);
                    foreach (GameObject g in rest.Length == 0 ? Engine.Roots.Where(r => r.activeInHierarchy) : Active(go == null ? new GameObject[0] : new[] { go }))
                    {
                        Vector3 p = g.transform.position;
                        Console.WriteLine("  object " + Engine.PathOf(g) + " [" + string.Join(", ", Engine.ComponentsOf(g).Where(c => !(c is Transform)).Select(c => c.GetType().Name))
                            + "] at " + string.Format(CultureInfo.InvariantCulture, "{0:0.#},{1:0.#},{2:0.#}", p.x, p.y, p.z));
                    }
                    return true;
                }
                default: Console.WriteLine("unknown command: " + verb); return true;
            }
        }

        static GameObject Find(string path)
        {
            GameObject go = path.Length == 0 ? null : Engine.Find(path);
            if (go == null) Console.WriteLine("no object at " + path);
            return Shown(go);
        }

        /// <summary>A user touches only what is shown: an object active in the hierarchy whose collider, if it has one, is enabled.</summary>
        static GameObject Shown(GameObject go)
        {
            if (go == null) return null;
            if (!go.activeInHierarchy) { Console.WriteLine(Engine.PathOf(go) + " is not shown"); return null; }
            if (Engine.ComponentsOf(go).OfType<Collider>().Any(c => !c.enabled)) { Console.WriteLine(Engine.PathOf(go) + " is not enabled"); return null; }
            return go;
        }

        /// <summary>The longest run of leading words that names an object (paths may hold spaces); the rest is the text.</summary>
        static GameObject FindPrefix(string rest, out string text)
        {
            string[] words = rest.Split(' ');
            for (int n = words.Length; n >= 1; n--)
            {
                GameObject go = Engine.Find(string.Join(" ", words.Take(n)));
                if (go != null) { text = string.Join(" ", words.Skip(n)); return Shown(go); }
            }
            Console.WriteLine("no object at the start of " + rest); text = null; return null;
        }

        static void SetOn(GameObject go, string typeName, string member, object value)
        {
            Component c = Engine.ComponentsOf(go).FirstOrDefault(x => IsA(x.GetType(), typeName));
            if (c == null) { Console.WriteLine("no " + typeName + " on " + Engine.PathOf(go)); return; }
            if (!Set(c, member, value)) Console.WriteLine(typeName + " has no " + member);
        }

        // ---- frames ----

        static void RunFor(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f && !Engine.QuitRequested; t += Step) Frame();
        }

        static void Settle()
        {
            RunFor(SettleTime);
            for (float t = 0; Engine.Busy && t < MaxBusyTime && !Engine.QuitRequested; t += Step) Frame();
        }

        static void Frame()
        {
            Engine.Frame(Step);
            gameClock += Step;
            if (!fast) { double ahead = gameClock - clock.Elapsed.TotalSeconds; if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead)); else if (ahead < -1) gameClock -= ahead; }
        }

        // ---- screens ----

        static readonly string[] buttonTypes = { "UIButton", "NguiButton", "UIEventListener" };

        /// <summary>Each active object with a UIBasic or UIPopUpWindow component (and each other root showing text), its active labels' text and its active buttons' paths.</summary>
        static void PrintScreens()
        {
            var screens = Active(Engine.Roots).Where(g => Engine.ComponentsOf(g).Any(c => IsA(c.GetType(), "UIBasic") || IsA(c.GetType(), "UIPopUpWindow"))).ToList();
            // Any other root that shows something (a message box, a loading cover) counts as a screen too.
            // So does an overlay child of a root (e.g. a tutorial window over the panels).
            screens.AddRange(Engine.Roots.Concat(Engine.Roots.SelectMany(Engine.Children)).Where(r => r.activeInHierarchy
                && !screens.Any(s => Engine.PathOf(s).StartsWith(Engine.PathOf(r)) || Engine.PathOf(r).StartsWith(Engine.PathOf(s) + "/"))
                && Active(new[] { r }).Any(g => Engine.ComponentsOf(g).Any(c => IsA(c.GetType(), "UILabel") && !(c is Behaviour b && !b.enabled) && !string.IsNullOrEmpty(Get(c, "text") as string)))));
            Console.WriteLine(screens.Count == 0 ? "== no screen (scene " + Engine.LoadedLevel + ")" : "== screens (scene " + Engine.LoadedLevel + ")");
            foreach (GameObject s in screens)
            {
                Console.WriteLine("screen " + Engine.PathOf(s) + " [" + string.Join(", ", Engine.ComponentsOf(s).Where(c => c is MonoBehaviour).Select(c => c.GetType().Name)) + "]");
                foreach (GameObject g in Active(new[] { s }))
                {
                    foreach (Component c in Engine.ComponentsOf(g))
                        if (IsA(c.GetType(), "UILabel") && !(c is Behaviour b && !b.enabled)) Console.WriteLine("  label " + Engine.PathOf(g) + ": " + Get(c, "text"));
                    // A slider shows where its thumb stands and a checkbox whether it is ticked, as the player sees them.
                    foreach (Component c in Engine.ComponentsOf(g))
                        if (IsA(c.GetType(), "UISlider")) Console.WriteLine("  slider " + Engine.PathOf(g) + ": " + ((float)Get(c, "sliderValue")).ToString("0.##", CultureInfo.InvariantCulture));
                        else if (IsA(c.GetType(), "UICheckbox")) Console.WriteLine("  checkbox " + Engine.PathOf(g) + ": " + ((bool)Get(c, "isChecked") ? "ticked" : "clear"));
                    if (Engine.ComponentsOf(g).Any(c => buttonTypes.Any(n => IsA(c.GetType(), n)) || HasMethod(c.GetType(), "OnClick")))
                        Console.WriteLine("  button " + Engine.PathOf(g));
                }
            }
        }

        static IEnumerable<GameObject> Active(IEnumerable<GameObject> from)
        {
            foreach (GameObject g in from)
            {
                if (!g.activeInHierarchy) continue;
                yield return g;
                foreach (GameObject c in Active(Engine.Children(g))) yield return c;
            }
        }

        // ---- reflection ----

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static bool IsA(Type t, string name) { for (; t != null; t = t.BaseType) if (t.Name == name) return true; return false; }

        static bool HasMethod(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (t.GetMethods(Any | BindingFlags.DeclaredOnly).Any(m => m.Name == name && m.GetParameters().Length <= 1)) return true;
            return false;
        }

        static object Get(object o, string member)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(member, Any | BindingFlags.DeclaredOnly);
                if (p != null && p.CanRead) return p.GetValue(o);
                FieldInfo f = t.GetField(member, Any | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
            }
            return null;
        }

        static bool Set(object o, string member, object value)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(member, Any | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(o, Convert.ChangeType(value, p.PropertyType, CultureInfo.InvariantCulture)); return true; }
                FieldInfo f = t.GetField(member, Any | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(o, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture)); return true; }
            }
            return false;
        }
    }
}
