// Stand-in of the Unity engine: the animator, sound, collider and UI text components, plus time,
// input, cursor, scenes and the application, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Holds the parameters that the scripts set; no animation is played.</summary>
    public class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class AudioClip : Object { }

    /// <summary>The speaker is the console: Play writes the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play()
        {
            if (isActiveAndEnabled && clip != null) Console.WriteLine("(sound: " + clip.name + ")");
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>A box of the given size centred on its object.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Contains(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return MathF.Abs(d.x) <= size.x / 2 && MathF.Abs(d.y) <= size.y / 2 && MathF.Abs(d.z) <= size.z / 2;
        }
    }

    /// <summary>Moves its object over a flat ground at y 0.</summary>
    public class CharacterController : Collider
    {
        /// <summary>Whether the last Move touched the ground.</summary>
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (p.y < 0) p.y = 0;
            transform.position = p;
        }
    }

    public static class Time
    {
        /// <summary>The frame step times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        /// <summary>True during the one frame after the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);

        public static float GetAxis(string axisName) =>
            axisName == "Horizontal" ? Host.horizontal : axisName == "Vertical" ? Host.vertical : 0;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static void Quit() => Host.Ended = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is swapped at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) => Host.pending = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
