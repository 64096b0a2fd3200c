// Stands in for UnityEngine.Component, Behaviour, MonoBehaviour and Transform (the object tree and its local/world transforms).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject constructingOwner;
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;

        protected Component() { owner = constructingOwner; constructingOwner = null; }

        public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }
        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        // Unity's obsolete Component.active: the GameObject's active.
        public bool active { get => owner.active; set => owner.active = value; }

        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
        public Collider collider => (Collider)GetComponent(typeof(Collider));
        public Camera camera => (Camera)GetComponent(typeof(Camera));
        public Animation animation => (Animation)GetComponent(typeof(Animation));
        public ParticleSystem particleSystem => (ParticleSystem)GetComponent(typeof(ParticleSystem));

        public Component GetComponent(Type type) => Engine.GetComponent(owner, type);
        public T GetComponent<T>() => (T)(object)Engine.GetComponent(owner, typeof(T));
        // (an active leaf is its own subtree: a made-up one gets the component as GetComponent would)
        public Component GetComponentInChildren(Type type) { var all = Engine.ComponentsInChildren(owner, type, false); return all.Length > 0 ? all[0] : owner != null && owner.activeInHierarchy && owner.transform.childCount == 0 ? GetComponent(type) : null; }
        public Component[] GetComponentsInChildren(Type type) => Engine.ComponentsInChildren(owner, type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => Engine.ComponentsInChildren(owner, type, includeInactive);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledFlag = true;
        [NonSerialized] internal bool enabledSent; // OnEnable delivered and not yet matched by OnDisable
        public bool enabled { get => enabledFlag; set => Engine.SetEnabled(this, value); }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] internal Vector3 localPos;
        [NonSerialized] internal Quaternion localRot = Quaternion.identity;
        [NonSerialized] internal Vector3 localScl = Vector3.one;

        public Transform parent { get => parentTransform; set => Engine.SetParent(this, value); }
        public int childCount => children.Count;
        public int GetChildCount() => children.Count;
        public Transform GetChild(int index)
        {
            if (index == children.Count) FindChild("child" + index);	// a host-built object's missing child is made up, as by name
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTransform) if (t == parent) return true;
            return false;
        }
        // Transform.FindChild("a/b"): a descendant by path, inactive ones included.
        public Transform FindChild(string name) => Engine.FindChild(this, name);

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// This multiplies the scales per axis up the parent chain and ignores rotation. Unity's
        /// lossyScale follows rotation. For a child turned 90° about z under a parent scaled
        /// (2,1,1), Unity gives (1,2,1) and this gives (2,1,1).
        /// </summary>
        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);

        internal Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t != null; t = t.parentTransform) p = t.localPos + t.localRot * Vector3.Scale(t.localScl, p);
            return p;
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
            return Vector3.Unscale(Quaternion.Inverse(localRot) * (p - localPos), localScl);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
