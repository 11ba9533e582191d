// Stand-in for the Unity engine (UnityEngine): blank placeholders for the prefabs, scenes and art that are missing (nothing is written to disk).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine.Internal
{
    /// <summary>
    /// Resources.Load and AssetBundle.Load give blank assets. A GameObject asset is a template ("prefab"):
    /// an active object that is not part of the live scene, so it is never updated and its scripts never wake;
    /// Instantiate puts live copies in the scene. The template is named after the last part of the path and,
    /// when that name is a MonoBehaviour class of the game, carries that component. Inspector-wired fields of
    /// its components get blank child placeholders, or templates of their own for prefab fields (see Wire). Placeholder objects and their copies answer
    /// GetComponent for game and common engine components they lack by adding a blank one.
    /// </summary>
    internal static class Placeholders
    {
        const int MaxDepth = 4, MaxObjectsPerWire = 4000;
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly Type[] common = { typeof(Animation), typeof(Renderer), typeof(MeshRenderer), typeof(SkinnedMeshRenderer), typeof(Collider),
            typeof(BoxCollider), typeof(SphereCollider), typeof(AudioSource), typeof(Rigidbody), typeof(Camera), typeof(ParticleSystem), typeof(Animator) };
        static Dictionary<string, Type> gameTypes;
        static int assemblyCount, created, templates;

        internal static Object Asset(string path, Type type)
        {
            path ??= "";
            if (cache.TryGetValue((path, type), out Object hit) && !Object.IsNull(hit)) return hit;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object o;
            if (type == null || type == typeof(Object) || type == typeof(GameObject)) o = Template(name, null, path);
            else if (typeof(Component).IsAssignableFrom(type)) o = Template(name, null, path).GetComponent(type);
            else if (type == typeof(Material)) o = new Material(name);
            else if (type == typeof(Texture)) o = new Texture(name);
            else if (type == typeof(AudioClip)) o = new AudioClip(name);
            else if (type == typeof(Font)) o = new Font(name);
            else if (type == typeof(Shader)) o = new Shader(name);
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
                o = (Object)Activator.CreateInstance(type, true);
            else o = null;
            if (o == null) return null;
            o.placeholder = true; if (o.name == "") o.name = name;
            return cache[(path, type)] = o;
        }

        static GameObject Template(string name, string field = null, string path = null)
        {
            var go = new GameObject(name, false) { placeholder = true };
            Type t = GameType(name) ?? PrefabType(field);
            // A prefab is an asset of its own: its placeholders don't count against the object that names it
            // (prefabs named inside prefabs share the count again).
            int outer = created; if (++templates == 1) created = 0;
            try { if (t != null) AddBlank(go, t); if (path != null) Layout.FillAsset(path, go); }
            finally { if (--templates == 0) created = outer; }
            return go;
        }

        /// <summary>A MonoBehaviour class with this exact name outside the engine (the game's or a plug-in's).</summary>
        internal static Type GameType(string name)
        {
            Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
            if (gameTypes == null || all.Length != assemblyCount)
            {
                assemblyCount = all.Length; gameTypes = new Dictionary<string, Type>();
                foreach (Assembly a in all.Where(a => a != typeof(Object).Assembly && !a.IsDynamic))
                {
                    string an = a.GetName().Name ?? "";
                    if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib") continue;
                    Type[] types; try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    foreach (Type t in types)
                        if (!t.IsAbstract && !t.ContainsGenericParameters && t.IsSubclassOf(typeof(MonoBehaviour))) gameTypes.TryAdd(t.Name, t);
                }
            }
            return gameTypes.TryGetValue(name ?? "", out Type found) ? found : null;
        }

        /// <summary>A prefab field named after a game class (m_preMonsterBullet, m_prePlayerBullets, m_preLongBullet for LongBulletShape) holds a prefab carrying it.</summary>
        static Type PrefabType(string field)
        {
            Match m = Regex.Match(field ?? "", "^(m_)?pre([A-Z]\\w*)$");
            if (!m.Success) return null;
            string n = m.Groups[2].Value;
            return GameType(n) ?? (n.EndsWith("s") ? GameType(n.Substring(0, n.Length - 1)) : null) ?? GameType(n + "Shape");
        }

        internal static Type Concrete(Type t)
        {
            if (t == typeof(Renderer)) return typeof(MeshRenderer);
            if (t == typeof(Collider)) return typeof(BoxCollider);
            return t == null || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters ? null : t;
        }

        static bool Wired(Type t) => t.IsSubclassOf(typeof(MonoBehaviour)) && t.Assembly != typeof(Object).Assembly;

        /// <summary>What a placeholder answers to GetComponent for a component it lacks.</summary>
        internal static Component AddMissing(GameObject go, Type type)
        {
            Type t = Concrete(type);
            if (t == null || !(Wired(t) || common.Contains(type))) return null;
            return AddBlank(go, t);
        }

        static Component AddBlank(GameObject go, Type t)
        {
            Component c = go.AddComponent(t, false);
            c.placeholder = true;
            if (Depth(go) < MaxDepth) Wire(c); else Defaults(c);
            if (c is MonoBehaviour mb && go.inScene && go.activeInHierarchy && !mb.destroyed) Engine.Wake(mb);
            return c;
        }

        static int Depth(GameObject go) { int d = 0; for (Transform t = go.tf.parentT; t != null && t.go.placeholder; t = t.parentT) d++; return d; }

        /// <summary>
        /// Fills the fields the inspector would wire (public or [SerializeField]) of a game or plug-in component:
        /// a GameObject or Component field gets a blank child named after the field, carrying that component
        /// (an empty array gets one such element, a sized one each empty slot). A component type already on the object or above it is not nested
        /// again: the field points at the one above. Nesting stops MaxDepth levels down and after
        /// MaxObjectsPerWire objects; deeper components only get the serialization defaults (see Defaults).
        /// </summary>
        internal static void Wire(Component c)
        {
            if (!Wired(c.GetType())) return;
            bool top = created == 0; created++;
            Layout.Fill(c, "", c);
            try
            {
                foreach (FieldInfo f in Fields(c.GetType()))
                {
                    object v = f.GetValue(c); Type ft = f.FieldType;
                    if (ft.IsArray && IsWirable(ft.GetElementType()) && created < MaxObjectsPerWire)
                    {
                        // An empty array gets one element (two music sources, which cross-fade; or as many as Prefabs.tsv says); a sized one (new T[n] in the script) gets each empty slot filled.
                        Array a = v as Array; if (a == null || a.Length == 0) a = Array.CreateInstance(ft.GetElementType(), Layout.Size(c, f.Name) ?? (ft.GetElementType() == typeof(AudioSource) ? 2 : 1));
                        for (int i = 0; i < a.Length; i++)
                            if (Object.IsNull(a.GetValue(i) as Object)) a.SetValue(Blank(c.go, f, ft.GetElementType(), a.Length == 1 ? f.Name : f.Name + "[" + i + "]", c), i);
                        f.SetValue(c, a);
                    }
                    else if (ft.IsArray && Art(ft.GetElementType()) && (v == null || ((Array)v).Length == 0))
                    {
                        // Art is blank: a material, texture or sound field gets a blank one, an unsized list of them (by level or step) ArtSlots.
                        Array a = Array.CreateInstance(ft.GetElementType(), ArtSlots);
                        for (int i = 0; i < a.Length; i++) a.SetValue(Asset(c.GetType().Name + "/" + f.Name + "[" + i + "]", ft.GetElementType()), i);
                        f.SetValue(c, a);
                    }
                    else if (Art(ft) && Object.IsNull(v as Object)) f.SetValue(c, Asset(c.GetType().Name + "/" + f.Name, ft));
                    else if (IsWirable(ft) && Object.IsNull(v as Object) && created < MaxObjectsPerWire && !HandedIn(f) && Layout.Size(c, f.Name) != 0) f.SetValue(c, Blank(WindowOf(c, f) ?? c.go, f, ft, f.Name, c));
                    else if (v == null && ft.IsArray && Layout.Size(c, f.Name) is int n) f.SetValue(c, Entries(c, f, n));
                    else if (v == null) f.SetValue(c, Default(ft));
                }
            }
            finally { if (top) created = 0; }
        }

        /// <summary>n entries of a [Serializable] class for an array the prefab fills; their object fields get blank children named field[i].</summary>
        static Array Entries(Component c, FieldInfo f, int n)
        {
            Type et = f.FieldType.GetElementType();
            Array a = Array.CreateInstance(et, n);
            for (int i = 0; i < n; i++)
            {
                object e = Default(et);
                if (e == null) continue;
                foreach (FieldInfo g in Fields(et))
                    if (IsWirable(g.FieldType) && Object.IsNull(g.GetValue(e) as Object)) g.SetValue(e, BlankPart(c.go, g, g.FieldType, f.Name + "[" + i + "]"));
                a.SetValue(e, i);
            }
            return a;
        }

        /// <summary>A field named as a prefab (m_preX, m_prefriendItem, mPreX, xPrefab) holds an asset, not a part of the object: it gets a template outside the scene.</summary>
        static Object Blank(GameObject parent, FieldInfo f, Type t, string name, Component owner)
        {
            // A part the prefab put in a container of its own (which the code shows and hides) goes in that container.
            if (Layout.Container(owner, f.Name) is string box)
                parent = parent.tf.children.FirstOrDefault(x => x.go.name == box)?.go ?? (GameObject)Child(parent, box, typeof(GameObject));
            // A container that an earlier field's part was put in (see Layout.Container) is this field's object.
            Object o = t == typeof(GameObject) ? parent.tf.children.FirstOrDefault(x => x.go.name == name && x.go.placeholder)?.go : null;
            o ??= BlankPart(parent, f, t, name);
            Layout.Fill(owner, f.Name, o);
            // A slot of a list may hold a part of its own (field[i]).
            if (name != f.Name) Layout.Fill(owner, name, o);
            return o;
        }

        static Object BlankPart(GameObject parent, FieldInfo f, Type t, string name)
        {
            if (!Regex.IsMatch(f.Name, "^(m_pre|pre[A-Z]|mPre[A-Z])|[Pp]refab")) return Child(parent, name, t, StartsClosed(f.DeclaringType, f, t));
            if (t == typeof(GameObject)) return Template(name, f.Name);
            t = Concrete(t); if (t == null) return null;
            GameObject go = new GameObject(name, false) { placeholder = true };
            created++;
            return t == typeof(Transform) ? go.tf : AddBlank(go, t);
        }

        const int ArtSlots = 32;
        static bool Art(Type t) => t == typeof(Material) || t == typeof(Texture) || t == typeof(AudioClip);

        /// <summary>
        /// The windows that the game's code opens itself start closed, as the prefab holds them: a window's bounce
        /// animation (see WindowOf), a panel's pop-up (a UIBasic with an open animation of its own) nested in another panel,
        /// and a pop-up window (UIPopUpWindow, shown by its Open).
        /// </summary>
        static bool StartsClosed(Type owner, FieldInfo f, Type t) =>
            t == typeof(Animation) && Fields(owner).Any(w => Window(w.FieldType) is string name && f.Name.Contains("Bounce") && f.Name.Contains(name))
            || IsA(owner, "UIBasic") && IsA(t, "UIBasic") && Fields(t).Any(x => x.FieldType == typeof(Animation) && x.DeclaringType.Name != "UIBasic")
            || IsA(t, "UIPopUpWindow");

        static string Window(Type t) => Wired(t) && t.Name.StartsWith("UI") && t.Name.Length > 2 ? t.Name.Substring(2) : null;

        /// <summary>A window that a panel opens with a bounce animation named after it (mUIGambling, m_aniGamblingBounce) lies in that animation's object.</summary>
        static GameObject WindowOf(Component c, FieldInfo f)
        {
            string window = Window(f.FieldType);
            if (window == null) return null;
            FieldInfo ani = Fields(c.GetType()).FirstOrDefault(x => x.FieldType == typeof(Animation) && x.Name.Contains("Bounce") && x.Name.Contains(window));
            return (ani?.GetValue(c) as Animation)?.gameObject;
        }

        static bool IsA(Type t, string name) { for (; t != null; t = t.BaseType) if (t.Name == name) return true; return false; }

        static Dictionary<Assembly, HashSet<FieldInfo>> handedIn = new Dictionary<Assembly, HashSet<FieldInfo>>();

        /// <summary>
        /// A field that other classes of the game set (a list sets its entries' viewList) is handed in by the code,
        /// not wired in the inspector: it gets no placeholder. Found by the stfld instructions of the game's methods.
        /// </summary>
        static bool HandedIn(FieldInfo f)
        {
            Assembly a = f.DeclaringType.Assembly;
            if (!handedIn.TryGetValue(a, out HashSet<FieldInfo> set))
            {
                handedIn[a] = set = new HashSet<FieldInfo>();
                Type[] types; try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in types)
                    foreach (MethodBase m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                        .Cast<MethodBase>().Concat(t.GetConstructors(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)))
                    {
                        byte[] il; try { il = m.GetMethodBody()?.GetILAsByteArray(); } catch (Exception) { continue; }
                        if (il == null) continue;
                        for (int i = 0; i + 4 < il.Length; i++)
                            if (il[i] == 0x7D && (il[i + 4] == 0x04 || il[i + 4] == 0x0A))
                            {
                                FieldInfo set1; try { set1 = m.Module.ResolveField(BitConverter.ToInt32(il, i + 1)); } catch (Exception) { continue; }
                                if (!set1.DeclaringType.IsAssignableFrom(t)) set.Add(set1);
                            }
                    }
            }
            return set.Contains(f);
        }

        static bool IsWirable(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

        static Object Child(GameObject parent, string name, Type t, bool closed = false)
        {
            if (t != typeof(GameObject))
            {
                t = Concrete(t); if (t == null) return null;
                if (Wired(t))
                    for (Transform up = parent.tf; up != null; up = up.parentT)
                        if (up.go.GetComponent(t, false) is Component above) return above;
            }
            var child = new GameObject(name, parent.inScene) { placeholder = true, active = !closed };
            child.tf.SetParent(parent.tf);
            created++;
            if (t == typeof(GameObject)) return child;
            return t == typeof(Transform) ? child.tf : AddBlank(child, t);
        }

        /// <summary>What the engine's serializer leaves in an unset field: "" for strings, empty arrays and lists, new curves and [Serializable] objects.</summary>
        internal static void Defaults(Component c)
        {
            if (!Wired(c.GetType())) return;
            foreach (FieldInfo f in Fields(c.GetType())) if (f.GetValue(c) == null) f.SetValue(c, Default(f.FieldType));
        }

        static object Default(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (t == typeof(AnimationCurve)) return new AnimationCurve();
            if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(IDictionary).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                try { return Activator.CreateInstance(t); } catch { return null; }
            return null;
        }

        /// <summary>The fields the engine serializes (and so copies on Instantiate): public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
                        yield return f;
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object) || t.IsGenericType || t.IsArray) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Namespace == "UnityEngine" || t == typeof(AnimationCurve);
        }
    }
}
