// Stand-in of the Unity engine: the frame loop that calls the scripts, and the small surface through
// which the host program (the example, the tests) registers scenes, presses keys, holds the axes
// and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The fixed, unscaled length of one frame in seconds.</summary>
        public const float Step = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly HashSet<(CharacterController, BoxCollider)> touching = new HashSet<(CharacterController, BoxCollider)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static float horizontal, vertical;
        internal static string pending;
        static double clock;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static string Scene { get; private set; }
        /// <summary>Set by Application.Quit.</summary>
        public static bool Ended { get; internal set; }
        /// <summary>Whether the last frame ended by loading a scene.</summary>
        public static bool Loaded { get; private set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Register(string scene, Action build) => builders[scene] = build;

        /// <summary>Starts the engine afresh and builds the first scene.</summary>
        public static void Start(string scene)
        {
            Time.timeScale = 1;
            Cursor.lockState = CursorLockMode.None;
            Ended = false;
            clock = 0;
            pressed.Clear();
            down.Clear();
            Hold(0, 0);
            Build(scene);
        }

        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Hold(float horizontalAxis, float verticalAxis)
        {
            horizontal = horizontalAxis;
            vertical = verticalAxis;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            (down, pressed) = (pressed, down);
            pressed.Clear();
            // deltaTime is the same 0.02 s times timeScale in every frame, unlike Unity, where it
            // follows the real time each frame took.
            Time.deltaTime = Step * Time.timeScale;
            clock += (double)Step * Time.timeScale;
            Loaded = false;

            var behaviours = objects.SelectMany(o => o.Components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => b.isActiveAndEnabled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.isActiveAndEnabled && b.started)) Call(b, "Update");

            foreach (var c in routines.ToList())
            {
                if (!c.owner.gameObject.activeInHierarchy) routines.Remove(c);
                else if (clock + 1e-6 >= c.resumeAt) Advance(c);
            }

            // Trigger messages are sent here, after Update and the coroutines, unlike Unity, whose
            // physics step sends them before Update.
            Triggers();
            down.Clear();
            if (pending != null) Build(pending);
        }

        /// <summary>Runs a coroutine to its next yield; WaitForSeconds counts scaled time.</summary>
        internal static void Advance(Coroutine c)
        {
            routines.Remove(c);
            if (!c.routine.MoveNext()) return;
            c.resumeAt = clock + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(c);
        }

        static void Triggers()
        {
            var colliders = objects.SelectMany(o => o.Components).OfType<Collider>().ToList();
            foreach (var body in colliders.OfType<CharacterController>())
                foreach (var box in colliders.OfType<BoxCollider>())
                {
                    // Only the controller's position point is tested against the box, unlike
                    // Unity, where the volumes of the two colliders must overlap.
                    bool inside = body.gameObject.activeInHierarchy && box.gameObject.activeInHierarchy
                        && box.isTrigger && box.gameObject != body.gameObject && box.Contains(body.transform.position);
                    if (inside && touching.Add((body, box))) Send(box.gameObject, "OnTriggerEnter", body);
                    else if (!inside && touching.Remove((body, box)) && box.gameObject.activeInHierarchy)
                        Send(box.gameObject, "OnTriggerExit", body);
                }
        }

        static void Send(GameObject target, string message, Collider other)
        {
            foreach (var b in target.Components.OfType<MonoBehaviour>().ToList()) Call(b, message, other);
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            var key = (b.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        static void Build(string scene)
        {
            if (!builders.TryGetValue(scene, out var build)) throw new InvalidOperationException("no scene named " + scene);
            pending = null;
            objects.Clear();
            routines.Clear();
            touching.Clear();
            Scene = scene;
            build();
            Loaded = true;
        }
    }
}
