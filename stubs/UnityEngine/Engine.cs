// Stand-in for the Unity engine (not Unity's code): the frame loop that Unity runs, driven by the
// host with Engine.Step; messages found by reflection, Invoke and coroutines on game time; an
// exception from a script is printed and the game goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<(MonoBehaviour owner, float due, Action action)> scheduled = new List<(MonoBehaviour, float, Action)>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void Step(float dt)
        {
            Time.time += dt;
            Time.deltaTime = dt;
            Physics2D.Step(dt);
            foreach (Component c in Live().Where(c => !c.startSent))
            {
                if (Runs(c))
                {
                    c.startSent = true;
                    Send(c, "Start");
                }
            }
            Live().ForEach(c => Send(c, "Update"));
            var due = scheduled.Where(s => s.due <= Time.time).OrderBy(s => s.due).FirstOrDefault();
            while (due.action != null)
            {
                scheduled.Remove(due);
                if (due.owner != null)
                {
                    due.action();
                }
                due = scheduled.Where(s => s.due <= Time.time).OrderBy(s => s.due).FirstOrDefault();
            }
            Live().ForEach(c => Send(c, "LateUpdate"));
            Input.Roll();
        }

        public static void Reset()
        {
            objects.ToList().ForEach(g => g.DestroyTree());
            scheduled.Clear();
            Time.time = 0;
            Input.Clear();
            SceneManager.loaded = null;
        }

        static List<Component> Live()
        {
            return objects.SelectMany(g => g.components).Where(Runs).ToList();
        }

        static bool Runs(Component c)
        {
            return c.awake && c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled);
        }

        internal static void Activate(GameObject root)
        {
            foreach (GameObject g in root.Tree().Where(g => g.activeInHierarchy).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    if (!c.awake)
                    {
                        Wake(c);
                    }
                    else if (!(c is Behaviour b && !b.enabled))
                    {
                        Send(c, "OnEnable");
                    }
                }
            }
        }

        internal static void Wake(Component c)
        {
            c.awake = true;
            Send(c, "Awake");
            if (!(c is Behaviour b && !b.enabled))
            {
                Send(c, "OnEnable");
            }
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            if (c.destroyed || (message.EndsWith("Update") && !Runs(c)))
            {
                return;
            }
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        /// <summary>
        /// As Unity's console does: an exception from a script is printed on one line, and the
        /// frame and the game go on.
        /// </summary>
        static void LogException(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }

        internal static void Schedule(MonoBehaviour owner, float due, Action action)
        {
            scheduled.Add((owner, due, action));
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            try
            {
                // In this stub only a destroyed owner ends a coroutine, unlike Unity, which also
                // stops a MonoBehaviour's coroutines when its GameObject is deactivated.
                more = owner != null && routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            if (!more)
            {
                return;
            }
            // In this stub any yielded value other than WaitForSeconds waits one step, unlike
            // Unity, which waits for a yielded coroutine or IEnumerator to finish.
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            Schedule(owner, Time.time + Math.Max(wait, 0.0001f), () => Resume(owner, routine));
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class PropertyAttribute : Attribute
    {
    }

    public enum KeyCode
    {
        Space
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetMouseButton(int button)
        {
            return held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] != pressed)
            {
                (pressed ? down : up)[button] = true;
            }
            held[button] = pressed;
        }

        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        internal static void Roll()
        {
            down = new bool[3];
            up = new bool[3];
            keys.Clear();
        }

        internal static void Clear()
        {
            Roll();
            held = new bool[3];
            mousePosition = Vector3.zero;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // This stub returns the camera on the first active object that has one, unlike Unity,
            // which returns the first enabled camera tagged MainCamera.
            get { return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // In this stub the point comes back unchanged, so screen and world coordinates are the
            // same; Unity maps screen pixels through the camera's view.
            return position;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loaded { get; internal set; }

        public static void LoadScene(string sceneName)
        {
            // This stub only records the name; Unity replaces the current scene and destroys its
            // objects.
            loaded = sceneName;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.UI
{
}
