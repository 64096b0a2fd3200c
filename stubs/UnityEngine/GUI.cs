// Stands in for Unity's immediate-mode GUI (GUI, GUILayout, GUIUtility, Event): each control returns its value; the host presses/types through Player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    // One OnGUI pass: what was drawn (for Player.Describe) and the host's pending input.
    internal static class Gui
    {
        internal static readonly List<(GameObject owner, string line)> drawn = new List<(GameObject, string)>();
        internal static readonly List<(GameObject owner, string line)> current = new List<(GameObject, string)>();
        internal static GameObject owner;
        internal static string press;
        internal static readonly Dictionary<int, string> texts = new Dictionary<int, string>();
        internal static readonly Dictionary<int, float> sliders = new Dictionary<int, float>();
        static int textIndex, sliderIndex, imageIndex;
        static bool pressed;

        internal static void BeginPass() { current.Clear(); textIndex = sliderIndex = imageIndex = 0; pressed = false; owner = null; }
        internal static void EndPass()
        {
            if (press != null && !pressed) Console.WriteLine("(no GUI button or toggle \"" + press + "\" was drawn)");
            press = null; texts.Clear(); sliders.Clear(); owner = null;
            drawn.Clear(); drawn.AddRange(current);
        }
        internal static void Reset() { BeginPass(); EndPass(); drawn.Clear(); }

        static void Add(string line) => current.Add((owner, line));
        static bool Hit(string label)
        {
            if (press == null || label != press || pressed) return false;
            return pressed = true;
        }
        internal static string Name(Texture t) => t ? t.name : "";
        // A pressable image with no picture (a texture the scene didn't set) is named by its order in the pass: "image#n".
        internal static string ImageLabel(Texture t) => t && t.name != "" ? t.name : "image#" + imageIndex++;

        internal static void Label(string text) => Add(text);
        internal static bool Button(string label) { Add("[" + label + "]"); return Hit(label); }
        internal static bool Toggle(bool value, string label)
        {
            if (Hit(label)) value = !value;
            Add((value ? "[x] " : "[ ] ") + label);
            return value;
        }
        internal static string TextField(string value)
        {
            int n = textIndex++;
            if (texts.TryGetValue(n, out var typed)) value = typed;
            Add("text#" + n + ": \"" + value + "\"");
            return value;
        }
        internal static float Slider(float value, float min, float max)
        {
            int n = sliderIndex++;
            if (sliders.TryGetValue(n, out var set)) value = Mathf.Clamp(set, Math.Min(min, max), Math.Max(min, max));
            Add(string.Format(CultureInfo.InvariantCulture, "slider#{0}: {1} ({2}..{3})", n, value, min, max));
            return value;
        }
        internal static int Choice(int selected, string[] labels)
        {
            for (int i = 0; i < labels.Length; i++) if (Hit(labels[i])) selected = i;
            Add(string.Join(" | ", labels.Select((l, i) => i == selected ? "<" + l + ">" : "[" + l + "]")));
            return selected;
        }
    }

    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static Matrix4x4 matrix { get; set; }

        /// <summary>
        /// Returns clientRect unchanged, whereas Unity returns the window's rect as moved by
        /// dragging, which cannot happen here.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Gui.Label("== " + text + " ==");
            func(id);
            return clientRect;
        }
        public static void DragWindow() { } // the window is never dragged: no mouse on it
        public static void DrawTexture(Rect position, Texture image) => Gui.Label("(image " + Gui.Name(image) + ")");
    }

    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) => GUI.Window(id, screenRect, func, text);
        /// <summary>
        /// These layout groups do nothing in this stub, whereas Unity places the controls drawn
        /// between Begin and End in a row or column.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// Returns scrollPosition as given, whereas Unity returns the position after the user
        /// scrolls, which nothing here can do.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        /// <summary>
        /// Width and Height options are stored, but no control in this stub reads them, so unlike
        /// in Unity they size nothing.
        /// </summary>
        public static GUILayoutOption Width(float width) => new GUILayoutOption("width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("height", height);

        public static void Label(string text, params GUILayoutOption[] options) => Gui.Label(text);
        public static void Label(Texture image, params GUILayoutOption[] options) => Gui.Label("(image " + Gui.Name(image) + ")");
        public static bool Button(string text, params GUILayoutOption[] options) => Gui.Button(text);
        public static bool Button(Texture image, params GUILayoutOption[] options) => Gui.Button(Gui.ImageLabel(image));
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => Gui.Toggle(value, text);
        public static string TextField(string text, params GUILayoutOption[] options) => Gui.TextField(text);
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => Gui.Slider(value, leftValue, rightValue);
        /// <summary>
        /// xCount is ignored here, whereas Unity lays the buttons out in rows of xCount.
        /// </summary>
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) => Gui.Choice(selected, texts);
        public static int SelectionGrid(int selected, Texture[] images, int xCount, params GUILayoutOption[] options) => Gui.Choice(selected, images.Select(Gui.ImageLabel).ToArray());
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) => Gui.Choice(selected, texts);
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { } // changes GUI.matrix's drawing only
    }

    public sealed class Event
    {
        public static Event current { get; } = new Event();
        // GUI coordinates: y grows downwards from the top of the screen.
        public Vector2 mousePosition => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
    }
}
