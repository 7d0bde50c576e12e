// Stand-in for the Unity player loop: the objects of the scene, the frame, messages, coroutines,
// destroying and scene loading. The host drives it through EngineHost's public members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        private static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Collider[]> touching = new List<Collider[]>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static string sceneToLoad;
        private static bool building;
        private static KeyCode keyPressed;
        internal static KeyCode keyDown;
        internal static double time;
        internal static float deltaTime;
        internal static float timeScale = 1f;

        // Live GameObjects of the scene, active or not, in creation order; prefabs are left out.
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return objects.Where(go => !go.destroyed && !go.isPrefab); }
        }

        // A new run: every object goes, the clock starts again and PlayerPrefs are read from the file.
        public static void Start(string prefsFile)
        {
            foreach (GameObject go in objects.ToList())
            {
                DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            agents.Clear();
            routines.Clear();
            toDestroy.Clear();
            touching.Clear();
            scenes.Clear();
            sceneToLoad = null;
            keyPressed = keyDown = KeyCode.None;
            time = 0;
            deltaTime = 0f;
            timeScale = 1f;
            PlayerPrefs.Load(prefsFile);
            com.tapjoy.Tapjoy.Reset();
        }

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        // Loads at once: what DontDestroyOnLoad did not keep goes, then the scene's builder runs.
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action builder))
            {
                Console.WriteLine("[error] Scene '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject go in objects.Where(go => !go.destroyed && go.transform.parent == null && !go.keep).ToList())
            {
                DestroyNow(go);
            }
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList())
            {
                Awaken(go);
            }
        }

        internal static void RequestLoad(string name)
        {
            sceneToLoad = name;
        }

        public static void MarkPrefab(GameObject root)
        {
            root.prefab = true;
        }

        public static void PressKey(KeyCode key)
        {
            keyPressed = key;
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (Running(b))
                {
                    Send(b, "OnApplicationPause", paused);
                }
            }
        }

        public static void Frame(float dt)
        {
            keyDown = keyPressed;
            keyPressed = KeyCode.None;
            deltaTime = dt * timeScale;
            time += deltaTime;

            List<MonoBehaviour> fresh;
            while ((fresh = behaviours.Where(b => !b.started && Running(b)).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            CallAll("Update");
            foreach (NavMeshAgent agent in agents.ToList())
            {
                if (!agent.destroyed && agent.enabled && agent.gameObject.activeInHierarchy)
                {
                    agent.Move(deltaTime);
                }
            }
            foreach (Coroutine r in routines.ToList())
            {
                if (!r.done && !r.atEndOfFrame && time + 1e-6 >= r.resumeTime)
                {
                    Step(r);
                }
            }
            CallAll("LateUpdate");
            // Trigger messages go out here, after LateUpdate and after the coroutines that resume
            // after Update, unlike Unity, which sends OnTriggerEnter and OnTriggerExit from its
            // physics step before Update.
            Triggers();
            foreach (Coroutine r in routines.ToList())
            {
                if (!r.done && r.atEndOfFrame)
                {
                    Step(r);
                }
            }
            routines.RemoveAll(r => r.done);

            foreach (Object o in toDestroy.ToList())
            {
                DestroyNow(o);
            }
            toDestroy.Clear();
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            agents.RemoveAll(a => a.destroyed);

            keyDown = KeyCode.None;
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        private static bool Alive(Component c)
        {
            return !c.destroyed && !c.gameObject.isPrefab;
        }

        private static bool Running(MonoBehaviour b)
        {
            return Alive(b) && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.started && Running(b))
                {
                    Send(b, message);
                }
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Register(Component c)
        {
            switch (c)
            {
                case MonoBehaviour b:
                    behaviours.Add(b);
                    break;
                case Collider col:
                    colliders.Add(col);
                    break;
                case NavMeshAgent agent:
                    agents.Add(agent);
                    break;
            }
        }

        // Awake and OnEnable for every behaviour of an active object under go that has not had them.
        internal static void Awaken(GameObject go)
        {
            if (building || go.destroyed || go.isPrefab || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour b)
                {
                    Awaken(b);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Awaken(child.gameObject);
            }
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (building || !Alive(b) || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (!b.destroyed && b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour b)
        {
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive)
            {
                Awaken(go);
                return;
            }
            foreach (MonoBehaviour b in Subtree(go).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                Disable(b);
            }
            foreach (Coroutine r in routines)
            {
                if (!r.owner.gameObject.activeInHierarchy)
                {
                    r.done = true;
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.enabled && b.awoken && b.gameObject.activeInHierarchy)
            {
                Awaken(b);
            }
            else if (!b.enabled)
            {
                Disable(b);
            }
        }

        private static List<GameObject> Subtree(GameObject go)
        {
            var all = new List<GameObject> { go };
            for (int i = 0; i < all.Count; i++)
            {
                all.AddRange(all[i].transform.children.Select(t => t.gameObject));
            }
            return all;
        }

        internal static void DestroyLater(Object obj)
        {
            toDestroy.Add(obj);
        }

        // OnDisable and OnDestroy run for the whole subtree before any of it is marked destroyed.
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            // A Transform is not removed on its own: destroying it takes its whole GameObject and
            // subtree, unlike Unity, which refuses to destroy a Transform and logs an error.
            if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    Finish(mb);
                }
                c.destroyed = true;
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
                return;
            }
            GameObject go = obj is GameObject g ? g : ((Component)obj).gameObject;
            List<GameObject> all = Subtree(go);
            foreach (MonoBehaviour b in all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                Finish(b);
            }
            Transform parent = go.transform.parent;
            if (parent != null)
            {
                parent.children.RemoveAt(parent.IndexOf(go.transform));
            }
            foreach (GameObject o in all)
            {
                o.destroyed = true;
                foreach (Component part in o.components)
                {
                    part.destroyed = true;
                }
            }
        }

        private static void Finish(MonoBehaviour b)
        {
            Disable(b);
            if (b.awoken)
            {
                Send(b, "OnDestroy");
            }
            foreach (Coroutine r in routines)
            {
                if (ReferenceEquals(r.owner, b))
                {
                    r.done = true;
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[(type, name, parameters)] = found;
            }
            return found;
        }

        // Calls a message on a behaviour if it has one; an exception is printed, as Unity's console
        // would show it, and the frame goes on.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message, args.Length);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                PrintException(e.InnerException, b, message);
            }
        }

        private static void PrintException(Exception e, MonoBehaviour b, string where)
        {
            Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " (" + b.GetType().Name + "." + where + ")");
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var r = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.WriteLine("[error] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive");
                return r;
            }
            routines.Add(r);
            Step(r);
            return r;
        }

        internal static void StopRoutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine r in routines)
            {
                if (ReferenceEquals(r.owner, owner) && r.methodName == methodName)
                {
                    r.done = true;
                }
            }
        }

        // Runs a coroutine to its next yield. One stopped from inside itself finishes this step.
        private static void Step(Coroutine r)
        {
            if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
            {
                r.done = true;
                return;
            }
            bool more;
            try
            {
                more = r.routine.MoveNext();
            }
            catch (Exception e)
            {
                PrintException(e, r.owner, r.methodName ?? "coroutine");
                more = false;
            }
            if (!more)
            {
                r.done = true;
                return;
            }
            object wait = r.routine.Current;
            r.atEndOfFrame = wait is WaitForEndOfFrame;
            // WaitForSeconds counts on the scaled clock: at time 2.0 a wait of 0.5 gives
            // resumeTime 2.5, and the routine runs again in the first Frame whose time reaches it.
            // Any other yielded value, a nested IEnumerator or Coroutine too, only waits for the
            // next Frame, unlike Unity, which waits for a nested coroutine to finish.
            r.resumeTime = wait is WaitForSeconds seconds ? time + seconds.seconds : time + 1e-9;
        }

        private static void Triggers()
        {
            touching.RemoveAll(pair => pair[0].destroyed || pair[1].destroyed);
            List<Collider> live = colliders.Where(c => !c.destroyed && c.enabled && Alive(c) && c.gameObject.activeInHierarchy).ToList();
            foreach (Collider trigger in live.Where(c => c.isTrigger))
            {
                foreach (Collider other in live)
                {
                    if (ReferenceEquals(other.gameObject, trigger.gameObject))
                    {
                        continue;
                    }
                    int index = touching.FindIndex(p => ReferenceEquals(p[0], trigger) && ReferenceEquals(p[1], other));
                    // Each collider counts here as a sphere of its radius around its worldCenter,
                    // unlike Unity, which tests the collider's own shape.
                    bool overlap = (trigger.worldCenter - other.worldCenter).magnitude < trigger.radius + other.radius;
                    if (overlap && index < 0)
                    {
                        touching.Add(new[] { trigger, other });
                        Touch(trigger, other, "OnTriggerEnter");
                    }
                    else if (!overlap && index >= 0)
                    {
                        touching.RemoveAt(index);
                        Touch(trigger, other, "OnTriggerExit");
                    }
                }
            }
            foreach (Collider[] pair in touching.ToList())
            {
                if (!live.Contains(pair[0]) || !live.Contains(pair[1]))
                {
                    touching.Remove(pair);
                    Touch(pair[0], pair[1], "OnTriggerExit");
                }
            }
        }

        private static void Touch(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(m, message, b);
            }
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(m, message, a);
            }
        }
    }
}
