// Stand-in for Unity: the engine loop that calls the scripts, with time, input, scenes and the small statics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        public static bool quit;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static string nextScene;
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static double time;
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        // a fresh start of the game: nothing of an earlier run stays
        public static void Boot(string firstScene)
        {
            foreach (var o in objects.ToList())
            {
                Kill(o);
            }
            routines.Clear();
            touching.Clear();
            Time.timeScale = 1;
            Slider.selected = null;
            quit = false;
            Load(firstScene);
        }

        static void Load(string name)
        {
            foreach (var o in objects.Where(o => !o.kept).ToList())
            {
                Kill(o);
            }
            int first = objects.Count;
            scene = name;
            scenes[name]();
            // Awake runs only for the objects a scene builder makes; an object created later, as
            // by Instantiate, gets none, while Unity calls Awake when a script is added or an
            // object is instantiated.
            foreach (var script in objects.Skip(first).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
            {
                script.Call("Awake");
            }
        }

        static void Kill(GameObject o)
        {
            foreach (var child in o.transform.children.ToList())
            {
                Kill(child.gameObject);
            }
            o.dead = true;
            o.transform.parent?.children.Remove(o.transform);
            objects.Remove(o);
            colliders.RemoveAll(c => c.gameObject == o);
        }

        // one frame of 0.02 s: Starts, the selected slider, Updates, coroutines, triggers, then what waits for the frame's end
        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            var scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
            if (Slider.selected != null && Slider.selected.gameObject.activeInHierarchy)
            {
                Slider.selected.value += (Input.GetKeyDown(KeyCode.RightArrow) ? 1 : 0) - (Input.GetKeyDown(KeyCode.LeftArrow) ? 1 : 0);
            }
            foreach (var script in scripts.Where(s => s.gameObject.activeInHierarchy))
            {
                script.Call("Update");
            }
            foreach (var routine in routines.ToList())
            {
                // A coroutine ends here only when its object is destroyed; Unity also stops it
                // when the object is deactivated.
                if (routine.owner.gameObject.dead)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && time >= routine.resumeAt - 1e-6)
                {
                    routines.Remove(routine);
                    Step(routine);
                }
            }
            Triggers();
            foreach (var o in doomed.ToList())
            {
                Kill(o);
            }
            doomed.Clear();
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                Load(name);
            }
        }

        internal static void Step(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                routine.frame = frame;
                routine.resumeAt = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
                routines.Add(routine);
            }
        }

        internal static IEnumerable<Collider> Live() => colliders.Where(c => c.gameObject.activeInHierarchy);

        // OnTriggerEnter, on both objects, for each trigger's box that begins to overlap another box
        static void Triggers()
        {
            // Only OnTriggerEnter is sent; Unity also sends OnTriggerStay and OnTriggerExit.
            var live = Live().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = 0; j < live.Count && live[i].isTrigger; j++)
                {
                    if (live[i].gameObject != live[j].gameObject && !(live[j].isTrigger && j < i) && live[i].Overlaps(live[j]))
                    {
                        now.Add((live[i], live[j]));
                    }
                }
            }
            foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)))
            {
                foreach (var script in a.GetComponents<MonoBehaviour>())
                {
                    script.Call("OnTriggerEnter", b);
                }
                foreach (var script in b.GetComponents<MonoBehaviour>())
                {
                    script.Call("OnTriggerEnter", a);
                }
            }
            touching = now;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>
        /// Always 0.02 s times timeScale; Unity measures each frame's real length.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode { Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D, Mouse0 }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static float mouseX, mouseY;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        /// <summary>
        /// Keys give -1, 0 or 1 at once, with none of Unity's smoothing, and any name other than
        /// the three listed reads mouseY, where Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Held(KeyCode.D, KeyCode.RightArrow) - Held(KeyCode.A, KeyCode.LeftArrow),
            "Vertical" => Held(KeyCode.W, KeyCode.UpArrow) - Held(KeyCode.S, KeyCode.DownArrow),
            "Mouse X" => mouseX,
            _ => mouseY,
        };

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        static float Held(KeyCode key, KeyCode other) => held.Contains(key) || held.Contains(other) ? 1 : 0;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        // no renderer: nothing is drawn
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // "Scenes/GameScene" and "GameScene" are the same scene
        public static void LoadScene(string sceneName)
        {
            Engine.nextScene = sceneName.Substring(sceneName.LastIndexOf('/') + 1);
        }
    }
}
