// Stand-in for the Unity engine, not the engine: objects, components, messages by name and the
// frame loop in fixed steps of game time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// This is only a null check, unlike Unity, where a destroyed object also tests false.
        /// </summary>
        public static implicit operator bool(Object exists) => !(exists is null);

        /// <summary>
        /// The component is removed at once and its pending Invokes are dropped. Unity delays
        /// destruction to the end of the frame and also accepts a GameObject, which the cast here
        /// rejects.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Component component = (Component)obj;
            component.gameObject.components.Remove(component);
            Engine.invokes.RemoveAll(pending => pending.target == component);
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Active<T>().FirstOrDefault();
    }

    public class ScriptableObject : Object
    {
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add((this, methodName, Engine.frame + (int)Math.Round(time / Time.deltaTime)));

        internal void Call(string methodName, params object[] args) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class GameObject : Object
    {
        public string tag;
        public int layer;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes. Unlike Unity, no OnEnable or OnDisable is called.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A method that no behaviour declares is skipped silently, whereas Unity's default
        /// SendMessage reports an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Call(methodName, value);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        // A parent's rotation is not applied: the local and the world rotation are one.
        public Quaternion rotation = Quaternion.identity;

        public Quaternion localRotation => rotation;

        public Vector3 position
        {
            get => parentTransform ? parentTransform.position + localPosition : localPosition;
            set => localPosition = parentTransform ? value - parentTransform.position : value;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    // The player loop; the start builds the scenes.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static int frame;
        public static bool quit;
        internal static readonly List<(MonoBehaviour target, string method, int frame)> invokes = new List<(MonoBehaviour, string, int)>();
        internal static int sceneToLoad;
        private static Action<int> build;

        internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>();

        public static void Start(Action<int> sceneBuilder)
        {
            build = sceneBuilder;
            frame = 0;
            quit = false;
            Load(0);
        }

        private static void Load(int sceneBuildIndex)
        {
            objects.Clear();
            invokes.Clear();
            sceneToLoad = -1;
            build(sceneBuildIndex);
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().ToList())
                behaviour.Call("Awake");
        }

        // One frame: Start where it is due, the events (contacts, clicks), Update, Invokes, a scene load.
        public static void Frame(Action events)
        {
            frame++;
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            events?.Invoke();
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().ToList())
                behaviour.Call("Update");
            for (int i; (i = invokes.FindIndex(pending => pending.frame <= frame)) >= 0; )
            {
                var pending = invokes[i];
                invokes.RemoveAt(i);
                pending.target.Call(pending.method);
            }
            if (sceneToLoad >= 0)
                Load(sceneToLoad);
        }
    }
}
