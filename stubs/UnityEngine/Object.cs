// Stand-in for the Unity engine, the host, which is not on these machines and is not rebuilt: the
// object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the engine's object model in memory. Each GameObject holds its components with its
    /// Transform first, and registers with Engine when it is constructed. Cloning, waking, deferred
    /// destruction and coroutine steps are handed to Engine. Equality treats destroyed objects as
    /// null.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null)) return b.destroyed;
            if (ReferenceEquals(b, null)) return a.destroyed;
            return false;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return id; }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            return Engine.Clone(source, position, rotation, parent, original);
        }

        // Destroy waits for the end of the frame.
        public static void Destroy(Object obj)
        {
            // A component passed here is not destroyed on its own: the cast gives null and reading
            // dying throws, whereas Unity's Destroy removes just that component.
            GameObject go = obj as GameObject;
            if (!go.dying)
            {
                go.dying = true;
                Engine.pendingDestroy.Add(go);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.dontDestroy = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy && !go.dying)
                    foreach (Component c in go.components)
                        if (c is T t) found.Add(t);
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool dying, dontDestroy, prefab;
        bool activeFlag = true;
        int layerValue;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public int layer
        {
            get { return layerValue; }
            set
            {
                if (value < 0 || value > 31)
                    throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                layerValue = value;
            }
        }

        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get { return activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeSelf; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            activeFlag = value;
            if (value && !prefab && !Engine.Building)
                Engine.AwakeTree(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return null;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (!prefab && !Engine.Building && activeInHierarchy)
                Engine.AwakeComponent(c);
            return c;
        }

        // Only live, active scene objects are found: never prefabs nor destroyed objects.
        public static GameObject Find(string name)
        {
            // A name containing '/' is compared whole here, whereas Unity reads it as a path down
            // the hierarchy.
            foreach (GameObject go in Engine.objects)
                if (go.name == name && !go.dying && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined just finds nothing here, whereas Unity throws for a tag
            // missing from its tag list.
            foreach (GameObject go in Engine.objects)
                if (go.tag == tag && !go.dying && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool enabledFlag = true;
        /// <summary>
        /// The setter only stores the flag and calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        // Runs the routine to its first yield at once; the loop resumes it later.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine);
            if (Engine.Advance(c))
                coroutines.Add(c);
            return c;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        [SerializeField] Vector3 localPos = Vector3.zero;
        [SerializeField] Quaternion localRot = Quaternion.identity;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }

        /// <summary>
        /// Scale is not modelled: the world position combines only the parents' rotations and
        /// offsets, whereas Unity also applies the parents' scale.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * localPos; }
            set { localPos = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = (parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value).Normalized(); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent { get { return parentTransform; } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        // Rotates about the object's own axes.
        public void Rotate(Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void LookAt(Transform target)
        {
            Vector3 dir = target.position - position;
            if (dir.sqrMagnitude > 0f)
                rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        internal double resumeAt;
        internal Coroutine(IEnumerator routine) { this.routine = routine; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SerializeField : Attribute { }
}
