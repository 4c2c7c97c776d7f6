// Stand-in for the Unity engine, which these machines lack: the object model (objects, game
// objects, components, transforms) that the game's scripts call, and nothing more.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // As in the engine, a destroyed object compares equal to null and converts to false.
        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>
        /// Unlike the engine, whose Equals also treats a destroyed object as equal to null, this
        /// compares references only.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Host.Clone(original, null, null);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Host.Clone(original, position, rotation);
        }

        public static void Destroy(GameObject obj)
        {
            Host.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.Root.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.objects.Where(go => go.InScene && go.ActiveInHierarchy)
                .SelectMany(go => go.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, kept, dying;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        internal GameObject Root { get { return transform.root.gameObject; } }
        internal bool InScene { get { return !destroyed && !Root.prefab; } }
        internal bool Dying { get { return dying || (transform.parent != null && transform.parent.gameObject.Dying); } }

        internal bool ActiveInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.ActiveInHierarchy); }
        }

        /// <summary>
        /// Only sets the flag; the engine also sends OnEnable or OnDisable at once, which this
        /// setter does not.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            // Awake runs at once, as in the engine, but never on a prefab.
            if (component is MonoBehaviour behaviour && InScene && ActiveInHierarchy)
            {
                // Only Awake is sent here, while the engine also sends OnEnable at once to an
                // enabled behaviour on an active object.
                Host.Send(behaviour, "Awake");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        /// <summary>
        /// Setting this sends no OnEnable or OnDisable, which the engine does.
        /// </summary>
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class ScriptableObject : Object
    {
    }

    /// <summary>
    /// World position is the parent's position plus the local position; rotation and scale do not
    /// move children, which is all the game needs.
    /// </summary>
    public class Transform : Component
    {
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        private Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public int childCount { get { return children.Count; } }
        internal Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        /// <summary>Setting the parent keeps the world position, as in the engine.</summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                Vector3 world = position;
                SetParent(value);
                position = world;
            }
        }

        internal void SetParent(Transform value)
        {
            m_Parent?.children.Remove(this);
            m_Parent = value;
            m_Parent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }
}
