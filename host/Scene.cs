// The scene the Unity player loads at start: the object tree of Scene.txt, then the scene's settings (edition, language, menu).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Scene
{
	// Drops the running scene and builds a new one; Awake/OnEnable run at the end, Start on the first frame (Player.Step).
	public static void Build(bool ce = false, bool survey = false, Language_js language = Language_js.English, bool cheatMode = false)
	{
		Player.Reset();
		Player.ResourceProvider = Prefabs.Provide;
		Player.Load(() =>
		{
			var made = new List<Component>();
			var lists = new List<(string field, GameObject go)>();
			foreach (var node in Parse(ReadTree()))
				Make(node, null, made, lists);
			foreach (var group in lists.GroupBy(l => l.field))
				Fill(made, group.Key, group.Select(l => l.go).ToList());
			T Get<T>() where T : Component => (T)made.First(c => c is T);

			Get<GameModes>().CE = ce;
			Get<GameModes>().Survey = survey;
			Get<iUI>().Language = language;
			Get<LanguageController_js>().currentLanguage = language;
			Get<MenuController>().showLogo = true;    // the logos of StreamingAssets/Logo, then the intro video (a blank one)
			Get<GameController>().CheatMode = cheatMode;	// the developer keys (GameController.Update): the start option --cheats
			Get<EditorController>().selectedObject = null;
			Player.MainCamera = made.OfType<Camera>().First(c => c.name == "cam_main");
		});
		Player.Focus(true);	// the player window has the focus at start (else iUI pauses the game: showpausefocusinfo)
	}

	// Where the game keeps its saved files (users.xml, records.xml, save games). It builds the paths as
	// ApplicationData/company/product/file (Company/Game/users.xml in the folder); on Linux ApplicationData is $XDG_CONFIG_HOME.
	public static void DataFolder(string dir)
	{
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.GetFullPath(dir));
	}

	// ---------- Scene.txt: one object a line, two spaces deeper per level ----------

	sealed class Node
	{
		public string Name;
		public string[] Words;
		public readonly List<Node> Children = new List<Node>();
	}

	static string ReadTree()
	{
		using var s = typeof(Scene).Assembly.GetManifestResourceStream("Scene.txt");
		return new StreamReader(s).ReadToEnd();
	}

	static readonly Regex Word = new Regex("\"[^\"]*\"|\\S+");

	static List<Node> Parse(string text)
	{
		var top = new List<Node>();
		var open = new List<Node>();	// the last node at each depth
		foreach (var raw in text.Split('\n'))
		{
			string line = raw.TrimEnd();
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			int depth = (line.Length - line.TrimStart().Length) / 2;
			var words = Word.Matches(line).Select(m => m.Value).ToArray();
			var node = new Node { Name = words[0], Words = words.Skip(1).ToArray() };
			(depth == 0 ? top : open[depth - 1].Children).Add(node);
			if (open.Count > depth) open.RemoveRange(depth, open.Count - depth);
			open.Add(node);
		}
		return top;
	}

	// "L{01..40}" stands for L01, L02 ... L40 (each with the same subtree).
	static IEnumerable<string> Names(string name)
	{
		var m = Regex.Match(name, "\\{(\\d+)\\.\\.(\\d+)\\}");
		if (!m.Success) { yield return name; yield break; }
		int from = int.Parse(m.Groups[1].Value), to = int.Parse(m.Groups[2].Value), width = m.Groups[1].Value.Length;
		for (int i = from; i <= to; i++)
			yield return name.Substring(0, m.Index) + i.ToString().PadLeft(width, '0') + name.Substring(m.Index + m.Length);
	}

	// Words after the name: "-" starts inactive, "text" is a tk2dTextMesh, @x,y,z the local position,
	// =Type.field makes the tree an asset (prefab) that fills that field of the scene's component,
	// +Type.field adds the object to that array field (+name.Type.field: of the component on the object of that name), !name a child that the game creates or a component the object hasn't (never made up); the rest are component types.
	static void Make(Node node, Transform parent, List<Component> made, List<(string, GameObject)> lists)
	{
		foreach (var name in Names(node.Name))
		{
			var targets = node.Words.Where(w => w.StartsWith("=")).Select(w => w.Substring(1)).ToList();
			var go = targets.Count > 0 ? Player.Prefab(name) : new GameObject(name);
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			foreach (var w in node.Words)
			{
				if (w == "-") go.SetActive(false);
				else if (w.StartsWith("@")) { var p = w.Substring(1).Split(',').Select(float.Parse).ToArray(); go.transform.localPosition = new Vector3(p[0], p[1], p[2]); }
				else if (w.StartsWith("\"")) ((tk2dTextMesh)Add(go, typeof(tk2dTextMesh), made)).text = w.Trim('"');
				else if (w.StartsWith("+")) lists.Add((w.Substring(1), go));
				else if (w.StartsWith("!")) Player.Absent(go, w.Substring(1));
				else if (!w.StartsWith("=")) Add(go, TypeOf(w), made);
			}
			foreach (var child in node.Children) Make(child, go.transform, made, lists);
			foreach (var t in targets) Fill(made, t, new List<GameObject> { go });
		}
	}

	// Type.field of the scene's component of that type (name.Type.field: of the one on the object of that name): the object (as the field's type), or an array of them.
	static void Fill(List<Component> made, string target, List<GameObject> objects)
	{
		var w = target.Split('.');
		var owner = made.First(c => c.GetType().Name == w[^2] && (w.Length == 2 || c.name == w[0]));
		var field = owner.GetType().GetField(w[^1]);
		object As(Type t, GameObject go) => t == typeof(GameObject) ? go : go.GetComponent(t);
		if (!field.FieldType.IsArray) { field.SetValue(owner, As(field.FieldType, objects[0])); return; }
		var array = Array.CreateInstance(field.FieldType.GetElementType(), objects.Count);
		for (int i = 0; i < objects.Count; i++) array.SetValue(As(array.GetType().GetElementType(), objects[i]), i);
		field.SetValue(owner, array);
	}

	static Component Add(GameObject go, Type type, List<Component> made)
	{
		var c = go.GetComponent(type) ?? go.AddComponent(type);
		if (!made.Contains(c)) made.Add(c);
		AsSerialised(c);
		Player.FillAssets(c);
		if (c is Renderer r && r.sharedMaterial == null) r.sharedMaterial = new Material((Shader)null);	// the scene's renderers have their materials
		return c;
	}

	static Type TypeOf(string name) =>
		typeof(iUI).Assembly.GetType(name) ?? typeof(Camera).Assembly.GetType("UnityEngine." + name) ?? typeof(Camera).Assembly.GetType(name)
		?? throw new ArgumentException("Scene.txt: no component type " + name);

	// As Unity deserialises a scene or prefab component: its public arrays, lists and strings are never null.
	public static void AsSerialised(Component c)
	{
		if (c.GetType().Assembly != typeof(iUI).Assembly) return;
		foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(c) != null) continue;
			var t = f.FieldType;
			if (t == typeof(string)) f.SetValue(c, string.Empty);
			else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
		}
	}
}
