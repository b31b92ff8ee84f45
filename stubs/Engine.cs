// Stand-in for the Unity engine: the frame loop that a host (the example or the tests) drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Real seconds per frame.</summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>(), started = new HashSet<MonoBehaviour>();
        static readonly List<(GameObject target, float at)> doomed = new List<(GameObject, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Unloads everything and restarts the clocks, for a new scene.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            awoken.Clear();
            started.Clear();
            touching.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
            SceneManagement.SceneManager.loadedScene = null;
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            for (var i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // Awake waits for the next Frame in this stub, whereas Unity calls it at once inside
            // AddComponent or Instantiate on an active object.
            foreach (var b in All<MonoBehaviour>().Where(awoken.Add).ToList()) Send(b, "Awake");
            foreach (var b in All<MonoBehaviour>().Where(awoken.Contains)) if (b.enabled && b.gameObject.activeInHierarchy && started.Add(b)) Send(b, "Start");
            if (Time.deltaTime > 0)
            {
                foreach (var b in All<MonoBehaviour>()) if (Running(b)) Send(b, "FixedUpdate");
                Physics();
            }
            foreach (var b in All<MonoBehaviour>()) if (Running(b)) Send(b, "Update");
            foreach (var agent in All<AI.NavMeshAgent>()) agent.Move();
            // A coroutine started in this frame's Update is stepped again here, so yield return
            // null resumes it in the same frame; Unity resumes it the next frame. Deactivating its
            // object does not stop it here, unlike Unity.
            foreach (var c in coroutines.ToList()) if (!Guard(() => c.Step())) coroutines.Remove(c);
            foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
            {
                doomed.Remove(d);
                Remove(d.target);
            }
            Input.EndFrame();
        }

        internal static void Destroy(GameObject target, float delay) => doomed.Add((target, Time.time + delay));

        static void Remove(GameObject target)
        {
            target.destroyed = true;
            target.components.ForEach(c => c.destroyed = true);
            target.transform.children.ToList().ForEach(c => Remove(c.gameObject));
            target.transform.SetParent(null);
            objects.Remove(target);
        }

        internal static List<T> All<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        static bool Running(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy && started.Contains(b);

        /// <summary>Calls the named message, private ones too; an exception is logged and the frame goes on, as in Unity.</summary>
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) Guard(() => method.Invoke(b, args));
        }

        static bool Guard(Func<object> action)
        {
            try { return !(action() is false); }
            catch (Exception e) { Debug.LogError(e.InnerException ?? e); return false; }
        }

        static void Physics()
        {
            foreach (var body in All<Rigidbody2D>()) body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            // Trigger messages fire for any two overlapping enabled colliders without a
            // Rigidbody2D, unlike Unity, which needs one on either collider of the pair.
            var colliders = All<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (var i = 0; i < colliders.Count; i++)
                for (var j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));
            var entered = now.Except(touching).ToList();
            touching = now;
            foreach (var (a, b) in entered)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnTriggerEnter2D", other);
        }
    }
}
