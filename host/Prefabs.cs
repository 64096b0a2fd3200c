// The assets Resources.Load finds in the game's Resources folder: the building prefabs (Prefabs/Buildings/<type>) and the
// picture books before a level (Prefabs/Cinematic/<level>).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Prefabs
{
	// The level types whose class has another name (the editor's save chain, Loader.Save).
	static readonly Dictionary<string, string> Named = new Dictionary<string, string>
	{
		["main"] = "MainBuilding", ["tree"] = "RTree", ["food"] = "RFood", ["crystall"] = "RCrystall", ["water"] = "RWater",
		["lifetree"] = "TreeOfLife", ["lifetree_place"] = "TreeOfLife_place", ["blockerbrokenbridge"] = "BlockerBridge",
	};
	static Dictionary<string, Type> classes;
	static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

	// Player.ResourceProvider: a building prefab, a picture book, or null (the engine's blank asset) for every other path.
	public static Object Provide(string path, Type type)
	{
		const string dir = "Prefabs/Buildings/";
		if (path.StartsWith("Prefabs/Cinematic/")) return Book(path.Substring(18));
		if (!path.StartsWith(dir)) return null;
		string name = path.Substring(dir.Length);
		if (name.StartsWith("el3/")) name = name.Substring(4);
		var building = BuildingClass(name);
		if (building == null) return null;
		if (made.TryGetValue(name, out var prefab) && prefab) return prefab;
		return made[name] = Building(name, building);
	}

	// The game's Building class of a level type: its name, case and '_' aside, or the Named one.
	public static Type BuildingClass(string type)
	{
		static string Key(string s) => s.Replace("_", "").ToLowerInvariant();
		classes ??= typeof(Building).Assembly.GetTypes().Where(t => typeof(Building).IsAssignableFrom(t) && !t.IsAbstract).ToDictionary(t => Key(t.Name));
		return classes.GetValueOrDefault(Key(Named.GetValueOrDefault(type, type)));
	}

	// The prefab: the class, and the _colliders that Building.Awake takes: c0 the selection bounds, c1 the point for the icons.
	static GameObject Building(string name, Type building)
	{
		var go = Player.Prefab(name);
		Player.Absent(go, "icons", "icon_check");	// made by iUI.AddIcon and Building.MouseClick when needed
		Scene.AsSerialised(go.AddComponent(building));
		var colliders = new GameObject("_colliders").transform;
		colliders.parent = go.transform;
		Collider(colliders, "c0", new Vector3(0, 60, 0), new Vector3(120, 120, 1));
		Collider(colliders, "c1", new Vector3(0, 100, 0), new Vector3(60, 40, 1));
		var model = new GameObject("ModelHolder");	// the model, with the Animator that the code finds by GetComponentInChildren
		model.transform.parent = go.transform;
		model.AddComponent<Animator>();
		Player.HostObject(model);
		return go;
	}

	// A picture book: its pages are the children (Cinematic.OpenPage shows them in turn, the text is "Cinematic.<level>.<page>"),
	// one a text of the language file, at least one.
	static GameObject Book(string level)
	{
		var go = Player.Prefab(level);
		for (int n = 0; n == 0 || LanguageManager_js.GetText("Cinematic." + level + "." + n) != "Cinematic." + level + "." + n; n++)
		{
			var page = new GameObject(n.ToString());
			page.transform.parent = go.transform;
			page.AddComponent<SpriteRenderer>();
			page.SetActive(false);
		}
		return go;
	}

	static void Collider(Transform parent, string name, Vector3 center, Vector3 size)
	{
		var t = new GameObject(name).transform;
		t.parent = parent;
		t.localPosition = Vector3.zero;
		var box = t.gameObject.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
	}
}
