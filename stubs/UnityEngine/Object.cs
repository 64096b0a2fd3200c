// Stands in for UnityEngine.Object and UnityEngine.GameObject: names, destroyed-is-null, Destroy, Instantiate, Find*, activation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each Object gets a fresh id, which also serves as its hash code, and a destroyed flag that
    /// the engine sets. A GameObject keeps its components with its Transform always first. On
    /// creation it joins either the scene's roots or its parent's children, and it takes the
    /// parent's layer.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        /// <summary>
        /// In this stub the name of a destroyed object can still be read or set, unlike Unity,
        /// which throws.
        /// </summary>
        public virtual string name { get => objectName; set => objectName = value; }

        // Unity compares with null as "missing or destroyed"; two live references compare by identity.
        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || (object)b == null) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0, false);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t, false);
        public static void DestroyImmediate(Object obj) => Engine.Destroy(obj, 0, true);

        public static Object Instantiate(Object original) => Engine.Clone(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);

        public static Object FindObjectOfType(Type type) => Engine.Find(type, false).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => Engine.ToArray(Engine.Find(type, false), type);
        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.ToArray(Engine.Find(type, true), type);

        internal virtual Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;          // root of a prefab/asset template: never in the scene
        internal bool placeholderScope; // host-built, blank placeholder or their copies: missing children/components are made up
        internal string[] absent;       // children (the game creates them) or component types that the scene doesn't hold: never made up
        int layerValue;

        public GameObject(string name) : this(name, null) { }

        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            placeholderScope = Engine.hostDepth > 0;
            Engine.AddComponentRaw(this, typeof(Transform));
            if (parent == null) Engine.roots.Add(this);
            else { transform.parentTransform = parent; parent.children.Add(transform); layerValue = parent.gameObject.layer; }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public int layer { get => layerValue; set => layerValue = value; }

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (GameObject g = this; ; g = g.transform.parentTransform.gameObject)
                {
                    if (!g.activeSelfFlag) return false;
                    if (g.transform.parentTransform == null) return !g.isAsset;
                }
            }
        }
        // Unity's obsolete GameObject.active: reads activeInHierarchy, writes SetActive.
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public void SetActive(bool value) => Engine.SetActive(this, value);

        public Component AddComponent(Type type) => Engine.AddComponent(this, type);
        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));
        public Component GetComponent(Type type) => Engine.GetComponent(this, type);
        public T GetComponent<T>() => (T)(object)Engine.GetComponent(this, typeof(T));
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => Engine.ComponentsInChildren(this, type, includeInactive);

        public Camera camera => (Camera)GetComponent(typeof(Camera));
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

        // GameObject.Find: an active object by name, or by path ("a/b", "/Root/child").
        public static GameObject Find(string name) => Engine.FindPath(name, true);
    }
}
