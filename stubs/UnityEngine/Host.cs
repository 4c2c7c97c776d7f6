// Stand-in for the Unity engine, which these machines lack: the host's side of it. Runs frames
// (Awake, Start, Update, contacts, destroys, scene loads) as the engine does, makes copies for
// Instantiate, and gives the host program the few extras it needs to play the editor's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        internal static string pendingScene;
        internal static string activeScene = "";

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        /// <summary>Marks a game object as a prefab: it and its children stay out of the scene.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        /// <summary>Sets a serialized field by name, as the engine's scene loader does.</summary>
        public static void SetField(Object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Declared);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Destroys everything and forgets scenes and input; the engine's state is static.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                MarkDestroyed(go);
            }
            pendingDestroy.Clear();
            sceneBuilders.Clear();
            contacts.Clear();
            Input.axes.Clear();
            pendingScene = null;
            activeScene = "";
            QuitRequested = false;
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        private static void RunFrame()
        {
            // Objects made during this frame start on the next one.
            List<MonoBehaviour> behaviours = objects.Where(go => go.InScene)
                .SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }
            SendContacts();
            DestroyPending();
            if (pendingScene != null)
            {
                LoadPendingScene();
            }
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            GameObject go = behaviour.gameObject;
            // An object destroyed earlier in this frame gets no more Update calls in it, whereas
            // Unity removes destroyed objects only after the current Update loop, so their
            // remaining Updates that frame still run.
            return behaviour.enabled && go.InScene && go.ActiveInHierarchy && !go.Dying;
        }

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            (Type, string) key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, Declared);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static List<CircleCollider2D> Colliders()
        {
            return Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled && !c.gameObject.Dying).ToList();
        }

        /// <summary>OnCollisionEnter2D, once per contact, to both objects of colliders in different hierarchies.</summary>
        private static void SendContacts()
        {
            List<CircleCollider2D> colliders = Colliders();
            HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    // Any two touching circles in different hierarchies collide here, with no
                    // Rigidbody2D on either, and only OnCollisionEnter2D is ever sent, unlike
                    // Unity, where a contact needs a Rigidbody2D and also sends OnCollisionStay2D
                    // and OnCollisionExit2D.
                    if (a.transform.root == b.transform.root || !a.Touches(b))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (!contacts.Contains((a, b)) && !a.gameObject.Dying && !b.gameObject.Dying)
                    {
                        Collide(a.gameObject, b.gameObject);
                        Collide(b.gameObject, a.gameObject);
                    }
                }
            }
            contacts = touching;
        }

        private static void Collide(GameObject target, GameObject other)
        {
            // Sent to disabled behaviours too, as the engine does.
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, "OnCollisionEnter2D", new Collision2D(other));
            }
        }

        internal static void Destroy(GameObject go)
        {
            if (!go.dying)
            {
                go.dying = true;
                pendingDestroy.Add(go);
            }
        }

        private static void DestroyPending()
        {
            foreach (GameObject go in pendingDestroy.ToList())
            {
                go.transform.parent?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            pendingDestroy.Clear();
        }

        /// <summary>
        /// No OnDestroy is sent to the behaviours, whereas Unity calls OnDestroy on destroyed
        /// behaviours of objects that had been active.
        /// </summary>
        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
            objects.Remove(go);
        }

        /// <summary>Everything not kept by DontDestroyOnLoad goes; prefabs are forgotten, not destroyed.</summary>
        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToList())
            {
                if (go.Root.prefab)
                {
                    objects.Remove(go);
                }
                else if (!go.Root.kept && !go.destroyed)
                {
                    MarkDestroyed(go);
                }
            }
            contacts.Clear();
            activeScene = name;
            sceneBuilders[name]();
            DestroyPending();
        }

        /// <summary>
        /// Instantiate as the engine does it: new components, serialized fields copied, and every
        /// reference into the original's hierarchy pointed at the copy's counterpart; then Awake.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.position = position ?? original.transform.position;
            copy.transform.localRotation = rotation ?? original.transform.localRotation;
            // Only Awake is sent here; Unity's Instantiate also calls OnEnable on each enabled
            // behaviour of an active copy.
            foreach (MonoBehaviour behaviour in map.Values.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.gameObject.InScene && behaviour.gameObject.ActiveInHierarchy)
                {
                    Send(behaviour, "Awake");
                }
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.SetActive(source.activeSelf);
            go.transform.SetParent(parent);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                go.Attach(made);
                map[component] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Declared))
                {
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
                    if (serialized && !field.IsStatic && !field.IsInitOnly)
                    {
                        field.SetValue(target, Remap(field.GetValue(source), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object && map.TryGetValue(value, out object copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                Array made = (Array)array.Clone();
                for (int i = 0; i < made.Length; i++)
                {
                    made.SetValue(Remap(array.GetValue(i), map), i);
                }
                return made;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList made = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    made.Add(Remap(item, map));
                }
                return made;
            }
            // Any other value, including an instance of a plain serializable class, is shared by
            // reference with the original, whereas Unity's Instantiate gives the copy its own copy
            // of such serialized class data.
            return value;
        }
    }
}
