// Stands in for the Unity player's controls, for the host and the tests: scene building, frames, input, the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Player
    {
        static Player() { Engine.UseInvariantCulture(); }
        public static float FrameStep = 1f / 30f;
        static GameObject over; // what the mouse stays over after a click, until the next mouse command
        // The seed of Random at each start (Reset); null: a new one each time, as Unity's numbers differ from run to run.
        public static int? RandomSeed;
        // Resources.Load asks this first (path, type); null means "not provided": a blank asset is made.
        public static Func<string, Type, Object> ResourceProvider;
        // The camera the scene tags MainCamera (Camera.main); unset: the first active camera.
        public static Camera MainCamera;
        public static string StreamingAssetsPath { get; set; } = DefaultStreamingAssets();
        public static bool QuitRequested { get; internal set; }
        public static readonly List<string> OpenedUrls = new List<string>();

        static string DefaultStreamingAssets()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "StreamingAssets"))) return Path.Combine(dir.FullName, "StreamingAssets");
            return Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        }

        // Drops the whole scene, assets and engine state; time and frame count start again, Random from RandomSeed.
        public static void Reset()
        {
            Engine.Reset();
            AudioListener.pause = false;
            RenderTexture.active = null;
            MainCamera = null;
            over = null;
            QuitRequested = false;
            OpenedUrls.Clear();
        }

        // Builds the scene: objects made inside are host-built (placeholder scope); Awake/OnEnable then run in creation order.
        public static void Load(Action build)
        {
            Engine.hostDepth++;
            try { build(); }
            finally { Engine.hostDepth--; }
            Engine.Flush();
        }

        // An asset template (prefab) in placeholder scope, for ResourceProvider and asset fields: never in the scene; Instantiate copies it.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name) { placeholderScope = true };
            Engine.AddAsset(go);
            return go;
        }

        // Marks an object and its children as host-built: missing children and components are made up as blanks.
        public static void HostObject(GameObject go)
        {
            go.placeholderScope = true;
            foreach (Transform t in go.transform) HostObject(t.gameObject);
        }

        // Children (the game's code creates them) or component types with these names are not on the scene's object: FindChild/GetComponent don't make them up.
        public static void Absent(GameObject go, params string[] names) => go.absent = names;

        // Gives the null asset fields of a host-built component blank assets, as the scene would have filled them.
        public static void FillAssets(Component component) => Resources.FillAssets(component);

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        public static void Step() => Engine.Frame();

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        public static Vector3 MousePosition { get => Input.mousePosition; set => Input.mousePosition = value; }

        // Key down for one frame (runs that frame).
        public static void PressKey(KeyCode key) { Engine.nextKeys.Add(key); Step(); }

        // The mouse messages Unity sends to an object under the cursor, one frame each: enter, down, up (+as button);
        // the mouse then stays over it (exit comes with the next click or drag elsewhere).
        public static void Click(GameObject target)
        {
            var p = ScreenPoint(target);
            Enter(target, p);
            Mouse(target, p, "OnMouseDown");
            Mouse(target, p, "OnMouseUp", "OnMouseUpAsButton");
            over = target;
        }

        // The mouse comes to the target: exit from what it stayed over, enter (unless it is already over the target).
        static void Enter(GameObject target, Vector3 p)
        {
            if (over == (object)target) { over = null; return; }
            if (over) Mouse(over, Input.mousePosition, "OnMouseExit");
            over = null;
            Mouse(target, p, "OnMouseEnter");
        }

        // Press on the object, move the cursor by (dx, dy) screen units over several frames, keep the button down there
        // for `hold` seconds (with `key` pressed on the first of those frames), release.
        public static void Drag(GameObject target, float dx, float dy, float hold = 0, KeyCode? key = null)
        {
            const int steps = 5;
            var p = ScreenPoint(target);
            Enter(target, p);
            Mouse(target, p, "OnMouseDown");
            for (int i = 1; i <= steps; i++) Mouse(target, p + new Vector3(dx, dy, 0) * ((float)i / steps), "OnMouseDrag");
            var end = p + new Vector3(dx, dy, 0);
            if (key != null) Engine.nextKeys.Add(key.Value);
            for (int i = 0; i < (int)Math.Ceiling(hold / FrameStep - 1e-4); i++) Mouse(target, end, "OnMouseDrag");
            Mouse(target, end, "OnMouseUp");
            Mouse(target, end, "OnMouseExit");
        }

        static void Mouse(GameObject target, Vector3 position, params string[] messages)
        {
            Input.mousePosition = position;
            Engine.mouse = (target, messages);
            Step();
        }

        // Where the object is on the screen: through the first active camera that sees its layer.
        public static Vector3 ScreenPoint(GameObject target)
        {
            var cam = Engine.Find(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && (c.cullingMask & (1 << target.layer)) != 0) ?? Camera.main;
            var r = (Renderer)target.components.Find(c => c is Renderer);
            var box = (Collider)target.components.Find(c => c is Collider);
            var center = box ? box.bounds.center : r ? r.bounds.center : target.transform.position;
            var s = cam ? cam.WorldToScreenPoint(center) : center;
            return new Vector3(s.x, s.y, 0);
        }

        // The next OnGUI pass: the button/toggle/grid item with this label is pressed (runs that frame).
        public static void PressGui(string label) { Gui.press = label; Step(); }
        // The next OnGUI pass: the n-th TextField (from 0, in drawing order) returns this text (runs that frame).
        public static void SetGuiText(int n, string text) { Gui.texts[n] = text; Step(); }
        // The next OnGUI pass: the n-th slider returns this value (runs that frame).
        public static void SetGuiSlider(int n, float value) { Gui.sliders[n] = value; Step(); }
        // What the last OnGUI pass drew, one control a line.
        public static IEnumerable<string> GuiLines => Gui.drawn.Select(d => d.line);

        // An active object by path ("/Root/a/b", "a/b" or a name), without making placeholders.
        public static GameObject Find(string path) => Engine.FindPath(path, false);

        // Sends OnApplicationQuit to the behaviours (the host calls this when it stops) and sets QuitRequested.
        public static void Quit()
        {
            QuitRequested = true;
            Engine.SendToAll("OnApplicationQuit");
        }

        // The window gains or loses focus: OnApplicationFocus(focus), OnApplicationPause(!focus).
        public static void Focus(bool focus)
        {
            Engine.SendToAll("OnApplicationFocus", focus);
            Engine.SendToAll("OnApplicationPause", !focus);
        }

        // The active objects under a path (all roots when null) as an indented tree, with texts and what OnGUI drew on them.
        public static string Describe(string path)
        {
            var sb = new StringBuilder();
            var top = path == null ? Engine.roots.Where(g => g.activeInHierarchy).ToList() : new List<GameObject> { Find(path) };
            if (top.Count == 0 || top[0] == null) return "(nothing active at " + (path ?? "/") + ")\n";
            void Write(GameObject g, int depth)
            {
                sb.Append(' ', depth * 2).Append(g.name);
                var text = (tk2dTextMesh)g.components.Find(c => c is tk2dTextMesh);
                if (text != null && !string.IsNullOrEmpty(text.shown)) sb.Append(" \"").Append(text.shown.Replace("\n", "\\n")).Append('"');
                sb.Append('\n');
                foreach (var d in Gui.drawn) if (d.owner == (object)g) sb.Append(' ', depth * 2 + 2).Append("| ").Append(d.line).Append('\n');
                foreach (var t in g.transform.children) if (t.gameObject.activeSelf) Write(t.gameObject, depth + 1);
            }
            foreach (var g in top) Write(g, 0);
            return sb.ToString();
        }
    }
}
