// Stand-in for the Unity engine (UnityEngine): what the missing prefabs and scenes held beyond blank parts (Prefabs.tsv): list sizes and serialized values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine.Internal
{
    /// <summary>
    /// Prefabs.tsv, one row per fact: owner (the component class with the inspector field), field, then either
    /// a size (component and member empty: the number of elements of the field's unsized list; 0 for a single field: the prefab left it empty), a component that
    /// the object the field holds carries (member empty), a serialized value (the member of that component; an enum by its name), or
    /// its tag or whether it starts open (component GameObject, member tag or active), its blank children (component children,
    /// value their positions) or the container it lies in (component parent, value the container's name).
    /// A row with an empty field gives a value of the owner component itself; a field written "field/name" names a blank
    /// child "name" of what the field holds (a part no field names, e.g. a window's button), whose row reads as the field's.
    /// A list field's rows go to every element; a field written "field[i]" holds the rows of element i alone (m_preSkill[3]).
    /// An owner written "Screen.holder" is the component on a blank part named holder under a Screen (lists of one class
    /// hold other rows on each screen).
    /// An owner with a '/' names a loaded asset, as the code asks for it ("Boss/BossTxLevel6/1": asset "1" of the bundle
    /// Boss/BossTxLevel6; "Resources/GoldDuckEvent": Resources.Load("GoldDuckEvent")), its field empty: the components, values, tag of that prefab itself.
    /// </summary>
    internal static class Layout
    {
        static List<string[]> rows;

        static List<string[]> All()
        {
            if (rows == null)
            {
                rows = new List<string[]>();
                using Stream s = typeof(Layout).Assembly.GetManifestResourceStream("UnityEngine.Prefabs.tsv");
                if (s != null)
                    foreach (string line in new StreamReader(s).ReadToEnd().Split('\n').Skip(1))
                        if (line.Trim().Length > 0) rows.Add(line.TrimEnd('\r').Split('\t'));
            }
            return rows;
        }

        static IEnumerable<string[]> Rows(Component owner, string field)
        {
            List<string[]> rows = All();
            GameObject up = owner.go.tf.parentT?.go;
            if (up != null)
                foreach (Component c in up.components)
                    foreach (string[] r in rows) if (r.Length >= 5 && r[0] == c.GetType().Name + "." + owner.go.name && (field == null || r[1] == field)) yield return r;
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
                foreach (string[] r in rows) if (r.Length >= 5 && r[0] == t.Name && (field == null || r[1] == field)) yield return r;
        }

        /// <summary>The size of an unsized list field, when the layout gives one.</summary>
        internal static int? Size(Component owner, string field)
        {
            string[] r = Rows(owner, field).FirstOrDefault(x => x[2].Length == 0);
            return r == null ? null : int.Parse(r[4], CultureInfo.InvariantCulture);
        }

        /// <summary>The container (a blank child of the owner's object, component "parent") that the prefab put the field's part in; null when none is given.</summary>
        internal static string Container(Component owner, string field) => Rows(owner, field).FirstOrDefault(x => x[2] == "parent")?[4];

        static GameObject Up(GameObject go, int levels)
        {
            for (int i = 0; i < levels && go != null; i++) go = go.tf.parentT?.go;
            return go;
        }

        static Vector3 Vector(string text)
        {
            float[] v = text.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }

        /// <summary>A serialized value: a vector x,y,z, an enum member by name, a number or text, or a list of these (';' between them).</summary>
        static object Value(string text, Type t)
        {
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (string x in text.Split(';')) list.Add(Value(x, t.GetGenericArguments()[0]));
                return list;
            }
            return t == typeof(Vector3) ? Vector(text) : t.IsEnum ? Enum.Parse(t, text) : Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }

        /// <summary>Sets the serialized values the layout gives for what an owner's field holds.</summary>
        internal static void Fill(Component owner, string field, Object held)
        {
            GameObject go = held is GameObject g ? g : (held as Component)?.gameObject;
            if (go == null) return;
            Apply(go, Rows(owner, field).Where(x => x[2].Length > 0));
            // A part of the prefab that no field names (a window's button): "field/name" is a blank child of what the field holds.
            if (field.Length > 0)
                foreach (string[] r in Rows(owner, null).Where(x => x[1].StartsWith(field + "/") && x[2].Length > 0).ToList())
                {
                    string name = r[1].Substring(field.Length + 1);
                    GameObject child = go.tf.children.FirstOrDefault(x => x.go.name == name)?.go;
                    if (child == null)
                    {
                        child = new GameObject(name, go.inScene) { placeholder = true, active = true };
                        child.tf.SetParent(go.tf);
                    }
                    Apply(child, new[] { r });
                }
        }

        /// <summary>What the prefab at an asset path (a bundle's URL and the asset's name, or "Resources/" and the path Resources.Load asks for) carries itself.</summary>
        internal static void FillAsset(string path, GameObject go) =>
            Apply(go, All().Where(r => r.Length >= 5 && r[0].Contains('/') && r[1].Length == 0 && r[2].Length > 0 && (path == r[0] || path.EndsWith("/" + r[0]) || r[0] == "Resources/" + path)));

        static void Apply(GameObject go, IEnumerable<string[]> rs)
        {
            foreach (string[] r in rs)
            {
                if (r[2] == "GameObject") { if (r[3] == "tag") go.tagName = r[4]; else if (r[3] == "active") go.active = bool.Parse(r[4]); continue; }
                if (r[2] == "parent") continue;
                if (r[2] == "children")
                {
                    // Blank children named 0, 1, 2... at the given local positions (x,y,z;x,y,z...), e.g. way points.
                    string[] at = r[4].Split(';');
                    for (int i = 0; i < at.Length; i++)
                    {
                        var child = new GameObject(i.ToString(), go.inScene) { placeholder = true, active = true };
                        child.tf.SetParent(go.tf);
                        child.tf.localPosition = Vector(at[i]);
                    }
                    continue;
                }
                Component c = go.components.FirstOrDefault(x => x.GetType().Name == r[2]);
                Type type = c != null ? null : Placeholders.GameType(r[2]) ?? typeof(Object).Assembly.GetType("UnityEngine." + r[2]);
                if (type != null) c = Placeholders.AddMissing(go, type);
                if (r[3].Length == 0) continue;
                if (c == null) continue;
                const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo f = c.GetType().GetField(r[3], any);
                PropertyInfo p = f == null ? c.GetType().GetProperty(r[3], any) : null;
                Type t = f?.FieldType ?? p?.PropertyType;
                if (t == null) continue;
                // ".." names the object above (e.g. a button's target: the window it sits in), "../.." the one above that.
                object v = Regex.IsMatch(r[4], "^\\.\\.(/\\.\\.)*$") && t == typeof(GameObject) ? Up(go, r[4].Split('/').Length) : Value(r[4], t);
                if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
            }
        }
    }
}
