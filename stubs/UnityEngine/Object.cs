// Stand-in for the Unity engine's object model (Object, Component, Behaviour, GameObject, Transform), written from
// the game's calls. Destroyed objects compare equal to null, as in Unity. Lifecycle and scenes are in EngineHost.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        string objectName;
        internal bool destroyed;
        internal int instanceId = ++nextId;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsAlive { get { return !destroyed; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.IsAlive; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
            if (an && bn) return true;
            if (bn) return !a.IsAlive;
            if (an) return !b.IsAlive;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return (IsAlive ? name : "null") + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original, null, false, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)EngineHost.Clone(original, null, false, true, position, rotation); }

        /// <summary>Destroys the object at the end of the current frame (OnDisable, then OnDestroy).</summary>
        public static void Destroy(Object obj) { EngineHost.QueueDestroy(obj, 0f); }

        /// <summary>Keeps the object's root across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).gameObject;
            if (ReferenceEquals(go, null)) return;
            go.transform.root.gameObject.keep = true;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return ReferenceEquals(go, null) ? base.name : go.name; } set { if (ReferenceEquals(go, null)) base.name = value; else go.name = value; } }
        internal override bool IsAlive { get { return !destroyed && !ReferenceEquals(go, null) && !go.destroyed; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>Enabling or disabling calls OnEnable / OnDisable when the object is active.</summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (!ReferenceEquals(mb, null)) EngineHost.ReconcileOne(mb);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform tr;
        internal bool activeFlag = true;
        internal bool template;   // the root of a prefab (EngineHost.NewPrefab)
        internal bool keep;       // DontDestroyOnLoad

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentT) if (!t.go.activeFlag) return false;
                return true;
            }
        }
        /// <summary>True for a prefab template and everything under it.</summary>
        internal bool IsTemplate { get { return tr.root.go.template; } }

        /// <summary>Activating runs Awake/OnEnable under it; deactivating runs OnDisable and stops its coroutines.</summary>
        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            EngineHost.Reconcile(this);
        }

        public T GetComponent<T>()
        {
            for (int i = 0; i < components.Count; i++) if (components[i] is T) return (T)(object)components[i];
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            for (int i = 0; i < components.Count; i++) if (components[i] is T) list.Add((T)(object)components[i]);
            return list.ToArray();
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        /// <summary>Adds a component; on an active scene object its Awake and OnEnable run now.</summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            EngineHost.Attach(this, c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (!ReferenceEquals(mb, null)) EngineHost.ReconcileOne(mb);
            return c;
        }

        /// <summary>The active scene object with that name (or a path "Parent/Child").</summary>
        public static GameObject Find(string name) { return EngineHost.Find(name); }
    }

    /// <summary>
    /// Only Space.Self exists in this stub. Unity's Space also has World, in which Translate moves
    /// along world axes.
    /// </summary>
    public enum Space { Self }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lpos;
        Quaternion lrot = Quaternion.identity;
        Vector3 lscale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
        public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
        public Vector3 localScale { get { return lscale; } set { lscale = value; } }

        public Vector3 position
        {
            get { return parentT == null ? lpos : parentT.TransformPoint(lpos); }
            set { lpos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? lrot : parentT.rotation * lrot; }
            set { lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale); } }

        /// <summary>Local point to world: scale, rotate, offset, then the parent's.</summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lpos + lrot * Vector3.Scale(lscale, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 v = parentT == null ? w : parentT.InverseTransformPoint(w);
            v = Quaternion.Inverse(lrot) * (v - lpos);
            return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.Self ? rotation * t : t; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

        /// <summary>
        /// parent is read-only in this stub. Unity's Transform.parent also has a setter, which
        /// re-parents and keeps the world position, rotation and scale. Here code must call
        /// SetParent instead.
        /// </summary>
        public Transform parent { get { return parentT; } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (t == p) return true; return false; }

        /// <summary>A child by name, or by path "a/b" (inactive children included).</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        /// <summary>Re-parents; with worldPositionStays the world position, rotation and scale are kept.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            if (!ReferenceEquals(p, null) && p.IsChildOf(this)) { Debug.LogError("SetParent: cannot parent " + go.name + " under its own child"); return; }
            Vector3 wpos = position, wscale = lossyScale;
            Quaternion wrot = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = wpos;
                rotation = wrot;
                Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
                lscale = new Vector3(Div(wscale.x, ps.x), Div(wscale.y, ps.y), Div(wscale.z, ps.z));
            }
            EngineHost.Reconcile(go);
        }

        /// <summary>Changes the parent link only (no lifecycle, no position keeping).</summary>
        internal void Link(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = ReferenceEquals(p, null) ? null : p;
            if (parentT != null) parentT.children.Add(this);
        }
    }
}
