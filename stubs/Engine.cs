// Stand-in for the game engine's core (UnityEngine): the scene's objects and components, the scripts
// and their coroutines, time and input, and the frame loop that the host drives. It runs the scripts
// as the engine does; it draws nothing and has no physics (the host delivers contacts itself).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static T FindObjectOfType<T>() =>
            Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public void StartCoroutine(string methodName) =>
            Begin(new Coroutine((IEnumerator)GetType().GetMethod(methodName, Engine.AnyMember).Invoke(this, null)) { methodName = methodName });

        public void StartCoroutine(IEnumerator routine) => Begin(new Coroutine(routine));

        // As in the engine, the coroutine runs at once up to its first yield.
        void Begin(Coroutine coroutine)
        {
            if (coroutine.Step())
                coroutines.Add(coroutine);
        }

        // Stops every coroutine of this script started under that method's name.
        public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.methodName == methodName);
    }

    public class Coroutine
    {
        readonly IEnumerator routine;
        internal string methodName;
        int yieldedFrame;
        double resumeAt;

        internal Coroutine(IEnumerator routine) => this.routine = routine;

        // null waits for the next frame; WaitForSeconds waits out that much scaled time.
        internal bool Due => Engine.frame > yieldedFrame && Engine.clock >= resumeAt;

        // Runs to the next yield; false once the routine has ended.
        internal bool Step()
        {
            if (!routine.MoveNext())
                return false;
            yieldedFrame = Engine.frame;
            resumeAt = Engine.clock + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls the method of that name, private or not, on each script of this object.
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = script.GetType().GetMethod(methodName, Engine.AnyMember);
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        internal Transform parent;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        // Kept as it is set, by the spline follower here; it is not derived from the angles.
        public Vector3 forward = new Vector3(0f, 0f, 1f);

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Rotate(Vector3 eulers) => localEulerAngles += eulers;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    /// <summary>
    /// The host's handle on the engine: runs frames and clears the scene.
    /// </summary>
    public static class Engine
    {
        internal const BindingFlags AnyMember = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        internal static double clock;

        // Runs one frame of the given length: Start once before a script's first Update, then Update,
        // then the coroutines, on the enabled scripts of active objects.
        public static void RunFrame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts())
                Call(script, "Update");
            foreach (MonoBehaviour script in Scripts())
                foreach (Coroutine coroutine in script.coroutines.ToList())
                    if (coroutine.Due && !Run(coroutine.Step))
                        script.coroutines.Remove(coroutine);
            Input.pressed.Clear();
        }

        // Empties the scene, as loading a new one does.
        public static void Clear() => objects.Clear();

        static IEnumerable<MonoBehaviour> Scripts() =>
            objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList())
                .Where(s => s.enabled && s.gameObject.activeInHierarchy);

        static void Call(MonoBehaviour script, string methodName)
        {
            MethodInfo method = script.GetType().GetMethod(methodName, AnyMember, Type.EmptyTypes);
            if (method != null)
                Run(() => { method.Invoke(script, null); return true; });
        }

        // As in the engine, a script's exception goes to the log and the frame goes on.
        static bool Run(Func<bool> step)
        {
            try
            {
                return step();
            }
            catch (Exception e)
            {
                Debug.Log(e is TargetInvocationException ? e.InnerException : e);
                return false;
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Mouse0, T }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        // The host presses a key, or taps the screen with Mouse0, for the next frame.
        public static void Press(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed.Contains(KeyCode.Mouse0);
    }
}
