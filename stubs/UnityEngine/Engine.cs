// Stands in for the Unity player's internals: the object registry, activation and messages, Instantiate's copy, placeholders, and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static Engine() { UseInvariantCulture(); }
        internal static void UseInvariantCulture()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        internal static int hostDepth; // > 0 while the host builds: objects made then are host-built, and Awake/OnEnable wait for Flush
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();     // every live component, creation order
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> assets = new List<Object>();               // blank and loaded assets, for Reset
        static readonly Dictionary<Type, (int version, List<Component> list)> byType = new Dictionary<Type, (int, List<Component>)>();
        static int version;

        internal static float time, deltaTime, realtime, timeScale = 1;
        internal static int frameCount;
        internal static System.Random random = new System.Random();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        internal static (GameObject target, string[] messages) mouse;
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(float at, Object obj)> delayed = new List<(float, Object)>();
        static readonly List<Routine> routines = new List<Routine>();

        // ---------- registry ----------

        internal static Component AddComponentRaw(GameObject go, Type type)
        {
            Component c;
            Component.constructingOwner = go;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
            finally { Component.constructingOwner = null; }
            c.owner = go;
            go.components.Add(c);
            components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            version++;
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: can't add component of type " + type + " to " + go.name);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!go.components.Any(x => req.type.IsInstanceOfType(x))) AddComponent(go, req.type);
            var c = AddComponentRaw(go, type);
            if (c != null && hostDepth == 0 && go.activeInHierarchy) Wake(c);
            return c;
        }

        /// <summary>
        /// Unity's GetComponent returns null when the object has no such component. Here, an object
        /// in placeholder scope gets a blank one added on demand, and that component is awoken at
        /// once if the object is active and the host isn't building.
        /// </summary>
        internal static Component GetComponent(GameObject go, Type type)
        {
            if (go == null) return null;
            foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // a host-built object or placeholder gets a blank component of the asked (concrete) type, unless the scene says it has none
            if (go.placeholderScope && !go.destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && (go.absent == null || Array.IndexOf(go.absent, type.Name) < 0))
                return AddComponent(go, type);
            return null;
        }

        internal static Component[] ComponentsInChildren(GameObject go, Type type, bool includeInactive)
        {
            var found = new List<Component>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
                foreach (var t in g.transform.children) Walk(t.gameObject);
            }
            if (go != null) Walk(go);
            var arr = typeof(Component).IsAssignableFrom(type) ? (Component[])Array.CreateInstance(type, found.Count) : new Component[found.Count];
            found.CopyTo(arr);
            return arr;
        }

        static bool InAsset(GameObject go)
        {
            while (go.transform.parentTransform != null) go = go.transform.parentTransform.gameObject;
            return go.isAsset;
        }

        // Scene objects of a type (no asset templates), in creation order; active ones only unless includeInactive.
        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
                return AllSceneObjects().Where(g => includeInactive || g.activeInHierarchy).ToList();
            if (!byType.TryGetValue(type, out var entry) || entry.version != version)
            {
                entry = (version, components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && !InAsset(c.owner)).ToList());
                byType[type] = entry;
            }
            return entry.list.Where(c => !c.destroyed && (includeInactive || c.owner.activeInHierarchy)).ToList();
        }

        internal static Object[] ToArray(IEnumerable<Object> items, Type type)
        {
            var list = items.ToList();
            var arr = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, list.Count) : new Object[list.Count];
            list.CopyTo(arr);
            return arr;
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                yield return g;
                for (int i = g.transform.children.Count - 1; i >= 0; i--) stack.Push(g.transform.children[i].gameObject);
            }
        }

        internal static void AddAsset(Object asset)
        {
            if (asset is Component c) asset = c.owner;
            if (asset is GameObject g && g.transform.parentTransform == null && !g.isAsset) { g.isAsset = true; roots.Remove(g); version++; }
            assets.Add(asset);
        }

        // ---------- activation and messages ----------

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfFlag == value || go.destroyed) return;
            bool before = go.activeInHierarchy;
            go.activeSelfFlag = value;
            Changed(go, before);
        }

        static void Changed(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            // While hostDepth > 0, an object that becomes active gets no Awake or OnEnable until
            // Flush. Unity sends them during SetActive itself.
            if (before && !after) Deactivate(go);
            else if (!before && after && hostDepth == 0) Activate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.destroyed) Wake(c);
            }
            foreach (var t in go.transform.children.ToArray())
                if (go.activeInHierarchy && t.gameObject.activeSelfFlag) Activate(t.gameObject);
        }

        static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabledFlag && !b.enabledSent && !c.destroyed && c.owner.activeInHierarchy)
            {
                b.enabledSent = true;
                Send(c, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Disable(c);
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelfFlag) Deactivate(t.gameObject);
        }

        static void Disable(Component c)
        {
            if (c is Behaviour b && b.enabledSent) { b.enabledSent = false; Send(c, "OnDisable"); }
            if (c is MonoBehaviour mb) StopCoroutines(mb);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledFlag == value) return;
            b.enabledFlag = value;
            if (b.destroyed || b.owner == null || !b.awoken) return;
            if (value && !b.enabledSent && hostDepth == 0 && b.owner.activeInHierarchy) { b.enabledSent = true; Send(b, "OnEnable"); }
            else if (!value && b.enabledSent) { b.enabledSent = false; Send(b, "OnDisable"); }
        }

        // Awake/OnEnable for everything the host built (Player.Load, resource providers), in creation order.
        internal static void Flush()
        {
            if (hostDepth > 0) return;
            for (int i = 0; i < components.Count; i++)
            {
                var c = components[i];
                if (!c.destroyed && c.owner.activeInHierarchy && (!c.awoken || c is Behaviour { enabledFlag: true, enabledSent: false })) Wake(c);
            }
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // A message method by name: any visibility, most derived first, with the given number of parameters.
        internal static MethodInfo Method(Type type, string name, int args = 0)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && t != typeof(Object) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            return methods[(type, name, args)] = m;
        }

        internal static object Send(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static void SendToAll(string name, params object[] args)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.owner.activeInHierarchy) Send(b, name, args);
        }

        // As Unity logs it: type, message, and the stack down to where the engine called in.
        internal static void LogException(Exception e)
        {
            var stack = (e.StackTrace ?? "").Split('\n').TakeWhile(l => !l.Contains(" System.Reflection.") && !l.Contains(" InvokeStub_") && !l.Contains(" UnityEngine.Engine."));
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", stack).TrimEnd());
        }

        // ---------- tree ----------

        internal static void SetParent(Transform t, Transform parent)
        {
            if (ReferenceEquals(t.parentTransform, parent)) return;
            if (parent != null && parent.IsChildOf(t)) { Debug.LogError("Can't make " + t.name + " a child of its own child"); return; }
            var go = t.gameObject;
            bool before = go.activeInHierarchy;
            Vector3 pos = t.position, scale = t.lossyScale;
            Quaternion rot = t.rotation;
            if (t.parentTransform == null) roots.Remove(go); else t.parentTransform.children.Remove(t);
            t.parentTransform = parent;
            if (parent == null) { if (!go.isAsset) roots.Add(go); } else parent.children.Add(t);
            t.rotation = rot;
            t.position = pos;
            t.localScale = parent == null ? scale : Vector3.Unscale(scale, parent.lossyScale);
            version++;
            Changed(go, before);
        }

        internal static Transform FindChild(Transform from, string path)
        {
            var cur = from;
            var parts = path.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                // A step missing under a placeholder-scope object is made up as blank placeholders
                // down to the end of the path, where Unity's Transform.Find returns null. Outside
                // placeholder scope, or for a name listed in absent, this gives null too.
                var next = cur.children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == parts[i]);
                if (next == null)
                {
                    if (!cur.gameObject.placeholderScope || cur.gameObject.absent != null && Array.IndexOf(cur.gameObject.absent, parts[i]) >= 0) return null;
                    for (int j = i; j < parts.Length; j++) cur = Placeholder(parts[j], cur);
                    return cur;
                }
                cur = next;
            }
            return cur;
        }

        internal static Bounds ToWorld(Transform t, Bounds local) =>
            new Bounds(t.TransformPoint(local.center), Vector3.Abs(Vector3.Scale(local.size, t.lossyScale)));

        static Transform Placeholder(string name, Transform parent) => new GameObject(name, parent) { placeholderScope = true }.transform;

        // GameObject.Find: active objects only; a missing path ("a/b", "/a/b") becomes a blank placeholder when makeBlank.
        // The player's paths (not makeBlank) may name a step "name#N": the N-th (from 0) active one of that name there.
        internal static GameObject FindPath(string path, bool makeBlank)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            if (!path.Contains('/'))
                return Named(AllSceneObjects(), path, !makeBlank).FirstOrDefault(g => g.activeInHierarchy);
            var starts = Named(path[0] == '/' ? roots.AsEnumerable() : AllSceneObjects(), parts[0], !makeBlank).ToList();
            Transform deepest = null;
            int reached = 0;
            foreach (var s in starts)
            {
                var cur = s.transform;
                int k = 1;
                for (; k < parts.Length; k++)
                {
                    var next = Named(cur.children.Select(c => c.gameObject), parts[k], !makeBlank).FirstOrDefault();
                    if (next == null) break;
                    cur = next.transform;
                }
                if (k == parts.Length && cur.gameObject.activeInHierarchy) return cur.gameObject;
                if (k > reached) { reached = k; deepest = cur; }
            }
            if (!makeBlank || reached == parts.Length) return null;
            if (deepest == null) { deepest = Placeholder(parts[0], null); reached = 1; }
            else if (!deepest.gameObject.activeInHierarchy || !deepest.gameObject.placeholderScope) return null;
            for (int k = reached; k < parts.Length; k++) deepest = Placeholder(parts[k], deepest);
            return deepest.gameObject;
        }

        static IEnumerable<GameObject> Named(IEnumerable<GameObject> among, string step, bool nth)
        {
            int hash = step.LastIndexOf('#');
            if (!nth || hash < 0 || !int.TryParse(step.AsSpan(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out int n))
                return among.Where(g => g.name == step);
            string name = step.Substring(0, hash);
            return among.Where(g => g.name == name && g.activeInHierarchy).Skip(n).Take(1);
        }

        // ---------- destroy ----------

        internal static void Destroy(Object obj, float delay, bool now)
        {
            if (!obj) return;
            if (now) DestroyNow(obj);
            else if (delay > 0) delayed.Add((time + delay, obj));
            else destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // No OnDestroy message is sent on any path here, unlike Unity, which calls OnDestroy
            // on each destroyed script whose Awake had run. Only OnDisable reaches scripts that
            // were enabled and active.
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    if (go.transform.parentTransform == null) roots.Remove(go); else go.transform.parentTransform.children.Remove(go.transform);
                    MarkDestroyed(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject " + t.name + " instead.");
                    break;
                case Component c:
                    if (c.owner.activeInHierarchy) Disable(c);
                    c.owner.components.Remove(c);
                    c.destroyed = true;
                    version++;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) { c.destroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb); }
            foreach (var t in go.transform.children) MarkDestroyed(t.gameObject);
            version++;
        }

        // ---------- Instantiate ----------

        internal static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.owner;
            if (src == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(src, null, map);
            root.name = src.name + "(Clone)";
            root.transform.localPos = src.transform.position;
            root.transform.localRot = src.transform.rotation;
            root.transform.localScl = src.transform.lossyScale;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    foreach (var f in CopiedFields(c.GetType())) f.SetValue(pair.Value, CopyValue(f.GetValue(c), map, 0));
            if (hostDepth == 0 && root.activeInHierarchy) Activate(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, parent) { activeSelfFlag = src.activeSelfFlag, layer = src.layer };
            dst.placeholderScope = src.placeholderScope || hostDepth > 0;
            dst.absent = src.absent;
            var (s, d) = (src.transform, dst.transform);
            d.localPos = s.localPos; d.localRot = s.localRot; d.localScl = s.localScl;
            map[src] = dst; map[s] = d;
            foreach (var c in src.components.Skip(1).ToArray())
            {
                if (c.destroyed) continue;
                var copy = AddComponentRaw(dst, c.GetType());
                if (copy is Behaviour b) b.enabledFlag = ((Behaviour)c).enabledFlag;
                if (copy != null) map[c] = copy;
            }
            foreach (var t in s.children.ToArray()) if (!t.destroyed) CopyTree(t.gameObject, d, map);
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly stubs = typeof(Engine).Assembly;

        // The fields Unity would serialise: the game's public fields of serialisable types; all state of the stand-in components.
        internal static FieldInfo[] CopiedFields(Type type)
        {
            if (copied.TryGetValue(type, out var fields)) return fields;
            // Private fields marked SerializeField are not in this list. A copy made by
            // AddComponentRaw therefore keeps its constructor's values for them, whereas Unity's
            // Instantiate copies them from the original.
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (t.Assembly == stubs || (f.IsPublic && Serialisable(f.FieldType))))
                        list.Add(f);
            return copied[type] = list.ToArray();
        }

        internal static bool Serialisable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serialisable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialisable(t.GetGenericArguments()[0]);
            if (t.Assembly == stubs) return t.IsValueType || t == typeof(AnimationCurve);
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || depth > 7) return v;
            if (v is Array a && a.Rank == 1)
            {
                var c = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) l.Add(CopyValue(e, map, depth + 1));
                return l;
            }
            if (t.Assembly != stubs && Serialisable(t))
            {
                var n = New(t);
                foreach (var f in CopiedFields(t)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }

        internal static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        // ---------- coroutines ----------

        internal sealed class Routine
        {
            internal MonoBehaviour owner;
            internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            internal readonly Coroutine handle = new Coroutine();
            internal int waitFrame;
            internal float waitTime = -1;
            internal Coroutine waitFor;
            internal bool done;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
        {
            if (e == null) throw new NullReferenceException("routine is null");
            if (mb.destroyed || !mb.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = mb };
            r.stack.Push(e);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        static void Advance(Routine r)
        {
            while (!r.done)
            {
                var e = r.stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); r.done = r.handle.done = true; return; }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count > 0) continue;
                    r.done = r.handle.done = true;
                    foreach (var w in r.handle.waiters.ToArray())
                        if (!w.done && w.waitFor == r.handle) { w.waitFor = null; Advance(w); }
                    return;
                }
                object y = e.Current;
                if (y is IEnumerator inner) { r.stack.Push(inner); continue; }
                if (y is Coroutine c)
                {
                    if (c.done) continue;
                    r.waitFor = c;
                    c.waiters.Add(r);
                    return;
                }
                // Every yielded value other than a nested enumerator or a Coroutine waits at least
                // one frame, and WaitForSeconds waits longer. Unity resumes WaitForEndOfFrame
                // later in the same frame and WaitForFixedUpdate after the physics step.
                r.waitFrame = frameCount + 1;
                if (y is WaitForSeconds w4) r.waitTime = time + w4.seconds;
                return;
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var r in routines) if (r.owner == (object)mb) r.done = r.handle.done = true;
        }

        static void RunCoroutines()
        {
            int n = routines.Count;
            for (int i = 0; i < n; i++)
            {
                var r = routines[i];
                if (r.done || r.waitFor != null || frameCount < r.waitFrame) continue;
                if (r.owner.destroyed || !r.owner.owner.activeInHierarchy) { r.done = r.handle.done = true; continue; }
                if (r.waitTime >= 0) { if (time < r.waitTime) continue; r.waitTime = -1; }
                Advance(r);
            }
            routines.RemoveAll(r => r.done);
        }

        // ---------- frames ----------

        internal static void Frame()
        {
            frameCount++;
            // Each frame advances time by the fixed Player.FrameStep scaled by timeScale, however
            // long the frame really took. Unity measures deltaTime from the real frame time.
            deltaTime = Player.FrameStep * timeScale;
            time += deltaTime;
            realtime += Player.FrameStep;
            keysDown.Clear(); keysDown.UnionWith(nextKeys); nextKeys.Clear();

            for (int i = 0; i < behaviours.Count; i++)
            {
                var b = behaviours[i];
                if (b.started || b.destroyed || !b.awoken || !b.enabledFlag || !b.owner.activeInHierarchy) continue;
                b.started = true;
                if (Send(b, "Start") is IEnumerator e) StartCoroutine(b, e);
            }

            if (mouse.target != null)
            {
                var (target, messages) = mouse;
                mouse = default;
                if (target && target.activeInHierarchy)
                    foreach (var m in messages)
                        foreach (var c in target.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Send(c, m);
            }

            // Frame sends only Start, Update and OnGUI, plus the mouse messages. No FixedUpdate or
            // LateUpdate is ever sent, unlike in Unity's player loop.
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                var b = behaviours[i];
                if (b.started && b.enabledFlag && !b.destroyed && Method(b.GetType(), "Update") != null && b.owner.activeInHierarchy) Send(b, "Update");
            }
            RunCoroutines();

            Gui.BeginPass();
            count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                var b = behaviours[i];
                if (b.enabledFlag && !b.destroyed && Method(b.GetType(), "OnGUI") != null && b.owner.activeInHierarchy)
                {
                    Gui.owner = b.owner;
                    // OnGUI runs once per frame here. Unity calls it once for each GUI event, so
                    // at least a layout pass and a repaint pass every frame.
                    Send(b, "OnGUI");
                }
            }
            Gui.EndPass();

            for (int i = delayed.Count - 1; i >= 0; i--)
                if (delayed[i].at <= time) { destroyQueue.Add(delayed[i].obj); delayed.RemoveAt(i); }
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            components.RemoveAll(c => c.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void Reset()
        {
            foreach (var c in components) { c.destroyed = true; if (c.owner != null) c.owner.destroyed = true; }
            foreach (var a in assets) a.destroyed = true;
            components.Clear(); behaviours.Clear(); roots.Clear(); assets.Clear(); byType.Clear();
            routines.Clear(); destroyQueue.Clear(); delayed.Clear();
            keysDown.Clear(); nextKeys.Clear(); mouse = default;
            version++;
            hostDepth = 0;
            time = deltaTime = realtime = 0; timeScale = 1; frameCount = 0;
            random = Player.RandomSeed is int seed ? new System.Random(seed) : new System.Random();
            Input.mousePosition = Vector3.zero;
            Resources.cache.Clear();
            Gui.Reset();
            UseInvariantCulture();
        }
    }

    // Unity's [RequireComponent]: AddComponent adds the required components first.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// This attribute holds one type. Unity's RequireComponent also has constructors for two
        /// and three required types.
        /// </summary>
        internal readonly Type type;
        internal RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
