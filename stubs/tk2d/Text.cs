// Stands in for 2D Toolkit's text mesh and font data (tk2dTextMesh, tk2dFontData).
using UnityEngine;

[RequireComponent(typeof(MeshRenderer)), RequireComponent(typeof(MeshFilter))]
public class tk2dTextMesh : MonoBehaviour
{
    string textValue = "";
    // what the mesh shows: tk2d 2.x commits a changed text itself at the end of the frame (tk2dUpdateManager), Commit() only does it at once
    internal string shown => textValue;
    Color top = Color.white, bottom = Color.white;
    tk2dFontData fontData;

    public string text { get => textValue; set => textValue = value ?? ""; }
    public Color color { get => top; set => top = value; }
    public Color color2 { get => bottom; set => bottom = value; }
    public tk2dFontData font { get => fontData; set => fontData = value; }

    public void Commit() { }

    // Lines of the font's line height; characters half a line wide (the blank font has no glyph widths).
    public Bounds GetEstimatedMeshBoundsForString(string str)
    {
        float line = fontData ? fontData.lineHeight : tk2dFontData.defaultLineHeight;
        var lines = (str ?? "").Split('\n');
        int longest = 0;
        foreach (var l in lines) longest = System.Math.Max(longest, l.Length);
        return new Bounds(Vector3.zero, new Vector3(longest * line * 0.5f, lines.Length * line, 0));
    }
}

public class tk2dFontData : MonoBehaviour
{
    internal const float defaultLineHeight = 24;
    internal float lineHeight = defaultLineHeight;
}
