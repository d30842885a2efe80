// Stand-in for the Unity engine (not Unity's code): objects, components and their lifecycle,
// only as far as the games, the EduUtils layer and the example call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID()
        {
            return id;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other is null && destroyed;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> copies = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, copies);
            foreach (KeyValuePair<object, object> pair in copies.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, copies);
                }
            }
            if (copy.activeInHierarchy)
            {
                Engine.Activate(copy);
            }
            return (T)copies[original];
        }

        /// <summary>
        /// This stub ignores the rotation, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(source.name + (copies.Count == 0 ? "(Clone)" : ""));
            copy.active = source.active;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component fresh = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(fresh);
                if (c is Behaviour b)
                {
                    ((Behaviour)fresh).isEnabled = b.isEnabled;
                }
                copies[c] = fresh;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copies).transform.SetParent(copy.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> copies)
        {
            // This stub copies only public instance fields, unlike Unity, which also copies
            // private fields marked SerializeField and skips public fields of types it cannot
            // serialize.
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                f.SetValue(to, Remap(f.GetValue(from), copies));
            }
        }

        static object Remap(object value, Dictionary<object, object> copies)
        {
            if (value is Object && copies.TryGetValue(value, out object copy))
            {
                return copy;
            }
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(Remap(array.GetValue(i), copies), i);
                }
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(Remap(item, copies));
                }
                return result;
            }
            return value;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();
        }

        /// <summary>
        /// In this stub destruction is immediate and sends no OnDisable or OnDestroy, unlike Unity,
        /// which destroys the object after the current Update loop and calls those messages.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// In this stub deactivating an object sends no OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Engine.Activate(this);
            }
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (activeInHierarchy)
            {
                Engine.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// This stub includes inactive children, unlike Unity, which skips them by default.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (GameObject g in child.gameObject.Tree())
                {
                    yield return g;
                }
            }
        }

        internal void DestroyTree()
        {
            foreach (GameObject g in Tree().ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(g);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal bool awake, startSent;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            // In this stub disabling sends no OnDisable, unlike Unity.
            set
            {
                bool was = isEnabled;
                isEnabled = value;
                if (!was && value && awake && gameObject.activeInHierarchy)
                {
                    Engine.Send(this, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(this, Time.time + time, () => Engine.Send(this, methodName));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// In this stub position is a plain field that ignores the parent, so moving a parent does
        /// not move its children, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }
}
