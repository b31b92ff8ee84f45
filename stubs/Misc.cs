// Stand-in for the Unity engine: time, input, camera, logging, scenes, events, and the renderer, sound
// and UI parts, which only hold what they are given.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds since the start, and of the last frame.</summary>
        public static float time, deltaTime;
        public static float timeScale = 1f;
    }

    public enum KeyCode { A, D, E, I, Q, S, W, Space, Escape, Mouse0 }

    /// <summary>Set by the host: keys pressed in the next frame, keys held, and the mouse at a world point.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }

        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Hold(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// Axes are fixed to D/A and W/S, and any name other than Horizontal reads the vertical
        /// keys. Unity takes axes from the Input Manager and throws for a name it does not define.
        /// </summary>
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? Axis(KeyCode.D, KeyCode.A) : Axis(KeyCode.W, KeyCode.S);
        static float Axis(KeyCode plus, KeyCode minus) => (held.Contains(plus) ? 1 : 0) - (held.Contains(minus) ? 1 : 0);
        internal static void EndFrame() => pressed.Clear();

        internal static void Clear()
        {
            EndFrame();
            held.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Screen and world points are the same.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        public string playing;
        public void Play(string stateName) => playing = stateName;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true until Stop, while in Unity it turns false when a non-looping clip
        /// ends; PlayClipAtPoint plays nothing here.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public struct LayerMask
    {
        public int value;
    }

    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene asked for last; null until one is.</summary>
        public static string loadedScene;

        /// <summary>Records the scene and unloads the running one at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            // Any scene name is accepted and no new scene is built, whereas Unity logs an error
            // for a scene not in the build.
            loadedScene = sceneName;
            Engine.objects.ForEach(o => Engine.Destroy(o, 0f));
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T0>
    {
        Action<T0> listeners;
        public void AddListener(Action<T0> call) => listeners += call;
        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }

    public class UnityEvent<T0, T1, T2>
    {
        Action<T0, T1, T2> listeners;
        public void AddListener(Action<T0, T1, T2> call) => listeners += call;
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => listeners?.Invoke(arg0, arg1, arg2);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
