// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour, Transform)
// and a small frame loop, PlayerLoop, that the host drives. Only what the scripts, the example and the
// tests call; lifecycle and SendMessage methods are found by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object
        {
            return PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>Frees what the object holds; only textures are destroyed by the scripts.</summary>
        public static void Destroy(Object obj)
        {
            // In this stub only a texture is affected, by dropping its pixels; Unity destroys any
            // object, and a destroyed GameObject leaves the scene.
            if (obj is Texture2D texture)
            {
                texture.pixels = null;
            }
        }

        public static implicit operator bool(Object o)
        {
            // Only a null check here; Unity also treats a destroyed object as false.
            return o is not null;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            // Runs Awake on newly active components but, unlike Unity, calls no OnEnable or
            // OnDisable.
            PlayerLoop.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            PlayerLoop.Wake();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity also accepts a path such as Parent/Child.
            return PlayerLoop.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return PlayerLoop.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }

        /// <summary>Calls the named method, private ones included, on every component of an active object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method found on no component is ignored silently here, while Unity's default logs
            // an error for a message with no receiver.
            if (activeInHierarchy)
            {
                components.ToList().ForEach(c => PlayerLoop.Call(c, methodName, value));
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Step(routine);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add((this, methodName, Time.time + time));
        }
    }

    /// <summary>Position and rotation relative to the parent (no scale).</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        N.Vector3 localPosition;
        N.Quaternion localRotation = N.Quaternion.Identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + N.Vector3.Transform(localPosition, parent.rotation); }
            set { localPosition = parent == null ? value : N.Vector3.Transform((N.Vector3)value - parent.position, N.Quaternion.Inverse(parent.rotation)); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : N.Quaternion.Inverse(parent.rotation) * value; }
        }
    }

    /// <summary>
    /// The frame loop: Awake when an object is first active, all pending Start calls, Update, due Invokes
    /// and coroutines, LateUpdate, end-of-frame coroutines; inactive objects get none.
    /// </summary>
    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<IEnumerator> nextFrame = new List<IEnumerator>(), endOfFrame = new List<IEnumerator>();

        /// <summary>Empties the scene, as loading a new one does.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            nextFrame.Clear();
            endOfFrame.Clear();
            Time.time = 0;
            Application.ResetQuitting();
            UnityPlayerActivity.current = new UnityPlayerActivity();
        }

        public static void Frame()
        {
            List<Component> all = objects.SelectMany(o => o.components).ToList();
            foreach (Component c in all.Where(c => !c.started && c.gameObject.activeInHierarchy))
            {
                c.started = true;
                Call(c, "Start", null);
            }
            all.Where(c => c.started && c.gameObject.activeInHierarchy).ToList().ForEach(c => Call(c, "Update", null));
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                Call(due.owner, due.method, null);
            }
            Resume(ref nextFrame);
            all.Where(c => c.started && c.gameObject.activeInHierarchy).ToList().ForEach(c => Call(c, "LateUpdate", null));
            Resume(ref endOfFrame);
            Input.mouseDown = false;
            Input.keys.Clear();
            Time.time += Time.deltaTime;
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += Time.deltaTime)
            {
                Frame();
            }
        }

        /// <summary>Sends a message to every active object, as the engine does with OnApplicationPause.</summary>
        public static void Broadcast(string methodName, object value)
        {
            objects.ToList().ForEach(o => o.SendMessage(methodName, value));
        }

        internal static void Wake()
        {
            foreach (Component c in objects.SelectMany(o => o.components).Where(c => !c.awoken && c.gameObject.activeInHierarchy).ToList())
            {
                c.awoken = true;
                Call(c, "Awake", null);
            }
        }

        internal static void Call(Component c, string methodName, object value)
        {
            MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal static void Step(IEnumerator routine)
        {
            // Any yielded value other than WaitForEndOfFrame resumes next frame, so a yielded
            // nested IEnumerator is never run, unlike Unity, which runs it and waits for it.
            if (routine.MoveNext())
            {
                (routine.Current is WaitForEndOfFrame ? endOfFrame : nextFrame).Add(routine);
            }
        }

        static void Resume(ref List<IEnumerator> waiting)
        {
            List<IEnumerator> now = waiting;
            waiting = new List<IEnumerator>();
            now.ForEach(Step);
        }
    }
}
