// Stands in for 2D Toolkit's sprites: tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dTiledSprite, sprite collections and tk2dSystem.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer)), RequireComponent(typeof(MeshFilter))]
public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    Color spriteColor = Color.white;
    Vector3 spriteScale = Vector3.one;
    tk2dSpriteCollectionData collection;
    internal string spriteName;
    internal int spriteId;
    internal Vector2 spriteSize = Vector2.one; // pixel size of the sprite's image (known for sprites made from a texture)
    internal Vector2 spriteCenter;              // where the image's centre lies from the sprite's origin

    public Color color { get => spriteColor; set => spriteColor = value; }
    public Vector3 scale { get => spriteScale; set => spriteScale = value; }
    public tk2dSpriteCollectionData Collection { get => collection; set => collection = value; }

    public void SetSprite(string name)
    {
        spriteName = name;
        spriteId = collection ? collection.GetSpriteIdByName(name, -1) : -1;
    }
    public void SetSprite(tk2dSpriteCollectionData newCollection, string name)
    {
        collection = newCollection;
        SetSprite(name);
    }

    // The sprite's quad in its MeshFilter (corners lower-left, lower-right, upper-left, upper-right), as tk2d builds it.
    public virtual void Awake()
    {
        var filter = (MeshFilter)GetComponent(typeof(MeshFilter));
        if (!filter || filter.sharedMesh != null && filter.sharedMesh.vertices.Length > 0) return;
        var b = GetBounds();
        filter.sharedMesh = new Mesh
        {
            vertices = new[] { new Vector3(b.min.x, b.min.y, 0), new Vector3(b.max.x, b.min.y, 0), new Vector3(b.min.x, b.max.y, 0), new Vector3(b.max.x, b.max.y, 0) },
            uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
            triangles = new[] { 0, 2, 1, 2, 3, 1 },
        };
    }

    internal virtual Vector2 Size => spriteSize;
    internal virtual Vector2 Offset => spriteCenter;

    // Local bounds of the sprite's mesh.
    public Bounds GetBounds()
    {
        var s = Size;
        var c = Offset;
        return new Bounds(new Vector3(c.x * spriteScale.x, c.y * spriteScale.y, 0), new Vector3(Mathf.Abs(s.x * spriteScale.x), Mathf.Abs(s.y * spriteScale.y), 0));
    }

    // A new sprite object showing a region of a texture, with its own one-sprite collection object (as tk2d makes).
    public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
    {
        var collectionObject = new GameObject("SpriteFromTexture " + (texture ? texture.name : ""));
        var data = (tk2dSpriteCollectionData)collectionObject.AddComponent(typeof(tk2dSpriteCollectionData));
        var go = new GameObject("Sprite");
        var sprite = (tk2dSprite)go.AddComponent(typeof(tk2dSprite));
        sprite.SetSprite(data, "Unnamed");
        sprite.spriteSize = new Vector2(region.width, region.height);
        sprite.spriteCenter = new Vector2(region.width / 2 - anchor.x, anchor.y - region.height / 2);
        var material = new Material((Shader)null) { mainTexture = texture };
        sprite.renderer.sharedMaterial = material;
        return go;
    }

    // The offset of the image's centre for an anchor, for images laid out by dimensions.
    internal static Vector2 AnchorOffset(Anchor a, Vector2 d)
    {
        int col = (int)a % 3, row = (int)a / 3;
        return new Vector2((1 - col) * d.x / 2, (row - 1) * d.y / 2);
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
    Vector2 size = new Vector2(50, 50);
    internal float borderLeft, borderBottom, borderRight, borderTop;
    public Vector2 dimensions { get => size; set => size = value; }
    public Anchor anchor { get; set; } = Anchor.LowerLeft;
    public void SetBorder(float left, float bottom, float right, float top) { borderLeft = left; borderBottom = bottom; borderRight = right; borderTop = top; }
    internal override Vector2 Size => size;
    internal override Vector2 Offset => AnchorOffset(anchor, size);
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    Vector2 size = new Vector2(50, 50);
    internal Anchor anchor = Anchor.LowerLeft;
    public Vector2 dimensions { get => size; set => size = value; }
    internal override Vector2 Size => size;
    internal override Vector2 Offset => AnchorOffset(anchor, size);
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    readonly List<string> names = new List<string>();

    // The id of a sprite by name: a blank collection holds every sprite that is asked for.
    public int GetSpriteIdByName(string name, int defaultValue)
    {
        if (name == null) return defaultValue;
        int id = names.IndexOf(name);
        if (id >= 0) return id;
        names.Add(name);
        return names.Count - 1;
    }
}

public class tk2dSpriteCollectionSize
{
    // The size that maps one texture pixel to one pixel of the tk2dCamera.
    public static tk2dSpriteCollectionSize ForTk2dCamera() => new tk2dSpriteCollectionSize();
}

public static class tk2dSystem
{
    // tk2d's named resources: through Resources (the host's provider, else a blank asset).
    public static T LoadResourceByName<T>(string name) where T : Object => Resources.Load(name, typeof(T)) as T;
}
