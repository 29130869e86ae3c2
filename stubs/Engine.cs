// A stand-in for the Unity engine, not the engine: the frame loop, coroutines, 2D trigger physics,
// input, time, randomness, saved settings and scene loading, written from what the game's scripts
// call. Engine is the part the host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public IEnumerator steps;
            public int frame;
            public double until;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static int? pendingScene;
        internal static int frame;

        /// <summary>The scene builders, in the build's order; LoadScene(i) runs Scenes[i].</summary>
        public static List<Action> Scenes = new List<Action>();

        public static int Scene { get; private set; }

        /// <summary>The scene's objects, in the order they were made; prefabs are not among them.</summary>
        public static List<GameObject> Objects
        {
            get { return objects.FindAll(o => o.inScene); }
        }

        /// <summary>Keeps the object and its children out of the scene: only Instantiate copies it.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.prefab = true;
            return gameObject;
        }

        /// <summary>Drops every object of the old scene and builds scene i.</summary>
        public static void Load(int i)
        {
            objects.Clear();
            touching.Clear();
            pendingScene = null;
            Scene = i;
            Scenes[i]();
        }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Frame()
        {
            frame++;
            Time.now = frame * (double)Time.deltaTime;
            // Behaviours that a Start or OnEnable makes (a scene's first spawns) start in this frame too.
            for (bool starting = true; starting;)
            {
                starting = false;
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                    {
                        starting = behaviour.started = true;
                        Send(behaviour, "OnEnable");
                        Send(behaviour, "Start");
                    }
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                foreach (Routine routine in behaviour.routines.ToArray())
                {
                    if (routine.frame < frame && Time.now + 1e-6 >= routine.until && behaviour.gameObject.inScene)
                    {
                        Resume(behaviour, routine);
                    }
                }
            }
            Physics();
            objects.RemoveAll(o => !o.inScene);
            Input.down.Clear();
            Input.up.Clear();
            if (pendingScene != null)
            {
                Load(pendingScene.Value);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            var found = new List<MonoBehaviour>();
            foreach (GameObject gameObject in Objects)
            {
                if (gameObject.activeInHierarchy)
                {
                    found.AddRange(gameObject.GetComponents<MonoBehaviour>());
                }
            }
            return found;
        }

        /// <summary>Calls the behaviour's method of that name, private or public, if it has one.</summary>
        internal static void Send(MonoBehaviour behaviour, string method, params object[] args)
        {
            MethodInfo found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                found?.Invoke(behaviour, found.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Resume(MonoBehaviour behaviour, Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                behaviour.routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.until = routine.steps.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        /// <summary>
        /// Moves every body by its velocity, then sends OnTriggerEnter2D to both sides of each pair
        /// of boxes under different roots that began to overlap at some moment of this step.
        /// </summary>
        static void Physics()
        {
            var boxes = new List<BoxCollider2D>();
            foreach (GameObject gameObject in Objects)
            {
                Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
                if (body != null && gameObject.activeInHierarchy)
                {
                    Vector3 position = gameObject.transform.position;
                    gameObject.transform.position = new Vector3(position.x + body.velocity.x * Time.deltaTime, position.y + body.velocity.y * Time.deltaTime, position.z);
                }
                BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();
                if (box != null && box.enabled && gameObject.activeInHierarchy)
                {
                    boxes.Add(box);
                }
            }
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.gameObject.root == b.gameObject.root || !a.gameObject.inScene || !b.gameObject.inScene)
                    {
                        continue;
                    }
                    bool met = Overlap(a, b, out bool still);
                    if (still && met)
                    {
                        now.Add((a, b));
                    }
                    if (met && !touching.Contains((a, b)))
                    {
                        Message(a.gameObject, b);
                        Message(b.gameObject, a);
                    }
                }
            }
            touching = now;
        }

        static void Message(GameObject gameObject, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                Send(behaviour, "OnTriggerEnter2D", other);
            }
        }

        /// <summary>Whether the boxes overlap at some moment of this step; still, whether they do at its end.</summary>
        static bool Overlap(BoxCollider2D a, BoxCollider2D b, out bool still)
        {
            Vector2 move = Moved(b) - Moved(a), gap = b.centre - a.centre, reach = (a.worldSize + b.worldSize) * 0.5f;
            still = Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y;
            float from = 0, to = 1;
            return Axis(gap.x - move.x, move.x, reach.x, ref from, ref to) && Axis(gap.y - move.y, move.y, reach.y, ref from, ref to);
        }

        static Vector2 Moved(BoxCollider2D box)
        {
            Rigidbody2D body = box.gameObject.root.GetComponent<Rigidbody2D>();
            return body == null ? new Vector2(0, 0) : body.velocity * Time.deltaTime;
        }

        /// <summary>
        /// Narrows from..to to the moments t when the gap start + t * move lies within -reach..reach;
        /// a touch of no length (one shot exactly a box ahead of the next, give or take rounding) is no meeting.
        /// </summary>
        static bool Axis(float start, float move, float reach, ref float from, ref float to)
        {
            if (move == 0)
            {
                return Math.Abs(start) < reach;
            }
            float t1 = (-reach - start) / move, t2 = (reach - start) / move;
            from = Math.Max(from, Math.Min(t1, t2));
            to = Math.Min(to, Math.Max(t1, t2));
            return to - from > 1e-4f;
        }
    }

    public static class Time
    {
        public static float deltaTime = 1 / 60f;
        internal static double now;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Waits on the same clock as WaitForSeconds: this stand-in has no time scale.</summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds)
        {
        }
    }

    public enum KeyCode
    {
        Escape, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    /// <summary>Buttons and keys share one set of names; Press and Release are the host's.</summary>
    public static class Input
    {
        internal static HashSet<string> down = new HashSet<string>();
        internal static HashSet<string> up = new HashSet<string>();

        public static bool GetButtonDown(string button)
        {
            return button != null && down.Contains(button);
        }

        public static bool GetButtonUp(string button)
        {
            return button != null && up.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key.ToString());
        }

        public static void Press(string button)
        {
            down.Add(button);
        }

        public static void Release(string button)
        {
            up.Add(button);
        }
    }

    public static class Random
    {
        static System.Random numbers = new System.Random();

        /// <summary>max is excluded; equal bounds give min, reversed bounds a value in max+1..min.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            return min < max ? numbers.Next(min, max) : numbers.Next(max + 1, min + 1);
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (numbers.Next(0x1000001) / (float)0x1000000);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> saved = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return saved.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            saved[key] = value;
        }
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host ends when it sees it.</summary>
        public static bool quit;

        public static void Quit()
        {
            quit = true;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Carried out at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}
