// Stand-in for the game engine: objects, game objects, components, transforms, scripts, coroutines, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed object compares equal to null and is false.</summary>
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return o is null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null, bn = b is null;
            if (an && bn) return true;
            if (bn) return a.destroyed;
            if (an) return b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            Object o = other as Object;
            return o is object && this == o;
        }

        public override int GetHashCode() { return id; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        { return Engine.Instantiate(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        { return Engine.Instantiate(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        { return Engine.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        { return Engine.Instantiate(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        { return Engine.Instantiate(original, parent, true, position, rotation); }

        /// <summary>Scene objects (and kept ones) of type T, in creation order; never prefabs.</summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            // Only components are searched, so asking for GameObject gives an empty array here,
            // unlike Unity, which returns the matching game objects.
            foreach (Component c in Engine.components.ToArray())
                if (c is T t && !c.destroyed && c.gameObject.InScene && (includeInactive || c.gameObject.activeInHierarchy))
                    found.Add(t);
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool prefabRoot;   // made by EngineLoop.Prefab (or the hidden default camera): not in the scene
        internal bool keepOnLoad;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = new Transform();
            Attach(t);
            Engine.objects.Add(this);
            if (components != null)
                foreach (Type type in components) AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any integer is stored here, unlike Unity, which accepts only layers 0 to 31 and logs an
        /// error for others.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, and null becomes "Untagged", unlike Unity, which
        /// throws for a tag not defined in its tag list.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
        public bool CompareTag(string t) { return tagName == t; }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                    if (!t.gameObject.activeSelfFlag) return false;
                return true;
            }
        }

        /// <summary>True for scene objects; false for prefabs (and objects under a prefab).</summary>
        internal bool InScene { get { return !destroyed && !transform.root.gameObject.prefabRoot; } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.RefreshTree(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Engine.components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { req.m_Type0, req.m_Type1 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) ? transform.ToRect() : transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.components)
                if (!c.destroyed && c is T x) list.Add(x);
            foreach (Transform child in t.children) Collect(child, includeInactive, list);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        // lifecycle state, kept by the engine loop
        internal bool awoken, isOn, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public bool CompareTag(string t) { return go.CompareTag(t); }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        internal virtual bool IsEnabled { get { return true; } }
        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineStart() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineDestroy() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set { if (enabledFlag == value) return; enabledFlag = value; Engine.Refresh(this); }
        }
        internal override bool IsEnabled { get { return enabledFlag; } }
    }

    /// <summary>A script: the engine sends it messages (Awake, Start, Update...) found by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal override void EngineAwake() { Engine.Send(this, "Awake"); }
        internal override void EngineEnable() { Engine.Send(this, "OnEnable"); }
        internal override void EngineStart() { Engine.Send(this, "Start"); }
        internal override void EngineDisable()
        {
            if (destroyed || !go.activeInHierarchy || go.destroyed) StopAllCoroutines();
            Engine.Send(this, "OnDisable");
        }
        internal override void EngineDestroy() { Engine.Send(this, "OnDestroy"); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (destroyed || !go.InScene || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines)
                if (co.owner == this) co.done = true;
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        /// <summary>World position: parent's world position plus the local position (parents' rotation and scale ignored).</summary>
        public Vector3 position
        {
            // Unity turns the local position through the parents' rotation and scale: a parent at
            // the origin scaled by 2, with a child at local (1,0,0), gives (1,0,0) here but
            // (2,0,0) in Unity.
            get { return parentT == null ? localPos : parentT.position + localPos; }
            set { localPos = parentT == null ? value : value - parentT.position; }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }

        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            Engine.RefreshTree(gameObject);
        }

        public void SetAsFirstSibling()
        {
            if (parentT is null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(0, this);
        }

        /// <summary>Replaces this plain Transform by a RectTransform in the same place of the hierarchy.</summary>
        internal RectTransform ToRect()
        {
            if (this is RectTransform r) return r;
            r = new RectTransform { localPos = localPos, localRot = localRot, localScl = localScl, parentT = parentT, children = children };
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            foreach (Transform c in children) c.parentT = r;
            r.go = go;
            go.components[0] = r;
            Engine.components[Engine.components.IndexOf(this)] = r;
            destroyed = true;
            return r;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;
        public bool isDone { get { return done; } }
        /// <summary>Called by the coroutine runner before it checks isDone.</summary>
        internal virtual void WaitForCompletion() { }
    }

    /// <summary>A running coroutine: a stack of iterators (nested IEnumerator) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        int waitFrame;
        double waitUntil;
        AsyncOperation waitOp;
        Coroutine waitCo;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                if (Time.frameCount < waitFrame || Time.timeD + 1e-6 < waitUntil) return false;
                if (waitOp != null) { waitOp.WaitForCompletion(); if (!waitOp.isDone) return false; }
                if (waitCo != null && !waitCo.done) return false;
                return true;
            }
        }

        internal void Step()
        {
            waitOp = null; waitCo = null; waitUntil = 0;
            while (!done)
            {
                IEnumerator e = stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); done = true; return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) waitUntil = Time.timeD + w.seconds;
                else if (y is AsyncOperation op) waitOp = op;
                else if (y is Coroutine c) waitCo = c;
                return;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    /// <summary>AddComponent adds the required components first when they are missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
