// Stands in for the UnitySerializer plugin's LevelSerializer: saves the serialisable fields of a GameObject tree's components (XML) and loads them back into the same objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

public static class LevelSerializer
{
    public static string companyName = "Company";
    public static string productName = "Game";
    // The save folder's path separator: the platform's (the game was built for Windows: "\").
    public static string slash = Path.DirectorySeparatorChar.ToString();

    public static byte[] SaveObjectTree(GameObject rootOfTree)
    {
        var tree = new XElement("tree", new XAttribute("root", PathOf(rootOfTree)));
        void Walk(GameObject g, string path)
        {
            var seen = new Dictionary<Type, int>();
            foreach (var c in g.components)
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                seen.TryGetValue(c.GetType(), out int n);
                seen[c.GetType()] = n + 1;
                var e = new XElement("c", new XAttribute("path", path), new XAttribute("type", c.GetType().FullName), new XAttribute("n", n));
                foreach (var f in Fields(c.GetType())) e.Add(Write(new XElement("f", new XAttribute("name", f.Name)), f.GetValue(c), 0));
                tree.Add(e);
            }
            foreach (Transform t in g.transform) Walk(t.gameObject, path + "/" + Segment(t));
        }
        Walk(rootOfTree, "");
        return Encoding.UTF8.GetBytes(tree.ToString(SaveOptions.DisableFormatting));
    }

    public static void SaveObjectTreeToFile(string filename, GameObject rootOfTree)
    {
        string path = FilePath(filename);
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        File.WriteAllBytes(path, SaveObjectTree(rootOfTree));
    }

    public static void LoadObjectTree(byte[] data, Action onComplete)
    {
        XElement tree;
        try { tree = Parse(data); }
        catch (XmlException e) { Debug.LogError("LevelSerializer: the saved data can't be read: " + e.Message); return; }
        Apply(tree, onComplete);
    }

    // False when the file is missing or unreadable; else loads it into the live objects and returns true.
    public static bool LoadObjectTreeFromFile(string filename, Action onComplete)
    {
        XElement tree;
        try { tree = Parse(File.ReadAllBytes(FilePath(filename))); }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is XmlException || e is ArgumentException) { return false; }
        Apply(tree, onComplete);
        return true;
    }

    // A relative name lives in the game's save folder: ApplicationData/company/product/ (as UserSettings checks for it).
    static string FilePath(string filename) => Path.IsPathRooted(filename) ? filename
        : Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + slash + companyName + slash + productName + slash + filename;

    static XElement Parse(byte[] data)
    {
        var tree = XElement.Parse(Encoding.UTF8.GetString(data));
        if (tree.Name != "tree" || tree.Attribute("root") == null) throw new XmlException("not a saved object tree");
        return tree;
    }

    static void Apply(XElement tree, Action onComplete)
    {
        var root = Find(null, (string)tree.Attribute("root"));
        if (root != null)
        {
            foreach (var e in tree.Elements("c"))
            {
                var go = Find(root, (string)e.Attribute("path"));
                if (go == null) continue;
                string type = (string)e.Attribute("type");
                var c = go.components.Where(x => !x.destroyed && x.GetType().FullName == type).ElementAtOrDefault((int)e.Attribute("n"));
                if (c == null) continue;
                foreach (var f in e.Elements("f"))
                {
                    var field = Fields(c.GetType()).FirstOrDefault(x => x.Name == (string)f.Attribute("name"));
                    if (field != null) field.SetValue(c, Read(f, field.FieldType, field.GetValue(c), 0));
                }
            }
            foreach (var c in root.GetComponentsInChildren(typeof(MonoBehaviour), true)) Engine.Send(c, "OnDeserialized");
        }
        onComplete?.Invoke();
    }

    // Child paths: names, with the index among same-named siblings ("back#0/Buttons#0").
    static string Segment(Transform t) =>
        t.name + "#" + (t.parent == null ? Engine.roots.Select(g => g.transform) : t.parent.children).TakeWhile(x => x != (object)t).Count(x => x.name == t.name);

    static string PathOf(GameObject g) => (g.transform.parent == null ? "" : PathOf(g.transform.parent.gameObject)) + "/" + Segment(g.transform);

    static GameObject Find(GameObject from, string path)
    {
        IEnumerable<Transform> level = from == null ? Engine.roots.Select(g => g.transform) : null;
        Transform cur = from?.transform;
        foreach (var seg in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            int hash = seg.LastIndexOf('#');
            string name = seg.Substring(0, hash);
            int n = int.Parse(seg.Substring(hash + 1), CultureInfo.InvariantCulture);
            cur = (level ?? cur.children).Where(x => x.name == name).ElementAtOrDefault(n);
            if (cur == null) return null;
            level = null;
        }
        return cur?.gameObject;
    }

    static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

    // Public fields (every field of a [SerializeAll] class) that aren't [DoNotSerialize], of storable types.
    static FieldInfo[] Fields(Type type)
    {
        if (fields.TryGetValue(type, out var found)) return found;
        bool all = type.IsDefined(typeof(SerializeAll), true);
        var list = new List<FieldInfo>();
        for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || all) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsDefined(typeof(DoNotSerialize), true) && Storable(f.FieldType))
                    list.Add(f);
        return fields[type] = list.ToArray();
    }

    // Values, not references: primitives, strings, enums, structs, arrays and lists of them, plain serialisable classes; no Unity objects.
    static bool Storable(Type t)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return false;
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
        if (t.IsArray) return t.GetArrayRank() == 1 && Storable(t.GetElementType());
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Storable(t.GetGenericArguments()[0]);
        if (t.IsValueType) return true;
        return t.IsClass && !t.IsAbstract && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
    }

    static XElement Write(XElement e, object v, int depth)
    {
        if (v == null || depth > 8) { e.SetAttributeValue("null", "1"); return e; }
        var t = v.GetType();
        if (v is byte[] bytes) e.Value = Convert.ToBase64String(bytes);
        else if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) e.Value = Convert.ToString(v, CultureInfo.InvariantCulture);
        else if (v is IList list) foreach (var item in list) e.Add(Write(new XElement("i"), item, depth + 1));
        else foreach (var f in Fields(t)) e.Add(Write(new XElement("f", new XAttribute("name", f.Name)), f.GetValue(v), depth + 1));
        return e;
    }

    static object Read(XElement e, Type t, object current, int depth)
    {
        if (e.Attribute("null") != null) return null;
        if (t == typeof(byte[])) return Convert.FromBase64String(e.Value);
        if (t == typeof(string)) return e.Value;
        if (t.IsEnum) return Enum.Parse(t, e.Value);
        if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(e.Value, t, CultureInfo.InvariantCulture);
        if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
        {
            var items = e.Elements("i").ToList();
            var elementType = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            var old = current as IList;
            var values = items.Select((x, i) => Read(x, elementType, old != null && i < old.Count ? old[i] : null, depth + 1)).ToList();
            if (t.IsArray)
            {
                var arr = Array.CreateInstance(elementType, values.Count);
                for (int i = 0; i < values.Count; i++) arr.SetValue(values[i], i);
                return arr;
            }
            var l = (IList)Activator.CreateInstance(t);
            foreach (var v in values) l.Add(v);
            return l;
        }
        var target = current != null && current.GetType() == t ? current : Engine.New(t);
        foreach (var f in e.Elements("f"))
        {
            var field = Fields(t).FirstOrDefault(x => x.Name == (string)f.Attribute("name"));
            if (field != null) field.SetValue(target, Read(f, field.FieldType, field.GetValue(target), depth + 1));
        }
        return target;
    }
}
