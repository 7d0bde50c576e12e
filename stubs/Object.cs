// Stand-in for Unity's object model: Object (fake null once destroyed), GameObject, Component,
// Behaviour, MonoBehaviour and its coroutines. Not Unity: only what the game and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Unity appends the type in parentheses after the name; this stub returns the bare name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = TransformOf(original);
            return Cloner.Clone(original, t.position, t.rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Clone(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Clone(original, position, rotation, parent);
        }

        private static Transform TransformOf(Object o)
        {
            return o is GameObject go ? go.transform : ((Component)o).transform;
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                EngineHost.DestroyLater(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
            {
                EngineHost.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = TransformOf(target);
            while (t.parent != null)
            {
                t = t.parent;
            }
            t.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Only components attached to active objects are searched, so asking for GameObject finds
        /// nothing here, unlike Unity, which returns active GameObjects as well.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineHost.SceneObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is T t && !c.destroyed)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        internal bool keep;

        public string tag = "Untagged";

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public GameObject(string name) : this(name, new Transform())
        {
        }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.Register(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool isPrefab
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (t.gameObject.prefab)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                EngineHost.ActiveChanged(this, !was);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (activeInHierarchy)
            {
                Collect(transform, found);
            }
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> found)
        {
            foreach (Component c in t.gameObject.components)
            {
                if (c is T item && !c.destroyed)
                {
                    found.Add(item);
                }
            }
            foreach (Transform child in t.children)
            {
                if (child.gameObject.active)
                {
                    Collect(child, found);
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            if (c is RectTransform rect)
            {
                transform.ReplaceBy(rect);
                return c;
            }
            c.gameObject = this;
            components.Add(c);
            EngineHost.Register(c);
            if (c is MonoBehaviour b)
            {
                EngineHost.Awaken(b);
            }
            return c;
        }

        public void BroadcastMessage(string methodName)
        {
            foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>())
            {
                EngineHost.Send(b, methodName);
            }
        }

        /// <summary>
        /// Any tag string is accepted here and an unmatched one gives null, unlike Unity, which
        /// throws for a tag that is not defined in the tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineHost.SceneObjects)
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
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

        public string tag
        {
            get { return gameObject.tag; }
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public void BroadcastMessage(string methodName)
        {
            gameObject.BroadcastMessage(methodName);
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    if (this is MonoBehaviour b)
                    {
                        EngineHost.EnabledChanged(b);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartRoutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, new object[0]);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartCoroutine(methodName, new[] { value });
        }

        private Coroutine StartCoroutine(string methodName, object[] args)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, args.Length);
            return EngineHost.StartRoutine(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.StopRoutines(this, methodName);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal bool atEndOfFrame;
        internal double resumeTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    // Instantiate: clones a hierarchy, then points every field that referred into the original at
    // its counterpart in the clone.
    internal static class Cloner
    {
        public static T Clone<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var made = new List<Component>();
            GameObject root = CloneTree(source, map, made);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            foreach (Component c in made)
            {
                Remap(c, map);
            }
            if (parent != null)
            {
                root.transform.SetParent(parent);
            }
            EngineHost.Awaken(root);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> made)
        {
            Transform from = source.transform;
            var go = new GameObject(source.name, from is RectTransform ? new RectTransform() : new Transform());
            go.tag = source.tag;
            go.active = source.active;
            go.transform.localPosition = from.localPosition;
            go.transform.localRotation = from.localRotation;
            map[source] = go;
            map[from] = go.transform;
            for (int i = 1; i < source.components.Count; i++)
            {
                Component original = source.components[i];
                // MemberwiseClone copies every field, private and unserialized ones included, and
                // runs no constructor or field initializers. Unity's Instantiate copies only
                // serialized fields, and the clone's other fields keep their initial values.
                var c = (Component)original.Copy();
                c.gameObject = go;
                if (c is MonoBehaviour b)
                {
                    b.awoken = b.onEnabled = b.started = false;
                }
                go.components.Add(c);
                EngineHost.Register(c);
                map[original] = c;
                made.Add(c);
            }
            foreach (Transform child in from.children)
            {
                GameObject copy = CloneTree(child.gameObject, map, made);
                copy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object counterpart))
                    {
                        f.SetValue(c, counterpart);
                    }
                    else if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object item && map.TryGetValue(item, out Object mapped))
                            {
                                copy.SetValue(mapped, i);
                            }
                        }
                        f.SetValue(c, copy);
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                        {
                            copy.Add(item is Object io && map.TryGetValue(io, out Object mapped) ? mapped : item);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }
}
