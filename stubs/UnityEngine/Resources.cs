// Stands in for UnityEngine.Resources and the scene's assets: the host's provider first, else blank assets (prefab templates in placeholder scope).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (cache.TryGetValue(key, out var asset) && asset) return asset;
            asset = null;
            if (Player.ResourceProvider != null)
            {
                Engine.hostDepth++;
                try { asset = Player.ResourceProvider(path, systemTypeInstance); }
                finally { Engine.hostDepth--; }
                if (asset) Engine.AddAsset(asset);
            }
            // Unity's Resources.Load returns null when nothing is at the path. This stub instead
            // makes a blank asset named after the path's last part and caches it under that path
            // and type.
            if (!asset) asset = Blank(systemTypeInstance, path.Substring(path.LastIndexOf('/') + 1));
            cache[key] = asset;
            Engine.Flush();
            return asset;
        }

        /// <summary>
        /// Unity frees unreferenced assets here; this stub frees nothing and hands back an
        /// operation that carries no state.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        // A blank asset of a type: a GameObject template (with the component, for component types), an empty texture/clip/material...
        internal static Object Blank(Type type, string name)
        {
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var go = new GameObject(name) { placeholderScope = true };
                Engine.AddAsset(go);
                return type == typeof(GameObject) || type == typeof(Object) ? go : (Object)go.AddComponent(type);
            }
            if (type == typeof(Texture) || type == typeof(Texture2D)) return Asset(new Texture2D(1, 1), name);
            if (type == typeof(RenderTexture)) return Asset(new RenderTexture(1, 1, 0, RenderTextureFormat.ARGB32), name);
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            return Asset((Object)Engine.New(type), name);
        }

        static Object Asset(Object o, string name)
        {
            o.name = name;
            Engine.AddAsset(o);
            return o;
        }

        static bool IsAsset(Type t) =>
            t == typeof(GameObject) || t == typeof(Object) || typeof(Texture).IsAssignableFrom(t) || t == typeof(AudioClip) || t == typeof(Material)
            || t == typeof(Shader) || t == typeof(Mesh) || t == typeof(RuntimeAnimatorController) || t == typeof(tk2dFontData) || t == typeof(tk2dSpriteCollectionData);

        // The scene's asset references on a host-built component: null public fields (and null elements of such arrays) get blank assets.
        internal static void FillAssets(Component c)
        {
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    var v = f.GetValue(c);
                    if (IsAsset(f.FieldType) && !(v is Object o && o))
                        f.SetValue(c, Blank(f.FieldType, f.Name));
                    else if (f.FieldType.IsArray && IsAsset(f.FieldType.GetElementType()) && v is Array a && a.Rank == 1)
                        for (int i = 0; i < a.Length; i++)
                            if (!(a.GetValue(i) is Object e && e)) a.SetValue(Blank(f.FieldType.GetElementType(), f.Name + "[" + i + "]"), i);
                }
        }
    }
}
