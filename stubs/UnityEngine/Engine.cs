// Stand-in for the Unity engine: the host's loop and scenes. Scene files are not read: the host
// builds a scene's objects itself after LoadScene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Runs the active scene in fixed steps of 0.02 s.</summary>
    public static class Engine
    {
        public const float step = 0.02f;

        class Pending
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
        }

        static readonly List<Pending> pending = new List<Pending>();
        static long steps;

        /// <summary>Seconds run so far.</summary>
        public static double time => steps * 0.02;

        internal static void Schedule(MonoBehaviour target, string method, float delay, float rate) =>
            pending.Add(new Pending { target = target, method = method, due = time + delay, rate = rate });

        internal static void Cancel(GameObject obj) => pending.RemoveAll(p => ReferenceEquals(p.target.gameObject, obj));

        /// <summary>Each step sends Start to components not yet started, then FixedUpdate, moves each
        /// Rigidbody2D by its velocity, sends Update and calls the Invoke and InvokeRepeating methods due.</summary>
        public static void Run(float seconds)
        {
            for (var n = Math.Round(seconds / step); n > 0; n--)
            {
                foreach (var obj in SceneManager.objects.ToArray())
                    foreach (var component in obj.components.Where(c => !c.started).ToArray())
                    {
                        component.started = true;
                        obj.Call(component, "Start");
                    }
                Send("FixedUpdate");
                foreach (var body in SceneManager.objects.SelectMany(o => o.components).OfType<Rigidbody2D>())
                {
                    var at = body.transform.position;
                    body.transform.position = new Vector3(at.x + body.velocity.x * step, at.y + body.velocity.y * step, at.z);
                }
                Send("Update");
                Input.EndFrame();
                steps++;
                foreach (var due in pending.Where(p => p.due <= time + 1e-6).ToArray())
                {
                    if (due.rate < 0)
                        pending.Remove(due);
                    else
                        due.due += due.rate;
                    due.target.gameObject.Call(due.target, due.method);
                }
            }
        }

        static void Send(string message)
        {
            foreach (var obj in SceneManager.objects.ToArray())
                obj.SendMessage(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys the objects of the active scene and makes the named scene active.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var obj in objects.ToArray())
                Object.Destroy(obj);
            active = new Scene { name = sceneName };
        }
    }
}
