// Stand-in for the Unity engine (not the engine itself): the player loop, with its messages and
// coroutines in Unity's order, and the few calls by which example/ and tests/ do the Unity player's
// part: register a scene builder, make a prefab, run frames, press the mouse.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int frame;
            public float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string sceneName = "", pendingScene;
        static bool building;
        static int frame;
        static float time;

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        // Takes the object and its children out of the scene: never updated, found or touched by physics.
        public static void MakePrefab(GameObject go)
        {
            foreach (GameObject o in Tree(go))
            {
                o.prefab = true;
                objects.Remove(o);
            }
        }

        // Frames of 1/60 s.
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                RunFrame();
            }
        }

        // One frame with the mouse pressed at a screen point.
        public static void PressMouse(Vector2 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.mouseDown = true;
            RunFrame();
            Input.mouseDown = false;
        }

        /// <summary>
        /// Each frame runs Start, then one physics step, then Update, then coroutines. Unlike
        /// Unity, this stub sends no LateUpdate, and it steps physics once a frame, where Unity
        /// steps at its own fixed interval, zero or more times a frame.
        /// </summary>
        public static void RunFrame()
        {
            frame++;
            Time.deltaTime = Time.timeScale / 60f;
            time += Time.deltaTime;
            StartAll();
            // The physics step does not run while time is stopped.
            if (Time.timeScale > 0)
            {
                Physics2D.Step();
                Resume(r => r.wait is WaitForFixedUpdate);
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                if (Live(b)) Invoke(b, "Update");
            }
            Resume(r => (r.wait == null && r.frame < frame) || (r.wait is WaitForSeconds && time >= r.until));
            Resume(r => r.wait is WaitForEndOfFrame);

            doomed.ToList().ForEach(DestroyNow);
            doomed.Clear();
            if (pendingScene != null) LoadNow();
        }

        static void LoadNow()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
            {
                DestroyNow(o);
            }
            sceneName = pendingScene;
            pendingScene = null;
            int first = objects.Count;
            building = true;
            if (builders.TryGetValue(sceneName, out Action build)) build();
            building = false;
            // Awake once the builder has set every field.
            foreach (GameObject o in objects.Skip(first).Where(o => o.transform.parent == null && o.activeSelf).ToList())
            {
                Activate(o);
            }
        }

        /// <summary>
        /// Destroyed objects get no OnDisable or OnDestroy message in this stub, unlike Unity,
        /// which sends both before removing them.
        /// </summary>
        static void DestroyNow(GameObject go)
        {
            go.transform.SetParent(null);
            foreach (GameObject o in Tree(go).ToList())
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
                routines.RemoveAll(r => r.owner.gameObject == o);
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        // Start once, before the first Update.
        static void StartAll()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Behaviours().Where(b => !b.started && Live(b)).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in waiting.Where(b => !b.started && Live(b)))
                {
                    b.started = true;
                    Invoke(b, "Start");
                }
            }
        }

        // Awake when first active, then OnEnable, for the object and its active children.
        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy) Wake(b);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Activate(child.gameObject);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (building || b.gameObject.prefab) return;
            if (!b.awake)
            {
                b.awake = true;
                Invoke(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Invoke(b, "OnEnable");
        }

        // The messages are the scripts' own methods, called by name.
        static void Invoke(MonoBehaviour b, string message, params object[] args)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                messages[(b.GetType(), message)] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method != null) Try(() => method.Invoke(b, args));
        }

        internal static void Send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy) Invoke(b, message, arg);
            }
        }

        // An exception is written to standard error and the frame goes on, as in Unity's console.
        internal static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e is TargetInvocationException t ? t.InnerException : e);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine r)
        {
            bool more = false;
            Try(() => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.body.Current;
            r.frame = frame;
            if (r.wait is WaitForSeconds w) r.until = time + w.seconds;
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && ready(r)) Step(r);
            }
        }

        internal static void StopCoroutines(GameObject go)
        {
            var tree = Tree(go).ToList();
            routines.RemoveAll(r => tree.Contains(r.owner.gameObject));
        }

        // A copy of the object and its children, each component with its field values (the public
        // ones of the scripts); references into the copied hierarchy point at the copies.
        internal static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = go;
            map[original.transform] = go.transform;
            go.transform.SetParent(parent);
            foreach (Component c in original.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, go.transform, map);
            }
            if (parent != null) return go;
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
            {
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || t.Assembly == typeof(Host).Assembly)) continue;
                    object value = f.GetValue(from);
                    if (value is Array array)
                    {
                        array = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            array.SetValue(Mapped(array.GetValue(i), map), i);
                        }
                        value = array;
                    }
                    f.SetValue(to, Mapped(value, map));
                }
            }
        }

        static object Mapped(object value, Dictionary<Object, Object> map) =>
            value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;
    }
}
