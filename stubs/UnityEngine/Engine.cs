// Stand-in for the Unity engine's player loop, time, input, PlayerPrefs, scenes and logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int frame;
        internal static object sceneToLoad;
        private static bool _building;

        public static string[] scenes;
        public static Action<string> build;

        public static void Reset()
        {
            foreach (var g in objects.ToArray())
            {
                Remove(g);
            }
            behaviours.Clear();
            toDestroy.Clear();
            frame = 0;
            sceneToLoad = null;
            Input.held.Clear();
            Input.previous.Clear();
            Input.mouseDown = false;
            PlayerPrefs.values = null;
            Application.quit = false;
        }

        public static void Load(object scene)
        {
            var name = scene as string ?? scenes[(int)scene];
            foreach (var g in objects.Where(g => !Root(g).keep).ToArray())
            {
                Remove(g);
            }
            SceneManagement.SceneManager.active = name;
            _building = true;
            build(name);
            _building = false;
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray())
            {
                Wake(g);
            }
        }

        internal static void Wake(GameObject g)
        {
            if (_building || !g.activeInHierarchy)
            {
                return;
            }
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
            {
                b.awoken = true;
                b.Send("Awake");
            }
            foreach (var child in g.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        public static void Frame()
        {
            frame++;
            foreach (var b in Live().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            // FixedUpdate runs exactly once per frame here, while Unity may run it zero or several
            // times.
            Each("FixedUpdate");
            Physics2D.Step();
            Each("Update");
            foreach (var b in Live())
            {
                b.RunDue();
            }
            Each("LateUpdate");
            foreach (var o in toDestroy.ToArray())
            {
                if (o is GameObject g)
                {
                    Remove(g);
                }
                else if (o is Component c && !c.destroyed)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    behaviours.Remove(c as MonoBehaviour);
                }
            }
            toDestroy.Clear();
            Input.previous.Clear();
            Input.previous.UnionWith(Input.held);
            if (sceneToLoad != null)
            {
                var scene = sceneToLoad;
                sceneToLoad = null;
                Load(scene);
            }
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            return behaviours.ToArray().Where(b => !b.destroyed && b.gameObject.activeInHierarchy);
        }

        private static void Each(string message)
        {
            foreach (var b in Live().Where(b => b.enabled && b.started))
            {
                if (!b.destroyed)
                {
                    b.Send(message);
                }
            }
        }

        private static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        private static void Remove(GameObject g)
        {
            foreach (var child in g.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            g.transform.parent?.children.Remove(g.transform);
            g.destroyed = true;
            foreach (var c in g.components)
            {
                c.destroyed = true;
                behaviours.Remove(c as MonoBehaviour);
            }
            objects.Remove(g);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 here, unlike Unity, which measures each frame.
        /// </summary>
        public static float deltaTime => 0.02f;

        public static float time => Engine.frame * 0.02f;
    }

    public enum KeyCode
    {
        None, A, C, D, E, S, W, X, Z, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Alpha1, Alpha2, Alpha3
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> previous = new HashSet<KeyCode>();
        public static bool mouseDown;
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode k) => held.Contains(k);

        public static bool GetKeyDown(KeyCode k) => held.Contains(k) && !previous.Contains(k);

        public static bool GetKeyUp(KeyCode k) => !held.Contains(k) && previous.Contains(k);

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static float GetAxisRaw(string axis)
        {
            return axis == "Horizontal"
                ? Pair(KeyCode.RightArrow, KeyCode.D) - Pair(KeyCode.LeftArrow, KeyCode.A)
                : Pair(KeyCode.UpArrow, KeyCode.W) - Pair(KeyCode.DownArrow, KeyCode.S);
        }

        /// <summary>
        /// No smoothing here, unlike Unity's keyboard GetAxis, which eases toward the raw value.
        /// </summary>
        public static float GetAxis(string axis) => GetAxisRaw(axis);

        private static float Pair(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;
    }

    public static class PlayerPrefs
    {
        public static string path = "prefs.txt";
        internal static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => Values.TryGetValue(key, out var v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool quit;

        public static void Quit() => quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string active;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(int index) => Engine.sceneToLoad = index;

        public static void LoadScene(string name) => Engine.sceneToLoad = name;
    }
}
