// Plain stand-in for the Unity engine (not the engine itself): its running part (frames,
// coroutines, physics, scenes, input) and the services the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host calls: registers and loads scenes, runs frames, reports a click.</summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double until;
        }

        // Frames add up float steps; a wait that ends within this of now counts as ended.
        const double Tolerance = 1e-5;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, (string name, Action setOut)> scenes = new Dictionary<int, (string, Action)>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<GameObject, double> doomed = new Dictionary<GameObject, double>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static double now;
        internal static int? pendingScene;

        public static int sceneIndex { get; private set; }
        public static string sceneName { get; private set; }
        /// <summary>Set by Application.Quit: the host's loop stops.</summary>
        public static bool quit;
        public static string prefsFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        public static void AddScene(int index, string name, Action setOut) => scenes[index] = (name, setOut);

        internal static int SceneIndex(string name) => scenes.First(scene => scene.Value.name == name).Key;

        /// <summary>Destroys every object of the scene, then sets out the one at index.</summary>
        public static void Load(int index)
        {
            Clear();
            (sceneName, Action setOut) = scenes[index];
            sceneIndex = index;
            setOut();
        }

        /// <summary>As a new run of the program: an empty scene, time at 0 and running, saved values reread.</summary>
        public static void Restart()
        {
            Clear();
            now = 0;
            Time.time = 0;
            Time.timeScale = 1;
            quit = false;
            PlayerPrefs.saved = null;
        }

        static void Clear()
        {
            foreach (GameObject go in objects.ToList()) Remove(go);
            touching.Clear();
            started.Clear();
            pendingScene = null;
        }

        /// <summary>A left click, seen by the next frame.</summary>
        public static void Click() => Input.clicked = true;

        /// <summary>An object kept out of the scene, for Instantiate to copy.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;
            List<GameObject> live = objects.ToList();
            foreach (MonoBehaviour behaviour in Behaviours(live))
            {
                // Awake is never sent by this stub, unlike Unity, which calls it when an object is
                // made or instantiated. Start here runs at the start of the first frame after the
                // component is added.
                if (started.Add(behaviour)) Send(behaviour, "Start");
            }
            foreach (GameObject go in live.Where(Present))
            {
                Rigidbody2D body2D = go.GetComponent<Rigidbody2D>();
                // Positions are moved by velocity with no collision response, unlike Unity's
                // physics, which stops bodies from passing through colliders.
                if (body2D != null) go.transform.position += (Vector3)(body2D.velocity * Time.deltaTime);
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null) go.transform.position += body.linearVelocity * Time.deltaTime;
            }
            Touch();
            foreach (MonoBehaviour behaviour in Behaviours(live))
            {
                if (started.Contains(behaviour)) Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToList())
            {
                // A routine started this frame whose yield waits 0 seconds (null, or anything but
                // WaitForSeconds) takes its next step in this same frame, unlike Unity, which
                // resumes it the next frame.
                if (now + Tolerance >= routine.until) Step(routine);
            }
            foreach ((GameObject go, double due) in doomed.ToList())
            {
                if (now + Tolerance >= due) Remove(go);
            }
            Input.clicked = false;
            // The whole new scene replaces the old one at the end of this frame, unlike Unity's
            // LoadSceneAsync, which finishes over later frames.
            if (pendingScene is int next) Load(next);
        }

        internal static bool Present(GameObject go) => go.activeSelf && !go.destroyed;

        static IEnumerable<MonoBehaviour> Behaviours(List<GameObject> live) =>
            live.Where(Present).SelectMany(go => go.components.OfType<MonoBehaviour>().ToList());

        static void Send(MonoBehaviour behaviour, string message, params object[] args) =>
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, args);

        static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, message, args);
        }

        internal static List<Collider2D> Colliders() =>
            objects.Where(Present).Select(go => go.GetComponent<Collider2D>()).Where(c => c != null && c.enabled).ToList();

        /// <summary>Sends OnTriggerEnter2D to both sides of each pair of circles that began to overlap.</summary>
        static void Touch()
        {
            List<Collider2D> colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Every pair of enabled circles counts, with or without a Rigidbody2D, unlike
                    // Unity, which needs a Rigidbody2D on one side and a trigger collider.
                    if (Vector2.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    overlapping.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
            }
            touching = overlapping;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.steps.MoveNext()) routines.Remove(routine);
            else routine.until = now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void DestroyLater(GameObject go, float t)
        {
            if (go.destroyed) return;
            if (!doomed.TryGetValue(go, out double due) || now + t < due) doomed[go] = now + t;
        }

        static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            go.destroyed = true;
            objects.Remove(go);
            doomed.Remove(go);
            routines.RemoveAll(routine => routine.owner.gameObject == go);
            SendAll(go, "OnDestroy");
        }

        /// <summary>
        /// A copy of the prefab and its components, field values copied; references to the prefab's
        /// object, transform or components point at the copy's own.
        /// </summary>
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Dictionary<Object, Object> twins = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
            foreach (Component part in original.components.Skip(1))
            {
                // MemberwiseClone is shallow, so lists or arrays in a component's fields are
                // shared between the prefab and every copy, unlike Unity's Instantiate, which
                // copies serialized fields.
                Component twin = (Component)part.Clone();
                twins[part] = twin;
                copy.components.Add(twin);
            }
            foreach (Component twin in copy.components.Skip(1))
            {
                for (Type type = twin.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(twin) is Object value && twins.TryGetValue(value, out Object own)) field.SetValue(twin, own);
                    }
                }
            }
            return copy;
        }
    }

    public static class Time
    {
        /// <summary>The frame's length times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Input
    {
        internal static bool clicked;
        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    /// <summary>Whole-number values by key; Save writes them to the file that the next run reads.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> saved;

        static Dictionary<string, int> Saved => saved ??= File.Exists(Engine.prefsFile)
            ? File.ReadAllLines(Engine.prefsFile).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Saved.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Saved[key] = value;
        public static void DeleteAll() => Saved.Clear();
        public static void Save() => File.WriteAllLines(Engine.prefsFile, Saved.Select(pair => pair.Key + "=" + pair.Value));
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 normal;
    }

    public static class Physics2D
    {
        /// <summary>The nearest collider on a layer in the mask along the ray within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            direction = direction.normalized;
            RaycastHit2D nearest = default;
            float nearestEntry = float.MaxValue;
            foreach (Collider2D collider in Engine.Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                Vector2 toCentre = (Vector2)collider.transform.position - origin;
                float along = toCentre.x * direction.x + toCentre.y * direction.y;
                float missSquared = toCentre.magnitude * toCentre.magnitude - along * along;
                float radiusSquared = collider.radius * collider.radius;
                if (missSquared > radiusSquared) continue;
                bool inside = toCentre.magnitude <= collider.radius;
                float entry = inside ? 0 : along - MathF.Sqrt(radiusSquared - missSquared);
                if (entry < 0 || entry > distance || entry >= nearestEntry) continue;
                nearestEntry = entry;
                Vector2 point = origin + direction * entry;
                nearest = new RaycastHit2D
                {
                    collider = collider,
                    normal = inside ? direction * -1 : (point - (Vector2)collider.transform.position).normalized,
                };
            }
            return nearest;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads happen at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadSceneAsync(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Engine.pendingScene = Engine.SceneIndex(sceneName);
    }
}
